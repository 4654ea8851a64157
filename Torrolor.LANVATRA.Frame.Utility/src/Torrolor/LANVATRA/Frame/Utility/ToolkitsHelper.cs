using System;
using System.Diagnostics;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 外部工具与进程
    /// </summary>
    public class ToolkitsHelper : Singleton<ToolkitsHelper>
    {
        /// <summary>
        /// 清空ARP缓存（arp -d *）
        /// </summary>
        public void ArpDelete()
        {
            // The asterisk deletes every cache entry rather than one address.
            PingHelper.RunHidden("arp", "-d *");
        }

        /// <summary>
        /// 结束给定名称（不含.exe）的全部进程
        /// </summary>
        public void FindAndTerminate(params string[] processNames)
        {
            if (processNames == null)
            {
                return;
            }
            foreach (var name in processNames)
            {
                // Each process is handled alone: one that cannot be killed or has already exited
                // is logged, and the rest are still tried.
                foreach (var process in Process.GetProcessesByName(name))
                {
                    try
                    {
                        process.Kill();
                        // Waits at most 3000 ms per process, then moves on.
                        process.WaitForExit(3000);
                    }
                    catch (Exception ex)
                    {
                        LoggerHelper.DefaultLogger.Error(ex);
                    }
                    finally
                    {
                        process.Dispose();
                    }
                }
            }
        }
    }
}
