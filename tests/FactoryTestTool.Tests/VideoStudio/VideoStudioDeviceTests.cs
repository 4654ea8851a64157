using CameraStandIn;
using Newtonsoft.Json.Linq;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using Xunit;

namespace FactoryTestTool.Tests.VideoStudio
{
    /// <summary>
    /// 016 video studio: the device requests its test units send (factory reset mode 2, PTZ up 1026/4/4/0), through
    /// 038's IPCLapiHelper to the camera stand-in on 127.0.0.1. The units themselves (and Global) hold WPF types, which
    /// Mono cannot load, so the requests are sent here as the units build them.
    /// </summary>
    public class VideoStudioDeviceTests
    {
        private const string User = "admin";
        // 016 Global.Password is a placeholder; the stand-in takes whatever login it is given.
        private const string Password = "<device-password>";

        private static CameraServer StartCamera(params string[] paths) =>
            Loopback.StartCamera(User, Password, new JObject { ["SerialNumber"] = "210235C3GFF123456789", ["DeviceName"] = "IPC-T", ["FirmwareVersion"] = "V9" }, paths);

        /// <summary>What the stand-in keeps at a path (the body last put there).</summary>
        private static JToken Stored(CameraServer camera, string path)
        {
            string message;
            string reply = WebApiFunc.Request("http://" + camera.Address + path, User, Password, "GET", "", "application/json", out message);
            return JObject.Parse(reply)["Response"]["Data"];
        }

        [Fact]
        public void FactoryResetPassesWhenTheCameraAcceptsItAndFailsWhenRefused()
        {
            using (var camera = StartCamera("/LAPI/V1.0/System/FactoryReset"))
            {
                var reset = new IPCLapiHelper(camera.Address, User, Password).FactoryReset(new FactoryResetInfo() { Mode = 2 });
                Assert.True(reset.Result, reset.Message);
                Assert.Equal(2, (int)Stored(camera, "/LAPI/V1.0/System/FactoryReset")["Mode"]);
            }
            using (var camera = StartCamera("/LAPI/V1.0/System/DeviceInfo"))
            {
                var reset = new IPCLapiHelper(camera.Address, User, Password).FactoryReset(new FactoryResetInfo() { Mode = 2 });
                Assert.False(reset.Result);
                Assert.Equal("Not Supported", reset.Message);
            }
        }

        [Fact]
        public void PtzUpReachesTheCamera()
        {
            using (var camera = StartCamera("/LAPI/V1.0/Channels/{n}/PTZ/PTZCtrl"))
            {
                var up = new IPCLapiHelper(camera.Address, User, Password).PTZCtrl(new PTZCommandInfo() { PTZCmd = 1026, Para1 = 4, Para2 = 4, Para3 = 0 });
                Assert.True(up.Result, up.Message);
                var sent = Stored(camera, "/LAPI/V1.0/Channels/1/PTZ/PTZCtrl");
                Assert.Equal(1026, (int)sent["PTZCmd"]);
                Assert.Equal(4, (int)sent["Para1"]);
            }
        }
    }
}
