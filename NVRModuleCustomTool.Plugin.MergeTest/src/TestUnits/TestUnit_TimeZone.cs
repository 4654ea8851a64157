/*
 * Uploads a time-zone customization package through NVRLapiHelper.CustomizeCfg, sending the
 * board's full barcode with it. On success it records a pass whose value names the configured
 * zone. A failed upload fails the step with the returned message, and any exception is logged and
 * recorded as a failure.
 */
using System;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using NVRModuleCustomTool.Plugin.MergeTest.Functions;

namespace NVRModuleCustomTool.Plugin.MergeTest.TestUnits
{
    public class TestUnit_TimeZone : TestUnit
    {
        public TestUnit_TimeZone()
        {
        }

        public override BaseTestUnit Clone()
        {
            return new TestUnit_TimeZone();
        }

        public override string TestName
        {
            get { return ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.VELNEVIOTestRunner.Demo.TestUnit.ZoneTest"); }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_TimeZone"; }
        }

        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            try
            {
                #region//客户化升级
                // Same upload as the customization step, but with a different fixed file under the
                // user data Temp folder.
                string uploadFile = PathConstants.UserDataPath + "Temp\\TimeZoneFile.zip";
                var manager = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                //客户化升级
                var resultMode = manager.CustomizeCfg(uploadFile, testBoard.FullBarcode);
                if (!resultMode.Result)
                {
                    SaveSubItem(TestName, 1, resultMode.Message, "FAIL");
                    return false;
                }
                // Only the exact string "GMT+8(国内)" maps to "GMT+8"; any other SoftWareType
                // records "GMT+0". A null SoftWareType throws here and is reported by the catch,
                // even though the upload already succeeded.
                string softType = GlobalInstance.SoftWareType.Equals("GMT+8(国内)")? "GMT+8" : "GMT+0";
                //记录测试项
                SaveSubItem(TestName, 0, softType, "ok");
                return true;

                #endregion              
            }
            catch (Exception ex)
            {
                PlatFunctions.OutputToSystem(ResourceHelper.GetStringResource("NVRModuleCustomTool.Common.SystemException"), OutputColorType.Error);
                SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL");
                return false;
            }
        }
    }
}
