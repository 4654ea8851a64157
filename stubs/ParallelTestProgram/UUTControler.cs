// Stands in for a product's test program (TPS): one unit under test (see SystemInit.cs), tested by a ping and a
// serial-number read, in that order.
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using ParallelTestProgram.TestUnits;

namespace ParallelTestProgram
{
    public class UUTControler : UUTFunction
    {
        public override void UUTFunctionInitFunc()
        {
        }

        public override void CreateTestTree()
        {
            TestUnits.Add(new TestUnit_Ping());
            TestUnits.Add(new TestUnit_SerialNumber());
        }

        protected override bool TestInitFunc() => true;

        protected override bool TestExitFunc() => true;
    }
}
