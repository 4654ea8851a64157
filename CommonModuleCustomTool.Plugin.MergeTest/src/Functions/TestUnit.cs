/*
 * Provides the abstract base class for one test item. A subclass supplies its name, key, type and
 * description, plus TestFunc and TestExitFunc. Init resets the bound UI state and sets MagnetID
 * and UUTId. UpdateResultID and Connection provide the record IDs and the SQLite connection. Start
 * runs TestFunc on a task while the calling thread polls the elapsed time, and finishes the item
 * itself on failure or for the Normal type; otherwise Stop finishes it later. SaveSubItem adds
 * numbered sub-results under the current record, and records are written only when both Result1ID
 * and Result2ID are set.
 */
using System;
using System.Threading.Tasks;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using Torrolor.LANVATRA.Frame.PluginModels;
using System.Threading;
using Torrolor.LANVATRA.DeviceCommunication.API;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.DeviceCommunication.SDKV3;
using Torrolor.LANVATRA.Frame.Models;
using System.Data.SQLite;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.PluginControls;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public abstract class TestUnit : VELNEVIOViewModelBase
    {
        /// <summary>
        /// Assigned once when the object is built, so every instance gets its own value.
        /// </summary>
        public string Guid { get; } = System.Guid.NewGuid().ToString();

        public string MagnetID { get; internal set; } = string.Empty;

        public FunctionHelper FunctionHelperInstance
        {
            get
            {
                // In DebugMode every unit uses the FunctionHelper stored under one fixed key,
                // whatever its MagnetID. The other helper properties below always use MagnetID.
                if (ResourceHelper.DebugMode)
                    return InjectHelper.GetInstance<FunctionHelper>("JustDebugModeGuid");
                else
                    return InjectHelper.GetInstance<FunctionHelper>(MagnetID);
            }
        }

        public Global GlobalInstance
        {
            get
            {
                // These helpers are resolved again on each access, so they follow MagnetID after
                // Init changes it.
                return InjectHelper.GetInstance<Global>(MagnetID);
            }
        }

        public CustomHelper CustomHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<CustomHelper>(MagnetID);
            }
        }

        public DeviceHelper DeviceHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<DeviceHelper>(MagnetID);
            }
        }


        public bool CanDisable { get; internal set; } = true;

        public override string ToString()
        {
            return TestName;
        }

        public LocalPlatUIFunctions PlatFunctions { get; set; }

        public abstract string TestName { get; }

        /// <summary>
        /// 克隆（带UUTId和MagnetID）
        /// </summary>
        public abstract TestUnit Clone();

        public abstract string Key { get; }

        public abstract EnumTestType TestType { get; }

        public abstract string TestDesc { get; }

        /// <summary>
        /// Counts the sub-results of the current run. Start resets it to 0 and each SaveSubItem
        /// call increments it, so sub-records get TR_STATE 0, 1, 2 and so on.
        /// </summary>
        internal int Result3Index { get; set; }

        public int Index { get; set; }

        /// <summary>
        /// 表明该项是哪个产品产生的结果，默认为0
        /// </summary>
        public int UUTId { get; internal set; }

        internal String Result2ID { get; set; } = string.Empty;

        internal String Result1ID { get; set; } = string.Empty;

        /// <summary>
        /// Created by Start and filled in further by Start or Stop. Stop with updateFTResult2 true
        /// therefore depends on Start having run, because it writes into this record and reads
        /// TestStart.
        /// </summary>
        private TFtResult2 ftResult2;

        /// <summary>
        /// Links this item to the parent record Result1ID and gives it a new Result2ID on each
        /// call, so each run stores a separate row when this is called before Start.
        /// </summary>
        internal void UpdateResultID(string result1ID)
        {
            Result1ID = result1ID;
            Result2ID = System.Guid.NewGuid().ToString();
        }

        internal SQLiteConnection SQLiteConnection;

        /// <summary>
        /// Only stores the connection that Start, Stop and SaveSubItem pass to the upload calls. It
        /// is neither opened nor disposed here.
        /// </summary>
        internal void Connection(SQLiteConnection sQLiteConnection)
        {
            SQLiteConnection = sQLiteConnection;
        }
     
        //界面是否可编辑
        public bool IsHitTestVisible
        {
            get
            {
                return GetValue(() => IsHitTestVisible);
            }
            set
            {
                SetValue(() => IsHitTestVisible, value);

            }
        }

        // 开始测试时间
        public DateTime? TestStart
        {
            get
            {
                return GetValue(() => TestStart);
            }
            protected set
            {
                SetValue(() => TestStart, value);
            }
        }

        //结束测试时间
        public DateTime? TestEnd
        {
            get
            {
                return GetValue(() => TestEnd);
            }
            protected set
            {
                SetValue(() => TestEnd, value);
            }
        }

        //测试时长
        public string TestCost
        {
            get
            {
                return GetValue(() => TestCost);
            }
            protected set
            {
                SetValue(() => TestCost, value);
            }
        }

        //是否选中(选中的项才会跑测试项)
        public bool TestChoose
        {
            get
            {
                return GetValue(() => TestChoose);
            }
            protected set
            {
                SetValue(() => TestChoose, value);
                // Every assignment raises TestEnableChanged after the value is stored, even when
                // the value is unchanged.
                if (TestEnableChanged != null)
                    TestEnableChanged(this, value);
            }
        }

        public event EventHandler<bool> TestEnableChanged;

        /// <summary>
        /// 测试结果
        /// 数据类型TestResult
        /// 0 未测试
        /// 1 成功
        /// 2 失败
        /// 3 Testing
        /// </summary>
        public TestResult TestResult
        {
            get
            {
                return GetValue(() => TestResult);
            }
            protected set
            {
                SetValue(() => TestResult, value);
            }
        }
        #region 每轮测试前后



        /// <summary>
        /// Resets the displayed state to untested and creates PlatFunctions only if there is none
        /// yet.
        /// </summary>
        internal void Init(string magnetId, int uutId,bool isReadOnlyDefault=false)
        {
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
            TestCost = "--s";
            TestResult = TestResult.UnTest;
            if (PlatFunctions == null)
            {
                PlatFunctions = new LocalPlatUIFunctions(System.Guid.NewGuid().ToString());
            }
            // A non-empty id that differs from the current one replaces MagnetID and updates
            // PlatFunctions. An empty id keeps the old MagnetID, gives PlatFunctions a random id
            // and logs an error.
            if (!string.IsNullOrEmpty(magnetId) && !MagnetID.Equals(magnetId))
            {
                MagnetID = magnetId;
                PlatFunctions.MagnetID = MagnetID;
            }
            if (string.IsNullOrEmpty(magnetId))
            {
                PlatFunctions.MagnetID = System.Guid.NewGuid().ToString();
                LoggerHelper.DefaultLogger.Error("【异常】测试项" + this.TestName + "获取MagnetID异常！PlatFunctions赋值为任意数值");
            }
            UUTId = uutId;
        }

        // 测试主体逻辑
        // 返回值含义：true 测试项开始但未完成  false 测试项失败
        public bool Start()
        {
            int seconds = 0;
            TestResult = TestResult.Testing;
            TestStart = DateTime.Now;

            // The record starts with RESULT 2 and TR_STATE set to Index. RESULT is rewritten to 0
            // for success or 1 for failure when the run ends.
            ftResult2 = new TFtResult2()
            {
                RESULT1_ID = Result1ID,
                RESULT2_ID = Result2ID,
                RESULT2_NAME = TestName,
                START_TIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                RESULT = 2,
                TR_STATE = Index
            };
            // The record is saved locally only when both IDs are set, and uploaded only when the
            // DataCenterContext upload and result-3 flags are also both true.
            if (!string.IsNullOrEmpty(Result1ID) && !string.IsNullOrEmpty(Result2ID))
            {
                RecordDataManager.SaveModels2LocalDB(ftResult2);
                if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord && Singleton<DataCenterContext>.Instance.IsCreateResult3)
                {
                    RecordDataManager.UpdateFTResult2(ftResult2, this.SQLiteConnection);
                }
            }
            Result3Index = 0;
            bool result = false;
            try
            {
                // Exceptions inside TestFunc are logged and turned into false within the task, so
                // the outer catch mostly sees errors from the polling loop.
                Task<bool> task = new Task<bool>(() =>
                {
                    try
                    {
                        result = TestFunc();
                        return result;
                    }
                    catch (Exception ex)
                    {
                        LoggerHelper.Logger.Error(ex);
                        result = false;
                        return false;
                    }
                });
                task.Start();
                // The caller's thread blocks here and checks every 500 ms. Elapsed time is rounded
                // to whole seconds and never shown as 0: for example, 0.4 s shows "1s" and 2.6 s
                // shows "3s". TestCost is set through the dispatcher so the bound UI updates on
                // its own thread.
                while (!task.IsCompleted)
                {
                    TestEnd = DateTime.Now;
                    seconds = Convert.ToInt32((TestEnd - TestStart).Value.TotalSeconds);
                    seconds = seconds == 0 ? 1 : seconds;
                    WPFObjectExtensions.WPFDispatcherBeginInvoke(this, delegate ()
                    {
                        TestCost = string.Format("{0}s", seconds);
                    });
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Logger.Error(ex);
                PlatFunctions.OutputToSystem(new AtsOutputModel()
                {
                    WindowsName = "系统",
                    Message = string.Format("UUT{0}异常:{1}\n", UUTId, ex.Message),
                    OutputColor = OutputColorType.Red
                });
                result = false;
            }

            // The item is finished here when the result is false or the type is Normal. A true
            // result for any other type leaves TestResult at Testing and the record open until
            // Stop.
            if (!result || TestType == EnumTestType.Normal)
            {
                TestResult = result ? TestResult.Success : TestResult.Failed;
                TestEnd = DateTime.Now;
                seconds = Convert.ToInt32((TestEnd - TestStart).Value.TotalSeconds);
                seconds = seconds == 0 ? 1 : seconds;
                TestCost = string.Format("{0}s", seconds);
                //写Record2
                ftResult2.STOP_TIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                ftResult2.RESULT = result ? 0 : 1;
                if (!string.IsNullOrEmpty(Result1ID) && !string.IsNullOrEmpty(Result2ID))
                {
                    RecordDataManager.SaveModels2LocalDB(ftResult2);
                    if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord && Singleton<DataCenterContext>.Instance.IsCreateResult3)
                    {
                        RecordDataManager.UpdateFTResult2(ftResult2, this.SQLiteConnection);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the final result and calls TestExitFunc, ignoring its return value. When
        /// updateFTResult2 is true, it also updates the time and record as Start does. Any
        /// exception is logged and returns false; otherwise it returns true.
        /// </summary>
        public bool Stop(bool testResult, bool updateFTResult2=true)
        {
            try
            {
                TestResult = testResult ? TestResult.Success : TestResult.Failed;
                TestExitFunc();
                //写Record2
                if (updateFTResult2)
                {
                    TestEnd = DateTime.Now;
                    int seconds = Convert.ToInt32((TestEnd - TestStart).Value.TotalSeconds);
                    seconds = seconds == 0 ? 1 : seconds;
                    WPFObjectExtensions.WPFDispatcherBeginInvoke(this, delegate ()
                    {
                        TestCost = string.Format("{0}s", seconds);
                    });
                    ftResult2.STOP_TIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    ftResult2.RESULT = testResult ? 0 : 1;
                    if (!string.IsNullOrEmpty(Result1ID) && !string.IsNullOrEmpty(Result2ID))
                    {
                        RecordDataManager.SaveModels2LocalDB(ftResult2);
                        if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord && Singleton<DataCenterContext>.Instance.IsCreateResult3)
                        {
                            RecordDataManager.UpdateFTResult2(ftResult2, this.SQLiteConnection);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return false;
            }
        }

        protected abstract bool TestFunc();

        protected abstract bool TestExitFunc();

        /// <summary>
        /// nIsSuccess is stored as RESULT and csSuccess as SERIAL_NUMBER. Result3Index advances
        /// even when the IDs are empty and nothing is saved. Sub-results are inserted, whereas the
        /// item record is updated, and the method always returns true.
        /// </summary>
        public bool SaveSubItem(string csItemName, int nIsSuccess, string csResultDesc, string csSuccess, int nIsValue = 0)
        {
            TFtResult3 ftResult3 = new TFtResult3()
            {
                RESULT1_ID = Result1ID,
                RESULT2_ID = Result2ID,
                RESULT3_ID = System.Guid.NewGuid().ToString(),
                RESULT3_NAME = csItemName,
                RESULT = nIsSuccess,
                RESULT_DESC = csResultDesc,
                SERIAL_NUMBER = csSuccess,
                TR_STATE = Result3Index
            };
            Result3Index++;
            if (!string.IsNullOrEmpty(Result1ID) && !string.IsNullOrEmpty(Result2ID))
            {
                RecordDataManager.SaveModels2LocalDB(ftResult3);
                if (Singleton<DataCenterContext>.Instance.IsUploadTestRecord && Singleton<DataCenterContext>.Instance.IsCreateResult3)
                {
                    RecordDataManager.InsertFTResult3(ftResult3, SQLiteConnection);
                }
            }
            return true;
        }

        #endregion
    }
}
