namespace CommonModuleCustomTool.Plugin.MergeTest.Model
{
    /// <summary>
    /// 测试项类型
    /// Normal：执行完即出结果；Manual：手动项，开始后由下一项或Stop结束；
    /// Manual_ON_OFF：手动开/关项（如补光灯），再次开始只重新准备；Auto：自动项（定制、升级）
    /// </summary>
    public enum EnumTestType
    {
        /// <summary>
        /// Listed first, so it is 0: an unset test type reads as Normal.
        /// </summary>
        Normal,
        Manual,
        Manual_ON_OFF,
        Auto
    }
}
