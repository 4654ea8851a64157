/*
 * A WPF user control that builds a toolbar of picture buttons for a test plugin and binds each
 * button to a command. The host calls one of the three init methods, and the one it calls decides
 * which buttons are added to the `sys` panel. Each init method sets MagnetID. MagnetID is the key
 * the FunctionHelper, GlobalUnit and Global instances are resolved with, so it must be set before
 * any command runs. Ready and Search load or seed a settings list stored under
 * "CMGodData"/"ConfigDialog"+MagnetID. Ready then pings the PC address, and Search starts device
 * discovery on the IPC device created in the constructor. Start checks the configuration, prepares
 * files and starts the units on checked devices, while the debug commands change the device
 * selection or run a background ping loop controlled by pingFlag.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System.Windows.Input;
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.PluginModels;
using System.IO;
using NVRModuleCustomTool.Plugin.MergeTest;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.ATSProject.Common.Port.PortHelpers;
using Torrolor.LANVATRA.Frame.PluginControls;
using WFPoint = System.Windows.Point;
using WFSize = System.Windows.Size;


namespace NVRModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// ControlCenter.xaml 的交互逻辑
    /// </summary>
    public partial class ControlCenter : System.Windows.Controls.UserControl, IUCFControl
    {
        #region forbiddenPing
        /// <summary>
        /// Key that InjectHelper.GetInstance receives in the three properties below, so every
        /// helper this control uses is the one registered for this key; each init method assigns it
        /// first.
        /// </summary>
        public string MagnetID { get; set; }

        /// <summary>
        /// Resolved again on every read rather than stored; supplies the discovery callback, the
        /// user config model steps, file compression and the config dialog used by the commands.
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
            }
        }

        /// <summary>
        /// Per-key GlobalUnit; its IsTestRunning flag disables Ready, Search and Start, and it owns
        /// SysInit, MyParrarellTestInit, UUTControlers and TPSName.
        /// </summary>
        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(MagnetID);
            }
        }
        /// <summary>
        /// Per-key Global holding settings (PCIP, TipStyle, SearchTime), the device list and the
        /// update flags that StartCommand fills in.
        /// </summary>
        public Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }
        /// <summary>
        /// Set true by StartPingCommand and false by StopPingCommand; the background loop tests it
        /// before each pass, and the two commands' CanExecute use it so only one of them is enabled
        /// at a time.
        /// </summary>
        private bool pingFlag = false;
        /// <summary>
        /// Holds the delegate handed to the native discovery call, so it stays referenced by this
        /// control after SearchCommand's task returns.
        /// </summary>
        private NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;
        /// <summary>
        /// IPC device from the SDKV3 controller; SearchCommand wraps it in BussinessLogicFunc to
        /// run discovery.
        /// </summary>
        private IIPCDevice device;
        #endregion
        #region Construction
        /// <summary>
        /// Setting DataContext to this lets XAML bindings resolve against this control's own
        /// properties; the SDK is initiated on a new DeviceController before its IPC device is
        /// taken, and each control instance does this once.
        /// </summary>
        public ControlCenter()
        {
            InitializeComponent();
            this.DataContext = this;
            DeviceController deviceController = new DeviceController(ApiType.SDKV3);
            deviceController.GetSDKControl().SDK_Initiate();
            device = deviceController.GetIPCDevice();
        }

        /// <summary>
        /// Production toolbar: hides the panel's log and system-init buttons, then appends Ready,
        /// Search and Start in that order, each reading its command property once.
        /// </summary>
        public void BasicControlInit(string magnetID)
        {
            MagnetID = magnetID;
            sys.LogButtonVisibility = System.Windows.Visibility.Collapsed;
            sys.SysInitButtonVisibility = System.Windows.Visibility.Collapsed;
            PictrueButton btnReady = new PictrueButton();
            btnReady.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/Search.png";
            btnReady.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Ready");
            btnReady.Command = ReadyCommand;
            sys.AppendButtons(btnReady);

            PictrueButton btnSearch = new PictrueButton();
            btnSearch.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/Search.png";
            btnSearch.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SearchReady");
            btnSearch.Command = SearchCommand;
            sys.AppendButtons(btnSearch);

            PictrueButton btnStart = new PictrueButton();
            btnStart.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/Start.png";
            btnStart.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.StartExecute");
            btnStart.Command = StartCommand;
            sys.AppendButtons(btnStart);
        }

        /// <summary>
        /// System toolbar with Config, Log, File Sync and Help buttons; all four commands have a
        /// CanExecute of true, so they stay enabled during a test run.
        /// </summary>
        public void SysControlInit(string magnetID)
        {
            MagnetID = magnetID;
            sys.LogButtonVisibility = System.Windows.Visibility.Collapsed;
            sys.SysInitButtonVisibility = System.Windows.Visibility.Collapsed;
            PictrueButton btnConfigEditor = new PictrueButton();
            btnConfigEditor.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/Setting.png";
            btnConfigEditor.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SysConfig");
            btnConfigEditor.Command = ConfigCommand;
            sys.AppendButtons(btnConfigEditor);

            PictrueButton btnViewLog = new PictrueButton();
            btnViewLog.ImagePath = "/Torrolor.LANVATRA.Frame.UserControls;component/Resources/BtnLog.png";
            btnViewLog.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestLog");
            btnViewLog.Command = ViewLogCommand;
            sys.AppendButtons(btnViewLog);

            PictrueButton btnSync = new PictrueButton();
            btnSync.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/Sync.png";
            btnSync.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.FileSyn");
            btnSync.Command = FileSyncCommand;
            sys.AppendButtons(btnSync);

            PictrueButton btnHelp = new PictrueButton();
            btnHelp.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/Help.png";
            btnHelp.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Help");
            btnHelp.Command = HelpCommand;
            sys.AppendButtons(btnHelp);
        }

        /// <summary>
        /// Debug toolbar for selecting devices by result and starting or stopping the ping loop.
        /// </summary>
        public void DebugControlInit(string magnetID)
        {
            MagnetID = magnetID;
            sys.LogButtonVisibility = System.Windows.Visibility.Collapsed;
            sys.SysInitButtonVisibility = System.Windows.Visibility.Collapsed;
            // Thickness is a struct, so each button receives its own copy of this 3-unit left
            // margin.
            Thickness btnThickness = new Thickness(3, 0, 0, 0);

            PictrueButton btnCheckPass = new PictrueButton();
            btnCheckPass.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/CheckPass.png";
            btnCheckPass.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.CheckPass");
            btnCheckPass.Command = CheckPassCommand;
            btnCheckPass.Margin = btnThickness;
            sys.AppendButtons(btnCheckPass);

            PictrueButton btnCheckFail = new PictrueButton();
            btnCheckFail.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/CheckFail.png";
            btnCheckFail.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.CheckFail");
            btnCheckFail.Command = CheckFailCommand;
            btnCheckFail.Margin = btnThickness;
            sys.AppendButtons(btnCheckFail);

            PictrueButton btnUnCheck = new PictrueButton();
            btnUnCheck.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/UnCheck.png";
            btnUnCheck.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.UnCheck");
            btnUnCheck.Command = UnCheckCommand;
            btnUnCheck.Margin = btnThickness;
            sys.AppendButtons(btnUnCheck);

            PictrueButton btnPing = new PictrueButton();
            btnPing.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/Ping.png";
            btnPing.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.StartPing");
            btnPing.Command = StartPingCommand;
            btnPing.Margin = btnThickness;
            sys.AppendButtons(btnPing);

            PictrueButton btnStopPing = new PictrueButton();
            btnStopPing.ImagePath = "/NVRModuleCustomTool.Plugin.MergeTest;component/Resources/StopPing.png";
            btnStopPing.Content = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.StopPing");
            btnStopPing.Command = StopPingCommand;
            btnStopPing.Margin = btnThickness;
            sys.AppendButtons(btnStopPing);
        }
        #endregion

        #region Commands
        /// <summary>
        /// 搜索按键、地址检查
        /// </summary>
        public DelegateCommand ReadyCommand
        {
            // Each read of a command property builds a new DelegateCommand; the init methods read
            // it once per button, so that instance is the one bound.
            get
            {
                // Loads the stored settings or seeds defaults, checks that the PC address answers,
                // then opens the modal search dialog; CanExecute keeps it disabled while a test
                // runs.
                return new DelegateCommand(() =>
                {
                    List<CommonInputResult> localSearchDic = Singleton<ConfigEditor.Functions.Global>.Instance.ResultList;

                    int pingCount = 0;
                    string filePath = "CMGodData";
                    string fileName = "ConfigDialog" + MagnetID;
                    string computerIP = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ComputerIP");
                    string abnormalDeviceTip = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTip");
                    string DeviceSearchTime = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DeviceSearchTime");
                    string abnormalDeviceTipAfter = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTipAfter");
                    string tipCaptionName = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Tip");
                    // Settings are looked up by localized resource strings used as keys, so an
                    // entry matches only when its Key equals the current resource text.
                    if (LocalDataManager.CheckLocalData(filePath, fileName))
                    {
                        var DataResult = LocalDataManager.FetchData<List<CommonInputResult>>(filePath, fileName);

                        // FirstOrDefault takes the first entry with this key; a missing key leaves
                        // the earlier Global value in place.
                        CommonInputResult resultIP = DataResult.Where(x => x.Key.Equals(computerIP)).FirstOrDefault();
                        if (resultIP != null)
                        {
                            GlobalInstance.PCIP = resultIP.Value;
                        }
                        CommonInputResult resultTipStyle = DataResult.Where(x => x.Key.Equals(abnormalDeviceTip)).FirstOrDefault();
                        if (resultTipStyle != null)
                        {
                            GlobalInstance.TipStyle = resultTipStyle.Value;
                        }
                        CommonInputResult resultSearchTime = DataResult.Where(x => x.Key.Equals(DeviceSearchTime)).FirstOrDefault();
                        if (resultSearchTime != null)
                        {
                            int temptime;
                            // TryParse sets temptime to 0 on failure, so a stored "abc" makes
                            // SearchTime 0 rather than throwing.
                            int.TryParse(resultSearchTime.Value,out temptime);
                            GlobalInstance.SearchTime = temptime;
                        }
                    }
                    else
                    {
                        // No stored file: defaults are applied and written back, so the next run
                        // takes the branch above; SearchTime is saved with whatever value Global
                        // already holds.
                        GlobalInstance.PCIP = "192.168.1.2";
                        GlobalInstance.TipStyle = abnormalDeviceTipAfter;

                        List<CommonInputResult> tempList = new List<CommonInputResult>();
                        tempList.Add(new CommonInputResult() { Key = computerIP, Value = GlobalInstance.PCIP });
                        tempList.Add(new CommonInputResult() { Key = abnormalDeviceTip, Value = GlobalInstance.TipStyle });
                        tempList.Add(new CommonInputResult() { Key = DeviceSearchTime, Value = GlobalInstance.SearchTime.ToString() });
                        LocalDataManager.StoreData(filePath, fileName, tempList);
                    }
                    // At most two pings, stopping at the first success; fail then succeed leaves
                    // pingCount at 1 and continues, two failures leave it at 2.
                    for (pingCount = 0; pingCount < 2; pingCount++)
                    {
                        if (PingHelper.PingTest(GlobalInstance.PCIP, 200))
                        {
                            break;
                        }
                    }
                    // Both pings failed: a tip with the Tip resource text is shown and the search
                    // dialog is not opened.
                    if (pingCount == 2)
                    {
                        MessageLightDialog.ShowTip(tipCaptionName, "提示", System.Windows.MessageBoxButton.OK, false);
                        return;
                    }


                    // ShowDialog blocks until the dialog closes, and .Value reads its nullable
                    // bool result.
                    SearchDialog search = new SearchDialog(MagnetID);
                    bool retsult = search.ShowDialog().Value;
                }, () => !GlobalFunction.IsTestRunning);


            }
        }
        /// <summary>
        /// 搜索按键
        /// </summary>
        public DelegateCommand SearchCommand
        {
            get
            {
                // All the work runs on a background task, so clearing DeviceList is marshalled to
                // the UI thread through WPFDispatcherInvoke.
                return new DelegateCommand(() =>
                {
                    Task.Factory.StartNew(() =>
                    {
                        this.WPFDispatcherInvoke(() =>
                        {
                            GlobalInstance.DeviceList.Clear();
                        });

                        string filePath = "CMGodData";
                        string fileName = "ConfigDialog" + MagnetID;

                        string computerIP = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ComputerIP");
                        string abnormalDeviceTip = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTip");
                        string abnormalDeviceTipAfter = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTipAfter");
                        string tipCaptionName = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Tip");
                        string searchingLog = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DeviceSearching");
                        string tipContent = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.WholeNetworkSeg");
                        string SupportDefaultIPCus = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SupportDefaultIPCus");
                        // Same settings read as ReadyCommand, except that it skips the search time
                        // and reads the default-IP option from IsChecked instead of Value.
                        if (LocalDataManager.CheckLocalData(filePath, fileName))
                        {
                            var DataResult = LocalDataManager.FetchData<List<CommonInputResult>>(filePath, fileName);

                            CommonInputResult resultIP = DataResult.Where(x => x.Key.Equals(computerIP)).FirstOrDefault();
                            if (resultIP != null)
                            {
                                GlobalInstance.PCIP = resultIP.Value;
                            }
                            CommonInputResult resultTipStyle = DataResult.Where(x => x.Key.Equals(abnormalDeviceTip)).FirstOrDefault();
                            if (resultTipStyle != null)
                            {
                                GlobalInstance.TipStyle = resultTipStyle.Value;
                            }

                            CommonInputResult resultIPCustom = DataResult.Where(x => x.Key.Equals(SupportDefaultIPCus)).FirstOrDefault();
                            if (resultIPCustom != null)
                            {
                                GlobalInstance.AllowdeFaultIPCustom = resultIPCustom.IsChecked;
                            }
                        }
                        else
                        {
                            // Default seeding here writes only the IP and tip entries; a file
                            // seeded by ReadyCommand also holds the search time entry.
                            GlobalInstance.PCIP = "192.168.1.2";
                            GlobalInstance.TipStyle = abnormalDeviceTipAfter;
                            List<CommonInputResult> tempList = new List<CommonInputResult>();
                            tempList.Add(new CommonInputResult() { Key = computerIP, Value = GlobalInstance.PCIP });
                            tempList.Add(new CommonInputResult() { Key = abnormalDeviceTip, Value = GlobalInstance.TipStyle });
                            LocalDataManager.StoreData(filePath, fileName, tempList);
                        }


                        // Writes the current time followed by the searching text to the run output
                        // for this key.
                        Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel() { Message = string.Format("{0}", DateTime.Now) + searchingLog });

                        // The callback is bound to the FunctionHelper resolved at this moment, and
                        // it is what the SDK calls with discovered devices.
                        discoveryCallBack = new NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF(FunctionHelperInstance.DiscoveryCallBack);


                        BussinessLogicFunc tempbusiness = new BussinessLogicFunc(device);

                        if (GlobalInstance.PCIP != tipContent)
                        {
                            string ipHead = GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf(".") + 1);
                            tempbusiness.DiscoveryDevice(ipHead + "1", ipHead + "255", discoveryCallBack);
                        }
                        else
                        {
                            tempbusiness.DiscoveryDevice("0.0.0.0", "0.0.0.0", discoveryCallBack);
                        }
                    });
                }, () => !GlobalFunction.IsTestRunning);
            }
        }
        /// <summary>
        /// 开始测试
        /// </summary>
        public DelegateCommand StartCommand
        {
            get
            {
                // Enabled only when devices exist and no test runs; it checks the configuration,
                // builds and loads the user config, prepares files, runs system init, then starts
                // each checked unit.
                return new DelegateCommand(() =>
                {
                    string filePath = "CMGodData";
                    string fileName = "ConfigDialog" + MagnetID;
                    string SoftVersionPackage = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.SoftwareVerPa");
                    string Updateuboot = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.UpgradeUboot");
                    string SoftVersionZone = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Zone");
                    string pleaseCheckCofig = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.PleaseCorrect");

                    // Asks the config editor to check its list on the MagnetID+"CheckList" token;
                    // CheckSuccess is read right after Send returns, so only a value set by then
                    // is seen.
                    Singleton<ConfigEditor.Functions.Global>.Instance.CMMessenger.Send<bool>(true, MagnetID + "CheckList");

                    // A failed check logs a red message and stops; a passed check resets
                    // CheckSuccess to false, so every Start needs a new successful check.
                    if (!Singleton<ConfigEditor.Functions.Global>.Instance.CheckSuccess)
                    {
                        Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel() { Message = pleaseCheckCofig, OutputColor = OutputColorType.Red });
                        return;
                    }
                    else
                        Singleton<ConfigEditor.Functions.Global>.Instance.CheckSuccess = false;

                    List<CommonInputResult> localSearchDic = Singleton<ConfigEditor.Functions.Global>.Instance.ResultList;
                    // List<T> is a reference type, so Global shares the editor's list object here.
                    GlobalInstance.ResultList = localSearchDic;
                    GlobalInstance.UserConfigModel.ConfigModelList.Clear();


                    // Each of these steps returns early on false, so the file copy, SysInit and
                    // test start below are skipped.
                    if (!FunctionHelperInstance.CreateUserConfigModel())
                        return;

                    FunctionHelperInstance.LoadConfig(GlobalInstance.UserConfigModel);

                    if (!FunctionHelperInstance.CustomFileCompress())
                        return;


                    // IsUpdate and IsUpgradeUboot are reset on every start so they are true only
                    // when this run enabled them. SoftWareType keeps its earlier value.
                    GlobalInstance.IsUpdate = false;
                    GlobalInstance.IsUpgradeUboot = false;
                    foreach (var item in localSearchDic)
                    {
                        // A disabled entry contributes an empty value, so only enabled entries
                        // carry their text.
                        ConfigModel model = new ConfigModel(item.Key, string.Empty, false, false);
                        string value = item.IsEnable ? item.Value : string.Empty;
                        if (item.Key == SoftVersionPackage)
                        {
                            if (item.IsEnable)
                            {
                                string SourcePath = item.Value;
                                // model.Value keeps only the file name, e.g. a path ending in
                                // "fw.zip" becomes "fw.zip".
                                model.Value = Path.GetFileName(value);
                                // If the copy into LocalTempPath fails the whole start ends here,
                                // IsUpdate stays false and no unit is started.
                                if (!Singleton<CommonFunctionHelper>.Instance.FileCopy(SourcePath, GlobalInstance.LocalTempPath))
                                    return;

                                string DesPath = GlobalInstance.LocalTempPath + model.Value;
                                // The package is unzipped from its source path into the temp
                                // folder, and only after that is IsUpdate set.
                                Singleton<ZipHelper>.Instance.UnZip(SourcePath, GlobalInstance.LocalTempPath);

                                GlobalInstance.IsUpdate = true;
                            }
                        }

                        if (item.Key == Updateuboot)
                        {
                            if (item.IsEnable)
                            {
                                // IsUpgradeUboot becomes true only when the uboot entry is enabled
                                // in this run.
                                GlobalInstance.IsUpgradeUboot = true;
                            }
                        }

                        if (item.Key == SoftVersionZone)
                        {
                            if (item.IsEnable)
                            {
                                // Only an enabled zone entry overwrites SoftWareType, so here
                                // value equals item.Value.
                                GlobalInstance.SoftWareType = value;
                            }
                        }
                    }

                    // SysInit runs before parallel init; a false result from MyParrarellTestInit
                    // stops the start before any unit runs.
                    GlobalFunction.SysInit.Execute(this);
                    if (!GlobalFunction.MyParrarellTestInit())
                        return;
                    // A unit starts only when the first device whose IP equals its board IP exists
                    // and is checked; units with no matching device are skipped.
                    foreach (UUTControler uut in GlobalFunction.UUTControlers)
                    {
                        DeviceModel tempModel = GlobalInstance.DeviceList.Where(x => x.IP.Equals(uut.TestBoard.IPAddress)).FirstOrDefault();
                        if (tempModel != null && tempModel.IsChecked)
                        {
                            uut.TestStart.Execute(this);
                        }


                    }

                }, () => (GlobalInstance.HaveDevice && !GlobalFunction.IsTestRunning));
            }
        }
        public DelegateCommand ConfigCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {

                    // Opens the config dialog through FunctionHelper; only the first element of
                    // the returned tuple is taken.
                    var configDialog = FunctionHelperInstance.ConfigDialog(MagnetID).Item1;
                }, () => true);
            }
        }

        public DelegateCommand HelpCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    string HelpMsg = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.HelpMsg");
                    // The resource text holds literal backslash-n pairs, which are turned into
                    // real line breaks before display.
                    MessageLightDialog.ShowTip(HelpMsg.Replace("\\n", "\n"),
                        "提示", System.Windows.MessageBoxButton.OK, false);
                }, () => true);
            }
        }

        public DelegateCommand FileSyncCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    Form_FileSync sync = new Form_FileSync(MagnetID);

                    sync.ShowDialog();
                }, () => true);
            }
        }

        public DelegateCommand ViewLogCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Opens the record viewer for the current GlobalUnit's TPSName as a modal
                    // dialog.
                    RecordViewerDialog viewer = new RecordViewerDialog(GlobalFunction.TPSName);
                    viewer.ShowDialog();

                }, () => true);
            }
        }

        public DelegateCommand CheckPassCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    GlobalInstance.DeviceList.ForEach(x =>
                    {
                        // Replaces the selection instead of adding to it: PASS devices become
                        // checked and all others unchecked.
                        x.IsChecked = x.TestResult == TestResult.PASS ? true : false;
                    });
                }, () => true);
            }
        }

        public DelegateCommand CheckFailCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    GlobalInstance.DeviceList.ForEach(x =>
                    {
                        // Same replacement as CheckPass, with FAIL devices checked and every other
                        // device unchecked.
                        x.IsChecked = x.TestResult == TestResult.FAIL ? true : false;
                    });
                }, () => true);
            }
        }

        public DelegateCommand UnCheckCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    GlobalInstance.DeviceList.ForEach(x =>
                    {
                        // Clears the selection on every device, which also empties the set the
                        // ping loop and StartCommand act on.
                        x.IsChecked = false;
                    });
                }, () => true);
            }
        }

        public DelegateCommand StartPingCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // The flag is set before the task starts, so StartPing becomes disabled and
                    // StopPing enabled right away.
                    pingFlag = true;
                    Task.Factory.StartNew(() =>
                    {
                        while (pingFlag)
                        {
                            // DeviceList is copied on the UI thread, where a search clears or
                            // refills it, and the copy is enumerated here.
                            List<DeviceModel> pingList = null;
                            this.WPFDispatcherInvoke(() => { pingList = GlobalInstance.DeviceList.ToList(); });
                            foreach (var item in pingList)
                            {
                                if (item.IsChecked)
                                {
                                    // The ping result is discarded; only checked devices are
                                    // pinged, each with argument 500.
                                    PingHelper.PingTest(item.IP, 500);
                                }
                            }

                            // Pause between passes; a stop during a pass takes effect only after
                            // the remaining pings and this sleep, at the next loop test.
                            Thread.Sleep(300);

                        };
                    });
                }, () => !pingFlag);
            }
        }

        public DelegateCommand StopPingCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Only clears the flag; it does not wait for the loop, which ends at its next
                    // check.
                    pingFlag = false;
                }, () => pingFlag);
            }
        }
        #endregion
    }
}
