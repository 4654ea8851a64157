/*
 * Decides whether the firmware upgrade unit should run by comparing the target version from the
 * global settings with the device's current version from GlobalInstance.DeviceList, ignoring case.
 * The decision is stored in the board's IsNeedUpdate flag, which the upgrade unit reads. Both
 * versions are logged for the report.
 */
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using CommonModuleCustomTool.Plugin.IPCTestStudio;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using System;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits
{
    public class TestUnit_Version : TestUnit
    {
        public TestUnit_Version() : base()
        {
        }

        public override string TestName
        {
            get { return "升级前版本校验"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_Version"; }
        }
        public override BaseTestUnit Clone()
        {
            return new TestUnit_Version();
        }
        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            try
            {
                // When version checking is off, IsNeedUpdate is left untouched and only a note is
                // recorded.
                if (GlobalInstance.IsCheckSoftwareVersion)
                {
                    // The device is found by an exact MAC match. Without an entry there is no
                    // current version to compare, so the unit fails.
                    DeviceModel device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                    if (device == null)
                    {
                        SaveSubItem(TestName, 1, "找不到当前设备，SN:" + testBoard.FullBarcode + "|MAC:" + testBoard.MAC, "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }

                    // Both sides are upper-cased, so "v1.0" and "V1.0" count as the same version.
                    // A null SoftWareVersion or CurrentVersion throws here and ends in the catch
                    // block.
                    if (GlobalInstance.SoftWareVersion.ToUpper().Equals(device.CurrentVersion.ToUpper()))
                    {
                        SaveSubItem("Item", 0, "软件已是目标版本!", "ok");
                        testBoard.IsNeedUpdate = false;
                    }
                    else
                    {
                        SaveSubItem("Item", 0, "软件不是目标版本，执行升级!", "ok");
                        testBoard.IsNeedUpdate = true;
                    }
                    // The user's version is logged upper-cased, while the device's version is
                    // logged as stored.
                    SaveSubItem("Item", 0, GlobalInstance.SoftWareVersion.ToUpper(), "From User");
                    SaveSubItem("Item", 0, device.CurrentVersion, "From Device");
                }
                else
                {
                    SaveSubItem("Item", 0, "用户选择不校验软件版本，将无条件执行升级!", "ok");
                }
                return true;
            }
            catch (Exception e)
            {
                SaveSubItem(TestName, 1, "System Exception:" + e.ToString(), "FAIL");
                testBoard.TestResult = false;
                return testBoard.DealAfterFail(Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
            }
        }
    }
}
