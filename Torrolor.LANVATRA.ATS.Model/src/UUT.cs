/*
 * Reads a Root XML file of UUT elements through XmlSerializer. Each UUT has a code attribute and
 * key/value/type Item children; the Root name is shared with Config and BomCollection.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torrolor.LANVATRA.ATS.Model
{
    [XmlRoot(ElementName = "Root")]
    public class UUTCollection
    {
        [XmlElement(ElementName = "UUT")]
        public List<UUT> UUTs { get; set; }
    }

    public class UUT
    {
        [XmlAttribute(AttributeName = "code")]
        public string code { get; set; }

        [XmlElement(ElementName = "Item")]
        public List<Item> Items { get; set; }
    }
}
