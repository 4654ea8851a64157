// Stand-in for the unserved docking library (Torrolor.LANVATRA.Frame.AvalonDock): documents and anchorables.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

namespace Torrolor.LANVATRA.Frame.AvalonDock.Layout
{
    /// <summary>
    /// 布局内容：带标题的一块内容（文档或可停靠面板）
    /// </summary>
    [ContentProperty("Content")]
    public abstract class LayoutContent : LayoutElement
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(LayoutContent), new PropertyMetadata(null));

        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(LayoutContent),
                                        new PropertyMetadata(null, OnLayoutPropertyChanged));

        public static readonly DependencyProperty ContentIdProperty =
            DependencyProperty.Register("ContentId", typeof(string), typeof(LayoutContent), new PropertyMetadata(null));

        public static readonly DependencyProperty CanCloseProperty =
            DependencyProperty.Register("CanClose", typeof(bool), typeof(LayoutContent),
                                        new PropertyMetadata(true, OnLayoutPropertyChanged));

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(LayoutContent),
                                        new PropertyMetadata(false, OnIsActiveChanged));

        /// <summary>
        /// 关闭前（可取消）
        /// </summary>
        public event EventHandler<CancelEventArgs> Closing;

        /// <summary>
        /// 已关闭
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// 激活状态变化
        /// </summary>
        public event EventHandler IsActiveChanged;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get => (string)this.GetValue(TitleProperty);
            set => this.SetValue(TitleProperty, value);
        }

        /// <summary>
        /// 内容
        /// </summary>
        public object Content
        {
            get => this.GetValue(ContentProperty);
            set => this.SetValue(ContentProperty, value);
        }

        /// <summary>
        /// 内容标识（由宿主设置）
        /// </summary>
        public string ContentId
        {
            get => (string)this.GetValue(ContentIdProperty);
            set => this.SetValue(ContentIdProperty, value);
        }

        /// <summary>
        /// 是否可关闭
        /// </summary>
        public bool CanClose
        {
            get => (bool)this.GetValue(CanCloseProperty);
            set => this.SetValue(CanCloseProperty, value);
        }

        /// <summary>
        /// 是否为当前激活内容
        /// </summary>
        public bool IsActive
        {
            get => (bool)this.GetValue(IsActiveProperty);
            set => this.SetValue(IsActiveProperty, value);
        }

        internal override bool HasVisibleContent => true;

        /// <summary>
        /// 关闭：先引发 Closing，未取消则从所在窗格移除并引发 Closed。
        /// </summary>
        /// <returns>是否已关闭</returns>
        public bool Close()
        {
            var args = new CancelEventArgs();
            this.Closing?.Invoke(this, args);
            if (args.Cancel)
            {
                return false;
            }
            this.RemoveFromParent();
            this.Closed?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// 从所在窗格中移除
        /// </summary>
        protected void RemoveFromParent()
        {
            if (this.Parent is LayoutAnchorablePane anchorablePane && this is LayoutAnchorable anchorable)
            {
                anchorablePane.Children.Remove(anchorable);
            }
            else if (this.Parent is LayoutDocumentPane documentPane && this is LayoutDocument document)
            {
                documentPane.Children.Remove(document);
            }
        }

        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var content = (LayoutContent)d;
            content.IsActiveChanged?.Invoke(content, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 文档
    /// </summary>
    public class LayoutDocument : LayoutContent
    {
        /// <summary>
        /// 宿主打开文档时传入的参数（菜单的 Params）
        /// </summary>
        public string Params { get; set; }
    }

    /// <summary>
    /// 可停靠面板
    /// </summary>
    public class LayoutAnchorable : LayoutContent
    {
        public static readonly DependencyProperty CanHideProperty =
            DependencyProperty.Register("CanHide", typeof(bool), typeof(LayoutAnchorable),
                                        new PropertyMetadata(true, OnLayoutPropertyChanged));

        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(LayoutAnchorable),
                                        new PropertyMetadata(true, OnLayoutPropertyChanged));

        /// <summary>
        /// 是否可隐藏
        /// </summary>
        public bool CanHide
        {
            get => (bool)this.GetValue(CanHideProperty);
            set => this.SetValue(CanHideProperty, value);
        }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsVisible
        {
            get => (bool)this.GetValue(IsVisibleProperty);
            set => this.SetValue(IsVisibleProperty, value);
        }

        internal override bool HasVisibleContent => this.IsVisible;

        /// <summary>
        /// 隐藏（保留在布局中，可再设 IsVisible 显示）
        /// </summary>
        public void Hide()
        {
            this.IsVisible = false;
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            this.IsVisible = true;
        }
    }
}
