using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// 从MenuConfig.xml中获取菜单集合的Model
    /// </summary>
    [XmlRoot("Menus")]
    public class MenuInfoList
    {
        /// <summary>
        /// 菜单集合
        /// </summary>
        [XmlElement(ElementName="Menu")]
        public List<MenuInfo> Menus { get; set; }
    }
}
