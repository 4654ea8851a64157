using System;

namespace Torrolor.LANVATRA.Frame.Utility.Models
{
    /// <summary>
    /// 授权内容
    /// </summary>
    public class LicenseInfoModel
    {
        /// <summary>
        /// 到期时间
        /// </summary>
        public DateTime ExpiringDate { get; set; }

        /// <summary>
        /// 绑定的计算机标识（FF 为不限）
        /// </summary>
        public string ComputerID { get; set; }

        /// <summary>
        /// 应用ID（FF 为不限）
        /// </summary>
        public string APPId { get; set; }
    }
}
