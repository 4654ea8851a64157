namespace VELNEVIO.ATSProject.Common.Port
{
    /// <summary>
    /// Telnet连接状态：打开，关闭，异常
    /// </summary>
    public enum TelentState
    {
        Open,
        Closed,
        /// <summary>
        /// Set by the receive thread; waits that see it return -1.
        /// </summary>
        Error
    }
}
