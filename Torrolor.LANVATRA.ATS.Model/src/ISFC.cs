using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.ATS.Model
{
    /// <summary>
    /// Every SFC call takes the fixed platform input plus a call-specific input object.
    /// </summary>
    public interface ISFC
    {
        /// <summary>
        /// SFC获取Mac信息。
        /// </summary>
        /// <param name="atsPlatInput">平台固定入参。</param>
        /// <param name="sfcGetMacInput">附加入参。</param>
        /// <returns></returns>
        ResultCommonModel GetMac(PlatformInput atsPlatInput, SFCGetMacInput sfcGetMacInput);

        /// <summary>
        /// SFC获取ActiveCode信息。
        /// </summary>
        /// <param name="atsPlatInput">平台固定入参。</param>
        /// <param name="sfcGetActiveCodeInput">附加入参。</param>
        /// <returns></returns>
        ResultCommonModel GetActiveCode(PlatformInput atsPlatInput, SFCGetActiveCodeInput sfcGetActiveCodeInput);

        /// <summary>
        /// 获取zoom对焦功能指令集。
        /// </summary>
        /// <param name="atsPlatInput"></param>
        /// <param name="sfcGetLensInput"></param>
        /// <returns></returns>
        ResultCommonModel GetLens(PlatformInput atsPlatInput, SFCGetLensInput sfcGetLensInput);
    }
}
