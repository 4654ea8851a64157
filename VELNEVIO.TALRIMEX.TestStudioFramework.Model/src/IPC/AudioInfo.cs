/*
 * Pairs a file count with a list of file entries; nothing keeps Num equal to the list length.
 */
using System.Collections.Generic;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC
{
    public class AudioInfo
    {
        /// <summary>
        /// 文件数量
        /// </summary>
        public int Num { set; get; }

        /// <summary>
        /// 文件列表
        /// </summary>
        public List<FileInfoList> FileInfoList { set; get; }
    }
}
