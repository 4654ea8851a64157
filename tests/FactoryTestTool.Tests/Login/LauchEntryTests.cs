using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace FactoryTestTool.Tests.Login
{
	/// <summary>
	/// The program folder the build lays out (bin/): Lauch.exe with its config at the root, the login entry it names
	/// under Torrolor.LANVATRA\. Lauch resolves the entry as CurrentDirectory + StartDll, GetType(StartClass),
	/// GetMethod(StartMethod), Invoke(null, null); the same steps here, short of invoking (the entry is WPF), reflection-only
	/// so that nothing of the program folder runs or mixes with the assemblies the other tests load.
	/// </summary>
	public class LauchEntryTests
	{
		internal static string ProgramFolder()
		{
			var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (dir != null && !File.Exists(Path.Combine(dir.FullName, "FactoryTestTool.slnx")))
			{
				dir = dir.Parent;
			}
			Assert.NotNull(dir);
			return Path.Combine(dir.FullName, "bin");
		}

		/// <summary>As shipped (the IPC tool), and with StartDll/StartClass switched to the NVR tool as the README says.</summary>
		[Theory]
		[InlineData(null, null)]
		[InlineData(@"\Torrolor.LANVATRA\NVRModuleCustomTool.Plugin.Main.dll", "NVRModuleCustomTool.Plugin.Main.Main")]
		public void LauchConfigNamesAPublicStaticParameterlessEntryInTheLaidOutFolder(string nvrDll, string nvrClass)
		{
			string folder = ProgramFolder();
			Assert.True(File.Exists(Path.Combine(folder, "Lauch.exe")));
			Assert.True(File.Exists(Path.Combine(folder, "Torrolor.LANVATRA", "SystemUpgradeAgent.exe")));
			XElement settings = XDocument.Load(Path.Combine(folder, "Lauch.exe.config")).Root.Element("appSettings");
			Func<string, string> setting = key => settings.Elements("add").Single(x => x.Attribute("key").Value == key).Attribute("value").Value;

			string startDll = nvrDll ?? setting("StartDll");
			Assert.StartsWith(@"\Torrolor.LANVATRA\", startDll);
			Assembly entry = Assembly.ReflectionOnlyLoadFrom((folder + startDll).Replace('\\', Path.DirectorySeparatorChar));
			Type type = entry.GetType(nvrClass ?? setting("StartClass"), true);
			MethodInfo method = type.GetMethod(setting("StartMethod"));

			Assert.NotNull(method);
			Assert.True(method.IsPublic && method.IsStatic);
			Assert.Empty(method.GetParameters());

			// LoadFile does not look beside the entry: its references (and theirs) come from the probing path.
			XNamespace asm = "urn:schemas-microsoft-com:asm.v1";
			XElement probing = XDocument.Load(Path.Combine(folder, "Lauch.exe.config")).Descendants(asm + "probing").Single();
			string parts = Path.Combine(folder, probing.Attribute("privatePath").Value);
			var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			var pending = new Queue<Assembly>(new[] { entry });
			while (pending.Count > 0)
			{
				foreach (AssemblyName reference in pending.Dequeue().GetReferencedAssemblies())
				{
					if (IsFramework(reference) || !seen.Add(reference.Name))
					{
						continue;
					}
					string file = new[] { ".dll", ".exe" }.Select(x => Path.Combine(parts, reference.Name + x)).FirstOrDefault(File.Exists);
					Assert.True(file != null, reference.Name + " is not in " + parts);
					pending.Enqueue(Assembly.ReflectionOnlyLoadFrom(file));
				}
			}
		}

		/// <summary>Tokens of the framework's own assemblies (the GAC, not the program folder).</summary>
		private static readonly HashSet<string> FrameworkTokens = new HashSet<string> { "b77a5c561934e089", "31bf3856ad364e35", "b03f5f7f11d50a3a" };

		/// <summary>Signed by the framework, or one of its facades (netstandard, System.ValueTuple) beside the runtime's mscorlib.</summary>
		private static bool IsFramework(AssemblyName reference)
		{
			string token = BitConverter.ToString(reference.GetPublicKeyToken() ?? new byte[0]).Replace("-", "").ToLowerInvariant();
			string runtime = Path.GetDirectoryName(typeof(object).Assembly.Location);
			return FrameworkTokens.Contains(token)
				|| File.Exists(Path.Combine(runtime, reference.Name + ".dll"))
				|| File.Exists(Path.Combine(runtime, "Facades", reference.Name + ".dll"));
		}
	}
}
