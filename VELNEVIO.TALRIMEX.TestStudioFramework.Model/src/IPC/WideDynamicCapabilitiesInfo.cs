using System;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 宽动态能力配置信息
    /// </summary>
    public class WideDynamicCapabilitiesInfo
    {
        /// <summary>
        /// 支持宽动态模式配置
        /// </summary>
        public Boolean SupportWideDynamicCfg { set; get; }

        /// <summary>
        /// 宽动态模式个数
        /// </summary>
        public int WideDynamicModeNum { set; get; }

        /// <summary>
        /// 宽动态模式列表(1：全局，2：局部)
        /// </summary>
        public int[] WideDynamicModeList { set; get; }
    }
}
