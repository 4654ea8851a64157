namespace CommonModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// Status texts shown to the operator; each value is also the text compared against, so editing
    /// a string changes both display and matching.
    /// </summary>
    public class DEV_STATUS
    {
        /// <summary>
        /// 未开始
        /// </summary>
        public const string UNSTART = "未开始";

        /// <summary>
        /// 开始定制
        /// </summary>
        public const string CUSTOM_GOING = "定制中...";

        /// <summary>
        /// 定制完成
        /// </summary>
        public const string CUSTOM_DONE = "定制完成";

        /// <summary>
        /// 定制失败
        /// </summary>
        public const string CUSTOM_FAIL = "定制失败";
        
        /// <summary>
        /// 定制后重启
        /// </summary>
        public const string CUSTOM_REBOOT = "定制后重启";

        /// <summary>
        /// 开始升级
        /// </summary>
        public const string UPGRADE_GOING = "升级中...";

        /// <summary>
        /// 升级状态
        /// </summary>
        public const string UPGRADE_STATUS = "升级状态";

        /// <summary>
        /// 升级完成
        /// </summary>
        public const string UPGRADE_DONE = "升级完成";

        /// <summary>
        /// 升级失败
        /// </summary>
        public const string UPGRADE_FAIL = "升级失败";

        /// <summary>
        /// 升级后重启
        /// </summary>
        public const string UPGRADE_REBOOT = "升级后重启";

        /// <summary>
        /// 测试等待
        /// </summary>
        public const string TEST_WAITTING = "等待测试";

        /// <summary>
        /// 开始测试
        /// </summary>
        public const string TEST_GOING = "测试中...";

        /// <summary>
        /// 测试完成
        /// </summary>
        public const string TEST_DONE = "测试完成";

        /// <summary>
        /// 测试失败
        /// </summary>
        public const string TEST_FAIL = "测试失败";

        /// <summary>
        /// 测试停止
        /// </summary>
        public const string TEST_Stop = "测试停止";


        /// <summary>
        /// 不支持定制
        /// </summary>
        public const string CUSTOM_NOTSUPPORT = "不支持定制";

        /// <summary>
        /// 不支持升级
        /// </summary>
        public const string UPGRADE_NOTSUPPORT = "不支持升级";

    }
}
