/*
 * A docked document that loads a video-player plugin, wires that plugin to its child controls and
 * toggles its panes. On the first Loaded event, InitBL loads the plugin assembly and stores an
 * IVideoPlayerInit instance in the shared UIDataCenter singleton. InitSource then reads that
 * instance, so InitBL must run first. Messenger tokens carry MagnetID, so edit-state and
 * full-screen messages reach only this document. When the plugin approves closing, the handlers
 * are unregistered and the plugin is disposed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using Microsoft.Win32;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Controls;
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using Torrolor.LANVATRA.Frame.AvalonDock;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI
{
    /// <summary>
    /// MainPanel.xaml 的交互逻辑
    /// </summary>
    public partial class MainPanel : LayoutDocument
    {
        public MainPanel()
        {
            InitializeComponent();
            // With the layout unlocked, the user can still move and re-dock the panes.
            dockingManager.Layout.LockLayout = false;
            // Every close request on the float panel is cancelled, so that pane stays part of the
            // layout.
            floatPanel.Closing += (closingSender, closingEvent) =>
            {
                closingEvent.Cancel = true;
            };
        }

        /// <summary>
        /// Defaults to true, so the breakdown of test actions is shown unless a binding or caller
        /// sets it to false.
        /// </summary>
        public static readonly DependencyProperty ControlIsVisibleProperty = DependencyProperty.Register("ControlIsVisible",
           typeof(bool), typeof(MainPanel), new PropertyMetadata(true));

        /// <summary>
        /// Because it is the ContentId, each open document gets its own message tokens and its own
        /// plugin initialisation ID.
        /// </summary>
        public string MagnetID => this.ContentId;

        /// <summary>
        /// 是否显示测试分解动作
        /// </summary>
        public bool ControlIsVisible
        {
            get { return (bool)GetValue(ControlIsVisibleProperty); }
            set { this.SetValue(ControlIsVisibleProperty, value); }
        }

        private void WinformPictureBox_PictureBoxClick(object sender, EventArgs e)
        {
            // Clicking the picture box toggles the player control pane on and off.
            this.VideoPlayerControlCenterLayout.IsVisible = !this.VideoPlayerControlCenterLayout.IsVisible;
        }

        public ObservableCollection<BaseTestUnit> TestUnits = new ObservableCollection<BaseTestUnit>();

        /// <summary>
        /// Loaded can fire more than once, for example when the document is shown again, so this
        /// flag keeps the plugin from loading twice.
        /// </summary>
        private bool isFirst = true;

        public void InitBL()
        {
            // The plugin file path is the user plugin directory constant followed by Params.
            string PluginPath = PathConstants.UserPluginsPath + Params;
            Assembly assembly = Assembly.LoadFile(PluginPath);
            //检查程序集的有效性  
            Singleton<AssemblyHelper>.Instance.CheckPublicKeyTokenAndThrowEx(assembly);
            // FirstOrDefault picks the first concrete class that implements IVideoPlayerInit; any
            // further matches are ignored.
            Type type = assembly.GetTypes().Where(w => !w.IsAbstract && !w.IsInterface && typeof(IVideoPlayerInit).IsAssignableFrom(w)).FirstOrDefault();
            // The instance goes into the shared singleton, and every later step in this class
            // reads it from there.
            Singleton<UIDataCenter>.Instance.VideoPlayerInit = Activator.CreateInstance(type) as IVideoPlayerInit;
        }

        /// <summary>
        /// 加载
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (isFirst)
            {
                InitBL();
                InitSource();
                isFirst = false;
            }
        }

        /// <summary>
        /// 对数据源的初始化
        /// </summary>
        private void InitSource()
        {
            // The focus and ID are set on both singletons before the plugin's Init, which receives
            // the same ID.
            Singleton<DataContext>.Instance.FocusWindow = MagnetID;
            Singleton<UIDataCenter>.Instance.MagnetID = MagnetID;
            this.OutputControl.SetMessengerConfig(MagnetID);
            this.OutputControl.ConfoundThePortString = true;

            Singleton<UIDataCenter>.Instance.VideoPlayerInit.Init(MagnetID);
            // The plugin gets the control center's RaiseCanExecuteChanged, so it can refresh the
            // button states itself.
            Singleton<UIDataCenter>.Instance.VideoPlayerInit.RaiseButtonsCanExecute = this.VideoPlayerControlCenter.RaiseCanExecuteChanged;

            // The plugin's visibility flags set the panes' starting state; SetScreenMax checks the
            // same flags again later.
            this.TestStandardLayout.IsVisible = Singleton<UIDataCenter>.Instance.VideoPlayerInit.TipControlVisibility;
            this.FunctionControlCenterLayout.IsVisible = Singleton<UIDataCenter>.Instance.VideoPlayerInit.FunctionControlVisibility;
            this.UnitListControlLayout.IsVisible = Singleton<UIDataCenter>.Instance.VideoPlayerInit.UnitListControlVisibility;

            // From here on, data flows from the plugin into the grid and the unit list through
            // these delegates, not through bindings.
            Singleton<UIDataCenter>.Instance.VideoPlayerInit.SetSource = this.TestStandardDataGrid.SetSource;
            Singleton<UIDataCenter>.Instance.VideoPlayerInit.MianPanelInit(this.OutputControl, this.UnitListControlPanel.SetTestUnitSource);

            // The main grid starts bound to the plugin's data source;
            // VideoSwitchGrid_SourceChangedEvent later swaps in the selected unit's view model.
            this.mainGrid.DataContext = Singleton<UIDataCenter>.Instance.VideoPlayerInit.ManPanelDataSource;
            this.VideoSwitchGrid.SetSource(Singleton<UIDataCenter>.Instance.VideoPlayerInit.VideoSwitchGridSource);
            this.VideoSwitchGrid.FloatPictureChangeEvent += VideoSwitchGrid_FloatPictureChangeEvent;
            this.VideoSwitchGrid.SourceChangedEvent += VideoSwitchGrid_SourceChangedEvent;
            // Tokens such as "EditStateChanged_" plus MagnetID keep messages for one document from
            // reaching another.
            Messenger.Default.Register<string>(this, $"EditStateChanged_{MagnetID}", EditStateChanged);

            Messenger.Default.Register<string>(this, $"ScreenMax_{MagnetID}", SetScreenMax);
            this.VideoPlayerControlCenter.Init(
                Singleton<UIDataCenter>.Instance.VideoPlayerInit.LogButtonVisibility,
                Singleton<UIDataCenter>.Instance.VideoPlayerInit.SysInitButtonVisibility,
                Singleton<UIDataCenter>.Instance.VideoPlayerInit.SysInitCommand,
                Singleton<UIDataCenter>.Instance.VideoPlayerInit.InitTPSControlPanelButtons());
        }

        /// <summary>
        /// 分屏选择发生变化
        /// </summary>
        private void VideoSwitchGrid_SourceChangedEvent(object sender, object e)
        {
            this.WPFDispatcherInvoke(new Action(() =>
            {
                // Arguments that are not a VideoPlayeTestBasicVM are ignored, and the current view
                // stays as it is.
                var testUnit = e as VideoPlayeTestBasicVM;
                if (testUnit != null)
                {
                    this.mainGrid.DataContext = testUnit;
                    // The float panel title shows the selected UUT ID and a hint about the
                    // full-screen key.
                    this.floatPanel.Title = $"UUT{testUnit.UUTID}——按【小键盘0】开启或取消全屏";
                    this.UnitListControlPanel.ResetTestUnitSource(testUnit.TestUnits);
                }
            }));
        }

        /// <summary>
        /// 浮动状态改变
        /// </summary>
        private void VideoSwitchGrid_FloatPictureChangeEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 最大化设置
        /// </summary>
        private void SetScreenMax(string magnetID)
        {
            // Each message toggles the panes, so two messages bring back the first layout. A pane
            // the plugin's flag disables is forced hidden, so going full screen never reveals it.
            if (Singleton<UIDataCenter>.Instance.VideoPlayerInit.TipControlVisibility)
                this.TestStandardLayout.IsVisible = !this.TestStandardLayout.IsVisible;
            else
                this.TestStandardLayout.IsVisible = false;

            // The output pane toggles every time, no matter what the plugin's flags say.
            this.OutputControlLayout.IsVisible = !this.OutputControlLayout.IsVisible;

            if (Singleton<UIDataCenter>.Instance.VideoPlayerInit.FunctionControlVisibility)
            {
                // The function and test control panes toggle together, so they always change in
                // step.
                this.FunctionControlCenterLayout.IsVisible = !this.FunctionControlCenterLayout.IsVisible;
                this.TestControlCenterLayout.IsVisible = !this.TestControlCenterLayout.IsVisible;
            }
            else
            {
                this.FunctionControlCenterLayout.IsVisible = false;
                this.TestControlCenterLayout.IsVisible = false;
            }

            this.VideoPlayerControlCenterLayout.IsVisible = !this.VideoPlayerControlCenterLayout.IsVisible;
            this.UnitListControlLayout.IsVisible = !this.UnitListControlLayout.IsVisible;
        }

        /// <summary>
        /// 编辑状态改变，修改标题
        /// </summary>
        private void EditStateChanged(string title)
        {
            // BeginInvoke queues the title change on the UI thread without making the sender wait.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Title = title;
            }));
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        private void LayoutDocument_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A null plugin makes the comparison false, so cleanup is skipped. Otherwise the
            // plugin gets the dispatcher and the event args, and only a true result leads to
            // unregistering and disposal.
            bool isTrue = Singleton<UIDataCenter>.Instance.VideoPlayerInit?.LayoutDocumentClosing(this.Dispatcher, e) == true;
            if (isTrue)
            {
                Messenger.Default.Unregister(this);
                Singleton<UIDataCenter>.Instance.VideoPlayerInit?.DisposeFunc();
            }
        }
    }

}
