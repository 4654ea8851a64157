using System;
using System.Collections.Generic;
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

namespace FactoryTestTool.Tests.Engine
{
	/// <summary>A unit whose test step is the given function.</summary>
	public class ScriptedUnit : BaseTestUnit
	{
		private readonly string name;
		private readonly Func<ScriptedUnit, bool> step;

		public ScriptedUnit() : this("Unit", u => true)
		{
		}

		public ScriptedUnit(string name, Func<ScriptedUnit, bool> step)
		{
			this.name = name;
			this.step = step;
		}

		public override string TestName => name;
		public override string Key => name;
		public override string TestDesc => string.Empty;
		protected override bool TestFunc() => step(this);
	}

	/// <summary>A UUT whose test tree is the units the test hands over.</summary>
	public class ScriptedUUT : UUTFunction
	{
		public static BaseTestUnit[] Tree = new BaseTestUnit[0];

		protected override bool TestInitFunc() => true;
		protected override bool TestExitFunc() => true;
		public override void UUTFunctionInitFunc()
		{
		}
		public override void CreateTestTree()
		{
			foreach (var unit in Tree) TestUnits.Add(unit);
		}
	}

	public class ScriptedStation : GlobalFunction<ScriptedUUT>
	{
		public ScriptedStation(string magnetId) : base(magnetId)
		{
		}

		protected override bool SysInitFunc() => true;
		protected override bool SysExitFunc() => true;
		protected override bool ParrarellTestInit() => true;
	}

	[Collection("ProgramRoot")]
	public class TestEngineTests
	{
		private readonly List<string> ran = new List<string>();

		public TestEngineTests()
		{
			ProgramRoot.Lay();
			DataCacheAPI.InitCacheTable();
			DataCacheAPI.SyncLocalDB();
		}

		private ScriptedUnit Unit(string name, bool pass, Action<ScriptedUnit> body = null)
		{
			return new ScriptedUnit(name, u =>
			{
				lock (ran) ran.Add(name);
				body?.Invoke(u);
				return pass;
			});
		}

		/// <summary>
		/// A station with UUT 1. Its mirroring of enable/read-only changes between UUTs runs on the WPF
		/// dispatcher (Application.Current), which Mono lacks, so its Messenger.Default handlers are taken
		/// off; with one UUT they change nothing.
		/// </summary>
		private static ScriptedStation NewStation()
		{
			var station = new ScriptedStation(Guid.NewGuid().ToString()) { TPSName = "EngineTPS" };
			station.CreateUUTControler(1);
			Messenger.Default.Unregister(station);
			return station;
		}

		/// <summary>Station initialised with one UUT, as the plug-ins do, and the UUT's run started.</summary>
		private static ScriptedStation Run(string serialNumber, out ScriptedUUT uut, params BaseTestUnit[] units)
		{
			ScriptedUUT.Tree = units;
			var station = NewStation();
			station.SysInit.Execute(null);
			uut = (ScriptedUUT)station.GetUUTFunctionById(1);
			uut.SerialNumber = serialNumber;
			uut.TestStart.Execute(null);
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

		private static TFtResult1 FinishedRun(string serialNumber)
		{
			TFtResult1 run = null;
			WaitUntil(() => (run = RecordDataManager.GetTableValue<TFtResult1>()
				.FirstOrDefault(x => x.SERIAL_NUMBER == serialNumber && x.WORKING_PROCEDURE == (int)WorkingProcedure.TestEnd)) != null);
			return run;
		}

		[Fact]
		public void UnitsRunInOrderAndTheRunStopsAtTheFirstFailure_StepsRecordedLocallyWithResult3On()
		{
			DataCenterContext.Instance.IsUploadTestRecord = false;
			DataCenterContext.Instance.IsCreateResult3 = true;
			string sn = "SN-" + Guid.NewGuid().ToString("N");

			Run(sn, out ScriptedUUT uut,
				Unit("Version", true, u => u.SaveSubItem("Read", (int)ResultType.Normal, "V1.0", "ok")),
				Unit("Custom", false),
				Unit("Reset", true));
			TFtResult1 run = FinishedRun(sn);

			Assert.Equal(new[] { "Version", "Custom" }, ran);
			Assert.Equal(TestResult.Fail, uut.TestResult);
			Assert.Equal(1, run.RESULT);
			List<TFtResult2> steps = RecordDataManager.GetTableValue<TFtResult2>()
				.Where(x => x.RESULT1_ID == run.RESULT1_ID).OrderBy(x => x.TR_STATE).ToList();
			Assert.Equal(new[] { "Version", "Custom" }, steps.Select(x => x.RESULT2_NAME));
			Assert.Equal(new[] { 0, 1 }, steps.Select(x => x.RESULT));
			TFtResult3 item = RecordDataManager.GetTableValue<TFtResult3>().Single(x => x.RESULT2_ID == steps[0].RESULT2_ID);
			Assert.Equal("Read", item.RESULT3_NAME);
			Assert.Equal("ok", item.SERIAL_NUMBER);
		}

		[Fact]
		public void APassingRunWithUploadWritesFtResultRowsIntoTheRecordFileNamedBySerial()
		{
			DataCenterContext.Instance.IsUploadTestRecord = true;
			DataCenterContext.Instance.IsCreateResult3 = true;
			string sn = "SN-" + Guid.NewGuid().ToString("N");

			Run(sn, out ScriptedUUT uut,
				Unit("Version", true, u => u.SaveSubItem("Read", (int)ResultType.Normal, "V1.0", "ok")),
				Unit("Custom", true, u => u.SaveSubItem("Import", (int)ResultType.Error, "retry", SubItemTestResult.FAIL)));
			string file = null;
			WaitUntil(() => Directory.Exists(PathConstants.TestRecordDBPath)
				&& (file = Directory.GetFiles(PathConstants.TestRecordDBPath, sn + "_*.db").FirstOrDefault()) != null);
			FinishedRun(sn);

			Assert.Equal(TestResult.Pass, uut.TestResult);
			var db = new SQLiteHelper(file);
			var result1 = db.ExecuteQuery("SELECT RESULT, WORKING_PROCEDURE, SERIAL_NUMBER, TPS_NAME FROM FT_RESULT1").Rows;
			Assert.Equal(1, result1.Count);
			Assert.Equal("0", result1[0]["RESULT"].ToString());
			Assert.Equal("1", result1[0]["WORKING_PROCEDURE"].ToString());
			Assert.Equal("EngineTPS", result1[0]["TPS_NAME"]);
			var result2 = db.ExecuteQuery("SELECT RESULT2_NAME, RESULT FROM FT_RESULT2 ORDER BY TR_STATE").Rows;
			Assert.Equal(new[] { "Version", "Custom" }, result2.Cast<System.Data.DataRow>().Select(r => r["RESULT2_NAME"].ToString()));
			Assert.All(result2.Cast<System.Data.DataRow>(), r => Assert.Equal("0", r["RESULT"].ToString()));
			var result3 = db.ExecuteQuery("SELECT RESULT3_NAME, RESULT, SERIAL_NUMBER FROM FT_RESULT3 ORDER BY RESULT3_NAME").Rows;
			Assert.Equal(2, result3.Count);
			Assert.Equal("Import", result3[0]["RESULT3_NAME"]);
			Assert.Equal("1", result3[0]["RESULT"].ToString());
			Assert.Equal("FAIL", result3[0]["SERIAL_NUMBER"]);
		}

		[Fact]
		public void AnExceptionInAUnitFailsTheRunAndIsShownOnTheSystemPane()
		{
			DataCenterContext.Instance.IsUploadTestRecord = false;
			DataCenterContext.Instance.IsCreateResult3 = false;
			string sn = "SN-" + Guid.NewGuid().ToString("N");
			var shown = new List<string>();
			ScriptedUUT.Tree = new BaseTestUnit[]
			{
				new ScriptedUnit("Upgrade", u => throw new InvalidOperationException("device lost")),
				Unit("Reset", true)
			};
			var station = NewStation();
			DataCenterContext.Instance.TALRIMEXMessenger.Register<AtsOutputModel>(this, MessengerKeyWord.Output2SystemKeyWord(station.MagnetID), m => { lock (shown) shown.Add(m.Message); });
			station.SysInit.Execute(null);
			var uut = (ScriptedUUT)station.GetUUTFunctionById(1);
			uut.SerialNumber = sn;
			uut.TestStart.Execute(null);
			FinishedRun(sn);
			DataCenterContext.Instance.TALRIMEXMessenger.Unregister(this);

			Assert.Equal(TestResult.Fail, uut.TestResult);
			Assert.Empty(ran);
			Assert.Contains(shown, m => m.Contains("UUT1") && m.Contains("device lost"));
		}
	}
}
