/*
 * Resets the device's ISP image parameters and optionally reloads them. It always asks the device
 * to delete its current ISP image file first. When the manufacturing info names an ISP image file,
 * it then reads the device's image customization version, validates the configured file against
 * the device, and imports a fixed archive from the local temp folder. Only version "0" has an
 * import method; other versions, and any check or import failure, mark the board failed.
 */
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using CommonModuleCustomTool.Plugin.IPCTestStudio;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.Utility;
using System;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits
{
    public class TestUnit_IspImageFile : TestUnit
    {
        public TestUnit_IspImageFile() : base()
        {
        }
        public override BaseTestUnit Clone()
        {
            return new TestUnit_IspImageFile();
        }

        public override string TestName
        {
            get { return "ISP图像参数配置"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_IspImageFile"; }
        }

        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            string itemKey = string.Empty;
            try
            {
                IPCLapiHelper helper = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                itemKey = "Delete IspImageFile";
                // The delete runs whether or not a new file is configured, so a device with no
                // configured file ends up with its ISP image file removed. A failed delete is
                // recorded, but the unit carries on and still logs the summary line.
                var reRemove = helper.DeleteIspImageFile();
                if (!reRemove.Result)
                {
                    SaveSubItem(itemKey, 1, reRemove.Message, "FAIL");
                }
                SaveSubItem("Item", 0, itemKey, "ok");

                // With no ISP image file name, the unit passes right after the delete, without
                // querying the version.
                if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.IspImageFileName))
                {
                    var model = new ODMVersionCaps().GetODMVersionInfo(testBoard.IPAddress);
                    // A null or empty version is treated as no image customization support and
                    // fails the unit.
                    if (string.IsNullOrEmpty(model.ImageVer))
                    {
                        SaveSubItem(TestName, 1, "获取不到图像参数定制版本，默认不支持图像参数定制。请确认！", "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }

                    if (model.ImageVer.Equals("0"))
                    {
                        itemKey = "Check IspImageFile";
                        // The check is skipped when the path is empty. IspImageCheck returns a
                        // tuple: the first item decides pass or fail, and the second is the
                        // message recorded on failure.
                        if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.IspImageFilePath))
                        {
                            var checkResult = FunctionHelperInstance.IspImageCheck(testBoard.IPAddress, FunctionHelperInstance.ManuinfoModel.IspImageFilePath);
                            if (!checkResult.Item1)
                            {
                                SaveSubItem(itemKey, 1, checkResult.Item2, "FAIL");
                                testBoard.TestResult = false;
                                return false;
                            }
                        }

                        itemKey = "Import IspImageFile";
                        // The imported archive is the fixed name default_pic_x.zip joined to
                        // LocalTempPath by plain concatenation, so LocalTempPath must end with a
                        // directory separator. The configured IspImageFilePath is used only for
                        // the check above.
                        var file = GlobalInstance.LocalTempPath + "default_pic_x.zip";
                        var reImport = helper.ImportIspImageFile(file);
                        if (!reImport.Result)
                        {
                            SaveSubItem(itemKey, 1, reImport.Message, "FAIL");
                            testBoard.TestResult = false;
                            return false;
                        }
                        SaveSubItem("Item", 0, itemKey, "ok");
                    }
                    else
                    {
                        // Any non-empty version other than "0" fails, with the version included in
                        // the message.
                        SaveSubItem(TestName, 1, "图像参数定制版本号为" + model.ImageVer + "，没有找到对应的定制方式。", "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                SaveSubItem(TestName, 1, "System Exception:" + e.ToString(), "FAIL");
                testBoard.TestResult = false;
                // Exceptions are logged with their full text, and the result is left to
                // DealAfterFail for a system-abnormal failure.
                return testBoard.DealAfterFail(Torrolor.LANVATRA.Frame.Utility.Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
            }
        }
    }
}
