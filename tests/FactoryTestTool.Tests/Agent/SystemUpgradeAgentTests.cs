using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using FactoryTestTool.Tests.Login;
using Xunit;

namespace FactoryTestTool.Tests.Agent
{
	/// <summary>Runs SystemUpgradeAgent.exe under mono as the auto update starts it.</summary>
	public class SystemUpgradeAgentTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own folder, and
		/// Dispose removes it.
		/// </summary>
		private readonly string root = Path.Combine(Path.GetTempPath(), "agent-" + Guid.NewGuid().ToString("N"));

		public SystemUpgradeAgentTests()
		{
			// The agent runs with root as its working directory, and the tests read the upgrade
			// config from root/Config. So the program's Config files are copied there first.
			Directory.CreateDirectory(Path.Combine(root, "Config"));
			foreach (string file in Directory.GetFiles(Path.Combine(LauchEntryTests.ProgramFolder(), "Config")))
				File.Copy(file, Path.Combine(root, "Config", Path.GetFileName(file)));
		}

		public void Dispose()
		{
			Directory.Delete(root, true);
		}

		private string RunAgent(params string[] args)
		{
			string agent = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemUpgradeAgent.exe");
			var info = new ProcessStartInfo("mono", "\"" + agent + "\" " + string.Join(" ", args))
			{
				WorkingDirectory = root,
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
			};
			using (var p = Process.Start(info))
			{
				// Closing standard input makes any console read in the agent return at once
				// instead of waiting.
				p.StandardInput.Close();
				// Output is read to the end before waiting for exit, so a full output pipe cannot
				// block the agent while the test waits on it.
				string output = p.StandardOutput.ReadToEnd();
				Assert.True(p.WaitForExit(30000));
				return output;
			}
		}

		[Fact]
		public void ReplacesUpdateFilesAndWritesTheUpgradeConfig()
		{
			File.WriteAllText(Path.Combine(root, "x.dll"), "old");
			File.WriteAllText(Path.Combine(root, "x.dll.updateFile"), "new");
			File.WriteAllText(Path.Combine(root, "SystemUpgradeAgent.exe.updateFile"), "agent");
			string config = Path.Combine(root, "Config", "SystemUpgradeConfig.xml");

			// Arguments in order: the root folder, a process id, then the tag, date and version
			// that the saved config is expected to hold.
			RunAgent(root, "-1", "0123456789abcdef0123456789abcdef", "2026-12-13", "1.2.3");

			Assert.Equal("new", File.ReadAllText(Path.Combine(root, "x.dll")));
			Assert.False(File.Exists(Path.Combine(root, "x.dll.updateFile")));
			// The agent's own update file stays in place; only other files are replaced.
			Assert.True(File.Exists(Path.Combine(root, "SystemUpgradeAgent.exe.updateFile")));
			XElement saved = XDocument.Load(config).Root;
			Assert.Equal("0123456789abcdef0123456789abcdef", saved.Element("Md5Tag").Value);
			Assert.Equal("2026-12-13", saved.Element("UpgradeDate").Value);
			Assert.Equal("1.2.3", saved.Element("Version").Value);
			Assert.NotNull(saved.Element("LastUpdateDate"));
		}

		[Fact]
		public void AnApplicationThatHasAlreadyExitedStillGetsItsFilesReplaced()
		{
			File.WriteAllText(Path.Combine(root, "x.dll.updateFile"), "new");
			int pid;
			// "true" exits at once, so pid names a process that has already exited by the time the
			// agent gets it.
			using (var gone = Process.Start(new ProcessStartInfo("true") { UseShellExecute = false }))
			{
				gone.WaitForExit();
				pid = gone.Id;
			}

			RunAgent(root, pid.ToString());

			Assert.Equal("new", File.ReadAllText(Path.Combine(root, "x.dll")));
		}

		[Fact]
		public void RefusesToRunWithoutARoot()
		{
			File.WriteAllText(Path.Combine(root, "x.dll.updateFile"), "new");

			string output = RunAgent();

			Assert.Contains("不允许不带参数传入", output);
			// With no arguments, nothing is replaced.
			Assert.True(File.Exists(Path.Combine(root, "x.dll.updateFile")));
		}
	}
}
