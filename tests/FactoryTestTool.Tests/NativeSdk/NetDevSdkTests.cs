using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Xunit;

namespace FactoryTestTool.Tests.NativeSdk
{
    /// <summary>
    /// The SDKV3 jobs over the NetDEVSDK stand-in (stubs/NetDEVSDK, libNetDEVSDK.so beside the test
    /// assemblies), which reads its devices and credentials from $NETDEVSDK_SETTINGS.
    /// </summary>
    [Collection("NetDEVSDK")]
    public class NetDevSdkTests : IDisposable
    {
        /// <summary>
        /// A per-instance settings file. The NetDEVSDK collection runs these tests one at a time,
        /// because they share the process-wide environment variable.
        /// </summary>
        private readonly string settings = Path.Combine(Path.GetTempPath(), "netdevsdk-" + Guid.NewGuid().ToString("N") + ".ini");
        private readonly ISDKControl sdk;
        // Held in a field, as the plug-ins do, so the delegate outlives the native call.
        private NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack;

        public NetDevSdkTests()
        {
            File.WriteAllLines(settings, new[]
            {
                "user=admin", "password=right-one",
                "[device]", "address=127.0.0.21", "port=8021", "serial=210235C3EN3201000021", "mac=02:00:00:00:00:21", "version=V21", "name=Cam21", "type=1",
                "[device]", "address=127.0.0.22", "serial=210235C3EN3201000022", "type=2",
                "[device]", "address=127.0.1.23", "serial=210235C3EN3201000023", "type=1",
            });
            // Set before the SDK control is created, as the library reads its settings from this
            // variable.
            Environment.SetEnvironmentVariable("NETDEVSDK_SETTINGS", settings);
            sdk = new DeviceController(ApiType.SDKV3).GetSDKControl();
        }

        public void Dispose()
        {
            // Clean up the SDK before its settings file is removed.
            sdk.SDK_CleanUp();
            Environment.SetEnvironmentVariable("NETDEVSDK_SETTINGS", null);
            File.Delete(settings);
        }

        [Fact]
        public void SdkInitiateAndCleanUpSucceed()
        {
            // A separate control of its own, so initiate and clean-up are checked apart from the
            // shared one.
            var control = new SDKV3Control();
            Assert.True(control.SDK_Initiate().Result);
            Assert.True(control.SDK_CleanUp().Result);
        }

        [Fact]
        public void DiscoveryDeviceHandsTheListedDevicesInRangeToTheCallback()
        {
            // xUnit builds a new instance per test, so each test initiates the SDK itself.
            Assert.True(sdk.SDK_Initiate().Result);
            var found = new List<NETDEV_DISCOVERY_DEVINFO_S>();
            discoveryCallBack = new NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF((pstDevInfo, lpUserData) =>
                found.Add((NETDEV_DISCOVERY_DEVINFO_S)Marshal.PtrToStructure(pstDevInfo, typeof(NETDEV_DISCOVERY_DEVINFO_S))));
            var bLogic = new BussinessLogicFunc(new DeviceController(ApiType.SDKV3).GetIPCDevice());

            var result = bLogic.DiscoveryDevice("127.0.0.1", "127.0.0.255", discoveryCallBack);

            Assert.True(result.Result, result.Message);
            // Devices come back in the order the settings file lists them.
            Assert.Equal(new[] { "127.0.0.21", "127.0.0.22" }, found.ConvertAll(d => d.szDevAddr));
            Assert.Equal("210235C3EN3201000021", found[0].szDevSerailNum);
            Assert.Equal(8021, found[0].dwDevPort);
            Assert.Equal("02:00:00:00:00:21", found[0].szDevMac);
            Assert.Equal(NETDEV_DEVICETYPE_E.NETDEV_DEVICETYPE_IPC, found[0].enDevType);
            // type=1 in the file comes back as IPC and type=2 as DSR 8012.
            Assert.Equal(NETDEV_DEVICETYPE_E.NETDEV_DSR_8012, found[1].enDevType);
        }

        [Fact]
        public void LoginSucceedsOnlyWithTheDeviceCredentials()
        {
            Assert.True(sdk.SDK_Initiate().Result);
            var device = new DeviceController(ApiType.SDKV3).GetIPCDevice();

            var wrong = device.Login("127.0.0.21", "admin", "wrong-one");
            Assert.False(wrong.Result);
            // A failed login reports the error enum's name as its message.
            Assert.Equal(ErrorInfo.SDKResult_用户密码错误.ToString(), wrong.Message);

            var right = device.Login("127.0.0.21", "admin", "right-one");
            Assert.True(right.Result, right.Message);
            Assert.True(device.Logout().Result);
        }
    }
}
