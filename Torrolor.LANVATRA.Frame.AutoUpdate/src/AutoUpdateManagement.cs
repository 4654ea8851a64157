/*
 * Compares the files under the working directory with a server XML manifest of relative paths and
 * MD5 hashes, downloads the missing or changed ones into a temporary mirror folder, verifies them
 * and puts them in place. The expected call order is constructor, Init, CheckUpdateFiles,
 * StartDownload and then RestartApplication, and each step depends on state left by the one
 * before: document, downloadFileList and the Tag values. Files flagged NeedRestart are staged
 * beside their target with an ".updateFile" suffix, and UpdateUpdateFiles or UpgradeAgenter later
 * renames them into place. Other files replace the target at once, and the previous version is
 * kept as ".old".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.AutoUpdate
{
    public class AutoUpdateManagement
    {
        /// <summary>
        /// 下载的临时文件夹
        /// </summary>
        public readonly string TEMPFOLDERNAME = "TempUpdateFolder";

        /// <summary>
        /// Set by Init and read by ParseRemoteXml; the root must hold a "tag" element and "file"
        /// children.
        /// </summary>
        private XDocument document;//升级配置xml文档(服务器）

        /// <summary>
        /// Recreated by InitWebClient on every StartDownload call.
        /// </summary>
        private WebClient clientDownload;//永久对象，用于下载版本文件

        private bool needRestart = false;//是否需要重启

        /// <summary>
        /// Filled by CheckUpdateFiles and emptied by StartDownload; calling StartDownload first
        /// hits a null list.
        /// </summary>
        private List<DownloadFileInfo> downloadFileList;//下载列表

        public string SystemBinUrl
        {
            get
            {
                // This is the process working directory, which is not necessarily the AppDomain
                // base directory that UpdateUpdateFiles scans. The trailing backslash lets callers
                // append relative paths directly.
                return Environment.CurrentDirectory + "\\";
            }
        }

        #region Public Properties
        public string ServerUrl { get; private set; }//服务器配置文件XML地址

        /// <summary>
        /// Filled from the tag's "guid" attribute and only passed on as an argument to the upgrade
        /// agent.
        /// </summary>
        public string TagMd5 { get; private set; }

        public string TagVersion { get; private set; }

        public string TagUpdateData { get; private set; }

        public bool NeedDownload { get; private set; }//是否需要升级

        public string ServerIP { get; private set; }//服务器IP

        public string ServerPort { get; private set; }//服务器端口

        /// <summary>
        /// Counts the files left after the ignore filter.
        /// </summary>
        public int TotleFiles { get; private set; }//下载总文件数
        /// <summary>
        /// Incremented once per downloaded file and never reset, so a second StartDownload
        /// continues from the earlier count.
        /// </summary>
        public int DownloadFile { get; private set; }//已下载文件数

        #endregion

        #region Public Action
        //下载完成，更新进度
        public event EventHandler DownloadFileCompleted;
        #endregion

        public AutoUpdateManagement(string url, string ip, string port)
        {
            ServerUrl = url;
            ServerIP = ip;
            ServerPort = port;
            needRestart = false;
        }

        #region Init,CheckUpdateFiles，StartDownload，CheckError及其他公开方法

        /// <summary>
        /// A supplied document is used as is; otherwise the manifest is loaded from ServerUrl. A
        /// missing "updateFiles", "tag" or attribute makes Element/Attribute return null, so the
        /// resulting exception is logged and rethrown as KernelException.
        /// </summary>
        public bool Init(XDocument xDocument = null)
        {
            try
            {
                if (xDocument == null)
                {
                    document = XDocument.Load(ServerUrl);
                }
                else
                {
                    document = xDocument;
                }
                if (document == null)
                {
                    return false;
                }
                this.TagMd5 = document.Element("updateFiles").Element("tag").Attribute("guid").Value;
                this.TagUpdateData = document.Element("updateFiles").Element("tag").Attribute("updateData").Value;
                this.TagVersion = document.Element("updateFiles").Element("tag").Attribute("version").Value;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                throw new KernelException("远程配置文件异常");
            }

            // Runs only after the tag was read, removing staged ".updateFile" files, ".old"
            // backups and the temp folder left by an earlier run.
            DeleteUpdateFiles();
            return true;
        }


        //检查本地文件是否需要升级（根据服务器updateFiles.xml中的MD5与本地文件比对）
        public void CheckUpdateFiles(List<string> ignore = null)
        {
            // Clears ".old" backups and the temp folder before comparing. Errors here are not
            // caught, so one locked ".old" file aborts the check.
            DeleteOldFile();
            // Returns null when Init has not set document, and the loop below then fails on
            // remotes.Keys.
            Dictionary<string, RemoteFile> remotes = ParseRemoteXml();
            List<DownloadFileInfo> needUpdateList = new List<DownloadFileInfo>();
            foreach (string key in remotes.Keys)//检查本地文件是否需要升级
            {
                // One manifest path that resolves outside the working directory aborts the whole
                // check, and no list is stored.
                if (!IsInsideBinFolder(key))
                {
                    throw new KernelException("【升级文件路径异常】" + key);
                }
                string fileName = SystemBinUrl + key;
                if (!File.Exists(fileName))
                {
                    RemoteFile remote = remotes[key];
                    needUpdateList.Add(new DownloadFileInfo(string.Format(remote.Url, ServerIP, ServerPort), remote.Path, remote.LastVer, remote.Size, remote.Md5, remote.Overlay, remote.NeedRestart));
                    if (remote.NeedRestart)
                    {
                        needRestart = true;
                    }
                }
                else
                {
                    // When the file is flagged NeedRestart, a ".copy" duplicate is hashed instead
                    // of the file itself.
                    string md5 = GetMD5HashFromFile(fileName, remotes[key].NeedRestart);
                    // The comparison is ordinal and case-sensitive, and GetMD5HashFromFile returns
                    // lowercase hex, so manifest hashes must be lowercase to match.
                    if (!remotes[key].Md5.Equals(md5))
                    {
                        RemoteFile remote = remotes[key];
                        needUpdateList.Add(new DownloadFileInfo(string.Format(remote.Url, ServerIP, ServerPort), remote.Path, remote.LastVer, remote.Size, remote.Md5, remote.Overlay, remote.NeedRestart));
                        if (remote.NeedRestart)
                        {
                            needRestart = true;
                        }
                    }
                }
            }
            //忽略一些需要升级的
            if (ignore != null)
            {
                foreach (string item in ignore)
                {
                    // Each ignore entry is matched case-sensitively against FileName and removes
                    // at most one entry, the first match.
                    DownloadFileInfo deleteFile = needUpdateList.Where(x => x.FileName.Equals(item)).FirstOrDefault();
                    if (deleteFile != null)
                    {
                        needUpdateList.Remove(deleteFile);
                    }
                }
            }
            downloadFileList = needUpdateList;
            TotleFiles = downloadFileList.Count;
            //有需要下载的才弹出升级提示
            NeedDownload = TotleFiles > 0 ? true : false;
        }

        /// <summary>
        /// Runs in two phases: every file is downloaded into the temp mirror before any file is
        /// replaced, so a download failure changes nothing in place. A hash mismatch in the second
        /// phase stops the loop, but files replaced before it stay replaced.
        /// </summary>
        public bool StartDownload()
        {
            InitWebClient();
            List<DownloadFileInfo> shouldReplaceList = new List<DownloadFileInfo>();
            DownloadFileInfo item = null;
            string folderName = Path.Combine(SystemBinUrl, TEMPFOLDERNAME);
            if (!Directory.Exists(folderName))
            {
                Directory.CreateDirectory(folderName);
            }
            try
            {
                //下载
                while (downloadFileList.Count != 0)
                {
                    item = downloadFileList.First();
                    // The match is a case-insensitive substring test on FileName. The two branches
                    // download the same way and differ only in when DownloadFileCompleted is
                    // raised.
                    if (!item.FileName.ToLower().Contains("systemupgradeagent.exe"))//先升级除了systemupgradeagent的文件
                    {
                        string folderUrl = GetFolderUrl(item);
                        //folderUrl是相对路径，需要相对于当前执行程序的根目录处理
                        folderName = Path.Combine(SystemBinUrl, TEMPFOLDERNAME) + (string.IsNullOrEmpty(folderUrl) ? "" : folderUrl);
                        string fileName = Path.Combine(folderName, item.FileName);
                        if (File.Exists(fileName))//如果bin/temp目录下存在同名文件，先删除掉，保证下载无误
                        {
                            File.Delete(fileName);
                        }
                        // Synchronous; any network or IO error jumps to the catch below with item
                        // still naming the failed file.
                        clientDownload.DownloadFile(new Uri(item.DownloadUrl), fileName);
                        //开始下载
                        DownloadFile += 1;
                        DownloadFileCompleted?.Invoke(this, EventArgs.Empty);
                        // item is the list's first element, and removing it is what moves the
                        // while loop forward. Without the removal the same file would be
                        // downloaded forever.
                        if (downloadFileList.Contains(item))
                        {
                            downloadFileList.Remove(item);
                        }
                        //加入到最终升级的Check列表
                        shouldReplaceList.Add(item);
                    }
                    else
                    {
                        string folderUrl = GetFolderUrl(item);
                        folderName = Path.Combine(SystemBinUrl, TEMPFOLDERNAME) + (string.IsNullOrEmpty(folderUrl) ? "" : folderUrl);
                        string filename = Path.Combine(folderName, item.FileName);
                        if (File.Exists(filename))//如果temp目录下存在同名文件，先删除掉，保证下载无误
                        {
                            File.Delete(filename);
                        }
                        clientDownload.DownloadFile(new Uri(item.DownloadUrl), filename);
                        //开始下载
                        DownloadFile += 1;
                        //判断filelist中是否包含此文件，不包含的话是systemupgradeagent文件下载完成
                        if (downloadFileList.Contains(item))
                        {
                            downloadFileList.Remove(item);
                        }
                        //与其他文件一样经MD5校验后再替换
                        shouldReplaceList.Add(item);
                        DownloadFileCompleted?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                throw new KernelException("下载[" + (item?.FileFullName ?? "未知文件") + "]失败");
            }
            //判断还有没有文件没下载完，进行提示
            if (downloadFileList.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (DownloadFileInfo downloadFile in downloadFileList)
                {
                    sb.Append(downloadFile.FileName + ";");
                }
                throw new KernelException("【升级文件未下载】" + sb.ToString());
            }
            //下载完成后更新temp文件夹下载的文件，并MD5校验
            while (shouldReplaceList.Count != 0)
            {
                // Files are verified and replaced in download order.
                DownloadFileInfo temp = shouldReplaceList[0];
                string folder = GetFolderUrl(temp);
                string localUpdatepath = string.Empty;
                string tempPath = string.Empty;
                try
                {
                    if (!string.IsNullOrEmpty(folder))
                    {
                        // Substring drops the leading backslash of "\plugins", because
                        // SystemBinUrl already ends with one. The temp path keeps it, giving
                        // "<bin>TempUpdateFolder\plugins\a.dll".
                        localUpdatepath = Path.Combine(SystemBinUrl + folder.Substring(1, folder.Length - 1), temp.FileName);
                        tempPath = Path.Combine(SystemBinUrl + this.TEMPFOLDERNAME + folder, temp.FileName);
                    }
                    else
                    {
                        localUpdatepath = Path.Combine(SystemBinUrl, temp.FileName);
                        tempPath = Path.Combine(SystemBinUrl + this.TEMPFOLDERNAME, temp.FileName);
                    }
                    //MD5校验
                    string serverMd5 = GetMD5HashFromFile(tempPath, false);
                    // This verifies the downloaded copy against the manifest hash before anything
                    // is moved.
                    if (!temp.Md5.Equals(serverMd5))
                    {
                        throw new KernelException("【文件校验失败】文件" + temp.FileName + "下载不完整，MD5校验失败");
                    }
                    //文件替换
                    if (temp.Overlay)
                    {
                        MoveFile(tempPath, localUpdatepath, temp.NeedRestart);
                    }
                    shouldReplaceList.Remove(temp);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return true;
        }


        //启动升级代理程序，重启应用
        public void RestartApplication()
        {
            // The agent path comes from PathConstants.RootPath, not from SystemBinUrl.
            string updateAgentPath = PathConstants.RootPath + "Torrolor.LANVATRA\\SystemUpgradeAgent.exe";
            // 根目录加引号（可含空格），去掉末尾分隔符，免得 \" 被当成转义的引号
            string appPath = PathConstants.RootPath.TrimEnd('\\', '/');
            int pID = System.Diagnostics.Process.GetCurrentProcess().Id;
            // Arguments in order: the quoted root, this process's ID, TagMd5, TagUpdateData and
            // TagVersion. The last three are unquoted, so each arrives as a single argument only
            // if it contains no spaces.
            System.Diagnostics.Process.Start(updateAgentPath, string.Format("\"{0}\" {1} {2} {3} {4}", appPath, pID, TagMd5, TagUpdateData, TagVersion));
        }
        #endregion

        #region Parse XML

        //解析Update XML
        private Dictionary<string, RemoteFile> ParseRemoteXml()
        {
            if (document == null)
            {
                return null;
            }
            Dictionary<string, RemoteFile> needUpdateList = new Dictionary<string, RemoteFile>();
            // Only direct children of the root named "file" are read.
            IEnumerable<XElement> items = document.Root.Elements("file");
            foreach (XElement element in items)
            {
                // Duplicate "path" values make Dictionary.Add throw ArgumentException, and a
                // missing "path" attribute throws NullReferenceException.
                needUpdateList.Add(element.Attribute("path").Value, new RemoteFile(element));
            }
            return needUpdateList;
        }
        #endregion

        #region WebClient processing
        //初始化下载Web用的WebClient
        private void InitWebClient()
        {
            clientDownload = new WebClient();
            // Both the proxy and the update server receive the current Windows user's credentials.
            clientDownload.Proxy.Credentials = CredentialCache.DefaultCredentials;
            clientDownload.Credentials = CredentialCache.DefaultCredentials;
        }

        //测试程序是否能正常下载，检查服务异常
        private void DealWithDownloadErrors()
        {
            try
            {
                WebClient client = new WebClient();
                // The downloaded text is discarded; the call only checks that the manifest URL
                // responds, and a failure is logged and rethrown.
                client.DownloadString(ServerUrl);
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error("【升级异常】下载文件异常:" + ServerUrl);
                throw ex;
            }
        }

        private bool IsInsideBinFolder(string relativePath)
        {
            // Compares fully resolved paths. basePath ends with a separator, so a sibling such as
            // "bin2" does not pass the prefix test. The length check rejects an empty key that
            // resolves to the base itself.
            string basePath = Path.GetFullPath(SystemBinUrl);
            // Trimming leading separators keeps Path.Combine from treating "/a.dll" as rooted and
            // discarding basePath; "../x.dll" still resolves to the parent and returns false.
            string normalized = relativePath.Replace('/', '\\').TrimStart('\\');
            string fullPath = Path.GetFullPath(Path.Combine(basePath, normalized));
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) && fullPath.Length > basePath.Length;
        }

        private string GetFolderUrl(DownloadFileInfo file)
        {
            string folderUrl = string.Empty;
            // Only '/' separators are recognised. "plugins/sub/a.dll" yields "\plugins\sub", while
            // a name without '/' yields an empty string.
            if (file.FileFullName.IndexOf(@"/") != -1)
            {
                string[] urls = file.FileFullName.Split('/');
                for (int i = 0; i < urls.Length - 1; i++)//不包括文件名
                {
                    folderUrl += "\\" + urls[i];
                }
                // The real target folder and its temp mirror are both created here, so callers may
                // write into them right away.
                if (!Directory.Exists(SystemBinUrl + folderUrl))
                {
                    Directory.CreateDirectory(SystemBinUrl + folderUrl);
                }
                if (!Directory.Exists(SystemBinUrl + TEMPFOLDERNAME + folderUrl))
                {
                    Directory.CreateDirectory(SystemBinUrl + TEMPFOLDERNAME + folderUrl);
                }
            }
            return folderUrl;
        }
        #endregion


        //系统启动的时候，检查文件更新
        public static void UpdateUpdateFiles()
        {
            // Scans the application base directory, not SystemBinUrl. Each staged file replaces
            // its original, and an original that is in use throws here without being caught.
            DirectoryInfo dirInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            FileInfo[] items = dirInfo.GetFiles("*.updateFile", SearchOption.AllDirectories);
            foreach (FileInfo item in items)
            {
                // Replace removes every occurrence of ".updateFile" in the full path, not only the
                // suffix.
                string fileName = item.FullName.Replace(".updateFile", string.Empty);
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                item.MoveTo(fileName);
            }
        }

        /// <summary>
        /// 计算某个文件的MD5值
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="needCopy"></param>
        /// <returns></returns>
        private string GetMD5HashFromFile(string filename, bool needCopy = false)
        {
            try
            {
                if (needCopy)//存在下载中的文件需要拷贝处理
                {
                    string destfilename = filename + ".copy";
                    // File.Copy does not overwrite, so a leftover ".copy" file makes hashing fail.
                    File.Copy(filename, destfilename);
                    filename = destfilename;
                }
                FileStream file = new FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                if (needCopy)
                {
                    File.Delete(filename);
                }
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // Two lowercase hex digits per byte, giving a 32-character string for the
                    // 16-byte digest.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // All failures are wrapped in a plain Exception carrying only the original
                // message.
                throw new Exception("文件校验失败:" + ex.Message);
            }
        }

        /// <summary>
        /// 删除升级过的bin下的文件
        /// </summary>
        private void DeleteOldFile()
        {
            DirectoryInfo dir = new DirectoryInfo(SystemBinUrl + "");
            FileInfo[] fi = dir.GetFiles("*.old", SearchOption.AllDirectories);
            foreach (FileInfo f in fi)
            {
                File.Delete(f.FullName);
            }
            dir = new DirectoryInfo(SystemBinUrl + TEMPFOLDERNAME);
            if (dir.Exists)
            {
                dir.Delete(true);
            }
        }

        /// <summary>
        /// 升级SystemUpgradeAgent
        /// </summary>
        public void UpgradeAgenter()
        {
            // A staged agent replaces the current executable only when the ".updateFile" exists;
            // otherwise nothing happens.
            string updatepath = PathConstants.RootPath + "Torrolor.LANVATRA\\SystemUpgradeAgent.exe.updateFile";
            string sourcepath = PathConstants.RootPath + "Torrolor.LANVATRA\\SystemUpgradeAgent.exe";
            if (File.Exists(updatepath))
            {
                if (File.Exists(sourcepath))
                {
                    File.Delete(sourcepath);
                }
                File.Move(updatepath, sourcepath);
            }
        }

        /// <summary>
        /// 下载的文件替换源文件
        /// </summary>
        /// <param name="updateFilePath"></param>
        /// <param name="sourcePath"></param>
        private void MoveFile(string updateFilePath, string sourcePath, bool restart)
        {
            // Restart files are staged as "<target>.updateFile" and the current target stays
            // untouched until UpdateUpdateFiles or UpgradeAgenter renames it.
            if (restart)
            {
                if (File.Exists(sourcePath + ".updateFile"))
                {
                    File.Delete(sourcePath + ".updateFile");
                }
                File.Move(updateFilePath, sourcePath + ".updateFile");
            }
            else
            {
                if (File.Exists(sourcePath))
                {
                    // File.Copy does not overwrite, so an existing ".old" would throw;
                    // CheckUpdateFiles has already deleted them before this runs.
                    File.Copy(sourcePath, sourcePath + ".old");
                    File.Delete(sourcePath);
                }
                File.Move(updateFilePath, sourcePath);
            }
        }

        /// <summary>
        /// 清理更新目录，下载目录
        /// </summary>
        private void DeleteUpdateFiles()
        {
            // Each deletion is wrapped on its own, so one locked file is logged and the rest of
            // the cleanup still runs.
            DirectoryInfo dirInfo = new DirectoryInfo(SystemBinUrl);
            FileInfo[] updateFiles = dirInfo.GetFiles("*.updateFile", SearchOption.AllDirectories);
            foreach (FileInfo info in updateFiles)
            {
                try
                {
                    info.Delete();
                }
                catch (Exception ex)
                {
                    LoggerHelper.DefaultLogger.Error(ex);
                }
            }
            FileInfo[] oldFiles = dirInfo.GetFiles("*.old", SearchOption.AllDirectories);
            foreach (FileInfo of in oldFiles)
            {
                try
                {
                    of.Delete();
                }
                catch (Exception ex)
                {
                    LoggerHelper.DefaultLogger.Error(ex);
                }
            }
            string folderName = Path.Combine(SystemBinUrl, this.TEMPFOLDERNAME);
            if (Directory.Exists(folderName))
            {
                dirInfo = new DirectoryInfo(folderName);
                // Files are deleted one by one before the recursive Directory.Delete, so a locked
                // file is logged on its own and the folder delete then fails and is logged too.
                FileInfo[] tempFiles = dirInfo.GetFiles("*", SearchOption.AllDirectories);
                foreach (FileInfo tf in tempFiles)
                {
                    try
                    {
                        tf.Delete();
                    }
                    catch (Exception ex)
                    {
                        LoggerHelper.DefaultLogger.Error(ex);
                    }
                }
                try
                {
                    Directory.Delete(folderName, true);
                }
                catch (Exception ex)
                {
                    LoggerHelper.DefaultLogger.Error(ex);
                }
            }
        }

    }
}
