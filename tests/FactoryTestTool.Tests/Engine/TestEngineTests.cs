using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DevExpress.Mvvm;
using FactoryTestTool.Tests.DataCache;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Xunit;
using Ageing = CommonModuleCustomTool.Plugin.Ageing;

namespace FactoryTestTool.Tests.Engine
{
	/// <summary>
	/// The test engine (032) as 011 ageing joins it: its station, UUTControler and Init / FactoryReset units, run by
	/// 启动测试 against the camera stand-in started from its shipped settings on 127.0.0.1:80.
	/// </summary>
	[Collection("ProgramRoot")]
	public class TestEngineTests
	{
		public TestEngineTests()
		{
			ProgramRoot.Lay();
			DataCacheAPI.InitCacheTable();
			DataCacheAPI.SyncLocalDB();
		}

		/// <summary>
		/// 011's station as MainPanel.InitSource injects it, the camera in its device list as discovery adds it (Id 1),
		/// then what ControlCenter.TestCommand (a WPF control) runs: SysInit, then the parallel start, which builds one
		/// UUT per listed device and runs its units. The station mirrors enable/read-only changes between UUTs on the WPF
		/// dispatcher (Application.Current), which Mono lacks, so its Messenger.Default handlers are taken off once the
		/// UUT starts running; with one UUT they change nothing.
		/// </summary>
		private static Ageing.GlobalUnit StartAgeing(string barcode, out Ageing.Model.DeviceModel row)
		{
			string magnet = Guid.NewGuid().ToString();
			var station = new Ageing.GlobalUnit(magnet);
			InjectHelper.InjectInstance(magnet, station);
			InjectHelper.InjectInstance(magnet, new Ageing.Functions.FunctionHelper(magnet));
			var global = new Ageing.Functions.Global(magnet);
			InjectHelper.InjectInstance(magnet, global);
			row = new Ageing.Model.DeviceModel("127.0.0.1", 80, "IPC", barcode, "02:00:00:00:00:11") { Id = 1 };
			global.DeviceList.Add(row);
			station.TestRuningChanged += (sender, running) => Messenger.Default.Unregister(station);

			station.SysInit.Execute(null);
			if (station.IsSysInit)
			{
				station.ParrarellTestStart.Execute(null);
			}
			return station;
		}

		internal static void WaitUntil(Func<bool> done)
		{
			var watch = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(watch.ElapsedMilliseconds < 30000, "the run did not finish");
				Thread.Sleep(100);
			}
		}

		/// <summary>A barcode 011's Init accepts ("18..."), new for each run.</summary>
		private static string NewBarcode() => "18" + Guid.NewGuid().ToString("N").Substring(0, 18);

		[Fact]
		public void APassingRunWithUploadWritesFtResultRowsIntoTheRecordFileNamedBySerial()
		{
			DataCenterContext.Instance.IsUploadTestRecord = true;
			DataCenterContext.Instance.IsCreateResult3 = true;
			string sn = NewBarcode();
			string file = null;
			Ageing.GlobalUnit station;
			Ageing.Model.DeviceModel row;
			using (Loopback.StartShippedCamera())
			{
				station = StartAgeing(sn, out row);
				// UUTControler.TestExitFunc hands the engine the barcode as the serial the file is named by.
				WaitUntil(() => Directory.Exists(PathConstants.TestRecordDBPath)
					&& (file = Directory.GetFiles(PathConstants.TestRecordDBPath, sn + "_*.db").FirstOrDefault()) != null);
			}

			Assert.Equal(TestResult.Pass, station.UUTControlers.Single().TestResult);
			Assert.Equal(TestResult.Pass, row.TestResult);
			var db = new SQLiteHelper(file);
			var result1 = db.ExecuteQuery("SELECT RESULT, WORKING_PROCEDURE, SERIAL_NUMBER, TPS_NAME FROM FT_RESULT1").Rows;
			Assert.Equal(1, result1.Count);
			Assert.Equal("0", result1[0]["RESULT"].ToString());
			Assert.Equal("1", result1[0]["WORKING_PROCEDURE"].ToString());
			Assert.Equal(sn, result1[0]["SERIAL_NUMBER"]);
			Assert.Equal("CommonModuleCustomTool.Plugin.Ageing", result1[0]["TPS_NAME"]);
			var result2 = db.ExecuteQuery("SELECT RESULT2_NAME, RESULT FROM FT_RESULT2 ORDER BY TR_STATE").Rows.Cast<DataRow>();
			Assert.Equal(new[] { "初始化", "完全恢复出厂配置" }, result2.Select(r => r["RESULT2_NAME"].ToString()));
			Assert.All(result2, r => Assert.Equal("0", r["RESULT"].ToString()));
			var result3 = db.ExecuteQuery("SELECT RESULT3_NAME, RESULT, SERIAL_NUMBER FROM FT_RESULT3 ORDER BY RESULT3_NAME").Rows.Cast<DataRow>();
			Assert.Equal(new[] { "初始化|0|ok", "完全恢复出厂配置|0|ok" }, result3.Select(r => $"{r["RESULT3_NAME"]}|{r["RESULT"]}|{r["SERIAL_NUMBER"]}"));
		}

		[Fact]
		public void ACameraRefusingTheResetFailsTheRun_StepsRecordedLocally()
		{
			DataCenterContext.Instance.IsUploadTestRecord = false;
			DataCenterContext.Instance.IsCreateResult3 = true;
			string sn = NewBarcode();
			TFtResult1 run = null;
			Ageing.GlobalUnit station;
			Ageing.Model.DeviceModel row;
			// A camera without the reset path answers it "Not Supported".
			using (Loopback.StartShippedCamera(s => s.Paths.Remove("/LAPI/V1.0/System/FactoryReset")))
			{
				station = StartAgeing(sn, out row);
				WaitUntil(() => (run = RecordDataManager.GetTableValue<TFtResult1>()
					.FirstOrDefault(x => x.SERIAL_NUMBER == sn && x.WORKING_PROCEDURE == (int)WorkingProcedure.TestEnd)) != null);
			}

			Assert.Equal(TestResult.Fail, station.UUTControlers.Single().TestResult);
			Assert.Equal(TestResult.Fail, row.TestResult);
			Assert.Equal(1, run.RESULT);
			var steps = RecordDataManager.GetTableValue<TFtResult2>()
				.Where(x => x.RESULT1_ID == run.RESULT1_ID).OrderBy(x => x.TR_STATE).ToList();
			Assert.Equal(new[] { "初始化", "完全恢复出厂配置" }, steps.Select(x => x.RESULT2_NAME));
			Assert.Equal(new[] { 0, 1 }, steps.Select(x => x.RESULT));
			TFtResult3 item = RecordDataManager.GetTableValue<TFtResult3>().Single(x => x.RESULT2_ID == steps[1].RESULT2_ID);
			Assert.Equal((1, "Not Supported", "FAIL"), (item.RESULT, item.RESULT_DESC, item.SERIAL_NUMBER));
		}
	}
}
