/*
 * Runs one manual test step that sends a zoom-out PTZ command through the IPC controller held in
 * GlobalInstance and maps the boolean reply to pass or fail. TestFunc resolves the unit's MAC,
 * UUTControler and matching TestBusiness entry, then posts a start message and issues the command.
 * It reports the result to the TestBusiness entry, the SaveHelper, the controller's Remarks, the
 * log and the messenger.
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
    public class TestUnit_Zoom_Out : TestUnit
    {
        public TestUnit_Zoom_Out()
            : base()
        {

        }

        /// <summary>
        /// The copy receives only UUTId and MagnetID.
        /// </summary>
        public override TestUnit Clone()
        {
            return new TestUnit_Zoom_Out
            {
                UUTId = this.UUTId,
                MagnetID = MagnetID,
            };
        }

        public override string TestName
        {
            get { return "变倍-测试"; }
        }


        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            // Follows the class name through nameof.
            get { return nameof(TestUnit_Zoom_Out); }
        }

        public override Model.EnumTestType TestType
        {
            get { return Model.EnumTestType.Manual; }
        }

        protected override bool TestFunc()
        {
            SaveHelper saveHelper = new SaveHelper(SaveSubItem, TestName);
            var detailInfo = string.Empty;
            // Runs before the try, so a failure in these lookups is not handled by the catch
            // block.
            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            var uUTControler = new UUTControler();
            uUTControler = FunctionHelperInstance.GetUUTControlerByMac(mac);
            // Null if no TestBusiness entry shares this TestName; the first use inside the try
            // then throws into the catch.
            var testBusiness = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(TestName)).FirstOrDefault();
            var messageTag = string.Empty;
            try
            {

                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestName + "开启");
                messageTag = $"正在执行:{TestName}-开启";
                GlobalInstance.CMMessenger.Send(messageTag, $"{this.MagnetID}AppendTestInfo");

                PTZControlModel pTZControlModel = new PTZControlModel();
                pTZControlModel.ptzCmd = PTZCmd.PTZ_ZOOM_OUT;
                pTZControlModel.Para3 = 0;
                // Goes through the global controller and is judged only by its boolean result.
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
                // Success saves the start tag as info and posts no extra success message.
                saveHelper.SaveInfo(messageTag, null);
                return true;
            }
            catch (Exception ex)
            {
                // On an exception, only the text is saved, posted and logged; neither the result
                // nor Remarks is updated.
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
