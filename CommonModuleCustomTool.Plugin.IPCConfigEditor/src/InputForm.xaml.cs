/*
 * A WPF user control that loads two lists of configuration input rows from the license cache, sets
 * each row's file filter, checkbox visibility and column visibility according to its key, and
 * hands them to two input grids. InitSource must be called before the control is used. It renews
 * the Global singleton, subscribes to its edit-state event, makes the control its own DataContext,
 * and registers messenger handlers under tokens built from MagnetID. It then fills the grids on
 * the UI thread. The grids' result lists are published back on the Global singleton, and the
 * value-change handlers clear stale results and check chosen Logo files for size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.UserControls;
using System.Windows.Threading;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using DevExpress.Mvvm;
namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    /// <summary>
    /// InputForm.xaml 的交互逻辑
    /// </summary>
    public partial class InputForm : UserControl
    {
        public InputForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set by InitSource and used as a prefix for messenger tokens; for example, an ID of "A"
        /// registers "AUpdateConfigData", "ACheckList" and "ACreateBlankConfig".
        /// </summary>
        public string MagnetID
        {
            get;
            set;
        }
        /// <summary>
        /// Starts as an empty list and is replaced by the license cache's software configuration
        /// list once the background task in InitSource runs.
        /// </summary>
        private List<CommonInputWindowModel> IpcConfigModel = new List<CommonInputWindowModel>();
        #region 属性

        /// <summary>
        /// 方案名称
        /// </summary>
        public string SchemeName
        {
            // Backed by the dependency property SchemeNameProperty, so bindings see changes made
            // through the setter.
            get
            {
                return (string)GetValue(SchemeNameProperty);
            }
            set
            {
                SetValue(SchemeNameProperty, value);
            }
        }

        /// <summary>
        /// 编辑方案状态改变
        /// </summary>
        private void Instance_EditStateChanged(object sender, string e)
        {
            // The event can arrive off the UI thread, so the dependency-property update is queued
            // on the dispatcher; for example, e = "X" shows "当前方案：X".
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                SchemeName = "当前方案：" + e;
            }));
        }
        #endregion
        /// <summary>
        /// 初始化数据源
        /// </summary>
        /// <param name="magentId"></param>
        public void InitSource(string magentId)
        {
            // The renewal comes before the subscription and the registrations below, so they
            // attach to the instance that Instance returns after renewal.
            Singleton<Functions.Global>.ReNewInstance();
            Singleton<Functions.Global>.Instance.EditStateChanged += Instance_EditStateChanged;
            this.MagnetID = magentId;
            // XAML bindings resolve against this control's own properties, such as SchemeName.
            this.DataContext = this;
            Singleton<Functions.Global>.Instance.CMMessenger.Register<bool>(this, this.MagnetID + "UpdateConfigData", UpdateConfigData);
            Singleton<Functions.Global>.Instance.CMMessenger.Register<bool>(this, this.MagnetID + "CheckList", CheckList);
            Singleton<Functions.Global>.Instance.CMMessenger.Register<bool>(this, this.MagnetID + "CreateBlankConfig", CreateBlankConfig);
            // The license lists are read on a background task, and all grid work is sent back
            // through WPFDispatcherBeginInvoke because WPF controls must be touched on their
            // owning thread.
            Task.Factory.StartNew(() =>
            {
                List<CommonInputWindowModel> CommonInputWindowModel = Singleton<LicenseCache>.Instance.LicenseModel.CommonConfigModel;
                this.WPFDispatcherBeginInvoke(() =>
                {
                    // Every common row gets a visible, unchecked enable checkbox; only the
                    // "Logo文件" row also gets a PNG filter.
                    foreach (var model in CommonInputWindowModel)
                    {
                        switch (model.Key)
                        {
                            case "Logo文件":
                                model.Filter = "图片文件|*.png";
                                break;
                            default:
                                break;
                        }
                        model.EnableCheckBoxVisibility = Visibility.Visible;
                        model.IsChecked = false;
                    }
                    commonInputGrid.InitSource(CommonInputWindowModel);
                    // Handlers go on the grid's ResultList objects that InitSource produced, not
                    // on the input models passed to it.
                    foreach (var model in commonInputGrid.ResultList)
                    {
                        model.PropertyChanged += ResultListPropertyChanged;
                        model.ValueChanged += CommonInputValueChanged;
                        model.IsEnableChanged += CommonInputIsEnableChanged;
                    }
                    // Published so other code holding the Global instance can read the rows'
                    // current results.
                    Singleton<Functions.Global>.Instance.ResultList = commonInputGrid.ResultList;
                    IpcConfigModel = Singleton<LicenseCache>.Instance.LicenseModel.SoftwareCfgModel;
                    // Every software row ends unchecked. The five keys in the first group keep
                    // their other settings, and audio and image-parameter keys only get a file
                    // filter. All remaining keys are handled in the default branch.
                    foreach (var model in IpcConfigModel)
                    {
                        switch (model.Key)
                        {
                            case "最大编码能力":
                            case "灯板类型":
                            case "光敏类型":
                            case "全网通设置":
                            case "车牌模式":
                                break;
                            case "音频文件":
                            case "音频文件2":
                                model.Filter = "音频文件|*.g711";
                                break;
                            case "图像参数文件":
                                model.Filter = "压缩文件|*.zip;*.tar.gz";
                                break;
                            default:
                                // Key is null-checked before Contains. A key such as "区域_1" hides
                                // its checkbox and collapses its column, while "区域1" falls through
                                // to the inner switch's default and keeps a visible checkbox.
                                if (model.Key != null && model.Key.Contains("区域") && model.Key.Contains("_"))
                                {
                                    model.EnableCheckBoxVisibility = Visibility.Hidden;
                                    model.ColumnVisibility = Visibility.Collapsed;
                                }
                                else
                                {
                                    // The listed image-tuning, light-mode, font and prompt-sound
                                    // keys, plus "多语言包" (which also gets a zip filter), hide the
                                    // checkbox and collapse the column.
                                    switch (model.Key)
                                    {
                                        case "亮度":
                                        case "饱和度":
                                        case "对比度":
                                        case "锐度":
                                        case "2D降噪":
                                        case "3D降噪":
                                        case "默认补光灯模式":
                                            model.EnableCheckBoxVisibility = Visibility.Hidden;
                                            model.ColumnVisibility = Visibility.Collapsed;
                                            break;
                                        case "多语言包":
                                            model.Filter = "压缩文件|*.zip";
                                            model.EnableCheckBoxVisibility = Visibility.Hidden;
                                            model.ColumnVisibility = Visibility.Collapsed;
                                            break;
                                        case "OSD字体":
                                        case "WiFi提示音":
                                            model.EnableCheckBoxVisibility = Visibility.Hidden;
                                            model.ColumnVisibility = Visibility.Collapsed;
                                            break;
                                        default:
                                            model.EnableCheckBoxVisibility = Visibility.Visible;
                                            break;
                                    }
                                }
                                break;
                        }
                        model.IsChecked = false;
                    }
                    softwareCfgInputGroupGrid.InitSource(IpcConfigModel);
                    foreach (var model in softwareCfgInputGroupGrid.ResultList)
                    {
                        model.PropertyChanged += SoftwareResultListPropertyChanged;
                        // Text-block-button rows whose key contains "区域" receive the area handlers
                        // first and the general custom handlers after, so both sets run on each
                        // change.
                        if ((model.ControlType == CommonInputWindowControlType.XTextBlockButton && model.Key.Contains("区域")))
                        {
                            model.ValueChanged += OSDArea_ValueChanged;
                            model.IsEnableChanged += OSDArea_IsEnableChanged;
                        }
                        model.ValueChanged += CustomInputValueChanged;
                        model.IsEnableChanged += CustomInputIsEnableChanged;
                    }
                    Singleton<Functions.Global>.Instance.CustomResultList = softwareCfgInputGroupGrid.ResultList;
                });
            });
        }
        /// <summary>
        /// Toggling enable invalidates any earlier result, so a non-null Result is reset to null.
        /// </summary>
        private void CommonInputIsEnableChanged(object sender, GenericEventArgs<Tuple<string, string, bool>> e)
        {
            var model = sender as CommonInputResult;
            if (model.Result != null) model.Result = null;
        }
        /// <summary>
        /// Any value change first clears the stored Result. Logo validation runs only for the
        /// "Logo文件" row, while it is enabled and holding a non-empty path.
        /// </summary>
        private void CommonInputValueChanged(object sender, GenericEventArgs<Tuple<string, string>> e)
        {
            var ResultList = this.commonInputGrid.ResultList;            
            var model = sender as CommonInputResult;
            if (model.Result != null) model.Result = null;
            if (model.Key.Equals("Logo文件") && model.IsEnable == true && !string.IsNullOrEmpty(model.Value))
            {
                // Dimensions are checked only when the first tuple item is true, and width and
                // height are compared as the strings "160" and "40". For example, a 160×50 image
                // fails the height test, so the value is cleared and a tip is shown.
                var moderesult = Singleton<VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.CommonFunctionHelper>.Instance.GetResolution(model.Value);
                if (moderesult.Item1)
                {
                    if (!moderesult.Item2.Equals("160") || !moderesult.Item3.Equals("40"))
                    {
                        model.Value = string.Empty;
                        MessageLightDialog.ShowTip("Logo图片的尺寸必须为：160px*40px！", "提示", MessageBoxButton.OK);
                    }
                }
                // This size check runs after the dimension check whatever its outcome. A reported
                // size above 10 clears the value and shows the 10kb tip; exactly 10 passes.
                var modelresult = Singleton<VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.CommonFunctionHelper>.Instance.GetFileSize(model.Value);
                if (modelresult.Item1)
                {
                    if (modelresult.Item2 > 10)
                    {
                        model.Value = string.Empty;
                        MessageLightDialog.ShowTip("Logo图片的大小不能超过10kb！", "提示", MessageBoxButton.OK);
                    }
                }                           
                
            }
        }
    }
}
