using System;
using System.Collections.Generic;
using System.IO;
using CameraStandIn;
using Newtonsoft.Json.Linq;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR;
using Xunit;

namespace FactoryTestTool.Tests.TestStudio
{
    /// <summary>
    /// 038 BL helpers (IPC/NVR LAPI, capability parsing, activation code) against the camera stand-in on 127.0.0.1.
    /// </summary>
    public class TestStudioBLTests
    {
        private const string User = "admin";
        // The capability helper logs in with SWFuncSet(ip)'s built-in account (the code's default device password).
        private const string Password = "<device-password>";

        private static CameraServer StartCamera(params string[] paths) =>
            Loopback.StartCamera(User, Password, new JObject { ["SerialNumber"] = "210235C3GFF123456789", ["PrototypeName"] = "IPC-PROTO", ["DeviceName"] = "IPC-T", ["FirmwareVersion"] = "V9" }, paths);

        /// <summary>Puts data on the stand-in the way a device would have it (the stand-in returns PUT bodies from GET).</summary>
        private static void Seed(CameraServer camera, string path, object data)
        {
            string message;
            WebApiFunc.Request("http://" + camera.Address + path, User, Password, "PUT", data.ToJson(), "application/json", out message);
        }

        [Fact]
        public void IpcLapiReadsDeviceInfoAndReadsBackASetValue()
        {
            using (var camera = StartCamera("/LAPI/V1.0/System/DeviceInfo", "/LAPI/V1.0/Channels/{n}/Demo/Equipment/CustomerZoom"))
            {
                var helper = new IPCLapiHelper(camera.Address, User, Password);

                var info = helper.GetDeviceInfo();
                Assert.True(info.Result, info.Message);
                Assert.Equal("IPC-PROTO", info.Data.PrototypeName);
                Assert.Equal("210235C3GFF123456789", info.Data.SerialNumber);

                var set = helper.SetCustomerZoom(1, 0);
                Assert.True(set.Result, set.Message);
                var get = helper.GetCustomerZoom(0);
                Assert.True(get.Result, get.Message);
                Assert.Equal(1, get.Data.ShowZoom);
            }
        }

        [Fact]
        public void IpcLapiFailedStatusGivesAFailedResult()
        {
            using (var camera = StartCamera("/LAPI/V1.0/System/DeviceInfo"))
            {
                var result = new IPCLapiHelper(camera.Address, User, Password).GetRunTime();
                Assert.False(result.Result);
                Assert.Equal("Not Supported", result.Message);
            }
        }

        [Fact]
        public void SceneCapsMapsTheDeviceCapabilityIds()
        {
            using (var camera = StartCamera("/LAPI/V1.0/System/Customized/Capabilities"))
            {
                Seed(camera, "/LAPI/V1.0/System/Customized/Capabilities", new { ImageSceneCapability = "0,2,3", LicencePlateModeCapacity = "3,9" });
                var caps = new SceneCaps();
                caps.InitWithLicensePlateSource(camera.Address);

                // Scene codes first, then plate codes not already present.
                Assert.Equal(new[] { 0, 2, 3, 9 }, caps.SceneWithLicensePlateCapability.ConvertAll(x => x.Id));
                Assert.Equal("标准", caps.GetSceneWithLicensePlateNameById(9));
                Assert.Equal(3, caps.GetLicensePlateIdByName("车牌"));
                Assert.Equal(-1, caps.GetLicensePlateIdByName("通用"));
                Assert.True(caps.CheckSceneWithLicensePlateByName("通用"));
                Assert.False(caps.CheckLicensePlateById(2));
            }
        }

        [Fact]
        public void OdmVersionAndEncodeFormatComeFromTheCapabilities()
        {
            using (var camera = StartCamera("/LAPI/V1.0/System/Customized/Capabilities"))
            {
                Seed(camera, "/LAPI/V1.0/System/Customized/Capabilities", new { ODMVersion = "1.3,2.1,4.0,9.9", EncodeFormatCapability = "1,2", IsSupportAlarmAudio = "1" });

                var odm = new ODMVersionCaps().GetODMVersionInfo(camera.Address);
                Assert.Equal("3", odm.LogoVer);
                Assert.Equal("1", odm.CustomizedVer);
                Assert.Equal("0", odm.ImageVer);
                Assert.Null(odm.AlarmAudioVer);

                var enc = new EncodeFormatCaps();
                enc.InitSource(camera.Address);
                Assert.Equal(2, enc.GetEncFmtCapsIdByName("H.265"));
                Assert.Equal("H.264", enc.GetEncFmtCapsNameById(1));
                Assert.False(enc.CheckEncFmtCapsById(0));

                Assert.True(new CapabilityFunctionHelper(camera.Address).IsSupportAlarmAudio());
                Assert.False(new CapabilityFunctionHelper(camera.Address).IsSupportLicencePlateMode());
            }
        }

        [Fact]
        public void CapabilityChecksOnAMissingCapabilityAreFalseAndARepeatedInitAddsNoDuplicates()
        {
            using (var camera = StartCamera("/LAPI/V1.0/System/Customized/Capabilities"))
            {
                // LED boards 2 and 3; no OSD info types and no metering modes.
                Seed(camera, "/LAPI/V1.0/System/Customized/Capabilities", new { LedCapacity = "2,3" });
                var led = new LedTypeCaps();
                led.InitSource(camera.Address);
                led.InitSource(camera.Address);
                Assert.Equal(new[] { 2, 3 }, led.LedTypeCapability.ConvertAll(x => x.Id));

                var osd = new OSDInfoCaps();
                osd.InitSource(camera.Address);
                Assert.False(osd.CheckOSDInfoTypeCapsById(2));
                Assert.False(osd.CheckOSDInfoTypeCapsByName("时间"));
                var metering = new MeteringCaps();
                metering.InitSource(camera.Address);
                Assert.False(metering.CheckMeteringCapsById(0));
            }
        }

        [Fact]
        public void DeleteCallsLogInLikeTheOtherCalls()
        {
            // Basic login: Mono's HttpClient fails on the Digest answer (invalid IL in its hash helper).
            using (var camera = Loopback.StartCamera(User, Password, new JObject(), new[] { "/LAPI/V1.0/Demo/Equipment/DelAudioFile", "/LAPI/V1.0/System/Private/CustomizeCfg" }, "Basic"))
            {
                var audio = new ACSLapiHelper(camera.Address, User, Password).DeleteAudioFile();
                Assert.True(audio.Result, audio.Message);
                var config = new IPCLapiHelper(camera.Address, User, Password).DeleteConfigureFile();
                Assert.True(config.Result, config.Message);
            }
        }

        [Fact]
        public void FileCopyIntoTheFolderTheFileIsInKeepsTheFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string file = Path.Combine(dir, "a.bin");
                File.WriteAllText(file, "data");
                // The folder is given without a trailing separator.
                Assert.True(Singleton<CommonFunctionHelper>.Instance.FileCopy(file, dir));
                Assert.Equal("data", File.ReadAllText(file));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void CapabilityReadFailureThrows()
        {
            using (var camera = StartCamera("/LAPI/V1.0/System/DeviceInfo"))
            {
                // CapabilityFunctionHelper refuses the device's failed status, with its StatusString.
                var refused = Assert.Throws<Exception>(() => new SceneCaps().InitSource(camera.Address));
                Assert.Equal("获取设备能力失败：Not Supported", refused.Message);
            }
        }

        [Fact]
        public void ActiveCodeIsBuiltFromTheSerialAndItsMd5()
        {
            // "F4" (11th and 15th characters), "0C" (characters 12-13 as hex), "3" (14th), then MD5 pieces.
            Assert.Equal("F40C399D343A163EC573972FF", Singleton<CommonFunctionHelper>.Instance.GetActiveCode("210235C3GFF123456789"));
        }

        [Fact]
        public void NvrUpgradeTaskUploadStatusAndCustomise()
        {
            using (var camera = StartCamera("/LAPI/V1.0/System/DeviceInfo", "/LAPI/V1.0/System/Private/Upgrade",
                "/LAPI/V1.0/System/Private/Upgrade/{n}/Firmware", "/LAPI/V1.0/System/Private/UpgradeStatus",
                "/LAPI/V1.0/System/Private/CustomizeCfg"))
            {
                var nvr = new NVRLapiHelper(camera.Address, User, Password);
                string file = Path.GetTempFileName();
                try
                {
                    File.WriteAllText(file, "firmware");

                    var info = nvr.GetDeviceInfo();
                    Assert.True(info.Result, info.Message);
                    Assert.Equal("V9", info.Data.FirmwareVersion);

                    var task = nvr.PrivateUpgrade(new UpgradeInfo { UpgradeType = 3, UpgradeModuleNum = 1, UpgradeModuleList = new List<string> { "program" } });
                    Assert.True(task.Result, task.Message);
                    Assert.True(task.Data.UpgradeTaskID > 0);

                    var upload = nvr.PrivateUploadFirmware(file, task.Data.UpgradeTaskID);
                    Assert.True(upload.Result, upload.Message);

                    Seed(camera, "/LAPI/V1.0/System/Private/UpgradeStatus", new { Status = 8, Percent = 100 });
                    var status = nvr.UpgradeStatus();
                    Assert.True(status.Result, status.Message);
                    Assert.Equal(100, status.Data.Percent);

                    var custom = nvr.CustomizeCfg(file, "210235C3GFF123456789");
                    Assert.True(custom.Result, custom.Message);
                }
                finally
                {
                    File.Delete(file);
                }
            }
        }

        [Fact]
        public void NvrCallsTheDeviceRefusesFail()
        {
            using (var camera = StartCamera("/LAPI/V1.0/System/DeviceInfo"))
            {
                var nvr = new NVRLapiHelper(camera.Address, User, Password);
                var status = nvr.UpgradeStatus();
                Assert.False(status.Result);
                Assert.Equal("Not Supported", status.Message);
                Assert.False(nvr.FactoryReset(new FactoryResetInfo { Mode = 1 }).Result);
            }
        }

        [Fact]
        public void ExposureCapabilityReplyFillsItsModeLists()
        {
            var caps = "{\"ExposureModeList\":[0,1],\"MeteringModeList\":[1,4],\"DayNight\":{\"DayNightModeList\":[1,2,3]},\"WideDynamic\":{\"WideDynamicModeList\":[2]},\"Shutter\":{\"SlowShutterTimeRangeList\":[1,7]}}"
                .JsonDeserialize<VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.ExposureCapabilitiesInfo>();
            Assert.Equal("[1,2,3]", caps.DayNight.DayNightModeList.ToJson());
            Assert.Equal("[1,7]", caps.Shutter.SlowShutterTimeRangeList.ToJson());
        }
    }
}
