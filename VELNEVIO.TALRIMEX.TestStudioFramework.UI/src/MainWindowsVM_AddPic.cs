/*
 * Window view model built on the parallel system-init interface that keeps the script box as a
 * uniform grid. ScriptsBoxInit copies the column count, UUT count, default parallel flag, picture
 * boxes and picture-control setting from SysInit into the grid and the base state, and makes the
 * parallel start control visible. Each test unit passed to TestUnitsLayoutAddUUT gets its own pane
 * in the pane group given to the constructor.
 */
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.UserControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Controls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.UI
{
    public class MainWindowsVM_AddPic : BaseMainWindowsVM<IParellelSystemInit>
    {
        private LayoutAnchorablePaneGroup _layoutAnchorablePaneGroup;
        /// <summary>
        /// Held as the concrete grid type because ScriptsBoxInit needs grid-only settings such as
        /// UniformGridColumn, which the base constructor's parameter does not expose here.
        /// </summary>
        private ScriptsUniformGridBox scriptsUniformGridBox;
        public MainWindowsVM_AddPic(ATSOutputControl outputControl,  ScriptsUniformGridBox scriptsBox, VideoPlayerControlCenter controlCenterPanel, LayoutAnchorablePaneGroup layoutAnchorablePaneGroup, string magnetID) :
            base(outputControl, scriptsBox, controlCenterPanel, magnetID)
        {
            _layoutAnchorablePaneGroup = layoutAnchorablePaneGroup;    
            this.scriptsUniformGridBox = scriptsBox;
      
        }


        public override bool CanAutoStart => true;

        public override bool LockParallelTest => false;

        protected override void ScriptsBoxInit()
        {
            // Reads SysInit, so SysInit must already be assigned when this runs; grid contents sit
            // at the top of each cell and stretch across its width.
            scriptsUniformGridBox.UniformGridColumn = this.SysInit.ParellelListColumn;
            scriptsUniformGridBox.ContentVerticalAlignment =System.Windows.VerticalAlignment.Top;
            scriptsUniformGridBox.ContentHorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            InitUUTCount = SysInit.InitUUTCount;
            defaultParallelTestFlag = SysInit.DefaultParallelTestFlag;
            paralleStartVisibility = System.Windows.Visibility.Visible;
            WinformPictureBoxs = SysInit.WinformPictureBoxs;
            this.UsePictureControl = SysInit.UsePictureControl;
        }

        protected override void EndInit()
        {
         

        }

        /// <summary>
        /// One new pane per unit, so units do not share a pane.
        /// </summary>
        protected override void TestUnitsLayoutAddUUT(LayoutAnchorable layoutAnchorable)
        {
            LayoutAnchorablePane layoutAnchorablePane = new LayoutAnchorablePane(layoutAnchorable);
            _layoutAnchorablePaneGroup.Children.Add(layoutAnchorablePane);
        }


    }
}
