/*
 * Runs a per-board step that deletes the device's configuration file through an IPC helper. When
 * import is switched on, it reads the device's customization version, checks each enabled user
 * setting against capabilities read from the device, and only then imports a local customized.xml.
 * Three sources drive it: the board's IP address, the global user config list (entries found by
 * key, each with IsEnable and Value), and the manufacturing info model, whose non-empty fields
 * decide which checks run. Every check builds a fresh caps object and initializes it with the
 * board IP before calling its Check method. The first failing check records a FAIL sub item,
 * clears board.TestResult and returns false, so later checks and the import never run.
 */
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using System;
using System.Linq;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits
{
    /// <summary>
    /// Holds no fields of its own; all the work is in TestFunc, which reads shared state from
    /// GlobalInstance and FunctionHelperInstance rather than from the instance.
    /// </summary>
    public class TestUnit_Custom : TestUnit
    {
        public TestUnit_Custom()
        { }

        /// <summary>
        /// Since the unit carries no per-instance state, a new empty instance is a complete copy.
        /// </summary>
        override public BaseTestUnit Clone()
        {
            return new TestUnit_Custom();
        }

        /// <summary>
        /// Also used by TestFunc as the sub item name for every check failure and for the exception
        /// record, so changing it changes how those results are labelled.
        /// </summary>
        override public string TestName
        {
            get { return "定制信息配置"; }
        }

        override public string TestDesc
        {
            get { return ""; }
        }

        /// <summary>
        /// The concatenation yields "TestUnit_Custom", the same text as the class name.
        /// </summary>
        override public string Key
        {
            get { return "TestUnit_" + "Custom"; }
        }

        /// <summary>
        /// Returns true in two cases: import is turned off and the delete stage has run, or every
        /// applicable check and the import pass. It returns false right after the first failure,
        /// and in the catch block it returns whatever DealAfterFail reports.
        /// </summary>
        protected override bool TestFunc()
        {
            // Every device call below targets this board's IPAddress, and failures are reported by
            // setting its TestResult.
            UUTBoard board = FunctionHelperInstance.GetMyTestBoard(this);
            // Holds the name of the request in progress, so the delete and import records are
            // labelled with the step they belong to.
            string str_requestname = string.Empty;
            try
            {
                // One helper, built with the global username and password, serves both the delete
                // and the import requests.
                var lapiHelper = new IPCLapiHelper(board.IPAddress,GlobalInstance.Username,GlobalInstance.Password);

                //Clear ConfigureFile
                str_requestname = "Delete ConfigureFile";
                var __delete_config_result = lapiHelper.DeleteConfigureFile();
                // A failed delete is recorded with the helper's message, but this branch neither
                // sets TestResult nor returns, so execution goes on to the import stage.
                if (!__delete_config_result.Result)
                {
                    SaveSubItem(str_requestname, 1, __delete_config_result.Message, TestItemStatus.FAIL.ToString(), 0);
                }
                SaveSubItem("Item", 0, str_requestname, "ok", 0);

                //Import Custom File
                if (GlobalInstance.IsImportCustomFile)
                {
                    // The customization version read from the device selects the path below; the
                    // capability checks and the import run only for an accepted version.
                    var _odmVersion = new ODMVersionCaps().GetODMVersionInfo(board.IPAddress);
                    // A null or empty version ends the step as a failure before any setting is
                    // checked or any file is imported.
                    if (string.IsNullOrEmpty(_odmVersion.CustomizedVer))
                    {
                        SaveSubItem(TestName, 1, "获取不到配置文件定制版本，默认不支持配置文件定制。请确认！", TestItemStatus.FAIL.ToString(), 0);
                        board.TestResult = false;
                        return false;
                    }
                    else
                    {
                        // Only the exact strings "0" and "1" are accepted, and both take the same
                        // path. The comparison is ordinal, so a value such as "01" or " 1" falls
                        // through to the failure branch at the end.
                        if (_odmVersion.CustomizedVer.Equals("0") || _odmVersion.CustomizedVer.Equals("1"))
                        {
                            #region ScenceVerify
                            // The scene check needs three things: a non-empty Scene0 in the
                            // manufacturing info, a config entry with the scene key, and that
                            // entry enabled. If any is missing, the check is skipped rather than
                            // failed.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.Scene0))
                            {
                                // FirstOrDefault gives null when no entry has this key, which the
                                // null checks below treat as "not configured". If keys repeat, the
                                // first entry in list order wins.
                                var LicensePlateModelConfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("车牌模式")).FirstOrDefault();
                                var SenceConfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("图像场景")).FirstOrDefault();
                                var ScenceVerify = new SceneCaps();
                                if (SenceConfig != null && SenceConfig.IsEnable)
                                {
                                    // The plate-aware check is chosen only when the plate entry
                                    // exists, is enabled and its Value is exactly "开启". For
                                    // example, a plate entry that is enabled but holds any other
                                    // value takes the plain InitSource and CheckSceneById path
                                    // instead.
                                    if (LicensePlateModelConfig != null && LicensePlateModelConfig.IsEnable && LicensePlateModelConfig.Value.Equals("开启"))
                                    {
                                        // Each variant pairs its own init call with its own check
                                        // on the same object, so the init has to run before the
                                        // matching check.
                                        ScenceVerify.InitWithLicensePlateSource(board.IPAddress);
                                        // The scene Value is parsed as an integer id; for example,
                                        // "3" becomes 3. A non-numeric value makes Convert.ToInt32
                                        // throw a FormatException, which ends up in the catch
                                        // block below.
                                        if (!ScenceVerify.CheckSceneWithLicensePlateById(Convert.ToInt32(SenceConfig.Value)))
                                        {
                                            SaveSubItem(TestName, 1, "图像场景参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                            board.TestResult = false;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        ScenceVerify.InitSource(board.IPAddress);
                                        if (!ScenceVerify.CheckSceneById(Convert.ToInt32(SenceConfig.Value)))
                                        {
                                            SaveSubItem(TestName, 1, "图像场景参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                            board.TestResult = false;
                                            return false;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region MeteringVerify
                            // Metering follows the same gate pattern as the scene check: the
                            // manufacturing info field must be non-empty and the keyed entry must
                            // exist and be enabled. Only then is the device's metering capability
                            // loaded and the id checked.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.Metering))
                            {
                                var MeteringModeConfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("测光控制")).FirstOrDefault();
                                if (MeteringModeConfig != null && MeteringModeConfig.IsEnable)
                                {
                                    var Meteringverify = new MeteringCaps();
                                    Meteringverify.InitSource(board.IPAddress);
                                    if (!Meteringverify.CheckMeteringCapsById(Convert.ToInt32(MeteringModeConfig.Value)))
                                    {
                                        SaveSubItem(TestName, 1, "测光控制参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }
                            #endregion

                            #region VinModeVerify
                            // The capture mode check compares strings, not integer ids, and takes
                            // one of two branches depending on whether the manufacturing info
                            // carries a default capture mode.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.VinMode))
                            {
                                var VinModeConfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("采集制式")).FirstOrDefault();
                                if (VinModeConfig != null && VinModeConfig.IsEnable)
                                {
                                    var Vimodecaps = new VinModeCaps();
                                    Vimodecaps.InitSource(board.IPAddress);
                                    if (string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.DefaultVinMode))
                                    {
                                        // With no default mode, the configured Value only has to
                                        // be contained in the device's full capture mode
                                        // capability.
                                        if (!Vimodecaps.VinModeCapability.Contains(VinModeConfig.Value))
                                        {
                                            SaveSubItem(TestName, 1, "采集制式参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                            board.TestResult = false;
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        // With a default mode, the capability entry whose Value
                                        // equals that default is split on commas, and the
                                        // configured Value must be one of the pieces. For example,
                                        // "A,B,C" gives ["A","B","C"], so "B" passes and "D"
                                        // fails. No trimming is done, so "A, B" yields " B", which
                                        // does not match "B".
                                        var _defaultvinmodevalue = Vimodecaps.DefaultVinModeCapability.Where(x => x.Value.Equals(FunctionHelperInstance.ManuinfoModel.DefaultVinMode)).FirstOrDefault().Value.Split(',').ToList();
                                        if (_defaultvinmodevalue != null && !_defaultvinmodevalue.Contains(VinModeConfig.Value))
                                        {
                                            SaveSubItem(TestName, 1, "采集制式参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                            board.TestResult = false;
                                            return false;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region EncodeFormatVerify
                            // The main-stream and sub-stream encoding checks call the same
                            // CheckEncFmtCapsById on separate EncodeFormatCaps objects. Only their
                            // manufacturing info gate, config key and failure text differ.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.EncodeFormat))
                            {
                                var EncodeFormatConfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("视频编码(主码流)")).FirstOrDefault();
                                if (EncodeFormatConfig != null && EncodeFormatConfig.IsEnable)
                                {
                                    var encverify = new EncodeFormatCaps();
                                    encverify.InitSource(board.IPAddress);
                                    if (!encverify.CheckEncFmtCapsById(Convert.ToInt32(EncodeFormatConfig.Value)))
                                    {
                                        SaveSubItem(TestName, 1, "视频编码(主码流)参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }
                            // This check is gated by SecondEncodeFormat, independently of the
                            // main-stream field, so either stream can be checked without the
                            // other.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.SecondEncodeFormat))
                            {
                                var EncodeFormatConfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("视频编码(辅码流)")).FirstOrDefault();
                                if (EncodeFormatConfig != null && EncodeFormatConfig.IsEnable)
                                {
                                    var encverify = new EncodeFormatCaps();
                                    encverify.InitSource(board.IPAddress);
                                    if (!encverify.CheckEncFmtCapsById(Convert.ToInt32(EncodeFormatConfig.Value)))
                                    {
                                        SaveSubItem(TestName, 1, "视频编码(辅码流)参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }
                            #endregion

                            #region WholeNetVerify
                            // The whole-network setting follows the same gate, init and
                            // check-by-id sequence as metering and encoding.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.WholeNet))
                            {
                                var WholeNetConfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("全网通设置")).FirstOrDefault();
                                if (WholeNetConfig != null && WholeNetConfig.IsEnable)
                                {
                                    var wnverify = new WholeNetCaps();
                                    wnverify.InitSource(board.IPAddress);
                                    if (!wnverify.CheckWholeNetCapsById(Convert.ToInt32(WholeNetConfig.Value)))
                                    {
                                        SaveSubItem(TestName, 1, "全网通设置参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }
                            #endregion

                            #region OSDVerify
                            #region 区域1-4
                            // The block is entered when any one of the four area fields is
                            // non-empty, and then all four areas are looped over, not just the
                            // ones that were set.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.Area1) || !string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.Area2) || !string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.Area3) || !string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.Area4))
                            {
                                for (int i = 1; i <= 4; i++)
                                {
                                    // Keys are built from the loop index; for example, i = 2 looks
                                    // up "区域2", then "区域2_信息类型" and "区域2_对齐". Each of the three
                                    // lookups is checked independently.
                                    var _osdareaEnableConfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals($"区域{i}")).FirstOrDefault();
                                    if (_osdareaEnableConfig != null && _osdareaEnableConfig.IsEnable)
                                    {
                                        // Each of the three per-area checks creates and
                                        // initializes its own OSDInfoCaps, so four areas can load
                                        // the OSD capability from the device up to twelve times.
                                        var osdcapsverify = new OSDInfoCaps();
                                        osdcapsverify.InitSource(board.IPAddress);
                                        if (!osdcapsverify.CheckOSDEnableCapsById(Convert.ToInt32(_osdareaEnableConfig.Value)))
                                        {
                                            SaveSubItem(TestName, 1, $"区域{i}使能参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                            board.TestResult = false;
                                            return false;
                                        }
                                    }

                                    var _infoTypeConfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals($"区域{i}_信息类型")).FirstOrDefault();
                                    if (_infoTypeConfig != null && _infoTypeConfig.IsEnable)
                                    {
                                        var osdcapsverify = new OSDInfoCaps();
                                        osdcapsverify.InitSource(board.IPAddress);
                                        if (!osdcapsverify.CheckOSDInfoTypeCapsById(Convert.ToInt32(_infoTypeConfig.Value)))
                                        {
                                            SaveSubItem(TestName, 1, $"区域{i}信息类型参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                            board.TestResult = false;
                                            return false;
                                        }
                                    }

                                    var _alignconfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals($"区域{i}_对齐")).FirstOrDefault();
                                    if (_alignconfig != null && _alignconfig.IsEnable)
                                    {
                                        var osdcapsverify = new OSDInfoCaps();
                                        osdcapsverify.InitSource(board.IPAddress);
                                        if (!osdcapsverify.CheckOSDAlginCapsById(Convert.ToInt32(_alignconfig.Value)))
                                        {
                                            SaveSubItem(TestName, 1, $"区域{i}对齐参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                            board.TestResult = false;
                                            return false;
                                        }
                                    }
                                }
                            }
                            #endregion

                            #region OSDStyleVerify
                            // Font style, font size, margin, date format and time format are five
                            // separate checks. Each has its own manufacturing info gate and config
                            // key, and each initializes a fresh OSDStyleCaps before checking its
                            // id.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.FontStyle))
                            {
                                var _fontstyleconfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("字体效果")).FirstOrDefault();
                                if (_fontstyleconfig != null && _fontstyleconfig.IsEnable)
                                {
                                    var osdstylecapsverify = new OSDStyleCaps();
                                    osdstylecapsverify.InitSource(board.IPAddress);
                                    if (!osdstylecapsverify.CheckOSDFontStyleCapsById(Convert.ToInt32(_fontstyleconfig.Value)))
                                    {
                                        SaveSubItem(TestName, 1, "字体效果参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }

                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.FontSize))
                            {
                                var _fontsizeconfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("字体大小")).FirstOrDefault();
                                if (_fontsizeconfig != null && _fontsizeconfig.IsEnable)
                                {
                                    var osdstylecapsverify = new OSDStyleCaps();
                                    osdstylecapsverify.InitSource(board.IPAddress);
                                    if (!osdstylecapsverify.CheckOSDFontSizeCapsById(Convert.ToInt32(_fontsizeconfig.Value)))
                                    {
                                        SaveSubItem(TestName, 1, "字体大小参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }

                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.Margin))
                            {
                                var _margin = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("最小边距")).FirstOrDefault();
                                if (_margin != null && _margin.IsEnable)
                                {
                                    var osdstylecapsverify = new OSDStyleCaps();
                                    osdstylecapsverify.InitSource(board.IPAddress);
                                    if (!osdstylecapsverify.CheckOSDMarginCapsById(Convert.ToInt32(_margin.Value)))
                                    {
                                        SaveSubItem(TestName, 1, "最小边距参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }

                            #region 时间格式
                            // The date format and time format checks are gated on their own
                            // fields, so one can run without the other.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.DateFormat))
                            {
                                var _dateformat = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("日期格式")).FirstOrDefault();
                                if (_dateformat != null && _dateformat.IsEnable)
                                {
                                    var osdstylecapsverify = new OSDStyleCaps();
                                    osdstylecapsverify.InitSource(board.IPAddress);
                                    if (!osdstylecapsverify.CheckOSDDateFormatCapsById(Convert.ToInt32(_dateformat.Value)))
                                    {
                                        SaveSubItem(TestName, 1, "日期格式参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }

                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.TimeFormat))
                            {
                                var _timeformat = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("时间格式")).FirstOrDefault();
                                if (_timeformat != null && _timeformat.IsEnable)
                                {
                                    var osdstylecapsverify = new OSDStyleCaps();
                                    osdstylecapsverify.InitSource(board.IPAddress);
                                    if (!osdstylecapsverify.CheckOSDTimeFormatCapsById(Convert.ToInt32(_timeformat.Value)))
                                    {
                                        SaveSubItem(TestName, 1, "时间格式参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }
                            #endregion
                            #endregion
                            #endregion

                            #region LedVerify
                            // The LED board type check uses the same gate, init and check-by-id
                            // pattern. Its failure text names the fill-light type rather than
                            // repeating the config key.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.LEDType))
                            {
                                var _ledConfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("灯板类型")).FirstOrDefault();
                                if (_ledConfig != null && _ledConfig.IsEnable)
                                {
                                    var ledcapsverify = new LedTypeCaps();
                                    ledcapsverify.InitSource(board.IPAddress);
                                    if (!ledcapsverify.CheckLedTypeById(Convert.ToInt32(_ledConfig.Value)))
                                    {
                                        SaveSubItem(TestName, 1, "补光灯类型参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }
                            #endregion

                            #region EncodepowervinmodeVerify
                            // This check is gated on DefaultVinMode, the same field that switches
                            // the capture mode branch above. Its config Value is passed as a
                            // string to CheckDefaultVinModeByValue without integer conversion.
                            if (!string.IsNullOrEmpty(FunctionHelperInstance.ManuinfoModel.DefaultVinMode))
                            {
                                var _encodepowerconfig = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("最大编码能力")).FirstOrDefault();
                                if (_encodepowerconfig != null && _encodepowerconfig.IsEnable)
                                {
                                    var vinmodecapsverify = new VinModeCaps();
                                    vinmodecapsverify.InitSource(board.IPAddress);
                                    if (!vinmodecapsverify.CheckDefaultVinModeByValue(_encodepowerconfig.Value))
                                    {
                                        SaveSubItem(TestName, 1, "最大编码能力参数校验失败", TestItemStatus.FAIL.ToString(), 0);
                                        board.TestResult = false;
                                        return false;
                                    }
                                }
                            }
                            #endregion

                            // The import is reached only after every applicable check above has
                            // passed; the request name is updated so the import's records are
                            // labelled with it.
                            str_requestname = "Import ConfigureFile";
                            // The path is made by plain concatenation with no separator added, so
                            // LocalTempPath must already end with a directory separator for the
                            // file to be found.
                            var file = $"{GlobalInstance.LocalTempPath}customized.xml";
                            var __import_config_result = lapiHelper.ImportConfigurationFile(file);
                            // A failed import is recorded with the helper's message and, unlike a
                            // failed delete, ends the step with a false result.
                            if (!__import_config_result.Result)
                            {
                                SaveSubItem(str_requestname, 1, __import_config_result.Message, TestItemStatus.FAIL.ToString(), 0);
                                board.TestResult = false;
                                return false;
                            }
                            SaveSubItem("Item", 0, str_requestname, "ok", 0);
                        }
                        else
                        {
                            // Any other non-empty version ends the step here with the version text
                            // in the message, and no check or import runs.
                            SaveSubItem(TestName, 1, $"配置文件定制版本号为{_odmVersion.CustomizedVer}，没有找到对应的定制方式。", TestItemStatus.FAIL.ToString(), 0);
                            board.TestResult = false;
                            return false;
                        }
                    }
                }

                // Reached when import is disabled or when the import succeeded.
                return true;
            }
            catch (Exception e)
            {
                // e.ToString() records the exception's type, message and stack trace, so parse
                // errors from Convert.ToInt32 and device call failures both show up here in full.
                SaveSubItem(TestName, 1, "System Exception:" + e.ToString(), TestItemStatus.FAIL.ToString(), 0);
                board.TestResult = false;
                // The result is whatever DealAfterFail returns for the system-abnormal value taken
                // from the shared Singleton instance, so this path is not guaranteed to return
                // false.
                return board.DealAfterFail(Singleton<VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.ExceptionEnum>.Instance.ExceptionEnum_SYSTEM_ABNORMAL);
            }
        }

    }
}
