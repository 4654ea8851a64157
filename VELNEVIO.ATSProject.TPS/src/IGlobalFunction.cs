/*
 * Declares the module-side calls a host drives: self-test, init and exit, idle and timer hooks, UI
 * page arrays and test lifecycle, with SetPlatUI handing the module its IDllPlatUI.
 */
using System.Windows.Forms;

namespace VELNEVIO.ATSProject.TPS
{
    /// <summary>
    /// 业务模块全局接口
    /// </summary>
    public interface IGlobalFunction
    {
        bool IsSupportDynamicPlugin
        {
            get;
        }

        /// <summary>
        /// Both out parameters must be assigned on every return path, so a false result still
        /// yields assigned, possibly null, outputs.
        /// </summary>
        bool GetDynamicBoards(string aBarcode, int aSlotIndex, string aBoardType, out ITestUnit aBoardItem, out ITestUnit[] aTestUnits);

        bool SysSelfTest();
        bool SysInit();
        bool SysExit();

        void ProcessDllIdle();
        void HandleTimer(int nIDEvent);

        bool DllDBInit();
        void About();

        UserControl[] GetPagePtrArray();
        string[] GetPageTitlePtrArray();
        
        /// <summary>
        /// 控制横机接触开关
        /// </summary>
        /// <param name="op">false:断开，true:接触</param>
        /// <returns></returns>
        bool ControlData(bool op);
        bool SetPlatUI(IDllPlatUI pPlatUI);

        bool TestInit();
        bool TestExit();
        int GetVer();
        void SetBarCode(string csBarCode);
        bool Omnipotent(string aString, object aOP);
        void OnHelp(int nHelpType);
        bool TestFinal();
    }
}
