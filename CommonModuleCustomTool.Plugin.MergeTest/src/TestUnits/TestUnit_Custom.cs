/*
 * Applies a factory customization to one device under test, which is found through its MAC
 * address, and does the work over the LAPI helper. TestFunc runs a fixed sequence of steps. It
 * rejects serials outside the allowed prefix and may check the prototype. It clears old
 * customization, then validates the enabled user config values against the device's capabilities.
 * Next it imports the configuration file, alarm audio, ISP image package, logo and language files,
 * each gated by its own customization version. It ends with a factory reset, and in one mode it
 * waits for the device to drop off the network and return. Every failure is logged and copied into
 * the device's Remarks, and the method returns false at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Models;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using CommonModuleCustomTool.Plugin.MergeTest.ViewModels;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
namespace CommonModuleCustomTool.Plugin.MergeTest.TestUnits
{
    /// <summary>
    /// 定制信息配置
    /// </summary>
    public class TestUnit_Custom : TestUnit
    {
        /// <summary>
        /// Holds no state of its own; the unit is identified by the UUTId and MagnetID that the
        /// base class carries.
        /// </summary>
        public TestUnit_Custom()
        {
        }

        /// <summary>
        /// The copy carries only UUTId and MagnetID. Everything else TestFunc needs is read from
        /// GlobalInstance at run time, so clones for different devices share the same customization
        /// settings.
        /// </summary>
        public override TestUnit Clone()
        {
            return new TestUnit_Custom() { UUTId = this.UUTId, MagnetID = this.MagnetID };
        }




        /// <summary>
        /// This display name is also the title passed to SaveHelper and the prefix of the success
        /// message logged when TestFunc finishes.
        /// </summary>
        public override string TestName
        {
            get { return "定制信息配置"; }
        }

        public override string TestDesc
        {
            get { return ""; }
        }

        /// <summary>
        /// Fixed identifier for this unit type, distinct from the display name above.
        /// </summary>
        public override string Key
        {
            get { return "TestUnit_Custom"; }
        }

        /// <summary>
        /// Reports the unit as automatic, so it runs without operator interaction.
        /// </summary>
        public override EnumTestType TestType
        {
            get { return EnumTestType.Auto; }
        }

        /// <summary>
        /// Returns true only when every enabled customization step and the final reset succeed. The
        /// steps run in order, and each step first deletes what the device already holds before
        /// importing new content. The first failing step ends the run and returns false, and any
        /// later steps do not run.
        /// </summary>
        protected override bool TestFunc()
        {
            // SaveHelper wraps this unit's SaveSubItem under TestName. Most failures go through
            // it, while the language section further down calls SaveSubItem directly with explicit
            // pass/fail markers.
            SaveHelper save = new SaveHelper(SaveSubItem, TestName);
            string itemName = string.Empty;
            string strLog = string.Empty;
            // The dictionary lookup sits before the try block. A UUTId with no MAC entry therefore
            // throws KeyNotFoundException out of TestFunc instead of being turned into a logged
            // failure by the catch at the bottom.
            string mac = GlobalInstance.UUTIdAndMacDic[UUTId];
            UUTControler tempUUT = new UUTControler();
            // The controller is looked up by MAC rather than by IP, because the IP can change
            // across the reset; the wait loop near the end repeats this lookup for the same
            // reason.
            tempUUT = FunctionHelperInstance.GetUUTControlerByMac(mac);
            try
            {
                string ip = tempUUT.IP;
                string offSn = tempUUT.SerialNumber;
                // Only serial numbers beginning with "18" may be customized. Any other serial is
                // rejected before anything on the device is touched.
                if (!offSn.StartsWith("18"))
                {

                    strLog = "当前设备不允许定制-" + offSn;
                    save.SaveError(strLog);
                    tempUUT.Remarks = strLog ?? "";
                    return false;
                }


                tempUUT.Remarks = "定制中...";
                // One helper, built from the device IP and the global username and password,
                // issues every LAPI call in the rest of the method.
                IPCLapiHelper lapiHelper = new IPCLapiHelper(ip, GlobalInstance.Username, GlobalInstance.Password);
                // Device info is fetched on every run, but its PrototypeName is only compared in
                // the branch below.
                VELNEVIO.TALRIMEX.TestStudioFramework.Model.ResultModel<VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC.DeviceInfo> deviceInfo = lapiHelper.GetDeviceInfo();
                // The prototype check runs only when function-info customization is on or an ISP
                // image file is configured. A mismatch stops the run before any customization is
                // cleared, so the device keeps its current state.
                if (GlobalInstance.IsCustomFuntionInfo || !string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.IspImageFileName))
                {
                    //第一步，先判断设备原型机是否和定制方案原型机一致。
                    var devicePrototypeName = deviceInfo.Data.PrototypeName;
                    if (!devicePrototypeName.Equals(GlobalInstance.PrototypeName))
                    {
                        strLog = "设备原型机：" + devicePrototypeName + ",定制方案原型机：" + GlobalInstance.PrototypeName;
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }
                }
                // Existing customization and the configuration file are cleared before any import.
                // Their results are not checked, so the run continues even if a clear fails.
                lapiHelper.ClearCustomized();
                lapiHelper.DeleteConfigureFile();
                // The configuration-file path validates every enabled user config value against
                // the device's capabilities first, and only then imports customized.xml. A value
                // the device cannot support therefore stops the run before the file reaches the
                // device.
                if (GlobalInstance.IsImportCustomFile)
                {
                    var customizedVer = new ODMVersionCaps().GetODMVersionInfo(ip);
                    // An empty CustomizedVer is treated as the device having no config-file
                    // customization support, and the run fails.
                    if (string.IsNullOrEmpty(customizedVer.CustomizedVer))
                    {
                        strLog = "获取不到配置文件定制版本，默认不支持配置文件定制";
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }

                    // Only versions "0" and "1" share the validation-and-import path below. Any
                    // other value, for example "2", falls to the else branch at the end and fails
                    // with the version in the message.
                    if (customizedVer.CustomizedVer.Equals("0") || customizedVer.CustomizedVer.Equals("1"))
                    {

                        // Each block below follows one pattern. It is entered only when the
                        // matching ManuinfoModel field is non-empty, then finds a ConfigModel by
                        // its key with FirstOrDefault and checks it only if it exists and IsEnable
                        // is set. Most values go through Convert.ToInt32, so a non-numeric value
                        // throws and ends up in the outer catch as a system exception.
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Scene0))
                        {
                            // Two configs are read here: the licence-plate mode switch and the
                            // image scene id. The scene id is what gets validated, and the plate
                            // switch decides which capability source the check uses.
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("车牌模式")).FirstOrDefault();
                            ConfigModel cfg1 = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("图像场景")).FirstOrDefault();
                            var scenecaps = new SceneCaps();
                            if (cfg1 != null && cfg1.IsEnable)
                            {
                                // The plate-aware check is used only when the plate-mode config
                                // exists, is enabled and its value equals the exact string "开启".
                                // Any other value, or a missing or disabled plate config, uses the
                                // plain scene check.
                                if (cfg != null && cfg.IsEnable && cfg.Value.Equals("开启"))
                                {
                                    // InitWithLicensePlateSource or InitSource must run before the
                                    // matching Check call, because the Check methods read what the
                                    // Init call loaded from the device.
                                    scenecaps.InitWithLicensePlateSource(ip);
                                    if (!scenecaps.CheckSceneWithLicensePlateById(Convert.ToInt32(cfg1.Value)))
                                    {
                                        strLog = "图像场景参数校验失败";
                                        save.SaveError(strLog);
                                        tempUUT.Remarks = strLog ?? "";
                                        return false;
                                    }
                                }
                                else
                                {
                                    scenecaps.InitSource(ip);
                                    if (!scenecaps.CheckSceneById(Convert.ToInt32(cfg1.Value)))
                                    {
                                        strLog = "图像场景参数校验失败";
                                        save.SaveError(strLog);
                                        tempUUT.Remarks = strLog ?? "";
                                        return false;
                                    }
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Metering))
                        {
                            // Metering control is validated by numeric id against the device's
                            // metering capabilities.
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("测光控制")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var meteringcaps = new MeteringCaps();
                                meteringcaps.InitSource(ip);
                                if (!meteringcaps.CheckMeteringCapsById(Convert.ToInt32(cfg.Value)))
                                {
                                    strLog = "测光控制参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.VinMode))
                        {
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("采集制式")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var vinmodecaps = new VinModeCaps();
                                vinmodecaps.InitSource(ip);
                                // When no default vin mode is configured, cfg.Value must appear in
                                // the device's full vin mode capability list.
                                if (string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.DefaultVinMode))
                                {
                                    if (!vinmodecaps.VinModeCapability.Contains(cfg.Value))
                                    {
                                        strLog = "采集制式参数校验失败";
                                        save.SaveError(strLog);
                                        tempUUT.Remarks = strLog ?? "";
                                        return false;
                                    }
                                }
                                else
                                {
                                    // This finds the capability entry whose Value equals the
                                    // configured DefaultVinMode and splits that value on commas.
                                    // For example, a DefaultVinMode of "A,B" yields ["A","B"], and
                                    // cfg.Value must be exactly "A" or "B".
                                    List<string> list = vinmodecaps.DefaultVinModeCapability.Where(x => x.Value.Equals(GlobalInstance.ManuinfoModel.DefaultVinMode)).FirstOrDefault().Value.Split(',').ToList();
                                    if (list != null && !list.Contains(cfg.Value))
                                    {
                                        strLog = "采集制式参数校验失败";
                                        save.SaveError(strLog);
                                        tempUUT.Remarks = strLog ?? "";
                                        return false;
                                    }
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.EncodeFormat))
                        {
                            // The main stream encoding id is checked against the device's encoding
                            // capabilities.
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("视频编码(主码流)")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var encodeFormatcaps = new EncodeFormatCaps();
                                encodeFormatcaps.InitSource(ip);
                                if (!encodeFormatcaps.CheckEncFmtCapsById(Convert.ToInt32(cfg.Value)))
                                {
                                    strLog = "视频编码(主码流)参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }

                        // The sub stream block is gated by the same EncodeFormat field as the main
                        // stream block, so when that field is empty both blocks are skipped.
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.EncodeFormat))
                        {
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("视频编码(辅码流)")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var encodeFormatcaps = new EncodeFormatCaps();
                                encodeFormatcaps.InitSource(ip);
                                if (!encodeFormatcaps.CheckEncFmtCapsById(Convert.ToInt32(cfg.Value)))
                                {
                                    strLog = "视频编码(辅码流)参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }

                        if(!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.WholeNet))
                        {
                        // The full-network setting id is checked against the capabilities returned
                        // by WholeNetCaps.
                        ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("全网通设置")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var wholeNetCaps = new WholeNetCaps();
                                wholeNetCaps.InitSource(ip);
                                if (!wholeNetCaps.CheckWholeNetCapsById(Convert.ToInt32(cfg.Value)))
                                {
                                    strLog = "全网通设置参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }

                        // The region loop runs when any one of Area1 to Area4 is set. It then
                        // visits all four regions, because each region's configs are looked up by
                        // key independently of which Area field was set.
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Area1)
                            || !string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Area2)
                            || !string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Area3)
                            || !string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Area4))
                        {
                            for (int i = 1; i <= 4; i++)
                            {
                                // For region i the keys are built as "区域i", "区域i_信息类型" and
                                // "区域i_对齐", so i = 2 gives "区域2", "区域2_信息类型" and "区域2_对齐". Each
                                // key is checked only if present and enabled. A region with none
                                // of them is skipped silently.
                                ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(string.Format("区域{0}", i))).FirstOrDefault();
                                if (cfg != null && cfg.IsEnable)
                                {
                                    // A fresh OSDInfoCaps is created and loaded from the device
                                    // for each of the three checks, so one region can cost up to
                                    // three capability reads.
                                    var osdinfocaps = new OSDInfoCaps();
                                    osdinfocaps.InitSource(ip);
                                    if (!osdinfocaps.CheckOSDEnableCapsById(Convert.ToInt32(cfg.Value)))
                                    {
                                        strLog = string.Format("区域{0}使能参数校验失败", i);
                                        save.SaveError(strLog);
                                        tempUUT.Remarks = strLog ?? "";
                                        return false;
                                    }
                                }
                                ConfigModel cfg1 = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(string.Format("区域{0}_信息类型", i))).FirstOrDefault();
                                if (cfg1 != null && cfg1.IsEnable)
                                {
                                    var osdinfocaps = new OSDInfoCaps();
                                    osdinfocaps.InitSource(ip);
                                    if (!osdinfocaps.CheckOSDInfoTypeCapsById(Convert.ToInt32(cfg1.Value)))
                                    {
                                        strLog = string.Format("区域{0}信息类型参数校验失败", i);
                                        save.SaveError(strLog);
                                        tempUUT.Remarks = strLog ?? "";
                                        return false;
                                    }
                                }
                                ConfigModel cfg2 = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals(string.Format("区域{0}_对齐", i))).FirstOrDefault();
                                if (cfg2 != null && cfg2.IsEnable)
                                {
                                    var osdinfocaps = new OSDInfoCaps();
                                    osdinfocaps.InitSource(ip);
                                    if (!osdinfocaps.CheckOSDAlginCapsById(Convert.ToInt32(cfg2.Value)))
                                    {
                                        strLog = string.Format("区域{0}对齐参数校验失败", i);
                                        save.SaveError(strLog);
                                        tempUUT.Remarks = strLog ?? "";
                                        return false;
                                    }
                                }
                            }
                        }
                        // The OSD style checks below each create and load their own OSDStyleCaps
                        // instance and validate one numeric id: font effect, font size, minimum
                        // margin, date format and time format.
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.FontStyle))
                        {
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("字体效果")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var osdstylecaps = new OSDStyleCaps();
                                osdstylecaps.InitSource(ip);
                                if (!osdstylecaps.CheckOSDFontStyleCapsById(Convert.ToInt32(cfg.Value)))
                                {
                                    strLog = "字体效果参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.FontSize))
                        {
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("字体大小")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var osdstylecaps = new OSDStyleCaps();
                                osdstylecaps.InitSource(ip);
                                if (!osdstylecaps.CheckOSDFontSizeCapsById(Convert.ToInt32(cfg.Value)))
                                {
                                    strLog = "字体大小参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Margin))
                        {
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("最小边距")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var osdstylecaps = new OSDStyleCaps();
                                osdstylecaps.InitSource(ip);
                                if (!osdstylecaps.CheckOSDMarginCapsById(Convert.ToInt32(cfg.Value)))
                                {
                                    strLog = "最小边距参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.DateFormat))
                        {
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("日期格式")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var osdstylecaps = new OSDStyleCaps();
                                osdstylecaps.InitSource(ip);
                                if (!osdstylecaps.CheckOSDDateFormatCapsById(Convert.ToInt32(cfg.Value)))
                                {
                                    strLog = "日期格式参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.TimeFormat))
                        {
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("时间格式")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var osdstylecaps = new OSDStyleCaps();
                                osdstylecaps.InitSource(ip);
                                if (!osdstylecaps.CheckOSDTimeFormatCapsById(Convert.ToInt32(cfg.Value)))
                                {
                                    strLog = "时间格式参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }
                        // The light board type config is validated by id. The failure text names
                        // the fill light type, which is the wording the operator will see.
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.LEDType))
                        {
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("灯板类型")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var ledTypecaps = new LedTypeCaps();
                                ledTypecaps.InitSource(ip);
                                if (!ledTypecaps.CheckLedTypeById(Convert.ToInt32(cfg.Value)))
                                {
                                    strLog = "补光灯类型参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }
                        // The maximum encoding capability check is gated by DefaultVinMode, not by
                        // a field of its own. Unlike the other checks it compares the raw string
                        // value rather than a parsed id.
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.DefaultVinMode))
                        {
                            ConfigModel cfg = GlobalInstance.UserConfigModel.ConfigModelList.Where(x => x.Key.Equals("最大编码能力")).FirstOrDefault();
                            if (cfg != null && cfg.IsEnable)
                            {
                                var vinModeCaps = new VinModeCaps();
                                vinModeCaps.InitSource(ip);
                                if (!vinModeCaps.CheckDefaultVinModeByValue(cfg.Value))
                                {
                                    strLog = "最大编码能力参数校验失败";
                                    save.SaveError(strLog);
                                    tempUUT.Remarks = strLog ?? "";
                                    return false;
                                }
                            }
                        }
                        // 导入配置文件
                        var uploadFileFullpath = GlobalInstance.LocalTempPath + "customized.xml";
                        // The import path is built by plain string concatenation, so LocalTempPath
                        // must already end with a directory separator for the file name to land in
                        // the right folder.
                        VELNEVIO.TALRIMEX.TestStudioFramework.Model.ResultModel<object> importResult = lapiHelper.ImportConfigurationFile(uploadFileFullpath);
                        if (!importResult.Result)
                        {
                            strLog = importResult.Message ?? "";
                            save.SaveError(strLog);
                            tempUUT.Remarks = strLog ?? "";
                            return false;
                        }
                    }
                    else
                    {
                        // This is reached only for a non-empty CustomizedVer that is neither "0"
                        // nor "1".
                        strLog = "配置文件定制版本号为" + customizedVer.CustomizedVer + "，没有找到对应的定制方式。";
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }
                }

                // Support for alarm audio is read before the branch, because both branches below
                // use it: one to reject the import, the other to decide whether to delete old
                // files.
                bool isSupportAudioImport = false;
                if (new CapabilityFunctionHelper(ip).IsSupportAlarmAudio())
                {
                    isSupportAudioImport = true;
                }
                else
                {
                    isSupportAudioImport = false;
                }
                // Custom alarm audio is handled when either audio file name is set. Otherwise the
                // else branch just clears the device's audio files, when the device supports audio
                // import.
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFileName)
                        || !string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFile2Name))
                {
                    // The ODM version info is fetched again in each section that needs it, rather
                    // than reused from the config-file step.
                    var customizedVer = new ODMVersionCaps().GetODMVersionInfo(ip);
                    if (string.IsNullOrEmpty(customizedVer.AlarmAudioVer))
                    {
                        strLog = "获取不到音频定制版本，默认不支持音频定制";
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }
                    if (!isSupportAudioImport)
                    {
                        strLog = "当前设备不支持音频文件导入";
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }
                    // AlarmAudioVer is parsed as a 16-bit integer. Any value of 0 or more takes
                    // the import path and a negative value fails in the else branch. Text that is
                    // not a number makes Convert.ToInt16 throw, which lands in the outer catch.
                    if (Convert.ToInt16(customizedVer.AlarmAudioVer) >= 0)
                    {
                        itemName = "查询音频文件";
                        // A failed query is logged but does not return, so the loop below still
                        // runs over result1.Data.
                        var result1 = lapiHelper.GetAudioFile();
                        if (!result1.Result)
                        {
                            strLog = itemName + ":" + result1.Message;
                            save.SaveError(strLog);
                        }

                        foreach (var item in result1.Data.FileInfoList)
                        {
                            // Files with ID 0 are kept when custom audio is being imported. Every
                            // other file is deleted before the new ones are uploaded.
                            if (item.ID != 0)
                            {
                                lapiHelper.DeleteAudioFile(item.ID);
                            }
                        }

                        itemName = "音频文件1导入";
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFileName))
                        {
                            // The check uses the file name but the upload uses AudioFilePath. Both
                            // fields must be set together for the import to find the file.
                            var result2 = lapiHelper.ImportAudioFile(GlobalInstance.ManuinfoModel.AudioFilePath);
                            if (!result2.Result)
                            {
                                strLog = itemName + "：" + result2.Message;
                                save.SaveError(strLog);
                                tempUUT.Remarks = strLog ?? "";
                                return false;
                            }
                        }

                        itemName = "音频文件2导入";
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFile2Name))
                        {
                            var result3 = lapiHelper.ImportAudioFile(GlobalInstance.ManuinfoModel.AudioFile2Path);
                            if (!result3.Result)
                            {
                                strLog = itemName + ":" + result3.Message;
                                save.SaveError(strLog);
                                tempUUT.Remarks = strLog ?? "";
                                return false;
                            }
                        }
                    }
                    else
                    {
                        strLog = "告警音频定制版本号为" + customizedVer.AlarmAudioVer + "，没有找到对应的定制方式";
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }
                }
                else
                {
                    // With no custom audio configured, every existing audio file is deleted,
                    // including ID 0, but only on devices that report alarm audio support.
                    if (isSupportAudioImport)
                    {
                        var result = lapiHelper.GetAudioFile();
                        foreach (var item in result.Data.FileInfoList)
                        {
                            lapiHelper.DeleteAudioFile(item.ID);
                        }
                    }
                }

                // The ISP image package is deleted on every run, so a device ends up with the
                // package imported below or with none.
                lapiHelper.DeleteIspImageFile();
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.IspImageFileName))
                {
                    var customizedVer = new ODMVersionCaps().GetODMVersionInfo(ip);
                    if (string.IsNullOrEmpty(customizedVer.ImageVer))
                    {
                        strLog = "获取不到图像参数定制版本，默认不支持图像参数定制";
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }
                    // Only image customization version "0" is supported; any other non-empty
                    // version fails.
                    if (customizedVer.ImageVer.Equals("0"))
                    {
                        if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.IspImageFilePath))
                        {
                            // IspImageCheck returns a pair: Item1 is pass or fail and Item2
                            // carries the failure message. It runs only when a source path is set.
                            var result = CustomHelperInstance.IspImageCheck(ip, GlobalInstance.ManuinfoModel.IspImageFilePath);
                            if (!result.Item1)
                            {
                                strLog = result.Item2 ?? "";
                                save.SaveError(strLog);
                                tempUUT.Remarks = strLog ?? "";
                                return false;
                            }
                        }
                        // The uploaded package is always LocalTempPath plus "default_pic_x.zip",
                        // not IspImageFilePath. The file must already be in the temp folder when
                        // this step runs.
                        var uploadFileFullpath = GlobalInstance.LocalTempPath + "default_pic_x.zip";
                        VELNEVIO.TALRIMEX.TestStudioFramework.Model.ResultModel<object> importResult = lapiHelper.ImportIspImageFile(uploadFileFullpath);
                        if (!importResult.Result)
                        {
                            strLog = importResult.Message ?? "";
                            save.SaveError(strLog);
                            tempUUT.Remarks = strLog ?? "";
                            return false;
                        }
                    }
                    else
                    {
                        strLog = "图像参数定制版本号为" + customizedVer.ImageVer + "，没有找到对应的定制方式";
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }
                }
                // The custom logo is removed on every run. It is imported again only when a logo
                // file name is configured and LogoVer is "0".
                lapiHelper.DeleteCustomizeLogo();
                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.LogoFileName))
                {
                    var customizedVer = new ODMVersionCaps().GetODMVersionInfo(ip);
                    if (string.IsNullOrEmpty(customizedVer.LogoVer))
                    {
                        strLog = "获取不到Logo定制版本，默认不支持Logo定制。";
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }
                    if (customizedVer.LogoVer.Equals("0"))
                    {
                        VELNEVIO.TALRIMEX.TestStudioFramework.Model.ResultModel<object> importResult = lapiHelper.ImportCustomizeLogo(GlobalInstance.ManuinfoModel.LogoPath);
                        if (!importResult.Result)
                        {
                            strLog = importResult.Message ?? "";
                            save.SaveError(strLog);
                            tempUUT.Remarks = strLog ?? "";
                            return false;
                        }
                    }
                    else
                    {
                        strLog = "Logo定制版本号为" + customizedVer.LogoVer + "，没有找到对应的定制方式。";
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.Language))
                {
                    // Language is read as a comma-separated value whose second element is a
                    // language code. For a value like "X,en", the language and calendar imports
                    // are skipped. A value without a comma makes the [1] index throw and ends in
                    // the outer catch.
                    if (!GlobalInstance.ManuinfoModel.Language.Split(',')[1].Equals("en"))
                    {
                        itemName = "Import Language";
                        // In the ODMImportFile calls in this section, the second argument pairs
                        // with the content being imported: 0 for the language file, 1 for the
                        // calendar, 3 for the language audio file, 2 for the OSD font library and
                        // 4 for the WiFi prompt audio.
                        var resultLanguage = lapiHelper.ODMImportFile(GlobalInstance.ManuinfoModel.LanguageFilePath, 0);
                        if (!resultLanguage.Result)
                        {
                            strLog = resultLanguage.Message;
                            // This section reports through SaveSubItem directly. Failures go in
                            // with the item name, level 1 and "FAIL". Successes go in as an "Item"
                            // row with level 0 and "ok".
                            this.SaveSubItem(itemName, 1, strLog, "FAIL");
                            tempUUT.Remarks = strLog ?? "";
                            return false;
                        }
                        this.SaveSubItem("Item", 0, itemName, "ok");
                        itemName = "Import Calendar";
                        var resultCalendar = lapiHelper.ODMImportFile(GlobalInstance.ManuinfoModel.CalendarFilePath, 1);
                        if (!resultCalendar.Result)
                        {
                            strLog = resultCalendar.Message;
                            this.SaveSubItem(itemName, 1, strLog, "FAIL");
                            tempUUT.Remarks = strLog ?? "";
                            return false;
                        }
                        this.SaveSubItem("Item", 0, itemName, "ok");
                    }

                    // When a language is set and no custom alarm audio was given, the language's
                    // own audio file is imported instead. That requires AlarmAudioVer to be
                    // exactly "1", and any other value fails the run.
                    if (string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFileName) && string.IsNullOrEmpty(GlobalInstance.ManuinfoModel.AudioFile2Name))
                    {
                        var customizedVer = new ODMVersionCaps().GetODMVersionInfo(ip);
                        if (customizedVer.AlarmAudioVer.Equals("1"))
                        {
                            itemName = "Import AudioFile";
                            var resultAudio = lapiHelper.ODMImportFile(GlobalInstance.ManuinfoModel.AudioFile4LanguagePath, 3);
                            if (!resultAudio.Result)
                            {
                                strLog = resultAudio.Message;
                                this.SaveSubItem(itemName, 1, strLog, "FAIL");
                                tempUUT.Remarks = strLog ?? "";
                                return false;
                            }
                            this.SaveSubItem("Item", 0, itemName, "ok");
                        }
                        else
                        {
                            strLog = "告警音频定制版本号为" + customizedVer.AlarmAudioVer + "，没有找到对应的定制方式。";
                            this.SaveSubItem(TestName, 1, strLog, "FAIL");
                            tempUUT.Remarks = strLog ?? "";
                            return false;
                        }
                    }

                    // The OSD font library is imported only when OSDLanguage equals "true",
                    // compared without regard to case.
                    if (GlobalInstance.ManuinfoModel.OSDLanguage.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        itemName = "导入OSD字体库";
                        var resultOSD = lapiHelper.ODMImportFile(GlobalInstance.ManuinfoModel.OSDFilePath, 2);
                        if (!resultOSD.Result)
                        {
                            strLog = resultOSD.Message;
                            this.SaveSubItem(itemName, 1, strLog, "FAIL");
                            tempUUT.Remarks = strLog ?? "";
                            return false;
                        }
                        this.SaveSubItem("Item", 0, itemName, "ok");
                    }

                    if (GlobalInstance.ManuinfoModel.WiFiAudio.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        itemName = "导入WiFi提示音";
                        // WiFi prompt audio needs the device to report WiFi ODM support first.
                        // Without it the run fails before any upload.
                        var caps = new WiFiODMCaps();
                        caps.InitSource(ip);
                        if (!caps.GetIsSupportWiFiODM())
                        {
                            strLog = "不支持WiFi提示音导入";
                            save.SaveError(strLog);
                            tempUUT.Remarks = strLog ?? "";
                            return false;
                        }
                        var resultOSD = lapiHelper.ODMImportFile(GlobalInstance.ManuinfoModel.WiFiAudioFilePath, 4);
                        if (!resultOSD.Result)
                        {
                            strLog = resultOSD.Message;
                            this.SaveSubItem(itemName, 1, strLog, "FAIL");
                            tempUUT.Remarks = strLog ?? "";
                            return false;
                        }
                        this.SaveSubItem("Item", 0, itemName, "ok");
                    }
                }

                // Reset mode 2 is used when a software path is set together with
                // CustomBeforeUpdate, or when the configured sequence is "无测试". In that case only
                // the reset call's result is checked and the method does not wait for a reboot.
                // Every other case takes the mode 1 path below, which ignores the reset result and
                // instead waits for the device to go down and come back.
                if ((!string.IsNullOrEmpty(GlobalInstance.CurrentSoftwarePath) && GlobalInstance.CustomBeforeUpdate) || GlobalInstance.CurrentCfgSequenceName.Equals("无测试"))
                {
                    var resetMode = new FactoryResetInfo()
                    {
                        Mode = 2
                    };
                    VELNEVIO.TALRIMEX.TestStudioFramework.Model.ResultModel<object> resetResult = lapiHelper.FactoryReset(resetMode);
                    if (!resetResult.Result)
                    {
                        strLog = resetResult.Message ?? "";
                        save.SaveError(strLog);
                        tempUUT.Remarks = strLog ?? "";
                        return false;
                    }
                }
                else
                {
                    #region 恢复出厂设置
                    //设置恢复出厂设置选项
                    var resetMode = new FactoryResetInfo()
                    {
                        Mode = 1
                    };
                    // The mode 1 reset result is not checked. Success is judged by the device
                    // dropping off the network and reappearing.
                    lapiHelper.FactoryReset(resetMode);
                    // This loop waits for the device to go offline. It checks at most iLoopTestNum
                    // * 2 times, sleeping 10 seconds before each ping. With iLoopTestNum = 3 that
                    // is up to 6 pings over about 60 seconds. The first failed ping breaks out. If
                    // every ping keeps answering, the loop ends anyway and moves on to the
                    // reconnect wait.
                    for (int i = 0; i < GlobalInstance.iLoopTestNum * 2; i++)
                    {
                        Thread.Sleep(10000);
                        try
                        {
                            if (!PingHelper.PingTest(ip, 1000))
                            {

                                WPFObjectExtensions.WPFDispatcherInvoke(this, () =>
                                {
                                    tempUUT.Remarks = "定制后重启";
                                }); break;
                            }
                        }
                        catch
                        {
                            // An exception from the ping is absorbed with a short pause, and the
                            // loop continues to its next attempt.
                            Thread.Sleep(500);
                        }
                    }
                    IIPCDevice device = null;
                    DateTime nowTime = DateTime.Now;
                    // The discovery callback delegate is kept in a local variable for the whole
                    // reconnect loop and released only after the loop exits.
                    NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF discoveryCallBack = new NETDEVSDK.NETDEV_DISCOVERY_CALLBACK_PF(DeviceHelperInstance.DiscoveryCallBack_Manual);
                    BussinessLogicFunc binfoLogic = null;
                    // This loop waits for the device to come back. It gives up with a failure once
                    // more than 180 seconds have passed since nowTime, which is taken just before
                    // the loop. Each pass runs an optional discovery, sleeps 1 second and pings
                    // the device's current IP. Any exception inside a pass ends the run as a
                    // failure rather than being retried.
                    while (true)
                    {
                        try
                        {
                            TimeSpan interval = DateTime.Now - nowTime;
                            if (interval.TotalSeconds > 180)
                            {
                                strLog = "定制后无法搜索到设备";
                                save.SaveError(strLog);
                                tempUUT.Remarks = strLog ?? "";
                                return false;
                            }
                            // The IPC device object is created once on the first pass and reused,
                            // while a new BussinessLogicFunc is built around it on every pass.
                            if (device == null)
                            {
                                var apiIpc = new DeviceController(ApiType.IPC);
                                device = apiIpc.GetIPCDevice();
                            }
                            binfoLogic = new BussinessLogicFunc(device);
                            // Active discovery on all addresses runs only when AutoTest is off. A
                            // failed discovery that returns a message is written to the MagnetID
                            // log and the wait continues.
                            if (!GlobalInstance.AutoTest)
                            {
                                var result3 = binfoLogic.DiscoveryDevice("0.0.0.0", "0.0.0.0", discoveryCallBack);
                                if (!result3.Result && !string.IsNullOrEmpty(result3.Message))
                                {
                                    Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, "搜索设备失败-" + result3.Message, false);
                                }
                            }
                            Thread.Sleep(1000);
                            // The controller is re-read by MAC on every pass, so the ping uses
                            // whatever IP the controller holds at that moment rather than the
                            // address from before the reset.
                            tempUUT = FunctionHelperInstance.GetUUTControlerByMac(mac);
                            ip = tempUUT.IP;
                            if (PingHelper.PingTest(ip, 1000))
                            {
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            strLog = ex.ToString();
                            LoggerHelper.DefaultLogger.Error(ex);
                            save.SaveError(strLog);
                            tempUUT.Remarks = strLog ?? "";
                            return false;
                        }

                    }
                    discoveryCallBack = null;
                    binfoLogic = null;
                    #endregion
                }

                // On the success path, Remarks is set through the WPF dispatcher, while failure
                // paths above assign Remarks directly.
                WPFObjectExtensions.WPFDispatcherInvoke(this, () =>
                {
                    tempUUT.Remarks = "等待测试";
                });
                save.SaveInfo(TestName + "成功");
                return true;
            }
            catch (Exception ex)
            {
                // Any exception not handled inside a step, such as a failed number conversion or a
                // null result, ends the run here. It is logged with the full exception text under
                // a system-exception prefix.
                strLog = "系统异常:" + ex.ToString();
                save.SaveError(strLog);
                tempUUT.Remarks = strLog ?? "";
                return false;
            }
        }

        /// <summary>
        /// No cleanup is performed after the test; exiting always reports success.
        /// </summary>
        protected override bool TestExitFunc()
        {
            return true;
        }
    }
}
