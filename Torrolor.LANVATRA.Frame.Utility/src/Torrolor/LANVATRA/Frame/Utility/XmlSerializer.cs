using System.IO;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// XML文件与对象互转
    /// </summary>
    public static class XmlSerializer<T>
    {
        /// <summary>
        /// A static field exists once per closed type, so each T builds its serializer once and
        /// reuses it.
        /// </summary>
        private static readonly System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

        /// <summary>
        /// 从XML文件读取对象
        /// </summary>
        public static T Read(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
