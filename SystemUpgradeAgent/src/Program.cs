/*
 * A console updater, given a root directory, can stop a running process by id and then rename
 * every pending "*.updateFile" under that root to its final name. It can also record an MD5 tag,
 * date and version in an XML config, and finally restart the stopped process from its executable
 * path. Arguments are positional: root, process id, md5, date, version. Any exception reaching
 * Main is printed and the console waits for a key.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Xml.Linq;

namespace SystemUpgradeAgent
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                // -1 means no process was given, and the empty strings mean the matching optional
                // step is skipped.
                int pid = -1;
                string root = string.Empty;
                string md5 = string.Empty;
                string date = string.Empty;
                string version = string.Empty;
                // Because the arguments are positional, giving a later one needs all earlier ones,
                // e.g. a version needs a pid, md5 and date before it.
                if (args.Length >= 1)
                {
                    root = args[0];
                }
                if (args.Length >= 2)
                {
                    // A non-numeric pid throws here, and the outer catch reports it before any
                    // file is touched.
                    pid = Convert.ToInt32(args[1]);
                }
                if (args.Length >= 3)
                {
                    md5 = args[2];
                }
                if (args.Length >= 4)
                {
                    date = args[3];
                }
                if (args.Length >= 5)
                {
                    version = args[4];
                }
                // Without a root there is nothing to update, so the program waits for a key and
                // quits.
                if (string.IsNullOrEmpty(root) )
                {
                    Console.WriteLine("不允许不带参数传入");
                    Console.ReadKey();
                    return;
                }
                // This stays empty unless a live process was found, and it decides whether
                // anything is restarted at the end.
                string processPath = string.Empty;
                if (pid != -1)
                {                    
                    // GetProcessById throws rather than returning null when no such process
                    // exists, so that case is treated as an already exited process.
                    Process p = null;
                    try
                    {
                        p = Process.GetProcessById(pid);
                    }
                    catch (ArgumentException)
                    {
                    }
                    if (p != null)
                    {
                        // The executable path is read before Kill, because it is needed later to
                        // start the process again.
                        processPath = p.MainModule.FileName;
                        string name = p.ProcessName;
                        Console.Write("正在终止:" + name + "......");
                        p.Kill();
                        Console.WriteLine("完成！");
                        System.Threading.Thread.Sleep(1000);
                        // Waiting for exit lets the process release its files before they are
                        // replaced below.
                        p.WaitForExit();
                    }
                }
                Console.WriteLine("正在升级文件......");
                UpdateUpdateFiles(root);
                Console.WriteLine("完成！");
                // Both md5 and date are required, while an empty version is still written as an
                // empty element.
                if ((!string.IsNullOrEmpty(md5)) && (!string.IsNullOrEmpty(date)))
                {
                    Console.Write("正在升级本地配置...........");
                    if (!WriteMd5(root, md5, date, version))
                    {
                        // When the config update fails, the stopped process is not restarted.
                        return;
                    }
                    else
                    {
                        Console.WriteLine("完成！");
                    }
                }

                if (!string.IsNullOrEmpty(processPath))
                {
                    Console.Write("启动:" + processPath);
                    Process.Start(processPath);
                    Console.WriteLine("完成！");
                }

            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
        }

        /// <summary>
        /// Console.WriteLine(object) prints obj's ToString, which for an exception includes the
        /// message and stack trace, and ReadKey keeps the window open.
        /// </summary>
        public static void WriteError<T>(T obj)
        {
            Console.WriteLine("**************************************************");
            Console.WriteLine("*****************发*生*异*常**********************");
            Console.WriteLine("**************************************************");
            Console.WriteLine(obj);
            Console.WriteLine("**************************************************");
            Console.ReadKey();
        }

        #region 文件跟新
        public static void UpdateUpdateFiles(string dir)
        {
            DirectoryInfo diRoot = new DirectoryInfo(dir);
            foreach (FileInfo fi in diRoot.GetFiles("*.updateFile", SearchOption.AllDirectories))
            {
                // The lowercase check skips any file whose name contains "systemupgradeagent" in
                // any casing, so those files stay pending.
                if (fi.Name.ToLower().Contains("systemupgradeagent"))
                {
                    continue;
                }
                // Every occurrence of the suffix is removed, e.g. "lib\a.dll.updateFile" becomes
                // "lib\a.dll".
                string desName = fi.FullName.Replace(".updateFile", string.Empty);
                // The old file is deleted first, because MoveTo throws when the destination
                // already exists.
                if (File.Exists(desName))
                    File.Delete(desName);
                fi.MoveTo(desName);
            }
        }
        #endregion
        #region 写入MD5记录文件，以备下次启动运
        /// <summary>
        /// 写入MD5记录文件，以备下次启动运
        /// </summary>
        public static bool WriteMd5(string root, string md5, string date, string version)
        {
            // The config path is built from the current directory, not from root.
            var configFilePath = System.Environment.CurrentDirectory + @"\Config\SystemUpgradeConfig.xml";
            // A missing config file is not an error, and the method returns true without writing.
            if (File.Exists(configFilePath))
            {

                try
                {
                    var xdoc = XDocument.Load(configFilePath);

                    // If Root or Md5Tag is absent, Element returns null and the assignment throws,
                    // so the catch below returns false.
                    xdoc.Element("Root").Element("Md5Tag").Value = md5;
                    xdoc.Element("Root").Element("UpgradeDate").Value = date;
                    // LastUpdateDate and Version are added when missing and overwritten otherwise,
                    // so older config files gain these elements.
                    if (xdoc.Element("Root").Elements().Where(x => x.Name.LocalName.Equals("LastUpdateDate")).FirstOrDefault() == null)
                    {
                        // The timestamp text follows the current culture's date format.
                        xdoc.Element("Root").Add(new XElement("LastUpdateDate", DateTime.Now.ToString()));
                    }
                    else
                    {
                        xdoc.Element("Root").Element("LastUpdateDate").Value = DateTime.Now.ToString();
                    }

                    if (xdoc.Element("Root").Elements().Where(x => x.Name.LocalName.Equals("Version")).FirstOrDefault() == null)
                    {
                        xdoc.Element("Root").Add(new XElement("Version", version));
                    }
                    else
                    {
                        xdoc.Element("Root").Element("Version").Value = version;
                    }
                    xdoc.Save(configFilePath);
                    return true;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("失败！");
                    Console.WriteLine("异常：更新本地升级文件异常！");
                    Console.WriteLine(ex);
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
