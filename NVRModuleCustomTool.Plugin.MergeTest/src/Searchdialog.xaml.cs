/*
 * Runs a WPF dialog that searches the PC's subnet for devices until the found count meets a
 * configured target, then starts a parallel test. When the dialog loads, one background task runs
 * the search loop, clearing the shared device list and starting a new discovery round every five
 * seconds. A second task checks that loop once a second, prints an elapsed-seconds counter, and
 * closes the dialog with DialogResult true when the loop returns "ok". The loop, the dispatcher
 * callbacks and the Closing handler share isExcute and testStartFlag. Per-magnet services are
 * looked up by MagnetID, so it must be set before any of them is read.
 */
using System;
using System.Windows;
using static Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.API;
using System.Threading;
using Torrolor.LANVATRA.Frame.Utility;
using System.Threading.Tasks;
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Models;

namespace NVRModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// Interaction logic for SearchDialog.xaml
    /// </summary>
    public partial class SearchDialog : DialogLight
    {
        /// <summary>
        /// Set to false when the watcher task starts and to true on each path by which the watcher
        /// ends.
        /// </summary>
        private bool IsFinished;
        /// <summary>
        /// Held in a field so the delegate passed to the discovery call stays reachable between
        /// rounds.
        /// </summary>
        private NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;
        private IIPCDevice device;
        /// <summary>
        /// Keeps the search loop running; the loop, the confirmation callbacks and
        /// DialogLight_Closing all write it.
        /// </summary>
        private bool isExcute;
        /// <summary>
        /// Becomes true only when the search ends in a way that should start the test; it is read
        /// after the loop ends.
        /// </summary>
        private bool testStartFlag;
        /// <summary>
        /// Gets or sets the magnet identifier.
        /// 磁贴唯一标识
        /// </summary>
        /// <value>
        /// The magnet identifier.
        /// </value>
        public string MagnetID { get; set; }
        /// <summary>
        /// Gets the function helper instance.
        /// 按照磁贴唯一标识获取实例化的 function方法
        /// </summary>
        /// <value>
        /// The function helper instance.
        /// </value>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                // Each read resolves the instance again through InjectHelper, keyed by the current
                // MagnetID.
                return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
            }
        }
        /// <summary>
        /// Gets the global function.
        /// 按照磁贴唯一标识获取实例化的 Global实例化类
        /// </summary>
        /// <value>
        /// The global function.
        /// </value>
        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(MagnetID);
            }
        }
        /// <summary>
        /// Gets the global instance.
        /// 按照磁贴唯一标识获取实例化的 Global类
        /// </summary>
        /// <value>
        /// The global instance.
        /// </value>
        public Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchDialog"/> class.
        /// </summary>
        /// <param name="magnetID">The magnet identifier.</param>
        public SearchDialog(string magnetID)
        {
            // Assigned first so the injected properties can resolve during the rest of
            // construction and loading.
            this.MagnetID = magnetID;
            InitializeComponent();
            // The SDK is initiated for the NVR API type, and the device it returns is used by
            // every discovery round.
            DeviceController deviceController = new DeviceController(ApiType.NVR);
            deviceController.GetSDKControl().SDK_Initiate();
            device=deviceController.GetIPCDevice();

            // The search starts on Loaded rather than here, so the window exists before the
            // background code closes it or dispatches to it.
            this.Loaded += SearchDialog_Loaded;
        }
        /// <summary>
        /// Searchs the dialog loaded.
        /// 加载后进行初始化和发现设备
        /// </summary>
        private void SearchDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Returns "ok" when the loop ends normally, null after a failed device check, or an
            // exception message.
            Task<string> _task = Task.Run(() =>
            {
                try
                {
                    isExcute = true;
                    testStartFlag = false;
                    DateTime startTime = DateTime.Now;
                    this.WPFDispatcherInvoke(() =>
                    {
                        GlobalInstance.DeviceList.Clear();
                    });
                    //未发现的设备搜索间隔时间
                    DateTime destime = DateTime.Now.AddSeconds(-100);
                    while (isExcute)
                    {
                        // In the "check now" tip style, every pass runs a device check, and a
                        // failure closes the dialog and ends the task.
                        if (GlobalInstance.TipStyle.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTipNow")))
                        {
                            //搜索设备实时检测状态
                            if (!FunctionHelperInstance.DeviceCheck())
                            {
                                this.WPFDispatcherInvoke(() =>
                                {
                                    testStartFlag = false;
                                    this.Close();
                                });
                                return null;
                            }
                        }
                        // An exact match ends the search and starts the test without asking the
                        // user.
                        if (GlobalInstance.DeviceList.Count == GlobalInstance.DeviceNumber)
                        {
                            testStartFlag = true;
                            isExcute = false;
                            break;
                        }
                        // Finding more devices than the target stops the loop, and the test starts
                        // only if the user confirms with OK.
                        if (GlobalInstance.DeviceList.Count > GlobalInstance.DeviceNumber)
                        {
                            isExcute = false;
                            this.WPFDispatcherInvoke(() =>
                            {
                                if (MessageLightDialog.ShowConfirm(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTipNow") + GlobalInstance.DeviceList.Count.ToString() + "\r" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SearchingDeviceTargetNum") + GlobalInstance.DeviceNumber.ToString() + "\r" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SearchingDeviceTip2"), ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Hint"), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                                {
                                    testStartFlag = true;
                                }
                            });
                        }
                        else if ((DateTime.Now - startTime).TotalSeconds >= GlobalInstance.SearchTime)
                        {
                            isExcute = false;
                            this.WPFDispatcherInvoke(() =>
                            {
                                if (MessageLightDialog.ShowConfirm(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTipNow") + GlobalInstance.DeviceList.Count.ToString() + "\r" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SearchingDeviceTargetNum") + GlobalInstance.DeviceNumber.ToString() + "\r" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SearchingDeviceTip1"), ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.Hint"), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                                {
                                    startTime = DateTime.Now;
                                    isExcute = true;
                                }
                            });
                        }
                        // Until the test is approved, each pass either starts a new discovery
                        // round or prints a progress line and sleeps 500 ms.
                        if (!testStartFlag)
                        {
                            // Rounds are at least 5 s apart, so at 500 ms per waiting pass there
                            // are roughly ten progress lines between rounds.
                            if ((DateTime.Now - destime).TotalSeconds > 5)
                            {
                                destime = DateTime.Now;
                                this.WPFDispatcherInvoke(() =>
                                {
                                    // Clearing the list at the start of each round restarts the
                                    // count that is compared with DeviceNumber.
                                    GlobalInstance.DeviceList.Clear();
                                });
                                MessengerHelper.Instance.Clear(MagnetID, new AtsOutputModel { WindowsName = MessengerHelper.Instance.RunText });
                                MessengerHelper.Instance.OutputToRun(MagnetID, new AtsOutputModel { Message = string.Format("{0}=== ", DateTime.Now) + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.StartSearchDevice") + "===" });
                                //设备在线发现
                                discoveryCallBack = FunctionHelperInstance.DiscoveryCallBack;
                                var o = new BussinessLogicFunc(device);
                                string ip1 = GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf(".") + 1);
                                o.DiscoveryDevice(ip1 + "1", ip1 + "255", discoveryCallBack);
                            }
                            else
                            {
                                MessengerHelper.Instance.OutputToRun(MagnetID, new AtsOutputModel { Message = string.Format("{0}--", DateTime.Now) + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SearchingDeviceNow") });
                                Thread.Sleep(500);
                            }
                        }

                    }
                    // In the "check after" tip style, a single device check runs once the loop has
                    // ended, and it exits the same way as the per-pass check.
                    if (GlobalInstance.TipStyle.Equals(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.abnormalDeviceTipAfter")))
                    {
                        //搜索完成过后检测
                        if (!FunctionHelperInstance.DeviceCheck())
                        {
                            this.WPFDispatcherInvoke(() =>
                            {
                                testStartFlag = false;
                                this.Close();
                            });
                            return null;
                        }
                    }
                    // The test command runs on the UI thread and receives this dialog as its
                    // parameter.
                    if (testStartFlag)
                    {
                        //进入测试界面，开始测试
                        this.WPFDispatcherInvoke(() =>
                        {
                            GlobalFunction.ParrarellTestStart.Execute(this);
                        });
                    }
                    return "ok";
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            });

            // The watcher runs separately from the search, so progress output continues while the
            // search sleeps or waits on prompts.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    bool toggle = true; ;
                    IsFinished = false;
                    int timeout = 0;
                    // Polls once a second; timeout counts those polls, and toggle alternates the
                    // output colour on each line.
                    while (!_task.IsCompleted)
                    {
                        Thread.Sleep(1000);
                        timeout++;
                        OutputControl.OutputToRun(DateTime.Now.ToString("HH:mm:ss") + ":" + ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SearchingDeviceNowWaitting") + string.Format("{0}(s)", timeout), toggle ? OutputColorType.Command : OutputColorType.ConsoleFgColorChanged);
                        toggle = !toggle;
                    }
                    // The search task returns "ok" on every normal path and null on early exits
                    // after a failed device check, which have already closed the dialog; any
                    // other string is an exception message.
                    if (_task.Result == null)
                    {
                        IsFinished = true;
                    }
                    else if (_task.Result.ToLower().Equals("ok"))
                    {
                        IsFinished = true;
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            DialogResult = true;
                            this.Close();
                        });
                    }
                    else
                    {
                        // Any other result is an exception message, which is printed without
                        // closing the dialog.
                        OutputControl.OutputToRun(DateTime.Now.ToString("HH:mm:ss") + ":" + _task.Result, OutputColorType.Error);
                        IsFinished = true;
                    }
                }
                catch (Exception ex)
                {
                    LoggerHelper.DefaultLogger.Error(ex);
                    OutputControl.OutputToRun(string.Format("{0}:Exception!!{1}", DateTime.Now.ToString("HH:mm:ss"), ex), OutputColorType.Error);
                    IsFinished = true;
                }
            });
        }
        /// <summary>
        /// Dialogs the light closing.
        /// 窗口关闭时间处理，未发现设备超出指定时间关闭窗口停止发现设备
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void DialogLight_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The loop sees this flag only at its next check, so the current sleep or discovery
            // call finishes first.
            isExcute = false;
        }
    }
}
