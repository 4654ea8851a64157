/*
 * Hosts a device test station as a dockable document. On first load it uses its ContentId as a
 * key, builds the per-panel helper objects and stores each in InjectHelper under that key,
 * initializes the child controls, and subscribes its UI methods to messenger tokens built from the
 * same key. Incoming messages switch PTZ, focus and zoom buttons by device type, write OSD labels
 * over the video picture box, set pane titles, highlight the device row under test, remove devices
 * and run test items. A global keyboard hook maps keys to test names or navigation words and
 * re-broadcasts them, and DealHotKey turns these into button commands or steps through the current
 * device's manual test list. Closing stores configuration, aborts worker threads, unhooks the
 * keyboard and unregisters messenger tokens.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using static Torrolor.LANVATRA.DeviceCommunication.SDKV3.NETDEVSDK;
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls.HotKeyLib;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;

using FunctionHelper = CommonModuleCustomTool.Plugin.MergeTest.Functions.FunctionHelper;
namespace CommonModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// MainPanel.xaml 的交互逻辑
    /// </summary>
    public partial class MainPanel : LayoutDocument
    {
        #region 属性
        /// <summary>
        /// Key for every InjectHelper lookup and messenger token in this class. It stays unset
        /// until the first Loaded event copies ContentId into it, so the properties below must not
        /// be used before then.
        /// </summary>
        public String MagnetID { get; set; }

        /// <summary>
        /// Resolved through InjectHelper on each access, not held in a field, so it returns
        /// whatever InitSource stored for this panel's MagnetID.
        /// </summary>
        public Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }

        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(MagnetID);
            }
        }

        /// <summary>
        /// These helpers also resolve by MagnetID on each access, so each one returns the instance
        /// that InitSource built for this panel.
        /// </summary>
        public FunctionHelper FunctionHelperInstance => InjectHelper.GetInstance<FunctionHelper>(MagnetID);
        public ThreadHelper ThreadHelperInstance => InjectHelper.GetInstance<ThreadHelper>(MagnetID);
        public FileSyncHelper FileSyncHelperInstance => InjectHelper.GetInstance<FileSyncHelper>(MagnetID);
        #endregion

        #region 私有变量
        private bool isFullScreen = false;
        /// <summary>
        /// Guards InitSource. Loaded can fire again whenever the grid is re-attached to the visual
        /// tree, and without this flag the helpers would be rebuilt and every handler registered a
        /// second time.
        /// </summary>
        private bool isFirstLoad = true;
        private string currentDeviceIP = string.Empty;
        private Thread changeStatus4ManualThread = null;
        private NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;
        /// <summary>
        /// Maps hooked keys to the payload sent on the hot key tokens: either a test name matched
        /// in DealHotKey's default branch or a navigation word handled by its named cases. It stays
        /// null until InitSource fills it, and both hook handlers treat null as "not handled".
        /// </summary>
        private Dictionary<System.Windows.Input.Key, string> hotKeyModelList = null;
        /// <summary>
        /// The hook is installed at the end of InitSource and removed when the document closes.
        /// </summary>
        private KeyboardHookHelper keyboardHookHelper = new KeyboardHookHelper();
        private MouseHookHelper mouseHookHelper = new MouseHookHelper();
        #endregion
        public MainPanel()
        {
            InitializeComponent();
            // All setup is deferred to Loaded because ContentId, which becomes MagnetID, is read
            // there.
            mainGrid.Loaded += MainGrid_Loaded;
        }
     
        private void MainGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad)
            {
                MagnetID = this.ContentId;
                // Subscribes on the data center messenger, which is separate from the per-panel
                // CMMessenger. It is done before InitSource, so that messenger can reach this
                // panel while the helpers are still being built.
                Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<string>(this, $"{MagnetID}_InfoShow", UpdateString);//刚开始加载软件时的执行步骤提示
                InitSource();
                isFirstLoad = false;
            }
            // Runs on every load, not only the first, so the Global's picture box is pointed again
            // at the player's current realplay box each time the grid loads.
            GlobalInstance.VideoPictureBox = VideoPlayerControl.RealplayPictureBox;
        }

        /// <summary>
        /// 根据设备类型改变相关UI界面
        /// </summary>
        /// <param name="type"></param>
        public void UpdateUIByDeviceType(string type)
        {
            // Matching uses exact string equality on three type names. Any other value leaves
            // button visibility unchanged, and a null type would throw before anything is
            // dispatched.
            if (type.Equals("定焦款IPC"))
            {
                // The fixed-focus type hides all ten PTZ, focus, zoom, SD and WiFi buttons. The
                // change is wrapped in WPFDispatcherInvoke like the other messenger handlers here.
                this.WPFDispatcherInvoke(() =>
                {
                    List<string> names = new List<string>
                    {
                        "PTZLeft",
                        "PTZUp",
                        "PTZDown",
                        "PTZRight",
                        "FocusNear",
                        "FocusFar",
                        "ZoomIn",
                        "ZoomOut",
                        "SDCardTest",
                        "WiFiTest",
                    };
                    foreach (string name in names)
                    {
                        // FindName looks up the x:Name in TestUnitControl's namescope. Each listed
                        // name must exist there as a Button, because the as-cast gives null
                        // otherwise and the next line dereferences it.
                        var b = (TestUnitControl.FindName(name) as System.Windows.Controls.Button);
                        b.Visibility = Visibility.Collapsed;
                    }
                });
            }
            else if (type.Equals("变焦款IPC"))
            {
                // The zoom type hides the PTZ, SD and WiFi buttons but shows the four focus and
                // zoom buttons.
                this.WPFDispatcherInvoke(() =>
                {
                    List<string> names = new List<string>();
                    names.Add("PTZLeft");
                    names.Add("PTZUp");
                    names.Add("PTZDown");
                    names.Add("PTZRight");
                    names.Add("SDCardTest");
                    names.Add("WiFiTest");
                    foreach (string name in names)
                    {
                        var b = (TestUnitControl.FindName(name) as System.Windows.Controls.Button);
                        b.Visibility = Visibility.Collapsed;
                    }
                    List<string> names2 = new List<string>();
                    names2.Add("FocusNear");
                    names2.Add("FocusFar");
                    names2.Add("ZoomIn");
                    names2.Add("ZoomOut");
                    foreach (string name in names2)
                    {
                        var b = (TestUnitControl.FindName(name) as System.Windows.Controls.Button);
                        b.Visibility = Visibility.Visible;
                    }
                });
            }
            else if (type.Equals("球机云台"))
            {
                // The PTZ dome type shows all ten buttons. It is the only branch that restores the
                // PTZ buttons after a fixed-focus or zoom device hid them.
                this.WPFDispatcherInvoke(() =>
                {
                    List<string> names = new List<string>
                    {
                        "PTZLeft",
                        "PTZUp",
                        "PTZDown",
                        "PTZRight",
                        "FocusNear",
                        "FocusFar",
                        "ZoomIn",
                        "ZoomOut",
                        "SDCardTest",
                        "WiFiTest",
                    };
                    foreach (string name in names)
                    {
                        var b = (TestUnitControl.FindName(name) as System.Windows.Controls.Button);
                        b.Visibility = Visibility.Visible;
                    }
                });
            }
        }

        /// <summary>
        /// 隐藏图片控件
        /// </summary>
        /// <param name="isHide"></param>
        public void HidePictureBox(bool isHide)
        {
            this.WPFDispatcherInvoke(() =>
            {
                // Sets the layout item's IsVisible and the hosted control's Visibility together.
                // Hidden, unlike Collapsed, keeps the control's layout space.
                VideoPlayer.IsVisible = !isHide;

                if (isHide)
                {
                    VideoPlayerControl.Visibility = Visibility.Hidden;
                }
                else
                {
                    VideoPlayerControl.Visibility = Visibility.Visible;
                }

            });
        }

        /// <summary>
        /// 对执行的测试项进行标签显示
        /// </summary>
        /// <param name="info"></param>
        public void AppendTestInfo(string info)
        {
            this.WPFDispatcherInvoke(() =>
            {
                // Controls.Find with searchAllChildren true searches the WinForms picture box's
                // whole child tree for "label_Test". When nothing matches it returns an empty
                // array, and the guard then returns without changing anything.
                System.Windows.Forms.Control[] controlP = VideoPlayerControl.PictureBox.Controls.Find("label_Test", true);
                if (controlP == null || controlP.Count() == 0 || controlP[0] == null)
                {
                    return;
                }
                System.Windows.Forms.Label labelName = controlP[0] as System.Windows.Forms.Label;
                // With IsShowTestItemOSD off, the label is blanked instead of keeping old text.
                // The green colour marks normal progress.
                labelName.Text = GlobalInstance.SystemConfigModel.IsShowTestItemOSD ? info : string.Empty;
                labelName.ForeColor = System.Drawing.Color.Green;
            });
        }

        /// <summary>
        /// 测试项显示错误提示
        /// </summary>
        /// <param name="errorInfo"></param>
        public void AppendTestError(string errorInfo)
        {
            // The OSD flag is checked before dispatching, so with OSD off the label keeps whatever
            // it last showed. AppendTestInfo clears it in that case.
            if (GlobalInstance.SystemConfigModel.IsShowTestItemOSD)
            {
                this.WPFDispatcherInvoke(() =>
                {
                    System.Windows.Forms.Control[] controlP = VideoPlayerControl.PictureBox.Controls.Find("label_Test", true);
                    if (controlP == null || controlP.Count() == 0 || controlP[0] == null)
                    {
                        return;
                    }
                    System.Windows.Forms.Label labelName = controlP[0] as System.Windows.Forms.Label;
                    labelName.Text = errorInfo;
                    labelName.ForeColor = System.Drawing.Color.Red;
                });
            }
        }

        /// <summary>
        /// Writes label_Version, gated by IsShowVersionOSD. The label's colour is left unchanged.
        /// </summary>
        public void AppendVersion(string info)
        {
            this.WPFDispatcherInvoke(() =>
            {
                System.Windows.Forms.Control[] controlP = VideoPlayerControl.PictureBox.Controls.Find("label_Version", true);
                if (controlP == null || controlP.Count() == 0 || controlP[0] == null)
                {
                    return;
                }
                System.Windows.Forms.Label labelName = controlP[0] as System.Windows.Forms.Label;
                labelName.Text = GlobalInstance.SystemConfigModel.IsShowVersionOSD ? info : string.Empty;
            });
        }

        /// <summary>
        /// Writes label_Schedule. It is gated by the test-item OSD flag, not a schedule-specific
        /// one.
        /// </summary>
        public void AppendSchedule(string info)
        {
            this.WPFDispatcherInvoke(() =>
            {
                System.Windows.Forms.Control[] controlP = VideoPlayerControl.PictureBox.Controls.Find("label_Schedule", true);
                if (controlP == null || controlP.Count() == 0 || controlP[0] == null)
                {
                    return;
                }
                System.Windows.Forms.Label labelName = controlP[0] as System.Windows.Forms.Label;
                labelName.Text = GlobalInstance.SystemConfigModel.IsShowTestItemOSD ? info : string.Empty;
            });
        }

        /// <summary>
        /// BeginInvoke queues the title change on the UI thread and returns at once, so the sender
        /// does not wait.
        /// </summary>
        private void Instance_EditStateChanged(object sender, string e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Title = e;
            }));
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        void InitSource()
        {
            //初始化全局变量
            Global instance = new Global(MagnetID);
            // Each helper is constructed with MagnetID and stored under the same key. Any code
            // holding the key therefore resolves this panel's instances and not another panel's.
            // Global is stored first because the later steps read GlobalInstance.
            InjectHelper.InjectInstance<Global>(MagnetID, instance);

            //读取系统缓存文件
            CacheHelper cacheHelper = new CacheHelper(MagnetID);
            InjectHelper.InjectInstance<CacheHelper>(MagnetID, cacheHelper);
            // The system config cache is read right after CacheHelper is stored, before the
            // remaining helpers and child controls are created.
            cacheHelper.GetSystemConfigCache();

            //初始化功能函数
            GlobalUnit gui = new GlobalUnit(MagnetID);
            InjectHelper.InjectInstance<GlobalUnit>(MagnetID, gui);

            FunctionHelper functionHelper = new FunctionHelper(MagnetID);
            InjectHelper.InjectInstance<FunctionHelper>(MagnetID, functionHelper);

            ThreadHelper threadHelper = new ThreadHelper(MagnetID);
            InjectHelper.InjectInstance<ThreadHelper>(MagnetID, threadHelper);

            CustomHelper customHelper = new CustomHelper(MagnetID);
            InjectHelper.InjectInstance<CustomHelper>(MagnetID, customHelper);

            DeviceHelper deviceHelper = new DeviceHelper(MagnetID);
            InjectHelper.InjectInstance<DeviceHelper>(MagnetID, deviceHelper);

            FileSyncHelper fileSyncHelper = new FileSyncHelper(MagnetID);
            InjectHelper.InjectInstance<FileSyncHelper>(MagnetID, fileSyncHelper);

            LabelHelper labelHelper = new LabelHelper(MagnetID);
            InjectHelper.InjectInstance<LabelHelper>(MagnetID, labelHelper);

            // Child bindings in the grid resolve against this panel's properties.
            this.mainGrid.DataContext = this;

            // Child controls are initialized only after every helper is injected, and each gets
            // MagnetID so it can find the same instances. DeviceListControl gets the device list
            // directly before its own MagnetID init.
            OutputControl.SetMessengerConfig(MagnetID);
            ConfigControlCenter.ConfigControlInit(MagnetID);
            FunctionControl.FunctionControlInit(MagnetID);
            TestUnitControl.TestUnitControlInit(MagnetID);
            DeviceListControl.Init(GlobalInstance.UUTControlerList);
            VideoPlayerControl.VideoPlayerControlInit(MagnetID);
            DeviceListControl.DeviceListControlInit(MagnetID);

            // Tokens combine MagnetID with a fixed suffix or prefix, and senders must build
            // exactly the same string. For example, with ContentId "P1" the device-type token is
            // "P1UpdateUIByDeviceType" while the delete token is "DeleteDevice_P1".
            GlobalInstance.CMMessenger.Register<string>(this, $"{MagnetID}UpdateUIByDeviceType", UpdateUIByDeviceType);
            GlobalInstance.CMMessenger.Register<bool>(this, $"{MagnetID}HidePictureBox", HidePictureBox);
            GlobalInstance.CMMessenger.Register<string>(this, $"{MagnetID}AppendTestInfo", AppendTestInfo);
            GlobalInstance.CMMessenger.Register<string>(this, $"{MagnetID}AppendTestError", AppendTestError);
            GlobalInstance.CMMessenger.Register<string>(this, $"{MagnetID}AppendVersion", AppendVersion);
            GlobalInstance.CMMessenger.Register<string>(this, $"{MagnetID}AppendSchedule", AppendSchedule);
            GlobalInstance.CMMessenger.Register<string>(this, "EditStateChanged_" + MagnetID, EditStateChanged);
            GlobalInstance.CMMessenger.Register<System.Drawing.Color>(this, "ClearVideoPlayerControl_" + MagnetID, ClearVideoPlayerControl);
            GlobalInstance.CMMessenger.Register<string>(this, "DeleteDevice_" + MagnetID, DeleteDevice);
            GlobalInstance.CMMessenger.Register<string>(this, "DisplayCurrentDevice_" + MagnetID, DisplayCurrentDevice);
            GlobalInstance.CMMessenger.Register<bool>(this, "LoadTestItemInfo_" + MagnetID, LoadTestItemInfo);
            GlobalInstance.CMMessenger.Register<string>(this, "TestStateChanged_" + MagnetID, TestStateChanged);
            GlobalInstance.CMMessenger.Register<string>(this, $"{MagnetID}SetFocusNow", SetFocusNow);
            // Applies the current device type at once instead of waiting for the first device-type
            // message.
            UpdateUIByDeviceType(GlobalInstance.CurrentDeviceType);
            labelHelper.GetAutoPrintInfo();

            // Dictionary.Add throws on a duplicate key, so each key may appear only once in this
            // table.
            hotKeyModelList = new Dictionary<System.Windows.Input.Key, string>();
            hotKeyModelList.Add(System.Windows.Input.Key.Q, "语音对讲");
            hotKeyModelList.Add(System.Windows.Input.Key.W, "MIC测试");
            hotKeyModelList.Add(System.Windows.Input.Key.Y, "白光灯测试");
            hotKeyModelList.Add(System.Windows.Input.Key.A, "红外灯测试");
            hotKeyModelList.Add(System.Windows.Input.Key.S, "IRCut白天测试");
            hotKeyModelList.Add(System.Windows.Input.Key.D, "IRCut夜晚测试");
            hotKeyModelList.Add(System.Windows.Input.Key.Up, "云台测试-向上");
            hotKeyModelList.Add(System.Windows.Input.Key.Down, "云台测试-向下");
            hotKeyModelList.Add(System.Windows.Input.Key.Left, "云台测试-向左");
            hotKeyModelList.Add(System.Windows.Input.Key.Right, "云台测试-向右");
            hotKeyModelList.Add(System.Windows.Input.Key.C, "近聚焦测试");
            hotKeyModelList.Add(System.Windows.Input.Key.V, "远聚焦测试");
            hotKeyModelList.Add(System.Windows.Input.Key.N, "变倍+测试");
            hotKeyModelList.Add(System.Windows.Input.Key.M, "变倍-测试");
            hotKeyModelList.Add(System.Windows.Input.Key.B, "完全恢复");
            hotKeyModelList.Add(System.Windows.Input.Key.F, "WiFi测试");
            hotKeyModelList.Add(System.Windows.Input.Key.T, "SD卡测试");
            hotKeyModelList.Add(System.Windows.Input.Key.X, "Print");
            hotKeyModelList.Add(System.Windows.Input.Key.Next, "PageDown");//对应LM_UP
            hotKeyModelList.Add(System.Windows.Input.Key.Prior, "PageUp");//对应RM_DOWN
            hotKeyModelList.Add(System.Windows.Input.Key.Space, "Space");//对应RM_UP
            hotKeyModelList.Add(System.Windows.Input.Key.Insert, "Insert");//对应RM_DOWN

            //快捷键热键绑定
            GlobalInstance.CMMessenger.Register<string>(this, string.Format("HotKeyDownEventToken_{0}", MagnetID), DealHotKey);
            // DealHotKey is registered before the hook goes in, so the first hooked key press
            // already has a receiver. The hook's events are attached right after SetHook.
            keyboardHookHelper.SetHook();
            keyboardHookHelper.KeyDownEvent += KeyboardHookHelper_KeyDownEvent;
            keyboardHookHelper.KeyUpEvent += KeyboardHookHelper_KeyUpEvent;
        }

        /// <summary>
        /// 关闭窗口时执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayoutDocument_Closing(object sender, CancelEventArgs e)
        {
            //储存数据
            ConfigControlCenter.StoreData();

            //杀死线程
            GlobalInstance.findDeviceThread?.Abort();
            // The null-conditional calls skip threads that were never started.
            GlobalInstance.AutoVideoPlayerThread?.Abort();
            //释放键盘钩子
            keyboardHookHelper.UnHook();

            // With the DevExpress Messenger, each Unregister removes this recipient's actions only
            // for the named message type and token.
            GlobalInstance.CMMessenger.Unregister<string>(this, $"{MagnetID}UpdateUIByDeviceType");
            GlobalInstance.CMMessenger.Unregister<string>(this, $"{MagnetID}HideUI");
            GlobalInstance.CMMessenger.Unregister<bool>(this, $"{MagnetID}HidePictureBox");
            GlobalInstance.CMMessenger.Unregister<string>(MagnetID, $"{MagnetID}TestUnitControlReNew");
            GlobalInstance.CMMessenger.Unregister<string>(this, $"{MagnetID}AppendTestInfo");
            GlobalInstance.CMMessenger.Unregister<string>(this, $"{MagnetID}AppendTestError");
            GlobalInstance.CMMessenger.Unregister<string>(this, $"{MagnetID}AppendVersion");
            GlobalInstance.CMMessenger.Unregister<string>(this, $"{MagnetID}AppendSchedule");
            GlobalInstance.CMMessenger.Unregister<string>(this, "EditStateChanged_" + MagnetID);
            GlobalInstance.CMMessenger.Unregister<System.Drawing.Color>(this, "ClearVideoPlayerControl_" + MagnetID);
            GlobalInstance.CMMessenger.Unregister<string>(this, "DeleteDevice_" + MagnetID);
            GlobalInstance.CMMessenger.Unregister<string>(this, "DisplayCurrentDevice_" + MagnetID);
            GlobalInstance.CMMessenger.Unregister<string>(this, string.Format("HotKeyDownEventToken_{0}", MagnetID));
            GlobalInstance.CMMessenger.Unregister<string>(this, "LoadTestItemInfo_" + MagnetID);
            GlobalInstance.CMMessenger.Unregister<string>(this, $"{MagnetID}AutoPrintLabel");//自动打印Label

        }
        /// <summary>
        /// Sets the VideoPlayer pane title. BeginInvoke queues the change so the sender does not
        /// wait.
        /// </summary>
        private void EditStateChanged(string title)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.VideoPlayer.Title = title;
            }));
        }
        /// <summary>
        /// Same as EditStateChanged, but for the TestUnit pane title.
        /// </summary>
        private void TestStateChanged(string title)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.TestUnit.Title = title;
            }));
        }

        public void UpdateString(String msg)
        {
        }

        public void ClearVideoPlayerControl(System.Drawing.Color color)
        {

        }

        public void DeleteDevice(string ip)
        {
            UUTControler controller = new UUTControler();
            // Takes the first device whose IP equals ip. An unknown IP returns without any change.
            controller = GlobalInstance.UUTControlerList.Where(x => x.IP.Equals(ip)).FirstOrDefault();
            if (controller == null)
            {
                return;
            }
            // When the device being removed is the connected one, it is logged out and cleared
            // first, so GlobalInstance no longer points at a removed device.
            if (GlobalInstance.IPCControler != null && GlobalInstance.IPCControler.IP.Equals(ip))
            {
                if (GlobalInstance.IPCControler != null)
                {
                    GlobalInstance.IPCControler.Logout();
                }
                GlobalInstance.IPCControler = null;
            }
            // The STOPED result is saved while the controller is still held. The controller is
            // then dropped from the list, and its worker thread is deleted by IP.
            controller.SaveFinalResult(TestResult.STOPED);
            GlobalInstance.UUTControlerList.Remove(controller);
            ThreadHelperInstance.DeleteThread(controller.IP);
        }

        public void DisplayCurrentDevice(string ip)
        {
            // Reads DataGridRow objects directly, so this must run on the UI thread. Every item
            // must be a UUTControler, or the cast gives null and the IP read throws.
            for (int i = 0; i < DeviceListControl.DataGrid.Items.Count; i++)
            {
                // ContainerFromIndex returns null for rows that have not been generated, such as
                // virtualized rows off screen. Those are skipped, so their background is not
                // updated.
                DataGridRow dr = (DataGridRow)DeviceListControl.DataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                if (dr == null)
                {
                    continue;
                }
                if ((dr.Item as UUTControler).IP.Equals(ip))
                {
                    dr.Background = DEV_LIST_COLOR.TESTING;
                }
                else
                {
                    dr.Background = DEV_LIST_COLOR.DEFAULT;
                }
            }
        }

        /// <summary>
        /// 更改部分控件状态
        /// </summary>
        public void ChangeStatus4Manual()
        {
            // The loop has no exit condition, so whichever thread calls this stays in it. Each
            // pass sends the check through WPFDispatcherInvoke.
            while (true)
            {
                this.WPFDispatcherInvoke(() =>
                {
                    // Only acts when IsAutoTest is explicitly unchecked. A null (indeterminate)
                    // state is not equal to false and is skipped.
                    if (ConfigControlCenter.IsAutoTest.IsChecked == false)
                    {
                        #region 手动模式
                        foreach (var item in GlobalInstance.UUTControlerList)
                        {
                            // Enabled state is rewritten for every device in list order, so the
                            // last device in UUTControlerList decides the result. For example,
                            // "等待测试" followed by any other remark leaves the controls disabled,
                            // and the reverse order leaves them enabled. An empty list changes
                            // nothing.
                            if (item.Remarks.Equals("等待测试") || item.Remarks.Equals("测试完成")
                                || item.Remarks.Equals("未开始"))
                            {
                                ConfigControlCenter.NetworkCards.IsEnabled = true;
                                ConfigControlCenter.DeviceType.IsEnabled = true;
                                ConfigControlCenter.IsImportCustomInfo.IsEnabled = true;
                                ConfigControlCenter.CustomFile.IsEnabled = true;
                                ConfigControlCenter.IsUpdateSoftware.IsEnabled = true;
                                ConfigControlCenter.SoftwarePath.IsEnabled = true;
                                ConfigControlCenter.IsAutoTest.IsEnabled = true;
                            }
                            else
                            {
                                ConfigControlCenter.NetworkCards.IsEnabled = false;
                                ConfigControlCenter.DeviceType.IsEnabled = false;
                                ConfigControlCenter.IsImportCustomInfo.IsEnabled = false;
                                ConfigControlCenter.CustomFile.IsEnabled = false;
                                ConfigControlCenter.IsUpdateSoftware.IsEnabled = false;
                                ConfigControlCenter.SoftwarePath.IsEnabled = false;
                                ConfigControlCenter.IsAutoTest.IsEnabled = false;
                            }
                        }
                        #endregion
                    }
                });
            }
        }

        /// <summary>
        /// 热键下拉
        /// </summary>
        /// <param name="hotKeyDown"></param>
        public void DealHotKey(string hotKeyDown)
        {
            // Navigation words resolve to a test name and then call this method again with that
            // name, so the default branch runs the actual test button.
            switch (hotKeyDown)
            {
                // Runs the print command with a null parameter.
                case "Print":
                    TestUnitControl.PrintCommand.Execute(null);
                    break;
                // Steps backward through TestUnits_Manual and skips items that TestSequence marks
                // AutoTest. Example: CurrentUnitIndex 3, item 2 automatic, item 1 manual. Next
                // becomes 2, which is automatic, so Current becomes 2. Next then becomes 1, which
                // is manual, so item 1's name is run. Current stays at 2 here. When Next drops
                // below 0, nothing runs.
                case "PageUp":
                    if (GlobalInstance.IPCControler != null)
                    {
                        UUTControler controller = new UUTControler();
                        controller = FunctionHelperInstance.GetUUTControlerByIP(GlobalInstance.IPCControler.IP);
                        if (controller == null)
                        {
                            // Logs the missing IP and stops, so no test runs for an unknown
                            // device.
                            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, "未找到指定IP的UUT-" + GlobalInstance.IPCControler.IP, false);
                            return;
                        }
                        while (true)
                        {
                            controller.NextUnitIndex = controller.CurrentUnitIndex - 1;
                            if (controller.NextUnitIndex < 0)
                            {
                                return;
                            }
                            string testUnitName = controller.TestUnits_Manual[controller.NextUnitIndex]?.TestName;
                            var info = GlobalInstance.TestSequence.Where(x => x.Value.Equals(testUnitName)).FirstOrDefault();
                            if (info != null)
                            {
                                // 如果为自动项的
                                if (info.AutoTest)
                                {
                                    controller.CurrentUnitIndex--;
                                    continue;
                                }
                            }
                            DealHotKey(testUnitName);
                            return;
                        }
                    }
                    break;
                // Re-runs the item at CurrentUnitIndex without the AutoTest skip. A negative index
                // is decremented further and nothing runs.
                case "Insert":
                    if (GlobalInstance.IPCControler != null)
                    {
                        UUTControler controller = new UUTControler();
                        controller = FunctionHelperInstance.GetUUTControlerByIP(GlobalInstance.IPCControler.IP);
                        if (controller == null)
                        {
                            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, "未找到指定IP的UUT-" + GlobalInstance.IPCControler.IP, false);
                            return;
                        }
                        controller.NextUnitIndex = controller.CurrentUnitIndex;
                        if (controller.NextUnitIndex < 0)
                        {
                            controller.CurrentUnitIndex--;
                            return;
                        }
                        string testUnitName = controller.TestUnits_Manual[controller.NextUnitIndex]?.TestName;
                        DealHotKey(testUnitName);
                    }
                    break;
                // Space and PageDown step forward, mirroring PageUp, and skip AutoTest items by
                // incrementing CurrentUnitIndex. Example: with five items and Current 4, Next is
                // 5, which is not below Count, so the method returns without running anything.
                case "Space":
                case "PageDown":
                    if (GlobalInstance.IPCControler != null)
                    {
                        UUTControler controller = new UUTControler();
                        controller = FunctionHelperInstance.GetUUTControlerByIP(GlobalInstance.IPCControler.IP);
                        if (controller == null)
                        {
                            Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, "未找到指定IP的UUT-" + GlobalInstance.IPCControler.IP, false);
                            return;
                        }
                        while (true)
                        {
                            controller.NextUnitIndex = controller.CurrentUnitIndex + 1;
                            if (controller.TestUnits_Manual.Count <= controller.NextUnitIndex)
                            {
                                return;
                            }
                            string testUnitName = controller.TestUnits_Manual[controller.NextUnitIndex]?.TestName;
                            var info = GlobalInstance.TestSequence.Where(x => x.Value.Equals(testUnitName)).FirstOrDefault();
                            if (info != null)
                            {
                                // 如果为自动项的
                                if (info.AutoTest)
                                {
                                    controller.CurrentUnitIndex++;
                                    continue;
                                }
                            }
                            DealHotKey(testUnitName);
                            return;
                        }
                    }
                    break;
                // Runs the command of the first TestBusiness whose TestName matches. The break
                // ends only the foreach. Any exception from the lookup or the command is
                // swallowed, so it does not reach the hook or messenger caller.
                default:
                    try
                    {
                        foreach (TestBusiness test in GlobalInstance.TestBusinessList)
                        {
                            if (test.TestName.Equals(hotKeyDown))
                            {
                                test.ButtonObj.Command.Execute(null);
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// The flag is not used. The device list is made focusable before Focus is called, so the
        /// focus request can take effect.
        /// </summary>
        public void SetFocusNow(string flag)
        {
            this.WPFDispatcherInvoke(() =>
            {
                this.DeviceListControl.Focusable = true;
                this.DeviceListControl.Focus();
            });
        }

        public void LoadTestItemInfo(bool result)
        {
            // The result argument is not used. The model list is cleared only when
            // SavedTestItemList has entries, and the null-conditional tolerates a missing model
            // list.
            if (GlobalInstance.SavedTestItemList == null || GlobalInstance.SavedTestItemList.Count == 0)
            {
                return;
            }
            GlobalInstance.TestItemModelList?.Clear();
        }

        /// <summary>
        /// Returns 1 for a mapped key forwarded while the main window is active or the video is
        /// full screen, and 0 otherwise. It sends on the key-up token, not the key-down token that
        /// DealHotKey is registered on.
        /// </summary>
        private int KeyboardHookHelper_KeyUpEvent(System.Windows.Input.Key arg)
        {
            if (hotKeyModelList == null)
            {
                return 0;
            }
            if (hotKeyModelList.ContainsKey(arg))
            {
                if (Singleton<DataCenterContext>.Instance.MainWindowActivated || VideoPlayerControl.isFullScreen)
                {
                    GlobalInstance.CMMessenger.Send(hotKeyModelList[arg], string.Format("HotKeyUpEventToken_{0}", MagnetID));
                    return 1;
                }
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// Example: pressing X while the main window is active sends "Print" on the down token, and
        /// DealHotKey then runs PrintCommand. Unmapped keys, or keys pressed while the window is
        /// inactive and not full screen, return 0.
        /// </summary>
        private int KeyboardHookHelper_KeyDownEvent(System.Windows.Input.Key arg)
        {
            if (hotKeyModelList == null)
            {
                return 0;
            }
            if (hotKeyModelList.ContainsKey(arg))
            {
                if (Singleton<DataCenterContext>.Instance.MainWindowActivated || VideoPlayerControl.isFullScreen)
                {
                    GlobalInstance.CMMessenger.Send(hotKeyModelList[arg], string.Format("HotKeyDownEventToken_{0}", MagnetID));
                    return 1;
                }
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// A right mouse press is treated as Space, which advances to the next manual test item. It
        /// applies under the same activation or full-screen condition as the key handlers.
        /// </summary>
        private int MouseHookHelper_RMouseDownEvent()
        {
            if (Singleton<DataCenterContext>.Instance.MainWindowActivated || VideoPlayerControl.isFullScreen)
            {
                DealHotKey("Space");
                return 1;
            }
            return 0;
        }

        private void LayoutDocument_IsActiveChanged(object sender, EventArgs e)
        {
        }
    }
}
