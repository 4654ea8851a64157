/*
 * Runs a manual near-focus check by sending one PTZ focus-near command through the shared IPC
 * controller. The test passes or fails on whether the controller accepts that command. TestFunc
 * resolves the unit's controller and its TestBusinessList entry, reports progress through the log,
 * the MagnetID-keyed messenger and a SaveHelper, then records PASS with status true. On rejection
 * it records FAIL and copies the error into Remarks. TestExitFunc does no device work and returns
 * true.
 */
using System;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;


namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    /// <summary>
    /// 近聚焦测试
    /// </summary>
    public class TestUnit_Focus_Near : TestUnit
    {
        public TestUnit_Focus_Near()
        {

        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public override TestUnit Clone()
        {
            // The copy carries only UUTId and MagnetID.
            TestUnit_Focus_Near result = new TestUnit_Focus_Near()
            {
                UUTId = this.UUTId,
                MagnetID = this.MagnetID
            };
            return result;
        }


        public override string TestName
        {
            // The business-list entry is looked up by this name.
            get { return "近聚焦测试"; }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        public override string Key
        {
            get { return "TestUnit_Focus_Near"; }
        }

        /// <summary>
        /// 测试类型
        /// </summary>
        public override CommonModuleCustomTool.Plugin.MergeTest.Model.EnumTestType TestType
        {
            // Manual type, and unlike the on/off units there is no closing step to undo.
            get { return CommonModuleCustomTool.Plugin.MergeTest.Model.EnumTestType.Manual; }
        }

        protected override bool TestFunc()
        {
            SaveHelper save = new SaveHelper(SaveSubItem, this.TestName);
            string TestInfo = string.Empty;
            string TestError = string.Empty;
            // This lookup, the controller lookup and the entry lookup run before the try, so their
            // exceptions are not turned into the system-error message.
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
                // Only ptzCmd and Para3 are assigned before the model is sent.
                PTZControlModel ptzCmdModel = new PTZControlModel();
                ptzCmdModel.ptzCmd = Torrolor.LANVATRA.DeviceCommunication.Model.PTZCmd.PTZ_CMD_FOCUSNEAR;
                ptzCmdModel.Para3 = 0;
                // The result comes only from SetPTZControl's boolean return; focus is not
                // measured.
                if (!GlobalInstance.IPCControler.SetPTZControl(ptzCmdModel))
                {
                    test.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.FAIL);
                    TestError = "近聚焦测试失败！";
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
                // The exception path reports the error but does not mark the business-list entry
                // FAIL.
                TestError = "系统异常:" + e1.ToString();
                save.SaveError(TestError);
                GlobalInstance.CMMessenger.Send<string>(TestError, MagnetID + "AppendTestError");
                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestError);
                return false;
            }
        }

        /// <summary>
        /// With no device state changed that needs reverting, the exit step reports success
        /// unconditionally.
        /// </summary>
        protected override bool TestExitFunc()
        {
            return true;
        }

    }
}
