/*
 * A test step that, when the global IsCustomized option is on, connects to the board under test
 * over its IP address with the global credentials and clears its customization data. When the
 * option is off it passes without contacting the board. If the clear throws, it records a FAIL
 * sub-item, marks the board failed and returns whatever the board's failure handler decides.
 */
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using System;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits
{
    public class TestUnit_DeleteCustom : TestUnit
    {
        public TestUnit_DeleteCustom() : base() { }

        /// <summary>
        /// 克隆此测试项,此函数必须重写,以防止引用错误。
        /// </summary>
        /// <returns></returns>
        public override Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation.BaseTestUnit Clone()
        { 
            // Returns a fresh instance; no state of the current one is carried over.
            return new TestUnit_DeleteCustom();
        }
        /// <summary>
        /// 测试名称
        /// </summary>
        public override string TestName
        {
            get { return "清空定制信息"; }
        }

        public override string TestDesc
        {
            get { return ""; }
        }
        /// <summary>
        /// 设置该测试项的唯一标识
        /// </summary>
        public override string Key
        {
            get { return "TestUnit_DeleteCustom"; }
        }
        /// <summary>
        /// 测试方法区
        /// </summary>
        /// <returns></returns>
        protected override bool TestFunc()
        {        
            // This lookup and the client construction sit outside the try, so exceptions raised
            // here are not turned into a FAIL sub-item by this method.
            var testBoard = this.FunctionHelperInstance.GetMyTestBoard(this);

            var client = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);

            var postRes = string.Empty;
            var result = string.Empty;
            try
            {
                if (GlobalInstance.IsCustomized)
                {
                   client.ClearCustomized();//清除定制信息
                }
                return true;
            }
            #region 发生异常捕获
            catch (System.Exception ex)
            {
                // The full exception text is stored as the sub-item detail with result "FAIL".
                this.SaveSubItem(this.TestName, 1, "System Exception:" + ex.ToString(), "FAIL", 0);
                testBoard.TestResult = false;
                // The step's result is left to DealAfterFail, which receives the system-abnormal
                // code.
                return testBoard.DealAfterFail(Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
            }           
            #endregion
        }
    }


}
