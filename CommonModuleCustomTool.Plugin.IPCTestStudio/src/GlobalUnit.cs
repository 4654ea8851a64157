/*
 * Prepares a multi-device camera test station for firmware upgrade and/or customization, and
 * cleans up afterwards. SysInitFunc first runs the user dialogs. It then copies and unpacks the
 * chosen upgrade, logo, audio, ISP image and language files into Global.LocalTempPath and records
 * their temp paths on ManuinfoModel and flags on the Global instance. It sends a summary text to
 * the UI and stores the total byte size of the files to push. ParrarellTestInit rebuilds one UUT
 * controller per DeviceList entry, copying each device's IP, MAC and serial onto its test board.
 * SysExitFunc ends the TFTP and DHCP helper processes. All shared state flows through the Global
 * and FunctionHelper instances looked up by MagnetID.
 */
using CommonModuleCustomTool.Plugin.IPCConfigEditor;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using FunctionHelper = CommonModuleCustomTool.Plugin.IPCTestStudio.Functions.FunctionHelper;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using Torrolor.LANVATRA.Frame.UserControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio
{
    /// <summary>
    /// The base GlobalFunction calls the overridden hooks below; the station's state lives in the
    /// injected Global and FunctionHelper objects rather than in fields of this class.
    /// </summary>
    public class GlobalUnit : GlobalFunction<UUTControler>
    {
        public FunctionHelper FunctionHelperInstance
        {
            // Looked up from InjectHelper on every get, keyed by MagnetID, rather than kept in a
            // field.
            get { return InjectHelper.GetInstance<FunctionHelper>(MagnetID); }
        }

        public Functions.Global GlobalInstance
        {
            // Same keyed lookup for the Global object whose DeviceList, paths, flags and
            // UserConfigModel both init methods read and write.
            get { return InjectHelper.GetInstance<Functions.Global>(MagnetID); }
        }

        /// <summary>
        /// Created once per GlobalUnit. SysInitFunc reads the customization file names from it and
        /// writes the resolved temp-folder paths back into it.
        /// </summary>
        public ManuinfoModel ManuinfoModel { get; } = new ManuinfoModel();

        public GlobalUnit(string MagnetId) : base(MagnetId)
        {
            // TPSName is the plugin's namespace; TaskCode is left empty.
            TPSName = "CommonModuleCustomTool.Plugin.IPCTestStudio";
            TaskCode = "";
        }

        /// <summary>
        /// Rebuilds the controllers for a parallel run. Controller ids are 1-based, and controller
        /// uutId is filled from DeviceList[uutId - 1]; for example, the device at index 0 goes to
        /// UUT 1.
        /// </summary>
        protected override bool ParrarellTestInit()
        {
            //初始化测试台和IPC-----------------------
            #region 初始化测试板和IPC

            for (var i = 1; i <= UUTControlersCount; i++)
            {
                // Existing controllers 1..UUTControlersCount (inclusive) are removed first, so the
                // loop below works on a fresh set.
                RemoveControlerById(i);
            }
            // One controller per DeviceList entry. Each controller's TestResultChanged is
            // forwarded to the handler of the device whose Id equals uutId.
            for (var uutId = 1; uutId <= GlobalInstance.DeviceList.Count; uutId++)
            {
                //获取对应的UUT控制器
                UUTControler uutControler = GetUUTControlerById(uutId);

                //将ATS测试结果通知DLL内部的测试结果，用作通知外部测试结果
                uutControler.TestResultChanged += GlobalInstance.DeviceList.ToList().Where(x => x.Id == uutId).FirstOrDefault().UutControler_TestResultChanged;
                // Called before the IPC, IP, MAC and barcode assignments below, so those values
                // are the ones left on the board even if VariableInit sets the same fields.
                uutControler.TestBoard.VariableInit();

                //初始化被测设备到当前的UUT控制器对象中
                uutControler.TestBoard.IPC = GlobalInstance.DeviceController.GetIPCDevice(Torrolor.LANVATRA.DeviceCommunication.Model.ApiType.SDKV3, 0, null);
                //初始化IP地址
                uutControler.TestBoard.IPAddress = GlobalInstance.DeviceList[uutId - 1].IP;
                //初始化MAC地址
                uutControler.TestBoard.MAC = GlobalInstance.DeviceList[uutId - 1].Mac;
                //条码
                uutControler.TestBoard.FullBarcode = GlobalInstance.DeviceList[uutId - 1].Sn;
            }

            #endregion
            // Returns true once the loop finishes; any exception from the lookups above propagates
            // to the caller instead.
            return true;
        }
        /// <summary>
        /// Ends the TFTP and DHCP server helpers by process name and reports success
        /// unconditionally.
        /// </summary>
        protected override bool SysExitFunc()
        {
            //退出DHCP和TFTP------
            string[] processNames = { "tftpd32", "OpenDHCPServer" };
            Singleton<ToolkitsHelper>.Instance.FindAndTerminate(processNames);
            return true;
        }
        /// <summary>
        /// Runs the steps in a fixed order: user selection, temp folder, upgrade, customization,
        /// summary message, size total. Any failed dialog, copy or check returns false at once, so
        /// later steps never run on partial input.
        /// </summary>
        protected override bool SysInitFunc()
        {
            // Clears controllers exactly as ParrarellTestInit does.
            for (var i = 1; i <= UUTControlersCount; i++)
            {
                RemoveControlerById(i);
            }

            //用户定义界面
            if (!FunctionHelperInstance.UserSelectDialog().Item1)
            {
                // Cancelling the first dialog aborts before any file work.
                return false;
            }
            #region ***** 系统初始化 *****

            // LocalTempPath must exist, because every later copy and unzip writes into it.
            var directorInfoNew = new DirectoryInfo(GlobalInstance.LocalTempPath);
            if (!directorInfoNew.Exists)
            {
                directorInfoNew.Create();
            }
            // Collects summary lines separated by \n; it is sent to the UI once, after all
            // branches.
            var infoShow = string.Empty;

            //软件升级
            if (GlobalInstance.IsUpdate)
            {
                // Upgrade branch: pick the firmware path, copy it, then fix the target version.
                infoShow += "执行步骤：软件升级\n";

                //路径选择
                if (!FunctionHelperInstance.SoftWarePathSelectDialog().Item1)
                {
                    // The firmware path must be chosen before FileCopy below reads
                    // GlobalInstance.SoftWarePath.
                    return false;
                }

                //软件拷贝
                if (!FunctionHelperInstance.FileCopy(GlobalInstance.SoftWarePath))
                {
                    return false;
                }

                //软件名称输入
                if (GlobalInstance.IsCheckSoftwareVersion)
                {
                    // With version checking on, the user types the expected version, and the
                    // summary shows that text.
                    if (!FunctionHelperInstance.SoftWareInputDialog().Item1)
                    {
                        return false;
                    }
                    infoShow += "目标版本：" + GlobalInstance.SoftWareVersion + "\n";
                    infoShow += "版本校验：是";
                }

                //软件名称自动获取
                else
                {
                    // Without checking, SoftWareVersion is "-" and the summary shows the firmware
                    // file name; for example, SoftWarePath C:\fw\IPC_V5.bin is shown as IPC_V5.
                    GlobalInstance.SoftWareVersion = "-";
                    infoShow += "目标版本：" + Path.GetFileNameWithoutExtension(GlobalInstance.SoftWarePath) + "\n";
                    infoShow += "版本校验：否";
                }
            }
            else
            {
                // "-" is also the version when no upgrade runs.
                GlobalInstance.SoftWareVersion = "-";
            }


            //定制
            if (GlobalInstance.IsCustomized)
            {
                //定制名称选择
                var customConfigPath = PathConstants.UserDataPath + @"\UserSetting\CustomConfig\";
                // The name dialog offers the names of CustomConfig's subfolders. The list is
                // cleared first, so repeated inits do not add duplicate names.
                GlobalInstance.Devicelist.Clear();
                Directory.GetDirectories(customConfigPath).ToList().ForEach(x => { GlobalInstance.Devicelist.Add(Path.GetFileName(x)); });
                if (!FunctionHelperInstance.CustomizedNameInputDialog().Item1)
                {
                    return false;
                }

                // Each plan lives in a folder named after TargetFileName without its extension;
                // for example, Plan1.cfg resolves to CustomConfig\Plan1\Plan1.cfg.
                var configFile = customConfigPath + Path.GetFileNameWithoutExtension(GlobalInstance.TargetFileName) + @"\" + GlobalInstance.TargetFileName;
                if (!File.Exists(configFile))
                {
                    MessageLightDialog.ShowTip("配置文件" + GlobalInstance.TargetFileName + "不存在！", "提示", MessageBoxButton.OK, false);
                    return false;
                }
                // Item1 is false when the file cannot be loaded as a UserConfigModel; Item2 is the
                // loaded model.
                var configModelResult = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<UserConfigModel>(configFile, true);
                if (!configModelResult.Item1)
                {
                    MessageLightDialog.ShowError("配置文件不兼容！", "提示", MessageBoxButton.OK, false);
                    return false;
                }
                else
                {
                    GlobalInstance.UserConfigModel = configModelResult.Item2;
                }
                // LoadConfig runs before the license check below.
                FunctionHelperInstance.LoadConfig(GlobalInstance.UserConfigModel);

                //授权检测
                List<string> noValidItemList = Singleton<LicenseCache>.Instance.CheckLocalFile(GlobalInstance.UserConfigModel.ConfigModelList);
                // Every plan item the license cache rejects is listed, one per line, in a single
                // error, and init stops.
                if (noValidItemList.Count != 0)
                {
                    var stringBuilder = new StringBuilder();
                    stringBuilder.Append("---请重新配置定制方案---\n");
                    stringBuilder.Append("---发现授权文件不支持的定制项目---\n");
                    stringBuilder.Append("---以下项目被禁用---\n");
                    foreach (var configItem in noValidItemList)
                    {
                        stringBuilder.Append(configItem + "\n");
                    }

                    MessageLightDialog.ShowError(stringBuilder.ToString(), "提示", MessageBoxButton.OK, false);
                    return false;
                }

                // Plan folder, ending in a backslash so the file names from ManuinfoModel can be
                // appended to it.
                var customFilePath = PathConstants.RootPath + @"UserData\UserSetting\CustomConfig\" + Path.GetFileNameWithoutExtension(GlobalInstance.TargetFileName) + @"\";
                //Logo修改
                if (!string.IsNullOrEmpty(ManuinfoModel.LogoFileName))
                {
                    string logoFile = customFilePath + ManuinfoModel.LogoFileName;
                    if (!FunctionHelperInstance.LogoCopy(logoFile))
                        return false;
                    // Whatever the source name, the logo is recorded as logo.png in the temp
                    // folder, where LogoCopy is expected to place it.
                    ManuinfoModel.LogoPath = GlobalInstance.LocalTempPath + "logo.png";
                }

                //音频修改
                if (!string.IsNullOrEmpty(ManuinfoModel.AudioFileName))
                {
                    string audioFile = customFilePath + ManuinfoModel.AudioFileName;
                    // FileCopy places files in LocalTempPath under their own names, as the path
                    // recorded on the next line shows.
                    if (!FunctionHelperInstance.FileCopy(audioFile))
                    {
                        return false;
                    }
                    ManuinfoModel.AudioFilePath = GlobalInstance.LocalTempPath + ManuinfoModel.AudioFileName;
                }

                // The second audio file is handled on its own; either one, both or neither may be
                // set.
                if (!string.IsNullOrEmpty(ManuinfoModel.AudioFile2Name))
                {
                    string audioFile = customFilePath + ManuinfoModel.AudioFile2Name;
                    if (!FunctionHelperInstance.FileCopy(audioFile))
                    {
                        return false;
                    }
                    ManuinfoModel.AudioFile2Path = GlobalInstance.LocalTempPath + ManuinfoModel.AudioFile2Name;
                }

                //配置修改--ISP图
                if (!string.IsNullOrEmpty(ManuinfoModel.IspImageFileName))
                {
                    string ispImageFile = customFilePath + ManuinfoModel.IspImageFileName;
                    if (!FunctionHelperInstance.FileCopy(ispImageFile))
                    {
                        return false;
                    }

                    ManuinfoModel.IspImageFilePath = GlobalInstance.LocalTempPath + ManuinfoModel.IspImageFileName;
                    // Image info is read from the plan-folder original, not the temp copy. Item2
                    // is the error text, and Item3 is kept as the ISP check data.
                    var valueTupleIspImageInfo = FunctionHelperInstance.GetIspImageInfoFromFile(ispImageFile);
                    if (!valueTupleIspImageInfo.Item1)
                    {
                        MessageLightDialog.ShowError(valueTupleIspImageInfo.Item2, "提示", MessageBoxButton.OK, false);
                        return false;
                    }
                    GlobalInstance.IspImageCheckInfo = valueTupleIspImageInfo.Item3;
                }

                //多语言修改
                if (!string.IsNullOrEmpty(ManuinfoModel.Language) && !ManuinfoModel.Language.Split(',')[0].Equals("0"))
                {
                    var languageValue = ManuinfoModel.Language.Split(',')[1];

                    string languagePackFile = customFilePath + ManuinfoModel.LanguagePack;
                    if (!FunctionHelperInstance.FileCopy(languagePackFile))
                    {
                        return false;
                    }
                    // The outer pack must be unzipped first. Its nested Audio.zip and
                    // customize.zip are read from the folder named after the pack without ".zip";
                    // for example, Lang.zip yields temp\Lang\Audio.zip.
                    Singleton<ZipHelper>.Instance.UnZip(GlobalInstance.LocalTempPath + ManuinfoModel.LanguagePack, GlobalInstance.LocalTempPath);
                    Singleton<ZipHelper>.Instance.UnZip(GlobalInstance.LocalTempPath + ManuinfoModel.LanguagePack.Replace(".zip", "") + @"\Audio.zip", GlobalInstance.LocalTempPath);
                    Singleton<ZipHelper>.Instance.UnZip(GlobalInstance.LocalTempPath + ManuinfoModel.LanguagePack.Replace(".zip", "") + @"\customize.zip", GlobalInstance.LocalTempPath);

                    // English needs no language file or calendar script; only other codes copy
                    // them.
                    if (!languageValue.ToLower().Equals("en"))
                    {
                        //语言包语言
                        var languageFileDir = GlobalInstance.LocalTempPath + @"customize\language\";
                        var languagePath = string.Empty;
                        // Matches file names that start with the code, ignoring case. If several
                        // match, the last one enumerated wins. If none match, languagePath stays
                        // empty and is passed to FileCopy as is.
                        Directory.GetFiles(languageFileDir).ToList().ForEach(x =>
                        {
                            if (Path.GetFileName(x).ToLower().StartsWith(languageValue.ToLower()))
                            {
                                languagePath = Path.GetFullPath(x);
                            }
                        });
                        if (!FunctionHelperInstance.FileCopy(languagePath))
                        {
                            return false;
                        }
                        ManuinfoModel.LanguageFilePath = GlobalInstance.LocalTempPath + Path.GetFileName(languagePath);

                        //calendarFile
                        var calenderFilePath = GlobalInstance.LocalTempPath + @"customize\lang\" + languageValue + ".js";
                        if (!FunctionHelperInstance.FileCopy(calenderFilePath))
                        {
                            return false;
                        }
                        ManuinfoModel.CalendarFilePath = GlobalInstance.LocalTempPath + languageValue + ".js";
                    }


                    //Audio
                    if (string.IsNullOrEmpty(ManuinfoModel.AudioFileName) && string.IsNullOrEmpty(ManuinfoModel.AudioFile2Name))
                    {
                        var audioFile = GlobalInstance.LocalTempPath + @"Audio\" + languageValue + ".g711";
                        if (!File.Exists(audioFile))
                        {
                            audioFile = GlobalInstance.LocalTempPath + @"Audio\en.g711";
                        }
                        if (!FunctionHelperInstance.FileCopy(audioFile))
                        {
                            return false;
                        }
                        ManuinfoModel.AudioFile4LanguagePath = audioFile;
                    }

                    //OSD
                    if (!string.IsNullOrEmpty(ManuinfoModel.OSDLanguage) && !languageValue.ToLower().Equals("en"))
                    {
                        Singleton<ZipHelper>.Instance.UnZip(GlobalInstance.LocalTempPath + ManuinfoModel.LanguagePack.Replace(".zip", "") + @"\OSDFont.zip", GlobalInstance.LocalTempPath);
                        if (ManuinfoModel.OSDLanguage.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string osdFile = GlobalInstance.LocalTempPath + @"OSDFont\" + languageValue + "ZK16.tar.gz";
                            if (!File.Exists(osdFile))
                            {
                                MessageLightDialog.ShowError("未找到文件" + osdFile, "提示", MessageBoxButton.OK, false);
                                return false;
                            }
                            ManuinfoModel.OSDFilePath = osdFile;
                        }
                    }

                    //WifiTip修改
                    if (!string.IsNullOrEmpty(ManuinfoModel.WiFiAudio) && FunctionHelperInstance.ManuinfoModel.WiFiAudio.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        Singleton<ZipHelper>.Instance.UnZip(GlobalInstance.LocalTempPath + ManuinfoModel.LanguagePack.Replace(".zip", "") + @"\WifiTip.zip", GlobalInstance.LocalTempPath);
                        if (ManuinfoModel.WiFiAudio.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                        {
                            string wifiTipFile = GlobalInstance.LocalTempPath + @"WifiTip\" + languageValue + ".tar.gz";
                            if (!File.Exists(wifiTipFile))
                            {
                                MessageLightDialog.ShowError("未找到文件" + wifiTipFile, "提示", MessageBoxButton.OK, false);
                                return false;
                            }
                            ManuinfoModel.WiFiAudioFilePath = wifiTipFile;
                        }
                    }

                }

                //是否需要定制文件
                GlobalInstance.IsCustomBasicInfo = GlobalInstance.IsCustomFuntionInfo = false;
                foreach (var primaryKey in ManuinfoModel.PrimaryKeyList)
                {
                    if (!string.IsNullOrEmpty(ManuinfoModel.GetString(primaryKey)))
                    {
                        if (primaryKey.Equals("设备名称") || primaryKey.Equals("制造商名称"))
                        {
                            GlobalInstance.IsCustomBasicInfo = true;
                        }
                        else
                        {
                            GlobalInstance.IsCustomFuntionInfo = true;
                        }
                    }
                }
                GlobalInstance.IsImportCustomFile = GlobalInstance.IsCustomBasicInfo || GlobalInstance.IsCustomFuntionInfo;

                //定制文件生成
                if (GlobalInstance.IsImportCustomFile)
                {
                    // CreateCustomFile runs only when at least one key carries a value.
                    if (!FunctionHelperInstance.CreateCustomFile())
                    {
                        return false;
                    }
                }

                //获取原型机名称
                if (GlobalInstance.IsCustomFuntionInfo || !string.IsNullOrEmpty( ManuinfoModel.IspImageFileName))
                {
                    // The prototype name is read from DeviceInfo.utd in the plan folder, taking
                    // the value of the entry whose key is "PrototypeName". It is needed when
                    // function info or an ISP image is customized.
                    var fileInfoPath = PathConstants.RootPath + @"UserData\UserSetting\CustomConfig\" + Path.GetFileNameWithoutExtension(GlobalInstance.TargetFileName) + @"\" + "DeviceInfo.utd";
                    var resultInfo = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<List<KeyValueModel>>(fileInfoPath, true);
                    if (!resultInfo.Item1)
                    {
                        MessageLightDialog.ShowError("设备原型机获取失败~", "提示", MessageBoxButton.OK, false);
                        return false;
                    }
                    GlobalInstance.PrototypeName = resultInfo.Item2.Where(x => x.Key.Equals("PrototypeName")).FirstOrDefault().Value;
                }

                //定制信息显示
                infoShow += "执行步骤：定制\n";
                infoShow += "定制方案：" + Path.GetFileNameWithoutExtension(GlobalInstance.TargetFileName) + "\n";
            }

            //升级并定制
            if (GlobalInstance.IsUpdate && GlobalInstance.IsCustomized)
            {
                // Starting from empty gives one combined summary instead of two appended ones.
                infoShow = string.Empty;
                infoShow += "执行步骤：升级&定制\n";
                if (GlobalInstance.IsCheckSoftwareVersion)
                {
                    infoShow += "目标版本：" + GlobalInstance.SoftWareVersion + "\n";
                    infoShow += "版本校验：是\n";
                }
                else
                {
                    infoShow += "目标版本：" + Path.GetFileNameWithoutExtension(GlobalInstance.SoftWarePath) + "\n";
                    infoShow += "版本校验：否\n";
                }
                infoShow += "定制方案：" + Path.GetFileNameWithoutExtension(GlobalInstance.TargetFileName);
            }
            // The token MagnetID + "_InfoShow" limits delivery to receivers registered for this
            // station.
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send<string>(infoShow, MagnetID + "_InfoShow");
            #endregion

            //customfile大小检测
            long totalLength = 0;

            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.LogoFileName))
            {
                // Sized from the temp copy, logo.png.
                totalLength += new FileInfo(FunctionHelperInstance.ManuinfoModel.LogoPath).Length;
            }

            // When either custom audio file is set, the language voice prompt is not counted.
            bool isCustomAudio = false;
            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.AudioFileName)
                || !string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.AudioFile2Name))
            {
                isCustomAudio = true;
            }

            IPCLanguageCaps ipcLanguageCaps = new IPCLanguageCaps();

            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.Language))
            {
                // Runs whenever Language is non-empty, so the value must again contain a comma.
                var languageValue = FunctionHelperInstance.ManuinfoModel.Language.Split(',')[1];
                if (languageValue.Equals("en"))
                {
                    if (!isCustomAudio)
                    {
                        // English uses en.G711 only, and it must exist unless custom audio
                        // replaces it.
                        var localFile = GlobalInstance.LocalTempPath + @"\Audio\en.G711";
                        if (!File.Exists(localFile))
                        {
                            MessageLightDialog.ShowError("音频文件不存在，请重新保存！-" + localFile, "提示", MessageBoxButton.OK, false);
                            return false;
                        }
                        totalLength += new FileInfo(localFile).Length;
                    }
                }
                else
                {
                    if (!isCustomAudio)
                    {
                        // For other codes, a missing prompt triggers a warning and falls back to
                        // en.G711; if that is also missing, init stops.
                        var localFile = GlobalInstance.LocalTempPath + @"\Audio\" + languageValue + ".G711";
                        if (!File.Exists(localFile))
                        {
                            MessageLightDialog.ShowError("音频文件不存在，已使用英文语音包替代，请注意！-" + localFile, "提示", MessageBoxButton.OK, false);
                            localFile = GlobalInstance.LocalTempPath + @"\Audio\en.G711";
                            if (!File.Exists(localFile))
                            {
                                MessageLightDialog.ShowError("音频文件不存在，请重新保存！-" + localFile, "提示", MessageBoxButton.OK, false);
                                return false;
                            }
                        }
                        totalLength += new FileInfo(localFile).Length;
                    }

                    // The calendar script must exist, and its size is counted.
                    var calenderFile = GlobalInstance.LocalTempPath + @"\customize\lang\" + languageValue + ".js";
                    if (!File.Exists(calenderFile))
                    {
                        MessageLightDialog.ShowError("文件不存在，请重新保存！-" + calenderFile, "提示", MessageBoxButton.OK, false);
                        return false;
                    }
                    totalLength += new FileInfo(calenderFile).Length;

                    // Item2 holds the language file path on success and the error text on failure.
                    // Existence is then checked separately.
                    var languageFileResult = FunctionHelperInstance.GetCustomLanguageFile(GlobalInstance.LocalTempPath + @"\customize\language", languageValue);
                    if (!languageFileResult.Item1)
                    {
                        MessageLightDialog.ShowError("获取多语言包失败！-" + languageFileResult.Item2, "提示", MessageBoxButton.OK, false);
                        return false;
                    }
                    var languageFile = languageFileResult.Item2;
                    if (!File.Exists(languageFile))
                    {
                        MessageLightDialog.ShowError("多语言文件不存在，请重新保存！-" + languageFile, "提示", MessageBoxButton.OK, false);
                        return false;
                    }
                    totalLength += new FileInfo(languageFile).Length;
                }
            }

            // The file must exist whenever customization is on, since FileInfo.Length throws
            // FileNotFoundException for a missing file.
            if (GlobalInstance.IsCustomized)
            {
                //临时文件大小
                totalLength += new FileInfo(PathConstants.UserDataPath + "Temp\\customized.xml").Length;
            }

            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.IspImageFileName))
            {
                // Sized from the temp copy recorded earlier.
                totalLength += new FileInfo(FunctionHelperInstance.ManuinfoModel.IspImageFilePath).Length;
            }

            // Total in bytes.
            GlobalInstance.CustomFileTotalSpace = totalLength;
            return true;
        }
    }
}
