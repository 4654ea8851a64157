/*
 * Shows TFtResult2 rows in a grid, and a left-button double-click on a row raises Result2Selected
 * with that row's RESULT2_ID, read from the list by the grid's selected index.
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
    /// Result2Panel.xaml 的交互逻辑
    /// </summary>
    public partial class Result2Panel : UserControl
    {
        public event EventHandler<string> Result2Selected;
        private List<TFtResult2> source = new List<TFtResult2>();
        public Result2Panel()
        {
            InitializeComponent();
            // Binds the initial empty list, so the grid starts with no rows.
            this.DataGrid.ItemsSource = source;
        }

        public void SetDataSource(List<TFtResult2> dataSource)
        {
            // The swap is queued to the UI thread, so other threads may call this, and it takes
            // effect only after this method returns.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                source = dataSource;
                this.DataGrid.ItemsSource = source;
            }));
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Checking the index against the list's count keeps source[...] below from throwing.
            if(this.DataGrid.SelectedIndex == -1 || this.DataGrid.SelectedIndex >= source.Count || e.LeftButton != MouseButtonState.Pressed) return;
            var result2 = source[this.DataGrid.SelectedIndex];
            Result2Selected?.Invoke(this, result2.RESULT2_ID);
        }
    }
}
