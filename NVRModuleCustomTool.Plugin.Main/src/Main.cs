/*
 * Starts the tool. It loads shared and plugin resources, installs the framework's global exception
 * handling and raises the process priority. It then shows the login window modally, with a
 * LoginViewModel bound to that window's dispatcher. Any exception that escapes these steps is
 * logged and shown as an error dialog queued on the application dispatcher.
 */
using System;
using System.Windows;
using Torrolor.LANVATRA.Frame.MainWindow;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.UserControls;
using System.Security;
using System.Runtime.ExceptionServices;


namespace NVRModuleCustomTool.Plugin.Main
{
    public static class Main
    {
        
        [STAThread]
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static void Run()
        {
            try
            {

                //加载公共资源
                ApplicationHelper.InitApplicationResources();

                // This comes after InitApplicationResources, so the plugin's icon dictionary is
                // added to the shared resources already loaded.
                ApplicationHelper.AppendResource(@"pack://application:,,,/NVRModuleCustomTool.Plugin.Main;component/Resources/Icons.xaml");

                //全局异常处理机制
                ApplicationHelper.InitApplicationException();

                System.Diagnostics.Process.GetCurrentProcess().PriorityClass = System.Diagnostics.ProcessPriorityClass.RealTime;

                LoginWindow loginWindow = new LoginWindow();

                // The view model gets the login window's dispatcher, tying it to that window's UI
                // thread.
                LoginViewModel loginVM = new LoginViewModel(loginWindow.Dispatcher);

                loginWindow.InitVM(loginVM);

                // ShowDialog blocks until the login window closes, so Activate runs only
                // afterwards.
                loginWindow.ShowDialog();

                loginWindow.Activate();

            }
            catch (Exception e)
            {
                LoggerHelper.DefaultLogger.Error(e);
                // BeginInvoke queues the dialog instead of showing it inline. The message text
                // includes the stack trace.
                Application.Current
                    .Dispatcher.BeginInvoke(new Action(() =>
                       {
                           MessageLightDialog.ShowError(e.Message + "\n" + e.StackTrace, "提示"
                            , MessageBoxButton.OK, false, null);
                       }));
            }
        }

    }
}
