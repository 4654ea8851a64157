namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 设备基本信息
    /// </summary>
    public class DeviceBasicInfo
    {
        /// <summary>
        /// 厂商英文名缩写
        /// </summary>
        public string Manufacturer { set; get; }

        /// <summary>
        /// 设备型号
        /// </summary>
        public string DeviceModel { set; get; }

        /// <summary>
        /// 镜头名称
        /// </summary>
        public string DeviceConfig { set; get; }

        /// <summary>
        /// 设备序列号
        /// </summary>
        public string SerialNumber { set; get; }

        /// <summary>
        /// 设备MAC地址
        /// </summary>
        public string MAC { set; get; }

        /// <summary>
        /// 设备软件版本号
        /// </summary>
        public string FirmwareVersion { set; get; }

        /// <summary>
        /// 设备硬件信息
        /// </summary>
        public string HardewareID { set; get; }

        /// <summary>
        /// 设备PCB版本号
        /// </summary>
        public string PCBVersion { set; get; }

        /// <summary>
        /// 设备uboot版本号
        /// </summary>
        public string UbootVersion { set; get; }

        /// <summary>
        /// 摄像机版本号
        /// </summary>
        public string CameraVersion { set; get; }

        /// <summary>
        /// 设备IP地址
        /// </summary>
        public string Address { set; get; }

        /// <summary>
        /// 网络掩码
        /// </summary>
        public string Netmask { set; get; }

        /// <summary>
        /// 网关地址
        /// </summary>
        public string Gateway { set; get; }
    }
}
