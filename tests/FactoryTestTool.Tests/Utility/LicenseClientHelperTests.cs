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

        private static string RandomSignature()
        {
            var bytes = new byte[128];
            new Random(7).NextBytes(bytes);
            return Convert.ToBase64String(bytes);
        }

        private static string Wrap(LicenseFileModel file)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(file.JsonSerialize()));
        }

        [Fact]
        public void VerifyLicense_refuses_a_forged_or_altered_licence()
        {
            var forged = Wrap(new LicenseFileModel { SourceData = Info, SignedData = RandomSignature() });

            Assert.ThrowsAny<Exception>(() => LicenseClientHelper.VerifyLicense(forged));
        }

        [Theory]
        [InlineData("not a licence %%")]
        [InlineData("AAECAwQFBgcICQ==")]
        [InlineData("")]
        public void VerifyLicense_refuses_an_unreadable_licence(string licence)
        {
            Assert.ThrowsAny<Exception>(() => LicenseClientHelper.VerifyLicense(licence));
        }

        [Fact]
        public void Signature_check_refuses_a_signature_not_made_by_the_embedded_key()
        {
            Assert.False(new LicenseFileModel { SourceData = Info, SignedData = RandomSignature() }.VerifyData());
        }
    }
}
