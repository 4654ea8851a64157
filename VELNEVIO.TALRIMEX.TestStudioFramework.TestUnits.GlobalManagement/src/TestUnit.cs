/*
 * Gives every test unit access to its shared FunctionHelper and Global by asking InjectHelper for
 * instances keyed by the unit's MagnetID, with a debug-mode exception.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.TestUnits.GlobalManagement
{
    /// <summary>
    /// 每个功能模块的基类
    /// </summary>
    public abstract class TestUnit : BaseTestUnit
    {
        /// <summary>
        /// 每个功能模块间应共享的变量
        /// 每个TD台， 对应的功能模块， 共享的变量应该为同一个GlobalInstance
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                // In debug mode the FunctionHelper is requested under one fixed key instead of
                // MagnetID; GlobalInstance below ignores DebugMode and always uses MagnetID.
                if(ResourceHelper.DebugMode)
                    return InjectHelper.GetInstance<FunctionHelper>("JustDebugModeGuid");
                else return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
            }
        }

        /// <summary>
        /// 每个功能模块间应共享的变量
        /// 每个TD台， 对应的功能模块， 共享的变量应该为同一个GlobalInstance
        /// </summary>
        public Global GlobalInstance => InjectHelper.GetInstance<Global>(MagnetID);


        /// <summary>
        /// Returns TestName, so the unit shows as its test name when converted to text.
        /// </summary>
        public override string ToString()
        {
            return TestName;
        }
    }
}
