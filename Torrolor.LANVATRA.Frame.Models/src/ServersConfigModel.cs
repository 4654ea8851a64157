/*
 * Describes the login server configuration read with XmlSerializer. A ROOT element holds SERVERS
 * groups, each with ID, NAME and ATSIDRULE attributes and a list of SERVER entries. Each entry
 * carries a NAME attribute and IP and PORT elements. Every bound property keeps its value through
 * the base class's expression-keyed GetValue and SetValue rather than a field of its own. Delay
 * and IsChecked have no mapping attribute, so the serializer treats them as elements named after
 * the properties.
 */
using Torrolor.LANVATRA.Frame.Utility.WPF;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Torrolor.LANVATRA.Frame.Models
{
    /// <summary>
    /// ServersConfig根节点
    /// </summary>
    [XmlRoot("ROOT")]
    public class LoginServersRoot
    {
        /// <summary>
        /// 登陆服务器集合
        /// </summary>
        [XmlElement(ElementName = "SERVERS")]
        public List<LoginServers> LoginServers { get; set; }
    }

    /// <summary>
    /// 登陆服务器
    /// </summary>
    public class LoginServers : VELNEVIOViewModelBase
    {
        /// <summary>
        /// 登陆服务器耨Id
        /// </summary>
        [XmlAttribute(AttributeName = "ID")]
        public string ID
        {
            get { return GetValue(() => ID); }
            set { SetValue(() => ID, value); }
        }
        /// <summary>
        /// 登陆服务器名
        /// </summary>
        [XmlAttribute(AttributeName = "NAME")]
        public string Name
        {
            get { return GetValue(() => Name); }
            set { SetValue(() => Name, value); }
        }
        /// <summary>
        /// ATS编码规则
        /// </summary>
        [XmlAttribute(AttributeName = "ATSIDRULE")]
        public string ATSIdRule
        {
            get { return GetValue(() => ATSIdRule); }
            set { SetValue(() => ATSIdRule, value); }
        }
        /// <summary>
        /// 服务器集合
        /// </summary>
        [XmlElement(ElementName = "SERVER")]
        public List<LoginServerModel> Servers { get; set; }
    }
    /// <summary>
    /// 登陆服务器Model
    /// </summary>
    public class LoginServerModel : VELNEVIOViewModelBase
    {
        /// <summary>
        /// 服务器IP
        /// </summary>
        [XmlElement(ElementName = "IP")]
        public string IPAddress
        {
            // IP is read from a child element rather than an attribute, unlike NAME.
            get { return GetValue(() => IPAddress); }
            set { SetValue(() => IPAddress, value); }
        }
        /// <summary>
        /// 延时
        /// </summary>
        public string Delay
        {
            // With no mapping attribute this is serialized as a Delay element; when the XML being
            // read has no such element, this setter is not called.
            get { return GetValue(() => Delay); }
            set { SetValue(() => Delay, value); }
        }
        /// <summary>
        /// 服务器名
        /// </summary>
        [XmlAttribute(AttributeName = "NAME")]
        public string Name
        {
            get { return GetValue(() => Name); }
            set { SetValue(() => Name, value); }
        }
        /// <summary>
        /// 是否已选择
        /// </summary>
        public bool IsChecked
        {
            // Not part of the config attributes; when the object is written, this is serialized as
            // an IsChecked element.
            get { return GetValue(() => IsChecked); }
            set { SetValue(() => IsChecked, value); }
        }
        /// <summary>
        /// 端口
        /// </summary>
        [XmlElement(ElementName = "PORT")]
        public int Port
        {
            // The PORT text must parse as an int, or deserialization fails.
            get { return GetValue(() => Port); }
            set { SetValue(() => Port, value); }
        }
    }
}
