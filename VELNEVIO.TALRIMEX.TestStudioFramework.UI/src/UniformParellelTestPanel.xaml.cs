/*
 * Code-behind for the uniform parallel test panel: on the first load of its main grid it registers
 * three messenger handlers keyed by its ContentId, for info text, license text and test results,
 * then creates and starts a UniformParellelTestVM. Registration happens before the view model is
 * built, so messages sent while InitBL runs are already routed to the panel. Test-result updates
 * move to the UI thread and search the visual tree of the first test-unit content for the grid
 * named ScriptsListBox, using a depth-first helper. Closing the document calls the system exit
 * through the view model.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Controls;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.UI
{
    /// <summary>
    /// UniformParellelTestPanel.xaml 的交互逻辑
    /// </summary>
    public partial class UniformParellelTestPanel
    {
        private UniformParellelTestVM mainWindowsVM;
        /// <summary>
        /// Loaded may fire more than once in the dock; this flag makes setup run once.
        /// </summary>
        private bool isFirstLoad = true;
        private string guid = string.Empty;
        public UniformParellelTestPanel()
        {
            InitializeComponent();
            mainGrid.Loaded += MainGrid_Loaded;

        }

        private void MainGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad)
            {
                this.guid = this.ContentId;
                // Each token is the ContentId plus a suffix, e.g. "A1_InfoShow",
                // "A1_LicenseInfoShow" and "A1_UpdateTestResult" for an id "A1".
                Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<string>(this, this.guid + "_InfoShow", UpdateString);
                Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<string>(this, this.guid + "_LicenseInfoShow", UpdateLicenseInfoString);
                Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<TestResult>(this, this.guid + "_UpdateTestResult", UpdateTestResult);

                mainWindowsVM = new UniformParellelTestVM(ATSOutputControl,  ScriptsListBox, TPSControlPanel, TestUnitsLayout, this.ContentId);
                mainWindowsVM.InitBL(Params);
                isFirstLoad = false;
            }

        }

        private void UpdateTestResult(TestResult testResult)
        {
            // Called from a messenger that may run on another thread; re-entering through Invoke
            // means the rest of the method always runs on the UI thread.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(() => UpdateTestResult(testResult)));
                return;
            }
            var children = TestUnitsLayout.Children;
            if (children == null)
                return;

            // The first layout child's content is the root of the search; if that child is not
            // layout content or has no DependencyObject content, the update stops.
            var holder = (children[0] as LayoutContent)?.Content as DependencyObject;
            if (holder == null)
                return;

            ScriptsUniformGridBox scriptsUniformGridBox = GetChildObject<ScriptsUniformGridBox>(holder, "ScriptsListBox");
            if (scriptsUniformGridBox == null)
                return;

            var result = scriptsUniformGridBox.FindName("");
        }


        /// <summary>
        /// Depth-first search under obj that returns the first element of type T whose Name equals
        /// name, or the first T of any name when name is null or empty; returns null when nothing
        /// matches.
        /// </summary>
        public T GetChildObject<T>(DependencyObject obj, string name) where T : FrameworkElement
        {
            DependencyObject child = null;
            T grandChild = null;
            // The bound i <= count - 1 visits every child index; with zero children the body never
            // runs and null is returned.
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);
                // A T whose name does not match is not returned, but the else branch still
                // searches its subtree.
                if (child is T && (((T)child).Name == name || string.IsNullOrEmpty(name)))
                {               
                    return (T)child;                    
                }
                else
                {
                    // The first match found in a child's subtree wins, before later siblings are
                    // checked.
                    grandChild = GetChildObject<T>(child, name);
                    if (grandChild != null)
                      return grandChild;
                }
            }
            return null;
        }




        /// <summary>
        /// Does nothing until MainGrid_Loaded has run; before that mainWindowsVM is null.
        /// </summary>
        private void LayoutDocument_Closing(object sender, CancelEventArgs e)
        {

            mainWindowsVM?.SysInit?.GlobalFunction?.SysExit();
        }


        public void UpdateString(string msg)
        {
            {
                // Invoke blocks the caller until InfoShow has been updated on the UI thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.InfoShow.Text = msg;
                }));
            }

        }

        public void UpdateLicenseInfoString(string msg)
        {
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.LicenseInfoShow.Text = msg;
                }));
            }

        }



    }
}
