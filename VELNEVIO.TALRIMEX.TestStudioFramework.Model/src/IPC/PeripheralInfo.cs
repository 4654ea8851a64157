namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 补光灯配置信息
    /// </summary>
    public class PeripheralInfo
    {
        /// <summary>
        /// 支持的补光灯工作模式
        /// </summary>
        public string SupportLightMode { set; get; }
        /// <summary>
        /// 补光灯默认工作模式
        /// </summary>
        public string DefaultLightMode { set; get; }

        /// <summary>
        /// 镜头基础信息
        /// </summary>
        public LensBasicInfos LensBasicInfos { set; get; }
    }
}
