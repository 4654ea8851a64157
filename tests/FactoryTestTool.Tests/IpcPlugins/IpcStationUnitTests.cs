using System;
using System.Collections.Generic;
using System.IO;
using CommonModuleCustomTool.Plugin.Ageing.Functions;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Xunit;
using static FactoryTestTool.Tests.NvrPlugins.NvrPluginTests;
using Ageing = CommonModuleCustomTool.Plugin.Ageing;
using Studio = CommonModuleCustomTool.Plugin.IPCTestStudio;

namespace FactoryTestTool.Tests.IpcPlugins
{
	/// <summary>
	/// 011 ageing and 013 test studio units as their stations run them, against the camera stand-in started from its
	/// shipped settings on 127.0.0.1:80 (the units ping the bare address before their LAPI calls).
	/// </summary>
	[Collection("ProgramRoot")]
	public class IpcStationUnitTests
	{
		// What discovery hands the station: a customisable barcode ("18...") and the camera's MAC.
		private const string Barcode = "18023500000000000001";
		private const string Mac = "02:00:00:00:00:11";

		[Fact]
		public void Ageing_InitReachesTheCamera_ThenItsUptimeIsJudgedAgainstTheOthers()
		{
			using (Loopback.StartShippedCamera())
			{
				string magnet = Guid.NewGuid().ToString();
				var global = new Global(magnet);
				InjectHelper.InjectInstance(magnet, global);
				InjectHelper.InjectInstance(magnet, new FunctionHelper(magnet));
				var station = new Ageing.GlobalUnit(magnet);
				InjectHelper.InjectInstance(magnet, station);
				station.CreateUUTControler(1);
				Messenger.Default.Unregister(station);
				var board = station.GetUUTControlerById(1).TestBoard;
				board.IPAddress = "127.0.0.1";
				board.MAC = Mac;
				board.FullBarcode = Barcode;
				// As UUTControler.TestInitFunc sets it before each run.
				board.IsNeedSoftwareUpdate = true;

				Assert.True(Bind(new Ageing.TestUnits.TestUnit_Init(), magnet).Start());

				// The search loop's uptime read, in whole minutes, then the pass/fail rule (ExceptionTime 30): close to
				// a camera aged 20 minutes passes, an hour below the average with one aged 120 minutes fails.
				var runTime = new IPCLapiHelper(board.IPAddress, global.Username, global.Password).GetRunTime();
				Assert.True(runTime.Result, runTime.Message);
				string uptime = $"{runTime.Data.RunTime / 60}分钟";
				foreach (var (other, pass) in new[] { ("20分钟", true), ("120分钟", false) })
				{
					int average = RunTimeRule.Average(new List<string> { other, uptime });
					Assert.Equal(pass, RunTimeRule.IsPass(uptime, average, "30"));
				}
			}
		}

		[Fact]
		public void Studio_InitThenUpgradeTo100Percent_AndAnUpgradeTheCameraReportsFailedFailsTheUnit()
		{
			string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(temp);
			File.WriteAllBytes(temp + "IPC_V2.zip", new byte[] { 1, 2, 3, 4 });
			try
			{
				foreach (bool upgradeFails in new[] { false, true })
				{
					// A camera whose upgrade goes wrong reports status 5 (升级出错) once the firmware is uploaded.
					using (Loopback.StartShippedCamera(s => { if (upgradeFails) s.AfterSent["/LAPI/V1.0/System/UploadFirmware"]["/LAPI/V1.0/System/UpgradeStatus"]["Status"] = 5; }))
					{
						string magnet = Guid.NewGuid().ToString();
						// Firmware staged by 准备; no reboot wait after the upload: the stand-in does not go down.
						var global = new Studio.Functions.Global(magnet) { SoftWarePath = temp + "IPC_V2.zip", LocalTempPath = temp };
						global.iLoopTestNum = 0;
						InjectHelper.InjectInstance(magnet, global);
						InjectHelper.InjectInstance(magnet, new Studio.Functions.FunctionHelper(magnet));
						var station = new Studio.GlobalUnit(magnet);
						InjectHelper.InjectInstance(magnet, station);
						station.CreateUUTControler(1);
						Messenger.Default.Unregister(station);
						var board = station.GetUUTControlerById(1).TestBoard;
						board.MAC = Mac;
						board.FullBarcode = Barcode;
						board.TestResult = true;
						var row = DeviceRow<Studio.Model.DeviceModel>();
						row.IP = "127.0.0.1";
						row.Mac = Mac;
						global.DeviceList.Add(row);

						Assert.True(Bind(new Studio.TestUnits.TestUnit_Init(), magnet).Start());
						Assert.Equal(!upgradeFails, Bind(new Studio.TestUnits.TestUnit_Upgrade(), magnet).Start());
						Assert.Equal(upgradeFails ? "升级状态：升级出错！" : "升级状态：升级成功！", row.Remarks);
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
