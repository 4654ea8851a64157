namespace CommonModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// Test step names; they are matched as exact strings against each TestUnit's TestName and the
    /// sequence Value.
    /// </summary>
    public class TestItem
    {
        /// <summary>
        /// 完全恢复
        /// </summary>
        public const string ResetConfig = "完全恢复";

        /// <summary>
        /// 软件升级
        /// </summary>
        public const string Update = "软件升级";

        /// <summary>
        /// 定制信息配置
        /// </summary>
        public const string Custom = "定制信息配置";

        /// <summary>
        /// 语音对讲
        /// </summary>
        public const string VoiceTalk = "语音对讲";

        /// <summary>
        /// MIC测试
        /// </summary>
        public const string MicTest = "MIC测试";

        /// <summary>
        /// 白光灯测试
        /// </summary>
        public const string WhiteLedTest = "白光灯测试";

        /// <summary>
        /// 红外灯测试
        /// </summary>
        public const string IrLedTest = "红外灯测试";

        /// <summary>
        /// 白天ircut测试
        /// </summary>
        public const string IrCutDayTest = "IRCut白天测试";

        /// <summary>
        /// 夜晚ircut测试
        /// </summary>
        public const string IrCutNightTest = "IRCut夜晚测试";

        /// <summary>
        /// 近聚焦测试
        /// </summary>
        public const string FocusNearTest = "近聚焦测试";

        /// <summary>
        /// 远聚焦测试
        /// </summary>
        public const string FocusFarTest = "远聚焦测试";

        /// <summary>
        /// 变倍+测试
        /// </summary>
        public const string ZoomInTest = "变倍+测试";

        /// <summary>
        /// 变倍-测试
        /// </summary>
        public const string ZoomOutTest = "变倍-测试";

        /// <summary>
        /// 云台向上测试
        /// </summary>
        public const string PTZUpTest = "云台测试-向上";

        /// <summary>
        /// 云台向下测试
        /// </summary>
        public const string PTZDownTest = "云台测试-向下";

        /// <summary>
        /// 云台向右测试
        /// </summary>
        public const string PTZRightTest = "云台测试-向右";

        /// <summary>
        /// 云台向左测试
        /// </summary>
        public const string PTZLeftTest = "云台测试-向左";

        /// <summary>
        /// WiFi测试
        /// </summary>
        public const string WiFiTest = "WiFi测试";

        /// <summary>
        /// SD卡测试
        /// </summary>
        public const string SDCardTest = "SD卡测试";
    }
}
