// Stands in for a product's test program (TPS): its first unit (see SystemInit.cs), passing when the UUT's address
// answers a ping.
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.TestUnits.GlobalManagement;

namespace ParallelTestProgram.TestUnits
{
    public class TestUnit_Ping : TestUnit
    {
        public override string TestName => "Ping";

        public override string Key => "TestUnit_Ping";

        public override string TestDesc => "设备Ping测试";

        /// <summary>
        /// Up to four tries; the first answer passes.
        /// </summary>
        protected override bool TestFunc()
        {
            string ip = InjectHelper.GetInstance<GlobalUnit>(MagnetID).GetUUTIPData(UUTId).IP;
            for (int i = 0; i < 4; i++)
            {
                if (PingHelper.PingTest(ip, 500))
                {
                    SaveSubItem(TestName, (int)ResultType.Normal, "Ping " + ip, "ok");
                    return true;
                }
            }
            SaveSubItem(TestName, (int)ResultType.Error, "Ping " + ip + " Error", SubItemTestResult.FAIL);
            PlatFunctions.OutputToRun("设备" + ip + "Ping不通!", OutputColorType.Red);
            return false;
        }
    }
}
