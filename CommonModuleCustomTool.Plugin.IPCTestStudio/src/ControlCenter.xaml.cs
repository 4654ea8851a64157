/*
 * A WPF toolbar panel for an IPC test tool: the host calls one of four init methods, and each
 * fills the shared toolbar `sys` with its own buttons bound to the command properties below. The
 * commands read settings stored under keys built from MagnetID. They check the computer's address
 * with pings, then run network discovery through the device created in the constructor, or print a
 * sample label, ping checked devices in a background loop, or load a license file. MagnetID must
 * be set by an init method before any command runs, because every service property and settings
 * key is looked up by it. The two ping commands coordinate through the shared pingFlag.
 */
using CommonModuleCustomTool.Plugin.IPCConfigEditor;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using DevExpress.Mvvm.Native;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio
{
    /// <summary>
    /// 开启测试页面
    /// </summary>
    public partial class ControlCenter : UserControl, IUCFControl
    {
        /// <summary>
        /// Shared between StartPingCommand, StopPingCommand and the background ping loop: true
        /// keeps the loop running, and each command's can-execute check reads it, so only one of
        /// the two buttons is enabled at a time.
        /// </summary>
        private bool pingFlag;

        /// <summary>
        /// Holds the discovery delegate passed to the native SDK, so it stays reachable for as long
        /// as native code may call back into it.
        /// </summary>
        private NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;
        /// <summary>
        /// Device interface created once in the constructor; SearchCommand wraps it in
        /// BussinessLogicFunc for each discovery run.
        /// </summary>
        private IIPCDevice device;

        /// <summary>
        /// 唯一标记
        /// </summary>
        public string MagnetID { get; set; }

        /// <summary>
        /// 功能接口实例
        /// </summary>
        public FunctionHelper FunctionHelperInstance { get { return InjectHelper.GetInstance<FunctionHelper>(MagnetID); } }

        /// <summary>
        /// 功能接口实例
        /// </summary>
        public GlobalUnit GlobalFunction { get { return InjectHelper.GetInstance<GlobalUnit>(MagnetID); } }

        /// <summary>
        /// 全局变量
        /// </summary>
        public Global GlobalInstance { get { return InjectHelper.GetInstance<Global>(MagnetID); } }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ControlCenter()
        {
            // Setting DataContext to the control itself lets the XAML bind directly to the command
            // properties declared here.
            InitializeComponent();
            this.DataContext = this;
            // Uses the V3 API: the SDK is initiated here, before the device object is taken, so
            // that device is ready for later discovery calls.
            DeviceController controller = new DeviceController(ApiType.ApiType_V3);
            controller.GetSDKControl().SDK_Initiate();
            device = controller.GetIPCDevice();
        }


        /// <summary>
        /// 通用命令初始化
        /// </summary>
        public void BasicControlInit(string magnetID)
        {
            // Every init method sets MagnetID first, because GlobalFunction and the other service
            // properties resolve their instances by this key.
            MagnetID = magnetID;
            // All four init methods hide the toolbar's built-in log and system-init buttons and
            // add their own buttons in the order they are appended.
            sys.LogButtonVisibility = Visibility.Collapsed;
            sys.SysInitButtonVisibility = Visibility.Collapsed;
            // The "prepare" button runs the SysInit command from the shared GlobalUnit, which is
            // resolved through MagnetID set just above.
            PictrueButton perparePictrueButton = new PictrueButton();
            perparePictrueButton.ImagePath = "/CommonModuleCustomTool.Plugin.IPCTestStudio;component/Resources/One.png";
            perparePictrueButton.Content = "准备";
            perparePictrueButton.Command = GlobalFunction.SysInit;
            sys.AppendButtons(perparePictrueButton);

            // The "execute" button runs StartCommand, which is enabled only after system init and
            // while no test is running.
            PictrueButton configPictrueButton = new PictrueButton();
            configPictrueButton.ImagePath = "/CommonModuleCustomTool.Plugin.IPCTestStudio;component/Resources/Two.png";
            configPictrueButton.Content = "执行";
            configPictrueButton.Command = StartCommand;
            sys.AppendButtons(configPictrueButton);
        }

        /// <summary>
        /// 配置工具通用按钮初始化
        /// </summary>
        /// <param name="magnetID"></param>
        public void SysControlInit(string magnetID)
        {
            // Configuration-tool layout: its only added button opens license management.
            MagnetID = magnetID;
            sys.LogButtonVisibility = Visibility.Collapsed;
            sys.SysInitButtonVisibility = Visibility.Collapsed;
          
            PictrueButton configPictrueButton = new PictrueButton();
            configPictrueButton.ImagePath = "/CommonModuleCustomTool.Plugin.IPCTestStudio;component/Resources/Certificate.png";
            configPictrueButton.Content = "授权管理";
            configPictrueButton.Command = LicenseCommand;
            sys.AppendButtons(configPictrueButton);
        }

        /// <summary>
        /// 标签打印按钮初始化
        /// </summary>
        public void LabelPrintControlInit(string magnetID)
        {
            // Label-print layout: search for devices, print a test label, and open the print
            // settings dialog, in that order.
            MagnetID = magnetID;
            sys.LogButtonVisibility = Visibility.Collapsed;
            sys.SysInitButtonVisibility = Visibility.Collapsed;
            PictrueButton serachPictrueButton = new PictrueButton();
            serachPictrueButton.ImagePath = "/CommonModuleCustomTool.Plugin.IPCTestStudio;component/Resources/Search.png";
            serachPictrueButton.Content = "搜索";
            serachPictrueButton.Command = SearchCommand;
            sys.AppendButtons(serachPictrueButton);

            PictrueButton printPictrueButton = new PictrueButton();
            printPictrueButton.ImagePath = "/CommonModuleCustomTool.Plugin.IPCTestStudio;component/Resources/Print.png";
            printPictrueButton.Content = "打印测试";
            printPictrueButton.Command = PrintTestCommand;
            sys.AppendButtons(printPictrueButton);

            PictrueButton printConfigPictrueButton = new PictrueButton();
            // This icon is loaded from the shared plugin-controls assembly rather than from this
            // plugin's resources.
            printConfigPictrueButton.ImagePath = "/Torrolor.LANVATRA.Frame.PluginControls;component/Resources/Setting.png";
            printConfigPictrueButton.Content = "打印设置";
            printConfigPictrueButton.Command = SettingCommand;
            sys.AppendButtons(printConfigPictrueButton);
        }

        /// <summary>
        /// 调试工具通用按钮初始化
        /// </summary>
        public void DebugControlInit(string magnetID)
        {
            // Debug layout: bulk-check passed or failed devices, clear all checks, and start or
            // stop pinging the checked devices.
            MagnetID = magnetID;
            sys.LogButtonVisibility = Visibility.Collapsed;
            sys.SysInitButtonVisibility = Visibility.Collapsed;
            PictrueButton checkAllPictrueButton = new PictrueButton();
            checkAllPictrueButton.ImagePath = "/CommonModuleCustomTool.Plugin.IPCTestStudio;component/Resources/CheckPass.png";
            checkAllPictrueButton.Content = "批量勾选成功";
            checkAllPictrueButton.Command = CheckPassCommand;
            sys.AppendButtons(checkAllPictrueButton);

            PictrueButton checkFailPictrueButton = new PictrueButton();
            checkFailPictrueButton.ImagePath = "/CommonModuleCustomTool.Plugin.IPCTestStudio;component/Resources/CheckFail.png";
            checkFailPictrueButton.Content = "批量勾选失败";
            checkFailPictrueButton.Command = CheckFailCommand;
            sys.AppendButtons(checkFailPictrueButton);

            PictrueButton  cancelPictrueButton = new PictrueButton();
            cancelPictrueButton.ImagePath = "/CommonModuleCustomTool.Plugin.IPCTestStudio;component/Resources/UnCheck.png";
            cancelPictrueButton.Content = "清除勾选";
            cancelPictrueButton.Command = UnCheckCommand; 
            sys.AppendButtons(cancelPictrueButton);

            PictrueButton startPingPictrueButton = new PictrueButton();
            startPingPictrueButton.ImagePath = "/CommonModuleCustomTool.Plugin.IPCTestStudio;component/Resources/Ping.png";
            startPingPictrueButton.Content = "开始Ping勾选设备";
            startPingPictrueButton.Command = StartPingCommand;
            sys.AppendButtons(startPingPictrueButton);

            PictrueButton stopPingPictrueButton = new PictrueButton();
            stopPingPictrueButton.ImagePath = "/CommonModuleCustomTool.Plugin.IPCTestStudio;component/Resources/StopPing.png";
            stopPingPictrueButton.Content = "停止Ping";
            stopPingPictrueButton.Command = StopPingCommand;
            sys.AppendButtons(stopPingPictrueButton);
        }

        /// <summary>
        /// 执行命令；搜索设备，显示设备列表
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand StartCommand
        {
            get
            {
                // The action runs on the UI thread that invokes the command, so the dialogs it
                // opens are shown directly; it is enabled only when GlobalFunction reports system
                // init done and no test running.
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    #region 查询客户端IP
                    int index = 0;
                    // Settings are stored under the class "CMGodData" and a key suffixed with
                    // MagnetID, so each plugin instance keeps its own computer IP and tip style.
                    string dataClass = "CMGodData";
                    string keyWords = "ConfigDialog" + MagnetID;
                    // When stored settings exist, only the entries found are copied; a missing
                    // "计算机IP" or "异常设备提示" entry leaves the previous Global value as it is.
                    if (LocalDataManager.CheckLocalData(dataClass, keyWords))
                    {
                        List<CommonInputResult> resultList = LocalDataManager.FetchData<List<CommonInputResult>>(dataClass, keyWords);
                        CommonInputResult ipModel = resultList.Where(x => x.Key.Equals("计算机IP")).FirstOrDefault(); ;
                        if (ipModel != null)
                        {
                            GlobalInstance.PCIP = ipModel.Value;
                        }

                        CommonInputResult tipModel = resultList.Where(x => x.Key.Equals("异常设备提示")).FirstOrDefault(); ;
                        if (tipModel != null)
                        {
                            GlobalInstance.TipStyle = tipModel.Value;
                        }
                    }
                    else
                    {
                        // With no stored settings, a default IP and tip style are applied and
                        // saved immediately, so the next run takes the stored branch.
                        GlobalInstance.PCIP = "192.168.1.2";
                        GlobalInstance.TipStyle = "搜索完成后提示";
                        List<CommonInputResult> resultList = new List<CommonInputResult>();
                        resultList.Add(new CommonInputResult() { Key = "计算机IP", Value = GlobalInstance.PCIP });
                        resultList.Add(new CommonInputResult() { Key = "异常设备提示", Value = GlobalInstance.TipStyle });
                        LocalDataManager.StoreData(dataClass, keyWords, resultList);
                    }
                    // Up to two pings of 200 ms each; the loop breaks on the first success, so
                    // index ends at 0 or 1 on success and at 2 only when both attempts fail.
                    for (index = 0; index < 2; index++)
                    {
                        if (PingHelper.PingTest(GlobalInstance.PCIP, 200))
                        {
                            break;
                        }
                    }

                    // index == 2 means neither ping answered, so the user is told to check the
                    // client IP and nothing further runs.
                    if (index == 2)
                    {
                        MessageLightDialog.ShowTip("请点击【配置】按钮确认客户端IP是否正确!", "提示");
                        return;
                    }
                    #endregion

                    // Only the first tuple item, whether the dialog was confirmed, is used;
                    // cancelling stops before the search dialog opens.
                    bool result = FunctionHelperInstance.TargetNumberInputDialog(MagnetID).Item1;
                    if (!result)
                    {
                        return;
                    }

                    // The search dialog is modal and receives MagnetID so it works on the same
                    // per-instance services.
                    SearchDialog dialog = new SearchDialog(MagnetID);
                    dialog.ShowDialog();
                }, () => { return !GlobalFunction.IsTestRunning && GlobalFunction.IsSysInit; });
                // Each read of a command property builds a new DelegateCommand, so bindings get a
                // fresh instance whose can-execute lambda reads current state.
                return command;
            }
        }

        /// <summary>
        /// 配置命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand ConfigCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // Opens the general configuration dialog for this MagnetID; that dialog's
                    // stored results are what StartCommand and SearchCommand read back.
                    bool result = FunctionHelperInstance.ConfigDialog(MagnetID).Item1;
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// 配置命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand LabelCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // Opens the label configuration dialog for this MagnetID.
                    bool result = FunctionHelperInstance.LabelConfigDialog(MagnetID).Item1;
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// 授权管理
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand LicenseCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // Delegates to LicenseDialog, which shows the current license state and can
                    // replace the license file.
                    LicenseDialog();
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// 帮助命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand HelpCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // Shows fixed usage guidance: confirm system settings first, save a
                    // customisation scheme, then prepare and execute; the network must run
                    // computer, switch, device, with the firewall off.
                    MessageLightDialog.ShowTip("首次使用，请点击【系统配置】确认参数\n" +
                       "设备参数定制请先执行【客户定制】保存方案后，点击【准备】按钮选择需要的工序后点击【执行】按钮。\n" +
                       "组网：计算机——交换机——设备。\n特别说明：请确认防火墙已经关闭！！",
                       "提示");
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// 查看日志
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand ViewLogCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // The record viewer is opened for the TPSName held by GlobalUnit.
                    RecordViewerDialog dialog = new RecordViewerDialog(GlobalFunction.TPSName);
                    dialog.ShowDialog();
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// 本次通过命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand CheckPassCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // Checks exactly the devices whose result is Pass and unchecks all others, so
                    // an earlier selection is replaced rather than extended.
                    GlobalInstance.DeviceList.ForEach(x =>
                    {
                        x.IsChecked = (x.TestResult == TestResult.Pass) ? true : false;
                    });
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// 本次失败命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand CheckFailCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // Mirror of CheckPassCommand: checks only Fail results and clears every other
                    // device's check.
                    GlobalInstance.DeviceList.ForEach(x =>
                    {
                        x.IsChecked = (x.TestResult == TestResult.Fail) ? true : false;
                    });
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// 取消勾选命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand UnCheckCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // Clears the check on every device in the shared list; the checked set is what
                    // StartPingCommand pings.
                    GlobalInstance.DeviceList.ForEach(x =>
                    {
                        x.IsChecked = false;
                    });
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// 开始ping勾选设备命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand StartPingCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // The flag is set before the task starts, so the loop's first test sees true,
                    // and the can-execute lambda disables this command while pinging runs.
                    pingFlag = true;
                    Task.Factory.StartNew(() =>
                    {
                        // The loop re-reads pingFlag only between passes, so after StopPingCommand
                        // clears it, the current pass and its 300 ms sleep finish before the task
                        // ends.
                        while (pingFlag)
                        {
                            // IsChecked is read on each pass, so checking or unchecking a device
                            // changes what the next pass pings without restarting.
                            foreach (DeviceModel device in GlobalInstance.DeviceList)
                            {
                                if (device.IsChecked)
                                {
                                    // Each checked device gets one ping with a 500 ms timeout; the
                                    // result is discarded here, so any reporting happens inside
                                    // PingHelper.
                                    PingHelper.PingTest(device.IP, 500);
                                }
                            }
                            // Pause between passes: with three checked devices that all time out,
                            // one cycle takes about 3 × 500 + 300 = 1800 ms.
                            System.Threading.Thread.Sleep(300);
                        }
                    });
                }, () => { return !pingFlag; });
                return command;
            }
        }

        /// <summary>
        /// 结束ping命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand StopPingCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // Only clears the flag; the background loop notices it at its next while
                    // check.
                    pingFlag = false;
                }, () => { return pingFlag; });
                return command;
            }
        }
        /// <summary>
        /// 搜索设备命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand SearchCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // The whole search runs on a background task, so any UI change has to go
                    // through WPFDispatcherInvoke.
                    Task.Factory.StartNew(() =>
                    {
                        this.WPFDispatcherInvoke(() =>
                        {
                            // The device list is cleared on the UI thread before discovery, so
                            // results from an earlier search do not mix with the new ones.
                            GlobalInstance.DeviceList.Clear();
                        });
                        #region 查询客户端IP
                        int index = 0;
                        string dataClass = "CMGodData";
                        string keyWords = "ConfigDialog" + MagnetID;
                        // Same settings load-or-default step as in StartCommand, run here on the
                        // background thread.
                        if (LocalDataManager.CheckLocalData(dataClass, keyWords))
                        {
                            List<CommonInputResult> resultList = LocalDataManager.FetchData<List<CommonInputResult>>(dataClass, keyWords);
                            CommonInputResult ipModel = resultList.Where(x => x.Key.Equals("计算机IP")).FirstOrDefault(); ;
                            if (ipModel != null)
                            {
                                GlobalInstance.PCIP = ipModel.Value;
                            }

                            CommonInputResult tipModel = resultList.Where(x => x.Key.Equals("异常设备提示")).FirstOrDefault(); ;
                            if (tipModel != null)
                            {
                                GlobalInstance.TipStyle = tipModel.Value;
                            }
                        }
                        else
                        {
                            GlobalInstance.PCIP = "192.168.1.2";
                            GlobalInstance.TipStyle = "搜索完成后提示";
                            List<CommonInputResult> resultList = new List<CommonInputResult>();
                            resultList.Add(new CommonInputResult() { Key = "计算机IP", Value = GlobalInstance.PCIP });
                            resultList.Add(new CommonInputResult() { Key = "异常设备提示", Value = GlobalInstance.TipStyle });
                            LocalDataManager.StoreData(dataClass, keyWords, resultList);
                        }
                        // Two 200 ms pings, as in StartCommand; index reaches 2 only when both
                        // fail.
                        for (index = 0; index < 2; index++)
                        {
                            if (PingHelper.PingTest(GlobalInstance.PCIP, 200))
                            {
                                break;
                            }
                        }

                        if (index == 2)
                        {
                            // The tip must be shown through the dispatcher because this code is
                            // not on the UI thread; the return then ends the task without
                            // searching.
                            this.WPFDispatcherInvoke(() =>
                            {
                                MessageLightDialog.ShowTip("请点击【配置】按钮确认客户端IP是否正确!", "提示");
                            });
                            return;
                        }
                        #endregion

                        // Posts a timestamped "device searching" message to this MagnetID's run
                        // output before discovery starts.
                        Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel() { Message = string.Format("{0}===设备搜索中===", DateTime.Now) });
                        // The callback is FunctionHelper's DiscoveryCallBack, so discovered
                        // devices are handled there; it is stored in the field rather than a
                        // local.
                        discoveryCallBack = new NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF(FunctionHelperInstance.DiscoveryCallBack);
                        BussinessLogicFunc func = new BussinessLogicFunc(device);

                        // Keeps PCIP up to and including its last dot: for a.b.c.d the prefix is
                        // "a.b.c.", giving a range from a.b.c.1 to a.b.c.255; without a dot the
                        // prefix is empty and the range becomes "1" to "255".
                        string ip = GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf(".") + 1);
                        func.DiscoveryDevice(ip + "1", ip + "255", discoveryCallBack);
                    });
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// 打印测试命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand PrintTestCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    #region 查询配置信息
                    // Print settings are a separate entry, "PrintConfigDialog" plus MagnetID,
                    // written by the dialog that SettingCommand opens.
                    string dataClass = "CMGodData";
                    string keyWords = "PrintConfigDialog" + MagnetID;
                    // A printer and a template must both be stored; if either is missing, or no
                    // print settings exist, the user is told what to configure and nothing prints.
                    if (LocalDataManager.CheckLocalData(dataClass, keyWords))
                    {
                        List<CommonInputResult> resultList = LocalDataManager.FetchData<List<CommonInputResult>>(dataClass, keyWords);
                        CommonInputResult wrappaerModel = resultList.Where(x => x.Key.Equals("选择打印机")).FirstOrDefault(); ;
                        if (wrappaerModel != null)
                        {
                            GlobalInstance.Printer = wrappaerModel.Value;
                        }
                        else
                        {
                            MessageLightDialog.ShowTip("请先在打印配置中选择打印机", "提示");
                            return;
                        }

                        CommonInputResult modelModel = resultList.Where(x => x.Key.Equals("选择模板")).FirstOrDefault(); ;
                        if (modelModel != null)
                        {
                            GlobalInstance.Template = modelModel.Value;
                        }
                        else
                        {
                            MessageLightDialog.ShowTip("请先在打印配置中选择模板", "提示");
                            return;
                        }
                    }
                    else
                    {
                        MessageLightDialog.ShowTip("请先在打印配置中配置参数", "提示");
                        return;
                    }
                    #endregion

                    NiceLabelPrintHelper labelPtintHelper = new NiceLabelPrintHelper();
                    // Init is called before the data source is built and the label printed.
                    labelPtintHelper.Init();
                    // The label data is a fixed set of sample values, so this prints a test label
                    // only, not data from a real device.
                    DataTable dataTable = FunctionHelperInstance.GetPrintDataSource("109802TEST1234567890", "001122334455", "0000000000222222222255555", "12V,2A", "deviceName", "A");
                    // PrintLabel prints one copy (last argument 1); on failure the command returns
                    // silently and nothing is logged here.
                    if (!labelPtintHelper.PrintLabel(GlobalInstance.Printer, GlobalInstance.Template, dataTable, 1))
                    {
                        return;
                    }
                    // Only a successful print reaches this point, which logs a timestamped success
                    // line to this MagnetID's output.
                    Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, string.Format("{0}:打印测试成功。", DateTime.Now), false);
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// 配置命令
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand SettingCommand
        {
            get
            {
                DevExpress.Mvvm.DelegateCommand command = new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // Opens the print configuration dialog whose stored printer and template
                    // PrintTestCommand reads.
                    bool result = FunctionHelperInstance.PrintConfigDialog(MagnetID).Item1;
                }, () => { return true; });
                return command;
            }
        }

        /// <summary>
        /// Sends a message to this MagnetID's run output, prefixed with the time as HH:mm:ss and
        /// shown in red when isError is true.
        /// </summary>
        private void Output2Log(string msg, bool isError = false)
        {
            AtsOutputModel model = new AtsOutputModel();
            model.Message = DateTime.Now.ToString("HH:mm:ss") + ":" + msg;
            model.OutputColor = isError ? OutputColorType.Red : OutputColorType.Default;
            Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, model);
        }

        /// <summary>
        /// 授权管理
        /// </summary>
        public void LicenseDialog()
        {
            string licensePath = string.Empty;
            CommonInputDialog dialog = new CommonInputDialog("授权管理", "授权数据管理");
            // The row order matters: the code below fills rows by index 0 to 8 (file, host id,
            // state, holder, type, start, end, valid days, remaining days).
            List<CommonInputWindowModel> resultList = new List<CommonInputWindowModel>(){
                new CommonInputWindowModel("授权文件",CommonInputWindowControlType.FilePathSelect, string.Empty, string.Empty, true){Filter = "授权文件(*.utl)|*.utl"},
                new CommonInputWindowModel("本机标识",CommonInputWindowControlType.TextBox, Singleton<LicenseCache>.Instance.PcHardId, string.Empty, true){IsReadOnly = true},
                new CommonInputWindowModel("授权状态",CommonInputWindowControlType.Label, "未授权", string.Empty, true){TextBlockValue = "未授权"},
                new CommonInputWindowModel("授权对象",CommonInputWindowControlType.Label, "-", string.Empty, true){TextBlockValue = "-"},
                new CommonInputWindowModel("授权类型",CommonInputWindowControlType.Label, "-", string.Empty, true){TextBlockValue = "-"},
                new CommonInputWindowModel("起始时间",CommonInputWindowControlType.Label, "-", string.Empty, true){TextBlockValue = "-"},
                new CommonInputWindowModel("终止时间",CommonInputWindowControlType.Label, "-", string.Empty, true){TextBlockValue = "-"},
                new CommonInputWindowModel("有效天数",CommonInputWindowControlType.Label, "-", string.Empty, true){TextBlockValue = "-"},
                new CommonInputWindowModel("剩余天数",CommonInputWindowControlType.Label, "-", string.Empty, true){TextBlockValue = "-"},
            };
            //如果已经加载有授权信息，就使用当前授权文件编辑
            if (Singleton<LicenseCache>.Instance.UseLicense)
            {
                // Only when a license is already in use are the rows filled from the cached
                // license; otherwise they stay at "未授权" and "-".
                resultList[0].DefaultValue = Singleton<LicenseCache>.Instance.LicensePath;
                resultList[2].TextBlockValue = "已授权";
                resultList[3].TextBlockValue = Singleton<LicenseCache>.Instance.LicenseModel.Name;
                // SpecialLicense true is shown as a computer-bound license, false as a general
                // license.
                resultList[4].TextBlockValue = Singleton<LicenseCache>.Instance.LicenseModel.SpecialLicense ? "计算机绑定授权" : "通用授权";
                resultList[5].TextBlockValue = Singleton<LicenseCache>.Instance.LicenseModel.StartDate.ToString("yyyy年MM月dd日");
                resultList[6].TextBlockValue = Singleton<LicenseCache>.Instance.LicenseModel.EndDate.ToString("yyyy年MM月dd日");
                // Valid days is the whole-day span from start to end, for example an end 30 days
                // and some hours after the start shows "30天".
                resultList[7].TextBlockValue = string.Format("{0}天", Singleton<LicenseCache>.Instance.LicenseModel.EndDate.Subtract(Singleton<LicenseCache>.Instance.LicenseModel.StartDate).Days);
                // Remaining days is measured from now to the end date and uses TimeSpan.Days,
                // which drops the partial day, so 2.9 days left shows "2天".
                resultList[8].TextBlockValue = string.Format("{0}天", Singleton<LicenseCache>.Instance.LicenseModel.EndDate.Subtract(DateTime.Now).Days);
            }
            dialog.InitSource(resultList, false);
            // Only a confirmed dialog changes anything; cancelling leaves the current license
            // untouched.
            if (dialog.ShowDialog() == true)
            {
                // The chosen path is trimmed and upper-cased before loading; it is read from the
                // "授权文件" row of the dialog results.
                licensePath = dialog.ResultList.Where(x => x.Key.Equals("授权文件")).FirstOrDefault().Value.Trim().ToUpper();
                // A new LicenseCache instance validates the file, so the shared Singleton cache is
                // not changed by this dialog.
                LicenseCache LicenseCache = new LicenseCache();
                Tuple<bool, string> resultTuple = LicenseCache.LoadLicense(licensePath);
                if (resultTuple.Item1 == true)
                {
                    // A valid file is copied over the instance's LicensePath with overwrite on;
                    // the user is asked to reopen the module so the new license takes effect.
                    File.Copy(licensePath, LicenseCache.LicensePath, true);
                    MessageLightDialog.ShowTip("授权文件已经应用，请重新打开本模块已应用", "提示");
                }
                else
                {
                    // An invalid file is rejected with the reason returned as the second tuple
                    // item, and nothing is copied.
                    MessageLightDialog.ShowTip("非法授权文件：\n" + resultTuple.Item2, "提示");
                }
            }
        }
    }
}
