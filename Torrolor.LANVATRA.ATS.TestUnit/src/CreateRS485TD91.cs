/*
 * Implements IRS485Factory by returning a new RS485TD91 on each CreateRS485 call.
 */
using Torrolor.LANVATRA.ATS.Factory;
using Torrolor.LANVATRA.ATS.Model;
namespace Torrolor.LANVATRA.ATS.TestUnit
{
    public class CreateRS485TD91 : IRS485Factory
    {
        public IRS485 CreateRS485()
        {
            return new RS485TD91();
        }
    }
}
