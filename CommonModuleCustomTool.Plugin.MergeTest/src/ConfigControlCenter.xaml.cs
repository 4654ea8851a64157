/*
 * Code-behind for a WPF control where an operator picks a network card, product type, test scheme,
 * customization folder and firmware package, and then starts or stops a test run. Every helper and
 * the shared Global state are resolved through MagnetID, so ConfigControlInit must set that ID
 * before anything else touches them. The card and product choices are saved to, and restored from,
 * a local cache keyed by that ID. SearchCommand, driven by the button caption, clears earlier
 * device controllers, loads a customization config and its assets into the shared manufacturing
 * model and temp folder, copies the firmware package, and then calls ChangeStatus. When automatic
 * testing is off, it also starts device discovery on a background task. The selection handlers
 * keep Global fields in step with the UI and load the chosen test sequence from JSON files.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using DevExpress.Mvvm;
using Microsoft.Win32;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using static Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

using KeyValueModel = VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel;
namespace CommonModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// ConfigControlCenter.xaml 的交互逻辑
    /// </summary>
    public partial class ConfigControlCenter : UserControl
    {
        /// <summary>
        /// Key used for every helper lookup below, for the local cache entry, and for the messenger
        /// tokens this control sends.
        /// </summary>
        public string MagnetID { get; set; }

        /// <summary>
        /// Resolved again on every access rather than cached, so it only yields the right instance
        /// once MagnetID has been set.
        /// </summary>
        public FunctionHelper FunctionHelperInstance => InjectHelper.GetInstance<FunctionHelper>(MagnetID);

        public DeviceHelper DeviceHelperInstance => InjectHelper.GetInstance<DeviceHelper>(MagnetID);

        public CustomHelper CustomHelperInstance => InjectHelper.GetInstance<CustomHelper>(MagnetID);

        public ThreadHelper ThreadHelperInstance => InjectHelper.GetInstance<ThreadHelper>(MagnetID);

        public GlobalUnit GlobalFunction => InjectHelper.GetInstance<GlobalUnit>(MagnetID);

        public Global GlobalInstance => InjectHelper.GetInstance<Global>(MagnetID);
        /// <summary>
        /// Filled in ConfigControlInit with a copy of the card list, including the appended
        /// whole-network entry.
        /// </summary>
        private ObservableCollection<string> _NetworkCardList = new ObservableCollection<string>();

        /// <summary>
        /// Holds the discovery callback taken from DeviceHelper, so it stays referenced by the
        /// control while DiscoveryDevice uses it.
        /// </summary>
        NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;

        /// <summary>
        /// Device object created once per control and handed to BussinessLogicFunc each time
        /// discovery runs.
        /// </summary>
        private IIPCDevice device;
        public ConfigControlCenter()
        {
            this.InitializeComponent();
            // The SDK control and the IPC device below both come from this one controller, so the
            // SDK is initiated every time the control is constructed.
            DeviceController controller = new DeviceController(ApiType.NetApi3);
            // 初始化SDK，必须
            controller.GetSDKControl().SDK_Initiate();
            // 创建IPC设备操作对象
            device = controller.GetIPCDevice();
            // Makes bindings in the markup resolve against the members declared here, such as the
            // two DelegateCommand properties.
            this.DataContext = this;
        }

        /// <summary>
        /// 初始化ConfigControlCenter界面上的组件
        /// </summary>
        /// <param name="magnetID"></param>
        public void ConfigControlInit(string magnetID)
        {
            // Must come first: every helper property and the cache key depend on MagnetID.
            this.MagnetID = magnetID;
            IsAutoTest.IsChecked = true;
            // Each Get/Init call fills a list in Global, and the Init...Source call right after it
            // binds that same list to its combo box, so each pair must stay in this order.
            FunctionHelperInstance.GetCustomFileList();
            InitCustomFileSource(GlobalInstance.CustomFileList);
            FunctionHelperInstance.InitFuncFileList();
            InitFuncFileSource(GlobalInstance.FuncFileList);
            FunctionHelperInstance.GetDeviceTypeList();
            InitDeviceTypeSource(GlobalInstance.DeviceTypeList);
            FunctionHelperInstance.GetNetworkCardList();
            InitNetworkCardsSource(GlobalInstance.NetworkCardList);
            // InitNetworkCardsSource has already appended the whole-network entry to the shared
            // list, so this copy ends with that entry.
            foreach (var list in GlobalInstance.NetworkCardList)
            {
                _NetworkCardList.Add(list);
            }
            try
            {
                //从本地缓存文件中恢复用户在UI界面上设置数据
                string subFileName = "CMGodData";
                string primaryKey = "ConfigControlCenter_" + MagnetID;
                // Uses the same sub-file and key as StoreData, so each MagnetID restores only the
                // choices it saved itself.
                var fetchDataRes = LocalDataManager.FetchData<List<KeyValueModel>>(subFileName, primaryKey);

                // Saved pairs are matched by control Name; a missing key leaves the selection null
                // through FirstOrDefault and the null-conditional.
                this.WPFDispatcherInvoke(() =>
                {
                    //解析已保存的数据并赋值
                    NetworkCards.SelectedValue = fetchDataRes.Where(x => x.Key.Equals(NetworkCards.Name)).FirstOrDefault()?.Value;
                    DeviceType.SelectedValue = fetchDataRes.Where(x => x.Key.Equals(DeviceType.Name)).FirstOrDefault()?.Value;
                });
            }
            catch (Exception)
            {
                // If fetching or restoring throws, only the product falls back to the first device
                // type; the card stays unselected.
                DeviceType.SelectedValue = GlobalInstance.DeviceTypeList[0];
            }
            // Also covers a cache entry that simply had no product value, so a product is always
            // chosen after init as long as the list has an item.
            if (DeviceType.SelectedValue == null)
            {
                DeviceType.SelectedValue = GlobalInstance.DeviceTypeList[0];
            }
        }

        /// <summary>
        /// 存储ConfigControlCenter界面上的数据
        /// </summary>
        public void StoreData()
        {
            // Any failure is swallowed, so a cache problem never breaks the selection handlers
            // that call this.
            try
            {
                string subFileName = "CMGodData";
                string primaryKey = "ConfigControlCenter_" + MagnetID;
                List<KeyValueModel> storeData = new List<KeyValueModel>();

                // Each pair is keyed by the control's Name, which is what ConfigControlInit
                // matches on; an empty selection is stored as a null value.
                KeyValueModel data = new KeyValueModel(NetworkCards.Name, NetworkCards.SelectedValue?.ToString());
                storeData.Add(data);
                data = new KeyValueModel(DeviceType.Name, DeviceType.SelectedValue?.ToString());
                storeData.Add(data);

                LocalDataManager.StoreData<List<KeyValueModel>>(subFileName, primaryKey, storeData);
            }
            catch { }
        }

        /// <summary>
        /// 设备固件包名称
        /// </summary>
        public string MySoftwarePath
        {
            // No backing field: the path lives only in the text box, so reading it returns
            // whatever the user typed or picked.
            get { return SoftwarePath.Text; }
            set { SoftwarePath.Text = value; }
        }

        /// <summary>
        /// 选择固件包地址并将其赋值给UI界面：MySoftwarePath
        /// </summary>
        public DelegateCommand SelectSoftwarePathCommand
        {
            get
            {
                // A new command is built on every get, and its can-execute check always returns
                // true.
                return new DelegateCommand(() =>
                {
                    var dialog = new OpenFileDialog();
                    // The dialog opens in the software pack folder; cancelling leaves the current
                    // path untouched.
                    dialog.InitialDirectory = GlobalInstance.SoftwarePackPath;
                    if (dialog.ShowDialog() == true)
                    {
                        MySoftwarePath = dialog.FileName;
                    }
                }, () => { return true; }, null);
            }
        }

        public DelegateCommand SearchCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // The caption picks the branch: only "停止执行" stops; both "开始执行" and "搜索设备" fall
                    // through to the start path.
                    if (Search.Content.Equals("停止执行"))
                    {
                        // Mirrors the stop case of ChangeStatus, so the two must be kept in step;
                        // the file and path controls re-enable only if their checkbox is ticked.
                        Search.Content = "开始执行";
                        NetworkCards.IsEnabled = true;
                        DeviceType.IsEnabled = true;
                        IsImportCustomInfo.IsEnabled = true;
                        CustomFile.IsEnabled = IsImportCustomInfo.IsChecked == true;
                        IsImportFunInfo.IsEnabled = true;
                        IsUpdateSoftware.IsEnabled = true;
                        SoftwarePath.IsEnabled = IsUpdateSoftware.IsChecked == true;
                        SelectSoftwarePath.IsEnabled = IsUpdateSoftware.IsChecked == true;
                        IsAutoTest.IsEnabled = true;
                        //关闭系统运行流程
                        ThreadHelperInstance.StopThread();
                        //还原测试任务数据
                        if (GlobalInstance.UUTControlerList != null)
                        {
                            // Controllers are only marked as stopped here and stay in the list;
                            // they are removed when the next start cleans up.
                            foreach (var uut in GlobalInstance.UUTControlerList)
                            {
                                uut.Remarks = "测试停止";
                            }
                        }
                    }
                    else
                    {
                        //开始测试

                        //选择搜索网卡前，先提示用户选择
                        if (NetworkCards.SelectedItem == null)
                        {
                            // Start is refused without a card, because discovery later derives its
                            // IP range from the selected card.
                            MessageLightDialog.ShowTip("请先选择计算机IP!", "提示", MessageBoxButton.OK, false, null);
                            return;
                        }

                        //刷新界面
                        this.WPFDispatcherInvoke(() =>
                        {
                            //界面ui的恢复
                            if (GlobalInstance.VideoPictureBox != null)
                            {
                                // Asks the video player view registered under this MagnetID to
                                // clear itself.
                                GlobalInstance.CMMessenger.Send(System.Drawing.Color.Black, "ClearVideoPlayerControl_" + MagnetID);
                            }

                            //闪现内容
                            GlobalInstance.FileName = "视频播放器";

                            //清理线程
                            if (GlobalInstance.UUTControlerList != null)
                            {
                                // IPs are gathered first so that controllers can be removed from
                                // UUTControlerList without changing the list being enumerated.
                                List<string> ipList = new List<string>();
                                foreach (var uut in GlobalInstance.UUTControlerList)
                                {
                                    ipList.Add(uut.IP);
                                }
                                foreach (var item in ipList)
                                {

                                    var uutControler = new UUTControler();
                                    uutControler = GlobalInstance.UUTControlerList.Where(x => x.IP.Equals(item)).FirstOrDefault();
                                    if (uutControler == null)
                                    {
                                        // If no controller matches, this ends the whole dispatched
                                        // block, so the thread cleanup and the custom file and
                                        // AutoTest updates below do not run on that pass.
                                        return;
                                    }
                                    if (GlobalInstance.IPCControler != null)
                                    {
                                        // The shared IPC controller is logged out and dropped only
                                        // when it belongs to the device being removed.
                                        if (GlobalInstance.IPCControler.IP.Equals(item))
                                        {
                                            GlobalInstance.IPCControler?.Logout();
                                            GlobalInstance.IPCControler = null;
                                        }
                                    }
                                    // Each controller is removed from the list and its worker
                                    // thread deleted by the same IP.
                                    GlobalInstance.UUTControlerList.Remove(uutControler);
                                    ThreadHelperInstance.DeleteThread(uutControler.IP);
                                }
                                if (GlobalInstance.findDeviceThread != null)
                                {
                                    GlobalInstance.findDeviceThread.Abort();
                                    GlobalInstance.findDeviceThread = null;
                                }
                                if (GlobalInstance.AutoVideoPlayerThread != null)
                                {
                                    GlobalInstance.AutoVideoPlayerThread.Abort();
                                    GlobalInstance.AutoVideoPlayerThread = null;
                                }
                            }

                            // A custom file counts only when the import box is ticked and a row is
                            // selected; otherwise the empty value makes the preparation block
                            // below skip entirely.
                            if (CustomFile.SelectedIndex != -1 && IsImportCustomInfo.IsChecked == true)
                            {
                                GlobalInstance.CurrentCustomFile = this.CustomFile.SelectedValue.ToString();
                            }
                            else
                            {
                                GlobalInstance.CurrentCustomFile = string.Empty;
                            }
                            // The preparation below reads CurrentCustomFile and AutoTest, which
                            // are the values assigned in this dispatched block.
                            GlobalInstance.AutoTest = IsAutoTest.IsChecked == true;
                            GlobalInstance.CMMessenger.Send(MagnetID, MagnetID + "TestUnitControlReNew");
                        });

                        //做一些测试前的准备工作
                        if (!string.IsNullOrEmpty(GlobalInstance.CurrentCustomFile))
                        {
                            // Folder path ends with a backslash, so asset file names are appended
                            // directly, e.g. CustomConfigPath + "A" + "\" + "logo.png".
                            string customFilePath = GlobalInstance.CustomConfigPath + GlobalInstance.CurrentCustomFile + "\\";
                            if (!Directory.Exists(customFilePath))
                            {
                                MessageLightDialog.ShowTip("定制方案文件夹" + GlobalInstance.CurrentCustomFile + "不存在！", "提示", MessageBoxButton.OK, false, null);
                                return;
                            }
                            string filePath = customFilePath + "\\" + GlobalInstance.CurrentCustomFile + ".utd";
                            if (!File.Exists(filePath))
                            {
                                MessageLightDialog.ShowTip("定制方案配置文件" + GlobalInstance.CurrentCustomFile + "不存在！", "提示", MessageBoxButton.OK, false, null);
                                return;
                            }
                            //获取定制方案的Json配置
                            var userCfgRes = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<UserConfigModel>(filePath);
                            // Item1 reports success, Item2 carries the model and Item3 the
                            // validation message shown on failure.
                            if (userCfgRes.Item1)
                            {
                                GlobalInstance.UserConfigModel = userCfgRes.Item2;
                            }
                            else
                            {
                                MessageLightDialog.ShowError("配置文件不兼容！-" + userCfgRes.Item3 + "-" + filePath, "提示", MessageBoxButton.OK, false, null);
                                return;
                            }

                            //将报表上个客户的残留数据更新为此次定制方案配置数据
                            foreach (var kvpModel in GlobalInstance.UserConfigModel.ConfigModelList)
                            {
                                // Every key of the customization overwrites the same key in the
                                // shared manufacturing model, so values left from the previous
                                // customization are replaced.
                                GlobalInstance.ManuinfoModel.SetString(kvpModel.Key, kvpModel.Value);
                            }

                            //检查对应的素材挂载是否存在，如果存在则拷贝到客户端临时文件夹，以便于单线程执行的设备处理拷贝
                            if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.LogoFileName))
                            {
                                string logoFilePath = customFilePath + GlobalInstance.ManuinfoModel.LogoFileName;
                                // A failed logo copy stops the start with no message from this
                                // method; on success the logo is always referenced as logo.png in
                                // the temp folder.
                                if (!FunctionHelperInstance.LogoCopy(logoFilePath))
                                {
                                    return;
                                }
                                GlobalInstance.ManuinfoModel.LogoPath = GlobalInstance.LocalTempPath + "logo.png";
                            }

                            if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFileName))
                            {
                                string audioFilePath = customFilePath + GlobalInstance.ManuinfoModel.AudioFileName;
                                // Audio assets keep their own file names in the temp folder, so
                                // the path is the temp folder plus the same name.
                                if (!FunctionHelperInstance.FileCopy(audioFilePath))
                                {
                                    return;
                                }
                                GlobalInstance.ManuinfoModel.AudioFilePath = GlobalInstance.LocalTempPath + GlobalInstance.ManuinfoModel.AudioFileName;
                            }
                            if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFile2Name))
                            {
                                string audioFilePath = customFilePath + GlobalInstance.ManuinfoModel.AudioFile2Name;
                                if (!FunctionHelperInstance.FileCopy(audioFilePath))
                                {
                                    return;
                                }
                                GlobalInstance.ManuinfoModel.AudioFile2Path = GlobalInstance.LocalTempPath + GlobalInstance.ManuinfoModel.AudioFile2Name;
                            }
                            if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.IspImageFileName))
                            {
                                string ispImageFilePath = customFilePath + GlobalInstance.ManuinfoModel.IspImageFileName;
                                if (!FunctionHelperInstance.FileCopy(ispImageFilePath))
                                {
                                    return;
                                }
                                GlobalInstance.ManuinfoModel.IspImageFilePath = GlobalInstance.LocalTempPath + GlobalInstance.ManuinfoModel.IspImageFileName;
                                //解析Isp文件
                                var checkInfoRes = CustomHelperInstance.GetIspImageInfoFromFile(ispImageFilePath);
                                if (!checkInfoRes.Item1)
                                {
                                    MessageLightDialog.ShowError(checkInfoRes.Item2, "提示", MessageBoxButton.OK, false, null);
                                    return;
                                }
                                GlobalInstance.IspImageCheckInfo = checkInfoRes.Item3;
                            }

                            //检查语言包中的音频文件是否存在，如果存在则解压文件到客户端临时文件夹，以便于单线程执行的设备处理拷贝
                            string filesPath = PathConstants.RootPath + "UserData\\UserSetting\\CustomConfig\\" + Path.GetFileNameWithoutExtension(GlobalInstance.CurrentCustomFile) + "\\";
                            // Language is a comma-separated value: a first field of "0" turns
                            // language handling off, and the second field is the language code,
                            // e.g. "1,fr" gives "fr".
                            if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Language) && !GlobalInstance.ManuinfoModel.Language.Split(',')[0].Equals("0"))
                            {
                                var languageValue = GlobalInstance.ManuinfoModel.Language.Split(',')[1];
                                var languagePackPath = filesPath + GlobalInstance.ManuinfoModel.LanguagePack;
                                if (!FunctionHelperInstance.FileCopy(languagePackPath))
                                {
                                    return;
                                }
                                // Every archive is unpacked into a per-customization folder under
                                // the temp path.
                                var languageTempPath = GlobalInstance.LocalTempPath + @"\" + GlobalInstance.CurrentCustomFile + @"\";
                                Singleton<ZipHelper>.Instance.UnZip(GlobalInstance.LocalTempPath + GlobalInstance.ManuinfoModel.LanguagePack, languageTempPath);
                                //解压音频文件所在文件夹
                                string audioZipFilePath = languageTempPath + GlobalInstance.ManuinfoModel.LanguagePack.Replace(".zip", "") + @"\Audio.zip";
                                if (!File.Exists(audioZipFilePath))
                                {
                                    MessageLightDialog.ShowError("文件不存在！-" + audioZipFilePath, "提示", MessageBoxButton.OK, false, null);
                                    return;
                                }
                                // Audio.zip must be present; customize.zip below is checked the
                                // same way before it is unpacked.
                                Singleton<ZipHelper>.Instance.UnZip(audioZipFilePath, languageTempPath);
                                //解压日志语言信息文件夹
                                string customizeZipFilePath = languageTempPath + GlobalInstance.ManuinfoModel.LanguagePack.Replace(".zip", "") + @"\customize.zip";
                                if (!File.Exists(customizeZipFilePath))
                                {
                                    MessageLightDialog.ShowError("文件不存在！-" + customizeZipFilePath, "提示", MessageBoxButton.OK, false, null);
                                    return;
                                }
                                Singleton<ZipHelper>.Instance.UnZip(customizeZipFilePath, languageTempPath);
                                // English keeps the default language and calendar files; other
                                // codes point both paths into the unpacked customize folder.
                                if (!languageValue.ToLower().Equals("en"))
                                {
                                    var languageFolder = languageTempPath + @"customize\language\";
                                    string languagePath = string.Empty;
                                    // Every file whose name starts with the code is checked in
                                    // turn, so the last match wins; with no match the path stays
                                    // empty.
                                    Directory.GetFiles(languageFolder).ToList().ForEach(x =>
                                    {
                                        if (Path.GetFileName(x).ToLower().StartsWith(languageValue.ToLower()))
                                        {
                                            languagePath = Path.GetFullPath(x);
                                        }
                                    });
                                    GlobalInstance.ManuinfoModel.LanguageFilePath = languagePath;
                                    var calendarFilePath = languageTempPath + "customize\\lang\\" + languageValue + ".js";
                                    GlobalInstance.ManuinfoModel.CalendarFilePath = calendarFilePath;
                                }

                                // Language audio is used only when the customization supplies
                                // neither audio file of its own.
                                if (string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFileName) && string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFile2Name))
                                {
                                    // Missing audio for the chosen code falls back to en.g711
                                    // without checking that that file exists.
                                    var audioFilePath = languageTempPath + @"Audio\" + languageValue + ".g711";
                                    if (!File.Exists(audioFilePath))
                                    {
                                        audioFilePath = languageTempPath + @"Audio\en.g711";
                                    }
                                    GlobalInstance.ManuinfoModel.AudioFile4LanguagePath = audioFilePath;
                                }

                                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.OSDLanguage))
                                {
                                    // The font archive is unpacked whenever OSDLanguage has any
                                    // value, but the font path is set only when it reads "true" in
                                    // any case.
                                    Singleton<ZipHelper>.Instance.UnZip(languageTempPath + GlobalInstance.ManuinfoModel.LanguagePack.Replace(".zip", "") + @"\OSDFont.zip", languageTempPath);
                                    if (GlobalInstance.ManuinfoModel.OSDLanguage.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        var osdLanguage = languageTempPath + @"OSDFont\" + languageValue + "ZK16.tar.gz";
                                        if (!File.Exists(osdLanguage))
                                        {
                                            MessageLightDialog.ShowError("未找到文件" + osdLanguage, "提示", MessageBoxButton.OK, false, null);
                                            return;
                                        }
                                        GlobalInstance.ManuinfoModel.OSDFilePath = osdLanguage;
                                    }
                                }
                                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.WiFiAudio) && GlobalInstance.ManuinfoModel.WiFiAudio.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Wi-Fi prompt audio is unpacked and required only when
                                    // WiFiAudio is "true"; a missing file for the code stops the
                                    // start.
                                    Singleton<ZipHelper>.Instance.UnZip(languageTempPath + GlobalInstance.ManuinfoModel.LanguagePack.Replace(".zip", "") + @"\WifiTip.zip", languageTempPath);
                                    var wifiAudioFilePath = languageTempPath + @"WifiTip\" + languageValue + ".tar.gz";
                                    if (!File.Exists(wifiAudioFilePath))
                                    {
                                        MessageLightDialog.ShowError("未找到文件" + wifiAudioFilePath, "提示", MessageBoxButton.OK, false, null);
                                        return;
                                    }
                                    GlobalInstance.ManuinfoModel.WiFiAudioFilePath = wifiAudioFilePath;
                                }
                            }

                            // Both flags are reset first, so the values from an earlier run do not
                            // carry over.
                            GlobalInstance.IsCustomFuntionInfo = GlobalInstance.IsCustomBasicInfo = false;
                            foreach (var str in GlobalInstance.ManuinfoModel.PrimaryKeyList)
                            {
                                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.GetString(str)))
                                {
                                    // A non-empty device or manufacturer name marks basic info;
                                    // any other non-empty primary key marks function info.
                                    if (str.Equals("设备名称") || str.Equals("制造商名称"))
                                    {
                                        GlobalInstance.IsCustomBasicInfo = true;
                                    }
                                    else
                                    {
                                        GlobalInstance.IsCustomFuntionInfo = true;
                                    }
                                }
                            }
                            // The custom file is created only when at least one of the two flags
                            // is set, and a creation failure stops the start.
                            GlobalInstance.IsImportCustomFile = (GlobalInstance.IsCustomBasicInfo || GlobalInstance.IsCustomFuntionInfo);
                            //因字体包、功能映射表都存放在UtilityData这个库里，而UtilityData库支持增量包升级，故需要每次进行存档
                            if (GlobalInstance.IsImportCustomFile)
                            {
                                if (!CustomHelperInstance.CreateCustomFile())
                                {
                                    return;
                                }
                            }

                            // The prototype name is needed whenever function info is customized or
                            // an ISP image is supplied.
                            if (GlobalInstance.IsCustomFuntionInfo || !string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.IspImageFileName))
                            {
                                //获取原型机编码
                                var prototypePath = customFilePath + "\\DeviceInfo.utd";
                                var protoType = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<List<KeyValueModel>>(prototypePath);
                                if (!protoType.Item1)
                                {
                                    MessageLightDialog.ShowError("设备原型机获取失败", "提示", MessageBoxButton.OK, false, null);
                                    return;
                                }
                                // The value comes from the "PrototypeName" pair in DeviceInfo.utd.
                                GlobalInstance.PrototypeName = protoType.Item2.Where(x => x.Key.Equals("PrototypeName")).FirstOrDefault().Value;
                            }
                        }

                        // A firmware path set through the update checkbox is copied before the run
                        // starts; a copy failure stops it with an error.
                        if (!string.IsNullOrEmpty(GlobalInstance.CurrentSoftwarePath))
                        {
                            if (!FunctionHelperInstance.FileCopy(GlobalInstance.CurrentSoftwarePath))
                            {
                                MessageLightDialog.ShowError("软件压缩包拷贝失败", "提示", MessageBoxButton.OK, false, null);
                                return;
                            }
                        }

                        // Flips the caption and starts the worker thread; with the "搜索设备" caption
                        // it only starts the thread and leaves the controls enabled.
                        ChangeStatus();
                        // Automatic testing ends here, so discovery runs only when the auto-test
                        // box is unticked.
                        if (GlobalInstance.AutoTest == true)
                        {
                            return;
                        }

                        Task.Factory.StartNew(() =>
                        {
                            // Any live IPC session is stopped and logged out before discovery, so
                            // a new device can take its place.
                            if (GlobalInstance.IPCControler != null)
                            {
                                GlobalInstance.IPCControler?.StopRealPlay();
                                GlobalInstance.IPCControler?.Logout();
                                GlobalInstance.IPCControler = null;
                            }

                            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, "===设备搜索中===", false);

                            // 发现设备回调
                            discoveryCallBack = DeviceHelperInstance.DiscoveryCallBack;
                            // A fresh business-logic object wraps the device created in the
                            // constructor.
                            BussinessLogicFunc bussinessLogicFunc = new BussinessLogicFunc(device);

                            // The selected card is read on the UI thread, because this code runs
                            // inside a background task.
                            this.WPFDispatcherInvoke(() =>
                            {
                                if (NetworkCards.SelectedItem.ToString() != "全网段")
                                {
                                    //记录当前电脑IP
                                    GlobalInstance.PCIP = NetworkCards.SelectedItem.ToString();
                                    string ipAddress = GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf(".") + 1);
                                    bussinessLogicFunc.DiscoveryDevice(ipAddress + "1", ipAddress + "255", discoveryCallBack);
                                }
                                else
                                {
                                    bussinessLogicFunc.DiscoveryDevice("0.0.0.0", "0.0.0.0", discoveryCallBack);
                                }
                            });

                        });
                    }
                }, () => { return true; }, null);
            }
        }

        /// <summary>
        /// 加载网卡列表数据
        /// </summary>
        /// <param name="itemSource"></param>
        private void InitNetworkCardsSource(ObservableCollection<string> itemSource)
        {
            // Appends to the shared Global list itself, so each call adds another whole-network
            // entry.
            itemSource.Add("全网段");
            NetworkCards.ItemsSource = itemSource;
        }

        /// <summary>
        /// 加载自定义文件
        /// </summary>
        /// <param name="itemSource"></param>
        private void InitCustomFileSource(ObservableCollection<string> itemSource)
        {
            CustomFile.ItemsSource = itemSource;
        }

        /// <summary>
        /// 加载测试方案文件
        /// </summary>
        /// <param name="itemSource"></param>
        private void InitFuncFileSource(ObservableCollection<string> itemSource)
        {
            FuncFile.ItemsSource = itemSource;
            // Rebinding always resets the selection to the default scheme, including after a
            // product change.
            FuncFile.SelectedItem = "默认方案";
        }

        /// <summary>
        /// 加载测试产品
        /// </summary>
        /// <param name="itemSource"></param>
        private void InitDeviceTypeSource(ObservableCollection<string> itemSource)
        {
            DeviceType.ItemsSource = itemSource;
        }

        /// <summary>
        /// 实现按钮的状态变化
        /// </summary>
        public void ChangeStatus()
        {
            // Three captions: start locks the inputs and starts the thread, stop unlocks them and
            // stops it, and search only starts the thread.
            switch (Search.Content)
            {
                case "开始执行":
                    // While running, every input is disabled so the settings cannot change under
                    // the worker thread.
                    Search.Content = "停止执行";
                    NetworkCards.IsEnabled = false;
                    DeviceType.IsEnabled = false;
                    IsImportCustomInfo.IsEnabled = false;
                    CustomFile.IsEnabled = false;
                    IsImportFunInfo.IsEnabled = false;
                    IsUpdateSoftware.IsEnabled = false;
                    SoftwarePath.IsEnabled = false;
                    SelectSoftwarePath.IsEnabled = false;
                    IsAutoTest.IsEnabled = false;
                    //开始系统运行流程
                    ThreadHelperInstance.StartThread();
                    break;
                case "停止执行":
                    Search.Content = "开始执行";
                    NetworkCards.IsEnabled = true;
                    DeviceType.IsEnabled = true;
                    IsImportCustomInfo.IsEnabled = true;
                    CustomFile.IsEnabled = IsImportCustomInfo.IsChecked == true;
                    IsImportFunInfo.IsEnabled = true;
                    IsUpdateSoftware.IsEnabled = true;
                    SoftwarePath.IsEnabled = IsUpdateSoftware.IsChecked == true;
                    SelectSoftwarePath.IsEnabled = IsUpdateSoftware.IsChecked == true;
                    IsAutoTest.IsEnabled = true;
                    //关闭系统运行流程
                    ThreadHelperInstance.StopThread();
                    break;
                // The caption stays "搜索设备", so pressing the button again runs the start path again
                // instead of stopping.
                case "搜索设备":
                    //开始系统运行流程
                    ThreadHelperInstance.StartThread();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 网卡设备发生改变后，存储到本地文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetworkCards_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps Global in step with the UI and saves the choice right away.
            GlobalInstance.CurrentNetworkCard = NetworkCards.SelectedItem.ToString();
            StoreData();
        }

        /// <summary>
        /// 产品发生改变后，存储到本地文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeviceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GlobalInstance.CurrentDeviceType = DeviceType.SelectedItem.ToString();
            // Reloads the scheme list for the new product and rebinds it, which resets the scheme
            // to the default.
            FunctionHelperInstance.GetFuncFileList(GlobalInstance.CurrentDeviceType);
            InitFuncFileSource(GlobalInstance.FuncFileList);
            // Tells the views registered under this MagnetID that the product changed.
            GlobalInstance.CMMessenger.Send<string>(GlobalInstance.CurrentDeviceType, MagnetID + "UpdateUIByDeviceType");
            StoreData();
        }

        /// <summary>
        /// 导入自定义文件的选择框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IsImportCustomInfo_Checked(object sender, RoutedEventArgs e)
        {
            // Re-reads the customization folders whenever importing is switched on.
            CustomFile.IsEnabled = true;
            FunctionHelperInstance.GetCustomFileList();
        }

        /// <summary>
        /// 导入自定义文件的选择框事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IsImportCustomInfo_Unchecked(object sender, RoutedEventArgs e)
        {
            CustomFile.IsEnabled = false;
        }

        /// <summary>
        /// 选择定制内容后，记录到全局变量里
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomFile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With importing off, the chosen file is cleared, so the start skips all customization
            // work.
            if (IsImportCustomInfo.IsChecked == true)
            {
                try
                {
                    // SelectedItem can be null while the list changes; the combo box Text is then
                    // used instead.
                    GlobalInstance.CurrentCustomFile = (sender as ComboBox).SelectedItem.ToString();
                }
                catch (Exception ex)
                {
                    try
                    {
                        GlobalInstance.CurrentCustomFile = (sender as ComboBox).Text.ToString();
                    }
                    catch (Exception ex2)
                    {
                        MessageLightDialog.ShowError("系统异常！-" + ex2.ToString(), "提示", MessageBoxButton.OK, false, null);
                        return;

                    }
                }
            }
            else
            {
                // Clearing here matches the check made on start.
                GlobalInstance.CurrentCustomFile = string.Empty;
            }
        }
        /// <summary>
        /// 选择测试任务后的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FuncFile_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same fallback as above: if SelectedItem is null, the scheme name is read from
                // the combo box text.
                GlobalInstance.CurrentCfgSequenceName = (sender as ComboBox).SelectedItem.ToString();
            }
            catch (Exception ex)
            {
                try
                {
                    GlobalInstance.CurrentCfgSequenceName = (sender as ComboBox).Text.ToString();
                }
                catch (Exception ex2)
                {
                    MessageLightDialog.ShowError("系统异常！", "提示", MessageBoxButton.OK, false, null);
                    return;
                }
            }
            // "无测试" means no test sequence, so auto test is forced off and nothing is loaded.
            if (GlobalInstance.CurrentCfgSequenceName.Equals("无测试"))
            {
                IsAutoTest.IsChecked = false;
                return;
            }
            //根据选择的项目来选择处理流程
            string filePath = string.Empty;
            // The default scheme is loaded from TestUnitSource\<product>.utd and cannot be loaded
            // before a product is chosen.
            if (GlobalInstance.CurrentCfgSequenceName.Equals("默认方案"))
            {
                if (GlobalInstance.CurrentDeviceType == null)
                {
                    return;
                }
                //选择默认档案，读取默认方案目录下的全部项目
                filePath = PathConstants.UserConfigPath + "TestUnitSource\\" + GlobalInstance.CurrentDeviceType + ".utd";
                var sequenceRes = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<TestSolution>(filePath);
                if (!sequenceRes.Item1)
                {
                    MessageLightDialog.ShowError("测试方案加载失败！", "提示", MessageBoxButton.OK, false, null);
                    return;
                }
                // The loaded list becomes the sequence the test run executes.
                GlobalInstance.TestSequence = sequenceRes.Item2.TestList;
            }
            else
            {
                //选择不同配置方案文件，读取对应的JSON文件
                string filePath2 = string.Empty;
                // Other schemes are loaded by appending the selected name to the test config
                // folder.
                filePath2 = GlobalInstance.TestConfigPath + GlobalInstance.CurrentCfgSequenceName;
                var model2 = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<TestSolution>(filePath2);
                if (!model2.Item1)
                {
                    MessageLightDialog.ShowError("配置文件不兼容！", "提示", MessageBoxButton.OK, false, null);
                    return;
                }
                GlobalInstance.TestSequence = model2.Item2.TestList;

                //检查默认方案与定制方案的差异点
                string filePath3 = string.Empty;
                // The default scheme for the product is loaded to compare against; if it cannot be
                // loaded, the comparison is skipped without a message.
                filePath3 = PathConstants.UserConfigPath + "TestUnitSource\\" + GlobalInstance.CurrentDeviceType + ".utd";
                var model3 = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<TestSolution>(filePath3);
                if (!model3.Item1)
                {
                    return;
                }
                var standarList = model3.Item2.TestList;
                // Flags change only when the two lists differ in length; equal counts leave every
                // EnableFlag as it was.
                if (standarList.Count != GlobalInstance.TestSequence.Count)
                {
                    // Each default item is enabled first and then disabled if the chosen scheme
                    // lacks it, e.g. default A,B,C and scheme A,C leave A and C enabled and B
                    // disabled.
                    foreach (var standarItem in standarList)
                    {
                        // SingleOrDefault throws if more than one business entry has the same
                        // TestName, so names must be unique.
                        var itemJson = GlobalInstance.TestBusinessList.Where(x => x.TestName == standarItem.Value).Select(x => x).SingleOrDefault();
                        if (itemJson != null)
                        {
                            itemJson.EnableFlag = true;
                        }
                        //启动为默认选项
                        bool mark = false;
                        // Items are matched by their Value field.
                        foreach (var currenItem in GlobalInstance.TestSequence)
                        {
                            if (standarItem.Value == currenItem.Value)
                            {
                                mark = true;
                                break;
                            }
                        }
                        if (!mark)
                        {
                            var itemJson2 = GlobalInstance.TestBusinessList.Where(x => x.TestName == standarItem.Value).Select(x => x).SingleOrDefault();
                            if (itemJson2 != null)
                            {
                                itemJson2.EnableFlag = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 软件更新选择框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IsUpdateSoftware_Checked(object sender, RoutedEventArgs e)
        {
            // Ticking the box takes over whatever path is already in the text box.
            SoftwarePath.IsEnabled = true;
            SelectSoftwarePath.IsEnabled = true;
            GlobalInstance.CurrentSoftwarePath = SoftwarePath.Text;
        }

        private void IsUpdateSoftware_Unchecked(object sender, RoutedEventArgs e)
        {
            SoftwarePath.IsEnabled = false;
            SelectSoftwarePath.IsEnabled = false;
            // Unticking clears the path, so the start skips the firmware copy.
            GlobalInstance.CurrentSoftwarePath = string.Empty;
        }

        private void SoftwarePath_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Text edits reach Global only while updating is enabled.
            if (IsUpdateSoftware.IsChecked == true)
            {
                GlobalInstance.CurrentSoftwarePath = SoftwarePath.Text;
            }
        }

        private void IsAutoTest_Checked(object sender, RoutedEventArgs e)
        {
            // Auto test is refused when the scheme is "无测试", and the box is unticked again.
            if (GlobalInstance.CurrentCfgSequenceName.Equals("无测试"))
            {
                MessageLightDialog.ShowTip("当前无测试，请取消勾选“自动出图”！", "提示", MessageBoxButton.OK, false, null);
                IsAutoTest.IsChecked = false;
                return;
            }
            // The start caption makes the button lock the inputs and toggle to stop.
            Search.Content = "开始执行";
            GlobalInstance.AutoTest = true;
        }

        private void IsAutoTest_Unchecked(object sender, RoutedEventArgs e)
        {
            // This caption makes each press start the thread and run discovery without locking the
            // inputs.
            Search.Content = "搜索设备";
            GlobalInstance.AutoTest = false;
        }

        private void NetworkCards_DropDownOpened(object sender, EventArgs e)
        {

        }
    }
}
