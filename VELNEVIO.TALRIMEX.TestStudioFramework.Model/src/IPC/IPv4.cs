namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// IPv4 settings of one interface. AddressNum is stored separately from the AddressList length.
    /// </summary>
    public class IPv4
    {
        /// <summary>
        /// (配置的数据)
        /// </summary>
        public IPv4AddressCFG[] AddressList { set; get; }

        /// <summary>
        /// (IP地址数量)
        /// </summary>
        public int AddressNum { set; get; }

        /// <summary>
        /// (IP获取方式,0为static,1为dhcp)
        /// </summary>
        public int IPGetType { set; get; }

        /// <summary>
        /// PPPoE login settings. The PPPoECFG class comment marks them as not applied.
        /// </summary>
        public PPPoECFG PPPoE { set; get; }
    }

    /// <summary>
    /// net的ipv4配置
    /// </summary>
    public class IPv4AddressCFG
    {
        /// <summary>
        /// ipv4
        /// </summary>
        public string Address { set; get; }

        /// <summary>
        /// Gateway and netmask are plain strings with no format check here.
        /// </summary>
        public string Gateway { set; get; }
        public string Netmask { set; get; }
    }
}
