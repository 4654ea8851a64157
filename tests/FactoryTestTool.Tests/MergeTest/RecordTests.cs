using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using CommonModuleCustomTool.Plugin.MergeTest;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.TestUnits;
using FactoryTestTool.Tests.DataCache;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Xunit;

namespace FactoryTestTool.Tests.MergeTest
{
    /// <summary>
    /// 015 UUT run record (FT_RESULT1): a finished automatic run is saved as a pass when its device is removed, a failed one as a fail.
    /// </summary>
    [Collection("ProgramRoot")]
    public class RecordTests
    {
        private static TFtResult1 Run(bool withRefusedCustomUnit)
        {
            string id = "record-" + Guid.NewGuid().ToString("N");
            var station = MergeStation.Create(id);
            // A serial not starting with 18: the automatic custom unit refuses it at once.
            string sn = "2102" + Guid.NewGuid().ToString("N").Substring(0, 16);
            var uut = new UUTControler("127.0.0.1", 80, "IPC-T", sn, "02:00:00:00:01:01");
            typeof(LocalUUTFunction).GetProperty("MagnetID").SetValue(uut, id);
            typeof(LocalUUTFunction).GetProperty("UUTId").SetValue(uut, 1);
            station.UUTControlerList.Add(uut);
            station.UUTIdAndMacDic[1] = uut.Mac;
            if (withRefusedCustomUnit)
            {
                var unit = new TestUnit_Custom();
                typeof(TestUnit).GetProperty("UUTId").SetValue(unit, 1);
                typeof(TestUnit).GetProperty("MagnetID").SetValue(unit, id);
                uut.TestUnits_Auto.Add(unit);
            }

            uut.TestStart.Execute(null);
            var watch = Stopwatch.StartNew();
            while (uut.TestResult == TestResult.Testing && watch.ElapsedMilliseconds < 20000)
                Thread.Sleep(50);
            Assert.False(uut.IsTestRunning_Auto);
            // A completed run is finalised when its device is removed (MainPanel.DeleteDevice).
            if (!withRefusedCustomUnit)
                uut.SaveFinalResult(TestResult.STOPED);
            return RecordDataManager.GetTableValue<TFtResult1>().Single(x => x.SERIAL_NUMBER == sn);
        }

        [Fact]
        public void FinishedRunIsSavedAsPassAndFailedRunAsFail()
        {
            ProgramRoot.Lay();
            DataCacheAPI.InitCacheTable();
            DataCacheAPI.SyncLocalDB();

            var passed = Run(false);
            Assert.Equal(0, passed.RESULT);
            Assert.Equal(1, passed.WORKING_PROCEDURE);

            var failed = Run(true);
            Assert.Equal(1, failed.RESULT);
            Assert.Equal(1, failed.WORKING_PROCEDURE);
        }
    }
}
