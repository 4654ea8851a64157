/*
 * Shows a collection of BaseTestUnit items in a DataGrid declared in XAML. SetItemsSource hands
 * the collection over directly, so later additions to or removals from it appear without another
 * call. Two properties show or hide the start and end columns.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;

namespace Torrolor.LANVATRA.Frame.PluginControls
{
    /// <summary>
    /// TestUnitsGrid.xaml 的交互逻辑
    /// </summary>
    public partial class TestUnitsGrid : UserControl
    {
        public TestUnitsGrid()
        {
            InitializeComponent();
            DataContext = this;
        }

        public void SetItemsSource(ObservableCollection<BaseTestUnit> sources)
        {
            DataGrid.ItemsSource = sources;
        }

        public Visibility TestStartVisibility
        {
            get { return this.TestStartColumn.Visibility; }
            set { this.TestStartColumn.Visibility = value; }
        }

        public Visibility TestEndVisibility
        {
            get { return this.TestEndColumn.Visibility; }
            set { this.TestEndColumn.Visibility = value; }
        }

    }
}
