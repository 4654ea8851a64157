/*
 * Per-device test controller that owns the board holding the device's address, MAC, barcode and
 * connection factories, and defines the test sequence. UUTFunctionInitFunc creates the board and
 * copies connection delegates from the GlobalUnit injected under this MagnetID, so that GlobalUnit
 * must exist first. TestInitFunc flags the board for the update path, and TestExitFunc copies its
 * barcode into the serial number. Two helpers write a test record to an Excel sheet and read the
 * machine name.
 */
using System;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;
using CommonModuleCustomTool.Plugin.Ageing.Functions;
using System.Data;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.ATSProject.Common.Port;

namespace CommonModuleCustomTool.Plugin.Ageing
{
    public class UUTControler : UUTFunction
    {
        /// <summary>
        /// Created in UUTFunctionInitFunc; GlobalUnit.ParrarellTestInit fills its IP, MAC, barcode
        /// and IPC.
        /// </summary>
        public CBoard TestBoard;

        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
            }
        }
        public GlobalUnit GlobalFunction
        {
            get
            {
                return InjectHelper.GetInstance<GlobalUnit>(MagnetID);
            }
        }

        public Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }
        /// <summary>
        /// The units are added as Init, which waits for the device to answer, then FactoryReset.
        /// </summary>
        public override void CreateTestTree()
        {
            TestUnits.Add(new Ageing.TestUnits.TestUnit_Init());
            TestUnits.Add(new Ageing.TestUnits.TestUnit_FactoryReset());
        }

        protected override bool TestExitFunc()
        {
            base.SerialNumber = TestBoard.FullBarcode;

            return true;
        }

        protected override bool TestInitFunc()
        {
            // True sends TestUnit_Init through its ping and connection checks.
            TestBoard.IsNeedSoftwareUpdate = true;

            return true;
        }

        public override void UUTFunctionInitFunc()
        {
            TestBoard = new CBoard() { UUTId = this.UUTId };
            TestBoard.CreateTelnel = GlobalFunction.CreateTelnel;
            TestBoard.CreateStringSerial = GlobalFunction.CreateStringSerial;
            TestBoard.CreateBitDataSerial = GlobalFunction.CreateBitDataSerial;
        }

        /// <summary>
        /// Each argument becomes a column name of a table with no rows, with a timestamp column
        /// before moduleUDID, and NPOIHelper writes it to the "TestRecord" sheet. Two equal values
        /// make DataTable throw; the exception is logged and the method returns false.
        /// </summary>
        public bool InsertTestRecordFile(string path, string taskCode, string barcode, string mac, string activecode,
            string moduleUDID)
        {
            try
            {
                var dt = new DataTable();
                dt.Columns.Add(taskCode);
                dt.Columns.Add(barcode);
                dt.Columns.Add(mac);
                dt.Columns.Add(activecode);
                dt.Columns.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                dt.Columns.Add(moduleUDID);
                NPOIHelper.WriteSingleRowToExcel(path, "TestRecord", dt);
                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Errors are logged and the text "error" is returned instead of an exception.
        /// </summary>
        public string GetMachineName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return "error";
            }
        }
    }
}
