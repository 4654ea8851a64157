// Stand-in for the unserved docking library (Torrolor.LANVATRA.Frame.AvalonDock): panels and panes.
using System.Windows;
using System.Windows.Controls;

namespace Torrolor.LANVATRA.Frame.AvalonDock.Layout
{
    /// <summary>
    /// 布局面板：按方向排列子面板
    /// </summary>
    public class LayoutPanel : LayoutGroup<LayoutElement>
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(LayoutPanel),
                                        new PropertyMetadata(Orientation.Horizontal, OnLayoutPropertyChanged));

        /// <summary>
        /// 排列方向
        /// </summary>
        public Orientation Orientation
        {
            get => (Orientation)this.GetValue(OrientationProperty);
            set => this.SetValue(OrientationProperty, value);
        }
    }

    /// <summary>
    /// 可停靠窗格组：按方向排列多个可停靠窗格
    /// </summary>
    public class LayoutAnchorablePaneGroup : LayoutGroup<LayoutAnchorablePane>
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(LayoutAnchorablePaneGroup),
                                        new PropertyMetadata(Orientation.Horizontal, OnLayoutPropertyChanged));

        /// <summary>
        /// 排列方向
        /// </summary>
        public Orientation Orientation
        {
            get => (Orientation)this.GetValue(OrientationProperty);
            set => this.SetValue(OrientationProperty, value);
        }
    }

    /// <summary>
    /// 可停靠窗格：以选项卡显示其中的可停靠内容
    /// </summary>
    public class LayoutAnchorablePane : LayoutGroup<LayoutAnchorable>
    {
        public LayoutAnchorablePane()
        {
        }

        public LayoutAnchorablePane(LayoutAnchorable anchorable)
        {
            this.Children.Add(anchorable);
        }
    }

    /// <summary>
    /// 文档窗格：以选项卡显示其中的文档
    /// </summary>
    public class LayoutDocumentPane : LayoutGroup<LayoutDocument>
    {
        public LayoutDocumentPane()
        {
        }

        public LayoutDocumentPane(LayoutDocument document)
        {
            this.Children.Add(document);
        }
    }
}
