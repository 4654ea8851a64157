namespace Torrolor.LANVATRA.Frame.Models.Enum
{
    /// <summary>
    /// 按钮排列方式
    /// </summary>
    public enum ButtonsAlignment
    {
        /// <summary>
        /// 左对齐
        /// </summary>
        Left = 0,
        /// <summary>
        /// 右对齐
        /// </summary>
        Right = 1,
    }
}
