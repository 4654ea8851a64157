namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// (视频编码信息)
    /// </summary>
    public class VideoStreamInfoList
    {
        /// <summary>
        /// 编码通道个数
        /// </summary>
        public int Num { set; get; }
        /// <summary>
        /// 编码通道信息
        /// </summary>
        public VideoStreamInfo[] VideoStreamInfos { set; get; }
    }
}
