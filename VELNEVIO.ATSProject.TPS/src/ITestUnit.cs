using System.Windows.Forms;

namespace VELNEVIO.ATSProject.TPS
{
    /// <summary>
    /// 测试项接口定义
    /// </summary>
    public interface ITestUnit
    {
        #region 层级与单板属性
        /// <summary>
        /// 父测试项
        /// </summary>
        ITestUnit[] Parents { get; }
        /// <summary>
        /// 子测试项
        /// </summary>
        ITestUnit[] Children { get; }
        /// <summary>
        /// 是否为单板
        /// </summary>
        bool IsBoard { get; }
        /// <summary>
        /// The Flash position properties mirror the positions that the platform's SetBoardPos and
        /// SetOtherPos accept.
        /// </summary>
        int FlashBoardPos { get; }
        int FlashSlotPos { get; }
        int FlashChipPos { get; }
        int FlashReservePos { get; }
        /// <summary>
        /// Pattern text, matching what SetBarCodeCheck takes.
        /// </summary>
        string BarCodeCheck { get; }
        int FlashBoardType { get; }
        /// <summary>
        /// The property is spelled BoardFlage; it mirrors SetBoardFlag.
        /// </summary>
        string BoardFlage { get; }
        #endregion

        #region 基本属性和方法
        /// <summary>
        /// 测试项类型
        /// </summary>
        int UnitType { get; }
        /// <summary>
        /// 节点类型
        /// </summary>
        int NodeType { get; }
        /// <summary>
        /// 类名
        /// </summary>
        string UnitName { get; }
        /// <summary>
        /// 测试项ID
        /// </summary>
        int UnitID { get; }
        /// <summary>
        ///  测试项描述
        /// </summary>
        string UnitDesc { get; }
        /// <summary>
        ///  是否为数值判定
        /// </summary>
        bool IsValueResult { get; }
        /// <summary>
        /// 上限
        /// </summary>
        double DbUpLimit { get; }
        /// <summary>
        /// 下限
        /// </summary>
        double DbDownLimit { get; }
        /// <summary>
        /// 值
        /// </summary>
        double DbValue { get; }
        /// <summary>
        /// 子测试项数
        /// </summary>
        int SubUnitCount { get; }
        /// <summary>
        /// 子测试项判定结果
        /// </summary>
        bool IsSubResultOK { get; }
        /// <summary>
        /// 子Unit是否是数值判定
        /// </summary>
        bool IsSubValueResult { get; }
        /// <summary>
        /// 子Unit上限
        /// </summary>
        double DbSubUpLimit { get; }
        /// <summary>
        /// 子Unit下限
        /// </summary>
        double DbSubDownLimit { get; }
        /// <summary>
        /// 子Unit值
        /// </summary>
        double DbSubValue { get; }
        /// <summary>
        /// 获取第一测试的子测试项的名称
        /// </summary>
        /// <param name="aIndex"></param>
        /// <returns></returns>
        string GetSubUnitDesc(int aIndex);
        /// <summary>
        /// 界面指针
        /// </summary>
        UserControl[] PagePtrArray { get; }
        /// <summary>
        /// 界面标题
        /// </summary> 
        string[] PageTitleArray { get; }
        /// <summary>
        /// 是否维修测试项
        /// </summary>
        int IsRepairUnit { get; }
        /// <summary>
        /// 是否是关键测试项
        /// </summary>
        bool IsKeyUnit { get; }
        /// <summary>
        /// 判定输出值
        /// </summary>
        string ResultDesc { get; }
        /// <summary>
        /// 多参数操作
        /// </summary>
        /// <param name="aString"></param>
        /// <param name="aOP"></param>
        /// <returns></returns>
        bool Omnipotent(string aString, object aOP);

        /// <summary>
        /// 帮助菜单
        /// </summary>
        /// <param name="nHelpType"></param>
        void OnHelp(int nHelpType);
        #endregion

        #region 基本方法
        /// <summary>
        // 功能测试项初始化
        /// </summary>
        /// <returns></returns>
        bool UnitInit();
        /// <summary>
        /// 功能测试项退出
        /// </summary>
        /// <returns></returns>
        bool UnitExit();

        /// <summary>
        /// 开始运行
        /// </summary>
        /// <returns></returns>
        bool Start();

        /// <summary>
        /// Repair counterpart of Start, related to the IsRepairUnit property.
        /// </summary>
        bool StartRepair();
        /// <summary>
        /// 停止
        /// </summary>
        /// <returns></returns>
        bool Stop();

        /// <summary>
        /// 刷新
        /// </summary>
        /// <returns></returns>
        bool Fresh();

        /// <summary>
        /// 属性设置面板
        /// </summary>
        /// <returns></returns>
        bool SetProperty();

        /// <summary>
        /// 右键菜单操作属性面板
        /// </summary>
        /// <param name="aMenu"></param>
        /// <returns></returns>
        bool DoMenu(object aMenu);

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="aLoad"></param>
        /// <returns></returns>
        bool Serial(bool aLoad);
        //消息传递
        bool SendMessage(string aMsg, params object[] aParameters);
        #endregion
    }
}
