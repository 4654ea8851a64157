namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using Torrolor.LANVATRA.Frame.Models.Interface;

    /// <summary>
    /// 脚本容器：控件按 UniformGridColumn 列均匀排成网格（先行后列）。
    /// </summary>
    public partial class ScriptsUniformGridBox : UserControl, IScriptsBox
    {
        public ScriptsUniformGridBox()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 网格列数
        /// </summary>
        public int UniformGridColumn
        {
            get => this.itemsPanel.Columns;
            set => this.itemsPanel.Columns = value;
        }

        /// <summary>
        /// 网格在容器中的垂直对齐（Stretch 时铺满，Top 时靠上）
        /// </summary>
        public VerticalAlignment ContentVerticalAlignment
        {
            get => this.itemsPanel.VerticalAlignment;
            set => this.itemsPanel.VerticalAlignment = value;
        }

        /// <summary>
        /// 网格在容器中的水平对齐
        /// </summary>
        public HorizontalAlignment ContentHorizontalAlignment
        {
            get => this.itemsPanel.HorizontalAlignment;
            set => this.itemsPanel.HorizontalAlignment = value;
        }

        /// <summary>
        /// 添加控件
        /// </summary>
        public void AddControl(Control control)
        {
            this.itemsPanel.Children.Add(control);
        }

        /// <summary>
        /// 清除容器
        /// </summary>
        public void ClearControl()
        {
            this.itemsPanel.Children.Clear();
        }

        /// <summary>
        /// 交换两个位置上的控件
        /// </summary>
        public void Swap(int oldControl, int newControl)
        {
            ScriptsBoxHelper.Swap(this.itemsPanel.Children, oldControl, newControl);
        }

        /// <summary>
        /// 按所给索引顺序重新排序
        /// </summary>
        public void Reorder(List<int> newIndex)
        {
            ScriptsBoxHelper.Reorder(this.itemsPanel.Children, newIndex);
        }
    }
}
