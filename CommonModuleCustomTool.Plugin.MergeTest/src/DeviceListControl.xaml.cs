/*
 * Drives a WPF DataGrid of UUTControler rows. It binds the grid to an observable collection,
 * repaints row backgrounds from each item's status text, and lets the user start a manual test by
 * double-clicking a row or remove rows from a context menu. Every helper object is looked up by
 * MagnetID through InjectHelper, so DeviceListControlInit must run before Init or any handler that
 * touches GlobalInstance. Double-clicking closes out the previously controlled device, replaces
 * GlobalInstance.IPCControler with one for the chosen IP, logs in, starts live video and then
 * launches the auto-test items in the background. Messenger tokens built from MagnetID tie this
 * control to other views: it listens for a status refresh and sends delete, renew, version, print
 * and display messages.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.CapFunctions;

namespace CommonModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// DeviceListControl.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceListControl : UserControl
    {
        /// <summary>
        /// Set by CheckALL_Loaded when the header checkbox loads, and null until then.
        /// </summary>
        private CheckBox checkBoxAll;

        public DeviceListControl()
        {
            InitializeComponent();
        }

        #region Instance
        public string MagnetID { get; set; }
        /// <summary>
        /// Each Instance property resolves again through InjectHelper on every read, keyed by
        /// MagnetID. Reading one before DeviceListControlInit sets MagnetID passes a null key.
        /// </summary>
        public Functions.Global GlobalInstance => InjectHelper.GetInstance<Functions.Global>(MagnetID);

        public Functions.FunctionHelper FunctionHelperInstance => InjectHelper.GetInstance<Functions.FunctionHelper>(MagnetID);

        public Functions.DeviceHelper DeviceHelperInstance => InjectHelper.GetInstance<Functions.DeviceHelper>(MagnetID);

        public Functions.CustomHelper CustomHelperInstance => InjectHelper.GetInstance<Functions.CustomHelper>(MagnetID);

        public Functions.ThreadHelper ThreadHelperInstance => InjectHelper.GetInstance<Functions.ThreadHelper>(MagnetID);

        /// <summary>
        /// Must be called first. It stores the key used by every Instance property and subscribes
        /// ChangeTestStatus4Auto under the token MagnetID + "ChangeTestStatus4Auto", which scopes
        /// the subscription to this key.
        /// </summary>
        public void DeviceListControlInit(String magnetID)
        {
            MagnetID = magnetID;
            GlobalInstance.CMMessenger.Register<string>(this, MagnetID + "ChangeTestStatus4Auto", ChangeTestStatus4Auto);
        }
         
        /// <summary>
        /// Binds the grid and hooks RemarksChanged on the items present now. Items added later are
        /// hooked by ItemSource_CollectionChanged.
        /// </summary>
        public void Init(ObservableCollection<UUTControler> itemSource)
        {
            DataGrid.ItemsSource = itemSource;
            // 注册集合改变的事件
            itemSource.CollectionChanged += ItemSource_CollectionChanged;


            foreach (var item in itemSource)
            {
                item.RemarksChanged += Item_RemarksChanged;
            }
        }

        private void ItemSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Rehooks every current item on any collection change. Unsubscribing before
            // subscribing keeps each item attached exactly once, so an item that was already
            // hooked is not repainted twice per status change.
            List<UUTControler> _itemSource = (DataGrid.ItemsSource as ObservableCollection<UUTControler>).ToList();
            for (int i = 0; i < _itemSource.Count; i++)
            {
                _itemSource[i].RemarksChanged -= Item_RemarksChanged;
                _itemSource[i].RemarksChanged += Item_RemarksChanged;
            }
        }

        /// <summary>
        /// 修改改变状态的为特定颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Item_RemarksChanged(object sender, string e)
        {
            // BeginInvoke queues the repaint on the UI thread without blocking whoever raised the
            // event. Only the exact status "测试完成" paints SUCCESS, and any status containing "失败"
            // paints FAILED. Other texts leave the row color unchanged.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.Equals("测试完成"))
                {
                    for (var i = 0; i < DataGrid.Items.Count; i++)
                    {
                        // ContainerFromIndex gives null for rows whose container is not generated,
                        // such as virtualized rows off screen, so those rows are skipped. Rows are
                        // matched to the sender by Mac, not by reference.
                        var uut = (DataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow);
                        if (uut != null && (uut.Item as UUTControler).Mac.Equals((sender as UUTControler).Mac))
                        {
                            uut.Background = DEV_LIST_COLOR.SUCCESS;
                        }
                    }
                }
                else if (e.Contains("失败"))
                {
                    for (var i = 0; i < DataGrid.Items.Count; i++)
                    {
                        var uut = (DataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow);
                        if (uut != null && (uut.Item as UUTControler).Mac.Equals((sender as UUTControler).Mac))
                        {
                            uut.Background = DEV_LIST_COLOR.FAILED;
                        }
                    }
                }
            }), null);
        }


        /// <summary>
        /// Captures the header select-all checkbox as soon as it is loaded.
        /// </summary>
        private void CheckALL_Loaded(object sender, RoutedEventArgs e)
        {
            this.checkBoxAll = sender as CheckBox;
        }


        private void DataGridCheckBoxColumn_Selected(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// 双击鼠标选择待测IPC
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Manual selection is refused while automatic testing runs. The same check is repeated
            // once a row is matched.
            if (GlobalInstance.AutoTest)
            {
                return;
            }
            var _dataGrid = sender as DataGrid;
            Point pt = e.GetPosition(_dataGrid);
            // Walks up the visual tree from the element under the pointer to its DataGridRow, so a
            // click anywhere inside a row selects it. A click outside any row leaves isHit false,
            // and nothing further happens.
            DependencyObject HitTestRoot = _dataGrid.InputHitTest(pt) as DependencyObject;
            UUTControler uutSelect = null;
            bool isHit = false;
            while (HitTestRoot != null)
            {
                if (HitTestRoot is DataGridRow)
                {
                    var x = HitTestRoot as DataGridRow;
                    uutSelect = x.Item as UUTControler;
                    if (uutSelect == null || GlobalInstance.AutoTest)
                    {
                        return;
                    }
                    // A device whose status contains "升级", or equals either of the two "定制" texts,
                    // is not tested. A note is written to the log instead.
                    if (uutSelect.Remarks.Contains("升级") || uutSelect.Remarks.Equals("定制中...") || uutSelect.Remarks.Equals("定制后重启"))
                    {
                        Singleton<CommonFunctionHelper>.Instance.Output2Log(MagnetID, $"当前设备【{uutSelect.IP}】状态为：{uutSelect.Remarks}，无法开始测试！", true);
                        return;
                    }
                    // Resets every realized row to DEFAULT before marking the clicked one TESTING,
                    // so only one row shows as under test.
                    for (int i = 0; i < _dataGrid.Items.Count; i++)
                    {
                        var uut = (DataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow);
                        if (uut != null)
                        {
                            uut.Background = DEV_LIST_COLOR.DEFAULT;
                        }
                    }
                    x.Background = DEV_LIST_COLOR.TESTING;
                    isHit = true;
                    uutSelect.RestTest();
                    break;
                }
                HitTestRoot = VisualTreeHelper.GetParent(HitTestRoot);
            }

            if (isHit)
            {
                #region 

                // All follow-up work runs inside WPFDispatcherInvoke, including the polling waits
                // for login and live video below.
                this.WPFDispatcherInvoke(() =>
                {
                    if (GlobalInstance.IPCControler != null)
                    {
                        string oldIp = GlobalInstance.IPCControler.IP;
                        //  将旧的显示为测试进度
                        var _uut = FunctionHelperInstance.GetUUTControlerByIP(oldIp);
                        if (_uut is not null)
                        {
                            // Counts enabled sequence entries whose name matches a business marked
                            // as tested. Example: with a sequence of 5 entries and 3 flagged
                            // matches, the old device reads "【进度：3 / 5】". Only when the count
                            // equals TestSequence.Count does it read "测试完成". That total includes
                            // disabled entries.
                            int finishedCount = 0;
                            foreach (var testBusiness in GlobalInstance.TestBusinessList)
                            {
                                foreach (var testItem in this.GlobalInstance.TestSequence)
                                {
                                    if (testItem.IsEnable && testItem.Value == testBusiness.TestName && testBusiness.IsTestFlag)
                                    {
                                        finishedCount++;
                                    }
                                }
                            }
                            if (finishedCount != this.GlobalInstance.TestSequence.Count)
                            {
                                _uut.Remarks = $"【进度：{finishedCount} / {this.GlobalInstance.TestSequence.Count}】";
                            }
                            else
                            {
                                _uut.Remarks = "测试完成";
                            }
                        }
                        //  将测试项归零
                        UUTControler temp = new UUTControler();
                        // Looks the old device up again by IP. If it is no longer in the list, the
                        // whole lambda returns, so no new connection is made either.
                        temp = GlobalInstance.UUTControlerList.Where(x => x.IP.Equals(oldIp)).FirstOrDefault();
                        if (temp == null)
                        {
                            return;
                        }
                        // Stops video and logs out of the old controller before clearing the
                        // shared reference. The old device's final result is then saved as FAIL,
                        // even if its status was just set to "测试完成".
                        if (GlobalInstance.IPCControler.IP.Equals(oldIp))
                        {
                            if (GlobalInstance.IPCControler != null)
                            {
                                GlobalInstance.IPCControler.StopRealPlay();
                                GlobalInstance.IPCControler.Logout();
                            }
                            GlobalInstance.IPCControler = null;
                        }
                        temp.SaveFinalResult(TestResult.FAIL);
                    }

                    // Sent whether or not a previous controller existed, and always before the new
                    // controller is created.
                    GlobalInstance.CMMessenger.Send(this.MagnetID, this.MagnetID + "TestUnitControlReNew");

                    // Replaces the shared controller. Every later step, including the background
                    // test task, reads GlobalInstance.IPCControler, so it must be set before
                    // login.
                    GlobalInstance.IPCControler = new IPCControler(MagnetID, uutSelect.IP, ApiType.AndroidProtobuf);
                    var uut = GlobalInstance.UUTControlerList.Where(x => x.IP.Equals(uutSelect.IP)).FirstOrDefault();
                    if (uut is not null)
                    {
                        uut.Remarks = "测试中...";
                        // When the photosensitive value is non-empty, it is appended after a "|"
                        // in both the window title and the version message. For example, version V
                        // and value P give "版本:V|P".
                        string phto = this.CustomHelperInstance.GetPhotosensitive(uut.IP);
                        if (!string.IsNullOrEmpty(phto))
                        {
                            GlobalInstance.FileName = $"视频播放器【版本信息：{uut.CurrentVersion}|{phto}】";
                            GlobalInstance.CMMessenger.Send($"版本:{uut.CurrentVersion}|{phto}", MagnetID + "AppendVersion");
                        }
                        else
                        {
                            GlobalInstance.FileName = $"视频播放器【版本信息：{uut.CurrentVersion}】";
                            GlobalInstance.CMMessenger.Send($"版本:{uut.CurrentVersion}", MagnetID + "AppendVersion");
                        }

                        if (GlobalInstance.IsAutoPrint)
                        {
                            GlobalInstance.CMMessenger.Send("print", MagnetID + "AutoPrintLabel");
                        }
                    }
                    // Login runs on the thread pool while this thread polls every 500 ms. If login
                    // fails, it waits another 2 s and returns, which leaves the new controller
                    // assigned but with no video and no tests started.
                    var _login = Task.Run(() =>
                    {
                        return GlobalInstance.IPCControler.Login(GlobalInstance.Username, GlobalInstance.Password);
                    });
                    while (!_login.IsCompleted)
                    {
                        Thread.Sleep(500);
                    }
                    if (!_login.Result)
                    {
                        Thread.Sleep(2000);
                        return;
                    }


                    // The picture box handle is read here, before Task.Run, so the control is
                    // accessed only on this thread. The task's result is awaited by polling but
                    // not inspected.
                    var handle = GlobalInstance.VideoPictureBox.Handle;
                    var task = Task.Run(() =>
                    {
                        return GlobalInstance.IPCControler.StartRealPlay(handle);
                    });
                    while (!task.IsCompleted)
                    {
                        Thread.Sleep(500);
                    }

                    // Started without waiting, once live video is running. If lamps are configured
                    // on, it turns the lamp on unless the light mode reads INDUCTION. It then
                    // starts every sequence entry flagged AutoTest whose business exists and is
                    // enabled, 50 ms apart.
                    Task.Factory.StartNew(() =>
                    {
                        if (GlobalInstance.SystemConfigModel.IsOpenLamp)
                        {
                            var LedTypeCaps = new LedTypeCaps();
                            LedTypeCaps.InitSource(GlobalInstance.IPCControler.IP);
                            if (LedTypeCaps.GetLightMode() != (int)LedType.INDUCTION)
                            {
                                GlobalInstance.IPCControler.OpenLamp_WH();
                            }
                        }
                        var enableTestList = GlobalInstance.TestSequence.Where(x => x.AutoTest).ToList();
                        enableTestList.ForEach(x =>
                        {
                            var testName = x.Value;
                            var testItem = GlobalInstance.TestBusinessList.Where(y => y.TestName.Equals(testName)).FirstOrDefault();
                            if (testItem != null && testItem.EnableFlag)
                            {
                                testItem.StartTestByIndex4ManualToAuto();
                                Thread.Sleep(50);
                            }

                        });
                    });
                });
                #endregion 
            }
        }

        #region 测试中的item状态刷新
        /// <summary>
        /// Handler for the messenger token registered in DeviceListControlInit; the string argument
        /// is not used. It resets every realized row to DEFAULT and paints the row whose IP equals
        /// the current controller's IP as SELECTED.
        /// </summary>
        public void ChangeTestStatus4Auto(string magnetID)
        {
            for (var i = 0; i < DataGrid.Items.Count; i++)
            {
                var uut = (DataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow);
                if (uut == null)
                {
                    continue;
                }
                uut.Background = DEV_LIST_COLOR.DEFAULT;
                var presenter = GetVisualChild<DataGridCellsPresenter>(uut);
                if (presenter == null)
                {
                    continue;
                }
                // If the first cell is not generated yet, the code scrolls it into view and forces
                // layout so that ContainerFromIndex can return it.
                var cell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                if (cell == null)
                {
                    DataGrid.ScrollIntoView(uut.Item, DataGrid.Columns[0]);
                    DataGrid.UpdateLayout();
                    cell = presenter.ItemContainerGenerator.ContainerFromIndex(0) as DataGridCell;
                }
                if (this.GlobalInstance.IPCControler != null && (uut.Item as UUTControler)?.IP == this.GlobalInstance.IPCControler.IP)
                {
                    uut.Background = DEV_LIST_COLOR.SELECTED;
                }
            }
        }
        /// <summary>
        /// Depth-first search: each child is tested, then its whole subtree, before the next
        /// sibling. It returns the first match, or default(T) when there is none.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            Int32 numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }
        #endregion
        /// <summary>
        /// Row chosen by the last right click, which RemoveCurrent_Click reads. It stays set after
        /// the context menu closes.
        /// </summary>
        UUTControler _uut_Select;
        /// <summary>
        /// Repaints every realized row: TESTING for the row matching the current controller's IP
        /// and DEFAULT for the rest. The right-clicked row is then marked SELECTED, which overrides
        /// TESTING when both are the same row.
        /// </summary>
        private void DataGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGrid grid = sender as DataGrid;
            Point pt = e.GetPosition(grid);
            DependencyObject HitTestRoot = grid.InputHitTest(pt) as DependencyObject;
            while (HitTestRoot != null)
            {
                if (HitTestRoot is DataGridRow)
                {
                    // 退出移除焦点
                    for (int i = 0; i < grid.Items.Count; i++)
                    {
                        var uut = (DataGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow);
                        if (uut == null)
                        {
                            continue;
                        }
                        var testDev = uut.Item as UUTControler;
                        if (GlobalInstance.IPCControler == null)
                        {
                            uut.Background = DEV_LIST_COLOR.DEFAULT;
                        }
                        else if (!testDev.IP.Equals(GlobalInstance.IPCControler.IP))
                        {
                            uut.Background = DEV_LIST_COLOR.DEFAULT;
                        }
                        else
                        {
                            uut.Background = DEV_LIST_COLOR.TESTING;
                        }
                    }
                    var row = HitTestRoot as DataGridRow;
                    _uut_Select = row.Item as UUTControler;
                    row.Background = DEV_LIST_COLOR.SELECTED;
                    break;
                }
                HitTestRoot = VisualTreeHelper.GetParent(HitTestRoot);
            }
        }

        private void RemoveCurrent_Click(object sender, RoutedEventArgs e)
        {

            if (_uut_Select != null)
            {
                // Removing a device in one of these five busy states asks for confirmation first.
                // Any answer other than OK cancels the removal.
                if (_uut_Select.Remarks.Equals("定制中...") ||
               _uut_Select.Remarks.Equals("定制后重启") ||
               _uut_Select.Remarks.Equals("升级中...") ||
               _uut_Select.Remarks.Equals("升级后重启") ||
               _uut_Select.Remarks.Equals("测试中..."))
                {
                    MessageBoxResult result = MessageBoxResult.Cancel;
                    this.WPFDispatcherInvoke(() =>
                    {
                        result = MessageLightDialog.ShowTip($"当前设备{_uut_Select.Remarks},请确认是否需要移除", "提示", MessageBoxButton.OKCancel, false, null);
                    });
                    if (result != MessageBoxResult.OK)
                    {
                        return;
                    }
                }
                this.WPFDispatcherInvoke(() =>
                {
                    // The removal itself is left to the listener on "DeleteDevice_" + MagnetID;
                    // this control only sends the IP.
                    GlobalInstance.CMMessenger.Send(_uut_Select.IP, $"DeleteDevice_{MagnetID}");
                    // An existing auto video thread is replaced by a new background thread running
                    // DeviceHelperInstance.AutoVideoPlayer, with 1024 passed as maxStackSize. If
                    // the field was null, no thread is started.
                    if (GlobalInstance.AutoVideoPlayerThread != null)
                    {
                        GlobalInstance.AutoVideoPlayerThread?.Abort();
                        GlobalInstance.AutoVideoPlayerThread = null;
                        GlobalInstance.AutoVideoPlayerThread = new Thread(DeviceHelperInstance.AutoVideoPlayer, 1024);
                        GlobalInstance.AutoVideoPlayerThread.IsBackground = true;
                        GlobalInstance.AutoVideoPlayerThread.Start();
                    }
                });


            }
        }

        private void RemoveAllPass_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalInstance.UUTControlerList.Count == 0)
            {
                return;
            }

            // MACs are collected first and removed afterwards, because removing from
            // UUTControlerList during the foreach would invalidate its enumerator.
            var removePassMacList = new List<string>();

            foreach (var uut in GlobalInstance.UUTControlerList)
            {
                if (uut.Remarks.Equals("测试完成"))
                {
                    removePassMacList.Add(uut.Mac);
                }
            }

            if (removePassMacList.Count == 0)
            {
                return;
            }
            foreach (var item in removePassMacList)
            {
                // Each removal runs on the dispatcher. It looks the item up again by MAC, removes
                // it, and calls DeleteThread with its IP.
                this.WPFDispatcherInvoke(() =>
                {

                    UUTControler temp = new UUTControler();
                    temp = GlobalInstance.UUTControlerList.Where(x => x.Mac.Equals(item)).FirstOrDefault();
                    GlobalInstance.UUTControlerList.Remove(temp);
                    ThreadHelperInstance.DeleteThread(temp.IP);
                });
            }
        }

        private void RemoveAllFailed_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalInstance.UUTControlerList.Count == 0)
            {
                return;
            }

            // Uses the same collect-then-remove scheme as RemoveAllPass_Click, but matches three
            // exact failure texts. A status that merely contains "失败" is not removed here.
            var removePassMacList = new List<string>();

            foreach (var uut in GlobalInstance.UUTControlerList)
            {
                if (uut.Remarks.Equals("定制失败") || uut.Remarks.Equals("升级失败") || uut.Remarks.Equals("测试失败"))
                {
                    removePassMacList.Add(uut.Mac);
                }
            }

            if (removePassMacList.Count == 0)
            {
                return;
            }
            foreach (var item in removePassMacList)
            {
                this.WPFDispatcherInvoke(() =>
                {

                    UUTControler temp = new UUTControler();
                    temp = GlobalInstance.UUTControlerList.Where(x => x.Mac.Equals(item)).FirstOrDefault();
                    GlobalInstance.UUTControlerList.Remove(temp);
                    ThreadHelperInstance.DeleteThread(temp.IP);
                });
            }
        }

        /// <summary>
        /// Stores the menu item's checked state through SetAutoRemoveSuccess, then restarts an
        /// existing auto video thread the same way RemoveCurrent_Click does.
        /// </summary>
        private void RemoveAllPass_Auto_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;

            if (menuItem.IsChecked)
            {
                GlobalInstance.SetAutoRemoveSuccess(true);
            }
            else
            {
                GlobalInstance.SetAutoRemoveSuccess(false);
            }

            if (GlobalInstance.AutoVideoPlayerThread != null)
            {
                GlobalInstance.AutoVideoPlayerThread?.Abort();
                GlobalInstance.AutoVideoPlayerThread = null;
                GlobalInstance.AutoVideoPlayerThread = new Thread(DeviceHelperInstance.AutoVideoPlayer, 1024);
                GlobalInstance.AutoVideoPlayerThread.IsBackground = true;
                GlobalInstance.AutoVideoPlayerThread.Start();
            }
        }

        /// <summary>
        /// When the menu closes, announces the current controller's IP on "DisplayCurrentDevice_" +
        /// MagnetID. Nothing is sent when no device is under control.
        /// </summary>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            //  播放视频检测器
            if (GlobalInstance.IPCControler != null)
            {
                GlobalInstance.CMMessenger.Send(GlobalInstance.IPCControler.IP, $"DisplayCurrentDevice_{MagnetID}");
            }
        }

        #endregion
    }
}
