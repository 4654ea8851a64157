/*
 * Imports language-related resources into the device when the manufacturing info sets a Language
 * value. These are language and calendar files, an alarm audio file matched to the language, an
 * OSD font library and a WiFi prompt sound. The second comma-separated field of Language decides
 * whether the language-specific imports run; "en" skips the language, calendar and OSD imports.
 * Every import goes through IPCLapiHelper.ODMImportFile with its own type code, and the first
 * failed import marks the board failed and ends the unit. An empty Language value skips everything
 * and passes.
 */
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using CommonModuleCustomTool.Plugin.IPCTestStudio;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using System;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits
{
    public class TestUnit_Language : TestUnit
    {
        public TestUnit_Language() : base()
        {
        }
        public override BaseTestUnit Clone()
        {
            return new TestUnit_Language();
        }

        public override string TestName
        {
            get { return "语言定制"; }
        }
        public override string TestDesc
        {
            get { return ""; }
        }
        public override string Key
        {
            get { return "TestUnit_Language"; }
        }
        protected override bool TestFunc()
        {
            UUTBoard testBoard = FunctionHelperInstance.GetMyTestBoard(this);
            string itemKey = string.Empty;
            try
            {
                IPCLapiHelper helper = new IPCLapiHelper(testBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);

                // An empty Language skips every import below, including the WiFi prompt sound,
                // which otherwise does not depend on the language.
                if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.Language))
                {
                    // Language is expected as comma-separated fields, and index 1 is compared. For
                    // a value such as "x,en" the field is "en", so the language and calendar
                    // imports are skipped. A value with no comma throws IndexOutOfRangeException,
                    // which reaches the catch block.
                    if (!FunctionHelperInstance.ManuinfoModel.Language.Split(',')[1].Equals("en"))
                    {
                        itemKey = "Import Language";
                        // Type code 0 is used for the language file and type code 1 for the
                        // calendar file. The calendar import runs only after the language import
                        // succeeds.
                        var reImport = helper.ODMImportFile(FunctionHelperInstance.ManuinfoModel.LanguageFilePath, 0);
                        if (!reImport.Result)
                        {
                            SaveSubItem(itemKey, 1, reImport.Message, "FAIL");
                            testBoard.TestResult = false;
                            return false;
                        }
                        SaveSubItem("Item", 0, itemKey, "ok");

                        itemKey = "Import Calendar";
                        var reImport2 = helper.ODMImportFile(FunctionHelperInstance.ManuinfoModel.CalendarFilePath, 1);
                        if (!reImport2.Result)
                        {
                            SaveSubItem(itemKey, 1, reImport2.Message, "FAIL");
                            testBoard.TestResult = false;
                            return false;
                        }
                        SaveSubItem("Item", 0, itemKey, "ok");

                    }

                    // 如果导入了ODM音频文件，则以导入的为准
                    if (string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.AudioFileName) && string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.AudioFile2Name))
                    {
                        // The version is queried only on this path. Only "1" is accepted; any
                        // other value fails the unit, even when the language is "en".
                        var model = new ODMVersionCaps().GetODMVersionInfo(testBoard.IPAddress);
                        if (model.AlarmAudioVer.Equals("1"))
                        {
                            itemKey = "Import AudioFile";
                            // AudioFile4LanguagePath is imported with type code 3, the same code
                            // the audio unit uses for ODM audio files on version "1".
                            var reImport = helper.ODMImportFile(FunctionHelperInstance.ManuinfoModel.AudioFile4LanguagePath, 3);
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
                            SaveSubItem(TestName, 1, "告警音频定制版本号为" + model.AlarmAudioVer + "，没有找到对应的定制方式。", "FAIL");
                            testBoard.TestResult = false;
                            return false;
                        }
                    }

                    // The OSD font library needs both conditions: OSDLanguage equal to "true" in
                    // any letter case, and a language other than "en". It is imported with type
                    // code 2.
                    if (FunctionHelperInstance.ManuinfoModel.OSDLanguage.Equals("true", StringComparison.InvariantCultureIgnoreCase)
                        && !FunctionHelperInstance.ManuinfoModel.Language.Split(',')[1].Equals("en"))
                    {
                        itemKey = "导入OSD字体库";
                        var reImport = helper.ODMImportFile(FunctionHelperInstance.ManuinfoModel.OSDFilePath, 2);
                        if (!reImport.Result)
                        {
                            SaveSubItem(itemKey, 1, reImport.Message, "FAIL");
                            testBoard.TestResult = false;
                            return false;
                        }
                        SaveSubItem("Item", 0, itemKey, "ok");
                    }

                    // The WiFi prompt sound depends only on its own flag, compared
                    // case-insensitively with "true". It is imported with type code 4 whatever the
                    // language.
                    if (FunctionHelperInstance.ManuinfoModel.WiFiAudio.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        itemKey = "导入WiFi提示音";
                        var reImport = helper.ODMImportFile(FunctionHelperInstance.ManuinfoModel.WiFiAudioFilePath, 4);
                        if (!reImport.Result)
                        {
                            SaveSubItem(itemKey, 1, reImport.Message, "FAIL");
                            testBoard.TestResult = false;
                            return false;
                        }
                        SaveSubItem("Item", 0, itemKey, "ok");
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Exceptions, including one from a malformed Language value, are logged with their
                // full text and resolved by DealAfterFail as a system-abnormal failure.
                SaveSubItem(TestName, 1, "System Exception:" + e.ToString(), "FAIL");
                testBoard.TestResult = false;
                return testBoard.DealAfterFail(Torrolor.LANVATRA.Frame.Utility.Singleton<ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
            }
        }
    }
}
