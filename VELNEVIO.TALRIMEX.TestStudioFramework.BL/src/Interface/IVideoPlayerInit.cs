using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Mvvm.Native;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.UserControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Interface
{
    /// <summary>
    /// 视频播放测试框架（VideoPlayerFrame.UI.MainPanel）加载的TPS入口：由插件DLL中第一个实现本接口的类型创建
    /// </summary>
    public interface IVideoPlayerInit
    {
        /// <summary>
        /// 初始化（MagnetID）
        /// </summary>
        void Init(string magnetID);

        /// <summary>
        /// 主界面初始化：输出控件，测试项列表的设置方法
        /// </summary>
        void MianPanelInit(ATSOutputControl atsOutputControl, Action<ObservableCollection<VideoPlayerBaseTestUnit>> SetTestUnitSource);

        /// <summary>
        /// 刷新按钮可用状态（由框架给出）
        /// </summary>
        Action RaiseButtonsCanExecute { get; set; }

        /// <summary>
        /// 测试标准的设置方法（由框架给出）
        /// </summary>
        Action<ObservableCollection<KeyValueModel>> SetSource { get; set; }

        /// <summary>
        /// 测试标准、功能区、测试项列表三个面板是否显示
        /// </summary>
        bool TipControlVisibility { get; }

        /// <summary>
        /// Like TipControlVisibility, true shows the panel. These three are bool, while the buttons
        /// below take a WPF Visibility.
        /// </summary>
        bool FunctionControlVisibility { get; }

        bool UnitListControlVisibility { get; }

        Visibility LogButtonVisibility { get; }

        Visibility SysInitButtonVisibility { get; }

        IDelegateCommand SysInitCommand { get; }

        /// <summary>
        /// 主区域数据源（当前显示的UUT）
        /// </summary>
        object ManPanelDataSource { get; }

        /// <summary>
        /// 视频分屏数据源
        /// </summary>
        ControlItemBase VideoSwitchGridSource { get; set; }

        /// <summary>
        /// Control-panel buttons supplied by the TPS, as in ISystemInit.
        /// </summary>
        List<PictrueButton> InitTPSControlPanelButtons();

        /// <summary>
        /// 文档关闭前：返回 true 时关闭
        /// </summary>
        bool LayoutDocumentClosing(Dispatcher dispatcher, CancelEventArgs e);

        void DisposeFunc();
    }
}
