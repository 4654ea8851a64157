/*
 * Runs device discovery in the background as soon as the dialog loads, then starts the parallel
 * test through GlobalFunction.ParrarellTestStart once the device count fits the target. The
 * constructor initialises the SDK and gets the IPC device used for each discovery round. Loaded
 * starts a search task that returns null when a DeviceCheck fails, "ok" when the loop ends, or an
 * exception message. A second task prints a progress line each second until the search task
 * completes, then acts on its result. isExcute is shared by the loop, the confirm prompts and
 * Closing. testStartFlag decides whether the test is launched.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using System.Windows.Threading;
using System.Threading;

using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio
{
    /// <summary>
    /// SearchDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SearchDialog : DialogLight
    {
        /// <summary>
        /// 当前对象的唯一标识
        /// </summary>
        public string MagnetID { get; set; }

        /// <summary>
        /// Each access resolves the instance again from InjectHelper, keyed by MagnetID.
        /// </summary>
        public Functions.FunctionHelper FunctionHelperInstance { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<Functions.FunctionHelper>(MagnetID); } }

        public Functions.Global GlobalInstance { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<Functions.Global>(MagnetID); } }

        public GlobalUnit GlobalFunction { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<GlobalUnit>(MagnetID); } }

        private bool IsFinished = false;

        /// <summary>
        /// Kept in a field, so the delegate handed to the SDK stays referenced after
        /// DiscoveryDevice returns.
        /// </summary>
        private Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;

        private Torrolor.LANVATRA.DeviceCommunication.Model.IIPCDevice device;

        /// <summary>
        /// Keeps the search loop running. It is cleared on an exact count, on an over-count, on a
        /// timeout and by Closing. A confirmed "continue searching" sets it again.
        /// </summary>
        private bool isExcute;

        /// <summary>
        /// True once the test should start. While false, the loop keeps running discovery rounds.
        /// </summary>
        private bool testStartFlag;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="magnetID"></param>
        public SearchDialog(string magnetID)
        {
            this.MagnetID = magnetID;
            InitializeComponent();

            //搜索模式初始化
            DeviceController controller = new DeviceController(Torrolor.LANVATRA.DeviceCommunication.Model.ApiType.IpcApi);
            // The SDK is initiated before the IPC device is taken from the controller.
            controller.GetSDKControl().SDK_Initiate();
            device = controller.GetIPCDevice();
            this.Loaded += SearchDialog_Loaded;
        }


        /// <summary>
        /// 搜索框出现后马上进行循环搜索，直到搜索到的设备数达到目标数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchDialog_Loaded(object sender, RoutedEventArgs e)
        {
            var ts = Task.Run<string>(() =>
            {
                try
                {
                    isExcute = true;
                    testStartFlag = false;
                    var TimessStart = DateTime.Now;
                    this.WPFDispatcherInvoke(() =>
                    {
                        GlobalInstance.DeviceList.Clear();

                    });
                    var time = DateTime.Now;
                    // Backdated by 100 seconds, so the first pass already counts as more than 5
                    // seconds since the last round and discovers at once.
                    time = time.AddSeconds(-100);
                    while (isExcute)
                    {
                        //立即告警
                        if(GlobalInstance.TipStyle.Equals("立即告警")&& !FunctionHelperInstance.DeviceCheck())
                        {
                            this.WPFDispatcherInvoke(() =>
                            {
                                testStartFlag = false;
                                this.Close();               
                            });
                            return null;
                        }

                        // An exact match ends the loop with the test flagged to start.
                        if (GlobalInstance.DeviceList.Count == GlobalInstance.DeviceNumber)
                        {
                            testStartFlag = true;
                            isExcute = false;
                            break;
                        }

                        //状态变化
                        else if (GlobalInstance.DeviceList.Count > GlobalInstance.DeviceNumber)
                        {
                            isExcute = false;
                            this.WPFDispatcherInvoke(() =>
                            {
                                if (MessageLightDialog.ShowConfirm(string.Format("搜索到{0}台设备，超过目标设备数量{1}台，请确认是否继续升级/配置导入！", GlobalInstance.DeviceList.Count, GlobalInstance.DeviceNumber), "提示", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                                {
                                    testStartFlag = true;
                                }
                            });
                        }
                        else if ((DateTime.Now - TimessStart).TotalSeconds >= GlobalInstance.SearchTime)
                        {
                            isExcute = false;
                            this.WPFDispatcherInvoke(() =>
                            {
                                if (MessageLightDialog.ShowConfirm(string.Format("搜索到{0}台设备，少于目标设备数量{1}台，请确认是否继续搜索！", GlobalInstance.DeviceList.Count, GlobalInstance.DeviceNumber), "提示", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                                {
                                    TimessStart = DateTime.Now;
                                    isExcute = true;
                                }
                            });
                        }
                        // While the test is not flagged, a new round runs once more than 5 seconds
                        // have passed. It clears DeviceList and rediscovers, so each count comes
                        // from a fresh round. Otherwise the pass logs progress and waits 500 ms.
                        if (testStartFlag == false)
                        {
                            if ((DateTime.Now - time).TotalSeconds > 5)
                            {
                                time = DateTime.Now;
                                this.WPFDispatcherInvoke(() =>
                                {
                                    GlobalInstance.DeviceList.Clear();
                                });
                                MessengerHelper.Instance.Clear(MagnetID, new AtsOutputModel { WindowsName = MessengerHelper.Instance.RunText });
                                MessengerHelper.Instance.OutputToRun(MagnetID, new AtsOutputModel { Message = string.Format("{0}===开始搜索设备===", DateTime.Now) });
                                discoveryCallBack = new Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF(new Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF(FunctionHelperInstance.DiscoveryCallBack));
                                var bus = new BussinessLogicFunc(device);
                                // Keeps PCIP up to and including its last dot, so the scan covers
                                // host numbers 1 to 255 of the PC's subnet.
                                string ip = GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf(".") + 1);
                                bus.DiscoveryDevice(ip + "1", ip + "255", discoveryCallBack);


                            }
                            else
                            {
                                MessengerHelper.Instance.OutputToRun(MagnetID, new AtsOutputModel { Message = string.Format("{0}--正在搜索设备请稍后....", DateTime.Now) });
                                Thread.Sleep(500);
                            }

                        }
                    }
                    //如果启用了搜索完成的话，需要在这里在进行一次判断
                    if (GlobalInstance.TipStyle.Equals("搜索完成后提示") && !FunctionHelperInstance.DeviceCheck())
                    {
                        this.WPFDispatcherInvoke(() =>
                        {
                            testStartFlag = false;
                            this.Close();
                        });
                        return null;
                    }

                    if (testStartFlag)
                    {
                        this.WPFDispatcherInvoke(() =>
                        {
                            GlobalFunction.ParrarellTestStart.Execute(this);
                        });
                    }
                    // Reached whether or not the test was started, so the monitor task closes the
                    // dialog with DialogResult true in both cases.
                    return "ok";
                }
                catch (Exception ex)
                {
                    // The exception message becomes the result, and the monitor task prints it as
                    // an error.
                    return ex.Message;
                }
            });
            Task.Factory.StartNew(() =>
             {
                 try
                 {
                     bool flag = true;
                     
                     IsFinished = false;
                     int i = 0; 
                     // Polls once per second, so i is roughly the elapsed seconds. flag alternates
                     // the output colour on each line.
                     while (!ts.IsCompleted)
                     {
                         Thread.Sleep(1000);
                         i++;
                         OutputControl.OutputToRun(string.Format("{0}:正在搜索设备，请稍后......已耗时{1}秒",DateTime.Now.ToString("HH:mm:ss"), i),flag ? OutputColorType.Normal:OutputColorType.Primary );
                         flag = !flag;
                     }                    
                     // A null result means the search task has already closed the dialog itself.
                     if (ts.Result == null)
                     {
                         IsFinished = true;
                     }
                     else if (ts.Result.ToLower().Equals("ok"))
                     {
                         IsFinished = true;
                         // DialogResult and Close have to run on the UI dispatcher, since this is
                         // a background task.
                         Application.Current.Dispatcher.Invoke(() =>
                         {
                            
                            this.DialogResult = true;
                            this.Close();
                         });
                     }
                     else
                     {
                         OutputControl.OutputToRun(DateTime.Now.ToString("HH:mm:ss") + ":" +ts.Result , Torrolor.LANVATRA.Frame.Models.OutputColorType.Error);
                         IsFinished = true;
                     }
                 }
                 catch (Exception ex)
                 {
                     Torrolor.LANVATRA.Frame.Utility.LoggerHelper.DefaultLogger.Error(ex);
                     OutputControl.OutputToRun(string.Format("{0}:异常!!{1}",DateTime.Now.ToString("HH:mm:ss"), ex), Torrolor.LANVATRA.Frame.Models.OutputColorType.Error);
                     IsFinished = true;
                 }
             });
        }


        /// <summary>
        /// 关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DialogLight_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only stops the loop at its next check. A running sleep, discovery call or open
            // prompt finishes first.
            isExcute = false;
            
        }
    }
}
