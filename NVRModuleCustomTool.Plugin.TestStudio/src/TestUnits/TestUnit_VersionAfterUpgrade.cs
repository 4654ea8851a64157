/*
 * Checks a board's firmware version against a configured target version. It reads the version over
 * NVRLapiHelper, copies it into the matching DeviceModel entry in GlobalInstance.DeviceList
 * through WPFDispatcherInvoke, and compares it with GlobalInstance.SoftWareVersion ignoring case.
 * The device is never queried when the board has already failed, when version checking is turned
 * off globally, or when the board is flagged as needing no software update. Each outcome is
 * recorded through SaveSubItem, and any exception becomes a FAIL result.
 */
using System;
using System.Linq;
using NVRModuleCustomTool.Plugin.TestStudio.Functions;
using NVRModuleCustomTool.Plugin.TestStudio.Model;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.Utility;
using DeviceInfo = VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR.DeviceInfo;

namespace NVRModuleCustomTool.Plugin.TestStudio.TestUnits
{
    /// <summary>
    /// 升级后版本校验
    /// </summary>
    public class TestUnit_VersionAfterUpgrade : TestUnit
    {
        public override string TestName => "升级后版本校验";

        public override string TestDesc => "";

        public override string Key => "TestUnit_VersionAfterUpgrade";

        /// <summary>
        /// Returns a fresh instance and copies no state from this one.
        /// </summary>
        public override BaseTestUnit Clone()
        {
            return new TestUnit_VersionAfterUpgrade();
        }

        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            // A failure recorded by an earlier step short-circuits the check, so the device is not
            // contacted.
            if (!testBoard.TestResult)
            {
                SaveSubItem("Item", 1, "父节点测试失败", "FAIL", 0);
                testBoard.TestResult = false;
                return testBoard.TestResult;
            }

            testBoard.TestName = TestName;
            string version = string.Empty;
            try
            {
                if (GlobalInstance.IsCheckSoftwareVersion)
                {
                    // Boards flagged as needing no update skip the query and still reach the "ok"
                    // sub-item below.
                    if (testBoard.IsNeedSoftwareUpdate)
                    {
                        NVRLapiHelper lapiHelper = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                        ResultModel<DeviceInfo> deviceInfoResult = lapiHelper.GetDeviceInfo();
                        if (!deviceInfoResult.Result)
                        {
                            SaveSubItem(TestName, 1, deviceInfoResult.Message, "FAIL", 0);
                            return false;
                        }

                        version = deviceInfoResult.Data.FirmwareVersion;
                        // Matches by MAC and takes the first hit. If there is no match, only the
                        // list update is skipped and the comparison still runs.
                        DeviceModel device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                        if (device != null)
                        {
                            this.WPFDispatcherInvoke(new Action(() =>
                            {
                                device.CurrentVersion = version;
                            }));
                        }

                        // ToUpper on both sides makes "v1.2a" equal "V1.2A". A null version or
                        // target throws here and ends as FAIL in the catch.
                        if (!version.ToUpper().Equals(GlobalInstance.SoftWareVersion.ToUpper()))
                        {
                            if (device != null)
                            {
                                this.WPFDispatcherInvoke(new Action(() =>
                                {
                                    device.Remarks = "升级后版本与目标版本不一致";
                                }));
                            }
                            // The expected and reported versions are logged as passing sub-items
                            // before the failing one, so both values show up in the results.
                            SaveSubItem("Item", 0, GlobalInstance.SoftWareVersion.ToUpper(), "From User", 0);
                            SaveSubItem("Item", 0, version, "From Device", 0);
                            SaveSubItem("Item", 1, "升级后版本与目标版本不一致", "FAIL", 0);
                            return false;
                        }
                    }
                    SaveSubItem(TestName, 0, "", "ok", 0);
                }
                else
                {
                    SaveSubItem("Item", 0, "用户选择不校验软件版本，跳过该步骤!", "ok", 0);
                }
                return true;
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToSystem("系统异常！", OutputColorType.Red);
                SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL", 0);
                return false;
            }
        }
    }
}
