/*
 * Runs one test step and records its outcome as an observable view-model that subclasses fill in
 * through TestFunc and the name properties. The owner calls Init to bind the step to a channel and
 * unit, UpdateResultID to tie it to a parent record, and Connection to supply the database link.
 * It then calls Start, which runs TestFunc on a worker task while the calling thread polls the
 * elapsed time for the UI. Start writes a TFtResult2 row before and after the run, and each
 * SaveSubItem call made during the run writes a TFtResult3 row under it. Nothing is written while
 * either result ID is empty.
 */
using System;
using System.Data.SQLite;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;

namespace Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation
{
    public abstract class BaseTestUnit : VELNEVIOViewModelBase
    {
        public string Guid { get; } = System.Guid.NewGuid().ToString();

        /// <summary>
        /// Set by Init only when it receives a non-empty value that differs from the current one;
        /// the same value is copied into PlatFunctions.MagnetID.
        /// </summary>
        public string MagnetID { get; internal set; } = string.Empty;

        public bool CanDisable { get; internal set; } = true;

        /// <summary>
        /// Parent key for the TFtResult3 rows from SaveSubItem; UpdateResultID gives it a new GUID
        /// each time.
        /// </summary>
        internal string Result2ID { get; set; } = string.Empty;

        internal string Result1ID { get; set; } = string.Empty;

        public event EventHandler<bool> TestEnableChanged;

        public PlatUIFunctions PlatFunctions { get; set; }

        public int Index { get; set; }

        public bool IsEnable
        {
            get { return GetValue(() => IsEnable); }
            // Every assignment broadcasts the messenger token and raises TestEnableChanged, even
            // when the value is unchanged.
            set
            {
                SetValue(() => IsEnable, value);
                Messenger.Default.Send(this, "Controler_TestEnableChanged");
                TestEnableChanged?.Invoke(this, value);
            }
        }

        public bool IsHitTestVisible
        {
            get { return GetValue(() => IsHitTestVisible); }
            set { SetValue(() => IsHitTestVisible, value); }
        }

        public int UUTId { get; internal set; }

        /// <summary>
        /// Sequence number stored in TR_STATE of each sub-item row; Start resets it to 0 so
        /// numbering restarts at 0, 1, 2 on every run.
        /// </summary>
        internal int Result3Index { get; set; }

        internal SQLiteConnection SQLiteConnection;

        public BaseTestUnit()
        {
            // The fresh GUID is non-empty, so Init adopts it as MagnetID; uutId 0 is below 1, so a
            // new unit starts enabled.
            Init(System.Guid.NewGuid().ToString(), 0);
        }
        internal void UpdateResultID(string result1ID)
        {
            Result1ID = result1ID;
            // Each call opens a new result slot, so a unit that is run again under a new parent
            // does not reuse its earlier row key.
            Result2ID = System.Guid.NewGuid().ToString();
        }

        internal void Connection(SQLiteConnection sQLiteConnection)
        {
            SQLiteConnection = sQLiteConnection;
        }

        public DateTime? TestStart
        {
            get { return GetValue<DateTime?>(() => TestStart); }
            protected set { SetValue(() => TestStart, value); }
        }
        public DateTime? TestEnd
        {
            get { return GetValue<DateTime?>(() => TestEnd); }
            protected set { SetValue(() => TestEnd, value); }
        }

        public string TestCost
        {
            get { return GetValue<string>(() => TestCost); }
            protected set { SetValue(() => TestCost, value); }
        }

        public bool TestChoose
        {
            get { return GetValue(() => TestChoose); }
            protected set
            {
                SetValue(() => TestChoose, value);
                TestEnableChanged?.Invoke(this, value);
            }
        }

        public TestResult TestResult
        {
            get { return GetValue<TestResult>(() => TestResult); }
            protected set { SetValue(() => TestResult, value); }
        }

        internal void Init(string magnetId, int uutId, bool isReadOnlyDefault = false)
        {
            // For a uutId of 1 or more, IsEnable keeps its current value instead of being reset.
            if (uutId < 1)
            {
                IsEnable = true;
            }
            if (isReadOnlyDefault)
            {
                IsHitTestVisible = false;
            }
            else
            {
                IsHitTestVisible = true;
            }
            TestStart = null;
            TestEnd = null;
            // "--s" is the placeholder cost shown until a run finishes, and again after a disabled
            // run.
            TestCost = "--s";
            TestResult = TestResult.None;
            if (PlatFunctions == null)
            {
                PlatFunctions = new PlatUIFunctions(System.Guid.NewGuid().ToString());
            }
            if (!string.IsNullOrEmpty(magnetId) && !MagnetID.Equals(magnetId))
            {
                MagnetID = magnetId;
                PlatFunctions.MagnetID = MagnetID;
            }
            // An empty magnetId leaves MagnetID unchanged but sends PlatFunctions to a random
            // channel, which keeps it non-empty.
            if (string.IsNullOrEmpty(magnetId))
            {
                PlatFunctions.MagnetID = System.Guid.NewGuid().ToString();
                LoggerHelper.DefaultLogger.Error("【异常】测试项" + TestName + "获取MagnetID异常！PlatFunctions赋值为任意数值");
            }
            UUTId = uutId;
        }
        public bool Start()
        {
            TestResult = TestResult.Working;
            TestStart = DateTime.Now;
            // The same item is written twice: at start with RESULT 2, and again at the end with
            // STOP_TIME and RESULT 0 on pass or 1 on fail.
            TFtResult2 item = new TFtResult2
            {
                RESULT1_ID = Result1ID,
                RESULT2_ID = Result2ID,
                RESULT2_NAME = TestName,
                START_TIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                RESULT = 2,
                TR_STATE = Index,
            };
            // Both IDs stay empty until UpdateResultID is called, so an unbound unit runs without
            // writing any records.
            if (!string.IsNullOrEmpty(Result1ID) && !string.IsNullOrEmpty(Result2ID))
            {
                RecordDataManager.SaveModels2LocalDB(item);
                if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord && Singleton<DataCenterContext>.Instance.IsCreateResult3)
                {
                    RecordDataManager.UpdateFTResult2(item, SQLiteConnection);
                }
            }
            Result3Index = 0;
            bool result = false;
            int seconds = 0;
            try
            {
                Task<bool> task = new Task<bool>(() =>
                {
                    try
                    {
                        // Checked inside the task, so a disabled unit still goes through the
                        // timing and record steps, writes one marker sub-item and counts as
                        // passed.
                        if (!IsEnable)
                        {
                            //测试项禁用 不做任何操作 直接Pass
                            SaveSubItem("特殊标记", 0, "用户禁用", "", 0);
                            result = true;
                            return true;
                        }
                        result = TestFunc();
                        return result;
                    }
                    catch (Exception e)
                    {
                        result = false;
                        throw e;
                    }
                });
                task.Start();
                // Polls every 500 ms on the calling thread, so Start blocks until TestFunc
                // returns. The cost label is updated through the UI dispatcher.
                while (!task.IsCompleted)
                {
                    TestEnd = DateTime.Now;
                    // Convert.ToInt32 rounds to the nearest whole second, and 0 is shown as 1: 0.3
                    // s gives 1s, and 2.6 s gives 3s.
                    seconds = Convert.ToInt32((TestEnd - TestStart).Value.TotalSeconds);
                    seconds = seconds == 0 ? 1 : seconds;
                    this.WPFDispatcherBeginInvoke(new System.Action(() =>
                    {
                        TestCost = $"{seconds}s";
                    }));
                    Thread.Sleep(500);
                }
                if (task.IsFaulted)
                {
                    // The task wraps any fault in an AggregateException, so its inner exception is
                    // thrown to reach the catch below with the step's own message.
                    throw task.Exception.InnerException;
                }
            }
            catch (Exception e)
            {
                //Log异常
                LoggerHelper.Logger.Error(e);
                // A fault inside the task is rethrown above once it has completed, so it is logged
                // and shown here.
                PlatFunctions.OutputToSystem(new  AtsOutputModel { WindowsName = "系统",  Message = string.Format("UUT{0}异常:{1}\n", UUTId, e.Message), OutputColor = OutputColorType.Red });
                result = false;
            }
            // A disabled unit shows no result and the placeholder cost, yet result is true, so its
            // record still gets RESULT 0.
            if (!IsEnable)
            {
                TestResult = TestResult.None;
                TestEnd = DateTime.Now;
                seconds = Convert.ToInt32((TestEnd - TestStart).Value.TotalSeconds);
                seconds = seconds == 0 ? 1 : seconds;
                TestCost = "--s";
            }
            else
            {
                TestResult = result ? TestResult.Passed : TestResult.Failed;
                TestEnd = DateTime.Now;
                seconds = Convert.ToInt32((TestEnd - TestStart).Value.TotalSeconds);
                seconds = seconds == 0 ? 1 : seconds;
                TestCost = $"{seconds}s";
            }
            item.STOP_TIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // result is false on any exception, so a faulted step is recorded as a failure.
            item.RESULT = result ? 0 : 1;
            if (!string.IsNullOrEmpty(Result1ID) && !string.IsNullOrEmpty(Result2ID))
            {
                RecordDataManager.SaveModels2LocalDB(item);
                if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord && Singleton<DataCenterContext>.Instance.IsCreateResult3)
                {
                    RecordDataManager.UpdateFTResult2(item, SQLiteConnection);
                }
            }
            return result;
        }

        /// <summary>
        /// Each call takes the next Result3Index and gets a new row GUID; csSuccess goes into
        /// SERIAL_NUMBER, and nIsValue is not used in the body. It returns true whether or not
        /// anything was written.
        /// </summary>
        public bool SaveSubItem(string csItemName, int nIsSuccess, string csResultDesc, string csSuccess = "", int nIsValue = 0)
        {
            var result = new TFtResult3
            {
                RESULT1_ID = Result1ID,
                RESULT2_ID = Result2ID,
                RESULT3_ID = System.Guid.NewGuid().ToString(),
                RESULT3_NAME = csItemName,
                RESULT = nIsSuccess,
                RESULT_DESC = csResultDesc,
                SERIAL_NUMBER = csSuccess,
                TR_STATE = Result3Index,
            };
            Result3Index++;
            if (!string.IsNullOrEmpty(Result1ID) && !string.IsNullOrEmpty(Result2ID))
            {
                RecordDataManager.SaveModels2LocalDB(result);
                // The remote insert happens only when upload and sub-item creation are both
                // switched on; the local save happens in either case.
                if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord && Singleton<DataCenterContext>.Instance.IsCreateResult3)
                {
                    RecordDataManager.InsertFTResult3(result, SQLiteConnection);
                }
            }

            return true;
        }

        /// <summary>
        /// 以结果枚举作为值列保存子项
        /// </summary>
        public bool SaveSubItem(string csItemName, int nIsSuccess, string csResultDesc, SubItemTestResult subItemTestResult)
        {
            // The enum name, for example "Passed" for a value named Passed, becomes the stored
            // SERIAL_NUMBER text.
            return SaveSubItem(csItemName, nIsSuccess, csResultDesc, subItemTestResult.ToString(), 0);
        }

        /// <summary>
        /// 复制出同类型的新测试项（各插件的测试项重写此方法）
        /// </summary>
        public virtual BaseTestUnit Clone()
        {
            // Needs a public parameterless constructor. The copy runs that constructor, so it gets
            // a new Guid and MagnetID and copies no state from this instance.
            return (BaseTestUnit)Activator.CreateInstance(GetType());
        }

        public abstract string TestName { get; }
        public abstract string Key { get; }
        public abstract string TestDesc { get; }

        protected abstract bool TestFunc();
    }
}
