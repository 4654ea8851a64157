namespace CommonModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// 灯光模式（LedTypeCaps.GetLightMode的返回值）；感应模式下登录后不打开补光灯
    /// </summary>
    public enum LedType
    {
        /// <summary>
        /// The only named mode. Its value must match what GetLightMode reports for induction mode.
        /// </summary>
        INDUCTION = 3
    }
}
