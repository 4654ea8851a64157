/*
 * Runs the test of one device under test. It builds the ordered list of test units from the shared
 * update and customize flags, and it owns the UUTBoard that holds the device's address, barcode
 * and connection factories. GlobalUnit fills that board during its parallel setup, so
 * UUTFunctionInitFunc must create the board before that setup runs. At test exit the board's
 * barcode becomes the run's serial number. It can also write a record to an Excel sheet and read
 * the machine name.
 */
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using NVRModuleCustomTool.Plugin.MergeTest.TestUnits;
using System;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;

namespace NVRModuleCustomTool.Plugin.MergeTest
{
    public class UUTControler : UUTFunction
    {
        public FunctionHelper FunctionHelperInstance => InjectHelper.GetInstance<FunctionHelper>(this.MagnetID);

        public GlobalUnit GlobalFunction => InjectHelper.GetInstance<GlobalUnit>(this.MagnetID);

        public Global GlobalInstance => InjectHelper.GetInstance<Global>(this.MagnetID);


        /// <summary>
        /// In this class the board is assigned only in UUTFunctionInitFunc and is null before that.
        /// </summary>
        public UUTBoard TestBoard;

        #region 构造器
        public override void CreateTestTree()
        {
            var testUnitPlans = new System.Collections.Generic.List<TestUnit>();
            testUnitPlans.Add(new TestUnit_Init());
            testUnitPlans.Add(new TestUnit_Custom());
            testUnitPlans.Add(new TestUnit_FactoryReset());
            testUnitPlans.Add(new TestUnit_InitAfterUpgrade());
            testUnitPlans.Add(new TestUnit_Upgrade());


            // Units run in this order: Init first, then Upgrade and InitAfterUpgrade if updating,
            // then Custom if customizing, and FactoryReset last. With both flags set that gives
            // five units; with neither it gives Init and FactoryReset.
            TestUnits.Add(new TestUnit_Init());
            if (GlobalInstance.IsUpdate)
            {
                TestUnits.Add(new TestUnit_Upgrade());
                TestUnits.Add(new TestUnit_InitAfterUpgrade());
            }
            if (GlobalInstance.IsCustomized)
            {
                TestUnits.Add(new TestUnit_Custom());
            }
            TestUnits.Add(new TestUnit_FactoryReset());
        }
        #endregion

        #region 退出测试  
        protected override bool TestExitFunc()
        {
            // The serial number reported for the run is the barcode that GlobalUnit copied from
            // the device's Sn.
            SerialNumber = TestBoard.FullBarcode;
            return true;
        }
        #endregion

        #region 测试初始化   
        protected override bool TestInitFunc()
        {
            // The flag is set back to true at the start of every test.
            TestBoard.IsNeedSoftwareUpdate = true;
            return true;
        }
        #endregion

        #region UUT功能初始化
        public override void UUTFunctionInitFunc()
        {
            TestBoard = new UUTBoard() { UUTId = UUTId };
            // The board makes its Telnet and serial links through GlobalUnit's factory methods, so
            // all boards share them.
            TestBoard.CreateTelnel = GlobalFunction.CreateTelnel;
            TestBoard.CreateStringSerial = GlobalFunction.CreateStringSerial;
            TestBoard.CreateBitDataSerial = GlobalFunction.CreateBitDataSerial;
        }
        #endregion

        #region 插入测试记录
        public bool InsertTestRecordFile(string path, string taskCode, string barcode, string mac, string activecode, string moduleUDID)
        {
            try
            {
                // The six values become column names of a table that has no rows. Two equal values
                // make Columns.Add throw, so the method logs the error and returns false.
                System.Data.DataTable dt = new System.Data.DataTable();

                dt.Columns.Add(taskCode);
                dt.Columns.Add(barcode);
                dt.Columns.Add(mac);
                dt.Columns.Add(activecode);
                dt.Columns.Add((System.DateTime.Now).ToString("yyyy-MM-dd HH:mm:ss"));
                dt.Columns.Add(moduleUDID);
                Torrolor.LANVATRA.Frame.Utility.NPOIHelper.WriteSingleRowToExcel(path, "TestRecord", dt);
                return true;
            }
            catch (System.Exception error)
            {
                LoggerHelper.DefaultLogger.Error(error);
                return false;
            }
        }
        #endregion

        #region 获取机器名
        public string GetMachineName()
        {
            try
            {
                return System.Environment.MachineName;
            }
            catch (Exception error)
            {
                LoggerHelper.DefaultLogger.Error(error);
                // If the name can't be read, the literal "error" is returned in its place and
                // nothing is thrown.
                return "error";
            }
        }
        #endregion
    }
}
