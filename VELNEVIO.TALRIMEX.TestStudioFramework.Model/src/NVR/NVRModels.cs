using System.Collections.Generic;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR
{
    /// <summary>
    /// NVR设备信息
    /// </summary>
    public class DeviceInfo
    {
        public string DeviceName { set; get; }

        public string SerialNumber { set; get; }

        /// <summary>
        /// 软件版本
        /// </summary>
        public string FirmwareVersion { set; get; }
    }

    /// <summary>
    /// 恢复出厂：Mode 恢复方式，Reboot 是否重启
    /// </summary>
    public class FactoryResetInfo
    {
        public int Mode { set; get; }

        public int Reboot { set; get; }
    }

    /// <summary>
    /// 私有升级参数：UpgradeModuleNum 与 UpgradeModuleList 的个数一致
    /// </summary>
    public class UpgradeInfo
    {
        public int UpgradeType { set; get; }

        public int UpgradeModuleNum { set; get; }

        public List<string> UpgradeModuleList { set; get; }
    }

    /// <summary>
    /// 升级任务（上传固件时带上的任务ID）
    /// </summary>
    public class UpgradeTask
    {
        public int UpgradeTaskID { set; get; }
    }

    /// <summary>
    /// 升级进度（Percent 为 100 时完成）
    /// </summary>
    public class UpgradeStatus
    {
        public int Status { set; get; }

        public int Percent { set; get; }
    }
}
