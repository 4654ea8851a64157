using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 多语言字符串资源
    /// </summary>
    public static class ResourceHelper
    {
        private static readonly ConcurrentDictionary<string, string> strings = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// 调试模式（App.config appSettings 的 DebugMode）
        /// </summary>
        public static bool DebugMode { get; set; } = ReadDebugMode();

        /// <summary>
        /// 取字符串资源，找不到时返回Key本身
        /// </summary>
        public static string GetStringResource(string key)
        {
            return TryGetString(key, out var value) ? value : key;
        }

        /// <summary>
        /// 是否存在该字符串资源
        /// </summary>
        public static bool CheckStringResource(string key)
        {
            return TryGetString(key, out _);
        }

        /// <summary>
        /// 清空已加载的字符串，并读入目录下全部语言文件（ResourceDictionary xaml 中带 x:Key 的字符串）
        /// </summary>
        internal static void LoadStrings(string folder)
        {
            // Clearing happens first, so a missing folder or no files leaves no loaded strings.
            strings.Clear();
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (var file in Directory.GetFiles(folder, "*.xaml"))
            {
                try
                {
                    foreach (var element in XDocument.Load(file).Root.Elements())
                    {
                        // Matches by local name so x:Key is found whatever prefix it uses;
                        // elements with children are skipped, keeping only plain strings.
                        var key = element.Attributes().FirstOrDefault(a => a.Name.LocalName == "Key");
                        if (key != null && !element.HasElements)
                        {
                            // Later files overwrite earlier duplicates; a file that fails to load
                            // is logged and skipped.
                            strings[key.Value] = element.Value;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerHelper.DefaultLogger.Error(ex);
                }
            }
        }

        private static bool TryGetString(string key, out string value)
        {
            value = null;
            if (string.IsNullOrEmpty(key))
            {
                return false;
            }
            // Loaded strings take precedence over WPF application resources.
            if (strings.TryGetValue(key, out value))
            {
                return true;
            }
            try
            {
                value = FindApplicationString(key);
            }
            catch (Exception)
            {
                // 没有WPF（如Mono下）时只用已加载的字符串
                value = null;
            }
            return value != null;
        }

        /// <summary>
        /// Keeps the WPF reference in its own method, so a missing WPF assembly fails at this call
        /// and is caught in TryGetString.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FindApplicationString(string key)
        {
            return System.Windows.Application.Current?.TryFindResource(key) as string;
        }

        private static bool ReadDebugMode()
        {
            try
            {
                // A missing or unparsable value means false.
                return bool.TryParse(ConfigurationManager.AppSettings["DebugMode"], out var debug) && debug;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
