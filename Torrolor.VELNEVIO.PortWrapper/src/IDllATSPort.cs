using System;

namespace VELNEVIO.ATSProject.Common.Port
{
    /// <summary>
    /// ATS平台的端口接口(telnet/串口/ssh/模拟端口)，由 Torrolor.LANVATRA.Common.Port 的各端口实现。
    /// 返回值约定：成功为0，失败为-1。
    /// </summary>
    public interface IDllATSPort : IDisposable
    {
        void Close();

        /// <summary>
        /// 清空端口的输出
        /// </summary>
        bool DelOutPut();

        int InitializePort();

        int InitializePort(int iBufferLength);

        int SendAndReceive(string strCmd, string strMatch, out string strReply, TimeSpan timeout, TimeSpan sendCmdDelay, string Expectchar);

        int SendCmd(string strCmd, TimeSpan delay);

        void StartPort();

        /// <summary>
        /// An out parameter, so strReply is assigned on every return, failure included.
        /// </summary>
        int WaitReply(out string strReply, TimeSpan timeout);

        int WaitReply(string strMatch, out string strReply, TimeSpan timeout);

        /// <summary>
        /// This and DelOutPut return bool, outside the 0/-1 convention for int results.
        /// </summary>
        bool ZipAndUpload();
    }
}
