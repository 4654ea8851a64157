/*
 * Customizes the framework's login flow for this tool. The constructor sets the window branding
 * and makes sure an AppData folder exists. GetLoginSettingWindow builds a settings window filled
 * from Servers.xml, and InitMainWindow sets a close hook that ends a helper process. LoginHandle
 * runs the login stages in a fixed order and updates StateMsg before each one: the upgrade check;
 * then the license check and workspace preparation in Login; then menu loading from Menus.xml;
 * then cache table setup and a local database sync. An exception from Login stops LoginHandle
 * before menus or caches load.
 */
using System;
using System.IO;
using System.Linq;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.MainWindow;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using System.Windows.Threading;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.DataCache;

namespace NVRModuleCustomTool.Plugin.Main
{
    public class LoginViewModel : Torrolor.LANVATRA.Frame.MainWindow.LoginViewModel
    {
        /// <summary>
        /// Nothing in this class assigns these fields, so they stay empty and LoginHandle passes
        /// empty strings to UpgradeSystem.
        /// </summary>
        private string upgradeIp = string.Empty;
        private string upgradePort = string.Empty;
        public LoginViewModel(Dispatcher dispatcher) : base(dispatcher)
        {
            this.Title = "系统登录";
            this.Icon = @"/NVRModuleCustomTool.Plugin.Main;component/Resources/Winner.ico";
            this.MainPicture = @"/NVRModuleCustomTool.Plugin.Main;component/Resources/Winner.png";
            this.UserPasswordVisibility = System.Windows.Visibility.Hidden;
            this.Logo = string.Empty;

            //创建应用的AppData路径
            string appdataPath = PathConstants.AppdataPath + "NVRModuleCustomTool\\";
            // The existence check lets repeated launches reuse the folder.
            if (!Directory.Exists(appdataPath))
            {
                Directory.CreateDirectory(appdataPath);
            }
        }

        public void InitLoginSettingWindow()
        {
            //获取登录页的 Servers.xml
            foreach (LoginServers item in XmlSerializer<LoginServersRoot>.Read(PathConstants.UserConfigPath + "Servers.xml").LoginServers)
            {
                // The group name is read before the matched server is renamed to it, so the
                // settings window lists servers by their group name.
                string name = item.Name;
                // Matching ignores letter case, so "Main" or "main" also counts. Only the first
                // match per group is taken.
                LoginServerModel serverModel = item.Servers.Where(x =>
                x.Name.ToUpper().Equals("MAIN")).FirstOrDefault();

                // A group with no MAIN entry adds nothing to the settings window.
                if (serverModel == null)
                {
                    continue;
                }

                serverModel.Name = name;
                LoginSettingWindow.LoginServerModels.Add(serverModel);
            }
            // Init runs only after all models have been added. The OK callback is attached after
            // that.
            LoginSettingWindow.Init();
            LoginSettingWindow.BtnOkFunc = LoginSettingWindowBtnOkFunc;
        }

        public override LoginSettingWindow GetLoginSettingWindow()
        {
            // A new window is created on each call before InitLoginSettingWindow fills it, because
            // that method works through this property.
            this.LoginSettingWindow = new LoginSettingWindow();    
            this.InitLoginSettingWindow();
            return this.LoginSettingWindow;
        }

        /// <summary>
        /// Accepts the settings dialog unconditionally; no input is checked here.
        /// </summary>
        public bool LoginSettingWindowBtnOkFunc()
        {
            return true;
        }

        public override void InitMainWindow(Torrolor.LANVATRA.Frame.MainWindow.MainWindow mainWindow)
        {
            mainWindow.MianWindowTitle = ResourceHelper.GetStringResource("NVRModuleCustomTool.Common.NVRAppName");
            mainWindow.LogoImage = @"/NVRModuleCustomTool.Plugin.Main;component/Resources/Winner.ico";
            // When the main window closes, any running OpenDHCPServer process is ended by name.
            mainWindow.ClosedFunc = () =>
            {
                string[] process = { "OpenDHCPServer" };
                Singleton<ToolkitsHelper>.Instance.FindAndTerminate(process);
            };
        }

        public override void LoginHandle()
        {
            //登录页面提示信息
            this.StateMsg = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.MainWindow.LoginWindow.StateMsg1");
            this.UpgradeSystem(upgradeIp, upgradePort, false);

            //登录页面提示信息
            this.StateMsg = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.MainWindow.LoginWindow.StateMsg2");
            // Login throws KernelException when the license check fails, so the menu, cache and
            // sync stages below are skipped.
            Login();

            //登录页面提示信息
            this.StateMsg = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.MainWindow.LoginWindow.StateMsg3");
            FunctionHelper.LoadMenus(PathConstants.UserConfigPath + "Menus.xml");

            //缓存数据库表
            DataCacheAPI.InitCacheTable("");

            //登录页面提示信息
            this.StateMsg = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.MainWindow.LoginWindow.StateMsg4");
            // Runs last, after the cache tables have been set up.
            DataCacheAPI.SyncLocalDB();
        }

        /// <summary>
        /// 登录
        /// </summary>
        private void Login()
        {
            //验证License
            System.Tuple<bool, string> result = Singleton<LoginLicenseHelper>
                .Instance.CheckLicense("NVRModuleCustomTool");
            // Item1 is the pass flag; Item2 is the failure text carried by the exception.
            if (!result.Item1)
            {
                LoggerHelper.DefaultLogger.Error(ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.MainWindow.LoginWindow.StateMsg5") + this.UserName);
                throw new KernelException(result.Item2);
            }

            //记录当前用户日志
            string message = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.MainWindow.LoginWindow.StateMsg6") + this.UserName;
            LoggerHelper.DefaultLogger.Info(message);

            //关闭执行工具
            string[] process = { "Xdict", "Test2000", "hypertrm", "wftpd32", "tftpd32", "vlc", "ipcplayer", "Tftpd32", "UVTC16F10-TaskOrderAutoSet" };
            // Ends the listed external tools by process name before the session starts. Both the
            // tftpd32 and Tftpd32 spellings are listed.
            Singleton<ToolkitsHelper>.Instance.FindAndTerminate(process);

            //清空AppData临时目录
            string tempPath = PathConstants.UserDataPath + "\\Temp";
            // A recursive delete followed by a create gives the Temp folder a clean, empty state
            // at each login.
            if (Directory.Exists(tempPath))
            {
                Directory.Delete(tempPath, true);
            }
            Directory.CreateDirectory(tempPath);

            //创建UserData\\UserSetting目录
            string userSetting = PathConstants.UserDataPath + "UserSetting\\";
            if (!Directory.Exists(userSetting))
            {
                Directory.CreateDirectory(userSetting);
            }

            //Software目录
            if (!Directory.Exists(userSetting + "Software"))
            {
                Directory.CreateDirectory(userSetting + "Software");
            }
        }
    }
}
