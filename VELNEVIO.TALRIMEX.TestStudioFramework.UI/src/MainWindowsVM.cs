/*
 * Supplies the base window view model with the output control, script list, control center and
 * magnet ID, and places each test unit in its own pane inside a shared pane group. It allows auto
 * start, does not lock parallel testing, and leaves script-box setup and end-of-init empty.
 */
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.UserControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Controls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.UI
{
    public class MainWindowsVM : BaseMainWindowsVM<ISystemInit>
    {
        private LayoutAnchorablePaneGroup _layoutAnchorablePaneGroup;
        public MainWindowsVM(ATSOutputControl outputControl, ScriptsListBox scriptsBox, VideoPlayerControlCenter controlCenterPanel, LayoutAnchorablePaneGroup layoutAnchorablePaneGroup, string magnetID) :
            base(outputControl, scriptsBox, controlCenterPanel, magnetID)
        {
            _layoutAnchorablePaneGroup = layoutAnchorablePaneGroup;

        }


        public override bool CanAutoStart => true;

        public override bool LockParallelTest => false;

        protected override void ScriptsBoxInit()
        {
        }

        protected override void EndInit()
        {


        }

        protected override void TestUnitsLayoutAddUUT(LayoutAnchorable layoutAnchorable)
        {
            // Each anchorable gets a fresh pane, so units end up as separate panes in the group
            // rather than sharing one pane.
            LayoutAnchorablePane layoutAnchorablePane = new LayoutAnchorablePane(layoutAnchorable);
            _layoutAnchorablePaneGroup.Children.Add(layoutAnchorablePane);
        }

    }
}
