/*
 * Code-behind for a plugin panel that, on the first load of its grid, takes ContentId as MagnetID,
 * registers for string messages under that ID and builds the panel's services. Each helper
 * (Global, CacheHelper, GlobalUnit, FunctionHelper, FileSyncHelper) is injected into InjectHelper
 * under MagnetID, so every panel keeps its own instances. GlobalInstance and GlobalFunction look
 * these instances up again on each read. They only refer to this panel's objects after InitSource
 * has run. The output, control-center and config-editor controls are then initialised with the
 * same ID.
 */
using DevExpress.Mvvm;
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Utility;
using FunctionHelper = NVRModuleCustomTool.Plugin.MergeTest.Functions.FunctionHelper;

namespace NVRModuleCustomTool.Plugin.MergeTest
{
    public partial class MainPanel
    {
        /// <summary>
        /// 测试仪磁贴ID
        /// </summary>
        public string MagnetID { get; set; }
        
        /// <summary>
        /// Looked up anew on every read, so it only refers to this panel's Global after InitSource
        /// has injected one under the current MagnetID.
        /// </summary>
        public Global GlobalInstance
        {
            get { return InjectHelper.GetInstance<Global>(MagnetID); }
        }
        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(MagnetID);
            }
        }

        /// <summary>
        /// 是否第一次加载
        /// </summary>
        private bool isFirstLoad = true;

        public MainPanel()
        {
            InitializeComponent();
            // Setup waits for Loaded because MagnetID is taken from ContentId inside the handler,
            // not in the constructor.
            this.mainGrid.Loaded += MainGrid_Loaded;
        }
        
        /// <summary>
        /// 视图加载后 关联相关数据
        /// </summary>
        private void MainGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded more than once for the same element; the flag keeps the
            // messenger registration and the injections from being repeated.
            if (isFirstLoad)
            {
                this.MagnetID = ContentId;               
                // Messages sent under the token "<MagnetID>_InfoShow" go to UpdateString. MagnetID
                // must be assigned first, or the token is built from the previous value.
                Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<string>(
                    this, MagnetID + "_InfoShow", UpdateString);
                InitSource();
                isFirstLoad = false;
            }           
        }
        private void Instance_EditStateChanged(object sender, string e)
        {
            // BeginInvoke queues the title change on the UI thread without blocking, so the event
            // may come from any thread.
            Dispatcher.BeginInvoke(new Action((() => 
            {
                Title = e;
            })));
        }



        /// <summary>
        /// 初始化控件和数据
        /// </summary>
        private void InitSource()
        {
            //Global 注入
            var gobal = new Global(this.MagnetID);
            // Global must be injected before later steps read it through GlobalInstance, such as
            // DeviceListControl.Init below.
            InjectHelper.InjectInstance<Global>(this.MagnetID, gobal);

            //缓存 注入
            var cacheHelper = new CacheHelper(this.MagnetID);
            InjectHelper.InjectInstance(this.MagnetID, cacheHelper);
            // Fills the cache with system configuration right after the helper is registered under
            // this panel's ID.
            cacheHelper.GetSystemConfigCache();

            var global = new GlobalUnit(this.MagnetID);
            InjectHelper.InjectInstance(this.MagnetID, global);

            //辅助类 注入
            var functionHelper = new FunctionHelper(this.MagnetID);
            InjectHelper.InjectInstance(this.MagnetID, functionHelper);

            //辅助类 注入
            var fileHelper = new FileSyncHelper(this.MagnetID);
            InjectHelper.InjectInstance(this.MagnetID, fileHelper);

            // Bindings inside mainGrid resolve against this panel, including GlobalInstance and
            // GlobalFunction.
            mainGrid.DataContext = this;

            //输出控件初始化
            OutputControl.SetMessengerConfig(MagnetID);

            //初始化工具按钮
            BasicControlCenter.BasicControlInit(MagnetID);

            //初始化系统管理工具按钮
            SystemControlCenter.SysControlInit(MagnetID);

            //初始化调试工具
            DebugControlCenter.DebugControlInit(MagnetID);

            //设备列表控件
            this.DeviceListControl.Init(GlobalInstance.DeviceList);

            // Gives the shared GlobalUnit the output control's creators for bit-data serial,
            // string serial and telnet outputs, so code that only holds GlobalUnit can open them
            // in this panel. GlobalUnit must already be injected.
            GlobalFunction.CreateBitDataSerialDelgate = this.OutputControl.CreateBitDataSerial;
            GlobalFunction.CreateStringSerialDelgate = this.OutputControl.CreateStringSerial;
            GlobalFunction.CreateTelnelDelgate = this.OutputControl.CreateTelnel;

            OutputControl.ConfoundThePortString = true;

            //配置可视化工具控件
            NVRConfigEditorInputForm.InitSource(MagnetID);

            NVRConfigEditorControlCenter.Init(MagnetID, Orientation.Vertical);
        }
        
        private void LayoutDocument_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            
        }

        public void UpdateString(string msg)
        {

        }
    }
}
