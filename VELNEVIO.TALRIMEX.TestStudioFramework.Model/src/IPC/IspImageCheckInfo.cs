namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// ISP图像检测信息
    /// </summary>
    public class IspImageCheckInfo
    {
        /// <summary>
        /// 设备型号
        /// </summary>
        public string PrototypeName { set; get; }
        /// <summary>
        /// 当前补光模式
        /// </summary>
        public string CurrentLightMode { set; get; }
        /// <summary>
        /// 预置补光模式
        /// </summary>
        public string PresetLightMode { set; get; }
    }
}
