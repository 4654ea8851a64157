/*
 * Test unit that asks the board under test for a factory reset through NVRLapiHelper, using the
 * board's IP and the global username and password. The FactoryResetInfo request is sent once,
 * without retry. A device failure message becomes a FAIL sub-item and success becomes a Normal
 * sub-item with empty text. Any exception is echoed in red to the system output and saved with its
 * full text.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using System;
using System.Windows;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.NVR;
using NVRModuleCustomTool.Plugin.TestStudio.Functions;
using NVRModuleCustomTool.Plugin.TestStudio.Model;

namespace NVRModuleCustomTool.Plugin.TestStudio.TestUnits
{
    public class TestUnit_FactoryReset : TestUnit
    {
        public TestUnit_FactoryReset()
            : base()
        {
        }

        #region 重写基类的成员
        public override BaseTestUnit Clone()
        {
            return new TestUnit_FactoryReset();
        }
        public override string TestName
        {
            get { return "完全恢复出厂配置"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_FactoryReset"; }
        }
        #endregion

        #region 执行函数
        protected override bool TestFunc()
        {
            UUTBoard testBoard = this.FunctionHelperInstance.GetMyTestBoard(this);
            testBoard.TestName = this.TestName;
            try
            {
                // Mode and Reboot are fixed here, so every run of this unit sends the same request
                // whatever the global settings are.
                FactoryResetInfo factoryResetInfo = new FactoryResetInfo()
                {
                    Mode = 1,//全部恢复
                    Reboot = 0//不重启
                };

                NVRLapiHelper uniTest = new NVRLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                // No reboot is requested, so the unit returns as soon as this call answers and
                // does not wait for the reset to take effect.
                var result = uniTest.FactoryReset(factoryResetInfo);
                if(!result.Result)
                {
                    SaveSubItem(TestName, (int)ResultType.Error, result.Message, SubItemTestResult.FAIL);
                    return false;
                }
                SaveSubItem(TestName, (int)ResultType.Normal, "");
                return true;
            }
            catch (Exception ex)
            {
                this.PlatFunctions.OutputToSystem("系统异常！", OutputColorType.Red);
                SaveSubItem(TestName, (int)ResultType.Error, "System Exception:" + ex.ToString(), SubItemTestResult.FAIL);
                return false;
            }
        }
        #endregion
    }
}
