/*
 * Allows one copy of the launcher per executable path, replaces the upgrade agent with a pending
 * update file, then loads an assembly named in the app settings and calls a configured method on
 * it by reflection. OnStartup runs first, and base.OnStartup raises the Startup event, so
 * returning before that call skips the update-and-load handler. On exit the whole process is
 * ended.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows;
using System.Configuration;

namespace Lauch
{
	/// <summary>
	/// App.xaml 的交互逻辑
	/// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 启动时检查是否已有同样的程序在运行
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            Process currentProcess = Process.GetCurrentProcess();
            foreach (Process process in Process.GetProcessesByName(currentProcess.ProcessName))
            {
                // Matching both the process name and the full executable path lets copies
                // installed in other folders run side by side.
                if (process.Id != currentProcess.Id && process.MainModule.FileName == currentProcess.MainModule.FileName)
                {
                    MessageBox.Show("同样的程序已经有一个被打开了");
                    Application.Current.Shutdown();
                    return;
                }
            }
            base.OnStartup(e);
        }

        /// <summary>
        /// 启动时检查并更新文件后,执行入口函数
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            //将当前启动路径设置为默认的路径
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            //检查是否有更新文件，如果有则替换相应的程序
            UpdateUpdateFiles();
            //加载相关dll
            string startDll = ConfigurationManager.AppSettings["StartDll"];
            string startClass = ConfigurationManager.AppSettings["StartClass"];
            string startMethod = ConfigurationManager.AppSettings["StartMethod"];
            // The path is built by plain concatenation, so StartDll is expected to begin with a
            // backslash.
            Assembly ass = Assembly.LoadFile(Environment.CurrentDirectory + startDll);
            Type myType = ass.GetType(startClass);
            MethodInfo main = myType.GetMethod(startMethod);
            // Null target and null arguments mean the configured method must be static and take no
            // parameters.
            main.Invoke(null, null);
        }

        /// <summary>
        /// 程序退出时关闭相应的进程
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Kill ends the process even if the loaded code left foreground threads running.
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// 启动程序前先检查是否有updateFile文件,如果有的话则更新到相应的文件
        /// </summary>
        public void UpdateUpdateFiles()
        {
            string currentDir = Environment.CurrentDirectory + @"\Torrolor.LANVATRA\";

            //升级代理程序
            string agentPath = Environment.CurrentDirectory + @"\Torrolor.LANVATRA\SystemUpgradeAgent.exe.updateFile";
            if (File.Exists(agentPath))
            {
                string agentDest = currentDir + "SystemUpgradeAgent.exe";
                // The old agent is deleted first because File.Move throws when the destination
                // already exists.
                if (File.Exists(agentDest))
                {
                    File.Delete(agentDest);
                }
                File.Move(agentPath, agentDest);
            }
        }
    }
}
