using System;
using System.Collections.Generic;
using Torrolor.LANVATRA.ATS.Common;
using Torrolor.LANVATRA.ATS.Model;
using Xunit;

namespace FactoryTestTool.Tests.Ats
{
    public class SfcTests
    {
        /// <summary>
        /// Platform SFC delegate taking (task command, barcode, params) as IDllPlatUI.SFC does.
        /// </summary>
        private static PlatformInput Platform(AtsFixture f, Dictionary<string, string> replies, List<string> calls)
        {
            f.Platform.SFC = (command, barcode, args) =>
            {
                calls.Add(command + " " + barcode);
                // Keys are built as command, one space, barcode, so a reply key must match the
                // casing the SFC sends, e.g. "BOARD01" although the relation reply said "board01".
                return replies.TryGetValue(command + " " + barcode, out string reply) ? reply : "false|not found@";
            };
            return f.Platform;
        }

        [Fact]
        public void GetMac_ChecksTheMacHead()
        {
            var calls = new List<string>();
            var p = Platform(new AtsFixture(), new Dictionary<string, string> { { "MAC SN001", "TRUE|MAC:021122aabbcc@" } }, calls);

            // The SFC replies in lower case and Data comes back upper-cased: "021122aabbcc" gives
            // "021122AABBCC".
            var ok = new SFC().GetMac(p, new SFCGetMacInput { SN = "SN001", MacHead = "021122" });
            Assert.True(ok.Result, ok.Message);
            Assert.Equal("021122AABBCC", ok.Data);

            // "AABBCC" does occur in the MAC, but only at the end, so the head has to match the
            // start of the MAC.
            var wrongHead = new SFC().GetMac(p, new SFCGetMacInput { SN = "SN001", MacHead = "AABBCC" });
            Assert.False(wrongHead.Result);
        }

        [Fact]
        public void GetActiveCode_ReturnsTheCodeAndRejectsNull()
        {
            var calls = new List<string>();
            var replies = new Dictionary<string, string>
            {
                { "ACTIVECODE SN001", "true|ActiveCode:AB12CD34@" },
                { "ACTIVECODE SN002", "true|ActiveCode:null@" },
            };
            var p = Platform(new AtsFixture(), replies, calls);

            var ok = new SFC().GetActiveCode(p, new SFCGetActiveCodeInput { SN = "SN001" });
            Assert.True(ok.Result, ok.Message);
            // The code is lower-cased, so "AB12CD34" becomes "ab12cd34". A literal "null" value
            // counts as a failure, not as a code.
            Assert.Equal("ab12cd34", ok.Data);
            Assert.False(new SFC().GetActiveCode(p, new SFCGetActiveCodeInput { SN = "SN002" }).Result);
        }

        [Fact]
        public void GetLens_WalksRelationsAndClassifiesTheLens()
        {
            var calls = new List<string>();
            var replies = new Dictionary<string, string>
            {
                { "RELATION SN001", "true|part_code:board01@relation" },
                { "LENS BOARD01|4801", "true|Lens:3201E70Q9X@" },
                { "CLASSIFIER 3201E70Q|LENS", "true|targetcode:l4mm@" },
            };
            var p = Platform(new AtsFixture(), replies, calls);

            // With an empty RelationSNList the SN's relations are asked first. The part_code
            // "board01" then gives the LENS query "BOARD01|4801".
            var result = new SFC().GetLens(p, new SFCGetLensInput { SN = "SN001", RelationSNList = new List<string>() });

            Assert.True(result.Result, result.Message);
            var model = (SFCResultModel)result.Data;
            // The classifier is asked with the first eight characters of the lens, "3201E70Q9X"
            // giving "3201E70Q", and its "l4mm" comes back upper-cased.
            Assert.Equal("L4MM", model.Result);
            // The source info keeps the LENS reply prefixed "LENS:" and the classifier reply
            // unchanged.
            Assert.Equal(new[] { "LENS:true|Lens:3201E70Q9X@", "true|targetcode:l4mm@" }, model.SFCSourceInfo);
        }

        [Fact]
        public void GetLens_NoLensFound_Fails()
        {
            var calls = new List<string>();
            // The SFC answers false for the SN itself and "null" for its board.
            var p = Platform(new AtsFixture(), new Dictionary<string, string> { { "LENS BOARD01|4801", "true|lens:null@" } }, calls);

            var result = new SFC().GetLens(p, new SFCGetLensInput { SN = "SN001", RelationSNList = new List<string> { "SN001", "BOARD01" } });

            Assert.False(result.Result);
            // A non-empty RelationSNList skips the RELATION query. Each code is tried on every SN
            // before the next code: first 4801, then 4807.
            Assert.Equal(new[] { "LENS SN001|4801", "LENS BOARD01|4801", "LENS SN001|4807", "LENS BOARD01|4807" }, calls);
        }
    }
}
