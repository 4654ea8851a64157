using System;

namespace Torrolor.LANVATRA.DeviceCommunication.API
{
    /// <summary>
    /// 登录参数
    /// </summary>
    public class LoginInputModel
    {
        /// <summary>
        /// Login passes the three properties to the device in this order: IP, user name, password.
        /// </summary>
        public string ServerIP { get; set; }
        public string WebUserName { get; set; }
        public string WebPassword { get; set; }
    }

    /// <summary>
    /// 日志路径
    /// </summary>
    public class LogInputModel
    {
        public string FilePath { get; set; }
    }

    /// <summary>
    /// 本地抓图参数
    /// </summary>
    public class SnapInputModel
    {
        public string FilePath { get; set; }
        public bool isBmpType { get; set; }
    }

    /// <summary>
    /// telnet开关
    /// </summary>
    public class TelnetConifigInputModel
    {
        public bool Enable { get; set; }
    }

    /// <summary>
    /// 实况播放参数
    /// </summary>
    public class StartRealPlayInputModel
    {
        public IntPtr WindowIntPtr { get; set; }
        public IntPtr CallBackFunIntPtr { get; set; }
    }

    /// <summary>
    /// 媒体流参数
    /// </summary>
    public class StartMediaStreamInputModel
    {
        public string PCIpAddress { get; set; }
        /// <summary>
        /// Because it is a ushort, the port is limited to 0-65535. It is passed on unchanged as
        /// usPort.
        /// </summary>
        public ushort Port { get; set; }
    }

    /// <summary>
    /// IRCut切换参数
    /// </summary>
    public class ControlIRCutInputModel
    {
        public bool IsDayMode { get; set; }
    }

    /// <summary>
    /// ICR模式参数
    /// </summary>
    public class ControlICRModeInputModel
    {
        public bool ColorCard { get; set; }
    }
}
