namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System.Collections.Generic;
    using System.Windows.Controls;
    using Torrolor.LANVATRA.Frame.Models.Interface;

    /// <summary>
    /// 脚本容器：控件自上而下排成一列，可滚动。
    /// </summary>
    public partial class ScriptsListBox : UserControl, IScriptsBox
    {
        public ScriptsListBox()
        {
            this.InitializeComponent();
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
