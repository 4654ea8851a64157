/*
 * Holds the description of one file to download: its source URL, full local name, version, byte
 * size, MD5 and the overlay and restart flags. Every value is set once by the constructor and is
 * read-only afterwards.
 */
using System.IO;

namespace Torrolor.LANVATRA.Frame.AutoUpdate
{
    /// <summary>
    /// 需要下载的文件信息
    /// </summary>
    class DownloadFileInfo
    {
        public string DownloadUrl { get; private set; } = string.Empty;

        public string FileFullName { get; private set; } = string.Empty;

        public string FileName
        {
            get
            {
                // Path.GetFileName keeps only the part after the last directory separator, so a
                // full name of bin\plugins\a.dll gives a.dll, and an empty full name gives an
                // empty string.
                return Path.GetFileName(this.FileFullName);
            }
        }

        public string LastVer { get; private set; } = string.Empty;

        public int Size { get; private set; }

        public string Md5 { get; private set; } = string.Empty;

        public bool Overlay { get; private set; } = true;

        public bool NeedRestart { get; private set; }

        public DownloadFileInfo(string url, string name, string ver, int size, string md5, bool overlay, bool restart)
        {
            DownloadUrl = url;
            FileFullName = name;
            LastVer = ver;
            Size = size;
            Md5 = md5;
            Overlay = overlay;
            NeedRestart = restart;
        }
    }
}
