/*
 * Collects operator input through modal dialogs, keeps the list of devices found by a network
 * search, and builds the firmware and customization files that are later sent to the devices.
 * Dialog methods write their results into the shared Global object, resolved by MagnetID. The copy
 * and compress methods then read those values and write their output into LocalTempPath. Expected
 * order: SoftWarePathSelectDialog before SoftwareCopy and TimeZoneFileCompress,
 * SoftWareInputDialog before discovery so devices get a target version, and
 * CustomizedNameInputDialog before CustomFileCompress. Failures in the file steps are reported to
 * the run output and returned as false rather than thrown.
 */
using NVRModuleCustomTool.Plugin.TestStudio.Model;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.DataCenter;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;

namespace NVRModuleCustomTool.Plugin.TestStudio.Functions
{
    /// <summary>
    /// Holds only MagnetID as its own state. Every other value it reads or writes lives in the
    /// Global and GlobalUnit instances registered under that id, so several helpers with the same
    /// id share one set of settings.
    /// </summary>
    public class FunctionHelper
    {
        #region 初始化

        /// <summary>
        /// 依赖注入函数类实例
        /// </summary>
        private object FunctionHelperInstance;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FunctionHelper(string magnetId)
        {
            // MagnetID is the key for every InjectHelper lookup below, so it must match the id the
            // Global and GlobalUnit instances were registered under.
            MagnetID = magnetId;
        }

        /// <summary>
        /// 公共变量模型
        /// </summary>
        public ManuinfoModel ManuinfoModel
        {
            // Forwards to GlobalFunction, so it also goes through an InjectHelper lookup each time
            // it is read.
            get { return GlobalFunction.ManuinfoModel; }
        }

        /// <summary>
        /// 依赖注入全局函数变量类
        /// </summary>
        public GlobalUnit GlobalFunction
        {
            // Resolved through InjectHelper on every access rather than cached in a field.
            get { return InjectHelper.GetInstance<GlobalUnit>(MagnetID); }
        }

        /// <summary>
        /// 依赖注入全局变量类
        /// </summary>
        public Global GlobalInstance
        {
            // Holds the shared run state (device list, paths, flags, versions) that the dialog
            // methods fill in and the file methods consume.
            get { return InjectHelper.GetInstance<Global>(MagnetID); }
        }

        /// <summary>
        /// 插件编号
        /// </summary>
        public string MagnetID { get; private set; }

        /// <summary>
        /// 获取当前对应的UUT板
        /// </summary>
        /// <returns></returns>
        public UUTBoard GetMyTestBoard(TestUnit testUnit)
        {
            // Finds the UUT controller whose id matches the test unit's UUTId and returns its
            // board.
            return GlobalFunction.GetUUTControlerById(testUnit.UUTId).TestBoard;
        }

        /// <summary>
        /// 平台函数类
        /// </summary>
        public PlatUIFunctions PlatFunctions
        {
            // Used by the file methods to print failure messages in the run output.
            get { return GlobalFunction.PlatFunctions; }
        }
        #endregion

        #region 弹框 

        /// <summary>
        /// 测试台参数输入框
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> TargetNumberInputDialog(string guid)
        {
            // Any failure, including a value that does not parse as an integer, is returned as
            // (false, exception text) instead of thrown.
            try
            {
                // The first argument is passed as an empty string; the second is the prompt shown
                // to the operator.
                CommonInputDialog dialog = new CommonInputDialog("", "请配置参数");

                // The guid is appended to the default-value key, so each caller passing a
                // different guid keeps its own remembered defaults.
                dialog.UseDefaultValueButton("TargetNumberInputDialog_" + guid);
                // Both fields are required and validated against the digit pattern. The search
                // time defaults to "60"; the device count starts empty.
                List<CommonInputWindowModel> item = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel("目标设备数量", CommonInputWindowControlType.TextBox, string.Empty, @"[1-9]\d*$", true),
                    new CommonInputWindowModel("设备搜索时间(s)", CommonInputWindowControlType.TextBox, "60", @"[1-9]\d*$", true),
                };
                dialog.InitSource(item, true);
                // Runs after InitSource so the remembered values stored under the key above can
                // overwrite the initial defaults.
                dialog.LoadDefaultValue();
                // ShowDialog returns a nullable bool, so comparing with true treats both false and
                // null as cancel.
                if (dialog.ShowDialog() == true)
                {
                    // Looks the answer up by its label text. A missing entry makes FirstOrDefault
                    // return null, and the resulting exception falls to the catch.
                    GlobalInstance.DeviceNumber = Convert.ToInt32(dialog.ResultList.Where(x => x.Key.Equals("目标设备数量")).FirstOrDefault().Value.Trim());
                    // Stored in seconds as typed. For example, the default "60" becomes SearchTime
                    // 60.
                    GlobalInstance.SearchTime = Convert.ToInt32(dialog.ResultList.Where(x => x.Key.Equals("设备搜索时间(s)")).FirstOrDefault().Value.Trim());
                    return new Tuple<bool, string>(true, null);
                }
                else
                {
                    // Cancel leaves DeviceNumber and SearchTime unchanged.
                    return new Tuple<bool, string>(false, null);
                }

            }
            catch (Exception ex)
            {
                // ex.ToString() carries the type, message and stack trace back to the caller.
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }

        /// <summary>
        /// 用户操作选择框
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> UserSelectDialog()
        {
            // Both checkboxes start from the choices saved on the previous confirmed run. A
            // confirmed choice is written back to local storage for next time.
            try
            {
                // Both flags default to false when nothing has been stored yet.
                bool IsUpdate = false, IsCustomized = false;

                #region 获取上次操作状态

                // Suffixing the keys with MagnetID keeps saved choices separate for each plugin
                // id.
                string updateMarker = "Update_" + MagnetID;
                string customizedMarker = "Customized_" + MagnetID;
                // These label strings also act as keys into ResultList, so the dialog items and
                // the lookups below must use the same text.
                string updateText = "软件升级";
                string customizedText = "定制信息导入";

                if (LocalDataManager.CheckLocalData("CMGodData", updateMarker))
                {
                    var model = LocalDataManager.FetchData<CMGodData>("CMGodData", updateMarker);
                    // The stored text comes from bool.ToString() when the choice is saved, so
                    // "True" or "False" round-trips through Convert.ToBoolean.
                    IsUpdate = Convert.ToBoolean(model.Value);
                }
                else
                {
                    IsUpdate = false;
                }
                if (LocalDataManager.CheckLocalData("CMGodData", customizedMarker))
                {
                    var model = LocalDataManager.FetchData<CMGodData>("CMGodData", customizedMarker);
                    IsCustomized = Convert.ToBoolean(model.Value);
                }
                else
                {
                    IsCustomized = false;
                }

                #endregion

                #region 获取当前操作状态

                // The false passed to InitSource below means no remembered-default loading is used
                // here; the initial check state comes from the stored flags.
                CommonInputDialog dialog = new CommonInputDialog("", "请选择要执行的操作");
                List<CommonInputWindowModel> item = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel(updateText, CommonInputWindowControlType.CheckBox,IsUpdate){ CheckBoxRemark = "批量升级设备主机软件"},
                    new CommonInputWindowModel(customizedText, CommonInputWindowControlType.CheckBox,IsCustomized){CheckBoxRemark = "需先客户定制界面配置方案"}
                };
                // Validation hook run before OK is accepted. It reads the dialog's ResultList
                // rather than the input argument.
                dialog.BeforeBtnOK = delegate (List<CommonInputResult> input)
                {
                    CommonInputResult _tmpUpdateInputResult = (dialog.ResultList.Where(x => x.Key.Equals(updateText)).FirstOrDefault());
                    CommonInputResult _tmpCustomizedInputResult = (dialog.ResultList.Where(x => x.Key.Equals(customizedText)).FirstOrDefault());
                    // If neither box is checked, both Result flags are cleared and false is
                    // returned, which rejects the OK. At least one operation must be selected to
                    // confirm.
                    if (!_tmpUpdateInputResult.IsChecked && !_tmpCustomizedInputResult.IsChecked)
                    {
                        _tmpUpdateInputResult.Result = false;
                        _tmpCustomizedInputResult.Result = false;
                        return false;
                    }
                    return true;
                };
                dialog.InitSource(item, false);
                if (dialog.ShowDialog() == true)
                {
                    // Both flags are set from the checkbox states, so one may be false when the
                    // other is true.
                    GlobalInstance.IsUpdate = dialog.ResultList.Where(x => x.Key.Equals(updateText)).FirstOrDefault().IsChecked;
                    GlobalInstance.IsCustomized = dialog.ResultList.Where(x => x.Key.Equals(customizedText)).FirstOrDefault().IsChecked;
                    // Persists the choices only after a confirmed dialog. Cancelling keeps the
                    // previously stored values.
                    LocalDataManager.StoreData<CMGodData>("CMGodData", updateMarker, new CMGodData { Key = "Update", Value = GlobalInstance.IsUpdate.ToString() });
                    LocalDataManager.StoreData<CMGodData>("CMGodData", customizedMarker, new CMGodData { Key = "Customized", Value = GlobalInstance.IsCustomized.ToString() });
                    return new Tuple<bool, string>(true, null);
                }
                else
                {
                    // Cancel leaves GlobalInstance.IsUpdate and IsCustomized untouched.
                    return new Tuple<bool, string>(false, null);
                }

                #endregion

            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }

        /// <summary>
        /// 软件路径输入框
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> SoftWarePathSelectDialog()
        {
            // Unlike the other dialog methods this one has no try/catch, so exceptions propagate
            // to the caller.
            CommonInputDialog dialog = new CommonInputDialog("请选择升级软件", "请选择升级软件");
            // The path field is a required file picker. The uboot checkbox starts unchecked.
            List<CommonInputWindowModel> item = new List<CommonInputWindowModel>
            {
                new CommonInputWindowModel("软件路径", CommonInputWindowControlType.FoldersTextBox, string.Empty,string.Empty, true),
                new CommonInputWindowModel("-升级uboot", CommonInputWindowControlType.CheckBox,false)
            };
            // The version-type combo box appears only when IsNeedSetZone is set, defaulting to
            // "国内版本".
            if (GlobalInstance.IsNeedSetZone)
            {
                item.Add(new CommonInputWindowModel("版本类型", CommonInputWindowControlType.ComboBox, "国内版本", new List<string>() { "国内版本", "海外版本" }, true));
            }
            // Restricts the picker on the first item (the path field) to .bin files; it must be
            // set before InitSource consumes the list.
            item[0].Filter = "bin文件|*.bin";
            dialog.InitSource(item, false);
            if (dialog.ShowDialog() == true)
            {
                // Trimmed and upper-cased before storing. SoftWareInputDialog later derives its
                // default version text from this stored path.
                GlobalInstance.SoftWarePath = dialog.ResultList.Where(x => x.Key.Equals("软件路径")).FirstOrDefault().Value.Trim().ToUpper();
                GlobalInstance.IsUpgradeUboot = dialog.ResultList.Where(x => x.Key.Equals("-升级uboot")).FirstOrDefault().IsChecked;
                if (GlobalInstance.IsNeedSetZone)
                {
                    // SoftWareType is written only on this branch. TimeZoneFileCompress reads it
                    // later, so it stays at its earlier value when the zone item is not shown.
                    GlobalInstance.SoftWareType = dialog.ResultList.Where(x => x.Key.Equals("版本类型")).FirstOrDefault().Value;
                }
                // The chosen path is returned as the tuple's second item.
                return new Tuple<bool, string>(true, GlobalInstance.SoftWarePath);
            }
            else
            {
                return new Tuple<bool, string>(false, null);
            }
        }

        /// <summary>
        /// 软件版本号输入框
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> SoftWareInputDialog()
        {
            // Pre-fills the version box with a value cut from the selected file name. It falls
            // back to an empty box when the name does not have the expected shape.
            try
            {
                string defaultSoftWarePath = string.Empty;
                try
                {
                    // Takes the file name, the text after the first '-', then the text before the
                    // next '.'. Example: "D:\FW\NVR-B0101.BIN" gives "NVR-B0101.BIN", then
                    // "B0101.BIN", then "B0101".
                    defaultSoftWarePath = Path.GetFileName(GlobalInstance.SoftWarePath).Split('-')[1].Split('.')[0];
                }
                catch
                {
                    // Reached when the name has no '-' (index 1 out of range) or the stored path
                    // is null. The operator then types the version manually.
                    defaultSoftWarePath = string.Empty;
                }
                CommonInputDialog dialog = new CommonInputDialog("请输入软件版本号", "请输入软件版本号");
                List<CommonInputWindowModel> item = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel("软件版本号", CommonInputWindowControlType.TextBox, defaultSoftWarePath,string.Empty, true),

                };
                // The single field is required, so an empty value cannot be confirmed.
                dialog.InitSource(item, false);
                if (dialog.ShowDialog() == true)
                {
                    // Upper-cased before storing. DiscoveryCallBack copies this value into each
                    // new device's TargetVersion, so it should be set before the search starts.
                    GlobalInstance.SoftWareVersion = dialog.ResultList.Where(x => x.Key.Equals("软件版本号")).FirstOrDefault().Value.Trim().ToUpper();
                    return new Tuple<bool, string>(true, GlobalInstance.SoftWareVersion);
                }
                else
                {
                    return new Tuple<bool, string>(false, null);
                }
            }
            catch (Exception ex)
            {
                // Reports any failure as (false, exception text).
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }

        #endregion

        #region 软件升级
        /// <summary>
        /// 拷贝软件
        /// </summary>
        public bool SoftwareCopy()
        {
            // Stages the chosen firmware as LocalTempPath\Program.bin, replacing any earlier copy.
            // Returns false after logging if it cannot.
            try
            {
                string targetFilePath = GlobalInstance.SoftWarePath;
                string dirPath = GlobalInstance.LocalTempPath;
                // Creates the temp folder on first use so the copy has a destination.
                if (!Directory.Exists(dirPath)) Directory.CreateDirectory(dirPath);
                string name = "Program.bin";
                // Deletes the old copy first. If the new copy then fails, no stale Program.bin
                // from an earlier run is left to pass the existence check below.
                if (File.Exists(dirPath + @"\" + name))
                {
                    File.Delete(dirPath + @"\" + name);
                }
                // Copies from GlobalInstance.SoftWarePath, so SoftWarePathSelectDialog must have
                // run first. A null or missing source throws into the catch.
                File.Copy(targetFilePath, Path.Combine(dirPath, name), true);
                // Confirms that the copy produced the file before reporting success.
                if (!File.Exists(dirPath + @"\" + name))
                {
                    PlatFunctions.OutputToRun("Fail---software File Copy Fail" + "\r", OutputColorType.ErrorRed);
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // The full exception text is written in error colour so the cause shows in the run
                // log.
                PlatFunctions.OutputToRun(string.Format("Fail---software Files Copy Fail" + "\r" + "Exception:{0}" + "\r", ex.ToString()), OutputColorType.ErrorRed);
                return false;
            }
        }

        #endregion

        #region 设备搜索发现

        /// <summary>
        /// 设备搜索发现
        /// </summary>
        /// <param name="pstDevInfo">设备详情</param>
        /// <param name="lpUserData">用户数据</param>
        public void DiscoveryCallBack(IntPtr pstDevInfo, IntPtr lpUserData)
        {
            // Called from native discovery with a pointer to a device record. The lock serializes
            // concurrent callbacks so the IP check and the Id numbering see a consistent list.
            lock (GlobalInstance.SearchLock)
            {
                // Marshals the unmanaged NETDEV_DISCOVERY_DEVINFO_S block into a managed copy.
                // pstDevInfo must point to that structure layout.
                NETDEV_DISCOVERY_DEVINFO_S deviceInfo = (NETDEV_DISCOVERY_DEVINFO_S)Marshal.PtrToStructure(pstDevInfo, typeof(NETDEV_DISCOVERY_DEVINFO_S));
                // Snapshots the known IPs. A device reporting an IP already in the list is
                // ignored, so repeated announcements do not add duplicates.
                var _tmpIpList = GlobalInstance.DeviceList.Select(x => x.IP).ToList();
                if (!_tmpIpList.Contains(deviceInfo.szDevAddr))
                {
                    // The MAC is upper-cased on entry, and the target version is taken from
                    // GlobalInstance.SoftWareVersion at the moment of discovery.
                    DeviceModel device = new DeviceModel(MagnetID, deviceInfo.szDevAddr, deviceInfo.dwDevPort, deviceInfo.szDevName, deviceInfo.szDevSerailNum, deviceInfo.szDevMac.ToUpper(), deviceInfo.szDevVersion)
                    {
                        Status = "在线",
                        Id = GlobalInstance.DeviceList.Count + 1,
                        TargetVersion = GlobalInstance.SoftWareVersion,
                    };
                    // Id is the list count plus one. For example, with 3 devices already listed
                    // the new one becomes Id 4 and the log line reports 4 found.
                    Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel() { Message = string.Format("{0}--发现新设备:{1}，共发现{2}台", DateTime.Now, deviceInfo.szDevAddr, device.Id), OutputColor = OutputColorType.Blue });
                    //由于涉及到界面操作，如果不加Dispatcher可能会导致多线程异常
                    this.WPFDispatcherInvoke(() =>
                    {
                        // The add is handed to the UI dispatcher, while the duplicate check above
                        // runs on the callback thread under the lock.
                        GlobalInstance.DeviceList.Add(device);
                    });
                }

            }
        }

        #endregion

        #region 加载配置

        /// <summary>
        /// 加载配置
        /// </summary>
        /// <param name="userConfigModel"></param>
        public void LoadConfig(UserConfigModel userConfigModel)
        {
            // Copies every key/value pair from the user configuration into ManuinfoModel, in list
            // order. A null model or list throws to the caller.
            foreach (ConfigModel _data in userConfigModel.ConfigModelList)
            {
                ManuinfoModel.SetString(_data.Key, _data.Value);
            }
        }
        #endregion

        #region 开机Logo压缩拷贝
        /// <summary>
        /// 开机Logo压缩拷贝
        /// </summary>
        public bool BootLogoCompressAndCopy()
        {
            // Copies the configured boot logo into the temp folder as bootlogo_non.jpg, gzips it
            // to bootlogo_non.gz, and rejects the result if it is over 256. It expects
            // ManuinfoModel.BootLogoPath to be set, as CustomFileCompress does before calling.
            try
            {
                // The source folder comes from ManuinfoModel, while the file name within it comes
                // from the "开机Logo图片" config entry.
                string srcPath = ManuinfoModel.BootLogoPath;
                string dirPath = GlobalInstance.LocalTempPath;
                if (!Directory.Exists(dirPath)) Directory.CreateDirectory(dirPath);
                //拷贝
                string fileName = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("开机Logo图片")).FirstOrDefault().Value;
                // The fixed target name is the one the gzip step below reads, so both must stay in
                // step.
                string targetName = "bootlogo_non.jpg";
                if (File.Exists(dirPath + @"\" + targetName)) File.Delete(dirPath + @"\" + targetName);
                // If the config entry is absent, FirstOrDefault returns null and the .Value access
                // above throws into the catch before this copy runs.
                File.Copy(Path.Combine(srcPath, fileName), Path.Combine(dirPath, targetName), true);
                if (!File.Exists(dirPath + @"\" + targetName))
                {
                    PlatFunctions.OutputToRun("Fail---BootLogo File Copy Fail" + "\r", OutputColorType.ErrorRed);
                    return false;
                }

                //压缩
                if (File.Exists(dirPath + @"\" + "bootlogo_non.gz")) File.Delete(dirPath + @"\" + "bootlogo_non.gz");
                // The previous .gz is deleted first so the existence check below only passes if
                // this call produced a new file.
                Singleton<ZipHelper>.Instance.GZipFile(Path.Combine(dirPath, targetName), dirPath + @"\" + "bootlogo_non.gz");
                if (!File.Exists(dirPath + @"\" + "bootlogo_non.gz"))
                {
                    PlatFunctions.OutputToRun("Fail---BootLogo File Compress Fail" + "\r", OutputColorType.ErrorRed);
                    return false;
                }

                //判断大小
                //1k=1024字节；
                var _tmpsize = Singleton<CommonFunctionHelper>.Instance.GetFileSize(dirPath + @"\" +"bootlogo_non.gz");
                // When the size lookup reports failure in Item1, the limit is not checked and the
                // method still returns true.
                if (_tmpsize.Item1)
                {
                    // Compared against 256 as kb, per the message. For example, a size of 300
                    // fails with a run-log line and a tip dialog.
                    if (_tmpsize.Item2 > 256)
                    {
                        var tmpstr = string.Format("提示：\n开机Logo图片打包后的gz压缩文件不能超过256kb！\n当前压缩包文件大小为：{0}kb。", _tmpsize.Item2);
                        PlatFunctions.OutputToRun(tmpstr, OutputColorType.ErrorRed);
                        MessageLightDialog.ShowTip(tmpstr, "提示", System.Windows.MessageBoxButton.OK, false, null);
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---BootLogo File CompressAndCopy Fail" + "\r" + "Exception:{0}" + "\r", ex.ToString()), OutputColorType.ErrorRed);
                return false;
            }
        }

        #endregion

        #region WebLogo压缩拷贝
        /// <summary>
        /// WebLogo压缩拷贝
        /// </summary>
        public bool WebLogoCompressAndCopy()
        {
            // Copies the configured web logo to logo.png in the temp folder and packs it into
            // res.zip under factory\web. It expects ManuinfoModel.WebLogoPath to be set
            // beforehand.
            try
            {
                // The source folder comes from ManuinfoModel and the file name from the
                // "WebLogo图片" config entry.
                string srcPath = ManuinfoModel.WebLogoPath;
                string dirPath = GlobalInstance.LocalTempPath;
                if (!Directory.Exists(dirPath)) Directory.CreateDirectory(dirPath);
                //拷贝
                string fileName = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("WebLogo图片")).FirstOrDefault().Value;
                string targetName = "logo.png";
                if (File.Exists(dirPath + @"\" + targetName)) File.Delete(dirPath + @"\" + targetName);
                File.Copy(Path.Combine(srcPath, fileName), Path.Combine(dirPath, targetName), true);
                if (!File.Exists(dirPath + @"\" + targetName))
                {
                    PlatFunctions.OutputToRun("Fail---WebLogo File Copy Fail" + "\r", OutputColorType.ErrorRed);
                    return false;
                }

                //压缩
                if (File.Exists(dirPath + @"\" + "res.zip")) File.Delete(dirPath + @"\" + "res.zip");
                // ZipFile.Create makes a new archive at that path. Entries added between
                // BeginUpdate and CommitUpdate are written when CommitUpdate runs.
                using (ZipFile zip = ZipFile.Create(dirPath + @"\" + "res.zip"))
                {
                    // 开始更新压缩文件
                    zip.BeginUpdate();

                    // 设置压缩注释
                    zip.SetComment("weblogo");
                    //添加文件夹
                    zip.AddDirectory("factory");
                    // The explicit directory entries give the archive the factory\web folder
                    // structure that the logo entry is placed into.
                    zip.AddDirectory("factory\\web");

                    // 添加文件
                    zip.Add(dirPath + @"\" + "logo.png", "factory\\web\\logo.png");     

                    // 更新完成
                    zip.CommitUpdate();
                }            
                // Checks that the archive exists on disk after the using block has closed it.
                if (!File.Exists(dirPath + @"\" + "res.zip"))
                {
                    PlatFunctions.OutputToRun("Fail---WebLogo File Compress Fail" + "\r", OutputColorType.ErrorRed);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---WebLogo File CompressAndCopy Fail" + "\r" + "Exception:{0}" + "\r", ex.ToString()), OutputColorType.ErrorRed);
                return false;
            }
        }

        #endregion

        #region 通道LOGO压缩拷贝
        /// <summary>
        /// 通道LOGO压缩拷贝
        /// </summary>
        public bool BackgroundLogoCompressAndCopy()
        {
            // Copies the configured channel logo to 31_previewlogo.bmp and packs it into
            // previewlogo.zip under a previewlogo folder. It expects ManuinfoModel.PreviewLogoPath
            // to be set beforehand.
            try
            {
                // The source folder comes from ManuinfoModel and the file name from the "通道Logo图片"
                // config entry.
                string srcPath = ManuinfoModel.PreviewLogoPath;
                string dirPath = GlobalInstance.LocalTempPath;
                if (!Directory.Exists(dirPath)) Directory.CreateDirectory(dirPath);
                //拷贝
                string fileName = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("通道Logo图片")).FirstOrDefault().Value;
                // The zip entry added below reads this same fixed name from the temp folder.
                string targetName = "31_previewlogo.bmp";
                if (File.Exists(dirPath + @"\" + targetName)) File.Delete(dirPath + @"\" + targetName);
                File.Copy(Path.Combine(srcPath, fileName), Path.Combine(dirPath, targetName), true);
                if (!File.Exists(dirPath + @"\" + targetName))
                {
                    PlatFunctions.OutputToRun("Fail---通道Logo File Copy Fail" + "\r", OutputColorType.ErrorRed);
                    return false;
                }

                //压缩
                if (File.Exists(dirPath + @"\" + "previewlogo.zip")) File.Delete(dirPath + @"\" + "previewlogo.zip");
                // Same archive pattern as the web logo: directory entry, one file entry, then
                // commit.
                using (ZipFile zip = ZipFile.Create(dirPath + @"\" + "previewlogo.zip"))
                {
                    // 开始更新压缩文件
                    zip.BeginUpdate();

                    // 设置压缩注释
                    zip.SetComment("backgroundlogo");
                    //添加文件夹
                    zip.AddDirectory("previewlogo");

                    // 添加文件
                    zip.Add(dirPath + @"\" + "31_previewlogo.bmp", "previewlogo\\31_previewlogo.bmp");

                    // 更新完成
                    zip.CommitUpdate();
                }
                // Success requires the archive to exist after the zip is closed.
                if (!File.Exists(dirPath + @"\" + "previewlogo.zip"))
                {
                    PlatFunctions.OutputToRun("Fail---通道Logo File Compress Fail" + "\r", OutputColorType.ErrorRed);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---通道Logo File CompressAndCopy Fail" + "\r" + "Exception:{0}" + "\r", ex.ToString()), OutputColorType.ErrorRed);
                return false;
            }
        }

        #endregion

        #region 定制文件压缩拷贝
        /// <summary>
        /// 创建定制文件
        /// </summary>
        public bool CreateCustomFile()
        {
            // Writes customized.xml into LocalTempPath from ManuinfoModel. The root CustomerCfg
            // holds ManuInfo, CfgInfo and TimeZone, and each child appears only when its source
            // value is non-empty.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlDeclaration dec = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(dec);
                XmlElement root = xmlDoc.CreateElement("CustomerCfg");
                xmlDoc.AppendChild(root);

                // ManuInfo is always appended, even when none of its three optional children are
                // added.
                XmlElement root1 = xmlDoc.CreateElement("ManuInfo");
                // The device name is nested as DeviceName/Device1/ChangeName.
                if (!string.IsNullOrEmpty(ManuinfoModel.DeviceName))
                {
                    XmlElement ele3 = xmlDoc.CreateElement("DeviceName");
                    XmlElement ele4 = xmlDoc.CreateElement("Device1");
                    XmlElement ele5 = xmlDoc.CreateElement("ChangeName");
                    ele5.InnerText = ManuinfoModel.DeviceName;
                    ele4.AppendChild(ele5);
                    ele3.AppendChild(ele4);
                    root1.AppendChild(ele3);
                }
                if (!string.IsNullOrEmpty(ManuinfoModel.VendorName))
                {
                    XmlElement ele1 = xmlDoc.CreateElement("VendorName");
                    ele1.InnerText = ManuinfoModel.VendorName;
                    root1.AppendChild(ele1);
                }
                if (!string.IsNullOrEmpty(ManuinfoModel.Language))
                {
                    // "中文" maps to region code DT; any other non-empty language maps to IN.
                    string country = ManuinfoModel.Language.Equals("中文") ? "DT" : "IN";
                    XmlElement ele0 = xmlDoc.CreateElement("RegionCode");
                    ele0.InnerText = country;
                    root1.AppendChild(ele0);
                }
                root.AppendChild(root1);
                // With a language set, CfgInfo and TimeZone are filled. Without one, both are
                // written as empty elements in the else branch.
                if (!string.IsNullOrEmpty(ManuinfoModel.Language))
                {
                    LanguageCaps _tempLanguageCaps = new LanguageCaps();
                    _tempLanguageCaps.InitSource();
                    // Only "其他语言" looks up the OtherLanguage value and upper-cases it; "中文" and
                    // any other choice write "NONE".
                    var languagetype = ManuinfoModel.Language.Equals("其他语言") ? _tempLanguageCaps.GetLanguageValueByKey(ManuinfoModel.OtherLanguage).ToUpper() : "NONE";
                    // SupportLanguage is filled from LanguageCaps, which is initialized just above
                    // via InitSource.
                    var svrlanguage = _tempLanguageCaps.GetSupportLanguage();
                    XmlElement root2 = xmlDoc.CreateElement("CfgInfo");
                    XmlElement ele5 = xmlDoc.CreateElement("DefaultLanguage");
                    ele5.InnerText = languagetype;
                    root2.AppendChild(ele5);
                    XmlElement ele6 = xmlDoc.CreateElement("SupportLanguage");
                    ele6.InnerText = svrlanguage;
                    root2.AppendChild(ele6);
                    root.AppendChild(root2);

                    // Same language test as the region code: "中文" gives GMT+8, anything else
                    // GMT+0.
                    var territory = ManuinfoModel.Language.Equals("中文") ? "GMT+8" : "GMT+0";
                    XmlElement root3 = xmlDoc.CreateElement("TimeZone");
                    XmlElement ele7 = xmlDoc.CreateElement("DefaultTimeZone");
                    ele7.InnerText = territory;
                    root3.AppendChild(ele7);
                    root.AppendChild(root3);

                }
                else
                {
                    XmlElement root2 = xmlDoc.CreateElement("CfgInfo");
                    root.AppendChild(root2);

                    XmlElement root3 = xmlDoc.CreateElement("TimeZone");
                    root.AppendChild(root3);
                }
                // Saves over any existing customized.xml. CustomFileCompress adds this file to
                // CustomFile.zip right after calling this method.
                xmlDoc.Save(GlobalInstance.LocalTempPath + "\\customized.xml");
                return true;
            }
            catch (Exception ex)
            {

                PlatFunctions.OutputToRun(string.Format("Fail---Create CustomFile Fail" + "\r" + "Exception:{0}" + "\r", ex.ToString()), OutputColorType.ErrorRed);
                return false;
            }
                
        }

        /// <summary>
        /// 定制文件压缩拷贝
        /// </summary>
        public bool CustomFileCompress()
        {
            // Builds CustomFile.zip in LocalTempPath from whichever parts are configured:
            // customized.xml and the three logo packages. Any failed part aborts with false.
            try
            {
                string dirPath = GlobalInstance.LocalTempPath;
                // Deleting the old archive first means a leftover file cannot satisfy the final
                // existence check.
                string fileName = dirPath + "\\" + "CustomFile.zip";
                if (File.Exists(fileName)) File.Delete(fileName);
                using (ZipFile zip = ZipFile.Create(fileName))
                {
                    // 开始更新压缩文件
                    zip.BeginUpdate();

                    // Each logo section looks up its entry in this list by label and runs only
                    // when the entry exists and IsEnable is true.
                    List<ConfigModel> Temp = GlobalInstance.UserConfigModel.ConfigModelList;
                    #region customized.xml
                    // customized.xml is generated and added only when at least one of DeviceName,
                    // VendorName or Language is non-empty.
                    if (!string.IsNullOrEmpty(ManuinfoModel.DeviceName) || !string.IsNullOrEmpty(ManuinfoModel.VendorName) || !string.IsNullOrEmpty(ManuinfoModel.Language))
                    {

                        // Returning false here, inside the using, skips CommitUpdate.
                        if (!CreateCustomFile()) return false;
                        string customizedName0 = dirPath + "\\" + "customized.xml";

                        // 添加文件
                        zip.Add(customizedName0, "customized.xml");

                    }
                    #endregion

                    #region 开机Logo配置
                    // The logo source folder is named after the chosen scheme, without its
                    // extension. Example: TargetFileName "SCHEME1.utd" gives RootPath +
                    // "UserData\UserSetting\SCHEME1".
                    string targetPath = PathConstants.RootPath + @"UserData\UserSetting\" + GlobalInstance.TargetFileName.Split('.')[0];
                    var TempConfigBootLogo = Temp.Where(x => x.Key.Equals("开机Logo图片")).FirstOrDefault();
                    if (TempConfigBootLogo != null && TempConfigBootLogo.IsEnable)
                    {
                        // The path is set before the helper runs because BootLogoCompressAndCopy
                        // reads BootLogoPath as its source folder.
                        ManuinfoModel.BootLogoPath = targetPath;
                        if (!BootLogoCompressAndCopy()) return false;
                        string customizedName1 = dirPath + "\\" + "bootlogo_non.gz";
                        // 添加文件
                        zip.Add(customizedName1, "bootlogo_non.gz");
                    }
                    #endregion

                    #region WebLogo配置
                    var TempConfigWebLogo = Temp.Where(x => x.Key.Equals("WebLogo图片")).FirstOrDefault();
                    if (TempConfigWebLogo != null && TempConfigWebLogo.IsEnable)
                    {
                        // WebLogoCompressAndCopy reads WebLogoPath, so it must be assigned first.
                        ManuinfoModel.WebLogoPath = targetPath;
                        if (!WebLogoCompressAndCopy()) return false;
                        string customizedName2 = dirPath + "\\" + "res.zip";
                        // 添加文件
                        zip.Add(customizedName2, "res.zip");
                    }
                    #endregion

                    #region 通道LOGO
                    var TempConfigchannellogo = Temp.Where(x => x.Key.Equals("通道Logo图片")).FirstOrDefault();
                    if (TempConfigchannellogo != null && TempConfigchannellogo.IsEnable)
                    {
                        // BackgroundLogoCompressAndCopy reads PreviewLogoPath, so it must be
                        // assigned first.
                        ManuinfoModel.PreviewLogoPath = targetPath;
                        if (!BackgroundLogoCompressAndCopy()) return false;
                        string customizedName3 = dirPath + "\\" + "previewlogo.zip";
                        // 添加文件
                        zip.Add(customizedName3, "previewlogo.zip");
                    }
                    #endregion

                    // 更新完成
                    zip.CommitUpdate();
                }
                // Verified after the using block has closed the archive.
                if (!File.Exists(dirPath + "\\" + "CustomFile.zip"))
                {
                    PlatFunctions.OutputToRun("Fail---CustomFile Compress Fail" + "\r", OutputColorType.ErrorRed);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---CustomFile Compress Fail" + "\r" + "Exception:{0}" + "\r", ex.ToString()), OutputColorType.ErrorRed);
                return false;
            }
        }

        /// <summary>
        /// 时区文件压缩
        /// </summary>
        public bool TimeZoneFileCompress()
        {
            // Writes a customized.xml holding only a default time zone and packs it alone into
            // TimeZoneFile.zip in the temp folder.
            try
            {
                string dirPath = GlobalInstance.LocalTempPath;
                // File names here are joined to LocalTempPath with no separator added.
                string customizedName = dirPath + "customized.xml";
                if (File.Exists(customizedName)) File.Delete(customizedName);
                #region 时区配置

                XmlDocument xmlDoc = new XmlDocument();
                XmlDeclaration dec = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(dec);
                XmlElement root = xmlDoc.CreateElement("CustomerCfg");
                xmlDoc.AppendChild(root);

                // ManuInfo and CfgInfo are written as empty elements; only TimeZone carries
                // content.
                XmlElement root1 = xmlDoc.CreateElement("ManuInfo");
                root.AppendChild(root1);

                XmlElement root2 = xmlDoc.CreateElement("CfgInfo");
                root.AppendChild(root2);

                // SoftWareType is set by SoftWarePathSelectDialog only when the zone choice was
                // shown. If it is still null, Equals throws and the catch returns false.
                var territory = GlobalInstance.SoftWareType.Equals("国内版本") ?  "GMT+8" : "GMT+0";
                XmlElement root3 = xmlDoc.CreateElement("TimeZone");
                XmlElement ele7 = xmlDoc.CreateElement("DefaultTimeZone");
                ele7.InnerText = territory;
                root3.AppendChild(ele7);
                root.AppendChild(root3);

                xmlDoc.Save(GlobalInstance.LocalTempPath + "customized.xml");

                #endregion

                // The variable is reused for the archive path; the old archive is deleted so the
                // later check reflects this run.
                customizedName = dirPath + "TimeZoneFile.zip";
                if (File.Exists(customizedName)) File.Delete(customizedName);

                #region 压缩

                using (ZipFile zip = ZipFile.Create(customizedName))
                {
                    // 开始更新压缩文件
                    zip.BeginUpdate();

                    string customizedName0 = dirPath + "customized.xml";
                    // 添加文件
                    zip.Add(customizedName0, "customized.xml");

                    // 更新完成
                    zip.CommitUpdate();
                }
                // Success means the archive exists once the zip has been closed.
                if (!File.Exists(dirPath + "TimeZoneFile.zip"))
                {
                    PlatFunctions.OutputToRun("Fail---TimeZoneFile Compress Fail" + "\r", OutputColorType.ErrorRed);
                    return false;
                }
                return true;
                #endregion
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---TimeZoneFile Compress Fail" + "\r" + "Exception:{0}" + "\r", ex.ToString()), OutputColorType.ErrorRed);
                return false;
            }
        }
        #endregion

        #region 客户定制
        /// <summary>
        /// 客户定制方案选择框
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string, string> CustomizedNameInputDialog()
        {
            // The combo box is filled from GlobalInstance.Devicelist, which is separate from the
            // discovered DeviceList.
            CommonInputDialog dialog = new CommonInputDialog("请选择已保存的定制方案", "若无已保存方案\n请前往【客户定制】配置并保存");
            List<CommonInputWindowModel> item = new List<CommonInputWindowModel>
            {
                new CommonInputWindowModel("定制方案", CommonInputWindowControlType.ComboBox, string.Empty,GlobalInstance.Devicelist, true)
            };

            dialog.InitSource(item, false);
            if (dialog.ShowDialog() == true)
            {
                // Stores the chosen name upper-cased with ".utd" appended. Example: "scheme1"
                // becomes "SCHEME1.utd", the form CustomFileCompress cuts at the first '.' to find
                // the logo folder.
                GlobalInstance.TargetFileName = dialog.ResultList.Where(x => x.Key.Equals("定制方案")).FirstOrDefault().Value.Trim().ToUpper() + ".utd";
                // TaskCode is returned as stored; this method does not change it.
                return new Tuple<bool, string, string>(true, GlobalInstance.TargetFileName, GlobalInstance.TaskCode);
            }
            else
            {
                return new Tuple<bool, string, string>(false, null, null);
            }
        }
        #endregion

        #region 机型检查
        /// <summary>
        /// Treats characters 2 through 9 of each serial number as the model code and passes only
        /// when every discovered device shares one code. An empty list passes.
        /// </summary>
        public bool DeviceCheck()
        {
            List<string> tmpList = new List<string>();
            foreach (var item in GlobalInstance.DeviceList)
            {
                // Substring(2, 8) needs serials of at least 10 characters; shorter ones throw, and
                // this method has no catch. Example: "AB12345678XY" yields "12345678".
                tmpList.Add(item.Sn.Substring(2, 8));
            }
            // More than one distinct code means mixed models. The tip dialog is shown through the
            // UI dispatcher and the check fails.
            if (tmpList.Distinct().ToList().Count>1)
            {
                this.WPFDispatcherInvoke(() =>
                {
                    MessageLightDialog.ShowTip("当前存在不同款型的设备！", "提示", System.Windows.MessageBoxButton.OK, false, null);
                });
                return false;
            }
            return true;
        }
        #endregion

        #region 系统配置
        /// <summary>
        /// 系统配置输入框
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> ConfigDialog(string guid)
        {
            // Shows the system settings form with remembered defaults stored under "ConfigDialog"
            // plus the guid.
            try
            {
                string pattern = @"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$";
                CommonInputDialog dialog = new CommonInputDialog("", "系统配置");
                dialog.UseDefaultValueButton("ConfigDialog"+guid);
                List<CommonInputWindowModel> item = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel("计算机IP", CommonInputWindowControlType.TextBox, "192.168.1.2", pattern, true),
                    new CommonInputWindowModel("异常设备提示", CommonInputWindowControlType.ComboBox, "搜索完成后提示", new List<string>() { "立即告警", "搜索完成后提示" }, true)
                };
                // Passing true here, as in TargetNumberInputDialog, goes with the default-value
                // button set up above.
                dialog.InitSource(item, true);
                if (dialog.ShowDialog() == true)
                {
                    return new Tuple<bool, string>(true, string.Empty);
                }
                else
                {
                    return new Tuple<bool, string>(true, string.Empty);
                }

            }
            catch (Exception ex)
            {
                // Exceptions are returned as (false, exception text).
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }
        #endregion
    }
}
