/*
 * Provides helper routines shared by the plugin. It looks up device controllers by id, MAC or IP,
 * fills the shared lists behind the UI (solution folders, test-solution files, device types, local
 * IPv4 addresses), and copies files into the local temp folder. Every method reads and writes the
 * object resolved from MagnetID, and most rebuild a shared list by clearing it and appending fresh
 * entries. GetFuncFileList loads each candidate file as a TestSolution and keeps only those whose
 * device type matches the current one. The copy methods report failure by returning false rather
 * than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.IO;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using Torrolor.LANVATRA.Frame.Models;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.UserControls;
using System.Net.Sockets;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public class FunctionHelper
    {
        #region Property
        public FunctionHelper(string magnetId)
        {
            MagnetID = magnetId;
        }

        /// <summary>
        /// 全局Function
        /// </summary>
        public GlobalUnit GlobalFunction => MagnetID.GetInstance<GlobalUnit>();
        /// <summary>
        /// 全局数据实例
        /// </summary>
        public Global GlobalInstance => MagnetID.GetInstance<Global>();
        /// <summary>
        /// CustomHelper
        /// </summary>
        public CustomHelper CustomHelperInstance => MagnetID.GetInstance<CustomHelper>();
        /// <summary>
        /// DeviceHelper
        /// </summary>
        public DeviceHelper DeviceHelperInstance => MagnetID.GetInstance<DeviceHelper>();
        /// <summary>
        /// ThreadHelper
        /// </summary>
        public ThreadHelper ThreadHelperInstance => MagnetID.GetInstance<ThreadHelper>();
        /// <summary>
        /// MagnetId
        /// </summary>
        public string MagnetID { get; private set; }

        #endregion Property

        /// <summary>
        /// 根据TestUnit获取指定主板实例
        /// </summary>
        /// <param name="testUnit"></param>
        /// <returns></returns>
        public CBoard GetMyTestBoard(TestUnit testUnit)
        {
            // Resolves the controller registered under the unit's UUTId and returns its board.
            return GlobalFunction.GetUUTControlerById(testUnit.UUTId).TestBoard;
        }
        /// <summary>
        /// PlatFunctions
        /// </summary>
        public LocalPlatUIFunctions PlatFunctions => GlobalFunction.PlatFunctions;
        #region Func
        /// <summary>
        /// 根据MacId获取指定主板实例
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        public UUTControler GetUUTControlerByMac(string mac)
        {
            // The MAC match ignores case, and LastOrDefault returns the most recently listed match
            // when duplicates exist, or null when none match.
            return GlobalInstance.UUTControlerList.Where(x => x.Mac.Equals(mac, StringComparison.InvariantCultureIgnoreCase)).LastOrDefault();
        }
        /// <summary>
        /// 根据IP获取指定主板实例
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public UUTControler GetUUTControlerByIP(string ip)
        {
            // Uses the same rule as the MAC lookup: the IP match ignores case, the last match
            // wins, and the result is null when nothing matches.
            return GlobalInstance.UUTControlerList.Where(x => x.IP.Equals(ip, StringComparison.InvariantCultureIgnoreCase)).LastOrDefault();
        }
        /// <summary>
        /// 获取方案文件列表
        /// </summary>
        public void GetCustomFileList()
        {
            // Only subfolder names (the last path segment) are listed, so plain files in
            // CustomConfigPath are ignored.
            GlobalInstance.CustomFileList.Clear();
            Directory.GetDirectories(GlobalInstance.CustomConfigPath).ToList().ForEach(x =>
            {
                GlobalInstance.CustomFileList.Add(Path.GetFileName(x));
            });
        }
        /// <summary>
        /// 初始化测试方案文件
        /// </summary>
        public void InitFuncFileList()
        {
            // The two fixed entries always come first, followed by every file name in
            // TestConfigPath in the order the file system returns them.
            GlobalInstance.FuncFileList.Clear();
            GlobalInstance.FuncFileList.Add("无测试");
            GlobalInstance.FuncFileList.Add("默认方案");
            Directory.GetFiles(GlobalInstance.TestConfigPath).ToList().ForEach(x =>
            {
                GlobalInstance.FuncFileList.Add(Path.GetFileName(x));
            });
        }
        /// <summary>
        /// 根据当前的设备类型获取测试方案文件
        /// </summary>
        /// <param name="deviceType"></param>
        public void GetFuncFileList(string deviceType)
        {
            GlobalInstance.FuncFileList.Clear();
            GlobalInstance.FuncFileList.Add("无测试");
            GlobalInstance.FuncFileList.Add("默认方案");
            // An empty or null argument leaves only the two fixed entries. The argument is used
            // just for this check; the per-file filter below compares with
            // GlobalInstance.CurrentDeviceType.
            if (string.IsNullOrEmpty(deviceType))
            {
                return;
            }
            Directory.GetFiles(GlobalInstance.TestConfigPath).ToList().ForEach(x =>
            {
                var loadResult = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<TestSolution>(x, true, false);
                // Files that load and validate are kept only when their DeviceType equals the
                // current one. Each file that fails to load shows its own error dialog, so three
                // incompatible files mean three dialogs.
                if (loadResult.Item1)
                {
                    if (loadResult.Item2.DeviceType == GlobalInstance.CurrentDeviceType)
                    {
                        GlobalInstance.FuncFileList.Add(Path.GetFileName(x));
                    }
                }
                else MessageLightDialog.ShowError("配置文件不兼容！", "提示");
            });
        }
        /// <summary>
        /// 获取设备类型并且录入到列表中
        /// </summary>
        public void GetDeviceTypeList()
        {
            // Appends without clearing, so each call adds the three entries again.
            GlobalInstance.DeviceTypeList.Add("定焦款IPC");
            GlobalInstance.DeviceTypeList.Add("变焦款IPC");
            GlobalInstance.DeviceTypeList.Add("球机云台");
        }
        /// <summary>
        /// 获取本机网卡列表
        /// </summary>
        public void GetNetworkCardList()
        {
            GlobalInstance.NetworkCardList.Clear();
            // Rebuilds the list from GetLocalIp each time, so cards that have been removed drop
            // out.
            this.GetLocalIp().ForEach(x =>
            {
                GlobalInstance.NetworkCardList.Add(x);
            });
        }
        /// <summary>
        /// 获取本机网卡地址
        /// </summary>
        /// <returns></returns>
        public List<string> GetLocalIp()
        {
            List<string> list = new List<string>();
            NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkInterface in allNetworkInterfaces)
            {
                // Only Ethernet-type interfaces are considered, so wireless and loopback adapters
                // are skipped.
                if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    foreach (UnicastIPAddressInformation uipai in networkInterface.GetIPProperties().UnicastAddresses)
                    {
                        if (uipai.Address.AddressFamily == AddressFamily.InterNetwork &&
                            uipai.SuffixOrigin != SuffixOrigin.LinkLayerAddress && uipai.Address.ToString().Length <= 15)
                        {
                            list.Add(uipai.Address.ToString());
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 拷贝Logo Picture
        /// </summary>
        public bool LogoCopy(string sourcePath)
        {
            // Always writes the copy as logo.png in LocalTempPath, whatever the source file is
            // called, and creates the folder first if needed.
            try
            {
                string destDir = GlobalInstance.LocalTempPath;
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }
                string fileName = "logo.png";
                if (File.Exists(destDir + "\\" + fileName) == true)
                {
                    File.Delete(destDir + "\\" + fileName);
                }
                // The overwrite flag lets the copy proceed even if the earlier delete did not run.
                File.Copy(sourcePath, Path.Combine(destDir, fileName), true);
                // Checks that the file exists after the copy and reports on the run output before
                // returning false.
                if (!File.Exists(destDir + "\\" + fileName))
                {
                    PlatFunctions.OutputToRun($"Fail---Logo File Copy Fail\r", OutputColorType.Error);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any I/O exception, such as a missing source or a locked destination, is written
                // in full to the run output, and the method returns false instead of propagating.
                PlatFunctions.OutputToRun($"Fail---Logo Files Copy Fail\rException:{ex.ToString()}\r", OutputColorType.Error);
                return false;
            }
        }
        /// <summary>
        /// 单个文件拷贝
        /// </summary>
        /// <param name="sourceDir">需要拷贝的源文件</param>
        public bool FileCopy(string sourceDir)
        {
            try
            {
                string destDir = GlobalInstance.LocalTempPath;
                if (!Directory.Exists(destDir))
                {
                    Directory.CreateDirectory(destDir);
                }
                // The copy keeps the source's own file name inside LocalTempPath.
                string fileName = Path.GetFileName(sourceDir);
                if (File.Exists(destDir + "\\" + sourceDir) == true)
                {
                    File.Delete(destDir + "\\" + sourceDir);
                }
                File.Copy(sourceDir, Path.Combine(destDir, fileName), true);
                if (!File.Exists(destDir + "\\" + fileName))
                    return false;
                return true;
            }
            catch
            {
                // Every exception becomes a plain false with no output or log.
                return false;
            }
        }
        #endregion
    }
}
