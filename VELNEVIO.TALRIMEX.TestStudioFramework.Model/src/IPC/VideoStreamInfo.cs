namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// One encode channel. Enabled is an int switch, and VideoEncodeInfo may be null.
    /// </summary>
    public class VideoStreamInfo
    {
        /// <summary>
        /// 编码通道ID
        /// </summary>
        public int ID { set; get; }

        /// <summary>
        /// 是否使能
        /// </summary>
        public int Enabled { set; get; }

        /// <summary>
        /// 视频编码信息
        /// </summary>
        public VideoEncodeInfo VideoEncodeInfo { set; get; }
    }
}
