/*
 * Starts the plugin. It sets up application resources and the global exception handler, raises the
 * process priority, then shows the login window modally with a LoginViewModel bound to that
 * window's dispatcher.
 */
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows;
using Torrolor.LANVATRA.Frame.MainWindow;
using Torrolor.LANVATRA.Frame.Utility;


namespace CommonModuleCustomTool.Plugin.Main
{
    public static class Main
    {
        [STAThread, HandleProcessCorruptedStateExceptions, SecurityCritical]
        public static void Run()
        {

            try
            {

                //应用程序全局设置
                ApplicationHelper.InitApplicationResources();
                ApplicationHelper.AppendResource(@"pack://application:,,,/CommonModuleCustomTool.Plugin.Main;component/Resources/Icons.xaml");
                //统一注册UI全局异常处理函数
                ApplicationHelper.InitApplicationException();
                Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.RealTime;

                LoginWindow loginWindow = new LoginWindow();
                var loginViewModel = new CommonModuleCustomTool.Plugin.Main.LoginViewModel(loginWindow.Dispatcher);
                loginWindow.InitVM(loginViewModel);
                // ShowDialog blocks until the login window closes, so Activate runs only
                // afterwards.
                loginWindow.ShowDialog();
                loginWindow.Activate();
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                // The error is logged, then shown with its message and stack trace through a call
                // queued on the application dispatcher rather than run here.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Torrolor.LANVATRA.Frame.UserControls.MessageLightDialog.ShowError(ex.Message + "\n" + ex.StackTrace, "提示");
                }));
            }
           
        }

    }

}
