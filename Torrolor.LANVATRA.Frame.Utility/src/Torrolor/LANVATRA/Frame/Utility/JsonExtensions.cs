using System;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// JSON扩展：交给 System.ObjectExtensions（Common.BasicModel）的 ToJson / JsonDeserializeObject
    /// </summary>
    public static class JsonExtensions
    {
        /// <summary>
        /// 序列化为JSON
        /// </summary>
        public static string JsonSerialize(this object obj)
        {
            return obj.ToJson();
        }

        /// <summary>
        /// 从JSON反序列化
        /// </summary>
        public static T JsonDeserialize<T>(this string json)
        {
            return json.JsonDeserializeObject<T>();
        }
    }
}
