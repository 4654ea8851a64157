/*
 * Abstract base for test steps that resolves each step's shared FunctionHelper and Global from
 * InjectHelper, keyed by the step's MagnetID. ToString returns TestName.
 */
using System.Windows;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;

namespace NVRModuleCustomTool.Plugin.MergeTest.Functions
{
    public abstract class TestUnit : BaseTestUnit
    {
        #region Override Method

        public override string ToString()
        {
            return TestName;
        }

        #endregion

        #region Public Property

        /// <summary>
        /// 获取全局配置类
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                // In debug mode the helper comes from a fixed key instead of MagnetID, so every
                // step shares one instance. GlobalInstance has no such branch.
                if (ResourceHelper.DebugMode)
                {
                    return InjectHelper.GetInstance<FunctionHelper>("JustDebugModeGuid");
                }

                return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
            }
        }

        public Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }

   
        #endregion
    }

}
