/*
 * Shows device models in a grid with a header check box that checks or clears every row, and keeps
 * that header box in step with the rows. Init binds the collection and subscribes to each item's
 * CheckedChanged. The header's Loaded handler captures the box. A row change recomputes an
 * all-checked flag and writes it back to the header. Each direction unhooks the opposite handler
 * while it writes, so applying the header to rows does not queue one header update per row, and
 * setting the header from rows does not fan back out to every row.
 */
using CommonModuleCustomTool.Plugin.Ageing.Model;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.UserControls;
using System.Linq;
using System.Collections.ObjectModel;

namespace CommonModuleCustomTool.Plugin.Ageing
{
    public partial class DeviceListControl : UserControl
    {
        /// <summary>
        /// Set from the header check box's Loaded event; stays null until the header has been
        /// rendered, and Item_CheckedChanged skips the header update until then.
        /// </summary>
        private CheckBox checkBoxAll;
        public DeviceListControl()
        {
            InitializeComponent();
        }

        private void CheckALL_Checked(object sender, RoutedEventArgs e)
        {
            if (null == sender) return;
            var checkBox = sender as CheckBox;
            var check = checkBox.IsChecked;
            // ToList copies the collection, so the loop walks a snapshot while the item setters
            // run.
            var list = (DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                // Unhooking around the write stops Item_CheckedChanged from running for each row;
                // the header already holds the value being applied.
                list[i].CheckedChanged -= Item_CheckedChanged;
                list[i].IsChecked = check.Value;
                list[i].CheckedChanged += Item_CheckedChanged;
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

        private void ItemSource_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Removing before adding leaves hooked items with one subscription and gives newly
            // added items their first.
            var list = (DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                list[i].CheckedChanged -= Item_CheckedChanged;
                list[i].CheckedChanged += Item_CheckedChanged;
            }
        }

        private void Item_CheckedChanged(object sender, bool e)
        {
            bool ischecked = true;
            var list = (DataGrid.ItemsSource as ObservableCollection<DeviceModel>).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                // The flag starts true, so an empty list yields a checked header. Example: rows
                // checked, checked, unchecked give false.
                ischecked = ischecked && list[i].IsChecked;
            }
            // The header write is queued on the control's dispatcher, and it is skipped if the
            // header has not loaded yet.
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                if (checkBoxAll == null) return;
                // Unhooking Checked and Unchecked keeps this programmatic write from being handled
                // like a click, which would rewrite every row.
                checkBoxAll.Checked -= CheckALL_Checked;
                checkBoxAll.Unchecked -= CheckALL_Checked;
                checkBoxAll.IsChecked = ischecked;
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
