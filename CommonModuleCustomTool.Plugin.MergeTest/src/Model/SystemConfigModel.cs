namespace CommonModuleCustomTool.Plugin.MergeTest.Model
{
    /// <summary>
    /// 系统配置（%AppData%\CommonModuleCustomTool\systemconfig.utd，由Form_SystemConfig写入，CacheHelper读取）
    /// </summary>
    public class SystemConfigModel
    {
        /// <summary>
        /// 文件同步
        /// </summary>
        public FileSyncModel FileSyncModel { get; set; } = new FileSyncModel();
        /// <summary>
        /// 视频上显示版本号
        /// </summary>
        public bool IsShowVersionOSD { get; set; }
        /// <summary>
        /// 视频上显示测试项
        /// </summary>
        public bool IsShowTestItemOSD { get; set; }
        /// <summary>
        /// 使用指定的设备用户名
        /// </summary>
        public bool IsSpecificUserName { get; set; }
        /// <summary>
        /// 使用指定的设备密码
        /// </summary>
        public bool IsSpecificPassword { get; set; }
        /// <summary>
        /// 只测试IP段内的设备
        /// </summary>
        public bool IPSegmentEnable { get; set; }
        public string StartIP { get; set; }
        public string EndIP { get; set; }
        /// <summary>
        /// 登录后打开补光灯
        /// </summary>
        public bool IsOpenLamp { get; set; }
        /// <summary>
        /// 检查设备版本
        /// </summary>
        public bool IsCheckVersion { get; set; }
        public string Version { get; set; }
    }

    /// <summary>
    /// 文件同步设置：作为服务端共享UserSetting，或作为客户端从服务端拷贝
    /// </summary>
    public class FileSyncModel
    {
        public bool IsEnable { get; set; }
        public SyncType SyncType { get; set; }
        /// <summary>
        /// 服务端地址，形如 IP(计算机名)
        /// </summary>
        public string ServerIPWithName { get; set; }
    }

    /// <summary>
    /// 文件同步中本机的角色
    /// </summary>
    public enum SyncType
    {
        Client,
        Server
    }

    /// <summary>
    /// 测试项信息（测试项列表的显示行）
    /// </summary>
    public class TestItemModel
    {
    }
}
