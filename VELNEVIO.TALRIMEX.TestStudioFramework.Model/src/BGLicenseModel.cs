using Torrolor.LANVATRA.Frame.Utility;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    /// <summary>
    /// Holds the licence data for one device, covering the board licence strings, their checksum,
    /// the serial number, the part code and the validity period.
    /// </summary>
    public class BGLicenseModel
    {
        /// <summary>
        /// 鉴权信息
        /// </summary>
        public string AuthData { get; set; }

        /// <summary>
        /// 错误代码(联网鉴权有错误才返回)，正常返回为0
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// 主板和备板授权串（分隔符为#）
        /// </summary>
        public string License { get; set; }

        /// <summary>
        /// license 使用的md5校验码（可以使用auth的有效验证:validDate）
        /// </summary>
        public string LicenseMd5 { get; set; }

        /// <summary>
        /// 产品序列号
        /// </summary>
        public string SerialNum { get; set; }

        /// <summary>
        /// 机型料号(基本上等于长料号)
        /// </summary>
        public string BomCode { get; set; }

        /// <summary>
        /// 授权有效期(默认为7天)
        /// </summary>
        public int ValidDays { get; set; }
    }
}
