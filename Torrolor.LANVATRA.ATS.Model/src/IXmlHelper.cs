using System;

namespace Torrolor.LANVATRA.ATS.Model
{
    public interface IXmlHelper
    {
        /// <summary>
        /// 获取等待测试的SN
        /// </summary>
        /// <param name="xmlPath">文件路径</param>
        /// <returns></returns>
        Config GetConfig(string xmlPath);

        /// <summary>
        /// 5.0版本,获取等待测试的SN
        /// </summary>
        /// <param name="xmlPath">文件路径</param>
        /// <returns></returns>
        UUTCollection GetUUTCollection(string xmlPath);

        /// <summary>
        /// 5.0版本，获取Item
        /// </summary>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        BomCollection GetBomCollection(string xmlPath);

        /// <summary>
        /// XML反序列化
        /// </summary>
        /// <param name="xmlFilePath"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        object DeserializeFromXml(string xmlFilePath, Type type);
    }
}
