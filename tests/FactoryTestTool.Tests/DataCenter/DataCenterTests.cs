using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using FactoryTestTool.Tests.DataCache;
using FactoryTestTool.Tests.Engine;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using UpdateServer;
using Xunit;

namespace FactoryTestTool.Tests.DataCenter
{
	[Collection("ProgramRoot")]
	public class DataCenterTests : IDisposable
	{
		/// <summary>
		/// A process-wide singleton, so a test sees whatever the previous load left in it.
		/// </summary>
		private static DataCenterContext Context => Singleton<DataCenterContext>.Instance;

		/// <summary>
		/// Restored before and after each test, so each one starts from the shipped servers and the
		/// default user config.
		/// </summary>
		public DataCenterTests()
		{
			ProgramRoot.Lay();
			ProgramRoot.RestoreUserConfig();
		}

		public void Dispose()
		{
			ProgramRoot.RestoreUserConfig();
		}

		private static void WriteServers(string defaultServer)
		{
			new XDocument(new XElement("ROOT",
				new XElement("DefaultServer", defaultServer),
				new XElement("DefaultUser", "operator"))).Save(PathConstants.UserConfigPath + "UserConfig.xml");
			// LineB lists FILE before "Main" in mixed case, so picking its main server depends on
			// the name, not on position or exact case.
			new XDocument(new XElement("ROOT",
				new XElement("SERVERS", new XAttribute("ID", "1"), new XAttribute("NAME", "LineA"), new XAttribute("ATSIDRULE", "A"),
					new XElement("SERVER", new XAttribute("NAME", "MAIN"), new XElement("IP", "127.0.0.1"), new XElement("PORT", "8080"))),
				new XElement("SERVERS", new XAttribute("ID", "2"), new XAttribute("NAME", "LineB"), new XAttribute("ATSIDRULE", "B"),
					new XElement("SERVER", new XAttribute("NAME", "FILE"), new XElement("IP", "127.0.0.3"), new XElement("PORT", "1030")),
					new XElement("SERVER", new XAttribute("NAME", "Main"), new XElement("IP", "127.0.0.2"), new XElement("PORT", "9090")))))
				.Save(PathConstants.UserConfigPath + "Servers.xml");
		}

		[Fact]
		public void TheShippedFilesGiveTheLocalServerTheMenusAndTheSystemConfig()
		{
			Assert.Equal("LOCAL", FunctionHelper.LoadDefaultServer());
			Assert.Equal("127.0.0.1", Context.MainIP);
			Assert.Equal("zh-CN", FunctionHelper.LoadDefaultLanguage());

			FunctionHelper.LoadMenus(PathConstants.UserConfigPath + "Menus.xml");
			// The shipped Menus.xml has 7 entries, and each class name starts with its DLL's file
			// name without extension plus ".".
			Assert.Equal(7, Context.Menus.Count);
			Assert.All(Context.Menus, m => Assert.StartsWith(Path.GetFileNameWithoutExtension(m.DllName) + ".", m.ClassName));

			var config = FunctionHelper.LoadSystemConfig();
			Assert.True(config.Result, config.Message);
			Assert.NotNull(config.Data.TestRecord);
		}

		[Fact]
		public void AMissingOrCorruptedSystemConfigIsRefused()
		{
			string path = PathConstants.FrameConfigPath + "SystemConfig.utd";
			// Kept so the finally block can put the shipped file back whatever fails.
			string shipped = File.ReadAllText(path);
			try
			{
				File.Delete(path);
				var missing = FunctionHelper.LoadSystemConfig();
				Assert.False(missing.Result);
				Assert.Equal(ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.MainWindow.MainWindow.LostSystemConfig"), missing.Message);

				// The data no longer matches its MD5.
				File.WriteAllText(path, shipped.Replace("[]", "[{}]"));
				// This relies on the shipped file containing "[]"; without it the Replace changes
				// nothing and the config still loads.
				var corrupted = FunctionHelper.LoadSystemConfig();
				Assert.False(corrupted.Result);
				Assert.Equal(ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.MainWindow.MainWindow.CorruptedSystemConfig"), corrupted.Message);
			}
			finally
			{
				File.WriteAllText(path, shipped);
			}
		}

		/// <summary>
		/// The upload loop as the login starts it, against the file store stand-in on the MAIN server's address (port 1030):
		/// its first pass finds no file store and keeps the record; once the store is up, the next pass sends and deletes it.
		/// </summary>
		[Fact]
		public void TheUploadLoopKeepsARecordWhileTheUploadFailsThenSendsAndDeletesIt()
		{
			// Sets the MAIN address that the upload loop sends to.
			FunctionHelper.LoadDefaultServer();
			string store = Path.Combine(Path.GetTempPath(), "filestore-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(store);
			Directory.CreateDirectory(PathConstants.TestRecordDBPath);
			// The folder is emptied so this record is the only one pending.
			foreach (string file in Directory.GetFiles(PathConstants.TestRecordDBPath))
				File.Delete(file);
			string record = PathConstants.TestRecordDBPath + "SN001_20260101000000.db";
			File.WriteAllBytes(record, new byte[] { 1, 2, 3 });
			var upload = new Thread(FunctionHelper.UploadFunc) { IsBackground = true };
			// Created but not started, so the loop's first pass finds nothing listening on 1030.
			using (var server = new FileServer(store, 1030))
			{
				try
				{
					upload.Start();
					// Gives the loop time to try while no store is up; the record must still be
					// there afterwards.
					Thread.Sleep(2000);
					Assert.True(File.Exists(record));

					server.Start();
					TestEngineTests.WaitUntil(() => !File.Exists(record));
					// The store receives the bytes under the record's own file name.
					Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(store, "SN001_20260101000000.db")));
				}
				finally
				{
					upload.Abort();
					Directory.Delete(store, true);
				}
			}
		}

		[Fact]
		public void LoadDefaultServerPicksTheConfiguredGroupAndItsMainServer()
		{
			WriteServers("LineB");

			Assert.Equal("LineB", FunctionHelper.LoadDefaultServer());

			// ServerID and the ATSIDRULE come from the chosen group's attributes, and Servers
			// counts both of its servers.
			Assert.Equal("2", Context.ServerID);
			Assert.Equal("B", Context.ServiceAtsIDRule);
			Assert.Equal(2, Context.Servers.Count);
			// The "Main" entry's address is used, not that of FILE, which is listed first.
			Assert.Equal("127.0.0.2", Context.ServerIP);
			Assert.Equal("9090", Context.ServerPort);
			Assert.Equal("127.0.0.2", Context.MainIP);
			Assert.Equal(9090, Context.MainPort);
			Assert.Equal("operator", FunctionHelper.LoadDefaultUser());
		}

		[Fact]
		public void AnUnknownDefaultServerFallsBackToTheFirstGroupAndIsSaved()
		{
			WriteServers("Gone");

			Assert.Equal("LineA", FunctionHelper.LoadDefaultServer());

			Assert.Equal("127.0.0.1", Context.MainIP);
			// The fallback group is written back as the new DefaultServer.
			Assert.Equal("LineA", XDocument.Load(PathConstants.UserConfigPath + "UserConfig.xml").Root.Element("DefaultServer").Value);
		}

		[Fact]
		public void SavedMagnetsSurviveANewLoadAndDeletedOnesAreGone()
		{
			string removedId = Guid.NewGuid().ToString(), keptId = Guid.NewGuid().ToString();
			// The cache is loaded before the magnet calls, which work through it.
			DataCacheAPI.InitCacheTable();
			DataCacheAPI.SyncLocalDB();
			FunctionHelper.SaveUserMagnets(new List<CMMagnetModel>
			{
				new CMMagnetModel { MagnetId = removedId, MagnetTitle = "IPC整机测试", MagnetIndex = 0 },
				new CMMagnetModel { MagnetId = keptId, MagnetTitle = "NVR整机测试", MagnetIndex = 1 },
			});
			// The save must land before the delete so the delete finds the stored rows.
			DataCacheTests.WaitForWrites();
			FunctionHelper.DeleteUserMagnets(new List<CMMagnetModel> { new CMMagnetModel { MagnetId = removedId, MagnetTitle = "IPC整机测试" } });

			DataCacheTests.Reload();

			List<CMMagnetModel> magnets = FunctionHelper.GetUserMagnets();
			Assert.DoesNotContain(magnets, m => m.MagnetId == removedId);
			// The kept magnet keeps index 1; deleting the other does not renumber it.
			Assert.Equal(1, magnets.Single(m => m.MagnetId == keptId).MagnetIndex);
		}
	}
}
