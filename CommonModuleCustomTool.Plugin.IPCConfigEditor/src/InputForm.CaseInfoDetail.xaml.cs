/*
 * Fills the case-information panel of the input form with the connected device's current settings
 * and shows them read-only. Every listed input is disabled first. Identity values come from the
 * DeviceInfo singleton, and each option combo is rebuilt from a capability object, then set to the
 * entry whose Id, key or text matches the device's current value, or to an empty string when none
 * matches. CaseInfoDetail can be called on every refresh: a handler-attached flag and a stored
 * helper are shared across calls, so the clear-customization button keeps a single Click handler.
 * Several combos hide their enable checkbox when the device reports no options for them.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.BusinessLogic.Interface;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CaseConfig;
using VELNEVIO.TALRIMEX.TestStudioFramework.DataStructure;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;


namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    /// <summary>
    /// InputForm.xaml 的交互逻辑
    /// </summary>
    public partial class InputForm : UserControl
    {
        /// <summary>
        /// Helper that the clear button's handler calls. It is replaced on every CaseInfoDetail
        /// call, so the single handler always acts through the most recent instance.
        /// </summary>
        private IPCLapiHelper _clearLapiHelper;
        /// <summary>
        /// Becomes true after the first call. Without it, each refresh would add another handler,
        /// and one click would show the prompt and clear several times.
        /// </summary>
        private bool _clearMessageAttached;

        /// <summary>
        /// The steps depend on their order. The LED type combo must be filled before the fill-light
        /// section reads its Value. The OSD style caps fetched for the OSD section are reused for
        /// the time zone selection. EncodeFormatSelectedValues needs at least two entries, because
        /// indexes 0 and 1 are read.
        /// </summary>
        public void CaseInfoDetail()
        {
            IPCLapiHelper lapiHelper = new IPCLapiHelper();

            // This list exists only to disable all these controls in one pass. Controls that are
            // not listed, such as Combo_VideoModelDefault, keep whatever enabled state they
            // already have.
            List<CommonInputResult> resultList = new List<CommonInputResult>
            {
                TextBox_DeviceType,
                TextBox_DeviceIP,
                TextBox_Firmware,
                Combo_VideoModel,
                Combo_EncodeFormat,
                Combo_SecondaryStreamEncodeFormat,
                Combo_DI,
                Combo_Metering,
                Combo_LedType,
                Combo_Photosensitive,
                Combo_LicensePlate,
                Combo_Scene,
                TextBox_Brightness,
                TextBox_Saturation,
                TextBox_Contrast,
                TextBox_Sharpness,
                TextBox_2D_Ipr,
                TextBox_3D_Ipr,
                Combo_WholeNet,
                Combo_CurrentNet,
                Combo_Zoom,
                TextBox_IPAddress,
                Combo_Audio_FirstStream,
                Combo_Audio_SecondStream,
                Combo_ISP,
                Combo_FontStyle,
                Combo_FontSize,
                Combo_Odse_Margin,
                Combo_Odse_DateFormat,
                Combo_Odse_TimeFormat,
                Combo_Odse_Location,
                Combo_Odse_TimeZone,
                Combo_Odse_Language,
                Combo_HumanDetection
            };
            //所有的选项设置为disable，为了版本UI统一
            resultList.ForEach(x => x.IsEnable = false);
            #region 点击清除设备定制信息
            // The handler is attached only once; each call replaces the helper it uses, so one
            // click runs the clear once with the latest lapiHelper instance.
            _clearLapiHelper = lapiHelper;
            // The if has no braces, so it guards only the += statement. The flag assignment after
            // the handler runs on every call, which only sets it to true again.
            if (!_clearMessageAttached)
            _btnClearMessage.Click += (sender, args) =>
            {
                // Any result other than OK, including closing the dialog, returns without touching
                // the device.
                if (MessageLightDialog.ShowConfirm("即将清除当前设备定制信息，如继续请点击【确定】，否则请在击【取消】后更换设备！", "提示", MessageBoxButton.OKCancel, false) !=
                    MessageBoxResult.OK)
                {
                    return;
                }
                // The field is read when the click happens, not when the handler is created, so
                // the call goes to the helper from the latest refresh.
                _clearLapiHelper.ClearCustomized();
            };
            _clearMessageAttached = true;
            #endregion

            #region 设备类型
            TextBox_DeviceType.Value = DeviceInfo.GetInstance().DeviceType;
            #endregion

            #region 设备IP
            TextBox_DeviceIP.Value = DeviceInfo.GetInstance().DeviceIP;
            #endregion

            #region 固件版本
            string firmware = DeviceInfo.GetInstance().DeviceSoftVersion;
            DateTime targetDate = new DateTime(2023, 1, 1);
            // The version is shown alone in three cases: the parsed build time is later than
            // targetDate, the version text contains more than one lowercase "v", or it equals the
            // listed literal. For example, "v1v2" gives IndexOf 0 and LastIndexOf 2, so it is
            // shown alone. Text with no "v" gives -1 for both and falls through to the other
            // tests. DateTime.Parse throws if Build_Time is not a parseable date.
            if (DateTime.Parse(DeviceInfo.GetInstance().Build_Time) > targetDate || DeviceInfo.GetInstance().DeviceSoftVersion.IndexOf("v") != firmware.LastIndexOf("v")
                || DeviceInfo.GetInstance().DeviceSoftVersion == "22.5.52.1200")
            {
                TextBox_Firmware.Value = DeviceInfo.GetInstance().DeviceSoftVersion;
            }
            else
            {
                // In every other case, the build time is appended after a space so that builds
                // with the same version can be told apart.
                TextBox_Firmware.Value = DeviceInfo.GetInstance().DeviceSoftVersion + " " + DeviceInfo.GetInstance().Build_Time;
            }
            #endregion

            #region 获取默认vin
            // VinModeCaps is built directly rather than through the capability helper. Its default
            // list pairs a display key with a device value.
            VinModeCaps vinModeCaps = new VinModeCaps();
            Combo_VideoModelDefault.Items.Clear();
            Combo_VideoModelDefault.EnableCheckBoxVisibility = Visibility.Visible;
            vinModeCaps.DefaultVinModeCapability.ForEach(x => { Combo_VideoModelDefault.Items.Add(x.Key); });
            if (Combo_VideoModelDefault.Items.Count > 0)
            {
                //视频制式
                var defaultVinModeSelectedValue = _capabilityFunctionHelper.GetVinModeCapability();
                // The device's default value is mapped back to its display key. For example, if
                // the helper returns a value stored under the second entry, that entry's key is
                // shown.
                Combo_VideoModelDefault.Value = vinModeCaps.DefaultVinModeCapability.Where(x => x.Value.Equals(defaultVinModeSelectedValue)).FirstOrDefault()?.Key ?? string.Empty;
            }
            else
            {
                // When the device reports no default video modes, the checkbox is hidden and the
                // combo keeps no items.
                Combo_VideoModelDefault.EnableCheckBoxVisibility = Visibility.Hidden;
            }
            #endregion

            #region 视频制式
            Combo_VideoModel.Items.Clear();
            vinModeCaps.VinModeCapability.ForEach(x => { Combo_VideoModel.Items.Add(x); });
            var vinModeSelectedValue = _capabilityFunctionHelper.GetVinModeSelectedValue();
            // The mode entries are plain strings. The device's selection is shown only if it is
            // literally one of them; otherwise the combo is blank.
            Combo_VideoModel.Value = vinModeCaps.VinModeCapability.Contains(vinModeSelectedValue) ? vinModeSelectedValue : string.Empty;
            #endregion

            #region 码流编码格式

            #region 设备的能力
            // Capabilities are requested per stream index, with 0 used for the primary stream. The
            // selected format for index 0 is read after this call.
            EncodeFormatCaps encodeFormatCaps = _capabilityFunctionHelper.GetEncodeFormatCaps(new List<int> { 0 });
            #endregion

            #region 首码流编码格式
            Combo_EncodeFormat.Items.Clear();
            encodeFormatCaps.EncFmtCapsCapability.ForEach(x => { Combo_EncodeFormat.Items.Add(x.Name); });

            int encodeFormatSelectedValue = _capabilityFunctionHelper.EncodeFormatSelectedValues[0];
            Combo_EncodeFormat.Value = encodeFormatCaps.EncFmtCapsCapability.Where(x => x.Id == encodeFormatSelectedValue).FirstOrDefault()?.Name ?? string.Empty;
            #endregion


            // The variable is reused for stream 1. The primary combo has already been filled, so
            // overwriting the stream 0 caps loses nothing.
            encodeFormatCaps = _capabilityFunctionHelper.GetEncodeFormatCaps(new List<int> { 1 });

            #region 次码流编码格式
            Combo_SecondaryStreamEncodeFormat.Items.Clear();
            encodeFormatCaps.EncFmtCapsCapability.ForEach(x => { Combo_SecondaryStreamEncodeFormat.Items.Add(x.Name); });

            int secondaryStreamEncodeFormatSelectedValue = _capabilityFunctionHelper.EncodeFormatSelectedValues[1];
            Combo_SecondaryStreamEncodeFormat.Value = encodeFormatCaps.EncFmtCapsCapability.Where(x => x.Id == secondaryStreamEncodeFormatSelectedValue).FirstOrDefault()?.Name ?? string.Empty;
            #endregion
            #endregion

            #region 测光模式
            MeteringCaps meteringCaps = _capabilityFunctionHelper.GetMeteringCaps();
            var meteringSelectedValue = _capabilityFunctionHelper.GetMeteringSelectedValue();
            Combo_Metering.Items.Clear();
            meteringCaps.MeteringCapsCapability.ForEach(x => { Combo_Metering.Items.Add(x.Name); });
            // The selected value is converted with Convert.ToInt32, which throws on non-numeric
            // text, and is then matched against the metering Ids.
            Combo_Metering.Value = meteringCaps.MeteringCapsCapability.Where(x => x.Id == Convert.ToInt32(meteringSelectedValue)).FirstOrDefault()?.Name ?? string.Empty;
            #endregion

            #region LED灯光类型
            LedTypeCaps ledTypeCaps = _capabilityFunctionHelper.GetLedTypeCaps();
            // This combo is disabled again here, on top of the pass over the result list.
            Combo_LedType.IsEnable = false;
            Combo_LedType.Items.Clear();
            Combo_LedType.EnableCheckBoxVisibility = Visibility.Visible;
            ledTypeCaps.LedTypeCapability.ForEach(x => { Combo_LedType.Items.Add(x.Name); });

            if (Combo_LedType.Items.Count > 0)
            {
                // The current light mode is read from the caps object itself rather than from the
                // helper, and then matched by Id.
                var lightModeSelectedValue = ledTypeCaps.GetLightMode();
                Combo_LedType.Value = ledTypeCaps.LedTypeCapability.Where(x => x.Id == lightModeSelectedValue).FirstOrDefault()?.Name ?? string.Empty;
            }
            else
            {
                // With no LED types, Value is not reassigned in this call, so the fill-light check
                // below sees whatever the combo already held.
                Combo_LedType.EnableCheckBoxVisibility = Visibility.Hidden;
                Combo_LedType.IsEnable = false;
            }
            #endregion

            #region 点光感开关
            PhotosensitiveCaps photosensitiveCaps = _capabilityFunctionHelper.GetPhotosensitiveCaps();
            Combo_Photosensitive.IsEnable = false;
            Combo_Photosensitive.Items.Clear();
            Combo_Photosensitive.EnableCheckBoxVisibility = Visibility.Visible;
            photosensitiveCaps.PhotosensitiveCapability.ForEach(x => { Combo_Photosensitive.Items.Add(x.Name); });
            if (Combo_Photosensitive.Items.Count > 0)
            {
                var photosensitiveSelectedValue = photosensitiveCaps.CurrentPhotosensitive;
                Combo_Photosensitive.Value = photosensitiveCaps.PhotosensitiveCapability.Where(x => x.Id == Convert.ToInt32(photosensitiveSelectedValue)).FirstOrDefault()?.Name ?? string.Empty;
            }
            else
            {
                Combo_Photosensitive.EnableCheckBoxVisibility = Visibility.Hidden;
                Combo_Photosensitive.IsEnable = false;
            }
            #endregion

            #region 补光灯模式
            Combo_LicensePlate.EnableCheckBoxVisibility = Visibility.Hidden;
            // The fill-light checkbox is visible only when the LED combo's displayed text is
            // exactly the warm-light name. Any other name, or an empty Value, hides it.
            if (Combo_LedType != null)
            {
                if (Combo_LedType.Value.Equals("暖光"))
                {
                    Combo_LicensePlate.EnableCheckBoxVisibility = Visibility.Visible;
                }
                else
                {
                    Combo_LicensePlate.EnableCheckBoxVisibility = Visibility.Hidden;
                }
            }
            else
            {
                Combo_LicensePlate.EnableCheckBoxVisibility = Visibility.Visible;
            }
            #endregion

            #region 图像场景
            SceneCaps sceneCaps = _capabilityFunctionHelper.GetSceneCaps();
            var imageScenceInfo = _capabilityFunctionHelper.GetImageScenceInfo();
            Combo_Scene.Items.Clear();
            sceneCaps.SceneCapability.ForEach(x => { Combo_Scene.Items.Add(x.Name); });
            // SceneType is converted to an integer before matching, so a numeric string such as
            // "2" matches Id 2.
            Combo_Scene.Value = sceneCaps.SceneCapability.Where(x => x.Id == Convert.ToInt32(imageScenceInfo.SceneType)).FirstOrDefault()?.Name ?? string.Empty;
            //补光灯模式默认与场景绑定的
            Combo_LicensePlate.Value = Convert.ToInt32(imageScenceInfo.SceneType) == 3 ? "开启" : "关闭";
            #endregion

            #region 画质设置

            #region 亮度
            // One colour read supplies brightness, saturation, contrast and sharpness, so all four
            // text boxes reflect the same snapshot.
            ColorInfo colorInfo = _capabilityFunctionHelper.GetColor();
            TextBox_Brightness.Value = colorInfo.Brightness.ToString();
            #endregion

            #region 饱和度
            TextBox_Saturation.Value = colorInfo.Saturation.ToString();
            #endregion

            #region 对比度
            TextBox_Contrast.Value = colorInfo.Contrast.ToString();
            #endregion

            #region 锐度
            TextBox_Sharpness.Value = colorInfo.Sharpness.ToString();
            #endregion

            #region 2D降噪
            // Both noise-reduction boxes show a fixed value and are not read from the device.
            TextBox_2D_Ipr.Value = "128";
            #endregion

            #region 3D降噪
            TextBox_3D_Ipr.Value = "128";
            #endregion

            #endregion

            #region 网口设置

            #region 整机网络自适应开关
            WholeNetCaps wholeNetCaps = _capabilityFunctionHelper.GetAutoNetwork();
            Combo_WholeNet.Items.Clear();
            wholeNetCaps.AutoNetworkCapability.ForEach(x => { Combo_WholeNet.Items.Add(x.Name); });
            var wholeNetInfo = _capabilityFunctionHelper.GetWholeNet();
            // AutoNetworkEnable is converted to an integer and matched against the Ids of the
            // auto-network options.
            Combo_WholeNet.Value = wholeNetCaps.AutoNetworkCapability.Where(x => x.Id == Convert.ToInt32(wholeNetInfo.AutoNetworkEnable)).FirstOrDefault()?.Name ?? string.Empty;
            #endregion

            #region 可切换的网口
            wholeNetCaps.NetworkCapability.ForEach(x => { Combo_CurrentNet.Items.Add(x.Name); });
            // Collapsed, unlike the Hidden used elsewhere, also removes the checkbox's layout
            // space when the device lists no switchable interfaces.
            if (wholeNetCaps.NetworkCapability.Count > 0)
            {
                Combo_CurrentNet.EnableCheckBoxVisibility = Visibility.Visible;
                Combo_CurrentNet.Value = wholeNetCaps.NetworkCapability.Where(x => x.Id == Convert.ToInt32(wholeNetInfo.ActiveInterface)).FirstOrDefault()?.Name ?? string.Empty;
            }
            else
            {
                Combo_CurrentNet.EnableCheckBoxVisibility = Visibility.Collapsed;
            }
            #endregion

            #region IP地址
            NetworkInterfaceInfo networkInfo = _capabilityFunctionHelper.GetNetworkAddress();
            // Only the first IPv4 address is shown. Indexing an empty address list throws.
            TextBox_IPAddress.Value = networkInfo.IPv4.AddressList[0].Address;
            #endregion

            #endregion

            #region 声音设置
            // The audio checkboxes are always hidden, whatever the device reports.
            Combo_Audio_FirstStream.EnableCheckBoxVisibility = Visibility.Hidden;
            Combo_Audio_SecondStream.EnableCheckBoxVisibility = Visibility.Hidden;
            #endregion

            #region ISP窗口数 
            // The ISP checkbox copies the current Visibility of the ISP mode grid, so it shows or
            // hides together with that area.
            Combo_ISP.EnableCheckBoxVisibility = ISPAndOSDConfigAreaControls.GridIspMode.Visibility;
            #endregion

            #region OSD设置
            #region 字体样式
            OSDStyleCaps oSDStyleCaps = _capabilityFunctionHelper.GetOSDStyleCaps();
            var oSDStyle = _capabilityFunctionHelper.GetOSDStyle();
            Combo_FontStyle.Items.Clear();
            oSDStyleCaps.OSDFontStyleCapability.ForEach(x => { Combo_FontStyle.Items.Add(x.Name); });
            // A single OSD style read supplies font style, font size, margin, and date and time
            // formats. Margin comes from the extended part; the others come from the base part.
            Combo_FontStyle.Value = oSDStyleCaps.OSDFontStyleCapability.Where(x => x.Id == oSDStyle.OSDStyleBase.FontStyle)
                .FirstOrDefault()?.Name ?? string.Empty;
            #endregion

            #region 字体大小
            Combo_FontSize.Items.Clear();
            oSDStyleCaps.OSDFontSizeCapability.ForEach(x => { Combo_FontSize.Items.Add(x.Name); });
            Combo_FontSize.Value = oSDStyleCaps.OSDFontSizeCapability.Where(x => x.Id == oSDStyle.OSDStyleBase.FontSize)
                .FirstOrDefault()?.Name ?? string.Empty;
            #endregion


            #region 边界距离
            Combo_Odse_Margin.Items.Clear();
            oSDStyleCaps.OSDMarginCapability.ForEach(x => { Combo_Odse_Margin.Items.Add(x.Name); });
            Combo_Odse_Margin.Value = oSDStyleCaps.OSDMarginCapability.Where(x => x.Id == oSDStyle.OSDStyleExtend.Margin)
            .FirstOrDefault()?.Name ?? string.Empty;
            #endregion

            #region 日期格式
            Combo_Odse_DateFormat.Items.Clear();
            oSDStyleCaps.OSDDateFormatCapability.ForEach(x => { Combo_Odse_DateFormat.Items.Add(x.Name); });
            Combo_Odse_DateFormat.Value = oSDStyleCaps.OSDDateFormatCapability.Where(x => x.Id == oSDStyle.OSDStyleBase.DateFormat)
                .FirstOrDefault()?.Name ?? string.Empty;
            #endregion

            #region 时间格式
            Combo_Odse_TimeFormat.Items.Clear();
            oSDStyleCaps.OSDTimeFormatCapability.ForEach(x => { Combo_Odse_TimeFormat.Items.Add(x.Name); });
            Combo_Odse_TimeFormat.Value = oSDStyleCaps.OSDTimeFormatCapability.Where(x => x.Id == oSDStyle.OSDStyleBase.TimeFormat)
                .FirstOrDefault()?.Name ?? string.Empty;
            #endregion
            #endregion

            #region 其他设置

            #region 时区
            OSDInfoCaps oSDInfoCaps = _capabilityFunctionHelper.GetOSDInfoCaps();
            var timeZoneInfo = _capabilityFunctionHelper.GetTimeZoneInfo();
            Combo_Odse_TimeZone.Items.Clear();
            oSDInfoCaps.TimeZoneCapability.ForEach(x => { Combo_Odse_TimeZone.Items.Add(x.Key); });
            // The combo lists time zone keys. The selected key is the one whose value equals the
            // current time zone held on the OSD style caps fetched earlier.
            Combo_Odse_TimeZone.Value = oSDInfoCaps.TimeZoneCapability.Where(x => x.Value == oSDStyleCaps.CurrentTimeZone)
            .FirstOrDefault()?.Key ?? string.Empty;
            #endregion

            #region 语言
            Combo_Odse_Language.Items.Clear();
            oSDInfoCaps.LanguageCapability.ForEach(x => { Combo_Odse_Language.Items.Add(x); });
            // Languages are plain strings matched by equality. FirstOrDefault returns null when
            // there is no match, and ?? turns that into an empty selection.
            Combo_Odse_Language.Value = oSDInfoCaps.LanguageCapability.Where(x => x == oSDStyle.OSDInfoExtend.Language)
                .FirstOrDefault() ?? string.Empty;
            #endregion

            #region 人形检测
            var humanDetection = _capabilityFunctionHelper.GetHumanDetection();
            #endregion 

            #endregion
        }
    }
}
