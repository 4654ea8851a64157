using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Renci.SshNet;
using VELNEVIO.ATSProject.Common.Port;

namespace Torrolor.LANVATRA.Common.Port
{
	/// <summary>
	/// ssh 连接封装(SSH.NET的shell通道)，与TelnetWrapper同样的发送、等待和正则匹配，输出走回调
	/// </summary>
	internal class SshWrapper : IDisposable, IDllATSPort
	{
		private const int _BufferSize = 5000;
		private readonly string _host;
		private readonly int _port;
		private readonly string _name;
		private readonly string _userName;
		private readonly string _password;
		private readonly Action<string, string> OutputFunc;
		private readonly Action<string> ClearFunc;

		private SshClient _Client;
		private ShellStream _Stream;
		private Thread _Thread;
		private volatile TelentState _State = TelentState.Closed;
		private AutoResetEvent resetEvent = new AutoResetEvent(false);
		private readonly object lockobj = new object();
		private StringBuilder strBuffer = new StringBuilder(16384);
		private int iMaxBufferLength = 1048576 * 2;

		public SshWrapper(string host, int port, string name, string userName, string password, Action<string, string> output, Action<string> clear)
		{
			_host = host;
			_port = port;
			_name = name;
			_userName = userName;
			_password = password;
			OutputFunc = output;
			ClearFunc = clear;
		}

		public int InitializePort()
		{
			try
			{
				CleanUp();
				AppendText(string.Format("{0}SSH{0}", Environment.NewLine));
				_Client = new SshClient(_host, _port, _userName, _password);
				_Client.Connect();
				// A vt100 terminal of 200 columns by 48 rows; the last argument is the stream
				// buffer size.
				_Stream = _Client.CreateShellStream("vt100", 200, 48, 800, 600, 16384);
				AppendText("connect host:" + _host + ",port is :" + _port.ToString());
			}
			catch (Exception)
			{
				CleanUp();
				throw;
			}
			// State must be Open before the thread starts, otherwise the receive loop exits on its
			// first check.
			resetEvent = new AutoResetEvent(false);
			_State = TelentState.Open;
			_Thread = new Thread(BackgroundReceiveThread) { IsBackground = true };
			_Thread.Start();
			return 0;
		}

		public int InitializePort(int iBufferLength)
		{
			iMaxBufferLength = 1048576 * iBufferLength;
			return InitializePort();
		}

		private void BackgroundReceiveThread()
		{
			byte[] tmp = new byte[_BufferSize];
			// The decoder keeps an incomplete multi-byte UTF-8 sequence from one read and finishes
			// it on the next, so a character split across two reads is not lost.
			Decoder decoder = Encoding.UTF8.GetDecoder();
			// Sized by GetMaxCharCount so the decoded output of one full read always fits.
			char[] chars = new char[Encoding.UTF8.GetMaxCharCount(tmp.Length)];
			try
			{
				while (_State == TelentState.Open && _Stream != null)
				{
					int readLength = _Stream.Read(tmp, 0, tmp.Length);
					if (readLength <= 0)
						break;
					int charCount = decoder.GetChars(tmp, 0, readLength, chars, 0);
					lock (lockobj)
					{
						// At the cap the oldest half plus one is dropped; with the default 2097152
						// this keeps 1048575 chars.
						if (strBuffer.Length >= iMaxBufferLength)
							strBuffer.Remove(0, iMaxBufferLength / 2 + 1);
						strBuffer.Append(chars, 0, charCount);
					}
					AppendText(new string(chars, 0, charCount));
					resetEvent.Set();
				}
			}
			catch (Exception)
			{
				// Only Open becomes Error, so a Closed state set by CleanUp is kept when the read
				// fails because the stream was disposed.
				if (_State == TelentState.Open)
					_State = TelentState.Error;
			}
			finally
			{
				resetEvent.Set();
			}
		}

		private void AppendText(string str)
		{
			OutputFunc?.Invoke(_name, str);
		}

		private void CleanUp()
		{
			_State = TelentState.Closed;
			if (_Stream != null)
			{
				try { _Stream.Dispose(); } catch { }
				_Stream = null;
			}
			if (_Client != null)
			{
				try { _Client.Disconnect(); } catch { }
				_Client.Dispose();
				_Client = null;
			}
			_Thread = null;
			lock (lockobj)
			{
				strBuffer.Clear();
			}
		}

		public void Close()
		{
			Dispose();
		}

		public void Dispose()
		{
			CleanUp();
			GC.SuppressFinalize(this);
		}

		public bool DelOutPut()
		{
			ClearFunc?.BeginInvoke(_name, null, null);
			return true;
		}

		public int SendAndReceive(string strCmd, string strMatch, out string strReply, TimeSpan timeout, TimeSpan sendCmdDelay, string Expectchar)
		{
			strReply = string.Empty;
			if (string.IsNullOrEmpty(strCmd))
				throw new Exception("Function:SendAndReceive.\r\nstrCmd IsNullOrEmpty");
			if (string.IsNullOrEmpty(strMatch))
				throw new Exception("Function:SendAndReceive.\r\nstrMatch IsNullOrEmpty");
			if (string.IsNullOrEmpty(Expectchar))
				throw new Exception("Function:SendAndReceive.\r\nExpectchar IsNullOrEmpty");
			// A matched reply that contains Expectchar causes a resend after a 5000 ms pause, with
			// no limit; only a failed wait ends the loop, with -1.
			while (true)
			{
				SendCmd(strCmd, sendCmdDelay);
				if (WaitReply(strMatch, out strReply, timeout) != 0)
					return -1;
				if (!strReply.Contains(Expectchar))
					return 0;
				Thread.Sleep(_BufferSize);
			}
		}

		public int SendCmd(string strCmd, TimeSpan delay)
		{
			if (string.IsNullOrEmpty(strCmd))
				throw new Exception("Function:SendCmd.\r\nstrCmd IsNullOrEmpty");
			lock (lockobj)
			{
				strBuffer.Clear();
				strBuffer.Capacity = 16384;
			}
			resetEvent.Reset();
			if (delay.Ticks == 0)
			{
				_Stream.Write(strCmd);
				_Stream.Flush();
			}
			else
			{
				foreach (char c in strCmd)
				{
					_Stream.Write(c.ToString());
					_Stream.Flush();
					Thread.Sleep(delay);
				}
			}
			return 0;
		}

		public void StartPort()
		{
		}

		public int WaitReply(out string strReply, TimeSpan timeout)
		{
			strReply = string.Empty;
			if (!resetEvent.WaitOne(timeout) || _State == TelentState.Error)
				return -1;
			while (resetEvent.WaitOne(300)) ;
			lock (lockobj)
			{
				strReply = strBuffer.ToString();
				strBuffer.Clear();
			}
			return 0;
		}

		public int WaitReply(string strMatch, out string strReply, TimeSpan timeout)
		{
			strReply = string.Empty;
			DateTime begin = DateTime.Now;
			Regex regex = new Regex(strMatch);
			while (true)
			{
				lock (lockobj)
				{
					if (regex.IsMatch(strBuffer.ToString()))
					{
						strReply = strBuffer.ToString();
						strBuffer.Clear();
						return 0;
					}
				}
				// Time left for the next wait; a 10000 ms timeout with 4000 ms spent waits at most
				// 6000 ms more.
				int left = (int)(timeout - (DateTime.Now - begin)).TotalMilliseconds;
				if (left <= 0 || !resetEvent.WaitOne(left) || _State == TelentState.Error)
					return -1;
			}
		}

		public bool ZipAndUpload()
		{
			return true;
		}
	}
}
