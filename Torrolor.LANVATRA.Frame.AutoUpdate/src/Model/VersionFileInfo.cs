namespace Torrolor.LANVATRA.Frame.AutoUpdate.Model
{
    /// <summary>
    /// 应用文件信息
    /// </summary>
    internal class VersionFileInfo
    {
        /// <summary>
        /// 模块本地存储路径
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 模块md5
        /// </summary>
        public string Md5 { get; set; }

        /// <summary>
        /// 模块大小
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }
    }
}
