using System;
using System.Text;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Models;
using Xunit;

namespace FactoryTestTool.Tests.Utility
{
    public class LicenseClientHelperTests
    {
        private const string Info = "{\"ExpiringDate\":\"2099-12-31T00:00:00\",\"ComputerID\":\"FF\",\"APPId\":\"FF\"}";

        /// <summary>
        /// The fixed seed gives the same 128 bytes on every run, so a failure can be repeated.
        /// </summary>
        private static string RandomSignature()
        {
            var bytes = new byte[128];
            new Random(7).NextBytes(bytes);
            return Convert.ToBase64String(bytes);
        }

        [Fact]
        public void VerifyLicense_refuses_text_that_is_not_base64_at_the_decode_step()
        {
            // The first step, SecurityHelper.DecodeBase64: a FormatException, before any decryption (CryptographicException).
            var refused = Assert.Throws<FormatException>(() => LicenseClientHelper.VerifyLicense("not a licence %%"));

            // The text comes from Convert's base-64 FormatException.
            Assert.Contains("Base-64", refused.Message);
        }

        [Fact]
        public void Signature_check_refuses_a_signature_not_made_by_the_embedded_key()
        {
            Assert.False(new LicenseFileModel { SourceData = Info, SignedData = RandomSignature() }.VerifyData());
        }
    }
}
