namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// 带图片的按钮（PictrueButton、ImageButton）的共同部分：ImagePath、ImageSource、ImageSize。
    /// 各自的外观在 Themes/Generic.xaml 中。
    /// </summary>
    public abstract class ImageButtonBase : Button
    {
        /// <summary>
        /// 图片路径（如 "/程序集;component/Resources/xx.png"）
        /// </summary>
        public static readonly DependencyProperty ImagePathProperty =
            DependencyProperty.Register("ImagePath", typeof (string), typeof (ImageButtonBase),
                                        new PropertyMetadata(null, OnImagePathChanged));

        /// <summary>
        /// 图片（由 ImagePath 生成）
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof (ImageSource), typeof (ImageButtonBase),
                                        new PropertyMetadata(null));

        /// <summary>
        /// 图片边长（默认值由各按钮类型给出）
        /// </summary>
        public static readonly DependencyProperty ImageSizeProperty =
            DependencyProperty.Register("ImageSize", typeof (double), typeof (ImageButtonBase),
                                        new PropertyMetadata(32d));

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

        private static void OnImagePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetValue(ImageSourceProperty, LoadImage(e.NewValue as string));
        }

        /// <summary>
        /// 由路径加载图片：以 "/" 开头的按 pack 资源路径处理，其余按绝对路径/URI 处理；
        /// 找不到时返回 null（按钮只显示文字）。
        /// </summary>
        internal static ImageSource LoadImage(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }
            try
            {
                Uri uri = path.StartsWith("/", StringComparison.Ordinal)
                              ? new Uri("pack://application:,,," + path, UriKind.Absolute)
                              : new Uri(path, UriKind.RelativeOrAbsolute);
                var image = new BitmapImage();
                image.BeginInit();
                image.UriSource = uri;
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
