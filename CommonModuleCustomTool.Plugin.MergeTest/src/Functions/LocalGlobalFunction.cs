/*
 * Base class for a per-context test controller. It keeps one controller per UUT id, creates it on
 * first request and initialises it before storing it. It also exposes a system-init command that
 * is disabled while IsTestRunning is true. Subclasses supply the init, exit and parallel-test
 * setup steps.
 */
using System.Collections.Generic;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using System.Windows;
using Torrolor.LANVATRA.Frame.UserControls;

namespace CommonModuleCustomTool.Plugin.MergeTest.Functions
{
    public abstract class LocalGlobalFunction<T> where T:LocalUUTFunction, new()
    {
        private Dictionary<string, bool> TestUnitsStatus = new Dictionary<string, bool>();
        public List<T> UUTControlers = new List<T>();

        public LocalGlobalFunction(string magnetId)
        {
            this.MagnetID = magnetId;
            this.PlatFunctions = new LocalPlatUIFunctions(MagnetID);
        }

        public LocalPlatUIFunctions PlatFunctions { get; set; }

        /// <summary>
        /// The id lookup keeps at most one controller per UUT. A new controller gets the id, this
        /// MagnetID and its own LocalPlatUIFunctions, and UUTFunctionInitFunc runs before it is
        /// added to the list.
        /// </summary>
        public void CreateUUTControler(int uutId)
        {
            T testUnit = this.UUTControlers.Where(x => x.UUTId == uutId).FirstOrDefault();
            if (testUnit == null)
            {
                testUnit = new T();
                testUnit.UUTId = uutId;
                testUnit.MagnetID = this.MagnetID;
                testUnit.PlatFunctions = new LocalPlatUIFunctions(this.MagnetID);
                testUnit.UUTFunctionInitFunc();
                this.UUTControlers.Add(testUnit);
            }
        }

        /// <summary>
        /// Creates the controller first if it is missing, so any id yields a non-null result.
        /// </summary>
        public T GetUUTControlerById(int uutId)
        {
            CreateUUTControler(uutId);
            return this.UUTControlers.Where(x => x.UUTId == uutId).FirstOrDefault();
        }

        /// <summary>
        /// Unknown ids are ignored.
        /// </summary>
        public void RemoveControlerById(int uutId)
        {
            T testUnit = this.UUTControlers.Where(x => x.UUTId == uutId).FirstOrDefault();
            if (testUnit != null)
            {
                this.UUTControlers.Remove(testUnit);
            }
        }

        /// <summary>
        /// Holds the failure text after its first resource lookup.
        /// </summary>
        private string sysInitFail = string.Empty;
        public DevExpress.Mvvm.Native.IDelegateCommand SysInit
        {
            get
            {
                // Each read builds a new command. When SysInitFunc returns false, the command
                // writes the failure text plus ！ in red to the run output.
                return new DevExpress.Mvvm.DelegateCommand
                    (() =>
                    {
                        if (!SysInitFunc())
                        {
                            if (string.IsNullOrEmpty(sysInitFail))
                                sysInitFail = Torrolor.LANVATRA.Frame.Utility.ResourceHelper.GetStringResource("Torrolor.LANVATRA.Frame.Utility.sysInitFail");
                            Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, new AtsOutputModel { Message = sysInitFail + "！", OutputColor = Torrolor.LANVATRA.Frame.Models.OutputColorType.Red });
                        }
                    },
                    () => { return !IsTestRunning; }); 
            }
        }

        public bool IsTestRunning { get; protected set; }

        protected abstract bool SysInitFunc();

        protected abstract bool SysExitFunc();

        /// <summary>
        /// 是否只读模式
        /// </summary>
        public bool IsReadOnlyDafault { get; set; }

        public string MagnetID { get; protected set; }

        protected abstract bool ParrarellTestInit();
    }
}
