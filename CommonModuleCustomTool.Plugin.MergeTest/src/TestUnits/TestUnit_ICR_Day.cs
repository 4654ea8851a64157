/*
 * Runs a manual IR-cut day check by setting the camera's ICR with Enable set to 1 through a helper
 * built from the unit's IP and the global credentials. The test passes when that call's Result is
 * true. TestFunc resolves the unit's controller and TestBusinessList entry, reports progress to
 * the log, the MagnetID-keyed messenger and a SaveHelper, then marks the entry PASS with status
 * true. On failure it marks FAIL and stores the error in Remarks. TestExitFunc changes nothing and
 * returns true.
 */
using System;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    /// <summary>
    /// IRCut白天测试
    /// </summary>
    public class TestUnit_ICR_Day : TestUnit
    {
        public TestUnit_ICR_Day()
        {

        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public override TestUnit Clone()
        {
            // Only UUTId and MagnetID are copied into the new instance.
            TestUnit_ICR_Day result = new TestUnit_ICR_Day()
            {
                UUTId = this.UUTId,
                MagnetID = this.MagnetID
            };
            return result;
        }

        public override string TestName
        {
            get { return "IRCut白天测试"; }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_ICR_Day"; }
        }

        /// <summary>
        /// 测试类型
        /// </summary>
        public override CommonModuleCustomTool.Plugin.MergeTest.Model.EnumTestType TestType
        {
            // Manual type with a single step; there is no closing action.
            get { return CommonModuleCustomTool.Plugin.MergeTest.Model.EnumTestType.Manual; }
        }

        protected override bool TestFunc()
        {
            SaveHelper save = new SaveHelper(SaveSubItem, this.TestName);
            string TestInfo = string.Empty;
            string TestError = string.Empty;
            // Lookups before the try let a missing UUTId or controller fault reach the caller
            // directly.
            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            UUTControler uutControll = new UUTControler();
            uutControll = FunctionHelperInstance.GetUUTControlerByMac(mac);
            var test = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(this.TestName)).FirstOrDefault();
            string TestResult = string.Empty;
            try
            {
                CommonFunctionHelper.Instance.Output2Log(MagnetID, this.TestName + "开启");
                TestResult = "正在执行:" + this.TestName + "-开启";
                GlobalInstance.CMMessenger.Send<string>(TestResult, MagnetID + "AppendTestInfo");

                // A new helper is created per run from the resolved controller's IP, rather than
                // using the shared GlobalInstance.IPCControler.
                IPCLapiHelper ipc = new IPCLapiHelper(uutControll.IP,GlobalInstance.Username,GlobalInstance.Password);
                ICRInfo Parm = new ICRInfo();
                // Only Enable is set on the request; other ICRInfo fields are sent as constructed.
                Parm.Enable = 1;
                // The boolean Result of the SetICR return value alone decides pass or fail.
                if(!ipc.SetICR(Parm).Result)
                {
                    test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAIL);
                    TestError = "ICR切换白光模式失败！";
                    save.SaveError(TestError);
                    uutControll.Remarks = TestError == null ? "" : TestError;
                    GlobalInstance.CMMessenger.Send<string>(TestError, MagnetID + "AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, TestError);
                    return false;
                }
                test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.PASS);
                test.TestStatusChanged(true);
                save.SaveInfo(TestResult);
                return true;
            }
            catch (Exception e1)
            {
                // Exceptions here produce an error message but leave the business-list entry and
                // Remarks untouched.
                TestError = "系统异常:" + e1.ToString();
                save.SaveError(TestError);
                GlobalInstance.CMMessenger.Send<string>(TestError, MagnetID + "AppendTestError");
                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestError);
                return false;
            }
        }

        protected override bool TestExitFunc()
        {
            // No ICR state is restored on exit; the unit always reports success.
            return true;
        }

    }
}
