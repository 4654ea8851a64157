/*
 * Sets up the document panel the first time its grid loads. The panel's ContentId becomes the
 * MagnetID. That MagnetID keys both the messenger registration and the GlobalUnit, FunctionHelper
 * and Global instances stored through InjectHelper, and other classes look those instances up with
 * the same key. After the instances are stored, the panel initialises the output and
 * control-centre views and hands OutputControl's connection factories to GlobalUnit. It then loads
 * the license, which decides whether the config editor or the device list layout is shown.
 */
using CommonModuleCustomTool.Plugin.IPCConfigEditor;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using FunctionHelper = CommonModuleCustomTool.Plugin.IPCTestStudio.Functions.FunctionHelper;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.Utility;
using System.Windows;
using System.Windows.Threading;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio
{
    /// <summary>
    /// MainPanel.xaml 的交互逻辑
    /// </summary>
    public partial class MainPanel : LayoutDocument
    {
        /// <summary>
        /// Set from ContentId on first load, so the GlobalInstance and GlobalFunction getters
        /// return nothing useful before MainGrid_Loaded has run.
        /// </summary>
        public string MagnetID { get; set; }

        public Global GlobalInstance
        {
            get
            {
                // Resolved on every access rather than cached; it depends on InitSource having
                // injected a Global under the current MagnetID.
                return InjectHelper.GetInstance<Global>(this.MagnetID);
            }
        }

        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(this.MagnetID);
            }
        }

        public MainPanel()
        {
            InitializeComponent();
            // Setup is deferred to Loaded because ContentId is read there, not in the constructor.
            this.mainGrid.Loaded += MainGrid_Loaded;
        }
        /// <summary>
        /// WPF can raise Loaded more than once for the same element, for example when a docked
        /// document is re-hosted. This flag keeps registration and instance creation to a single
        /// run.
        /// </summary>
        bool isFirstLoad = true;
        private void MainGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.isFirstLoad)
            {
                this.MagnetID = ContentId;
                // The token includes MagnetID, so with two panels open each receives only
                // "{MagnetID}_InfoShow" messages addressed to it.
                Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<string>(this, string.Format("{0}_InfoShow", this.MagnetID), this.UpdateString);//每次载入的时候使用MagnetID区分接收消息
                // Hidden by default and made visible again only in the license-failure branch
                // below.
                DeviceListControlLayout.IsVisible = false;
                InitSource();
                this.isFirstLoad = false;
            }
        }

        private void Instance_EditStateChanged(object sender, string e)
        {
            // BeginInvoke queues the title change on the panel's UI thread and returns without
            // waiting for it.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                this.Title = e;
            }));
        }

        private void InitSource()
        {
            GlobalUnit gInstance = new GlobalUnit(MagnetID);
            InjectHelper.InjectInstance<GlobalUnit>(MagnetID, gInstance);
            FunctionHelper helperInstance = new FunctionHelper(MagnetID);
            InjectHelper.InjectInstance<FunctionHelper>(MagnetID, helperInstance);
            Global instance = new Global(MagnetID);
            InjectHelper.InjectInstance<Global>(MagnetID, instance);

            mainGrid.DataContext = this;
            //先初始化OutputControl
            OutputControl.SetMessengerConfig(this.MagnetID);
            //把主界面的控制中心都初始化
            SystemControlCenter.BasicControlInit(MagnetID);
            SystemControlCenter.SysControlInit(MagnetID);
            SystemControlCenter.DebugControlInit(MagnetID);
            SystemControlCenter.LabelPrintControlInit(MagnetID);
            // The device list control is bound to the list held by the Global instance created
            // just above.
            DeviceList.Init(GlobalInstance.DeviceList);

            // OutputControl's creation methods are stored on the shared GlobalUnit so code that
            // reaches GlobalUnit by MagnetID can open connections through this panel's output
            // control.
            this.GlobalFunction.CreateBitDataSerialDelgate = OutputControl.CreateBitDataSerial;
            this.GlobalFunction.CreateStringSerialDelgate = OutputControl.CreateStringSerial;
            this.GlobalFunction.CreateTelnelDelgate = OutputControl.CreateTelnel;

            OutputControl.ConfoundThePortString = true;

            #region 激活检查License
            // The returned tuple carries a success flag in Item1 and a message in Item2; the
            // message is logged in both branches.
            var token = Singleton<LicenseCache>.Instance.LoadLicense(Singleton<LicenseCache>.Instance.LicensePath);
            if (token.Item1)
            {
                // Read before the config editor is initialised, and each returned line is logged
                // after the success message.
                List<string> licenseMsgs = Singleton<LicenseCache>.Instance.FreshInputWindowModel();
                IPCConfigEditorInputForm.InitSource(MagnetID);
                IPCConfigEditorControlCenter.Init(MagnetID, System.Windows.Controls.Orientation.Vertical);

                Output2Log(token.Item2, OutputColorType.SUCCESS);
                foreach (string str in licenseMsgs)
                {
                    Output2Log(str, OutputColorType.NORMAL);
                }
            }
            else
            {
                // On failure the custom area is hidden and the device list is shown instead, but
                // setup is not aborted.
                CustomGrid.IsVisible = false;
                DeviceListControlLayout.IsVisible = true;
                Output2Log(token.Item2, OutputColorType.NORMAL);
                //这里不退出，界面还是要能显示
            }
            #endregion
        }

        private void Output2Log(string msg, OutputColorType outputColor)
        {
            OutputControl.OutputToRun(msg, outputColor);
        }

        private void LayoutDocument_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        #region Internal

        public void UpdateString(string msg)
        {

        }
        #endregion
    }
}
