/*
 * Runs the tests for one unit under test and writes its overall result record. TestStart creates
 * the parent FT_RESULT1 record (ftResult1) and runs TestUnits_Auto in order on a background task.
 * When test-record upload is enabled, it also creates a temporary SQLite database and a connection
 * that it shares with every unit. The manual start methods later attach single units from
 * TestUnits_Manual to that same record and connection. SaveFinalResult finishes the record, closes
 * the connection and moves the temporary database into the record folder. TestStart must therefore
 * run before the manual methods or SaveFinalResult, because all of them read ftResult1 and
 * connection.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using static Torrolor.LANVATRA.Frame.Utility.LoggerHelper;
using static Torrolor.LANVATRA.Frame.Utility.PathConstants;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public abstract class LocalUUTFunction : VELNEVIOViewModelBase
    {
        /// <summary>
        /// Parent record built by TestStart; the manual starts read its RESULT1_ID and
        /// SaveFinalResult stamps and re-saves it.
        /// </summary>
        TFtResult1 ftResult1;

        /// <summary>
        /// Opened only when IsUploadTestRecord is set; otherwise it stays null and is passed to
        /// units and record calls as null.
        /// </summary>
        private SQLiteConnection connection;
        /// <summary>
        /// A GUID plus ".db", new for each automatic run; SaveFinalResult looks for this file under
        /// UserDataPath + Temp\TempDB\.
        /// </summary>
        private string tempDatabaseName;

        public Global GlobalInstance => InjectHelper.GetInstance<Global>(MagnetID);
        /// <summary>
        /// The default is 0 formatted to 20 digits, i.e. twenty zeros; SaveFinalResult treats that
        /// value like an empty serial and makes no backup copy.
        /// </summary>
        public string SerialNumber { get; set; } = $"{0:D20}";
        /// <summary>
        /// -1 until a manual unit has been started; after that it is the index that was started,
        /// and SaveFinalResult uses it to stop a unit still in Testing.
        /// </summary>
        public int CurrentUnitIndex { get; set; } = -1;

        /// <summary>
        /// Used only as the monitor object for lock in both manual start methods, so one instance
        /// runs at most one manual start at a time.
        /// </summary>
        private Mutex _testLock { get; set; } = new Mutex();
        protected LocalUUTFunction()
        {
            TestUnits_Auto = new ObservableCollection<TestUnit>();
            TestUnits_Manual = new ObservableCollection<TestUnit>();
            TestResult = TestResult.Untested;
            IsTestRunning_Auto = false;
        }

        #region 主类初始化

        #region 事件定义

        public event EventHandler<GenericEventArgs<TestResult>> TestResultChanged;
        public event EventHandler<bool> TestRunStatusChanged;

        #endregion

        public abstract bool RestTest();
        public abstract void CreateTestTree();
        protected abstract bool TestInitFunc();
        protected abstract bool TestExitFunc();

        #endregion

        #region 公开接口

        /// <summary>
        /// 注入的产品标识
        /// </summary>
        public string MagnetID { get; internal set; }

        /// <summary>
        /// 产品的UUTId
        /// </summary>
        public int UUTId { get; internal set; }
        /// <summary>
        /// 当前任务编码
        /// </summary>
        public string TaskCode { get; internal set; }

        /// <summary>
        /// 当前任务的测试名称
        /// </summary>
        public string TPSName { get; internal set; }


        /// <summary>
        /// Set by the caller before a manual start; a value below 0 or not less than
        /// TestUnits_Manual.Count makes the start task return false.
        /// </summary>
        public int NextUnitIndex { get; set; }

        #region 属性

        public ObservableCollection<TestUnit> TestUnits_Auto
        {
            get => GetValue<ObservableCollection<TestUnit>>(() => TestUnits_Auto);
            private set => SetValue(() => TestUnits_Auto, value);
        }

        public ObservableCollection<TestUnit> TestUnits_Manual
        {
            get => GetValue<ObservableCollection<TestUnit>>(() => TestUnits_Manual);
            private set => SetValue(() => TestUnits_Manual, value);
        }
        public TestResult TestResult
        {
            get => GetValue<TestResult>(() => TestResult);
            // After storing the value, the setter raises TestResultChanged on the calling thread,
            // which during an automatic run is the background task.
            private set
            {
                SetValue(() => TestResult, value);
                TestResultChanged?.Invoke(this, new GenericEventArgs<TestResult>(value));
            }
        }

        public bool IsTestRunning_Auto
        {
            get => GetValue<bool>(() => IsTestRunning_Auto);
            // Also raises CanExecuteChanged on TestStart through the WPF dispatcher, since the
            // command's CanExecute is the negation of this flag.
            protected set
            {
                SetValue(() => IsTestRunning_Auto, value);
                TestRunStatusChanged?.Invoke(this, value);
                this.WPFDispatcherInvoke(() => TestStart.RaiseCanExecuteChanged());
            }
        }
        #endregion


        /// <summary>
        /// 平台测试函数
        /// </summary>
        public LocalPlatUIFunctions PlatFunctions { get; set; }




        /// <summary>
        /// 开始测试 （点击开始按钮触发）
        /// </summary>
        public IDelegateCommand TestStart => new DelegateCommand( () =>
        {
            // These are set before anything else, so the button disables and listeners see Testing
            // at once, before the background work begins.
            TestResult = TestResult.Testing;
            IsTestRunning_Auto = true;

            var testResult = true;
            // TestInit returns true as written, so the run goes to the background task.
            if (TestInit())
            {
                // The work runs on a pool task so the command returns at once; IsTestRunning_Auto
                // stays true until the unit loop ends.
                Task.Factory.StartNew(() =>
                {
                    //创建成品记录
                    var result1ID = Guid.NewGuid().ToString();
                    // RESULT starts at 2 and WORKING_PROCEDURE at 0; SaveFinalResult later
                    // replaces them with 0 or 1 and with 1.
                    ftResult1 = new TFtResult1()
                    {
                        RESULT1_ID = result1ID,
                        ATE_NAME = LoaclMachineHelper.GetMachineName(),
                        OPR_ID = Singleton<DataCenterContext>.Instance.UserName,
                        SERIAL_NUMBER = SerialNumber,
                        TPS_NAME = TPSName,
                        TPS_VER = Singleton<DataCenterContext>.Instance.Version,
                        START_TIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        WORK_ORDER = TaskCode,
                        UUT_NAME = $"UUT{UUTId}",
                        WORKING_PROCEDURE = 0,
                        RESULT = 2
                    };
                    // This local save happens whatever the upload setting is.
                    RecordDataManager.SaveModels2LocalDB(ftResult1);

                    //混用写法
                    var guid = Guid.NewGuid().ToString();
                    tempDatabaseName = guid + ".db";
                    connection = null;

                    // The temporary database, its tables and the connection exist only when upload
                    // is enabled.
                    if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord)
                    {
                        RecordDataManager.CreateTestRecordDB(tempDatabaseName);

                        connection =
                            RecordDataManager.ConnectToDatabase(tempDatabaseName, connection);

                        RecordDataManager.CreateTable(
                            RecordDataManager.CreateTableSql("FT_RESULT1", new TFtResult1()), connection);
                        // The FT_RESULT2 and FT_RESULT3 tables are created only under
                        // IsCreateResult3, and the per-unit FT_RESULT2 inserts below use the same
                        // flag.
                        if (Singleton<DataCenterContext>.Instance.IsCreateResult3)
                        {
                            RecordDataManager.CreateTable(
                                RecordDataManager.CreateTableSql("FT_RESULT2", new TFtResult2()), connection);
                            RecordDataManager.CreateTable(
                                RecordDataManager.CreateTableSql("FT_RESULT3", new TFtResult3()), connection);
                        }

                        // An insert failure is swallowed, so the run continues even when the
                        // parent row is missing from the temporary database.
                        try
                        {
                            RecordDataManager.InsertFTResult1(ftResult1, connection);
                        }
                        catch
                        {
                        }

                        // Before any unit starts, each automatic unit receives the parent ID and
                        // the shared connection.
                        foreach (var result2 in TestUnits_Auto)
                        {
                            result2.UpdateResultID(result1ID);
                            result2.Connection(connection);
                            var tResult2 = new TFtResult2()
                            {
                                RESULT1_ID = result2.Result1ID,
                                RESULT2_ID = result2.Result2ID,
                                RESULT2_NAME = result2.TestName,
                                RESULT = 2
                            };
                            if (Singleton<DataCenterContext>.Instance.IsCreateResult3)
                            {
                                RecordDataManager.InsertFTResult2(tResult2, connection);
                            }
                        }
                    }

                    for (var i = 0; i < TestUnits_Auto.Count; i++)
                    {
                        //如果不保存上传，则ID在最外层生成
                        if (!Singleton<DataCenterContext>.Instance.IsUploadTestRecord &&
                            !Singleton<DataCenterContext>.Instance.IsCreateResult3)
                        {
                            TestUnits_Auto[i].UpdateResultID(result1ID);
                        }

                        // Units run one after another and the first false return stops the loop,
                        // so later units are not run. With an empty list, testResult stays true
                        // and the run ends as Completed.
                        testResult = TestUnits_Auto[i].Start();
                        if (!testResult)
                            break;
                    }

                    IsTestRunning_Auto = false;
                    // For example, with three units where the second returns false, the loop
                    // breaks at i = 1, TestResult becomes Fail and SaveFinalResult runs.
                    TestResult = testResult ? TestResult.Completed : TestResult.Fail;
                    // Only a failed run saves its final result here; a Completed run is not saved
                    // by this method.
                    if(TestResult == TestResult.Fail)
                    {
                        SaveFinalResult();
                    }
                });
            }
            else
            {
                TestExit();
                IsTestRunning_Auto = false;
                TestResult = testResult ? TestResult.Completed : TestResult.Fail;
            }

        }, () =>
        {
            // CanExecute: the command is enabled only while no automatic run is in progress.
            return !IsTestRunning_Auto;
        });
        #endregion
        #region 手动调用
        /// <summary>
        /// Stops any manual unit still in Testing, then starts the unit at NextUnitIndex on a task.
        /// The caller's thread stays blocked, holding the lock and polling every 500 ms, until the
        /// task ends. The task's bool is not returned: the method returns true once the task has
        /// finished, and false only if creating or starting the task throws.
        /// </summary>
        public bool StartTestByIndex()
        {
            lock (_testLock)
            {
                try
                {
                    var t = new Task<bool>(() =>
                    {
                        try
                        {
                            TestUnit testUnit = null;
                            // ToList takes a snapshot first, so Stop can change a unit's
                            // TestResult without affecting the enumeration.
                            var item = TestUnits_Manual.Where(x => x.TestResult == TestResult.Testing).ToList();
                            item.ForEach(x =>
                            {
                                x.Stop(true, true);
                            });

                            if (NextUnitIndex < 0 || TestUnits_Manual.Count <= NextUnitIndex)
                                return false;

                            //测试单元为当前单元并且是手动ON_OFF单元，并且测试结果为通过的情况下，只重新准备测试，不需要插入记录
                            if (CurrentUnitIndex == NextUnitIndex &&
                                TestUnits_Manual[NextUnitIndex].TestType == EnumTestType.Manual_ON_OFF &&
                                TestUnits_Manual[NextUnitIndex].TestResult == TestResult.Pass)
                            {
                                testUnit = TestUnits_Manual[NextUnitIndex];
                                testUnit.Init(MagnetID, UUTId);
                                return true;
                            }

                            //新测试单元重新插入新的子记录
                            testUnit = TestUnits_Manual[NextUnitIndex];
                            testUnit.Init(MagnetID, UUTId);
                            testUnit.UpdateResultID(ftResult1.RESULT1_ID);
                            testUnit.Connection(connection);
                            var tResult2 = new TFtResult2()
                            {
                                RESULT1_ID = testUnit.Result1ID,
                                RESULT2_ID = testUnit.Result2ID,
                                RESULT2_NAME = testUnit.TestName,
                                RESULT = 2
                            };
                            if (Singleton<DataCenterContext>.Instance.IsCreateResult3)
                            {
                                RecordDataManager.InsertFTResult2(tResult2, connection);
                            }
                            testUnit.Start();
                            // CurrentUnitIndex changes only after Start returns, so a failure
                            // before this point leaves the previous index in place.
                            CurrentUnitIndex = NextUnitIndex;

                            return true;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                            return false;
                        }

                    });
                    t.Start();
                    // The lock stays held during this wait, so a second manual start from another
                    // thread waits until this unit's Start returns.
                    while (!t.IsCompleted)
                    {
                        Thread.Sleep(500);
                    }

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Works like StartTestByIndex, but does not stop units still in Testing and has no
        /// shortcut for a passed Manual_ON_OFF unit. It always inserts a new child record and
        /// starts the unit at NextUnitIndex.
        /// </summary>
        public bool StartTestByIndex4ManualToAuto()
        {
            lock (_testLock)
            {
                try
                {
                    var t = new Task<bool>(() =>
                    {
                        try
                        {
                            TestUnit testUnit = null;
                            if (NextUnitIndex < 0 || TestUnits_Manual.Count <= NextUnitIndex)
                                return false;

                            //新测试单元重新插入新的子记录
                            testUnit = TestUnits_Manual[NextUnitIndex];
                            testUnit.Init(MagnetID, UUTId);
                            testUnit.UpdateResultID(ftResult1.RESULT1_ID);
                            testUnit.Connection(connection);
                            var tResult2 = new TFtResult2()
                            {
                                RESULT1_ID = testUnit.Result1ID,
                                RESULT2_ID = testUnit.Result2ID,
                                RESULT2_NAME = testUnit.TestName,
                                RESULT = 2
                            };
                            if (Singleton<DataCenterContext>.Instance.IsCreateResult3)
                            {
                                RecordDataManager.InsertFTResult2(tResult2, connection);
                            }
                            testUnit.Start();
                            CurrentUnitIndex = NextUnitIndex;

                            return true;
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex);
                            return false;
                        }

                    });
                    t.Start();
                    while (!t.IsCompleted)
                    {
                        Thread.Sleep(500);
                    }

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Overrides the overall result before saving, so a pass decided outside the automatic run
        /// is written as 0. Stopping (the device's removal) keeps a completed run's result.
        /// </summary>
        public bool SaveFinalResult(TestResult testResult)
        {
            // The override is skipped only for STOPED on a Completed run. STOPED with Completed
            // keeps Completed, which is stored as 0. STOPED with Fail sets STOPED, which is stored
            // as 1.
            if (testResult != TestResult.STOPED || TestResult != TestResult.Completed)
                TestResult = testResult;
            return this.SaveFinalResult();
        }

        /// <summary>
        /// Stops the current manual unit if it is still testing, stamps ftResult1 and saves it
        /// locally. When uploading, it also updates the record, closes the connection and moves the
        /// temporary database. Any exception makes it return false.
        /// </summary>
        public bool SaveFinalResult()
        {
            try
            {
                TestUnit testUnit = null;
                if (CurrentUnitIndex >= 0 && TestUnits_Manual.Count > CurrentUnitIndex )
                {
                    testUnit = TestUnits_Manual[CurrentUnitIndex];
                    if(testUnit.TestResult == TestResult.Testing)
                    {
                        testUnit.Stop(true, true);
                    }
                }

                // Folder searched for the temporary database of the current run.
                var savePath = PathConstants.UserDataPath + @"Temp\TempDB\";

                ftResult1.SERIAL_NUMBER = SerialNumber;
                ftResult1.STOP_TIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                ftResult1.WORKING_PROCEDURE = 1;

                // Pass and Completed (a finished automatic run) count as 0; Fail and any other
                // state are stored as 1.
                ftResult1.RESULT = TestResult == TestResult.Pass || TestResult == TestResult.Completed ? 0 : 1;

                RecordDataManager.SaveModels2LocalDB(ftResult1);

                if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord)
                {
                    // The shared connection is closed after this update; only a new TestStart
                    // opens another one.
                    RecordDataManager.UpdateFTResult1(ftResult1, connection);

                    RecordDataManager.CloseConnection(connection);

                    // The backup is kept only for a real serial number. Its file name is the
                    // serial, an underscore and a yyyyMMddHHmmss timestamp.
                    if (!string.IsNullOrEmpty(SerialNumber) && !SerialNumber.Equals($"{0:D20}"))
                    {
                        // 保存为本地RecordDB备份
                        var copyPath = Torrolor.LANVATRA.Frame.Utility.PathConstants.TestRecordDBPath;

                        if (!Directory.Exists(copyPath))
                        {
                            Directory.CreateDirectory(copyPath);
                        }

                        if (File.Exists(Path.Combine(savePath, tempDatabaseName)))
                        {
                            // File.Copy without overwrite throws if a backup with the same name
                            // exists, for example a second save within the same second. The catch
                            // below then returns false and the temporary file is not deleted.
                            File.Copy(Path.Combine(savePath, tempDatabaseName), Path.Combine(copyPath, SerialNumber + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".db"));
                            File.Delete(Path.Combine(savePath, tempDatabaseName));
                        }
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion



        #region 子类定义接口

        /// <summary>
        /// Returns true without calling TestInitFunc.
        /// </summary>
        protected  bool TestInit()
        {
            return true;
        }

        /// <summary>
        /// Delegates to the subclass's TestExitFunc; TestStart calls it only when TestInit returns
        /// false.
        /// </summary>
        protected  bool TestExit()
        {
            return TestExitFunc();
        }


        #endregion

        public abstract void UUTFunctionInitFunc();

        /// <summary>
        /// Does nothing during an automatic run; otherwise the reset runs on the UI dispatcher, so
        /// TestResultChanged is raised on that thread.
        /// </summary>
        public void ResetTestResult()
        {
            if (!IsTestRunning_Auto)
            {
                this.WPFDispatcherInvoke(() => { TestResult = TestResult.Untested; });
            }
        }
    }
}
