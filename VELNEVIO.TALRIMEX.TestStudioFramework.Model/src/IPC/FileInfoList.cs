namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    /// <summary>
    /// Despite the name this is one file entry. AudioInfo.FileInfoList holds a list of these
    /// entries.
    /// </summary>
    public class FileInfoList
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { set; get; }

        /// <summary>
        /// 状态
        /// </summary>
        public int Status { set; get; }

        /// <summary>
        /// 安装类型
        /// </summary>
        public int InstallType { set; get; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { set; get; }
    }
}
