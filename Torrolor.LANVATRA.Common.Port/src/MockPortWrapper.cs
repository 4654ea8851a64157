/*
 * Stands in for a real port without any I/O. SendCmd stores the command, and each WaitReply asks
 * the first MockPortData whose Check accepts it for its next scripted reply. Output goes to the
 * optional callback under the mock's name, while initialize, start, close and dispose do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using VELNEVIO.ATSProject.Common.Port;

namespace Torrolor.LANVATRA.Common.Port
{
    public class MockPortWrapper : IDisposable, IDllATSPort
    {
        public string Name { get; private set; }
        public string NowCmd { get; private set; }

        private Action<string, string> OutputFunc;
        private Action<string> ClearFunc;
        private List<MockPortData> _mockPortDatas;
        /// <summary>
        /// 找到
        /// </summary>
        /// <returns></returns>
        private string FindRecive()
        {
            // Only the first accepting entry is used, so later entries for the same command are
            // never reached; no match yields an empty reply.
            var result = _mockPortDatas.Where(x => x.Check(NowCmd)).FirstOrDefault();
            return result?.GetReceive() ?? string.Empty;
        }


        public void ResetReciveIndex()
        {
            // Restarts every entry's reply cycle at its first reply.
            _mockPortDatas.ForEach(x => x.ResetIndex());
        }
        #region Constructors
        /// <summary>
        /// No output or clear callback is set, and the ?. calls then skip them.
        /// </summary>
        public MockPortWrapper(string name, List<MockPortData> mockPortDatas)
        : this(name, mockPortDatas, null, null)
        {
        }

        public MockPortWrapper(string name, List<MockPortData> mockPortDatas, Action<string, string> output, Action<string> clear)
        {
            Name = name;
            _mockPortDatas = mockPortDatas;
            OutputFunc = output;
            ClearFunc = clear;
        }

        #endregion

        #region Methods

        public void Close()
        {
            //此处不推荐关闭端口，建议由调用者管理
        }

        //清空界面输出
        public bool DelOutPut()
        {
            // Clears asynchronously with an empty name, since the mock passes no port name.
            this.ClearFunc?.BeginInvoke(string.Empty, null, null);

            return true;
        }

        public void Dispose()
        {
        }

        public int InitializePort()
        {
            return 0;
        }

        public int InitializePort(int iBufferLength)
        {
            return 0;
        }



        public int SendAndReceive(string strCmd, string strMatch, out string strReply, TimeSpan timeout, TimeSpan sendCmdDelay, string Expectchar)
        {
            // The command is recorded and echoed before the checks, so NowCmd changes even when
            // validation then throws; Expectchar is only checked for emptiness and never causes a
            // resend.
            SendCmd(strCmd, sendCmdDelay);
            strReply = string.Empty;
            if (string.IsNullOrEmpty(strCmd))
            {
                throw new Exception("Function:SendAndReceive.\r\nstrCmd IsNullOrEmpty");
            }

            if (string.IsNullOrEmpty(strMatch))
            {
                throw new Exception("Function:SendAndReceive.\r\nstrMatch IsNullOrEmpty");
            }

            if (string.IsNullOrEmpty(Expectchar))
            {
                throw new Exception("Function:SendAndReceive.\r\nExpectchar IsNullOrEmpty");
            }

            return WaitReply(strMatch, out strReply, timeout);
        }

        public int SendCmd(string strCmd, TimeSpan delay)
        {
            this.NowCmd = strCmd;
            OutputFunc?.Invoke(Name, strCmd);
            return 0;
        }
        public void StartPort()
        {
        }

        public int WaitReply(out string strReply, TimeSpan timeout)
        {
            // Sleeps a fifth of timeout, for example 200 ms for 1000 ms, and returns 0 only for a
            // non-empty reply.
            Thread.Sleep(Convert.ToInt32(timeout.TotalMilliseconds / 5));
            strReply = FindRecive();
            OutputFunc?.Invoke(Name, strReply);
            if (!string.IsNullOrEmpty(strReply))
                return 0;
            else return -1;
        }

        public int WaitReply(string strMatch, out string strReply, TimeSpan timeout)
        {
            // Answers at once and ignores timeout; strMatch is a regex, so an empty reply still
            // succeeds for a pattern such as ".*".
            strReply = FindRecive();
            OutputFunc?.Invoke(Name, strReply);
            Regex r = new Regex(strMatch);
            if (r.IsMatch(strReply))
                return 0;
            return -1;
        }

        public bool ZipAndUpload()
        {
            return true;
        }

        #endregion
    }
}
