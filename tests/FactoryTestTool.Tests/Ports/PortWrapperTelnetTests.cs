using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Torrolor.VELNEVIO.PortWrapper;
using Xunit;

namespace FactoryTestTool.Tests.Ports
{
    public class PortWrapperTelnetTests
    {
        [Fact]
        public void SendsCommandToListenerAndMatchesReply()
        {
            // Port 0 lets the system pick a free port, read back after Start.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // A thread of its own: other test classes may hold the thread pool's threads.
            var server = Task.Factory.StartNew(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    // A telnet server opens with option requests before its prompt.
                    byte[] hello = new byte[] { 255, 253, 1, 255, 251, 3 };
                    stream.Write(hello, 0, hello.Length);
                    byte[] prompt = Encoding.ASCII.GetBytes("uut> ");
                    stream.Write(prompt, 0, prompt.Length);
                    var received = new StringBuilder();
                    var buf = new byte[256];
                    // Reads until a carriage return arrives; a read of 0 means the client closed
                    // first.
                    while (!received.ToString().Contains("\r"))
                    {
                        int n = stream.Read(buf, 0, buf.Length);
                        if (n == 0) break;
                        for (int i = 0; i < n; i++)
                            if (buf[i] < 128) received.Append((char)buf[i]);
                    }
                    string cmd = received.ToString();
                    byte[] reply = Encoding.ASCII.GetBytes(cmd.Contains("get version") ? "version is: V1.2\r\ntest result: pass\r\n" : "unknown\r\n");
                    stream.Write(reply, 0, reply.Length);
                    // Until the wrapper closes: its answers to the option requests may come after the command.
                    try { while (stream.Read(buf, 0, buf.Length) > 0) { } } catch (System.IO.IOException) { }
                    return cmd;
                }
            }, TaskCreationOptions.LongRunning);

            // The wrapper logs into this TextBox; its text is checked below.
            using (var box = new System.Windows.Forms.TextBox())
            {
                var telnet = new TelnetWrapper("127.0.0.1", port, "uut", box, false);
                try
                {
                    Assert.Equal(0, telnet.InitializePort());
                    // The pattern matches the reply's "test result: pass" line.
                    int rc = telnet.SendAndReceive("get version\r", @"result\s*:\s*pass", out string reply, TimeSpan.FromSeconds(5), TimeSpan.Zero, "warm backup");
                    Assert.Equal(0, rc);
                    Assert.Contains("version is: V1.2", reply);
                    Assert.Contains("version is: V1.2", box.Text);
                }
                finally
                {
                    // Closing the wrapper, even on failure, ends the server's final read loop so
                    // its task can finish.
                    telnet.Close();
                    listener.Stop();
                }
            }
            // server.Result is the text the server received before replying.
            Assert.True(server.Wait(5000));
            Assert.Contains("get version\r", server.Result);
        }
    }
}
