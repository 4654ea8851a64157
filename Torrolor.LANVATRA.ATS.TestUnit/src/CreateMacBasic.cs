/*
 * Implements IMacFactory by returning a new Mac instance on each CreateMac call.
 */
using Torrolor.LANVATRA.ATS.Factory;
using Torrolor.LANVATRA.ATS.Model;
namespace Torrolor.LANVATRA.ATS.TestUnit
{
    public class CreateMacBasic : IMacFactory
    {
        public IMac CreateMac()
        {
            return new Mac();
        }
    }
}
