/*
 * Drives one test-studio instance, keyed by MagnetID, through operator dialogs, device discovery,
 * file staging, image-parameter checks, encrypted customization-file generation and label
 * printing. State is shared through the Global and GlobalUnit objects that InjectHelper returns
 * for that ID. Dialogs store counts, flags, paths and versions there, and later calls read them
 * back. So SoftWarePathSelectDialog must run before SoftWareInputDialog, CustomizedNameInputDialog
 * before CreateCustomFile in license-plate mode, and the software version should be set before
 * discovery starts. Most dialog methods return a tuple whose flag reports confirmation or failure
 * and whose text carries a value or exception detail.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Xml;
using CommonModuleCustomTool.Plugin.IPCConfigEditor;
using static CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions.ZipSecurityHelper;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Models.TaskModels;
using KeyValueModel = VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.Functions
{
    /// <summary>
    /// Holds only the MagnetID. Every other member asks InjectHelper for objects keyed by that ID
    /// on each access, so nothing is cached here, and whatever InjectHelper returns for the ID is
    /// what every method reads and writes.
    /// </summary>
    public class FunctionHelper
    {
        /// <summary>
        /// The ManuinfoModel held by GlobalFunction, looked up again on each read. CreateCustomFile
        /// reads many of its fields, LoadConfig writes into it, and IspImageCheck consults its
        /// LEDType.
        /// </summary>
        public ManuinfoModel ManuinfoModel
        {
            get
            {
                return GlobalFunction.ManuinfoModel;
            }
        }

        /// <summary>
        /// Resolved through InjectHelper with MagnetID on every read rather than stored. It
        /// supplies UUT controllers, the platform UI functions and the ManuinfoModel.
        /// </summary>
        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(MagnetID);
            }
        }

        /// <summary>
        /// Also resolved per access. Dialogs write into it (DeviceNumber, SearchTime, IsUpdate,
        /// IsCustomized, SoftWarePath, SoftWareVersion, TargetFileName, Printer, Template), and
        /// discovery, ISP checks, file staging and file creation read from it.
        /// </summary>
        public Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }

        /// <summary>
        /// Set once in the constructor. Besides keying InjectHelper, it makes stored dialog values
        /// per instance (the Update_, Customized_ and PrintConfigDialog keys) and tags run output.
        /// </summary>
        public string MagnetID { get; private set; }

        public FunctionHelper(string magnetId)
        {
            MagnetID = magnetId;
        }

        /// <summary>
        /// Looks up the UUT controller by the test unit's UUTId and returns its TestBoard. Nothing
        /// is caught, so a null testUnit surfaces as an exception to the caller.
        /// </summary>
        public UUTBoard GetMyTestBoard(TestUnit testUnit)
        {
            return GlobalFunction.GetUUTControlerById(testUnit.UUTId).TestBoard;
        }

        /// <summary>
        /// Shortcut to GlobalFunction.PlatFunctions, used below to print red failure lines in the
        /// run output.
        /// </summary>
        public PlatUIFunctions PlatFunctions
        {
            get { return GlobalFunction.PlatFunctions; }
        }

        /// <summary>
        /// Asks for the target device count and the discovery time in seconds, then stores both as
        /// integers on GlobalInstance. Confirming returns (true, null), cancelling returns (false,
        /// null), and a parse failure such as a value too large for Int32 returns (false, exception
        /// text).
        /// </summary>
        public Tuple<bool, string> TargetNumberInputDialog(string guid)
        {
            try
            {
                CommonInputDialog commonInputDialog = new CommonInputDialog("", "请配置参数");
                // Registers 'TargetNumberInputDialog_' plus guid as the name for the dialog's
                // default-value feature. This happens before InitSource and LoadDefaultValue run
                // on the following lines.
                commonInputDialog.UseDefaultValueButton("TargetNumberInputDialog_" + guid);
                // Both rows are required text boxes checked against the same positive-integer
                // pattern. The search-time row starts at 60, while the device-count row starts
                // empty.
                List<CommonInputWindowModel> commonInputWindowModelList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel("目标设备数量", CommonInputWindowControlType.TextBox, string.Empty, @"[1-9]\d*$", true),
                    new CommonInputWindowModel("设备搜索时间(s)", CommonInputWindowControlType.TextBox, "60", @"[1-9]\d*$", true)
                };
                commonInputDialog.InitSource(commonInputWindowModelList, true);
                commonInputDialog.LoadDefaultValue();
                if (commonInputDialog.ShowDialog() == true)
                {
                    // Results are found by their label text, so a label renamed in the list above
                    // must be renamed here as well. A missing entry makes FirstOrDefault return
                    // null, and the resulting exception ends up in the catch. Surrounding spaces
                    // are trimmed first, so ' 12 ' becomes 12.
                    this.GlobalInstance.DeviceNumber = Convert.ToInt32(commonInputDialog.ResultList.Where(x => x.Key.Equals("目标设备数量")).FirstOrDefault().Value.Trim());
                    this.GlobalInstance.SearchTime = Convert.ToInt32(commonInputDialog.ResultList.Where(x => x.Key.Equals("设备搜索时间(s)")).FirstOrDefault().Value.Trim());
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
        /// 用户选择对话框
        /// 软件升级、定制信息导入的默认勾选从本地数据中读取
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> UserSelectDialog()
        {
            try
            {
                //读取软件升级、定制信息转入勾选的默认值
                bool updateDefaultValue = false;
                bool customizedDefaultValue = false;
                // The storage keys carry the MagnetID, so each instance remembers its own last
                // choice. The stored strings are Boolean.ToString output, which Convert.ToBoolean
                // below parses back, e.g. 'True' becomes true.
                string updateKey = "Update_" + MagnetID;
                string customizedKey = "Customized_" + MagnetID;
                string updateText = "软件升级";
                string customizedText = "定制信息导入";
                // A missing entry leaves its checkbox unticked. An entry whose Value is not a
                // Boolean string throws, and the method returns (false, exception text) without
                // showing the dialog.
                if (LocalDataManager.CheckLocalData("CMGodData", updateKey))
                {
                    updateDefaultValue = Convert.ToBoolean(
                        LocalDataManager.FetchData<CMGodData>("CMGodData", updateKey).Value);
                }
                else
                {
                    updateDefaultValue = false;
                }
                if (LocalDataManager.CheckLocalData("CMGodData", customizedKey))
                {
                    customizedDefaultValue = Convert.ToBoolean(
                        LocalDataManager.FetchData<CMGodData>("CMGodData", customizedKey).Value);
                }
                else
                {
                    customizedDefaultValue = false;
                }

                #region 显示对话框
                // Both rows are checkboxes whose initial state comes from the stored values read
                // above. The remarks shown next to them are fixed hint texts.
                CommonInputDialog commonInputDialog = new CommonInputDialog("", "请选择要执行的操作");
                List<CommonInputWindowModel> commonInputWindowModelList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel(updateText, CommonInputWindowControlType.CheckBox, updateDefaultValue){CheckBoxRemark = "批量升级设备主机软件"},
                    new CommonInputWindowModel(customizedText, CommonInputWindowControlType.CheckBox, customizedDefaultValue){CheckBoxRemark = "需先客户定制界面配置方案"}
                };
                //部署不使用license则隐藏“定制信息导入”
                if (!Singleton<LicenseCache>.Instance.UseLicense)
                {
                    // Index 1 is the customization row. Hiding it does not clear its stored
                    // default, which is why IsCustomized is gated on UseLicense again after
                    // confirmation.
                    commonInputWindowModelList[1].ColumnVisibility = Visibility.Collapsed;
                }

                //如果软件升级和批量配置标签至少选中一个，则返回true，否则返回false，传入第一次弹出框返回值
                commonInputDialog.BeforeBtnOK = (input) =>
                {
                    // Validation hook for the OK button. It reads both rows by label; with neither
                    // ticked it clears both Result flags and returns false, telling the dialog the
                    // OK press is not valid.
                    CommonInputResult item_0 = commonInputDialog.ResultList.Where(x => x.Key.Equals(updateText)).FirstOrDefault();
                    CommonInputResult item_1 = commonInputDialog.ResultList.Where(x => x.Key.Equals(customizedText)).FirstOrDefault();
                    if (!item_0.IsChecked && !item_1.IsChecked)
                    {
                        item_0.Result = false;
                        item_1.Result = false;
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                };
                commonInputDialog.InitSource(commonInputWindowModelList, false);
                if (commonInputDialog.ShowDialog() == true)
                {
                    // The upgrade flag is taken straight from the checkbox state. The
                    // customization flag additionally requires the license setting.
                    this.GlobalInstance.IsUpdate = commonInputDialog.ResultList.Where(x => x.Key.Equals(updateText)).FirstOrDefault().IsChecked;
                    // 未加载License时“定制信息导入”被隐藏，其存储的默认值不得开启定制
                    this.GlobalInstance.IsCustomized = Singleton<LicenseCache>.Instance.UseLicense && commonInputDialog.ResultList.Where(x => x.Key.Equals(customizedText)).FirstOrDefault().IsChecked;
                    // Both choices are written back only on confirmation, so cancelling keeps the
                    // previous defaults. The stored Value is 'True' or 'False', which the reads at
                    // the top of this method parse on the next call.
                    LocalDataManager.StoreData("CMGodData", updateKey, new CMGodData { Key = "Update", Value = this.GlobalInstance.IsUpdate.ToString() });
                    LocalDataManager.StoreData("CMGodData", customizedKey, new CMGodData { Key = "Customized", Value = this.GlobalInstance.IsCustomized.ToString() });
                    return new Tuple<bool, string>(true, null);
                }
                else
                {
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
        /// 升级软件选择
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> SoftWarePathSelectDialog()
        {
            // Collects the upgrade package path (restricted to .zip by the picker filter) plus the
            // uboot-upgrade and version-check flags into GlobalInstance. This method has no
            // try/catch, so exceptions from the dialog or the result lookups reach the caller. On
            // confirmation the trimmed path is also returned as the tuple's text.
            CommonInputDialog commonInputDialog = new CommonInputDialog("请选择升级软件", "请选择升级软件压缩包文件");
            List<CommonInputWindowModel> commonInputWindowModelList = new List<CommonInputWindowModel>
            {
                new CommonInputWindowModel("压缩包路径", CommonInputWindowControlType.FilePath, string.Empty, string.Empty, true),
                new CommonInputWindowModel("升级uboot", CommonInputWindowControlType.CheckBox, false){CheckBoxRemark = "选择是否升级uboot"},
                new CommonInputWindowModel("校验软件版本", CommonInputWindowControlType.CheckBox, false){CheckBoxRemark = "当版本一致时将跳过升级"},
                
            };
            // The filter applies to row 0, the file-path picker, so this index depends on the row
            // order of the list above.
            commonInputWindowModelList[0].Filter = "zip文件|*.zip";
            commonInputDialog.InitSource(commonInputWindowModelList, false);
            if (commonInputDialog.ShowDialog() == true)
            {
                // Labels must match the row labels exactly. The path is trimmed before storing,
                // and the two flags come from the checkbox states.
                this.GlobalInstance.SoftWarePath = commonInputDialog.ResultList.Where(x => x.Key.Equals("压缩包路径")).FirstOrDefault().Value.Trim();
                this.GlobalInstance.IsUpgradeUboot = commonInputDialog.ResultList.Where(x => x.Key.Equals("升级uboot")).FirstOrDefault().IsChecked;
                this.GlobalInstance.IsCheckSoftwareVersion = commonInputDialog.ResultList.Where(x => x.Key.Equals("校验软件版本")).FirstOrDefault().IsChecked;
                return new Tuple<bool, string>(true, this.GlobalInstance.SoftWarePath);
            }
            else
            {
                return new Tuple<bool, string>(false, null);
            }
        }
        
        /// <summary>
        /// Proposes a version number derived from the package chosen in SoftWarePathSelectDialog,
        /// so SoftWarePath must already be set. A null path makes the string calls throw, and the
        /// catch returns (false, exception text).
        /// </summary>
        public Tuple<bool, string> SoftWareInputDialog()
        {
            try
            {
                string filename = Path.GetFileName(GlobalInstance.SoftWarePath);
                //获取最后一个点
                int index = filename.LastIndexOf('.');
                // Takes everything before the last dot: 'IPC-B1234.zip' gives 'IPC-B1234' and
                // 'a.b.zip' gives 'a.b'. A name without a dot gives index -1, so Substring throws
                // and the method returns false with the exception text.
                string defaultversion = filename.Substring(0, index);
                CommonInputDialog commonInputDialog = new CommonInputDialog("请输入软件版本号", "软件版本号一般与软件压缩包名一致");
                List<CommonInputWindowModel> commonInputWindowModelList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel("软件版本号", CommonInputWindowControlType.TextBox, defaultversion, string.Empty, true)
                };
                // A single required text box pre-filled with that derived version.
                commonInputDialog.InitSource(commonInputWindowModelList, false);
                if (commonInputDialog.ShowDialog() == true)
                    {
    
                        // The version is stored upper-cased, so 'ipc-b1234' becomes 'IPC-B1234'.
                        // DiscoveryCallBack copies this value into each new device's
                        // TargetVersion.
                        GlobalInstance.SoftWareVersion = commonInputDialog.ResultList.Where(x => x.Key.Equals("软件版本号")).FirstOrDefault().Value.Trim().ToUpper();
                        return new Tuple<bool, string>(true, GlobalInstance.SoftWareVersion);
                    }
                    else
                    {
                        return new Tuple<bool, string>(false, null);
                    }
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }

        /// <summary>
        /// Shows the computer IP, checked as a dotted IPv4 address, and the abnormal-device alert
        /// choice. The values are not read here, and the dialog outcome is not inspected, so the
        /// result is (true, empty) for OK and cancel alike. Only an exception yields false.
        /// </summary>
        public Tuple<bool, string> ConfigDialog(string guid)
        {
            try
            {
                string ipRegex = @"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$";
                CommonInputDialog commonInputDialog = new CommonInputDialog("", "系统配置");
                commonInputDialog.UseDefaultValueButton("ConfigDialog" + guid);
                List<CommonInputWindowModel> commonInputWindowModelList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel("计算机IP", CommonInputWindowControlType.TextBox, "192.168.1.2", ipRegex, true),
                    new CommonInputWindowModel("异常设备提示", CommonInputWindowControlType.ComboBox, "搜索完成后提示", new List<string> { "立即告警", "搜索完成后提示"}, true),
                };
                commonInputDialog.InitSource(commonInputWindowModelList, true);
                commonInputDialog.ShowDialog();
                return new Tuple<bool, string>(true, string.Empty);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }

        public Tuple<bool, string> LabelConfigDialog(string guid)
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                }));
                return new Tuple<bool, string>(true, string.Empty);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }

        /// <summary>
        /// 设备归类
        /// </summary>
        /// <param name="pstDevInfo"></param>
        /// <param name="lpUserData"></param>
        public void DiscoveryCallBack(IntPtr pstDevInfo, IntPtr lpUserData)
        {
            // Called with a pointer to a native discovery record. The lock on
            // GlobalInstance.SearchLock makes the duplicate check and the Id assignment run for
            // one callback at a time.
            lock (GlobalInstance.SearchLock)
            {
                // Copies the unmanaged NETDEV_DISCOVERY_DEVINFO_S record into a managed struct.
                // pstDevInfo must point to a record of that layout while this call runs.
                NETDEV_DISCOVERY_DEVINFO_S devInfo = (NETDEV_DISCOVERY_DEVINFO_S)Marshal.PtrToStructure(pstDevInfo, typeof(NETDEV_DISCOVERY_DEVINFO_S));
                // 如果是同一个设备地址的，就跳过
                if (!(from x in GlobalInstance.DeviceList select x.IP).ToList().Contains(devInfo.szDevAddr)
                    && devInfo.szDevSerailNum.Count() == 20)
                {
                    // Reached only for an address not yet in DeviceList and a serial of exactly 20
                    // characters; anything else is dropped silently, so a repeated announcement
                    // from the same IP adds nothing. The MAC is stored upper-cased.
                    DeviceModel deviceModel = new DeviceModel(this.MagnetID, devInfo.szDevAddr, devInfo.dwDevPort, devInfo.szDevName, devInfo.szDevSerailNum, devInfo.szDevMac.ToUpper(), devInfo.szDevVersion);
                    deviceModel.Status = "在线";
                    // Id is the current list size plus one, so with three devices listed the new
                    // one becomes 4. The run message reports that same number as the running total
                    // found.
                    deviceModel.Id = GlobalInstance.DeviceList.Count + 1;
                    deviceModel.TargetVersion = GlobalInstance.SoftWareVersion;
                    Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel()
                    {
                        Message = string.Format("{0}--发现新设备:{1}，共发现{2}台", DateTime.Now, devInfo.szDevAddr, deviceModel.Id),
                        OutputColor = OutputColorType.Black
                    });
                    // The Add is routed through WPFDispatcherInvoke, so the collection change
                    // happens on the WPF dispatcher rather than on the callback thread.
                    this.WPFDispatcherInvoke(() =>
                    {
                        GlobalInstance.DeviceList.Add(deviceModel);
                    });
                }
            }
        }

        #region 文件复制

        /// <summary>
        /// LOGO复制
        /// </summary>
        /// <returns></returns>
        public bool LogoCopy(
            string sourcePath)
        {
            // Stages sourcePath as logo.png in LocalTempPath, creating the directory if it is
            // absent. Returns true only when the copy exists afterwards. Both failure paths print
            // a red line to the run output, and any exception from the file calls becomes false.
            try
            {
                //创建处理目录
                string localFileDir = GlobalInstance.LocalTempPath;
                if (!Directory.Exists(localFileDir))
                {
                    Directory.CreateDirectory(localFileDir);
                }
                string tempName = "logo.png";
                // An existing logo.png is removed before copying. If the copy then throws, no
                // earlier logo is left behind under that name.
                if (File.Exists(localFileDir + "\\" + tempName))
                {
                    File.Delete(localFileDir + "\\" + tempName);
                }
                // Overwrite is allowed, and the target is built with Path.Combine. The existence
                // check just below uses the same directory joined by a backslash.
                File.Copy(sourcePath, Path.Combine(localFileDir, tempName), true);
                if (!File.Exists(localFileDir + "\\" + tempName))
                {
                    PlatFunctions.OutputToRun("Fail---Logo File Copy Fail\r", Torrolor.LANVATRA.Frame.Models.OutputColorType.Red);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex1)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---Logo Files Copy Fail\rException:{0}\r", ex1.ToString()), Torrolor.LANVATRA.Frame.Models.OutputColorType.Red);
                return false;
            }
        }
        

        /// <summary>
        /// 文件复制
        /// </summary>
        /// <returns></returns>
        public bool FileCopy(
            string sourceDir)
        {
            // Copies the file at sourceDir into LocalTempPath under its own file name, overwriting
            // any existing copy, e.g. 'D:\pkg\a.zip' becomes LocalTempPath\a.zip. Unlike LogoCopy,
            // every exception is swallowed into false without any output.
            try
            {
                //创建处理目录
                string localFileDir = GlobalInstance.LocalTempPath;
                if (!Directory.Exists(localFileDir))
                {
                    Directory.CreateDirectory(localFileDir);
                }
                string tempName = Path.GetFileName(sourceDir);
                File.Copy(sourceDir, Path.Combine(localFileDir, tempName), true);
                if (!File.Exists(localFileDir + "\\" + tempName))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 生成定制文件的型号
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string, string> CustomizedNameInputDialog()
        {
            // Offers the saved customization schemes listed in GlobalInstance.Devicelist as a
            // required combo box. This method has no try/catch, so exceptions reach the caller.
            CommonInputDialog commonInputDialog = new CommonInputDialog("请选择已保存的定制方案", "若无已保存方案\n请前往【客户定制】配置并保存");
            List<CommonInputWindowModel> commonInputWindowModelList = new List<CommonInputWindowModel>
            {
                new CommonInputWindowModel("定制方案", CommonInputWindowControlType.ComboBox, string.Empty, GlobalInstance.Devicelist, true)
            };
            commonInputDialog.InitSource(commonInputWindowModelList, false);
            if (commonInputDialog.ShowDialog() == true)
            {
                // The chosen name is trimmed, upper-cased and given the .utd extension, e.g.
                // 'demo' becomes 'DEMO.utd'. CreateCustomFile uses this TargetFileName to find the
                // Capability.utd folder in license-plate mode.
                GlobalInstance.TargetFileName = commonInputDialog.ResultList.Where(x => x.Key.Equals("定制方案")).FirstOrDefault().Value.Trim().ToUpper() + ".utd";
                // Returns the file name together with GlobalInstance.TaskCode as it stands now.
                // Cancelling yields (false, null, null).
                return new Tuple<bool, string, string>(true, GlobalInstance.TargetFileName, GlobalInstance.TaskCode);
            }
            else
            {
                return new Tuple<bool, string, string>(false, null, null);
            }
        }

        /// <summary>
        /// 获取MD5的值
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetMD5HashFromFile(string fileName)
        {
            // Hashes the whole file with MD5 and renders each of the 16 digest bytes as two
            // lowercase hex digits, giving a 32-character string. Any failure, such as a missing
            // file, is logged and returns an empty string.
            try
            {
                FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // The "x2" format pads single digits, so the byte 0x0A becomes "0a" and every
                    // byte contributes exactly two characters.
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return string.Empty;
            }

        }


        /// <summary>
        /// Reads the ISP check info from the live device at ip, using the login on GlobalInstance.
        /// It then compares that with GlobalInstance.IspImageCheckInfo, which must already hold the
        /// package's values (for example from GetIspImageInfoFromFile). A failed device query
        /// returns the query's own message; a mismatch returns a fixed message; a full match
        /// returns (true, empty).
        /// </summary>
        public Tuple<bool, string> IspImageCheck(string ip, string path)
        {
            IspImageCheckInfo sphinxCheckInfo = new IspImageCheckInfo();

            IPCLapiHelper ipcLapiHelper = new IPCLapiHelper(ip, GlobalInstance.Username, GlobalInstance.Password);
            ResultModel<IspImageCheckInfo> resultModel = ipcLapiHelper.GetIspCheckInfo();
            if (resultModel.Result != true)
            {
                return new Tuple<bool, string>(false, resultModel.Message);
            }
            sphinxCheckInfo = resultModel.Data;

            //遍历校对信息
            if (!GlobalInstance.IspImageCheckInfo.PrototypeName.Equals(sphinxCheckInfo.PrototypeName))
            {
                return new Tuple<bool, string>(false, "图像参数文件型号校验失败，请检查！");
            }
            // The light-mode check has two sources. When ManuinfoModel has an LED type, the
            // package's CurrentLightMode must equal it, e.g. LEDType '7' needs CurrentLightMode
            // '7'. Otherwise it must equal the device's PresetLightMode.
            if (!string.IsNullOrEmpty(ManuinfoModel.LEDType))
            {
                if (!GlobalInstance.IspImageCheckInfo.CurrentLightMode.Equals(ManuinfoModel.LEDType))
                {
                    return new Tuple<bool, string>(false, "图像参数文件补光灯类型校验失败，请检查！");
                }
            }
            else
            {
                if (!GlobalInstance.IspImageCheckInfo.CurrentLightMode.Equals(sphinxCheckInfo.PresetLightMode))
                {
                    return new Tuple<bool, string>(false, "图像参数文件补光灯类型校验失败，请检查！");
                }
            }
            return new Tuple<bool, string>(true, string.Empty);
        }


        /// <summary>
        /// 解压文件,获取ISP校验文件的信息
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <returns></returns>
        public Tuple<bool, string, IspImageCheckInfo> GetIspImageInfoFromFile(string sourcePath)
        {
            // Decrypts the package into LocalTempPath under its own file name, unzips it there,
            // then reads three values from ODMCheckFile.xml. Paths are joined by plain
            // concatenation, so LocalTempPath must end with a directory separator for the files to
            // land inside it. Missing files or nodes return false with a message; exceptions from
            // decryption, unzipping or loading are not caught.
            IspImageCheckInfo sphinxCheckInfo = new IspImageCheckInfo();
            //创建处理目录
            string localFileDir = GlobalInstance.LocalTempPath;

            AlgoZipBase tempInst;
            // Picks the AlgoZipFunc64 or AlgoZipFunc32 variant by process bitness. Init runs on it
            // before any decrypt call.
            if (Environment.Is64BitProcess)//确定是否是64位的进程
            {
                tempInst = new AlgoZipFunc64();
            }
            else
            {
                tempInst = new AlgoZipFunc32();
            }
            tempInst.Init();
            //先解密
            tempInst.DecryptFile(sourcePath, localFileDir + Path.GetFileName(sourcePath));
            //在解压
            Singleton<ZipHelper>.Instance.UnZip(localFileDir + Path.GetFileName(sourcePath), localFileDir);
 

            // The check file and default_pic_x.zip must both be among the unpacked files. The
            // image zip itself is only checked for existence here.
            if (!File.Exists(localFileDir + "ODMCheckFile.xml"))
            {
                return new Tuple<bool, string, IspImageCheckInfo>(false, "找不到ISP参数校验文件【ODMCheckFile.xml】", null);
            }
            if (!File.Exists(localFileDir + "default_pic_x.zip"))
            {
                return new Tuple<bool, string, IspImageCheckInfo>(false, "找不到图像参数文件【default_pic_x.zip】", null);
            }
            //解析校验文件
            XmlDocument xmlDocument = new XmlDocument();
            // A null XmlResolver stops XmlDocument from fetching external DTDs or entities
            // referenced by the unpacked file.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(localFileDir + "ODMCheckFile.xml");
            // Absolute XPaths under /ODM/IspImageImport. Each node must exist, but only its
            // InnerText is kept, so an empty element gives an empty string rather than a failure.
            XmlNode xmlNode_PrototypeName = xmlDocument.SelectSingleNode("/ODM/IspImageImport/PrototypeName");
            XmlNode xmlNode_CurrentLightMode = xmlDocument.SelectSingleNode("/ODM/IspImageImport/CurrentLightMode");
            XmlNode xmlNode_PresetLightMode = xmlDocument.SelectSingleNode("/ODM/IspImageImport/PresetLightMode");
            if (xmlNode_PrototypeName == null)
            {
                return new Tuple<bool, string, IspImageCheckInfo>(false, "ISP参数校验文件中找不到PrototypeName节点", null);
            }
            if (xmlNode_CurrentLightMode == null)
            {
                return new Tuple<bool, string, IspImageCheckInfo>(false, "ISP参数校验文件中找不到CurrentLightMode节点", null);
            }
            if (xmlNode_PresetLightMode == null)
            {
                return new Tuple<bool, string, IspImageCheckInfo>(false, "ISP参数校验文件中找不到PresetLightMode节点", null);
            }
            //填充信息
            sphinxCheckInfo.PrototypeName = xmlNode_PrototypeName.InnerText;
            sphinxCheckInfo.CurrentLightMode = xmlNode_CurrentLightMode.InnerText;
            sphinxCheckInfo.PresetLightMode = xmlNode_PresetLightMode.InnerText;
            return new Tuple<bool, string, IspImageCheckInfo>(true, string.Empty, sphinxCheckInfo);
        }


        /// <summary>
        /// Compares characters 2 to 9 of every serial (Substring(2, 8)) across DeviceList; the tip
        /// shown treats any difference as mixed device models. An empty list passes. A serial
        /// shorter than 10 characters would throw, though DiscoveryCallBack only admits
        /// 20-character serials.
        /// </summary>
        public bool DeviceCheck()
        {
            //判断是否存在序列号不同的设备
            List<string> snlist = new List<string>();
            foreach (DeviceModel device in GlobalInstance.DeviceList)
            {
                snlist.Add(device.Sn.Substring(2, 8));
            }
            // Two devices sharing the segment and one with a different segment give two distinct
            // values, so a tip appears on the UI thread and the method returns false.
            if (snlist.Distinct().ToList().Count > 1)
            {
                this.WPFDispatcherInvoke(() =>
                {
                    MessageLightDialog.ShowTip("当前存在不同款型的设备！", "提示");
                });
                return false;
            }
            return true;
        }

        /// <summary>
        /// 读取设备标签中配置
        /// </summary>
        /// <param name="userConfigModel"></param>
        public void LoadConfig(UserConfigModel userConfigModel)
        {
            // Copies every Key/Value pair of the label configuration into ManuinfoModel through
            // SetString, in list order. CreateCustomFile reads those fields afterwards, so this
            // call belongs before it.
            foreach (ConfigModel item in userConfigModel.ConfigModelList)
            {
                ManuinfoModel.SetString(item.Key, item.Value);
            }
        }



        /// <summary>
        /// 创建定制文件
        /// </summary>
        public bool CreateCustomFile()
        {
            // Builds an XML document of settings from ManuinfoModel and writes it, encrypted, to
            // Temp\customized.xml under UserDataPath. Most items are an element with a Path child
            // (a slash-separated key) and a Value child, added only when the source field is set.
            // Any exception is printed in red and returns false. A failed capability load or an
            // unknown human-detection state also return false before anything is written.
            try
            {
                AlgoZipBase tempInst;
                if (Environment.Is64BitProcess)//确定是否是64位的进程
                {
                    tempInst = new AlgoZipFunc64();
                }
                else
                {
                    tempInst = new AlgoZipFunc32();
                }
                // Init must run before the EncryptPassword and EncryptFile calls near the end.
                tempInst.Init();

                XmlDocument doc = new XmlDocument();
                XmlDeclaration xn = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(xn);

                // ROOT only gives the document a single root while it is being built. Its tags are
                // stripped from the saved text, leaving CustomerCfg, CustomerCfg1, CustomerCap,
                // CustomerScene and Customized as top-level siblings, in that order.
                XmlElement root = doc.CreateElement("ROOT");
                doc.AppendChild(root);

                //CustomerCfg
                XmlElement CustomerCfg = doc.CreateElement("CustomerCfg");
                doc.DocumentElement.AppendChild(CustomerCfg);
                //CustomerCfg->ManuInfo
                XmlElement ManuInfo = doc.CreateElement("ManuInfo");

                // ManuInfo takes plain elements instead of Path/Value pairs. DeviceName is nested
                // as DeviceName/Device1/ChangeName, VendorName is a direct child, and ManuInfo is
                // appended even when both are empty.
                if (!string.IsNullOrEmpty(ManuinfoModel.DeviceName))
                {
                    //CustomerCfg->ManuInfo->DeviceName->Device1->ChangeName
                    XmlElement tmp0_1 = doc.CreateElement("DeviceName");
                    XmlElement tmp1_1 = doc.CreateElement("Device1");
                    XmlElement tmp2_1 = doc.CreateElement("ChangeName");
                    tmp2_1.InnerText = ManuinfoModel.DeviceName;
                    tmp1_1.AppendChild(tmp2_1);
                    tmp0_1.AppendChild(tmp1_1);
                    ManuInfo.AppendChild(tmp0_1);
                }
                if (!string.IsNullOrEmpty(ManuinfoModel.VendorName))
                {
                    XmlElement tmp0_0 = doc.CreateElement("VendorName");
                    tmp0_0.InnerText = ManuinfoModel.VendorName;
                    ManuInfo.AppendChild(tmp0_0);
                }
                CustomerCfg.AppendChild(ManuInfo);
                //CustomerCfg->ZoneCfg
                XmlElement ZoneCfg = doc.CreateElement("Zone");
                // Zone is written unconditionally, unlike the guarded items around it.
                ZoneCfg.InnerText = ManuinfoModel.TimeZone;
                CustomerCfg.AppendChild(ZoneCfg);

                XmlElement CustomerCfg1 = doc.CreateElement("CustomerCfg1");
                doc.DocumentElement.AppendChild(CustomerCfg1);

                XmlElement CustomerCap = doc.CreateElement("CustomerCap");
                doc.DocumentElement.AppendChild(CustomerCap);

                XmlElement CustomerScene = doc.CreateElement("CustomerScene");
                doc.DocumentElement.AppendChild(CustomerScene);

                //Customized
                XmlElement tmpCustomized = doc.CreateElement("Customized");
                doc.DocumentElement.AppendChild(tmpCustomized);


                #region CustomerCfg1

                #region 音频配置场景模式
                // A non-empty Scene0 drives the whole scene block. Its value becomes SceneType for
                // scenes 0 through 4 alike, and it selects which scene's image-enhancement paths
                // receive Brightness, Contrast and the other values further down.
                if (!string.IsNullOrEmpty(ManuinfoModel.Scene0))
                {
 

                    XmlElement tmp0_0 = doc.CreateElement("Scene0");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene0/Base/SceneType";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.Scene0;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);

                    tmp0_0 = doc.CreateElement("Scene1");
                    tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene1/Base/SceneType";
                    tmp0_0.AppendChild(tmp0_0_0);
                    tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.Scene0;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);

                    tmp0_0 = doc.CreateElement("Scene2");
                    tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene2/Base/SceneType";
                    tmp0_0.AppendChild(tmp0_0_0);
                    tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.Scene0;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);

                    tmp0_0 = doc.CreateElement("Scene3");
                    tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Base/SceneType";
                    tmp0_0.AppendChild(tmp0_0_0);
                    tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.Scene0;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);

                    tmp0_0 = doc.CreateElement("Scene4");
                    tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene4/Base/SceneType";
                    tmp0_0.AppendChild(tmp0_0_0);
                    tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.Scene0;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);

                    // License-plate mode '开启' (on) also needs the SceneCap entry from
                    // Capability.utd, in the CustomConfig folder named after TargetFileName
                    // without its extension, e.g. 'DEMO.utd' gives
                    // CustomConfig\DEMO\Capability.utd. A failed load returns false. A missing
                    // SceneCap entry throws, and the catch turns that into false.
                    if (!string.IsNullOrEmpty(ManuinfoModel.LicensePlateMode) && ManuinfoModel.LicensePlateMode.Equals("开启"))
                    {
                        string trafficJsonPath = PathConstants.RootPath + "UserData\\UserSetting\\CustomConfig\\" + Path.GetFileNameWithoutExtension(GlobalInstance.TargetFileName) + "\\Capability.utd";
                        Tuple<bool, List<KeyValueModel>, string> tmpResult = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<List<KeyValueModel>>(trafficJsonPath);
                        if (!tmpResult.Item1)
                        {
                            return false;
                        }
                        KeyValueModel sceneCap = tmpResult.Item2.Where(x => x.Key.Equals("SceneCap")).FirstOrDefault();

                        tmp0_0 = doc.CreateElement("Scene");
                        tmp0_0_0 = doc.CreateElement("Path");
                        tmp0_0_0.InnerText = "MWare/Image/Scene/Mode";
                        tmp0_0.AppendChild(tmp0_0_0);
                        tmp0_0_1 = doc.CreateElement("Value");
                        tmp0_0_1.InnerText = sceneCap.Value;
                        tmp0_0.AppendChild(tmp0_0_1);
                        CustomerCap.AppendChild(tmp0_0);

                        // For scene '3' only, metering is set to mode 1 over the area from (0,0)
                        // to (100,100) in scene 3's exposure settings, all under CustomerScene.
                        if (ManuinfoModel.Scene0.Equals("3"))
                        {
                            tmp0_0 = doc.CreateElement("Metering");
                            tmp0_0_0 = doc.CreateElement("Path");
                            tmp0_0_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Base/Mode";
                            tmp0_0.AppendChild(tmp0_0_0);
                            tmp0_0_1 = doc.CreateElement("Value");
                            tmp0_0_1.InnerText = "1";
                            tmp0_0.AppendChild(tmp0_0_1);
                            CustomerScene.AppendChild(tmp0_0);

                            tmp0_0 = doc.CreateElement("Metering1");
                            tmp0_0_0 = doc.CreateElement("Path");
                            tmp0_0_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/StartX";
                            tmp0_0.AppendChild(tmp0_0_0);
                            tmp0_0_1 = doc.CreateElement("Value");
                            tmp0_0_1.InnerText = "0";
                            tmp0_0.AppendChild(tmp0_0_1);
                            CustomerScene.AppendChild(tmp0_0);

                            tmp0_0 = doc.CreateElement("Metering2");
                            tmp0_0_0 = doc.CreateElement("Path");
                            tmp0_0_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/StartY";
                            tmp0_0.AppendChild(tmp0_0_0);
                            tmp0_0_1 = doc.CreateElement("Value");
                            tmp0_0_1.InnerText = "0";
                            tmp0_0.AppendChild(tmp0_0_1);
                            CustomerScene.AppendChild(tmp0_0);

                            tmp0_0 = doc.CreateElement("Metering3");
                            tmp0_0_0 = doc.CreateElement("Path");
                            tmp0_0_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/EndX";
                            tmp0_0.AppendChild(tmp0_0_0);
                            tmp0_0_1 = doc.CreateElement("Value");
                            tmp0_0_1.InnerText = "100";
                            tmp0_0.AppendChild(tmp0_0_1);
                            CustomerScene.AppendChild(tmp0_0);

                            tmp0_0 = doc.CreateElement("Metering4");
                            tmp0_0_0 = doc.CreateElement("Path");
                            tmp0_0_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene3/Type0/Exposure/Metering/Area0/EndY";
                            tmp0_0.AppendChild(tmp0_0_0);
                            tmp0_0_1 = doc.CreateElement("Value");
                            tmp0_0_1.InnerText = "100";
                            tmp0_0.AppendChild(tmp0_0_1);
                            CustomerScene.AppendChild(tmp0_0);
                        }
                    }
                    #region Scenexx
                    //Scenexx_Brightness
                    XmlElement tmp0_0_2 = doc.CreateElement("Scene" + ManuinfoModel.Scene0 + "Brightness");
                    // Element names and paths embed Scene0, e.g. '3' produces Scene3Brightness
                    // with path .../Channel0/Scene3/Type0/ImageEnhance/Base/Brightness, and
                    // Scene3_2DLevel for 2D denoise. A Scene0 value that is not valid inside an
                    // XML name makes CreateElement throw.
                    XmlElement tmp0_0_2_0 = doc.CreateElement("Path");
                    tmp0_0_2_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Base/Brightness";
                    tmp0_0_2.AppendChild(tmp0_0_2_0);
                    XmlElement tmp0_0_2_1 = doc.CreateElement("Value");
                    tmp0_0_2_1.InnerText = ManuinfoModel.Brightness;
                    tmp0_0_2.AppendChild(tmp0_0_2_1);
                    CustomerScene.AppendChild(tmp0_0_2);
                    //Scenexx_Contrast
                    tmp0_0_2 = doc.CreateElement("Scene" + ManuinfoModel.Scene0 + "Contrast");
                    tmp0_0_2_0 = doc.CreateElement("Path");
                    tmp0_0_2_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Base/Contrast";
                    tmp0_0_2.AppendChild(tmp0_0_2_0);
                    tmp0_0_2_1 = doc.CreateElement("Value");
                    tmp0_0_2_1.InnerText = ManuinfoModel.Contrast;
                    tmp0_0_2.AppendChild(tmp0_0_2_1);
                    CustomerScene.AppendChild(tmp0_0_2);
                    //Scenexx_Saturation
                    tmp0_0_2 = doc.CreateElement("Scene" + ManuinfoModel.Scene0 + "Saturation");
                    tmp0_0_2_0 = doc.CreateElement("Path");
                    tmp0_0_2_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Base/Saturation";
                    tmp0_0_2.AppendChild(tmp0_0_2_0);
                    tmp0_0_2_1 = doc.CreateElement("Value");
                    tmp0_0_2_1.InnerText = ManuinfoModel.Saturation;
                    tmp0_0_2.AppendChild(tmp0_0_2_1);
                    CustomerScene.AppendChild(tmp0_0_2);
                    //Scenexx_Sharpness
                    tmp0_0_2 = doc.CreateElement("Scene" + ManuinfoModel.Scene0 + "SharpnessValue");
                    tmp0_0_2_0 = doc.CreateElement("Path");
                    tmp0_0_2_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Sharpness/Value";
                    tmp0_0_2.AppendChild(tmp0_0_2_0);
                    tmp0_0_2_1 = doc.CreateElement("Value");
                    tmp0_0_2_1.InnerText = ManuinfoModel.Sharpness;
                    tmp0_0_2.AppendChild(tmp0_0_2_1);
                    CustomerScene.AppendChild(tmp0_0_2);
                    //Scenexx_DenoiseFor2D
                    tmp0_0_2 = doc.CreateElement("Scene" + ManuinfoModel.Scene0 + "_2DLevel");
                    tmp0_0_2_0 = doc.CreateElement("Path");
                    tmp0_0_2_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Denoise/_2DLevel";
                    tmp0_0_2.AppendChild(tmp0_0_2_0);
                    tmp0_0_2_1 = doc.CreateElement("Value");
                    tmp0_0_2_1.InnerText = ManuinfoModel.NoiseReduceFor2D;
                    tmp0_0_2.AppendChild(tmp0_0_2_1);
                    CustomerScene.AppendChild(tmp0_0_2);
                    //Scenexx_DenoiseFor3D
                    tmp0_0_2 = doc.CreateElement("Scene" + ManuinfoModel.Scene0 + "_3DLevel");
                    tmp0_0_2_0 = doc.CreateElement("Path");
                    tmp0_0_2_0.InnerText = "MWare/SceneCfg/Scene/Channel0/Scene" + ManuinfoModel.Scene0 + "/Type0/ImageEnhance/Denoise/_3DLevel";
                    tmp0_0_2.AppendChild(tmp0_0_2_0);
                    tmp0_0_2_1 = doc.CreateElement("Value");
                    tmp0_0_2_1.InnerText = ManuinfoModel.NoiseReduceFor3D;
                    tmp0_0_2.AppendChild(tmp0_0_2_1);
                    CustomerScene.AppendChild(tmp0_0_2);
                    #endregion
                }
                #endregion

                #region 视频输入模式
                if (!string.IsNullOrEmpty(ManuinfoModel.VinMode))
                {
                    // VinMode has the form width*height*framerate, e.g. '1920*1080*25' gives
                    // Resolution-W 1920, Resolution-H 1080 and FrameRate 25. Fewer than three
                    // parts throws an index exception, which the outer catch reports.
                    List<string> tmp0list = new List<string>(ManuinfoModel.VinMode.Split('*'));
                    //CustomerCfg1->Resolution-W
                    XmlElement tmp0 = doc.CreateElement("Resolution-W");
                    XmlElement tmp1 = doc.CreateElement("Path");
                    tmp1.InnerText = "MWare/Basic/Device/Resolution-W";
                    tmp0.AppendChild(tmp1);
                    XmlElement tmp2 = doc.CreateElement("Value");
                    tmp2.InnerText = tmp0list[0];
                    tmp0.AppendChild(tmp2);
                    CustomerCfg1.AppendChild(tmp0);

                    //CustomerCfg1->Resolution-H
                    XmlElement tmp3 = doc.CreateElement("Resolution-H");
                    XmlElement tmp4 = doc.CreateElement("Path");
                    tmp4.InnerText = "MWare/Basic/Device/Resolution-H";
                    tmp3.AppendChild(tmp4);
                    XmlElement tmp5 = doc.CreateElement("Value");
                    tmp5.InnerText = tmp0list[1];
                    tmp3.AppendChild(tmp5);
                    CustomerCfg1.AppendChild(tmp3);

                    //CustomerCfg1->Resolution-2
                    XmlElement tmp6 = doc.CreateElement("Resolution-2");
                    XmlElement tmp7 = doc.CreateElement("Path");
                    tmp7.InnerText = "MWare/Basic/Device/FrameRate";
                    tmp6.AppendChild(tmp7);
                    XmlElement tmp8 = doc.CreateElement("Value");
                    tmp8.InnerText = tmp0list[2];
                    tmp6.AppendChild(tmp8);
                    CustomerCfg1.AppendChild(tmp6);
                }
                #endregion

                #region 双码流编码格式
                // The main and second stream encode formats are independent, and each is written
                // only when set.
                if (!string.IsNullOrEmpty(ManuinfoModel.EncodeFormat))
                {
                    //CustomerCfg1->Stream0
                    XmlElement tmp0 = doc.CreateElement("Stream0");
                    XmlElement tmp1 = doc.CreateElement("Path");
                    tmp1.InnerText = "MWare/Encode/VideoInStream/Channel0/Stream0/EncodeFmt";
                    tmp0.AppendChild(tmp1);
                    XmlElement tmp2 = doc.CreateElement("Value");
                    tmp2.InnerText = ManuinfoModel.EncodeFormat;
                    tmp0.AppendChild(tmp2);
                    CustomerCfg1.AppendChild(tmp0);
                }
                if (!string.IsNullOrEmpty(ManuinfoModel.SecondEncodeFormat))
                {
                    //CustomerCfg1->Stream1
                    XmlElement tmp0 = doc.CreateElement("Stream1");
                    XmlElement tmp1 = doc.CreateElement("Path");
                    tmp1.InnerText = "MWare/Encode/VideoInStream/Channel0/Stream1/EncodeFmt";
                    tmp0.AppendChild(tmp1);
                    XmlElement tmp2 = doc.CreateElement("Value");
                    tmp2.InnerText = ManuinfoModel.SecondEncodeFormat;
                    tmp0.AppendChild(tmp2);
                    CustomerCfg1.AppendChild(tmp0);
                } 
                #endregion

                #region 网口IP地址设置
                if (!string.IsNullOrEmpty(ManuinfoModel.WholeNet))
                {
                    // The same WholeNet value enables both the WholeNet and the ALLNet network
                    // nodes.
                    XmlElement tmp0_0 = doc.CreateElement("WholeNet");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = "MWare/Basic/LocalCfg/Network/WholeNet/Enable";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.WholeNet;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);
                    tmp0_0 = doc.CreateElement("ALLNet");
                    tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = "MWare/Basic/LocalCfg/Network/ALLNet/Enable";
                    tmp0_0.AppendChild(tmp0_0_0);
                    tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.WholeNet;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);
                }
          

                //CustomerCfg1->_IPAddr
                if (!string.IsNullOrEmpty(ManuinfoModel.IPAddr))
                {
                    XmlElement tmp0_0 = doc.CreateElement("IPAddr");
                    XmlElement tmp0_1 = doc.CreateElement("Path");
                    tmp0_1.InnerText = "MWare/Basic/LocalCfg/Network/Net0/IPAddr";
                    tmp0_0.AppendChild(tmp0_1);
                    XmlElement tmp0_2 = doc.CreateElement("Value");
                    tmp0_2.InnerText = ManuinfoModel.IPAddr;
                    tmp0_0.AppendChild(tmp0_2);
                    CustomerCfg1.AppendChild(tmp0_0);

                    tmp0_0 = doc.CreateElement("NetMask");
                    tmp0_1 = doc.CreateElement("Path");
                    tmp0_1.InnerText = "MWare/Basic/LocalCfg/Network/Net0/NetMask";
                    tmp0_0.AppendChild(tmp0_1);
                    tmp0_2 = doc.CreateElement("Value");
                    tmp0_2.InnerText = "255.255.255.0";
                    tmp0_0.AppendChild(tmp0_2);
                    CustomerCfg1.AppendChild(tmp0_0);

                    tmp0_0 = doc.CreateElement("GateWay");
                    tmp0_1 = doc.CreateElement("Path");
                    tmp0_1.InnerText = "MWare/Basic/LocalCfg/Network/Net0/GateWay";
                    tmp0_0.AppendChild(tmp0_1);
                    tmp0_2 = doc.CreateElement("Value");
                    int index = ManuinfoModel.IPAddr.LastIndexOf(".");
                    string tmp3_0 = ManuinfoModel.IPAddr.Substring(0, index + 1) + "1";
                    tmp0_2.InnerText = tmp3_0;
                    tmp0_0.AppendChild(tmp0_2);
                    CustomerCfg1.AppendChild(tmp0_0);

                    tmp0_0 = doc.CreateElement("IPAcquireMode");
                    tmp0_1 = doc.CreateElement("Path");
                    tmp0_1.InnerText = "MWare/Basic/LocalCfg/Network/Net0/IPAcquireMode";
                    tmp0_2 = doc.CreateElement("Value");
                    tmp0_2.InnerText = "0";
                    tmp0_0.AppendChild(tmp0_1);
                    tmp0_0.AppendChild(tmp0_2);
                    CustomerCfg1.AppendChild(tmp0_0);
                } 
                #endregion

                #region 音频
                //CustomerCfg1->语音文件状态   
                int audioNumber = 0;
                // There are three cases. With no audio file names but a language set, slot 1 takes
                // the language audio file, named from AudioFile4LanguagePath. Otherwise
                // AudioFileName fills slot 1, and AudioFile2Name fills slot 2, or slot 1 when the
                // first is empty. Each slot gets Status 0, InstallType 1 and its file name, and
                // audioNumber counts slots from 0 to 2.
                if (string.IsNullOrEmpty(ManuinfoModel.AudioFileName)
                    && string.IsNullOrEmpty(ManuinfoModel.AudioFile2Name)
                    && !string.IsNullOrEmpty(ManuinfoModel.Language))
                {
                    //增加语音文件个数
                    audioNumber++;
                    XmlElement tmp0_0 = doc.CreateElement("Status1");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = @"MWare/Basic/Audio/AlarmFile/File1/Status";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = "0";
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);

                    XmlElement tmp0_1 = doc.CreateElement("Install1");
                    XmlElement tmp0_1_0 = doc.CreateElement("Path");
                    tmp0_1_0.InnerText = @"MWare/Basic/Audio/AlarmFile/File1/InstallType";
                    tmp0_1.AppendChild(tmp0_1_0);
                    XmlElement tmp0_1_1 = doc.CreateElement("Value");
                    tmp0_1_1.InnerText = "1";
                    tmp0_1.AppendChild(tmp0_1_1);
                    CustomerCfg1.AppendChild(tmp0_1);

                    XmlElement tmp0_2 = doc.CreateElement("AlarmFile1");
                    XmlElement tmp0_2_0 = doc.CreateElement("Path");
                    tmp0_2_0.InnerText = @"MWare/Basic/Audio/AlarmFile/File1/FileName";
                    tmp0_2.AppendChild(tmp0_2_0);
                    XmlElement tmp0_2_1 = doc.CreateElement("Value");
                    tmp0_2_1.InnerText = Path.GetFileName(ManuinfoModel.AudioFile4LanguagePath);
                    tmp0_2.AppendChild(tmp0_2_1);
                    CustomerCfg1.AppendChild(tmp0_2);
                }
                else
                {
                    if (!string.IsNullOrEmpty(ManuinfoModel.AudioFileName))
                    {
                        //增加语音文件个数
                        audioNumber++;
                        XmlElement tmp0_0 = doc.CreateElement("Status1");
                        XmlElement tmp0_0_0 = doc.CreateElement("Path");
                        tmp0_0_0.InnerText = "MWare/Basic/Audio/AlarmFile/File1/Status";
                        tmp0_0.AppendChild(tmp0_0_0);
                        XmlElement tmp0_0_1 = doc.CreateElement("Value");
                        tmp0_0_1.InnerText = "0";
                        tmp0_0.AppendChild(tmp0_0_1);
                        CustomerCfg1.AppendChild(tmp0_0);

                        XmlElement tmp0_1 = doc.CreateElement("Install1");
                        XmlElement tmp0_1_0 = doc.CreateElement("Path");
                        tmp0_1_0.InnerText = "MWare/Basic/Audio/AlarmFile/File1/InstallType";
                        tmp0_1.AppendChild(tmp0_1_0);
                        XmlElement tmp0_1_1 = doc.CreateElement("Value");
                        tmp0_1_1.InnerText = "1";
                        tmp0_1.AppendChild(tmp0_1_1);
                        CustomerCfg1.AppendChild(tmp0_1);

                        XmlElement tmp0_2 = doc.CreateElement("AlarmFile1");
                        XmlElement tmp0_2_0 = doc.CreateElement("Path");
                        tmp0_2_0.InnerText = "MWare/Basic/Audio/AlarmFile/File1/FileName";
                        tmp0_2.AppendChild(tmp0_2_0);
                        XmlElement tmp0_2_1 = doc.CreateElement("Value");
                        tmp0_2_1.InnerText = ManuinfoModel.AudioFileName;
                        tmp0_2.AppendChild(tmp0_2_1);
                        CustomerCfg1.AppendChild(tmp0_2);
                    }
                    if (!string.IsNullOrEmpty(ManuinfoModel.AudioFile2Name))
                    {
                        //增加语音文件个数
                        audioNumber++;
                        // With only AudioFile2Name set, number is '1', which produces Status1,
                        // Install1 and AlarmFile1, and AudioNumber ends at 1.
                        string number = string.IsNullOrEmpty(ManuinfoModel.AudioFileName) ? "1" : "2";
                        XmlElement tmp0_0 = doc.CreateElement("Status" + number);
                        XmlElement tmp0_0_0 = doc.CreateElement("Path");
                        tmp0_0_0.InnerText = @"MWare/Basic/Audio/AlarmFile/File" + number + "/Status";
                        tmp0_0.AppendChild(tmp0_0_0);
                        XmlElement tmp0_0_1 = doc.CreateElement("Value");
                        tmp0_0_1.InnerText = "0";
                        tmp0_0.AppendChild(tmp0_0_1);
                        CustomerCfg1.AppendChild(tmp0_0);

                        XmlElement tmp0_1 = doc.CreateElement("Install" + number);
                        XmlElement tmp0_1_0 = doc.CreateElement("Path");
                        tmp0_1_0.InnerText = @"MWare/Basic/Audio/AlarmFile/File" + number + "/InstallType";
                        tmp0_1.AppendChild(tmp0_1_0);
                        XmlElement tmp0_1_1 = doc.CreateElement("Value");
                        tmp0_1_1.InnerText = "1";
                        tmp0_1.AppendChild(tmp0_1_1);
                        CustomerCfg1.AppendChild(tmp0_1);

                        XmlElement tmp0_2 = doc.CreateElement("AlarmFile" + number);
                        XmlElement tmp0_2_0 = doc.CreateElement("Path");
                        tmp0_2_0.InnerText = @"MWare/Basic/Audio/AlarmFile/File" + number + "/FileName";
                        tmp0_2.AppendChild(tmp0_2_0);
                        XmlElement tmp0_2_1 = doc.CreateElement("Value");
                        tmp0_2_1.InnerText = ManuinfoModel.AudioFile2Name;
                        tmp0_2.AppendChild(tmp0_2_1);
                        CustomerCfg1.AppendChild(tmp0_2);
                    }
                }


                //Customized->AudioNumber   
                XmlElement audionumber = doc.CreateElement("AudioNumber");
                // AudioNumber goes under Customized as plain text rather than a Path/Value pair,
                // and it is written even when it is 0.
                audionumber.InnerText = audioNumber.ToString();
                tmpCustomized.AppendChild(audionumber);
                #endregion                           

                #region OSD   
                // Four OSD areas: i from 0 to 3 maps to ManuinfoModel keys 区域1 to 区域4 and to the
                // Info0 to Info3 paths. A non-empty area value is written as Enable. Only a value
                // other than '0' adds info type, custom text, position and alignment from the
                // matching _信息类型, _自定义内容, _X, _Y and _对齐 keys.
                for (int i = 0; i <= 3; i++)
                {
                    if (!string.IsNullOrEmpty(ManuinfoModel.GetString("区域" + (i + 1))))
                    {
                        //CustomerCfg1->OSD-0_Enable
                        XmlElement tmp0_0 = doc.CreateElement("Info" + i + "_Enable");
                        XmlElement tmp0_0_0 = doc.CreateElement("Path");
                        tmp0_0_0.InnerText = @"MWare/Service/InfoOSD/Channel0/Info" + i + "/Base/Enable";
                        tmp0_0.AppendChild(tmp0_0_0);
                        XmlElement tmp0_0_1 = doc.CreateElement("Value");
                        tmp0_0_1.InnerText = ManuinfoModel.GetString("区域" + (i + 1));
                        tmp0_0.AppendChild(tmp0_0_1);
                        CustomerCfg1.AppendChild(tmp0_0);

                        if (!ManuinfoModel.GetString("区域" + (i + 1)).Equals("0"))
                        {
                            //CustomerCfg1->OSD-0_Line0_InfoType
                            XmlElement tmp1_0 = doc.CreateElement("Info" + i + "_Line0_InfoType");
                            XmlElement tmp1_0_0 = doc.CreateElement("Path");
                            tmp1_0_0.InnerText = @"MWare/Service/InfoOSD/Channel0/Info" + i + "/Content/Line0/InfoType";
                            tmp1_0.AppendChild(tmp1_0_0);
                            XmlElement tmp1_0_1 = doc.CreateElement("Value");
                            tmp1_0_1.InnerText = ManuinfoModel.GetString("区域" + (i + 1) + "_信息类型");
                            tmp1_0.AppendChild(tmp1_0_1);
                            CustomerCfg1.AppendChild(tmp1_0);

                            //CustomerCfg1->OSD-0_Line0_Value
                            XmlElement tmp2_0 = doc.CreateElement("Info" + i + "_Line0_Value");
                            XmlElement tmp2_0_0 = doc.CreateElement("Path");
                            tmp2_0_0.InnerText = @"MWare/Service/InfoOSD/Channel0/Info" + i + "/Content/Line0/Value";
                            tmp2_0.AppendChild(tmp2_0_0);
                            XmlElement tmp2_0_1 = doc.CreateElement("Value");
                            tmp2_0_1.InnerText = ManuinfoModel.GetString("区域" + (i + 1) + "_自定义内容");
                            tmp2_0.AppendChild(tmp2_0_1);
                            CustomerCfg1.AppendChild(tmp2_0);

                            //CustomerCfg1->OSD-0_OSDX
                            XmlElement tmp3_0 = doc.CreateElement("Info" + i + "_OSDX");
                            XmlElement tmp3_0_0 = doc.CreateElement("Path");
                            tmp3_0_0.InnerText = @"MWare/Service/InfoOSD/Channel0/Info" + i + "/Base/TopLeftEX";
                            tmp3_0.AppendChild(tmp3_0_0);
                            XmlElement tmp3_0_1 = doc.CreateElement("Value");
                            // Positions are scaled by 100, e.g. an X of '12' becomes TopLeftEX
                            // 1200. Non-numeric or negative text makes Convert.ToUInt32 throw, and
                            // the whole method then returns false.
                            tmp3_0_1.InnerText = (Convert.ToUInt32(ManuinfoModel.GetString("区域" + (i + 1) + "_X")) * 100).ToString();
                            tmp3_0.AppendChild(tmp3_0_1);
                            CustomerCfg1.AppendChild(tmp3_0);

                            //CustomerCfg1->OSD-0_OSDY
                            XmlElement tmp4_0 = doc.CreateElement("Info" + i + "_OSDY");
                            XmlElement tmp4_0_0 = doc.CreateElement("Path");
                            tmp4_0_0.InnerText = @"MWare/Service/InfoOSD/Channel0/Info" + i + "/Base/TopLeftEY";
                            tmp4_0.AppendChild(tmp4_0_0);
                            XmlElement tmp4_0_1 = doc.CreateElement("Value");
                            tmp4_0_1.InnerText = (Convert.ToUInt32(ManuinfoModel.GetString("区域" + (i + 1) + "_Y")) * 100).ToString();
                            tmp4_0.AppendChild(tmp4_0_1);
                            CustomerCfg1.AppendChild(tmp4_0);

                            //CustomerCfg1->OSD-0_Algin
                            XmlElement tmp7_0 = doc.CreateElement("Info" + i + "_Font");
                            XmlElement tmp7_0_0 = doc.CreateElement("Path");
                            tmp7_0_0.InnerText = @"MWare/Service/InfoOSD/Channel0/Info" + i + "/Font/Algin";
                            tmp7_0.AppendChild(tmp7_0_0);
                            XmlElement tmp7_0_1 = doc.CreateElement("Value");
                            tmp7_0_1.InnerText = ManuinfoModel.GetString("区域" + (i + 1) + "_对齐");
                            tmp7_0.AppendChild(tmp7_0_1);
                            CustomerCfg1.AppendChild(tmp7_0);
                        }
                    }
                }
 

                //CustomerCfg1->FontStyle
                if (!string.IsNullOrEmpty(ManuinfoModel.FontStyle))
                {
                    // Font style, font size, margin, date format and time format each produce one
                    // Path/Value item, copied verbatim when set.
                    XmlElement tmp0_0 = doc.CreateElement("FontStyle");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = @"MWare/Service/OSDStyle/FontStyle";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.FontStyle;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);
                }
                //CustomerCfg1->FontSize
                if (!string.IsNullOrEmpty(ManuinfoModel.FontSize))
                {
                    XmlElement tmp0_0 = doc.CreateElement("FontSize");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = @"MWare/Service/OSDStyle/FontSize";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.FontSize;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);
                }
                //CustomerCfg1->Margin
                if (!string.IsNullOrEmpty(ManuinfoModel.Margin))
                {
                    //CustomerCfg1->Margin
                    XmlElement tmp0_0 = doc.CreateElement("Margin");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = @"MWare/Service/OSDExStyle/Margin";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.Margin;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);
                }

                //CustomerCfg1->DateFormat
                if (!string.IsNullOrEmpty(ManuinfoModel.DateFormat))
                {
                    //CustomerCfg1->DateFormat
                    XmlElement tmp0_0 = doc.CreateElement("DateFormat");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = @"MWare/Service/OSDStyle/DateFormat";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.DateFormat;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);
                }

                //CustomerCfg1->TimeFormat
                if (!string.IsNullOrEmpty(ManuinfoModel.TimeFormat))
                {
                    XmlElement tmp0_0 = doc.CreateElement("DateFormat");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = @"MWare/Service/OSDStyle/TimeFormat";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.TimeFormat;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);
                } 
                #endregion                

                #region 补光灯
                //CustomerCap->LightMode
                if (!string.IsNullOrEmpty(ManuinfoModel.LEDType))
                {
                    XmlElement tmp0_0 = doc.CreateElement("LightMode");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = @"MWare/Image/Video/LedCtrl/LightMode/Mode";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    // LEDType '7' is expanded to the list '7,2,3' for the LightMode capability.
                    // Any other type is written as it is.
                    if (ManuinfoModel.LEDType.Equals("7"))
                    {
                        tmp0_0_1.InnerText = "7,2,3";
                    }
                    else
                    {
                        tmp0_0_1.InnerText = ManuinfoModel.LEDType;
                    }
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCap.AppendChild(tmp0_0);
                }            
                
                //CustomerCfg1->LightType
                if (!string.IsNullOrEmpty(ManuinfoModel.DefaultLedMode))
                {
                    // LightType prefers DefaultLedMode. Without it, LEDType minus one is used,
                    // e.g. '3' gives '2' and '7' gives '6'; a non-numeric LEDType throws.
                    XmlElement tmp0_0 = doc.CreateElement("LightType");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = @"MWare/ExtDev/LightMode/LightType";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.DefaultLedMode;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);
                }
                else if (!string.IsNullOrEmpty(ManuinfoModel.LEDType))
                {
                    XmlElement tmp0_0 = doc.CreateElement("LightType");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = @"MWare/ExtDev/LightMode/LightType";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = (Convert.ToInt32(ManuinfoModel.LEDType) - 1).ToString();
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCfg1.AppendChild(tmp0_0);
                }
                #endregion

                #region 光敏
                //CustomerCap->Photosensitive  
                if (!string.IsNullOrEmpty(ManuinfoModel.Photosensitive))
                {
                    // The photosensitive mode goes to CustomerCap rather than CustomerCfg1.
                    XmlElement tmp0_0 = doc.CreateElement("Photosensitive");
                    XmlElement tmp0_0_0 = doc.CreateElement("Path");
                    tmp0_0_0.InnerText = @"MWare/Image/Video/Photosensitive/CurrentMode";
                    tmp0_0.AppendChild(tmp0_0_0);
                    XmlElement tmp0_0_1 = doc.CreateElement("Value");
                    tmp0_0_1.InnerText = ManuinfoModel.Photosensitive;
                    tmp0_0.AppendChild(tmp0_0_1);
                    CustomerCap.AppendChild(tmp0_0);
                }
                #endregion

                #region 编码能力集
                // DefaultVinMode is written whole as the VinMode capability. A Resolution
                // capability is derived from it by keeping width*height of each comma-separated
                // entry and dropping duplicates: '1920*1080*25,1920*1080*30,1280*720*25' gives
                // '1920*1080,1280*720'. An entry without a '*' throws.
                if (!string.IsNullOrEmpty(ManuinfoModel.DefaultVinMode))
                {
                    //VinMode
                    XmlElement tmpVinMode = doc.CreateElement("VinMode");
                    XmlElement tmpVinMode_0 = doc.CreateElement("Path");
                    tmpVinMode_0.InnerText = "MWare/Encode/VinMode";
                    tmpVinMode.AppendChild(tmpVinMode_0);
                    XmlElement tmpVinMode_1 = doc.CreateElement("Value");
                    tmpVinMode_1.InnerText = ManuinfoModel.DefaultVinMode;
                    tmpVinMode.AppendChild(tmpVinMode_1);
                    CustomerCap.AppendChild(tmpVinMode);

                    //获得要设置的能力集
                    List<string> vinList = ManuinfoModel.DefaultVinMode.Split(',').ToList();
                    List<string> codecResolutionList = new List<string>();
                    string resolution = string.Empty;
                    foreach (string item in vinList)
                    {
                        List<string> items = item.Split('*').ToList();
                        codecResolutionList.Add(items[0] + "*" + items[1]);
                    }
                    //去重
                    codecResolutionList = codecResolutionList.Distinct().ToList();
                    codecResolutionList.ForEach(x =>
                    {
                        resolution += x + ",";
                    });

                    // The join loop leaves a trailing comma, which is removed here.
                    resolution = resolution.TrimEnd(new char[] { ',' });
                    //Resolution
                    XmlElement tmpResolution = doc.CreateElement("Resolution");
                    XmlElement tmpResolution_0 = doc.CreateElement("Path");
                    tmpResolution_0.InnerText = "MWare/Encode/Resolution";
                    tmpResolution.AppendChild(tmpResolution_0);
                    XmlElement tmpResolution_1 = doc.CreateElement("Value");
                    tmpResolution_1.InnerText = resolution;
                    tmpResolution.AppendChild(tmpResolution_1);
                    CustomerCap.AppendChild(tmpResolution); 
                }

                #endregion

                #region 登录账号密码
                if (!string.IsNullOrEmpty(ManuinfoModel.UserName))
                {
                    //CustomerCfg1->UserName
                    XmlElement tmp0 = doc.CreateElement("UserName");
                    XmlElement tmp1 = doc.CreateElement("Path");
                    tmp1.InnerText = "MWare/Basic/Device/WebLoginUserName";
                    tmp0.AppendChild(tmp1);
                    XmlElement tmp2 = doc.CreateElement("Value");
                    tmp2.InnerText = ManuinfoModel.UserName;
                    tmp0.AppendChild(tmp2);
                    CustomerCfg1.AppendChild(tmp0);
                }
                if (!string.IsNullOrEmpty(ManuinfoModel.Password))
                {
                    // Only the EncryptPassword result from the AlgoZip instance is written for the
                    // WebLoginPasswd20 path; the plain password does not appear in the document.
                    string pass = tempInst.EncryptPassword(ManuinfoModel.Password);
                    //CustomerCfg1->Passwd
                    XmlElement tmp0 = doc.CreateElement("Passwd");
                    XmlElement tmp1 = doc.CreateElement("Path");
                    tmp1.InnerText = "MWare/Basic/Device/WebLoginPasswd20";
                    tmp0.AppendChild(tmp1);
                    XmlElement tmp2 = doc.CreateElement("Value");
                    tmp2.InnerText = pass;
                    tmp0.AppendChild(tmp2);
                    CustomerCfg1.AppendChild(tmp0);
                } 
                #endregion

                #region 功能节点集
                // Human-shape detection accepts only '开启' (on, written as 1) and '关闭' (off,
                // written as 0). Any other text is reported in red and stops file creation with
                // false.
                if (!string.IsNullOrEmpty(ManuinfoModel.HumanShapeDetection))
                {
                    XmlElement tmp013 = doc.CreateElement("HumanShapeDetect");
                    XmlElement tmp014 = doc.CreateElement("Path");
                    tmp014.InnerText = "MWare/Service/HumanShapeDetect/Channel0/Rule/Enable";
                    tmp013.AppendChild(tmp014);
                    XmlElement tmp015 = doc.CreateElement("Value");
                    if (ManuinfoModel.HumanShapeDetection.Equals("开启"))
                    {
                        tmp015.InnerText = "1";
                    }
                    else if (ManuinfoModel.HumanShapeDetection.Equals("关闭"))
                    {
                        tmp015.InnerText = "0";
                    }
                    else
                    {
                        this.PlatFunctions.OutputToRun("人形检测节点状态错误-" + ManuinfoModel.HumanShapeDetection, OutputColorType.Red);
                        return false;
                    }

                    tmp013.AppendChild(tmp015);
                    CustomerCfg1.AppendChild(tmp013);
                }

                //增加自定义语言配置
                if (!string.IsNullOrEmpty(ManuinfoModel.Language))
                {
                    XmlElement texttmp = doc.CreateElement("LanguageType");
                    XmlElement texttmp00 = doc.CreateElement("Path");
                    texttmp00.InnerText = "MWare/Custom/ODMLanguage";
                    texttmp.AppendChild(texttmp00);
                    XmlElement texttmp01 = doc.CreateElement("Value");
                    // Only the first comma-separated language is used, e.g. 'en,fr' gives 'en',
                    // and it goes to CustomerCap.
                    texttmp01.InnerText = ManuinfoModel.Language.Split(new char[] { ',' })[0];
                    texttmp.AppendChild(texttmp01);
                    CustomerCap.AppendChild(texttmp);
                }
                #endregion
                #endregion

                // Output goes to the Temp folder under UserDataPath. temp.xml holds the plain
                // text, and customized.xml receives its encrypted form. The folder is created when
                // it is missing.
                string filePath = PathConstants.UserDataPath + @"Temp\";
                string tempFilePath = filePath + "temp.xml";
                string customFilePath = filePath + "customized.xml";

                DirectoryInfo destinationDirectory = new DirectoryInfo(filePath);
                if (!destinationDirectory.Exists)
                {
                    destinationDirectory.Create();
                }

                doc.Save(tempFilePath);

                string xmlString = File.ReadAllText(tempFilePath, Encoding.UTF8);
                // Stripping the ROOT tags as text turns the single-root document into sibling
                // sections. This relies on Save writing them exactly as <ROOT> and </ROOT>.
                xmlString = xmlString.Replace("<ROOT>", "").Replace("</ROOT>", "");

                File.WriteAllText(tempFilePath, xmlString, Encoding.UTF8);

                // Rewriting through a FileStream with Encoding.UTF8.GetBytes leaves out the UTF-8
                // byte-order mark that WriteAllText with Encoding.UTF8 adds. FileMode.Create
                // truncates the file, so the bytes passed to EncryptFile begin with the XML
                // declaration.
                using (FileStream fileStream = new FileStream(tempFilePath, FileMode.Create, FileAccess.Write))
                {
                    byte[] tempContent = Encoding.UTF8.GetBytes(xmlString);
                    fileStream.Write(tempContent, 0, tempContent.Length);
                }
                
                // Encryption reads the finished plain temp file, so it must come after the final
                // write above.
                tempInst.EncryptFile(tempFilePath, customFilePath);

                return true;
            }
            catch (Exception ex1)
            {
                PlatFunctions.OutputToRun(string.Format("Fail---Create CustomFile Fail\rException:{0}\r", ex1.ToString()), Torrolor.LANVATRA.Frame.Models.OutputColorType.Red);
                return false;
            }
        }
 

        /// <summary>
        /// 标签打印设置
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public Tuple<bool, string> PrintConfigDialog(string guid)
        {
            // Lets the operator pick a printer from the NiceLabelPrintHelper list, a template
            // file, and a domestic ('国内') or overseas ('海外') version type. The dialog name,
            // 'PrintConfigDialog' plus guid, is the same string Print looks up when guid is the
            // MagnetID. The result is (true, empty) whether or not the dialog is confirmed;
            // exceptions, including one from Init, give false.
            try
            {
                CommonInputDialog commonInputDialog = new CommonInputDialog("", "标签打印配置");
                commonInputDialog.UseDefaultValueButton("PrintConfigDialog" + guid);

                NiceLabelPrintHelper niceLabelPrintHelper = new NiceLabelPrintHelper();
                niceLabelPrintHelper.Init();

                List<CommonInputWindowModel> commonInputWindowModelList = new List<CommonInputWindowModel>
                {
                    new CommonInputWindowModel("选择打印机", CommonInputWindowControlType.ComboBox, "", niceLabelPrintHelper.Printers, true),
                    new CommonInputWindowModel("选择模板", CommonInputWindowControlType.FilePath, "", "", true),
                    new CommonInputWindowModel("版本类型", CommonInputWindowControlType.ComboBox, "国内", new List<String>{ "国内","海外" }, true),

                };

                commonInputDialog.InitSource(commonInputWindowModelList, true);
                commonInputDialog.ShowDialog();
                return new Tuple<bool, string>(true, string.Empty);
            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.ToString());
            }

        }

        public DataTable GetPrintDataSource(string sn, string mac, string activeCode, string power, string deviceName, string hardVersion)
        {
            // Builds a one-row table with SN, MAC, ACTIVECODE and DEVICENAME columns, each value
            // upper-cased. A null sn, mac, activeCode or deviceName throws on ToUpper.
            DataTable dt = new DataTable();
            dt.Columns.AddRange(new DataColumn[] { new DataColumn("SN"), new DataColumn("MAC"), new DataColumn("ACTIVECODE"), new DataColumn("DEVICENAME") });
            DataRow dr = dt.NewRow();
            dr["SN"] = sn.ToUpper();
            dr["MAC"] = mac.ToUpper();
            dr["ACTIVECODE"] = activeCode.ToUpper();
            dr["DEVICENAME"] = deviceName.ToUpper();
            dt.Rows.Add(dr);
            return dt;
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="mac"></param>
        /// <param name="activeCode"></param>
        /// <returns></returns>
        public bool Print(string sn, string mac, string activeCode, string deviceName)
        {
            //获取基本参数
            string key = "CMGodData";
            // Reads the print settings saved in the CMGodData store under 'PrintConfigDialog' plus
            // MagnetID. If that entry is missing, or it lacks a printer or template result, a tip
            // is shown and the method returns false. Result labels must match the print dialog's
            // labels exactly.
            string guid = "PrintConfigDialog" + this.MagnetID;
            string hardVersion = string.Empty;
            string versionType = string.Empty;
            string number = "1";
            if (LocalDataManager.CheckLocalData(key, guid))
            {
                //得到configDialog的值
                List<CommonInputResult> result = LocalDataManager.FetchData<List<CommonInputResult>>(key, guid);

                CommonInputResult printerResult = result.Where(x => x.Key.Equals("选择打印机")).FirstOrDefault();
                if (printerResult != null)
                {
                    GlobalInstance.Printer = printerResult.Value;
                }
                else
                {
                    MessageLightDialog.ShowTip("请先在打印配置中选择打印机", "提示");
                    return false;
                }
                CommonInputResult templateResult = result.Where(x => x.Key.Equals("选择模板")).FirstOrDefault();
                if (templateResult != null)
                {
                    GlobalInstance.Template = templateResult.Value;
                }
                else
                {
                    MessageLightDialog.ShowTip("请先在打印配置中选择模板", "提示");
                    return false;
                }

                // Hardware version, version type and copy count are optional lookups. Absent
                // entries keep their empty or '1' defaults.
                CommonInputResult markCodeResult = result.Where(x => x.Key.Equals("硬件版本")).FirstOrDefault();
                if (markCodeResult != null)
                {
                    hardVersion = markCodeResult.Value;
                }
                CommonInputResult versionResult = result.Where(x => x.Key.Equals("版本类型")).FirstOrDefault();
                if (versionResult != null)
                {
                    versionType = versionResult.Value;
                }

                CommonInputResult numberResult = result.Where(x => x.Key.Equals("打印数量")).FirstOrDefault();
                if (numberResult != null)
                {
                    number = numberResult.Value;
                }
            }
            else
            {
                MessageLightDialog.ShowTip("请先在打印设置中配置参数", "提示");
                return false;
            }

            //初始化打印方式
            NiceLabelPrintHelper niceLabel = new NiceLabelPrintHelper();
            niceLabel.Init();

            string series = string.Empty;

            #region 绘制二维码
            string domainNamingHz = @"http://cn.qrcode-portal.example/QRCode.html?";
            string domainNamingEn = @"http://intl.qrcode-portal.example/QRCode.html?";
            // The activation code becomes a QR address. Version type '国内' selects the first fixed
            // prefix; anything else, including an empty type when none was stored, selects the
            // second. The code is appended after the '?'.
            activeCode = versionType.Equals("国内") ? domainNamingHz + activeCode : domainNamingEn + activeCode;
            
            #endregion


            DataTable dt = GetPrintDataSource(sn, mac, activeCode, series, deviceName, hardVersion);
            // series is always empty here and fills the power parameter. The copy count text must
            // parse as an integer or Convert.ToInt32 throws, and this method has no catch.
            bool flag = niceLabel.PrintLabel(GlobalInstance.Printer, GlobalInstance.Template, dt,Convert.ToInt32(number));
            if (!flag)
            {
                return false;
            }
            else
            {
                // Only a successful print is logged, together with its copy count. A false from
                // PrintLabel returns without output.
                Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, "打印" + number + "张成功。", false);
                return true;
            }
        }
 

        /// <summary>
        /// 获取自定义语言配置文件
        /// </summary>
        /// <param name="path"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public Tuple<bool, string> GetCustomLanguageFile(string path, string language)
        {
            // Finds the single .gz language package for language, searching only the top level of
            // path. A file matches when its name up to the first dot equals language + '_lang',
            // e.g. 'en' matches 'en_lang.tar.gz' but not 'en_lang_v2.gz'. Zero or several matches
            // return false with a message, and several are listed joined by '*'.
            if (!Directory.Exists(path))
            {
                return new Tuple<bool, string>(false, "路径不存在-" + path);
            }
            //获取指定文件类型
            string[] tmp0 = Directory.GetFiles(path, "*.gz");
            //遍历符合名称的语言配置文件
            List<string> list = new List<string>();
            foreach (string s in tmp0)
            {
                FileInfo tmpInfo = new FileInfo(s);
                if (tmpInfo.Name.Split(new char[] { '.' })[0].Equals(language + "_lang"))
                {
                    list.Add(s);
                }
            }

            if (list.Count == 0)
            {
                return new Tuple<bool, string>(false, "未找到对应的语言包-" + language);
            }
            else if (list.Count > 1)
            {
                return new Tuple<bool, string>(false, "找到多个" + language + "语音包" + string.Join("*", list.ToArray()));
            }
            else
            {
                // Exactly one match returns its full path, as given by Directory.GetFiles.
                return new Tuple<bool, string>(true, list[0]);
            }
        }
    }
}
