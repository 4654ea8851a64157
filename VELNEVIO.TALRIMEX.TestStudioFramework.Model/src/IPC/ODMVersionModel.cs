namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// 设备定制版本信息（ODMVersion能力中 "类型.版本" 的解析结果）
    /// </summary>
    public class ODMVersionModel
    {
        /// <summary>
        /// 1：Logo版本
        /// </summary>
        public string LogoVer { set; get; }

        /// <summary>
        /// 2：定制配置版本
        /// </summary>
        public string CustomizedVer { set; get; }

        /// <summary>
        /// 3：告警音频版本
        /// </summary>
        public string AlarmAudioVer { set; get; }

        /// <summary>
        /// 4：ISP图像文件版本
        /// </summary>
        public string ImageVer { set; get; }

        /// <summary>
        /// 5：语言包版本
        /// </summary>
        public string LanguageVer { set; get; }
    }
}
