/*
 * Hosts a child control named sys and passes setup through to it. Init sets the log and
 * system-init button visibility, the init command and the extra picture buttons.
 * RaiseCanExecuteChanged asks sys to re-evaluate its buttons.
 */
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.UserControls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.VideoPlayerFrame.UI.Controls
{
    public partial class VideoPlayerControl : UserControl, IUCFControl
    {
        public VideoPlayerControl()
        {
            InitializeComponent();
            // The control is its own DataContext, so bindings in its XAML resolve against its own
            // properties.
            this.DataContext = this;
        }


        public string MagnetID
        {
            get; set;
        }

        public void Init(Visibility logButtonVisibility, Visibility sysInitButtonVisibility, ICommand sysInitCommand, List<PictrueButton> buttons)
        {
            sys.LogButtonVisibility = logButtonVisibility;
            sys.SysInitButtonVisibility = sysInitButtonVisibility;
            sys.SysInitCommand = sysInitCommand;
            sys.AppendButtons(buttons);
        }

        public void RaiseCanExecuteChanged()
        {
            sys.RaiseButtonsCanExecute();
        }
    }
}
