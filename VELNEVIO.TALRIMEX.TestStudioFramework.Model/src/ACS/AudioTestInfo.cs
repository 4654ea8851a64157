namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.ACS
{
    /// <summary>
    /// 音频测试状态
    /// </summary>
    public class AudioTestInfo
    {
        /// <summary>
        /// 1表示开启，0表示关闭
        /// </summary>
        public int Enabled { get; set; }
    }
}
