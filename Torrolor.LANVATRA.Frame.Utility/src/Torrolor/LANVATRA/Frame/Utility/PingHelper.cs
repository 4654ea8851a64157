using System;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// Ping 与 ARP 缓存
    /// </summary>
    public static class PingHelper
    {
        /// <summary>
        /// 在超时（毫秒）内能否Ping通
        /// </summary>
        public static bool PingTest(string ip, int timeout)
        {
            try
            {
                // Any exception, such as an unresolvable host or invalid timeout, counts as
                // unreachable.
                return PingFullTest(ip, timeout).Status == IPStatus.Success;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Ping一次，返回完整应答（状态、往返时间）
        /// </summary>
        public static PingReply PingFullTest(string ip, int timeout)
        {
            // Unlike PingTest, exceptions from Send reach the caller.
            using (var ping = new Ping())
            {
                return ping.Send(ip, timeout);
            }
        }

        /// <summary>
        /// 删除该IP的ARP缓存项（arp -d ip）
        /// </summary>
        public static void ArpClean(string ip)
        {
            // The exit code is ignored, so a missing ARP entry or a failed start goes unnoticed.
            RunHidden("arp", "-d " + ip);
        }

        /// <summary>
        /// 隐藏窗口运行命令并等待结束，返回退出码（启动失败为 -1）
        /// </summary>
        internal static int RunHidden(string fileName, string arguments)
        {
            try
            {
                // UseShellExecute must be false for CreateNoWindow to take effect; waits without a
                // time limit.
                using (var process = Process.Start(new ProcessStartInfo(fileName, arguments)
                {
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden
                }))
                {
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return -1;
            }
        }
    }
}
