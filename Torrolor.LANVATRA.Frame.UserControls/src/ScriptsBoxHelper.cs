namespace Torrolor.LANVATRA.Frame.UserControls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// 脚本容器共用的换位/排序
    /// </summary>
    internal static class ScriptsBoxHelper
    {
        /// <summary>
        /// 交换两个位置上的元素；位置越界时不做任何事。
        /// </summary>
        public static void Swap(UIElementCollection children, int first, int second)
        {
            if (first == second || first < 0 || second < 0 || first >= children.Count || second >= children.Count)
            {
                return;
            }
            int low = first < second ? first : second;
            int high = first < second ? second : first;
            UIElement lowElement = children[low];
            UIElement highElement = children[high];
            children.RemoveAt(high);
            children.RemoveAt(low);
            children.Insert(low, highElement);
            children.Insert(high, lowElement);
        }

        /// <summary>
        /// 重新排序：新顺序第 k 个位置放原来的第 newIndex[k] 个元素；
        /// 越界或重复的索引跳过，未列出的元素按原顺序排在后面。
        /// </summary>
        public static void Reorder(UIElementCollection children, List<int> newIndex)
        {
            if (newIndex == null)
            {
                return;
            }
            List<UIElement> old = children.Cast<UIElement>().ToList();
            var used = new HashSet<int>();
            var ordered = new List<UIElement>();
            foreach (int index in newIndex)
            {
                if (index >= 0 && index < old.Count && used.Add(index))
                {
                    ordered.Add(old[index]);
                }
            }
            for (int i = 0; i < old.Count; i++)
            {
                if (!used.Contains(i))
                {
                    ordered.Add(old[i]);
                }
            }
            children.Clear();
            foreach (UIElement element in ordered)
            {
                children.Add(element);
            }
        }
    }
}
