/*
 * Runs a manual on/off infrared lamp check through the shared IPC controller. TestFunc opens the
 * IR lamp and TestExitFunc closes the lamp. Each device call returns a pair: a success flag and
 * text that is appended to the failure message. Both methods resolve the unit's controller and
 * TestBusinessList entry from UUTId, report through the log, the MagnetID-keyed messenger and a
 * SaveHelper, and mark the entry PASS or FAIL. Status is true after opening and false after
 * closing. An exception during opening also steps the controller's NextUnitIndex back by one.
 */
using System;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    /// <summary>
    /// 红外灯测试
    /// </summary>
    public class TestUnit_Light_IR : TestUnit
    {
        public TestUnit_Light_IR()
        {

        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public override TestUnit Clone()
        {
            // The copy carries UUTId and MagnetID only.
            TestUnit_Light_IR result = new TestUnit_Light_IR()
            {
                UUTId = this.UUTId,
                MagnetID = this.MagnetID
            };
            return result;
        }

        public override string TestName
        {
            // Used to find the matching TestBusinessList entry in both methods.
            get { return "红外灯测试"; }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_Light_IR"; }
        }

        /// <summary>
        /// 测试类型
        /// </summary>
        public override CommonModuleCustomTool.Plugin.MergeTest.Model.EnumTestType TestType
        {
            // Manual_ON_OFF fits the paired open and close steps below.
            get { return CommonModuleCustomTool.Plugin.MergeTest.Model.EnumTestType.Manual_ON_OFF; }
        }

        protected override bool TestFunc()
        {
            SaveHelper save = new SaveHelper(SaveSubItem, this.TestName);
            string TestInfo = string.Empty;
            string TestError = string.Empty;
            // The MAC and controller lookups sit outside the try, so their exceptions skip the
            // system-error handling.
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
                // Item1 is the success flag and Item2 is detail text. For example, a failure with
                // Item2 "timeout" yields the error "开启红外灯测试失败-timeout".
                var rsult = GlobalInstance.IPCControler.OpenLamp_IR();
                if (!rsult.Item1)
                {
                    test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAIL);
                    TestError = "开启" + this.TestName + "失败-" + rsult.Item2;
                    save.SaveError(TestError);
                    // Only the opening failure records the error in the controller's Remarks.
                    uutControll.Remarks = TestError == null ? "" : TestError;
                    GlobalInstance.CMMessenger.Send<string>(TestError, MagnetID + "AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, TestError);
                    return false;
                }
                test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.PASS);
                // Status true here is reset to false by a successful TestExitFunc.
                test.TestStatusChanged(true);
                save.SaveInfo(TestResult);
                return true;
            }
            catch (Exception e1)
            {
                // Only on an exception during opening, the controller's NextUnitIndex is
                // decremented before the error is reported. The entry is not marked FAIL on this
                // path.
                uutControll.NextUnitIndex--;
                TestError = "系统异常:" + e1.ToString();
                save.SaveError(TestError);
                GlobalInstance.CMMessenger.Send<string>(TestError, MagnetID + "AppendTestError");
                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestError);
                return false;
            }
        }

        /// <summary>
        /// Mirrors TestFunc for closing, with the same lookups before the try and no NextUnitIndex
        /// change on exception.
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
                // CloseLamp is a general close call; the white-light unit's exit step uses the
                // same call.
                var rsult = GlobalInstance.IPCControler.CloseLamp();
                if (!rsult.Item1)
                {
                    test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAIL);
                    // Item2 is appended here as in the opening path, so the close error carries
                    // the controller's detail text.
                    ErrorStr = "关闭" + this.TestName + "失败-" + rsult.Item2;
                    save.SaveError(ErrorStr);
                    GlobalInstance.CMMessenger.Send<string>(ErrorStr, MagnetID + "AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, ErrorStr);
                    return false;
                }
                test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.PASS);
                // A successful close sets status back to false, completing the on/off pair.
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
