/*
 * IPv6 settings made of an address array, a separately stored count and an integer retrieval mode.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class IPv6
    {
        public IPV6AddressCFG[] AddressList { set; get; }

        /// <summary>
        /// Set independently of AddressList, so the two can disagree.
        /// </summary>
        public int AddressNum { set; get; }

        public int IPGetType { set; get; }
    }

    /// <summary>
    /// net的ipv6配置
    /// </summary>
    public class IPV6AddressCFG
    {
        public string Address { set; get; }

        public string Gateway { set; get; }
    }
}
