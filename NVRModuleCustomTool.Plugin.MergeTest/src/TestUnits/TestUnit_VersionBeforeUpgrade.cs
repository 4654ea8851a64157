/*
 * Decides, before any upgrade, whether a board needs new firmware by comparing the version the
 * user entered with the CurrentVersion held on the board's entry in GlobalInstance.DeviceList. The
 * answer is stored in the board's IsNeedSoftwareUpdate flag, which TestUnit_Upgrade and
 * TestUnit_VersionAfterUpgrade read. The device itself is not queried here, and both versions are
 * recorded as sub-items.
 */
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels.Models;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace NVRModuleCustomTool.Plugin.MergeTest.TestUnits
{
    /// <summary>
    /// 测试升级前版本校验
    /// </summary>
    public class TestUnit_VersionBeforeUpgrade : TestUnit
    {
        public TestUnit_VersionBeforeUpgrade() : base() { }


        #region 基础属性
        public override string TestName
        {
            get
            {
                return ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TestUnit_VersionBeforeUpgrade");
            }
        }

        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_VersionBeforeUpgrade"; }
        }

        public override BaseTestUnit Clone()
        {
            return new TestUnit_VersionBeforeUpgrade();
        }
        #endregion

        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            //执行测试方法逻辑
            string strFilePath = string.Empty;
            try
            {
                // When version checking is off, the flag is left as it is, true by default, and
                // the step passes with the VersionCheckTip1 text.
                if (GlobalInstance.IsCheckSoftwareVersion)
                {
                    DeviceModel device = GlobalInstance.DeviceList.Where(x => x.Mac.Equals(testBoard.MAC)).FirstOrDefault();
                    // A board missing from the device list fails, since there is no stored version
                    // to compare.
                    if (device == null)
                    {
                        SaveSubItem(TestName, 1, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.DeviceCheckTip") + "，SN:" + testBoard.FullBarcode + "|MAC:" + testBoard.MAC, "FAIL");
                        return false;
                    }
                    else
                    {
                        // Case is ignored; e.g. a user "v1.2.3" and a device "V1.2.3" match, so
                        // the board skips the upgrade, while a device "V1.2.4" sets the flag to
                        // true.
                        if (GlobalInstance.SoftWareVersion.ToUpper().Equals(device.CurrentVersion.ToUpper()))
                        {
                            SaveSubItem("Item", 0, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.VersionCheckTip1"), "ok");
                            testBoard.IsNeedSoftwareUpdate = false;
                        }
                        else
                        {
                            SaveSubItem("Item", 0, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.VersionCheckTip3"), "ok");
                            testBoard.IsNeedSoftwareUpdate = true;
                        }
                        // Both versions are recorded whichever branch ran. The user's value is
                        // written upper-cased and the device's value as stored.
                        SaveSubItem("Item", 0, GlobalInstance.SoftWareVersion.ToUpper(), "From User");
                        SaveSubItem("Item", 0, device.CurrentVersion, "From Device");
                    }
                }
                else
                {
                    SaveSubItem("Item", 0, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.VersionCheckTip1"), "ok");
                }
                SaveSubItem(TestName, 0, "", "ok");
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
