using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace FactoryTestTool.Tests.VideoStudio
{
    /// <summary>
    /// The menu reaches 016 through 009: Menus.xml opens 009's MainPanel with Params = 016's DLL, and MainPanel.InitBL
    /// loads PathConstants.UserPluginsPath + Params and creates its first concrete IVideoPlayerInit. The same lookup here,
    /// reflection-only (the plug-in's types are WPF), in the program folder the build lays out (bin/).
    /// </summary>
    public class VideoStudioEntryTests
    {
        [Fact]
        public void TheVideoStudioMenuNamesAPluginWithAVideoPlayerInit()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "FactoryTestTool.slnx")))
            {
                dir = dir.Parent;
            }
            Assert.NotNull(dir);
            string program = Path.Combine(dir.FullName, "bin");
            string plugins = Path.Combine(program, "Torrolor.LANVATRA");

            XElement menu = XDocument.Load(Path.Combine(program, "UserConfig", "Menus.xml")).Root.Elements("Menu")
                .Single(x => (string)x.Element("ClassName") == "VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.MainPanel");
            Assert.True(File.Exists(Path.Combine(plugins, (string)menu.Element("DllName"))));

            ResolveEventHandler resolve = (sender, e) =>
            {
                string file = Path.Combine(plugins, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.ReflectionOnlyLoadFrom(file) : Assembly.ReflectionOnlyLoad(e.Name);
            };
            AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += resolve;
            try
            {
                Assembly plugin = Assembly.ReflectionOnlyLoadFrom(Path.Combine(plugins, (string)menu.Element("Params")));
                Type[] types;
                try
                {
                    types = plugin.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // Types built on WPF classes do not load here; the entry class is not one of them.
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                Type entry = types.FirstOrDefault(t => !t.IsAbstract && !t.IsInterface
                    && t.GetInterfaces().Any(i => i.FullName == "VELNEVIO.TALRIMEX.TestStudioFramework.Interface.IVideoPlayerInit"));
                Assert.NotNull(entry);
                Assert.Equal("CommonModuleCustomTool.Plugin.VideoStudio.VideoPlayerInit", entry.FullName);
            }
            finally
            {
                AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= resolve;
            }
        }
    }
}
