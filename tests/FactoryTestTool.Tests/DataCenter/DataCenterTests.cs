using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FactoryTestTool.Tests.DataCache;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using Xunit;

namespace FactoryTestTool.Tests.DataCenter
{
	[Collection("ProgramRoot")]
	public class DataCenterTests : IDisposable
	{
		private static DataCenterContext Context => Singleton<DataCenterContext>.Instance;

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
			Assert.Equal(7, Context.Menus.Count);
			Assert.All(Context.Menus, m => Assert.StartsWith(Path.GetFileNameWithoutExtension(m.DllName) + ".", m.ClassName));

			var config = FunctionHelper.LoadSystemConfig();
			Assert.True(config.Result, config.Message);
			Assert.NotNull(config.Data.TestRecord);
		}

		[Fact]
		public void LoadDefaultServerPicksTheConfiguredGroupAndItsMainServer()
		{
			WriteServers("LineB");

			Assert.Equal("LineB", FunctionHelper.LoadDefaultServer());

			Assert.Equal("2", Context.ServerID);
			Assert.Equal("B", Context.ServiceAtsIDRule);
			Assert.Equal(2, Context.Servers.Count);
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
			Assert.Equal("LineA", XDocument.Load(PathConstants.UserConfigPath + "UserConfig.xml").Root.Element("DefaultServer").Value);
		}

		[Fact]
		public void SavedMagnetsSurviveANewLoadAndDeletedOnesAreGone()
		{
			string removedId = Guid.NewGuid().ToString(), keptId = Guid.NewGuid().ToString();
			DataCacheAPI.InitCacheTable();
			DataCacheAPI.SyncLocalDB();
			FunctionHelper.SaveUserMagnets(new List<CMMagnetModel>
			{
				new CMMagnetModel { MagnetId = removedId, MagnetTitle = "IPC整机测试", MagnetIndex = 0 },
				new CMMagnetModel { MagnetId = keptId, MagnetTitle = "NVR整机测试", MagnetIndex = 1 },
			});
			DataCacheTests.WaitForWrites();
			FunctionHelper.DeleteUserMagnets(new List<CMMagnetModel> { new CMMagnetModel { MagnetId = removedId, MagnetTitle = "IPC整机测试" } });

			DataCacheTests.Reload();

			List<CMMagnetModel> magnets = FunctionHelper.GetUserMagnets();
			Assert.DoesNotContain(magnets, m => m.MagnetId == removedId);
			Assert.Equal(1, magnets.Single(m => m.MagnetId == keptId).MagnetIndex);
		}
	}
}
