/*
 * Removes any custom logo from the board. When a logo file is configured, it imports a new one,
 * but only if the device reports logo customization version "0".
 */
using System;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits;

public class TestUnit_Logo : TestUnit
{
    public TestUnit_Logo()
    {
    }

    public override BaseTestUnit Clone() => new TestUnit_Logo();

    public override string TestName => "Logo配置";

    public override string TestDesc => "";

    public override string Key => "TestUnit_Logo";

    protected override bool TestFunc()
    {
        UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
        string stepName = string.Empty;
        try
        {
            // One helper built from the board's IP and the shared credentials serves both the
            // delete and the import.
            IPCLapiHelper lapiHelper = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
            stepName = "Delete Logo";
            // A failed delete is recorded but does not stop the unit; stepName keeps each entry
            // labelled with the current step.
            VELNEVIO.TALRIMEX.TestStudioFramework.Model.ResultModel<object> resultModel = lapiHelper.DeleteCustomizeLogo();
            if (!resultModel.Result)
            {
                SaveSubItem(stepName, 1, resultModel.Message, "FAIL");
            }

            SaveSubItem("Item", 0, stepName, "ok");
            // With no LogoFileName configured, the unit ends after the delete step and passes.
            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.LogoFileName))
            {
                VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.ODMVersionModel odmVersion = new ODMVersionCaps().GetODMVersionInfo(testBoard.IPAddress);
                // The ODM version decides the path. An empty LogoVer fails as unsupported, "0"
                // leads to the import, and any other value fails with that version in the message.
                if (string.IsNullOrEmpty(odmVersion.LogoVer))
                {
                    SaveSubItem(TestName, 1, "获取不到Logo定制版本，默认不支持Logo定制。请确认！", "FAIL");
                    testBoard.TestResult = false;
                    return false;
                }

                if (odmVersion.LogoVer.Equals("0"))
                {
                    stepName = "Import Logo";
                    // Imports from LogoPath, while the check above used LogoFileName; both come
                    // from ManuinfoModel.
                    VELNEVIO.TALRIMEX.TestStudioFramework.Model.ResultModel<object> resultModel2 = lapiHelper.ImportCustomizeLogo(FunctionHelperInstance.ManuinfoModel.LogoPath);
                    if (!resultModel2.Result)
                    {
                        SaveSubItem(stepName, 1, resultModel2.Message, "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }

                    SaveSubItem("Item", 0, stepName, "ok");
                }
                else
                {
                    SaveSubItem(TestName, 1, "Logo定制版本号为" + odmVersion.LogoVer + "，没有找到对应的定制方式。", "FAIL");
                    testBoard.TestResult = false;
                    return false;
                }
            }

            return true;
        }
        catch (Exception ex)
        {
            // Exceptions are logged in full, the board is marked failed, and DealAfterFail decides
            // the result.
            SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL");
            testBoard.TestResult = false;
            return testBoard.DealAfterFail(Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
        }
    }
}
