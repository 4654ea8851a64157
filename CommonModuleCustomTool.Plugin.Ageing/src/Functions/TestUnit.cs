/*
 * Abstract base for the plugin's test steps. It gives each step the FunctionHelper and Global
 * registered for its magnet, and shows the test name in lists through ToString.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;

namespace CommonModuleCustomTool.Plugin.Ageing.Functions
{
    public abstract class TestUnit : BaseTestUnit
    {
        public Functions.FunctionHelper FunctionHelperInstance
        {
            get
            {
                // In debug mode the helper comes from a fixed key, while GlobalInstance below
                // still uses MagnetID, so the two may resolve to different magnets' state.
                if (ResourceHelper.DebugMode)
                {
                    return InjectHelper.GetInstance<Functions.FunctionHelper>("JustDebugModeGuid");
                }
                else
                {
                    return InjectHelper.GetInstance<Functions.FunctionHelper>(this.MagnetID);
                }
            }
        }
        public Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Global>(this.MagnetID);
            }
        }

        public override string ToString()
        {
            return this.TestName;
        }
    }
}
