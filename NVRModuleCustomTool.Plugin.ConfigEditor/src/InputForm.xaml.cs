using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using NVRModuleCustomTool.Plugin.ConfigEditor.Functions;
using NVRModuleCustomTool.Plugin.ConfigEditor.Model;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace NVRModuleCustomTool.Plugin.ConfigEditor
{
    /// <summary>
    /// InputForm.xaml 的交互逻辑
    /// 定制方案的输入表单：ControlCenter 通过 MagnetID 前缀的消息（UpdateConfigData / CreateBlankConfig / CheckList）驱动它，
    /// 它把表单结果放进 Global.ResultList，检查结果放进 Global.CheckSuccess。
    /// </summary>
    public partial class InputForm : UserControl
    {
        public InputForm()
        {
            InitializeComponent();
        }

        public string MagnetID
        {
            get;
            set;
        }

        /// <summary>
        /// 表单项（新建方案时恢复其默认值）
        /// </summary>
        private List<CommonInputWindowModel> configItems = new List<CommonInputWindowModel>();

        #region 属性

        /// <summary>
        /// 方案名称
        /// </summary>
        public static readonly DependencyProperty SchemeNameProperty =
            DependencyProperty.Register("SchemeName", typeof(string), typeof(InputForm),
                new FrameworkPropertyMetadata(default(string)));

        /// <summary>
        /// 方案名称
        /// </summary>
        public string SchemeName
        {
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
            this.MagnetID = magentId;
            this.DataContext = this;
            Singleton<Global>.Instance.EditStateChanged += Instance_EditStateChanged;
            Singleton<Global>.Instance.CMMessenger.Register<bool>(this, this.MagnetID + "UpdateConfigData", UpdateConfigData);
            Singleton<Global>.Instance.CMMessenger.Register<bool>(this, this.MagnetID + "CheckList", CheckList);
            Singleton<Global>.Instance.CMMessenger.Register<bool>(this, this.MagnetID + "CreateBlankConfig", CreateBlankConfig);

            configItems = InputFormModel.CreateConfigItems();
            commonInputGrid.InitSource(configItems);
            foreach (var model in commonInputGrid.ResultList)
            {
                model.PropertyChanged += ResultListPropertyChanged;
            }
            // ResultList 指向表单的结果，而不是数据源
            Singleton<Global>.Instance.ResultList = commonInputGrid.ResultList;
            Singleton<Global>.Instance.TriggerEditStateChanged();
        }

        #region 状态更新

        private void ResultListPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Singleton<Global>.Instance.Saved = false;
        }

        #endregion

        #region 加载文件、创建空文件功能

        public void UpdateConfigData(bool isload)
        {
            Dispatcher.Invoke(() =>
            {
                foreach (var result in Singleton<Global>.Instance.ResultList)
                {
                    // 方案里没有的项保持原值
                    var originalResult = Singleton<Global>.Instance.UserConfigModel.ConfigModelList.Where(x => x.Key == result.Key).FirstOrDefault();
                    if (originalResult != null)
                    {
                        result.Value = (originalResult.Value ?? string.Empty).Trim();//防止前几位存在空格
                        result.IsEnable = originalResult.IsEnable;
                    }
                }
            });
        }

        public void CreateBlankConfig(bool _)
        {
            Dispatcher.Invoke(() =>
            {
                Singleton<Global>.Instance.UserConfigModel = new UserConfigModel();
                Singleton<Global>.Instance.ResultList.ForEach(x =>
                {
                    x.Value = configItems.First(item => item.Key == x.Key).DefaultValue;
                    x.IsEnable = false;
                });
                Singleton<Global>.Instance.Saved = true;
            });
        }

        #endregion

        /// <summary>
        /// 检查输入
        /// </summary>
        public void CheckList(bool isload)
        {
            Dispatcher.Invoke(() =>
            {
                bool result = commonInputGrid.Check();
                if (!result)
                {
                    StringBuilder logInfo = new StringBuilder();
                    logInfo.Append("\"");
                    foreach (var item in commonInputGrid.ResultList)
                    {
                        if (item.Result == false)//判断由空判false和正则匹配不正确给false
                        {
                            logInfo.Append("【" + item.Key + "】、");
                        }
                    }
                    string log = logInfo.ToString().TrimEnd('、') + "\"字段为空或内容不符合要求。";
                    Singleton<CommonFunctionHelper>.Instance.ClearLog(MagnetID);
                    Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, log, true);
                }
                Singleton<Global>.Instance.CheckSuccess = result;
            });
        }
    }
}
