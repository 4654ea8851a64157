/*
 * Maps an XML file into objects through XmlSerializer attributes. Root holds named TestUnitList
 * elements, and each of those holds TestUnit entries. Each TestItem carries type, instance and
 * describe attributes plus key/value/type Item children.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torrolor.LANVATRA.ATS.Model
{
    /// <summary>
    /// The Root element name is also used by BomCollection and UUTCollection, so the type handed to
    /// the serializer decides which shape is read.
    /// </summary>
    [XmlRoot(ElementName = "Root")]
    public class Config
    {
        [XmlElement(ElementName = "TestUnitList")]
        public List<TestUnitList> TestUnitLists { get; set; }
    }

    public class TestUnitList
    {
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// TestUnit elements deserialize into TestItem objects, so the element name and the class
        /// name differ.
        /// </summary>
        [XmlElement(ElementName = "TestUnit")]
        public List<TestItem> TestUnits { get; set; }
    }
    public class TestItem
    {
        [XmlAttribute(AttributeName = "type")]
        public string Type { get; set; }

        [XmlAttribute(AttributeName = "instance")]
        public string Instance { get; set; }

        [XmlAttribute(AttributeName = "describe")]
        public string Describe { get; set; }

        [XmlElement(ElementName = "Item")]
        public List<Item> Items { get; set; }
    }
    /// <summary>
    /// Item is shared with BomCollection and UUTCollection, so renaming an attribute here changes
    /// all three file formats.
    /// </summary>
    public class Item
    {

        [XmlAttribute(AttributeName = "key")]
        public string key { get; set; }

        [XmlAttribute(AttributeName = "value")]
        public string value { get; set; }

        [XmlAttribute(AttributeName = "type")]
        public string type { get; set; }
    }
}
