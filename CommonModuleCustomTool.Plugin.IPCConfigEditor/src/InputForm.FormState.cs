using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;

namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    /// <summary>
    /// LoadDeviceSettings 的读取状态与各项填充（在UI线程上执行）
    /// </summary>
    public partial class InputForm : UserControl
    {
        /// <summary>
        /// 设备读取结果与表单项
        /// </summary>
        private sealed class FormState
        {
            /// <summary>
            /// These fields are filled in by the caller before any method runs. The methods
            /// dereference them without checks.
            /// </summary>
            public DeviceConnectContext connectContext;
            public List<CommonInputResult> resultList;
            public IPCLapiHelper lapiHelper;
            public CapabilityFunctionHelper capabilityFunctionHelper;

            public CommonInputResult defaultVinMode, videoMode, encodeFormat, encodeFormatAux, metering, ledType, photosensitive,
                licensePlate, scene, brightness, saturation, contrast, sharpness, noiseReduceFor2D, noiseReduceFor3D, wholeNet, ipaddr,
                audio, audio2, isp, fontStyle, fontSize, margin, dateFormat, timeFormat, timeZone, language, humanDetection;

            public int encodeFormatSelectedValue;
            public int secondaryStreamEncodeFormatSelectedValue;
            public ColorInfo colorInfo;
            public NetworkInterfaceInfo networkInfo;
            public OSDStyleInfo oSDStyle;
            public OSDStyleCaps oSDStyleCaps;
            public OSDInfoCaps oSDInfoCaps;

            public Action<CabModel> wholeNetAdder;
            public Action<CabModel> wholeNetOptionAdder;
            public Func<CabModel, bool> fontAlignMatcher;
            public Action<TimeZoneModel> timeZoneAdder;
            public Action<string> languageAdder;

            internal void DisableResults()
            {
                // Every entry is disabled, so resultList must be assigned and must hold no null
                // entries.
                resultList.ForEach(x => x.IsEnable = false);
            }

            internal void ConfirmAndClearCustomized()
            {
                // Anything other than OK, including closing the dialog, returns before
                // ClearCustomized, so the device's customization is left as it is.
                if (MessageLightDialog.ShowConfirm("即将清除当前设备定制信息，如继续请点击【确定】，否则请在击【取消】后更换设备！", "提示", MessageBoxButton.OKCancel, false) != MessageBoxResult.OK)
                {
                    return;
                }
                lapiHelper.ClearCustomized();
            }

            internal void ClearDefaultVinModeItems() { defaultVinMode.Items.Clear(); }
            internal void EnableDefaultVinModeCheckBox() { defaultVinMode.EnableCheckBoxVisibility = Visibility.Visible; }
            internal void ShowDefaultVinModeCheckBox() { defaultVinMode.EnableCheckBoxVisibility = Visibility.Visible; }
            internal void ClearLedTypeItems() { ledType.Items.Clear(); }
            internal void ShowLedTypeCheckBox() { ledType.EnableCheckBoxVisibility = Visibility.Visible; }
            internal void ClearPhotosensitiveItems() { photosensitive.Items.Clear(); }
            internal void ShowPhotosensitiveCheckBox() { photosensitive.EnableCheckBoxVisibility = Visibility.Visible; }

            internal void UpdateLicensePlateVisibility()
            {
                licensePlate.ColumnVisibility = Visibility.Visible;
                licensePlate.EnableCheckBoxVisibility = Visibility.Visible;
            }

            internal void ShowLicensePlateCheckBox() { licensePlate.EnableCheckBoxVisibility = Visibility.Visible; }

            /// <summary>
            /// colorInfo must be read before any of these setters run.
            /// </summary>
            internal void SetBrightnessValue() { brightness.Value = colorInfo.Brightness.ToString(); }
            internal void SetSaturationValue() { saturation.Value = colorInfo.Saturation.ToString(); }
            internal void SetContrastValue() { contrast.Value = colorInfo.Contrast.ToString(); }
            internal void SetSharpnessValue() { sharpness.Value = colorInfo.Sharpness.ToString(); }
            // 2D/3D降噪设备不提供读取，显示默认值
            internal void SetNoiseReduceFor2DValue() { noiseReduceFor2D.Value = "128"; }
            internal void SetNoiseReduceFor3DValue() { noiseReduceFor3D.Value = "128"; }

            /// <summary>
            /// Uses the first IPv4 address only. An empty AddressList throws here.
            /// </summary>
            internal void SetIpAddressValue() { ipaddr.Value = networkInfo.IPv4.AddressList[0].Address; }

            internal void ShowAudioCheckBoxes()
            {
                // Only the audio fields are null-checked. The other helpers expect their result to
                // be assigned.
                if (audio != null) audio.EnableCheckBoxVisibility = Visibility.Visible;
                if (audio2 != null) audio2.EnableCheckBoxVisibility = Visibility.Visible;
            }

            internal void SetIspVisibility() { isp.EnableCheckBoxVisibility = Visibility.Visible; }

            /// <summary>
            /// oSDStyleCaps and oSDStyle must both be read first. Each Fill call rebuilds its list
            /// from the capability set.
            /// </summary>
            internal void LoadFontStyles() { Fill(fontStyle, oSDStyleCaps.OSDFontStyleCapability, oSDStyle.OSDStyleBase.FontStyle); }
            internal void LoadFontSizes() { Fill(fontSize, oSDStyleCaps.OSDFontSizeCapability, oSDStyle.OSDStyleBase.FontSize); }
            internal void LoadMargins() { Fill(margin, oSDStyleCaps.OSDMarginCapability, oSDStyle.OSDStyleExtend.Margin); }
            internal void LoadDateFormats() { Fill(dateFormat, oSDStyleCaps.OSDDateFormatCapability, oSDStyle.OSDStyleBase.DateFormat); }
            internal void LoadTimeFormats() { Fill(timeFormat, oSDStyleCaps.OSDTimeFormatCapability, oSDStyle.OSDStyleBase.TimeFormat); }

            internal bool MatchFontAlign(CabModel x)
            {
                // Only the first entry of FontAlign is compared. A null FontAlign matches no item.
                return oSDStyle.OSDStyleExtend.FontAlign != null && x.Id == oSDStyle.OSDStyleExtend.FontAlign.FirstOrDefault();
            }

            internal void AddWholeNetItem(CabModel x) { wholeNet.Items.Add(x.Name); }
            internal void AddWholeNetOption(CabModel x) { wholeNet.Items.Add(x.Name); }
            internal void AddTimeZoneItem(TimeZoneModel x) { timeZone.Items.Add(x.Key); }

            /// <summary>
            /// 以能力名称填充下拉项，并选中设备当前值对应的名称
            /// </summary>
            internal static void Fill(CommonInputResult result, List<CabModel> caps, int selectedId)
            {
                // Clearing first means a repeated load replaces the list instead of appending a
                // second copy of every name.
                result.Items.Clear();
                caps.ForEach(x => result.Items.Add(x.Name));
                // Items hold names while the device reports an id, so the id is mapped back to its
                // name. With caps {1:"A", 2:"B"}, selectedId 2 gives "B"; selectedId 5 matches
                // nothing and leaves the field empty rather than showing a value outside the list.
                result.Value = caps.FirstOrDefault(x => x.Id == selectedId)?.Name ?? string.Empty;
            }
        }

        /// <summary>
        /// 全网通能力
        /// </summary>
        private sealed class WholeNetContext
        {
            public FormState form;
            public WholeNetCaps wholeNetCaps;
        }

        /// <summary>
        /// 全网通设置
        /// </summary>
        private sealed partial class WholeNetBinder
        {
            public WholeNet wholeNetInfo;
            public WholeNetContext Host;
            public Func<CabModel, bool> EnableFilter;
        }

        /// <summary>
        /// 最大编码能力
        /// </summary>
        private sealed class DefaultVinModeLoader
        {
            public FormState form;
            public VinModeCaps vinModeCaps;

            internal void LoadDefaultVinModes()
            {
                form.defaultVinMode.EnableCheckBoxVisibility = Visibility.Visible;
                // Items are appended without clearing, so each call adds the full capability list
                // again.
                vinModeCaps.DefaultVinModeCapability.ForEach(x => form.defaultVinMode.Items.Add(x.Key));
            }
        }

        /// <summary>
        /// 采集制式
        /// </summary>
        private sealed class VideoModeLoader
        {
            public FormState form;
            public VinModeCaps vinModeCaps;
            public string vinModeSelectedValue;

            internal void LoadVideoModes()
            {
                // Cleared so that reloading does not duplicate entries. The capability strings are
                // used directly as both item and value.
                form.videoMode.Items.Clear();
                vinModeCaps.VinModeCapability.ForEach(x => form.videoMode.Items.Add(x));
            }

            internal void SelectVideoMode()
            {
                // The device value is kept only if it appears in the capability list, so the field
                // never holds an entry the dropdown cannot show.
                form.videoMode.Value = vinModeCaps.VinModeCapability.Contains(vinModeSelectedValue) ? vinModeSelectedValue : string.Empty;
            }
        }

        /// <summary>
        /// 视频编码(主码流)
        /// </summary>
        private sealed class EncodeFormatLoader
        {
            public FormState form;
            public EncodeFormatCaps encodeFormatCaps;

            internal void LoadEncodeFormats()
            {
                // encodeFormatSelectedValue must already be read from the device. Otherwise its
                // default 0 selects the format with Id 0.
                FormState.Fill(form.encodeFormat, encodeFormatCaps.EncFmtCapsCapability, form.encodeFormatSelectedValue);
            }
        }

        /// <summary>
        /// 视频编码(辅码流)
        /// </summary>
        private sealed class AuxEncodeFormatState
        {
            public FormState form;
            public EncodeFormatCaps encodeFormatCaps;

            internal void LoadEncodeFormatAux()
            {
                // Uses the secondary stream's own selected id, which is kept separate from the
                // main stream's value.
                FormState.Fill(form.encodeFormatAux, encodeFormatCaps.EncFmtCapsCapability, form.secondaryStreamEncodeFormatSelectedValue);
            }
        }

        /// <summary>
        /// 测光控制
        /// </summary>
        private sealed class MeteringLoader
        {
            public FormState form;
            public MeteringCaps meteringCaps;
            public int meteringSelectedValue;

            internal void LoadMeterings()
            {
                FormState.Fill(form.metering, meteringCaps.MeteringCapsCapability, meteringSelectedValue);
            }
        }

        /// <summary>
        /// 灯板类型
        /// </summary>
        private sealed class LedTypeLoader
        {
            public FormState form;
            public LedTypeCaps ledTypeCaps;

            internal void LoadLedTypes()
            {
                form.ledType.EnableCheckBoxVisibility = Visibility.Visible;
                // The current selection comes from GetLightMode, not from a separately read
                // setting.
                FormState.Fill(form.ledType, ledTypeCaps.LedTypeCapability, ledTypeCaps.GetLightMode());
            }
        }

        /// <summary>
        /// 光敏类型
        /// </summary>
        private sealed class PhotosensitiveLoader
        {
            public FormState form;
            public PhotosensitiveCaps photosensitiveCaps;

            internal void LoadPhotosensitive()
            {
                form.photosensitive.EnableCheckBoxVisibility = Visibility.Visible;
                // If the text does not parse, current stays 0, so the item whose Id is 0 gets
                // selected, or nothing if there is no such item.
                int.TryParse(photosensitiveCaps.CurrentPhotosensitive, out int current);
                FormState.Fill(form.photosensitive, photosensitiveCaps.PhotosensitiveCapability, current);
            }
        }

        /// <summary>
        /// 图像场景
        /// </summary>
        private sealed class SceneLoader
        {
            public FormState form;
            public SceneCaps sceneCaps;
            public ImageScenceInfo imageScenceInfo;

            internal void LoadScenes()
            {
                // An unparsable SceneType becomes 0, which selects the scene with Id 0 or leaves
                // the field empty.
                int.TryParse(imageScenceInfo.SceneType, out int sceneType);
                FormState.Fill(form.scene, sceneCaps.SceneCapability, sceneType);
            }

            /// <summary>
            /// 补光灯模式默认与场景绑定的
            /// </summary>
            internal void SetLicensePlateFromScene()
            {
                // Only the exact string "3" shows "开启". Any other value, including null, shows
                // "关闭".
                form.licensePlate.Value = imageScenceInfo.SceneType == "3" ? "开启" : "关闭";
            }
        }
    }
}
