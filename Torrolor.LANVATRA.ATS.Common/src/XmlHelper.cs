/*
 * Reads XML files into Config, UUTCollection and BomCollection objects through XmlSerializer,
 * reporting every failure as null rather than as an exception.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Torrolor.LANVATRA.ATS.Model;
using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.ATS.Common
{
    public class XmlHelper:IXmlHelper
    {
        /// <summary>
        /// XML文件采用UTF-8编码
        /// </summary>
        /// <param name="xmlFilePath">XML文件路径</param>
        /// <param name="type">对象类型</param>
        /// <returns>反序列化对象实体</returns>
        public object DeserializeFromXml(string xmlFilePath, Type type)
        {
            object instance = null;
            try
            {
                // A missing file, or any exception while reading or deserializing, yields null.
                if (File.Exists(xmlFilePath))
                {
                    // StreamReader reads UTF-8 by default and switches if it finds a byte-order
                    // mark.
                    using (StreamReader Reader = new StreamReader(xmlFilePath))
                    {
                        // A new XmlSerializer is built for the given type on each call.
                        XmlSerializer xmldes = new XmlSerializer(type);
                        instance = xmldes.Deserialize(Reader); //将此文件流转换为 XML
                    }
                }
                return instance;
            }
            catch (Exception)
            {
                return instance;
            }
        }
        /// <summary>
        /// 反序列化xml，获取配置文件
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        public Config GetConfig(string xmlPath)
        {
            // The "as" cast lets a null from DeserializeFromXml pass straight through, so each Get
            // method returns null for a missing or unreadable file.
            return this.DeserializeFromXml(xmlPath, typeof(Config)) as Config;
        }
        /// <summary>
        /// 反序列化xml，获取反序列化xml，获取UUts
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        public UUTCollection GetUUTCollection(string xmlPath)
        {
            return this.DeserializeFromXml(xmlPath, typeof(UUTCollection)) as UUTCollection;
        }
        /// <summary>
        /// 反序列化xml，获取反序列化xml，获取BOM
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        public BomCollection GetBomCollection(string xmlPath)
        {
            return this.DeserializeFromXml(xmlPath, typeof(BomCollection)) as BomCollection;
        }
    }
}
