/*
 * Gives every concrete test unit access to two per-run objects: a FunctionHelper and the shared
 * Global state. Both are fetched from InjectHelper on each property read, keyed by the unit's
 * MagnetID. The one exception is FunctionHelper in debug mode, which comes from a fixed key.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.Functions
{
    public abstract class TestUnit : BaseTestUnit
    {
        /// <summary>
        /// 功能操作类
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                // In debug mode every unit receives the FunctionHelper stored under one fixed key,
                // whatever its MagnetID.
                if (ResourceHelper.DebugMode)
                    return InjectHelper.GetInstance<FunctionHelper>("JustDebugModeGuid");
                return InjectHelper.GetInstance<FunctionHelper>(this.MagnetID);
            }
        }

        /// <summary>
        /// 全局依赖注入对象（TestUnits和SOS）
        /// </summary>
        public Global GlobalInstance
        {
            get
            {
                // There is no debug branch here, so in debug mode the Global and the
                // FunctionHelper come from different keys.
                return InjectHelper.GetInstance<Global>(this.MagnetID);
            }
        }
        public override string ToString()
        {
            // Returns the test name, so lists and logs show the unit by that name.
            return this.TestName;
        }
    }
}
