/*
 * Keeps a header "select all" CheckBox and the IsChecked state of every DeviceModel row in the
 * DataGrid in step with each other. Init binds the collection and subscribes each row's
 * CheckedChanged, and later collection changes re-subscribe every row. Toggling the header pushes
 * its state to all rows. Each row change recomputes the header. Each direction detaches the other
 * side's handler while it writes, so the two updates never trigger each other. Init must run
 * before any of these handlers fire, because they all cast DataGrid.ItemsSource to the collection.
 */
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio
{
    /// <summary>
    /// DeviceListControl.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceListControl : UserControl
    {
        /// <summary>
        /// Set from the header CheckBox's Loaded event; Item_CheckedChanged skips the header update
        /// while it is not loaded yet.
        /// </summary>
        CheckBox checkBoxAll;

        public DeviceListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 全选的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckALL_Checked(object sender, RoutedEventArgs e)
        {
            if (sender == null) return;
            var ischeck = (sender as CheckBox).IsChecked;

            // ToList takes a snapshot, so the loop walks a fixed list of the rows.
            var li = (DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList();
            for (int i = 0; i < li.Count; i++)
            {
                // The row handler is detached while IsChecked is set, so this write never reaches
                // Item_CheckedChanged and the header is not recomputed once per row.
                li[i].CheckedChanged -= Item_CheckedChanged;
                li[i].IsChecked = ischeck.Value;
                li[i].CheckedChanged += Item_CheckedChanged;
            }
        }

        /// <summary>
        /// 初始化和各种事件绑定
        /// </summary>
        /// <param name="itemSource"></param>
        public void Init(ObservableCollection<DeviceModel> itemSource)
        {
            DataGrid.ItemsSource = itemSource;
            // Rows added later are subscribed by ItemSource_CollectionChanged.
            itemSource.CollectionChanged += ItemSource_CollectionChanged;

            foreach (var item in itemSource)
            {
                item.CheckedChanged += Item_CheckedChanged;
            }
        }

        /// <summary>
        /// 集合变化事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var li = (DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList();
            for (int i = 0; i < li.Count; i++)
            {
                // Removing before adding leaves each current row with exactly one subscription,
                // because removing a handler that is not attached does nothing.
                li[i].CheckedChanged -= Item_CheckedChanged;
                li[i].CheckedChanged += Item_CheckedChanged;
            }
        }

        /// <summary>
        /// 单项改变后反应到总的checkbox上
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item_CheckedChanged(object sender, bool e)
        {
            // Starts true and ANDs every row, so [true, false, true] gives false, and an empty
            // list gives true.
            bool isChecked = true;
            var li = (DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList();
            for (int i = 0; i < li.Count; i++)
            {
                isChecked = isChecked && li[i].IsChecked;
            }

            this.Dispatcher.BeginInvoke(new Action(() => {
                if (checkBoxAll == null) return;
                // Header handlers are detached while IsChecked is set. Otherwise unchecking one
                // row would set the header to false and CheckALL_Checked would uncheck every row.
                checkBoxAll.Checked -= CheckALL_Checked;
                checkBoxAll.Unchecked -= CheckALL_Checked;
                checkBoxAll.IsChecked = isChecked;
                checkBoxAll.Checked += CheckALL_Checked;
                checkBoxAll.Unchecked += CheckALL_Checked;
            }));
        }


        /// <summary>
        /// 加载时记录header的checkbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckALL_Loaded(object sender, RoutedEventArgs e)
        {
            checkBoxAll = sender as CheckBox;
        }
    }
}
