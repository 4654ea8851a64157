using CommonModuleCustomTool.Plugin.VideoStudio.Functions;
using CommonModuleCustomTool.Plugin.VideoStudio.Model;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using static Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.UserControls.HotKeyLib;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using static Torrolor.LANVATRA.Frame.DataCenter.DataCenterContext;
using KeyValueModel = VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel;
using FunctionHelper = CommonModuleCustomTool.Plugin.VideoStudio.Functions.FunctionHelper;

namespace CommonModuleCustomTool.Plugin.VideoStudio
{
    public class VideoPlayerInit : IVideoPlayerInit
    {
        private NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;
        private Thread thread;
        private Task task;
        private Dictionary<Key, string> hotKeyModelList;
        private bool testFlag = true;
        private KeyboardHookHelper keyboardHookHelper = new KeyboardHookHelper();
        public Visibility LogButtonVisibility { get => System.Windows.Visibility.Collapsed; }

        /// <summary>
        /// Each get builds a new command. Its CanExecute is re-read only when
        /// RaiseButtonsCanExecute is called.
        /// </summary>
        public IDelegateCommand SysInitCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Test items are read on the UI thread.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Singleton<FunctionHelper>.Instance.ReadTestItems();
                    }));
                }, () => !Global.Instance.IsRunning);
            }
        }

        public Action RaiseButtonsCanExecute { get; set; }

        public Func<bool> SysExitFun
        {
            get
            {
                // No exit hook is supplied.
                return null;
            }
        }

        public ObservableCollection<Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation.BaseTestUnit> TestUnits
        {
            get
            {
                // Test units come from the video model's TestUnits, handed over in MianPanelInit.
                return null;
            }
        }

        public List<PictrueButton> InitTPSControlPanelButtons()
        {
            var marginValue = new Thickness(10, 0, 0, 0);
            List<PictrueButton> btnlist = new List<PictrueButton>();

            PictrueButton startplay = new PictrueButton();
            startplay.ImagePath = "/CommonModuleCustomTool.Plugin.VideoStudio;component/Resources/Start.png";
            startplay.Content = "开始播放";
            startplay.Command = StartCommand;
            startplay.Margin = marginValue;
            btnlist.Add(startplay);

            PictrueButton stopstart = new PictrueButton();
            stopstart.ImagePath = "/CommonModuleCustomTool.Plugin.VideoStudio;component/Resources/Stop.png";
            stopstart.Content = "停止播放";
            stopstart.Command = StopCommand;
            stopstart.Margin = marginValue;
            btnlist.Add(stopstart);

            // This button is created but never added to the list, so only start, stop and settings
            // appear.
            PictrueButton manualplay = new PictrueButton();

            PictrueButton setting = new PictrueButton();
            setting.ImagePath = "/CommonModuleCustomTool.Plugin.VideoStudio;component/Resources/Setting.png";
            setting.Content = "系统配置";
            setting.Command = CommandSystemSetting;
            setting.Margin = marginValue;
            btnlist.Add(setting);

            return btnlist;
        }

        public void MianPanelInit(ATSOutputControl atsOutputControl, Action<ObservableCollection<VideoPlayerBaseTestUnit>> SetTestUnitSource)
        {
            //创建日志窗口
            for (int i = 1; i <= Global.Instance.UUTNumber; i++)
            {
                atsOutputControl.CreateWindow(String.Format("UUT{0}", i));
            }

            Global.Instance.atsOutputControl = atsOutputControl;
            Global.Instance.IPCSDKControl = new VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.IPCSDKControl(MagnetID, Torrolor.LANVATRA.DeviceCommunication.Model.ApiType.PTZ);
            Global.Instance.VideoControlModelList.Clear();
            // One video model is created per UUT, numbered from 1 and starting with an empty
            // address. It is filled in later by ResetIP.
            for (int i = 1; i <= Global.Instance.UUTNumber; i++)
            {
                Global.Instance.VideoControlModelList.Add(
                    new VideoControlModel(i, "", MagnetID));
            }
            // Slot 0 becomes the first shown unit, so UUTNumber must be at least 1 here.
            Global.Instance.VideoControlModelSource = Global.Instance.VideoControlModelList[0];
            SetTestUnitSource(Global.Instance.VideoControlModelSource.TestUnits);
            SetSource(Global.Instance.TestStandardList);
            // SDK initialisation runs off the UI thread, so panel setup returns before it
            // finishes.
            Task.Factory.StartNew(() =>
            {
                Global.Instance.IPCSDKControl.SDKInit();
            });
            // Space sends the "Success" verdict and NumPad0 maximises the view. Only keys in this
            // map are handled by the hooks.
            hotKeyModelList = new Dictionary<Key, string>();
            hotKeyModelList.Add(Key.Space, "Success");
            hotKeyModelList.Add(Key.NumPad0, "MaxScreen");
            // The global keyboard hook is installed once per panel and is not removed in
            // DisposeFunc.
            keyboardHookHelper.SetHook();
            keyboardHookHelper.KeyDownEvent += KeyboardHookHelper_KeyDownEvent;
            keyboardHookHelper.KeyUpEvent += KeyboardHookHelper_KeyUpEvent;
        }
        public void Init(string magnetID)
        {
            MagnetID = magnetID;
            // The shared Global state is renewed before MagnetID and the picture-box controls are
            // stored on it, so those values belong to the new instance.
            Global.ReNew();
            Global.Instance.MagnetID = magnetID;
            VideoSwitchGridSource = new ControlItem(MagnetID, Global.Instance.UUTNumber);
            Global.Instance.Controls = VideoSwitchGridSource.WinformPictureBoxs;
        }

        public bool LayoutDocumentClosing(System.Windows.Threading.Dispatcher dispatcher, CancelEventArgs e)
        {
            // The document cannot close while a test cycle runs. The close is cancelled and false
            // is returned.
            if (Global.Instance.IsRunning)
            {
                dispatcher.Invoke(new Action(() =>
                {
                    MessageLightDialog.ShowError("请先【停止循环测试】！！");
                }));
                e.Cancel = true;
                return false;
            }
            return true;
        }

        public DelegateCommand CommandTestUnitSetting
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    var result = Singleton<FunctionHelper>.Instance.TestUnitSettingDialog().Item1;
                }, () => true);
            }
        }

        public DelegateCommand StopCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    bool confirmResult = false;
                    // The confirm dialog runs on the UI thread. Its result is carried out through
                    // the captured local.
                    this.WPFDispatcherInvoke(() =>
                    {
                        var dialogResult = MessageLightDialog.ShowConfirm("点击【确定】停止测试\n点击【×】取消", "是否停止测试");
                        confirmResult = dialogResult == MessageBoxResult.OK;
                    });
                    if (!confirmResult)
                    {
                        return;
                    }
                    // testFlag must drop first so the discovery task and the rotation thread leave
                    // their loops. IsRunning is cleared before RaiseButtonsCanExecute so Start
                    // re-enables and Stop disables.
                    testFlag = false;
                    Global.Instance.IsRunning = false;
                    for (int i = 1; i <= Global.Instance.UUTNumber; i++)
                    {
                        // Each unit's player is waited on before its test is aborted. Units are
                        // indexed 1..UUTNumber, mapped to list slots 0..UUTNumber-1.
                        Global.Instance.VideoControlModelList[i - 1].VideoPlayerBL.Wait();
                        Global.Instance.VideoControlModelList[i - 1].AbortTest();
                    }
                    RaiseButtonsCanExecute();
                    try
                    {
                        thread?.Abort();
                        thread = null;
                    }
                    catch (Exception ex)
                    {
                        LoggerHelper.DefaultLogger.Error(ex);
                    }
                }, () => Global.Instance.IsRunning);
            }
        }
        
        public DelegateCommand StartCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    string configName = "CMGodData";
                    string groupName = "SettingDialog" + MagnetID;
                    // The default address is restored on every start, so a stored "计算机IP" entry
                    // only overrides it for this run. A stored fixed IP is only ever set, never
                    // cleared, here.
                    Global.Instance.PCIP = "192.168.1.2";
                    if (LocalDataManager.CheckLocalData(configName, groupName))
                    {
                        var data = LocalDataManager.FetchData<List<CommonInputResult>>(configName, groupName);
                        var pcip = data?.Where(x => x.Key.Equals("计算机IP"))?.FirstOrDefault();
                        if (pcip != null)
                        {
                            Global.Instance.PCIP = pcip.Value;
                        }
                        var fixip = data?.Where(x => x.Key.Equals("固定IP地址"))?.FirstOrDefault();
                        if (fixip != null)
                        {
                            Global.Instance.DevIP_Fixed = fixip.Value;
                        }
                        var bom = data?.Where(x => x.Key.Equals("BOM编码"))?.FirstOrDefault();
                        if (bom != null)
                        {
                            Global.Instance.SysInfoModel.Bom = bom.Value;
                        }
                    }
                    // Test items are read before IsRunning is set. If reading fails, the command
                    // returns with nothing started and Start stays enabled.
                    if (!Singleton<FunctionHelper>.Instance.ReadTestItems())
                    {
                        return;
                    }
                    testFlag = true;
                    Global.Instance.IsRunning = true;

                    // A new SDK controller and device management object is built on each start.
                    // discoveryCallBack is kept in a field so the delegate handed to discovery
                    // stays referenced while the task runs.
                    DeviceController deviceController = new DeviceController(ApiType.PTZ);
                    deviceController.GetSDKControl().SDK_Initiate();
                    IIPCDevice iPCDevice = deviceController.GetIPCDevice();
                    BussinessLogicFunc bussinessLogicFunc = new BussinessLogicFunc(iPCDevice);
                    Global.Instance.deviceManagement = new LocalDeviceManagement();
                    for (int i = 1; i <= Global.Instance.UUTNumber; i++)
                    {
                        Global.Instance.VideoControlModelList[i - 1].VideoPlayerBL.ReStart();
                    }
                    RaiseButtonsCanExecute();
                    discoveryCallBack = Global.Instance.deviceManagement.DiscoveryCallBack;
                    task = Task.Factory.StartNew(() =>
                    {
                        // Discovery or fixed-address assignment repeats until Stop or DisposeFunc
                        // clears testFlag. An exception on one pass is swallowed and the loop goes
                        // round again.
                        while (testFlag)
                        {
                            try
                            {
                                if (string.IsNullOrEmpty(Global.Instance.DevIP_Fixed))
                                {
                                    List<string> ipList_Copy = new List<string>();
                                    foreach (string item in Global.Instance.deviceManagement.ipList)
                                    {
                                        ipList_Copy.Add(item);
                                    }
                                    string fir = Global.Instance.PCIP.Substring(0, Global.Instance.PCIP.LastIndexOf(".") + 1);
                                    bussinessLogicFunc.DiscoveryDevice(fir + "1", fir + "255", discoveryCallBack);
                                    // Gives the discovery callback a second to fill ipList before
                                    // the run log is cleared and the found addresses are listed.
                                    Thread.Sleep(1000);
                                    Global.Instance.atsOutputControl.Clear("运行");
                                    Thread.Sleep(500);
                                    string DeviceStr = string.Format("设备搜索\n{0}\n", DateTime.Now);
                                    int counter = 0; //统计搜到设备数
                                    for (int i = 0; i < Global.Instance.deviceManagement.ipList.Length; i++)
                                    {
                                        var ip = Global.Instance.deviceManagement.ipList[i];
                                        if (!string.IsNullOrEmpty(ip))
                                        {
                                            DeviceStr += ip.Trim() + "\n";
                                            counter++;
                                        }
                                    }
                                    DeviceStr += string.Format("共搜索到:{0}\n", counter);
                                    Global.Instance.atsOutputControl.OutputToRun(DeviceStr);

                                    for (int i = 1; i < Global.Instance.UUTNumber + 1; i++)
                                    {
                                        // Unit n takes slot n of the discovered list, so UUT1
                                        // reads ipList[1] and slot 0 is never assigned to a unit.
                                        // ResetIP is called again on every pass of the loop.
                                        Global.Instance.VideoControlModelList[i - 1].ResetIP(Global.Instance.deviceManagement.ipList[i]);
                                        Global.Instance.IsHaveModelIN = true;
                                    }
                                }
                                else
                                {
                                    // With a fixed address set, every unit is pointed at that same
                                    // address, with a 3 s pause between units.
                                    for (int i = 1; i < Global.Instance.UUTNumber + 1; i++)
                                    {
                                        Global.Instance.VideoControlModelList[i - 1].ResetIP(Global.Instance.DevIP_Fixed);
                                        Global.Instance.IsHaveModelIN = true;
                                        Thread.Sleep(3000);
                                    }
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    });

                    // Front-end rotation. Every 5 s, if the shown unit is not playing live video,
                    // the view moves on to the next UUT.
                    thread = new Thread(new ThreadStart(() =>
                    {
                        while (testFlag)
                        {
                            Thread.Sleep(5000);
                            if (!Global.Instance.VideoControlModelSource.IsRealPlay)
                            {
                                Global.Instance.VideoControlModelSource.FindNextUUTAndChanged(String.Format("【视频切换】前台轮询切换，原【{0}】切换至UUT", Global.Instance.VideoControlModelSource.UUTID));
                            }
                        }
                    }));
                    thread.Start();
                }, () => !Global.Instance.IsRunning);
            }
        }

        public DelegateCommand ReStartCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Resets only the unit currently shown, not every unit.
                    Global.Instance.VideoControlModelSource.VideoPlayerBL.Reset();
                    RaiseButtonsCanExecute();
                }, () => Global.Instance.IsRunning);
            }
        }

        public DelegateCommand CommandScreenMax
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Sends the maximise request on this plugin's own token, then asks the
                    // framework to reset.
                    Messenger.Default.Send(MagnetID, string.Format("ScreenMax_{0}", MagnetID));
                    Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(MagnetID, "ExcuteNow_Reset");
                }, () => Global.Instance.IsRunning);
            }
        }
        
        public DelegateCommand CommandSystemSetting
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    var result = Singleton<FunctionHelper>.Instance.SettingDialog().Item1;
                }, () => true);
            }
        }

        public DelegateCommand CommandHelp
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    MessageLightDialog.ShowTip(
                        "点击【准备】按钮后再点击【开始播放】按钮。\n" +
                        "设备出图开始测试，键盘【空格】判断成功。\n" +
                        "测试完成后自动切换下一台设备。\n" +
                        "组网：计算机——交换机——设备。\n", "提示");
                }, () => true);
            }
        }
        public ControlItemBase VideoSwitchGridSource { get; set; }
        public string MagnetID { get; set; }
        /// <summary>
        /// The panel binds to whichever unit is currently shown, and this changes as units rotate.
        /// </summary>
        public object ManPanelDataSource { get => Global.Instance.VideoControlModelSource; }
        public Action<ObservableCollection<KeyValueModel>> SetSource { get; set; }
        public Visibility UnitListControlVisibility => System.Windows.Visibility.Visible;
        public Visibility FunctionControlVisibility => System.Windows.Visibility.Visible;
        public Visibility TipControlVisibility => System.Windows.Visibility.Visible;

        bool IVideoPlayerInit.UnitListControlVisibility => true;

        bool IVideoPlayerInit.FunctionControlVisibility => true;

        bool IVideoPlayerInit.TipControlVisibility => true;

        public Visibility SysInitButtonVisibility => System.Windows.Visibility.Collapsed;

        private int KeyboardHookHelper_KeyDownEvent(Key arg)
        {
            // Hotkeys act only when the picture view has focus or the main window is active.
            if (Singleton<DataContext>.Instance.IsFocusOnPictureView || Singleton<DataCenterContext>.Instance.MainWindowActivated)
            {
                // The hook sees keys for every plugin instance, so only the instance whose
                // MagnetID is the active plugin reacts.
                if (hotKeyModelList.ContainsKey(arg) && Singleton<DataCenterContext>.Instance.ActivePlugID.Equals(MagnetID))
                {
                    if (hotKeyModelList[arg].Equals("MaxScreen"))
                    {
                        CommandScreenMax.Execute(null);
                    }
                    else
                    {
                        // The verdict is sent to whichever window currently has focus, using a
                        // token built from FocusWindow.
                        Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(hotKeyModelList[arg], string.Format("HotKeyDownEventToken_{0}", Singleton<DataContext>.Instance.FocusWindow));
                    }
                    // Returns 1 only when a mapped key was acted on by this plugin, and 0
                    // otherwise.
                    return 1;
                }
            }
            return 0;
        }

        private int KeyboardHookHelper_KeyUpEvent(Key arg)
        {
            if (Singleton<DataContext>.Instance.IsFocusOnPictureView || Singleton<DataCenterContext>.Instance.MainWindowActivated)
            {
                if (hotKeyModelList.ContainsKey(arg) && Singleton<DataCenterContext>.Instance.ActivePlugID.Equals(MagnetID))
                {
                    // Key-up is forwarded for every mapped key, including NumPad0, on the focused
                    // window's token.
                    Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Send(hotKeyModelList[arg], string.Format("HotKeyUpEventToken_{0}", Singleton<DataContext>.Instance.FocusWindow));
                    return 1;
                }
            }
            return 0;
        }

        public void DisposeFunc()
        {
            // Message registrations for this instance are dropped before the workers are stopped.
            Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Unregister(this);
            try
            {
                // testFlag is cleared first so both loops stop. Any exception during teardown is
                // swallowed so disposal always returns.
                testFlag = false;
                thread?.Abort();
                if (task != null && task.IsCompleted)
                {
                    task.Dispose();
                }
                // Every unit's player is aborted, whether or not a test was running.
                Global.Instance.VideoControlModelList.ForEach(x => {
                    x.VideoPlayerBL.Abort();
                });
            }
            catch (Exception)
            {

            }
        }
    }
}
