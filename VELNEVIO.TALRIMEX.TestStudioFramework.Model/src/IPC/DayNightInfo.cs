namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// Current day/night setting. Time is in seconds and Modes is a single int value.
    /// </summary>
    public class DayNightInfo
    {
        /// <summary>
        /// 模式
        /// </summary>
        public int Modes { set; get; }

        /// <summary>
        /// 灵敏度
        /// </summary>
        public int Sensitivity { set; get; }

        /// <summary>
        /// 定时时间,秒数
        /// </summary>
        public int Time { set; get; }
    }
}
