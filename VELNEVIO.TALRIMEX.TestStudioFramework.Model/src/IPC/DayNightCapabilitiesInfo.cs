using System;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 昼夜切换能力配置信息
    /// </summary>
    public class DayNightCapabilitiesInfo
    {
        /// <summary>
        /// 支持昼夜模式配置
        /// </summary>
        public Boolean SupportDayNightCfg { set; get; }

        /// <summary>
        /// 昼夜模式个数
        /// </summary>
        public int DayNightModeNum { set; get; }

        /// <summary>
        /// 昼夜模式列表(1：自动，2：彩色，3：黑白，4：定时)
        /// </summary>
        public int[] DayNightModeList { set; get; }

        /// <summary>
        /// 支持灵敏度配置
        /// </summary>
        public Boolean SupportSensibilityCfg { set; get; }

        /// <summary>
        /// 支持智能切换配置
        /// </summary>
        public Boolean SupportSwitchingCfg { set; get; }
    }
}
