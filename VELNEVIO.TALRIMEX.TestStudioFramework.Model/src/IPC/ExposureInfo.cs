namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// Current exposure values, grouped by area. Every nested object is a reference and stays null
    /// unless assigned. GainInfo carries its own MinGain and MaxGain, apart from those in
    /// ExposureCapabilitiesInfo.
    /// </summary>
    public class ExposureInfo
    {
        /// <summary>
        /// 模式
        /// </summary>
        public int Mode { set; get; }

        /// <summary>
        /// 补偿等级
        /// </summary>
        public int CompensationLevel { set; get; }

        /// <summary>
        /// 强光抑制灵敏度
        /// </summary>
        public int HLCSensitivity { set; get; }

        /// <summary>
        /// 光圈信息
        /// </summary>
        public IrisInfo IrisInfo { set; get; }

        /// <summary>
        /// 快门信息
        /// </summary>
        public ShutterInfo ShutterInfo { set; get; }

        /// <summary>
        /// 增益信息
        /// </summary>
        public GainInfo GainInfo { set; get; }

        /// <summary>
        /// 宽动态
        /// </summary>
        public WideDynamicInfo WideDynamic { set; get; }

        /// <summary>
        /// 测光
        /// </summary>
        public MeteringInfo Metering { set; get; }

        /// <summary>
        /// 切换情况
        /// </summary>
        public DayNightInfo DayNight { set; get; }
    }
}
