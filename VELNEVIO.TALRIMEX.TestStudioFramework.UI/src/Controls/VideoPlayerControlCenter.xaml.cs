using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torrolor.LANVATRA.Frame.UserControls;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Controls
{
    /// <summary>
    /// 并行测试的TPS控制区：系统初始化、日志按钮，框架按钮（AddSystemControl）及TPS自己的按钮
    /// </summary>
    public partial class VideoPlayerControlCenter : UserControl
    {
        public VideoPlayerControlCenter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置系统初始化按钮及命令，追加TPS的按钮
        /// </summary>
        public void Init(Visibility sysInitButtonVisibility, ICommand sysInitCommand, List<PictrueButton> buttons)
        {
            // This control keeps no state of its own; the button visibility, the command and the
            // buttons are all handed to the inner sys control.
            sys.SysInitButtonVisibility = sysInitButtonVisibility;
            sys.SysInitCommand = sysInitCommand;
            sys.AppendButtons(buttons);
        }

        /// <summary>
        /// 追加框架的按钮
        /// </summary>
        public void AddSystemControl(PictrueButton button)
        {
            sys.AppendButtons(button);
        }

        /// <summary>
        /// 查看日志的命令
        /// </summary>
        public ICommand LogCommand
        {
            get { return sys.LogCommand; }
            set { sys.LogCommand = value; }
        }

        /// <summary>
        /// Passes on to sys so every button queries CanExecute again; call it when state the
        /// commands depend on has changed.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            sys.RaiseButtonsCanExecute();
        }
    }
}
