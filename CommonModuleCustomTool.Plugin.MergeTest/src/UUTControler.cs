/*
 * Builds and drives the test run for one unit under test, and holds its network and identity
 * details as properties for the view. CreateTestTree loads this plugin's assembly and creates one
 * instance of each concrete TestUnit type in it. It then walks GlobalInstance.TestSequence twice,
 * AutoTest entries first and the rest second, and puts each enabled, manual-type match into
 * TestUnits_Manual. After that it adds the custom and update units to TestUnits_Auto.
 * UUTFunctionInitFunc has to create TestBoard before TestInitFunc or TestExitFunc run, because
 * both read it without a null check.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.TestUnits;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;

namespace CommonModuleCustomTool.Plugin.MergeTest
{
    public class UUTControler : LocalUUTFunction
    {
        /// <summary>
        /// Each read resolves the helper again through InjectHelper with this unit's MagnetID, so
        /// the result depends on MagnetID being set first.
        /// </summary>
        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<FunctionHelper>(this.MagnetID);
            }
        }
        /// <summary>
        /// CreateTestTree reads this many times, and each read goes back through InjectHelper with
        /// the current MagnetID.
        /// </summary>
        public Global GlobalInstance
        {
            get { return InjectHelper.GetInstance<Global>(this.MagnetID); }
        }

        /// <summary>
        /// Leaves every property at its default, and TestBoard stays null until UUTFunctionInitFunc
        /// runs.
        /// </summary>
        public UUTControler()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ip">IP地址</param>
        /// <param name="port">端口号</param>
        /// <param name="deviceName">型号</param>
        /// <param name="sn">条码</param>
        /// <param name="mac">MAC地址</param>
        public UUTControler(string ip, int port,  string deviceName, string sn, string mac)
        {
            // IP and DeviceName go through GetValue/SetValue, while Mac and Port are plain
            // auto-properties outside that store.
            IP = ip;
            Port = port;
            DeviceName = deviceName;
            // SerialNumber is replaced by the board's FullBarcode when TestExitFunc runs.
            SerialNumber = sn;
            Mac = mac;
        }

        /// <summary>
        /// Created per unit by UUTFunctionInitFunc; TestInitFunc flags it for a software update and
        /// TestExitFunc reads its barcode.
        /// </summary>
        public CBoard TestBoard;

        public string IP
        {
            get { return GetValue(() => IP); }
            set { SetValue(() => IP, value); }
        }

        public string DeviceName
        {
            get { return GetValue(() => DeviceName); }
            set { SetValue(() => DeviceName, value); }
        }

        public string Mac
        {
            get;set;
        }

        public int Port
        {
            get;set;
        }

        public string CurrentVersion
        {
            get { return GetValue(() => CurrentVersion); }
            set { SetValue(() => CurrentVersion, value); }
        }

        public string Remarks
        {
            get { return GetValue(() => Remarks); }
            set {
                // The value is stored first, so handlers that read Remarks see the new text. The
                // event is raised on every assignment, even when the text is unchanged, because
                // SetValue's result is ignored.
                SetValue(() => Remarks, value);
                if (RemarksChanged != null)
                {
                    RemarksChanged(this, value);
                }
            }
        }

        /// <summary>
        /// 全网状况
        /// </summary>
        public string AllNetStatus
        {
            get { return GetValue(() => AllNetStatus); }
            set { SetValue(() => AllNetStatus, value); }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return GetValue(() => IsChecked); }
            set { SetValue(() => IsChecked, value); }
        }

        public DelegateCommand StartCmd
        {
            get
            {
                Action action = () =>
                {
                    this.WPFDispatcherBeginInvoke(() =>
                    {
                        string iEInstancePath = @"http://" + this.IP;
                        Process.Start(iEInstancePath);
                    });

                };
                return new DelegateCommand(action, () => true);
            }
        }

        public int Id { get; set; }

        public event EventHandler<string> RemarksChanged;

        /// <summary>
        /// 创建测试树
        /// </summary>
        public override void CreateTestTree()
        {

            // The file name is appended with no separator, so UserPluginsPath must already end
            // with one.
            string dllPath = PathConstants.UserPluginsPath + @"CommonModuleCustomTool.Plugin.MergeTest.dll";
            List<TestUnit> list = new List<TestUnit>();
            Assembly assembly = Assembly.LoadFile(dllPath);
            // The assembly goes through the public-key-token check before any of its types are
            // created.
            Singleton<AssemblyHelper>.Instance.CheckPublicKeyTokenAndThrowEx(assembly);
            // Keeps only concrete classes assignable to Functions.TestUnit; abstract bases and
            // interfaces are left out because Activator could not create them.
            var testUnitTypeList = (from x in assembly.GetTypes()
                                    where !x.IsAbstract && !x.IsInterface && typeof(Functions.TestUnit).IsAssignableFrom(x)
                                    select x).ToList();

            foreach (var testUnitType in testUnitTypeList)
            {
                // Needs a public parameterless constructor on each type, or CreateInstance throws
                // and the tree build ends with that exception.
                list.Add(Activator.CreateInstance(testUnitType) as TestUnit);
            }

            // The first pass takes AutoTest entries and the second takes the rest, so order
            // depends on this flag. For example, a sequence A(no), B(yes), C(yes) yields
            // TestUnits_Manual B, C, A.
            foreach (var item in GlobalInstance.TestSequence)
            {
                if (item.AutoTest)
                {
                    var testList = from x in this.GlobalInstance.TestBusinessList
                                   where x.TestName == item.Value
                                   select x into x
                                   select x;

                    // SingleOrDefault gives null when no TestBusiness has this name, and throws
                    // when two or more share it.
                    var testBusiness = testList.Select(x => x).SingleOrDefault();
                    if (testBusiness != null)
                    {
                        // A disabled entry is skipped without checking that a matching unit
                        // exists.
                        if (!testBusiness.EnableFlag)
                        {
                            continue;
                        }
                        // The query is deferred, so each Count or FirstOrDefault below runs it
                        // again. It still yields the same instance each time, which is why the
                        // assignments below stick.
                        var dd = list.Where(x => x.TestName.Equals(item.Value));
                        if (dd.Count() == 0)
                        {
                            LoggerHelper.DefaultLogger.Error("找不到测试项【" + item.Value + "】");
                            MessageLightDialog.ShowError("找不到测试项【" + item.Value + "】", "提示");
                            // Returning here stops the build partway: units already added stay in
                            // TestUnits_Manual, and TestUnits_Auto gets nothing.
                            return;
                        }
                        else if (dd.Count() > 1)
                        {
                            LoggerHelper.DefaultLogger.Error(string.Format("找到{0}个测试项【{1}】", dd.Count(), item.Value));
                            MessageLightDialog.ShowError(string.Format("找到{0}个测试项【{1}】", dd.Count(), item.Value), "提示");
                            return;
                        }
                        else
                        {
                            // The shared instance is tied to this unit's UUTId and MagnetID before
                            // it is queued.
                            dd.FirstOrDefault().UUTId = this.UUTId;
                            dd.FirstOrDefault().MagnetID = this.MagnetID;
                            // Only Manual and Manual_ON_OFF units are accepted; any other type
                            // ends the build with an error.
                            if (dd.FirstOrDefault().TestType == Model.EnumTestType.Manual || dd.FirstOrDefault().TestType == Model.EnumTestType.Manual_ON_OFF)
                            {
                                TestUnits_Manual.Add(dd.FirstOrDefault());
                            }
                            else
                            {
                                LoggerHelper.DefaultLogger.Error(string.Format("当前测试项类型错误-【{0}】-{1}", item.Value, dd.FirstOrDefault().TestType));
                                MessageLightDialog.ShowError(string.Format("当前测试项类型错误-【{0}】-{1}", item.Value, dd.FirstOrDefault().TestType), "提示");
                                return;
                            }
                        }
                    }
                    else
                    {
                        LoggerHelper.DefaultLogger.Error("TestBusiness找不到测试项【" + item.Value + "】");
                        MessageLightDialog.ShowError("TestBusiness找不到测试项【" + item.Value + "】", "提示");
                        return;
                    }
                }
            }

            // The second pass applies the same lookup, checks and early returns to entries that
            // are not AutoTest.
            foreach (var item in GlobalInstance.TestSequence)
            {
                if (!item.AutoTest)
                {
                    var testList = from x in this.GlobalInstance.TestBusinessList
                                   where x.TestName == item.Value
                                   select x into x
                                   select x;

                    var testBusiness = testList.Select(x => x).SingleOrDefault();
                    if (testBusiness != null)
                    {
                        if (!testBusiness.EnableFlag)
                        {
                            continue;
                        }
                        var dd = list.Where(x => x.TestName.Equals(item.Value));
                        if (dd.Count() == 0)
                        {
                            LoggerHelper.DefaultLogger.Error("找不到测试项【" + item.Value + "】");
                            MessageLightDialog.ShowError("找不到测试项【" + item.Value + "】", "提示");
                            return;
                        }
                        else if (dd.Count() > 1)
                        {
                            LoggerHelper.DefaultLogger.Error(string.Format("找到{0}个测试项【{1}】", dd.Count(), item.Value));
                            MessageLightDialog.ShowError(string.Format("找到{0}个测试项【{1}】", dd.Count(), item.Value), "提示");
                            return;
                        }
                        else
                        {
                            dd.FirstOrDefault().UUTId = this.UUTId;
                            dd.FirstOrDefault().MagnetID = this.MagnetID;
                            if (dd.FirstOrDefault().TestType == Model.EnumTestType.Manual || dd.FirstOrDefault().TestType == Model.EnumTestType.Manual_ON_OFF)
                            {
                                TestUnits_Manual.Add(dd.FirstOrDefault());
                            }
                            else
                            {
                                LoggerHelper.DefaultLogger.Error(string.Format("当前测试项类型错误-【{0}】-{1}", item.Value, dd.FirstOrDefault().TestType));
                                MessageLightDialog.ShowError(string.Format("当前测试项类型错误-【{0}】-{1}", item.Value, dd.FirstOrDefault().TestType), "提示");
                                return;
                            }
                        }
                    }
                    else
                    {
                        LoggerHelper.DefaultLogger.Error("TestBusiness找不到测试项【" + item.Value + "】");
                        MessageLightDialog.ShowError("TestBusiness找不到测试项【" + item.Value + "】", "提示");
                        return;
                    }
                }
            }

            // Both units are always created, but each is queued only when its file or path is set.
            TestUnit_Custom tt_tcp = new TestUnit_Custom();
            tt_tcp.UUTId = this.UUTId;
            tt_tcp.MagnetID = this.MagnetID;

            TestUnit_Update tt_upgrade = new TestUnit_Update();
            tt_upgrade.UUTId = this.UUTId;
            tt_upgrade.MagnetID = this.MagnetID;

            // True runs custom before update, and false runs update before custom. If both
            // settings are empty, TestUnits_Auto gets nothing.
            if (GlobalInstance.CustomBeforeUpdate)
            {
                if (!string.IsNullOrEmpty(GlobalInstance.CurrentCustomFile))
                {
                    TestUnits_Auto.Add(tt_tcp);
                }
                if (!string.IsNullOrEmpty(GlobalInstance.CurrentSoftwarePath))
                {
                    TestUnits_Auto.Add(tt_upgrade);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(GlobalInstance.CurrentSoftwarePath))
                {
                    TestUnits_Auto.Add(tt_upgrade);
                }
                if (!string.IsNullOrEmpty(GlobalInstance.CurrentCustomFile))
                {
                    TestUnits_Auto.Add(tt_tcp);
                }
            }
        }



        /// <summary>
        /// 附加测试前程序
        /// </summary>
        protected override bool TestInitFunc()
        {
            // Every run is marked as needing a software update; this throws if UUTFunctionInitFunc
            // has not created TestBoard.
            TestBoard.IsNeedSoftwareUpdate = true;
            return true;
        }

        /// <summary>
        /// 附加测试后程序
        /// </summary>
        protected override bool TestExitFunc()
        {
            // Copies the board's barcode into the inherited SerialNumber after the test.
            SerialNumber = TestBoard.FullBarcode;
            return true;
        }

        /// <summary>
        /// 外部实例构造中初始化
        /// </summary>
        public override void UUTFunctionInitFunc()
        {
            // Each call replaces any earlier board with a new one bound to the current UUTId.
            TestBoard = new CBoard() { UUTId = this.UUTId };
        }


        /// <summary>
        /// 往每日测试记录Excel中插入一条记录
        /// </summary>
        public bool InsertTestRecordFile(string path, string taskCode, string barcode, string mac, string activecode, string moduleUDID)
        {
            //向表格中写入数据
            try
            {
                // The table gets no rows: each value becomes a column name, and the local
                // timestamp is formatted as yyyy-MM-dd HH:mm:ss. Two equal values would collide as
                // column names, making Add throw, and the method would return false.
                DataTable dt = new DataTable();
                dt.Columns.Add(taskCode);
                dt.Columns.Add(barcode);
                dt.Columns.Add(mac);
                dt.Columns.Add(activecode);
                dt.Columns.Add(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                dt.Columns.Add(moduleUDID);
                // Writes to the "TestRecord" sheet of the workbook at path; any exception from
                // building or writing is logged and gives false.
                NPOIHelper.WriteSingleRowToExcel(path, "TestRecord", dt);
                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return false;
            }

        }
        public string GetMachineName()
        {
            try
            {
                // If the name cannot be read, the exception is logged and the literal "error" is
                // returned instead.
                return Environment.MachineName;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return "error";
            }
        }

        public override bool RestTest()
        {
            // Sets the cursor to before the first unit, so the next unit to run is index 0.
            CurrentUnitIndex = -1;
            NextUnitIndex = 0;
            foreach (var item in this.TestUnits_Manual)
            {
                // Only manual units are reinitialised, each with false as the third argument; auto
                // units are not touched. The method always reports success.
                item.Init(MagnetID, UUTId, false);
            }
            return true;
        }

    }
}
