/*
 * Holds the input-item matching helpers for the form: a set of static delegate slots, a shared
 * instance, and predicates that pick out a CommonInputResult by comparing its Key with one fixed
 * Chinese label. Each predicate is an instance method with no instance state, so the single Shared
 * instance is enough to bind any of them to a delegate. A separate method shows the modal error
 * for a failed device connection, and DeviceConnectContext pairs a device IP with the form that
 * owns it. All shared state here is static and per process, so every InputForm sees the same
 * delegate slots.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;
using Torrolor.LANVATRA.Common.BasicModel;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.BusinessLogic;

namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    /// <summary>
    /// InputForm.xaml 的交互逻辑
    /// </summary>
    public partial class InputForm : UserControl
    {
        /// <summary>
        /// 输入项筛选及提示
        /// </summary>
        [Serializable]
        private sealed class InputFilters
        {
            /// <summary>
            /// Static delegate slots shared by every InputForm in the process. Each is null until
            /// some code stores a delegate in it, so invoking one that was never assigned throws
            /// NullReferenceException.
            /// </summary>
            public static Func<CommonInputResult, bool> ResultFilter01;
            public static Func<CommonInputResult, bool> ResultFilter02;
            public static Func<CommonInputResult, bool> ResultFilter03;
            public static Func<CommonInputResult, bool> ResultFilter04;
            public static Func<CommonInputResult, bool> ResultFilter05;
            public static Func<CommonInputResult, bool> ResultFilter06;
            public static Func<CommonInputResult, bool> ResultFilter07;
            /// <summary>
            /// Unlike the ResultFilter slots, this predicate takes a CabModel rather than a
            /// CommonInputResult.
            /// </summary>
            public static Func<CabModel, bool> CabFilter01;
            /// <summary>
            /// Side-effect callbacks on a single input result; they return nothing, so they cannot
            /// filter.
            /// </summary>
            public static Action<CommonInputResult> ResultAction01;
            public static Func<CommonInputResult, bool> ResultFilter08;
            public static Func<CommonInputResult, bool> ResultFilter09;
            public static Func<CommonInputResult, bool> ResultFilter10;
            public static Func<CabModel, bool> CabFilter02;
            public static Func<CommonInputResult, bool> ResultFilter11;
            public static Func<CommonInputResult, bool> ResultFilter12;
            public static Func<CommonInputResult, bool> ResultFilter13;
            public static Func<CommonInputResult, bool> ResultFilter14;
            public static Func<CommonInputResult, bool> ResultFilter15;
            public static Func<CommonInputResult, bool> ResultFilter16;
            public static Func<CommonInputResult, bool> ResultFilter17;
            public static Action<CommonInputResult> ResultAction02;
            public static Action<CommonInputResult> ResultAction03;
            public static Func<CommonInputResult, bool> ResultFilter18;
            public static Func<CommonInputResult, bool> ResultFilter19;
            public static Func<CommonInputResult, bool> ResultFilter20;
            public static Func<CommonInputResult, bool> ResultFilter21;
            public static Func<CommonInputResult, bool> ResultFilter22;
            public static Func<CommonInputResult, bool> ResultFilter23;
            public static Func<CommonInputResult, bool> ResultFilter24;
            public static Func<CommonInputResult, bool> ResultFilter25;
            public static Func<CommonInputResult, bool> ResultFilter26;
            public static Func<CommonInputResult, bool> ResultFilter27;
            public static Func<CommonInputResult, bool> ResultFilter28;
            public static Func<CommonInputResult, bool> ResultFilter29;
            public static Func<CabModel, bool> CabFilter03;
            public static Action<CommonInputResult> ResultAction04;
            public static Func<CommonInputResult, bool> ResultFilter30;
            public static Func<CommonInputResult, bool> ResultFilter31;
            public static Func<CommonInputResult, bool> ResultFilter32;
            /// <summary>
            /// A parameterless callback with no input and no result, so it can only act on state it
            /// captures.
            /// </summary>
            public static Action VoidAction01;
            public static Action VoidAction02;
            public static Func<CommonInputResult, bool> ResultFilter33;
            public static Func<CommonInputResult, bool> ResultFilter34;
            public static Func<CommonInputResult, bool> ResultFilter35;
            public static Func<CommonInputResult, bool> ResultFilter36;
            public static Func<CommonInputResult, bool> ResultFilter37;
            public static Func<CommonInputResult, bool> ResultFilter38;
            public static Func<CommonInputResult, bool> ResultFilter39;
            /// <summary>
            /// Maps one CommonInputResult to another, unlike the filters, which only answer yes or
            /// no.
            /// </summary>
            public static Func<CommonInputResult, CommonInputResult> ResultTransform01;
            public static Func<CommonInputResult, bool> ResultFilter40;
            public static Func<CommonInputResult, CommonInputResult> ResultTransform02;
            public static Action<CommonInputResult> ResultAction05;
            public static Func<CommonInputResult, bool> ResultFilter41;
            public static Action<CommonInputResult> ResultAction06;
            public static Action<CommonInputResult> ResultAction07;
            public static Func<CommonInputResult, bool> ResultFilter42;
            public static Action<CommonInputResult> ResultAction08;
            public static Action VoidAction03;
            public static Action<CommonInputResult> ResultAction09;
            public static Action<CommonInputResult> ResultAction10;
            public static Action VoidAction04;
            public static Action VoidAction05;
            public static Action VoidAction06;
            public static Action<CommonInputResult> ResultAction11;
            public static Func<CommonInputResult, bool> ResultFilter43;
            public static Func<CommonInputResult, bool> ResultFilter44;
            public static Func<CommonInputResult, bool> ResultFilter45;
            public static Func<CommonInputResult, bool> ResultFilter46;
            public static Func<CommonInputResult, bool> ResultFilter47;
            public static Func<CommonInputResult, bool> ResultFilter48;
            public static Func<CommonInputResult, bool> ResultFilter49;
            public static Func<CommonInputResult, bool> ResultFilter50;
            public static Func<CommonInputResult, bool> ResultFilter51;
            public static Func<CommonInputResult, bool> ResultFilter52;
            public static Func<CommonInputResult, bool> ResultFilter53;
            public static Func<CommonInputResult, bool> ResultFilter54;
            public static Func<CommonInputResult, bool> ResultFilter55;
            public static Func<CommonInputResult, bool> ResultFilter56;
            public static Func<CommonInputResult, bool> ResultFilter57;
            public static Func<CommonInputResult, bool> ResultFilter58;
            public static Func<CommonInputResult, bool> ResultFilter59;
            public static Func<CommonInputResult, bool> ResultFilter60;
            public static Func<CommonInputResult, bool> ResultFilter61;
            public static Func<CommonInputResult, bool> ResultFilter62;
            public static Func<CommonInputResult, bool> ResultFilter63;
            public static Func<CommonInputResult, bool> ResultFilter64;
            public static Func<CommonInputResult, bool> ResultFilter65;
            public static Func<CommonInputResult, bool> ResultFilter66;
            public static Func<CommonInputResult, bool> ResultFilter67;
            public static Func<CommonInputResult, bool> ResultFilter68;
            public static Func<CommonInputResult, bool> ResultFilter69;
            public static Func<CommonInputResult, bool> ResultFilter70;
            /// <summary>
            /// Parameterless yes/no check, the only slot here that needs no input item.
            /// </summary>
            public static Func<bool> ReadyCheck;
            /// <summary>
            /// Single receiver for the instance predicates below. Because it is readonly, the
            /// reference cannot be replaced, so delegates bound to it stay valid.
            /// </summary>
            public static readonly InputFilters Shared = new InputFilters();

            /// <summary>
            /// 设备连接失败提示
            /// </summary>
            internal void ShowConnectionError()
            {
                // The text reads "Device connection failed! Please confirm the device IP is
                // correct." and the title reads "Tip". An OK button is the only choice offered.
                MessageLightDialog.ShowError("设备连接失败！请确认设备IP是否正确。", "提示", MessageBoxButton.OK, false, null);
            }

            /// <summary>
            /// Every Is* predicate below works the same way: it returns true only when x.Key
            /// exactly equals its label, compared case-sensitively and without trimming. A null x
            /// or a null Key throws instead of returning false.
            /// </summary>
            internal bool IsMaxEncodingCapability(CommonInputResult x)
            {
                // Label "maximum encoding capability".
                return x.Key.Equals("最大编码能力");
            }

            internal bool IsCaptureStandard(CommonInputResult x)
            {
                // Label "capture standard".
                return x.Key.Equals("采集制式");
            }

            internal bool IsMainStreamEncoding(CommonInputResult x)
            {
                // Main-stream video encoding; the full-width-free parentheses are part of the
                // label and must match exactly.
                return x.Key.Equals("视频编码(主码流)");
            }

            internal bool IsSubStreamEncoding(CommonInputResult x)
            {
                // Differs from the main-stream label only inside the parentheses, so neither
                // predicate matches the other's item.
                return x.Key.Equals("视频编码(辅码流)");
            }

            internal bool IsMeteringControl(CommonInputResult x)
            {
                // Label "metering control".
                return x.Key.Equals("测光控制");
            }

            internal bool IsLightBoardType(CommonInputResult x)
            {
                // Label "light board type".
                return x.Key.Equals("灯板类型");
            }

            internal bool IsLightSensorType(CommonInputResult x)
            {
                // Label "light-sensitive type".
                return x.Key.Equals("光敏类型");
            }

            internal bool IsPlateMode(CommonInputResult x)
            {
                // Label "plate mode".
                return x.Key.Equals("车牌模式");
            }

            internal bool IsImageScene(CommonInputResult x)
            {
                // Label "image scene".
                return x.Key.Equals("图像场景");
            }

            internal bool IsBrightness(CommonInputResult x)
            {
                // Label "brightness".
                return x.Key.Equals("亮度");
            }

            internal bool IsSaturation(CommonInputResult x)
            {
                // Label "saturation".
                return x.Key.Equals("饱和度");
            }

            internal bool IsContrast(CommonInputResult x)
            {
                // Label "contrast".
                return x.Key.Equals("对比度");
            }

            internal bool IsSharpness(CommonInputResult x)
            {
                // Label "sharpness".
                return x.Key.Equals("锐度");
            }

            internal bool Is2DDenoise(CommonInputResult x)
            {
                // Label "2D noise reduction"; the digit and Latin "D" are half-width characters in
                // the label.
                return x.Key.Equals("2D降噪");
            }

            internal bool Is3DDenoise(CommonInputResult x)
            {
                // Label "3D noise reduction"; it differs from the 2D label by one character, so
                // each item matches only its own predicate.
                return x.Key.Equals("3D降噪");
            }

            internal bool IsAllNetworkSetting(CommonInputResult x)
            {
                // Label "all-network setting".
                return x.Key.Equals("全网通设置");
            }

            internal bool IsIpAddress(CommonInputResult x)
            {
                // Label "IP address", with half-width Latin letters.
                return x.Key.Equals("IP地址");
            }

            internal bool IsAudioFile(CommonInputResult x)
            {
                // Exact match on "audio file", so an item keyed "音频文件2" returns false here even
                // though it starts with the same text.
                return x.Key.Equals("音频文件");
            }

            internal bool IsAudioFile2(CommonInputResult x)
            {
                // Matches only the label with the trailing "2"; the plain audio-file item is
                // handled by the predicate above.
                return x.Key.Equals("音频文件2");
            }

            internal bool IsImageParameterFile(CommonInputResult x)
            {
                // Label "image parameter file".
                return x.Key.Equals("图像参数文件");
            }

            internal bool IsFontEffect(CommonInputResult x)
            {
                // Label "font effect".
                return x.Key.Equals("字体效果");
            }

            internal bool IsFontSize(CommonInputResult x)
            {
                // Label "font size".
                return x.Key.Equals("字体大小");
            }

            internal bool IsMinimumMargin(CommonInputResult x)
            {
                // Label "minimum margin".
                return x.Key.Equals("最小边距");
            }

            internal bool IsDateFormat(CommonInputResult x)
            {
                // Label "date format".
                return x.Key.Equals("日期格式");
            }

            internal bool IsTimeFormat(CommonInputResult x)
            {
                // Label "time format".
                return x.Key.Equals("时间格式");
            }

            internal bool IsTimeZone(CommonInputResult x)
            {
                // Label "time zone".
                return x.Key.Equals("时区");
            }

            internal bool IsLanguage(CommonInputResult x)
            {
                // Label "language".
                return x.Key.Equals("语言");
            }

            internal bool IsHumanDetection(CommonInputResult x)
            {
                // Label "human-shape detection".
                return x.Key.Equals("人形检测");
            }
        }

        /// <summary>
        /// 设备连接上下文
        /// </summary>
        private sealed partial class DeviceConnectContext
        {
            /// <summary>
            /// Address of the device being connected to, kept as a string.
            /// </summary>
            public string deviceIp;
            /// <summary>
            /// Form that started the connection, so work done with this context can reach that
            /// InputForm instance.
            /// </summary>
            public InputForm Owner;
        }
    }
}
