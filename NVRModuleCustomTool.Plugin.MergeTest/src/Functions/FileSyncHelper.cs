/*
 * Runs the Windows "net" command and file-system calls for folder synchronisation: mapping a
 * remote share with credentials, sharing and unsharing a local folder, listing machines from "net
 * view", and recursively copying a directory tree while reporting each entry to a FileSyncMsg.
 * Every caller-supplied command value passes through QuoteArgument, so each value reaches net as a
 * single argument. CopyDirectory reads the server name from the Global object for this MagnetID
 * and uses it to shorten the paths it reports. Failures are handled differently in each method:
 * ConnectServer logs and rethrows, CopyDirectory logs and returns false, the share methods return
 * -1, and GetAllLocalMachines skips names it cannot resolve.
 */
using NVRModuleCustomTool.Plugin.MergeTest.Dialog;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace NVRModuleCustomTool.Plugin.MergeTest.Functions
{
    public class FileSyncHelper
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public FileSyncHelper(String magnetId)
        {
            this.MagnetID = magnetId;
        }

        /// <summary>
        /// GlobalUnit接口
        /// </summary>
        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(MagnetID);
            }
        }

        /// <summary>
        /// Global单例
        /// </summary>
        public Global GlobalInstance
        {
            get
            {
                // Resolved through InjectHelper on each access, keyed by MagnetID, like the other
                // two instance properties.
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }

        /// <summary>
        /// FunctionHelper单例
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
            }
        }

        /// <summary>
        /// 磁条ID
        /// </summary>
        public string MagnetID
        {
            get;
            private set;
        }

        /// <summary>
        /// 连接服务器
        /// </summary>
        /// <param name="remoteHost"></param>
        /// <param name="userName"></param>
        /// <param name="passWord"></param>
        /// <returns></returns>
        public bool ConnectServer(string remoteHost, string userName, string passWord)
        {
            bool result = false;
            // 初始化命令调用服务类
            Process process = new Process();
            try
            {
                process.StartInfo.FileName = "net";
                // 构造登录服务器命令参数
                process.StartInfo.Arguments = "use " + QuoteArgument(remoteHost) + " " + QuoteArgument(passWord) + " /user:" + QuoteArgument(userName);
                process.StartInfo.UseShellExecute = false;
                //启动重定向标准输入
                process.StartInfo.RedirectStandardInput = true;
                //启动重定向标准输出
                process.StartInfo.RedirectStandardOutput = true;
                // 启动重定向标准错误。
                process.StartInfo.RedirectStandardError = true;
                //后台不运行程序
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                // Standard input is closed at once, so any prompt from net reads end of input
                // instead of waiting for a reply.
                process.StandardInput.Close();
                // Waits in one-second slices until the process ends.
                while (!process.HasExited)
                {
                    process.WaitForExit(1000);
                }
                process.StandardError.Close();
                // True means only that the process ran to its end; net's exit code and output are
                // not examined.
                result = true;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex.ToString());
                // The exception is logged and then passed on, so callers see exceptions rather
                // than a false result.
                throw ex;
            }
            finally
            {
                // Runs on both the success and the exception path.
                process.Close();
                process.Dispose();
            }
            return result;
        }  

        /// <summary>
        /// 同步测试项
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="aimPath"></param>
        /// <returns></returns>
        public bool CopyDirectory(string srcPath, string aimPath, FileSyncMsg fileSyncMsg)
        {
            // Converts full-width parentheses to ASCII and then removes every parenthesised part,
            // leaving the bare server name; for example "host01（Lab）" becomes "host01". This runs
            // outside the try, so a null ServerIPWithName throws to the caller instead of
            // returning false.
            string serverIP = Regex.Replace(GlobalInstance.FileSyncModel.ServerIPWithName.Replace("（", "(").Replace("）", ")"), @"\([^\(]*\)", "");
            try
            {
                // Ensures a trailing separator so that entry names can be appended directly; an
                // empty aimPath throws here and makes the method return false.
                if (aimPath[aimPath.Length - 1] != Path.DirectorySeparatorChar)
                {
                    aimPath += Path.DirectorySeparatorChar;
                }
                 if (!Directory.Exists(aimPath))
                {
                    Directory.CreateDirectory(aimPath);
                }
                // Lists files and subfolders of this level only; deeper levels are reached through
                // the recursive call.
                string[] fileList = Directory.GetFileSystemEntries(srcPath);
                foreach (string realPath in fileList)
                {
                    if (Directory.Exists(realPath))
                    {
                        // The nested call catches and logs its own errors, so this loop continues
                        // with the next entry whatever it returns.
                        CopyDirectory(realPath, aimPath + Path.GetFileName(realPath), fileSyncMsg);
                    }
                    else
                    {
                        // Existing target files are overwritten.
                        File.Copy(realPath, aimPath + Path.GetFileName(realPath), true);
                    }
                    // Reported after the entry is handled, or after its whole subtree for a
                    // folder, with the UNC prefix removed; for example "\\host01\share\a.txt"
                    // becomes "share\a.txt".
                    fileSyncMsg.AppendMessage(realPath.Replace(@"\\" + serverIP + @"\", ""));
                }
                return true;
            }
            catch (Exception ex)
            {
                // The first exception stops this level of the copy; the resource text plus the
                // exception message goes to both the output log and the default logger.
                string errorMsg = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.FileSyncingFail") + ex.Message;
                Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, errorMsg, true);
                LoggerHelper.DefaultLogger.Error(errorMsg);
                return false;
            } 
        }

        /// <summary>
        /// 共享本地文件夹
        /// </summary>
        /// <param name="sharePath"></param>
        /// <param name="shareName"></param>
        /// <returns></returns>
        public int ShareNetFolder(string sharePath, string shareName)
        {
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "net";
                // Produces: share "<name>=<path>".
                p.StartInfo.Arguments = "share " + QuoteArgument(string.Format("{0}={1}", shareName, sharePath));
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                p.WaitForExit();
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex.ToString());
                return -1;
            }
            // Returns 0 whenever the process started and exited, whatever net reported; -1 only
            // when an exception was thrown.
            return 0;
        }

        /// <summary>
        /// 取消共享文件夹
        /// </summary>
        /// <param name="shareName"></param>
        /// <returns></returns>
        public int CancelShareNetFolder(string shareName)
        {
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "net";
                // Produces: share "<name>" /del.
                p.StartInfo.Arguments = "share " + QuoteArgument(shareName) + " /del";
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
                p.WaitForExit();
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error (ex.ToString());
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 获取域中的所有机器
        /// </summary>
        /// <returns></returns>
        public List<LocalMachine> GetAllLocalMachines()
        {
            List<LocalMachine> machineList = new List<LocalMachine>();

            Process process = new Process();
            process.StartInfo.FileName = "net";
            process.StartInfo.Arguments = "view";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            // Sends "exit" on standard input; the output is then read line by line until the
            // stream ends.
            process.StandardInput.WriteLine("exit");
            System.IO.StreamReader reader = process.StandardOutput;
            String result = reader.ReadLine();
            while (result != null)
            {

                result = result.Trim();
                // Only lines beginning with two backslashes are machine entries; headers and other
                // lines are skipped.
                if (result.StartsWith("\\\\"))
                {
                    // Removes the leading backslashes and trims, for example "\\HOST01" becomes
                    // "HOST01".
                    String machineName = result.Substring(2).Trim();
                    try
                    {
                        LocalMachine localMachine = new LocalMachine();
                        // Uses the first address DNS returns; a name that fails to resolve, or has
                        // no address, is skipped by the empty catch below.
                        localMachine.MachineIP = System.Net.Dns.GetHostEntry(machineName).AddressList[0].ToString();
                        localMachine.MachineName = machineName;
                        machineList.Add(localMachine);
                    }
                    catch { }
                }
                result = reader.ReadLine();
            }
            return machineList;
        }

        /// <summary>
        /// 将参数加引号转义，作为单个命令行参数传递
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string QuoteArgument(string value)
        {
            // A null value becomes an empty quoted argument rather than being omitted.
            if (value == null)
            {
                return "\"\"";
            }
            StringBuilder builder = new StringBuilder("\"");
            // Backslashes stay literal unless they come before a double quote, so they are only
            // counted here and written once the next character, or the end of the value, is known.
            int backslashCount = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashCount++;
                    continue;
                }
                if (c == '"')
                {
                    // Backslashes before a quote are doubled, and one more escapes the quote
                    // itself: a\"b becomes "a\\\"b".
                    builder.Append('\\', backslashCount * 2 + 1);
                }
                else
                {
                    // Any other character leaves the counted backslashes as they are, so
                    // "\\srv\share" keeps its leading pair.
                    builder.Append('\\', backslashCount);
                }
                backslashCount = 0;
                builder.Append(c);
            }
            // Trailing backslashes are doubled so that the closing quote is not escaped: C:\dir\
            // becomes "C:\dir\\".
            builder.Append('\\', backslashCount * 2);
            builder.Append('"');
            return builder.ToString();
        }
    }
}
