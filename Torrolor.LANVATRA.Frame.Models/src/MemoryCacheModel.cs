using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 用于解析MemoryCacheModel.xml的Model
    /// </summary>
    [XmlRoot("MemoryCache")]
    public class MemoryCacheModel
    {
        /// <summary>
        /// 加载TableModel
        /// </summary>
        [XmlElement(ElementName="Table")]
        public List<TableModel> Tables { get; set; }
    }

    /// <summary>
    /// 解析xml文件的Model
    /// </summary>
    public class TableModel
    {
        /// <summary>
        /// 数据库中的TableName
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string ChineseName { get; set; }
        /// <summary>
        /// 初始化时使用Class和Assembly的属性创建Model实例，如A.B.DataModel
        /// </summary>
        [XmlElement(ElementName="TableName")]
        public string TableName { get; set; }
        /// <summary>
        /// Model 类中的命名空间加类名称
        /// </summary>
        [XmlElement(ElementName="Class")]
        public string Class { get; set; }
        /// <summary>
        /// Model 类所在的程序集
        /// </summary>
        [XmlElement(ElementName="Assembly")]
        public string Assembly { get; set; }
        /// <summary>
        /// 本地数据库是否开启
        /// </summary>
        [XmlElement(ElementName="LocalStorage")]
        public bool LocalStorage { get; set; }
        /// <summary>
        /// TableWithJsonCache和TableWithXmlCache中的HostAssembly,
        /// 加载每个TableModel中随Bintity.cs中的Model一起生成的Service
        /// </summary>
        public string HostAssembly { get; set; }
    }
}
