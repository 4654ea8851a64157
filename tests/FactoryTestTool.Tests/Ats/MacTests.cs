using System.Collections.Generic;
using Torrolor.LANVATRA.ATS.Model;
using Torrolor.LANVATRA.ATS.TestUnit;
using Xunit;

namespace FactoryTestTool.Tests.Ats
{
    public class MacTests
    {
        private static DeviceCommunicationInput Uut(string macReadBack)
        {
            return AtsFixture.Port(
                AtsFixture.Reply("\r", "equipment>"),
                AtsFixture.Reply("test ethernet set mac 02:11:22:AA:BB:CC\r", "set mac is: 02:11:22:AA:BB:CC\r\ntest result: pass\r\n$$"),
                AtsFixture.Reply("test ethernet get mac\r", "mac is: " + macReadBack + "\r\ntest result: pass\r\n$$"));
        }

        private static List<Item> Table()
        {
            // The key is upper case here, while the XML test looks one up through a lower-case
            // key.
            return new List<Item> { new Item { key = "MAC", value = "021122AABBCC" } };
        }

        [Fact]
        public void WritesAndReadsBackTheMac()
        {
            var f = new AtsFixture();
            // The read-back is lower case and still passes, so the comparison must ignore case.
            // Sub-items show the MAC as upper-case hex without colons.
            var result = new CreateMacBasic().CreateMac().MacTestFun(f.Platform, Uut("02:11:22:aa:bb:cc"), Table());

            Assert.True(result.Result, result.Message);
            Assert.Contains("SUCCESS:Write to UUT:021122AABBCC", f.SubItems);
            Assert.Contains("SUCCESS:021122AABBCC", f.SubItems);
        }

        [Fact]
        public void FailsWhenTheReadBackMacDiffers()
        {
            var f = new AtsFixture();
            // Only the last byte differs (cc against cd); the FAIL sub-item shows the read-back
            // value.
            var result = new Mac().MacTestFun(f.Platform, Uut("02:11:22:aa:bb:cd"), Table());

            Assert.False(result.Result);
            Assert.Contains("FAIL:021122AABBCD", f.SubItems);
        }

        [Fact]
        public void FailsWhenTheTableHasNoMac()
        {
            var f = new AtsFixture();
            var result = new Mac().MacTestFun(f.Platform, Uut("02:11:22:aa:bb:cc"), new List<Item>());

            Assert.False(result.Result);
            // With no MAC in the table, this failure is the only sub-item saved, so nothing is
            // sent to the unit's MAC commands.
            Assert.Equal(new[] { "FAIL:MAC地址为空。" }, f.SubItems);
        }
    }
}
