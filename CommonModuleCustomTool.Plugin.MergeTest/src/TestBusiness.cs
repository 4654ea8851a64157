/*
 * Binds one WPF button to one named test step of the station identified by MagnetID. Pressing the
 * button or calling StartTestByIndex4ManualToAuto takes the shared TestUnitLock. The step then
 * finds the loaded controller for the current camera's IP, locates the step by TestName in the
 * manual list and runs it, while TestingFlag keeps the button disabled. After a run, IsTestFlag
 * marks the step done, and the station's progress text is recomputed across every TestBusiness in
 * GlobalInstance.TestBusinessList. The other methods repaint the button's caption, background and
 * strikethrough for results, resets and enable changes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torrolor.LANVATRA.Frame.PluginModels;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using DevExpress.Mvvm;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL;

namespace CommonModuleCustomTool.Plugin.MergeTest
{
    public class TestBusiness
    {

        /// <summary>
        /// Looked up through InjectHelper with MagnetID on every read rather than cached, so it
        /// follows whatever instance is registered for that ID at the time.
        /// </summary>
        public CommonModuleCustomTool.Plugin.MergeTest.Functions.Global GlobalInstance
        {
            get { return InjectHelper.GetInstance<Functions.Global>(this.MagnetID); }
        }

        /// <summary>
        /// Same per-read lookup by MagnetID as GlobalInstance.
        /// </summary>
        public CommonModuleCustomTool.Plugin.MergeTest.Functions.FunctionHelper FunctionHelperInstance
        {
            get { return InjectHelper.GetInstance<Functions.FunctionHelper>(this.MagnetID); }
        }

        /// <summary>
        /// Backing field for TestingFlag. It is true from the start of a step until its task
        /// finishes or exits early.
        /// </summary>
        private bool _testingFlag = false;

        /// <summary>
        /// 测试过标识
        /// </summary>
        public bool IsTestFlag { get; set; }

        /// <summary>
        /// Backing field for EnableFlag. It starts true, and EnableChanged reads it directly inside
        /// its dispatcher callback.
        /// </summary>
        private bool _enableFlag = true;

        /// <summary>
        /// 初始化方法
        /// </summary>
        public TestBusiness(string magnet, System.Windows.Controls.Button button, string defaultName, string changedName, string testName)
        {
            this.MagnetID = magnet;
            this.ButtonObj = button;
            // The button keeps the command instance created here. Its CanExecute reads
            // TestingFlag.
            this.ButtonObj.Command = this.StartDelegateCommand;
            this.DefaultName = defaultName;
            this.ChangedName = changedName;
            this.TestName = testName;
        }

        /// <summary>
        /// Prepares for a new round by clearing both flags, so the step stops counting toward
        /// progress and the button can run again. The caption is restored only while the step is
        /// enabled, so a disabled button keeps its struck-through text. The background returns to
        /// the #FF536888 shade in either case.
        /// </summary>
        public void Reset()
        {
            this.IsTestFlag = false;
            this.TestingFlag = false;
            this.WPFDispatcherInvoke(() =>
            {
                if (this.EnableFlag)
                {
                    this.ButtonObj.Content = this.DefaultName;
                }
                this.TestResultChangedOnlyColor(false);
            });
        }

        /// <summary>
        /// 自动化测试按钮实例
        /// </summary>
        public Button ButtonObj { get; set; }

        /// <summary>
        /// 默认状态
        /// </summary>
        public string DefaultName { get; set; }

        /// <summary>
        /// 被表示情况下的名字
        /// </summary>
        public string ChangedName { get; set; }

        /// <summary>
        /// Station key that selects the injected Global and FunctionHelper and prefixes every
        /// CMMessenger token, such as MagnetID + "AppendTestError".
        /// </summary>
        public string MagnetID { get; set; }

        /// <summary>
        /// 测试标识
        /// </summary>
        public bool TestingFlag
        {
            // Plain flag with no change notification. Callers raise CanExecuteChanged themselves
            // after setting it.
            get { return this._testingFlag; }
            set
            {
                this._testingFlag = value;
            }
        }

        /// <summary>
        /// 各项功能是否可用不可用状态标识：true：启用，false：关闭
        /// </summary>
        public bool EnableFlag
        {
            get { return this._enableFlag; }
            set
            {
                // EnableChanged runs on every assignment, so the button is repainted even when the
                // value does not change.
                this._enableFlag = value;
                this.EnableChanged();
            }
        }

        /// <summary>
        /// 测试方法名称
        /// </summary>
        public string TestName { get; set; }

        /// <summary>
        /// 启动命令
        /// </summary>
        public DelegateCommand StartDelegateCommand
        {
            // Each read returns a new command; the step body runs under TestUnitLock so only one
            // step per station starts at a time. It waits for the lock on a worker: the UI thread
            // waiting there would deadlock with StartTestByIndex4ManualToAuto, whose task invokes
            // the dispatcher while the lock is held.
            get
            {
                return new DelegateCommand(() => System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    lock (GlobalInstance.TestUnitLock)
                    {
                        // The name is read once so that every message and the lookup below use the
                        // same string.
                        string TestUnitName = this.TestName;

                        // A disabled step is reported to the log and the error channel and returns
                        // before TestingFlag is touched, so the button state does not change.
                        if (!this.EnableFlag)
                        {
                            CommonFunctionHelper.Instance.Output2Log(this.MagnetID, $"{TestUnitName}已禁用", true);
                            this.GlobalInstance.CMMessenger.Send($"{TestUnitName}已禁用", this.MagnetID + "AppendTestError");
                            return;
                        }

                        // The flag is set on the UI thread so the button's CanExecute, which
                        // returns false while the flag is true, sees it in order.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            this.TestingFlag = true;
                            this.StartDelegateCommand.RaiseCanExecuteChanged();
                        });

                        CommonFunctionHelper.Instance.Output2Log(this.MagnetID, $"{TestUnitName}...", false);

                        // The step runs on a further task. The outer task leaves the lock as soon
                        // as this one is scheduled, so the lock covers only the checks and
                        // start-up, not the run itself.
                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            if (this.GlobalInstance.IPCControler != null)
                            {
                                //根据UUT的ip获取相应加载测试方案的测试UUT
                                UUTControler uutControler = new UUTControler();
                                // The camera is matched by IP; if none is loaded for it, the step
                                // ends and TestingFlag is reset, re-enabling the button.
                                uutControler = FunctionHelperInstance.GetUUTControlerByIP(this.GlobalInstance.IPCControler.IP);

                                //没有ip对应UUT返回
                                if (uutControler == null)
                                {
                                    CommonFunctionHelper.Instance.Output2Log(this.MagnetID, $"未找到指定IP的UUT-" + this.GlobalInstance.IPCControler.IP, false);
                                    Application.Current.Dispatcher.Invoke(() => { this.TestingFlag = false; this.StartDelegateCommand.RaiseCanExecuteChanged(); });
                                    return;
                                }


                                //根据测试名称查找测试项
                                TestUnit nextUnit = uutControler.TestUnits_Manual.Where(x => x.TestName.Equals(TestUnitName)).LastOrDefault();

                                //测试项不在测试方案中
                                if (nextUnit == null)
                                {
                                    // If several manual units share the name, the last one was
                                    // picked above. If none has it, the step logs that the plan
                                    // lacks it and clears TestingFlag.
                                    CommonFunctionHelper.Instance.Output2Log(this.MagnetID, $"当前测试方案不支持{TestUnitName}", false);
                                    Application.Current.Dispatcher.Invoke(() => { this.TestingFlag = false; this.StartDelegateCommand.RaiseCanExecuteChanged(); });
                                    return;
                                }

                                //获取测试项下标
                                int index = uutControler.TestUnits_Manual.IndexOf(nextUnit);

                                // The schedule shows the step's position in the manual list, not
                                // how many steps are done: index 2 of 5 units posts 【3/5】.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    //执行计数
                                    this.GlobalInstance.CMMessenger.Send($"【{(index + 1)}/{uutControler.TestUnits_Manual.Count}】", this.MagnetID + "AppendSchedule");
                                });

                                //初始化测试控制器-主要包括测试项下标和测试方案结果
                                uutControler.NextUnitIndex = index;

                                //启动测试方法
                                uutControler.StartTestByIndex();

                                // Runs after StartTestByIndex returns. The result is not checked
                                // here, so IsTestFlag marks the step as run whether it passed or
                                // not.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    this.TestingFlag = false;
                                    this.IsTestFlag = true;

                                    // For each TestBusiness with IsTestFlag set, progress adds one
                                    // for every enabled sequence entry whose Value equals its
                                    // TestName, so a step matched by two enabled entries counts
                                    // twice. With 2 counted steps and 5 manual units, the caption
                                    // becomes 功能【2/5】.
                                    int testCountFlag = 0;
                                    //添加计数
                                    foreach (var item in this.GlobalInstance.TestBusinessList)
                                    {
                                        foreach (var sequence in this.GlobalInstance.TestSequence)
                                        {
                                            if (sequence.IsEnable && sequence.Value == item.TestName)
                                            {
                                                //测试标识
                                                if (item.IsTestFlag)
                                                {
                                                    testCountFlag++;
                                                }
                                            }
                                        }
                                    }
                                    this.GlobalInstance.TestFileName = $"功能【{testCountFlag}/{uutControler.TestUnits_Manual.Count}】";
                                    //添加计数

                                    this.StartDelegateCommand.RaiseCanExecuteChanged();
                                });

                            }
                            else
                            {
                                // No camera is set on GlobalInstance, so nothing is looked up and
                                // the button is re-enabled.
                                CommonFunctionHelper.Instance.Output2Log(this.MagnetID, "未检测到正在测试的设备！", true);

                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    this.TestingFlag = false;
                                    this.StartDelegateCommand.RaiseCanExecuteChanged();
                                });
                            }
                        });
                    }


                }), () =>
               {
                   // CanExecute keeps the button disabled while TestingFlag is true.
                   return !this.TestingFlag;
               });
            }
        }

        /// <summary>
        /// 自动切换手动测试的执行方法
        /// </summary>
        public void StartTestByIndex4ManualToAuto()
        {
            // Unlike the button path, the whole run stays inside TestUnitLock, because the calling
            // thread holds the lock until the task completes. The caller must not be the UI
            // thread: the task's Dispatcher.Invoke calls need that thread while this one waits
            // below.
            lock (GlobalInstance.TestUnitLock)
            {

                string TestUnitName = this.TestName;

                if (!this.EnableFlag)
                {
                    CommonFunctionHelper.Instance.Output2Log(this.MagnetID, $"{TestUnitName}已禁用", true);
                    this.GlobalInstance.CMMessenger.Send($"{TestUnitName}已禁用", this.MagnetID + "AppendTestError");
                    return;
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.TestingFlag = true;
                    this.StartDelegateCommand.RaiseCanExecuteChanged();
                });

                CommonFunctionHelper.Instance.Output2Log(this.MagnetID, $"{TestUnitName}...", false);


                // Created without starting and started explicitly below. It returns false on every
                // early exit and true once the unit has run.
                Task<bool> task = new Task<bool>(() =>
                {
                    if (this.GlobalInstance.IPCControler != null)
                    {
                        //根据UUT的ip获取相应加载测试方案的测试UUT
                        UUTControler uutControler = new UUTControler();
                        uutControler = FunctionHelperInstance.GetUUTControlerByIP(this.GlobalInstance.IPCControler.IP);

                        //没有ip对应UUT返回
                        if (uutControler == null)
                        {
                            // This path also clears TestingFlag.
                            CommonFunctionHelper.Instance.Output2Log(this.MagnetID, $"未找到指定IP的UUT-" + this.GlobalInstance.IPCControler.IP, false);
                            Application.Current.Dispatcher.Invoke(() => { this.TestingFlag = false; this.StartDelegateCommand.RaiseCanExecuteChanged(); });
                            return false;
                        }


                        //根据测试名称查找测试项
                        TestUnit nextUnit = uutControler.TestUnits_Manual.Where(x => x.TestName.Equals(TestUnitName)).LastOrDefault();

                        //测试项不在测试方案中
                        if (nextUnit == null)
                        {
                            CommonFunctionHelper.Instance.Output2Log(this.MagnetID, $"当前测试方案不支持{TestUnitName}", false);
                            Application.Current.Dispatcher.Invoke(() => { this.TestingFlag = false; this.StartDelegateCommand.RaiseCanExecuteChanged(); });
                            return false;
                        }

                        //获取测试项下标
                        int index = uutControler.TestUnits_Manual.IndexOf(nextUnit);


                        //初始化测试控制器-主要包括测试项下标和测试方案结果
                        uutControler.NextUnitIndex = index;

                        //启动测试方法
                        uutControler.StartTestByIndex4ManualToAuto();

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            this.TestingFlag = false;
                            this.IsTestFlag = true;

                            // Same progress count as the button path: every enabled sequence entry
                            // matching a flagged TestBusiness adds one.
                            int testCountFlag = 0;
                            //添加计数
                            foreach (var item in this.GlobalInstance.TestBusinessList)
                            {
                                foreach (var sequence in this.GlobalInstance.TestSequence)
                                {
                                    if (sequence.IsEnable && sequence.Value == item.TestName)
                                    {
                                        //测试标识
                                        if (item.IsTestFlag)
                                        {
                                            testCountFlag++;
                                        }
                                    }
                                }
                            }
                            this.GlobalInstance.TestFileName = $"功能【{testCountFlag}/{uutControler.TestUnits_Manual.Count}】";

                            // Invoke on the UI thread runs this callback inline, so the schedule
                            // message goes out before RaiseCanExecuteChanged. It posts the same
                            // done count as TestFileName, e.g. 【3/5】, not the step position the
                            // button path posts.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                //执行计数
                                this.GlobalInstance.CMMessenger.Send($"【{testCountFlag}/{uutControler.TestUnits_Manual.Count}】", this.MagnetID + "AppendSchedule");
                            });
                            //添加计数

                            this.StartDelegateCommand.RaiseCanExecuteChanged();
                        });

                    }
                    else
                    {
                        CommonFunctionHelper.Instance.Output2Log(this.MagnetID, "未检测到正在测试的设备！", true);

                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            this.TestingFlag = false;
                            this.StartDelegateCommand.RaiseCanExecuteChanged();
                        });
                        return false;
                    }

                    return true;
                });

                // The task runs on the thread pool while this thread keeps holding the lock.
                task.Start();

                // Polls every 500 ms instead of waiting on the task, so the lock is released up to
                // half a second after the step ends.
                while (!task.IsCompleted)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }

        }

        /// <summary>
        /// 结束命令
        /// </summary>
        public DelegateCommand EndDelegateCommand { get; set; }

        /// <summary>
        /// PASSED shows ChangedName on green. FAILED shows DefaultName on red. Any other result
        /// shows DefaultName on the fixed #FF536888 background that Reset and EnableChanged also
        /// use.
        /// </summary>
        public void TestResultChanged(TestResult testResult)
        {
            this.WPFDispatcherInvoke(() =>
            {
                if (testResult == TestResult.PASSED)
                {
                    this.ButtonObj.Content = this.ChangedName;
                    this.ButtonObj.Background = Brushes.ForestGreen;
                }
                else if (testResult == TestResult.FAILED)
                {
                    this.ButtonObj.Content = this.DefaultName;
                    this.ButtonObj.Background = Brushes.Red;
                }
                else
                {
                    var bc = new BrushConverter();
                    var brush = bc.ConvertFromInvariantString("#FF536888") as Brush;

                    this.ButtonObj.Content = this.DefaultName;
                    this.ButtonObj.Background = brush;
                }
            });
        }

        /// <summary>
        /// Changes only the background and leaves the caption alone. True gives green; false gives
        /// the #FF536888 brush, which is built anew on each call.
        /// </summary>
        public void TestResultChangedOnlyColor(bool testResult)
        {
            this.WPFDispatcherInvoke(() =>
            {
                if (testResult)
                {
                    this.ButtonObj.Background = Brushes.ForestGreen;
                }
                else
                {
                    var bc = new BrushConverter();
                    var brush = bc.ConvertFromInvariantString("#FF536888") as Brush;
                    this.ButtonObj.Background = brush;
                }
            });
        }

        /// <summary>
        /// 测试状态状态
        /// </summary>
        /// <param name="on_off"></param>
        public void TestStatusChanged(bool on_off)
        {
            // Changes only the caption: ChangedName when on, DefaultName when off. The background
            // is left as it is.
            this.WPFDispatcherInvoke(() =>
            {
                if (on_off)
                {
                    this.ButtonObj.Content = this.ChangedName;
                }
                else
                {
                    this.ButtonObj.Content = this.DefaultName;
                }
            });
        }

        /// <summary>
        /// 启用、禁用状态改变
        /// </summary>
        private void EnableChanged()
        {
            // Enabling restores DefaultName and the #FF536888 background. Disabling sets
            // DefaultName and strikes it through, keeping the current background. Exceptions that
            // reach this method are shown in an error dialog instead of propagating to the
            // EnableFlag setter.
            try
            {
                this.WPFDispatcherInvoke(() =>
                    {
                        if (this._enableFlag)
                        {
                            this.ButtonObj.Content = this.DefaultName;
                            var bc = new BrushConverter();
                            var brush = bc.ConvertFromInvariantString("#FF536888") as Brush;
                            this.ButtonObj.Background = brush;

                            //恢复子项系统测试划掉的线
                            this.RemoverDeleteLine(this.ButtonObj);
                        }
                        else
                        {
                            this.ButtonObj.Content = this.DefaultName;
                            //划掉子项系统测试的线
                            this.AddDeleteLine(this.ButtonObj);
                        }
                    });
            }
            catch (Exception ex)
            {
                MessageLightDialog.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// 划掉线
        /// </summary>
        /// <param name="button"></param>
        public void AddDeleteLine(Button button)
        {
            // Replaces the content with a new TextBlock that carries a strikethrough. Null content
            // is left unchanged.
            try
            {
                TextDecoration td = new TextDecoration();
                td.Location = TextDecorationLocation.Strikethrough;

                TextDecorationCollection tdCol = new TextDecorationCollection();
                tdCol.Add(td);

                TextBlock text = new TextBlock();

                text.TextDecorations = tdCol;
                if (button.Content != null)
                {
                    // Content that is already a TextBlock is detected by its ToString text. Its
                    // words are then taken as the trimmed part after the first colon of the
                    // parent's ToString().
                    if (button.Content.ToString().Contains("TextBlock"))
                    {
                        string str = ((TextBlock)button.Content).Parent.ToString().Split(':')[1].Trim();
                        text.Text = str;
                    }
                    else
                    {
                        text.Text = button.Content.ToString();
                    }

                    button.Content = text;
                }

            }
            catch (Exception ex)
            {
                // Any failure is shown in an error dialog. The content is assigned only at the
                // end, so the button keeps its previous content.
                MessageLightDialog.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// 撤销划掉线
        /// </summary>
        /// <param name="button"></param>
        private void RemoverDeleteLine(Button button)
        {
            // Turns a struck-through TextBlock back into a plain string, using the same parent
            // ToString() split as AddDeleteLine; other content is written back as it is. Content
            // must not be null, because ToString is called on it directly.
            object o = button.Content;

            if (o.ToString().Contains("TextBlock"))
            {
                string str = ((TextBlock)o).Parent.ToString().Split(':')[1].Trim();
                button.Content = str;
            }
            else
            {
                button.Content = o;
            }
        }
    }
}
