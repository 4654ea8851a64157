/*
 * Holds the shared WPF brushes for list-row states: transparent by default, green for success, red
 * for failure, royal blue while testing and gray when selected. Each field is a single static,
 * reassignable brush, so every reader shares the same instance.
 */
using System.Windows.Media;

namespace CommonModuleCustomTool.Plugin.MergeTest
{
    public static class DEV_LIST_COLOR
    {
        /// <summary>
        /// 默认
        /// </summary>
        public static SolidColorBrush DEFAULT = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

        /// <summary>
        /// 成功
        /// </summary>
        public static SolidColorBrush SUCCESS = new SolidColorBrush(System.Windows.Media.Colors.Green);

        /// <summary>
        /// 失败
        /// </summary>
        public static SolidColorBrush FAILED = new SolidColorBrush(System.Windows.Media.Colors.Red);

        /// <summary>
        /// 测试中
        /// </summary>
        public static SolidColorBrush TESTING = new SolidColorBrush(System.Windows.Media.Colors.RoyalBlue);

        /// <summary>
        /// 选中
        /// </summary>
        public static SolidColorBrush SELECTED = new SolidColorBrush(System.Windows.Media.Colors.Gray);
    }
}
