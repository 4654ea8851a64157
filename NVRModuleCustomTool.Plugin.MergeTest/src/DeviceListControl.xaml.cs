/*
 * Keeps a header "select all" checkbox and the IsChecked flags of the grid's DeviceModel rows in
 * step. Init binds the collection and subscribes to each row's CheckedChanged. Collection changes
 * re-subscribe every row. Toggling the header pushes its state to all rows, and a row change
 * recomputes the header. Each direction detaches the other side's handlers while it writes, so
 * neither retriggers the other.
 */
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NVRModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// DeviceListControl.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceListControl : UserControl
    {
        /// <summary>
        /// Captured in CheckALL_Loaded; while null, row changes leave the header untouched.
        /// </summary>
        private CheckBox checkBoxAll;
        public DeviceListControl()
        {
            InitializeComponent();
        }

        #region CheckBox事件
        private void CheckALL_Checked(object sender, RoutedEventArgs e)
        {
            if (sender == null) return;
            bool? isChecked = (sender as CheckBox).IsChecked;
            var itemSource = DataGrid.ItemsSource as ObservableCollection<DeviceModel>;
            List<DeviceModel> records = itemSource.ToList();

            for (int i = 0; i < records.Count; i++)
            {
                // Detached so each row assignment does not fire Item_CheckedChanged and recompute
                // the header once per row.
                records[i].CheckedChanged -= Item_CheckedChanged;
                records[i].IsChecked = isChecked.Value;
                records[i].CheckedChanged += Item_CheckedChanged;
            }
        }
        #endregion

        public void Init(ObservableCollection<DeviceModel> itemSource)
        {
            this.DataGrid.ItemsSource = itemSource;
            itemSource.CollectionChanged += ItemSource_CollectionChanged;
            foreach (var item in itemSource)
            {
                item.CheckedChanged += Item_CheckedChanged;
            }
        }

        private void ItemSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            List<DeviceModel> records = (DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList();

            for (int i = 0; i < records.Count; i++)
            {
                // Removing before adding leaves existing rows with one subscription while newly
                // added rows gain theirs.
                records[i].CheckedChanged -= Item_CheckedChanged;
                records[i].CheckedChanged += Item_CheckedChanged;
            }
        }

        private void Item_CheckedChanged(object sender, bool e)
        {
            // Starts true and ANDs every row, so an empty list counts as all checked; rows
            // true,false give false.
            bool isChecked = true;
            List<DeviceModel> records = (DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList();
            for (int i = 0; i < records.Count; i++)
            {
                isChecked = isChecked && records[i].IsChecked;
            }

            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (checkBoxAll == null) return;
                // Detached so setting IsChecked does not run CheckALL_Checked and rewrite every
                // row.
                checkBoxAll.Checked -= CheckALL_Checked;
                checkBoxAll.Unchecked -= CheckALL_Checked;
                checkBoxAll.IsChecked = isChecked;
                checkBoxAll.Checked += CheckALL_Checked;
                checkBoxAll.Unchecked += CheckALL_Checked;
            }));
        }

        private void CheckALL_Loaded(object sender, RoutedEventArgs e)
        {
            checkBoxAll = sender as CheckBox;
        }
    }
}
