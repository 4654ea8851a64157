// Stands in for a product's test program (TPS): its second unit (see SystemInit.cs), reading the UUT's serial
// number over LAPI (/LAPI/V1.0/System/DeviceInfo) with 038's IPCLapiHelper and the login in 040's Global; the
// serial becomes the run's SerialNumber, under which the run is recorded.
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.TestUnits.GlobalManagement;

namespace ParallelTestProgram.TestUnits
{
    public class TestUnit_SerialNumber : TestUnit
    {
        public override string TestName => "SN";

        public override string Key => "TestUnit_SerialNumber";

        public override string TestDesc => "读取设备序列号";

        protected override bool TestFunc()
        {
            GlobalUnit station = InjectHelper.GetInstance<GlobalUnit>(MagnetID);
            var info = new IPCLapiHelper(station.LapiAddress(UUTId), GlobalInstance.LoginUsername, GlobalInstance.LoginPassword).GetDeviceInfo();
            if (!info.Result || string.IsNullOrEmpty(info.Data?.SerialNumber))
            {
                SaveSubItem(TestName, (int)ResultType.Error, "读取序列号失败:" + info.Message, SubItemTestResult.FAIL);
                PlatFunctions.OutputToRun("读取序列号失败:" + info.Message, OutputColorType.Red);
                return false;
            }
            station.GetUUTControlerById(UUTId).SerialNumber = info.Data.SerialNumber;
            SaveSubItem(TestName, (int)ResultType.Normal, info.Data.SerialNumber, "ok");
            PlatFunctions.OutputToRun("序列号:" + info.Data.SerialNumber);
            return true;
        }
    }
}
