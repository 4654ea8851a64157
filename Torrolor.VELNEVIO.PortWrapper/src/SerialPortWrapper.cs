/*
 * Wraps a SerialPort for command-and-response exchanges, echoing received text to a WinForms
 * TextBox and optionally to two log files. InitializePort applies PortParam, using defaults for
 * zero values, requires a text box, and opens the port, which hooks the data and error handlers
 * and creates the logs. The DataReceived handler appends incoming characters to a shared
 * StringBuilder under lockobj and then signals resetEvent. SendCmd clears that buffer before
 * writing, and the WaitReply overloads block on resetEvent and take out the buffer's contents, so
 * a reply is everything received between one SendCmd and the next WaitReply. Close or Dispose
 * closes the port, event and logs, and InitializePort may be called again afterwards.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Torrolor.VELNEVIO.PortWrapper
{
    /// <summary>
    /// 串口操作类
    /// </summary>
    public class SerialPortWrapper : IDisposable
    {
        #region 成员变量
        /// <summary>
        /// 串口名称
        /// </summary>
        private string comName = String.Empty;
        /// <summary>
        /// WinUI输出窗口ID
        /// </summary>
        private int winId;
        /// <summary>
        /// 串口
        /// </summary>
        private SerialPort _serialPort;
        /// <summary>
        /// 串口参数
        /// </summary>
        private PortParam _portparam;
        /// <summary>
        /// 输出界面
        /// </summary>
        private System.Windows.Forms.TextBox m_Ptest;
        /// <summary>
        /// 是否已释放
        /// </summary>
        private bool disposed;
        /// <summary>
        /// 接受数据线程结束信号
        /// </summary>
        private AutoResetEvent resetEvent;
        /// <summary>
        /// 收发日志
        /// </summary>
        private PortLog serialReceiveLog;
        /// <summary>
        /// 运行日志
        /// </summary>
        private PortLog serialRunLog;
        /// <summary>
        /// 接收串口数据缓冲
        /// </summary>
        private StringBuilder strBuffer = new StringBuilder(1024 * 16);
        /// <summary>
        /// 接收缓冲的最大长度
        /// </summary>
        private int iMaxBufferLength = 1024 * 1024 * 2;
        /// <summary>
        /// 是否开启日志
        /// </summary>
        private bool _isLog;
        /// <summary>
        /// 加锁
        /// </summary>
        private object lockobj = new Object();
        /// <summary>
        /// 日志路径
        /// </summary>
        private string logPath = string.Empty;

        /// <summary>
        /// 接收日志表
        /// </summary>
        private string receiveLogName = string.Empty;

        /// <summary>
        /// 运行日志表
        /// </summary>
        private string runLogName = string.Empty;
        #endregion

        #region 属性
        /// <summary>
        /// 串口的FD
        /// </summary>
        public System.IO.Ports.SerialPort m_SerialPort
        {
            // The setter can swap in another SerialPort; InitializePort creates one only when this
            // is null and otherwise reconfigures whatever is stored here.
            get { return _serialPort; }
            set { _serialPort = value; }
        }

        /// <summary>
        /// 输出窗口ID
        /// </summary>
        public int WinId
        {
            get { return winId; }
            set { winId = value; }
        }
        #endregion

        /// <summary>
        /// Only stores the settings, the text box and the log flag; nothing is opened until
        /// InitializePort.
        /// </summary>
        public SerialPortWrapper(PortParam portparam, TextBox iPlatUI, bool isLog)
        {
            _portparam = portparam;
            m_Ptest = iPlatUI;
            _isLog = isLog;
        }

        /// <summary>
        /// 重新保存iPlatUI
        /// </summary>
        /// <param name="lpTest"></param>
        public void AttachTest(System.Windows.Forms.TextBox lpTest)
        {
            // Output echoed after this call goes to the new text box.
            m_Ptest = lpTest;
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// 关闭串口
        /// </summary>
        private void ClosePort()
        {
            if (m_SerialPort.IsOpen && m_SerialPort != null)
            {
                try
                {
                    // The handlers are detached after closing so that a later OpenPort does not
                    // attach them a second time and process every received chunk twice.
                    m_SerialPort.Close();
                    m_SerialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    m_SerialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(m_SerialPort_ErrorReceived);

                }
                catch (Exception)
                {
                    throw;
                }
            }

        }

        /// <summary>
        /// 创建日志文件[注：当m_log为true,且m_LogPath不为零时才会被创建]
        /// </summary>
        /// <param name="comPort">端口号</param>
        private void CreateLog(string comPort)
        {
            // Logging needs both the flag and a log path; otherwise the run and receive logs stay
            // null and every Record call does nothing.
            if (_isLog && !string.IsNullOrEmpty(logPath))
            {
                //如果之前创建了日志先关闭
                if (serialReceiveLog != null)
                {
                    // Logs from an earlier open are closed before new ones replace them, so their
                    // file handles are not left open.
                    serialReceiveLog.Close();
                }
                if (serialRunLog != null)
                {
                    serialRunLog.Close();
                }

                // Each name combines a timestamp, the port name, a fresh GUID and a suffix, so
                // repeated opens get distinct files and do not truncate an earlier one.
                this.receiveLogName = DateTime.Now.ToString("yyyyMMddHmmss") + "_" + comPort + "_" + Guid.NewGuid().ToString() + "_Receive";
                this.runLogName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + comPort + "_" + Guid.NewGuid().ToString() + "_Run";


                serialReceiveLog = new PortLog(receiveLogName, "COM", logPath);
                // The name fields then hold the full path that PortLog built, with its "COM-"
                // prefix and ".log" ending.
                this.receiveLogName = serialReceiveLog._Path;
                serialRunLog = new PortLog(runLogName, "COM", logPath);
                this.runLogName = serialRunLog._Path;
            }
        }

        /// <summary>
        /// 清除UI界面的输出内容
        /// </summary>
        public void DelOutPut()
        {
            // TextBox.Clear must run on the UI thread; unlike OutPutText, this does not marshal
            // the call.
            m_Ptest.Clear();
        }


        /// <summary>
        /// 释放串口
        /// </summary>
        public void Dispose()
        {
            // Teardown runs only while the port exists and is open; Close on a port that was never
            // opened does nothing.
            if (m_SerialPort != null && m_SerialPort.IsOpen)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// 释放串口
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag stops a second call from closing the event and logs again;
            // InitializePort clears it so the wrapper can be reopened.
            if (!this.disposed)
            {
                ClosePort();
                // Closing the event can race a DataReceived handler that is still finishing; that
                // handler swallows the resulting ObjectDisposedException.
                resetEvent.Close();
                if (serialRunLog != null)
                {
                    serialRunLog.Close();
                }
                if (serialReceiveLog != null)
                {
                    serialReceiveLog.Close();
                }
                if (strBuffer != null && strBuffer.Length > 0)
                {
                    strBuffer.Clear();
                    // Resetting Capacity after Clear shrinks storage grown by large replies back
                    // to 16 KiB.
                    strBuffer.Capacity = 1024 * 16;
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// 为PlateUI的输出创建一个窗口号
        /// </summary>
        /// <param name="comPort">串口号</param>
        /// <returns>获取输出窗口ID</returns>
        private int GetOutPutWinID(string comPort)
        {
            // Without a text box this returns -1, which makes InitializePort throw before the port
            // opens, so an output box is required; otherwise it writes a separator line and
            // returns 1.
            if (m_Ptest == null)
            {
                RecordRunLog("Function:GetOutPutWinID.\r\n m_Ptest is null.");
                return -1;
            }
            m_Ptest.AppendText(string.Format("{0}comPort{0}", Environment.NewLine));
            return 1;
        }

        /// <summary>
        /// 初始化串口
        /// </summary>
        public int InitializePort()
        {
            if (_serialPort == null)
            {
                _serialPort = new SerialPort();
            }
            // Clearing the flag lets Dispose tear everything down again after a re-initialisation.
            this.disposed = false;
            comName = _portparam.Comport;
            //初始化等待复位事件
            resetEvent = new AutoResetEvent(false);

            // Closes the port if an earlier InitializePort left it open, since SerialPort refuses
            // a PortName change while open.
            ClosePort();           
            try
            {
                if (strBuffer != null)
                {
                    strBuffer.Clear();
                    strBuffer.Capacity = 1024 * 16;
                }
            }
            catch (Exception)
            {
                throw;
            }
            
           
            
            // Each setting below uses the PortParam value unless it is zero or null, in which case
            // a fixed default applies; Parity, Handshake, DiscardNull, DtrEnable and RtsEnable are
            // copied as is.
            if (string.IsNullOrEmpty(_portparam.Comport))
            {
                m_SerialPort.PortName = "COM1";  //串口名称
            }
            else
            {
                m_SerialPort.PortName = _portparam.Comport;  //串口名称
            }
            if (_portparam.BautRate == 0)
            {
                m_SerialPort.BaudRate = 9600; //波特率
            }
            else
            {
                m_SerialPort.BaudRate = _portparam.BautRate; //波特率
            }
            if (_portparam.ByteSize == 0)
            {
                m_SerialPort.DataBits = 8;     //传输的字节大小
            }
            else
            {
                m_SerialPort.DataBits = _portparam.ByteSize;     //传输的字节大小
            }
            if (_portparam.ReadBufferSize == 0)
            {
                m_SerialPort.ReadBufferSize = 8192; //读取缓冲区大小
            }
            else
            {
                m_SerialPort.ReadBufferSize = _portparam.ReadBufferSize; //读取缓冲区大小
            }
            if (_portparam.WriteBufferSize == 0)
            {
                m_SerialPort.WriteBufferSize = 8192; //写缓冲区大小
            }
            else
            {
                m_SerialPort.WriteBufferSize = _portparam.WriteBufferSize; //写缓冲区大小
            }
            m_SerialPort.Parity = _portparam.Parity;    //奇偶校验方式
            // Zero here is StopBits.None, so a requested None becomes One.
            if (_portparam.Stopbits == 0)
            {
                m_SerialPort.StopBits = StopBits.One;    //停止位
            }
            else
            {
                m_SerialPort.StopBits = _portparam.Stopbits;    //停止位
            }
            m_SerialPort.Handshake = _portparam.Handshake;  //流控制
            m_SerialPort.DiscardNull = _portparam.DiscardNull;  //丢弃空字符
            m_SerialPort.DtrEnable = _portparam.DtrEnable; //数据终端就绪
            m_SerialPort.RtsEnable = _portparam.RtsEnable;  //请求发送
            if (_portparam.ParityReplace == 0)
            {
                m_SerialPort.ParityReplace = 63; //替换无效字符的字符
            }
            else
            {
                m_SerialPort.ParityReplace = _portparam.ParityReplace; //替换无效字符的字符
            }
            if (_portparam.WriteTimeout == 0)
            {
                m_SerialPort.WriteTimeout = 500; // 写操作超时时间(毫秒)
            }
            else
            {
                m_SerialPort.WriteTimeout = _portparam.WriteTimeout; // 写操作超时时间(毫秒)
            }
            if (_portparam.ReadTimeout == 0)
            {
                m_SerialPort.ReadTimeout = -1; // 读操作超时时间为-1表示无限长
            }
            else
            {
                m_SerialPort.ReadTimeout = _portparam.ReadTimeout; // 读操作超时时间(毫秒)
            }
            if (_portparam.Encoding == null)
            {
                m_SerialPort.Encoding = Encoding.ASCII; //读写数据的编码
            }
            else
            {
                m_SerialPort.Encoding = _portparam.Encoding; //读写数据的编码
            }


            // Runs before OpenPort, so a missing text box fails without leaving the port open.
            WinId = GetOutPutWinID(comName);
            if (WinId < 0)
            {
                throw new Exception("Function:InitializePort.Get new window ID fail!");
            }




            // OpenPort hooks the handlers and creates the logs; any failure in it propagates out
            // of InitializePort.
            OpenPort();
            return 0;
        }

        /// <summary>
        /// 初始化串口【重载】
        /// </summary>
        /// <param name="iBufferLength">期望buffer大小,以MB为单位</param>
        public int InitializePort(int iBufferLength)
        {
            // The argument is in MiB, so 2 gives 2097152 characters; the product is plain int
            // arithmetic and fits only for values up to 2047.
            iMaxBufferLength = 1048576 * iBufferLength;
            return InitializePort();
        }
        /// <summary>
        /// 发生错误事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // Errors are only logged; waiting callers are not woken and run until their timeout.
            this.RecordRunLog(e.ToString());
        }

        /// <summary>
        /// 打开串口并监听串口
        /// </summary>
        public void OpenPort()
        {
            if (m_SerialPort != null && m_SerialPort.IsOpen == false)
            {
                try
                {
                    // The banner is written before Open, so it appears even when opening fails;
                    // the catch then clears the box if an output window was set up.
                    OutPutText(DateTime.Now.ToString() + "---------" + "Open Port " + comName + "---------");
                    m_SerialPort.Open();
                    // Logs are created only after a successful Open, so a failed open leaves no
                    // log files behind.
                    CreateLog(_portparam.Comport);
                    // Handlers are attached after the logs exist, so the first data chunk can
                    // already be logged.
                    m_SerialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    m_SerialPort.ErrorReceived += new SerialErrorReceivedEventHandler(m_SerialPort_ErrorReceived);
                }
                catch (Exception)
                {
                    if (WinId > 0 && m_Ptest != null)
                    {
                        m_Ptest.Clear();
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// 输出到UI
        /// </summary>
        /// <param name="strOutPut">输出内容</param>
        private void OutPutText(string strOutPut)
        {
            if (m_Ptest == null)
            {
                RecordRunLog("Function : OutPutText.\r\nPlatUI is null.");
                return;
            }
            // DataReceived runs off the UI thread, so AppendText is posted to the control's thread
            // with BeginInvoke, and this call returns without waiting.
            if (m_Ptest.InvokeRequired)
            {
                m_Ptest.BeginInvoke(new Action<string>(m_Ptest.AppendText), strOutPut);
                return;
            }

            m_Ptest.AppendText(strOutPut);

        }

        /// <summary>
        ///记录收发数据的日志
        /// </summary>
        /// <param name="strContent">字符串格式输入内容【明文】</param>
        private void RecordReceiveLog(string strContent, bool line)
        {
            if (serialReceiveLog != null)
            {
                // The line flag chooses a raw append or an append plus newline; incoming data uses
                // the raw append so that chunks join back into the original stream.
                if (line == false)
                {
                    serialReceiveLog.WriteLog(strContent);
                }
                else
                {
                    serialReceiveLog.WriteLogLine(strContent);
                }

            }
        }

        /// <summary>
        ///记录运行的日志
        /// </summary>
        /// <param name="strContent">字符串格式输入内容【明文】</param>
        private void RecordRunLog(string strContent)
        {
            if (serialRunLog != null)
            {
                serialRunLog.WriteLogLine(strContent); //换行写入日志,方便其他工具打开
            }
        }

        /// <summary>
        /// 发送并接收串口数据[非线程同步]
        /// </summary>
        /// <param name="strCmd">发送指令</param>
        /// <param name="strMatch">正则表达式匹配</param>
        /// <param name="strReply">成功返回的串口数据</param>
        /// <param name="timeout">超时时间</param>
        /// <param name="sendCmdDelay">发送指令的时间间隔</param>
        /// <returns>0:成功;其他失败</returns>
        public int SendAndReceive(string strCmd, string strMatch, out string strReply, TimeSpan timeout, TimeSpan sendCmdDelay, string Expectchar)
        {
            // Missing arguments are logged and rejected with an exception rather than a return
            // code; only a wait timeout gives -1.
            strReply = "";
            if (string.IsNullOrEmpty(strCmd))
            {
                this.RecordRunLog("Function:SendAndReceive.\r\nstrCmd IsNullOrEmpty");
                throw new Exception("Function:SendAndReceive.\r\nstrCmd IsNullOrEmpty");
            }
            if (string.IsNullOrEmpty(strMatch))
            {
                this.RecordRunLog("Function:SendAndReceive.\r\nstrMatch IsNullOrEmpty");
                throw new Exception("Function:SendAndReceive.\r\nstrMatch IsNullOrEmpty");
            }
            if (string.IsNullOrEmpty(Expectchar))
            {
                this.RecordRunLog("Function:SendAndReceive.\r\nExpectchar IsNullOrEmpty");
                throw new Exception("Function:SendAndReceive.\r\nExpectchar IsNullOrEmpty");
            }
            while (true)
            {
                // SendCmd clears the receive buffer, so each round's reply holds only data that
                // arrived after this send.
                if (this.SendCmd(strCmd, sendCmdDelay) != 0)
                {
                    break;
                }
                int WaitReplyResult = this.WaitReply(strMatch, out strReply, timeout);
                if (WaitReplyResult != 0)
                {
                    this.RecordRunLog(string.Format("{0}\r\n{1}\r\n{2}", strCmd, (strBuffer == null ? "strbuffer is null." : strBuffer.ToString()), "Function:SendAndReceive.\r\nWaitReply is timeout!"));                  
                    return -1;
                }

                // If the reply contains Expectchar after its first character, the device is given
                // 5 seconds and the same command is sent again; this repeats with no limit until
                // the reply lacks it or a wait times out.
                if (strReply.IndexOf(Expectchar) > 0)
                {
                    Thread.Sleep(5000);
                    continue;
                }
                else
                {
                    break;
                }
            }
            return 0;
        }

        /// <summary>
        /// 串口发送数据
        /// </summary>
        /// <param name="strCmd">指令</param>
        /// <param name="delay">字符间延时时间[一般为0]</param>
        public int SendCmd(string strCmd, TimeSpan delay)
        {
            if (string.IsNullOrEmpty(strCmd))
            {
                this.RecordRunLog("Function:SendCmd.The Parameter strCmd IsNullOrEmpty !");
                throw new Exception("Function:SendCmd.\r\nstrCmd IsNullOrEmpty");
            }
            // The fixed 300 ms pause comes before every send, including each SendAndReceive retry.
            Thread.Sleep(300);
            // Resetting first drops any signal left from earlier data, so WaitReply waits for new
            // input.
            resetEvent.Reset();//复位接收数据线程结束信号
            try
            {
                // The driver buffers are emptied, and strBuffer is cleared under the same lock the
                // handler appends under, so stale data does not leak into the next reply.
                m_SerialPort.DiscardInBuffer();
                m_SerialPort.DiscardOutBuffer();
                lock (lockobj)
                {
                    if (strBuffer != null)
                    {
                        strBuffer.Clear();
                        strBuffer.Capacity = 1024 * 16;
                    }
                }
            }
            catch (Exception ex)
            {
                this.RecordRunLog("Function:SendCmd\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }
            // The delay is cut to whole milliseconds, so anything under 1 ms sends the string in
            // one write. Otherwise each character is written and followed by the delay: "AT\r"
            // with 10 ms makes three writes and sleeps 30 ms.
            if ((int)delay.TotalMilliseconds == 0)
            {
                WriteCmd(strCmd);
            }
            else
            {
                //否则单个字符逐个发送
                for (int i = 0; i < strCmd.Length; i++)
                {
                    WriteCmd(strCmd[i].ToString());
                    Thread.Sleep(delay);
                }
            }
            return 0;
        }

        /// <summary>
        /// 串口数据到达事件处理
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件状态值</param>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                int iChar;
                // Reads until the driver holds no more bytes, so one event can take in several
                // chunks; each chunk is buffered, logged and echoed.
                while (m_SerialPort.BytesToRead > 0)
                {
                    //Buffer空间维护
                    if (this.strBuffer.Length >= iMaxBufferLength)
                    {
                        // Once the buffer reaches the limit, the oldest half plus one character is
                        // dropped; with the default 2097152 this removes 1048577 characters and
                        // keeps the newest data.
                        this.strBuffer.Remove(0, iMaxBufferLength / 2 + 1);
                    }

                    // BytesToRead counts bytes but the array holds chars; Read returns how many
                    // chars it decoded, and only that many are used.
                    char[] chRead = new char[m_SerialPort.BytesToRead];
                    iChar = m_SerialPort.Read(chRead, 0, chRead.Length);
                    string strTemp = new string(chRead, 0, iChar);
                    lock (lockobj)
                    {
                        strBuffer.Append(chRead, 0, iChar);
                    }//开始执行写文件              
                    RecordReceiveLog(strTemp, false);
                    // The text box update is marshalled to the UI thread by OutPutText.
                    OutPutText(strTemp);
                }//while结束
            }
            catch (ArgumentException ex)
            {
                this.RecordRunLog("serialPort_DataReceived\r\n" + ex.ToString() + ":" + ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                this.RecordRunLog("serialPort_DataReceived\r\n" + ex.ToString() + ":" + ex.Message);
            }
            catch (TimeoutException ex)
            {
                this.RecordRunLog("serialPort_DataReceived\r\n" + ex.ToString() + ":" + ex.Message);
            }
            catch (Exception ex)
            {
                this.RecordRunLog("serialPort_DataReceived\r\n" + ex.ToString() + ":" + ex.Message);
            }
            try
            {
                // Set runs after every pass, even after an error, so a waiting caller wakes and
                // rechecks the buffer; ObjectDisposedException means Dispose has already closed
                // the event.
                resetEvent.Set();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// 开启监控串口
        /// </summary>
        public void StartPort()
        {
            // Closes any current logs and opens new ones for the port name; the port itself is not
            // touched.
            CreateLog(this.comName);
        }

        /// <summary>
        /// 等待接受数据【默认通讯为同步】
        /// </summary>
        /// <param name="strReply">返回的信息</param>
        /// <param name="timeout">运行超时时间</param>
        /// <returns></returns>
        public int WaitReply(out string strReply, TimeSpan timeout)
        {
            strReply = String.Empty;

            // The first wait uses the whole timeout; if it runs out, -1 is returned with strReply
            // empty.
            if (!resetEvent.WaitOne(timeout))
            {
                this.RecordRunLog("Function:WaitReply.\r\nWaitOne is timeout! You can modify the timeout and try again.");
                return -1;
            }
            //为什么会做一个waitone操作呢，因为可能接受速度过快，或者由于BytesToRead不再大于0了，但是serialPort_DataReceived还没添加lock,导致signal了，使得waitone未阻塞，这里会等待数据接收完毕。
            do
            {
            } while (resetEvent.WaitOne(300));


            // After the drain loop ends, which happens once 300 ms pass with no new signal, the
            // whole buffer is copied and cleared in one locked step so the handler cannot append
            // partway through.
            lock (lockobj)
            {
                if (strBuffer != null)
                {
                    strReply = strBuffer.ToString(0, strBuffer.Length);
                    strBuffer.Clear();
                    strBuffer.Capacity = 1024 * 16;
                }
            }
            return 0;
        }

        /// <summary>
        /// 等待接受数据【默认通讯为同步】
        /// </summary>
        /// <param name="strMatch">正则表达式</param>
        /// <param name="strReply">返回的信息</param>
        /// <param name="timeout">运行超时时间</param>
        /// <returns>0-成功</returns>
        public int WaitReply(string strMatch, out string strReply, TimeSpan timeout)
        {
            strReply = String.Empty;
            //首先获得当前时间t0,然后持续接受数据,判断是否符合正则表达式，如果不符合，则获得当前时间t1,计算两者之间的差值,如果小于timeout,则通过计算
            //获取WaitOn的时间t2,如果大于0，则等待，否则表示执行超时
            TimeSpan ts1 = new TimeSpan(DateTime.Now.Ticks);
            // ts1 is the start time; ts2 and tsSpend are updated each round to measure the time
            // used against timeout.
            TimeSpan ts2 = ts1;
            TimeSpan tsSpend = new TimeSpan(0);
            try
            {

                while (true)
                {
                    lock (lockobj)
                    {
                        if (strBuffer != null)
                        {
                            // The pattern is tested against everything buffered since the last
                            // SendCmd, not only the newest chunk; on a match the full buffer is
                            // returned and cleared, including any text after the match.
                            System.Text.RegularExpressions.Regex reMatch = new System.Text.RegularExpressions.Regex(strMatch);
                            if (reMatch.IsMatch(strBuffer.ToString()))
                            {
                                strReply = strBuffer.ToString(0, strBuffer.Length);
                                strBuffer.Clear();
                                strBuffer.Capacity = 1024 * 16;
                                break;
                            }
                        }
                        ts2 = new TimeSpan(DateTime.Now.Ticks);
                        tsSpend = ts2.Subtract(ts1).Duration();
                        // With a 2000 ms timeout and 600 ms spent, the wait below gets 1400 ms;
                        // once the time spent exceeds the timeout, -1 is returned.
                        if (tsSpend.TotalMilliseconds > timeout.TotalMilliseconds)
                        {
                            this.RecordRunLog("Function:WaitReply.\r\n tsSpend.TotalMilliseconds > timeout.TotalMilliseconds! WaitReply is timeout!\r\nYou can modify the timeout and try again.");
                            return -1;
                        }
                    }
                    // The wait happens outside the lock so the handler can append; a signal from
                    // the handler sends control back to test the pattern again.
                    if (!resetEvent.WaitOne((int)(timeout.TotalMilliseconds - tsSpend.TotalMilliseconds)))
                    {
                        this.RecordRunLog("Function:WaitReply.\r\nWaitOne is timeout!\r\nYou can modify the timeout and try again.");
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                this.RecordRunLog("Function:WaitReply.\r\n" + ex.ToString() + ":" + ex.Message);
                // An invalid pattern makes the Regex constructor throw ArgumentException, which is
                // also logged here and rethrown.
                throw;
            }
            return 0; //返回接受的正则匹配到数据

        }

        /// <summary>
        /// 写入数据到串口
        /// </summary>
        /// <param name="strCmd">待写入的数据</param>
        private void WriteCmd(string strCmd)
        {
            try
            {
                // SerialPort.Write(string) encodes with the port's Encoding, ASCII by default
                // here; each failure is written to the run log and rethrown to the caller.
                m_SerialPort.Write(strCmd);
            }
            catch (InvalidOperationException ex)
            {
                this.RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }
            catch (ArgumentNullException ex)
            {
                this.RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }
            catch (TimeoutException ex)
            {
                this.RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                this.RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }
        }
    }
}
