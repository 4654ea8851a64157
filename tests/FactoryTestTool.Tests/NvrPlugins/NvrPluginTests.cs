using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using CameraStandIn;
using DevExpress.Mvvm;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Xunit;
using Editor = NVRModuleCustomTool.Plugin.ConfigEditor;
using MT = NVRModuleCustomTool.Plugin.MergeTest;
using TS = NVRModuleCustomTool.Plugin.TestStudio;

namespace FactoryTestTool.Tests.NvrPlugins
{
    /// <summary>
    /// NVR config editor (026), merge test (028) and test studio (029): profile files, the custom and time-zone
    /// packages, and the Init / Upgrade units against the camera stand-in on 127.0.0.1.
    /// The Init units ping the board's address before the LAPI call, so that camera listens on 127.0.0.1:80.
    /// The stations share the engine's process-wide state, so these run with the engine and cache tests, one at a time.
    /// </summary>
    [Collection("ProgramRoot")]
    public class NvrPluginTests
    {
        /// <summary>
        /// The login every NVR camera here accepts and the units use.
        /// </summary>
        private const string User = "admin";
        private const string Password = "123456";

        private static string Res(string key) => ResourceHelper.GetStringResource(key);

        private static string TempDir()
        {
            // A unique folder ending in a separator, so callers append file names directly.
            string dir = Path.Combine(Path.GetTempPath(), "nvr-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The camera answers only the listed LAPI paths; {n} stands for any number in that place.
        /// Init tests need port 80, upgrade tests take a free port.
        /// </summary>
        private static CameraServer StartNvr(int port, string serial) =>
            Loopback.StartCamera(User, Password, new JObject { ["SerialNumber"] = serial, ["DeviceModel"] = "NVR-PROTO", ["FirmwareVersion"] = "V1" },
                new[] { "/LAPI/V1.0/System/DeviceInfo", "/LAPI/V1.0/System/Private/Upgrade",
                    "/LAPI/V1.0/System/Private/Upgrade/{n}/Firmware", "/LAPI/V1.0/System/Private/UpgradeStatus" }, port: port);

        /// <summary>
        /// Writes data as JSON to the camera with PUT. The returned message and the result are not
        /// checked.
        /// </summary>
        private static void Seed(CameraServer camera, string path, object data)
        {
            string message;
            WebApiFunc.Request("http://" + camera.Address + path, User, Password, "PUT", data.ToJson(), "application/json", out message);
        }

        /// <summary>The unit bound to the station's UUT 1, as the UUT does before a run.</summary>
        internal static T Bind<T>(T unit, string magnetId) where T : BaseTestUnit
        {
            // Binds the unit to UUT 1 of the station through its non-public Init, as the UUT does
            // before a run.
            typeof(BaseTestUnit).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(unit, new object[] { magnetId, 1, false });
            return unit;
        }

        /// <summary>028 station as MainPanel.InitSource injects it, with UUT 1.</summary>
        private static MT.Functions.Global MergeStation(string magnetId, out MT.Model.UUTBoard board)
        {
            // Unlike 015, these Globals build normally through their constructors.
            var global = new MT.Functions.Global(magnetId);
            InjectHelper.InjectInstance(magnetId, global);
            var station = new MT.GlobalUnit(magnetId);
            InjectHelper.InjectInstance(magnetId, station);
            InjectHelper.InjectInstance(magnetId, new MT.Functions.FunctionHelper(magnetId));
            station.CreateUUTControler(1);
            // Taken off the default messenger, so this station does not react to messages sent by
            // the other stations in the same process.
            Messenger.Default.Unregister(station);
            board = station.GetUUTControlerById(1).TestBoard;
            return global;
        }

        /// <summary>029 station as MainPanel.InitSource injects it, with UUT 1.</summary>
        private static TS.Functions.Global StudioStation(string magnetId, out TS.Model.UUTBoard board)
        {
            var global = new TS.Functions.Global(magnetId);
            InjectHelper.InjectInstance(magnetId, global);
            var station = new TS.GlobalUnit(magnetId);
            InjectHelper.InjectInstance(magnetId, station);
            InjectHelper.InjectInstance(magnetId, new TS.Functions.FunctionHelper(magnetId));
            station.CreateUUTControler(1);
            Messenger.Default.Unregister(station);
            board = station.GetUUTControlerById(1).TestBoard;
            return global;
        }

        /// <summary>
        /// Entry names in archive order.
        /// </summary>
        private static List<string> Entries(string zip)
        {
            using (var file = new ZipFile(zip))
            {
                return file.Cast<ZipEntry>().Select(e => e.Name).ToList();
            }
        }

        /// <summary>
        /// Reads one entry as UTF-8; a byte-order mark stays at the front of the text.
        /// </summary>
        private static string ReadEntry(string zip, string name)
        {
            using (var file = new ZipFile(zip))
            using (var reader = new StreamReader(file.GetInputStream(file.GetEntry(name)), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void ConfigEditor_SavedProfileOpensWithItsItems_AndTheTitleShowsTheSchemeState()
        {
            string file = TempDir() + "ABC.utd";
            var items = new List<ConfigModel>
            {
                new ConfigModel(Res("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.DeviceName"), "NVR-X", true),
                new ConfigModel(Res("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Password"), "ZBBEMPTY", true),
                new ConfigModel(Res("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.User"), string.Empty, false),
            };
            var helper = Singleton<Editor.Functions.FunctionHelper>.Instance;
            // An existing file, so the save has to overwrite it.
            File.WriteAllText(file, "old");

            helper.SaveCorrectedModels(file, items);
            List<ConfigModel> opened = helper.LoadCorrectedConfigModel(file);

            // Keys, values and enabled flags come back in order, including the empty, disabled
            // User item.
            Assert.Equal(items.Select(x => x.Key + "=" + x.Value + ":" + x.IsEnable), opened.Select(x => x.Key + "=" + x.Value + ":" + x.IsEnable));
            // A missing file gives null rather than an exception.
            Assert.Null(helper.LoadCorrectedConfigModel(file + ".missing"));

            var global = new Editor.Functions.Global();
            var titles = new List<string>();
            global.EditStateChanged += (s, title) => titles.Add(title);
            // The title is the name before its first dot: "ABC.V2.utd" gives "ABC". Setting
            // FileName and then Saved = false raises one title each.
            global.FileName = "ABC.V2.utd";
            global.Saved = false;
            Assert.Equal(new[] { "ABC", "ABC" + Res("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.NotSaved") }, titles);
        }

        [Fact]
        public void MergeTest_CustomZipIsBuiltFromTheProfile_WithCustomizedXmlAndLogos()
        {
            string magnetId = Guid.NewGuid().ToString();
            var global = MergeStation(magnetId, out _);
            string work = TempDir();
            global.LocalTempPath = work + "Temp" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(global.LocalTempPath);
            File.WriteAllBytes(work + "boot.jpg", new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 });
            File.WriteAllBytes(work + "web.png", new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2 });
            // The factory channel logo comes from UserConfig\Resources\Logo.
            string logoDir = PathConstants.UserConfigPath + "Resources" + Path.DirectorySeparatorChar + "Logo" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(logoDir);
            // The factory channel logo archive with a single entry; BytesSource supplies its
            // contents.
            using (var zip = ZipFile.Create(logoDir + "previewlogo.zip"))
            {
                zip.BeginUpdate();
                zip.Add(new BytesSource("factory"), "previewlogo/31_previewlogo.bmp");
                zip.CommitUpdate();
            }

            // The profile as the editor saves it: file items keep only the file name.
            var profile = new UserConfigModel();
            profile.ConfigModelList.Add(new ConfigModel(Res("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.DeviceName"), "NVR-X", true));
            profile.ConfigModelList.Add(new ConfigModel(Res("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.VendorName"), "ACME", true));
            profile.ConfigModelList.Add(new ConfigModel(Res("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.StartLogoPic"), "boot.jpg", true));
            profile.ConfigModelList.Add(new ConfigModel(Res("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.WebLogoPic"), "web.png", true));
            // Enabled with no value. The package still gets previewlogo.zip, taken from the logo
            // folder.
            profile.ConfigModelList.Add(new ConfigModel(Res("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.FactoryChannelLogo"), string.Empty, true));
            profile.ConfigModelList.Add(new ConfigModel(Res("NVRModuleCustomTool.Plugin.ConfigEditor.ControlCenter.FactoryBootLogo"), string.Empty, false));
            // Saved and loaded through JsonFileHelper, the same way the editor stores profiles.
            Singleton<JsonFileHelper>.Instance.SaveModelToFileWithValidation(work + "P.utd", profile, false);
            var read = Singleton<JsonFileHelper>.Instance.LoadModelFromFileWithValidation<UserConfigModel>(work + "P.utd", true, false);
            Assert.True(read.Item1);
            global.UserConfigModel = read.Item2;
            // The profile keeps only file names, so the full logo paths are set on the station.
            global.BootLogoPath = work + "boot.jpg";
            global.WebLogoPath = work + "web.png";
            var helper = InjectHelper.GetInstance<MT.Functions.FunctionHelper>(magnetId);
            helper.LoadConfig(global.UserConfigModel);

            Assert.True(helper.CustomFileCompress());

            string package = global.LocalTempPath + "CustomFile.zip";
            // Sorted first, so only the set of entries is checked, not their order.
            Assert.Equal(new[] { "bootlogo_non.gz", "customized.xml", "previewlogo.zip", "res.zip" }, Entries(package).OrderBy(x => x));
            var xml = new XmlDocument();
            // XmlDocument.LoadXml rejects text that starts with a byte-order mark.
            xml.LoadXml(ReadEntry(package, "customized.xml").TrimStart('\uFEFF'));
            Assert.Equal("NVR-X", xml.SelectSingleNode("/CustomerCfg/ManuInfo/DeviceName/Device1/ChangeName").InnerText);
            Assert.Equal("ACME", xml.SelectSingleNode("/CustomerCfg/ManuInfo/VendorName").InnerText);
            // The profile sets no language, and the package writes NONE.
            Assert.Equal("NONE", xml.SelectSingleNode("/CustomerCfg/CfgInfo/DefaultLanguage").InnerText);
            // The web logo goes into res.zip under a fixed name.
            Assert.Contains("factory/web/logo.png", Entries(global.LocalTempPath + "res.zip"));
            Assert.True(global.IsCustomized);
        }

        [Fact]
        public void MergeTest_ACopiedManuinfoModelKeepsItsTimeZone()
        {
            // Clone reads each field with GetString and writes it with SetString, as the data cache does.
            // The strings are loaded as the login loads them, so the map's Zone2 key reads as the Zone key.
            DataCache.ProgramRoot.Lay();
            // The strings are loaded before Res is called, as Res reads the loaded language.
            ApplicationHelper.LoadLanguage("zh-CN");
            var model = new MT.Model.ManuinfoModel();
            model.SetString(Res("NVRModuleCustomTool.Plugin.ConfigEditor.InputForm.Zone"), "GMT+05:30");
            // "GMT+05:30" comes out as "GMT+5.5": 5 h 30 min is 5.5 h.
            Assert.Equal("GMT+5.5", model.Clone<MT.Model.ManuinfoModel>().TimeZone);
        }

        [Fact]
        public void InitUnits_OnlyCustomisableSerialsReachTheDevice()
        {
            string allowedWhitelisted = "210235TMSJ0123456789";
            // Port 80, because the Init units ping the bare address. One camera serves every
            // serial tried.
            using (var nvr = StartNvr(80, "18NVR0000000000001"))
            {
                // 028: "18..." or a whitelisted prefix passes; any other serial fails before the device is asked.
                foreach (var (sn, pass) in new[] { ("18NVR0000000000001", true), (allowedWhitelisted, true), ("2102350000ABCDEFGHIJ", false) })
                {
                    string magnetId = Guid.NewGuid().ToString();
                    MergeStation(magnetId, out var board);
                    board.IPAddress = "127.0.0.1";
                    board.FullBarcode = sn;
                    Assert.Equal(pass, Bind(new MT.TestUnits.TestUnit_Init(), magnetId).Start());
                }

                // 029 accepts "18..." only.
                foreach (var (sn, pass) in new[] { ("18NVR0000000000001", true), (allowedWhitelisted, false) })
                {
                    string magnetId = Guid.NewGuid().ToString();
                    StudioStation(magnetId, out var board);
                    board.IPAddress = "127.0.0.1";
                    board.FullBarcode = sn;
                    Assert.Equal(pass, Bind(new TS.TestUnits.TestUnit_Init(), magnetId).Start());
                }
            }
        }

        /// <summary>
        /// The device-list row the unit shows progress in. DeviceModel builds WPF brushes, which Mono lacks, so the
        /// row is made without its constructor and given only its property store.
        /// </summary>
        internal static T DeviceRow<T>() where T : Torrolor.LANVATRA.Frame.Utility.WPF.VELNEVIOViewModelBase
        {
            // Skips the constructor. Only the values store is created, because the properties read
            // and write through it; every other field stays null.
            var row = (T)FormatterServices.GetUninitializedObject(typeof(T));
            typeof(Torrolor.LANVATRA.Frame.Utility.WPF.VELNEVIOViewModelBase).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(row, new Dictionary<string, object>());
            return row;
        }

        /// <summary>
        /// The device-list remark is the shipped text (028 asks ResourceHelper for it; 029 has it in its code),
        /// with the strings loaded from the program folder as the login does before any plug-in opens.
        /// </summary>
        [Fact]
        public void UpgradeUnit_PassesAt100Percent_AndFailsWhenTheDeviceNeverGetsThere()
        {
            DataCache.ProgramRoot.Lay();
            ApplicationHelper.LoadLanguage("zh-CN");
            Directory.CreateDirectory(PathConstants.UserDataPath + "Temp");
            // The firmware the upgrade units send, placed in the program's Temp folder.
            File.WriteAllBytes(PathConstants.UserDataPath + "Temp" + Path.DirectorySeparatorChar + "Program.bin", new byte[] { 1, 2, 3, 4 });
            // The camera reports a fixed percent: 100 must pass, and 50 must fail once the timeout
            // runs out.
            foreach (var (percent, pass) in new[] { (100, true), (50, false) })
            {
                // A free port per camera, so each run gets a new camera with only its own seeded
                // status.
                using (var nvr = StartNvr(Loopback.FreePort(), "18NVR0000000000001"))
                {
                    // The status the unit polls, seeded before the unit starts.
                    Seed(nvr, "/LAPI/V1.0/System/Private/UpgradeStatus", new { Status = 8, Percent = percent });
                    string magnetId = Guid.NewGuid().ToString();
                    var global = MergeStation(magnetId, out var board);
                    // No reboot wait after the upload: the stand-in does not go down.
                    global.iLoopTestNum = 0;
                    board.IPAddress = nvr.Address;
                    board.MAC = "02:00:00:00:00:01";
                    // Without this flag there would be no upgrade to poll.
                    board.IsNeedSoftwareUpdate = true;
                    var row = DeviceRow<MT.Model.DeviceModel>();
                    // The unit finds its row by MAC, so each station uses a different one.
                    row.Mac = board.MAC;
                    global.DeviceList.Add(row);
                    // A short timeout keeps the 50% case brief.
                    var unit = Bind(new MT.TestUnits.TestUnit_Upgrade { UpgradeTimeout = 3 }, magnetId);

                    Assert.Equal(pass, unit.Start());
                    // A failed upgrade leaves the last percent it saw in the remark.
                    Assert.Equal(pass ? "升级成功！" : "升级进度：50%", row.Remarks);
                }

                // 029's unit: same poll.
                using (var nvr = StartNvr(Loopback.FreePort(), "18NVR0000000000001"))
                {
                    Seed(nvr, "/LAPI/V1.0/System/Private/UpgradeStatus", new { Status = 8, Percent = percent });
                    string magnetId = Guid.NewGuid().ToString();
                    var global = StudioStation(magnetId, out var board);
                    global.iLoopTestNum = 0;
                    board.IPAddress = nvr.Address;
                    board.MAC = "02:00:00:00:00:02";
                    board.IsNeedSoftwareUpdate = true;
                    var row = DeviceRow<TS.Model.DeviceModel>();
                    row.Mac = board.MAC;
                    global.DeviceList.Add(row);

                    Assert.Equal(pass, Bind(new TS.TestUnits.TestUnit_Upgrade { UpgradeTimeout = 3 }, magnetId).Start());
                    Assert.Equal(pass ? "升级成功！" : "升级进度：50%", row.Remarks);
                }
            }
        }

        [Fact]
        public void TestStudio_TimeZonePackageFollowsTheSoftwareType()
        {
            // The software type picks the default time zone written into the package.
            foreach (var (type, zone) in new[] { ("国内版本", "GMT+8"), ("海外版本", "GMT+0") })
            {
                string magnetId = Guid.NewGuid().ToString();
                var global = StudioStation(magnetId, out _);
                global.LocalTempPath = TempDir();
                global.SoftWareType = type;

                Assert.True(InjectHelper.GetInstance<TS.Functions.FunctionHelper>(magnetId).TimeZoneFileCompress());

                string package = global.LocalTempPath + "TimeZoneFile.zip";
                // The time-zone package holds customized.xml and nothing else.
                Assert.Equal(new[] { "customized.xml" }, Entries(package));
                var xml = new XmlDocument();
                xml.LoadXml(ReadEntry(package, "customized.xml").TrimStart('\uFEFF'));
                Assert.Equal(zone, xml.SelectSingleNode("/CustomerCfg/TimeZone/DefaultTimeZone").InnerText);
            }
        }
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void FileSyncForm_OpensWithTheSavedClientSettings_AndOkStoresThem()
        {
            string magnetId = Guid.NewGuid().ToString();
            var global = MergeStation(magnetId, out _);
            InjectHelper.InjectInstance(magnetId, new MT.Functions.FileSyncHelper(magnetId));
            global.LocalMachineList = new List<MT.Model.LocalMachine> { new MT.Model.LocalMachine { MachineIP = "127.0.0.1", MachineName = "STATION" } };
            global.FileSyncModel = new MT.Model.FileSyncModel { IsEnable = true, SyncType = MT.Model.SyncType.Client, ServerIPWithName = "127.0.0.1(STATION)" };
            // A temp folder, so OK writes its cache there and not into the user's settings.
            global.CacheDataPath = TempDir();

            using (var form = new MT.Form_FileSync(magnetId))
            {
                Assert.True(Field<System.Windows.Forms.RadioButton>(form, "rbIsAsClient").Checked);
                Assert.False(Field<System.Windows.Forms.RadioButton>(form, "rbIsAsServer").Checked);
                var servers = Field<System.Windows.Forms.ComboBox>(form, "cbServerIP");
                Assert.Equal(new[] { "127.0.0.1(STATION)" }, servers.Items.Cast<string>());
                Assert.Equal("127.0.0.1(STATION)", servers.Text);

                // Handler called directly; the form is never shown.
                form.GetType().GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            }

            // The next start reads the stored settings back (MainPanel.InitSource → CacheHelper).
            string next = Guid.NewGuid().ToString();
            var reloaded = MergeStation(next, out _);
            // Same cache folder. SyncType is preset to Server, so reading back Client proves the
            // stored value.
            reloaded.CacheDataPath = global.CacheDataPath;
            reloaded.FileSyncModel.SyncType = MT.Model.SyncType.Server;
            new MT.Functions.CacheHelper(next).GetSystemConfigCache();
            Assert.True(reloaded.FileSyncModel.IsEnable);
            Assert.Equal(MT.Model.SyncType.Client, reloaded.FileSyncModel.SyncType);
            Assert.Equal("127.0.0.1(STATION)", reloaded.FileSyncModel.ServerIPWithName);
        }

        [Fact]
        public void FileSync_CopiesTheServerTreeAndListsEachEntry()
        {
            string magnetId = Guid.NewGuid().ToString();
            var global = MergeStation(magnetId, out _);
            global.FileSyncModel = new MT.Model.FileSyncModel { IsEnable = true, SyncType = MT.Model.SyncType.Client, ServerIPWithName = "127.0.0.1(STATION)" };
            var helper = new MT.Functions.FileSyncHelper(magnetId);
            string server = TempDir();
            Directory.CreateDirectory(server + "P1");
            File.WriteAllText(server + "P1" + Path.DirectorySeparatorChar + "P1.utd", "{}");
            File.WriteAllText(server + "top.txt", "x");
            string client = TempDir() + "UserSetting";

            using (var messages = new MT.Dialog.FileSyncMsg())
            {
                // The source is given without its trailing separator. The destination folder does
                // not exist yet.
                Assert.True(helper.CopyDirectory(server.TrimEnd(Path.DirectorySeparatorChar), client, messages));

                Assert.Equal("{}", File.ReadAllText(Path.Combine(client, "P1", "P1.utd")));
                Assert.Equal("x", File.ReadAllText(Path.Combine(client, "top.txt")));
                string shown = Field<System.Windows.Forms.RichTextBox>(messages, "rtxMsg").Text;
                Assert.Contains("P1.utd", shown);
                Assert.Contains("top.txt", shown);
            }
            // A missing source gives false rather than an exception.
            Assert.False(helper.CopyDirectory(server + "missing", client, new MT.Dialog.FileSyncMsg()));
        }
    }

    /// <summary>Bytes for a zip entry.</summary>
    internal class BytesSource : IStaticDataSource
    {
        private readonly byte[] data;

        public BytesSource(string text)
        {
            data = Encoding.UTF8.GetBytes(text);
        }

        /// <summary>
        /// Each call returns a new stream over the same bytes, so the archive can read the source
        /// more than once.
        /// </summary>
        public Stream GetSource() => new MemoryStream(data);
    }
}
