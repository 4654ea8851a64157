/*
 * Holds one menu entry as read by XmlSerializer, mapping XML elements and a Name attribute to the
 * menu's id, image key, DllName, ClassName, platform, language key and parameters. MenuName builds
 * the display text from these.
 */
using Torrolor.LANVATRA.Frame.Utility;
using System.Xml.Serialization;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// MenuInfo表模型
    /// </summary>
    public class MenuInfo
    {
        /// <summary>
        /// 菜单ID
        /// </summary>
        [XmlElement(ElementName ="ID")]
        public string MenuID { get; set; }

        /// <summary>
        /// 菜单名称
        /// </summary>
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// 菜单名称(自动拼接)
        /// </summary>
        public string MenuName
        {
            get
            {
                string linkName = string.Empty;
                // Uses the localized string only when LanguageKey is non-blank and ResourceHelper
                // has a resource for it; otherwise it falls back to Name. Either way, Platform is
                // appended in parentheses, e.g. Name "Setup" with Platform "A" gives "Setup(A)",
                // and a null Platform gives "Setup()".
                if (!string.IsNullOrWhiteSpace(this.LanguageKey) && ResourceHelper.CheckStringResource(this.LanguageKey))
                    linkName = ResourceHelper.GetStringResource(this.LanguageKey) + "(" + this.Platform + ")";
                else
                    linkName = Name + "(" + this.Platform + ")";
                return linkName;
            }
        }

        /// <summary>
        /// 图片类别
        /// </summary>
        [XmlElement(ElementName = "ImageKey")]
        public string ImageKey { get; set; }

        /// <summary>
        /// dll名称
        /// </summary>
        [XmlElement(ElementName = "DllName")]
        public string DllName { get; set; }

        /// <summary>
        /// Dll的命名空间
        /// </summary>
        [XmlElement(ElementName = "ClassName")]
        public string ClassName { get; set; }

        /// <summary>
        /// 模块名称
        /// </summary>
        [XmlElement(ElementName = "Platform")]
        public string Platform { get; set; }

        /// <summary>
        /// 语言关键字
        /// </summary>
        [XmlElement(ElementName = "LanguageKey")]
        public string LanguageKey { get; set; }

        /// <summary>
        /// 菜单权限级别
        /// </summary>
        public string MenuRights { get; set; }

        /// <summary>
        /// 菜单实例化所需的参数
        /// </summary>
        [XmlElement(ElementName = "Params")]
        public string Params { get; set; }
    }
}
