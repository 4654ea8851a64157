/*
 * Declares the RS485 serial test, which takes an RS485TestInput and reports its outcome as a
 * ResultCommonModel.
 */
using Torrolor.LANVATRA.Common.Model;

namespace Torrolor.LANVATRA.ATS.Model
{
    public interface IRS485
    {
        /// <summary>
        /// RS485串口测试
        /// </summary>
        /// <param name="rs485TestInput"></param>
        /// <returns></returns>
        ResultCommonModel RS485Test(RS485TestInput rs485TestInput);
    }
}
