/*
 * Runs a manual on/off microphone check on one unit under test by asking the shared IPC controller
 * to open sound in TestFunc and to close it in TestExitFunc. Both methods first find the unit's
 * MAC from its UUTId, then its controller, then the TestBusinessList entry whose TestName matches
 * this test. Progress and errors go to three places: the log, the messenger channel keyed by
 * MagnetID, and a SaveHelper. A false return from the device call marks the entry FAIL and returns
 * false. Success marks it PASS and sets its status to true on open and false on close. An
 * exception thrown inside the try becomes a system-error message and a false return.
 */
using System;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    /// <summary>
    /// MIC测试
    /// </summary>
    public class TestUnit_Audio_Mic : TestUnit
    {
        public TestUnit_Audio_Mic()
        {

        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public override TestUnit Clone()
        {
            // Only UUTId and MagnetID carry over to the copy; everything else starts from a fresh
            // instance.
            TestUnit_Audio_Mic result = new TestUnit_Audio_Mic()
            {
                UUTId = this.UUTId,
                MagnetID = this.MagnetID
            };
            return result;
        }

        public override string TestName
        {
            // Both test methods use this exact string to find their TestBusinessList entry, so
            // changing it changes which entry receives results.
            get { return "MIC测试"; }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_Audio_Mic"; }
        }

        /// <summary>
        /// 测试类型
        /// </summary>
        public override CommonModuleCustomTool.Plugin.MergeTest.Model.EnumTestType TestType
        {
            // Manual_ON_OFF goes with the two-step shape of this class: an opening TestFunc and a
            // matching closing TestExitFunc.
            get { return CommonModuleCustomTool.Plugin.MergeTest.Model.EnumTestType.Manual_ON_OFF; }
        }

        protected override bool TestFunc()
        {
            // Records saved through this helper are filed under SaveSubItem and this test's name.
            SaveHelper save = new SaveHelper(SaveSubItem, this.TestName);
            string TestInfo = string.Empty;
            string TestError = string.Empty;
            // The dictionary indexer throws if UUTId is absent. This lookup runs before the try,
            // so that exception reaches the caller instead of the system-error branch.
            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            UUTControler uutControll = new UUTControler();
            uutControll = FunctionHelperInstance.GetUUTControlerByMac(mac);
            // The first entry whose TestName equals this test's name receives every result and
            // status change below.
            var test = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(this.TestName)).FirstOrDefault();
            string TestResult = string.Empty;
            try
            {
                CommonFunctionHelper.Instance.Output2Log(MagnetID, this.TestName + "开启");
                TestResult = "正在执行:" + this.TestName + "-开启";
                // Channels are formed by appending a suffix to MagnetID. For example, MagnetID
                // "M1" sends progress on "M1AppendTestInfo" and errors on "M1AppendTestError".
                GlobalInstance.CMMessenger.Send<string>(TestResult, MagnetID + "AppendTestInfo");
                // Pass or fail rests only on OpenSound's boolean return; nothing here checks the
                // captured audio.
                if (!GlobalInstance.IPCControler.OpenSound())
                {
                    test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAIL);
                    TestError = "开启" + this.TestName + "失败";
                    save.SaveError(TestError);
                    // Only the opening failure copies the error into the controller's Remarks; the
                    // closing failure path leaves Remarks unchanged.
                    uutControll.Remarks = TestError == null ? "" : TestError;
                    GlobalInstance.CMMessenger.Send<string>(TestError, MagnetID + "AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, TestError);
                    return false;
                }
                test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.PASS);
                // Status true set here is what TestExitFunc later switches back to false after a
                // successful close.
                test.TestStatusChanged(true);
                save.SaveInfo(TestResult);
                return true;
            }
            catch (Exception e1)
            {
                // e1.ToString() includes the exception type, message and stack trace. This branch
                // neither marks the business-list entry nor touches Remarks.
                TestError = "系统异常:" + e1.ToString();
                save.SaveError(TestError);
                GlobalInstance.CMMessenger.Send<string>(TestError, MagnetID + "AppendTestError");
                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestError);
                return false;
            }
        }

        /// <summary>
        /// Mirrors TestFunc with CloseSound as the device call, and does its MAC, controller and
        /// entry lookups outside the try in the same way.
        /// </summary>
        protected override bool TestExitFunc()
        {
            string InfoStr = string.Empty;
            string ErrorStr = string.Empty;
            //日志工具
            SaveHelper save = new SaveHelper(SaveSubItem, this.TestName);

            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            UUTControler uutControll = new UUTControler();
            uutControll = FunctionHelperInstance.GetUUTControlerByMac(mac);
            var test = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(this.TestName)).FirstOrDefault();
            string TestResult = string.Empty;
            try
            {
                CommonFunctionHelper.Instance.Output2Log(MagnetID, this.TestName + "关闭");
                TestResult = "正在执行:" + this.TestName + "-关闭";
                GlobalInstance.CMMessenger.Send<string>(TestResult, MagnetID + "AppendTestInfo");
                if (!GlobalInstance.IPCControler.CloseSound())
                {
                    test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAIL);
                    ErrorStr = "关闭" + this.TestName + "失败";
                    save.SaveError(ErrorStr);
                    GlobalInstance.CMMessenger.Send<string>(ErrorStr, MagnetID + "AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, ErrorStr);
                    return false;
                }
                test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.PASS);
                // A successful close resets the entry's status to false, pairing with the true set
                // by TestFunc.
                test.TestStatusChanged(false);
                save.SaveInfo(TestResult);
                return true;
            }
            catch (Exception e1)
            {
                ErrorStr = "系统异常:" + e1.ToString();
                save.SaveError(ErrorStr);
                GlobalInstance.CMMessenger.Send<string>(ErrorStr, MagnetID + "AppendTestError");
                CommonFunctionHelper.Instance.Output2Log(MagnetID, ErrorStr);
                return false;
            }
        }

    }
}
