/*
 * Coordinates a test station's per-unit controllers of type T. It creates them on demand by unit
 * id and pushes station-wide settings down to each one whenever they change: init state, task
 * code, station name, parallel mode and read-only default. SysInit and ParrarellTestStart run the
 * subclass hooks and report results through the shared MessengerHelper under this station's
 * MagnetID, then fan out to each controller. Controllers report back through TestRunStatusChanged,
 * which the station folds into its own IsTestRunning, and through Messenger messages that mirror
 * enable and read-only changes across units. Port and session creation goes through settable
 * factory delegates run on the WPF UI thread.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torrolor.LANVATRA.Frame.BusinessLogic.PreProcessing;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.ATSProject.Common.Port;
using PortParam = Torrolor.VELNEVIO.PortWrapper.PortParam;

namespace Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation
{
    /// <summary>
    /// Subclasses supply SysInitFunc, SysExitFunc and ParrarellTestInit. T needs a parameterless
    /// constructor because CreateUUTControler builds controllers with new T().
    /// </summary>
    public abstract class GlobalFunction<T> : IGlobalFunction where T : UUTFunction, new()
    {
        private bool _IsSysInit;

        /// <summary>
        /// 是否系统初始化成功
        /// </summary>
        public bool IsSysInit
        {
            get => _IsSysInit;
            // Setting this copies the value to every controller already in the list. Controllers
            // created later receive it in CreateUUTControler instead.
            protected set
            {
                _IsSysInit = value;
                UUTControlers.ForEach(x => x.IsSysInit = value);
            }
        }

        /// <summary>
        /// 是否正在测试
        /// </summary>
        public bool IsTestRunning { get; protected set; }

        /// <summary>
        /// 默认只读
        /// </summary>
        public bool IsReadOnlyDafault { get; set; }

        /// <summary>
        /// 唯一标识
        /// </summary>
        public string MagnetID { get; protected set; }

        /// <summary>
        /// 检查项目环境的方法
        /// 返回false表示未满足条件，不能执行
        /// </summary>
        public Func<bool> CheckEnvironmentFunc { get; set; }

        /// <summary>
        /// 系统初始化
        /// </summary>
        private IDelegateCommand _SysInit;
        /// <summary>
        /// CanExecute checks only IsTestRunning, so SysInit can be run again after an earlier
        /// success or failure as long as no controller is testing.
        /// </summary>
        public IDelegateCommand SysInit
        {
            get
            {
                // Built once and kept, so every reader gets the same command object.
                return _SysInit ?? (_SysInit = new DelegateCommand(
                     (() =>
                     {
                         #region 系统初始化
                         // This station's output is cleared before the environment check, so even
                         // an aborted run leaves the output empty.
                         Singleton<MessengerHelper>.Instance.Clear(MagnetID, new AtsOutputModel());
                         // A null CheckEnvironmentFunc yields null, which is not equal to false,
                         // so initialization proceeds. Only an explicit false return aborts; then
                         // nothing is reported and IsSysInit keeps its previous value.
                         if (CheckEnvironmentFunc?.Invoke() == false)
                         {
                             return;
                         }
                         if (!SysInitFunc())
                         {
                             // The localized text is loaded on the first failure and cached in the
                             // field for later runs.
                             if (string.IsNullOrEmpty(sysInitFail))
                             {
                                 sysInitFail = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.sysInitFail");
                             }
                             Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel() { Message = $"{sysInitFail}！", OutputColor = OutputColorType.ERROR});
                             // A failure sets IsSysInit false on the station and on every
                             // controller, but does not raise SysInitChanged.
                             this.IsSysInit = false;
                             return;
                         }
                         else
                         {
                             // Each controller runs InitSelf while it still holds the previous
                             // IsSysInit value; true is pushed to all of them only after this
                             // loop.
                             foreach (var item in UUTControlers)
                             {
                                 item.IsReadOnlyDafault = IsReadOnlyDafault;
                                 item.InitSelf();
                             }
                             this.IsSysInit = true;
                             if (string.IsNullOrEmpty(sysInitSuccess))
                             {
                                 sysInitSuccess = ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.sysInitSuccess");
                             }
                             //初始化成功
                             Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel() { Message = $"{sysInitSuccess}！" });
                             // Raised only on success, after IsSysInit is already true on every
                             // controller.
                             SysInitChanged?.Invoke(this, true);
                         }
                     #endregion
                    }),
                     (() => !IsTestRunning))); //必须在非测试状态下才能被执行
            }
        }
        /// <summary>
        /// 定义如何重置业务数据
        /// </summary>
        protected abstract bool SysInitFunc();
        /// <summary>
        /// 定义如何进行系统退出
        /// </summary>
        protected abstract bool SysExitFunc();
        /// <summary>
        /// 定义如何初始化并行测试
        /// </summary>
        /// <returns></returns>
        protected abstract bool ParrarellTestInit();

        //UUT控制器
        public List<T> UUTControlers = new List<T>();

        /// <summary>
        /// sysInitFail and sysInitSuccess cache localized messages and are filled lazily by
        /// SysInit.
        /// </summary>
        string sysInitFail = string.Empty;
        string sysInitSuccess = string.Empty;
        string unknownTaskcode = string.Empty;
        /// <summary>
        /// 任务代码
        /// </summary>
        private string _TaskCode= ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.unknownTaskcode");
        /// <summary>
        /// Starts as the localized unknown-task text. Setting it updates every existing controller,
        /// and new controllers copy the current value when they are created.
        /// </summary>
        public string TaskCode
        {
            get => _TaskCode;
            set { 
                _TaskCode = value; 
                UUTControlers.ForEach(x=>x.TaskCode=value);
            }
        }

        /// <summary>
        /// 测试站
        /// </summary>
        private string _TPSName = "UnknownTPS";
        /// <summary>
        /// Propagates the same way as TaskCode; the default is the literal UnknownTPS.
        /// </summary>
        public string TPSName
        {
            get => _TPSName;
            set
            {
                _TPSName = value;
                UUTControlers.ForEach(x => x.TPSName = value);
            }
        }

        /// <summary>
        /// 系统初始化状态改变
        /// </summary>
        public event EventHandler<bool> SysInitChanged;

        /// <summary>
        /// UUT测试状态改变
        /// </summary>
        public event EventHandler<bool> TestRuningChanged;

        /// <summary>
        /// MagnetID is assigned before PlatFunctions is built because PlatUIFunctions keeps the id
        /// it is given.
        /// </summary>
        public GlobalFunction(string magnetId)
        {
            MagnetID = magnetId;
            PlatFunctions = new PlatUIFunctions(MagnetID);
        }

        public PlatUIFunctions PlatFunctions { get; set; }


        /// <summary>
        /// 更新BaseTestUnit默认值
        /// </summary>
        /// <param name="baseTestUnit"></param>
        protected void UpdateBaseTestUnitMagentID(BaseTestUnit baseTestUnit)
        {
            // Stamps the unit with this station's MagnetID and passes a fixed -1 and false as the
            // other two arguments.
            baseTestUnit.Init(MagnetID, -1, false);
        }


        //UUT列表
        Dictionary<string, bool> TestUnitsStatus = new Dictionary<string, bool>();
        /// <summary>
        /// 是否并行测试
        /// </summary>
        private bool _IsParrarellTest;
        /// <summary>
        /// Propagates to existing controllers; CreateUUTControler copies the current value into new
        /// ones.
        /// </summary>
        public bool IsParrarellTest
        {
            get => _IsParrarellTest;
            set
            {
                _IsParrarellTest = value;
                UUTControlers.ForEach(x => x.IsParrarellTest = value);
            }
        }

    

        /// <summary>
        /// 创建UUT控制器对象
        /// </summary>
        /// <param name="uutId"></param>
        public void CreateUUTControler(int uutId)
        {
            // A controller already present for this id is left untouched, so repeated calls with
            // one id create only one controller.
            if (UUTControlers.Where(x => x.UUTId == uutId).FirstOrDefault() == null)
            {
                // A new controller copies the station's current settings, so it matches
                // controllers that received earlier setter updates.
                var controler = new T()
                {
                    UUTId = uutId,
                    MagnetID = MagnetID,
                    TaskCode = TaskCode,
                    PlatFunctions = new PlatUIFunctions(MagnetID),
                    IsParrarellTest = IsParrarellTest
                };
                // This subscription lets the station recompute IsTestRunning whenever any
                // controller's run state changes.
                controler.TestRunStatusChanged += Controler_TestRunStatusChanged;
                // TPSName, IsSysInit and the read-only default are set before the two init calls,
                // so the controller already holds them while it initializes.
                controler.TPSName= this.TPSName;
                controler.IsSysInit = IsSysInit;
                controler.IsReadOnlyDafault = IsReadOnlyDafault;
                // UUTFunctionInitFunc runs before InitSelf. Both run before the controller is
                // added to the list, so the station-wide setters cannot reach it during these
                // calls.
                controler.UUTFunctionInitFunc();
                controler.InitSelf();
                // Both registrations use the station as recipient and are made each time a new
                // controller is created.
                Messenger.Default.Register<BaseTestUnit>(this, "Controler_TestEnableChanged", Controler_TestEnableChanged);
                Messenger.Default.Register<bool>(this, "Controler_ReadOnly", Controler_ReadOnly);
                // Applies the stored enable map to the new controller's units before it joins the
                // list.
                UpdateTestUnitStatus(controler);
                UUTControlers.Add(controler);
            }
        }
        /// <summary>
        /// 批量更新测试项状态
        /// </summary>
        /// <param name="testUnits"></param>
        public void UpdateTestUnitsStatus(Dictionary<string, bool> testUnits)
        {
            // A null argument keeps the current map; in either case the map is re-applied to every
            // controller. Example: {"Volt": false} disables the unit named Volt on each controller
            // and leaves units with other names unchanged.
            if (testUnits != null)
            {
                // Replaces the whole map rather than merging into it, so names missing from the
                // new argument are no longer enforced.
                this.TestUnitsStatus.Clear();
                foreach (var item in testUnits.Keys)
                {
                    this.TestUnitsStatus.Add(item, testUnits[item]);
                }
            }
            foreach (var item in UUTControlers)
            {
                UpdateTestUnitStatus(item);
            }
        }

        /// <summary>
        /// TestUnitsStatus maps a test name to its enable flag. Units whose name is absent from the
        /// map keep their current IsEnable.
        /// </summary>
        private void UpdateTestUnitStatus(T controler)
        {
            foreach (var item in controler.TestUnits)
            {
                if (TestUnitsStatus.ContainsKey(item.TestName))
                {
                    item.IsEnable = TestUnitsStatus[item.TestName];
                }
            }
        }

        /// <summary>
        /// 测试状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Controler_TestRunStatusChanged(object sender, bool e)
        {
            // Ignores the event argument and ORs IsTestRunning over all controllers. With two
            // controllers where only one is running, the result is true; an empty list gives
            // false.
            var running = false;
            this.UUTControlers.ForEach(x => { running = running || x.IsTestRunning; });
            IsTestRunning = running;
            // Raised on every controller notification, even when the combined value has not
            // changed.
            TestRuningChanged?.Invoke(this, IsTestRunning);
        }

        /// <summary>
        /// Mirrors one unit's IsEnable onto the unit with the same Index in every controller.
        /// </summary>
        private void Controler_TestEnableChanged(BaseTestUnit TestUnitChanged)
        {
            // Acts only after a successful initialization, with two or more controllers, and for a
            // nonzero Index. A unit with Index 0 is never mirrored.
            if (this.IsSysInit == true && this.UUTControlers.Count > 1 && TestUnitChanged.Index != 0)
            {
                BaseTestUnit targetunit;
                foreach (var item in this.UUTControlers)
                {
                    // When a controller's TestUnits is null, the null-conditional chain yields
                    // null and that controller is skipped.
                    targetunit = item.TestUnits?.Where(x => x.Index.Equals(TestUnitChanged.Index))?.FirstOrDefault();
                    // Only units whose flag differs are written, so a unit that already holds the
                    // value, such as the sender, is skipped. Each write goes through the UI
                    // dispatcher and blocks until it completes.
                    if (targetunit != null && targetunit.IsEnable.Equals(TestUnitChanged.IsEnable) == false)
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            targetunit.IsEnable = TestUnitChanged.IsEnable;
                        }));
                }
            }
        }

        private void Controler_ReadOnly(bool isredonly)
        {
            // Uses the same guard as enable mirroring but without the Index check. With a single
            // controller the message is ignored.
            if (this.IsSysInit == true && this.UUTControlers.Count > 1)
            {
                foreach (var uutcontroler in this.UUTControlers)
                {
                    // Each controller's units are updated inside a separate blocking dispatcher
                    // call.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Every unit is hit-testable only when the message does not ask for
                        // read-only.
                        uutcontroler.TestUnits.ForEach(x => x.IsHitTestVisible = !isredonly);
                    }));
                }
            }
        }

        /// <summary>
        /// 根据UUTID查找UUT控制器对象
        /// </summary>
        /// <param name="uutId"></param>
        /// <returns></returns>
        public T GetUUTControlerById(int uutId)
        {
            // Creates the controller first if it is missing, so an unknown id yields a fresh
            // controller instead of null.
            CreateUUTControler(uutId);
            return UUTControlers.Where(x => x.UUTId == uutId).FirstOrDefault();
        }
        /// <summary>
        /// 根据UUTID移除控制器
        /// </summary>
        /// <param name="uutId"></param>
        public void RemoveControlerById(int uutId)
        {
            // Removes only the first match; a missing id is a no-op.
            var result = UUTControlers.Where(x => x.UUTId == uutId).FirstOrDefault();
            if (result != null)
            {
                UUTControlers.Remove(result);
            };
        }

        #region 测试资源操作
        /// <summary>
        /// 创建串口
        /// </summary>
        public Func<PortParam, IDllATSPort> CreateStringSerialDelgate { get; set; }
        /// <summary>
        /// 创建串口
        /// </summary>
        /// <param name="portParam"></param>
        /// <returns></returns>
        public IDllATSPort CreateStringSerial(PortParam portParam)
        {
            IDllATSPort port = null;
            // Returns null when no factory has been set, without touching the dispatcher.
            if (CreateStringSerialDelgate == null)
            {
                return null;
            };
            // The factory runs synchronously on the WPF UI thread. An exception it throws
            // propagates back through Dispatcher.Invoke to this method's caller.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    port = CreateStringSerialDelgate.Invoke(portParam);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }));
            // Holds whatever the factory returned, which may itself be null.
            return port;
        }
        /// <summary>
        /// 创建串口
        /// </summary>
        public Func<PortParam, IDllATSPort> CreateBitDataSerialDelgate { get; set; }
        /// <summary>
        /// 创建指定编码格式串口
        /// </summary>
        public Func<PortParam, System.Text.Encoding, IDllATSPort> CreateBitDataEncodingSerialDelgate { get; set; }
        /// <summary>
        /// 创建串口
        /// </summary>
        /// <param name="portParam"></param>
        /// <returns></returns>
        public IDllATSPort CreateBitDataSerial(PortParam portParam)
        {
            IDllATSPort port = null;
            // Follows the same pattern as CreateStringSerial, using the bit-data factory.
            if (CreateBitDataSerialDelgate == null)
            {
                return null;
            };
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    port = CreateBitDataSerialDelgate.Invoke(portParam);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }));
            return port;
        }

        /// <summary>
        /// 创建串口
        /// </summary>
        /// <param name="portParam"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public IDllATSPort CreateBitDataSerial(PortParam portParam, System.Text.Encoding encoding)
        {
            IDllATSPort port = null;
            // This overload checks its own encoding-aware factory, so it returns null when only
            // CreateBitDataSerialDelgate is set.
            if (CreateBitDataEncodingSerialDelgate == null)
            {
                return null;
            };
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    port = this.CreateBitDataEncodingSerialDelgate.Invoke(portParam, encoding);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }));
            return port;
        }

        /// <summary>
        /// 创建Tenel
        /// </summary>
        public Func<string, int, string, IDllATSPort> CreateTelnelDelgate { get; set; }
        public  IDllATSPort CreateTelnel(string host,int port,string name)
        {
            IDllATSPort telnet = null;
            // Uses the same null check and UI-thread dispatch as the serial factories; host, port
            // and name are passed through unchanged.
            if (CreateTelnelDelgate == null)
            {
                return null;
            };
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    telnet = CreateTelnelDelgate.Invoke(host, port, name);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }));
            return telnet;
        }

        /// <summary>
        /// 创建SSH
        /// </summary>
        public Func<string, int, string, string, string, IDllATSPort> CreateSshDelgate { get; set; }
        public IDllATSPort CreateSsh(string host, int port, string name, string username, string password)
        {
            IDllATSPort ssh= null;
            // The credentials go straight to the factory; nothing here validates or stores them.
            if (CreateSshDelgate == null)
            {
                return null;
            };
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    ssh= CreateSshDelgate.Invoke(host, port, name, username, password);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }));
            return ssh;
        }

        #endregion 测试资源操作

        /// <summary>
        /// 执行系统退出
        /// </summary>
        public bool SysExit()
        {
            // Delegates entirely to the subclass. This method does not change IsSysInit itself.
            return SysExitFunc();
        }

        /// <summary>
        /// 获取UUTFunction对象
        /// </summary>
        /// <param name="uutId"></param>
        /// <returns></returns>
        public UUTFunction GetUUTFunctionById(int uutId) => GetUUTControlerById(uutId);

        /// <summary>
        /// 获取UUT的个数
        /// </summary>
        public int UUTControlersCount=> this.UUTControlers.Count;

        #region 并行测试
        /// <summary>
        /// 并行测试激活
        /// </summary>
        private IDelegateCommand _ParrarellTestStart;
        /// <summary>
        /// CanExecute requires a successful SysInit and no test running on any controller.
        /// </summary>
        public IDelegateCommand ParrarellTestStart
        {
            get {
                // Init runs once for the whole station; each controller's TestStart is then
                // executed in list order. Built once and kept, like SysInit.
                return _ParrarellTestStart ?? (_ParrarellTestStart = new DelegateCommand(() =>
                {
                    // A false return reports an error in the run output and starts no controller.
                    if (!ParrarellTestInit())
                    {
                        Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel() { Message = "并行测试初始化失败！", OutputColor = OutputColorType.ERROR });
                        return;
                    }
                    // Passes the station itself as the command parameter to each controller's
                    // TestStart.
                    this.UUTControlers.ForEach(x => x.TestStart.Execute(this));//执行并行测试
                }, () => !IsTestRunning && IsSysInit));//必须在未测试状态下才能执行
            }
        }
        #endregion
    }
}
