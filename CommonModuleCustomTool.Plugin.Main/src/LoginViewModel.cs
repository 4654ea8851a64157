/*
 * Adapts the framework's login screen for this tool. The constructor sets the login window's
 * title, images and hidden password field. GetLoginSettingWindow builds the server-settings dialog
 * from Servers.xml. LoginHandle runs the post-login steps in a fixed order and ends in Login,
 * which logs the user, ends listed external processes and prepares the user data folders.
 * InitMainWindow sets the main window's title, logo and close callback.
 */
using System;
using System.IO;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.MainWindow;
using Torrolor.LANVATRA.Frame.Models;
using System.Windows.Threading;
using System.Windows;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.UserControls.HotKeyLib;
using Torrolor.LANVATRA.Frame.UserControls;


namespace CommonModuleCustomTool.Plugin.Main
{
    public class LoginViewModel : Torrolor.LANVATRA.Frame.MainWindow.LoginViewModel
    {
        //升级所需参数
        string upgradeIp = string.Empty;
        string upgradePort = string.Empty;

        /// <summary>
        /// Appended in parentheses to the main window title by InitMainWindow when not empty.
        /// </summary>
        string licenseTip= string.Empty;

        KeyboardHookHelper keyboardHookHelper = new KeyboardHookHelper();

        public LoginViewModel(Dispatcher dispatcher) : base(dispatcher)
        {
            Title = "系统登录";
            Icon = @"/CommonModuleCustomTool.Plugin.Main;component/Resources/Winner.ico";
            MainPicture = @"/CommonModuleCustomTool.Plugin.Main;component/Resources/Winner.png";
            Logo = @"/CommonModuleCustomTool.Plugin.Main;component/Resources/MovieEdit.ico";

            UserPasswordVisibility = Visibility.Hidden;
        }

        public void InitLoginSettingWindow()
        {
           // Each entry in the file is a named group of servers. Only the group's server named
           // MAIN, in any letter case, is offered, and it is renamed to the group's name. A group
           // "Line1" holding "Main" and "Backup" therefore appears once, as "Line1". Groups with
           // no such server are skipped.
           LoginServersRoot loginServersRoot=XmlSerializer<LoginServersRoot>.Read(PathConstants.UserConfigPath + "Servers.xml");

            foreach (var loginServer in loginServersRoot.LoginServers)
            {
                var name = loginServer.Name;
                var loginServerModel = loginServer.Servers.Where(x => x.Name.ToUpper().Equals("MAIN")).FirstOrDefault();
                if (loginServerModel != null)
                {
                    loginServerModel.Name = name;
                    LoginSettingWindow.LoginServerModels.Add(loginServerModel);
                }
            }

            LoginSettingWindow.Init();
            LoginSettingWindow.BtnOkFunc = LoginSettingWindowBtnOkFunc;
        }

        public override LoginSettingWindow GetLoginSettingWindow()
        {
            // A new window is made on each call and stored in the property before
            // InitLoginSettingWindow runs, because that method fills and wires whatever
            // LoginSettingWindow refers to.
            LoginSettingWindow = new LoginSettingWindow();
            InitLoginSettingWindow();
            return LoginSettingWindow;
        }

        public bool LoginSettingWindowBtnOkFunc()
        {
            // The OK button callback accepts every time without checking anything.
            return true;
        }

     

        /// <summary>
        /// 初始化登录之后主窗口信息
        /// </summary>
        /// <param name="mainWindow"></param>
        public override void InitMainWindow(MainWindow mainWindow)
        {
            string title = @"通用IPC整机测试工具";
            // With licenseTip "X" the title becomes the base title followed by "(X)"; with an
            // empty tip the base title is used alone.
            mainWindow.MianWindowTitle = licenseTip == string.Empty ? title : title + "(" + licenseTip + ")";
            mainWindow.LogoImage =@"/CommonModuleCustomTool.Plugin.Main;component/Resources/Winner.ico";
            // Sets an empty close callback, so closing the main window runs no extra work from
            // this plugin.
            mainWindow.ClosedFunc = () => { }; ;
        }

        /// <summary>
        /// 登录处理
        /// </summary>
        public override void LoginHandle()
        {
            // Steps run in this order, each preceded by a StateMsg update for the login screen;
            // Login comes last, after the menus are loaded and the local database is synced.
            StateMsg = string.Format("正在检测升级程序");
            UpgradeSystem(upgradeIp, upgradePort, false);

            //初始化数据缓存
            StateMsg = string.Format("正在初始化数据中心");

            DataCacheAPI.InitCacheTable("");

            FunctionHelper.LoadMenus(PathConstants.UserConfigPath + "Menus.xml");

            StateMsg = string.Format("正在初始化缓存");
            DataCacheAPI.SyncLocalDB();

            StateMsg = string.Format("正在准备登录");

            Login();

        }

        void Login()
        {
            try
            {

                var info = "用户[" + UserName + "]登录成功";
                LoggerHelper.DefaultLogger.Info(info);

                //终止外部进程
                string[] externalExe = { "Xdict", "Test2000", "hypertrm", "wftpd32", "tftpd32", "vlc", "ipcplayer", "Tftpd32", "UVTC16F10-TaskOrderAutoSet" };
                Singleton<ToolkitsHelper>.Instance.FindAndTerminate(externalExe);

                string tempDataPath = PathConstants.UserDataPath + "Temp";
                // Deleting and then recreating the Temp folder leaves it empty at each login;
                // DeleteFolder does nothing if the folder is missing.
                DeleteFolder(tempDataPath);
                Directory.CreateDirectory(tempDataPath);

                //创建相关用户数据文件夹
                string userSettingPath = PathConstants.UserDataPath;
                userSettingPath = userSettingPath + "UserSetting\\";
                if (!Directory.Exists(userSettingPath))
                    Directory.CreateDirectory(userSettingPath);

                if (!Directory.Exists(userSettingPath + "Software"))
                    Directory.CreateDirectory(userSettingPath + "Software");

                if (!Directory.Exists(userSettingPath + "CustomConfig"))
                    Directory.CreateDirectory(userSettingPath + "CustomConfig");

                if (!Directory.Exists(userSettingPath + "TestConfig"))
                    Directory.CreateDirectory(userSettingPath + "TestConfig");
            }
            catch (Exception ex)
            {
                // Any failure in these steps, including folder creation, is rethrown as a
                // KernelException whose message carries the original text after a fixed prefix.
                throw new KernelException("【授权失败】：" + ex.Message);
            }
        }

        public void DeleteFolder(string dir)
        {
            // Recursive delete: files in dir are removed directly, subfolders by recursion, then
            // dir itself; a missing dir is left alone.
            if (Directory.Exists(dir))
            {
                foreach (string d in Directory.GetFileSystemEntries(dir))
                {
                    if (File.Exists(d))
                    {
                        File.Delete(d);
                    }
                    else
                    {
                        DeleteFolder(d);
                    }
                }
                Directory.Delete(dir, true);
            }
        }
    }
}
