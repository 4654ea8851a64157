/*
 * Code-behind for the login window. It binds to a LoginViewModel, shows a Caps Lock hint while the
 * user types the password, and opens the settings dialog. After a successful login it switches to
 * the main window. InitVM must run before the window renders, because OnContentRendered and every
 * handler use _viewModel. Closing this window kills the whole process. For that reason, a
 * successful login only hides the window, and it closes this window once the main window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.MainWindow
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// 获取键盘状态
        /// </summary>
        /// <param name="pbKeyState"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int GetKeyboardState(byte[] pbKeyState);

        /// <summary>
        /// 大小写键是否打开
        /// </summary>
        public static bool CapsLockStatus
        {
            get
            {
                // GetKeyboardState fills one byte per virtual key; 0x14 is the Caps Lock key,
                // whose low bit holds its toggle state, and the property is true only when that
                // byte equals 1.
                byte[] keyState = new byte[256];
                GetKeyboardState(keyState);
                return keyState[0x14] == 1;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<LoginServerModel> LoginServerModels = new System.Collections.ObjectModel.ObservableCollection<LoginServerModel>();

        public string DefaultServerName = string.Empty;

        /// <summary>
        /// 登录历史记录
        /// </summary>
        private List<LoginHisModel> m_LoginHisList = new List<LoginHisModel>();

        /// <summary>
        /// 后台登录
        /// </summary>
        private BackgroundWorker _woker = new BackgroundWorker();

        /// <summary>
        /// 后台登录
        /// </summary>
        private BackgroundWorker _wokerHq = new BackgroundWorker();

        private string _strInitHqInfo;

        private int _nInitHqTime;
        private int _nInitT2Time;

        private bool _bInitHq;
        private bool _bInitT2;

        public LoginWindow()
        {
            InitializeComponent();
        }

        protected LoginViewModel _viewModel;

        public void InitVM(LoginViewModel loginViewModel)
        {
            // 选中默认服务器
            DefaultServerName = FunctionHelper.LoadDefaultServer();
            // If no server name matches the saved default, no server is checked.
            LoginServerModel modelServer = LoginServerModels.Where(x => x.Name.Equals(DefaultServerName)).FirstOrDefault();
            if (modelServer != null)
            {
                modelServer.IsChecked = true;
            }

            _viewModel = loginViewModel;
            // The LoginedEvent and LoginFailed handlers are added once for each InitVM call, so
            // calling it again on the same view model would run each handler twice.
            _viewModel.LoginedEvent += HandleLoginOk;
            _viewModel.LoginFailed += _viewModel_LoginFailed;

            this.DataContext = _viewModel;
        }

        private void _viewModel_LoginFailed(object sender, EventArgs e)
        {
            // Focus only returns to the password box when a captcha is shown after a failed login;
            // the Dispatcher call runs the focus change on the window's own thread.
            if((System.Windows.Visibility)_viewModel.CapthaVisibility == System.Windows.Visibility.Visible)
            {
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        txtPassword.Focus();
                    }));                
            }
        }

        /// <summary>
        /// 窗口加载完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            // Resources are loaded only after the first render, so the window is visible before
            // InitResources runs.
            _viewModel.InitResources();
            InitFocus();
        }

        /// <summary>
        /// 窗体关闭后，所有进程一起关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // The process is killed rather than shut down, so any other open windows and
            // background work end with this window.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// 设置按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBtnSetClicked(object sender, RoutedEventArgs e)
        {
            // The login window is hidden while the modal settings dialog is open, and the dialog
            // appears at the same spot.
            LoginSettingWindow loginSetting = _viewModel.GetLoginSettingWindow();
            this.Visibility = Visibility.Hidden;
            loginSetting.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            // 获取当前窗口位置,放到设置窗口上
            loginSetting.Top = this.Top;
            loginSetting.Left = this.Left;
            loginSetting.ShowDialog();
            // The login window reappears wherever the settings dialog was last dragged.
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            this.Top = loginSetting.Top;
            this.Left = loginSetting.Left;
            this.Visibility = Visibility.Visible;
            InitFocus();
        }

        /// <summary>
        /// 最小化按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBtnMinClicked(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBtnCloseClicked(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 大小写添加提示
        /// </summary>
        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Caps Lock is checked on each key press in the password box, so the popup only
            // changes after the user presses a key.
            if (LoginWindow.CapsLockStatus == true)
            {
                if (false == this.CapsLockPop.IsOpen)
                {
                    this.CapsLockPop.IsOpen = true;
                }
            }
            else
            {
                if (true == this.CapsLockPop.IsOpen)
                {
                    this.CapsLockPop.IsOpen = false;
                }
            }
        }

        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password is not a bindable dependency property, so it is copied to the
            // view model on every change.
            _viewModel.UserPassword = this.txtPassword.Password;
        }

        private void InitFocus()
        {
            // The user name box gets focus while it is blank or whitespace; otherwise the password
            // box gets it.
            if (string.IsNullOrWhiteSpace(this.txtUserName.Text))
            {
                this.txtUserName.Focus();
                return;
            }
            this.txtPassword.Focus();
        }

        private void HandleLoginOk()
        {
            this.CapsLockPop.IsOpen = false;

            // 暂时防止报错，强制语言为中文
            if (!FunctionHelper.LoadDefaultLanguage().Equals("zh-CN"))
            {
                ApplicationHelper.LoadLanguage("zh-CN");
            }

            ApplicationHelper.LoadLanguage();
            ApplicationHelper.LoadAllResource();

            MainWindow main = new MainWindow();
            _viewModel.InitMainWindow(main);
            // 关掉登录界面
            main.Closed += delegate(object sd, EventArgs ea)
            {
                this.Close();
            };

            // Hide rather than Close, because closing this window would kill the process
            // immediately.
            this.Hide();
            main.Show();
        }

        private void captha_Click(object sender, MouseButtonEventArgs e)
        {

        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // With no captcha on screen, the login is marked verified straight away.
            if ((System.Windows.Visibility)_viewModel.CapthaVisibility != System.Windows.Visibility.Visible)
            {
                _viewModel.IsVerified = true;
            }
        }
    }
}
