/*
 * Wraps a System.IO.Ports.SerialPort for command and reply exchanges on raw bytes. SendCmd clears
 * pending input and writes an encoded command. The DataReceived handler appends each received
 * chunk to a shared byte buffer and signals an AutoResetEvent. WaitReply decodes that buffer once
 * it matches a regex or the line goes quiet. The buffer is guarded by lockobj because the handler
 * runs on the port's event thread while callers wait on their own thread. Echoed commands and
 * replies go to whichever of a Winforms box, a WPF box or an output callback the constructor
 * supplied. InitializePort must run before sending, since it creates the event and opens the port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using VELNEVIO.ATSProject.Common.Port;
using PortLog = Torrolor.VELNEVIO.PortWrapper.PortLog;
using PortParam = Torrolor.VELNEVIO.PortWrapper.PortParam;
using VELNEVIO.ATSProject.TPS;

namespace Torrolor.LANVATRA.Common.Port
{
    internal class DataSerialPortWrapper : IDisposable, IDllATSPort
    {
        #region Filed
        private PortParam _portparam;
        private string comName = string.Empty;
        /// <summary>
        /// Upper bound in bytes for strBuffer before its oldest part is dropped: 2097152 is 2 ×
        /// 1048576, and InitializePort(int) replaces it with that many mebibytes.
        /// </summary>
        private int iMaxBufferLength = 2097152;
        private SerialPort _serialPort;
        /// <summary>
        /// Guards strBuffer between the DataReceived thread, which appends to it, and SendCmd and
        /// WaitReply, which clear and read it.
        /// </summary>
        private object lockobj = new object();
        /// <summary>
        /// Folder for the log files of each open; while it stays empty, CreateLog makes no logs and
        /// both Record methods write nothing.
        /// </summary>
        private string logPath = string.Empty;
        private string receiveLogName = string.Empty;
        private string runLogName = string.Empty;
        /// <summary>
        /// Raw bytes received since the last SendCmd or successful WaitReply; replies are decoded
        /// from the whole buffer, not from single chunks.
        /// </summary>
        private List<byte> strBuffer = new List<byte>();
        /// <summary>
        /// Used to encode commands and decode replies; the port's own Encoding property has no
        /// effect on the byte-array Read and Write calls this class makes.
        /// </summary>
        private Encoding _encoding = Encoding.Default;
        #endregion

        #region Constructors
        /// <summary>
        /// Output goes to a Winforms box, and AppendText marshals onto its thread when needed.
        /// </summary>
        public DataSerialPortWrapper(PortParam portparam, System.Windows.Forms.TextBox control)
        {
            _portparam = portparam;
            winformTextBox = control;
        }

        /// <summary>
        /// Output goes to a WPF box through mainDispatcher, since the data event fires off the UI
        /// thread.
        /// </summary>
        public DataSerialPortWrapper(PortParam portparam, System.Windows.Controls.TextBox control, Dispatcher mainDispatcher)
        {
            _portparam = portparam;
            wpfTextBox = control;
            dispatcher = mainDispatcher;
        }

        /// <summary>
        /// output receives the port name and the text, and clear receives the port name; neither is
        /// marshaled to a UI thread.
        /// </summary>
        public DataSerialPortWrapper(PortParam portparam, Action<string, string> output, Action<string> clear)
        {
            _portparam = portparam;
            OutputFunc = output;
            ClearFunc = clear;
        }

        /// <summary>
        /// 按指定编码收发(其他构造函数用系统默认编码)
        /// </summary>
        public DataSerialPortWrapper(PortParam portparam, Action<string, string> output, Action<string> clear, Encoding encoding)
            : this(portparam, output, clear)
        {
            // A null encoding falls back to the same default the other constructors use.
            _encoding = encoding ?? Encoding.Default;
        }

        #endregion

        #region Propertys



        private Action<string, string> OutputFunc { get; set; }

        private Action<string> ClearFunc { get; set; }
        /// <summary>
        /// Created by InitializePort when null; a port assigned here beforehand is reconfigured and
        /// reused.
        /// </summary>
        public SerialPort m_SerialPort
        {
            get { return _serialPort; }
            set { _serialPort = value; }
        }
        //记录当前的输出在哪个界面，主要用于多窗口时做区分，在多线程时也较适用
        public int WinId
        {
            // Set by InitializePort from GetOutPutWinID: 1 when an output sink exists, -1 when
            // none does.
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

        #region Methods
        //关闭端口
        public void Close()
        {
            // Runs the same teardown as Dispose, so it only has an effect while the port is open.
            Dispose();
        }

        private void ClosePort()
        {
            // Both handlers are unhooked after closing so that OpenPort, which hooks them again,
            // does not attach them twice; a port that is not open is left as it is.
            if (m_SerialPort.IsOpen && m_SerialPort != null)
            {
                try
                {
                    m_SerialPort.Close();
                    this.m_SerialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);

                    this.m_SerialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(m_SerialPort_ErrorReceived);
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        private void CreateLog(string comPort)
        {
            if (!string.IsNullOrEmpty(logPath))
            {
                if (serialReceiveLog != null)
                {
                    // Logs from a previous open are closed before new ones replace them.
                    serialReceiveLog.Close();
                }
                if (serialRunLog != null)
                {
                    serialRunLog.Close();
                }

                // The timestamp, port name and a fresh GUID keep each open's file names distinct;
                // the names are then replaced by the full paths that PortLog reports.
                receiveLogName = DateTime.Now.ToString("yyyyMMddHmmss") + "_" + comPort + "_" + Guid.NewGuid().ToString() + "_Receive";
                runLogName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + comPort + "_" + Guid.NewGuid().ToString() + "_Run";
                serialReceiveLog = new PortLog(receiveLogName, "COM", logPath);
                receiveLogName = serialReceiveLog._Path;
                serialRunLog = new PortLog(runLogName, "COM", logPath);
                runLogName = serialRunLog._Path;
            }
        }
        //清空界面输出
        public bool DelOutPut()
        {
            if (winformTextBox != null)
            {
                winformTextBox.Clear();
            }

            if (dispatcher != null && wpfTextBox != null)
            {
                // WPF controls must be touched on their own thread, so the clear is queued on the
                // dispatcher.
                dispatcher.BeginInvoke((new Action(() => { wpfTextBox.Clear(); })), new object[] { });
            }

            // The clear callback is started asynchronously with the port name, and the method
            // returns true without waiting for any sink.
            ClearFunc?.BeginInvoke(_portparam.Comport, null, this);

            return true;
        }

        public void Dispose()
        {
            // The cleanup runs only while the port exists and is open; otherwise the call does
            // nothing, and the logs and buffer are left as they are.
            if (m_SerialPort != null && m_SerialPort.IsOpen == true)
            {
                Dispose(true);
                System.GC.SuppressFinalize(this);
            }
        }

        //确保释放内存和串口
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag stops a second run; InitializePort clears it and makes a new
            // event, so the wrapper can be opened again.
            if (!disposed)
            {
                ClosePort();
                // Closing the event here is why the data handler catches ObjectDisposedException
                // around Set.
                resetEvent.Close();

                if (serialRunLog != null)
                {
                    serialRunLog.Close();
                }
                if (serialReceiveLog != null)
                {
                    serialReceiveLog.Close();
                }
                if (strBuffer != null && strBuffer.Count != 0)
                {
                    strBuffer.Clear();
                    // Capacity is cut back to 16384 so the memory held by a large reply is
                    // released.
                    strBuffer.Capacity = 16384;
                }
                disposed = true;
            }
        }

        private int GetOutPutWinID(string comPort)
        {
            // Returns -1 when no output sink exists and 1 otherwise; the header is written only in
            // the second case.
            if (wpfTextBox == null && winformTextBox == null && OutputFunc == null)
            {
                RecordRunLog("Function:GetOutPutWinID.\r\n m_Ptest is null.");
                return -1;
            }
            OutPutText(string.Format("{0}comPort{0}\n", Environment.NewLine));

            return 1;
        }

        public void AppendText(string str)
        {
            if (winformTextBox != null)
            {
                // The data event runs on a worker thread, so text bound for a Winforms box is
                // posted to its UI thread.
                if (winformTextBox.InvokeRequired)
                {
                    winformTextBox.BeginInvoke(new Action(() => { winformTextBox.AppendText(str); }));
                }
                else
                {
                    winformTextBox.AppendText(str);
                }
            }

            if (dispatcher != null && wpfTextBox != null)
            {
                dispatcher.BeginInvoke((new Action(() => { wpfTextBox.AppendText(str); })), new object[] { });
            }

            // The callback runs synchronously on whatever thread called AppendText, often the
            // serial event thread.
            OutputFunc?.Invoke(_portparam.Comport, str);
        }

        public int InitializePort()
        {
            if (m_SerialPort == null)
            {
                m_SerialPort = new SerialPort();
            }

            // Resetting disposed and creating a fresh event lets a closed wrapper be initialized
            // again.
            this.disposed = false;

            comName = _portparam.Comport;

            this.resetEvent = new AutoResetEvent(false);

            // The port is closed before reconfiguring because SerialPort rejects a PortName change
            // while it is open.
            this.ClosePort();

            try
            {
                if (strBuffer != null)
                {
                    strBuffer.Clear();
                    strBuffer.Capacity = 16384;
                }
            }
            catch (Exception ex)
            {
                throw;
            }

            // Zero, empty or None values in PortParam mean unset and take the defaults below; for
            // example, BautRate 0 gives 9600 baud, so an explicit 0 cannot be requested.
            if (string.IsNullOrEmpty(_portparam.Comport))
            {
                this.m_SerialPort.PortName = "COM1";
            }
            else
            {
                this.m_SerialPort.PortName = _portparam.Comport;
            }

            if (_portparam.BautRate == 0)
            {
                this.m_SerialPort.BaudRate = 9600;
            }
            else
            {
                this.m_SerialPort.BaudRate = _portparam.BautRate;
            }

            if (_portparam.ByteSize == 0)
            {
                this.m_SerialPort.DataBits = 8;
            }
            else
            {
                this.m_SerialPort.DataBits = _portparam.ByteSize;
            }

            //8192文件输出缓冲区字节大小
            if (_portparam.ReadBufferSize == 0)
            {
                this.m_SerialPort.ReadBufferSize = 8192;
            }
            else
            {
                this.m_SerialPort.ReadBufferSize = _portparam.ReadBufferSize;
            }

            if (_portparam.WriteBufferSize == 0)
            {
                this.m_SerialPort.WriteBufferSize = 8192;
            }
            else
            {
                this.m_SerialPort.WriteBufferSize = _portparam.WriteBufferSize;
            }

            this.m_SerialPort.Parity = _portparam.Parity;

            // SerialPort does not accept StopBits.None, so None is treated as unset and becomes
            // One.
            if (_portparam.Stopbits == StopBits.None)
            {
                this.m_SerialPort.StopBits = StopBits.One;
            }
            else
            {
                this.m_SerialPort.StopBits = _portparam.Stopbits;
            }

            this.m_SerialPort.Handshake = _portparam.Handshake;
            this.m_SerialPort.DiscardNull = _portparam.DiscardNull;
            this.m_SerialPort.DtrEnable = _portparam.DtrEnable;
            this.m_SerialPort.RtsEnable = _portparam.RtsEnable;

            if (_portparam.ParityReplace == 0)
            {
                this.m_SerialPort.ParityReplace = 63;
            }
            else
            {
                this.m_SerialPort.ParityReplace = _portparam.ParityReplace;
            }

            if (_portparam.WriteTimeout == 0)
            {
                this.m_SerialPort.WriteTimeout = 500;//串行端口写入超时时间
            }
            else
            {
                this.m_SerialPort.WriteTimeout = _portparam.WriteTimeout;
            }

            if (_portparam.ReadTimeout == 0)
            {
                // -1 is SerialPort.InfiniteTimeout.
                this.m_SerialPort.ReadTimeout = -1;//读取超时  读取一直处于阻止状态直到字节被读取
            }
            else
            {
                this.m_SerialPort.ReadTimeout = _portparam.ReadTimeout;
            }

            // This Encoding affects only SerialPort's string methods; sends and receives here use
            // _encoding on byte arrays.
            if (_portparam.Encoding == null)
            {
                this.m_SerialPort.Encoding = Encoding.ASCII;
            }
            else
            {
                this.m_SerialPort.Encoding = _portparam.Encoding;
            }

            // Writes a header and records whether any output sink is present.
            this.WinId = GetOutPutWinID(comName);

            //打开串口
            this.OpenPort();

            return 0;
        }

        public int InitializePort(int iBufferLength)
        {
            // iBufferLength counts mebibytes: 2 gives 2097152, the default, and 4 gives 4194304.
            iMaxBufferLength = 1048576 * iBufferLength;
            return this.InitializePort();
        }

        void m_SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // Serial errors are only logged; they do not wake a waiting WaitReply.
            RecordRunLog(e.ToString());
        }

        public void OpenPort()
        {
            if (this.m_SerialPort != null)
            {
                // A port that is already open is skipped, so repeated calls do not add the
                // handlers again.
                if (!this.m_SerialPort.IsOpen)
                {
                    try
                    {
                        OutPutText(DateTime.Now.ToString() + "---------Open Port " + this.comName + "---------\n");

                        this.m_SerialPort.Open();
                        // Logs are created after Open succeeds, and the handlers are attached last
                        // so the handler does not run before the logs exist.
                        CreateLog(_portparam.Comport);
                        this.m_SerialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);

                        this.m_SerialPort.ErrorReceived += new SerialErrorReceivedEventHandler(m_SerialPort_ErrorReceived);
                    }
                    catch (Exception)
                    {
                        // On failure the output is cleared and the exception is passed on to the
                        // caller.
                        this.DelOutPut();
                        throw;
                    }
                }
            }
        }

        private void OutPutText(string strOutPut)
        {
            if (wpfTextBox == null && winformTextBox == null && OutputFunc == null)
            {
                RecordRunLog("Function : OutPutText.\r\nPlatUI is null.");
                return;
            }
            this.AppendText(strOutPut);
        }

        /// <summary>
        /// line selects WriteLogLine over WriteLog; received chunks are logged without line breaks
        /// so that they join up.
        /// </summary>
        private void RecordReceiveLog(string strContent, bool line)
        {
            if (serialReceiveLog != null)
            {
                if (!line)
                {
                    serialReceiveLog.WriteLog(strContent);
                }
                else
                {
                    serialReceiveLog.WriteLogLine(strContent);
                }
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
        /// Sends strCmd and waits for a reply matching the strMatch regex. If the reply holds
        /// Expectchar at an index above 0, it waits 5 s and sends again, with no retry limit. For
        /// example, with Expectchar "busy", the reply "dev busy" (index 4) is resent, while the
        /// reply "busy" (index 0) returns 0. The first timeout returns -1.
        /// </summary>
        public int SendAndReceive(string strCmd, string strMatch, out string strReply, TimeSpan timeout, TimeSpan sendCmdDelay, string Expectchar)
        {
            strReply = "";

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

            if (string.IsNullOrEmpty(Expectchar))
            {
                RecordRunLog("Function:SendAndReceive.\r\nExpectchar IsNullOrEmpty");
                throw new Exception("Function:SendAndReceive.\r\nExpectchar IsNullOrEmpty");
            }

            while (true)
            {
                this.SendCmd(strCmd, sendCmdDelay);

                if (this.WaitReply(strMatch, out strReply, timeout) == 0)
                {
                    if (strReply.IndexOf(Expectchar) > 0)
                    {
                        System.Threading.Thread.Sleep(5000);
                        continue;
                    }
                    return 0;
                }

                break;
            }

            RecordRunLog(string.Format("{0}\r\n{1}\r\n{2}",

                                                                    strCmd,

                                                                    strBuffer == null ? "strbuffer is null." : strBuffer.ToString(),

                                                                    "Function:SendAndReceive.\r\nWaitReply is timeout!"));

            return -1;
        }

        /// <summary>
        /// Empty commands are logged and rejected.
        /// </summary>
        public int SendCmd(string strCmd, TimeSpan delay)
        {
            if (string.IsNullOrEmpty(strCmd))
            {
                RecordRunLog("Function:SendCmd.The Parameter strCmd IsNullOrEmpty !");
                throw new Exception("Function:SendCmd.\r\nstrCmd IsNullOrEmpty");
            }

            //资料的编码使用预设（ANSI）的编码
            byte[] byteValue = _encoding.GetBytes(strCmd);

            // Pauses 300 ms before every send.
            Thread.Sleep(300);

            // Reset so that a data event from before this command cannot satisfy the next
            // WaitReply.
            resetEvent.Reset();

            // Drops anything already received so that the reply buffer holds only data arriving
            // after this command.
            try
            {
                //将 SerialPort 对象的输出缓冲区中的数据清空。
                m_SerialPort.DiscardInBuffer();
                m_SerialPort.DiscardOutBuffer();
                lock (lockobj)
                {
                    if (strBuffer != null)
                    {
                        strBuffer.Clear();
                        strBuffer.Capacity = 16384;          //重设串口可能接收到数据的最大长度
                    }
                }
            }
            catch (Exception ex)
            {
                RecordRunLog("Function:SendCmd\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }

            // Delays below 1 ms truncate to 0 and send the whole command at once. Otherwise each
            // byte is written alone and followed by the delay, so 5 bytes at 10 ms take at least
            // 50 ms.
            if ((int)delay.TotalMilliseconds == 0)
            {
                this.WriteCmd(byteValue, 0, byteValue.Length);
            }
            else
            {
                //延时发送
                for (int i = 0; i < byteValue.Length; i++)
                {
                    WriteCmd(byteValue, i, 1);
                    Thread.Sleep(delay);
                }
            }

            // The echo shows the original string, not the encoded bytes.
            OutPutText(System.DateTime.Now.ToString("HH:mm:ss") + "  Sender  :" + strCmd + "\n");

            return 0;
        }

        /// <summary>
        /// Runs on SerialPort's event thread: drains every available byte, trims strBuffer first
        /// whenever it has reached iMaxBufferLength, and writes one output line per event.
        /// </summary>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();

                while (m_SerialPort.BytesToRead > 0)
                {
                    // Trimming happens before a chunk is added, so the buffer can exceed the limit
                    // by one chunk; with the 2097152 default, the oldest 1048577 bytes are
                    // dropped.
                    if (strBuffer.Count >= iMaxBufferLength)
                    {
                        //2M内存大 删除前半部分于是内存数据
                        strBuffer.RemoveRange(0, iMaxBufferLength / 2 + 1);
                    }
                    // Sized by BytesToRead at this moment; bytes arriving meanwhile are picked up
                    // by the next loop pass.
                    byte[] recBuffer = new byte[m_SerialPort.BytesToRead];
                    m_SerialPort.Read(recBuffer, 0, recBuffer.Length);
                    // Each chunk is decoded on its own (ANSI default code page unless an encoding was given), so a
                    // multi-byte character split across reads may show wrongly in the log and
                    // output.
                    string strReceived = _encoding.GetString(recBuffer);
                    lock (lockobj)
                    {
                        //将接收到的数据添加到缓冲区
                        strBuffer.AddRange(recBuffer);
                    }

                    RecordReceiveLog(strReceived, false);

                    stringBuilder.Append(strReceived);
                }
                OutPutText(System.DateTime.Now.ToString("HH:mm:ss") + "  Receiver:" + stringBuilder.ToString() + "\n");
            }
            catch (ArgumentException ex)
            {
                RecordRunLog("serialPort_DataReceived\r\n" + ex.ToString() + ":" + ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                RecordRunLog("serialPort_DataReceived\r\n" + ex.ToString() + ":" + ex.Message);
            }
            catch (TimeoutException ex)
            {
                RecordRunLog("serialPort_DataReceived\r\n" + ex.ToString() + ":" + ex.Message);
            }
            catch (Exception ex)
            {
                // Every failure is logged and swallowed so the event thread keeps running.
                RecordRunLog("serialPort_DataReceived\r\n" + ex.ToString() + ":" + ex.Message);
            }
            try
            {
                // Set runs even after an error, so a waiting WaitReply wakes and re-checks the
                // buffer; ObjectDisposedException means Dispose has already closed the event.
                resetEvent.Set();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void StartPort()
        {
            // Only recreates the log files; it does not open the port.
            CreateLog(comName);
        }

        /// <summary>
        /// Waits up to timeout for the first data event. It then keeps waiting while further events
        /// arrive within 300 ms of each other, and returns the whole decoded buffer once the line
        /// is quiet. For example, chunks at 0, 100 and 200 ms return at about 500 ms.
        /// </summary>
        public int WaitReply(out string strReply, TimeSpan timeout)
        {
            strReply = string.Empty;
            // -1 means nothing arrived within the timeout.
            if (!resetEvent.WaitOne(timeout))
            {
                RecordRunLog("Function:WaitReply.\r\nWaitOne is timeout! You can modify the timeout and try again.");
                return -1;
            }

            do
            {
            } while (resetEvent.WaitOne(300));

            lock (lockobj)
            {
                if (strBuffer != null)
                {
                    strReply = _encoding.GetString(strBuffer.ToArray());
                    strBuffer.Clear();
                    strBuffer.Capacity = 16384;
                }
            }

            return 0;
        }

        /// <summary>
        /// Re-decodes the whole buffer on every wake and tests strMatch as a regular expression, so
        /// literal text containing characters such as '.' or '(' must be escaped. On a match, the
        /// full text is returned and the buffer is cleared.
        /// </summary>
        public int WaitReply(string strMatch, out string strReply, TimeSpan timeout)
        {
            strReply = string.Empty;
            TimeSpan timeStart = new TimeSpan(DateTime.Now.Ticks);
            TimeSpan tsSpend = new TimeSpan(0);
            try
            {
                // Each pass waits for the next data event for the time left; with a 3000 ms
                // timeout and 1200 ms spent, it waits up to 1800 ms.
                do
                {
                    lock (lockobj)
                    {
                        if (strBuffer != null)
                        {
                            //提取strBuffer中接收到的所有字符 赋值到strSource字符串
                            Regex r = new Regex(strMatch);
                            string strSource = _encoding.GetString(strBuffer.ToArray());
                            if (r.IsMatch(strSource))
                            {
                                strReply = strSource;
                                strBuffer.Clear();
                                strBuffer.Capacity = 16384;
                                return 0;
                            }
                        }
                        // Elapsed time is measured from the wall clock at entry, and it is checked
                        // under the lock before each wait.
                        TimeSpan tsNow = new TimeSpan(DateTime.Now.Ticks);
                        tsNow = tsNow.Subtract(timeStart);
                        tsSpend = tsNow.Duration();

                        if (tsSpend.TotalMilliseconds > timeout.TotalMilliseconds)
                        {
                            RecordRunLog(string.Format("Function:WaitReply.\r\n tsSpend.TotalMilliseconds > timeout.TotalMilliseconds! WaitReply is timeout!\r\nYou can modify the timeout and try again."));

                            return -1;
                        }
                    }
                } while (resetEvent.WaitOne((int)(timeout.TotalMilliseconds - tsSpend.TotalMilliseconds)));


                // Reached when no data event arrives in the time left.
                RecordRunLog("Function:WaitReply.\r\nWaitOne is timeout!\r\nYou can modify the timeout and try again.");

                return -1;
            }
            catch (Exception ex)
            {
                // An invalid pattern surfaces here as ArgumentException, which is logged and
                // rethrown.
                RecordRunLog("Function:WaitReply.\r\n" + ex.ToString() + ":" + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Logs any write failure with its type and rethrows it, so the caller sees the original
        /// exception.
        /// </summary>
        private void WriteCmd(byte[] buffer, int index, int length)
        {
            try
            {
                this.m_SerialPort.Write(buffer, index, length);
            }
            catch (InvalidOperationException ex)
            {
                RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }
            catch (ArgumentNullException ex)
            {
                RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }
            catch (TimeoutException ex)
            {
                RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                RecordRunLog("Function:WriteCmd.\r\n" + ex.ToString() + ":" + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Does no work and always reports success.
        /// </summary>
        public bool ZipAndUpload()
        {
            return true;
        }

        #endregion

        #region Winform
        /// <summary>
        /// Set by Dispose(bool) and cleared by InitializePort.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// An AutoResetEvent, so one Set wakes at most one waiter and then resets itself.
        /// </summary>
        private System.Threading.AutoResetEvent resetEvent;
        private System.Windows.Threading.Dispatcher dispatcher;
        private System.Windows.Forms.TextBox winformTextBox;
        private System.Windows.Controls.TextBox wpfTextBox;
        private PortLog serialReceiveLog;
        private PortLog serialRunLog;
        /// <summary>
        /// Backing value for WinId.
        /// </summary>
        private int winId;
        #endregion
    }
}
