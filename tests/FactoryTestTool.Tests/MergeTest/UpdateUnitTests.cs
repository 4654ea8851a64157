using System;
using System.IO;
using CommonModuleCustomTool.Plugin.MergeTest;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.TestUnits;
using Xunit;

namespace FactoryTestTool.Tests.MergeTest
{
    /// <summary>
    /// 015's automatic update unit as an auto station runs it, against the camera stand-in started from its shipped
    /// settings on 127.0.0.1:80 (the unit pings the bare address after the upgrade).
    /// </summary>
    [Collection("ProgramRoot")]
    public class UpdateUnitTests
    {
        [Fact]
        public void UpdateUnitUpgradesAFactoryCameraTo100Percent_AndRefusesAnyOtherSerial()
        {
            string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(temp);
            File.WriteAllBytes(temp + "IPC_V2.zip", new byte[] { 1, 2, 3, 4 });
            try
            {
                using (Loopback.StartShippedCamera())
                {
                    foreach (var (serial, pass) in new[] { ("18023500000000000001", true), ("21023500000000000001", false) })
                    {
                        Global station = MergeStation.Create("update-" + Guid.NewGuid().ToString("N"));
                        // The login set in 系统配置 for this camera, the firmware staged by 启动, no reboot wait (the
                        // stand-in does not go down).
                        station.Password = "123456";
                        station.LocalTempPath = temp;
                        station.CurrentSoftwarePath = temp + "IPC_V2.zip";
                        station.iLoopTestNum = 0;
                        station.AutoTest = true;
                        var uut = new UUTControler("127.0.0.1", 80, "IPC", serial, "02:00:00:00:00:21");
                        station.UUTControlerList.Add(uut);
                        station.UUTIdAndMacDic[1] = uut.Mac;
                        var unit = new TestUnit_Update();
                        typeof(TestUnit).GetProperty("UUTId").SetValue(unit, 1);
                        typeof(TestUnit).GetProperty("MagnetID").SetValue(unit, station.MagnetID);

                        Assert.Equal(pass, unit.Start());
                        Assert.Equal(pass ? "等待测试" : "当前设备不允许升级-" + serial, uut.Remarks);
                    }
                }
            }
            finally
            {
                Directory.Delete(temp, true);
            }
        }
    }
}
