/*
 * Keeps the two input grids of this control in step with shared state held in Global.Instance. It
 * shows or hides the sub-fields of each OSD area as the area switch changes, and marks the
 * configuration unsaved on any property change. It also copies a loaded user config into the
 * result lists or blanks them, validates both grids and logs the keys that fail, and starts a
 * device connection. The list-touching methods run their work through Dispatcher.Invoke, so they
 * can be called from non-UI threads. The area rules depend on key naming: a key containing "区域"
 * and no "_" names an area switch, and that area's fields carry the switch key plus "_".
 */
using CommonModuleCustomTool.Plugin.IPCConfigEditor.Functions;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Util = Torrolor.LANVATRA.Frame.Utility.Util;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace CommonModuleCustomTool.Plugin.IPCConfigEditor
{
    /// <summary>
    /// InputForm.xaml 的交互逻辑
    /// </summary>
    public partial class InputForm : UserControl
    {
        /// <summary>
        /// Dependency property for SchemeName, whose default is the "no current scheme" text when
        /// nothing sets it.
        /// </summary>
        public static readonly DependencyProperty SchemeNameProperty =
            DependencyProperty.Register("SchemeName", typeof(string), typeof(InputForm), new PropertyMetadata("当前方案：无"));

        #region 区域15特殊处理

        /// <summary>
        /// Handles enable toggles of an area switch, finding its children by the prefix key + "_".
        /// For example, switch "区域15" selects every key containing "区域15_".
        /// </summary>
        private void OSDArea_IsEnableChanged(object sender, GenericEventArgs<Tuple<string, string, bool>> e)
        {
            CommonInputResult commonInputResult = sender as CommonInputResult;
            // An empty value means the switch has no setting yet, so nothing is shown or hidden.
            if (string.IsNullOrEmpty(commonInputResult.Value)) return;
            if (commonInputResult.Key.Contains("区域") && !commonInputResult.Key.Contains("_"))
            {
                List<CommonInputResult> areaResultList = softwareCfgInputGroupGrid.ResultList.Where(x => x.Key.Contains(commonInputResult.Key + "_")).ToList();
                // Children become visible and enabled only when the switch is both enabled and set
                // to "开启". Every other combination hides and disables them.
                if (commonInputResult.IsEnable)
                {
                    if (commonInputResult.Value.Equals("开启"))
                    {
                        areaResultList.ForEach(x => { x.ColumnVisibility = Visibility.Visible; x.IsEnable = true; });
                        // After the children are shown, the value-changed logic is rerun for the
                        // info-type child so the custom-content field matches it. The switch is
                        // passed as sender, so that field copies the switch's visibility and
                        // enable state.
                        var contentType = areaResultList.Where(x => x.Key.Contains("信息类型")).FirstOrDefault();
                        OSDArea_ValueChanged(commonInputResult, new GenericEventArgs<Tuple<string, string>>(new Tuple<string, string>(contentType.Key, contentType.Value)));
                    }
                    else
                        areaResultList.ForEach(x => { x.ColumnVisibility = Visibility.Hidden; x.IsEnable = false; });
                }
                else
                    areaResultList.ForEach(x => { x.ColumnVisibility = Visibility.Hidden; x.IsEnable = false; });
            }
        }

        /// <summary>
        /// Dispatches on the changed key from the event args, not on the sender. The three cases
        /// are area switch, info type and position.
        /// </summary>
        private void OSDArea_ValueChanged(object sender, GenericEventArgs<Tuple<string, string>> e)
        {
            string key = e.Value.Item1;
            string value = e.Value.Item2;
            if (string.IsNullOrEmpty(value)) return;
            var resultList = softwareCfgInputGroupGrid.ResultList;
            var commonInputResult = sender as CommonInputResult;
            if (key.Contains("区域") && !key.Contains("_"))
            {
                List<CommonInputResult> areaResultList = resultList.Where(x => x.Key.Contains(key + "_")).ToList();
                // A "开启" value on a disabled switch matches neither branch and leaves the children
                // as they are. Only "关闭" hides them.
                if (value.Equals("开启") && commonInputResult.IsEnable)
                {
                    areaResultList.ForEach(x => { x.ColumnVisibility = Visibility.Visible; x.IsEnable = true; });
                    var contentType = areaResultList.Where(x => x.Key.Contains("信息类型")).FirstOrDefault();
                    OSDArea_ValueChanged(commonInputResult, new GenericEventArgs<Tuple<string, string>>(new Tuple<string, string>(contentType.Key, contentType.Value)));
                }
                else if (value.Equals("关闭"))
                    areaResultList.ForEach(x => { x.ColumnVisibility = Visibility.Hidden; x.IsEnable = false; });
            }
            else if (key.Contains("信息类型"))
            {
                // The area is the text before the first '_'. For example, "区域15_信息类型" gives
                // "区域15", and the first key containing both that area and "自定义内容" is taken as its
                // custom field.
                string area = key.Split('_')[0];
                var customResult = resultList.Where(x => x.Key.Contains(area) && x.Key.Contains("自定义内容")).FirstOrDefault();
                if (value.Equals("自定义"))
                {
                    // The custom field copies the sender's visibility and enable state. When the
                    // call comes from an area switch, it therefore follows that switch.
                    customResult.ColumnVisibility = commonInputResult.ColumnVisibility;
                    customResult.IsEnable = commonInputResult.IsEnable;
                }
                else
                {
                    customResult.ColumnVisibility = Visibility.Hidden;
                    customResult.IsEnable = false;
                }
            }
            else if (key.Contains("位置"))
            {
                string area = key.Split('_')[0];
                // X and Y are the first keys that contain the area and the letter X or Y
                // respectively.
                var x = resultList.Where(result => result.Key.Contains(area) && result.Key.Contains("X")).FirstOrDefault();
                var y = resultList.Where(result => result.Key.Contains(area) && result.Key.Contains("Y")).FirstOrDefault();
                // Each corner sets a default coordinate and restricts input to one half of 0–99.
                // For example, "右上角" sets X to 99 with "^[5-9]\d$" (50–99) and Y to 0 with a
                // pattern that accepts a single digit or 10–49.
                switch (value)
                {
                    case "左上角":
                        x.Value = "0";
                        x.RegexStr = "^[0-9]$|^[1-4]\\d$";
                        x.Description = "请输入0~49之间的整数";
                        y.Value = "0";
                        y.RegexStr = "^[0-9]$|^[1-4]\\d$";
                        y.Description = "请输入0~49之间的整数";
                        break;
                    case "右上角":
                        x.Value = "99";
                        x.RegexStr = "^[5-9]\\d$";
                        x.Description = "请输入50~99之间的整数";
                        y.Value = "0";
                        y.RegexStr = "^[0-9]$|^[1-4]\\d$";
                        y.Description = "请输入0~49之间的整数";
                        break;
                    case "左下角":
                        x.Value = "0";
                        x.RegexStr = "^[0-9]$|^[1-4]\\d$";
                        x.Description = "请输入0~49之间的整数";
                        y.Value = "99";
                        y.RegexStr = "^[5-9]\\d$";
                        y.Description = "请输入50~99之间的整数";
                        break;
                    case "右下角":
                        x.Value = "99";
                        x.RegexStr = "^[5-9]\\d$";
                        x.Description = "请输入50~99之间的整数";
                        y.Value = "99";
                        y.RegexStr = "^[5-9]\\d$";
                        y.Description = "请输入50~99之间的整数";
                        break;
                    // Any other position value leaves X and Y untouched.
                    default:
                        break;
                }
            }
        }

        #endregion

        #region 状态更新

        /// <summary>
        /// Any property change in the software-config results marks the configuration unsaved.
        /// </summary>
        private void SoftwareResultListPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Global.Instance.Saved = false;
        }

        /// <summary>
        /// Same rule for the common results: any edit clears the saved flag.
        /// </summary>
        private void ResultListPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Global.Instance.Saved = false;
        }

        #endregion


        #region 加载文件、创建空文件功能

        /// <summary>
        /// Copies loaded values into ResultList by exact Key match. Keys without a match keep their
        /// current value and enable state.
        /// </summary>
        public void UpdateConfigData(bool isload)
        {
            Dispatcher.Invoke(() =>
            {
                foreach (var result in Global.Instance.ResultList)
                {
                    var originalResult = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key == result.Key).FirstOrDefault();
                    if (originalResult != null)
                    {
                        // Loaded values are trimmed on both ends before they are shown.
                        result.Value = originalResult.Value.Trim();//防止前几位存在空格
                        result.IsEnable = originalResult.IsEnable;
                    }
                }
                // For custom results, the dropdown is reduced to just the loaded value when
                // enabled, or emptied when disabled. The field is then locked read-only until
                // ConnectedCommand unlocks it.
                foreach (var result in Global.Instance.CustomResultList)
                {
                    var originalResult = Global.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key == result.Key).FirstOrDefault();
                    if (originalResult != null)
                    {
                        result.IsEnable = originalResult.IsEnable;
                        // The lookup uses the same key in the same list, so it finds the result
                        // being iterated or an earlier one with an equal key.
                        var infoType = Global.Instance.CustomResultList.Where(x => x.Key.Equals(originalResult.Key)).FirstOrDefault();
                        if (infoType != null)
                        {
                            if (originalResult.IsEnable)
                            {
                                infoType.Items.Clear();
                                infoType.Items.Add(originalResult.Value);
                                infoType.Value = originalResult.Value;
                            }
                            else
                            {
                                infoType.Items.Clear();
                                infoType.Value = string.Empty;
                            }
                            infoType.IsReadOnly = true;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Replaces the user config with a new empty model and clears the value and enable state of
        /// every result in both lists.
        /// </summary>
        public void CreateBlankConfig(bool _)
        {
            Dispatcher.Invoke(() =>
            {
                Global.Instance.UserConfigModel = new UserConfigModel();
                Global.Instance.ResultList.ForEach(x => { x.Value = string.Empty; x.IsEnable = false; });
                Global.Instance.CustomResultList.ForEach(x => { x.Value = string.Empty; x.IsEnable = false; });
            });
        }

        #endregion

        /// <summary>
        /// 检查输入
        /// </summary>
        public void CheckList(bool isload)
        {
            // Both grids are checked before either result is inspected, so each grid runs its own
            // validation.
            Dispatcher.Invoke(() =>
            {
                bool result = commonInputGrid.Check();
                bool result1 = softwareCfgInputGroupGrid.Check();
                StringBuilder logInfo = new StringBuilder();
                // The message is built as a quoted list. For example, failing keys A and B give
                // "【A】、【B】" between quotes once the trailing "、" is trimmed.
                logInfo.Append("\"");//logInfo 用来显示传进来的teststatus检查失败的项，以便调试
                if (!result)
                {
                    foreach (var item in commonInputGrid.ResultList)
                    {
                        if (item.Result == false)//判断由空判false和正则匹配不正确给false
                        {
                            logInfo.Append("【" + item.Key + "】、");
                        }
                    }
                }
                if (!result1)
                {
                    foreach (var item in softwareCfgInputGroupGrid.ResultList)
                    {
                        if (item.Result == false)//判断由空判false和正则匹配不正确给false
                        {
                            // Grouped results are reported as GroupKey_Key so entries with equal
                            // keys in different groups can be told apart.
                            logInfo.Append("【" + item.GroupKey + "_" + item.Key + "】、");
                        }
                    }
                }
                if (!result || !result1)
                {
                    string log = logInfo.ToString().TrimEnd('、') + "\"字段为空或内容不符合要求。";
                    // The log is cleared first, so only the failures from the latest check remain.
                    // CheckSuccess records the outcome for code reading Global.Instance.
                    Singleton<CommonFunctionHelper>.Instance.ClearLog(MagnetID);
                    Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, log, true);
                    Global.Instance.CheckSuccess = false;
                }
                else
                {
                    Global.Instance.CheckSuccess = true;
                }
            });
        }

        /// <summary>
        /// A new command is built on every get, and it can always execute.
        /// </summary>
        public DelegateCommand ConnectedCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // The loading page is shown before the dialog opens and is hidden again if the
                    // dialog is not confirmed.
                    softwareCfgInputGroupGrid.SetLoadingPage(true);
                    // Custom results are made editable again through a queued UI-thread action,
                    // undoing the read-only lock set when a config is loaded.
                    this.WPFDispatcherBeginInvoke(() =>
                    {
                        foreach (var item in Global.Instance.CustomResultList)
                        {
                            item.IsReadOnly = false;
                        }
                    });
                    // Item1 tells whether the dialog was confirmed. Items 2–4 hold IP, user name
                    // and password.
                    Tuple<bool, string, string, string> deviceInfo = Singleton<FunctionHelper>.Instance.DeviceConnectInfoInputDialog();//从对话框获取屏幕版本IP  用户名  密码信息       and  判断是否点击了确定
                    if (!deviceInfo.Item1)
                    {
                        softwareCfgInputGroupGrid.SetLoadingPage(false);
                        return;
                    }
                    string deviceIp = deviceInfo.Item2;
                    // Credentials are stored in Global.Instance before loading starts, so the
                    // background task and later calls can reach them.
                    Global.Instance.IPAddr = deviceIp;
                    Global.Instance.UserName = deviceInfo.Item3;
                    Global.Instance.Password = deviceInfo.Item4;
                    // 读取设备当前值与能力集，结束时 LoadDeviceSettings 关闭加载页
                    DeviceConnectContext context = new DeviceConnectContext { deviceIp = deviceIp, Owner = this };
                    // Loading runs on a pool thread, so the context is given this control as Owner
                    // to act on the UI.
                    Task.Factory.StartNew(context.LoadDeviceSettings);
                }, () => true);
            }
        }

        #region 日志输出

        /// <summary>
        /// Prefixes the message with an HH:mm:ss timestamp, colors it red for errors and green
        /// otherwise, and sends it to the run output for MagnetID.
        /// </summary>
        private void Output2Log(string msg, bool isError = false)
        {
            AtsOutputModel output = new AtsOutputModel
            {
                Message = DateTime.Now.ToString("HH:mm:ss") + ":" + msg,
                OutputColor = isError == true ? OutputColorType.Red : OutputColorType.Green
            };
            Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, output);
        }

        #endregion
    }
}
