/*
 * RS485Test does nothing with its input and always returns failure with the message that RS485
 * testing is unavailable.
 */
using Torrolor.LANVATRA.Common.Model;
using Torrolor.LANVATRA.ATS.Model;

namespace Torrolor.LANVATRA.ATS.TestUnit
{
    public class RS485TD91 : IRS485
    {
        public ResultCommonModel RS485Test(RS485TestInput rs485TestInput)
        {
            return new ResultCommonModel(false, "", "RS485 test is not available.");
        }
    }
}
