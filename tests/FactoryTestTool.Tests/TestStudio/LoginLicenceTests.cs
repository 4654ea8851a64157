using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Models;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Xunit;

namespace FactoryTestTool.Tests.TestStudio
{
    public class LoginLicenceTests
    {
        [Fact]
        public void LoginLicenceCheckRefusesAForgedLicenceAtDecryption()
        {
            // CheckLicense itself needs WPF (its renewal prompt); its Check step is what refuses, and
            // CheckLicense turns the exception into its "授权文件解析异常" reply.
            var signature = new byte[128];
            new Random(7).NextBytes(signature);
            var forged = new LicenseFileModel
            {
                SourceData = "{\"ExpiringDate\":\"2099-12-31T00:00:00\",\"ComputerID\":\"FF\",\"APPId\":\"FF\"}",
                SignedData = Convert.ToBase64String(signature),
            };
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, Convert.ToBase64String(Encoding.UTF8.GetBytes(forged.JsonSerialize())));

                // No key is in the program, so VerifyLicense stops every licence at SecurityHelper.SDecryptString,
                // before the signature, expiry, computer and product checks.
                var refused = Assert.Throws<CryptographicException>(() => Singleton<LoginLicenseHelper>.Instance.Check(file));
                Assert.Equal("无法解密：对称密钥不可用", refused.Message);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
