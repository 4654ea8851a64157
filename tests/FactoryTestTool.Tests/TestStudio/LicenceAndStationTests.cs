using System;
using System.IO;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.TestUnits.GlobalManagement;
using Xunit;

namespace FactoryTestTool.Tests.TestStudio
{
    public class LicenceAndStationTests
    {
        [Fact]
        public void LoginLicenceCheckRefusesAFileThatIsNoLicence()
        {
            // CheckLicense itself needs WPF (its renewal prompt); its Check step is what refuses.
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "bm90IGEgbGljZW5jZQ==");
                // Refused either by a false result or by the exception CheckLicense turns into one.
                Tuple<bool, Torrolor.LANVATRA.Frame.Utility.Models.LicenseInfoModel, string> result = null;
                try { result = Singleton<LoginLicenseHelper>.Instance.Check(file); }
                catch (Exception) { }
                Assert.True(result == null || !result.Item1);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void StationHelpersShareOneGlobalPerMagnetId()
        {
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString();
            Global first = new FunctionHelper(a).GlobalInstance;
            first.TaskCode = "T-1";
            Assert.Same(first, new FunctionHelper(a).GlobalInstance);
            Assert.NotSame(first, new FunctionHelper(b).GlobalInstance);
            Assert.Equal(string.Empty, new FunctionHelper(b).GlobalInstance.TaskCode);
        }
    }
}
