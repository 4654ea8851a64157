/*
 * Wraps a System.IO.Ports serial port for command-and-reply exchanges, copying received text to
 * whichever output target was supplied (WinForms box, WPF box or delegates) and, when a log path
 * is set, to log files. InitializePort applies the settings, using fallbacks for zero or null
 * values, then OpenPort opens the port and hooks DataReceived. The receive handler runs on the
 * port's event thread: it appends incoming text to a shared StringBuilder under lockobj and
 * signals resetEvent. SendCmd empties that buffer and writes the command; WaitReply then either
 * matches a regex against the buffer or waits until the line goes quiet. Dispose closes the port,
 * the event and the logs, and a later InitializePort can bring the wrapper back up.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Generic;

using VELNEVIO.ATSProject.Common.Port;
using PortLog = Torrolor.VELNEVIO.PortWrapper.PortLog;
using PortParam = Torrolor.VELNEVIO.PortWrapper.PortParam;

namespace Torrolor.LANVATRA.Common.Port
{
    /// <summary>
    /// resetEvent stays null until InitializePort runs, so InitializePort must come before SendCmd,
    /// WaitReply or SendAndReceive. strBuffer is shared between callers and the receive thread, and
    /// lockobj guards it.
    /// </summary>
    internal class SerialPortWrapper : IDisposable, IDllATSPort
    {
        #region 字段

        /// <summary>
        /// Zero or null members fall back to defaults in InitializePort. Comport also names the log
        /// files and is passed to OutputFunc and ClearFunc.
        /// </summary>
        private PortParam _portparam;
        /// <summary>
        /// Copy of the port name taken in InitializePort. It is empty until then, so StartPort
        /// called earlier builds log names with an empty port part.
        /// </summary>
        private String comName = String.Empty;
        private SerialPort _serialPort;
        private bool disposed = false;
        /// <summary>
        /// Size limit for strBuffer, counted in characters and checked in serialPort_DataReceived.
        /// The default is 2 * 1024 * 1024 = 2097152, and InitializePort(Int32) replaces it.
        /// </summary>
        private Int32 iMaxBufferLength = 2 * 1024 * 1024;
        /// <summary>
        /// 线程锁
        /// </summary>
        private readonly object lockobj = new object();

        /// <summary>
        /// 日志路径
        /// </summary>
        private string logPath = string.Empty;
        /// <summary>
        /// 接受日志名称
        /// </summary>
        private string receiveLogName = string.Empty;
        /// <summary>
        /// 运行日志名称
        /// </summary>
        private string runLogName = string.Empty;
        /// <summary>
        ///  串口文本
        /// </summary>
        private StringBuilder strBuffer = new StringBuilder(16384);//最大为16K


        //In Order To Let Output to Screen.
        private System.Windows.Threading.Dispatcher dispatcher;
        /// <summary>
        /// AppendText writes to every target that is set. Each constructor fills in only one kind.
        /// </summary>
        private System.Windows.Forms.TextBox winformTextBox;
        /// <summary>
        /// The WPF box is only written through dispatcher, so both must be non-null before it is
        /// used.
        /// </summary>
        private System.Windows.Controls.TextBox wpfTextBox;
        /// <summary>
        /// Called synchronously with the port name and the text. For received data this runs on the
        /// serial port's event thread, not on a UI thread.
        /// </summary>
        private Action<String, String> OutputFunc { get; set; }
        /// <summary>
        /// Started asynchronously from DelOutPut with the port name.
        /// </summary>
        private Action<String> ClearFunc { get; set; }

        /// <summary>
        /// 事件通知控制
        /// </summary>
        private AutoResetEvent resetEvent;
        /// <summary>
        /// 日志记录类
        /// </summary>
        private PortLog serialReceiveLog;
        /// <summary>
        /// 运行日志记录类
        /// </summary>
        private PortLog serialRunLog;
        #endregion

        #region 屬性

        /// <summary>
        /// InitializePort creates a port only when this is null, so a port assigned here beforehand
        /// is reused and reconfigured.
        /// </summary>
        public SerialPort m_SerialPort//串口类
        {
            get
            {
                return _serialPort;
            }
            set { _serialPort = value; }
        }
        /// <summary>
        /// 窗体实例Id
        /// </summary>
        private int winId = 0;
        /// <summary>
        /// 日志目录(DllATSPortFactory在isLog为真时设置)
        /// </summary>
        internal string LogPath { set { logPath = value; } }

        /// <summary>
        /// Holds the GetOutPutWinID result from the last InitializePort: 1 when an output target
        /// exists, -1 otherwise.
        /// </summary>
        public int WinId
        {
            get
            {
                return winId;
            }
            set
            {
                winId = value;
            }
        }
        #endregion

        #region  构造函数
        /// <summary>
        /// Output goes to a WinForms box. AppendText marshals to the box's UI thread when called
        /// from another thread.
        /// </summary>
        public SerialPortWrapper(PortParam portparam, System.Windows.Forms.TextBox control)
        {
            _portparam = portparam;
            winformTextBox = control;
        }

        /// <summary>
        /// Output goes to a WPF box. Every update is queued on mainDispatcher, because the box is
        /// only touched through it.
        /// </summary>
        public SerialPortWrapper(PortParam portparam, System.Windows.Controls.TextBox control, System.Windows.Threading.Dispatcher mainDispatcher)
        {
            _portparam = portparam;
            wpfTextBox = control;
            dispatcher = mainDispatcher;
        }

        /// <summary>
        /// Output goes to delegates instead of a control. output receives the port name and the
        /// text; clear receives the port name.
        /// </summary>
        public SerialPortWrapper(PortParam portparam, Action<String, String> output, Action<String> clear)
        {
            _portparam = portparam;
            OutputFunc = output;
            ClearFunc = clear;
        }

        #endregion

        #region 安全释放串口

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void Close()
        {
            // Same as Dispose, so it does nothing when the port is not open.
            Dispose();
        }
        /// <summary>
        /// 关闭串口操作
        /// </summary>
        private void ClosePort()
        {
            if (m_SerialPort.IsOpen && m_SerialPort != null)//关闭串口
            {
                try
                {
                    m_SerialPort.Close();
                    // A new delegate for the same method and instance equals the one added in
                    // OpenPort, so these lines detach the handlers. A later OpenPort therefore
                    // does not attach them twice.
                    m_SerialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    m_SerialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(m_SerialPort_ErrorReceived);
                }
                catch (Exception)
                {
                    throw; //将异常抛出
                }
            }
        }
        /// <summary>
        /// 创建日志
        /// </summary>
        /// <param name="comPort"></param>
        private void CreateLog(string comPort)
        {
            // Logging happens only after LogPath is set. With an empty path both logs stay null
            // and the Record methods do nothing.
            if (!string.IsNullOrEmpty(logPath))
            {
                // Logs from an earlier open are closed first, so each OpenPort or StartPort starts
                // a fresh pair of files.
                if (serialReceiveLog != null)
                {
                    serialReceiveLog.Close();
                }

                if (serialRunLog != null)
                {
                    serialRunLog.Close();
                }

                // Each name combines the current time, the port and a new GUID, so two opens in
                // the same second still get distinct files.
                receiveLogName = DateTime.Now.ToString("yyyyMMddHmmss") + "_" + comPort + "_" +
                                 Guid.NewGuid() + "_Receive";
                runLogName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + comPort + "_" + Guid.NewGuid() +
                             "_Run";

                serialReceiveLog = new PortLog(receiveLogName, "COM", logPath);
                // The name is then replaced by the path PortLog reports, so these fields end up
                // holding file paths.
                receiveLogName = serialReceiveLog._Path;

                serialRunLog = new PortLog(runLogName, "COM", logPath);
                runLogName = serialRunLog._Path;
            }
        }
        /// <summary>
        /// 清空输出组件
        /// </summary>
        /// <returns></returns>
        public bool DelOutPut()
        {
            // Unlike AppendText, the WinForms box is cleared on the calling thread.
            if (winformTextBox != null) { winformTextBox.Clear(); }
            if(dispatcher!=null &&wpfTextBox!=null)
            {
                // The WPF clear is only queued, so it may run after this method has returned.
                dispatcher.BeginInvoke(new System.Action(() => { wpfTextBox.Clear(); }));
            }
            if (null != ClearFunc)
            {
                // Delegate BeginInvoke runs ClearFunc asynchronously with the port name, with no
                // callback and this wrapper as the state object.
                ClearFunc.BeginInvoke(_portparam.Comport, null, this);
            }
            // Returns true in every case.
            return true;
        }

        public void Dispose()
        {
            // Cleanup runs only while a port exists and is open. For a closed or missing port,
            // neither Dispose(true) nor SuppressFinalize is called.
            if (m_SerialPort != null && m_SerialPort.IsOpen)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag stops a second call from closing everything twice. InitializePort clears it
            // again so the wrapper can be reused.
            if (!this.disposed)
            {
                ClosePort();
                // Once the event is closed, a late DataReceived call fails on Set with
                // ObjectDisposedException, which the handler ignores.
                resetEvent.Close();
                if (serialRunLog != null)
                {
                    serialRunLog.Close();
                }
                if (serialReceiveLog != null)
                {
                    serialReceiveLog.Close();
                }
                // Clear must come before lowering Capacity, because StringBuilder rejects a
                // capacity below its current length.
                if (strBuffer != null && strBuffer.Length != 0)
                {
                    strBuffer.Clear();
                    strBuffer.Capacity = 16384;
                }
                this.disposed = true;
            }
        }
        #endregion

        #region 输出画面
        /// <summary>
        /// 获取UI实例ID
        /// </summary>
        /// <param name="comPort"></param>
        /// <returns></returns>
        private int GetOutPutWinID(string comPort)
        {
            // With no output target, it logs and returns -1. Otherwise it writes a marker framed
            // by line breaks and returns 1, which InitializePort stores in WinId.
            if (wpfTextBox == null && winformTextBox == null && OutputFunc == null)
            {
                RecordRunLog("Function:GetOutPutWinID.\r\n m_Ptest is null.");
                return -1;
            }
            AppendText(String.Format("{0}comPort{0}", Environment.NewLine));
            return 1;
        }
        /// <summary>
        /// 输出文本
        /// </summary>
        /// <param name="str"></param>
        public void AppendText(string str)
        {
            // Off the UI thread, as when called from serialPort_DataReceived, BeginInvoke queues
            // the append. On the UI thread the text is appended at once.
            if (winformTextBox != null)
            {
                if (winformTextBox.InvokeRequired)
                {
                    winformTextBox.BeginInvoke(new System.Action(() => { winformTextBox.AppendText(str); }));
                }
                else
                {
                    winformTextBox.AppendText(str);
                }
            }
            // The WPF box is always updated through the dispatcher queue, so the text appears
            // after this call returns.
            if (dispatcher != null && wpfTextBox != null)
            {
                dispatcher.BeginInvoke(new System.Action(() => { wpfTextBox.AppendText(str); }));
            }
            // OutputFunc runs on the caller's thread and blocks it until it returns.
            if (null != OutputFunc)
            {
                OutputFunc(_portparam.Comport, str);
            }
        }
        #endregion

        #region 初始化串口

        /// <summary>
        /// 初始化串口
        /// </summary>
        /// <returns></returns>
        public Int32 InitializePort()
        {
            // The port object is created once; later calls reuse and reconfigure it.
            if (_serialPort == null)
            {
                _serialPort = new SerialPort();
            }
            this.disposed = false;
            comName = _portparam.Comport;
            // A new event is made on every call. It starts unsignalled, so the first wait blocks
            // until data arrives.
            resetEvent = new AutoResetEvent(false);

            // A port left open from an earlier session is closed before its settings change, since
            // SerialPort refuses a new PortName while open.
            ClosePort();
            try
            {
                if (strBuffer != null)
                {
                    strBuffer.Clear();
                    strBuffer.Capacity = 16384;
                }
            }

            catch (Exception)
            {
                throw;
            }
            #region 串口参数
            // Each setting below treats zero, an empty string or null as unset. The fallbacks are
            // COM1, 9600 baud, 8 data bits, 8192-byte buffers, one stop bit, a 500 ms write
            // timeout and ASCII.
            if (string.IsNullOrEmpty(_portparam.Comport)) m_SerialPort.PortName = "COM1";
            else m_SerialPort.PortName = _portparam.Comport;


            if (_portparam.BautRate == 0)
            {
                m_SerialPort.BaudRate = 9600;
            }
            else m_SerialPort.BaudRate = _portparam.BautRate;

            if (_portparam.ByteSize == 0)
            {
                m_SerialPort.DataBits = 8;
            }
            else m_SerialPort.DataBits = _portparam.ByteSize;

            if (_portparam.ReadBufferSize == 0)
            {
                m_SerialPort.ReadBufferSize = 8192;
            }
            else m_SerialPort.ReadBufferSize = _portparam.ReadBufferSize;

            if (_portparam.WriteBufferSize == 0)
            {
                m_SerialPort.WriteBufferSize = 8192;
            }
            else m_SerialPort.WriteBufferSize = _portparam.WriteBufferSize;

            // Parity, Handshake, DiscardNull, DtrEnable and RtsEnable are copied as they are, with
            // no fallback.
            m_SerialPort.Parity = _portparam.Parity;



            // Zero is StopBits.None, which SerialPort does not accept, so it becomes One.
            if (_portparam.Stopbits == 0)
            {
                m_SerialPort.StopBits = StopBits.One;
            }
            else
            {
                m_SerialPort.StopBits = _portparam.Stopbits;
            }

            m_SerialPort.Handshake = _portparam.Handshake;
            m_SerialPort.DiscardNull = _portparam.DiscardNull;
            m_SerialPort.DtrEnable = _portparam.DtrEnable;
            m_SerialPort.RtsEnable = _portparam.RtsEnable;



            if (_portparam.ParityReplace == 0)
            {
                m_SerialPort.ParityReplace = 63;
            }
            else
            {
                m_SerialPort.ParityReplace = _portparam.ParityReplace;
            }
            if (_portparam.WriteTimeout == 0)
            {
                m_SerialPort.WriteTimeout = 500;
            }
            else
            {
                m_SerialPort.WriteTimeout = _portparam.WriteTimeout;
            }

            if (_portparam.ReadTimeout == 0)
            {
                // -1 equals SerialPort.InfiniteTimeout, so reads have no time limit.
                m_SerialPort.ReadTimeout = -1;
            }
            else
            {
                m_SerialPort.ReadTimeout = _portparam.ReadTimeout;
            }


            if (_portparam.Encoding == null)
            {
                m_SerialPort.Encoding = Encoding.ASCII;
            }
            else
            {
                m_SerialPort.Encoding = _portparam.Encoding;
            }

            #endregion

            //获取实例
            WinId = GetOutPutWinID(comName);

            // The port is opened only after every setting is applied. The method returns 0
            // whenever nothing throws.
            OpenPort();
            return 0;
        }
        /// <summary>
        ///  初始化串口
        /// </summary>
        /// <param name="iBufferLength">读取buffer大小(default 2MB) </param>
        /// <returns></returns>
        public Int32 InitializePort(Int32 iBufferLength)
        {
            // The argument is in megabytes: 4 gives 1024 * 1024 * 4 = 4194304 characters. The
            // value also holds for later calls to InitializePort().
            iMaxBufferLength = 1024 * 1024 * iBufferLength;
            return InitializePort();
        }
        /// <summary>
        /// 串口错误事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // Port errors go only to the run log, not to the outputs or to waiting callers.
            RecordRunLog(e.ToString());
        }
        /// <summary>
        /// 打开串口
        /// </summary>
        public void OpenPort()
        {
            // An open port is left alone, so a second call neither reopens it nor attaches
            // handlers twice.
            if (m_SerialPort != null && !m_SerialPort.IsOpen)
            {
                try
                {
                    // The banner is written before Open, so it appears even if opening fails.
                    OutPutText(DateTime.Now.ToString() + "---------Open Port " + comName + "---------");
                    m_SerialPort.Open();
                    // The logs are created only after Open succeeds, and the handlers are attached
                    // last.
                    CreateLog(_portparam.Comport);
                    m_SerialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);//for DataReceived
                    m_SerialPort.ErrorReceived += new SerialErrorReceivedEventHandler(m_SerialPort_ErrorReceived);
                }
                catch (Exception)
                {
                    // On failure the outputs, banner included, are cleared and the exception is
                    // rethrown to the caller.
                    DelOutPut();
                    throw;
                }
            }
        }

        /// <summary>
        /// 输出信息到界面
        /// </summary>
        /// <param name="strOutPut"></param>
        private void OutPutText(string strOutPut)
        {
            // With no output target the text is dropped. A fixed note goes to the run log instead,
            // if one exists.
            if (winformTextBox == null && wpfTextBox == null && OutputFunc == null)
            {
                RecordRunLog("Function : OutPutText.\r\nPlatUI is null.");
                return;
            }
            AppendText(strOutPut);
        }

        private void RecordReceiveLog(string strContent, bool line)
        {
            if (serialReceiveLog == null)
            {
                return;
            }
            // Received chunks come in with line false, so the log keeps the text exactly as it
            // arrived, with no added breaks.
            if (!line)
            {
                serialReceiveLog.WriteLog(strContent);
            }
            else
            {
                serialReceiveLog.WriteLogLine(strContent);
            }
        }
        private void RecordRunLog(string strContent)
        {
            if (serialRunLog != null)
            {
                serialRunLog.WriteLogLine(strContent);
            }
        }

        /// <summary>
        ///发送命令并接受返回
        /// </summary>
        /// <param name="strCmd">命令行内容</param>
        /// <param name="strMatch">匹配文本</param>
        /// <param name="strReply">获取返回值</param>
        /// <param name="timeout">超时时间</param>
        /// <param name="sendCmdDelay">发送指令延迟</param>
        /// <param name="Expectchar">增加发送指令时候的判断，增加捕获到不期望的字符时重新发送命令(INLAN级联更改密码窗口)</param>
        /// <returns>匹配成功返回0，不成功返回-1</returns>
        public Int32 SendAndReceive(string strCmd, string strMatch, out string strReply, TimeSpan timeout, TimeSpan sendCmdDelay,string Expectchar)
        {
            strReply = "";
            // All three arguments must be non-empty. Each empty one is logged and raised as a
            // plain Exception.
            if (string.IsNullOrEmpty(strCmd))
            {
                RecordRunLog("Function:SendAndReceive.\r\nstrCmd IsNullOrEmpty");
                throw new Exception("Function:SendAndReceive.\r\nstrCmd IsNullOrEmpty");
            }

            if (string.IsNullOrEmpty(strMatch))
            {
                RecordRunLog("Function:SendAndReceive.\r\nstrMatch IsNullOrEmpty");
                throw new Exception("Function:SendAndReceive.\r\nstrMatch IsNullOrEmpty");
            }
            //增加判断条件
            if (string.IsNullOrEmpty(Expectchar))
            {
                RecordRunLog("Function:SendAndReceive.\r\nExpectchar IsNullOrEmpty");
                throw new Exception("Function:SendAndReceive.\r\nExpectchar IsNullOrEmpty");
            }



            // Each round sends the command and waits for strMatch. A matching reply that holds
            // Expectchar past its first character causes a 5-second pause and a resend, with no
            // limit on rounds. A failed wait leaves the loop.
            while (true)   //INLAN级联更改密码窗口只能改变一级交互判断
            {
                SendCmd(strCmd, sendCmdDelay);

                if (WaitReply(strMatch, out strReply, timeout) == 0)
                {
                    // IndexOf gives -1 when Expectchar is absent. For reply "login ok>" and
                    // Expectchar "Password" the result is -1 and the call succeeds; a result of 0
                    // also counts as success.
                    if (strReply.IndexOf(Expectchar) <= 0)  //增加判断
                    {
                        return 0; //成功
                    }
                    else
                        Thread.Sleep(5000);   //增加等待时间
                  
                }
                else
                {
                    break;  //命令发送失败
                }
                 
            }

            // WaitReply empties strBuffer only on a match, so after a failure the run log gets the
            // command and the unmatched text still in the buffer.
            RecordRunLog(string.Format("{0}\r\n{1}\r\n{2}", strCmd,
                                      strBuffer == null ? "strbuffer is null." : strBuffer.ToString(),
                                      "Function:SendAndReceive.\r\nWaitReply is timeout!"));
            // -1 means the wait failed. Exceptions from SendCmd or WaitReply are passed on to the
            // caller.
            return -1;   // 超时
        }
        /// <summary>
        /// 发送串口指令
        /// </summary>
        /// <param name="strCmd">指令内容</param>
        /// <param name="delay">发送延迟</param>
        /// <returns></returns>
        public Int32 SendCmd(string strCmd, TimeSpan delay)
        {
            if (string.IsNullOrEmpty(strCmd))
            {
                RecordRunLog("Function:SendCmd.The Parameter strCmd IsNullOrEmpty !");
                throw new Exception("Function:SendCmd.\r\nstrCmd IsNullOrEmpty");
            }

            Thread.Sleep(300);
            // Reset drops any signal left from earlier data, so the next WaitReply waits for data
            // that arrives after this point.
            resetEvent.Reset();
            try
            {
                // Both port buffers and strBuffer are emptied so the coming reply is not mixed
                // with older text.
                m_SerialPort.DiscardInBuffer();
                m_SerialPort.DiscardOutBuffer();

                lock (lockobj)
                {
                    if (strBuffer != null)
                    {
                        strBuffer.Clear();
                        strBuffer.Capacity = 16384;
                    }
                }
            }
            catch (Exception ex)
            {
                RecordRunLog("Function:SendCmd\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }

            // The delay is cut to whole milliseconds, so anything under 1 ms sends the whole
            // command in one write.
            if (((Int32)(delay.TotalMilliseconds)) == 0)
            {
                WriteCmd(strCmd);
            }
            else
            {
                // Otherwise each character is written on its own, followed by the delay. "ab" with
                // 50 ms writes "a", waits 50 ms, writes "b", then waits 50 ms.
                for (Int32 i = 0; i < strCmd.Length; i++)
                {
                    WriteCmd(strCmd[i].ToString());
                    Thread.Sleep(delay);
                }
            }

            // Returns 0 on every path that does not throw.
            return 0;
        }
        /// <summary>
        /// 调用Com事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // Runs on the port's event thread. It loops while bytes remain, so data arriving
                // during one pass is read in the same call.
                while ((m_SerialPort.BytesToRead > 0))
                {
                    //There is a bug when using m_SerialPort.close();readByte will catch an exception,have not to resolved until now.So we need to close the resource program by ourselves...
                    //The buff may cause performonce issue.
                    if (strBuffer.Length >= iMaxBufferLength)
                    {
                        // At the limit, the oldest half plus one character is dropped. With the
                        // default 2097152, 1048577 characters go and the newest text stays for
                        // matching.
                        strBuffer.Remove(0, (iMaxBufferLength / 2) + 1);
                    }
                    // The array is sized from BytesToRead. With a multi-byte encoding fewer
                    // characters may come back, so only iReadCount of them are used.
                    Char[] chrRead = new Char[m_SerialPort.BytesToRead];
                    Int32 iReadCount = m_SerialPort.Read(chrRead, 0, chrRead.Length);
                    String strRead = new String(chrRead, 0, iReadCount);
                    lock (lockobj)
                    {
                        // Appending under lockobj stops WaitReply from reading or clearing the
                        // buffer halfway through.
                        strBuffer.Append(chrRead, 0, iReadCount);
                    }
                    RecordReceiveLog(strRead, false);
                    OutPutText(strRead);
                }
            }
            catch (ArgumentException ex)
            {
                // Each exception is logged and swallowed so the event thread keeps running, and
                // the event below is still set.
                RecordRunLog(String.Format("{0}\r\n{1}:{2}", "serialPort_DataReceived", ex.ToString(), ex.Message));
            }
            catch (InvalidOperationException ex)
            {
                RecordRunLog(String.Format("{0}\r\n{1}:{2}", "serialPort_DataReceived", ex.ToString(), ex.Message));
            }
            catch (TimeoutException ex)
            {
                RecordRunLog(String.Format("{0}\r\n{1}:{2}", "serialPort_DataReceived", ex.ToString(), ex.Message));
            }
            catch (Exception ex)
            {
                RecordRunLog(String.Format("{0}\r\n{1}:{2}", "serialPort_DataReceived", ex.ToString(), ex.Message));
            }
            try
            {
                // Waiters are signalled once per handler call, even after an error.
                // ObjectDisposedException is ignored because Dispose may already have closed the
                // event.
                resetEvent.Set();
            }
            catch (ObjectDisposedException)
            {
            }
        }
        /// <summary>
        /// 开启记录日志
        /// </summary>
        public void StartPort()
        {
            // Builds a fresh pair of logs for comName, closing any open pair, but only when
            // LogPath is set.
            CreateLog(comName);
        }
        /// <summary>
        /// 等待超时时间
        /// </summary>
        /// <param name="strReply"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public Int32 WaitReply(out string strReply, TimeSpan timeout)
        {
            strReply = String.Empty;

            // First waits up to timeout for any data and returns -1 if none comes.
            if (!resetEvent.WaitOne(timeout))
            {
                RecordRunLog("Function:WaitReply.\r\nWaitOne is timeout! You can modify the timeout and try again.");
                return -1;
            }

            while (resetEvent.WaitOne(300)) ; // 300ms

            // This line is reached only after 300 ms pass with no new signal, because the loop
            // above keeps waiting while data keeps coming. The whole buffer is then taken as the
            // reply and cleared.
            lock (lockobj)
            {
                if (strBuffer != null)
                {
                    strReply = strBuffer.ToString(0, strBuffer.Length);
                    strBuffer.Clear();
                    strBuffer.Capacity = 16384;
                }
            }
            return 0;  //onetime
        }
        /// <summary>
        /// 发送命令后，等待串口返回值
        /// </summary>
        /// <param name="strMatch">建议填写完整的正则</param>
        /// <param name="strReply"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public Int32 WaitReply(string strMatch, out string strReply, TimeSpan timeout)   // recieve
        {
            strReply = String.Empty;
            TimeSpan spend;
            // Elapsed time is measured against the tick count of DateTime.Now taken at entry.
            TimeSpan tsStart = new TimeSpan(DateTime.Now.Ticks);//获取当前时间
            spend = new TimeSpan(0);//创建一个TimeSpan实例，获得0
            try
            {
                do
                {
                    // Each pass builds a new Regex and tests the whole buffer under lockobj. On a
                    // match the full buffer, not just the matched part, becomes the reply and is
                    // cleared.
                    lock (lockobj)
                    {
                        //判断是否匹配
                        if (strBuffer != null && new Regex(strMatch).IsMatch(strBuffer.ToString()))
                        {
                            strReply = strBuffer.ToString(0, strBuffer.Length);
                            strBuffer.Clear();
                            strBuffer.Capacity = 16384;
                            return 0; //成功
                        }

                        // For example, with timeout 5000 ms and 1200 ms gone, the check passes and
                        // WaitOne below waits up to 3800 ms for more data.
                        TimeSpan tsEnd = new TimeSpan(DateTime.Now.Ticks);
                        tsEnd = tsEnd.Subtract(tsStart);
                        spend = tsEnd.Duration();
                        //判断是否超时
                        if (spend.TotalMilliseconds > timeout.TotalMilliseconds)
                        {
                            RecordRunLog("Function:WaitReply.\r\n tsSpend.TotalMilliseconds > timeout.TotalMilliseconds! WaitReply is timeout!\r\nYou can modify the timeout and try again.");
                            return -1;
                        }
                    }
                }
                while (resetEvent.WaitOne((Int32)(timeout.TotalMilliseconds - spend.TotalMilliseconds)));
                // Reached when WaitOne gives up with no new data. Data that arrives while the loop
                // body runs leaves the auto-reset event set, so the next WaitOne returns at once
                // instead of missing it.
                RecordRunLog("Function:WaitReply.\r\nWaitOne is timeout!\r\nYou can modify the timeout and try again.");
                return -1;
            }
            catch (Exception ex)
            {
                // Exceptions, such as an invalid pattern from Regex, are logged and then rethrown.
                RecordRunLog("Function:WaitReply.\r\n" + ex.ToString() + ":" + ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// 发送指令
        /// </summary>
        /// <param name="strCmd"></param>
        private void WriteCmd(string strCmd)
        {
            try {
                // Write encodes the text with the port's Encoding and is bound by WriteTimeout.
                // Each kind of failure is written to the run log and rethrown.
                m_SerialPort.Write(strCmd);
            }catch (InvalidOperationException ex) {
                RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }catch (ArgumentNullException ex) {
                RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }catch (TimeoutException ex) {
                RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }catch (Exception ex) {
                RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }
        }

        public bool ZipAndUpload()
        {
            return true;
        }
        #endregion
    }
}
