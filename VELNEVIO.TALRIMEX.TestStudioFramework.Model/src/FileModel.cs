using System;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model
{
    /// <summary>
    /// Pairs a file name with its raw byte content for transfer.
    /// </summary>
    public class FileModel
    {
        /// <summary>
        /// 文件名称
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 文件流
        /// </summary>
        public Byte[] FileContent { get; set; }
    }
}
