/*
 * Runs Windows command-line tools and copies files for file sync. It uses net.exe to connect to a
 * remote share and to create or remove local shares, copies a source tree into a target while
 * logging each entry, and reads arp output from cmd.exe into a list of machines. Platform helpers
 * are not stored: each property read looks them up through InjectHelper under the MagnetID given
 * at construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.DeviceCommunication.API;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public class FileSyncHelper
    {
        /// <summary>
        /// The id keys every injected helper below and every log line written by CopyDirectory.
        /// </summary>
        public FileSyncHelper(string magnetId)
        {
            this.MagnetID = magnetId;
        }

        /// <summary>
        /// Nothing is cached here, so the InjectHelper lookup repeats on every read; the sibling
        /// properties follow the same pattern.
        /// </summary>
        public GlobalUnit GlobalFunction
        {
            get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<GlobalUnit>(this.MagnetID); }
        }

        public Global GlobalInstance
        {
            get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<Global>(this.MagnetID); }
        }

        public FunctionHelper FunctionHelperInstance
        {
            get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<FunctionHelper>(this.MagnetID); }
        }
        
        public CustomHelper CustomHelperInstance
        {
            get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<CustomHelper>(this.MagnetID); }
        }

        public DeviceHelper DeviceHelperInstance
        {
            get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<DeviceHelper>(this.MagnetID); }
        }

        public string MagnetID { get; private set; }

        public LocalPlatUIFunctions PlatFunctions
        {
            get { return GlobalFunction.PlatFunctions; }
        }

        /// <summary>
        /// Builds one double-quoted argument. Null becomes empty, embedded double quotes are
        /// dropped, and trailing backslashes are doubled so they are not read as escaping the
        /// closing quote. For example, C:\Data\ has one trailing backslash and becomes "C:\Data\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            value = (value ?? string.Empty).Replace("\"", string.Empty);
            int trailing = value.Length - value.TrimEnd('\\').Length;
            return "\"" + value + new string('\\', trailing) + "\"";
        }

        /// <summary>
        /// 建立共享连接
        /// </summary>
        /// <param name="remoteHost"> 远程共享的地址</param>
        /// <param name="userName">远程计算机用户名</param>
        /// <param name="passWord">远程计算机密码</param>
        /// <returns></returns>
        public bool ConnectServer(string remoteHost, string userName, string passWord)
        {
            // Flag only records that net.exe ran until it exited. Its exit code and output are not
            // read.
            bool Flag = false;
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            try
            {
                proc.StartInfo.FileName = "net.exe";
                // Produces net use "host" "password" /user:"name", so spaces stay inside each
                // argument.
                proc.StartInfo.Arguments = "use " + QuoteArgument(remoteHost) + " " + QuoteArgument(passWord) + " /user:" + QuoteArgument(userName);
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardInput = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.CreateNoWindow = true;

                proc.Start();
                // Closing standard input gives net.exe end-of-input, so it does not wait for typed
                // input if it prompts.
                proc.StandardInput.Close();
                // Polls in one-second steps until the process exits, with no overall time limit.
                while (!proc.HasExited)
                {
                    proc.WaitForExit(1000);
                }
                proc.StandardError.Close();
                Flag = true;
            }
            catch (Exception ex)
            {
                // Any failure, including net.exe failing to start, is logged and rethrown, so
                // false is never returned. The finally block still releases the process.
                LoggerHelper.DefaultLogger.Error(ex.ToString());
                throw ex;
            }
            finally
            {
                proc.Close();
                proc.Dispose();
            }
            return Flag;
        }

        /// <summary>
        /// Recursively copies srcPath into aimPath, creating target folders and overwriting files
        /// of the same name. If a step at this level throws, it logs and returns false; examples
        /// are an empty aimPath, a missing srcPath or a locked file. A nested call logs its own
        /// failure, and this loop goes on with the next entry.
        /// </summary>
        public bool CopyDirectory(string srcPath, string aimPath)
        {
            // Normalises full-width parentheses and removes every parenthesised part, e.g.
            // SRV（lab） becomes SRV(lab) and then SRV. The result is used only to shorten logged
            // paths.
            string serverIPWithName = Regex.Replace(GlobalInstance.SystemConfigModel.FileSyncModel.ServerIPWithName.Replace("（", "(").Replace("）", ")"), @"\([^\(]*\)", "");
            try
            {
                // The trailing separator lets the plain string concatenations below form child
                // paths.
                if (aimPath[aimPath.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                    aimPath += System.IO.Path.DirectorySeparatorChar;
                if (!System.IO.Directory.Exists(aimPath))
                    System.IO.Directory.CreateDirectory(aimPath);
                string[] fileList = System.IO.Directory.GetFileSystemEntries(srcPath);
                foreach (string file in fileList)
                {
                    if (Directory.Exists(file))
                        CopyDirectory(file, aimPath + Path.GetFileName(file));
                    else
                        System.IO.File.Copy(file, aimPath + System.IO.Path.GetFileName(file), true);
                    // Logs each entry after it is handled, with the \\server\ prefix cut off.
                    Singleton<CommonFunctionHelper>.Instance.Output2Log(this.MagnetID, file.Replace(@"\\" + serverIPWithName + "\\", ""), false);
                }
                return true;
            }
            catch (Exception ex)
            {
                var tip = "文件同步失败! 错误提示:" + ex.Message;
                Singleton<CommonFunctionHelper>.Instance.Output2Log(this.MagnetID, tip, true);
                LoggerHelper.DefaultLogger.Error(tip);
                return false;
            }
        }

        /// <summary>
        /// Runs net share name=path as one quoted argument. Returns -1 if starting or waiting
        /// throws, otherwise 0; net.exe's exit code is not read.
        /// </summary>
        public int ShareNetFolder(string sharePath, string shareName)
        {
            try
            {
                Process process = new Process
                {
                    StartInfo =
                    {
                        FileName = "net.exe",
                        Arguments = string.Format("share {0}", QuoteArgument(shareName + "=" + sharePath)),
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true
                    }
                };
                process.Start();
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex.ToString());
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Runs net share name /del, with the same return rule as ShareNetFolder.
        /// </summary>
        public int CancelShareNetFolder(string shareName)
        {
            try
            {
                Process process = new Process
                {
                    StartInfo =
                    {
                        FileName = "net.exe",
                        Arguments = string.Format("share {0} /del", QuoteArgument(shareName)),
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        RedirectStandardOutput = true
                    }
                };
                process.Start();
                process.WaitForExit();
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex.ToString());
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Writes arp -a and exit to a hidden cmd.exe, then reads its output to the end. Lines
        /// whose start matches the local address prefix become entries.
        /// </summary>
        public List<LocalMachine> GetAllLocalMachines()
        {
            Process proc = new Process()
            {
                StartInfo =
                {
                    FileName = "cmd.exe",
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                }
            };
            proc.Start();
            proc.StandardInput.WriteLine("arp -a");
            // Exiting cmd.exe closes the output stream, which ends the read loop below.
            proc.StandardInput.WriteLine("exit");
            List<LocalMachine> localMachines = new List<LocalMachine>();
            StreamReader sr = proc.StandardOutput;
            // Takes the first three characters of the first address resolved for this host name.
            string sLocalIP = Dns.GetHostByName(Dns.GetHostName()).AddressList[0].ToString().Substring(0, 3);
            string strLine = sr.ReadLine();
            while (strLine != null)
            {
                strLine = strLine.Trim();
                if (strLine.StartsWith(sLocalIP))
                {
                    // The first 15 characters hold the address column, the widest a dotted IPv4
                    // address can be.
                    string tempIP = strLine.Substring(0, 15).Trim();
                    // The physical address starts two characters before the first dash and spans
                    // 17 characters: six hex pairs and five dashes.
                    string tempMac = strLine.Substring(strLine.IndexOf("-") - 2, 17).Trim();
                    LocalMachine localMachine = new LocalMachine();
                    localMachine.MachineIP = tempIP;
                    localMachine.MachineMAC = tempMac;
                    localMachines.Add(localMachine);
                }
                strLine = sr.ReadLine();
            }
            return localMachines;
        }
    }
}
