/*
 * Lists four output colours plus many alias names that share their values, so callers using
 * different spellings all compile against the same four numbers, 0 to 3.
 */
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
        Green = 2,

        /// <summary>
        /// 蓝色
        /// </summary>
        Blue = 3,

        // 调用方的其它写法（别名）
        NORMAL = Normal,
        /// <summary>
        /// Aliases compare equal to their target, so ToString on such a value may return any of the
        /// names that share it.
        /// </summary>
        Black = Normal,
        BLACK = Normal,
        OC_Normal = Normal,
        None = Normal,
        NullOutputColor = Normal,
        Default = Normal,
        Info = Normal,
        Information = Normal,
        Command = Normal,
        Error = Red,
        ERROR = Red,
        ErrorRed = Red,
        RED = Red,
        REDCOLOR = Red,
        OC_Error = Red,
        Pass = Green,
        SUCCESS = Green,
        Primary = Blue,
        ConsoleFgColorChanged = Blue
    }
}
