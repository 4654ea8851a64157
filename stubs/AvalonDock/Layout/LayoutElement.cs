// Stand-in for the unserved docking library (Torrolor.LANVATRA.Frame.AvalonDock): layout model base.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Markup;

namespace Torrolor.LANVATRA.Frame.AvalonDock.Layout
{
    /// <summary>
    /// 布局元素基类：一个不可见的布局模型节点，由 DockingManager 呈现。
    /// </summary>
    public abstract class LayoutElement : DependencyObject
    {
        /// <summary>
        /// 父节点
        /// </summary>
        public LayoutElement Parent { get; internal set; }

        /// <summary>
        /// 所在的布局根
        /// </summary>
        public LayoutRoot Root
        {
            get
            {
                LayoutElement element = this;
                while (element.Parent != null)
                {
                    element = element.Parent;
                }
                return element as LayoutRoot;
            }
        }

        /// <summary>
        /// 通知布局根重新呈现
        /// </summary>
        protected internal void RaiseLayoutChanged()
        {
            this.Root?.OnUpdated();
        }

        /// <summary>
        /// 依赖属性变更后重新呈现布局
        /// </summary>
        internal static void OnLayoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LayoutElement)d).RaiseLayoutChanged();
        }

        /// <summary>
        /// 是否含有可见内容（无可见内容的面板不呈现）
        /// </summary>
        internal abstract bool HasVisibleContent { get; }

        /// <summary>
        /// 在父面板中所占的宽度（水平）或高度（垂直）
        /// </summary>
        internal virtual GridLength GetDockLength(bool horizontal)
        {
            return new GridLength(1d, GridUnitType.Star);
        }
    }

    /// <summary>
    /// 带子节点的布局元素
    /// </summary>
    [ContentProperty("Children")]
    public abstract class LayoutGroup<T> : LayoutElement where T : LayoutElement
    {
        public static readonly DependencyProperty DockWidthProperty =
            DependencyProperty.Register("DockWidth", typeof(GridLength), typeof(LayoutGroup<T>),
                                        new PropertyMetadata(new GridLength(1d, GridUnitType.Star), OnLayoutPropertyChanged));

        public static readonly DependencyProperty DockHeightProperty =
            DependencyProperty.Register("DockHeight", typeof(GridLength), typeof(LayoutGroup<T>),
                                        new PropertyMetadata(new GridLength(1d, GridUnitType.Star), OnLayoutPropertyChanged));

        protected LayoutGroup()
        {
            this.Children = new ObservableCollection<T>();
            this.Children.CollectionChanged += this.Children_CollectionChanged;
        }

        /// <summary>
        /// 子节点
        /// </summary>
        public ObservableCollection<T> Children { get; private set; }

        /// <summary>
        /// 停靠宽度（水平排列时使用）
        /// </summary>
        public GridLength DockWidth
        {
            get => (GridLength)this.GetValue(DockWidthProperty);
            set => this.SetValue(DockWidthProperty, value);
        }

        /// <summary>
        /// 停靠高度（垂直排列时使用）
        /// </summary>
        public GridLength DockHeight
        {
            get => (GridLength)this.GetValue(DockHeightProperty);
            set => this.SetValue(DockHeightProperty, value);
        }

        internal override bool HasVisibleContent
        {
            get
            {
                foreach (T child in this.Children)
                {
                    if (child.HasVisibleContent)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal override GridLength GetDockLength(bool horizontal)
        {
            return horizontal ? this.DockWidth : this.DockHeight;
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                {
                    if (item.Parent == this)
                    {
                        item.Parent = null;
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (T item in e.NewItems)
                {
                    item.Parent = this;
                }
            }
            this.RaiseLayoutChanged();
        }
    }
}
