/*
 * A test step that asks the device at the board's IP address to restore factory configuration
 * through the LAPI helper, using the shared username and password. A failed result saves a FAIL
 * sub-item with the device's message and returns false. Success saves an ok sub-item. An exception
 * is recorded with its text, and the outcome is left to the board's failure handling with the
 * system-abnormal code.
 */
using CommonModuleCustomTool.Plugin.Ageing.Model;
using System;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using System.Windows;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.Ageing.TestUnits
{
    public class TestUnit_FactoryReset : Functions.TestUnit
    {
        public TestUnit_FactoryReset() : base() { }
        /// <summary>
        /// The class holds no fields, so a fresh instance is a full copy.
        /// </summary>
        public override Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation.BaseTestUnit Clone()
        {
            return new TestUnit_FactoryReset();
        }

        public override string TestName
        {
            get
            {
                return "完全恢复出厂配置";
            }
        }

        public override string TestDesc
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Key repeats the class name, while TestName is the text written into every sub-item
        /// record here.
        /// </summary>
        public override string Key
        {
            get
            {
                return "TestUnit_FactoryReset";
            }
        }

        protected override bool TestFunc()
        {
            // The board found for this unit supplies the IP address the reset is sent to.
            var testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = TestName;
            try
            {
                FactoryResetInfo factoryResetInfo = new FactoryResetInfo { Mode = 2 };

                var ipcLapi = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                var resetResult = ipcLapi.FactoryReset(factoryResetInfo);
                if (!resetResult.Result)
                {
                    this.SaveSubItem(TestName, 1, resetResult.Message, "FAIL", 0);
                    return false;
                }
                this.SaveSubItem(TestName, 0, "", "ok", 0);
                return true;
            }
            catch (Exception ex)
            {
                this.SaveSubItem(TestName, 1, "System Exception:" + ex.ToString(), "FAIL", 0);

                // The step's result is whatever DealAfterFail returns, not a fixed false.
                return testBoard.DealAfterFail(Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
            }
        }
    }
}
