/*
 * XmlSerializer model for a Root element whose Item children become key/value/type entries in
 * Items.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torrolor.LANVATRA.ATS.Model
{
    [XmlRoot(ElementName = "Root")]
    public class BomCollection
    {
        [XmlElement(ElementName = "Item")]
        public List<Item> Items { get; set; }
    }
}
