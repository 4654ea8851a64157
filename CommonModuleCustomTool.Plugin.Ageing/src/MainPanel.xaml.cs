/*
 * Document panel that, on its grid's first load, takes its ContentId as MagnetID, registers for
 * the info channel, and creates and injects the per-panel Global, FunctionHelper and GlobalUnit.
 * InitSource must run before anything reads GlobalInstance or GlobalFunction, because those
 * properties only look up what was injected under the MagnetID. It then initialises the child
 * control centers, gives the device list to the device grid, and passes the output control's
 * serial and telnet factory methods to GlobalUnit.
 */
using DevExpress.Mvvm;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Utility;

namespace CommonModuleCustomTool.Plugin.Ageing
{
    public partial class MainPanel : LayoutDocument
    {
        /// <summary>
        /// Stays null until the first load copies ContentId into it, and every lookup property
        /// depends on it.
        /// </summary>
        public string MagnetID { get; set; }
        public Functions.Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Functions.Global>(this.MagnetID);
            }
        }

        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(this.MagnetID);
            }
        }

        /// <summary>
        /// This guard limits registration and injection to the first Loaded event, because WPF can
        /// raise Loaded more than once.
        /// </summary>
        bool isFirstLoad = true;
        public MainPanel()
        {
            InitializeComponent();
            this.mainGrid.Loaded += MainGrid_Loaded;
        }

        private void MainGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad)
            {
                this.MagnetID = this.ContentId;
                Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<string>(this, this.MagnetID + "_InfoShow",
                   UpdateString);

                InitSource();
                isFirstLoad = false;
            }
        }

        private void Instance_EditStateChanged(object sender, string e)
        {
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                this.Title = e;
            }));
        }

        private void InitSource()
        {
            // GlobalUnit, FunctionHelper and Global are injected before the control centers are
            // initialised and before DeviceListControl.Init reads GlobalInstance.DeviceList.
            var globalFunction = new GlobalUnit(this.MagnetID);
            InjectHelper.InjectInstance<GlobalUnit>(this.MagnetID, globalFunction);

            var functionHelper = new Functions.FunctionHelper(this.MagnetID);
            InjectHelper.InjectInstance<Functions.FunctionHelper>(this.MagnetID, functionHelper);

            var global = new Functions.Global(this.MagnetID);
            InjectHelper.InjectInstance(this.MagnetID, global);

            this.mainGrid.DataContext = this;

            OutputControl.SetMessengerConfig(this.MagnetID);
            this.BasicControlCenter.BasicControlInit(this.MagnetID);
            this.SystemControlCenter.SysControlInit(this.MagnetID);
            this.DebugControlCenter.DebugControlInit(this.MagnetID);
            DeviceListControl.Init(this.GlobalInstance.DeviceList);

            // GlobalFunction resolves the GlobalUnit injected above, so the delegates land on that
            // same object.
            GlobalFunction.CreateBitDataSerialDelgate = this.OutputControl.CreateBitDataSerial;
            GlobalFunction.CreateStringSerialDelgate = this.OutputControl.CreateStringSerial;
            GlobalFunction.CreateTelnelDelgate = this.OutputControl.CreateTelnel;
            this.OutputControl.ConfoundThePortString = true;
        }

        private void LayoutDocument_Closing(object sender, CancelEventArgs e)
        {

        }

        public void UpdateString(string msg)
        {

        }
    }
}
