/*
 * A per-UUT controller. It creates the board object, builds the ordered list of test steps from
 * the global options, and runs the init and exit hooks around a test. The shared FunctionHelper,
 * GlobalUnit and Global are resolved by MagnetID on every access, so they must be injected before
 * any of these methods run. UUTFunctionInitFunc must come first, because the hooks dereference
 * TestBoard. The class also has helpers that write a record row to an Excel sheet and read the
 * machine name.
 */
using CommonModuleCustomTool.Plugin.IPCTestStudio.Functions;
using CommonModuleCustomTool.Plugin.IPCTestStudio.Model;
using CommonModuleCustomTool.Plugin.IPCTestStudio.TestUnits;
using System;
using System.Collections.Generic;
using System.Data;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio
{
    public class UUTControler : UUTFunction
    {
        public UUTBoard TestBoard;
        #region 测试台Instance实例
        public FunctionHelper FunctionHelperInstance
        {
            get { return InjectHelper.GetInstance<FunctionHelper>(this.MagnetID); }
        }

        public GlobalUnit GlobalFunction
        {
            get { return InjectHelper.GetInstance<GlobalUnit>(this.MagnetID); }
        }

        public Global GlobalInstance
        {
            get { return InjectHelper.GetInstance<Global>(this.MagnetID); }
        }
        #endregion
        public override void CreateTestTree()
        {
            List<TestUnit> testUnitList = new List<TestUnit>();  //测试树结构，不会执行到里面的内容，可用来判断测试项的顺序

            testUnitList.Add(new TestUnit_Init());
            testUnitList.Add(new TestUnit_Logo());
            testUnitList.Add(new TestUnit_FactoryReset());
            testUnitList.Add(new TestUnit_Version());
            testUnitList.Add(new TestUnit_VersionAfterUpdate());
            testUnitList.Add(new TestUnit_Custom());
            testUnitList.Add(new TestUnit_Language());

            // Steps run in the order added. With IsUpdate on and IsCustomized off, the sequence is
            // Init, Version, Upgrade, Init, VersionAfterUpdate, FactoryReset; with both off, it is
            // only Init then FactoryReset.
            TestUnits.Add(new TestUnit_Init());   //初始化参数也要放进来，否则会出现参数为null

            #region IPC
            #region 升级测试
            if (GlobalInstance.IsUpdate)
            {
                TestUnits.Add(new TestUnit_Version());
                TestUnits.Add(new TestUnit_Upgrade());
                // Init runs a second time between the upgrade and the post-update version check.
                TestUnits.Add(new TestUnit_Init());
                TestUnits.Add(new TestUnit_VersionAfterUpdate());
            }
            #endregion

            #region 定制相关
            if (GlobalInstance.IsCustomized)
            {
                // ManuinfoModel is dereferenced only when IsCustomFuntionInfo is false, because of
                // short-circuit evaluation.
                if (GlobalInstance.IsCustomFuntionInfo || !string.IsNullOrEmpty(this.FunctionHelperInstance.ManuinfoModel.IspImageFileName))
                {
                    TestUnits.Add(new TestUnit_Check());
                }

                // Clearing precedes Custom, Audio, IspImageFile, Logo and Language, so those steps
                // apply to a board whose customization was just cleared.
                TestUnits.Add(new TestUnit_DeleteCustom());

                TestUnits.Add(new TestUnit_Custom());
                TestUnits.Add(new TestUnit_Audio());

                TestUnits.Add(new TestUnit_IspImageFile());

                TestUnits.Add(new TestUnit_Logo());

                TestUnits.Add(new TestUnit_Language());
            }
            #endregion

            #region 清工厂
            // Added unconditionally, so factory reset is always the last step.
            TestUnits.Add(new TestUnit_FactoryReset());
            #endregion
            #endregion
        }

        #region 初始化和退出Func
        protected override bool TestExitFunc()
        {
            // Assigned before the try, so a missing TestBoard or barcode failure here is not
            // swallowed.
            this.SerialNumber = this.TestBoard.FullBarcode;
            try
            {
                if (GlobalInstance.IsCustomized && !this.TestBoard.TestResult)   //查询完定制信息会有SmartToolConfig.dat文件，当前台被占用时会导致升级和清除效果
                {
                    var client = new IPCLapiHelper(TestBoard.IPAddress, GlobalInstance.Username, GlobalInstance.Password);
                    // Any exception from the clear is swallowed so the exit hook still returns
                    // true.
                    client.ClearCustomized();
                }
            }
            catch
            { }

            return true;
        }

        protected override bool TestInitFunc()
        {
            TestBoard.IsNeedUpdate = true;

            return true;
        }
        #endregion



        public override void UUTFunctionInitFunc()
        {
            // TestBoard is created only here; TestInitFunc and TestExitFunc assume it already
            // exists.
            TestBoard = new UUTBoard()
            {
                UUTId = this.UUTId,   //Studio中UUT的编号1~8
            };

            // Each board takes GlobalUnit's connection factories, which MainPanel fills from
            // OutputControl during its setup.
            TestBoard.CreateTelnel = GlobalFunction.CreateTelnel;
            TestBoard.CreateStringSerial = GlobalFunction.CreateStringSerial;
            TestBoard.CreateBitDataSerial = GlobalFunction.CreateBitDataSerial;
        }


        #region 你如果需要使用到与工站报表直连的内容,你可以通过直接操作EXCEL表输入有效的结果
        /// <summary>
        /// The values themselves, plus a yyyy-MM-dd HH:mm:ss timestamp in fifth place, become
        /// column names of an empty DataTable that is handed to the writer for sheet "TestRecord".
        /// DataTable column names must be unique regardless of case. If two arguments are equal,
        /// for example the same barcode and mac, Add throws; the error is logged and the method
        /// returns false.
        /// </summary>
        public bool InsertTestRecordFile(string path, string taskCode, string barcode, string mac, string activecode, string moduleUDID)
        {
            try
            {
                DataTable dtRecord = new DataTable();
                dtRecord.Columns.Add(taskCode);
                dtRecord.Columns.Add(barcode);
                dtRecord.Columns.Add(mac);
                dtRecord.Columns.Add(activecode);
                dtRecord.Columns.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                dtRecord.Columns.Add(moduleUDID);
                NPOIHelper.WriteSingleRowToExcel(path, "TestRecord", dtRecord);
                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 获取本机名字，将其插入到报表中，用于后续统计
        /// </summary>
        /// <returns></returns>
        public string GetMachineName()
        {
            string machine = "";
            try
            {
                // Environment.MachineName throws InvalidOperationException if the name cannot be
                // read; callers then get the literal "error" instead.
                machine = System.Environment.MachineName;
                return machine;
            }
            catch (Exception ex)
            {

                LoggerHelper.DefaultLogger.Error(ex);
                return "error";
            }
        }
        #endregion
    }
}
