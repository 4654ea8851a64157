using System;
using System.IO;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 程序路径（均以目录分隔符结尾）。
    /// 程序目录：Lauch.exe 在根目录，各部件在 Torrolor.LANVATRA\ 下。
    /// </summary>
    public static class PathConstants
    {
        private static readonly string Sep = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// 程序根目录（Lauch.exe 所在目录）
        /// </summary>
        public static string RootPath { get; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/') + Sep;

        /// <summary>
        /// 部件目录（插件DLL、资源）
        /// </summary>
        private static string FramePath => RootPath + "Torrolor.LANVATRA" + Sep;

        /// <summary>
        /// 用户数据目录（数据库、日志、临时文件、UserSetting）
        /// </summary>
        public static string UserDataPath => RootPath + "UserData" + Sep;

        /// <summary>
        /// 用户配置目录，随程序发布（Servers.xml、Menus.xml、UserConfig.xml、TestUnitSource、Resources、DeviceInfo）
        /// </summary>
        public static string UserConfigPath => RootPath + "UserConfig" + Sep;

        /// <summary>
        /// 框架配置目录（MemoryCacheConfig.xml、TestRecordDBConfig.xml、SystemConfig.utd、默认UserConfig.xml）
        /// </summary>
        public static string FrameConfigPath => FramePath + "Config" + Sep;

        /// <summary>
        /// 框架工具目录（OpenDHCP 等外部程序）
        /// </summary>
        public static string FrameTookitsPath => FramePath + "Tookits" + Sep;

        /// <summary>
        /// 插件目录（菜单中的DllName相对此目录）
        /// </summary>
        public static string UserPluginsPath => FramePath;

        /// <summary>
        /// 测试记录数据库存放目录（待上传）
        /// </summary>
        public static string TestRecordDBPath => UserDataPath + "TestRecord" + Sep;

        /// <summary>
        /// 当前用户的AppData（Roaming）目录
        /// </summary>
        public static string AppdataPath => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).TrimEnd('\\', '/') + Sep;
    }
}
