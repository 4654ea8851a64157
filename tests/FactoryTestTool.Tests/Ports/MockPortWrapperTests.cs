using System;
using System.Collections.Generic;
using Torrolor.LANVATRA.Common.Port;
using Xunit;

namespace FactoryTestTool.Tests.Ports
{
    public class MockPortWrapperTests
    {
        [Fact]
        public void AnswersByExactTextAndByRegex()
        {
            var port = new MockPortWrapper("uut", new List<MockPortData>
            {
                new MockPortData { SendMessage = "version\r", Receives = { "ver 1.0" } },
                new MockPortData { RegexString = @"^set mac \S+", Receives = { "mac ok", "mac again" } },
            });

            // 0 means the reply matched the pattern, -1 that it did not.
            Assert.Equal(0, port.SendAndReceive("version\r", @"ver\s+[\d.]+", out string reply, TimeSpan.FromSeconds(1), TimeSpan.Zero, "warm backup"));
            Assert.Equal("ver 1.0", reply);

            Assert.Equal(0, port.SendAndReceive("set mac 00:11", "ok", out reply, TimeSpan.FromSeconds(1), TimeSpan.Zero, "warm backup"));
            Assert.Equal("mac ok", reply);
            // Replies of one entry are given in turn.
            Assert.Equal(-1, port.SendAndReceive("set mac 00:12", "ok", out reply, TimeSpan.FromSeconds(1), TimeSpan.Zero, "warm backup"));
            Assert.Equal("mac again", reply);

            // No entry takes the command: empty reply, no match.
            Assert.Equal(-1, port.SendAndReceive("version", "ver", out reply, TimeSpan.FromSeconds(1), TimeSpan.Zero, "warm backup"));
            Assert.Equal(string.Empty, reply);
        }
    }
}
