namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// Current shutter settings. MinShutter and MaxShutter are ints whose allowed values are the
    /// fractions listed below. How each int maps to a fraction is not shown here.
    /// IsEnableSlowShutter is an int flag, not a bool.
    /// </summary>
    public class ShutterInfo
    {
        /// <summary>
        /// 快门时间
        /// </summary>
        public int Shutter { set; get; }

        /// <summary>
        /// 最小快门时间
        /// 范围(1/1秒、1/2秒、1/4秒、1/8秒、1/16秒、1/25秒、1/30秒、1/50秒、1/60秒、1/100秒、1/120秒、1/150秒、1/200秒、
        ///1/250秒、1/300秒、1/400秒、1/500秒、1/600秒、1/1000秒、
        ///1/2000秒、1/3000秒、1/4000秒、1/10000秒、1/30000秒)
        /// </summary>
        public int MinShutter { set; get; }

        /// <summary>
        /// 最大快门时间
        /// 范围(1/1秒、1/2秒、1/4秒、1/8秒、1/16秒、1/25秒、1/30秒、1/50秒、1/60秒、1/100秒、1/120秒、1/150秒、1/200秒、
        ///1/250秒、1/300秒、
        ///1/400秒、1/500秒、1/600秒、1/1000秒、1/2000秒、1/3000秒、1/4000秒、1/10000秒、1/30000秒)
        /// </summary>
        public int MaxShutter { set; get; }

        /// <summary>
        /// 是否启用慢速快门
        /// </summary>
        public int IsEnableSlowShutter { set; get; }

        /// <summary>
        /// 可用最慢快门
        /// </summary>
        public int SlowestShutter { set; get; }
    }
}
