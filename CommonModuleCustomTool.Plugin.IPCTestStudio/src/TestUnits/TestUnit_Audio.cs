/*
 * Prepares a device's alarm audio files according to the manufacturing info. When either of two
 * audio file names is set, it clears the device's existing audio files and imports the configured
 * ones, picking the import call by the device's reported alarm-audio customization version. When
 * neither name is set, it only clears the existing files, and only on devices that report audio
 * support. Capability and version queries use the board's IP address, and file operations go
 * through an IPCLapiHelper built with the global credentials. Each step is recorded with
 * SaveSubItem, and every hard failure sets the board's TestResult to false and returns false.
 */
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using CommonModuleCustomTool.Plugin.IPCTestStudio;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using System;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits
{
    public class TestUnit_Audio : TestUnit
    {
        public TestUnit_Audio() : base()
        {
        }
        public override BaseTestUnit Clone()
        {
            return new TestUnit_Audio();
        }

        public override string TestName
        {
            get { return "音频配置"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_Audio"; }
        }
        protected override bool TestFunc()
        {
            // The board bound to this unit supplies the IP address used by every device call
            // below. It also carries the TestResult flag that each failure path clears.
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            string itemKey = string.Empty;
            bool testSupport = false;
            try
            {
                // Support is read once, up front, because both branches below depend on it. The
                // custom-file branch rejects unsupported devices, and the plain branch clears
                // files only when support is reported.
                if (new CapabilityFunctionHelper(testBoard.IPAddress).IsSupportAlarmAudio())
                {
                    testSupport = true;
                }
                else
                {
                    testSupport = false;
                }

                // Either name being non-empty is enough to enter the custom path. Each import
                // further down checks its own name, so if only the second name is set, only the
                // second file is imported.
                if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.AudioFileName) || !string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.AudioFile2Name))
                {
                    var model = new ODMVersionCaps().GetODMVersionInfo(testBoard.IPAddress);
                    // A null or empty version counts as no customization support. It ends the unit
                    // before any file on the device is touched.
                    if (string.IsNullOrEmpty(model.AlarmAudioVer))
                    {
                        SaveSubItem(TestName, 1, "获取不到音频定制版本，默认不支持音频定制。请确认！", "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }

                    if (!testSupport)
                    {
                        SaveSubItem(TestName, 1, "当前设备不支持音频文件导入", "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }
                    // Only versions "0" and "1" have an import method. Any other value falls to
                    // the else branch and fails, with the version included in the message.
                    if (model.AlarmAudioVer.Equals("0") || model.AlarmAudioVer.Equals("1"))
                    {
                        IPCLapiHelper helper = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                        itemKey = "Get Audio File";
                        // A failed listing is recorded as FAIL but does not return. The unit goes
                        // on to the delete loop, which reads the file list from this same result,
                        // and the summary line is still written.
                        var getAudioResult = helper.GetAudioFile();
                        if (!getAudioResult.Result)
                        {
                            SaveSubItem(itemKey, 1, getAudioResult.Message, "FAIL");
                        }
                        SaveSubItem("Item", 0, itemKey, "ok");

                        itemKey = "Delete Audio File";
                        foreach (var file in getAudioResult.Data.FileInfoList)
                        {
                            // Files with ID 0 are kept on this path, unlike the plain path further
                            // down, which deletes every listed ID.
                            if (file.ID == 0)
                                continue;
                            var result = helper.DeleteAudioFile(file.ID);
                            // A failed delete is recorded, and the loop moves on to the next file
                            // instead of ending the unit.
                            if (!result.Result)
                            {
                                SaveSubItem(itemKey, 1, result.Message, "FAIL");
                            }
                        }
                        SaveSubItem("Item", 0, itemKey, "ok");

                        // Version "1" imports through ODMImportFile with type code 3, and version
                        // "0" uses ImportAudioFile in the else branch. Both import the file's path
                        // property; the name property only decides whether the import runs.
                        if (model.AlarmAudioVer.Equals("1"))
                        {
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.AudioFileName))
                            {
                                itemKey = "Import Audio File";
                                var reImport = helper.ODMImportFile(FunctionHelperInstance.ManuinfoModel.AudioFilePath, 3);
                                // Import failures, unlike list and delete failures, end the unit
                                // at once. If the first file fails, the second is never tried.
                                if (!reImport.Result)
                                {
                                    SaveSubItem(itemKey, 1, reImport.Message, "FAIL");
                                    testBoard.TestResult = false;
                                    return false;
                                }
                                SaveSubItem("Item", 0, itemKey, "ok");
                            }

                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.AudioFile2Name))
                            {
                                itemKey = "Import Audio File2";
                                var reImport = helper.ODMImportFile(FunctionHelperInstance.ManuinfoModel.AudioFile2Path, 3);
                                if (!reImport.Result)
                                {
                                    SaveSubItem(itemKey, 1, reImport.Message, "FAIL");
                                    testBoard.TestResult = false;
                                    return false;
                                }
                                SaveSubItem("Item", 0, itemKey, "ok");
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.AudioFileName))
                            {
                                itemKey = "Import Audio File";
                                var result = helper.ImportAudioFile(FunctionHelperInstance.ManuinfoModel.AudioFilePath);
                                if (!result.Result)
                                {
                                    SaveSubItem(itemKey, 1, result.Message, "FAIL");
                                    testBoard.TestResult = false;
                                    return false;
                                }
                                SaveSubItem("Item", 0, itemKey, "ok");
                            }
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.AudioFile2Name))
                            {
                                itemKey = "Import Audio File2";
                                var result = helper.ImportAudioFile(FunctionHelperInstance.ManuinfoModel.AudioFile2Path);
                                if (!result.Result)
                                {
                                    SaveSubItem(itemKey, 1, result.Message, "FAIL");
                                    testBoard.TestResult = false;
                                    return false;
                                }
                                SaveSubItem("Item", 0, itemKey, "ok");
                            }
                        }
                    }
                    else
                    {
                        SaveSubItem(TestName, 1, "告警音频定制版本号为" + model.AlarmAudioVer + "，没有找到对应的定制方式。", "FAIL");
                        testBoard.TestResult = false;
                        return false;
                    }
                }
                else
                {
                    // With no custom file names, a supporting device still has its audio files
                    // cleared. A non-supporting device gets a skip entry and passes.
                    if (testSupport)
                    {
                        IPCLapiHelper helper = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                        itemKey = "Get Audio File";
                        var getAudioResult = helper.GetAudioFile();
                        if (!getAudioResult.Result)
                        {
                            SaveSubItem(itemKey, 1, getAudioResult.Message, "FAIL");
                        }
                        SaveSubItem("Item", 0, itemKey, "ok");

                        itemKey = "Delete Audio File";
                        foreach (var file in getAudioResult.Data.FileInfoList)
                        {
                            // No ID is skipped here, so an entry with ID 0 is deleted too.
                            var result = helper.DeleteAudioFile(file.ID);
                            if (!result.Result)
                            {
                                SaveSubItem(itemKey, 1, result.Message, "FAIL");
                            }
                        }
                        SaveSubItem("Item", 0, itemKey, "ok");
                    }
                    else
                    {
                        SaveSubItem("Item", 0, "跳过此步骤。", "ok");
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Any exception is logged with its full text. The returned value is whatever
                // DealAfterFail decides for a system-abnormal failure.
                SaveSubItem(TestName, 1, "System Exception:" + e.ToString(), "FAIL");
                testBoard.TestResult = false;
                return testBoard.DealAfterFail(Torrolor.LANVATRA.Frame.Utility.Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
            }
        }
    }
}
