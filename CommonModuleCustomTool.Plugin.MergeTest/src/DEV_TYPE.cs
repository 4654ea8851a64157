namespace CommonModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// Device kinds kept as display strings, so a value compared elsewhere must match these texts
    /// exactly, including the language.
    /// </summary>
    public class DEV_TYPE
    {
        /// <summary>
        /// 定焦款IPC
        /// </summary>
        public const string PRIMELENS = "定焦款IPC";

        /// <summary>
        /// 变焦款IPC
        /// </summary>
        public const string ZOOMLENS = "变焦款IPC";

        /// <summary>
        /// 球机云台
        /// </summary>
        public const string PTZ = "球机云台";

    }
}
