using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.Common.Interface
{
    /// <summary>
    /// 生成SFC结果文件
    /// </summary>
    public interface ISFCFunction
    {
        /// <summary>
        /// 生成XML结果文件到指定路径
        /// </summary>
        ResultCommonModel CreateXML(SFCFunctionInputModel basicInfo, string xmlSavePath);

        /// <summary>
        /// 生成XML结果文件，文件名为GUID
        /// </summary>
        ResultCommonModel CreateXML(SFCFunctionInputModel sfcFunctionInputModel);
    }
}
