/*
 * A panel that shows one test unit through data binding and passes its modify button's visibility
 * and command straight through as properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Common;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Controls
{
    /// <summary>
    /// TestUnitResultPanel.xaml 的交互逻辑
    /// </summary>
    public partial class TestUnitResultPanel : UserControl
    {
        public TestUnitResultPanel()
        {
            InitializeComponent();
        }

        public TestUnitResultPanel(BaseTestUnit testUnit)
        {
            InitializeComponent();
            // The unit becomes the grid's DataContext, so the markup's bindings read from it; the
            // parameterless constructor leaves it unset.
            this.grid.DataContext = testUnit;
        }

        public Visibility ModifyVisibility
        {
            // These properties store nothing themselves: they read from and write to the button
            // directly.
            set { this.btnModify.Visibility = value; }
            get { return this.btnModify.Visibility; }
        }

        public ICommand ModifyCommand
        {
            set { this.btnModify.Command = value; }
            get { return this.btnModify.Command; }
        }
    }

}
