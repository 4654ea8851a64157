/*
 * Runs one manual test step that reads SD card status from the unit over an IPCLapiHelper and
 * passes only when the request succeeds and the returned status fields meet two conditions.
 * TestFunc resolves the unit's MAC, UUTControler and matching TestBusiness entry, then posts a
 * start message and queries the device. A failed request and a bad status each report Fail, save
 * an error, set Remarks, post and log. Success posts and saves a separate success message.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.PublicClass;
using DevExpress.Mvvm;
using System;
using System.Linq;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    public class TestUnit_SDCard : TestUnit
    {
        public TestUnit_SDCard()
            : base()
        {

        }

        /// <summary>
        /// The clone gets only UUTId and MagnetID; the rest comes from the constructor.
        /// </summary>
        public override TestUnit Clone()
        {
            return new TestUnit_SDCard
            {
                UUTId = this.UUTId,
                MagnetID = MagnetID,
            };
        }

        public override string TestName
        {
            get { return "SD卡测试"; }
        }



        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            // Taken from the class name through nameof.
            get { return nameof(TestUnit_SDCard); }
        }

        public override Model.EnumTestType TestType
        {
            get { return Model.EnumTestType.Manual; }
        }

        protected override bool TestFunc()
        {
            SaveHelper saveHelper = new SaveHelper(SaveSubItem, TestName);
            var detailInfo = string.Empty;
            // These three lookups precede the try, so exceptions from them are not caught here.
            var mac = GlobalInstance.UUTIdAndMacDic[this.UUTId];
            var uUTControler = new UUTControler();
            uUTControler = FunctionHelperInstance.GetUUTControlerByMac(mac);
            // Null when no entry matches TestName; the first call on it then throws into the
            // catch.
            var testBusiness = GlobalInstance.TestBusinessList.Where(x => x.TestName.Equals(TestName)).FirstOrDefault();
            var messageTag = string.Empty;
            try
            {

                CommonFunctionHelper.Instance.Output2Log(MagnetID, TestName + "开启");
                messageTag = $"正在执行:{TestName}-开启";
                GlobalInstance.CMMessenger.Send(messageTag, $"{this.MagnetID}AppendTestInfo");

                // Unlike the PTZ tests, this targets the IP of the unit's own controller; a null
                // controller from the lookup throws here into the catch.
                var result1 = new IPCLapiHelper(uUTControler.IP, GlobalInstance.Username, GlobalInstance.Password).GetSDStatus();
                if (!result1.Result)
                {
                    testBusiness.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.Fail);
                    detailInfo = TestName + "失败！";
                    // The saved error appends the reply's Message, while the UI and Remarks get
                    // only the short failure text.
                    saveHelper.SaveError(detailInfo + result1.Message);
                    uUTControler.Remarks = detailInfo;
                    GlobalInstance.CMMessenger.Send(detailInfo, $"{this.MagnetID}AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, detailInfo);

                    return false;
                }
                // Pass needs StatusID equal to 20 and a non-zero SDStatus. For example, StatusID
                // 20 with SDStatus 0 fails and saves the failure text followed by -20-0. A null
                // Data or StatusParam throws into the catch.
                if (result1.Data.StatusID != 20 || result1.Data.StatusParam.SDStatus==0)
                {
                    testBusiness.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.Fail);
                    detailInfo = TestName + "失败！";
                    saveHelper.SaveError($"{detailInfo}-{result1.Data.StatusID}-{result1.Data.StatusParam.SDStatus}");
                    uUTControler.Remarks = detailInfo;
                    GlobalInstance.CMMessenger.Send(detailInfo, $"{this.MagnetID}AppendTestError");
                    CommonFunctionHelper.Instance.Output2Log(MagnetID, detailInfo);

                    return false;
                }
                testBusiness.TestResultChanged(Torrolor.LANVATRA.Frame.PluginModels.TestResult.Pass);
                testBusiness.TestStatusChanged(true);
                // Success sends a second message with a success tag, and that tag, not the start
                // tag, is what is saved as info.
                messageTag = $"正在执行:{TestName}-成功";
                GlobalInstance.CMMessenger.Send(messageTag, $"{this.MagnetID}AppendTestInfo");
                saveHelper.SaveInfo(messageTag, null);
                return true;
            }
            catch (Exception ex)
            {
                // The catch path records the exception text only; it neither marks the result Fail
                // nor sets Remarks.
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
