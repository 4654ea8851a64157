namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// 轻量对话框窗体：无系统边框，自绘标题栏（标题、可隐藏的关闭按钮），可拖动。
    /// 外观在 Themes/Generic.xaml 中；可作为其它窗体 XAML 的根元素（x:Class）。
    /// </summary>
    [TemplatePart(Name = "PART_TitleBar", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "PART_CloseButton", Type = typeof(Button))]
    public class DialogLight : Window
    {
        /// <summary>
        /// 关闭按钮是否显示
        /// </summary>
        public static readonly DependencyProperty CloseVisibleProperty =
            DependencyProperty.Register("CloseVisible", typeof (Visibility), typeof (DialogLight),
                                        new PropertyMetadata(Visibility.Visible));

        static DialogLight()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (DialogLight), new FrameworkPropertyMetadata(typeof (DialogLight)));
        }

        public DialogLight()
        {
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.ShowInTaskbar = false;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // 随内容变大时不超出屏幕工作区
            this.MaxWidth = SystemParameters.WorkArea.Width;
            this.MaxHeight = SystemParameters.WorkArea.Height;
        }

        /// <summary>
        /// 关闭按钮是否显示
        /// </summary>
        public Visibility CloseVisible
        {
            get => (Visibility) this.GetValue(CloseVisibleProperty);
            set => this.SetValue(CloseVisibleProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (this.GetTemplateChild("PART_TitleBar") is FrameworkElement titleBar)
            {
                titleBar.MouseLeftButtonDown += this.TitleBar_MouseLeftButtonDown;
            }
            if (this.GetTemplateChild("PART_CloseButton") is Button closeButton)
            {
                closeButton.Click += (sender, e) => this.Close();
            }
        }

        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
