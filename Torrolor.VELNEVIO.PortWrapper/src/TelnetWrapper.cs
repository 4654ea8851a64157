/*
 * Wraps a raw TCP socket in a Thought.Net.Telnet client so that a caller can send command text and
 * wait for the remote reply, echoing all received text into a WinForms TextBox and, optionally, to
 * receive and run logs. InitializePort connects and starts a background thread that reads chunks,
 * appends them to a shared StringBuilder under lockobj and signals an AutoResetEvent. SendCmd
 * clears that buffer and writes the command, and the WaitReply overloads block on the event until
 * the buffer matches a regex, goes quiet, or the time runs out. InitializePort must run before any
 * send or wait, because it creates the writer, the event and the thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using VELNEVIO.ATSProject.Common.Port;
using Thought.Net.Telnet;

namespace Torrolor.VELNEVIO.PortWrapper
{
    /// <summary>
    /// Telent状态，正常，停止，异常
    /// </summary>
    public enum TelentState
    {
        /// <summary>
        /// Running keeps the receive loop alive, Stopped is set by CleanUp, and Error is set by the
        /// receive thread when a read returns zero or throws, after which both WaitReply overloads
        /// report failure.
        /// </summary>
        Running, Stopped, Error
    }

    /// <summary>
    /// 基于Thought.Telnet的telnet 连接
    /// 实现了后台的线程接收，向前台显示输出
    /// 以及日志记录操作
    /// </summary>
    public class TelnetWrapper : IDisposable
    {
        #region 运行时参数 private Member Variable
        /// <summary>
        /// Sets both the size of the socket read buffer in bytes and, in SendAndReceive, the pause
        /// in milliseconds before a command is resent.
        /// </summary>
        private const int _BufferSize = 5000;

        private string _host;
        private int _port;
        String _name;

        /// <summary>
        /// Written by both the caller's thread and the receive thread, and read by the receive loop
        /// condition and by the waits.
        /// </summary>
        private TelentState _State = TelentState.Stopped;

        /// <summary>
        /// Only known after Connect, and it is part of the log file names, so CreateLog has to run
        /// after the socket connects.
        /// </summary>
        private int _localPort;
        private bool _isLog;

        /// <summary>
        /// GetOutPutWinID sets it to 1 on success or -1 when no text box is attached.
        /// </summary>
        int winId;
        private TextBox m_Ptest;

        /// <summary>
        /// Passed to the receive thread as its start argument, so one array serves every connection
        /// this object opens.
        /// </summary>
        private byte[] _tmp = new byte[_BufferSize];
        private Socket _Socket;

        private TelnetClient _Client;
        private TelnetStream _Stream;
        private StreamWriter _Writer;

        private Thread _Thread;

        /// <summary>
        /// Set once for each received chunk and once more when the receive thread ends, and reset
        /// by SendCmd so that a signal from earlier data cannot end the next wait.
        /// </summary>
        private AutoResetEvent resetEvent;

        /// <summary>
        /// Holds everything received since the last clear, and is shared between the receive thread
        /// (append) and the callers (match, read, clear).
        /// </summary>
        private StringBuilder strBuffer = new StringBuilder(1024 * 16);

        /// <summary>
        /// Guards strBuffer; each append, match and clear takes this lock.
        /// </summary>
        private object lockobj = new object();

        private PortLog telnetReceiveLog;
        private PortLog telnetRunLog;
        private string logPath=string.Empty;
        private string receiveLogName = string.Empty;
        private string runLogName = string.Empty;

        /// <summary>
        /// Limit in characters; once the buffer reaches it, the receive loop drops the oldest half.
        /// </summary>
        private int iMaxBufferLength = 2 * 1024 * 1024;//2M
        #endregion

        #region public property member

        /// <summary>
        /// 输出所在窗口的id，是唯一的
        /// 由getoutput得到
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

        #region public
       /// <summary>
        /// 构造函数
       /// </summary>
       /// <param name="host">指定远端IP</param>
       /// <param name="port">指定远端端口，通常为23端口</param>
       /// <param name="name">连接名，在日志中输出用</param>
       /// <param name="iPlatUI">输出框</param>
       /// <param name="isLog">是否输出日志，配置文件中指定</param>
        public TelnetWrapper(string host, int port, string name, TextBox iPlatUI, bool isLog)
        {
            // Stores settings only; no socket is opened until InitializePort.
            _host = host;
            _port = port;
            _name = name;
            m_Ptest = iPlatUI;
            _isLog = isLog;
        }

        /// <summary>
        /// 绑定输出框
        /// </summary>
        /// <param name="pTest">输出框对象</param>
        public void AttachTest(TextBox pTest)
        {
            // Later output and GetOutPutWinID write into this box instead of the one given to the
            // constructor.
            m_Ptest = pTest;
        }

        /// <summary>
        /// 关闭，采用dispose合理释放物理资源
        /// </summary>
        public void Close()
        {
            // Same as Dispose; the object can be opened again, because InitializePort resets the
            // disposed flag.
            this.Dispose();
        }

        /// <summary>
        /// 删除telnet的输出框打印的所有信息
        /// 在测试中，发现打印后台输出很多时候，ui迟滞会导致现场消息来不及处理
        /// 从而用户无法看到输出，表现为整个进程无响应
        /// 所以需要及时调用该函数删除所有输出
        /// </summary>
        public void DelOutPut()
        {
            // Clears the box directly, with no Invoke, so call it from the thread that owns the
            // text box.
            m_Ptest.Clear();
        }
       
        /// <summary>
        /// 初始化连接，日志，输出相关项
        /// 如果外部希望使用非默认buffer长度，则可以用此方法构造
        /// 注意：buffer长度越大，的确越不容易出现误判，但代价是占用大量内存
        /// 推荐使用合理大小的缓冲，让AP及时清缓冲，这样效率可以更高
        /// 如果应用希望记录长时间日志，则本类不适合
        /// </summary>
        /// <param name="iBufferLength">自定义的Buffer长度，单位为M</param>
        /// <returns>成功为0，失败为-1</returns>
        public int InitializePort(int iBufferLength)
        {
            // The argument counts megabytes of characters, for example 4 gives 4 * 1024 * 1024 =
            // 4194304, and the trim then removes 2097153 characters at a time.
            iMaxBufferLength = 1024 * 1024 * iBufferLength;
            return  InitializePort();
        }
       
        /// <summary>
        /// 初始化对象，依次，记录日志，取得输出窗口，建立连接，启动接收线程
        /// </summary>
        /// <returns>成功为0</returns>
        public int InitializePort()
        {
           

            try
            {
                // Lets Dispose run its teardown again after a reconnect.
                disposed = false;
                // Tears down any earlier connection and thread first; this alone pauses at least
                // 500 ms, and 1000 ms if a thread existed.
                this.CleanUp();

                // Fails when no text box is attached, and the exception then goes through the
                // catch below, which cleans up and rethrows.
                winId = GetOutPutWinID(_name);
                if (winId < 0)
                {
                    throw new Exception("Function : InitializePort.\r\nGetOutPutWinID Fail! ");
                }

                #region 创建连接
                // IPv4 only, because of InterNetwork.
                _Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Connect to the host
                _Socket.Connect(_host, _port);
                // Reads the local port after Connect, since the OS picks it during connect.
                _localPort = ((System.Net.IPEndPoint)(_Socket.LocalEndPoint)).Port;
                OutPutText("connect host:" + _host + ",port is :" + _port.ToString() + ",local Port is:" + _localPort.ToString());
                // Create our TelnetClient object
                _Client = new TelnetClient(_Socket);

                _Stream = new TelnetStream(_Client);

                // Create an easy-to-use writer for the stream
                _Writer = new StreamWriter(_Stream);

                // Opens the logs here, after _localPort is known, because the file names include
                // it.
                CreateLog(_host, _port, _name);
                #endregion
     
            }
            catch (Exception)
            {
                // Releases anything half built (socket, client, stream) before passing the
                // exception on to the caller.
                CleanUp();
                throw;
            }

            // AutoFlush
            _Writer.AutoFlush = true;

            // Created before the thread starts, because the thread calls Set on it.
            resetEvent = new AutoResetEvent(false);
            _Thread = new Thread(new ParameterizedThreadStart(BackgroundReceiveThread));

            // Must be Running before Start, otherwise the receive loop condition is false and the
            // thread exits at once.
            _State = TelentState.Running;
            _Thread.Start(_tmp);

            return 0;
        }

        /// <summary>
        /// 启动背景日志，由于同一个对象logname不会再变，所以日志路径也不会变
        /// 用于外部调用
        /// </summary>
        public void StartPort()
        {
            // Closes any open logs and opens new ones with a fresh timestamp in their names.
            CreateLog(_host, _port, _name);
        }

        /// <summary>
        /// 发送command，然后等待数据返回
        /// 如果数据正则匹配为真，则成功
        /// 如果超时，或者发生异常，则失败
        /// </summary>
        /// <param name="strCmd">command</param>
        /// <param name="strMatch">正表达式，期望的结果命令</param>
        /// <param name="strReply">返回值</param>
        /// <param name="timeout">超时退出时间</param>
        /// <param name="sendCmdDelay">发送命令时，每个字符发送的间隔时间，默认，如果为0，则一次性发生</param>
        /// <param name="Expectchar">需要屏蔽的字符，含有特定字符的返回值无效，继续接收set cli=...</param>
        /// <returns>成功为0，失败为-1</returns>
        public int SendAndReceive(string strCmd, string strMatch, out string strReply, TimeSpan timeout, TimeSpan sendCmdDelay, string Expectchar)
        {
            // All three arguments checked below are required; an empty Expectchar throws instead
            // of disabling the filter.
            strReply = string.Empty;

            if (String.IsNullOrEmpty(strCmd))
            {
                RecordRunLog("Function:SendAndReceive.\r\nstrCmd IsNullOrEmpty");
                throw new Exception("Function:SendAndReceive.\r\nstrCmd IsNullOrEmpty");
            }
            if (String.IsNullOrEmpty(strMatch))
            {
                RecordRunLog("Function:SendAndReceive.\r\nstrMatch IsNullOrEmpty");
                throw new Exception("Function:SendAndReceive.\r\nstrMatch IsNullOrEmpty");
            }
            if (String.IsNullOrEmpty(Expectchar))
            {
                RecordRunLog("Function:SendAndReceive.\r\nExpectchar IsNullOrEmpty");
                throw new Exception("Function:SendAndReceive.\r\nExpectchar IsNullOrEmpty");
            }

            // Each pass resends the command (which clears the buffer) and waits for a regex match;
            // a reply that contains Expectchar is discarded, and after a 5000 ms pause the command
            // goes out again, so the loop ends only on a clean reply or a failed wait.
            while (true)
            {
                // send command.
                SendCmd(strCmd, sendCmdDelay);

                // wait!
                if (WaitReply(strMatch, out strReply, timeout) != 0)
                {
                    // Logs the command together with whatever was received so far.
                    string strTemp = string.Format("{0}\r\n{1}\r\n{2}", strCmd, strBuffer == null ? "strbuffer is null." : strBuffer.ToString(),
                        "Function:SendAndReceive.\r\nWaitReply is timeout!");
                    RecordRunLog(strTemp);
                    return -1;
                }


                // 传入的结果还必须不包含字符set cli=,否则请继续接收
                if (strReply.Contains(Expectchar))
                    System.Threading.Thread.Sleep(_BufferSize);

                else
                {
                    return 0;
                }
            }

        }

        /// <summary>
        /// 清缓存成功，同时记录命令
        /// </summary>
        /// <param name="strCmd">写入的命令</param>
        /// <param name="delay">发送命令时，每个字符发送的间隔时间，默认，如果为0，则一次性发生</param>
        /// <returns>成功为0</returns>
        public int SendCmd(string strCmd, TimeSpan delay)
        {
            if (String.IsNullOrEmpty(strCmd))
            {
                RecordRunLog("Function:SendCmd.\r\nstrCmd IsNullOrEmpty");
                throw new Exception("Function:SendCmd.\r\nstrCmd IsNullOrEmpty");
            }

            int iRet;
            // add cmd into  buffer
            lock (this.lockobj)
            {
                // Clears the buffer before writing, so the reply the caller waits for holds only
                // output that came after this command.
                strBuffer.Clear();//先清缓冲buffer
                strBuffer.Capacity = 1024 * 16;
            }


            // Drops any pending signal from earlier data, so the next wait responds only to new
            // input.
            resetEvent.Reset();
            try
            {
                // A zero delay writes the whole string at once; AutoFlush, set in InitializePort,
                // pushes each Write to the stream.
                if (0 == delay.Ticks)
                {
                    _Writer.Write(strCmd);
                }
                else
                {
                    // Writes one character at a time, for example "abc" with a 100 ms delay makes
                    // three writes over about 300 ms.
                    for (int j = 0; j < strCmd.Length; j++)
                    {
                        _Writer.Write(strCmd[j]);
                        System.Threading.Thread.Sleep(delay);
                    }
                }

                iRet = 0;
            }
            catch (Exception e)
            {
                RecordRunLog("Function:SendCmd.\r\n" + e.ToString() + ":" + e.Message);
                // Rethrows after logging, so the caller sees the original exception.
                throw ;
            }

            return iRet;
        }

        /// <summary>
        /// 简单的等待输出结果
        /// </summary>
        /// <param name="strReply">输出结果</param>
        /// <param name="timeout">超出时间</param>
        /// <returns> 成功为0，失败为-1</returns>
        public int WaitReply(out string strReply,TimeSpan timeout)
        {
            // Returns -1 if no data arrives within the timeout or if the receive thread has
            // stopped in Error.
            strReply = String.Empty;

            if (!resetEvent.WaitOne(timeout)||_State==TelentState.Error)
            {
                RecordRunLog("Function:WaitReply.\r\nWaitOne is timeout!");
                return -1;
            }

            // 有下个新的数据来
            while (resetEvent.WaitOne(300)) ;

            // By this point the loop above has kept waiting until 300 ms passed with no new chunk,
            // so the reply is taken only after the output has been quiet for that long.
            lock (this.lockobj)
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
        /// 主叫等待广播输出结果，输出结果将和一个正则表达式比较，如果比较成功，则立即返回
        /// </summary>
        /// <param name="strMatch">正则表达式，用于提前退出</param>
        /// <param name="strReply">输出结果</param>
        /// <param name="timeout">超出时间，比如生成业务的操作时间为30s左右</param>
        /// <returns> 成功为0，失败为-1</returns>
        public int WaitReply(string strMatch, out string strReply, TimeSpan timeout)
        {
            strReply = String.Empty;
            // Elapsed time is measured from the wall clock, so the overall timeout holds across
            // many event wakeups.
            TimeSpan tsBegin = new TimeSpan(DateTime.Now.Ticks);
            TimeSpan tsEnd = tsBegin;
            TimeSpan tsSpend = new TimeSpan(0);
            Regex regex = null;
            int nWaitTime = 0;

            // Each pass tests the whole buffer first, so text that arrived before the call can
            // match at once with no wait.
            while (true)
            {
                try
                {
                    lock (this.lockobj)
                    {
                        if (strBuffer != null)
                        {
                            // The pattern is built again on every pass; an invalid pattern throws,
                            // is caught below and gives -1.
                            regex = new Regex(strMatch);
                            if (regex.IsMatch(strBuffer.ToString()))
                            {
                                strReply = strBuffer.ToString(0, strBuffer.Length);
                                strBuffer.Clear();
                                strBuffer.Capacity = 1024 * 16;
                                return 0;
                            }
                        }

                        // The timeout check is made under the lock after a failed match, so a
                        // match that lands right at the deadline still succeeds.
                        tsEnd = new TimeSpan(DateTime.Now.Ticks);
                        tsSpend = tsEnd.Subtract(tsBegin).Duration();

                        if (tsSpend.TotalMilliseconds > timeout.TotalMilliseconds)
                        {
                            RecordRunLog("Function:WaitReply.\r\n tsSpend.TotalMilliseconds > timeout.TotalMilliseconds! WaitReply is timeout!\r\nYou can modify the timeout and try again.");
                            return -1;
                        }
                    }

                    //AutoResetEvent中处理，如果是重置状态，等待，则等待结束，如果在等待中，则继续等，都可以
                    nWaitTime = (int)(timeout.TotalMilliseconds - tsSpend.TotalMilliseconds);
                    // Waits only for the time that is left, for example a 30 s timeout with 12 s
                    // spent waits at most 18000 ms for the next chunk, then loops to test the
                    // buffer again.
                    if (!resetEvent.WaitOne(nWaitTime) || _State == TelentState.Error)
                    {
                        RecordRunLog("Function:WaitReply.\r\n _Event.Waitone is timeout!");
                        return -1;
                    }
                }
                catch (Exception e)
                {
                    // Any exception, including a bad regex, is logged and turned into -1.
                    RecordRunLog("Function:WaitReply.\r\n" + e.ToString() + ":" + e.Message);
                    return -1;
                }
            }
        }

        /// <summary>
        /// 显示输出在前台
        /// 由于telnet连接是可以多个并发的，为了区分每个模块的输出，需要在前台打印之前
        /// 先获取名称，此作为唯一的输出区域
        /// 如果要多个同时输出，请用下面的api，需要先初始化端口
        /// </summary>
        /// <param name="telnet">telnet连接的名称</param>
        /// <returns>成功为1，失败为-1</returns>
        private int GetOutPutWinID(string telnet)
        {
            // Returns -1 when no text box is attached, which makes InitializePort throw.
            if (m_Ptest == null)
            {
                RecordRunLog("Function : GetOutPutWinID.\r\nPlatUI is null.");
                return -1;
            }

            // Writes a header line that marks the start of this connection's output in the box.
            m_Ptest.AppendText(String.Format("{0}Telnet{0}", Environment.NewLine));

            return 1;
        }

        /// <summary>
        /// 输出对应名称的窗口
        /// </summary>
        /// <param name="strOutPut">输出的格式化字符串</param>
        private void OutPutText(string strOutPut)
        {

            if (m_Ptest == null)
            {
                RecordRunLog("Function : OutPutText.\r\nPlatUI is null.");
                return;
            }
            // BeginInvoke queues the append on the UI thread without blocking the receive thread;
            // a call already on the UI thread appends at once.
            if (m_Ptest.InvokeRequired)
            {
                m_Ptest.BeginInvoke(new Action<string>(m_Ptest.AppendText), strOutPut);
                return;
            }
            m_Ptest.AppendText(strOutPut);
        }

        /// <summary>
        /// 启动接收线程，成功启动，将持续在后台运行，
        /// 失败，则直接返回
        /// </summary>
        /// <param name="tmpBuffer"></param>
        private void BackgroundReceiveThread(Object tmpBuffer)
        {
            int tt = -1;

            // The char array has the same length as the byte buffer, so one chunk always fits
            // after conversion.
            byte[] tmp = (byte[])tmpBuffer;
            char[] tmp1 = new char[tmp.Length];

            string strTemp = "";

            try
            {
                // Stops when CleanUp sets Stopped or a read failure sets Error.
                while (_State == TelentState.Running)
                {
                  

                    #region 缓冲区限制
                    // Trims outside the read, for example at the default 2097152 characters it
                    // removes the first 1048577, keeping the newest half.
                    if (strBuffer.Length >= iMaxBufferLength)
                    {
                        strBuffer.Remove(0, iMaxBufferLength / 2 + 1);
                    }
                    #endregion

                    // CleanUp nulls the client, so this exits the loop after teardown.
                    if (_Client == null)
                    {
                        return;
                    }

                    // 清空缓存
                    Array.Clear(tmp1, 0, tmp1.Length);


                    // Read all that is currently available into a buffer
                    tt = _Client.Read(tmp, 0, tmp.Length);

                    if (tt > 0)
                    {
                        // Array.Copy widens each byte to one char with the same code value, so
                        // bytes 0 to 255 map straight to characters with no text decoding.
                        Array.Copy(tmp, 0, tmp1, 0, tt);
                        strTemp = new string(tmp1, 0, tt);

                        lock (this.lockobj)
                        {
                            // Appends under the lock, so a WaitReply match never sees a
                            // half-written chunk.
                            strBuffer.Append(tmp1, 0, tt);
                        }

                        // The text box update is marshalled to the UI thread by OutPutText.
                        OutPutText(strTemp);//同时打印到前台

                        RecordReceiveLog(strTemp, true);//记录此次交互细节
                       
                        // Signals after buffering, printing and logging, so a woken waiter already
                        // finds the chunk in strBuffer.
                        resetEvent.Set();
                    }
                    else if (_State == TelentState.Running)
                    {
                        // Zero bytes means the remote side closed the connection.
                        _State = TelentState.Error;
                    }
                }

            }
            catch (Exception e)
            {
                // Marks the connection failed, so any wait in progress or later returns -1.
                _State = TelentState.Error;
                RecordRunLog("BackgroundReceiveThread\r\n" + e.ToString() + ":" + e.Message);
            }
            finally
            {
                // Always wakes a waiting caller on exit so it can see the new state instead of
                // waiting out its full timeout.
                resetEvent.Set();
            }

            return;
        }

        /// <summary>
        /// 清空所有的打开连接，线程停止，输出关闭
        /// </summary>
        private void CleanUp()
        {
            // Set first, so the receive loop leaves at its next check.
            _State = TelentState.Stopped;


            try
            {
                // We try to shutdown the connect
                if (_Socket != null && _Socket.Connected == true)
                {
                    // Wrapped in an empty catch because the socket may already be closed or reset.
                    _Socket.Shutdown(SocketShutdown.Both);
                }
            }
            catch
            {
            }

            // Close the client
            if (_Client != null)
            {
                // The client was built on the socket, so the socket field is cleared together with
                // it.
                _Client.Close();
                _Client = null;
                _Socket = null;
            }

            // Close the stream
            if (_Stream != null)
            {
                _Stream.Close();
                _Stream = null;
            }

            if (_Writer != null)
            {
                _Writer.Close();
                _Writer = null;
            }

            // Stop the background thread from running, and clean it up
            if (_Thread != null)
            {
                try
                {
                    // Any exception from ending the thread is ignored, and the sleep in finally
                    // still runs.
                    _Thread.Abort();
                }// The thread may have closed, so it will produce
                // an ObjectDisposedException
                catch
                {
                }
                finally
                {
                    // pause to give the thread a chance to close
                    Thread.Sleep(500);
                }
                _Thread = null;
            }
            // Empties the shared buffer, and a final 500 ms sleep follows before the method
            // returns.
            if (strBuffer != null)
            {
                strBuffer.Clear();
                strBuffer.Capacity = 1024 * 16;
            }
            // pause to give the telnet connection to be reused 
            Thread.Sleep(500);
        }

        /// <summary>
        /// 清除缓存，前提：本地命令已经下发
        /// </summary>
        private void ClearBuffer()
        {
            // Uses the same lock as the receive thread's append.
            lock (this.lockobj)
            {
                strBuffer.Clear();
                strBuffer.Capacity = 1024 * 16;
            }
        }
        #endregion

        #region 日志对象

        /// <summary>
        /// 创建发送记录和接收日志，发送日志为runlog,接收记录为runlog
        /// 接收日志和普通的broadcast最大的区别是包括完整的一次主动subscirbe交互过程
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        /// <param name="name"></param>
        private void CreateLog(string host, int port, string name)
        {
            // Logs are created only when logging is on and logPath is not empty; otherwise the
            // Record methods do nothing, because the log fields stay null.
            if (this._isLog)
            {
                if (!string.IsNullOrEmpty(this.logPath))
                {
                    if (this.telnetReceiveLog != null)
                    {
                        // Closes earlier logs first, so a repeat call from StartPort or a
                        // reconnect replaces them.
                        telnetReceiveLog.Close();
                    }
                    if (this.telnetRunLog != null)
                    {
                        telnetRunLog.Close();
                    }
                    //创建接收日志
                    receiveLogName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + _host + "_" + _port + "_" + _localPort + "_" + name + "_Receive";
                    // Names follow timestamp_host_port_localPort_name, ending in _Receive or _Run.
                    runLogName = DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + _host + "_" + _port + "_" + _localPort + "_" + name + "_Run";

                    this.telnetReceiveLog = new PortLog(receiveLogName, "TELNET", logPath);
                    // After construction the name field holds the path reported by PortLog
                    // instead.
                    this.receiveLogName = this.telnetReceiveLog._Path;

                    this.telnetRunLog = new PortLog(runLogName, "TELNET", logPath);
                    this.runLogName = this.telnetRunLog._Path;
                }

            }
        }

        /// <summary>
        /// 记录接收数据到接收日志，必要的时候，可以和正常的命令日志同时时戳
        /// </summary>
        /// <param name="strContent">输出特殊交互界面命令</param>
        /// <param name="line">是否要换行，如果为真，则换行，否则不换行</param>
        private void RecordReceiveLog(string strContent, bool line)
        {
            // Does nothing while the receive log is not open.
            if (telnetReceiveLog != null)
            {
                if (!line)
                {
                    this.telnetReceiveLog.WriteLog(strContent);
                }
                else
                {
                    this.telnetReceiveLog.WriteLogLine(strContent);
                }
            }

        }

        /// <summary>
        /// 记录接收数据到接收日志，必要的时候，可以和正常的命令日志同时时戳
        /// </summary>
        /// <param name="Message">输出数据</param>
        /// <param name="line">是否要换行，如果为真，则换行，否则不换行</param>
        private void RecordReceiveLog(byte[] Message, bool line)
        {
            // Byte form of the receive log write; it does nothing while the log is not open.
            if (telnetReceiveLog != null)
            {
                if (!line)
                {
                    this.telnetReceiveLog.WriteLog(Message);
                }
                else
                {
                    this.telnetReceiveLog.WriteLogLine(Message);
                }
            }
        }

        /// <summary>
        /// 记录发送数据
        /// </summary>
        /// <param name="Message">发送命令</param>
        private void RecordRunLog(byte[] Message)
        {
            // Does nothing while the run log is not open.
            if (telnetRunLog != null)
            {

                this.telnetRunLog.WriteLogLine(Message);

            }
        }

        /// <summary>
        /// 记录发送数据
        /// </summary>
        /// <param name="strContent">发送命令</param>
        private void RecordRunLog(string strContent)
        {
            // Most failures, timeouts and errors in this class go through here, so without a run
            // log they leave no trace except through exceptions.
            if (telnetRunLog != null)
            {
                this.telnetRunLog.WriteLogLine(strContent);

            }
        }
       #endregion

        /// <summary>
        /// 释放非托管资源
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeat calls do nothing until InitializePort clears it again.
            if (!this.disposed)
            {
                try
                {
                    // A failure during teardown is logged rather than thrown, so the logs are
                    // still closed below.
                    CleanUp();
                }
                catch (Exception e)
                {
                    RecordRunLog("Function:Dispose.\r\n" + e.ToString() + ":" + e.Message);
                }
                finally
                {
                    // Logs are closed after CleanUp, so messages written during teardown are kept.
                    if (this.telnetRunLog != null)
                        this.telnetRunLog.Close();
                    if (this.telnetReceiveLog != null)
                        this.telnetReceiveLog.Close();
                    // Set in finally, so even a failed teardown counts as disposed.
                    this.disposed = true;
                }
            }
        }

        /// <summary>
        /// Cleared by InitializePort and set by Dispose(bool).
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Public entry used by Close and by using blocks.
        /// </summary>
        public void Dispose()
        {
            // 必须为true
            Dispose(true);
            // 通知垃圾回收机制不再调用终结器（析构器）
            GC.SuppressFinalize(this);
        }

    }
}
