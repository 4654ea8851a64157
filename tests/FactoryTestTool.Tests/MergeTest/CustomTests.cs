using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using CameraStandIn;
using ZipSecurityHelper = CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions.ZipSecurityHelper;
using CommonModuleCustomTool.Plugin.MergeTest;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.TestUnits;
using Newtonsoft.Json.Linq;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.Utility;
using Xunit;

namespace FactoryTestTool.Tests.MergeTest
{
    /// <summary>
    /// 015 customisation: the customised file CreateCustomFile writes (through the encryption stand-in) and the
    /// automatic custom unit importing it into a camera (the camera stand-in on 127.0.0.1).
    /// </summary>
    [Collection("MergeTemp")]
    public class CustomTests
    {
        // The station's password as the operator sets it for this camera: the default device password that the
        // capability reads (SWFuncSet's built-in account) also use.
        private const string Password = "<device-password>";
        private const string CustomizeCfg = "/LAPI/V1.0/System/Private/CustomizeCfg";
        private const string Capabilities = "/LAPI/V1.0/System/Customized/Capabilities";
        private const string FactoryReset = "/LAPI/V1.0/System/FactoryReset";

        private static string TempFile(string name) => Path.Combine(PathConstants.UserDataPath, "Temp", name);

        private static Global Station(string id)
        {
            var station = MergeStation.Create(id);
            station.Password = Password;
            var m = station.ManuinfoModel;
            m.DeviceName = "CAM-X";
            m.VendorName = "ACME";
            m.TimeZone = "GMT+08:00";
            m.UserName = "operator";
            m.Password = "secret";
            return station;
        }

        [Fact]
        public void CustomFileHoldsTheChosenSettingsAndIsTheEncryptedTempXml()
        {
            var station = Station("custom-file-" + Guid.NewGuid().ToString("N"));
            Assert.True(InjectHelper.GetInstance<CustomHelper>(station.MagnetID).CreateCustomFile());

            // The sections stand side by side after the declaration (the ROOT wrapper is taken out).
            string xml = File.ReadAllText(TempFile("temp.xml"));
            Assert.DoesNotContain("<ROOT>", xml);
            // Wrapped in <r> because, with ROOT removed, the sections are several top-level
            // elements. Cutting at "?>" assumes temp.xml starts with a declaration.
            var doc = XDocument.Parse("<r>" + xml.Substring(xml.IndexOf("?>") + 2) + "</r>");
            var cfg = doc.Root.Element("CustomerCfg");
            Assert.Equal("CAM-X", (string)cfg.Element("ManuInfo").Element("DeviceName").Element("Device1").Element("ChangeName"));
            Assert.Equal("ACME", (string)cfg.Element("ManuInfo").Element("VendorName"));
            Assert.Equal("GMT+08:00", (string)cfg.Element("Zone"));
            var basic = doc.Root.Element("CustomerCfg1");
            Assert.Equal("operator", (string)basic.Element("UserName").Element("Value"));
            string passwd = (string)basic.Element("Passwd").Element("Value");
            Assert.False(string.IsNullOrEmpty(passwd));
            // The password is present but not stored as the operator typed it.
            Assert.NotEqual("secret", passwd);

            // customized.xml is temp.xml encrypted: decrypting gives the same bytes back.
            Assert.NotEqual(File.ReadAllBytes(TempFile("temp.xml")), File.ReadAllBytes(TempFile("customized.xml")));
            // Init must run before DecryptFile.
            var algo = new ZipSecurityHelper.AlgoZipFunc64();
            algo.Init();
            string back = Path.Combine(Path.GetTempPath(), "customized-" + Guid.NewGuid().ToString("N") + ".xml");
            algo.DecryptFile(TempFile("customized.xml"), back);
            Assert.Equal(File.ReadAllBytes(TempFile("temp.xml")), File.ReadAllBytes(back));
        }

        private static CameraServer StartCamera(string serial)
        {
            var camera = Loopback.StartCamera("admin", Password, new JObject { ["SerialNumber"] = serial, ["PrototypeName"] = "IPC-PROTO", ["DeviceName"] = "IPC-T", ["FirmwareVersion"] = "V9" },
                new[] { "/LAPI/V1.0/System/DeviceInfo", "/LAPI/V1.0/System/Customized/Clear", CustomizeCfg, Capabilities, FactoryReset });
            string message;
            // Seeds ODMVersion and IsSupportAlarmAudio "0" before the unit reads the capabilities.
            WebApiFunc.Request("http://" + camera.Address + Capabilities, "admin", Password, "PUT",
                new JObject { ["ODMVersion"] = "1.1,2.1,4.0", ["IsSupportAlarmAudio"] = "0" }.ToString(), "application/json", out message);
            return camera;
        }

        private static string Read(CameraServer camera, string path)
        {
            string message;
            // Body and message are joined, so the checks see the content whether or not the
            // request succeeded.
            return WebApiFunc.Request("http://" + camera.Address + path, "admin", Password, "GET", "", "application/json", out message) + message;
        }

        private static bool RunCustomUnit(Global station, CameraServer camera, string serial)
        {
            // The MAC ends with the serial's last two characters, e.g. "...02" gives
            // "02:00:00:00:00:02".
            var uut = new UUTControler(camera.Address, 80, "IPC-T", serial, "02:00:00:00:00:" + serial.Substring(18));
            station.UUTControlerList.Add(uut);
            // The unit id is the list count after the add, so ids start at 1 and match the index
            // used for the MAC.
            station.UUTIdAndMacDic[station.UUTControlerList.Count] = uut.Mac;
            var unit = new TestUnit_Custom();
            typeof(TestUnit).GetProperty("UUTId").SetValue(unit, station.UUTControlerList.Count);
            typeof(TestUnit).GetProperty("MagnetID").SetValue(unit, station.MagnetID);
            return unit.Start();
        }

        [Fact]
        public void CustomUnitImportsTheCustomFileAndResetsOnlyFactoryCameras()
        {
            var station = Station("custom-unit-" + Guid.NewGuid().ToString("N"));
            station.IsImportCustomFile = true;
            station.CurrentCfgSequenceName = "无测试";
            Assert.True(InjectHelper.GetInstance<CustomHelper>(station.MagnetID).CreateCustomFile());

            // A camera whose serial does not start with 18 is refused before anything is sent.
            using (var camera = StartCamera("210235C3GFF123456701"))
            {
                // The serial does not start with 18.
                Assert.False(RunCustomUnit(station, camera, "210235C3GFF123456701"));
                Assert.StartsWith("当前设备不允许定制", station.UUTControlerList.Last().Remarks);
                Assert.DoesNotContain("ODMX", Read(camera, CustomizeCfg));
            }

            using (var camera = StartCamera("18023500000000000002"))
            {
                Assert.True(RunCustomUnit(station, camera, "18023500000000000002"));
                // The encrypted customized.xml was uploaded, then the camera was reset (mode 2: no wait).
                Assert.Contains("ODMX", Read(camera, CustomizeCfg));
                // Spaces are removed so JSON formatting does not affect the match.
                Assert.Contains("\"Mode\":2", Read(camera, FactoryReset).Replace(" ", ""));
            }
        }
    }

    /// <summary>Both tests write UserData\Temp\customized.xml.</summary>
    [CollectionDefinition("MergeTemp")]
    public class MergeTempCollection
    {
    }
}
