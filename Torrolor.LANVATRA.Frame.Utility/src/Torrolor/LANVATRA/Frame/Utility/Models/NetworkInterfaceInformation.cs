using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace Torrolor.LANVATRA.Frame.Utility.Models
{
    /// <summary>
    /// 网卡信息
    /// </summary>
    public class NetworkInterfaceInformation
    {
        /// <summary>
        /// 网卡名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 连接状态
        /// </summary>
        public OperationalStatus OperationalStatus { get; set; }

        /// <summary>
        /// IPv4地址
        /// </summary>
        public List<string> IpAddressList { get; set; }
    }
}
