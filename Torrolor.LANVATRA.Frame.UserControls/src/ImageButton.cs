namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System.Windows;

    /// <summary>
    /// 图标按钮：小图标（ImageSource 或 ImagePath）加可选文字，执行 Command；图标边长默认 16。
    /// 外观在 Themes/Generic.xaml 中。
    /// </summary>
    public class ImageButton : ImageButtonBase
    {
        static ImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (ImageButton), new FrameworkPropertyMetadata(typeof (ImageButton)));
            ImageSizeProperty.OverrideMetadata(typeof (ImageButton), new PropertyMetadata(16d));
        }
    }
}
