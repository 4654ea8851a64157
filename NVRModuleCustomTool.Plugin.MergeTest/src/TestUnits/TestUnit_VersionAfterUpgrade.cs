/*
 * Checks the firmware version a board reports after the upgrade step against the version the user
 * entered in GlobalInstance.SoftWareVersion. It does nothing if an earlier step already failed the
 * board. It queries the device only when version checking is on and the board's
 * IsNeedSoftwareUpdate flag is true. The reported version is copied to the board's device-list
 * entry when one exists, and a mismatch marks that entry and fails with both versions recorded.
 */
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Threading;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels.Models;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using DeviceInfo = VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR.DeviceInfo;

namespace NVRModuleCustomTool.Plugin.MergeTest.TestUnits
{
    public class TestUnit_VersionAfterUpgrade : TestUnit
    {
        public TestUnit_VersionAfterUpgrade() : base() { }

        #region 基础属性
        public override string TestName
        {
            get
            {
                return ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_VersionAfterUpgrade");
            }
        }

        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_VersionAfterUpgrade"; }
        }

        public override BaseTestUnit Clone()
        {
            return new TestUnit_VersionAfterUpgrade();
        }
        #endregion
        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            // A board whose TestResult is already false fails at once with the parent-failure
            // text, and the device is not contacted.
            if (!testBoard.TestResult)
            {
                SaveSubItem("Item", 1, ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Frame.BL.Common.ExceptionEnum.PARENT_TEST_FAIL"), "FAIL");
                testBoard.TestResult = false;
                return testBoard.TestResult;
            }
            testBoard.TestName = this.TestName;
            string strFilePath = string.Empty;
            string version = string.Empty;
            try
            {
                if (GlobalInstance.IsCheckSoftwareVersion)
                {
                    // When the flag is false, as TestUnit_VersionBeforeUpgrade leaves it after a
                    // match, no query is made and the step passes.
                    if (testBoard.IsNeedSoftwareUpdate)
                    {
                        NVRLapiHelper NVRHelper = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                        // The version is read live from the device at its IP address rather than
                        // from the device list, so it reflects the state after the upgrade.
                        ResultModel<DeviceInfo> Res = NVRHelper.GetDeviceInfo();
                        if (!Res.Result)
                        {
                            SaveSubItem(TestName, 1, Res.Message, "FAIL");
                            return false;
                        }
                        version = Res.Data.FirmwareVersion;
                        DeviceModel device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                        // Unlike the pre-upgrade check, a board missing from the device list is
                        // not a failure here; only the display updates are skipped.
                        if (device != null)
                        {
                            this.WPFDispatcherInvoke(() =>
                            {
                                device.CurrentVersion = version;
                            });
                        }
                        // The comparison ignores letter case by upper-casing both sides; e.g.
                        // "v2.0.1" from the device matches "V2.0.1" from the user.
                        if (!version.ToUpper().Equals(GlobalInstance.SoftWareVersion.ToUpper()))
                        {
                            if (device != null)
                            {
                                this.WPFDispatcherInvoke(() =>
                                {
                                    device.Remarks = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.VersionCheckTip4");
                                });
                            }
                            // The expected and actual versions are saved as separate ok items
                            // before the FAIL, so the results show both values.
                            SaveSubItem("Item", 0, GlobalInstance.SoftWareVersion.ToUpper(), "From User");
                            SaveSubItem("Item", 0, version, "From Device");
                            SaveSubItem("Item", 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.VersionCheckTip4"), "FAIL");
                            return false;
                        }
                    }
                    SaveSubItem(TestName, 0, "", "ok");
                }
                else
                {
                    // With checking off, the step passes with the VersionCheckTip5 text and the
                    // device is not queried.
                    SaveSubItem("Item", 0, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.VersionCheckTip5"), "ok");
                }
                return true;
            }
            catch (Exception ex)
            {
                this.PlatFunctions.OutputToSystem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Common.SystemException"), OutputColorType.Error);
                SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL");
                return false;
            }
        }
    }
}
