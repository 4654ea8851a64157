using System.Collections.Generic;
using System.Windows;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.WinFormControls;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.Interface
{
    /// <summary>
    /// 并行测试框架（TestStudioFramework.UI）加载的TPS入口
    /// </summary>
    public interface ISystemInit
    {
        IGlobalFunction GlobalFunction { get; }

        /// <summary>
        /// 最多UUT个数
        /// </summary>
        int MaxUUTCount { get; }

        void Init(string magnetID);

        /// <summary>
        /// 是否显示SN输入框
        /// </summary>
        bool IsShowSnDialog { get; }

        /// <summary>
        /// UUT的IP等数据
        /// </summary>
        TestBoardIPData GetUUTIPData(int uutId);

        /// <summary>
        /// Whether the framework shows its add-UUT and function-config buttons.
        /// </summary>
        Visibility AddUUTButtonVisibility { get; }

        Visibility FunctionConfigButtonVisibility { get; }

        /// <summary>
        /// Extra control-panel buttons supplied by the TPS.
        /// </summary>
        List<PictrueButton> InitTPSControlPanelButtons();
    }

    /// <summary>
    /// 并行（网格排列）测试的TPS入口
    /// </summary>
    public interface IParellelSystemInit : ISystemInit
    {
        /// <summary>
        /// 每行UUT个数
        /// </summary>
        int ParellelListColumn { get; }

        /// <summary>
        /// Grid layout settings read by the framework, alongside ParellelListColumn for tiles per
        /// row.
        /// </summary>
        int InitUUTCount { get; }

        bool DefaultParallelTestFlag { get; }

        bool IsHorizontal { get; }

        bool UsePictureControl { get; }

        List<WinformPictureBox> WinformPictureBoxs { get; }
    }
}
