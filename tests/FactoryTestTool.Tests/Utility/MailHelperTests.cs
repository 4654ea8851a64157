using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Models;
using Xunit;

namespace FactoryTestTool.Tests.Utility
{
    /// <summary>MailHelper's network path against a mail server on 127.0.0.1:25, its fixed port (needs root).</summary>
    public class MailHelperTests
    {
        [Fact]
        public void PostEmailsAsksForTlsBeforeItLogsInOrSends()
        {
            var listener = new TcpListener(IPAddress.Loopback, 25);
            listener.Start();
            var server = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var reader = new StreamReader(client.GetStream());
                    var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                    writer.WriteLine("220 mail ready");
                    reader.ReadLine();
                    writer.WriteLine("250-mail\r\n250-STARTTLS\r\n250 AUTH LOGIN PLAIN");
                    return reader.ReadLine();
                }
            });
            try
            {
                MailHelper.Instance.Init(false, "tester@example.com", "secret", "127.0.0.1", null);
                var mail = new MailEntity { RecipientArry = new List<string> { "line@example.com" }, MailTitle = "t", MailBody = "b" };
                Assert.ThrowsAny<Exception>(() => MailHelper.Instance.PostEmails(mail));
                Assert.Equal("STARTTLS", server.Result);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
