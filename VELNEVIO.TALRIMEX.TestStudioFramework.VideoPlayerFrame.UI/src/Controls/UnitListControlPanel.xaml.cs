/*
 * Shows one TestUnitResultPanel for each VideoPlayerBaseTestUnit in the scriptlist control, with
 * each panel's modify part collapsed. SetTestUnitSource adds the units already in the collection,
 * then follows its CollectionChanged notifications so later additions also get panels. A
 * dictionary keyed by unit keeps a unit from getting a second panel, and a Reset notification
 * clears both the panels and that dictionary. ResetTestUnitSource rebuilds the list from a given
 * collection without touching the dictionary or any subscription. All panel work runs through
 * Dispatcher.Invoke, so it happens on the control's UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.UserControls;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Controls
{
    /// <summary>
    ///  列表控制面板
    /// </summary>
    public partial class UnitListControlPanel : UserControl
    {

        /// <summary>
        /// Maps each unit to its panel and serves as the duplicate guard for AddTestUnit; entries
        /// leave it only on a Reset.
        /// </summary>
        private Dictionary<VideoPlayerBaseTestUnit, TestUnitResultPanel> dictionary = new Dictionary<VideoPlayerBaseTestUnit, TestUnitResultPanel>();

        public UnitListControlPanel()
        {
            InitializeComponent();
        }

        public void SetTestUnitSource(ObservableCollection<VideoPlayerBaseTestUnit> sources)
        {
            // Existing items are added before subscribing, so none are shown twice; subscribing
            // again with the same collection attaches the handler a second time, but the
            // dictionary check still skips units that already have a panel.
            sources.ToList().ForEach(x => AddTestUnit(x));
            sources.CollectionChanged += Sources_CollectionChanged;
        }
        public void ResetTestUnitSource(ObservableCollection<VideoPlayerBaseTestUnit> sources)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Every panel is cleared first, then one panel is added for each item in the
                // collection's order.
                scriptlist.ClearControl();
                foreach (VideoPlayerBaseTestUnit item in sources)
                {
                    TestUnitResultPanel testUnitResultPanel = new TestUnitResultPanel(item);
                    testUnitResultPanel.ModifyVisibility = Visibility.Collapsed;
                    scriptlist.AddControl(testUnitResultPanel);
                }
            });
        }

        private void AddTestUnit(VideoPlayerBaseTestUnit videoPlayerBaseTestUnit)
        {
            // The lookup runs on the calling thread, and the add runs inside the dispatcher call
            // that follows.
            if (!dictionary.ContainsKey(videoPlayerBaseTestUnit))
            {
                this.Dispatcher.Invoke(() =>
                {
                    TestUnitResultPanel testUnitResultPanel = new TestUnitResultPanel(videoPlayerBaseTestUnit);
                    testUnitResultPanel.ModifyVisibility = Visibility.Collapsed;
                    scriptlist.AddControl(testUnitResultPanel);
                    dictionary.Add(videoPlayerBaseTestUnit, testUnitResultPanel);
                });
            }
        }

        private void Sources_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // NewItems can hold more than one unit, and each unit passes through the same
                    // duplicate check.
                    foreach (VideoPlayerBaseTestUnit item in e.NewItems)
                        AddTestUnit(item);
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    // ObservableCollection.Clear raises Reset, so clearing the source empties the
                    // list, and the same units can then be added again.
                    this.Dispatcher.Invoke(() =>
                     {
                         scriptlist.ClearControl();
                         dictionary.Clear();
                     });
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Exposed as a bindable dependency property whose default is true.
        /// </summary>
        public bool ControlIsVisible
        {
            get { return (bool)GetValue(ControlIsVisibleProperty); }
            set { SetValue(ControlIsVisibleProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ControlIsVisible.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ControlIsVisibleProperty =
            DependencyProperty.Register("ControlIsVisible", typeof(bool), typeof(UnitListControlPanel), new PropertyMetadata(true));
    }
}
