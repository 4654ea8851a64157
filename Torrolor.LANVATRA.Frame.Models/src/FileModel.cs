namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 文件Model
    /// </summary>
    public class FileModel
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// 文件内容
        /// </summary>
        public byte[] FileContent { get; set; }
    }
}
