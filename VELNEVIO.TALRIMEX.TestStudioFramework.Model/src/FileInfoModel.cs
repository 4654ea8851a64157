namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    /// <summary>
    /// Pairs a file name with its raw bytes, in the same shape as FileModel but with a different
    /// property name.
    /// </summary>
    public class FileInfoModel
    {
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 文件流
        /// </summary>
        public byte[] FileStream { get; set; }
    }
}
