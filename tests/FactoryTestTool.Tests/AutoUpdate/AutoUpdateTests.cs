using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torrolor.LANVATRA.Frame.AutoUpdate;
using Torrolor.LANVATRA.Frame.Models;
using UpdateServer;
using Xunit;

namespace FactoryTestTool.Tests.AutoUpdate
{
	/// <summary>
	/// An update check as the login runs it: SoftwareUpgradeHelper.GetXML against the update-server stand-in,
	/// then AutoUpdateManagement compares MD5s with the program folder (the current directory), downloads and stages.
	/// </summary>
	[Collection("CurrentDirectory")]
	public class AutoUpdateTests : IDisposable
	{
		private readonly string work = Path.Combine(Path.GetTempPath(), "autoupdate-" + Guid.NewGuid().ToString("N"));
		private readonly string published;
		private readonly string program;
		private readonly string oldDirectory = Environment.CurrentDirectory;
		private readonly int port;
		private readonly FileServer server;

		public AutoUpdateTests()
		{
			published = Path.Combine(work, "published");
			program = Path.Combine(work, "program");
			Directory.CreateDirectory(Path.Combine(published, "Torrolor.LANVATRA"));
			Directory.CreateDirectory(Path.Combine(program, "Torrolor.LANVATRA"));
			File.WriteAllText(Path.Combine(published, "Torrolor.LANVATRA", "Changed.dll"), "new build");
			File.WriteAllText(Path.Combine(program, "Torrolor.LANVATRA", "Changed.dll"), "old build");
			File.WriteAllText(Path.Combine(published, "Same.txt"), "unchanged");
			File.WriteAllText(Path.Combine(program, "Same.txt"), "unchanged");

			port = Loopback.FreePort();
			server = new FileServer(published, port, "2.0.1", "operator", "secret");
			server.Start();
			Environment.CurrentDirectory = program;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = oldDirectory;
			server.Dispose();
			Directory.Delete(work, true);
		}

		private XDocument GetXml(string user = "operator", string pwd = "secret")
		{
			using (var helper = new SoftwareUpgradeHelper("http://127.0.0.1", port.ToString(), user, pwd, "app", "token"))
			{
				var result = helper.GetXML();
				Assert.True(result.Item1, result.Item2 + result.Item4);
				return result.Item3;
			}
		}

		[Fact]
		public void FindsTheChangedFileDownloadsItChecksItsMd5AndStagesIt()
		{
			XDocument document = GetXml();
			Assert.Equal("2.0.1", document.Root.Element("tag").Attribute("version").Value);
			Assert.Equal(2, document.Root.Elements("file").Count());

			var management = new AutoUpdateManagement(string.Empty, "127.0.0.1", port.ToString());
			Assert.True(management.Init(document));
			management.CheckUpdateFiles();
			Assert.True(management.NeedDownload);
			Assert.Equal(1, management.TotleFiles);

			Assert.True(management.StartDownload());
			string target = Path.Combine(program, "Torrolor.LANVATRA", "Changed.dll");
			Assert.Equal("new build", File.ReadAllText(target + ".updateFile"));
			Assert.Equal("old build", File.ReadAllText(target));
		}

		[Fact]
		public void ADownloadWithAWrongMd5IsRefusedAndNotStaged()
		{
			XDocument document = GetXml();
			XElement changed = document.Root.Elements("file").Single(x => x.Attribute("path").Value.EndsWith("Changed.dll"));
			changed.Attribute("md5").Value = new string('0', 32);

			var management = new AutoUpdateManagement(string.Empty, "127.0.0.1", port.ToString());
			management.Init(document);
			management.CheckUpdateFiles();
			Assert.Equal(1, management.TotleFiles);

			var refused = Assert.Throws<KernelException>(() => management.StartDownload());
			Assert.Contains("MD5", refused.Message);
			Assert.False(File.Exists(Path.Combine(program, "Torrolor.LANVATRA", "Changed.dll.updateFile")));
		}

		[Fact]
		public void TheUpgradeAgentIsStagedOnlyOnceItsMd5Matches()
		{
			string agent = Path.Combine("Torrolor.LANVATRA", "SystemUpgradeAgent.exe");
			File.WriteAllText(Path.Combine(published, agent), "new agent");
			File.WriteAllText(Path.Combine(program, agent), "old agent");
			XDocument document = GetXml();
			XElement element = document.Root.Elements("file").Single(x => x.Attribute("path").Value.EndsWith("SystemUpgradeAgent.exe"));
			string md5 = element.Attribute("md5").Value;
			element.Attribute("md5").Value = new string('0', 32);

			var management = new AutoUpdateManagement(string.Empty, "127.0.0.1", port.ToString());
			management.Init(document);
			management.CheckUpdateFiles(new List<string> { "Changed.dll" });
			Assert.Contains("MD5", Assert.Throws<KernelException>(() => management.StartDownload()).Message);
			Assert.Equal("old agent", File.ReadAllText(Path.Combine(program, agent)));

			element.Attribute("md5").Value = md5;
			management.Init(document);
			management.CheckUpdateFiles(new List<string> { "Changed.dll" });
			Assert.True(management.StartDownload());
			Assert.Equal("new agent", File.ReadAllText(Path.Combine(program, agent) + ".updateFile"));
		}
	}

	/// <summary>The program folder is the process's current directory, so these run apart from all others.</summary>
	[CollectionDefinition("CurrentDirectory", DisableParallelization = true)]
	public class CurrentDirectoryCollection
	{
	}
}
