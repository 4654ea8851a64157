namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 增益信息
    /// </summary>
    public class GainInfo
    {
        /// <summary>
        /// 增益
        /// </summary>
        public int Gain { set; get; }
        /// <summary>
        /// 最小增益值
        /// </summary>
        public int MinGain { set; get; }
        /// <summary>
        /// 最大增益
        /// </summary>
        public int MaxGain { set; get; }
    }
}
