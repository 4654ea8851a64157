using System;
using System.Collections.Concurrent;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// 按Key（如MagnetID）保存实例：同一Key、同一类型只有一个实例
    /// </summary>
    public static class InjectHelper
    {
        private static readonly ConcurrentDictionary<Tuple<string, Type>, object> instances = new ConcurrentDictionary<Tuple<string, Type>, object>();

        /// <summary>
        /// 取Key对应的实例，未注入时创建一个并保存
        /// </summary>
        public static T GetInstance<T>(this string key)
        {
            // A null key maps to the empty-string key. The type is part of the key, so one key
            // holds one instance per type; T needs a public parameterless constructor.
            return (T)instances.GetOrAdd(Tuple.Create(key ?? string.Empty, typeof(T)), k => Activator.CreateInstance<T>());
        }

        /// <summary>
        /// 注入（替换）Key对应的实例
        /// </summary>
        public static void InjectInstance<T>(string key, T instance)
        {
            instances[Tuple.Create(key ?? string.Empty, typeof(T))] = instance;
        }
    }
}
