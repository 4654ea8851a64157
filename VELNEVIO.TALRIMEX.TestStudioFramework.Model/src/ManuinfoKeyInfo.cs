using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Encrypt;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    /// <summary>
    /// Holds the manufacturing-info keys of a device, where the prototype name is documented as the
    /// device name joined with the region code and customer code.
    /// </summary>
    public class ManuinfoKeyInfo
    {
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 设备家族名称（正常为vendorname）
        /// </summary>
        public string VendorName { get; set; }

        /// <summary>
        /// 区域代码P为普通产品 J为军品 ||C为长沙本地写入正常军品提升 P C
        /// </summary>
        public string RegionCode { get; set; }
        /// <summary>
        /// 客户代码 3为大客出口订单(仅海外订单需要，其他地区订单为0)
        /// </summary>
        public string CustomCode { get; set; }

        /// <summary>
        /// 模型名称 DeviceName+RegionCode+CustomCode
        /// </summary>
        public string PrototypeName { get; set; }
    }
}
