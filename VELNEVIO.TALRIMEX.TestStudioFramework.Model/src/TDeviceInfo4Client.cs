/*
 * Pairs a TDeviceInfo with the LicenseResponse returned for it. Both are null until assigned.
 */
namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
  public  class TDeviceInfo4Client
  {
      /// <summary>
      /// TDeviceInfo
      /// </summary>
        public TDeviceInfo DeviceInfo { get; set; }

        /// <summary>
        /// 返回的数据
        /// </summary>
        public LicenseResponse LicenseResponse { get; set; }
    }
}
