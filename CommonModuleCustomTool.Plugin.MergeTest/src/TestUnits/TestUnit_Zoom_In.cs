/*
 * Runs one manual test step that sends a zoom-in PTZ command through the IPC controller held in
 * GlobalInstance and turns the boolean reply into a pass or fail. TestFunc resolves the unit's
 * MAC, UUTControler and the TestBusiness entry with the same TestName. It then posts a start
 * message and sends the command, and reports the outcome to that entry, the SaveHelper, Remarks,
 * the log and the messenger.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.PublicClass;
using DevExpress.Mvvm;
using System;
using System.Linq;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    public class TestUnit_Zoom_In : TestUnit
    {
        public TestUnit_Zoom_In()
            : base()
        {

        }

        /// <summary>
        /// Copies UUTId and MagnetID only; other members start from constructor defaults.
        /// </summary>
        public override TestUnit Clone()
        {
            return new TestUnit_Zoom_In
            {
                UUTId = this.UUTId,
                MagnetID = MagnetID,
            };
        }

        public override string TestName
        {
            get { return "变倍+测试"; }
        }



        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            // Comes from nameof, so a class rename changes the key.
            get { return nameof(TestUnit_Zoom_In); }
        }

        public override Model.EnumTestType TestType
        {
            get { return Model.EnumTestType.Manual; }
        }

        protected override bool TestFunc()
        {
            SaveHelper saveHelper = new SaveHelper(SaveSubItem, TestName);
            var detailInfo = string.Empty;
            // These lookups sit outside the try, so their exceptions go to the caller rather than
            // the catch.
            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            var uUTControler = new UUTControler();
            uUTControler = FunctionHelperInstance.GetUUTControlerByMac(mac);
            // Null when nothing matches TestName; a call on it inside the try then throws into the
            // catch.
            var testBusiness = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(TestName)).FirstOrDefault();
            var messageTag = string.Empty;
            try
            {

                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestName + "开启");
                messageTag = $"正在执行:{TestName}-开启";
                GlobalInstance.CMMessenger.Send(messageTag, $"{this.MagnetID}AppendTestInfo");

                PTZControlModel pTZControlModel = new PTZControlModel();
                pTZControlModel.ptzCmd = PTZCmd.PTZ_ZOOM_IN;
                pTZControlModel.Para3 = 0;
                // Sent through the global controller, not the unit's own, and judged only by the
                // boolean it returns.
                var result1 = GlobalInstance.IPCControler.SetPTZControl(pTZControlModel);
                if (!result1)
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
                // The info saved on success is the start tag; no separate success message is
                // posted.
                saveHelper.SaveInfo(messageTag, null);
                return true;
            }
            catch (Exception ex)
            {
                // The catch records the exception text without calling TestResultChanged or
                // setting Remarks.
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
