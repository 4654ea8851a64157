using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 日志（NLog）：没有NLog.config时写到 UserData\Log\ 下按日期分的文件
    /// </summary>
    public static class LoggerHelper
    {
        static LoggerHelper()
        {
            // An existing configuration, such as one loaded from NLog.config, is kept; the
            // fallback writes Debug and above to one file per day under UserData\Log.
            if (LogManager.Configuration == null)
            {
                var config = new LoggingConfiguration();
                var file = new FileTarget("file")
                {
                    FileName = Path.Combine(PathConstants.UserDataPath, "Log", "${shortdate}.log"),
                    Layout = "${longdate} [${level:uppercase=true}] ${logger} ${message} ${exception:format=tostring}",
                    Encoding = System.Text.Encoding.UTF8
                };
                config.AddRule(LogLevel.Debug, LogLevel.Fatal, file);
                LogManager.Configuration = config;
            }
            DefaultLogger = LogManager.GetLogger("Default");
            // Both properties refer to the same logger.
            Logger = DefaultLogger;
        }

        /// <summary>
        /// 默认日志对象
        /// </summary>
        public static Logger DefaultLogger { get; private set; }

        /// <summary>
        /// 日志对象（与DefaultLogger相同）
        /// </summary>
        public static Logger Logger { get; private set; }
    }
}
