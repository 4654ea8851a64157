/*
 * Runs one manual test step that sends a numeric PTZ command through an IPCLapiHelper and turns
 * the reply's Result flag into a pass or fail. TestFunc looks up the unit's MAC, UUTControler and
 * the TestBusiness entry with the same TestName, and then posts a start message. Next it builds
 * the helper, sends the command, and reports the outcome to the TestBusiness entry, the
 * SaveHelper, the controller's Remarks, the log and the messenger.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.PublicClass;
using DevExpress.Mvvm;
using System;
using System.Linq;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    public class TestUnit_PTZ_Up : TestUnit
    {
        public TestUnit_PTZ_Up()
            : base()
        {

        }

        /// <summary>
        /// Only UUTId and MagnetID carry over to the copy; other members keep their constructor
        /// defaults.
        /// </summary>
        public override TestUnit Clone()
        {
            return new TestUnit_PTZ_Up
            {
                UUTId = this.UUTId,
                MagnetID = MagnetID,
            };
        }

        public override string TestName
        {
            get { return "云台测试-向上"; }
        }



        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            // Uses nameof, so the key follows the class name.
            get { return nameof(TestUnit_PTZ_Up); }
        }

        public override Model.EnumTestType TestType
        {
            get { return Model.EnumTestType.Manual; }
        }

        protected override bool TestFunc()
        {
            SaveHelper saveHelper = new SaveHelper(SaveSubItem, TestName);
            var detailInfo = string.Empty;
            // Runs outside the try, so a failing lookup here propagates to the caller instead of
            // being reported by the catch.
            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            var uUTControler = new UUTControler();
            uUTControler = FunctionHelperInstance.GetUUTControlerByMac(mac);
            // Yields null if no TestBusiness entry carries this TestName; a later call on it then
            // throws and is handled by the catch.
            var testBusiness = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(TestName)).FirstOrDefault();
            var messageTag = string.Empty;
            try
            {

                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestName + "开启");
                messageTag = $"正在执行:{TestName}-开启";
                GlobalInstance.CMMessenger.Send(messageTag, $"{this.MagnetID}AppendTestInfo");
                // The helper targets the IP of the global IPC controller with the global username
                // and password, and a new one is created per run.
                IPCLapiHelper ipcLapiHelper = new IPCLapiHelper(GlobalInstance.IPCControler.IP, GlobalInstance.Username, GlobalInstance.Password);

                PTZCommandInfo pTZCommandInfo = new PTZCommandInfo();
                // Same request shape as the downward test; only the command code differs.
                pTZCommandInfo.PTZCmd = 1026;
                pTZCommandInfo.Para1 = 4;
                pTZCommandInfo.Para2 = 4;
                pTZCommandInfo.Para3 = 0;
                var result = ipcLapiHelper.PTZCtrl(pTZCommandInfo);
                // The outcome rests only on the Result flag of the reply.
                if (!result.Result)
                {
                    testBusiness.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.Fail);
                    detailInfo = TestName + "失败！";
                    saveHelper.SaveError(detailInfo);
                    uUTControler.Remarks = detailInfo;
                    GlobalInstance.CMMessenger.Send(detailInfo, $"{this.MagnetID}AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, detailInfo);

                    return false;
                }
                testBusiness.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.Pass);

                testBusiness.TestStatusChanged(true);
                saveHelper.SaveInfo(messageTag, null);
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions are saved, posted and logged as text, with no TestResultChanged call
                // and no Remarks update.
                detailInfo = "系统异常:" + ex.ToString();
                saveHelper.SaveError(detailInfo);
                GlobalInstance.CMMessenger.Send(detailInfo, $"{this.MagnetID}AppendTestError");
                CommonFunctionHelper.Instance.Output2Log(MagnetID, detailInfo);

                return false;
            }
        }

        protected override bool TestExitFunc()
        {
            return true;
        }
    }
}
