/*
 * Keeps a DataGrid's "select all" header checkbox in step with the IsChecked flags of the
 * DeviceModel rows given to Init. Toggling the header writes its state to every row, and any row
 * change recomputes whether all rows are checked and writes that back to the header. Each
 * direction detaches the opposite handler while writing, so the two updates don't trigger each
 * other.
 */
using NVRModuleCustomTool.Plugin.TestStudio.Model;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NVRModuleCustomTool.Plugin.TestStudio
{
    /// <summary>
    /// DeviceListControl.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceListControl : UserControl
    {
        public DeviceListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by CheckALL_Loaded when the header checkbox loads; while null, row changes don't
        /// reach the header.
        /// </summary>
        CheckBox checkBoxAll = null;

        private void CheckALL_Checked(object sender, RoutedEventArgs e)
        {
            if (sender == null) return;
            bool? isChecked = (sender as CheckBox).IsChecked;
            var Items = ((DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList());
            for (int i = 0; i < Items.Count; i++)
            {
                // Detached while writing so that setting each row doesn't recompute the header
                // once per row.
                Items[i].CheckedChanged -= Item_CheckedChanged;
                Items[i].IsChecked = isChecked.Value;
                Items[i].CheckedChanged += Item_CheckedChanged;
            }
        }

        public void Init(ObservableCollection<DeviceModel> itemSource)
        {
            DataGrid.ItemsSource = itemSource;
            itemSource.CollectionChanged += ItemSource_CollectionChanged;
            foreach (var item in itemSource)
            {
                item.CheckedChanged += Item_CheckedChanged;
            }
        }

        private void ItemSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var Items = ((DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList());
            for (int i = 0; i < Items.Count; i++)
            {
                // Removing before adding leaves exactly one subscription per item, including newly
                // added ones.
                Items[i].CheckedChanged -= Item_CheckedChanged;
                Items[i].CheckedChanged += Item_CheckedChanged;
            }
        }

        private void Item_CheckedChanged(object sender, bool e)
        {
            // Rows true, true, false give false; an empty collection leaves true.
            bool isChecked = true;
            var Items = ((DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList());
            for (int i = 0; i < Items.Count; i++)
            {
                isChecked = isChecked && Items[i].IsChecked;
            }
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (this.checkBoxAll == null) return;
                // Detached so that setting the header doesn't push its state back to every row.
                this.checkBoxAll.Checked -= CheckALL_Checked;
                this.checkBoxAll.Unchecked -= CheckALL_Checked;
                this.checkBoxAll.IsChecked = isChecked;
                this.checkBoxAll.Checked += CheckALL_Checked;
                this.checkBoxAll.Unchecked += CheckALL_Checked;
            }));
        }

        private void CheckALL_Loaded(object sender, RoutedEventArgs e)
        {
            this.checkBoxAll = sender as CheckBox;
        }
    }
}
