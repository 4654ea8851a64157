using System.Collections.Generic;
using System.Windows.Controls;

namespace Torrolor.LANVATRA.Frame.Models.Interface
{
    /// <summary>
    /// 嵌套脚本容器接口
    /// </summary>
    public interface IScriptsBox
    {
        /// <summary>
        /// 添加控件
        /// </summary>
        void AddControl(Control control);
        /// <summary>
        /// 清除隔离容器
        /// </summary>
        void ClearControl();

        /// <summary>
        /// 交换脚本容器中的位置
        /// </summary>
        /// <param name="oldControl">旧脚本位置</param>
        /// <param name="newControl">新脚本位置</param>
        void Swap(int oldControl, int newControl);

        /// <summary>
        /// 按所给索引顺序对容器内脚本重新排序
        /// </summary>
        void Reorder(List<int> newIndex);
    }
}
