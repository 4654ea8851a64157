/*
 * Defines the XML-serializable record of a local file (path, last version, size, MD5) and a list
 * type holding such records. Through XmlAttribute, XmlSerializer writes each property as a
 * lowercase attribute rather than as a child element.
 */
using System.Collections.Generic;

namespace Torrolor.LANVATRA.Frame.AutoUpdate
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// A plain List&lt;LocalFile&gt; with a parameterless constructor, which is the shape
    /// XmlSerializer can create and fill.
    /// </summary>
    class UpdateFileList : List<LocalFile>
    {
        public UpdateFileList()
        {

        }
    }

    class LocalFile
    {
        private string path = "";
        private string lastver = "";
        private int size = 0;
        private string md5 = "";

        [XmlAttribute("path")]
        public string Path
        {
            get { return this.path; }
            set { this.path = value; }
        }
        [XmlAttribute("lastver")]
        public string LastVer
        {
            get { return this.lastver; }
            set { this.lastver = value; }
        }

        [XmlAttribute("size")]
        public int Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        [XmlAttribute("md5")]
        public string Md5
        {
            get { return this.md5; }
            set { this.md5 = value; }
        }

        /// <summary>
        /// Leaves md5 at its empty default, so records built this way carry no checksum until Md5
        /// is set.
        /// </summary>
        public LocalFile(string path, string ver, int size)
        {
            this.path = path;
            this.lastver = ver;
            this.size = size;
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while reading.
        /// </summary>
        public LocalFile() { }
    }
}
