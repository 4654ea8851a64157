/*
 * Runs one factory reset on the board through IPCLapiHelper, using the board's IP and the shared
 * credentials, and records the outcome as a sub-item.
 */
using System;
using System.Windows;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits;

public class TestUnit_FactoryReset : TestUnit
{
    public TestUnit_FactoryReset()
    {
    }

    public override BaseTestUnit Clone() => new TestUnit_FactoryReset();

    public override string TestName => "完全恢复出厂配置";

    public override string TestDesc => "";

    public override string Key => "TestUnit_FactoryReset";

    protected override bool TestFunc()
    {
        UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
        try
        {
            VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.FactoryResetInfo info = new VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.FactoryResetInfo
            {
                Mode = 2
            };
            VELNEVIO.TALRIMEX.TestStudioFramework.Model.ResultModel<object> resultModel = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password).FactoryReset(info);
            // A failed reset is logged under TestName with the device message, and the board is
            // marked failed before returning false. A success logs a single ok entry.
            if (!resultModel.Result)
            {
                SaveSubItem(TestName, 1, resultModel.Message, "FAIL");
                testBoard.TestResult = false;
                return false;
            }

            SaveSubItem("Item", 0, "FactoryReset", "ok");
            return true;
        }
        catch (Exception ex)
        {
            // Exceptions from building the helper or making the call are logged in full, the board
            // is marked failed, and DealAfterFail supplies the result rather than a fixed false.
            // GetMyTestBoard runs before the try, so its exceptions are not caught here.
            SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL");
            testBoard.TestResult = false;
            return testBoard.DealAfterFail(Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
        }
    }
}
