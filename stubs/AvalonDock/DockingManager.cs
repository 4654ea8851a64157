// Stand-in for the unserved docking library (Torrolor.LANVATRA.Frame.AvalonDock): the docking host control.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Threading;
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;

namespace Torrolor.LANVATRA.Frame.AvalonDock
{
    /// <summary>
    /// 停靠管理器：把布局模型（LayoutRoot）呈现为可调整大小的面板与选项卡。
    /// 面板按方向分列/分行（未锁定时带分隔条），窗格以选项卡显示其内容，隐藏的内容与空窗格不显示。
    /// </summary>
    [ContentProperty("Layout")]
    public class DockingManager : ContentControl
    {
        public static readonly DependencyProperty LayoutProperty =
            DependencyProperty.Register("Layout", typeof(LayoutRoot), typeof(DockingManager),
                                        new PropertyMetadata(null, OnLayoutChanged));

        /// <summary>
        /// 上次呈现时放置内容的容器；重新呈现前先清空，使内容可以换到新容器中。
        /// </summary>
        private readonly List<ContentControl> hosts = new List<ContentControl>();

        private bool rebuildPending;

        /// <summary>
        /// 布局
        /// </summary>
        public LayoutRoot Layout
        {
            get => (LayoutRoot)this.GetValue(LayoutProperty);
            set => this.SetValue(LayoutProperty, value);
        }

        private static void OnLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var manager = (DockingManager)d;
            if (e.OldValue is LayoutRoot oldRoot)
            {
                oldRoot.Updated -= manager.Layout_Updated;
            }
            if (e.NewValue is LayoutRoot newRoot)
            {
                newRoot.Updated += manager.Layout_Updated;
            }
            manager.ScheduleRebuild();
        }

        private void Layout_Updated(object sender, EventArgs e)
        {
            this.ScheduleRebuild();
        }

        /// <summary>
        /// 合并同一轮中的多次变化，只呈现一次。
        /// </summary>
        private void ScheduleRebuild()
        {
            if (this.rebuildPending)
            {
                return;
            }
            this.rebuildPending = true;
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(this.Rebuild));
        }

        private void Rebuild()
        {
            this.rebuildPending = false;
            foreach (ContentControl host in this.hosts)
            {
                host.Content = null;
            }
            this.hosts.Clear();
            LayoutRoot root = this.Layout;
            this.Content = root?.RootPanel != null && root.RootPanel.HasVisibleContent
                               ? this.Build(root.RootPanel, root.LockLayout)
                               : null;
        }

        private UIElement Build(LayoutElement element, bool locked)
        {
            switch (element)
            {
                case LayoutPanel panel:
                    return this.BuildGroup(panel.Children, panel.Orientation, locked);
                case LayoutAnchorablePaneGroup group:
                    return this.BuildGroup(group.Children, group.Orientation, locked);
                case LayoutAnchorablePane anchorablePane:
                    return this.BuildTabs(anchorablePane.Children, Dock.Bottom);
                case LayoutDocumentPane documentPane:
                    return this.BuildTabs(documentPane.Children, Dock.Top);
                case LayoutContent content:
                    return this.BuildTabs(new[] { content }, Dock.Top);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 按方向排列子元素，各自占 DockWidth / DockHeight，中间放分隔条。
        /// </summary>
        private UIElement BuildGroup<T>(IEnumerable<T> children, Orientation orientation, bool locked) where T : LayoutElement
        {
            var grid = new Grid();
            bool horizontal = orientation == Orientation.Horizontal;
            int index = 0;
            foreach (T child in children)
            {
                if (!child.HasVisibleContent)
                {
                    continue;
                }
                if (index > 0)
                {
                    var splitter = new GridSplitter
                    {
                        IsEnabled = !locked,
                        ResizeBehavior = GridResizeBehavior.PreviousAndNext,
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Stretch
                    };
                    this.AddCell(grid, splitter, horizontal, index++, GridLength.Auto);
                    if (horizontal)
                    {
                        splitter.Width = 4d;
                    }
                    else
                    {
                        splitter.Height = 4d;
                    }
                }
                GridLength length = child.GetDockLength(horizontal);
                this.AddCell(grid, this.Build(child, locked), horizontal, index++, length);
            }
            return grid;
        }

        private void AddCell(Grid grid, UIElement element, bool horizontal, int index, GridLength length)
        {
            if (horizontal)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = length });
                Grid.SetColumn(element, index);
            }
            else
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = length });
                Grid.SetRow(element, index);
            }
            grid.Children.Add(element);
        }

        /// <summary>
        /// 窗格：每个可见内容一个选项卡，标题绑定 Title，可关闭/可隐藏的带关闭按钮。
        /// </summary>
        private UIElement BuildTabs<T>(IEnumerable<T> contents, Dock tabPlacement) where T : LayoutContent
        {
            var tabControl = new TabControl { TabStripPlacement = tabPlacement };
            foreach (T content in contents)
            {
                if (!content.HasVisibleContent)
                {
                    continue;
                }
                var item = new TabItem
                {
                    Header = this.BuildHeader(content),
                    Content = content.Content,
                    Tag = content
                };
                this.hosts.Add(item);
                tabControl.Items.Add(item);
                if (content.IsActive)
                {
                    tabControl.SelectedItem = item;
                }
                content.IsActiveChanged -= this.Content_IsActiveChanged;
                content.IsActiveChanged += this.Content_IsActiveChanged;
            }
            tabControl.SelectionChanged += (sender, e) =>
            {
                if (!ReferenceEquals(e.OriginalSource, tabControl))
                {
                    return;
                }
                foreach (TabItem removed in e.RemovedItems)
                {
                    ((LayoutContent)removed.Tag).IsActive = false;
                }
                foreach (TabItem added in e.AddedItems)
                {
                    ((LayoutContent)added.Tag).IsActive = true;
                }
            };
            return tabControl;
        }

        /// <summary>
        /// 内容被激活（如再次打开已打开的文档）时选中它的选项卡。
        /// </summary>
        private void Content_IsActiveChanged(object sender, EventArgs e)
        {
            if (((LayoutContent)sender).IsActive)
            {
                foreach (ContentControl host in this.hosts)
                {
                    if (host.Tag == sender && host is TabItem tab)
                    {
                        tab.IsSelected = true;
                    }
                }
            }
        }

        private object BuildHeader(LayoutContent content)
        {
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            var title = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
            title.SetBinding(TextBlock.TextProperty, new Binding("Title") { Source = content });
            header.Children.Add(title);

            var anchorable = content as LayoutAnchorable;
            if (content.CanClose || (anchorable != null && anchorable.CanHide))
            {
                var close = new Button
                {
                    Content = "×",
                    Margin = new Thickness(4d, 0d, 0d, 0d),
                    Padding = new Thickness(2d, 0d, 2d, 0d),
                    VerticalAlignment = VerticalAlignment.Center
                };
                close.Click += (sender, e) =>
                {
                    // 可关闭则关闭（可被 Closing 取消），否则只隐藏。
                    if (content.CanClose)
                    {
                        content.Close();
                    }
                    else
                    {
                        anchorable?.Hide();
                    }
                };
                header.Children.Add(close);
            }
            return header;
        }
    }
}
