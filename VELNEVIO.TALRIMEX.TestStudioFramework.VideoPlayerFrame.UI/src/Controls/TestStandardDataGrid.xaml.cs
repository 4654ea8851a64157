/*
 * Shows key/value models in a data grid; SetSource replaces the grid's items, and because the
 * collection is observable, later adds and removes show up without another call.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Controls
{
    /// <summary>
    /// TestStandardDataGrid.xaml 的交互逻辑
    /// </summary>
    public partial class TestStandardDataGrid : UserControl
    {
        public TestStandardDataGrid()
        {
            InitializeComponent();
        }

        public void SetSource(ObservableCollection<KeyValueModel> source)
        {
            DataGrid.ItemsSource = source;
        }
    }
}
