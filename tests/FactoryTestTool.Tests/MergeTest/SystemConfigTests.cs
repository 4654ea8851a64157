using System;
using System.IO;
using System.Windows.Forms;
using CommonModuleCustomTool.Plugin.MergeTest.Dialog;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using Torrolor.LANVATRA.Frame.Utility;
using Xunit;

namespace FactoryTestTool.Tests.MergeTest
{
    /// <summary>
    /// 015 settings: what Form_SystemConfig saves is what the next station start (CacheHelper) reads.
    /// </summary>
    public class SystemConfigTests
    {
        /// <summary>
        /// Both stations share cacheDir, so the second reads what the first saved. A local machine
        /// is listed because the form expects at least one.
        /// </summary>
        private static Global Station(string id, string cacheDir)
        {
            var station = MergeStation.Create(id);
            station.CacheDataPath = cacheDir;
            station.LocalMachineList.Add(new LocalMachine { MachineIP = "127.0.0.1", MachineName = "station" });
            InjectHelper.InjectInstance<CacheHelper>(id, new CacheHelper(id));
            InjectHelper.InjectInstance<FileSyncHelper>(id, new FileSyncHelper(id));
            return station;
        }

        private static void Set(Form form, string name, object value)
        {
            // Takes the first match; unlike Single, duplicates are not an error here.
            var control = form.Controls.Find(name, true)[0];
            // The value must match the control: a bool for a check box, a string for anything
            // else.
            if (control is CheckBox check) check.Checked = (bool)value;
            else control.Text = (string)value;
        }

        [Fact]
        public void SavedSettingsAreReadBackAtTheNextStart()
        {
            // A unique folder per run. It ends in a separator like the station's other path
            // members.
            string cacheDir = Path.Combine(Path.GetTempPath(), "mergecfg-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(cacheDir);
            var first = Station("cfg-a-" + Guid.NewGuid().ToString("N"), cacheDir);

            using (var form = new Form_SystemConfig(first.MagnetID))
            {
                form.Show();
                Set(form, "chkShowVersion", true);
                Set(form, "chkShowTestItem", false);
                Set(form, "chkUserName", true);
                Set(form, "txtUserName", "operator");
                Set(form, "chkIPSegment", true);
                Set(form, "txtStartIP", "192.0.2.10");
                Set(form, "txtEndIP", "192.0.2.20");
                Set(form, "txt_WiFiSSID", "line-3");
                Set(form, "chkOpenLamp", false);
                Set(form, "chkCheckVersion", true);
                Set(form, "txtVersion", "V1.2");
                ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                // DialogResult is OK only when the form accepted and saved the values.
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }

            var next = Station("cfg-b-" + Guid.NewGuid().ToString("N"), cacheDir);
            // Preset to true, so reading back false proves the saved value and not a default.
            next.SystemConfigModel.IsOpenLamp = true;
            InjectHelper.GetInstance<CacheHelper>(next.MagnetID).GetSystemConfigCache();
            var config = next.SystemConfigModel;
            Assert.True(config.IsShowVersionOSD);
            Assert.False(config.IsShowTestItemOSD);
            Assert.True(config.IsSpecificUserName);
            // The user name comes back on the station, not in SystemConfigModel.
            Assert.Equal("operator", next.Username);
            Assert.True(config.IPSegmentEnable);
            Assert.Equal("192.0.2.10", config.StartIP);
            Assert.Equal("192.0.2.20", config.EndIP);
            Assert.Equal("line-3", next.WiFi_SSID);
            Assert.False(config.IsOpenLamp);
            Assert.True(config.IsCheckVersion);
            Assert.Equal("V1.2", config.Version);
            // The form left file sync off, and the saved settings keep it off.
            Assert.False(config.FileSyncModel.IsEnable);
        }
    }
}
