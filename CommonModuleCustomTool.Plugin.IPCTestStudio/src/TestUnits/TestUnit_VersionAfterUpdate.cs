/*
 * After an update, reads the firmware version from the board and shows it on the matching listed
 * device. The unit fails when version checking is enabled and that version differs from the
 * configured target. Boards with IsNeedUpdate false skip all of this and pass.
 */
using System;
using System.Linq;
using System.Windows;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits;

public class TestUnit_VersionAfterUpdate : TestUnit
{
    public TestUnit_VersionAfterUpdate()
    {
    }

    public override string TestName => "升级后版本校验";

    public override string TestDesc => "";

    public override string Key => "TestUnit_VersionAfterUpdate";

    public override BaseTestUnit Clone() => new TestUnit_VersionAfterUpdate();

    protected override bool TestFunc()
    {
        UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
        string version = string.Empty;
        try
        {
            if (testBoard.IsNeedUpdate)
            {
                VELNEVIO.TALRIMEX.TestStudioFramework.Model.ResultModel<VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.DeviceBasicInfo> deviceBasicInfo = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password).GetDeviceBasicInfo();
                // A failed basic-info request fails the unit with the device message before
                // anything is shown.
                if (!deviceBasicInfo.Result)
                {
                    SaveSubItem(TestName, 1, deviceBasicInfo.Message, "FAIL");
                    testBoard.TestResult = false;
                    return false;
                }

                version = deviceBasicInfo.Data.FirmwareVersion;
                // The device is matched by MAC. Setting CurrentVersion through the dispatcher also
                // recolors its version brush via DeviceModel's setter.
                DeviceModel device = Enumerable.FirstOrDefault(Enumerable.Where(GlobalInstance.DeviceList, (DeviceModel x) => x.Mac.Equals(testBoard.MAC)));
                if (device != null)
                {
                    this.WPFDispatcherInvoke(delegate
                    {
                        device.CurrentVersion = version;
                    });
                }

                // The comparison uppercases both sides, so "v2.1" matches "V2.1"; with
                // IsCheckSoftwareVersion off, any version passes.
                if (GlobalInstance.IsCheckSoftwareVersion && !version.ToUpper().Equals(GlobalInstance.SoftWareVersion.ToUpper()))
                {
                    this.WPFDispatcherInvoke(delegate
                    {
                        if (device != null)
                        {
                            device.Remarks = "升级后版本与目标版本不一致";
                        }
                    });

                    // On a mismatch, the user's target and the device version are logged as
                    // separate entries, followed by the failing entry.
                    SaveSubItem("Item", 0, GlobalInstance.SoftWareVersion.ToUpper(), "From User");
                    SaveSubItem("Item", 0, version, "From Device");
                    SaveSubItem("Item", 1, "升级后版本与目标版本不一致", "FAIL");
                    testBoard.TestResult = false;
                    return false;
                }

                SaveSubItem("Item", 0, "Version Test", "ok");
            }
            else
            {
                // This branch runs when IsNeedUpdate is false; it records an ok entry and passes.
                SaveSubItem("Item", 0, "用户选择不校验软件版本，跳过该步骤!", "ok");
            }

            return true;
        }
        catch (Exception ex)
        {
            // Exceptions are logged in full, the board is marked failed, and DealAfterFail decides
            // the return value.
            SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL");
            testBoard.TestResult = false;
            return testBoard.DealAfterFail(Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
        }
    }
}
