namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 设备DIP参数
    /// </summary>
    public class ColorInfo
    {
        /// <summary>
        /// 亮度
        /// </summary>
        public int Brightness { set; get; }

        /// <summary>
        /// 对比度
        /// </summary>
        public int Contrast { set; get; }

        /// <summary>
        /// 色度
        /// </summary>
        public int Saturation { set; get; }

        /// <summary>
        /// 锐度
        /// </summary>
        public int Sharpness { set; get; }

        /// <summary>
        /// 镜像翻转
        /// </summary>
        public int ImageRotation { set; get; }
    }
}
