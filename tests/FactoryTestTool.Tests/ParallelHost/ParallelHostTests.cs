using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using DevExpress.Mvvm;
using FactoryTestTool.Tests.DataCache;
using Newtonsoft.Json.Linq;
using ParallelTestProgram;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;
using Xunit;

namespace FactoryTestTool.Tests.ParallelHost
{
    /// <summary>
    /// The parallel test host (041 ParellelMainPanel, BaseMainWindowsVM) with the test-program stand-in
    /// (stubs/ParallelTestProgram). 041's view models and any ISystemInit carry WPF types, which Mono cannot load, so
    /// LoadValues' lookup runs here on the DLL the build lays out, and the stand-in's station and units run as
    /// SystemInit.Init, TestSysInit, AppendUUT and the panel's init and run buttons run them.
    /// The runs are recorded in the local cache, shared with the engine tests, so these run with them.
    /// </summary>
    [Collection("ProgramRoot")]
    public class ParallelHostTests
    {
        private const string User = "admin";
        private const string Password = "line-password";

        [Fact]
        public void TheMenuEntryOpensTheHostWithATestProgramTheBuildLaysOut()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "FactoryTestTool.slnx")))
            {
                dir = dir.Parent;
            }
            Assert.NotNull(dir);
            string plugins = Path.Combine(dir.FullName, "bin", "Torrolor.LANVATRA");
            XElement menu = XDocument.Load(Path.Combine(dir.FullName, "bin", "UserConfig", "Menus.xml")).Root.Elements("Menu")
                .Single(x => (string)x.Element("ClassName") == "VELNEVIO.TALRIMEX.TestStudioFramework.UI.ParellelMainPanel");
            Assert.True(File.Exists(Path.Combine(plugins, (string)menu.Element("DllName"))));

            // BaseMainWindowsVM.LoadValues, on PathConstants.UserPluginsPath + Params of the laid-out program.
            Assembly requestAssembly = Assembly.LoadFile(Path.Combine(plugins, (string)menu.Element("Params")));
            Singleton<AssemblyHelper>.Instance.CheckPublicKeyTokenAndThrowEx(requestAssembly);
            Type itype = requestAssembly.GetTypes().Where(w => !w.IsAbstract && !w.IsInterface && typeof(ISystemInit).IsAssignableFrom(w)).FirstOrDefault();

            Assert.Equal("ParallelTestProgram.SystemInit", itype?.FullName);
            Assert.True(typeof(IParellelSystemInit).IsAssignableFrom(itype));
        }

        [Fact]
        public void TheUnitsPassOnTheCameraAndFailWhenTheUnitUnderTestDoesNotAnswer()
        {
            ProgramRoot.Lay();
            DataCacheAPI.InitCacheTable();
            DataCacheAPI.SyncLocalDB();
            DataCenterContext.Instance.IsUploadTestRecord = false;
            string serial = "210235C" + Guid.NewGuid().ToString("N").Substring(0, 13).ToUpperInvariant();
            using (var camera = Loopback.StartCamera(User, Password, new JObject { ["SerialNumber"] = serial }, new[] { "/LAPI/V1.0/System/DeviceInfo" }))
            {
                new XElement("ParallelTestProgram",
                    new XElement("UUTIPFormat", "127.0.0.1"),
                    new XElement("LapiPort", camera.Port),
                    new XElement("UserName", User),
                    new XElement("Password", Password)).Save(PathConstants.UserConfigPath + "ParallelTestProgram.xml");

                // SystemInit.Init, then TestSysInit's program name and AppendUUT for UUT 1.
                string magnetId = Guid.NewGuid().ToString();
                var station = new GlobalUnit(magnetId);
                InjectHelper.InjectInstance(magnetId, station);
                station.TPSName = "paralleltestprogram";
                UUTFunction uut = station.GetUUTFunctionById(1);
                // Its mirroring between UUTs runs on the WPF dispatcher; with one UUT it changes nothing.
                Messenger.Default.Unregister(station);
                uut.InitSelf();
                station.SysInit.Execute(null);

                Assert.Equal(TestResult.Pass, Run(uut));
                Assert.Equal(serial, uut.SerialNumber);

                camera.Dispose();
                Assert.Equal(TestResult.Fail, Run(uut));
                Assert.Equal(new[] { TestResult.Passed, TestResult.Failed }, uut.TestUnits.Select(u => u.TestResult).ToArray());
            }
        }

        [Fact]
        public void TheUnitPanelsPingLoopRunsAgainWhenThePanelIsShownWhileItsLastPingIsStillGoing()
        {
            // UUTControlPanel stops its ping TimerThread on Unloaded and starts it on Loaded.
            var entered = new SemaphoreSlim(0);
            var ping = new ManualResetEventSlim(false);
            var timer = new TimerThread(50, () => { entered.Release(); ping.Wait(); }, ApartmentState.STA);
            timer.Start();
            Assert.True(entered.Wait(5000));

            timer.Stop();
            timer.Start();
            ping.Set();

            Assert.True(entered.Wait(5000) && entered.Wait(5000), "the ping loop did not start again");
            timer.Stop();
        }

        /// <summary>The UUT panel's run button, until the run has ended.</summary>
        private static TestResult Run(UUTFunction uut)
        {
            uut.TestStart.Execute(null);
            var watch = Stopwatch.StartNew();
            while (uut.IsTestRunning || uut.TestResult == TestResult.Running)
            {
                Assert.True(watch.ElapsedMilliseconds < 30000, "the run did not finish");
                Thread.Sleep(100);
            }
            return uut.TestResult;
        }
    }
}
