/*
 * A WPF user control that shows a strip of picture buttons, with a built-in system-init button and
 * log button whose commands and visibility are dependency properties. AppendButtons places extra
 * buttons in the `main` panel, spaced according to the current orientation. ClearButtons empties
 * that panel and reseeds the Buttons list with the two built-in buttons. RaiseButtonsCanExecute
 * asks every tracked DevExpress DelegateCommand to re-query CanExecute on the UI thread. Set
 * Orientation before appending, because spacing is fixed when each button is added.
 */
namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DevExpress.Mvvm;

    /// <summary>
    /// 系统按钮控制
    /// </summary>
    public partial class SystemControl
    {
        /// <summary>
        /// 系统初始化命令
        /// </summary>
        public static readonly DependencyProperty SysInitCommandProperty =
            DependencyProperty.Register("SysInitCommand", typeof (ICommand), typeof (SystemControl),
                                        new PropertyMetadata(null));

        /// <summary>
        /// 日志命令
        /// </summary>
        public static readonly DependencyProperty LogCommandProperty =
            DependencyProperty.Register("LogCommand", typeof (ICommand), typeof (SystemControl),
                                        new PropertyMetadata(null));

        /// <summary>
        /// 是否显示日志按钮
        /// </summary>
        public static readonly DependencyProperty LogButtonVisibilityProperty =
            DependencyProperty.Register("LogButtonVisibility", typeof (Visibility), typeof (SystemControl),
                                        new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// 是否显示初始化按钮
        /// </summary>
        public static readonly DependencyProperty SysInitButtonVisibilityProperty =
            DependencyProperty.Register("SysInitButtonVisibility", typeof (Visibility), typeof (SystemControl),
                                        new PropertyMetadata(Visibility.Visible));

        public SystemControl()
        {
            this.InitializeComponent();
            // Bindings in the control's own markup that have no explicit source resolve against
            // this instance. Any DataContext the host would otherwise pass down is replaced.
            this.DataContext = this;
        }

        /// <summary>
        /// 按钮集合
        /// </summary>
        public List<PictrueButton> Buttons { get; private set; } = new List<PictrueButton>();

        /// <summary>
        /// 菜单显示方向
        /// </summary>
        public Orientation Orientation
        {
            // The getter reads only mainStackPanel, while the setter writes both panels
            // synchronously on the UI thread so they stay in step.
            get => this.mainStackPanel.Orientation;
            set => this.Dispatcher.Invoke(() =>
                                          {
                                              this.mainStackPanel.Orientation = value;
                                              this.main.Orientation = value;
                                          });
        }

        /// <summary>
        /// 系统初始化命令
        /// </summary>
        public ICommand SysInitCommand
        {
            get => (ICommand) this.GetValue(SysInitCommandProperty);
            set => this.SetValue(SysInitCommandProperty, value);
        }

        /// <summary>
        /// 日志命令
        /// </summary>
        public ICommand LogCommand
        {
            get => (ICommand) this.GetValue(LogCommandProperty);
            set => this.SetValue(LogCommandProperty, value);
        }

        /// <summary>
        /// 是否显示日志按钮
        /// </summary>
        /// <remarks>初始化为显示</remarks>
        public Visibility LogButtonVisibility
        {
            get => (Visibility) this.GetValue(LogButtonVisibilityProperty);
            set => this.SetValue(LogButtonVisibilityProperty, value);
        }

        /// <summary>
        /// 是否显示初始化按钮
        /// </summary>
        /// <remarks>初始化为显示</remarks>
        public Visibility SysInitButtonVisibility
        {
            get => (Visibility) this.GetValue(SysInitButtonVisibilityProperty);
            set => this.SetValue(SysInitButtonVisibilityProperty, value);
        }

        /// <summary>
        /// 追加菜单按钮
        /// </summary>
        /// <param name="buttons">菜单集合</param>
        public void AppendButtons(List<PictrueButton> buttons)
        {
            // The list overload records the buttons here, because the single-button overload only
            // adds them to the panel and never touches Buttons.
            this.Buttons.AddRange(buttons);
            foreach (PictrueButton item in buttons)
            {
                this.AppendButtons(item);
            }
        }

        /// <summary>
        /// 追加菜单按钮
        /// </summary>
        /// <param name="button">菜单</param>
        public void AppendButtons(PictrueButton button)
        {
            // Horizontal layout uses a 5-unit right gap. Vertical layout switches to a 15-unit
            // bottom gap. The choice reads mainStackPanel at call time, so buttons appended before
            // a later Orientation change keep their old margin.
            var margin = new Thickness(0d, 0d, 5d, 0d);
            if (this.mainStackPanel.Orientation == Orientation.Vertical)
            {
                margin = new Thickness(0d, 0d, 0d, 15d);
            }

            button.Margin = margin;
            // The panel is touched directly, so callers must be on the UI thread.
            this.main.Children.Add(button);
        }

        /// <summary>
        /// 清理菜单按钮
        /// </summary>
        public void ClearButtons()
        {
            // Buttons is reset to just the two built-in buttons, so RaiseButtonsCanExecute still
            // refreshes them after a clear.
            this.Buttons.Clear();
            this.Buttons.Add(this.btnSysInit);
            this.Buttons.Add(this.btnLog);

            // Only the appended buttons in `main` are removed, and the built-in buttons stay
            // referenced through their fields.
            this.main.Children.Clear();
        }

        /// <summary>
        /// 触发按钮CanExecute
        /// </summary>
        public void RaiseButtonsCanExecute()
        {
            // BeginInvoke queues the work and returns at once, so this can be called from any
            // thread, but the refresh completes later.
            this.Dispatcher.BeginInvoke(new Action(() =>
                                        {
                                            foreach (PictrueButton item in this.Buttons.Where(item => item.Command != null))
                                            {
                                                // Commands of any other ICommand type are skipped
                                                // and do not refresh.
                                                if (item.Command is DelegateCommand command)
                                                {
                                                    command.RaiseCanExecuteChanged();
                                                }
                                            }
                                        }));
        }
    }
}
