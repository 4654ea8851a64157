/*
 * Connects to the camera at the globally stored address, reads its identity, capabilities and
 * current settings, and fills the matching rows of the configuration grid's result list. One
 * FormState instance carries what the rows need: the device helpers, the rows that were found, and
 * the values read from the device. Small loader and binder objects hold the data for one section
 * and point back to that FormState. The device queries run inside this method, and each UI change
 * is passed to the owner's dispatcher helpers as a method group, so every field a callback reads
 * is assigned before the callback is handed over. Most sections find their row by its Chinese key
 * and are skipped when the row is absent; any exception ends the load with an error dialog, and
 * the finally block clears the grid's loading state.
 */
using CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions;
using DevExpress.Mvvm.Native;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    /// <summary>
    /// 界面逻辑代码
    /// </summary>
    public partial class InputForm : UserControl
    {
        private sealed partial class DeviceConnectContext
        {
            /// <summary>
            /// Runs the load as one fixed sequence: ping, device identity, then one section per
            /// setting. Later sections reuse results from earlier ones: the scene section checks
            /// formState.licensePlate set by the licence plate section, and the audio and image
            /// parameter file sections read oDMVersionModel fetched near the top.
            /// </summary>
            internal void LoadDeviceSettings()
            {
                // Every device call after the ping sits inside this try. A failed ResultModel
                // check that throws, or any other exception, skips all remaining sections.
                // Callbacks handed to the dispatcher before that point are not withdrawn.
                try
                {
                    // A new instance per call, so a second load does not see rows or values
                    // gathered by an earlier one.
                    FormState formState = new FormState();
                    // Back-reference so FormState methods can reach this context when they run
                    // later.
                    formState.connectContext = this;
                    // Reachability gate that runs before any helper is created. If it fails,
                    // nothing else is queried.
                    if (!PingHelper.PingTest(Singleton<Global>.Instance.IPAddr, 500))
                    {
                        Owner.WPFDispatcherInvoke(() =>
                        {
                            MessageLightDialog.ShowError($"设备连接失败！请确认设备IP是否正确。");
                        });
                        // Leaving here still runs the finally block, so the loading page is
                        // cleared; IsConnected is left untouched on this path.
                        return;
                    }

                    // Set only after the ping succeeds and before any device query. Nothing in
                    // this method sets it back to false if a later step throws.
                    Singleton<Global>.Instance.IsConnected = true;
                    // Every section below searches this list by Key. The row objects found here
                    // are what the queued callbacks later act on.
                    formState.resultList = Owner.softwareCfgInputGroupGrid.ResultList;
                    // Handed over before any fill-in callback below, so disabling the rows comes
                    // first in the sequence of UI work.
                    Owner.WPFDispatcherBeginInvoke(formState.DisableResults);
                    // 获取设备信息
                    formState.lapiHelper = new IPCLapiHelper(Singleton<Global>.Instance.IPAddr, Singleton<Global>.Instance.UserName, Singleton<Global>.Instance.Password);
                    // The LAPI helper is built from the stored address and credentials. It is kept
                    // on formState and reused for basic info, color info and time info later in
                    // the load.
                    ResultModel<DeviceInfo> result = formState.lapiHelper.GetDeviceInfo();
                    // A failed call turns its message into an exception, and the catch block shows
                    // that message in the error dialog.
                    if (!result.Result) throw new Exception(result.Message);

                    // An empty prototype name counts as a failed connection even when
                    // GetDeviceInfo reported success.
                    if (string.IsNullOrEmpty(result.Data.PrototypeName))
                    {
                        throw new Exception("设备原型机获取失败！");
                    }
                    // Stored on the global singleton, where it remains after this method returns.
                    Singleton<Global>.Instance.PrototypeName = result.Data.PrototypeName;

                    //ipc定制版本信息
                    ODMVersionModel oDMVersionModel = new ODMVersionCaps().GetODMVersionInfo(Singleton<Global>.Instance.IPAddr);

                    // Reached only after the identity checks above pass, so a rejected device
                    // never gets here.
                    Owner.WPFDispatcherInvoke(formState.ConfirmAndClearCustomized);
                    //根据定制能力修改获取actual方法
                    var swFuncSet = new SWFuncSet(Singleton<Global>.Instance.IPAddr);
                    // Kept on formState for the licence plate, alarm audio and human detection
                    // checks. The swFuncSet created just above is shared by every section below
                    // that reads a current value from the device.
                    formState.capabilityFunctionHelper = new CapabilityFunctionHelper(Singleton<Global>.Instance.IPAddr);

                    #region 最大编码能力
                    // Most sections follow this shape: find the row, create a loader pointing back
                    // to formState, initialise its capability source, then hand the UI step to the
                    // dispatcher.
                    formState.defaultVinMode = formState.resultList.FirstOrDefault(x => x.Key.Equals("最大编码能力"));
                    if (formState.defaultVinMode != null)
                    {
                        DefaultVinModeLoader defaultVinModeLoader = new DefaultVinModeLoader();
                        defaultVinModeLoader.form = formState;
                        // Clearing is handed over before the capability query, so the old items
                        // are removed whichever branch follows.
                        Owner.WPFDispatcherBeginInvoke(formState.ClearDefaultVinModeItems);
                        defaultVinModeLoader.vinModeCaps = new VinModeCaps();
                        defaultVinModeLoader.vinModeCaps.InitSource(deviceIp);
                        // An empty capability list means the device offers no choices here. In
                        // that case only the row's checkbox is enabled and no items are loaded.
                        if (defaultVinModeLoader.vinModeCaps.DefaultVinModeCapability.Count == 0)
                        {
                            //不支持最大编码能力
                            Owner.WPFDispatcherBeginInvoke(formState.EnableDefaultVinModeCheckBox);
                        }
                        else
                        {
                            // Basic info is fetched only in the supported branch, where it is
                            // needed for the firmware comparison.
                            var deviceInfoResult = formState.lapiHelper.GetDeviceBasicInfo();
                            if (!deviceInfoResult.Result)
                                throw new Exception(deviceInfoResult.Message);

                            string softVersion = deviceInfoResult.Data.FirmwareVersion;
                            // Two exact firmware strings get the checkbox view instead of the item
                            // list. The comparison is an ordinal, case-sensitive equality, so any
                            // other build, including near matches, takes the else branch.
                            if (softVersion.Equals("IPC_D1203-313ES_V5.0_191202") || softVersion.Equals("IPC_D1208-313EE_V5.0_191202"))
                            {
                                Owner.WPFDispatcherBeginInvoke(formState.ShowDefaultVinModeCheckBox);
                            }
                            else 
                            {
                                // LoadDefaultVinModes runs with the vinModeCaps initialised above.
                                Owner.WPFDispatcherBeginInvoke(defaultVinModeLoader.LoadDefaultVinModes);
                            }
                            
                        }
                    }
                    #endregion

                    #region 采集制式
                    formState.videoMode = formState.resultList.FirstOrDefault(x => x.Key.Equals("采集制式"));
                    if (formState.videoMode != null)
                    {
                        VideoModeLoader videoModeLoader = new VideoModeLoader();
                        videoModeLoader.form = formState;
                        videoModeLoader.vinModeCaps = new VinModeCaps();
                        videoModeLoader.vinModeCaps.InitSource(deviceIp);
                        // The item list is handed over before the current mode is read.
                        // SelectVideoMode is handed over afterwards, once vinModeSelectedValue is
                        // set.
                        Owner.WPFDispatcherBeginInvoke(videoModeLoader.LoadVideoModes);

                        VideoModeInfo videoModeInfo = swFuncSet.GetVideoModeInfo().Data;
                        // Builds width*height*frameRate; for example, a 1920 by 1080 mode at 25
                        // gives "1920*1080*25", the string SelectVideoMode receives.
                        videoModeLoader.vinModeSelectedValue = videoModeInfo.Resolution.Width.ToString() + "*" + videoModeInfo.Resolution.Height + "*" + videoModeInfo.FrameRate;
                        Owner.WPFDispatcherBeginInvoke(videoModeLoader.SelectVideoMode);
                    }
                    #endregion

                    #region 视频编码
                    // Both values are reset to 0, and they stay 0 for any encode format code other
                    // than 0, 1 or 2.
                    formState.encodeFormatSelectedValue = 0;
                    formState.secondaryStreamEncodeFormatSelectedValue = 0;
                    VideoStreamInfoList videoStreamInfoList = swFuncSet.GetVideoStreamInfoList().Data;
                    // Reads exactly the first two stream entries: index 0 sets the main stream
                    // value and index 1 the secondary.
                    for (int i = 0; i < 2; i++)
                    {
                        // Maps the device code to the form's selection value: 0 gives 3, 1 gives
                        // 6, 2 gives 13. For example, a main stream reporting 2 and a secondary
                        // reporting 7 leave encodeFormatSelectedValue at 13 and
                        // secondaryStreamEncodeFormatSelectedValue at 0. Both values are set
                        // before either encode format loader is handed over.
                        switch (videoStreamInfoList.VideoStreamInfos[i].VideoEncodeInfo.EncodeFormat)
                        {
                            case 0:
                                if (i == 0)
                                    formState.encodeFormatSelectedValue = 3;
                                else
                                    formState.secondaryStreamEncodeFormatSelectedValue = 3;
                                break;
                            case 1:
                                if (i == 0)
                                    formState.encodeFormatSelectedValue = 6;
                                else
                                    formState.secondaryStreamEncodeFormatSelectedValue = 6;
                                break;
                            case 2:
                                if (i == 0)
                                    formState.encodeFormatSelectedValue = 13;
                                else
                                    formState.secondaryStreamEncodeFormatSelectedValue = 13;
                                break;
                            default:
                                break;
                        } 
                    }

                    //编码格式（主）
                    formState.encodeFormat = formState.resultList.FirstOrDefault(x => x.Key.Equals("视频编码(主码流)"));
                    if (formState.encodeFormat != null)
                    {
                        EncodeFormatLoader encodeFormatLoader = new EncodeFormatLoader();
                        encodeFormatLoader.form = formState;
                        encodeFormatLoader.encodeFormatCaps = new EncodeFormatCaps();
                        encodeFormatLoader.encodeFormatCaps.InitSource(deviceIp);
                        // LoadEncodeFormats is handed over with its caps already initialised.
                        Owner.WPFDispatcherBeginInvoke(encodeFormatLoader.LoadEncodeFormats);
                    }

                    //编码格式（辅）
                    formState.encodeFormatAux = formState.resultList.FirstOrDefault(x => x.Key.Equals("视频编码(辅码流)"));
                    if (formState.encodeFormatAux != null)
                    {
                        // The auxiliary row gets its own EncodeFormatCaps instance, separate from
                        // the main row's.
                        AuxEncodeFormatState auxEncodeFormatState = new AuxEncodeFormatState();
                        auxEncodeFormatState.form = formState;
                        auxEncodeFormatState.encodeFormatCaps = new EncodeFormatCaps();
                        auxEncodeFormatState.encodeFormatCaps.InitSource(deviceIp);
                        Owner.WPFDispatcherBeginInvoke(auxEncodeFormatState.LoadEncodeFormatAux);
                    }
                    #endregion

                    #region 测光控制

                    //测光控制
                    formState.metering = formState.resultList.FirstOrDefault(x => x.Key.Equals("测光控制"));
                    if (formState.metering != null)
                    {
                        MeteringLoader meteringLoader = new MeteringLoader();
                        meteringLoader.form = formState;
                        meteringLoader.meteringCaps = new MeteringCaps();
                        meteringLoader.meteringCaps.InitSource(deviceIp);

                        // The current metering mode is read and stored before LoadMeterings is
                        // handed over.
                        ExposureInfo info = swFuncSet.GetExposureInfoAsync().Data;
                        meteringLoader.meteringSelectedValue = info.Metering.Mode;
                        Owner.WPFDispatcherBeginInvoke(meteringLoader.LoadMeterings);
                    }
                    #endregion

                    #region 灯板类型
                    formState.ledType = formState.resultList.FirstOrDefault(x => x.Key.Equals("灯板类型"));
                    if (formState.ledType != null)
                    {
                        LedTypeLoader ledTypeLoader = new LedTypeLoader();
                        ledTypeLoader.form = formState;
                        // As with the encoding capability row, clearing comes before the
                        // capability query so stale items go in either branch.
                        Owner.WPFDispatcherBeginInvoke(formState.ClearLedTypeItems);
                        ledTypeLoader.ledTypeCaps = new LedTypeCaps();
                        ledTypeLoader.ledTypeCaps.InitSource(deviceIp);
                        // With no LED type capabilities, only the checkbox view is shown;
                        // otherwise the items are loaded.
                        if (ledTypeLoader.ledTypeCaps.LedTypeCapability.Count == 0)
                        {
                            //不支持灯板类型
                            Owner.WPFDispatcherBeginInvoke(formState.ShowLedTypeCheckBox);
                        }
                        else
                        {
                            Owner.WPFDispatcherBeginInvoke(ledTypeLoader.LoadLedTypes);
                        }
                    }
                    #endregion

                    #region 光敏类型
                    formState.photosensitive = formState.resultList.FirstOrDefault(x => x.Key.Equals("光敏类型"));
                    if (formState.photosensitive != null)
                    {
                        PhotosensitiveLoader photosensitiveLoader = new PhotosensitiveLoader();
                        photosensitiveLoader.form = formState;
                        Owner.WPFDispatcherBeginInvoke(formState.ClearPhotosensitiveItems);
                        photosensitiveLoader.photosensitiveCaps = new PhotosensitiveCaps();
                        photosensitiveLoader.photosensitiveCaps.InitSource(deviceIp);
                        // Same rule as the LED type section: an empty capability list shows the
                        // checkbox, and a non-empty list loads the items.
                        if (photosensitiveLoader.photosensitiveCaps.PhotosensitiveCapability.Count == 0)
                        {
                            //不支持光敏灵敏度
                            Owner.WPFDispatcherBeginInvoke(formState.ShowPhotosensitiveCheckBox);
                        }
                        else
                        {
                            Owner.WPFDispatcherBeginInvoke(photosensitiveLoader.LoadPhotosensitive);
                        }
                    }
                    #endregion

                    #region 车牌模式
                    formState.licensePlate = formState.resultList.FirstOrDefault(x => x.Key.Equals("车牌模式"));
                    if (formState.licensePlate != null)
                    {
                        // There is no capability source here; the decision comes straight from
                        // capabilityFunctionHelper.
                        if (formState.capabilityFunctionHelper.IsSupportLicencePlateMode())
                        {
                            Owner.WPFDispatcherBeginInvoke(formState.UpdateLicensePlateVisibility);
                        }
                        else
                        {
                            Owner.WPFDispatcherBeginInvoke(formState.ShowLicensePlateCheckBox);
                        }
                    }
                    #endregion

                    #region 图像场景
                    formState.scene = formState.resultList.FirstOrDefault(x => x.Key.Equals("图像场景"));
                    if (formState.scene != null)
                    {
                        SceneLoader sceneLoader = new SceneLoader();
                        sceneLoader.form = formState;
                        sceneLoader.sceneCaps = new SceneCaps();
                        sceneLoader.sceneCaps.InitSource(deviceIp);
                        // Reads the image scene for index 0 and stores it on the loader before
                        // LoadScenes is handed over.
                        sceneLoader.imageScenceInfo = swFuncSet.GetImageScence(0).Data;

                        Owner.WPFDispatcherBeginInvoke(sceneLoader.LoadScenes);

                        // Depends on the licence plate lookup above. When that row is absent, the
                        // scene never drives it. When present, SetLicensePlateFromScene is handed
                        // over after LoadScenes.
                        if (formState.licensePlate != null)
                        {
                            Owner.WPFDispatcherBeginInvoke(sceneLoader.SetLicensePlateFromScene);
                        }
                    }
                    #endregion

                    #region 图像参数
                    formState.colorInfo = new ColorInfo();
                    // One color read serves all six image parameter rows below. A failed read
                    // throws and skips those rows and every later section.
                    ResultModel<ColorInfo> colorInfoGet = formState.lapiHelper.GetColorInfo();
                    if (!colorInfoGet.Result) throw new Exception(colorInfoGet.Message);
                    formState.colorInfo = colorInfoGet.Data;

                    #region 亮度
                    // This row and the next five share one shape: no device call of their own,
                    // just a setter handed over when the row exists.
                    formState.brightness = formState.resultList.FirstOrDefault(x => x.Key.Equals("亮度"));
                    if (formState.brightness != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.SetBrightnessValue);
                    }
                    #endregion

                    #region 饱和度
                    formState.saturation = formState.resultList.FirstOrDefault(x => x.Key.Equals("饱和度"));
                    if (formState.saturation != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.SetSaturationValue);
                    }
                    #endregion

                    #region 对比度
                    formState.contrast = formState.resultList.FirstOrDefault(x => x.Key.Equals("对比度"));
                    if (formState.contrast != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.SetContrastValue);
                    }
                    #endregion

                    #region 锐度
                    formState.sharpness = formState.resultList.FirstOrDefault(x => x.Key.Equals("锐度"));
                    if (formState.sharpness != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.SetSharpnessValue);
                    }
                    #endregion

                    #region 2D降噪
                    formState.noiseReduceFor2D = formState.resultList.FirstOrDefault(x => x.Key.Equals("2D降噪"));
                    if (formState.noiseReduceFor2D != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.SetNoiseReduceFor2DValue);
                    }
                    #endregion

                    #region 3D降噪
                    formState.noiseReduceFor3D = formState.resultList.FirstOrDefault(x => x.Key.Equals("3D降噪"));
                    if (formState.noiseReduceFor3D != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.SetNoiseReduceFor3DValue);
                    }
                    #endregion
                    #endregion

                    #region 全网通设置
                    formState.wholeNet = formState.resultList.FirstOrDefault(x => x.Key.Equals("全网通设置"));
                    if (formState.wholeNet != null)
                    {
                        WholeNetContext wholeNetContext = new WholeNetContext();
                        wholeNetContext.form = formState;
                        wholeNetContext.wholeNetCaps = new WholeNetCaps();
                        wholeNetContext.wholeNetCaps.InitSource(deviceIp);
                        // Unlike the LAPI calls, a failed GetWholeNetInfo or GetAllNetInfo does
                        // not throw; it only skips its own binder.
                        var wholeNetInfoResult = swFuncSet.GetWholeNetInfo();
                        if (wholeNetInfoResult.Result)
                        {
                            // Both binders point at the same wholeNetContext, so they share its
                            // caps and form reference, while each carries its own info object.
                            WholeNetBinder wholeNetBinder = new WholeNetBinder();
                            wholeNetBinder.Host = wholeNetContext;
                            wholeNetBinder.wholeNetInfo = wholeNetInfoResult.Data;
                            Owner.WPFDispatcherBeginInvoke(wholeNetBinder.ApplyWholeNet);
                        }

                        var allNetInfoResult = swFuncSet.GetAllNetInfo();
                        if (allNetInfoResult.Result)
                        {
                            AllNetEnableBinder allNetEnableBinder = new AllNetEnableBinder();
                            allNetEnableBinder.Host = wholeNetContext;
                            allNetEnableBinder.wholeNetInfo = allNetInfoResult.Data;
                            Owner.WPFDispatcherBeginInvoke(allNetEnableBinder.ApplyAllNet);
                        }
                    }
                    #endregion

                    #region IP地址
                    // Network info is read whether or not the IP address row exists.
                    formState.networkInfo = swFuncSet.GetNetworkInterfaceInfo().Data;
                    formState.ipaddr = formState.resultList.FirstOrDefault(x => x.Key.Equals("IP地址"));
                    if (formState.ipaddr != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.SetIpAddressValue);
                    }

                    #endregion

                    #region 音频定制
                    // Both audio rows are looked up whatever the capability result, because the
                    // version check below uses them.
                    formState.audio = formState.resultList.FirstOrDefault(x => x.Key.Equals("音频文件"));
                    formState.audio2 = formState.resultList.FirstOrDefault(x => x.Key.Equals("音频文件2"));
                    // With alarm audio support, AlarmAudioState carries the file count from
                    // GetAlarmFileNum to ApplyAudioVisibility; without support, only the audio
                    // checkboxes are shown.
                    if (formState.capabilityFunctionHelper.IsSupportAlarmAudio())
                    {
                        AlarmAudioState alarmAudioState = new AlarmAudioState();
                        alarmAudioState.Panel = formState;
                        alarmAudioState.audioNum = formState.capabilityFunctionHelper.GetAlarmFileNum();
                        Owner.WPFDispatcherBeginInvoke(alarmAudioState.ApplyAudioVisibility);
                    }
                    else
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.ShowAudioCheckBoxes);
                    }

                    // This check runs on the calling thread, outside the dispatcher. It
                    // skips audio or audio2 when its key is missing from the result list. The
                    // visibility change is also not ordered against the updates queued just above.
                    if (string.IsNullOrEmpty(oDMVersionModel.AlarmAudioVer))
                    {
                        // An empty custom audio version hides the enable checkboxes whichever
                        // branch ran above, and the reason is written to the owner's log.
                        if (formState.audio != null) formState.audio.EnableCheckBoxVisibility = Visibility.Hidden;
                        if (formState.audio2 != null) formState.audio2.EnableCheckBoxVisibility = Visibility.Hidden;
                        Singleton<CommonFunctionHelper>.Instance.Output2Log(Owner.MagnetID, "获取不到音频定制版本，默认不支持音频定制。", true);
                    }

                    #endregion

                    #region 图像参数文件
                    formState.isp = formState.resultList.FirstOrDefault(x => x.Key.Equals("图像参数文件"));
                    if (formState.isp != null)
                    {
                        // Support for an image parameter file depends only on the custom image
                        // version. A non-empty version shows the row; an empty one leaves the row
                        // as it is and only logs.
                        if (!string.IsNullOrEmpty(oDMVersionModel.ImageVer))
                        {
                            Owner.WPFDispatcherBeginInvoke(formState.SetIspVisibility);
                        }
                        else
                        {
                            Singleton<CommonFunctionHelper>.Instance.Output2Log(Owner.MagnetID, "获取不到图像参数定制版本，默认不支持图像参数文件定制。", true);
                        }
                    }
                    #endregion

                    #region OSD设置
                    // The style info, area info and both caps objects are read once here. The five
                    // font and format rows and the four OSD areas below use them.
                    formState.oSDStyle = swFuncSet.GetOSDStyleInfo().Data;
                    var infoOSDs = swFuncSet.GetOSDAreaInfo().Data;
                    formState.oSDStyleCaps = new OSDStyleCaps();
                    formState.oSDStyleCaps.InitSource(deviceIp);

                    formState.oSDInfoCaps = new OSDInfoCaps();
                    formState.oSDInfoCaps.InitSource(deviceIp);

                    #region 新增 字体效果
                    formState.fontStyle = formState.resultList.FirstOrDefault(x => x.Key.Equals("字体效果"));
                    if (formState.fontStyle != null)
                    {
                        // This and the next four rows only hand over their loader when the row
                        // exists; none of them makes a device call.
                        Owner.WPFDispatcherBeginInvoke(formState.LoadFontStyles);
                    }
                    #endregion

                    #region 新增 字体大小
                    formState.fontSize = formState.resultList.FirstOrDefault(x => x.Key.Equals("字体大小"));
                    if (formState.fontSize != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.LoadFontSizes);
                    }
                    #endregion

                    #region 新增 最小边距
                    formState.margin = formState.resultList.FirstOrDefault(x => x.Key.Equals("最小边距"));
                    if (formState.margin != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.LoadMargins);
                    }
                    #endregion

                    #region 新增 日期格式
                    formState.dateFormat = formState.resultList.FirstOrDefault(x => x.Key.Equals("日期格式"));
                    if (formState.dateFormat != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.LoadDateFormats);
                    }
                    #endregion

                    #region 新增 时间格式
                    formState.timeFormat = formState.resultList.FirstOrDefault(x => x.Key.Equals("时间格式"));
                    if (formState.timeFormat != null)
                    {
                        Owner.WPFDispatcherBeginInvoke(formState.LoadTimeFormats);
                    }
                    #endregion

                    //OSD区域设置
                    OsdAreaLoopState osdAreaLoop = new OsdAreaLoopState();
                    // One loop state is shared by all four passes. Its index changes each pass,
                    // and its Matches* predicates are used to pick the InfoOSD entry and each area
                    // row.
                    osdAreaLoop.Panel = formState;
                    // Runs exactly four passes, with index 0 to 3.
                    for (osdAreaLoop.index = 0; osdAreaLoop.index < 4; osdAreaLoop.index++)
                    {
                        // A fresh binder per pass keeps each area's rows and infoOSD separate from
                        // the other passes.
                        OsdAreaBinder osdAreaBinder = new OsdAreaBinder();
                        osdAreaBinder.Panel = osdAreaLoop;

                        //基本信息
                        osdAreaBinder.infoOSD = infoOSDs.InfoOSD.FirstOrDefault(osdAreaLoop.MatchesIndex);

                        #region OSD区域设置
                        //区域
                        osdAreaBinder.area = formState.resultList.FirstOrDefault(osdAreaLoop.MatchesAreaKey);
                        // Each of the seven area rows is handed over only when found, in the same
                        // order on every pass.
                        if (osdAreaBinder.area != null)
                        {
                            Owner.WPFDispatcherBeginInvoke(osdAreaBinder.ApplyArea);
                        }

                        //内容类型
                        osdAreaBinder.areaInfoType = formState.resultList.FirstOrDefault(osdAreaLoop.MatchesAreaInfoTypeKey);
                        if (osdAreaBinder.areaInfoType != null)
                        {
                            Owner.WPFDispatcherBeginInvoke(osdAreaBinder.ApplyAreaInfoType);
                        }

                        //位置设定
                        osdAreaBinder.position = formState.resultList.FirstOrDefault(osdAreaLoop.MatchesPositionKey);
                        if (osdAreaBinder.position != null)
                        {
                            Owner.WPFDispatcherBeginInvoke(osdAreaBinder.ApplyPositionItems);
                        }

                        //比例
                        osdAreaBinder.areaInfo = formState.resultList.FirstOrDefault(osdAreaLoop.MatchesAreaInfoKey);
                        if (osdAreaBinder.areaInfo != null)
                        {
                            Owner.WPFDispatcherBeginInvoke(osdAreaBinder.ApplyAreaInfo);
                        }

                        //X轴偏移量
                        osdAreaBinder.areaX = formState.resultList.FirstOrDefault(osdAreaLoop.MatchesAreaXKey);
                        if (osdAreaBinder.areaX != null)
                        {
                            Owner.WPFDispatcherBeginInvoke(osdAreaBinder.ApplyAreaX);
                        }

                        //Y轴偏移量
                        osdAreaBinder.areaY = formState.resultList.FirstOrDefault(osdAreaLoop.MatchesAreaYKey);
                        if (osdAreaBinder.areaY != null)
                        {
                            Owner.WPFDispatcherBeginInvoke(osdAreaBinder.ApplyAreaY);
                        }

                        //对齐方式
                        osdAreaBinder.area1Align = formState.resultList.FirstOrDefault(osdAreaLoop.MatchesAlignKey);
                        if (osdAreaBinder.area1Align != null)
                        {
                            Owner.WPFDispatcherBeginInvoke(osdAreaBinder.ApplyAlign);
                        }
                        #endregion
                    }
                    #endregion

                    #region 时区设置

                    formState.timeZone = formState.resultList.FirstOrDefault(x => x.Key.Equals("时区"));
                    if (formState.timeZone != null)
                    {
                        TimeZoneBinder timeZoneBinder = new TimeZoneBinder();
                        timeZoneBinder.Panel = formState;
                        //获取时区设置值
                        timeZoneBinder.timeInfo = formState.lapiHelper.GetTimeInfo();
                        // A failed time read throws, ending the load before the language and human
                        // detection sections run.
                        if (!timeZoneBinder.timeInfo.Result)
                            throw new Exception(timeZoneBinder.timeInfo.Message);

                        //获取时区能力集
                        timeZoneBinder.timeZoneCaps = new TimeZoneCaps();
                        // This capability source is initialised without a device address, unlike
                        // the others.
                        timeZoneBinder.timeZoneCaps.InitSource();
                        Owner.WPFDispatcherBeginInvoke(timeZoneBinder.ApplyTimeZone);
                    }

                    #endregion

                    #region 语言设置

                    formState.language = formState.resultList.FirstOrDefault(x => x.Key.Equals("语言"));
                    if (formState.language != null)
                    {
                        LanguageBinder languageBinder = new LanguageBinder();
                        languageBinder.Panel = formState;
                        //获取语言能力集
                        languageBinder.iPCLanguageCaps = new IPCLanguageCaps();
                        // The language caps take the address from the global singleton.
                        languageBinder.iPCLanguageCaps.InitSource(Singleton<Global>.Instance.IPAddr);
                        Owner.WPFDispatcherBeginInvoke(languageBinder.ApplyLanguages);
                    }

                    #endregion

                    #region 人形检测

                    formState.humanDetection = formState.resultList.FirstOrDefault(x => x.Key.Equals("人形检测"));
                    if (formState.humanDetection != null)
                    {
                        HumanDetectionBinder humanDetectionBinder = new HumanDetectionBinder();
                        humanDetectionBinder.Panel = formState;
                        //获取人形检测能力集
                        humanDetectionBinder.humanDetectionCapacity = formState.capabilityFunctionHelper.GetHumanDetectionCapacity();
                        // The capacity comes from capabilityFunctionHelper rather than a caps
                        // object, and is set before the binder is handed over.
                        Owner.WPFDispatcherBeginInvoke(humanDetectionBinder.ApplyHumanDetection);
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // Handed to the dispatcher with the exception message appended. This also
                    // covers the ResultModel messages thrown above. The finally block below clears
                    // the loading page on success, on the early return after a failed ping, and
                    // after this dialog.
                    Owner.WPFDispatcherBeginInvoke(() =>
                    {
                        MessageLightDialog.ShowError($"设备连接异常，请确认！\n异常信息：" + ex.Message);
                    });
                }
                finally
                {
                    //主界面回到可编辑状态
                    Owner.softwareCfgInputGroupGrid.SetLoadingPage(false);
                }

            }
        }
    }
}
