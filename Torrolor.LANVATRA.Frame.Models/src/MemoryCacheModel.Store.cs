/*
 * A thread-safe, string-keyed store of arbitrary objects built on ConcurrentDictionary, with typed
 * readers that fall back when a key is absent and a writer that adds or overwrites.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 内存缓存表
    /// </summary>
    public class MemoryCacheModel : ConcurrentDictionary<string, object>
    {
        #region - ReadData -

        public String ReadString(string key)
        {
            if (!TryGetValue(key, out var obj))
                return String.Empty;

            return obj == null ? String.Empty : obj.ToString();
        }

        public T ReadValue<T>(string key)
        {
            if (!TryGetValue(key, out var o))
                return default(T);

            // If the stored value has another type, the cast throws InvalidCastException. A stored
            // null gives null for reference types but throws for non-nullable value types.
            return (T)o;
        }

        public T ReadObject<T>(string key) where T : new()
        {
            // A missing key yields a fresh T rather than the default returned by ReadValue and
            // ReadArray.
            if (!TryGetValue(key, out var o))
                return new T();

            return (T)o;
        }

        public T ReadArray<T>(string key) where T : IEnumerable
        {
            if (!TryGetValue(key, out var o))
                return default(T);
            return (T)o;
        }


        #endregion

        #region - WriteData -

        public T WriteValue<T>(T value, string key)
        {
            AddOrUpdate(key, value, (k, v) => value);
            return value;
        }

        public void Delect(string key)
        {
            TryRemove(key, out _);
        }
        #endregion
    }

}
