/*
 * Runs one manual test step that sends a far-focus PTZ command through the IPC controller held in
 * GlobalInstance and turns its boolean reply into a pass or fail. TestFunc first resolves the
 * unit's MAC, its UUTControler and the TestBusiness entry whose TestName matches. It then posts a
 * start message, sends the command, and reports the outcome to that entry, the SaveHelper, the
 * controller's Remarks, the log and the messenger.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.PublicClass;
using DevExpress.Mvvm;
using System;
using System.Linq;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    public class TestUnit_Focus_Far : TestUnit
    {
        public TestUnit_Focus_Far()
            : base()
        {

        }

        /// <summary>
        /// Copies only UUTId and MagnetID; everything else on the copy is whatever the
        /// parameterless constructor leaves.
        /// </summary>
        public override TestUnit Clone()
        {
            return new TestUnit_Focus_Far
            {
                UUTId = this.UUTId,
                MagnetID = MagnetID,
            };
        }

        public override string TestName
        {
            get { return "远聚焦测试"; }
        }



        public override string TestDesc
        {
            get { return ""; }
        }
        /// <summary>
        /// Built with nameof, so renaming the class also changes the key.
        /// </summary>
        public override string Key
        {
            get { return nameof(TestUnit_Focus_Far); }
        }

        public override Model.EnumTestType TestType
        {
            get { return Model.EnumTestType.Manual; }
        }

        protected override bool TestFunc()
        {
            SaveHelper saveHelper = new SaveHelper(SaveSubItem, TestName);
            var detailInfo = string.Empty;
            // This lookup and the two after it run before the try, so any exception they throw
            // reaches the caller instead of the catch block.
            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            var uUTControler = new UUTControler();
            uUTControler = FunctionHelperInstance.GetUUTControlerByMac(mac);
            // Takes the first entry whose TestName equals this unit's; if none matches it is null,
            // and the first call on it inside the try lands in the catch.
            var testBusiness = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(TestName)).FirstOrDefault();
            var messageTag = string.Empty;
            try
            {

                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestName + "开启");
                messageTag = $"正在执行:{TestName}-开启";
                // The token joins MagnetID with a suffix, so the text reaches whatever listens on
                // this MagnetID's info channel.
                GlobalInstance.CMMessenger.Send(messageTag, $"{this.MagnetID}AppendTestInfo");

                PTZControlModel pTZControlModel = new PTZControlModel();
                pTZControlModel.ptzCmd = PTZCmd.PTZ_FOCUS_OUT;
                pTZControlModel.Para3 = 0;
                var result1 = GlobalInstance.IPCControler.SetPTZControl(pTZControlModel);
                if (!result1)
                {
                    testBusiness.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.Fail);
                    detailInfo = TestName + "失败！";
                    saveHelper.SaveError(detailInfo);
                    uUTControler.Remarks = detailInfo;
                    GlobalInstance.CMMessenger.Send(detailInfo, $"{this.MagnetID}AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, detailInfo);
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, detailInfo);
                    return false;
                }
                testBusiness.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.Pass);

                testBusiness.TestStatusChanged(true);
                // On success, the text saved as info is the start tag built above, not a separate
                // success text.
                saveHelper.SaveInfo(messageTag, null);
                return true;
            }
            catch (Exception ex)
            {
                // The catch saves and posts the full exception text but neither calls
                // TestResultChanged nor sets Remarks.
                detailInfo = "系统异常:" + ex.ToString();
                saveHelper.SaveError(detailInfo);
                GlobalInstance.CMMessenger.Send(detailInfo, $"{this.MagnetID}AppendTestError");
                CommonFunctionHelper.Instance.Output2Log(MagnetID, detailInfo);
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
