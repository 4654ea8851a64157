/*
 * Nested helper classes, each holding the state that one refresh step needs, rebuild the form's
 * input controls from device capability lists and current device settings. Most binders follow the
 * same sequence: clear a control's items, add one entry per capability, then set the control's
 * value to the name of the first capability whose Id matches the device value, or to an empty
 * string when none matches. The add and match delegates are created on first use and stored in
 * fields, on the binder or on the shared form state, so later calls reuse them. The caller must
 * fill a binder's public fields before calling its Apply method, because the match methods read
 * those fields directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model.IPC;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Models;
using CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions;
using Torrolor.LANVATRA.Frame.Utility.Helper;

namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    /// <summary>
    /// InputForm.xaml 的交互逻辑
    /// </summary>
    public partial class InputForm : UserControl
    {
        /// <summary>
        /// 刷新网络配置
        /// </summary>
        private sealed partial class WholeNetBinder
        {
            /// <summary>
            /// Clearing first keeps the list from growing on each refresh; the adder delegate is
            /// stored on the form, so every binder sharing that form reuses it.
            /// </summary>
            internal void ApplyWholeNet()
            {
                Host.form.wholeNet.Items.Clear();
                Host.wholeNetCaps.WholeNetCapsCapability.ForEach(Host.form.wholeNetAdder ?? (Host.form.wholeNetAdder = new Action<CabModel>(Host.form.AddWholeNetItem)));
                // With no network info, the choices are still listed but nothing is selected and
                // the enable checkbox is hidden.
                if (wholeNetInfo != null)
                {
                    Host.form.wholeNet.EnableCheckBoxVisibility = Visibility.Visible;
                    // Picks the first capability whose Id equals wholeNetInfo.Enable; for example,
                    // capabilities (0 "Off", 1 "On") with Enable 1 select "On", and no match
                    // leaves the value empty.
                    Host.form.wholeNet.Value = Host.wholeNetCaps.WholeNetCapsCapability.Where(EnableFilter ?? (EnableFilter = new Func<CabModel, bool>(MatchesEnable))).FirstOrDefault()?.Name ?? string.Empty;
                }
                else
                {
                    // Hidden, unlike Collapsed in WPF, keeps the control's layout space.
                    Host.form.wholeNet.EnableCheckBoxVisibility = Visibility.Hidden;
                }
            }

            /// <summary>
            /// This dereferences wholeNetInfo without a check, so it may only run where
            /// ApplyWholeNet has already confirmed that wholeNetInfo is not null.
            /// </summary>
            internal bool MatchesEnable(CabModel x)
            {
                return x.Id.Equals(wholeNetInfo.Enable);
            }
        }

        /// <summary>
        /// 刷新全网安防能力
        /// </summary>
        private sealed class AllNetEnableBinder
        {
            /// <summary>
            /// Must be assigned before ApplyAllNet runs; null hides the enable checkbox and skips
            /// selection.
            /// </summary>
            public AllNet wholeNetInfo;
            public WholeNetContext Host;
            public Func<CabModel, bool> EnabledFilter;

            /// <summary>
            /// Same steps as ApplyWholeNet on the same control, but items are added through
            /// AddWholeNetOption and the match is against the Enabled field.
            /// </summary>
            internal void ApplyAllNet()
            {
                Host.form.wholeNet.Items.Clear();
                Host.wholeNetCaps.WholeNetCapsCapability.ForEach(Host.form.wholeNetOptionAdder ?? (Host.form.wholeNetOptionAdder = new Action<CabModel>(Host.form.AddWholeNetOption)));
                if (wholeNetInfo != null)
                {
                    Host.form.wholeNet.EnableCheckBoxVisibility = Visibility.Visible;
                    Host.form.wholeNet.Value = Host.wholeNetCaps.WholeNetCapsCapability.Where(EnabledFilter ?? (EnabledFilter = new Func<CabModel, bool>(MatchesEnabled))).FirstOrDefault()?.Name ?? string.Empty;
                }
                else
                {
                    Host.form.wholeNet.EnableCheckBoxVisibility = Visibility.Hidden;
                }
            }

            /// <summary>
            /// Reached only from the non-null branch of ApplyAllNet, which is what makes the
            /// wholeNetInfo dereference here valid.
            /// </summary>
            internal bool MatchesEnabled(CabModel x)
            {
                return x.Id.Equals(wholeNetInfo.Enabled);
            }
        }

        /// <summary>
        /// 刷新音频编码能力
        /// </summary>
        private sealed class AlarmAudioState
        {
            /// <summary>
            /// 音频通道个数
            /// </summary>
            public int audioNum;
            public FormState Panel;

            /// <summary>
            /// The first audio control is always shown when it exists; the second is shown only
            /// when audioNum is exactly 3, so a value of 2 or 4 hides it.
            /// </summary>
            internal void ApplyAudioVisibility()
            {
                if (Panel.audio != null) Panel.audio.EnableCheckBoxVisibility = Visibility.Visible;
                // Returning early avoids dereferencing a second audio control that does not exist.
                if (Panel.audio2 == null) return;
                if (audioNum == 3)
                {
                    Panel.audio2.EnableCheckBoxVisibility = Visibility.Visible;
                }
                else
                {
                    Panel.audio2.EnableCheckBoxVisibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// 划线OSD区域序号
        /// </summary>
        private sealed class OsdAreaLoopState
        {
            /// <summary>
            /// The index is zero-based while the keys are one-based; index 0 matches "区域1" and
            /// "区域1_X", for example.
            /// </summary>
            public int index;
            public FormState Panel;

            /// <summary>
            /// Matches the OSD entry against the raw index, with no +1 offset, unlike the key
            /// matchers below.
            /// </summary>
            internal bool MatchesIndex(InfoOSD x)
            {
                return x.Index == index;
            }

            internal bool MatchesAreaKey(CommonInputResult x)
            {
                return x.Key.Equals($"区域{index + 1}");
            }

            internal bool MatchesAreaInfoTypeKey(CommonInputResult x)
            {
                return x.Key.Equals($"区域{index + 1}_信息类型");
            }

            internal bool MatchesPositionKey(CommonInputResult x)
            {
                return x.Key.Equals($"区域{index + 1}_位置");
            }

            internal bool MatchesAreaInfoKey(CommonInputResult x)
            {
                return x.Key.Equals($"区域{index + 1}_自定义内容");
            }

            internal bool MatchesAreaXKey(CommonInputResult x)
            {
                return x.Key.Equals($"区域{index + 1}_X");
            }

            internal bool MatchesAreaYKey(CommonInputResult x)
            {
                return x.Key.Equals($"区域{index + 1}_Y");
            }

            internal bool MatchesAlignKey(CommonInputResult x)
            {
                return x.Key.Equals($"区域{index + 1}_对齐");
            }
        }

        /// <summary>
        /// 刷新划线OSD
        /// </summary>
        private sealed class OsdAreaBinder
        {
            /// <summary>
            /// Each CommonInputResult field is the input control for one property of the current
            /// area, and must be set along with infoOSD before any Apply method is called.
            /// </summary>
            public CommonInputResult area;
            public InfoOSD infoOSD;
            public CommonInputResult areaInfoType;
            public CommonInputResult position;
            public CommonInputResult areaInfo;
            public CommonInputResult areaX;
            public CommonInputResult areaY;
            public CommonInputResult area1Align;
            /// <summary>
            /// Panel.Panel reaches the shared form state, which holds the OSD capability lists.
            /// </summary>
            public OsdAreaLoopState Panel;
            public Action<CabModel> AreaAddAction;
            public Func<CabModel, bool> AreaEnableFilter;
            public Action<CabModel> InfoTypeAddAction;
            public Func<CabModel, bool> InfoTypeFilter;
            public Action<CabModel> AlignAddAction;

            /// <summary>
            /// Rebuilds the enable choices and selects the capability whose Id equals
            /// infoOSD.Enable, leaving the value empty on no match.
            /// </summary>
            internal void ApplyArea()
            {
                area.Items.Clear();
                Panel.Panel.oSDInfoCaps.OSDEnableCapability.ForEach(AreaAddAction ?? (AreaAddAction = new Action<CabModel>(AddAreaName)));
                area.Value = Panel.Panel.oSDInfoCaps.OSDEnableCapability.Where(AreaEnableFilter ?? (AreaEnableFilter = new Func<CabModel, bool>(MatchesAreaEnable))).FirstOrDefault()?.Name ?? string.Empty;
            }

            internal void AddAreaName(CabModel x)
            {
                area.Items.Add(x.Name);
            }

            internal bool MatchesAreaEnable(CabModel x)
            {
                return x.Id == infoOSD.Enable;
            }

            /// <summary>
            /// The selection reads InfoParam[0], so the OSD entry needs at least one info parameter
            /// or the indexing throws.
            /// </summary>
            internal void ApplyAreaInfoType()
            {
                areaInfoType.Items.Clear();
                Panel.Panel.oSDInfoCaps.OSDInfoTypeCapability.ForEach(InfoTypeAddAction ?? (InfoTypeAddAction = new Action<CabModel>(AddAreaInfoTypeName)));
                areaInfoType.Value = Panel.Panel.oSDInfoCaps.OSDInfoTypeCapability.Where(InfoTypeFilter ?? (InfoTypeFilter = new Func<CabModel, bool>(MatchesInfoType))).FirstOrDefault()?.Name ?? string.Empty;
            }

            internal void AddAreaInfoTypeName(CabModel x)
            {
                areaInfoType.Items.Add(x.Name);
            }

            internal bool MatchesInfoType(CabModel x)
            {
                return x.Id == infoOSD.InfoParam[0].InfoType;
            }

            /// <summary>
            /// The four corner names are fixed strings rather than capability data, and no value is
            /// selected here.
            /// </summary>
            internal void ApplyPositionItems()
            {
                position.Items.Clear();
                position.Items.Add("左上角");
                position.Items.Add("右上角");
                position.Items.Add("左下角");
                position.Items.Add("右下角");
            }

            /// <summary>
            /// Copies only the first info parameter's text into the custom-content field.
            /// </summary>
            internal void ApplyAreaInfo()
            {
                areaInfo.Value = infoOSD.InfoParam[0].Value;
            }

            /// <summary>
            /// Both X and Y come from the area's top-left corner, shown as text.
            /// </summary>
            internal void ApplyAreaX()
            {
                areaX.Value = infoOSD.Area.TopLeft.X.ToString();
            }

            internal void ApplyAreaY()
            {
                areaY.Value = infoOSD.Area.TopLeft.Y.ToString();
            }

            /// <summary>
            /// The alignment match delegate is stored on the shared form state rather than on this
            /// binder, so it is created once and reused for every area.
            /// </summary>
            internal void ApplyAlign()
            {
                area1Align.Items.Clear();
                Panel.Panel.oSDInfoCaps.OSDAlginCapability.ForEach(AlignAddAction ?? (AlignAddAction = new Action<CabModel>(AddAlignName)));
                area1Align.Value = Panel.Panel.oSDInfoCaps.OSDAlginCapability.Where(Panel.Panel.fontAlignMatcher ?? (Panel.Panel.fontAlignMatcher = new Func<CabModel, bool>(Panel.Panel.MatchFontAlign))).FirstOrDefault()?.Name ?? string.Empty;
            }

            internal void AddAlignName(CabModel x)
            {
                area1Align.Items.Add(x.Name);
            }
        }

        /// <summary>
        /// 刷新时区
        /// </summary>
        private sealed class TimeZoneBinder
        {
            public TimeZoneCaps timeZoneCaps;
            public ResultModel<TimeInfo> timeInfo;
            public FormState Panel;
            public Func<TimeZoneModel, bool> TimeZoneFilter;

            /// <summary>
            /// The control shows each time zone's Key, while matching compares GetValue with the
            /// string form of the device's time zone.
            /// </summary>
            internal void ApplyTimeZone()
            {
                Panel.timeZone.Items.Clear();
                timeZoneCaps.TimeZoneCapability.ForEach(Panel.timeZoneAdder ?? (Panel.timeZoneAdder = new Action<TimeZoneModel>(Panel.AddTimeZoneItem)));
                Panel.timeZone.Value = timeZoneCaps.TimeZoneCapability.Where(TimeZoneFilter ?? (TimeZoneFilter = new Func<TimeZoneModel, bool>(MatchesTimeZone))).FirstOrDefault()?.Key ?? string.Empty;
            }

            internal bool MatchesTimeZone(TimeZoneModel x)
            {
                // timeInfo.Data must be non-null here; the comparison is an exact string equality.
                return x.GetValue.Equals(timeInfo.Data.TimeZone.ToString());
            }
        }

        /// <summary>
        /// 刷新语言支持项
        /// </summary>
        private sealed class LanguageBinder
        {
            /// <summary>
            /// 语言支持项
            /// </summary>
            public IPCLanguageCaps iPCLanguageCaps;
            public FormState Panel;

            /// <summary>
            /// A null or empty language list leaves the control with no items and its enable
            /// checkbox hidden.
            /// </summary>
            internal void ApplyLanguages()
            {
                Panel.language.Items.Clear();
                if (iPCLanguageCaps.GetSupportLanguage() == null || iPCLanguageCaps.GetSupportLanguage().Count() == 0)
                {
                    Panel.language.EnableCheckBoxVisibility = Visibility.Hidden;
                    return;
                }
                Panel.language.EnableCheckBoxVisibility = Visibility.Visible;
                List<string> languages = iPCLanguageCaps.GetSupportLanguage();
                Action<string> adder = Panel.languageAdder;
                if (adder == null)
                {
                    // The lambda captures this binder's Panel and is cached on Panel, so later
                    // calls with the same form state reuse it.
                    adder = Panel.languageAdder = new Action<string>((x) =>
                    {
                        Panel.language.Items.Add(x);
                    });
                }
                languages.ForEach(adder);
                // The value is cleared so no language is preselected, even when the list has
                // items.
                Panel.language.Value = string.Empty;
            }
        }

        /// <summary>
        /// 刷新智能人形检测
        /// </summary>
        private sealed class HumanDetectionBinder
        {
            /// <summary>
            /// 智能人形检测Json
            /// </summary>
            public string humanDetectionCapacity;
            public FormState Panel;

            /// <summary>
            /// Only the presence of the JSON string is checked; its content is not parsed.
            /// </summary>
            internal void ApplyHumanDetection()
            {
                if (string.IsNullOrEmpty(humanDetectionCapacity))
                {
                    Panel.humanDetection.EnableCheckBoxVisibility = Visibility.Hidden;
                    return;
                }
                Panel.humanDetection.EnableCheckBoxVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 设备连接异常提示
        /// </summary>
        private sealed class ConnectionErrorReporter
        {
            public Exception ex;

            internal void ShowConnectionError()
            {
                // The exception must be assigned before this call, since its Message is appended
                // to the dialog text.
                MessageLightDialog.ShowError("设备连接异常，请确认！\n异常信息：" + ex.Message, "提示", MessageBoxButton.OK, false, null);
            }
        }
    }
}
