namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 输出颜色类别
    /// </summary>
    public enum OutputColorType
    {
        /// <summary>
        /// 黑色
        /// </summary>
        Normal = 0,

        /// <summary>
        /// 红色
        /// </summary>
        Red = 1,

        /// <summary>
        /// 绿色
        /// </summary>
        Green = 2
    }
}
