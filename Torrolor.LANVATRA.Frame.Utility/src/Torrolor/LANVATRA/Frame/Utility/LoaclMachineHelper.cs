/*
 * Gathers facts about the local Windows machine: its name, a local IPv4 address, Ethernet adapters
 * with their IPv4 addresses, and hardware serials. The network checks build on
 * GetNetworkInterfaces. They look up an adapter by exact name and report status or regex results
 * as tuples with messages from ResourceHelper. Several lookups start console tools through Process
 * and parse their text output. GetHardInfo hashes the CPU id and BIOS serial, stamps fixed letters
 * at fixed positions and caches the result in a static field, and CheckHardInfo tests a string
 * only for those stamped letters.
 */
using System;
using System.Management;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.IO;
using System.Threading;
using Torrolor.LANVATRA.Frame.Utility.Models;

namespace Torrolor.LANVATRA.Frame.Utility
{
    public static class LoaclMachineHelper
    {
        #region 获取本机IP

        /// <summary>
        /// 获取本机名称
        /// </summary>
        /// <returns></returns>
        public static string GetMachineName()
        {
            // Environment.MachineName can throw when the name cannot be read, so a fixed
            // placeholder name is returned instead.
            try
            {
                return Environment.MachineName;
            }
            catch (Exception)
            {
                return "UnknowComputer";
            }
        }


        /// <summary>
        /// 获取本机IP
        /// </summary>
        public static string GetLocalIP(string targetIp, int targetPort)
        {
            var routeMatch = Regex.Match(RunApp("route", "print", true), "0.0.0.0\\s+0.0.0.0\\s+(\\d+.\\d+.\\d+.\\d+)\\s+(\\d+.\\d+.\\d+.\\d+)");
            if (routeMatch.Success)
            {
                return routeMatch.Groups[2].Value;
            }
            // Only when no default route is found, a TCP connection to the target shows which
            // local address the OS picks for it; an unreachable target gives null.
            try
            {
                using (var client = new System.Net.Sockets.TcpClient())
                {
                    client.Connect(targetIp, targetPort);
                    string localIp = ((IPEndPoint)client.Client.LocalEndPoint).Address.ToString();
                    client.Close();
                    return localIp;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// 获取本机DNS
        /// </summary>
        /// <returns></returns>
        static string GetPrimaryDNS()
        {
            // Takes the first dotted quad in the nslookup output, the address of the server it
            // reports. Because RunApp returns an exception message on failure, that text is
            // searched too, and null results when nothing matches.
            var match = Regex.Match(RunApp("nslookup", "", true), @"\d+\.\d+\.\d+\.\d+");
            if (match.Success)
            {
                return match.Value;
            }
            return null;
        }


        /// <summary>
        /// Runs a console program without a window and returns its standard output decoded as
        /// UTF-8. On any exception it logs the error and returns the exception message in place of
        /// output, so callers must treat the result as free text.
        /// </summary>
        static string RunApp(string filename, string arguments, bool recordLog)
        {
            try
            {
                if (recordLog)
                {
                    LoggerHelper.DefaultLogger.Info(filename + " " + arguments);
                }

                var pro = new System.Diagnostics.Process();
                pro.StartInfo.FileName = filename;
                pro.StartInfo.CreateNoWindow = true;
                pro.StartInfo.Arguments = arguments;
                pro.StartInfo.RedirectStandardOutput = true; //输出参数设定
                pro.StartInfo.UseShellExecute = false;
                pro.Start();
                using (var output = new StreamReader(pro.StandardOutput.BaseStream, Encoding.UTF8))
                {
                    // The program gets about 100 ms and is killed if still running; output is read
                    // only afterwards, so a slower tool yields partial or empty text.
                    Thread.Sleep(100);
                    if (!pro.HasExited)
                    {
                        pro.Kill();
                    }
                    var result = output.ReadToEnd();
                    output.Close();
                    if (recordLog)
                    {
                        LoggerHelper.DefaultLogger.Info(result);
                    }
                    return result;
                }
            }
            catch (Exception ee)
            {
                LoggerHelper.DefaultLogger.Error(ee);
                return ee.Message;
            }
        }
        #endregion

        /// <summary>
        /// 获取ip地址及其对应的网卡
        /// </summary>
        /// <returns></returns>
        public static List<NetworkInterfaceInformation> GetNetworkInterfaces()
        {
            try
            {
                List<NetworkInterfaceInformation> results = new List<NetworkInterfaceInformation>();
                // Every adapter adds one entry to the list. Only Ethernet adapters get a name,
                // status and IP list; the others stay at defaults with a null name.
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    NetworkInterfaceInformation networkInterface = new NetworkInterfaceInformation();
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet)//只读取以太网卡
                    {
                        networkInterface.Name = adapter.Name;
                        networkInterface.OperationalStatus = adapter.OperationalStatus;
                        networkInterface.IpAddressList = new List<string>();
                        foreach (UnicastIPAddressInformation ip in adapter.GetIPProperties().UnicastAddresses)
                        {
                            // Only IPv4 addresses are kept, so an adapter with only IPv6 addresses
                            // gets an empty list.
                            if (ip.Address.AddressFamily == AddressFamily.InterNetwork)//取IPV4地址
                            {
                                networkInterface.IpAddressList.Add(ip.Address.ToString());
                            }
                        }
                    }
                    results.Add(networkInterface);
                }
                return results;
            }
            catch (Exception ee)
            {
                LoggerHelper.DefaultLogger.Error(ee);
                // Returns null on failure; the callers below then throw on .Where, and their own
                // catch turns that into a failure tuple.
                return null;
            }

        }

        /// <summary>
        /// 获取指定网卡的状态
        /// </summary>
        public static Tuple<bool, bool, string> GetNetworkInterfaceStatus(string name)
        {
            try
            {
                // Matches the adapter name exactly and case-sensitively; entries with no name
                // (non-Ethernet adapters) are skipped.
                var networkInterface = GetNetworkInterfaces().Where(x => !string.IsNullOrEmpty(x.Name) && x.Name.Equals(name)).FirstOrDefault();
                // Item1 tells whether the adapter was found, Item2 whether it is Up, and Item3
                // holds the message, which is null when both are true.
                if (networkInterface == null)
                {
                    return new Tuple<bool, bool, string>(false, false, ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.NetworkInterface.NotFound") + name);
                }
                else if (networkInterface.OperationalStatus == OperationalStatus.Up)
                {
                    return new Tuple<bool, bool, string>(true, true, null);
                }
                return new Tuple<bool, bool, string>(true, false, ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.NetworkInterface.NotUp"));
            }
            catch (Exception ee)
            {
                LoggerHelper.DefaultLogger.Error(ee);
                return new Tuple<bool, bool, string>(false, false, ee.ToString());
            }
        }
        /// <summary>
        /// 检查网卡IP
        /// </summary>
        public static Tuple<bool, string> CheckNetworkInterfaceIPs(string name, string trueRegex, string errorRegex)
        {
            try
            {
                bool trueResult = false;
                // errorResult means "no IP matched errorRegex yet"; it starts true and only ever
                // flips to false.
                bool errorResult = true;
                var errorIP = new StringBuilder();
                string error = string.Empty;
                var networkInterface = GetNetworkInterfaces().Where(x => !string.IsNullOrEmpty(x.Name) && x.Name.Equals(name)).FirstOrDefault();
                if (networkInterface == null)
                {
                    return new Tuple<bool, string>(false, ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.NetworkInterface.NotFound") + name);
                }
                foreach (var ip in networkInterface.IpAddressList)
                {
                    // Each IP is tested against both patterns independently, so one address can
                    // satisfy trueRegex and still fail the check through errorRegex.
                    if (Regex.IsMatch(ip, trueRegex))
                    {
                        trueResult = true;
                    }
                    if (Regex.IsMatch(ip, errorRegex))
                    {
                        errorResult = false;
                        errorIP.Append(ip + ",");
                    }
                }
                if (trueResult && errorResult)
                {

                    return new Tuple<bool, string>(true, null);
                }
                else
                {
                    error = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.NetworkInterface.CheckFail");
                    if (!string.IsNullOrEmpty(errorIP.ToString()))
                    {
                        error = error + "\n" + ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.NetworkInterface.IPError") + "：" + errorIP.ToString();
                    }
                    if (!trueResult)
                    {
                        error = error + "\n" + ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.NetworkInterface.IPNotFound") + "：" + trueRegex + "。";
                    }
                    // TrimEnd removes the trailing comma of the IP list only when that list ends
                    // the message, that is, when trueRegex did match.
                    return new Tuple<bool, string>(false, error.TrimEnd(','));
                }
            }
            catch (Exception ee)
            {
                LoggerHelper.DefaultLogger.Error(ee);
                // A null pattern makes Regex.IsMatch throw, and that exception, along with any
                // other, ends up here as the message text.
                return new Tuple<bool, string>(false, ee.ToString());
            }
        }




        /// <summary>
        /// 获取机器码/计算机码
        /// </summary>
        /// <returns></returns>
        public static string GetComputerInfo()
        {
            // Concatenates the pieces with no separator, and a lookup that fails contributes an
            // empty string, so the result can be empty.
            var comInfo = string.Empty;
            //处理器ID
            var cpu = GetCPUInfo();

            //主板序列号
            var reginInfo = GetBaseBoardInfo();

            //BIOS序列号
            var bios = GetBIOSInfo();

            var mac = GetMACInfo();

            comInfo = cpu + reginInfo + bios + mac;
            return comInfo;
        }
        /// <summary>
        /// 获取CPU信息
        /// </summary>
        /// <returns></returns>
        private static string GetCPUInfo()
        {
            return GetHardWareInfo("Win32_Processor", "ProcessorId");
        }
        /// <summary>
        /// 获取Bios信息
        /// </summary>
        /// <returns></returns>
        private static string GetBIOSInfo()
        {
            return GetHardWareInfo("Win32_BIOS", "SerialNumber");
        }

        /// <summary>
        /// 获取主板信息
        /// </summary>
        /// <returns></returns>
        private static string GetBaseBoardInfo()
        {
            return GetHardWareInfo("Win32_BaseBoard", "SerialNumber");
        }
        /// <summary>
        /// 获取MAC信息
        /// </summary>
        /// <returns></returns>
        private static string GetMACInfo()
        {
            return GetHardWareInfo("Win32_BaseBoard", "SerialNumber");
        }
        /// <summary>
        /// 获取需要的硬件信息属性值
        /// </summary>
        /// <param name="typePath">信息类型</param>
        /// <param name="key">属性名</param>
        /// <returns></returns>
        private static string GetHardWareInfo(string typePath, string key)
        {
            try
            {
                // Reads a WMI class and returns the named property of its first instance, but only
                // if the class definition has that property. For example, Win32_Processor with
                // ProcessorId returns the first processor's id.
                ManagementClass mbox = new ManagementClass(typePath);
                ManagementObjectCollection moc2 = mbox.GetInstances();
                foreach (PropertyData proper in mbox.Properties)
                {
                    if (proper.Name == key)
                    {
                        // The return inside the loop means only the first instance is read; a null
                        // property value throws and is swallowed by the catch.
                        foreach (ManagementObject mo in moc2)
                        {
                            return mo.Properties[proper.Name].Value.ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when the class lacks the property, has no instances, or the query failed.
            return string.Empty;
        }

        #region 获取计算机唯一硬件标识
        /// <summary>
        /// 计算机硬件唯一性标识
        /// </summary>
        static string thisPCHardInfo = string.Empty;
        /// <summary>
        /// 获取本机唯一性标识
        /// </summary>
        /// <returns></returns>
        public static string GetHardInfo()
        {
            // The id is built on the first call and then served from the static field; a second
            // call does not rerun the console tools.
            if (string.IsNullOrEmpty(thisPCHardInfo))
            {
                // Hashes "cpu_bios". Either part may be "Unknow" when its lookup failed, and the
                // id is still produced.
                var baseInfo = SecurityHelper.Md5Sum(CpuProcessorId + "_" + BiosSerialnumber);
                StringBuilder sb = new StringBuilder();
                // Overwrites positions 2, 4, 6, 26, 28 and 31 with h, a, r, d, i, d and copies the
                // rest, then uppercases. For example, a digest starting "01234567" becomes
                // "01H3A5R7". CheckHardInfo needs a 32-character string, so the digest string must
                // be 32 characters long to pass it.
                for (int i = 0; i < baseInfo.Length; i++)
                {
                    if (i == 2)
                    {
                        sb.Append("h");
                    }
                    else if (i == 4)
                    {
                        sb.Append("a");
                    }
                    else if (i == 6)
                    {
                        sb.Append("r");
                    }
                    else if (i == 26)
                    {
                        sb.Append("d");
                    }
                    else if (i == 28)
                    {
                        sb.Append("i");
                    }
                    else if (i == 31)
                    {
                        sb.Append("d");
                    }
                    else
                    {
                        sb.Append(baseInfo[i]);
                    }
                }
                thisPCHardInfo = sb.ToString().ToUpper();
            }
            return thisPCHardInfo;
        }

        /// <summary>
        /// 检查本机唯一性标识
        /// </summary>
        /// <param name="hardInfo"></param>
        /// <returns></returns>
        public static bool CheckHardInfo(string hardInfo)
        {
            // A null argument throws here. Only the length and the six stamped letters are
            // compared, never the other characters or this machine's own id, so any 32-character
            // string with those letters passes.
            hardInfo = hardInfo.ToUpper();
            if (hardInfo.Length == 32)
            {
                if (hardInfo[2].Equals('H'))
                {
                    if (hardInfo[4].Equals('A'))
                    {
                        if (hardInfo[6].Equals('R'))
                        {
                            if (hardInfo[26].Equals('D'))
                            {
                                if (hardInfo[28].Equals('I'))
                                {
                                    if (hardInfo[31].Equals('D'))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Runs "wmic cpu get processorid" in cmd and takes the second non-empty output line, since
        /// the first is the column header. Any failure, including too few lines, gives "Unknow".
        /// </summary>
        private static string CpuProcessorId
        {
            get
            {
                string processID = string.Empty;
                try
                {
                    var process = new System.Diagnostics.Process
                    {
                        StartInfo = {
                                FileName = @"C:\Windows\System32\cmd.exe",
                                Arguments = "/k wmic cpu get processorid",
                                UseShellExecute=false,
                                RedirectStandardInput = true,
                                RedirectStandardOutput = true,
                                RedirectStandardError = true,
                                CreateNoWindow=true
                            }
                    };
                    process.Start();
                    // With /k, cmd stays open after wmic ends; writing "exit" to its input lets
                    // the process end so ReadToEnd can return.
                    process.StandardInput.WriteLine("exit");
                    processID = process.StandardOutput.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)[1].Trim();
                }
                catch (Exception)
                {
                    processID = "Unknow";
                }
                if (string.IsNullOrEmpty(processID))
                {
                    processID = "Unknow";
                }
                return processID;
            }

        }
        /// <summary>
        /// Same pattern as CpuProcessorId for "wmic bios get serialnumber": the second non-empty
        /// line, or "Unknow" on failure or empty output.
        /// </summary>
        private static string BiosSerialnumber
        {
            get
            {
                var serialnumber = string.Empty;
                try
                {
                    var process = new System.Diagnostics.Process
                    {
                        StartInfo = {
                                FileName = @"C:\Windows\System32\cmd.exe",
                                Arguments = "/k wmic bios get serialnumber",
                                UseShellExecute=false,
                                RedirectStandardInput = true,
                                RedirectStandardOutput = true,
                                RedirectStandardError = true,
                                CreateNoWindow=true
                            }
                    };
                    process.Start();
                    process.StandardInput.WriteLine("exit");
                    serialnumber = process.StandardOutput.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)[1].Trim();
                }
                catch (Exception)
                {
                    serialnumber = "Unknow";
                }
                if (string.IsNullOrEmpty(serialnumber))
                {
                    serialnumber = "Unknow";
                }
                return serialnumber;
            }
        }

        /// <summary>
        /// Runs slmgr /dti through cscript and parses the installation id from its output. It has
        /// no try, so a failure to start or parse throws to the caller.
        /// </summary>
        private static string GetWindowsSetupID()
        {
            var process = new System.Diagnostics.Process
            {
                StartInfo = {
                                FileName = @"C:\Windows\System32\cmd.exe",
                                Arguments = "/k cscript %WINDIR%\\SYSTEM32\\SLMGR.VBS /DTI",
                                UseShellExecute=false,
                                RedirectStandardInput = true,
                                RedirectStandardOutput = true,
                                RedirectStandardError = true,
                                CreateNoWindow=true
                            }
            };
            process.Start();
            process.StandardInput.WriteLine("exit");
            // Takes the third non-empty line and the text between its first and second colon. For
            // example, "Installation ID: 12345" yields "12345".
            return process.StandardOutput.ReadToEnd().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)[2].Split(':')[1].Trim();
        }
        #endregion
    }
}
