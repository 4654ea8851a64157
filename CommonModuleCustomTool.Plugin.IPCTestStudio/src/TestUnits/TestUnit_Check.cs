/*
 * Confirms that the device's prototype name matches the global PrototypeName, but only when custom
 * function info is enabled or an ISP image file is configured. Otherwise it records that only
 * basic info is being customized, and it passes. The device info comes from
 * IPCLapiHelper.GetDeviceInfo on the board's IP, using the global credentials.
 */
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using CommonModuleCustomTool.Plugin.IPCTestStudio;
using System;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits
{
    public class TestUnit_Check : TestUnit
    {
        public TestUnit_Check() : base()
        {
        }
        public override BaseTestUnit Clone()
        {
            return new TestUnit_Check();
        }

        public override string TestName
        {
            get { return "设备校验"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_Check"; }
        }
        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            try
            {
                // Either condition alone turns the check on. If both are false, nothing
                // device-specific is customized, so no query is sent.
                if (GlobalInstance.IsCustomFuntionInfo || !string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.IspImageFileName))
                {
                    var devInfo = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password).GetDeviceInfo();
                    if (!devInfo.Result)
                    {
                        testBoard.TestResult = false;
                        // A failed device-info query is turned into an exception, so the catch
                        // block logs its message and applies DealAfterFail instead of returning
                        // false directly.
                        throw new Exception(devInfo.Message);
                    }
                    var deviceType = devInfo.Data.PrototypeName;

                    SaveSubItem(TestName, 0, "方案原型机：" + GlobalInstance.PrototypeName, "ok");
                    // The comparison is exact and case-sensitive. The expected name is logged
                    // first, so the report shows both values even on a mismatch.
                    if (!deviceType.Equals(GlobalInstance.PrototypeName))
                    {
                        SaveSubItem(TestName, 1, "设备原型机：" + deviceType, "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }
                    SaveSubItem(TestName, 0, "设备原型机：" + deviceType, "ok");
                }
                else
                {
                    SaveSubItem(TestName, 0, "当前只定制设备基础信息，无需校验", "ok");
                }
                return true;
            }
            catch (Exception e)
            {
                SaveSubItem(TestName, 1, "System Exception:" + e.ToString(), "FAIL");
                testBoard.TestResult = false;
                // Whatever DealAfterFail returns for a system-abnormal failure becomes the result,
                // including for a failed device-info query.
                return testBoard.DealAfterFail(Torrolor.LANVATRA.Frame.Utility.Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
            }
        }
    }
}
