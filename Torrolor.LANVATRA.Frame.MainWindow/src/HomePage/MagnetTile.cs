using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Torrolor.LANVATRA.Frame.MainWindow.HomePage
{
    /// <summary>
    /// 首页磁贴位：空时显示底色（点击可选择磁贴），有内容时承载一个 Magnet
    /// </summary>
    public class MagnetTile : ContentControl
    {
        public MagnetTile()
        {
            Template = CreateTemplate(typeof(MagnetTile));
            Background = new SolidColorBrush(Color.FromRgb(0xE8, 0xE8, 0xE8));
            Margin = new Thickness(6);
            MinHeight = 80;
            MinWidth = 120;
        }

        /// <summary>
        /// 带底色的模板，使空磁贴位也能接收鼠标点击
        /// </summary>
        internal static ControlTemplate CreateTemplate(Type owner)
        {
            var border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(Control.BackgroundProperty));
            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetValue(FrameworkElement.HorizontalAlignmentProperty, new TemplateBindingExtension(Control.HorizontalContentAlignmentProperty));
            presenter.SetValue(FrameworkElement.VerticalAlignmentProperty, new TemplateBindingExtension(Control.VerticalContentAlignmentProperty));
            border.AppendChild(presenter);
            return new ControlTemplate(owner) { VisualTree = border };
        }
    }
}
