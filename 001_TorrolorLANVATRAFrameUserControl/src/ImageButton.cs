namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// 图标按钮：小图标（ImageSource 或 ImagePath）加可选文字，执行 Command。
    /// 外观在 Themes/Generic.xaml 中。
    /// </summary>
    public class ImageButton : Button
    {
        /// <summary>
        /// 图片路径
        /// </summary>
        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath", typeof (string), typeof (ImageButton),
                                        new PropertyMetadata(null, (d, e) => d.SetValue(ImageSourceProperty, PictrueButton.LoadImage(e.NewValue as string))));

        /// <summary>
        /// 图片
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof (ImageSource), typeof (ImageButton),
                                        new PropertyMetadata(null));

        /// <summary>
        /// 图片边长
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty =
            DependencyProperty.Register("ImageSize", typeof (double), typeof (ImageButton),
                                        new PropertyMetadata(16d));

        static ImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (ImageButton), new FrameworkPropertyMetadata(typeof (ImageButton)));
        }

        /// <summary>
        /// 图片路径
        /// </summary>
        public string ImagePath
        {
            get => (string) this.GetValue(ImagePathProperty);
            set => this.SetValue(ImagePathProperty, value);
        }

        /// <summary>
        /// 图片
        /// </summary>
        public ImageSource ImageSource
        {
            get => (ImageSource) this.GetValue(ImageSourceProperty);
            set => this.SetValue(ImageSourceProperty, value);
        }

        /// <summary>
        /// 图片边长
        /// </summary>
        public double ImageSize
        {
            get => (double) this.GetValue(ImageSizeProperty);
            set => this.SetValue(ImageSizeProperty, value);
        }
    }
}
