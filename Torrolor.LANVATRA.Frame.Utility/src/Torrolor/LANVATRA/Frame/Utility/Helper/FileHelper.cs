using System;
using System.IO;

namespace Torrolor.LANVATRA.Frame.Utility.Helper
{
    /// <summary>
    /// 文件读写
    /// </summary>
    public class FileHelper : Singleton<FileHelper>
    {
        /// <summary>
        /// 读文件全部字节：(是否成功, 内容, 错误信息)
        /// </summary>
        public Tuple<bool, byte[], string> File2Bytes(string path)
        {
            // Never throws for I/O errors: the failure is logged and returned as (false, null,
            // message).
            try
            {
                return new Tuple<bool, byte[], string>(true, File.ReadAllBytes(path), null);
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return new Tuple<bool, byte[], string>(false, null, ex.Message);
            }
        }
    }
}
