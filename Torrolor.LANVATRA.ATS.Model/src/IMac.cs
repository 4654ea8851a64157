using System.Collections.Generic;
using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.ATS.Model
{
    /// <summary>
    /// MAC writing gets both the platform delegates and the device ports; lst carries the
    /// configured key/value items.
    /// </summary>
    public interface IMac
    {
        /// <summary>
        /// 方法描述：MAC写入功能
        /// </summary>
        /// <param name="atsPlatInput"></param>
        /// <param name="deviceCommunicationInput"></param>
        /// <param name="lst"></param>
        /// <returns></returns>
        ResultCommonModel MacTestFun(PlatformInput atsPlatInput, DeviceCommunicationInput deviceCommunicationInput, List<Item> lst);
    }
}
