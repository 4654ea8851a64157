using Torrolor.LANVATRA.ATS.Common;
using Xunit;

namespace FactoryTestTool.Tests.Ats
{
    public class HelperTests
    {
        [Fact]
        public void EnterEquipmentMode_FromRootShell_HidesBoxAndWaitsForTestOk()
        {
            var f = new AtsFixture();
            // The first "\r" probe finds no "ment" prompt; after TEST_OK the second one does.
            var port = AtsFixture.Port(
                AtsFixture.Reply("\r", "#", "equipment>"),
                AtsFixture.Reply("\r\r", "root@uut:~#"),
                AtsFixture.Reply("_hide box\r", "...EQUIPMENT_TEST_OK"));

            // A successful entry saves no sub-item at all.
            Assert.True(new Helper().EnterEquipmentMode(f.Platform, port));
            Assert.Empty(f.SubItems);
        }

        [Fact]
        public void EnterEquipmentMode_WithoutTestOk_SavesFailAndReturnsFalse()
        {
            var f = new AtsFixture();
            var port = AtsFixture.Port(
                AtsFixture.Reply("\r", "#"),
                AtsFixture.Reply("\r\r", "root@uut:~#"),
                AtsFixture.Reply("_hide box\r", "boot failed"));

            Assert.False(new Helper().EnterEquipmentMode(f.Platform, port));
            // On failure exactly one sub-item is saved, and it carries the missing keyword.
            Assert.Equal(new[] { "FAIL:Get testUnit mode test:Find keyword(TEST_OK) error" }, f.SubItems);
        }

        [Fact]
        public void SendCmdAndMatch_PassReply_ReturnsTrueWithReply()
        {
            var f = new AtsFixture();
            // A reply counts as a pass by its "test result: pass" line. The "$$" ends the reply.
            var port = AtsFixture.Port(AtsFixture.Reply("test led\r", "led ok\r\ntest result: pass\r\n$$"));

            var result = new Helper().SendCmdAndMatch(f.Platform, port.UUTCmdPort, "test led\r", "LED");
            Assert.True(result.Result);
            Assert.Contains("led ok", (string)result.Data);

            // The same command with a "fail" result must return false and save a FAIL sub-item
            // named by the given item name.
            var failPort = AtsFixture.Port(AtsFixture.Reply("test led\r", "@led broken\r\ntest result: fail\r\n$$"));
            Assert.False(new Helper().SendCmdAndMatch(f.Platform, failPort.UUTCmdPort, "test led\r", "LED").Result);
            Assert.Contains("FAIL:LED:Find 'pass' Error", f.SubItems);
        }
    }
}
