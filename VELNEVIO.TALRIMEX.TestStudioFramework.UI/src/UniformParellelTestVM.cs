/*
 * View model for the uniform parallel panel: it puts every test unit into one shared anchorable
 * pane and sets up a uniform script grid from SysInit. Auto start is off and parallel testing is
 * locked. At the end of init, when the full unit count is loaded in default parallel vertical mode
 * and fills whole grid rows, it reorders the grid so units are read down columns instead of across
 * rows.
 */
using System.Collections.Generic;
using System.Windows;
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.UserControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Controls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.UI
{
    /// <summary>
    /// 分割版本优化：借助AvalonDock界面可由用户自行调整串并和控制界面等大小的功能，进而对整个界面bug进行优化，以达到最终的美观的目的
    /// </summary>
    public class UniformParellelTestVM : BaseMainWindowsVM<IParellelSystemInit>
    {
        private ScriptsUniformGridBox scriptsUniformGridBox;
        /// <summary>
        /// A single pane, not a pane group, so all units are added as anchorables into one pane.
        /// </summary>
        private LayoutAnchorablePane _layoutAnchorablePane;
 
        public UniformParellelTestVM(ATSOutputControl outputControl,  ScriptsUniformGridBox scriptsBox, VideoPlayerControlCenter controlCenterPanel, LayoutAnchorablePane layoutAnchorablePane, string magnetID) :
            base(outputControl, scriptsBox, controlCenterPanel, magnetID)
        {
            this.scriptsUniformGridBox = scriptsBox;
            _layoutAnchorablePane = layoutAnchorablePane; 
        }

        public override bool CanAutoStart => false;

        public override bool LockParallelTest => true;

        /// <summary>
        /// SysInit must be set before this runs; unlike the top-aligned AddPic variant, grid
        /// contents stretch both ways to fill each cell.
        /// </summary>
        protected override void ScriptsBoxInit()
        {
            scriptsUniformGridBox.UniformGridColumn = this.SysInit.ParellelListColumn;
            scriptsUniformGridBox.ContentVerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            scriptsUniformGridBox.ContentHorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            InitUUTCount = SysInit.InitUUTCount;
            defaultParallelTestFlag = SysInit.DefaultParallelTestFlag;
            paralleStartVisibility = Visibility.Visible;
            WinformPictureBoxs = SysInit.WinformPictureBoxs;
            this.UsePictureControl = SysInit.UsePictureControl;
  
        }

        /// <summary>
        /// The anchorable goes straight into the shared pane, with no new pane created per unit.
        /// </summary>
        protected override void TestUnitsLayoutAddUUT(LayoutAnchorable layoutAnchorable)
        {
            _layoutAnchorablePane.Children.Add(layoutAnchorable);
        }

        /// <summary>
        /// Reordering only happens when InitUUTCount equals MaxUUTCount, the default parallel flag
        /// is set, the layout is not horizontal, and the count divides evenly by the column count,
        /// so every row is full.
        /// </summary>
        protected override void EndInit()
        {
            //默认为垂直方向则产品放在一起，默认为水平方向则产品以错开方式放在一起            
            if (InitUUTCount == MaxUUTCount && SysInit.DefaultParallelTestFlag && !SysInit.IsHorizontal && (InitUUTCount % SysInit.ParellelListColumn == 0))
            {
                // uutLen is the column count and tmpYLen the row count.
                int uutLen = SysInit.ParellelListColumn;
                int tmpYLen = InitUUTCount / SysInit.ParellelListColumn;
                List<int> newOrder = new List<int>();
                for (int i = 0; i<tmpYLen; i++)
                {
                    for (int j = 0; j<uutLen; j++)
                    {                        
                        // Example: 6 units in 3 columns gives 2 rows, and newOrder becomes
                        // 0,2,4,1,3,5, so each column holds consecutive units (0 and 1, 2 and 3, 4
                        // and 5).
                        int oldIndex = i + tmpYLen * j;
                        newOrder.Add(oldIndex);
                    }
                }

                // The list gives the old indices in their new order, one entry per unit.
                scriptsUniformGridBox.Reorder(newOrder);
            }
        }



    }
}
