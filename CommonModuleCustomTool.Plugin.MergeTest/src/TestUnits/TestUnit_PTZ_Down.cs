/*
 * Runs one manual test step that sends a numeric PTZ command over an IPCLapiHelper and turns the
 * reply's Result flag into a pass or fail. TestFunc resolves the unit's MAC, its UUTControler and
 * the matching TestBusiness entry, then posts a start message. It builds the helper and sends the
 * command, and reports the outcome to the TestBusiness entry, the SaveHelper, the controller's
 * Remarks, the log and the messenger.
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
    public class TestUnit_PTZ_Down : TestUnit
    {
        public TestUnit_PTZ_Down()
            : base()
        {

        }

        /// <summary>
        /// Copies only UUTId and MagnetID onto a fresh instance; other state is whatever the
        /// constructor leaves.
        /// </summary>
        public override TestUnit Clone()
        {
            return new TestUnit_PTZ_Down
            {
                UUTId = this.UUTId,
                MagnetID = MagnetID,
            };
        }

        public override string TestName
        {
            get { return "云台测试-向下"; }
        }



        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            // Derived from the class name through nameof, so a rename changes the key.
            get { return nameof(TestUnit_PTZ_Down); }
        }

        public override Model.EnumTestType TestType
        {
            get { return Model.EnumTestType.Manual; }
        }

        protected override bool TestFunc()
        {
            SaveHelper saveHelper = new SaveHelper(SaveSubItem, TestName);
            var detailInfo = string.Empty;
            // These lookups sit before the try, so an exception from them goes to the caller
            // rather than to the catch block.
            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            var uUTControler = new UUTControler();
            uUTControler = FunctionHelperInstance.GetUUTControlerByMac(mac);
            // Null when no TestBusiness entry has this TestName, which makes the first call on it
            // inside the try throw into the catch.
            var testBusiness = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(TestName)).FirstOrDefault();
            var messageTag = string.Empty;
            try
            {

                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestName + "开启");
                messageTag = $"正在执行:{TestName}-开启";
                GlobalInstance.CMMessenger.Send(messageTag, $"{this.MagnetID}AppendTestInfo");
                // A new helper is built on every run from the global IPC controller's IP and the
                // global credentials, not from the unit controller's IP.
                IPCLapiHelper ipcLapiHelper = new IPCLapiHelper(GlobalInstance.IPCControler.IP, GlobalInstance.Username, GlobalInstance.Password);

                PTZCommandInfo pTZCommandInfo = new PTZCommandInfo();
                // The code and parameters are passed as raw numbers; the upward test differs from
                // this one only in the command code.
                pTZCommandInfo.PTZCmd = 1028;
                pTZCommandInfo.Para1 = 4;
                pTZCommandInfo.Para2 = 4;
                pTZCommandInfo.Para3 = 0;
                var result = ipcLapiHelper.PTZCtrl(pTZCommandInfo);
                // Only the Result flag decides the outcome; the reply's other contents are not
                // saved.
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
                // The catch records the exception text, but it does not call TestResultChanged or
                // set Remarks.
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
