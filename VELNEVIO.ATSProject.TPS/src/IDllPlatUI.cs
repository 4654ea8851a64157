/*
 * Declares what a host object must offer to module code: name-keyed dispatch through
 * ExecuteFunction and SFC, logs and alarms, numbered output channels, tree node links, per-unit
 * status and sub-item results, an indexed integer store and device handles.
 * IGlobalFunction.SetPlatUI and IMaster.InitSelf each receive an instance. Any implementing class
 * must supply every member, including those marked Obsolete.
 */
using System;

namespace VELNEVIO.ATSProject.TPS
{
    /// <summary>
    /// 平台提供的接口
    /// </summary>
    public interface IDllPlatUI
    {
        #region "Plat UI Methods" 
        /// <summary>
        /// Because of params, a call with no trailing arguments arrives as an empty array, while an
        /// explicit null arrives as a null array, so implementations can see both.
        /// </summary>
        object ExecuteFunction(string functionName, params object[] aParams);

        string GetUserName();

        string SFC(string aTaskCommand, string aBarcode, params object[] aParams);

		DateTime SyncServerTime();

		string GetTerminalID();

		bool AddAlarmInfo(int nUnit, string sBarcode, string sAlarmType, string sDesc, int iLeve);

        void AddErrorLog(string sMessage, params string[] aParams);

		string GetLogDirectory();

		string GetLogDirectoryWithSpecifiedComponent(string aComponentName);

        void ShowMessage(string aString);

        string GetDLLFullPath();

        /// <summary>
        /// AddOutput returns an int of the same kind the next six calls take as nOT; those six
        /// report success only through their bool result.
        /// </summary>
        int AddOutput(string strName);
        bool DelOutput(int nOT);
        bool ActiveOutput(int nOT);
        bool Output(int nOT, string strOutput);
        bool OutputFormat(int nOT, int nFmt, string strOutput);
        bool SetOutput(int nOT, string strSet);
        bool ClearOutput(int nOT);

        bool AddSysLogInfo(int nType, string strFrom, string strDesc);

        bool SetTestRootNode(int nID);
        bool SetTestRelationNode(int nParentID, int nID);
        bool SetTreeRootNode(int nID);
        bool SetTreeRelationNode(int nParentID, int nID);
        bool SetItemDeclare(int nID, string strDeclare);

        /// <summary>
        /// The out parameter makes every implementation assign nOPValue before returning, whatever
        /// the int result is.
        /// </summary>
        int GetUnitStatus(int nUnitID, int nOP, out int nOPValue);
        /// <summary>
        /// The device comes back typed as object, so callers must cast it; CloseTUSDevice likewise
        /// takes object.
        /// </summary>
        object OpenTUSDevice(string csTUSName, string csVer, string szInstanceName);
        bool AddSubItem(int nUnitID, string csItemName, int nResult, string csResultDesc, string csBarCode, int nIsBoard);
        /// <summary>
        /// SubItemModel is a struct, so it is copied into the call and changes made to aItem never
        /// reach the caller's variable.
        /// </summary>
        bool AddSubItem(SubItemModel aItem);
        /// <summary>
        /// An array is a reference, so unlike the single-item overload, an implementation can
        /// overwrite elements of the caller's array.
        /// </summary>
        bool AddSunItems(SubItemModel[] aItems);

        string GetItemBarCode(int nUnitID);
        bool SetItemTime(int nUnitID, TimeSpan tsTime);

        /// <summary>
        /// With ref, nData must be initialised before the call; if the implementation leaves it
        /// unchanged, the caller keeps its initial value.
        /// </summary>
        bool ReadShareData(int nDataIndex, ref int nData);
        bool WriteShareData(int nDataIndex, int nData);
        int GetParentUnitID(int nID);

        bool CloseTUSDevice(object pDevice);
        bool SetBarCodeCheck(string csCheck);
        bool SetBoardType(int nType);

        string GetTask();
        int GetUserRight();
        bool SetBoardFlag(string szBoardFlag);

        int AddLogInfo(int nUnit, int nType, string szBarcode, string szLogType, string szLogDesc, int nLogLevel);
        void DisplayHelp(string lpszDoc, string lpszChapter, string lpszSection);

        string GetWorkingProcedure();
        bool SendOwmCmd(int nOwmID, int nCmd, int wParam, int lParam, IntPtr lpResult);
        bool IsOwmExist(int nOwmID);
        string GetEncoding();

        bool Upload(string aPath, bool aZip);
        bool UpdateDevice(string deviceName);


        /// <summary>
        /// From here on, members carry Obsolete without the error flag: calls still compile with a
        /// warning, and implementers must still supply each one.
        /// </summary>
        [Obsolete]
        int WriteToFormReport(string csTemPlatName, string csReportName, string csItemName, string csItemValue);
        [Obsolete]
        int WriteToGridReport(string csReportName, string csItemLineValue);
        [Obsolete]
        int SetItemProgress(int nID, int nProgress);
        [Obsolete]
        void EnableAdjustUnit(bool bEnable);
        [Obsolete]
        bool AddExtMenu(string strMenu, Delegate pProc, Delegate pUpateProc, int nGrade);
        [Obsolete]
        bool DelExtMenu(string strMenu);
        [Obsolete]
        bool AddStatusPane(out int nID, int nWidth);
        [Obsolete]
        bool DelStatusPane(int nID);
        [Obsolete]
        bool SetPaneText(int nID, string strPane);
        [Obsolete]
        bool SetPaneWidth(int nID, int nWidth);
        [Obsolete]
        bool SetPaneImage(int nID, int nGroup, int nImage);
        [Obsolete]
        bool LoadOwm(string strOwmName, ref int nID, bool bLoad);
        [Obsolete]
        bool SetBoardPos(int nPos);
        [Obsolete]
        bool SetOtherPos(int nSlotPos, int ChipPos, int ReservePos);
        [Obsolete]
        int GetBomInfo(string strTask, string strBarcode, ref string strBomInfoFile);
        [Obsolete]
        void EnableParam(bool bEnable);
        [Obsolete]
        bool SetParam(string lpszType, string lpszName, string lpszDefaultValue);
        [Obsolete]
        bool GetParam(string lpszType, string lpszName, out string szValue);
        [Obsolete]
        int SetELabelInfo(string szKey, string szValue, long lID);
        [Obsolete]
        int GetELabelInfo(string szKey, out string szValue, long lBoardID, long lID);
        [Obsolete]
        int GenerateELabelFile(long lVersion, out string szFilePath, long lID);
        [Obsolete]
        int ParseELabelFile(string lpszFilePath, long lID);
        [Obsolete]
        int CheckELabelInfo(string szKey, long lWCID, long lRCID, long lBoardID);
        [Obsolete]
        bool SetPortNumber(int iPort);
        [Obsolete]
        bool LampSelfCheck(object obj);
        [Obsolete]
        bool SetLampCommand(byte byRed, byte byYellow, byte byGreen);
        [Obsolete]
        bool SetLampRate(byte byLight, byte byTwinkleRate, byte byDarkRate);
        [Obsolete]
        bool GetLampState(ref byte byRed, ref byte byYellow, ref byte byGreen);
        /// <summary>
        /// Unlike GetLampState, the first byte is passed by value, so only the two ref rates can
        /// carry data back.
        /// </summary>
        [Obsolete]
        bool GetLampRate(byte byLight, ref byte byTwinkleRate, ref byte byDarkRate);
        [Obsolete]
        bool SetSerialNumber(string strSN, int iUnitID, int iType);
        #endregion
    }
} 
