/*
 * Code-behind for a docked panel that builds its MainWindowsVM the first time its main grid loads,
 * passing the panel's output, script list, control panel, test-unit layout and ContentId. On that
 * first load it also registers with the shared messenger under a token derived from the ContentId
 * so license text can be pushed into the panel, then starts the view model with Params. Closing
 * the document asks the view model's global functions to exit the system.
 */
using DevExpress.Mvvm;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Torrolor.LANVATRA.Frame.AvalonDock;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.Controls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.UI
{
    /// <summary>
    /// ParellelMainPanel.xaml 的交互逻辑
    /// </summary>
    public partial class ParellelMainPanel
    {
        private MainWindowsVM mainWindowsVM;
        /// <summary>
        /// WPF can raise Loaded again when the panel is re-shown in the dock, so this flag stops a
        /// second view model and a duplicate messenger registration.
        /// </summary>
        private bool isFirstLoad = true;
        private string guid = string.Empty;
        public ParellelMainPanel()
        {
            InitializeComponent();
            mainGrid.Loaded += MainGrid_Loaded;
        }
             

        private void MainGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (isFirstLoad)
            {
                this.guid = this.ContentId;
                mainWindowsVM = new MainWindowsVM(ATSOutputControl, ScriptsListBox, TPSControlPanel, TestUnitsLayout, this.ContentId);
                // The token is the ContentId plus "_LicenseInfoShow", e.g. an id "A1" gives
                // "A1_LicenseInfoShow", so messages are addressed per panel.
                Singleton<DataCenterContext>.Instance.TALRIMEXMessenger.Register<string>(this, this.guid + "_LicenseInfoShow", UpdateLicenseInfoString);
                mainWindowsVM.InitBL(Params);
                isFirstLoad = false;
            }
        }

        /// <summary>
        /// Does nothing until MainGrid_Loaded has run; before that mainWindowsVM is null.
        /// </summary>
        private void LayoutDocument_Closing(object sender, CancelEventArgs e)
        {
            mainWindowsVM?.SysInit?.GlobalFunction?.SysExit();
        }

        public void UpdateLicenseInfoString(string msg)
        {
            {
                // Messages may arrive off the UI thread; Invoke runs the text update on the
                // dispatcher thread and blocks the sender until it finishes.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.LicenseInfoShow.Text = msg;
                }));
            }

        }
    }
}
