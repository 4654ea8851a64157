// Stands in for Thought.Net.Telnet (TelnetClient/TelnetStream), a telnet library no registry serves.
// Only the members the port wrappers (018, 024) call: TelnetClient(Socket), Read, Write, Close,
// and TelnetStream over a client. Option negotiation is refused (DO -> WONT, WILL -> DONT).
using System;
using System.IO;
using System.Net.Sockets;

namespace Thought.Net.Telnet
{
	public class TelnetClient
	{
		private const byte IAC = 255, DONT = 254, DO = 253, WONT = 252, WILL = 251, SB = 250, SE = 240;

		private readonly Socket _socket;
		private readonly byte[] _raw = new byte[4096];
		private readonly object _writeLock = new object();

		public TelnetClient(Socket socket)
		{
			_socket = socket ?? throw new ArgumentNullException(nameof(socket));
		}

		/// <summary>
		/// Reads data bytes, dropping telnet commands and answering option requests. Blocks until at
		/// least one data byte arrives; a closed connection throws IOException.
		/// </summary>
		public int Read(byte[] buffer, int offset, int count)
		{
			while (true)
			{
				int n = _socket.Receive(_raw, 0, Math.Min(count, _raw.Length), SocketFlags.None);
				if (n == 0)
					throw new IOException("The telnet connection was closed by the remote host.");
				int outLen = 0;
				for (int i = 0; i < n; i++)
				{
					byte b = _raw[i];
					if (b != IAC)
					{
						buffer[offset + outLen++] = b;
						continue;
					}
					byte cmd = ReadAt(ref i, n);
					if (cmd == IAC)
					{
						buffer[offset + outLen++] = IAC;
					}
					else if (cmd == DO || cmd == DONT || cmd == WILL || cmd == WONT)
					{
						byte option = ReadAt(ref i, n);
						if (cmd == DO) Send(new byte[] { IAC, WONT, option });
						else if (cmd == WILL) Send(new byte[] { IAC, DONT, option });
					}
					else if (cmd == SB)
					{
						// Skip the sub-negotiation up to IAC SE.
						byte prev = 0, cur;
						while (!((cur = ReadAt(ref i, n)) == SE && prev == IAC)) prev = cur;
					}
				}
				if (outLen > 0)
					return outLen;
			}
		}

		/// <summary>
		/// Next byte of the current chunk, or the next byte from the socket when a command is split.
		/// </summary>
		private byte ReadAt(ref int i, int n)
		{
			if (i + 1 < n)
				return _raw[++i];
			byte[] one = new byte[1];
			if (_socket.Receive(one, 0, 1, SocketFlags.None) == 0)
				throw new IOException("The telnet connection was closed by the remote host.");
			return one[0];
		}

		/// <summary>
		/// Sends data bytes, doubling IAC as telnet requires.
		/// </summary>
		public void Write(byte[] buffer, int offset, int count)
		{
			var ms = new MemoryStream(count + 8);
			for (int i = offset; i < offset + count; i++)
			{
				ms.WriteByte(buffer[i]);
				if (buffer[i] == IAC) ms.WriteByte(IAC);
			}
			Send(ms.ToArray());
		}

		private void Send(byte[] data)
		{
			lock (_writeLock)
			{
				int sent = 0;
				while (sent < data.Length)
					sent += _socket.Send(data, sent, data.Length - sent, SocketFlags.None);
			}
		}

		public void Close()
		{
			try { _socket.Close(); } catch (ObjectDisposedException) { }
		}
	}

	/// <summary>
	/// A Stream over a TelnetClient, for StreamWriter/StreamReader use.
	/// </summary>
	public class TelnetStream : Stream
	{
		private readonly TelnetClient _client;

		public TelnetStream(TelnetClient client)
		{
			_client = client ?? throw new ArgumentNullException(nameof(client));
		}

		public override bool CanRead => true;
		public override bool CanSeek => false;
		public override bool CanWrite => true;
		public override long Length => throw new NotSupportedException();
		public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		public override void Flush() { }
		public override int Read(byte[] buffer, int offset, int count) => _client.Read(buffer, offset, count);
		public override void Write(byte[] buffer, int offset, int count) => _client.Write(buffer, offset, count);
		public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
		public override void SetLength(long value) => throw new NotSupportedException();
	}
}
