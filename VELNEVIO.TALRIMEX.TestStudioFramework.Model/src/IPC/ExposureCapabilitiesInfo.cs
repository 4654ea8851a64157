using System;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 曝光能力配置信息
    /// </summary>
    public class ExposureCapabilitiesInfo
    {
        /// <summary>
        /// 支持补偿等级配置
        /// </summary>
        public Boolean SupportCompensationP { set; get; }

        /// <summary>
        /// 曝光模式个数
        /// </summary>
        public int ExposureModeNum { set; get; }

        /// <summary>
        /// 曝光模式列表(0：自动，1：手动)
        /// </summary>
        public int[] ExposureModeList { set; get; }

        /// <summary>
        /// 支持光圈配置
        /// </summary>
        public Boolean SupportIrisCfg { set; get; }

        /// <summary>
        /// 光圈范围个数
        /// </summary>
        public int IrisRangeNum { set; get; }

        /// <summary>
        /// 光圈范围列表
        /// </summary>
        public Array[] IrisRangeList { set; get; }

        /// <summary>
        /// 最小增益
        /// </summary>
        public int MinGain { set; get; }

        /// <summary>
        /// 最大增益
        /// </summary>
        public int MaxGain { set; get; }

        /// <summary>
        /// 支持强光抑制配置
        /// </summary>
        public Boolean SupportHLCCfg { set; get; }

        /// <summary>
        /// 支持测光配置
        /// </summary>
        public Boolean SupportMeteringCfg { set; get; }

        /// <summary>
        /// 测光模式个数
        /// </summary>
        public int MeteringModeNum { set; get; }

        /// <summary>
        /// 测光模式列表(1：中心，2：平均，3：全图，4：自定义)
        /// </summary>
        public int[] MeteringModeList { set; get; }

        /// <summary>
        /// 快门定时快门配置
        /// </summary>
        public ShutterCapabilitiesInfo Shutter { set; get; }

        /// <summary>
        /// 宽动态配置
        /// </summary>
        public WideDynamicCapabilitiesInfo WideDynamic { set; get; }

        /// <summary>
        /// 昼夜配置
        /// </summary>
        public DayNightCapabilitiesInfo DayNight { set; get; }
    }
}
