// Stand-in for the unserved docking library (Torrolor.LANVATRA.Frame.AvalonDock): layout root.
using System;
using System.Windows;
using System.Windows.Markup;

namespace Torrolor.LANVATRA.Frame.AvalonDock.Layout
{
    /// <summary>
    /// 布局根
    /// </summary>
    [ContentProperty("RootPanel")]
    public class LayoutRoot : LayoutElement
    {
        public static readonly DependencyProperty LockLayoutProperty =
            DependencyProperty.Register("LockLayout", typeof(bool), typeof(LayoutRoot),
                                        new PropertyMetadata(false, OnLayoutPropertyChanged));

        private LayoutPanel rootPanel;

        /// <summary>
        /// 布局有变化（子节点、可见性、尺寸等）
        /// </summary>
        public event EventHandler Updated;

        /// <summary>
        /// 根面板
        /// </summary>
        public LayoutPanel RootPanel
        {
            get => this.rootPanel;
            set
            {
                if (this.rootPanel != null)
                {
                    this.rootPanel.Parent = null;
                }
                this.rootPanel = value;
                if (value != null)
                {
                    value.Parent = this;
                }
                this.OnUpdated();
            }
        }

        /// <summary>
        /// 锁定布局：锁定后不能拖动分隔条调整面板大小
        /// </summary>
        public bool LockLayout
        {
            get => (bool)this.GetValue(LockLayoutProperty);
            set => this.SetValue(LockLayoutProperty, value);
        }

        internal override bool HasVisibleContent => this.rootPanel != null && this.rootPanel.HasVisibleContent;

        internal void OnUpdated()
        {
            this.Updated?.Invoke(this, EventArgs.Empty);
        }
    }
}
