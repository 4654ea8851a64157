using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using CameraStandIn;
using CommonModuleCustomTool.Plugin.Ageing.Functions;
using CommonModuleCustomTool.Plugin.IPCConfigEditor;
using DevExpress.Mvvm;
using Newtonsoft.Json.Linq;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Xunit;
using EditorFunctions = CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions;
using StudioFunctions = CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using KeyValueModel = VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel;

namespace FactoryTestTool.Tests.IpcPlugins
{
	/// <summary>
	/// 011 ageing, 012 config editor, 013 test studio: the parts that run without WPF (their panels,
	/// dialogs and commands need PresentationFramework, which Mono lacks).
	/// </summary>
	public class IpcPluginTests
	{
		// The capability helper logs in with SWFuncSet(ip)'s built-in account; the studio's units with the station's login.
		private const string User = "admin";
		private const string CapabilityPassword = "<device-password>";
		private const string StationPassword = "123456";

		/// <summary>
		/// Every camera here reports the same serial and device name. Only the login and the
		/// prototype change from test to test.
		/// </summary>
		private static CameraServer StartCamera(string password, string prototypeName, params string[] paths) =>
			Loopback.StartCamera(User, password, new JObject { ["SerialNumber"] = "213721G1JTS761499330", ["PrototypeName"] = prototypeName, ["DeviceName"] = "IPC" }, paths);

		[Fact]
		public void AgeingFailsADeviceWhoseUptimeIsMoreThanTheExceptionTimeBelowTheAverage()
		{
			// 120 + 100 + 59 over four devices (one without an uptime) = 69.
			var runTimes = new List<string> { "120分钟", "100分钟", "", "59分钟" };
			// 279 / 4 = 69.75 truncates to 69. The empty uptime still counts towards the divisor.
			int average = RunTimeRule.Average(runTimes);

			Assert.Equal(69, average);
			// With ExceptionTime 30 the floor is 69 - 30 = 39 minutes. 39 still passes and 38
			// fails, so the bound is inclusive.
			Assert.True(RunTimeRule.IsPass("100分钟", average, "30"));
			Assert.True(RunTimeRule.IsPass("39分钟", average, "30"));
			Assert.False(RunTimeRule.IsPass("38分钟", average, "30"));
			// A device without an uptime fails rather than being skipped.
			Assert.False(RunTimeRule.IsPass("", average, "30"));
			// No devices gives an average of 0 instead of a division by zero.
			Assert.Equal(0, RunTimeRule.Average(new List<string>()));
		}

		private static List<ConfigModel> Scheme()
		{
			return new List<ConfigModel>
			{
				new ConfigModel("设备名称", "IPC-A", true),
				new ConfigModel("Logo文件", string.Empty, false),
			};
		}

		[Fact]
		public void ALicenceFileTheToolCannotDecryptIsRefusedAtTheRead()
		{
			var cache = new LicenseCache();
			string file = Path.GetTempFileName();
			try
			{
				// Terms that would pass every later check (module, this machine, dates), in a file that is not
				// encrypted: the read (LoadModelFromFileWithValidation with decryption) is what refuses it.
				var licence = new JObject
				{
					["Name"] = "Customer",
					["App"] = "CommonModuleCustomTool",
					["HardID"] = cache.PcHardId,
					["StartDate"] = DateTime.Now.AddDays(-60),
					["EndDate"] = DateTime.Now.AddDays(30),
					["CommonConfigModel"] = new JArray(new JObject { ["Key"] = "设备名称" }),
					["SoftwareCfgModel"] = new JArray(),
				};
				Singleton<JsonFileHelper>.Instance.SaveModelToFileWithValidation(file, licence);

				var result = cache.LoadLicense(file);

				Assert.False(result.Item1);
				// A refused read also leaves the cache with its licence switched off.
				Assert.False(cache.UseLicense);
				Assert.Equal("【警告】License文件读取异常，客户定制功能已禁用！", result.Item2);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void WithoutALicenceFileTheCheckRefusesInsteadOfCrashing()
		{
			var cache = new LicenseCache();
			// A fresh GUID under the temp folder names a file that cannot exist yet.
			var result = cache.LoadLicense(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".utl"));

			Assert.False(result.Item1);
			Assert.Contains("License文件不存在", result.Item2);
			Assert.Equal(new[] { "设备名称" }, cache.CheckLocalFile(Scheme()));
		}

		[Fact]
		public void ASavedSchemeKeepsItsSettingsPrototypeAndSceneCapabilityForTheNextOpen()
		{
			using (var camera = StartCamera(CapabilityPassword, "IPC-PROTO", "/LAPI/V1.0/System/Customized/Capabilities"))
			{
				string message;
				WebApiFunc.Request("http://" + camera.Address + "/LAPI/V1.0/System/Customized/Capabilities", User, CapabilityPassword, "PUT",
					new { ImageSceneCapability = "0,2,3", LicencePlateModeCapacity = "3,9" }.ToJson(), "application/json", out message);
				// A unique scheme name keeps this folder apart from any other. The finally block
				// removes it.
				string name = "S" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
				string folder = PathConstants.UserDataPath + "UserSetting" + Path.DirectorySeparatorChar + "CustomConfig" + Path.DirectorySeparatorChar + name + Path.DirectorySeparatorChar;
				Directory.CreateDirectory(folder);
				var global = EditorFunctions.Global.Instance;
				var helper = EditorFunctions.FunctionHelper.Instance;
				// Global and FunctionHelper are shared instances, so the test sets every field the
				// file steps read.
				global.IPAddr = camera.Address;
				global.PrototypeName = "IPC-PROTO";
				global.CustomResultList = new List<CommonInputResult> { new CommonInputResult { Key = "车牌模式", Value = "关闭" } };
				var model = new UserConfigModel();
				model.ConfigModelList.Add(new ConfigModel("图像场景", "2", true));
				try
				{
					// The save command's file steps: scene capability, prototype, then the scheme JSON.
					helper.CreateSceneCapFile(folder);
					helper.CreateDeviceInfoFile(folder);
					Singleton<JsonFileHelper>.Instance.SaveModelToFileWithValidation(folder + name + ".utd", model);

					// Plate mode off: the normal scenes without the plate ones.
					var caps = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<List<KeyValueModel>>(folder + "Capability.utd");
					Assert.True(caps.Item1, caps.Item3);
					Assert.Equal("0,2", caps.Item2.Single(x => x.Key == "SceneCap").Value);

					// Opening reads the prototype back from the scheme folder.
					global.PrototypeName = null;
					global.TargetFileName = name + ".utd";
					helper.GetDeviceInfo();
					Assert.Equal("IPC-PROTO", global.PrototypeName);
					var opened = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<UserConfigModel>(folder + name + ".utd");
					Assert.True(opened.Item1, opened.Item3);
					Assert.Equal("2", opened.Item2.ConfigModelList.Single(x => x.Key == "图像场景").Value);
				}
				finally
				{
					Directory.Delete(folder, true);
				}
			}
		}

		[Fact]
		public void PrepareStagesTheChosenFilesIntoTheTempFolder()
		{
			// Each test injects its instances under its own magnet id, so stations do not share
			// state.
			string magnet = Guid.NewGuid().ToString();
			var global = new StudioFunctions.Global(magnet);
			global.LocalTempPath = Path.Combine(Path.GetTempPath(), magnet) + Path.DirectorySeparatorChar;
			InjectHelper.InjectInstance(magnet, global);
			var helper = new StudioFunctions.FunctionHelper(magnet);
			string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(source);
			try
			{
				File.WriteAllText(Path.Combine(source, "alarm.g711"), "audio");
				File.WriteAllText(Path.Combine(source, "brand.png"), "logo");

				Assert.True(helper.FileCopy(Path.Combine(source, "alarm.g711")));
				Assert.True(helper.LogoCopy(Path.Combine(source, "brand.png")));
				// A source that does not exist gives false rather than an exception.
				Assert.False(helper.FileCopy(Path.Combine(source, "missing.zip")));

				Assert.Equal("audio", File.ReadAllText(global.LocalTempPath + "alarm.g711"));
				// The logo is staged under the fixed name the custom file refers to.
				Assert.Equal("logo", File.ReadAllText(global.LocalTempPath + "logo.png"));
			}
			finally
			{
				Directory.Delete(source, true);
				// The staging folder is removed only if a copy created it.
				if (Directory.Exists(global.LocalTempPath)) Directory.Delete(global.LocalTempPath, true);
			}
		}

		[Theory]
		[InlineData("IPC-PROTO", true)]
		[InlineData("IPC-OTHER", false)]
		public void TheCheckUnitPassesOnlyWhenTheCameraIsTheSchemesPrototype(string schemePrototype, bool pass)
		{
			using (var camera = StartCamera(StationPassword, "IPC-PROTO", "/LAPI/V1.0/System/DeviceInfo"))
			{
				string magnet = Guid.NewGuid().ToString();
				// The camera always reports IPC-PROTO, so only the scheme's prototype decides the
				// outcome.
				var global = new StudioFunctions.Global(magnet) { IsCustomFuntionInfo = true, PrototypeName = schemePrototype };
				InjectHelper.InjectInstance(magnet, global);
				InjectHelper.InjectInstance(magnet, new StudioFunctions.FunctionHelper(magnet));
				var station = new CommonModuleCustomTool.Plugin.IPCTestStudio.GlobalUnit(magnet);
				InjectHelper.InjectInstance(magnet, station);
				station.CreateUUTControler(1);
				Messenger.Default.Unregister(station);
				var board = station.GetUUTControlerById(1).TestBoard;
				board.IPAddress = camera.Address;
				// Starts true, so the assertion at 209 shows the unit itself turns the board's
				// result to false.
				board.TestResult = true;

				var unit = new CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits.TestUnit_Check();
				// The unit finds its station and board through these two ids. Both must be set
				// before TestFunc runs.
				typeof(Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation.BaseTestUnit).GetProperty("MagnetID").SetValue(unit, magnet);
				typeof(Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation.BaseTestUnit).GetProperty("UUTId").SetValue(unit, 1);
				// TestFunc is non-public, so it is called through reflection without going through
				// the unit's Start.
				bool result = (bool)unit.GetType().GetMethod("TestFunc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(unit, null);

				Assert.Equal(pass, result);
				Assert.Equal(pass, board.TestResult);
			}
		}

		[Theory]
		[InlineData("CommonModuleCustomTool.Plugin.Ageing.dll", "CommonModuleCustomTool.Plugin.Ageing.MainPanel")]
		[InlineData("CommonModuleCustomTool.Plugin.IPCTestStudio.dll", "CommonModuleCustomTool.Plugin.IPCTestStudio.MainPanel")]
		public void TheMenuEntryNamesTheBuiltPanel(string dllName, string className)
		{
			// Menus.xml sits in UserConfig beside the program root, not inside it.
			string menus = File.ReadAllText(Path.Combine(PathConstants.RootPath, "..", "UserConfig", "Menus.xml"));
			Assert.Contains("<DllName>" + dllName + "</DllName>", menus);
			Assert.Contains("<ClassName>" + className + "</ClassName>", menus);
			// The main window opens the entry as a docked document; the type is read from the built
			// assembly's metadata, since loading it needs WPF.
			using (var stream = File.OpenRead(Path.Combine(PathConstants.RootPath, dllName)))
			using (var pe = new PEReader(stream))
			{
				MetadataReader md = pe.GetMetadataReader();
				// Single fails the test if the class is missing or appears twice.
				TypeDefinition entry = md.TypeDefinitions.Select(md.GetTypeDefinition)
					.Single(t => md.GetString(t.Namespace) + "." + md.GetString(t.Name) == className);
				Assert.True((entry.Attributes & TypeAttributes.Public) != 0);
				// The cast holds only while the base type comes from another assembly. A base
				// defined in the panel's own assembly is a TypeDefinitionHandle and the cast
				// throws. Only the name is compared, not the namespace.
				Assert.Equal("LayoutDocument", md.GetString(md.GetTypeReference((TypeReferenceHandle)entry.BaseType).Name));
			}
		}
	}
}
