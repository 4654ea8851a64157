/*
 * Reads one remote file description from an XML element, taking every value from an attribute of
 * the same names SoftwareUpgradeHelper writes on each file element.
 */
using System.Xml.Linq;

namespace Torrolor.LANVATRA.Frame.AutoUpdate
{
    /// <summary>
    /// 部署到远程的文件信息
    /// </summary>
    class RemoteFile
    {
        public string Path { get; private set; } = string.Empty;

        public string Url { get; private set; } = string.Empty;

        public string LastVer { get; private set; } = string.Empty;

        public int Size { get; private set; }

        public string Md5 { get; private set; } = string.Empty;

        public bool Overlay { get; private set; } = true;

        public bool NeedRestart { get; private set; }

        /// <summary>
        /// 解析节点信息
        /// </summary>
        /// <param name="node"></param>
        public RemoteFile(XElement node)
        {
            // XElement.Attribute returns null for an absent attribute, so if any of these seven
            // attributes is missing, reading .Value throws NullReferenceException instead of
            // keeping the property default.
            Path = node.Attribute("path").Value;
            Url = node.Attribute("url").Value;
            LastVer = node.Attribute("lastver").Value;
            Md5 = node.Attribute("md5").Value;
            // Convert.ToInt32 throws FormatException for non-integer text. Convert.ToBoolean
            // accepts only true or false, in any letter case, so the "true" strings written by the
            // helper parse as true.
            Size = System.Convert.ToInt32(node.Attribute("size").Value);
            NeedRestart = System.Convert.ToBoolean(node.Attribute("needRestart").Value);
            Overlay = System.Convert.ToBoolean(node.Attribute("overlay").Value);
        }
    }
}
