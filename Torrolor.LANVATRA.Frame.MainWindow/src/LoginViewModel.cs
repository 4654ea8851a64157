using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Torrolor.LANVATRA.Frame.AutoUpdate;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;

namespace Torrolor.LANVATRA.Frame.MainWindow
{
    /// <summary>
    /// 登录窗口的视图模型基类。各工具（IPC/NVR）派生后实现登录步骤（LoginHandle）、
    /// 主窗口初始化（InitMainWindow）和登录设置窗口（GetLoginSettingWindow）。
    /// 登录按钮置 IsVerified 后在后台线程执行 LoginHandle，成功引发 LoginedEvent（界面线程），失败引发 LoginFailed。
    /// </summary>
    public class LoginViewModel : VELNEVIOViewModelBase
    {
        private readonly Dispatcher dispatcher;

        private volatile bool logining;

        /// <summary>
        /// 登录成功（在界面线程上引发）
        /// </summary>
        public event Action LoginedEvent;

        /// <summary>
        /// 登录失败（在后台线程上引发）
        /// </summary>
        public event EventHandler LoginFailed;

        public LoginViewModel(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
            this.UserPasswordVisibility = Visibility.Visible;
            this.CapthaVisibility = Visibility.Collapsed;
        }

        #region 属性

        /// <summary>
        /// 窗口标题
        /// </summary>
        public string Title
        {
            get { return GetValue(() => Title); }
            set { SetValue(() => Title, value); }
        }

        /// <summary>
        /// 窗口图标（pack URI）
        /// </summary>
        public string Icon
        {
            get { return GetValue(() => Icon); }
            set { SetValue(() => Icon, value); }
        }

        /// <summary>
        /// 登录页主图（pack URI）
        /// </summary>
        public string MainPicture
        {
            get { return GetValue(() => MainPicture); }
            set { SetValue(() => MainPicture, value); }
        }

        /// <summary>
        /// 登录页Logo（pack URI）
        /// </summary>
        public string Logo
        {
            get { return GetValue(() => Logo); }
            set { SetValue(() => Logo, value); }
        }

        public Visibility UserPasswordVisibility
        {
            get { return GetValue(() => UserPasswordVisibility); }
            set { SetValue(() => UserPasswordVisibility, value); }
        }

        /// <summary>
        /// 验证码是否显示
        /// </summary>
        public Visibility CapthaVisibility
        {
            get { return GetValue(() => CapthaVisibility); }
            set { SetValue(() => CapthaVisibility, value); }
        }

        public string UserName
        {
            get { return GetValue(() => UserName); }
            set { SetValue(() => UserName, value); }
        }

        public string UserPassword
        {
            get { return GetValue(() => UserPassword); }
            set { SetValue(() => UserPassword, value); }
        }

        /// <summary>
        /// 登录进度提示
        /// </summary>
        public string StateMsg
        {
            get { return GetValue(() => StateMsg); }
            set { SetValue(() => StateMsg, value); }
        }

        /// <summary>
        /// 已通过验证：置为true即开始登录
        /// </summary>
        public bool IsVerified
        {
            get { return GetValue(() => IsVerified); }
            set
            {
                SetValue(() => IsVerified, value);
                if (value)
                {
                    StartLogin();
                }
            }
        }

        /// <summary>
        /// 登录设置窗口（由 GetLoginSettingWindow 创建）
        /// </summary>
        public LoginSettingWindow LoginSettingWindow
        {
            get { return GetValue(() => LoginSettingWindow); }
            set { SetValue(() => LoginSettingWindow, value); }
        }

        #endregion

        /// <summary>
        /// 登录窗口显示后加载：默认用户
        /// </summary>
        public virtual void InitResources()
        {
            if (string.IsNullOrWhiteSpace(UserName))
            {
                UserName = FunctionHelper.LoadDefaultUser();
            }
            StateMsg = string.Empty;
        }

        public virtual LoginSettingWindow GetLoginSettingWindow()
        {
            if (LoginSettingWindow == null)
            {
                LoginSettingWindow = new LoginSettingWindow();
                LoginSettingWindow.Init();
            }
            return LoginSettingWindow;
        }

        /// <summary>
        /// 登录成功后初始化主窗口（标题、Logo、关闭处理）
        /// </summary>
        public virtual void InitMainWindow(MainWindow mainWindow)
        {
        }

        /// <summary>
        /// 登录步骤（升级检查、缓存、菜单、目录…），失败时抛出异常
        /// </summary>
        public virtual void LoginHandle()
        {
        }

        /// <summary>
        /// 后台执行登录：成功引发 LoginedEvent，失败提示并引发 LoginFailed
        /// </summary>
        private void StartLogin()
        {
            if (logining)
            {
                return;
            }
            logining = true;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    LoginHandle();
                    FunctionHelper.SaveDefaultUser(UserName ?? string.Empty);
                    // 登录成功后在后台上传测试记录（只启动一次）
                    if (Singleton<DataCenterContext>.Instance.BackgroundThread == null)
                    {
                        Singleton<DataCenterContext>.Instance.BackgroundThread = new System.Threading.Thread(FunctionHelper.UploadFunc) { IsBackground = true };
                        Singleton<DataCenterContext>.Instance.BackgroundThread.Start();
                    }
                    logining = false;
                    dispatcher.BeginInvoke(new Action(() => LoginedEvent?.Invoke()));
                }
                catch (Exception ex)
                {
                    LoggerHelper.DefaultLogger.Error(ex);
                    StateMsg = ex.Message;
                    IsVerified = false;
                    logining = false;
                    LoginFailed?.Invoke(this, EventArgs.Empty);
                    dispatcher.BeginInvoke(new Action(() => MessageLightDialog.ShowError(ex.Message, "提示")));
                }
            });
        }

        /// <summary>
        /// 升级检查：向升级服务器取版本文件清单，下载有变化的文件，需要时由升级代理重启程序。
        /// ip/port 为空时用默认服务器（Servers.xml 中所选组的 MAIN）。
        /// 服务器不可用或清单取不到时：mustUpgrade 为 false 只记日志继续登录，为 true 则中止登录。
        /// </summary>
        public void UpgradeSystem(string ip, string port, bool mustUpgrade)
        {
            // 版本（关于窗口）：升级代理的记录；升级检查后无需下载时取服务器发布的版本
            string record = PathConstants.RootPath + "Config\\SystemUpgradeConfig.xml";
            if (System.IO.File.Exists(record))
            {
                Singleton<DataCenterContext>.Instance.Version = System.Xml.Linq.XDocument.Load(record).Root.Element("Version")?.Value;
            }
            ip = string.IsNullOrWhiteSpace(ip) ? Singleton<DataCenterContext>.Instance.ServerIP : ip;
            port = string.IsNullOrWhiteSpace(port) ? Singleton<DataCenterContext>.Instance.ServerPort : port;
            if (string.IsNullOrWhiteSpace(ip) || string.IsNullOrWhiteSpace(port))
            {
                LoggerHelper.DefaultLogger.Info("未配置升级服务器，跳过升级检查");
                return;
            }

            System.Xml.Linq.XDocument document;
            // 以登录用户向升级服务器登录；应用标识取工具名（派生类命名空间的首段，如 NVRModuleCustomTool）
            string appID = GetType().Namespace.Split('.')[0];
            using (var helper = new SoftwareUpgradeHelper("http://" + ip, port, UserName ?? string.Empty, UserPassword ?? string.Empty, appID, string.Empty))
            {
                var result = helper.GetXML();
                if (!result.Item1)
                {
                    string reason = "【升级检查失败】" + (result.Item2 ?? result.Item4?.Message);
                    if (mustUpgrade)
                    {
                        throw new KernelException(reason);
                    }
                    LoggerHelper.DefaultLogger.Error(reason);
                    return;
                }
                document = result.Item3;
            }

            var management = new AutoUpdateManagement(string.Empty, ip, port);
            management.Init(document);
            management.CheckUpdateFiles();
            if (!management.NeedDownload)
            {
                Singleton<DataCenterContext>.Instance.Version = management.TagVersion;
                return;
            }
            management.StartDownload();
            management.UpgradeAgenter();
            // 升级代理读取本进程路径后结束它、替换 *.updateFile 并重启程序；登录就此停住
            management.RestartApplication();
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
