/*
 * Drives one unit under test. UUTFunctionInitFunc creates the unit's UUTBoard and gives it
 * GlobalUnit's telnet and serial factory delegates. CreateTestTree builds the ordered list of test
 * units from the Global flags set during station init. TestInitFunc marks the board for software
 * update, and TestExitFunc copies its barcode into SerialNumber. The class also has helpers that
 * write a record to an Excel file and read the machine name.
 */
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;

using System;
using VELNEVIO.ATSProject.Common.Port;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.DataCenter;
using FunctionHelper = NVRModuleCustomTool.Plugin.TestStudio.Functions.FunctionHelper;
using System.Data;
using Torrolor.LANVATRA.Frame.UserControls;
using System.Windows;
using NVRModuleCustomTool.Plugin.TestStudio.Functions;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.Models;

namespace NVRModuleCustomTool.Plugin.TestStudio
{
    /// <summary>
    /// 条码的的单板测试基本驱动
    /// 所有逻辑操作前后
    /// </summary>
    public class UUTControler : UUTFunction
    {
        #region Prop
        /// <summary>
        /// 单板数据
        /// </summary>
        public Model.UUTBoard TestBoard;

        /// <summary>
        /// 功能助手实例
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                // Resolved by MagnetID on every access, like the other instance properties.
                return InjectHelper.GetInstance<FunctionHelper>(this.MagnetID);
            }
        }

        /// <summary>
        /// 流程控制实例
        /// </summary>
        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(this.MagnetID);
            }
        }

        /// <summary>
        /// Global实例
        /// </summary>
        public Functions.Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Functions.Global>(this.MagnetID);
            }
        }

        #endregion
        
        /// <summary>
        /// 创建测试流程
        /// </summary>
        public override void CreateTestTree()
        {
            // Init always comes first and FactoryReset always last. With every flag set, the order
            // is Init, Upgrade, InitAfterUpgrade, TimeZone, Custom, FactoryReset; with no flags
            // set, it is Init then FactoryReset.
            TestUnits.Add(new NVRModuleCustomTool.Plugin.TestStudio.TestUnits.TestUnit_Init());

            if (GlobalInstance.IsUpdate)
            {
                TestUnits.Add(new NVRModuleCustomTool.Plugin.TestStudio.TestUnits.TestUnit_Upgrade());
                TestUnits.Add(new NVRModuleCustomTool.Plugin.TestStudio.TestUnits.TestUnit_InitAfterUpgrade());
                // The TimeZone step is only reachable inside the update branch, matching where
                // SysInitFunc decides IsNeedSetZone.
                if (GlobalInstance.IsNeedSetZone)
                {
                    TestUnits.Add(new NVRModuleCustomTool.Plugin.TestStudio.TestUnits.TestUnit_TimeZone());
                }
            }
            if(GlobalInstance.IsCustomized)
            {
                TestUnits.Add(new NVRModuleCustomTool.Plugin.TestStudio.TestUnits.TestUnit_Custom());
            }
            TestUnits.Add(new NVRModuleCustomTool.Plugin.TestStudio.TestUnits.TestUnit_FactoryReset());
        }

        protected override bool TestExitFunc()
        {
            // SerialNumber takes the board barcode, which ParrarellTestInit fills from the
            // device's Sn.
            SerialNumber = TestBoard.FullBarcode;
            return true;
        }

        protected override bool TestInitFunc()
        {
            // Every test start sets the update flag to true on the board.
            TestBoard.IsNeedSoftwareUpdate = true;
            return true;
        }


        /// <summary>
        /// 测试工位初始化
        /// </summary>
        public override void UUTFunctionInitFunc()
        {
            // Each init replaces the board with a fresh one carrying this controller's UUTId.
            TestBoard = new Model.UUTBoard() { UUTId = this.UUTId };
            // The factory delegates are copied from GlobalUnit, not invoked here.
            this.TestBoard.CreateTelnel=GlobalFunction.CreateTelnel;
            this.TestBoard.CreateStringSerial=GlobalFunction.CreateStringSerial;
            this.TestBoard.CreateBitDataSerial=GlobalFunction.CreateBitDataSerial;
        }
        public bool InsertTestRecordFile(string path, string taskCode, string barcode, string mac, string activecode, string moduleUDID)
        {
            try
            {
                // Each value becomes a column name of a table with no rows. DataTable rejects
                // duplicate column names, so two equal values, such as mac equal to activecode,
                // throw and make the method return false.
                DataTable ProductionInfoTable = new DataTable();
                ProductionInfoTable.Columns.Add(taskCode);
                ProductionInfoTable.Columns.Add(barcode);
                ProductionInfoTable.Columns.Add(mac);
                ProductionInfoTable.Columns.Add(activecode);
                // The timestamp column uses the "yyyy-MM-dd HH:mm:ss" format, for example
                // "2020-01-31 08:05:09".
                ProductionInfoTable.Columns.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                ProductionInfoTable.Columns.Add(moduleUDID);
                // The table is written to the "TestRecord" sheet of the file at path.
                NPOIHelper.WriteSingleRowToExcel(path, "TestRecord", ProductionInfoTable);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported only through the false return value.
                LoggerHelper.DefaultLogger.Error(ex);
                return false;
            }
        }
        public string GetMachineName()
        {
            try
            {
                // Returns the machine name, or the string "error" if reading it throws.
                return System.Environment.MachineName;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return "error";
            }

        }
    }
}
