namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System.Windows;

    /// <summary>
    /// 图片按钮：上方图片（ImagePath），下方文字（Content），执行 Command；图片边长默认 32。
    /// 外观在 Themes/Generic.xaml 中。
    /// </summary>
    public class PictrueButton : ImageButtonBase
    {
        static PictrueButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (PictrueButton), new FrameworkPropertyMetadata(typeof (PictrueButton)));
        }
    }
}
