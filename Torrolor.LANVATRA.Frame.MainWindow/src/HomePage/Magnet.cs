using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Torrolor.LANVATRA.Frame.MainWindow.HomePage
{
    /// <summary>
    /// 磁贴点击事件（参数为被点击的磁贴）
    /// </summary>
    public delegate void MagnetClickDelegate(object sender);

    /// <summary>
    /// 首页磁贴：显示一个菜单项，右键“移除”时引发冒泡的 Remove 事件后离开所在磁贴位
    /// </summary>
    public class Magnet : ContentControl
    {
        public static readonly RoutedEvent RemoveEvent =
            EventManager.RegisterRoutedEvent("Remove", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Magnet));

        public Magnet(MagnetData data)
        {
            Data = data;
            Content = data.Title;
            Template = MagnetTile.CreateTemplate(typeof(Magnet));
            Background = new SolidColorBrush(Color.FromRgb(0x2B, 0x78, 0xC4));
            Foreground = Brushes.White;
            FontSize = 16;
            HorizontalContentAlignment = HorizontalAlignment.Center;
            VerticalContentAlignment = VerticalAlignment.Center;

            var remove = new MenuItem { Header = "移除" };
            remove.Click += (sender, e) => RemoveSelf();
            ContextMenu = new ContextMenu();
            ContextMenu.Items.Add(remove);
        }

        public MagnetData Data { get; private set; }

        public string Id => Data.Id;

        public string Title => Data.Title;

        public event RoutedEventHandler Remove
        {
            add { AddHandler(RemoveEvent, value); }
            remove { RemoveHandler(RemoveEvent, value); }
        }

        private void RemoveSelf()
        {
            // 先引发事件（此时仍在磁贴位中，事件能冒泡到磁贴盒），再空出磁贴位
            RaiseEvent(new RoutedEventArgs(RemoveEvent, this));
            if (Parent is ContentControl tile)
            {
                tile.Content = null;
            }
        }
    }
}
