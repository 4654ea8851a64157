namespace Torrolor.LANVATRA.Frame.UserControls
{
    /// <summary>
    /// 路径选择方式
    /// </summary>
    public enum SelectModeType
    {
        /// <summary>
        /// 选择单个文件
        /// </summary>
        file = 0,

        /// <summary>
        /// 选择文件夹
        /// </summary>
        folder = 1,

        /// <summary>
        /// 选择多个文件（路径以 ";" 分隔）
        /// </summary>
        list = 2,

        SingleFile = file,
        File = file,
        Directory = folder,
    }
}
