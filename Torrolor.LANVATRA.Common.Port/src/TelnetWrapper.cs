/*
 * Wraps a Telnet session over a TCP socket behind a port interface. InitializePort connects,
 * builds the Telnet client, stream and auto-flushing writer, then starts a background thread that
 * reads incoming data into a shared StringBuilder, echoes it to whichever output target the
 * constructor stored and signals an AutoResetEvent. SendCmd clears that buffer and resets the
 * event before writing, and the WaitReply overloads wait on the event, then take and clear the
 * buffer either once output goes quiet or once a regex matches. One lock guards the buffer between
 * the reader thread and callers. CleanUp, reached from Close, Dispose and InitializePort, stops
 * the reader and closes the client, stream and writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Threading;

using Thought.Net.Telnet;
using VELNEVIO.ATSProject.Common.Port;
using PortLog = Torrolor.VELNEVIO.PortWrapper.PortLog;
using VELNEVIO.ATSProject.TPS;

namespace Torrolor.LANVATRA.Common.Port
{
	/// <summary>
	/// telnet 连接封装,处理正则提取以及查看
	/// </summary>
	internal class TelnetWrapper : IDisposable, IDllATSPort
	{
		#region 变量定义区

		/// <summary>
		/// Read by the receive loop on every pass: Open keeps it running, while Error, set on a
		/// zero-length read or an exception, also makes the WaitReply overloads give up.
		/// </summary>
		private TelentState _State = TelentState.Closed;
		private Thought.Net.Telnet.TelnetClient _Client;
		private Socket _Socket;
		private Thought.Net.Telnet.TelnetStream _Stream;
		private StreamWriter _Writer;
		private Thread _Thread;

		//strBuffer和_tmp全局变量化，防止出现循环创建对象导致内存溢出的问题
		private const int _BufferSize = 5000;
		/// <summary>
		/// Single read buffer handed to the receive thread when it starts; each Read fills at most
		/// 5000 bytes of it.
		/// </summary>
		private byte[] _tmp = new byte[_BufferSize];
		/// <summary>
		/// Character cap for strBuffer, 2,097,152 by default; InitializePort(int) replaces it
		/// before connecting.
		/// </summary>
		private int iMaxBufferLength = 1048576 * 2;

		/// <summary>
		/// Set after each received chunk and again when the reader ends, so waiters wake on new
		/// data and also when reading stops; created in InitializePort.
		/// </summary>
		private AutoResetEvent resetEvent;
		// Track whether Dispose has been called.
		private bool disposed = false;
		private PortLog telnetReceiveLog; //记录返回Log
		private PortLog telnetRunLog; //记录运行Log
		/// <summary>
		/// Guards strBuffer, which the receive thread appends to while callers read and clear it.
		/// </summary>
		private object lockobj = new object();
		private string logPath = string.Empty;  //日志路径
		private string receiveLogName = string.Empty;
		private string runLogName = string.Empty;
		//远程主机名称
		private string _host;
		//远程主机端口
		private int _port;
		//本地端口
		private int _localPort;
		//telnet名称
		private string _name;

		/// <summary>
		/// Holds what GetOutPutWinID returned: 1 when an output target exists, -1 when none does.
		/// </summary>
		private int winId;  //输出窗口WID

		//用于存储读取到数据的StringBuilder
		StringBuilder strBuffer = new StringBuilder(16384);
		//主线程UI
		private Dispatcher dispatcher;

		//定义主界面用于输出的结果,都为空是表示模拟
		private TextBox winformTextBox;
		private System.Windows.Controls.TextBox wpfTextBox;

		//委派
		private Action<string, string> OutputFunc;
		//清空函数委派
		private Action<string> ClearFunc;

		#endregion


		/// <summary>
		/// Each constructor only stores the endpoint, the name and one output target; no connection
		/// is made until InitializePort.
		/// </summary>
		public TelnetWrapper( string host, int port, string name, TextBox control)
		{
			_host = host;
			_port = port;
			_name = name;
			winformTextBox = control;
		}

		public TelnetWrapper(string host, int port, string name, System.Windows.Controls.TextBox control, Dispatcher mainDispatcher)
		{
			_host = host;
			_port = port;
			_name = name;
			wpfTextBox = control;
			dispatcher = mainDispatcher;
		}

		public TelnetWrapper(string host, int port, string name, Action<string,string> output, Action<string> clear)
		{
			_host = host;
			_port = port;
			_name = name;
			OutputFunc = output;
			ClearFunc = clear;
		}

		/// <summary>
		/// 日志目录(DllATSPortFactory在isLog为真时设置)
		/// </summary>
		internal string LogPath { set { logPath = value; } }

		public int WinId
		{
			get { return winId; }
			set { winId = value; }
		}
		#region 内部方法区

		/// <summary>
		/// 背景线程,用于接收到达的
		/// </summary>
		/// <param name="tmpBuffer"></param>
		private void BackgroundReceiveThread( object tmpBuffer )
		{
			byte[] tmpRef = tmpBuffer as byte[];
			char[] localBuffer = new char[ tmpRef.Length ];

			try
			{
				// Exits when CleanUp sets the state to Closed or a read sets it to Error.
				while( _State == TelentState.Open )
				{
					//清理溢出的内容
					if( strBuffer.Length >= iMaxBufferLength )
					{
						// Trimming keeps the buffer bounded: with the default cap, once it holds
						// 2,097,152 characters the first 1,048,577 are dropped and the newest data
						// kept.
						strBuffer.Remove( 0, iMaxBufferLength / 2 + 1 );
					}

					if( _Client == null )
						break;
					//读取内容
					Array.Clear( localBuffer, 0, localBuffer.Length );
					int readLength = _Client.Read( tmpRef, 0, tmpRef.Length );
					//如果是大于零的 ,表示true收到内容，否则没收到数据。
					if( readLength > 0 )
					{
						Array.Copy( tmpRef, 0, localBuffer, 0, readLength );
						// Bytes are turned into text without any text encoding, one character per
						// received byte.
						string strMessage = new string( localBuffer, 0, readLength );
						lock( lockobj )
						{
							strBuffer.Append( localBuffer, 0, readLength );
						}

						// Output and logging run outside the lock, so a slow UI does not hold up
						// callers reading the buffer.
						OutPutText( strMessage );
						RecordReceiveLog(strMessage, true);
						// Wakes any WaitReply blocked on the event so it can re-check the buffer.
						resetEvent.Set();
					}
					else if( _State == TelentState.Open )
					{
						// Zero bytes means the remote side closed the connection.
						_State = TelentState.Error;
					}
				}
			}
			catch( Exception ex )
			{
				_State = TelentState.Error;
				RecordRunLog( "BackgroundReceiveThread\r\n" + ex.ToString() + ":" + ex.Message );
			}
			finally
			{
				// Signalled on every exit path so a waiter wakes at once instead of running out
				// its timeout after the reader stops.
				resetEvent.Set();
			}
		}

		public void AppendText(string str)
		{
			if (winformTextBox != null)
			{
				if (winformTextBox.InvokeRequired)
				{
					winformTextBox.BeginInvoke(new Action(() =>
					{
						winformTextBox.AppendText(str);
					}));
				}
				else
				{
					winformTextBox.AppendText(str);
				}
			}
			if (dispatcher != null && wpfTextBox != null)
			{
				// WPF output is queued on the dispatcher and returns at once. WinForms output from
				// a non-UI thread, such as the background receive thread, is queued on the
				// control's own thread.
				dispatcher.BeginInvoke(new Action(() =>
				{
					wpfTextBox.AppendText(str);
				}));
			}

			if (OutputFunc != null)
			{
				OutputFunc(_name, str);
			}
		}

		private void CleanUp()
		{
			// Set first so the receive loop sees Closed and stops before the objects it uses are
			// closed.
			_State = TelentState.Closed;

			try
			{
				if( _Socket != null && _Socket.Connected )
				{
					_Socket.Shutdown( SocketShutdown.Both );
				}
			}
			catch
			{
			}

			if( _Client != null )
			{
				_Client.Close();
				_Client = null;
				// The socket was handed to the client, so its reference is dropped together with
				// the client.
				_Socket = null;
			}

			if( _Stream != null )
			{
				_Stream.Close();
				_Stream = null;
			}

			if( _Writer != null )
			{
				_Writer.Close();
				_Writer = null;
			}

			if( _Thread != null )
			{
				try
				{
					// Ends the reader thread if it is still running; any exception from Abort is
					// ignored, and the sleep gives the thread time to finish.
					_Thread.Abort();
				}
				catch
				{
				}
				Thread.Sleep( 500 );
				_Thread = null;
			}

			if( strBuffer != null )
			{
				strBuffer.Clear();
				// Capacity is reset to the starting 16384 so memory grown by a large reply is
				// released.
				strBuffer.Capacity = 16384;
			}

			//由于CIT应用是启动一个线程，然后使用for循环来调用掉telnet所有接口，如果执行过快的话，可能会导致数据接收不完全的问题， 20151129
			Thread.Sleep( 500 );

		}

		private void ClearBuffer()
		{
			lock( lockobj )
			{
				strBuffer.Clear();
				strBuffer.Capacity = 16384;
			}
		}

		#region IDisposable 成员

		/// <summary>
		/// 释放telnet资源
		/// </summary>
		public void Close()
		{
			Dispose();
		}

		private void CreateLog(string host, int port, string name)
		{
			if (!string.IsNullOrEmpty(logPath))
			{
				if (telnetReceiveLog != null)
				{
					telnetReceiveLog.Close();
				}

				if (telnetRunLog != null)
				{
					telnetRunLog.Close();
				}

				// Names follow timestamp_host_port_localPort_name_Receive (and _Run below), read
				// from the fields, so the local port must be known first.
				receiveLogName = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + _host + "_" + _port.ToString() + "_" + _localPort.ToString() + "_" + name + "_Receive";
				runLogName = System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + _host + "_" + _port.ToString() + "_" + _localPort.ToString() + "_" + name + "_Run";
				telnetReceiveLog = new PortLog(receiveLogName, "TELNET", logPath);
				// Replaced by the path PortLog reports, so the field ends up holding the file
				// location rather than the bare name.
				receiveLogName = telnetReceiveLog._Path;
				telnetRunLog = new PortLog(runLogName, "TELNET", logPath);
				runLogName = telnetRunLog._Path;
			}
		}

		public bool DelOutPut()
		{

			if (winformTextBox != null)
			{
				// The WinForms box is cleared directly on the calling thread, while the WPF box is
				// cleared through the dispatcher.
				winformTextBox.Clear();
			}
			if (dispatcher != null && wpfTextBox != null)
			{
				dispatcher.BeginInvoke(new Action(() =>
				{
					wpfTextBox.Clear();
				}));
			}

			if (ClearFunc != null)
			{
				// The clear callback runs asynchronously, so this method returns true before the
				// clear has happened.
				ClearFunc.BeginInvoke(_name,null,null);
			}
			return true;
		}


		public void Dispose()
		{
			// Dispose of unmanaged resources.
			Dispose(true);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}

		// Dispose(bool disposing) executes in two distinct scenarios.
		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code. Managed and unmanaged resources
		// can be disposed.
		// If disposing equals false, the method has been called by the 
		// runtime from inside the finalizer and you should not reference 
		// other objects. Only unmanaged resources can be disposed.
		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if (!this.disposed)
			{
				try
				{
					// A failure in CleanUp is logged and does not stop the logs from being closed
					// or the object from being marked disposed.
					CleanUp();
				}
				catch (Exception ex)
				{
					RecordRunLog("Function:Dispose.\r\n" + ex.ToString() + ":" + ex.Message);
				}
				finally
				{
					if (telnetRunLog != null)
					{
						telnetRunLog.Close();
					}
					if (telnetReceiveLog != null)
					{
						telnetReceiveLog.Close();
					}
					this.disposed = true;
				}
			}
		}
		#endregion

		/// <summary>
		/// 获取windowid, 如果获取不到， 则 重新调用
		/// </summary>
		/// <param name="telnet"></param>
		/// <returns></returns>
		private int GetOutPutWinID( string telnet )
		{
			// With no output target the header is not written and -1 is returned.
			if (wpfTextBox == null && winformTextBox == null && OutputFunc == null)
			{
				RecordRunLog("Function : GetOutPutWinID.\r\nPlatUI is null.");
				return -1;
			}
			AppendText(string.Format("{0}Telnet{0}", Environment.NewLine));
			return 1;
		}

		/// <summary>
		/// 输出到界面
		/// </summary>
		private void OutPutText( string strOutPut )
		{
			if (wpfTextBox == null && winformTextBox == null && OutputFunc == null)
			{
				RecordRunLog("Function : OutPutText.\r\nPlatUI is null.");
				return;
			}
			AppendText(strOutPut);
		}

		/// <summary>
		/// 记录log用
		/// </summary>
		/// <param name="Message"></param>
		/// <param name="line"></param>
		private void RecordReceiveLog( byte[] Message ,bool line )
		{
			if( telnetReceiveLog != null )
			{
				if( !line )
				{
					telnetReceiveLog.WriteLog( Message );
				}
				else
				{
					telnetReceiveLog.WriteLogLine( Message );
				}
			}
		}

		private void RecordReceiveLog( string strContent, bool line )
		{
			if( telnetReceiveLog != null )
			{
				if( !line )
				{
					telnetReceiveLog.WriteLog( strContent );
				}
				else
				{
					telnetReceiveLog.WriteLogLine( strContent );
				}
			}
		}

		/// <summary>
		/// 记录log用
		/// </summary>
		/// <param name="strContent"></param>
		private void RecordRunLog( string strContent )
		{
			if( telnetRunLog != null )
			{
				telnetRunLog.WriteLogLine( strContent );
			}
		}
		private void RecordRunLog( byte[] Message )
		{
			if( telnetRunLog != null )
			{
				telnetRunLog.WriteLogLine( Message );
			}
		}

		/// <summary>
		/// 发送命令，收到匹配的回复返回，超时返回-1 string.Empty == Expectchar
		/// </summary>
		public int SendAndReceive(string strCmd, string strMatch, out string strReply, TimeSpan timeout, TimeSpan sendCmdDelay, string Expectchar)
		{
			strReply = string.Empty;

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
			
			// Each pass sends the command, then waits for strMatch within timeout; a wait timeout
			// leaves the loop and returns -1.
			do
			{
				//发送命令
				SendCmd(strCmd, sendCmdDelay);
				//接收返回
				if (WaitReply(strMatch, out strReply, timeout) != 0)
					break;

				// Success means a reply that matched strMatch and does not contain Expectchar; a
				// reply that contains it causes a pause and a resend.
				if (strReply.Contains(Expectchar) == false)
					return 0;
				// Pauses for _BufferSize milliseconds, 5000, before the command is sent again.
				System.Threading.Thread.Sleep(_BufferSize);
			}
			while (true);

			// Logs the command together with whatever the buffer held when the wait gave up.
			RecordRunLog(String.Format("{0}\r\n{1}\r\n{2}", strCmd, strBuffer == null ? "strbuffer is null." : strBuffer.ToString(), "Function:SendAndReceive.\r\nWaitReply is timeout!"));
			return -1;
		}

		public int SendCmd( string strCmd, TimeSpan delay )
		{
			if( string.IsNullOrEmpty( strCmd ) )
			{
				RecordRunLog( "Function:SendCmd.\r\nstrCmd IsNullOrEmpty" );
				throw new Exception( "Function:SendCmd.\r\nstrCmd IsNullOrEmpty" );
			}

			lock( lockobj )
			{
				// Clearing the buffer and resetting the event before writing means a later wait
				// only sees data that arrived after this send.
				strBuffer.Clear();
				strBuffer.Capacity = 16384;
			}
			resetEvent.Reset();
			try
			{
				// A zero delay writes the whole string at once; otherwise one character is written
				// per delay, so "ls\r\n" with 50 ms takes about 200 ms.
				if( delay.Ticks == 0 )
				{
					_Writer.Write( strCmd );
				}
				else
				{
					for( int i = 0; i < strCmd.Length; i++ )
					{
						_Writer.Write( strCmd[ i ] );
						//这个必须添加硬延时，因为要模拟真人操作，延时串口在发送的
						//时候，需要比较长的延时才能避免上一条消息没有发送出去，
						//下一条消息就送入发送队列的问题。
						Thread.Sleep( delay );
					}
				}
				return 0;
			}
			catch (Exception ex)
			{
				RecordRunLog("Function:SendCmd.\r\n" + ex.ToString() + ":" + ex.Message);
				throw;
			}
		}

		/// <summary>
		/// 重新创建log
		/// </summary>
		public void StartPort()
		{
			CreateLog(_host, _port, _name);
		}

		/// <summary>
		/// 初始化一个telnet连接
		/// </summary>
		public int InitializePort()
		{
			try
			{
				//把标准 disposed到false
				this.disposed = false;
				//防止反复调用导致资源没有清理
				CleanUp();
				
				//获取VD工具自带的窗口
				WinId = GetOutPutWinID(_name);
				
				// Connects the socket directly so its local endpoint can be read before the Telnet
				// layer wraps it.
				_Socket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
				_Socket.Connect( _host, _port );
				// The local port goes into the connect message and into the log file names.
				_localPort = ((System.Net.IPEndPoint)(_Socket.LocalEndPoint)).Port;
				this.OutPutText("connect host:" + _host + ",port is :" + _port.ToString() + ",local Port is:" + _localPort.ToString());
				_Client = new TelnetClient( _Socket );
				_Stream = new TelnetStream( _Client );
				_Writer = new StreamWriter( _Stream );
				// Logs are created only after the connection, because their names include the
				// local port.
				CreateLog(_host, _port, _name);
			}
			catch( Exception )
			{
				//连接异常 清理旧的连接
				CleanUp();

				//抛出异常
				throw;
			}

			// AutoFlush sends each Write straight to the stream without a separate Flush.
			_Writer.AutoFlush = true;
			resetEvent = new AutoResetEvent( false );

			_Thread = new Thread( BackgroundReceiveThread );
			_Thread.IsBackground = true;
			
			// The state must be Open before the thread starts, or the receive loop would exit at
			// once.
			_State = TelentState.Open;
			_Thread.Start( _tmp );
			return 0;
		}

		public int InitializePort( int iBufferLength  )
		{
			// The argument counts units of 1,048,576 characters, so 4 gives a cap of 4,194,304.
			iMaxBufferLength = 1048576 * iBufferLength;
			return InitializePort();
		}

		/// <summary>
		/// 等待回复，受限制特使用，不是特殊限制，完全可以用相应的 WaitReply（strReq)
		/// </summary>
		public int WaitReply( out string strReply, TimeSpan timeout )
		{
			strReply = string.Empty;

			// Fails if no data arrives within timeout or the connection is already in Error.
			if( resetEvent.WaitOne( timeout ) == false || _State == TelentState.Error )
			{
				RecordRunLog( "Function:WaitReply.\r\nWaitOne is timeout!" );
				return -1;
			}
			// Keeps absorbing signals until none arrives for 300 ms, so the reply is taken only
			// once the output has gone quiet.
			do {} while( resetEvent.WaitOne( 300 ) );

			lock( lockobj )
			{
				if( strBuffer != null )
				{
					// Takes the whole buffer as the reply and empties it, so a second call only
					// returns newer data.
					strReply = strBuffer.ToString( 0, strBuffer.Length );

					strBuffer.Clear();
					strBuffer.Capacity = 16384;
				}
			}
			return 0;
		}

		/// <summary>
		/// 等待匹配内容
		/// </summary>
		public int WaitReply( string strMatch, out string strReply, TimeSpan timeout )
		{
			strReply = string.Empty;
			DateTime tsbegin = System.DateTime.Now;
			TimeSpan tsBegin = new TimeSpan( tsbegin.Ticks );
			TimeSpan tsSpend = new TimeSpan( 0 );

			try
			{
				int iTimeoutCheck;
				do
				{
					lock( lockobj )
					{
						// The regex is built on every pass and matched against everything received
						// since the last clear, so a match can span several chunks.
						if( strBuffer != null && new Regex( strMatch ).IsMatch( strBuffer.ToString() ) )
						{
							strReply = strBuffer.ToString( 0, strBuffer.Length );

							strBuffer.Clear();
							strBuffer.Capacity = 16384;

							return 0;
						}

						tsbegin = System.DateTime.Now;
						TimeSpan tsEnd = new TimeSpan( tsbegin.Ticks );
						// Elapsed time is measured from the start of the call, so waits spread
						// over several passes share one timeout.
						tsSpend = tsEnd.Subtract( tsBegin ).Duration();

						if( tsSpend.TotalMilliseconds > timeout.TotalMilliseconds )
						{
							RecordRunLog( "Function:WaitReply.\r\n tsSpend.TotalMilliseconds > timeout.TotalMilliseconds! WaitReply is timeout!\r\nYou can modify the timeout and try again." );
							return -1;
						}
					}

					// The next wait gets only the time left: with a 3000 ms timeout and 1200 ms
					// spent, it waits at most 1800 ms.
					iTimeoutCheck = ( int )( timeout.TotalMilliseconds - tsSpend.TotalMilliseconds );
				}
				while( resetEvent.WaitOne( iTimeoutCheck ) && _State != TelentState.Error );
				// Reached when the event wait runs out without a new chunk, or the state turns to
				// Error after one arrives.
				RecordRunLog( "Function:WaitReply.\r\n _Event.Waitone is timeout!" );
			}
			catch( Exception ex )
			{
				RecordRunLog( "Function:WaitReply.\r\n" + ex.ToString() + ":" + ex.Message );
				throw ex;
			}

			return -1;
		}
		#endregion

		#region IDllATSPort Members


		public bool ZipAndUpload()
		{
			// Returns true without doing any work.
			return true;
		}

		#endregion
	}
}
