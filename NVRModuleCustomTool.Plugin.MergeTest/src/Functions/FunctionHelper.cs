/*
 * Drives a batch device workflow for the one instance picked by MagnetID. Modal dialogs collect
 * search parameters, software paths, version numbers, login settings and customization choices and
 * store them on the shared Global object, while SDK discovery callbacks add matching devices to
 * shared lists. File routines stage a firmware image, logos and a generated customized.xml in
 * LocalTempPath and pack them into zip or gzip archives. All shared values are reached through
 * GlobalInstance, GlobalFunction and ManuinfoModel, which resolve the per-MagnetID objects on
 * every access. CreateUserConfigModel must fill the config list and logo paths before
 * CustomFileCompress runs, and CustomFileCompress calls CreateCustomFile and the logo routines
 * itself.
 */
using DevExpress.Mvvm;
using ICSharpCode.SharpZipLib.Zip;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace NVRModuleCustomTool.Plugin.MergeTest.Functions
{
    /// <summary>
    /// 方法辅助类
    /// </summary>
    public class FunctionHelper
    {
        #region 构造函数

        /// <summary>
        /// 初始化类<see cref="FunctionHelper"/>
        /// </summary>
        public FunctionHelper(string magnetId)
        {
            // Set once here. Each later lookup of the global, function-global and
            // manufacturing-info objects is keyed on this ID, so it decides whose shared state
            // this helper reads and writes.
            MagnetID = magnetId;
        }
        #endregion 构造函数

        #region 属性
        /// <summary>
        /// ManuinfoModel
        /// </summary>
        public ManuinfoModel ManuinfoModel
        {
            get
            {
                // Reached through GlobalFunction, so it is looked up again on each access.
                // CreateCustomFile and the logo routines read its values, and LoadConfig and
                // CustomFileCompress write into it.
                return GlobalFunction.ManuinfoModel;
            }
        }

        /// <summary>
        /// 用例功能全局变量
        /// </summary>
        public GlobalUnit GlobalFunction
        {
            get
            {
                // Resolved from the injection container on every get rather than cached, keyed by
                // MagnetID.
                return InjectHelper.GetInstance<GlobalUnit>(MagnetID);
            }
        }

        /// <summary>
        /// 用例全局变量
        /// </summary>
        public Global GlobalInstance
        {
            get
            {
                // Uses the same per-ID lookup as GlobalFunction. Its fields are the channel
                // between the dialogs, the discovery callbacks and the packaging routines in this
                // class, so most methods here read or write it.
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }

        /// <summary>
        /// 获取或设置磁铁ID
        /// </summary>
        public string MagnetID { get; private set; }
        #endregion 属性

        /// <summary>
        /// 提示框：单独成方法，压缩打包的方法在没有WPF的运行时（Mono）只在真要提示时才加载它
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ShowTip(string text)
        {
            MessageLightDialog.ShowTip(text, "提示", MessageBoxButton.OK, false);
        }

        #region 公共方法

        #region UI操作及配置参数相关
        /// <summary>
        /// 获取被测板卡
        /// </summary>
        /// <param name="testUnit">用例步骤对象</param>
        /// <returns>用例对象</returns>
        public UUTBoard GetMyTestBoard(TestUnit testUnit)
        {
            // Looks up the controller registered for the step's UUTId on the function-global
            // object and returns the board it holds.
            return GlobalFunction.GetUUTControlerById(testUnit.UUTId).TestBoard;
        }

        /// <summary>
        /// ui操作
        /// </summary>
        public PlatUIFunctions PlatFunctions
        {
            get
            {
                return GlobalFunction.PlatFunctions;
            }
        }

        /// <summary>
        /// 输入目标设备台数和设备搜索时间
        /// </summary>
        /// <returns>是否成功</returns>
        public Tuple<bool, string> TargetNumberInputDialog(string guid)
        {
            try
            {
                // Each resource string is both the label shown in the dialog and the key used to
                // read the result back, so the model and the lookup must use the same variable.
                string paramConfigText = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ParameterConfig");
                string targetDeviceNum = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TargetDeviceNum");
                string deviceSearchTime = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DeviceSearchTime");

                CommonInputDialog dialog = new CommonInputDialog(string.Empty, paramConfigText);
                // Saved defaults are keyed with the caller's guid, so each screen remembers its
                // own values. LoadDefaultValue fills them in and is called after InitSource, once
                // the fields exist.
                dialog.UseDefaultValueButton("TargetNumberInputDialog_" + guid);
                // Both fields are required text boxes checked with a digit pattern whose first
                // digit is 1 to 9. The search time starts at 60 unless a saved default replaces
                // it.
                List<CommonInputWindowModel> sourceList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel(targetDeviceNum, CommonInputWindowControlType.TextBox, string.Empty, @"[1-9]\d*$", true),
                    new CommonInputWindowModel(deviceSearchTime, CommonInputWindowControlType.TextBox, "60", @"[1-9]\d*$", true)
                };
                dialog.InitSource(sourceList, true);
                dialog.LoadDefaultValue();

                // ShowDialog returns a nullable bool, and only an explicit true (OK) counts.
                // Closing the window is treated like cancel.
                if (dialog.ShowDialog() == true)
                {
                    // FirstOrDefault followed by .Value expects both labelled results to be
                    // present. Convert.ToInt32 throws on text outside the Int32 range, and the
                    // catch below turns that into a false result carrying the exception text. For
                    // example, an entry of ' 8 ' trims to 8 devices.
                    GlobalInstance.DeviceNumber = Convert.ToInt32(dialog.ResultList.Where(x => x.Key.Equals(targetDeviceNum)).FirstOrDefault().Value.Trim());
                    GlobalInstance.SearchTime = Convert.ToInt32(dialog.ResultList.Where(x => x.Key.Equals(deviceSearchTime)).FirstOrDefault().Value.Trim());
                    return new Tuple<bool, string>(true, null);
                }
                // On cancel, DeviceNumber and SearchTime keep their previous values and the result
                // is false with no message.
                return new Tuple<bool, string>(false, null);
            }
            catch (Exception ex)
            {
                // Any exception, including one raised while building the dialog, is returned as
                // text instead of being thrown.
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }

        /// <summary>
        /// 用户选择方式对话框
        /// </summary>
        /// <returns>是否成功</returns>
        public Tuple<bool, string> UserSelectDialog()
        {
            try
            {
                // Both check boxes start from values stored per MagnetID. When nothing has been
                // stored yet, they start unchecked.
                bool localUpdate = false;
                bool localCustomized = false;

                string updateKey = "Update_" + MagnetID;
                string customizedKey = "Customized_" + MagnetID;

                string updateText = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Update");
                string customizedText = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnitInfor_Custom");

                // 最近升级
                if (LocalDataManager.CheckLocalData("CMGodData", updateKey))
                {
                    // Convert.ToBoolean parses the 'True' or 'False' text that StoreData writes
                    // further down. Any other stored text would throw and end in the catch.
                    localUpdate = Convert.ToBoolean(LocalDataManager.FetchData<CMGodData>("CMGodData", updateKey).Value);
                }
                else
                {
                    localUpdate = false;
                }

                // 最近定制
                if (LocalDataManager.CheckLocalData("CMGodData", customizedKey))
                {
                    localCustomized = Convert.ToBoolean(LocalDataManager.FetchData<CMGodData>("CMGodData", customizedKey).Value);
                }
                else
                {
                    localCustomized = false;
                }

                CommonInputDialog commonInputDialog = new CommonInputDialog(string.Empty, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SelectTestItems"));

                List<CommonInputWindowModel> sourceList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel(updateText, CommonInputWindowControlType.CheckBox, localUpdate) { CheckBoxRemark = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateTextTip") },
                    new CommonInputWindowModel(customizedText, CommonInputWindowControlType.CheckBox, localCustomized) { CheckBoxRemark = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.CustomizedTextTip") }
                };

                // Runs when OK is pressed, and returning false keeps the dialog open. It reads the
                // dialog's own ResultList, not the input argument. If both boxes are unchecked it
                // clears both Result flags and refuses, so a confirmed dialog always has update or
                // customization chosen.
                commonInputDialog.BeforeBtnOK = new Func<List<CommonInputResult>, bool>((input) =>
                {
                    var updateResult = commonInputDialog.ResultList.Where(x => x.Key.Equals(updateText)).FirstOrDefault();
                    var customizedResult = commonInputDialog.ResultList.Where(x => x.Key.Equals(customizedText)).FirstOrDefault();

                    if (!updateResult.IsChecked && !customizedResult.IsChecked)
                    {
                        updateResult.Result = false;
                        customizedResult.Result = false;
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                });
                commonInputDialog.InitSource(sourceList, false);

                if (commonInputDialog.ShowDialog() == true)
                {
                    // The choices reach the shared object only after OK. Both are then stored
                    // under the MagnetID-suffixed keys, so the next call preselects them.
                    GlobalInstance.IsUpdate = commonInputDialog.ResultList.Where(x => x.Key.Equals(updateText)).FirstOrDefault().IsChecked;
                    GlobalInstance.IsCustomized = commonInputDialog.ResultList.Where(x => x.Key.Equals(customizedText)).FirstOrDefault().IsChecked;
                    // The stored Value is bool.ToString(), which is 'True' or 'False', the form
                    // the Convert.ToBoolean calls above parse.
                    LocalDataManager.StoreData<CMGodData>("CMGodData", updateKey, new CMGodData()
                    {
                        Key = "Update",
                        Value = GlobalInstance.IsUpdate.ToString()
                    });
                    LocalDataManager.StoreData<CMGodData>("CMGodData", customizedKey, new CMGodData()
                    {
                        Key = "Customized",
                        Value = GlobalInstance.IsCustomized.ToString()
                    });
                    return new Tuple<bool, string>(true, null);
                }
                return new Tuple<bool, string>(false, null);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }

        /// <summary>
        /// 软件路径选择对话框
        /// </summary>
        /// <returns>是否成功</returns>
        public Tuple<bool, string> SoftWarePathSelectDialog()
        {
            // This method has no try/catch, so exceptions from the dialog or the lookups reach the
            // caller directly.
            CommonInputDialog dialog = new CommonInputDialog(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SelectSoft"), ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SelectSoft"));

            // The first entry is a required file picker. The second is an optional uboot check box
            // that starts unchecked.
            List<CommonInputWindowModel> sourceList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SoftWarePa"), CommonInputWindowControlType.File, string.Empty, string.Empty, true),
                    new CommonInputWindowModel(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateUboot"), CommonInputWindowControlType.CheckBox, false)
                };

            // The version-type combo box, defaulting to the domestic entry, is added only when
            // IsNeedSetZone is set. The same flag controls reading it back, so otherwise
            // SoftWareType keeps its earlier value.
            if (GlobalInstance.IsNeedSetZone)
            {
                sourceList.Add(new CommonInputWindowModel(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.VersionTy"), CommonInputWindowControlType.ComboBox,
                    ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DomesticVe"), new List<string>() { ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DomesticVe"), ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.OverseasVe") }, true));
            }

            // Index 0 is the file picker because it was added first. The filter is set before
            // InitSource so the picker opens limited to .bin files.
            sourceList[0].Filter = "bin文件|*.bin";
            dialog.InitSource(sourceList, false);

            if (dialog.ShowDialog() == true)
            {
                // The path is trimmed and upper-cased before it is stored. SoftwareCopy later
                // copies from this value, and SoftWareInputDialog takes its default version from
                // its file name.
                GlobalInstance.SoftWarePath = dialog.ResultList.Where(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SoftWarePa"))).FirstOrDefault().Value.Trim().ToUpper();
                GlobalInstance.IsUpgradeUboot = dialog.ResultList.Where(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UpdateUboot"))).FirstOrDefault().IsChecked;
                if (GlobalInstance.IsNeedSetZone)
                {
                    GlobalInstance.SoftWareType = dialog.ResultList.Where(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.VersionTy"))).FirstOrDefault().Value;
                }
                // On success the second tuple item carries the chosen path, not an error text.
                return new Tuple<bool, string>(true, GlobalInstance.SoftWarePath);
            }
            return new Tuple<bool, string>(false, null);
        }

        /// <summary>
        /// 工程版本号输入对话框
        /// </summary>
        /// <returns>是否成功</returns>
        public Tuple<bool, string> SoftWareInputDialog()
        {
            try
            {
                string defaultValue = string.Empty;
                try
                {
                    // The default version is the part of the file name between the first '-' and
                    // the next '.'. For example, 'NVR-B3301.BIN' gives 'B3301'. A name without '-'
                    // or a null path throws, and the inner catch falls back to an empty default
                    // instead of failing the dialog.
                    defaultValue = Path.GetFileName(GlobalInstance.SoftWarePath).Split('-')[1].Split('.')[0];
                }
                catch
                {
                    defaultValue = string.Empty;
                }

                CommonInputDialog dialog = new CommonInputDialog(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SoftVersionNumTip"), ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SoftVersionNumTip"));
                List<CommonInputWindowModel> sourceList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SoftVersionNum"), CommonInputWindowControlType.TextBox, defaultValue, string.Empty, true)
                };

                dialog.InitSource(sourceList, false);

                if (dialog.ShowDialog() == true)
                {
                    // The version is trimmed and upper-cased. Both discovery callbacks copy
                    // SoftWareVersion into each found device as its target version when the device
                    // is found, so it has to be set before discovery starts.
                    GlobalInstance.SoftWareVersion = dialog.ResultList.Where(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SoftVersionNum"))).FirstOrDefault().Value.Trim().ToUpper();
                    return new Tuple<bool, string>(true, GlobalInstance.SoftWareVersion);
                }
                return new Tuple<bool, string>(false, null);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }
        #endregion UI操作及配置参数相关

        #region 设备升级
        /// <summary>
        /// 软件拷贝
        /// </summary>
        /// <returns>是否完成</returns>
        public bool SoftwareCopy()
        {
            try
            {
                // 软件拷贝路径
                string softPath = GlobalInstance.SoftWarePath;
                // The bin file is always staged as Program.bin in LocalTempPath, whatever its
                // original name.
                string copyPath = GlobalInstance.LocalTempPath;

                if (!Directory.Exists(copyPath))
                {
                    Directory.CreateDirectory(copyPath);
                }

                // 删除上次的Program.bin文件
                string programName = "Program.bin";
                // The old copy is deleted first so the existence check after File.Copy proves this
                // run's copy, not a leftover.
                if (File.Exists(copyPath + "\\" + programName))
                {
                    File.Delete(copyPath + "\\" + programName);
                }

                // File.Copy throws when SoftWarePath is missing or empty. The catch reports the
                // exception on the run output and returns false.
                File.Copy(softPath, Path.Combine(copyPath, programName), true);

                if (!File.Exists(copyPath + "\\" + programName))
                {
                    PlatFunctions.OutputToRun("Fail---software File Copy Fail\r", OutputColorType.Red);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---software Files Copy Fail\rException:{0}\r", ex.ToString()), OutputColorType.Red);
                return false;
            }
        }
        #endregion 设备升级

        #region 设备组网
        /// <summary>
        /// 设备搜索回调函数
        /// </summary>
        /// <param name="pstDevInfo">搜索到的设备信息</param>
        /// <param name="lpUserData">用户数据</param>
        public void DiscoveryCallBack(IntPtr pstDevInfo, IntPtr lpUserData)
        {
            // Runs on an SDK callback once per discovered device. SearchLock serializes callbacks
            // so the duplicate check and the Id numbering see a stable list. The add itself is
            // passed to the UI thread through WPFDispatcherInvoke.
            lock (GlobalInstance.SearchLock)
            {
                // Copies the native structure the SDK points to into a managed
                // NETDEV_DISCOVERY_DEVINFO_S value.
                var info = (NETDEV_DISCOVERY_DEVINFO_S)Marshal.PtrToStructure(pstDevInfo, typeof(NETDEV_DISCOVERY_DEVINFO_S));
                // DeviceList is de-duplicated by IP address, so a device that answers several
                // searches is added once.
                var myList = GlobalInstance.DeviceList.Select(x => x.IP).ToList();

                if (!myList.Contains(info.szDevAddr))
                {
                    // A device reporting the one hard-coded address is skipped unless
                    // AllowdeFaultIPCustom is on. That flag comes from the check box in
                    // ConfigDialog.
                    if (GlobalInstance.AllowdeFaultIPCustom || (!GlobalInstance.AllowdeFaultIPCustom && !info.szDevAddr.Equals("192.168.1.30")))
                    {
                        // Only devices whose serial is exactly 20 characters and whose type is
                        // NETDEV_DSR_8012 are accepted. A 20-character serial is long enough for
                        // the 8-character slice that DeviceCheck takes.
                        if (info.szDevSerailNum.Count() == 20 && info.enDevType == NETDEV_DEVICETYPE_E.NETDEV_DSR_8012)
                        {
                            DeviceModel deviceModel = new DeviceModel(MagnetID, info.szDevAddr, info.dwDevPort, info.szDevName, info.szDevSerailNum, info.szDevMac.ToUpper(), info.szDevVersion);
                            deviceModel.Status = "在线";
                            // The Id is the current list count plus one, so the first accepted
                            // device gets 1 and a device found while two are listed gets 3.
                            deviceModel.Id = GlobalInstance.DeviceList.Count + 1;
                            deviceModel.TargetVersion = GlobalInstance.SoftWareVersion;
                            // New devices start online and checked. TargetVersion is
                            // SoftWareVersion as it stands at discovery time.
                            deviceModel.IsChecked = true;

                            string text1 = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DiscoveryTip1");
                            string text2 = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DiscoveryTip2");

                            // The message goes out through the messenger with MagnetID so it
                            // reaches this instance's run output. It carries a timestamp, the
                            // device address and the assigned Id.
                            Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel
                            {
                                Message = string.Format("{0}--", DateTime.Now) + text1 + ":" + info.szDevAddr + "，" + text2 + string.Format(":{0}", deviceModel.Id),
                                OutputColor = OutputColorType.Blue
                            });

                            this.WPFDispatcherInvoke(new Action(() =>
                            {
                                GlobalInstance.DeviceList.Add(deviceModel);
                            }));
                            // Set once the add has been handed to the UI thread. Nothing in this
                            // class clears it.
                            GlobalInstance.HaveDevice = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设备搜索回调函数
        /// </summary>
        /// <param name="pstDevInfo">搜索到的设备信息</param>
        /// <param name="lpUserData">用户数据</param>
        public void DiscoveryCallBack2(IntPtr pstDevInfo, IntPtr lpUserData)
        {
            lock (GlobalInstance.SearchLock)
            {
                var info = (NETDEV_DISCOVERY_DEVINFO_S)Marshal.PtrToStructure(pstDevInfo, typeof(NETDEV_DISCOVERY_DEVINFO_S));
                // Applies the same address, serial and type filters as DiscoveryCallBack but fills
                // DeviceListNew. It de-duplicates on the upper-cased MAC, so a device that comes
                // back at another address is still matched. It writes no run-output line and
                // leaves HaveDevice alone.
                var myList = GlobalInstance.DeviceListNew.Select(x => x.Mac).ToList();

                if (!myList.Contains(info.szDevMac.ToUpper()))
                {
                    if (GlobalInstance.AllowdeFaultIPCustom || (!GlobalInstance.AllowdeFaultIPCustom && !info.szDevAddr.Equals("192.168.1.30")))
                    {
                        if (info.szDevSerailNum.Count() == 20 && info.enDevType == NETDEV_DEVICETYPE_E.NETDEV_DSR_8012)
                        {
                            DeviceModel deviceModel = new DeviceModel(MagnetID, info.szDevAddr, info.dwDevPort, info.szDevName, info.szDevSerailNum, info.szDevMac.ToUpper(), info.szDevVersion);
                            deviceModel.Status = "在线";
                            deviceModel.Id = GlobalInstance.DeviceListNew.Count + 1;
                            deviceModel.TargetVersion = GlobalInstance.SoftWareVersion;
                            deviceModel.IsChecked = true;

                            this.WPFDispatcherInvoke(new Action(() =>
                            {
                                GlobalInstance.DeviceListNew.Add(deviceModel);
                            }));
                        }
                    }
                }
            }
        }
        #endregion 设备组网

        #region 设备定制
        /// <summary>
        /// 加载配置文件
        /// </summary>
        /// <param name="userConfigModel">配置文件对象</param>
        public void LoadConfig(UserConfigModel userConfigModel)
        {
            // Copies each key/value pair of the config list into ManuinfoModel through SetString.
            // This is how the properties that CreateCustomFile and the logo routines read get
            // filled.
            foreach (var temp in userConfigModel.ConfigModelList)
            {
                ManuinfoModel.SetString(temp.Key, temp.Value);
            }
        }

        /// <summary>
        /// 启动logo压缩和拷贝
        /// </summary>
        /// <returns>是否成功</returns>
        public bool BootLogoCompressAndCopy()
        {
            try
            {
                // 源文件
                string oldPath = ManuinfoModel.BootLogoPath;

                // 目标文件
                string copyPath = GlobalInstance.LocalTempPath;
                // The temp folder is created on demand. This step repeats in every staging
                // routine, so each one can run on its own.
                if (!Directory.Exists(copyPath))
                {
                    Directory.CreateDirectory(copyPath);
                }

                var configValue = GlobalInstance.UserConfigModel.ConfigModelList.FirstOrDefault(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPic"))).Value;
                // The staged copy is always named bootlogo_non.jpg and the archive
                // bootlogo_non.gz. CustomFileCompress adds the .gz by that exact name.
                var targetName = "bootlogo_non.jpg";

                // Existing outputs are deleted before copying and before compressing, so each
                // existence check below proves this run produced the file.
                if (File.Exists(copyPath + "\\" + targetName))
                {
                    File.Delete(copyPath + "\\" + targetName);
                }

                File.Copy(oldPath, Path.Combine(copyPath, targetName), true);

                if (!File.Exists(copyPath + "\\" + targetName))
                {
                    this.PlatFunctions.OutputToRun("Fail---BootLogo File Copy Fail\r", OutputColorType.Red);
                    return false;
                }

                if (File.Exists(copyPath + "\\" + "bootlogo_non.gz"))
                {
                    File.Delete(copyPath + "\\" + "bootlogo_non.gz");
                }
                // The single image is gzip-compressed to a .gz beside it, not zipped. Success is
                // judged by the .gz file existing afterwards.
                var zip = Singleton<ZipHelper>.Instance.GZipFile(Path.Combine(copyPath, targetName), copyPath + "\\" + "bootlogo_non.gz");
                if (!File.Exists(copyPath + "\\" + "bootlogo_non.gz"))
                {
                    this.PlatFunctions.OutputToRun("Fail---BootLogo File Compress Fail\r", OutputColorType.Red);
                    return false;
                }

                // 文件大小限制
                var temp = Singleton<CommonFunctionHelper>.Instance.GetFileSize(copyPath + "\\" + "bootlogo_non.gz");
                // GetFileSize returns a success flag and a size. The logo is rejected only when
                // the size was read and is above 256. For example, 300 fails with ':300kb' in the
                // message, while 256 passes.
                if (temp.Item1 && temp.Item2 > 256)
                {
                    string text = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.BootLogoTip") + string.Format("：{0}kb。", temp.Item2);
                    this.PlatFunctions.OutputToRun(text, OutputColorType.Red);

                    // Besides the red run-output line, the user gets a tip dialog before the
                    // method reports failure.
                    ShowTip(text);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---BootLogo File CompressAndCopy Fail\rException:{0}\r", ex.ToString()), OutputColorType.Red);
                return false;
            }
        }

        /// <summary>
        /// WebLogo图片压缩和拷贝
        /// </summary>
        /// <returns>是否成功</returns>
        public bool WebLogoCompressAndCopy()
        {
            try
            {
                // 源文件
                string oldPath = ManuinfoModel.WebLogoPath;

                // 目标文件
                string copyPath = GlobalInstance.LocalTempPath;
                if (!Directory.Exists(copyPath))
                {
                    Directory.CreateDirectory(copyPath);
                }

                var configValue = GlobalInstance.UserConfigModel.ConfigModelList.FirstOrDefault(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPic"))).Value;
                // The image is staged as logo.png whatever its source format. It is then packed
                // into res.zip as factory\web\logo.png, with explicit directory entries for
                // factory and factory\web.
                var targetName = "logo.png";

                if (File.Exists(copyPath + "\\" + targetName))
                {
                    File.Delete(copyPath + "\\" + targetName);
                }

                File.Copy(oldPath, Path.Combine(copyPath, targetName), true);

                if (!File.Exists(copyPath + "\\" + targetName))
                {
                    this.PlatFunctions.OutputToRun("Fail---WebLogo File Copy Fail\r", OutputColorType.Red);
                    return false;
                }

                if (File.Exists(copyPath + "\\" + "res.zip"))
                {
                    File.Delete(copyPath + "\\" + "res.zip");
                }

                // In SharpZipLib, Add calls between BeginUpdate and CommitUpdate are only queued.
                // The source file is read at CommitUpdate, so the staged logo.png must still exist
                // then.
                using (ZipFile zf = ZipFile.Create(copyPath + "\\" + "res.zip"))
                {
                    // 添加文件
                    zf.BeginUpdate();
                    
                    // The archive comment labels which logo the zip carries: weblogo here,
                    // backgroundlogo in BackgroundLogoCompressAndCopy.
                    zf.SetComment("weblogo");
                    zf.AddDirectory("factory");
                    zf.AddDirectory(@"factory\web");
                    zf.Add(copyPath + "\\" + "logo.png", @"factory\web\logo.png");

                    zf.CommitUpdate();
                }

                if (!File.Exists(copyPath + "\\" + "res.zip"))
                {
                    this.PlatFunctions.OutputToRun("Fail---WebLogo File Compress Fail\r", OutputColorType.Red);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---WebLogo File CompressAndCopy Fail\rException:{0}\r", ex.ToString()), OutputColorType.Red);
                return false;
            }
        }

        /// <summary>
        /// 通道logo压缩和拷贝
        /// </summary>
        /// <returns>是否成功</returns>
        public bool BackgroundLogoCompressAndCopy()
        {
            try
            {
                // 源文件
                string oldPath = ManuinfoModel.PreviewLogoPath;

                // 目标文件
                string copyPath = GlobalInstance.LocalTempPath;
                if (!Directory.Exists(copyPath))
                {
                    Directory.CreateDirectory(copyPath);
                }

                var configValue = GlobalInstance.UserConfigModel.ConfigModelList.FirstOrDefault(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPic"))).Value;
                // The channel logo is staged as 31_previewlogo.bmp and stored in previewlogo.zip
                // under a single previewlogo directory entry. Unlike the boot logo, it has no size
                // limit.
                var targetName = "31_previewlogo.bmp";

                if (File.Exists(copyPath + "\\" + targetName))
                {
                    File.Delete(copyPath + "\\" + targetName);
                }

                File.Copy(oldPath, Path.Combine(copyPath, targetName), true);

                if (!File.Exists(copyPath + "\\" + targetName))
                {
                    this.PlatFunctions.OutputToRun("Fail---通道Logo File Copy Fail\r", OutputColorType.Red);
                    return false;
                }

                if (File.Exists(copyPath + "\\" + "previewlogo.zip"))
                {
                    File.Delete(copyPath + "\\" + "previewlogo.zip");
                }

                using (ZipFile zf = ZipFile.Create(copyPath + "\\" + "previewlogo.zip"))
                {
                    // 添加文件
                    zf.BeginUpdate();

                    zf.SetComment("backgroundlogo");
                    zf.AddDirectory("previewlogo");
                    zf.Add(copyPath + "\\" + "31_previewlogo.bmp", "previewlogo\\31_previewlogo.bmp");

                    zf.CommitUpdate();
                }

                if (!File.Exists(copyPath + "\\" + "previewlogo.zip"))
                {
                    this.PlatFunctions.OutputToRun("Fail---通道Logo File Compress Fail\r", OutputColorType.Red);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---通道Logo File CompressAndCopy Fail\rException:{0}\r", ex.ToString()), OutputColorType.Red);
                return false;
            }
        }

        /// <summary>
        /// 创建customized文件
        /// </summary>
        /// <returns>是否成功</returns>
        public bool CreateCustomFile()
        {
            try
            {
                // create XmlDocument and root
                XmlDocument xmlDocument = new XmlDocument();
                // Builds a document whose CustomerCfg root holds ManuInfo, CfgInfo and TimeZone in
                // that order. Each optional element is written only when its ManuinfoModel value
                // is non-empty.
                XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDocument.AppendChild(xmlDeclaration);

                XmlElement root = xmlDocument.CreateElement("CustomerCfg");
                xmlDocument.AppendChild(root);

                // ManuInfo
                XmlElement manuInfo = xmlDocument.CreateElement("ManuInfo");
                // The device name is nested three levels deep, as DeviceName/Device1/ChangeName.
                if (!string.IsNullOrEmpty(ManuinfoModel.DeviceName))
                {
                    XmlElement deviceName = xmlDocument.CreateElement("DeviceName");
                    XmlElement device1 = xmlDocument.CreateElement("Device1");
                    XmlElement changeName = xmlDocument.CreateElement("ChangeName");
                    changeName.InnerText = ManuinfoModel.DeviceName;
                    device1.AppendChild(changeName);
                    deviceName.AppendChild(device1);
                    manuInfo.AppendChild(deviceName);
                }

                if (!string.IsNullOrEmpty(ManuinfoModel.VendorName))
                {
                    XmlElement vendorName = xmlDocument.CreateElement("VendorName");
                    vendorName.InnerText = ManuinfoModel.VendorName;
                    manuInfo.AppendChild(vendorName);
                }

                if (!string.IsNullOrEmpty(ManuinfoModel.Language))
                {
                    // RegionCode is DT when Language equals the localized Chinese entry and IN for
                    // any other non-empty language. No RegionCode is written when Language is
                    // empty.
                    string region = ManuinfoModel.Language.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Chinese")) ? "DT" : "IN";

                    XmlElement regionCode = xmlDocument.CreateElement("RegionCode");
                    regionCode.InnerText = region;
                    manuInfo.AppendChild(regionCode);
                }

                root.AppendChild(manuInfo);

                // CfgInfo
                XmlElement cfgInfo = xmlDocument.CreateElement("CfgInfo");
                XmlElement timeZone = xmlDocument.CreateElement("TimeZone");

                // Whenever Language is empty, DefaultLanguage is written as NONE, whether or not
                // an output mode is set. Both else branches below produce that same element.
                if (!string.IsNullOrEmpty(ManuinfoModel.Language) || !string.IsNullOrEmpty(ManuinfoModel.OutputMode))
                {
                    // 语言
                    if (!string.IsNullOrEmpty(ManuinfoModel.Language))
                    {
                        // LanguageCaps supplies the supported-language list and maps the
                        // OtherLanguage key to its value. DefaultLanguage is that value
                        // upper-cased only when Language is the 'other language' entry, and NONE
                        // for any other language, Chinese included.
                        LanguageCaps languageCaps = new LanguageCaps();
                        languageCaps.InitSource(false);
                        string defaultLanguage = ManuinfoModel.Language.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.OtherLanguage")) ?
                            languageCaps.GetLanguageValueByKey(ManuinfoModel.OtherLanguage).ToUpper() : "NONE";
                        string supportLanguage = languageCaps.GetSupportLanguage();

                        XmlElement defaultLanguageEle = xmlDocument.CreateElement("DefaultLanguage");
                        defaultLanguageEle.InnerText = defaultLanguage;
                        cfgInfo.AppendChild(defaultLanguageEle);

                        XmlElement supportLanguageEle = xmlDocument.CreateElement("SupportLanguage");
                        supportLanguageEle.InnerText = supportLanguage;
                        cfgInfo.AppendChild(supportLanguageEle);
                    }
                    else
                    {
                        XmlElement defaultLanguage = xmlDocument.CreateElement("DefaultLanguage");
                        defaultLanguage.InnerText = "NONE";
                        cfgInfo.AppendChild(defaultLanguage);
                    }

                    // 图像输出模式
                    if (!string.IsNullOrEmpty(ManuinfoModel.OutputMode))
                    {
                        // Output mode names map to codes: Standard 0, Gentle 1, Lightness 2,
                        // Gorgeous 3 and Defined 5. Only Defined adds Brightness, Saturation,
                        // Contrast and Hue, copied as text from ManuinfoModel. A mode matching
                        // none of them still adds an empty Output element.
                        XmlElement output = xmlDocument.CreateElement("Output");
                        XmlElement mode = xmlDocument.CreateElement("Mode");

                        if (ManuinfoModel.OutputMode == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Standard"))
                        {
                            mode.InnerText = "0";
                            output.AppendChild(mode);
                        }

                        if (ManuinfoModel.OutputMode == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Gentle"))
                        {
                            mode.InnerText = "1";
                            output.AppendChild(mode);
                        }

                        if (ManuinfoModel.OutputMode == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Lightness"))
                        {
                            mode.InnerText = "2";
                            output.AppendChild(mode);
                        }

                        if (ManuinfoModel.OutputMode == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Gorgeous"))
                        {
                            mode.InnerText = "3";
                            output.AppendChild(mode);
                        }

                        if (ManuinfoModel.OutputMode == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Defined"))
                        {
                            mode.InnerText = "5";
                            output.AppendChild(mode);

                            XmlElement brightness = xmlDocument.CreateElement("Brightness");
                            brightness.InnerText = ManuinfoModel.Brightness;
                            XmlElement saturation = xmlDocument.CreateElement("Saturation");
                            saturation.InnerText = ManuinfoModel.Saturation;
                            XmlElement contrast = xmlDocument.CreateElement("Contrast");
                            contrast.InnerText = ManuinfoModel.Contrast;
                            XmlElement hue = xmlDocument.CreateElement("Hue");
                            hue.InnerText = ManuinfoModel.Hue;

                            output.AppendChild(mode);
                            output.AppendChild(brightness);
                            output.AppendChild(saturation);
                            output.AppendChild(contrast);
                            output.AppendChild(hue);
                        }

                        cfgInfo.AppendChild(output);
                    }
                }
                else
                {
                    XmlElement defaultLanguage = xmlDocument.CreateElement("DefaultLanguage");
                    defaultLanguage.InnerText = "NONE";
                    cfgInfo.AppendChild(defaultLanguage);
                }

                // DefaultTimeZone goes under the separate TimeZone element, not CfgInfo. TimeZone
                // is added to the root even when it is empty.
                if (!string.IsNullOrEmpty(ManuinfoModel.TimeZone))
                {
                    XmlElement defaultTimeZone = xmlDocument.CreateElement("DefaultTimeZone");
                    defaultTimeZone.InnerText = ManuinfoModel.TimeZone;
                    timeZone.AppendChild(defaultTimeZone);
                }

                // 云服务器字段
                if (!string.IsNullOrEmpty(ManuinfoModel.CloudDomain))
                {
                    XmlElement cloudDomain = xmlDocument.CreateElement("CloudDomain");
                    cloudDomain.InnerText = ManuinfoModel.CloudDomain;
                    cfgInfo.AppendChild(cloudDomain);
                }

                // 云app下载字段
                if (!string.IsNullOrEmpty(ManuinfoModel.APPDownloadURL))
                {
                    XmlElement aPPDownloadURL = xmlDocument.CreateElement("APPDownloadURL");
                    aPPDownloadURL.InnerText = ManuinfoModel.APPDownloadURL;
                    cfgInfo.AppendChild(aPPDownloadURL);
                }

                // 用户名
                if (!string.IsNullOrEmpty(ManuinfoModel.Username))
                {
                    XmlElement username = xmlDocument.CreateElement("Username");
                    username.InnerText = ManuinfoModel.Username;
                    cfgInfo.AppendChild(username);
                }

                if (!string.IsNullOrEmpty(ManuinfoModel.PIN))
                {
                    // ZBBEMPTY is the marker CreateUserConfigModel stores for a blank password. It
                    // passes the non-empty test and is turned back into an empty string here,
                    // which yields an empty PIN element. The reset writes into ManuinfoModel
                    // itself, so calling again without reloading the config writes no PIN element.
                    if (ManuinfoModel.PIN.Equals("ZBBEMPTY"))
                    {
                        ManuinfoModel.PIN = string.Empty;
                    }
                    // 密码
                    XmlElement pin = xmlDocument.CreateElement("PIN");
                    pin.InnerText = ManuinfoModel.PIN;
                    cfgInfo.AppendChild(pin);
                }

                // IP地址
                if (!string.IsNullOrEmpty(ManuinfoModel.IPAddress))
                {
                    XmlElement iPAddress = xmlDocument.CreateElement("IPAddress");
                    iPAddress.InnerText = ManuinfoModel.IPAddress;
                    cfgInfo.AppendChild(iPAddress);
                }

                // CfgInfo and TimeZone are added last. The file is saved as
                // LocalTempPath\customized.xml, the same path from which CustomFileCompress adds
                // it to the archive.
                root.AppendChild(cfgInfo);
                root.AppendChild(timeZone);

                // 保存到Temp目录
                xmlDocument.Save(GlobalInstance.LocalTempPath + "\\customized.xml");

                return true;
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---Create CustomFile Fail\rException:{0}\r", ex.ToString()), OutputColorType.Red);
                return false;
            }
        }

        /// <summary>
        /// 创建用户自定义信息
        /// </summary>
        /// <returns>是否成功</returns>
        public bool CreateUserConfigModel()
        {
            // Walks the editor's results in order and appends one ConfigModel per result to
            // UserConfigModel.ConfigModelList. Disabled results are appended too, with an empty
            // value.
            foreach (var tempResult in Singleton<ConfigEditor.Functions.Global>.Instance.ResultList)
            {
                ConfigModel tempConfig = new ConfigModel(tempResult.Key, string.Empty, false, false);
                // A disabled entry keeps an empty value and IsEnable false, so CustomFileCompress
                // skips the matching archive step.
                var tempValue = tempResult.IsEnable ? tempResult.Value : string.Empty;

                // 启用的情况下才更新
                if (tempResult.IsEnable)
                {
                    // Any enabled entry marks the run as customized.
                    GlobalInstance.IsCustomized = true;

                    // 路径类文件
                    if (GlobalInstance.FileKeyList.Contains(tempResult.Key))
                    {
                        // For file keys, only the file name goes into the model. The full path
                        // goes to the matching GlobalInstance path, which CustomFileCompress
                        // copies into ManuinfoModel before the logo routines read it.
                        tempConfig.Value = Path.GetFileName(tempValue);

                        // 开机Logo
                        if (tempResult.Key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPic"))
                        {
                            GlobalInstance.BootLogoPath = tempValue;
                        }

                        // Web页面Logo
                        if (tempResult.Key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPic"))
                        {
                            GlobalInstance.WebLogoPath = tempValue;
                        }

                        // 通道Logo
                        if (tempResult.Key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPic"))
                        {
                            GlobalInstance.PreviewLogoPath = tempValue;
                        }

                        // 软件路径
                        if (tempResult.Key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.SoftwareVerPa"))
                        {
                            GlobalInstance.SoftWarePath = tempValue;
                        }
                    }
                    else
                    {
                        // 厂商名称不能包含TORROLOR或者宇视
                        if (tempResult.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.VendorName")))
                        {
                            // The vendor name is upper-cased and compared with reserved names. A
                            // match shows an error and returns false before the messenger send,
                            // the file copies and the .utd save. Entries appended so far stay in
                            // the list.
                            string tempStr = tempResult.Value.ToUpper();
                            if (tempStr.Equals("TORROLOR") || tempStr.Equals("SYVATIA") || tempStr.Contains("sydator"))
                            {
                                MessageLightDialog.ShowError(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.VendorNameError"), "提示", MessageBoxButton.OK, false);
                                return false;
                            }
                        }

                        tempConfig.Value = tempValue;

                        // 空密码特殊判断
                        if (tempResult.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Password")) && string.IsNullOrEmpty(tempConfig.Value))
                        {
                            // A blank password is stored as ZBBEMPTY, and CreateCustomFile later
                            // turns it back into an empty PIN element. An empty value alone would
                            // produce no PIN element at all.
                            tempConfig.Value = "ZBBEMPTY";
                        }
                    }
                }

                tempConfig.IsEnable = tempResult.IsEnable;
                GlobalInstance.UserConfigModel.ConfigModelList.Add(tempConfig);
            }

            // Sends true on the MagnetID-prefixed CheckList token once the list is built, before
            // any file is copied.
            GlobalInstance.CMMessenger.Send<bool>(true, MagnetID + "CheckList");

            // 只保留近一次的UserConfig记录
            var directory = PathConstants.UserDataPath + @"UserSetting\" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.LastCustomaziedInfo");
            // The latest customization lives in one folder under UserSetting, named by a resource
            // string. The .utd file inside uses the same name.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Each file key, then each default-file key, is checked and copied into that folder.
            // The first failure returns false before the .utd file is written.
            foreach (var key in GlobalInstance.FileKeyList)
            {
                // 复制文件到指定位置
                if (!FileCheckAndCopy(key, directory))
                {
                    return false;
                }
            }

            foreach (var key in GlobalInstance.DefaultFileKeyList)
            {
                // 复制文件到指定位置
                if (!DefaultFileCheckAndCopy(key, directory))
                {
                    return false;
                }
            }

            // The config model is serialized to JSON with validation into the .utd file, and a
            // success line goes to the run output.
            Singleton<JsonFileHelper>.Instance.SaveModelToFileWithValidation<UserConfigModel>(directory + "\\" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.LastCustomaziedInfo") + ".utd", GlobalInstance.UserConfigModel, false);
            PlatFunctions.OutputToRun(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.CustomSuccess"));
            return true;
        }

        /// <summary>
        /// 文件检测并拷贝
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="path">路径</param>
        /// <returns>是否拷贝</returns>
        private bool FileCheckAndCopy(string key, string path)
        {
            // Looks the key up in GlobalInstance.ResultList, not in the editor list that
            // CreateUserConfigModel walks.
            CommonInputResult tempResult = GlobalInstance.ResultList.Where(x => x.Key.Equals(key)).FirstOrDefault();

            // A key with no result is reported on the run output, not in a dialog, and stops the
            // copy sequence.
            if (tempResult == null)
            {
                PlatFunctions.OutputToRun(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.NotFind") + key + "！");
                return false;
            }

            // Disabled entries pass without touching the file system.
            if (tempResult.IsEnable)
            {
                string tempPath = tempResult.Value;

                if (!File.Exists(tempPath))
                {
                    MessageLightDialog.ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.NotFindFile") + "\"" + tempPath + "\"，" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.SelectRetry") + key + "！", "提示", MessageBoxButton.OK, false);
                    return false;
                }

                // 判断最近的文件是否存在，如果不存在则拷贝
                if (!Directory.GetFiles(path).Contains(tempPath))
                {
                    // Directory.GetFiles returns full paths, so the copy is skipped only when
                    // tempPath already names a file directly inside the target folder.
                    if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(tempPath, path))
                    {
                        return false;
                    }

                    PlatFunctions.OutputToRun(Path.GetFileName(tempPath) + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FileCopySuccess"));
                }
            }

            return true;
        }

        /// <summary>
        /// 默认文件检测并拷贝
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="path">路径</param>
        /// <returns>是否拷贝</returns>
        private bool DefaultFileCheckAndCopy(string key, string path)
        {
            // Each of the three factory keys maps to a bundled file under
            // UserConfigPath\Resources\Logo: the boot logo to bootlogo_non.gz, the web logo to
            // res.zip and the channel logo to previewlogo.zip. Any other key, or a disabled entry,
            // returns true without copying.
            string resource = PathConstants.UserConfigPath + "\\Resources\\Logo\\bootlogo_non.gz";
            CommonInputResult tempResult = GlobalInstance.ResultList.Where(x => x.Key.Equals(key)).FirstOrDefault();

            if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogo") && tempResult.IsEnable)
            {
                resource = PathConstants.UserConfigPath + "\\Resources\\Logo\\bootlogo_non.gz";

                if (!File.Exists(resource))
                {
                    MessageLightDialog.ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.CannotBootLogoFile"), "提示", MessageBoxButton.OK, false);
                    return false;
                }

                if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(resource, path))
                {
                    return false;
                }

                PlatFunctions.OutputToRun(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogoFile"));
            }

            if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryWebLogo") && tempResult.IsEnable)
            {
                resource = PathConstants.UserConfigPath + "\\Resources\\Logo\\res.zip";

                if (!File.Exists(resource))
                {
                    MessageLightDialog.ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.CannotFactoryWebFile"), "提示", MessageBoxButton.OK, false);
                    return false;
                }

                if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(resource, path))
                {
                    return false;
                }

                PlatFunctions.OutputToRun(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryWebLogoFile"));
            }

            if (key == ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.FactoryChannelLogo") && tempResult.IsEnable)
            {
                resource = PathConstants.UserConfigPath + "\\Resources\\Logo\\previewlogo.zip";

                if (!File.Exists(resource))
                {
                    MessageLightDialog.ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.CannotFactoryChannelFile"), "提示", MessageBoxButton.OK, false);
                    return false;
                }

                if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(resource, path))
                {
                    return false;
                }

                PlatFunctions.OutputToRun(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryChannelLogoFile"));
            }

            return true;
        }

        /// <summary>
        /// customized文件压缩
        /// </summary>
        /// <returns>是否成功</returns>
        public bool CustomFileCompress()
        {
            try
            {
                // IsCustomized starts false and becomes true once customized.xml is queued. A
                // failure before that point leaves it false.
                GlobalInstance.IsCustomized = false;
                string localDir = GlobalInstance.LocalTempPath;

                if (!Directory.Exists(localDir))
                {
                    Directory.CreateDirectory(localDir);
                }

                if (File.Exists(localDir + "\\" + "CustomFile.zip"))
                {
                    File.Delete(localDir + "\\" + "CustomFile.zip");
                }

                // All entries are queued between BeginUpdate and CommitUpdate, and SharpZipLib
                // reads each source file only at commit, so every staged file must still be in
                // place then. An early return leaves the block without reaching CommitUpdate.
                using (ZipFile zf = ZipFile.Create(localDir + "\\" + "CustomFile.zip"))
                {
                    // 添加文件
                    zf.BeginUpdate();

                    // 当前界面修改的文件
                    var tempConfigList = GlobalInstance.UserConfigModel.ConfigModelList;

                    // customized.xml
                    if (!CreateCustomFile())
                    {
                        return false;
                    }
                    // customized.xml was written to localDir by the CreateCustomFile call just
                    // above and is queued at the archive root.
                    string customPath = localDir + "\\customized.xml";
                    zf.Add(customPath, @"customized.xml");
                    GlobalInstance.IsCustomized = true;

                    // bootLogo
                    var bootLogoPic = tempConfigList.FirstOrDefault(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPic")));
                    if (bootLogoPic != null && bootLogoPic.IsEnable)
                    {
                        // BootLogoCompressAndCopy reads its source from ManuinfoModel, so the path
                        // recorded by CreateUserConfigModel is copied there first. The web and
                        // channel logo steps do the same hand-over.
                        ManuinfoModel.BootLogoPath = GlobalInstance.BootLogoPath;
                        if (!BootLogoCompressAndCopy())
                        {
                            return false;
                        }

                        string logoPath = localDir + "\\bootlogo_non.gz";
                        zf.Add(logoPath, @"bootlogo_non.gz");
                        GlobalInstance.IsCustomized = true;
                    }

                    // 厂家开机logo
                    var factoryBootLogoPic = tempConfigList.FirstOrDefault(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogo")));
                    if (factoryBootLogoPic != null && factoryBootLogoPic.IsEnable)
                    {
                        // The bundled factory boot logo is copied as-is into localDir and queued
                        // under the same entry name, bootlogo_non.gz, as a custom boot logo.
                        string resource = PathConstants.UserConfigPath + "\\Resources\\Logo\\bootlogo_non.gz";

                        if (!File.Exists(resource))
                        {
                            ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.CannotBootLogoFile"));
                            return false;
                        }

                        if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(resource, localDir))
                        {
                            return false;
                        }

                        string factoryBootLogoPath = localDir + "\\bootlogo_non.gz";
                        zf.Add(factoryBootLogoPath, @"bootlogo_non.gz");
                        GlobalInstance.IsCustomized = true;
                    }

                    // web logo
                    var webLogoPic = tempConfigList.FirstOrDefault(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPic")));
                    if (webLogoPic != null && webLogoPic.IsEnable)
                    {
                        ManuinfoModel.WebLogoPath = GlobalInstance.WebLogoPath;
                        if (!WebLogoCompressAndCopy())
                        {
                            return false;
                        }

                        string webLogoPath = localDir + "\\res.zip";
                        zf.Add(webLogoPath, @"res.zip");
                        GlobalInstance.IsCustomized = true;
                    }

                    // 厂家web页面logo
                    var factoryWebLogoPic = tempConfigList.FirstOrDefault(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryWebLogo")));
                    if (factoryWebLogoPic != null && factoryWebLogoPic.IsEnable)
                    {
                        // For the factory web logo, the bundled res.zip is copied into localDir
                        // and queued as res.zip, the same name the custom web logo step uses.
                        string resource = PathConstants.UserConfigPath + "\\Resources\\Logo\\res.zip";

                        if (!File.Exists(resource))
                        {
                            ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.CannotFactoryWebFile"));
                            return false;
                        }

                        if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(resource, localDir))
                        {
                            return false;
                        }

                        string factoryWebLogoPath = localDir + "\\res.zip";
                        zf.Add(factoryWebLogoPath, @"res.zip");
                        GlobalInstance.IsCustomized = true;
                    }

                    // 通道Logo
                    var backgroundLogo = tempConfigList.FirstOrDefault(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.ChannelLogoPic")));
                    if (backgroundLogo != null && backgroundLogo.IsEnable)
                    {
                        ManuinfoModel.PreviewLogoPath = GlobalInstance.PreviewLogoPath;
                        if (!BackgroundLogoCompressAndCopy())
                        {
                            return false;
                        }

                        string backgroundLogoPath = localDir + "\\previewlogo.zip";
                        zf.Add(backgroundLogoPath, @"previewlogo.zip");
                        GlobalInstance.IsCustomized = true;
                    }

                    // 厂家通道Logo
                    var factoryBackgroundLogo = tempConfigList.FirstOrDefault(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.FactoryChannelLogo")));
                    if (factoryBackgroundLogo != null && factoryBackgroundLogo.IsEnable)
                    {
                        string resource = PathConstants.UserConfigPath + "\\Resources\\Logo\\previewlogo.zip";

                        if (!File.Exists(resource))
                        {
                            ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.CannotFactoryChannelFile"));
                            return false;
                        }

                        if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(resource, localDir))
                        {
                            return false;
                        }

                        string factoryBackgroundLogoPath = localDir + "\\previewlogo.zip";
                        zf.Add(factoryBackgroundLogoPath, @"previewlogo.zip");
                        GlobalInstance.IsCustomized = true;
                    }

                    // Commits all queued entries. CustomFile.zip then holds customized.xml plus
                    // whichever logo archives were enabled.
                    zf.CommitUpdate();
                }

                // Success is judged by CustomFile.zip existing after the commit.
                if (!File.Exists(localDir + "\\" + "CustomFile.zip"))
                {
                    PlatFunctions.OutputToRun("Fail---CustomFile Compress Fail\r", OutputColorType.Red);

                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---CustomFile Compress Fail\rException:{0}\r", ex.ToString()), OutputColorType.Red);
                return false;
            }
        }

        /// <summary>
        /// 时区压缩
        /// </summary>
        /// <returns>是否成功</returns>
        public bool TimeZoneFileCompress()
        {
            try
            {
                string localDir = GlobalInstance.LocalTempPath;

                // 生成xml文件
                string customPath = localDir + "customized.xml";
                // These paths join localDir and file names with no separator, so the files land
                // inside the temp folder only when LocalTempPath ends with a backslash.
                if (File.Exists(customPath))
                {
                    File.Delete(customPath);
                }

                // create XmlDocument and root
                XmlDocument xmlDocument = new XmlDocument();
                XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDocument.AppendChild(xmlDeclaration);

                XmlElement root = xmlDocument.CreateElement("CustomerCfg");
                xmlDocument.AppendChild(root);

                // ManuInfo and CfgInfo are written empty, so the file keeps the CustomerCfg layout
                // of CreateCustomFile but carries only DefaultTimeZone.
                XmlElement manuInfo = xmlDocument.CreateElement("ManuInfo");
                root.AppendChild(manuInfo);

                XmlElement cfgInfo = xmlDocument.CreateElement("CfgInfo");
                root.AppendChild(cfgInfo);

                // The zone is GMT+8 only when SoftWareType is exactly 'GMT+8(国内)', and GMT+0 for
                // any other value. A null SoftWareType throws and ends in the catch.
                string zone = GlobalInstance.SoftWareType.Equals("GMT+8(国内)") ? "GMT+8" : "GMT+0";

                XmlElement timeZone = xmlDocument.CreateElement("TimeZone");
                XmlElement dzone = xmlDocument.CreateElement("DefaultTimeZone");
                dzone.InnerText = zone;
                timeZone.AppendChild(dzone);
                root.AppendChild(timeZone);
                xmlDocument.Save(GlobalInstance.LocalTempPath + "customized.xml");

                customPath = localDir + "TimeZoneFile.zip";
                if (File.Exists(customPath))
                {
                    File.Delete(customPath);
                }

                // The archive holds only customized.xml at its root, saved as TimeZoneFile.zip in
                // the same folder.
                using (ZipFile zf = ZipFile.Create(customPath))
                {
                    // 添加文件
                    zf.BeginUpdate();

                    // customized.xml
                    string path = localDir + "customized.xml";
                    zf.Add(path, @"customized.xml");

                    zf.CommitUpdate();
                }

                if (!File.Exists(localDir + "TimeZoneFile.zip"))
                {
                    PlatFunctions.OutputToRun("Fail---TimeZoneFile Compress Fail\r", OutputColorType.Red);

                    return false;
                }

                return true;

            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---TimeZoneFile Compress Fail\rException:{0}\r", ex.ToString()), OutputColorType.Red);
                return false;
            }
        }

        /// <summary>
        /// 定制方案名称输入窗口
        /// </summary>
        /// <returns>是否点击确认按钮</returns>
        public Tuple<bool, string, string> CustomizedNameInputDialog()
        {
            string title = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.CustomizedInputTitle");
            // Any literal backslash-n pair in the resource text becomes a real line break in the
            // tip.
            string tip = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.CustomizedInputTip").Replace("\\n", "\n");
            string customizedScheme = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.CustomizedScheme");

            CommonInputDialog dialog = new CommonInputDialog(title, tip);
            List<CommonInputWindowModel> sourceList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel(customizedScheme, CommonInputWindowControlType.ComboBox, string.Empty, GlobalInstance.Devicelist, true),
                };

            dialog.InitSource(sourceList, false);

            if (dialog.ShowDialog() == true)
            {
                // The choices come from GlobalInstance.Devicelist. The chosen name is trimmed,
                // upper-cased and given a .utd extension, so ' nvr01' becomes 'NVR01.utd'. The
                // tuple also returns TaskCode as currently held on the shared object, which this
                // method does not set.
                GlobalInstance.TargetFileName = dialog.ResultList.Where(x => x.Key.Equals(customizedScheme)).FirstOrDefault().Value.Trim().ToUpper() + ".utd";
                return new Tuple<bool, string, string>(true, GlobalInstance.TargetFileName, GlobalInstance.TaskCode);
            }

            return new Tuple<bool, string, string>(false, null, null);
        }

        /// <summary>
        /// 检查Sn设备型号是否一致
        /// </summary>
        /// <returns>一致返回true</returns>
        public bool DeviceCheck()
        {
            List<string> tempDeviceModelList = new List<string>();
            foreach (var device in GlobalInstance.DeviceList)
            {
                // Takes 8 characters starting at index 2 of each serial as its model part. For
                // example, 'XX12345678' followed by ten more characters gives '12345678'. A serial
                // shorter than 10 characters would throw.
                tempDeviceModelList.Add(device.Sn.Substring(2, 8));
            }

            // More than one distinct model in DeviceList fails the check, and an empty list
            // passes. The tip is raised through WPFDispatcherInvoke so the dialog opens on the UI
            // thread.
            if (tempDeviceModelList.Distinct().ToList().Count > 1)
            {
                this.WPFDispatcherInvoke(new Action(() =>
                {
                    MessageLightDialog.ShowTip(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DeviceCheckTip2"), "提示", MessageBoxButton.OK, false);
                }));

                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取本机所有ip
        /// </summary>
        /// <returns>本机所有ip</returns>
        public List<string> GetLocalIp()
        {
            List<string> ipList = new List<string>();

            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Only Ethernet adapters are considered, so other interface types contribute no
                // addresses.
                if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    foreach (UnicastIPAddressInformation ip in networkInterface.GetIPProperties().UnicastAddresses)
                    {
                        // Keeps IPv4 unicast addresses whose suffix was not derived from the
                        // link-layer address.
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork && ip.SuffixOrigin != SuffixOrigin.LinkLayerAddress)
                        {
                            if (ip.Address.ToString().Length <= 15)
                            {
                                ipList.Add(ip.Address.ToString());
                            }
                        }
                    }
                }
            }

            return ipList;
        }

        /// <summary>
        /// 系统设置
        /// </summary>
        /// <param name="guid">界面ID</param>
        /// <returns>是否输入成功</returns>
        public Tuple<bool, string> ConfigDialog(string guid)
        {
            try
            {
                // The local IPv4 list fills the computer-IP combo box, with the
                // whole-network-segment option added as the last choice.
                var localIp = GetLocalIp();
                localIp.Add(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.WholeNetworkSeg"));

                bool defaultIPCustomed = false;
                // Three values are stored per MagnetID: the default-address customization flag,
                // the user name and the password. The last two prefill the dialog through
                // GlobalInstance.
                string defaultIPCustomedKey = "DefaultIPCustomed_" + MagnetID;
                string userIdKey = "UserId_" + MagnetID;
                string pwdIdKey = "PwdId_" + MagnetID;

                String supporttCust = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SupportDefaultIPCus");

                // 批量定制异常设备显示
                if (LocalDataManager.CheckLocalData("CMGodData", defaultIPCustomedKey))
                {
                    defaultIPCustomed = Convert.ToBoolean(LocalDataManager.FetchData<CMGodData>("CMGodData", defaultIPCustomedKey).Value);
                }
                else
                {
                    defaultIPCustomed = false;
                }

                // 用户名
                if (LocalDataManager.CheckLocalData("CMGodData", userIdKey))
                {
                    CMGodData userIdKeyCM = LocalDataManager.FetchData<CMGodData>("CMGodData", userIdKey);
                    GlobalInstance.Username = userIdKeyCM.Value;
                }

                // 密码
                if (LocalDataManager.CheckLocalData("CMGodData", pwdIdKey))
                {
                    CMGodData pwdKeyCM = LocalDataManager.FetchData<CMGodData>("CMGodData", pwdIdKey);
                    GlobalInstance.Password = pwdKeyCM.Value;
                }

                CommonInputDialog dialog = new CommonInputDialog(string.Empty, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SysConfig"));
                // Saved defaults are keyed by 'ConfigDialog' plus the caller's guid, joined with
                // no separator.
                dialog.UseDefaultValueButton("ConfigDialog"+ guid);
                // The user name is required and must be 1 to 18 non-whitespace characters. The
                // password is optional and allows 0 to 20. Both use CharacterCasing.Normal, so
                // text is kept exactly as typed.
                List<CommonInputWindowModel> sourceList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ComputerIP"), CommonInputWindowControlType.ComboBox, string.Empty, localIp, true),
                    new CommonInputWindowModel(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTip"),
                        CommonInputWindowControlType.ComboBox,ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTipAfter"),
                        new List<string>(){ ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTipNow"),
                        ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTipAfter")}, true),
                    new CommonInputWindowModel(supporttCust, CommonInputWindowControlType.CheckBox, defaultIPCustomed)
                    {
                        CheckBoxRemark = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.BatchCus").Replace("\\r", "\r")
                    },
                    new CommonInputWindowModel(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.User"),
                        CommonInputWindowControlType.TextBox, GlobalInstance.Username, @"^[\S]{1,18}$", true)
                    {
                        CharacterCasing = CharacterCasing.Normal
                    },
                    new CommonInputWindowModel(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Password"),
                        CommonInputWindowControlType.TextBox, GlobalInstance.Password, @"^[\S]{0,20}$", false)
                    {
                        CharacterCasing = CharacterCasing.Normal
                    }
                };

                dialog.InitSource(sourceList, true);

                if (dialog.ShowDialog() == true)
                {
                    // The check box sets AllowdeFaultIPCustom, which both discovery callbacks
                    // check before admitting a device at the fixed default address.
                    GlobalInstance.AllowdeFaultIPCustom = dialog.ResultList.Where(x => x.Key.Equals(supporttCust)).FirstOrDefault().IsChecked;
                    LocalDataManager.StoreData<CMGodData>("CMGodData", defaultIPCustomedKey, new CMGodData()
                    {
                        Key = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SupportDefaultIPCus"),
                        Value = GlobalInstance.AllowdeFaultIPCustom.ToString()
                    });

                    GlobalInstance.Username = dialog.ResultList.Where(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.User"))).FirstOrDefault().Value;
                    LocalDataManager.StoreData<CMGodData>("CMGodData", userIdKey,
                        new CMGodData()
                        {
                            Key = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.User"),
                            Value = GlobalInstance.Username
                        });

                    GlobalInstance.Password = dialog.ResultList.Where(x => x.Key.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Password"))).FirstOrDefault().Value;
                    // The password is stored through LocalDataManager the same way as the user
                    // name, under its MagnetID-suffixed key, and read back on the next call to
                    // prefill the field.
                    LocalDataManager.StoreData<CMGodData>("CMGodData", pwdIdKey,
                        new CMGodData()
                        {
                            Key = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Password"),
                            Value = GlobalInstance.Password
                        });

                    return new Tuple<bool, string>(true, null);
                }

                return new Tuple<bool, string>(true, string.Empty);
            }
            catch (Exception ex)
            {
                // Any exception, from reading stored values or from the dialog, is returned as
                // false with the exception text.
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }
        #endregion 设备定制
        #endregion 公共方法
    }
}
