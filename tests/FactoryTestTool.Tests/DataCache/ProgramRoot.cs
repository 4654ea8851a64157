using System.IO;
using Torrolor.LANVATRA.Frame.Utility;
using Xunit;

namespace FactoryTestTool.Tests.DataCache
{
	/// <summary>
	/// Lays the shipped data files out under PathConstants.RootPath (the test output folder) as the build lays
	/// them out under bin/: Torrolor.LANVATRA\Config\, Torrolor.LANVATRA\Resources\Language\ and UserConfig\. Here the model DLL sits in the
	/// root itself, so the cache configs' Assembly paths drop their Torrolor.LANVATRA\ folder.
	/// </summary>
	public static class ProgramRoot
	{
		private static readonly object gate = new object();
		private static bool laid;

		public static void Lay()
		{
			lock (gate)
			{
				if (laid) return;
				string root = PathConstants.RootPath;
				// The parts' build copies their files relative to their own output (Config\, ..\UserConfig\).
				string shippedConfig = Path.Combine(root, "Config");
				string shippedUserConfig = Path.Combine(root, "..", "UserConfig");
				Directory.CreateDirectory(PathConstants.FrameConfigPath);
				Directory.CreateDirectory(PathConstants.UserConfigPath);
				foreach (string name in new[] { "MemoryCacheConfig.xml", "TestRecordDBConfig.xml" })
				{
					string text = File.ReadAllText(Path.Combine(shippedConfig, name)).Replace(@"Torrolor.LANVATRA\", string.Empty);
					File.WriteAllText(PathConstants.FrameConfigPath + name, text);
				}
				File.Copy(Path.Combine(shippedConfig, "UserConfig.xml"), PathConstants.FrameConfigPath + "UserConfig.xml", true);
				File.Copy(Path.Combine(shippedConfig, "SystemConfig.utd"), PathConstants.FrameConfigPath + "SystemConfig.utd", true);
				File.Copy(Path.Combine(shippedUserConfig, "Servers.xml"), PathConstants.UserConfigPath + "Servers.xml", true);
				File.Copy(Path.Combine(shippedUserConfig, "Menus.xml"), PathConstants.UserConfigPath + "Menus.xml", true);
				File.Delete(PathConstants.UserConfigPath + "UserConfig.xml");
				string shippedLanguages = Path.Combine(root, "Resources", "Language");
				foreach (string file in Directory.GetFiles(shippedLanguages, "*.xaml", SearchOption.AllDirectories))
				{
					string target = PathConstants.UserPluginsPath + file.Substring(root.Length);
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					File.Copy(file, target, true);
				}
				laid = true;
			}
		}

		/// <summary>Puts the shipped Servers.xml and the default UserConfig.xml back in the user config folder.</summary>
		public static void RestoreUserConfig()
		{
			string root = PathConstants.RootPath;
			File.Copy(Path.Combine(root, "..", "UserConfig", "Servers.xml"), PathConstants.UserConfigPath + "Servers.xml", true);
			File.Copy(PathConstants.FrameConfigPath + "UserConfig.xml", PathConstants.UserConfigPath + "UserConfig.xml", true);
		}
	}

	/// <summary>The cache and the data centre share process-wide state, so their tests run one at a time.</summary>
	[CollectionDefinition("ProgramRoot")]
	public class ProgramRootCollection
	{
	}
}
