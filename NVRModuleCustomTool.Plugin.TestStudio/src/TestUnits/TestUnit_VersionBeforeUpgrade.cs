/*
 * Test unit that decides whether the upgrade units should run by setting
 * testBoard.IsNeedSoftwareUpdate, which TestUnit_Upgrade and TestUnit_InitAfterUpgrade read. With
 * IsCheckSoftwareVersion on, it compares the target version from the global settings with the
 * CurrentVersion of the board's DeviceList entry, then records both. With it off, it only logs a
 * note. It passes unless the entry is missing or an exception occurs.
 */
using NVRModuleCustomTool.Plugin.TestStudio.Functions;
using NVRModuleCustomTool.Plugin.TestStudio.Model;
using System;
using System.Linq;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace NVRModuleCustomTool.Plugin.TestStudio.TestUnits
{
    public class TestUnit_VersionBeforeUpgrade : TestUnit
    {
        public override string TestName
        {
            get
            {
                return "升级前版本校验";
            }
        }

        public override string TestDesc
        {
            get
            {
                return "";
            }
        }

        public override string Key
        {
            get
            {
                return "TestUnit_VersionBeforeUpgrade";
            }
        }

        public override BaseTestUnit Clone()
        {
            return new TestUnit_VersionBeforeUpgrade();
        }

        protected override bool TestFunc()
        {
            UUTBoard testBoard = this.FunctionHelperInstance.GetMyTestBoard(this);
            string ItemTitle = string.Empty;

            try
            {
                if (GlobalInstance.IsCheckSoftwareVersion)
                {
                    ItemTitle = "Version Test";
                    // The entry is found by exact MAC equality; its CurrentVersion is the value
                    // TestUnit_InitAfterUpgrade writes after an upgrade.
                    var device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                    if (device == null)
                    {
                        SaveSubItem(TestName, (int)ResultType.Error, "找不到当前设备，SN:" + testBoard.FullBarcode + "|MAC:" + testBoard.MAC, SubItemTestResult.FAIL);
                        return false;
                    }

                    // The comparison upper-cases both sides, so "v2.1b" and "V2.1B" count as equal
                    // and clear the flag; a null on either side throws into the catch.
                    if (GlobalInstance.SoftWareVersion.ToUpper().Equals(device.CurrentVersion.ToUpper()))
                    {
                        SaveSubItem("Item", 0, "软件已是目标版本!");
                        testBoard.IsNeedSoftwareUpdate = false;
                    }
                    else
                    {
                        SaveSubItem("Item", 0, "软件不是目标版本，执行升级!");
                        testBoard.IsNeedSoftwareUpdate = true;
                    }
                    SaveSubItem("Item", 0, GlobalInstance.SoftWareVersion.ToUpper(), "From User");
                    SaveSubItem("Item", 0, device.CurrentVersion, "From Device");
                }
                else
                {
                    // This branch leaves IsNeedSoftwareUpdate untouched, so the later units act on
                    // whatever value the board already holds.
                    SaveSubItem("Item", 0, "用户选择不校验软件版本，将无条件执行升级!");
                }

                SaveSubItem(TestName, 0, "");
                return true;
            }
            catch (Exception ex)
            {
                this.PlatFunctions.OutputToSystem("系统异常！", OutputColorType.Red);
                SaveSubItem(TestName, (int)ResultType.Error, "System Exception:" + ex.ToString(), SubItemTestResult.FAIL);
                return false;
            }

        }
    }
}
