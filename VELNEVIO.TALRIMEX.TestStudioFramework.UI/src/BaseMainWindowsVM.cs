/*
 * Loads a test plugin assembly, creates its system initializer of type T, and builds the main test
 * window around it: one control panel and one test-unit grid for each UUT, plus the shared start,
 * add-UUT and configuration buttons. InitBL sets the call order: LoadValues must run first because
 * every later step reads SysInit, then TestSysInit, then AppendUUT once per initial UUT, then the
 * subclass's EndInit. Station settings (auto start, parallel test, the Sn dialog flag and
 * SnNumber) are read from and written to local storage under keys ending in MagnetID. Subclasses
 * decide where UUT grids go and how the scripts box and the end of initialization are handled.
 */
using System;
using System.Windows.Input;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using Torrolor.LANVATRA.Frame.Utility;
using System.Reflection;
using System.Linq;
using VELNEVIO.TALRIMEX.TestStudioFramework.Interface;
using Torrolor.LANVATRA.Frame.Models.Interface;
using Torrolor.LANVATRA.Frame.PluginModels;
using System.Collections.Generic;
using Torrolor.LANVATRA.Frame.Models;
using VELNEVIO.TALRIMEX.TestStudioFramework.Controls;
using Torrolor.LANVATRA.Frame.AvalonDock.Layout;
using Torrolor.LANVATRA.Frame.UserControls;
using System.Windows.Controls;
using System.Windows;
using Torrolor.LANVATRA.Frame.BusinessLogic.AutoTestFundation;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.DataCache;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using Torrolor.LANVATRA.Frame.WinFormControls;
using Torrolor.LANVATRA.Frame.DataCenter;
using System.Threading;
using System.Threading.Tasks;
using System.Text;

namespace VELNEVIO.TALRIMEX.TestStudioFramework.UI
{
    /// <summary>
    /// T must be a class implementing ISystemInit so that LoadValues can build it with
    /// Activator.CreateInstance and cast it with as.
    /// </summary>
    public abstract class BaseMainWindowsVM<T> where T : class,ISystemInit
    {
        /// <summary>
        /// Identifies this station: it ends every stored settings key, configures the output
        /// messenger, and is compared with the active plug ID before an auto start may run.
        /// </summary>
        public string MagnetID { get; private set; }

        /// <summary>
        /// Copied from SysInit in LoadValues; AddUUTCommand is enabled only while the next UUT id
        /// is at most this value.
        /// </summary>
        public int MaxUUTCount { get; private set; }

        public T SysInit;

        /// <summary>
        /// Number of UUTs InitBL appends at start-up; defaults to 1, so a subclass must change it
        /// before InitBL runs.
        /// </summary>
        public int InitUUTCount { get; protected set; } = 1;

        public bool IsHorizontal { get; protected set; } = true;

        public bool UsePictureControl { get; protected set; } = false;

        /// <summary>
        /// Gets one entry per AppendUUT call, in UUT id order.
        /// </summary>
        public List<WinformPictureBox> WinformPictureBoxs { get; protected set; } = new List<WinformPictureBox>();

        public string Params { get; private set; }

        public bool AutoStartTestFlag { get; private set; }

        public bool IsShowSnDialogFlag { get; private set; }

        /// <summary>
        /// Kept as text; it defaults to "0" when nothing is stored and otherwise holds the value
        /// chosen in the configuration dialog's combo box.
        /// </summary>
        public string SnNumber { get; private set; }

        public abstract bool CanAutoStart { get; }

        /// <summary>
        /// When true, TestSysInit ignores stored values and forces parallel mode on and auto start
        /// off, and AppendUUT attaches a pin handler that only clears failed results.
        /// </summary>
        public abstract bool LockParallelTest { get; }

        private bool parallelTestFlag = false;
        /// <summary>
        /// Setting this also updates the plugin's global function. Parallel on shows the shared
        /// start button and hides each panel's own run button; parallel off does the reverse.
        /// </summary>
        public bool ParallelTestFlag
        {
            get { return parallelTestFlag; }
            set
            {
                parallelTestFlag = value;
                // The null check lets the flag be set before the initializer or its global
                // function exists; in that case the value is only kept here.
                if (SysInit != null && SysInit.GlobalFunction != null)
                    SysInit.GlobalFunction.IsParrarellTest = value;

                if (parallelTestFlag)
                {
                    paralleStartVisibility = Visibility.Visible;
                    uutItemPanels.ForEach(x => x.BtnCommondVisibility = Visibility.Collapsed);
                }
                else
                {
                    paralleStartVisibility = Visibility.Collapsed;
                    uutItemPanels.ForEach(x => x.BtnCommondVisibility = Visibility.Visible);
                }
                // TestSysInit sets this flag before it creates the button, so the button is still
                // null at that point. The button then picks up paralleStartVisibility when it is
                // created.
                if (paralleStartButton != null)
                    paralleStartButton.Visibility = paralleStartVisibility;
            }
        }

        /// <summary>
        /// When true, TestSysInit collapses the function configuration button whatever the plugin
        /// asks for.
        /// </summary>
        protected bool defaultParallelTestFlag { get; set; } = false;

        protected PictrueButton paralleStartButton;

        /// <summary>
        /// Indexed by UUT id minus one, which holds only because AppendUUT adds panels in id order
        /// starting at 1.
        /// </summary>
        private List<UUTControlPanel> uutItemPanels = new List<UUTControlPanel>();
        private List<TestUnitsGrid> testUnitsGrids = new List<TestUnitsGrid>();
        /// <summary>
        /// Lets UUTFunction_TestResultChanged find the panel that belongs to the UUT that raised
        /// the event.
        /// </summary>
        private Dictionary<UUTFunction, UUTControlPanel> UUTFunction2ControlPanel = new Dictionary<UUTFunction, UUTControlPanel>();
        private ATSOutputControl astOutputControl;
        private VideoPlayerControlCenter TPSControlPanel;
        private IScriptsBox ScriptsListBox;

        protected Visibility paralleStartVisibility = Visibility.Collapsed;

        /// <summary>
        /// Used only as the monitor object of the lock statement in the pin handlers.
        /// </summary>
        public Mutex Lock { get; set; } = new Mutex();

        public BaseMainWindowsVM(ATSOutputControl outputControl, IScriptsBox scriptsBox, VideoPlayerControlCenter controlCenterPanel, string magnetID)
        {
            astOutputControl = outputControl;
            TPSControlPanel = controlCenterPanel;
            MagnetID = magnetID;

            ScriptsListBox = scriptsBox;
        }

        /// <summary>
        /// The order matters: UUTs can only be appended once SysInit exists and TestSysInit has
        /// wired its global function and restored the parallel flag.
        /// </summary>
        public void InitBL(string paramsValue)
        {
            LoadValues(paramsValue);
            TestSysInit();
            for (int i = 0; i < InitUUTCount; i++)
            {
                AppendUUT();
            }
            EndInit();
        }

        public void LoadValues(string paramsValue)
        {
            Params = paramsValue;
            // Params is a bare file name added straight to the plugin folder path, so it must
            // carry its extension; TestSysInit later derives the TPS name from the same string.
            string assemblyFile = PathConstants.UserPluginsPath + Params;
            Assembly requestAssembly = Assembly.LoadFile(assemblyFile);
            // The public key token is checked before any type from the loaded assembly is
            // instantiated.
            Singleton<AssemblyHelper>.Instance.CheckPublicKeyTokenAndThrowEx(requestAssembly);
            // Takes the first concrete type assignable to T. If there is none, itype is null and
            // Activator.CreateInstance throws ArgumentNullException.
            Type itype = requestAssembly.GetTypes().Where(w => !w.IsAbstract && !w.IsInterface && typeof(T).IsAssignableFrom(w)).FirstOrDefault();
            SysInit = Activator.CreateInstance(itype) as T;
            MaxUUTCount = SysInit.MaxUUTCount;
        }
        /// <summary>
        /// Each get returns a new command. Its action checks the network for the next id before
        /// appending, and it can run only while index is at most MaxUUTCount. For example, with
        /// MaxUUTCount 4 and four UUTs already added, index is 5 and the command is disabled.
        /// </summary>
        public DelegateCommand AddUUTCommand
        {
            get
            {
                return new DelegateCommand(
                    new Action(() =>
                    {
                        if (CheckUUTNetwoek(index))
                            AppendUUT();
                    }),
                    new Func<bool>(() =>
                    {
                        return index <= MaxUUTCount;
                    }));
            }
        }

        /// <summary>
        /// Opens the record viewer modally for the current TPS name; the command is always enabled.
        /// </summary>
        public DelegateCommand ViewLogCommand
        {
            get
            {
                Action act = new Action(() =>
                {
                    RecordViewerDialog recordViewerDialog = new RecordViewerDialog(SysInit.GlobalFunction.TPSName);
                    recordViewerDialog.ShowDialog();
                });

                Func<bool> func = new Func<bool>(() =>
                {
                    return true;
                });
                return new DelegateCommand(act, func);
            }
        }

        /// <summary>
        /// Shows the settings dialog on the UI dispatcher. On OK, it writes each result back to its
        /// property and persists it under the same MagnetID-suffixed keys that TestSysInit reads.
        /// </summary>
        public DelegateCommand FunctionConfigCommand
        {
            get
            {
                Action act = new Action(() =>
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        // These keys must match the literals in TestSysInit, or saved settings
                        // will not be found on the next start.
                        string autoStartTestKey = "AutoTestStart_" + MagnetID;
                        string parallelTestKey = "ParallelTest_" + MagnetID;
                        string isShowSnDialogKey = "IsShowSnDialog_" + MagnetID;
                        string snNumberKey = "SnNumber_" + MagnetID;

                        string autoStartText = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.ParellelMainPanel.FunctionConfig.AutoStartConfig");
                        string parallelTestText = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.ParellelMainPanel.FunctionConfig.ParallelTestConfig");
                        CommonInputDialog commonInputDialog = new CommonInputDialog();
                        commonInputDialog.DialogMainInfo = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.ParellelMainPanel.FunctionConfiguration");
                        // Each label text is also the key used to find its result in ResultList,
                        // so the labels must stay unique and be identical here and in the
                        // read-back below.
                        List<CommonInputWindowModel> inputList = new List<CommonInputWindowModel>()
                        {
                            new CommonInputWindowModel(autoStartText, CommonInputWindowControlType.CheckBox, AutoStartTestFlag),
                            new CommonInputWindowModel(parallelTestText, CommonInputWindowControlType.CheckBox, ParallelTestFlag)
                        };
                        // The Sn checkbox and the length combo box are offered, and later read
                        // back, only when the plugin enables them.
                        if (SysInit.IsShowSnDialog)
                        {
                            inputList.Add(new CommonInputWindowModel("显示条码输入框", CommonInputWindowControlType.CheckBox, IsShowSnDialogFlag) { CheckBoxRemark = "条码位数为0时不校验" });
                            List<string> snNumberSource = new List<string>();
                            // Fills the combo box with 51 choices, "0" through "50".
                            for (int i = 0; i <= 50; i++)
                            {
                                snNumberSource.Add(i.ToString());
                            }
                            inputList.Add(new CommonInputWindowModel("条码位数", CommonInputWindowControlType.ComboBox, SnNumber.ToString(), snNumberSource, true));
                        }
                        commonInputDialog.InitSource(inputList, false);
                        // Keeps the auto start and parallel test checkboxes mutually exclusive
                        // while the dialog is open.
                        commonInputDialog.CommonInputCheckBoxChecked += CommonInputDialog_CommonInputCheckBoxChecked;

                        var result = commonInputDialog.ShowDialog();
                        if (result == true)
                        {
                            AutoStartTestFlag = commonInputDialog.ResultList.Where(x => x.Key.Equals(autoStartText)).FirstOrDefault().IsChecked;
                            // Assigned through the property so that button visibility changes at
                            // once, not just on the next start.
                            ParallelTestFlag = commonInputDialog.ResultList.Where(x => x.Key.Equals(parallelTestText)).FirstOrDefault().IsChecked;
                            LocalDataManager.StoreData("CMGodData", autoStartTestKey, new CMGodData() { Key = "AutoStartTest", Value = AutoStartTestFlag.ToString() });
                            LocalDataManager.StoreData("CMGodData", parallelTestKey, new CMGodData() { Key = "ParallelTest", Value = ParallelTestFlag.ToString() });
                            if (SysInit.IsShowSnDialog)
                            {
                                IsShowSnDialogFlag = commonInputDialog.ResultList.Where(x => x.Key.Equals("显示条码输入框")).FirstOrDefault().IsChecked;
                                LocalDataManager.StoreData("CMGodData", isShowSnDialogKey, new CMGodData() { Key = "IsShowSnDialog", Value = IsShowSnDialogFlag.ToString() });

                                SnNumber = commonInputDialog.ResultList.Where(x => x.Key.Equals("条码位数")).FirstOrDefault().Value;
                                LocalDataManager.StoreData("CMGodData", snNumberKey, new CMGodData() { Key = "SnNumber", Value = SnNumber.ToString() });
                            }

                        }
                    });
                });
                Func<bool> func = new Func<bool>(() =>
                {
                    return true;
                });
                return new DelegateCommand(act, func);
            }
        }


        /// <summary>
        /// Receives the label of the changed checkbox, its new state and the current result list.
        /// Only a change to checked does anything. Checking auto start clears parallel test, and
        /// checking parallel test clears auto start. Any other label is ignored.
        /// </summary>
        void CommonInputDialog_CommonInputCheckBoxChecked(object sender, GenericEventArgs<Tuple<string, bool?, List<CommonInputResult>>> e)
        {
            string autoStartText = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.ParellelMainPanel.FunctionConfig.AutoStartConfig");
            string parallelTestText = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.ParellelMainPanel.FunctionConfig.ParallelTestConfig");
            if (e.Value.Item2 == true)
            {
                if (e.Value.Item1.Equals(autoStartText))
                {
                    if (e.Value.Item3.Where(x => x.Key.Equals(autoStartText)).FirstOrDefault().IsChecked)
                        e.Value.Item3.Where(x => x.Key.Equals(parallelTestText)).FirstOrDefault().IsChecked = false;
                }
                else if (e.Value.Item1.Equals(parallelTestText))
                {
                    if (e.Value.Item3.Where(x => x.Key.Equals(parallelTestText)).FirstOrDefault().IsChecked)
                        e.Value.Item3.Where(x => x.Key.Equals(autoStartText)).FirstOrDefault().IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Returns true when the UUT's board data is marked Ignore or when the local interface
        /// check passes. Otherwise it shows the check's message and returns false.
        /// </summary>
        public bool CheckUUTNetwoek(int newUUTId)
        {
            var testBoardData = SysInit.GetUUTIPData(newUUTId);
            if (!testBoardData.Ignore)
            {
                var checkResult = LoaclMachineHelper.CheckNetworkInterfaceIPs(testBoardData.NetworkBoardName, testBoardData.TrueRegex, testBoardData.ErrorRegex);
                if (!checkResult.Item1)
                {
                    MessageLightDialog.ShowError(checkResult.Item2, "提示");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Id given to the next UUT. It starts at 1 and rises by one at the end of each AppendUUT,
        /// and it also drives AddUUTCommand.
        /// </summary>
        private int index = 1;

        /// <summary>
        /// Gets the UUT function for the current index and initialises it, then builds its panel,
        /// pin handler, result wiring and grid tab. The order of the list and dictionary additions
        /// below is what later index lookups rely on.
        /// </summary>
        public void AppendUUT()
        {
            UUTFunction uutFunction = SysInit.GlobalFunction.GetUUTFunctionById(index);
            uutFunction.InitSelf();
            UutItemControlModel uutItemControlModel = new UutItemControlModel();
            var testBoardData = SysInit.GetUUTIPData(index);
            uutItemControlModel.Id = index;
            uutItemControlModel.Ip = testBoardData.IP;
            uutItemControlModel.CreateWinfromControl = UsePictureControl;
            UUTControlPanel uutItemPanel = new UUTControlPanel(uutItemControlModel);
            uutItemPanel.ModifyVisibility = Visibility.Collapsed;
            uutItemPanel.BtnRunCommond = uutFunction.TestStart;
            // A panel added later still matches the current parallel mode.
            uutItemPanel.BtnCommondVisibility = parallelTestFlag ? Visibility.Collapsed : Visibility.Visible;
            WinformPictureBoxs.Add(uutItemPanel.WinformPictureBox);

            // When the pin reports false on a UUT that is not running and whose result is neither
            // Idle nor Passed, the result is reset. With auto start on, a background task then
            // waits for a chance to start the test again.
            if (!LockParallelTest)
            {
                uutItemPanel.PinStatusChanged += (object sender, bool state) =>
                {
                    if (!state)
                    {
                        if (!uutFunction.IsTestRunning && uutFunction.TestResult != TestResult.Idle && uutFunction.TestResult != TestResult.Passed)
                        {
                            uutFunction.ResetTestResult();
                            if (AutoStartTestFlag)
                            {
                                // The lock is held only while the task is queued; the polling loop
                                // itself runs after the lock is released.
                                lock (Lock)
                                {
                                    var task = Task.Factory.StartNew(() =>
                                    {
                                        // The loop ends as soon as the result leaves Idle, so a
                                        // test started some other way ends the wait without a
                                        // second start.
                                        while (uutFunction.TestResult == TestResult.Idle)
                                        {
                                            // Polls once a second while another plugin is active
                                            // or another UUT's auto start is still being
                                            // dispatched.
                                            if (!Singleton<DataCenterContext>.Instance.ActivePlugID.Equals(MagnetID) || ShowDialogNow)
                                            {
                                                Thread.Sleep(1000);
                                                continue;
                                            }

                                            if (uutFunction.TestResult == TestResult.Idle && AutoStartTestFunc(uutFunction.UUTId))
                                            {
                                                // ShowDialogNow makes the other UUTs' polling tasks
                                                // back off until this run command has returned on
                                                // the UI thread. It is cleared after Execute whether
                                                // or not Execute threw.
                                                ShowDialogNow = true;
                                                this.WPFDispatcherBeginInvoke(() =>
                                                {
                                                    try
                                                    {
                                                        // Finds the panel by UUT id minus one, relying on
                                                        // panels being appended in id order from 1.
                                                        uutItemPanels[uutFunction.UUTId - 1].BtnRunCommond.Execute(null);
                                                    }
                                                    catch (Exception er)
                                                    {
                                                        LoggerHelper.DefaultLogger.Error(er);
                                                    }
                                                    ShowDialogNow = false;
                                                });
                                                return;
                                            }
                                            else
                                            {
                                                Thread.Sleep(100);
                                            }
                                        }
                                    });
                                }
                            }
                        }
                    }
                };
            }
            else
            {
                // In locked parallel mode, releasing the pin only resets a Failed result and never
                // starts a test.
                uutItemPanel.PinStatusChanged += (object sender, bool state) =>
                {
                    if (!state)
                    {
                        if (!uutFunction.IsTestRunning && uutFunction.TestResult != TestResult.Idle && uutFunction.TestResult != TestResult.Passed)
                        {
                            if (uutFunction.TestResult == TestResult.Failed)
                            {
                                uutFunction.ResetTestResult();
                            }
                        }
                    }
                };
            }

            uutItemPanels.Add(uutItemPanel);
            ScriptsListBox.AddControl(uutItemPanel);
            // Result changes reach the panel through the dictionary entry added next.
            uutFunction.TestResultChanged += UUTFunction_TestResultChanged;
            UUTFunction2ControlPanel.Add(uutFunction, uutItemPanel);

            TestUnitsGrid testUnitsGrid = new TestUnitsGrid();
            testUnitsGrid.TestStartVisibility = Visibility.Collapsed;
            testUnitsGrid.TestEndVisibility = Visibility.Collapsed;
            testUnitsGrid.SetItemsSource(uutFunction.TestUnits);
            testUnitsGrids.Add(testUnitsGrid);
            // Each grid tab is titled with the localized UUT text followed by the index, so UUT 3
            // gets that text plus "3".
            string testUnitText = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.ParellelMainPanel.UUT");
            LayoutAnchorable layoutAnchorable = new LayoutAnchorable()
            {
                Content = testUnitsGrid,
                Title = string.Format("{0}{1}", testUnitText, index)
            };
            TestUnitsLayoutAddUUT(layoutAnchorable);
            index++;
        }

        /// <summary>
        /// The panel update is posted to the WPF dispatcher, so it runs on the UI thread whatever
        /// thread raised the event. Senders not in the map are ignored.
        /// </summary>
        void UUTFunction_TestResultChanged(object sender, GenericEventArgs<TestResult> e)
        {
            var uutFunction = sender as UUTFunction;
            if (uutFunction != null && UUTFunction2ControlPanel.ContainsKey(uutFunction))
            {
                var uutItemPanel = UUTFunction2ControlPanel[uutFunction];
                this.WPFDispatcherBeginInvoke(() =>
                {
                    uutItemPanel.TestResult = e.Value;
                });
            }
        }

        /// <summary>
        /// Initializes the plugin for this station, restores stored settings, and wires the
        /// plugin's port factories, environment check and IP refresh. It then creates the start,
        /// add-UUT and configuration buttons.
        /// </summary>
        public void TestSysInit()
        {
            SysInit.Init(MagnetID);
            if (LockParallelTest)
            {
                AutoStartTestFlag = false;
                ParallelTestFlag = true;
            }
            else
            {
                // A setting with no stored value defaults to false.
                if (LocalDataManager.CheckLocalData("CMGodData", "AutoTestStart_" + MagnetID))
                {
                    CMGodData autoTestStartData = LocalDataManager.FetchData<CMGodData>("CMGodData", "AutoTestStart_" + MagnetID);
                    AutoStartTestFlag = Convert.ToBoolean(autoTestStartData.Value);
                }
                else
                {
                    AutoStartTestFlag = false;
                }

                if (LocalDataManager.CheckLocalData("CMGodData", "ParallelTest_" + MagnetID))
                {
                    CMGodData parallelTestData = LocalDataManager.FetchData<CMGodData>("CMGodData", "ParallelTest_" + MagnetID);
                    ParallelTestFlag = Convert.ToBoolean(parallelTestData.Value);
                }
                else
                {
                    ParallelTestFlag = false;
                }
            }

            // The Sn settings are restored whether or not parallel mode is locked.
            if (LocalDataManager.CheckLocalData("CMGodData", "IsShowSnDialog_" + MagnetID))
            {
                CMGodData parallelTestData = LocalDataManager.FetchData<CMGodData>("CMGodData", "IsShowSnDialog_" + MagnetID);
                IsShowSnDialogFlag = Convert.ToBoolean(parallelTestData.Value);
            }
            else
            {
                IsShowSnDialogFlag = false;
            }

            if (LocalDataManager.CheckLocalData("CMGodData", "SnNumber_" + MagnetID))
            {
                CMGodData parallelTestData = LocalDataManager.FetchData<CMGodData>("CMGodData", "SnNumber_" + MagnetID);
                SnNumber = parallelTestData.Value;
            }
            else
            {
                SnNumber = "0";
            }

            ScriptsBoxInit();

            // Derives the TPS name from the file name. For example, "MyTps.DLL" becomes
            // "mytps.dll" and then "mytps".
            SysInit.GlobalFunction.TPSName = Params.ToLower().Replace(".dll", "");
            // Ports that the plugin asks for are created by the output control shown in this
            // window.
            SysInit.GlobalFunction.CreateStringSerialDelgate = new Func<Torrolor.VELNEVIO.PortWrapper.PortParam, VELNEVIO.ATSProject.Common.Port.IDllATSPort>(this.astOutputControl.CreateStringSerial);
            SysInit.GlobalFunction.CreateBitDataSerialDelgate = new Func<Torrolor.VELNEVIO.PortWrapper.PortParam, VELNEVIO.ATSProject.Common.Port.IDllATSPort>(this.astOutputControl.CreateBitDataSerial);
            SysInit.GlobalFunction.CreateBitDataEncodingSerialDelgate = new Func<Torrolor.VELNEVIO.PortWrapper.PortParam, Encoding, VELNEVIO.ATSProject.Common.Port.IDllATSPort>(this.astOutputControl.CreateBitDataSerial);
            SysInit.GlobalFunction.CreateTelnelDelgate = new Func<string, int, string, VELNEVIO.ATSProject.Common.Port.IDllATSPort>(this.astOutputControl.CreateTelnel);
            SysInit.GlobalFunction.CreateSshDelgate = new Func<string, int, string, string, string, VELNEVIO.ATSProject.Common.Port.IDllATSPort>(this.astOutputControl.CreateSsh);

            // Checks UUT ids 1 through UUTControlersCount in turn and stops at the first failure,
            // which has already shown its own error message.
            SysInit.GlobalFunction.CheckEnvironmentFunc = () =>
               {
                   for (int i = 1; i <= SysInit.GlobalFunction.UUTControlersCount; i++)
                   {
                       if (!CheckUUTNetwoek(i))
                           return false;
                   }
                   return true;
               };

            // Refreshes every panel's IP after the plugin's initialization changes. This requires
            // at least UUTControlersCount panels, because uutItemPanels is read at i minus one.
            SysInit.GlobalFunction.SysInitChanged += (send, e) =>
            {
                for (int i = 1; i <= SysInit.GlobalFunction.UUTControlersCount; i++)
                {
                    var testBoardData = SysInit.GetUUTIPData(i);
                    uutItemPanels[i - 1].UpdateIP(testBoardData.IP);
                }
            };

            astOutputControl.SetMessengerConfig(MagnetID);
            this.astOutputControl.ConfoundThePortString = true;
            this.astOutputControl.ConfoundThePortString = false;

            // Created after the parallel flag is restored, so it starts with the visibility that
            // the flag's setter already stored.
            paralleStartButton = new PictrueButton();
            paralleStartButton.ImagePath = "/VELNEVIO.TALRIMEX.TestStudioFramework.UI;component/Resources/Start.png";
            paralleStartButton.Content = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.ParellelMainPanel.ParalleTestStart");
            paralleStartButton.Command = SysInit.GlobalFunction.ParrarellTestStart;
            paralleStartButton.Visibility = paralleStartVisibility;
            TPSControlPanel.AddSystemControl(paralleStartButton);

            PictrueButton addUUTButton = new PictrueButton();
            addUUTButton.ImagePath = "/VELNEVIO.TALRIMEX.TestStudioFramework.UI;component/Resources/Add.png";
            addUUTButton.Content = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.ParellelMainPanel.AddUUT");
            addUUTButton.Command = AddUUTCommand;
            addUUTButton.Visibility = SysInit.AddUUTButtonVisibility;
            TPSControlPanel.AddSystemControl(addUUTButton);

            TPSControlPanel.Init(Visibility.Visible, SysInit.GlobalFunction.SysInit, SysInit.InitTPSControlPanelButtons());
            TPSControlPanel.LogCommand = ViewLogCommand;

            PictrueButton functionConfigButton = new PictrueButton();
            functionConfigButton.ImagePath = "/VELNEVIO.TALRIMEX.TestStudioFramework.UI;component/Resources/FunctionConfig.png";
            functionConfigButton.Content = ResourceHelper.GetStringResource("VELNEVIO.TALRIMEX.TestStudioFramework.ParellelMainPanel.FunctionConfiguration");
            functionConfigButton.Command = FunctionConfigCommand;
            // Collapsed whenever defaultParallelTestFlag is set; otherwise the plugin decides.
            functionConfigButton.Visibility = defaultParallelTestFlag ? Visibility.Collapsed : SysInit.FunctionConfigButtonVisibility;
            TPSControlPanel.AddSystemControl(functionConfigButton);
        }

        /// <summary>
        /// Shared between the auto-start polling tasks and the UI dispatch: true while one
        /// auto-started run command is being executed.
        /// </summary>
        private bool ShowDialogNow = false;

        /// <summary>
        /// Returns true only when the status lookup for the UUT's network interface succeeds and
        /// reports the interface as usable; a failed lookup counts as not ready.
        /// </summary>
        public bool AutoStartTestFunc(int uutID)
        {
            var testBoardData = SysInit.GetUUTIPData(uutID);

            var result = LoaclMachineHelper.GetNetworkInterfaceStatus(testBoardData.NetworkBoardName);
            if (result.Item1)
            {
                return result.Item2;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Places a new UUT's test-unit grid tab into the subclass's layout.
        /// </summary>
        protected abstract void TestUnitsLayoutAddUUT(LayoutAnchorable layoutAnchorable);

        /// <summary>
        /// Called from TestSysInit before the plugin's delegates and buttons are wired.
        /// </summary>
        protected abstract void ScriptsBoxInit();

        /// <summary>
        /// Called last in InitBL, after all initial UUTs have been appended.
        /// </summary>
        protected abstract void EndInit();
    }
}
