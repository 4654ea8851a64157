/*
 * Hosts one test-studio document in the docking layout and sets up its per-document services the
 * first time it loads. On that first load, the document's ContentId becomes MagnetID, and a
 * messenger subscription sends "<MagnetID>_InfoShow" strings to the InfoShow text. InitSource then
 * creates the shared GlobalUnit, FunctionHelper and Global objects and registers each one in
 * InjectHelper under that ID. The GlobalInstance and GlobalFunction getters look their object up
 * in InjectHelper on every read, so they only work after InitSource has injected it. Test units
 * reach the same objects through the same ID.
 */
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.Utility;
using FunctionHelper = NVRModuleCustomTool.Plugin.TestStudio.Functions.FunctionHelper;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using NVRModuleCustomTool.Plugin.TestStudio.Functions;
using System.Windows.Threading;
using NVRModuleCustomTool.Plugin.TestStudio.TestUnits;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace NVRModuleCustomTool.Plugin.TestStudio
{
    /// <summary>
    /// MainPanel.xaml 的交互逻辑
    /// </summary>
    public partial class MainPanel : LayoutDocument
    {
        /// <summary>
        /// 当前图版唯一标识
        /// </summary>
        public string MagnetID { get; set; }
        /// <summary>
        /// 全局变量实例
        /// </summary>
        public Global GlobalInstance
        {
            get { return InjectHelper.GetInstance<Global>(MagnetID); }
        }

        public GlobalUnit GlobalFunction
        {
            get { return InjectHelper.GetInstance<GlobalUnit>(MagnetID); }
        }

        /// <summary>
        /// WPF can raise Loaded again when an element re-enters the visual tree; this flag makes
        /// registration and injection run only once.
        /// </summary>
        private Boolean isFirstLoad = true;

        public MainPanel()
        {
            InitializeComponent();
            mainGrid.Loaded += new RoutedEventHandler(MainGrid_Loaded);
        }

        private void MainGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad)
            {
                // ContentId is read here rather than in the constructor, so it must be set by the
                // time the grid loads; every key below is built from it.
                this.MagnetID = ContentId;
                Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<string>(this, this.MagnetID + "_InfoShow", UpdateString);

                InitSource();
                isFirstLoad = false;
            }
        }

        private void Instance_EditStateChanged(object sender, string e)
        {
            this.Dispatcher.BeginInvoke(new Action(delegate
            {
                this.Title = e;
            }));
        }

        private void InitSource()
        {
            GlobalUnit globalUnit = new GlobalUnit(MagnetID);
            InjectHelper.InjectInstance<GlobalUnit>(MagnetID, globalUnit);

            FunctionHelper functionHelper = new FunctionHelper(MagnetID);
            InjectHelper.InjectInstance<FunctionHelper>(MagnetID, functionHelper);

            Global globalIns = new Global(MagnetID);
            InjectHelper.InjectInstance<Global>(MagnetID, globalIns);

            mainGrid.DataContext = this;

            OutputControl.SetMessengerConfig(MagnetID);

            //初始化各个控制模块
            BasicControlCenter.BasicControlInit(MagnetID);

            SystemControlCenter.SysControlInit(MagnetID);

            DebugControlCenter.DebugControlInit(MagnetID);

            // Reads GlobalInstance, so it depends on the Global injection above; the test units
            // later search this same DeviceList by MAC.
            this.DeviceListControl.Init(GlobalInstance.DeviceList);

            // Gives GlobalUnit delegates to the output control's creator methods, so code that
            // holds only the GlobalUnit can create outputs on this panel.
            this.GlobalFunction.CreateBitDataSerialDelgate = this.OutputControl.CreateBitDataSerial;
            this.GlobalFunction.CreateStringSerialDelgate = this.OutputControl.CreateStringSerial;
            this.GlobalFunction.CreateTelnelDelgate = this.OutputControl.CreateTelnel;

            this.OutputControl.ConfoundThePortString = true;

            NVRConfigEditorInputForm.InitSource(MagnetID);

            NVRConfigEditorControlCenter.Init(MagnetID,Orientation.Vertical);
        }

        private void LayoutDocument_Closing(object sender, CancelEventArgs e)
        {

        }

        public void UpdateString(string msg)
        {
            // Invoke blocks the calling thread until the UI thread has set the text, which lets
            // messages sent from worker threads update InfoShow.
            this.Dispatcher.Invoke(delegate
            {
                this.InfoShow.Text = msg;
            });
        }
    }
}
