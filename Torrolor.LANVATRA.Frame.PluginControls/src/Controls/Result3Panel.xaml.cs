/*
 * Shows TFtResult3 rows in a grid, and a left-button double-click on a row raises Result3Selected
 * with that row's RESULT_DESC, found by the grid's selected index.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.Models;

namespace Torrolor.LANVATRA.Frame.PluginControls.Controls
{
    /// <summary>
    /// Result3Panel.xaml 的交互逻辑
    /// </summary>
    public partial class Result3Panel : UserControl
    {
        public event EventHandler<string> Result3Selected;
        /// <summary>
        /// The constructor does not bind this list to the grid, so the grid shows nothing until
        /// SetDataSource runs.
        /// </summary>
        private List<TFtResult3> source = new List<TFtResult3>();
        public Result3Panel()
        {
            InitializeComponent();
        }

        public void SetDataSource(List<TFtResult3> dataSource)
        {
            // The list and the grid source are replaced together on the UI thread, after this
            // method returns.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                source = dataSource;
                this.DataGrid.ItemsSource = source;
            }));
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Checking the index against the list's count keeps the source lookup in range.
            if (this.DataGrid.SelectedIndex == -1 || this.DataGrid.SelectedIndex >= source.Count || e.LeftButton != MouseButtonState.Pressed) return;
            var result3 = source[this.DataGrid.SelectedIndex];
            Result3Selected?.Invoke(this, result3.RESULT_DESC);
        }
    }
}
