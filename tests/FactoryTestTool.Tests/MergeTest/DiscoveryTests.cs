using System;
using System.Linq;
using System.Runtime.InteropServices;
using CommonModuleCustomTool.Plugin.MergeTest;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.Utility;
using Xunit;

namespace FactoryTestTool.Tests.MergeTest
{
    /// <summary>
    /// 015 DeviceHelper.DiscoveryCallBack: which devices the SDK reports become units of the station.
    /// </summary>
    public class DiscoveryTests
    {
        private static void Report(DeviceHelper helper, string ip, string sn, string mac, NETDEV_DEVICETYPE_E type)
        {
            var info = new NETDEV_DISCOVERY_DEVINFO_S
            {
                szDevAddr = ip,
                szDevModule = "IPC-T",
                szDevSerailNum = sn,
                szDevMac = mac,
                szDevName = "IPC-" + mac.Substring(mac.Length - 2),
                szDevVersion = "V1",
                enDevType = type,
                dwDevPort = 80,
                byRes = new byte[64],
            };
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NETDEV_DISCOVERY_DEVINFO_S)));
            try
            {
                Marshal.StructureToPtr(info, p, false);
                helper.DiscoveryCallBack(p, IntPtr.Zero);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        [Fact]
        public void OnlyCamerasWithAFullSerialInsideTheIpRangeAreAdded()
        {
            string id = "discovery-" + Guid.NewGuid().ToString("N");
            var station = MergeStation.Create(id);
            station.SystemConfigModel.IPSegmentEnable = true;
            station.SystemConfigModel.StartIP = "127.0.0.2";
            station.SystemConfigModel.EndIP = "127.0.0.6";
            var helper = InjectHelper.GetInstance<DeviceHelper>(id);
            // A camera already in the list, found again at another address.
            var known = new UUTControler("127.0.0.2", 80, "IPC-K", "210235C3GFF000000001", "02:00:00:00:00:0A");
            station.UUTControlerList.Add(known);

            Report(helper, "127.0.0.3", "210235C3GFF123456789", "02:00:00:00:00:01", NETDEV_DEVICETYPE_E.NETDEV_DEVICETYPE_IPC);
            Report(helper, "127.0.0.4", "210235C3GFF123456780", "02:00:00:00:00:02", NETDEV_DEVICETYPE_E.NETDEV_DSR_8012);
            Report(helper, "127.0.0.5", "210235C3GFF12345678", "02:00:00:00:00:03", NETDEV_DEVICETYPE_E.NETDEV_DEVICETYPE_IPC);
            Report(helper, "127.0.0.9", "210235C3GFF123456781", "02:00:00:00:00:04", NETDEV_DEVICETYPE_E.NETDEV_DEVICETYPE_IPC);
            Report(helper, "127.0.1.3", "210235C3GFF123456782", "02:00:00:00:00:05", NETDEV_DEVICETYPE_E.NETDEV_DEVICETYPE_IPC);
            Report(helper, "127.0.0.6", "210235C3GFF000000001", "02:00:00:00:00:0A", NETDEV_DEVICETYPE_E.NETDEV_DEVICETYPE_IPC);

            // Only the camera that passes every rule gets a unit id for its MAC. (Its row and test tree
            // come next; building the tree needs the WPF buttons, which Mono cannot load.)
            Assert.Equal(1, station.UUTIdIndex);
            Assert.Equal("02:00:00:00:00:01", Assert.Single(station.UUTIdAndMacDic).Value);
            // The known camera keeps its row and takes the new address.
            Assert.Same(known, Assert.Single(station.UUTControlerList));
            Assert.Equal("127.0.0.6", known.IP);
        }
    }
}
