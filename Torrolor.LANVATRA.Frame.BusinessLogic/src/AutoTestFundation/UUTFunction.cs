/*
 * Runs one unit under test. InitSelf rebuilds the list of test units through the subclass's
 * CreateTestTree. The TestStart command then initialises, runs every unit in order on a background
 * task and exits through the subclass's hooks. Each run is recorded in the local store and, when
 * uploading is enabled, in a per-run SQLite file that is copied to the record folder under the
 * serial number. IsTestRunning and IsSysInit decide whether TestStart can run. TestResult and
 * IsTestRunning raise events on every assignment so views can follow a run.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;

namespace Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation
{
    public abstract class UUTFunction : VELNEVIOViewModelBase
    {
        /// <summary>
        /// Twenty zeros means no real serial: after a run, the per-run database is only copied when
        /// the serial differs from this value.
        /// </summary>
        public string SerialNumber { get; set; } = "00000000000000000000";

        protected UUTFunction()
        {
            TestUnits = new ObservableCollection<BaseTestUnit>();
            TestResult = TestResult.Default;
            IsTestRunning = false;
        }

        public int UUTId { get; internal set; }

        public string TaskCode { get; internal set; }

        public string TPSName { get; internal set; }

        public event EventHandler<GenericEventArgs<TestResult>> TestResultChanged;

        /// <summary>
        /// The setter raises TestRunStatusChanged on every assignment, even when the value is
        /// unchanged. It is also called from the background test task, so the CanExecute refresh is
        /// sent to the UI thread.
        /// </summary>
        public bool IsTestRunning
        {
            get => GetValue(() => IsTestRunning);
            protected set
            {
                SetValue(() => IsTestRunning, value);
                TestRunStatusChanged?.Invoke(this, value);
                WPFObjectExtensions.WPFDispatcherInvoke(this, () =>
                {
                    TestStart.RaiseCanExecuteChanged();
                });
            }
        }

        /// <summary>
        /// TestResultChanged fires on the thread doing the assignment, which at the end of a run is
        /// the background task.
        /// </summary>
        public TestResult TestResult
        {
            get => GetValue(() => TestResult);
            private set
            {
                SetValue(() => TestResult, value);
                TestResultChanged?.Invoke(this, new GenericEventArgs<TestResult>(value));
            }
        }


        public string MagnetID { get; internal set; }

        public bool IsParrarellTest { get; internal set; }

        public bool IsReadOnlyDafault { get; internal set; }

        public PlatUIFunctions PlatFunctions { get; set; }

        /// <summary>
        /// The setter raises no change notification, so setting this does not refresh TestStart by
        /// itself.
        /// </summary>
        public bool IsSysInit
        {
            get;internal set;
        }

        #region 从总控拷贝的
        public event EventHandler<bool> TestRunStatusChanged;

        public ObservableCollection<BaseTestUnit> TestUnits
        {
            get => GetValue(() => TestUnits);
            private set => SetValue(() => TestUnits, value);
        }
        #endregion
        /// <summary>
        /// In parallel mode the &amp;&amp; short-circuits, so the subclass's TestInitFunc is
        /// skipped. On failure, a red message is written and false is returned before any unit is
        /// initialised. On success, each unit is initialised again and true is broadcast on the
        /// "Controler_ReadOnly" token.
        /// </summary>
        protected bool TestInit()
        {
            Singleton<MessengerHelper>.Instance.Clear(MagnetID, new AtsOutputModel());
            if (!IsParrarellTest && !TestInitFunc())
            {
                Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel
                {
                    Message = "测试初始化失败！",
                    OutputColor = OutputColorType.Red
                });
                return false;
            }
            TestUnits.ForEach(x => x.Init(MagnetID, UUTId, IsReadOnlyDafault));
            Messenger.Default.Send(true, "Controler_ReadOnly");
            Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel
            {
                Message = "测试初始化成功！"
            });
            return true;
        }

        /// <summary>
        /// Clears the list before CreateTestTree fills it, so a second call does not duplicate
        /// units. Units are then numbered from 1; for example, three units get indexes 1, 2 and 3.
        /// </summary>
        public void InitSelf()
        {
            TestUnits.Clear();
            CreateTestTree();

            TestUnits.ForEach(x => x.Init(MagnetID, UUTId, IsReadOnlyDafault));
            for (int i = 0; i < TestUnits.Count; i++)
            {
                TestUnits[i].Index = i+1;
            }
            TestResult = TestResult.Default;
        }

        private IDelegateCommand _TestStart;

        /// <summary>
        /// Built once and kept, so RaiseCanExecuteChanged in IsTestRunning reaches the command the
        /// UI is bound to. Enabled only when idle and the system is initialised.
        /// </summary>
        public IDelegateCommand TestStart => _TestStart ?? (_TestStart = new DelegateCommand(() =>
        {
            // The result is marked Running before initialisation, so a failed init still moves it
            // through Running to Fail.
            TestResult = TestResult.Running;

            IsTestRunning = true;
            // This stays false when TestInit fails, so that path always ends in Fail.
            var result = false;
            if (!TestInit())
            {
                TestExit();
                IsTestRunning = false;
                TestResult = result ? TestResult.Pass : TestResult.Fail;
                return;
            }
            // The command returns at once. IsTestRunning stays true, keeping TestStart disabled
            // until this task clears it.
            Task.Factory.StartNew(() => {
                // One GUID links the run record to every unit's result ID.
                var result1GUID = Guid.NewGuid().ToString();

                #region 保存并上传---start
                // The initial RESULT of 2 is overwritten when the run ends, with 0 on pass or 1 on
                // fail.
                var msgRecorder = new TFtResult1
                {
                    RESULT1_ID = result1GUID,
                    ATE_NAME = LoaclMachineHelper.GetMachineName(),
                    OPR_ID = Singleton<DataCenterContext>.Instance.UserName,
                    SERIAL_NUMBER = SerialNumber,
                    TPS_NAME = TPSName,
                    TPS_VER = Singleton<DataCenterContext>.Instance.Version,
                    START_TIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    WORK_ORDER = TaskCode,
                    UUT_NAME = $"UUT{UUTId}",
                    WORKING_PROCEDURE = (int)WorkingProcedure.TestStart,
                    RESULT = 2
                };
                RecordDataManager.SaveModels2LocalDB(msgRecorder);     //保存记录到sqlite中，测试结束时再覆盖保存一遍

                //保存到测试记录数据库中  根据配置文件中的节点判断是否要保存测试记录到数据库
                var recordDBName = Guid.NewGuid().ToString() + ".db";
                // The copy step looks for the run database under this folder and does nothing if
                // the file is not there.
                var tempRecordDBPath = PathConstants.UserDataPath + "Temp\\" + "TempDB" + "\\";
                // Stays null when uploading is off; it is only used inside the upload branches.
                SQLiteConnection connection = null;
                if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord)
                {
                    RecordDataManager.CreateTestRecordDB(recordDBName);
                    connection = RecordDataManager.ConnectToDatabase(recordDBName, connection);

                    // FT_RESULT2 and FT_RESULT3 tables, and the per-unit FT_RESULT2 rows, exist
                    // only when IsCreateResult3 is set. Otherwise the file holds FT_RESULT1 alone.
                    var result1Sql = RecordDataManager.CreateTableSql("FT_RESULT1", new TFtResult1());
                    var result2Sql = string.Empty;

                    RecordDataManager.CreateTable(result1Sql, connection);
                    if (Singleton<DataCenterContext>.Instance.IsCreateResult3)
                    {
                        result2Sql = RecordDataManager.CreateTableSql("FT_RESULT2", new TFtResult2());
                        var result3Sql = RecordDataManager.CreateTableSql("FT_RESULT3", new TFtResult3());

                        RecordDataManager.CreateTable(result2Sql, connection);
                        RecordDataManager.CreateTable(result3Sql, connection);
                    }
                    //写入result1信息
                    RecordDataManager.InsertFTResult1(msgRecorder, connection);
                    //写入result2信息
                    foreach (var testUnit in TestUnits)
                    {
                        // Every unit gets the run ID and the open connection before any unit
                        // starts, so units can write their own rows while running.
                        testUnit.UpdateResultID(result1GUID);
                        testUnit.Connection(connection);
                        var msgResult = new TFtResult2
                        {
                            RESULT1_ID = testUnit.Result1ID,
                            RESULT2_ID = testUnit.Result2ID,
                            RESULT2_NAME = testUnit.TestName,
                            RESULT = 2
                        };
                        if (Singleton<DataCenterContext>.Instance.IsCreateResult3)
                        {
                            RecordDataManager.InsertFTResult2(msgResult, connection);
                        }
                    }
                }
                #endregion---end
                // Units run in list order and the first false stops the run, so result is the last
                // executed unit's outcome. With zero units the loop never runs, result stays false
                // and the run is reported as Fail.
                for (int i = 0; i < TestUnits.Count; i++)
                {
                    //上传时ID已在上面分配（并已写入FT_RESULT2）；不上传时在这里分配，本地记录才能写入
                    if (!Singleton<DataCenterContext>.Instance.IsUploadTestRecord)
                    {
                        TestUnits[i].UpdateResultID(result1GUID);
                    }
                    result = TestUnits[i].Start();
                    if (!result)
                    {
                        break;
                    }
                }
                // The exit hook runs whether the run passed or failed; its return value is
                // ignored.
                TestExit();
                IsTestRunning = false;
                TestResult = result ? TestResult.Pass : TestResult.Fail;
                #region 保存并上传---start
                // SerialNumber is read again here, so a value assigned during the run is the one
                // stored.
                msgRecorder.SERIAL_NUMBER = SerialNumber;
                msgRecorder.STOP_TIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                msgRecorder.WORKING_PROCEDURE = (int)WorkingProcedure.TestEnd;
                msgRecorder.RESULT = result ? 0 : 1;
                RecordDataManager.SaveModels2LocalDB(msgRecorder);     //保存记录到sqlite中
                if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord)
                {
                    // The connection is closed before the database file is copied.
                    RecordDataManager.UpdateFTResult1(msgRecorder, connection);
                    RecordDataManager.CloseConnection(connection);


                    if (!string.IsNullOrEmpty(SerialNumber) && !SerialNumber.Equals("00000000000000000000"))
                    {//如果存在实际的序列号，就保存本次测试记录，并删除临时的数据库文件
                        var testRecordDBPath = PathConstants.TestRecordDBPath;
                        if (!Directory.Exists(testRecordDBPath))
                        {
                            Directory.CreateDirectory(testRecordDBPath);
                        }
                       
                        if (File.Exists(Path.Combine(tempRecordDBPath, recordDBName)))
                        {
                            // The copy is named from the serial and the current time, formatted as
                            // year, month, day, hour, minute and second with no separators,
                            // followed by .db.
                            File.Copy(Path.Combine(tempRecordDBPath, recordDBName), Path.Combine(testRecordDBPath, SerialNumber + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".db"));
                           // An error while deleting is swallowed, so the temporary file may stay
                           // behind without failing the run.
                           try
                            {
                                File.Delete(Path.Combine(tempRecordDBPath,recordDBName));
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                
                #endregion---end
            });
        }, () => !IsTestRunning && IsSysInit));

        /// <summary>
        /// Thin wrapper over the subclass's exit hook; both the init-failure path and the end of a
        /// run call it.
        /// </summary>
        protected bool TestExit()
        {
            return TestExitFunc();
        }

        protected abstract bool TestInitFunc();

        protected abstract bool TestExitFunc();
        /// <summary>
        /// Does nothing while a run is active; otherwise the reset happens on the UI thread.
        /// </summary>
        public void ResetTestResult()
        {
            if (IsTestRunning) return;
            WPFObjectExtensions.WPFDispatcherInvoke(this, () =>
            {
                TestResult = TestResult.Default;
            });
        }

        /// <summary>
        /// Subclass hook; nothing in this class calls it.
        /// </summary>
        public abstract void UUTFunctionInitFunc();
        /// <summary>
        /// Expected to fill TestUnits; InitSelf clears the list first and numbers whatever this
        /// adds.
        /// </summary>
        public abstract void CreateTestTree();
    }
}
