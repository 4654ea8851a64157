using Torrolor.LANVATRA.Common.Port;
using VELNEVIO.ATSProject.Common.Port.PortHelpers;
using VELNEVIO.ATSProject.TPS;
using PortParam = Torrolor.VELNEVIO.PortWrapper.PortParam;

namespace VELNEVIO.ATSProject.Common.Port
{
    /// <summary>
    /// 创建输出到ATS平台窗口的端口；isLog为真时日志写到平台的日志目录。
    /// </summary>
    public static class DllATSPortFactory
    {
        public static IDllATSPort CreateTelnet(string host, int port, string name, IDllPlatUI iPlatUI, bool isLog)
        {
            // Each call adds a new window on the platform named after the port, and the wrapper
            // reports through that window.
            PlatUIOutput output = new PlatUIOutput(iPlatUI, name);
            TelnetWrapper telnet = new TelnetWrapper(host, port, name, output.Output, output.Clear);
            if (isLog)
                telnet.LogPath = output.LogDirectory();
            return telnet;
        }

        public static IDllATSPort CreateSerial(PortParam portparam, IDllPlatUI iPlatUI, bool isLog)
        {
            PlatUIOutput output = new PlatUIOutput(iPlatUI, portparam.Comport);
            SerialPortWrapper serial = new SerialPortWrapper(portparam, output.Output, output.Clear);
            // When isLog is false LogPath stays empty, so the serial wrapper creates no log files.
            if (isLog)
                serial.LogPath = output.LogDirectory();
            return serial;
        }
    }
}
