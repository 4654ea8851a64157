using System.IO;
using CameraStandIn;
using Newtonsoft.Json.Linq;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.Model.Model;
using Xunit;

namespace FactoryTestTool.Tests.Device
{
    /// <summary>
    /// The device parts against the camera stand-in on 127.0.0.1 (never the code's fixed camera IPs).
    /// </summary>
    public class DeviceCommunicationTests
    {
        private const string Serial = "210235C0000000000042";

        private static readonly string[] CameraPaths =
        {
            "/LAPI/V1.0/System/DeviceInfo",
            "/LAPI/V1.0/PACS/Test/ThermometryBaseInfo",
            "/LAPI/V1.0/Channels/{n}/Media/Audio/Output",
        };

        private static CameraServer StartCamera(string scheme, params string[] paths) =>
            Loopback.StartCamera("admin", "cam-pass", new JObject { ["SerialNumber"] = Serial, ["DeviceModel"] = "IPC-T", ["FirmwareVersion"] = "V9" }, paths, scheme);

        /// <summary>The factory's default device (UUT 0, no message callback), pointed at the stand-in.</summary>
        private static IIPCDevice Connect(CameraServer camera, string password = "cam-pass")
        {
            IIPCDevice device = new DeviceController().GetIPCDevice();
            // Login keeps the address and login for the web interface before its native SDK step,
            // which has no library here and fails on its own.
            device.Login(camera.Address, "admin", password);
            return device;
        }

        [Fact]
        public void SerialNumberIsReadOverTheWebInterface()
        {
            using (var camera = StartCamera("Digest", CameraPaths))
            {
                string serial = string.Empty;
                var result = Connect(camera).GetSerialNumber(ref serial, true);

                Assert.True(result.Result, result.Message);
                Assert.Equal(Serial, serial);
            }
        }

        [Fact]
        public void ValueSetIsReadBack()
        {
            using (var camera = StartCamera("Digest", CameraPaths))
            {
                IIPCDevice device = Connect(camera);

                // Through WebRequestModel (the device's _output writer).
                var set = device.SetThermometryBaseInfo(new ThermometryBaseInfoMode { SensorType = 3, SpecificName = 7 });
                Assert.True(set.Result, set.Message);
                var get = device.GetThermometryBaseInfo();
                Assert.True(get.Result, get.Message);
                Assert.Equal(3, get.Data.SensorType);
                Assert.Equal(7, get.Data.SpecificName);

                // Through WebApiFunc directly.
                Assert.True(device.SetMediaAudioOutput(new MediaAudioOutput { Type = 2, Gain = 55 }).Result);
                var output = device.GetMediaAudioOutput();
                Assert.True(output.Result, output.Message);
                Assert.Equal(55, output.Data.Gain);
            }
        }

        [Fact]
        public void DeviceErrorStatusGivesAFailedResult()
        {
            // This camera answers only DeviceInfo: other paths come back with a non-zero StatusCode.
            using (var camera = StartCamera("Digest", "/LAPI/V1.0/System/DeviceInfo"))
            {
                IIPCDevice device = Connect(camera);

                var viaModel = device.GetThermometryBaseInfo();
                Assert.False(viaModel.Result);
                Assert.Equal("Not Supported", viaModel.Message);

                var direct = device.SetMediaAudioOutput(new MediaAudioOutput { Gain = 1 });
                Assert.False(direct.Result);
                Assert.Equal("Not Supported", direct.Message);

                // A refused rule delete (sent with the login) and a refused read before a write.
                Assert.Equal("Not Supported", device.DeleteTempRule(5).Message);
                Assert.False(device.SetSubDeviceSwitch(1).Result);
            }
        }

        [Fact]
        public void WrongCredentialsFail()
        {
            using (var camera = StartCamera("Basic", CameraPaths))
            {
                string serial = string.Empty;
                Assert.True(Connect(camera).GetSerialNumber(ref serial, true).Result);

                serial = string.Empty;
                Assert.False(Connect(camera, "not-the-password").GetSerialNumber(ref serial, true).Result);
                Assert.Equal(string.Empty, serial);
            }
        }

        [Fact]
        public void FailPointLeavesTheEmissivityAlone()
        {
            using (var camera = StartCamera("Digest", "/LAPI/V1.0/PACS/Test/ThermometryEmissivity", "/LAPI/V1.0/PACS/Test/CalibrationFailPoint"))
            {
                IIPCDevice device = Connect(camera);
                Assert.True(device.SetEmissivityInfo(new ThermometryEmissivityMode { Emissivity = 0.95 }).Result);
                Assert.True(device.SetCalibrationFailPoint(new ThermometryCalibrationFailPoint { Num = 1, FailList = "3,4" }).Result);
                Assert.Equal(0.95, device.GetEmissivityInfo().Data.Emissivity);
            }
        }

        [Fact]
        public void SnapshotThatCannotBeSavedFails()
        {
            using (var camera = StartCamera("Digest", "/LAPI/V1.0/Channels/{n}/Media/Video/Streams/0/Snapshot"))
            {
                string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "snap.jpg");
                var result = Connect(camera).MultiSnapShot(new MultiviewSnapShotInputModel { ChannelsID = 1, savePath = path });
                Assert.False(result.Result);
            }
        }

        [Fact]
        public void UploadOfAMissingFileFailsWithItsReason()
        {
            using (var camera = StartCamera("Digest", CameraPaths))
            {
                string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                string message;
                Assert.Equal(string.Empty, Torrolor.LANVATRA.DeviceCommunication.SDKV3.WebApiFunc.PostRequest("http://" + camera.Address + "/LAPI/V1.0/System/AudioFile", "admin", "cam-pass", path, out message));
                Assert.Contains(Path.GetFileName(path), message);

                var result = Connect(camera).ImportConfigurationFile(path);
                Assert.False(result.Result);
                Assert.Contains(Path.GetFileName(path), result.Message);
            }
        }
    }
}
