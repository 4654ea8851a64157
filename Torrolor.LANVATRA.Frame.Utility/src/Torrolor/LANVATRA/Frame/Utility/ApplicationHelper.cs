using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 应用程序全局设置：资源、语言、异常处理
    /// </summary>
    public static class ApplicationHelper
    {
        private static string forcedLanguage;

        /// <summary>
        /// 当前语言（如 zh-CN）
        /// </summary>
        public static string CurrentLanguage { get; private set; } = "zh-CN";

        /// <summary>
        /// 语言文件目录：Torrolor.LANVATRA\Resources\Language\&lt;语言&gt;\*.xaml
        /// </summary>
        public static string LanguagePath(string language)
        {
            return PathConstants.UserPluginsPath + "Resources" + Path.DirectorySeparatorChar + "Language" + Path.DirectorySeparatorChar + language + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// 初始化应用资源：没有Application时创建一个，并加载语言
        /// </summary>
        public static void InitApplicationResources()
        {
            if (Application.Current == null)
            {
                new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            }
            LoadLanguage();
        }

        /// <summary>
        /// 追加资源字典（pack URI）
        /// </summary>
        public static void AppendResource(string packUri)
        {
            Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(packUri, UriKind.RelativeOrAbsolute) });
        }

        /// <summary>
        /// 注册UI线程、非UI线程和Task的未处理异常：记录日志并提示
        /// </summary>
        public static void InitApplicationException()
        {
            Application.Current.DispatcherUnhandledException += (sender, e) =>
            {
                LoggerHelper.DefaultLogger.Error(e.Exception);
                e.Handled = true;
                MessageBox.Show(e.Exception.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            };
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                LoggerHelper.DefaultLogger.Error(e.ExceptionObject as Exception);
            };
            TaskScheduler.UnobservedTaskException += (sender, e) =>
            {
                LoggerHelper.DefaultLogger.Error(e.Exception);
                e.SetObserved();
            };
        }

        /// <summary>
        /// 加载语言：给定语言时使用并记住它，否则用 UserConfig.xml 中的 Language（默认 zh-CN）
        /// </summary>
        public static void LoadLanguage(string language = null)
        {
            if (!string.IsNullOrWhiteSpace(language))
            {
                forcedLanguage = language;
            }
            CurrentLanguage = forcedLanguage ?? ReadConfiguredLanguage();
            ResourceHelper.LoadStrings(LanguagePath(CurrentLanguage));
        }

        /// <summary>
        /// 把当前语言的资源字典并入应用资源（供XAML的DynamicResource使用）
        /// </summary>
        public static void LoadAllResource()
        {
            var folder = LanguagePath(CurrentLanguage);
            if (Application.Current == null || !Directory.Exists(folder))
            {
                return;
            }
            foreach (var file in Directory.GetFiles(folder, "*.xaml"))
            {
                using (var stream = File.OpenRead(file))
                {
                    if (XamlReader.Load(stream) is ResourceDictionary dictionary)
                    {
                        Application.Current.Resources.MergedDictionaries.Add(dictionary);
                    }
                }
            }
        }

        private static string ReadConfiguredLanguage()
        {
            try
            {
                var path = PathConstants.UserConfigPath + "UserConfig.xml";
                if (File.Exists(path))
                {
                    var value = XDocument.Load(path).Element("ROOT")?.Element("Language")?.Value;
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        return value;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
            }
            return "zh-CN";
        }
    }
}
