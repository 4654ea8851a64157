/*
 * Hosts a plugin control that drives ageing work on networked devices through toolbar buttons
 * bound to commands. The host calls one of three init methods to fill the shared toolbar `sys` and
 * set MagnetID, and every injected helper is looked up by that MagnetID. The constructor initiates
 * the SDK and keeps a device handle. The two search commands start a background loop: each round
 * drops devices that fail a ping, runs SDK discovery over the PC's last-octet range, then sleeps
 * ten seconds. The isSearching and pingFlag flags are shared between the UI thread and these
 * loops, and they decide which commands are enabled. Other commands check devices by run time,
 * ping or factory-reset the checked ones, or open dialogs.
 */
using CommonModuleCustomTool.Plugin.Ageing.Functions;
using CommonModuleCustomTool.Plugin.Ageing.Model;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using static Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.Ageing
{
    /// <summary>
    /// ControlCenter.xaml 的交互逻辑
    /// </summary>
    public partial class ControlCenter : UserControl, IUCFControl
    {
        /// <summary>
        /// Discovery callback handed to the SDK on each search round; it is replaced every round,
        /// and the field keeps the latest delegate referenced while the SDK may still call it.
        /// </summary>
        private NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack = null;
        /// <summary>
        /// Device handle obtained from the C API controller in the constructor; the search loops
        /// pass it to BussinessLogicFunc for discovery.
        /// </summary>
        private IIPCDevice device = null;
        private bool isTesting = false;
        /// <summary>
        /// Shared by the UI thread and the search task: StartCommand or SearchCommand set it,
        /// StopCommand clears it. The loop only reads it at the top of a round, so a running round
        /// finishes, sleep included. It also decides CanExecute for Start, Search, Stop and Reset.
        /// </summary>
        private bool isSearching = false;
        /// <summary>
        /// Key for every injected helper below; it must be set by an init method before any command
        /// runs.
        /// </summary>
        public string MagnetID { get; set; }

        /// <summary>
        /// Looked up through InjectHelper on each access, keyed by MagnetID; supplies the discovery
        /// callback and the configuration dialog.
        /// </summary>
        public Functions.FunctionHelper FunctionHelperInstance => InjectHelper.GetInstance<FunctionHelper>(MagnetID);

        /// <summary>
        /// Same per-access lookup; provides system init, parallel test start, the test-running
        /// state and the record name.
        /// </summary>
        public GlobalUnit GlobalFunction => InjectHelper.GetInstance<GlobalUnit>(MagnetID);

        /// <summary>
        /// Same lookup; holds the shared device list, PC IP, exception time, credentials and the
        /// search lock used by the commands.
        /// </summary>
        public Functions.Global GlobalInstance => InjectHelper.GetInstance<Functions.Global>(MagnetID);

        public ControlCenter()
        {
            InitializeComponent();

            // Binding to itself lets the XAML reach the command properties.
            DataContext = this;

            // The SDK is initiated once per control here, before any command can run discovery
            // through the device handle.
            var deviceControl = new DeviceController(ApiType.C_API);
            deviceControl.GetSDKControl().SDK_Initiate();
            device = deviceControl.GetIPCDevice();
        }

        /// <summary>
        /// Builds the run toolbar with start, stop, factory reset, search and test buttons. Each
        /// Command getter creates a new DelegateCommand, so every button keeps the instance it read
        /// here.
        /// </summary>
        public void BasicControlInit(string magnetID)
        {
            this.MagnetID = magnetID;

            // Hides the toolbar's built-in log and init buttons; all three init methods begin with
            // these same two lines.
            this.sys.LogButtonVisibility = Visibility.Collapsed;
            this.sys.SysInitButtonVisibility = Visibility.Collapsed;

            PictrueButton pictureButtonStart = new PictrueButton();
            pictureButtonStart.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/Start.png";
            pictureButtonStart.Content = "开始测试";
            pictureButtonStart.Command = this.StartCommand;
            this.sys.AppendButtons(pictureButtonStart);

            PictrueButton pictureButtonStop = new PictrueButton();
            pictureButtonStop.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/Stop.png";
            pictureButtonStop.Content = "停止测试";
            pictureButtonStop.Command = this.StopCommand;
            this.sys.AppendButtons(pictureButtonStop);

            PictrueButton pictureButtonReset = new PictrueButton();
            pictureButtonReset.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/Reset.png";
            pictureButtonReset.Content = "恢复出厂设置";
            pictureButtonReset.Command = this.ResetCommand;
            this.sys.AppendButtons(pictureButtonReset);

            PictrueButton pictureButtonSearch = new PictrueButton();
            pictureButtonSearch.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/Search.png";
            pictureButtonSearch.Content = "设备搜索";
            pictureButtonSearch.Command = this.SearchCommand;
            this.sys.AppendButtons(pictureButtonSearch);

            PictrueButton pictureButtonTest = new PictrueButton();
            pictureButtonTest.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/Test.png";
            pictureButtonTest.Content = "启动测试";
            pictureButtonTest.Command = this.TestCommand;
            this.sys.AppendButtons(pictureButtonTest);
        }

        /// <summary>
        /// Builds the system toolbar with buttons for configuration, quick-start help, test records
        /// and test-item editing.
        /// </summary>
        public void SysControlInit(string magnetID)
        {
            this.MagnetID = magnetID;

            this.sys.LogButtonVisibility = Visibility.Collapsed;
            this.sys.SysInitButtonVisibility = Visibility.Collapsed;

            PictrueButton pictureButtonSetting = new PictrueButton();
            pictureButtonSetting.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/Setting.png";
            pictureButtonSetting.Content = "系统配置";
            pictureButtonSetting.Command = this.ConfigCommand;
            this.sys.AppendButtons(pictureButtonSetting);

            PictrueButton pictureButtonHelp = new PictrueButton();
            pictureButtonHelp.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/Help.png";
            pictureButtonHelp.Content = "快速入门";
            pictureButtonHelp.Command = this.HelpCommand;
            this.sys.AppendButtons(pictureButtonHelp);

            PictrueButton pictureButtonLog = new PictrueButton();
            pictureButtonLog.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/Log.png";
            pictureButtonLog.Content = "测试记录";
            pictureButtonLog.Command = this.ViewLogCommand;
            this.sys.AppendButtons(pictureButtonLog);

            PictrueButton pictureButtonEdit = new PictrueButton();
            pictureButtonEdit.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/Edit.png";
            pictureButtonEdit.Content = "编辑测试项";
            pictureButtonEdit.Command = this.EditTestUnitCommand;
            this.sys.AppendButtons(pictureButtonEdit);
        }

        /// <summary>
        /// Builds the debug toolbar for bulk checking by run time, clearing checks, and a repeated
        /// ping of checked devices.
        /// </summary>
        public void DebugControlInit(string magnetID)
        {
            this.MagnetID = magnetID;

            this.sys.LogButtonVisibility = Visibility.Collapsed;
            this.sys.SysInitButtonVisibility = Visibility.Collapsed;

            PictrueButton pictureButtonPass = new PictrueButton();
            pictureButtonPass.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/CheckPass.png";
            pictureButtonPass.Content = "批量勾选成功";
            pictureButtonPass.Command = this.CheckPassCommand;
            this.sys.AppendButtons(pictureButtonPass);

            PictrueButton pictureButtonFail = new PictrueButton();
            pictureButtonFail.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/CheckFail.png";
            pictureButtonFail.Content = "批量勾选异常";
            pictureButtonFail.Command = this.CheckFailCommand;
            this.sys.AppendButtons(pictureButtonFail);

            PictrueButton pictureButtonUnCheck = new PictrueButton();
            pictureButtonUnCheck.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/UnCheck.png";
            pictureButtonUnCheck.Content = "清除勾选";
            pictureButtonUnCheck.Command = this.UnCheckCommand;
            this.sys.AppendButtons(pictureButtonUnCheck);

            PictrueButton pictureButtonPingStart = new PictrueButton();
            pictureButtonPingStart.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/Ping.png";
            pictureButtonPingStart.Content = "开始Ping勾选设备";
            pictureButtonPingStart.Command = this.StartPingCommand;
            this.sys.AppendButtons(pictureButtonPingStart);

            PictrueButton pictureButtonPingStop = new PictrueButton();
            pictureButtonPingStop.ImagePath = "/CommonModuleCustomTool.Plugin.Ageing;component/Resources/StopPing.png";
            pictureButtonPingStop.Content = "停止Ping";
            pictureButtonPingStop.Command = this.StopPingCommand;
            this.sys.AppendButtons(pictureButtonPingStop);
        }

        /// <summary>
        /// Starts the periodic search that also refreshes each device's run time; it is enabled
        /// only while no search is running.
        /// </summary>
        public DelegateCommand StartCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // The flag is raised before the configuration is read, so the command disables
                    // itself at once and StopCommand becomes available.
                    this.isSearching = true;
                    string type = "CMGodData";
                    string key = "ConfigDialog" + MagnetID;
                    // Loads PC IP and exception time saved under the per-MagnetID key; a key
                    // missing from the saved list leaves the current Global value unchanged.
                    if (LocalDataManager.CheckLocalData(type, key))
                    {
                        var configDialogResult = LocalDataManager.FetchData<List<CommonInputResult>>(type, key);
                        var pcIpResult = configDialogResult.Where(x => x.Key.Equals("计算机IP")).FirstOrDefault();
                        if (pcIpResult != null)
                        {
                            GlobalInstance.PCIP = pcIpResult.Value;
                        }
                        var exceptionTimeResult = configDialogResult.Where(x => x.Key.Equals("异常时间（低于平均时间几分钟）")).FirstOrDefault();
                        if (exceptionTimeResult != null)
                        {
                            GlobalInstance.ExceptionTime = exceptionTimeResult.Value;
                        }
                    }
                    else
                    {
                        // With nothing saved, defaults are applied and written back, so the next
                        // search and the configuration step find the same two entries.
                        GlobalInstance.PCIP = "192.168.1.2";
                        GlobalInstance.ExceptionTime = "30";
                        List<CommonInputResult> configDialogResult = new List<CommonInputResult>();
                        configDialogResult.Add(new CommonInputResult { Key = "计算机IP", Value = GlobalInstance.PCIP });
                        configDialogResult.Add(new CommonInputResult { Key = "异常时间（低于平均时间几分钟）", Value = GlobalInstance.ExceptionTime });
                        LocalDataManager.StoreData(type, key, configDialogResult);
                    }

                    Task.Factory.StartNew(() =>
                        {
                            // Each round drops unreachable devices, refreshes run times, logs,
                            // runs discovery and then waits ten seconds.
                            while (isSearching)
                            {
                                List<DeviceModel> removeList = new List<DeviceModel>();
                                foreach (var device in GlobalInstance.DeviceList)
                                {
                                    // Unreachable devices are only collected during the
                                    // enumeration and removed afterwards on the UI thread, so the
                                    // list is not changed while it is being enumerated.
                                    if (!PingHelper.PingTest(device.IP, 200))
                                    {
                                        removeList.Add(device);
                                    }
                                }
                                this.WPFDispatcherInvoke(() =>
                                {
                                    foreach (var device in removeList)
                                    {
                                        GlobalInstance.DeviceList.Remove(device);
                                    }
                                });

                                // Only devices that answered the ping remain here; a failed
                                // run-time query leaves the previous RunTime text in place.
                                foreach (var device in GlobalInstance.DeviceList)
                                {
                                    var runTimeResult = new IPCLapiHelper(device.IP, GlobalInstance.Username, GlobalInstance.Password).GetRunTime();
                                    if (runTimeResult.Result)
                                    {
                                        // The reported run time is divided by 60 and shown in
                                        // minutes, e.g. 3600 becomes "60分钟".
                                        device.RunTime = $"{runTimeResult.Data.RunTime / 60}分钟";
                                    }
                                }
                                Singleton<MessengerHelper>.Instance.OutputToRun(this.MagnetID, new AtsOutputModel
                                {
                                    Message = $"{DateTime.Now}===设备搜索中==="
                                });
                                // A new delegate is created each round and stored in the field, so
                                // the one passed to the SDK stays referenced.
                                this.discoveryCallBack = new NETDEV_DISCOVERY_CALLBACK_PF(this.FunctionHelperInstance.DiscoveryCallBack);
                                // Here device is the field set in the constructor, not a foreach
                                // variable; those are scoped to their own loops.
                                var bLogic = new BussinessLogicFunc(device);
                                var ipSearchPrefix= GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf(".") + 1);
                                bLogic.DiscoveryDevice(ipSearchPrefix + "1", ipSearchPrefix + "255", this.discoveryCallBack);
                                // Pause between rounds; a stop request takes effect only once this
                                // sleep has ended.
                                Thread.Sleep(10000);
                            }
                        });
                }, () => { return !isSearching; });
            }
        }

        /// <summary>
        /// Ends either search loop by clearing the shared flag and logs the stop; it is enabled
        /// only while searching.
        /// </summary>
        public DelegateCommand StopCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    this.isSearching = false;
                    Singleton<MessengerHelper>.Instance.OutputToRun(this.MagnetID, new AtsOutputModel
                    {
                        Message = $"{DateTime.Now}===设备停止搜索==="
                    });
                }, () => { return isSearching; });
            }
        }

        /// <summary>
        /// Factory-resets each checked device in turn on the calling thread; it is enabled only
        /// while a search is running.
        /// </summary>
        public DelegateCommand ResetCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Any answer other than OK cancels the reset before any device is touched.
                    if (MessageLightDialog.ShowConfirm("确认将所选设备恢复出厂设置？") != MessageBoxResult.OK)
                    {
                        Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel
                        {
                            Message = "取消恢复出厂设置",
                            OutputColor = OutputColorType.Error
                        });
                        return;
                    }
                    // Checked devices are counted inside the loop, so with none checked the user
                    // still confirms first and only then sees the tip.
                    int checkedCount = 0;
                    foreach (var device in GlobalInstance.DeviceList)
                    {
                        if (device.IsChecked)
                        {
                            checkedCount += 1;
                            // Mode value 2 is passed unchanged to the reset request.
                            var result = new IPCLapiHelper(device.IP, GlobalInstance.Username, GlobalInstance.Password).FactoryReset(new FactoryResetInfo
                            {
                                Mode = 2
                            });
                            // A failure shows an error dialog for that device, marks its Remarks
                            // on the UI thread and moves on to the next checked device.
                            if (!result.Result)
                            {
                                string errMessage = "恢复出厂设置失败！-" + device.IP + "-" + device.Sn;
                                MessageLightDialog.ShowError(errMessage);
                                Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel
                                {
                                    Message = errMessage,
                                    OutputColor = OutputColorType.Error
                                });
                                this.WPFDispatcherBeginInvoke(() =>
                                {
                                    device.Remarks = "恢复出厂设置失败";
                                });
                                continue;
                            }
                            Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel
                            {
                                Message = "恢复出厂设置成功-" + device.IP + "-" + device.Sn,
                                OutputColor = OutputColorType.Pass
                            });
                        }
                    }
                    // With at least one checked device, the power-off tip appears whether or not
                    // every reset succeeded.
                    if (checkedCount == 0)
                    {
                        MessageLightDialog.ShowTip("请先勾选需要恢复出厂设置的设备！");
                        return;
                    }
                    MessageLightDialog.ShowTip("请立即将已恢复出厂设置的设备下电！");
                }, () => { return isSearching; });
            }
        }

        /// <summary>
        /// Opens the configuration dialog for this MagnetID; the first item of its result is read
        /// into a local and not used further.
        /// </summary>
        public DelegateCommand ConfigCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    var paramInput = FunctionHelperInstance.ConfigDialog(MagnetID).Item1;
                }, () =>
                {
                    return true;
                });
            }
        }

        /// <summary>
        /// Starts the periodic search without refreshing run times, after the same load-or-default
        /// configuration step as StartCommand.
        /// </summary>
        public DelegateCommand SearchCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    string type = "CMGodData";
                    string key = "ConfigDialog" + MagnetID;
                    if (LocalDataManager.CheckLocalData(type, key))
                    {
                        var configDialogResult = LocalDataManager.FetchData<List<CommonInputResult>>(type, key);
                        var pcIpResult = configDialogResult.Where(x => x.Key.Equals("计算机IP")).FirstOrDefault();
                        if (pcIpResult != null)
                        {
                            GlobalInstance.PCIP = pcIpResult.Value;
                        }
                        var exceptionTimeResult = configDialogResult.Where(x => x.Key.Equals("异常时间（低于平均时间几分钟）")).FirstOrDefault();
                        if (exceptionTimeResult != null)
                        {
                            GlobalInstance.ExceptionTime = exceptionTimeResult.Value;
                        }
                    }
                    else
                    {
                        GlobalInstance.PCIP = "192.168.1.2";
                        GlobalInstance.ExceptionTime = "30";
                        List<CommonInputResult> configDialogResult = new List<CommonInputResult>();
                        configDialogResult.Add(new CommonInputResult { Key = "计算机IP", Value = GlobalInstance.PCIP });
                        configDialogResult.Add(new CommonInputResult { Key = "异常时间（低于平均时间几分钟）", Value = GlobalInstance.ExceptionTime });
                        LocalDataManager.StoreData(type, key, configDialogResult);
                    }

                    // The flag is raised only after the configuration step here, so the command
                    // stays enabled until the step ends.
                    this.isSearching = true;
                    Task.Factory.StartNew(() =>
                    {
                        while (isSearching)
                        {
                            //删掉非活动设备
                            lock (GlobalInstance.SearchLock)
                            {
                                // Pruning runs under SearchLock, and the UI-thread removal call is
                                // made while the lock is still held.
                                List<DeviceModel> removeList = new List<DeviceModel>();
                                foreach (var device in GlobalInstance.DeviceList)
                                {
                                    if (!PingHelper.PingTest(device.IP, 200))
                                    {
                                        removeList.Add(device);
                                    }
                                }
                                this.WPFDispatcherInvoke(() =>
                                {
                                    foreach (var device in removeList)
                                    {
                                        GlobalInstance.DeviceList.Remove(device);
                                    }
                                });
                            }

                            // Clears the run output window each round, so it shows only the latest
                            // round's messages.
                            Singleton<MessengerHelper>.Instance.Clear(MagnetID, new AtsOutputModel
                            {
                                WindowsName = Singleton<MessengerHelper>.Instance.RunText
                            });
                            Singleton<MessengerHelper>.Instance.OutputToRun(this.MagnetID, new AtsOutputModel
                            {
                                Message = $"{DateTime.Now}===设备搜索中==="
                            });
                            this.discoveryCallBack = new NETDEV_DISCOVERY_CALLBACK_PF(this.FunctionHelperInstance.DiscoveryCallBack);
                            var bLogic = new BussinessLogicFunc(device);
                            // Same prefix rule as in StartCommand: the PC's last octet is replaced
                            // by the range 1 to 255.
                            var ipSearchPrefix = GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf(".") + 1);
                            bLogic.DiscoveryDevice(ipSearchPrefix + "1", ipSearchPrefix + "255", this.discoveryCallBack);
                            Thread.Sleep(10000);
                        }
                    });
                }, () => { return !isSearching; });
            }
        }

        /// <summary>
        /// 启动测试：系统初始化后，对设备列表中的设备并行执行测试树（初始化→恢复出厂设置）
        /// </summary>
        public DelegateCommand TestCommand
        {
            // Parallel testing starts only if SysInit leaves IsSysInit set; the command is enabled
            // while no test is running.
            get
            {
                return new DelegateCommand(() =>
                {
                    GlobalFunction.SysInit.Execute(this);
                    if (GlobalFunction.IsSysInit)
                    {
                        GlobalFunction.ParrarellTestStart.Execute(this);
                    }
                }, () => { return !GlobalFunction.IsTestRunning; });
            }
        }

        public DelegateCommand EditTestUnitCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Shows a not-yet-available tip on the UI thread; the command is always
                    // enabled.
                    this.WPFDispatcherInvoke(() =>
                    {
                        MessageLightDialog.ShowTip("功能暂未开放");
                    });
                }, () => { return true; });
            }
        }

        public DelegateCommand HelpCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Quick-start text pointing the user to configuration first, then search, then
                    // test, plus the expected network layout.
                    MessageLightDialog.ShowTip("首次使用，请点击【系统配置】确认参数\n设备参数定制请先点击【设备搜索】，搜索完成点击【启动测试】按钮开始测试\n组网：计算机——路由器——交换机——设备。");
                }, () => { return true; });
            }
        }

        public DelegateCommand ViewLogCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Opens the record viewer modally for the TPSName of the injected GlobalUnit.
                    new RecordViewerDialog(GlobalFunction.TPSName).ShowDialog();
                }, () =>
                {
                    return true;
                });
            }
        }

        public DelegateCommand CheckPassCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // The average is taken over every device in the list, then each device's
                    // IsChecked is overwritten by the pass result, replacing any earlier manual
                    // checks.
                    int average = RunTimeRule.Average(GlobalInstance.DeviceList.Select(x => x.RunTime).ToList());
                    foreach (var item in GlobalInstance.DeviceList)
                    {
                        item.IsChecked = RunTimeRule.IsPass(item.RunTime, average, GlobalInstance.ExceptionTime);
                    }
                }, () =>
                {
                    return true;
                });
            }
        }

        public DelegateCommand CheckFailCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Same average as in CheckPassCommand, so the two commands split the list
                    // identically: devices without an uptime and devices below the threshold are
                    // checked, and all others are cleared.
                    int average = RunTimeRule.Average(GlobalInstance.DeviceList.Select(x => x.RunTime).ToList());
                    foreach (var item in GlobalInstance.DeviceList)
                    {
                        // Sets IsChecked to the negation of the same pass test.
                        item.IsChecked = !RunTimeRule.IsPass(item.RunTime, average, GlobalInstance.ExceptionTime);
                    }
                }, () =>
                {
                    return true;
                });
            }
        }

        public DelegateCommand UnCheckCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Clears the check on every device in the list.
                    GlobalInstance.DeviceList.ForEach(x =>
                    {
                        x.IsChecked = false;
                    });
                }, () =>
                {
                    return true;
                });
            }
        }

        /// <summary>
        /// Starts a loop that pings checked devices until StopPingCommand clears pingFlag; it is
        /// enabled only while no ping loop runs.
        /// </summary>
        public DelegateCommand StartPingCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Set before the task starts, so the command disables itself and
                    // StopPingCommand becomes available at once.
                    this.pingFlag = true;
                    Task.Factory.StartNew(() =>
                    {
                        while (this.pingFlag)
                        {
                            // DeviceList is copied on the UI thread, where the search loop
                            // removes entries from it, and the copy is enumerated here.
                            List<DeviceModel> pingList = null;
                            this.WPFDispatcherInvoke(() =>
                            {
                                pingList = GlobalInstance.DeviceList.ToList();
                            });
                            // Only checked devices in the snapshot are pinged; devices added to
                            // the list after the copy wait for the next round.
                            foreach (var device in pingList)
                            {
                                if (device.IsChecked)
                                {
                                    // The ping result is discarded, so the loop only sends
                                    // traffic, with a 500 ms timeout per device.
                                    PingHelper.PingTest(device.IP, 500);
                                }
                            }
                            // 300 ms pause after every checked device has been pinged once in this
                            // round.
                            Thread.Sleep(300);
                        }
                    });
                }, () =>
                {
                    return !this.pingFlag;
                });
            }
        }

        public DelegateCommand StopPingCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // The loop reads the flag only at the top of a round, so the current round
                    // finishes before it stops.
                    this.pingFlag = false;
                }, () =>
                {
                    return this.pingFlag;
                });
            }
        }

        /// <summary>
        /// Shared by the ping start and stop commands and the background ping loop; it is
        /// independent of isSearching, so pinging and searching can run at the same time.
        /// </summary>
        private bool pingFlag = false;
    }
}
