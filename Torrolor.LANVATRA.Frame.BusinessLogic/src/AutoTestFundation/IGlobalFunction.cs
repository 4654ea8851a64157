using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Text;
using VELNEVIO.ATSProject.Common.Port;
using PortParam = Torrolor.VELNEVIO.PortWrapper.PortParam;

namespace Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation
{
    /// <summary>
    /// Station-level control shared by all unit controllers: initialisation, parallel start,
    /// per-unit controllers and communication channel factories.
    /// </summary>
    public interface IGlobalFunction
    {
        /// <summary>
        /// 提供给主界面的各控件
        /// </summary>
        PlatUIFunctions PlatFunctions { get; set; }
        /// <summary>
        /// 创建工位对应的UUTControl，并加入系统
        /// </summary>
        void CreateUUTControler(int uutId);

        /// <summary>
        /// 通过ID获取对应的UUT函数
        /// </summary>
        UUTFunction GetUUTFunctionById(int uutId);
        /// <summary>
        /// 通过ID移除对应的控制器
        /// </summary>
        void RemoveControlerById(int uutId);

        /// <summary>
        /// 系统是否初始化成功
        /// </summary>
        bool IsSysInit { get; }

        /// <summary>
        /// Whether any test is running at station level.
        /// </summary>
        bool IsTestRunning { get; }

        /// <summary>
        /// 是否为只读模式
        /// </summary>
        bool IsReadOnlyDafault { get; set; }
        /// <summary>
        /// 系统运行ID标志
        /// </summary>
        string MagnetID { get; }

        /// <summary>
        /// 系统初始化
        /// </summary>
        IDelegateCommand SysInit { get; }

        /// <summary>
        /// 并行测试命令
        /// </summary>
        IDelegateCommand ParrarellTestStart { get; }
        /// <summary>
        /// 系统退出
        /// </summary>
        bool SysExit();


        /// <summary>
        /// 系统初始化完成事件
        /// </summary>
        event EventHandler<bool> SysInitChanged;

        /// <summary>
        /// 是否正在测试中
        /// </summary>
        event EventHandler<bool> TestRuningChanged;

        /// <summary>
        /// 工单号
        /// </summary>
        string TaskCode { get; set; }

        /// <summary>
        /// 测试配置平台名称
        /// </summary>
        string TPSName { get; set; }

        #region 通讯委托
        /// <summary>
        /// 创建波特率通信实例
        /// </summary>
        Func<PortParam, IDllATSPort> CreateStringSerialDelgate { get; set; }

        /// <summary>
        /// 创建波特率通信实例（二进制数据）
        /// </summary>
        Func<PortParam, IDllATSPort> CreateBitDataSerialDelgate { get; set; }
        /// <summary>
        /// 创建Telnel
        /// </summary>
        Func<string, int, string, IDllATSPort> CreateTelnelDelgate { get; set; }
        /// <summary>
        /// 创建ssh
        /// </summary>
        Func<string, int, string, string, string, IDllATSPort> CreateSshDelgate { get; set; }

        /// <summary>
        /// 创建指定编码的波特率通信实例（二进制数据）
        /// </summary>
        Func<PortParam, Encoding, IDllATSPort> CreateBitDataEncodingSerialDelgate { get; set; }
        #endregion

        #region 检测外围环境方法
        /// <summary>
        /// 加载TPS总控测试过程中，必须检查的环境
        /// </summary>
        Func<bool> CheckEnvironmentFunc { get; set; }
        #endregion
        /// <summary>
        /// 返回控制器数目
        /// </summary>
        int UUTControlersCount
        {
            get;
        }

        #region 并行测试界面
        /// <summary>
        /// 测试控制模式是否为单元多次（并行）测试模式 
        /// </summary>
        bool IsParrarellTest
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Keys are test unit names mapped to an enabled flag.
        /// </summary>
        void UpdateTestUnitsStatus(Dictionary<string,bool> testUnits);
    }
}
