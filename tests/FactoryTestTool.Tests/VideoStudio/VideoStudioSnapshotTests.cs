using System;
using System.IO;
using System.Windows.Forms;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Xunit;

namespace FactoryTestTool.Tests.VideoStudio
{
    /// <summary>
    /// 016's Common unit snapshot (TestUnit_IPC_VideoPlayer_Common.SnapAndSave → IPCControler.SnapPicture) on the SDK
    /// stand-in, after what the station does first: VideoPlayerInit's SDK init (ApiType.PTZ), VideoPlayeTestBasicVM's
    /// controler (SDKV3), VideoPlayerBL's login with Global's account and real play into the picture box. The unit and
    /// 016's Global hold WPF types Mono cannot load, so the unit's call is made here as the unit makes it.
    /// </summary>
    [Collection("NetDEVSDK")]
    public class VideoStudioSnapshotTests : IDisposable
    {
        private const string Address = "127.0.0.31";
        // 016 Global's account (its password is a placeholder); the stand-in's settings take the same.
        private const string User = "admin";
        private const string Password = "<device-password>";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "snapshot-" + Guid.NewGuid().ToString("N"));
        private readonly IPCSDKControl sdk;

        public VideoStudioSnapshotTests()
        {
            Directory.CreateDirectory(folder);
            string settings = Path.Combine(folder, "netdevsdk.ini");
            File.WriteAllLines(settings, new[] { "user=" + User, "password=" + Password, "[device]", "address=" + Address, "width=64", "height=48" });
            Environment.SetEnvironmentVariable("NETDEVSDK_SETTINGS", settings);
            sdk = new IPCSDKControl("VideoStudio", ApiType.PTZ);
        }

        public void Dispose()
        {
            sdk.SDKCleanUp();
            Environment.SetEnvironmentVariable("NETDEVSDK_SETTINGS", null);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheCommonUnitsSnapshotIsTakenOnlyFromAPlayingStream()
        {
            Assert.True(sdk.SDKInit());
            var controler = new IPCControler("VideoStudio", Address, ApiType.SDKV3);
            Assert.True(controler.Login(User, Password));
            string picture = Path.Combine(folder, Guid.NewGuid().ToString());

            // No real play yet: the unit's check fails (截图失败) and no picture is written.
            Assert.False(controler.SnapPicture(picture, false));
            Assert.False(File.Exists(picture));

            using (var pictureBox = new PictureBox())
            {
                Assert.True(controler.StartRealPlay(pictureBox.Handle));
                Assert.True(controler.SnapPicture(picture, false));
                Assert.True(File.Exists(picture));
                Assert.True(controler.StopRealPlay());
            }
            Assert.True(controler.Logout());
        }
    }
}
