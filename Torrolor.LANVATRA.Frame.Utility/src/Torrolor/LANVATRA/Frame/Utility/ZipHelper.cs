using System;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 压缩与解压（SharpZipLib）
    /// </summary>
    public class ZipHelper : Singleton<ZipHelper>
    {
        /// <summary>
        /// 解压zip到目录（保留目录结构，覆盖同名文件）
        /// </summary>
        public bool UnZip(string zipFile, string targetDirectory)
        {
            try
            {
                if (!Directory.Exists(targetDirectory))
                {
                    Directory.CreateDirectory(targetDirectory);
                }
                // Null confirm delegate and null file and directory filters extract every entry.
                // True restores the entries' timestamps.
                new FastZip().ExtractZip(zipFile, targetDirectory, FastZip.Overwrite.Always, null, null, null, true);
                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                // Files extracted before the failure stay in the target directory.
                return false;
            }
        }

        /// <summary>
        /// 把单个文件gzip压缩为目标文件
        /// </summary>
        public bool GZipFile(string sourceFile, string targetFile)
        {
            try
            {
                using (var source = File.OpenRead(sourceFile))
                using (var target = File.Create(targetFile))
                {
                    // True closes both streams. The using blocks then dispose streams that are
                    // already closed, which Stream allows.
                    GZip.Compress(source, target, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                // File.Create runs before compressing, so a failure can leave an empty or partial
                // target file.
                return false;
            }
        }
    }
}
