/*
 * Shows a dialog that repeats device discovery across the PC's subnet until
 * GlobalInstance.DeviceList holds GlobalInstance.DeviceNumber entries, then starts the parallel
 * test. The constructor initializes the SDKV3 SDK and gets an IPC device for discovery. Loaded
 * starts a search task and a second task that polls it every second, prints progress and closes
 * the dialog with DialogResult true when the search returns "ok". The flags isExcute and
 * testStartFlag are shared by the search loop, the confirm prompts run through the dispatcher and
 * the Closing handler, which clears isExcute. Discovered devices reach the list through
 * FunctionHelper.DiscoveryCallBack.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using static Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace NVRModuleCustomTool.Plugin.TestStudio
{
    /// <summary>
    /// SearchDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SearchDialog : DialogLight
    {
        /// <summary>
        /// Keys every InjectHelper lookup in this dialog; it is assigned before
        /// InitializeComponent.
        /// </summary>
        public string MagnetID { get; set; }

        /// <summary>
        /// 功能助手实例
        /// </summary>
        public Functions.FunctionHelper FunctionHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<Functions.FunctionHelper>(MagnetID);
            }
        }

        /// <summary>
        /// 流程控制实例
        /// </summary>
        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(MagnetID);
            }
        }

        /// <summary>
        /// Global实例
        /// </summary>
        public Functions.Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Functions.Global>(MagnetID);
            }
        }

        /// <summary>
        /// 是否完成
        /// </summary>
        private bool IsFinished = false;

        /// <summary>
        /// 是否继续执行任务
        /// </summary>
        private bool isExcute = false;
        /// <summary>
        /// 任务开始标志
        /// </summary>
        private bool testStartFlag = false;
        /// <summary>
        /// Holding the callback delegate in a field keeps it referenced for the dialog's lifetime
        /// while the SDK may call it.
        /// </summary>
        private NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;

        /// <summary>
        /// The same device object is wrapped in a new BussinessLogicFunc for each discovery round.
        /// </summary>
        private Torrolor.LANVATRA.DeviceCommunication.Model.IIPCDevice device;
        public SearchDialog(string magnetID)
        {
            MagnetID = magnetID;
            InitializeComponent();

            // The SDK is initiated every time a dialog is constructed.
            DeviceController dc1 = new DeviceController(ApiType.SDKV3);
            ISDKControl dev_cont1 = dc1.GetSDKControl();
            dev_cont1.SDK_Initiate();

            device = dc1.GetIPCDevice();
            Loaded += SearchDialog_Loaded;
        }

        private void SearchDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Returns "ok" when the loop ends normally, null after a failed device check has
            // closed the dialog, or the exception message on failure.
            var task = Task<string>.Run(() =>
            {
                try
                {
                    isExcute = true;
                    testStartFlag = false;
                    DateTime startTime = DateTime.Now;
                    this.WPFDispatcherInvoke(new Action(() =>
                    {
                        // The shared list is cleared on the UI thread before the search begins.
                        GlobalInstance.DeviceList.Clear();
                    }));
                    // lastTime starts 100 seconds in the past, so the first pass of the loop
                    // passes the more-than-5-seconds check and discovers at once.
                    DateTime lastTime = DateTime.Now.AddSeconds(-100);
                    while (isExcute)
                    {

                        // With TipStyle "立即告警", DeviceCheck runs on every pass; a failure closes
                        // the dialog and returns null.
                        if (GlobalInstance.TipStyle.Equals("立即告警"))
                        {
                            if (!FunctionHelperInstance.DeviceCheck())
                            {
                                this.WPFDispatcherInvoke(new Action(() =>
                                {
                                    testStartFlag = false;
                                    this.Close();
                                }));
                                return null;
                            }
                        }
                        // An exact count ends the loop with the test allowed to start.
                        if (GlobalInstance.DeviceList.Count == GlobalInstance.DeviceNumber)
                        {
                          
                            testStartFlag = true;
                            isExcute = false;
                            break;
                        }
                        else if (GlobalInstance.DeviceList.Count > GlobalInstance.DeviceNumber)
                        {
                            // With too many devices, the loop stops, and the test starts only if
                            // the operator confirms with OK.
                            isExcute = false;
                            this.WPFDispatcherInvoke(new Action(() =>
                            {
                                string msg = string.Format("搜索到{0}台设备，超过目标设备数量{1}台，请确认是否继续升级/配置导入！", GlobalInstance.DeviceList.Count, GlobalInstance.DeviceNumber);
                                MessageBoxResult result = MessageLightDialog.ShowConfirm(msg, "提示");
                                if (result == MessageBoxResult.OK)
                                {
                                    testStartFlag = true;
                                }
                            }));
                        }
                        else
                        {
                            // With too few devices, after SearchTime seconds the operator is
                            // asked; OK resets startTime and isExcute for another full period. For
                            // example, with SearchTime 60 and 3 of 4 found at 60 s, the prompt
                            // appears.
                            if ((DateTime.Now - startTime).TotalSeconds >= GlobalInstance.SearchTime)
                            {
                                isExcute = false;
                                this.WPFDispatcherInvoke(new Action(() =>
                                {
                                    string msg = string.Format("搜索到{0}台设备，少于目标设备数量{1}台，请确认是否继续搜索！", GlobalInstance.DeviceList.Count, GlobalInstance.DeviceNumber);
                                    MessageBoxResult result = MessageLightDialog.ShowConfirm(msg, "提示");
                                    if (result == MessageBoxResult.OK)
                                    {
                                        startTime = DateTime.Now;
                                        isExcute = true;
                                    }
                                }));
                            }
                        }
                        // Until starting is allowed, a new discovery round runs when more than 5
                        // seconds have passed; otherwise a progress line is printed and the thread
                        // sleeps 500 ms.
                        if (testStartFlag==false)
                        {

                            if ((DateTime.Now - lastTime).TotalSeconds > 5)
                            {
                                lastTime = DateTime.Now;
                                this.WPFDispatcherInvoke(new Action(() =>
                                {
                                    // Clearing before each round makes the count reflect only the
                                    // latest discovery.
                                    GlobalInstance.DeviceList.Clear();
                                }));
                                // The run output window is cleared and then marked with the start
                                // of a new search.
                                Singleton<MessengerHelper>.Instance.Clear(MagnetID, new AtsOutputModel() { WindowsName = Singleton<MessengerHelper>.Instance.RunText });
                                Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel() { Message = string.Format("{0}===开始搜索设备===", DateTime.Now) });

                                discoveryCallBack = new NETDEV_DISCOVERY_CALLBACK_PF(FunctionHelperInstance.DiscoveryCallBack);
                                BussinessLogicFunc businessFunc = new BussinessLogicFunc(device);

                                string pcip = GlobalInstance.PCIP.Substring(0, GlobalInstance.PCIP.LastIndexOf(".") + 1);
                                // The returned result is not inspected; found devices arrive
                                // through the callback.
                                ResultModel<string> result = businessFunc.DiscoveryDevice(pcip + "1", pcip + "255", discoveryCallBack);
                            }
                            else
                            {
                            Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel() { Message = string.Format("{0}--正在搜索设备请稍后....", DateTime.Now) });
                                Thread.Sleep(500);

                            }
                         



                        }
                     

                       
                    }
                    // With TipStyle "搜索完成后提示", DeviceCheck runs once after the loop, with the same
                    // close-and-null outcome on failure.
                    if (GlobalInstance.TipStyle.Equals("搜索完成后提示"))
                    {
                        if (!FunctionHelperInstance.DeviceCheck())
                        {
                            this.WPFDispatcherInvoke(new Action(() =>
                            {
                                testStartFlag = false;
                                this.Close();
                            }));
                            return null;
                        }
                    }
                    // ParrarellTestStart is executed on the UI thread with the dialog as its
                    // parameter, only when testStartFlag is set.
                    if(testStartFlag)
                    {
                        this.WPFDispatcherInvoke(new Action(() =>
                        {
                            GlobalFunction.ParrarellTestStart.Execute(this);
                        }));
                    }
                    return "ok";
                }
                catch (Exception ex)
                {
                    // Any exception becomes the returned string, which the monitor prints in red.
                    return ex.Message;
                }

            });

            // Watches the search task so the dialog can report progress and close itself once the
            // task is done.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    bool flag = true;
                    IsFinished = false;
                    int i = 0;
                    // The counter advances once per 1-second sleep, so it shows about how many
                    // seconds have passed, and the line colour alternates black and blue.
                    while (!task.IsCompleted)
                    {
                        System.Threading.Thread.Sleep(1000);
                        i++;
                        OutputControl.OutputToRun(string.Format("{0}:正在搜索设备，请稍后......已耗时{1}秒", DateTime.Now.ToString("HH:mm:ss"), i), flag ? Torrolor.LANVATRA.Frame.Models.OutputColorType.Black : Torrolor.LANVATRA.Frame.Models.OutputColorType.Blue);
                        flag = !flag;
                    }
                    // task.Result is null when the device check has already closed the dialog.
                    if (task.Result == null)
                    {
                        IsFinished = true;
                    }
                    else if (task.Result.ToLower().Equals("ok"))
                    {
                        // Any casing of "ok" counts as success; the dialog result is set and the
                        // dialog closed through the application dispatcher.
                        IsFinished = true;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            this.DialogResult = true;
                            this.Close();
                        }));
                    }
                    else
                    {
                        // Any other result is printed in red and the dialog stays open.
                        OutputControl.OutputToRun(DateTime.Now.ToString("HH:mm:ss") + ":" + task.Result, Torrolor.LANVATRA.Frame.Models.OutputColorType.Red);

                        IsFinished = true;
                    }

                }
                catch (Exception ex)
                {
                    // Exceptions in the monitor are logged and printed in red, and IsFinished is
                    // still set.
                    LoggerHelper.DefaultLogger.Error(ex);
                    OutputControl.OutputToRun(string.Format("{0}:异常!!{1}", DateTime.Now.ToString("HH:mm:ss"), ex), Torrolor.LANVATRA.Frame.Models.OutputColorType.Red);

                    IsFinished = true;
                }
            });


        }

        private void DialogLight_Closing(object sender, CancelEventArgs e)
        {
            // Clearing isExcute makes the search loop exit at its next while check.
            isExcute = false;
        }
    }
}
