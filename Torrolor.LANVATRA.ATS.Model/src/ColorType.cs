namespace Torrolor.LANVATRA.ATS.Model
{
    /// <summary>
    /// Numeric values are fixed; Black (0) is the default for an unset value.
    /// </summary>
    public enum ColorType
    {
        /// <summary>
        /// 默认黑色
        /// </summary>
        Black = 0,

        /// <summary>
        /// 蓝色
        /// </summary>
        Blue = 1,


        /// <summary>
        /// 红色
        /// </summary>
        Red = 2,

        /// <summary>
        /// 绿色
        /// </summary>
        Green = 3,

        /// <summary>
        /// 灰色
        /// </summary>
        Gray = 4,

        /// <summary>
        /// 失败(红色)
        /// </summary>
        Failed = Red,

        /// <summary>
        /// 正常(默认黑色)
        /// </summary>
        Normal = Black,

    }
}
