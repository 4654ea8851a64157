/*
 * Starts and detects an external DHCP server process that hands out IP addresses, and exposes a
 * lock object for callers to share. OpenDHCP can stop a running instance before it starts a new
 * hidden one with the -v argument from the toolkit folder. Both methods report any exception as
 * false instead of throwing. The class never takes DHCPLock itself; callers lock it.
 */
using System.Diagnostics;
using System.Windows;
using Torrolor.LANVATRA.Frame.Utility;

namespace CommonModuleCustomTool.Plugin.VideoStudio.Functions
{
    public class Tookits : Singleton<Tookits>
    {
        /// <summary>
        /// 开启DHCP Server，给FPGA获取IP
        /// </summary>
        /// <param name="renew">切换网络时，给FPGA重新获取IP地址</param>
        public bool OpenDHCP(bool renew = true)
        {
            try
            {
                if (renew)
                {
                    try
                    {
                        Process[] dhcpServer = Process.GetProcessesByName("OpenDHCPServer");
                        if (dhcpServer.Length > 0)
                        {
                            // Only the first matching process is killed, and WaitForExit blocks
                            // until it has ended, so the new server does not start alongside it.
                            dhcpServer[0].Kill();
                            dhcpServer[0].WaitForExit();
                        }
                    }
                    catch 
                    {
                        // If the old server cannot be stopped, no new one is started.
                        return false;
                    }
                }

                Process.Start(new ProcessStartInfo(PathConstants.FrameTookitsPath + @"\OpenDHCP\OpenDHCPServer.exe")
                {
                    Arguments = "-v", WindowStyle = ProcessWindowStyle.Hidden
                });

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 检查DHCP Server是否已经打开
        /// </summary>
        public bool CheckOpenDHCP()
        {
            try
            {
                Process[] dhcpServer = Process.GetProcessesByName("OpenDHCPServer");
                // True if any process with this name is running, whichever executable it came
                // from.
                return dhcpServer.Length > 0;
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// DHCP锁，防止切换VLAN和获取FPGAIP的冲突
        /// </summary>
        public object DHCPLock { get; set; } = new object();
    }
}
