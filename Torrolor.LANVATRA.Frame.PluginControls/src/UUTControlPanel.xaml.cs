/*
 * A panel for one unit under test that shows its id, its address or COM port, a ping indicator and
 * a test result, all through dependency properties bound to itself. When the model carries an IP,
 * a TimerThread repeatedly runs PingFunc off the UI thread. PingFunc pings the address and posts
 * colour and description changes back through the Dispatcher. It tracks PingStatus and a
 * consecutive-success count, and raises PinStatusChanged only when the reachable state flips. The
 * Loaded and Unloaded handlers restart and stop that timer as the panel enters and leaves the
 * visual tree.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using System.Windows.Media.Animation;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.PluginControls
{
    /// <summary>
    /// UUT面板
    /// </summary>
    public partial class UUTControlPanel : UserControl
    {
        /// <summary>
        /// Raised only when PingStatus changes, not on every ping. Each subscriber is invoked
        /// asynchronously and receives the panel as sender.
        /// </summary>
        public event EventHandler<bool> PinStatusChanged;

        public UUTControlPanel(UutItemControlModel uutItemControlModel)
        {
            InitializeComponent();
            // XAML bindings resolve against the panel's own properties, such as ModuleName,
            // PingColor and ResultColor.
            this.DataContext = this;
            this.UutItemControlModel = uutItemControlModel;
            InitSource(uutItemControlModel);
            // The ping loop stops when the panel leaves the window (removed, replaced or its
            // document closed or hidden) and starts again when the panel is shown again.
            Unloaded += (sender, e) => pingTimerThread.Stop();
            Loaded += (sender, e) =>
            {
                // InitSource collapses PingVisibility for COM-only units, so those panels do not
                // start pinging when loaded.
                if (PingVisibility == Visibility.Visible)
                    pingTimerThread.Start();
            };
        }

        /// <summary>
        /// 锁定到最上面
        /// </summary>
        public void LockMaxMode()
        {
            this.MaxHeight = 140;
            this.MaxWidth = 280;
        }

        /// <summary>
        /// 输出窗口
        /// </summary>
        public Torrolor.LANVATRA.Frame.WinFormControls.WinformPictureBox WinformPictureBox { get; private set; }

        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; private set; }

        /// <summary>
        /// The last ping outcome. The catch path in PingFunc writes it on the timer thread, and the
        /// normal path writes it inside the dispatcher callback.
        /// </summary>
        public bool PingStatus { get; private set; }

        /// <summary>
        /// PingSuccessCount>0即ping成功
        /// </summary>
        public int PingSuccessCount { get; private set; }

        public UutItemControlModel UutItemControlModel { get; private set; }

        /// <summary>
        /// Forwards to the button's own Command, so setting it rebinds the button directly.
        /// </summary>
        public ICommand BtnRunCommond
        {
            get { return btnRun.Command; }
            set { btnRun.Command = value; }
        }

        public ICommand BtnModifyCommond
        {
            get { return btnModify.Command; }
            set { btnModify.Command = value; }
        }

        public static readonly DependencyProperty ModuleNameProperty =
            DependencyProperty.Register("ModuleName", typeof(string), typeof(UUTControlPanel), new PropertyMetadata("未知"));
        /// <summary>
        /// 模块名字
        /// </summary>
        public string ModuleName
        {
            get { return (string)GetValue(ModuleNameProperty); }
            set
            {
                SetValue(ModuleNameProperty, value);
            }
        }

        public static readonly DependencyProperty ModuleDescProperty =
            DependencyProperty.Register("ModuleDesc", typeof(string), typeof(UUTControlPanel), new PropertyMetadata("未知"));
        /// <summary>
        /// 模块描述
        /// </summary>
        public string ModuleDesc
        {
            get { return (string)GetValue(ModuleDescProperty); }
            set
            {
                SetValue(ModuleDescProperty, value);
            }
        }

        public static readonly DependencyProperty ModifyVisibilityProperty =
            DependencyProperty.Register("ModifyVisibility", typeof(Visibility), typeof(UUTControlPanel), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// 修改按键显示模式
        /// </summary>
        public Visibility ModifyVisibility
        {
            get { return (Visibility)GetValue(ModifyVisibilityProperty); }
            set
            {
                SetValue(ModifyVisibilityProperty, value);
            }
        }

        public static readonly DependencyProperty PingVisibilityProperty =
            DependencyProperty.Register("PingVisibility", typeof(Visibility), typeof(UUTControlPanel), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// Ping显示模式
        /// </summary>
        public Visibility PingVisibility
        {
            get { return (Visibility)GetValue(PingVisibilityProperty); }
            set
            {
                SetValue(PingVisibilityProperty, value);
            }
        }

        public static readonly DependencyProperty ResultImageVisibilityProperty =
            DependencyProperty.Register("ResultImageVisibility", typeof(Visibility), typeof(UUTControlPanel), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// 结果图标显示模式
        /// </summary>
        public Visibility ResultImageVisibility
        {
            get { return (Visibility)GetValue(ResultImageVisibilityProperty); }
            set
            {
                SetValue(ResultImageVisibilityProperty, value);
            }
        }

        public static readonly DependencyProperty ResultColorProperty =
            DependencyProperty.Register("ResultColor", typeof(SolidColorBrush), typeof(UUTControlPanel), new PropertyMetadata(new SolidColorBrush(Colors.Gray)));
        /// <summary>
        /// 结果图标颜色
        /// </summary>
        public SolidColorBrush ResultColor
        {
            get { return (SolidColorBrush)GetValue(ResultColorProperty); }
            set
            {
                this.SetValue(ResultColorProperty, value);
            }
        }

        public static readonly DependencyProperty PingColorProperty =
            DependencyProperty.Register("PingColor", typeof(SolidColorBrush), typeof(UUTControlPanel), new PropertyMetadata(new SolidColorBrush(Colors.Gray)));
        /// <summary>
        /// Ping图标颜色
        /// </summary>
        public SolidColorBrush PingColor
        {
            get { return (SolidColorBrush)GetValue(PingColorProperty); }
            set
            {
                SetValue(PingColorProperty, value);
            }
        }

        public static readonly DependencyProperty TestResultProperty =
            DependencyProperty.Register("TestResult", typeof(TestResult), typeof(UUTControlPanel), new PropertyMetadata(TestResult.Init));
        /// <summary>
        /// 测试结果
        /// </summary>
        public TestResult TestResult
        {
            get { return (TestResult)GetValue(TestResultProperty); }
            set
            {
                SetValue(TestResultProperty, value);
            }
        }

        public static readonly DependencyProperty BtnCommondVisibilityProperty =
            DependencyProperty.Register("BtnCommondVisibility", typeof(Visibility), typeof(UUTControlPanel), new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// 命令按键显示模式
        /// </summary>
        public Visibility BtnCommondVisibility
        {
            get { return (Visibility)GetValue(BtnCommondVisibilityProperty); }
            set
            {
                SetValue(BtnCommondVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Runs once per timer tick. The ping itself happens on the calling thread, and only
        /// UI-visible changes are posted to the Dispatcher.
        /// </summary>
        private  void PingFunc()
        {
            // A blank IP skips the tick entirely, leaving status, count and colour unchanged.
            if (!string.IsNullOrWhiteSpace(IP))
            {
                try
                {
                    bool pingReply = false;
                    //支持一个pin进行ping多个Ip，用管道分割
                    if (!IP.Contains("|"))
                    {
                        pingReply = PingHelper.PingTest(IP, 200);
                    }
                    else
                    {
                        // For "A|B", A is tried first. If A fails and B replies, ModuleDesc
                        // becomes "B" and the loop stops without trying later entries.
                        string[] ippath = IP.Split('|');
                        for (int i = 0; i < ippath.Length; i++)
                        {
                            var result = PingHelper.PingTest(ippath[i], 200);
                            pingReply |= result;
                            if (pingReply)
                            {
                                UpdateIPUI(ippath[i]);
                                break;
                            }
                        }
                        // When no entry replies, the description returns to the full piped string.
                        if (!pingReply)
                        {
                            UpdateIPUI(IP);
                        }
                    }

                    // Dependency properties such as PingColor may only be set on the dispatcher
                    // thread, so the status update is posted there.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (pingReply)
                        {
                            // The event fires only on a false-to-true transition. Repeated
                            // successes just raise PingSuccessCount.
                            if (!PingStatus)
                            {
                                RaisePinStatusChanged(true);
                            }
                            PingStatus = true;
                            // Counts consecutive successes. Any failure resets it to zero, so it
                            // stays above zero only while the unit keeps answering.
                            PingSuccessCount++;
                            PingColor = new SolidColorBrush(Colors.Green);
                        }
                        else
                        {
                            if (PingStatus)
                            {
                                RaisePinStatusChanged(false);
                            }
                            PingStatus = false;
                            PingSuccessCount = 0;
                            PingColor = new SolidColorBrush(Colors.Gray);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    // An exception is handled as an unreachable result. Status and count are reset
                    // on this thread, while the colour still goes through the Dispatcher.
                    LoggerHelper.DefaultLogger.Error(ex);
                    if (PingStatus)
                    {
                        RaisePinStatusChanged(false);
                    }
                    PingStatus = false;
                    PingSuccessCount = 0;
                    this.Dispatcher.BeginInvoke(new Action(() => PingColor = new SolidColorBrush(Colors.Gray)));
                }

            }
        }

        /// <summary>
        /// 初始化界面元素
        /// </summary>
        /// <param name="uutItemControlModel"></param>
        private void InitSource(UutItemControlModel uutItemControlModel)
        {
            // A null Id leaves the name empty rather than showing the "未知" default.
            ModuleName = uutItemControlModel.Id != null ? $"{uutItemControlModel.Id}" : "";
            // The timer is created for every panel but started only in the branches that set an
            // IP.
            pingTimerThread = new Utility.TimerThread(1000, PingFunc, System.Threading.ApartmentState.STA);
            // Com == -1 marks a unit with no serial port. Here only the IP is shown and pinged.
            if (uutItemControlModel.Com == -1 && !string.IsNullOrWhiteSpace(uutItemControlModel.Ip))
            {
                ModuleDesc = uutItemControlModel.Ip;
                IP = uutItemControlModel.Ip;
                pingTimerThread.Start();
            }
            else if (uutItemControlModel.Com != -1 && string.IsNullOrWhiteSpace(uutItemControlModel.Ip))
            {
                // A COM-only unit, for example Com 3, shows "COM3". The ping indicator is hidden
                // and the timer is never started.
                ModuleDesc = $"COM{uutItemControlModel.Com}";
                PingVisibility = Visibility.Collapsed;
            }
            else //ip和com都有的情况
            {
                // This branch also covers a unit with neither an IP nor a COM port. IP then stays
                // blank, so PingFunc does nothing, and the description reads "(COM-1)". With Ip
                // "A" and Com 3 it reads "A(COM3)".
                IP = uutItemControlModel.Ip;
                pingTimerThread.Start();
                ModuleDesc = $"{uutItemControlModel.Ip}(COM{uutItemControlModel.Com})";
            }

            // The optional picture box is placed in grid column 2 at a fixed 120 by 50 size.
            if (uutItemControlModel.CreateWinfromControl)
            {
                WinformPictureBox = new WinFormControls.WinformPictureBox();
                WinformPictureBox.SetValue(Grid.ColumnProperty, 2);
                WinformPictureBox.Width = 120;
                WinformPictureBox.Height = 50;
                GridContent.Children.Add(WinformPictureBox);
            }
        }

        TimerThread pingTimerThread;

        public void UpdateIP(string ip)
        {
            // The next ping tick uses the new address. The description is replaced by the plain
            // ip, dropping any "(COMn)" suffix.
            IP = ip;
            UpdateIPUI(ip);
        }

        private void UpdateIPUI(string ip)
        {
            // Posted rather than set directly because it is called from the timer thread in
            // PingFunc.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ModuleDesc = ip;
            }));
        }

        private void RaisePinStatusChanged(bool status)
        {
            // A local copy is taken so that the null check and the iteration use the same set of
            // subscribers.
            var handler = PinStatusChanged;
            if (handler == null)
                return;
            foreach (EventHandler<bool> h in handler.GetInvocationList())
            {
                // Each handler is started separately through delegate BeginInvoke, so a slow
                // subscriber does not hold up the dispatcher callback.
                h.BeginInvoke(this, status, null, null);
            }
        }
    }
}
