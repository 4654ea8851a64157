/*
 * Builds the operator-facing steps of a video device test run from lower-level framework calls. It
 * registers per-unit test items, shows modal input dialogs for scenario, device type, test mode,
 * barcode and configuration, prepares record folders, logs into a device through its IPC object
 * and opens a Telnet shell on port 23. Results either land in the shared Global.Instance state (PC
 * IP, fixed device IP, unit count, BOM, test flags) or come back as tuples whose first item tells
 * whether the operator confirmed. The two settings dialogs read earlier answers from a local data
 * table keyed with MagnetID before showing, and store them again on confirmation, so the last
 * confirmed choices become the next defaults.
 */
using CommonModuleCustomTool.Plugin.VideoStudio.TestUnits;
using Torrolor.LANVATRA.Frame.BusinessLogic;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.WPF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace CommonModuleCustomTool.Plugin.VideoStudio.Functions
{
    /// <summary>
    /// 上层测试业务功能功能，通过调用各层级的功能拼装而成的各类功能方法
    /// </summary>
    public class FunctionHelper : Singleton<FunctionHelper>
    {
        #region 变量
        /// <summary>
        /// Shared between SettingDialog and FixedIpTestEnableChanged. SettingDialog replaces it on
        /// every call before subscribing the handler, so the handler always reads the dialog
        /// currently on screen rather than this initial empty instance.
        /// </summary>
        private CommonInputDialog commonInputDialog = new CommonInputDialog("", "系统配置");

        /// <summary>
        /// 卡号标识
        /// </summary>
        private string MagnetID
        {
            // Read from Global on every access, so the local data keys built from it follow the
            // current card identity.
            get { return Global.Instance.MagnetID; }
        }

        #endregion

        #region 测试相关
    
        /// <summary>
        /// 读取测试建项
        /// </summary>
        /// <returns></returns>
        public bool ReadTestItems()
        {
            #region 机器的测试项
            // Template list of three units (barcode check, combined test, factory reset). It is
            // built once per call and copied into every unit below. The order of the Add calls is
            // the order each unit receives them.
            List<VideoPlayerBaseTestUnit> pcTest = new List<VideoPlayerBaseTestUnit>();
            //条码校验
            pcTest.Add(new TestUnit_IPC_VideoPlayer_SN("条码校验", new System.Collections.ObjectModel.ObservableCollection<KeyValueModel>() { new KeyValueModel("", "") }, false));
            //综合测试项
            pcTest.Add(new TestUnit_IPC_VideoPlayer_Common("综合测试", new System.Collections.ObjectModel.ObservableCollection<KeyValueModel>() { new KeyValueModel("", "") }, false));
            //恢复出厂
            pcTest.Add(new TestUnit_IPC_VideoPlayer_FactoryReset("恢复出厂", new System.Collections.ObjectModel.ObservableCollection<KeyValueModel>() { new KeyValueModel("", "") }, false));


            #endregion

            #region 把各个板子的机器测试项加到测试环境
            for (int i = 0; i < Global.Instance.UUTNumber; i++)
            {
                // Empties every unit's test list before anything is registered, so calling this
                // method again does not pile up duplicate items.
                Global.Instance.VideoControlModelList[i].ClearTestUnits();
            }
            //测试对象
            for (int i = 0; i < Global.Instance.UUTNumber; i++)
            {
                // Each unit's list is emptied again right before its items are added, so the unit
                // starts from an empty list.
                Global.Instance.VideoControlModelList[i].ClearTestUnits();
                //机器测试项
                foreach (VideoPlayerBaseTestUnit testItem in pcTest)
                {
                    // Each unit gets the object returned by Clone, not the template itself. Index
                    // is then set to the unit number, e.g. with UUTNumber 2 the three items on the
                    // first unit get Index 0 and those on the second get Index 1.
                    VideoPlayerBaseTestUnit bsItem = testItem.Clone();
                    bsItem.Index = i;
                    Global.Instance.VideoControlModelList[i].AddTestUnit(bsItem);
                }
            }
            #endregion

            // No step reports failure, so the result is true whenever no exception escapes.
            return true;
        }

        /// <summary>
        /// Sends one line to the run output of the current MagnetID. The text is prefixed with the
        /// local time, e.g. "14:05:09:" followed by msg. isError selects red text, and otherwise no
        /// colour is set.
        /// </summary>
        private void Output2Run(string msg, bool isError = false)
        {
            AtsOutputModel m = new AtsOutputModel();
            m.Message = DateTime.Now.ToString("HH:mm:ss") + ":" + msg;
            m.OutputColor = isError ? Torrolor.LANVATRA.Frame.Models.OutputColorType.REDCOLOR : Torrolor.LANVATRA.Frame.Models.OutputColorType.NullOutputColor;
            Singleton<MessengerHelper>.Instance.OutputToRun(MagnetID, m);
        }

        /// <summary>
        /// 测试工程初始化，选择场景、设备类型和测试模式
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string, string, string> TestTypeSelectDialog()
        {
            // Three cascading combo boxes. Only the scene list is filled up front. The device type
            // and test mode lists start with just the "==请选择==" placeholder and are rebuilt by the
            // selection handler below.
            CommonInputDialog inputDialog = new CommonInputDialog("测试工程初始化", "请选择场景、设备类型和测试模式");
            //使用默认值
            inputDialog.UseDefaultValueButton("TestTypeSelectDialog");
            //初始化控件
            List<CommonInputWindowModel> inputControlList = new List<CommonInputWindowModel>()
            {
                new CommonInputWindowModel("场景", CommonInputWindowControlType.ComboBox, "==请选择==",
                    new List<string>() {"==请选择==","模组调焦","功能测试"}, true),
                new CommonInputWindowModel("设备类型", CommonInputWindowControlType.ComboBox, "==请选择==",
                    new List<string>(){"==请选择=="}, true),
                new CommonInputWindowModel("测试模式", CommonInputWindowControlType.ComboBox, "==请选择==",
                    new List<string>(){"==请选择=="}, true)
               
            };

            //选中设备型号
            inputDialog.ComboBoxSelectedItemChanged += (sender, e) =>
              {

                  // The handler edits item collections bound to the dialog's controls, so the work
                  // is marshalled onto the WPF dispatcher thread.
                  this.WPFDispatcherInvoke(() =>
                  {
                      // Changing the scene resets the device type to the placeholder and rebuilds
                      // its options. Without this, a device chosen for the previous scene could
                      // remain selected.
                      if (e.Value.Item1.Equals("场景"))
                      {
                          //找到相关控件
                          var ctrl_device = inputControlList.Where(x => x.Key.Equals("设备类型")).FirstOrDefault();
                          // The edits go to the dialog's ResultList entry for "设备类型", the
                          // collection the dialog shows after InitSource, not to the input model
                          // list.
                          var ret_device = inputDialog.ResultList.Where(x => x.Key.Equals("设备类型")).FirstOrDefault();
                          ret_device.Value = "==请选择==";
                          var items = ret_device.Items;
                          // Iterates over a ToList snapshot because items are removed from the
                          // same collection. Removing while enumerating the live collection would
                          // throw. The placeholder is kept as the only remaining entry.
                          foreach (var item in ret_device.Items.ToList())
                          {
                              if (!item.Equals("==请选择=="))
                              {
                                  items.Remove(item);
                              }
                          }

                          //根据选择的模式确定设备
                          switch (e.Value.Item2)
                          {
                              // Scene-to-device mapping: "模组调焦" yields only "不涉及", "功能测试" yields
                              // "软光敏" and "硬光敏", and any other value such as the placeholder
                              // leaves just the placeholder.
                              case "模组调焦":
                                  items.Add("不涉及");
                                  break;
                              case "功能测试":
                                  items.Add("软光敏");
                                  items.Add("硬光敏");
                                  break;
                              default:
                                  break;
                          }
                      }

                      // Changing the device type likewise resets the test mode to the placeholder
                      // and clears every option except the placeholder before refilling.
                      if (e.Value.Item1.Equals("设备类型"))
                      {
                          var ctrl_testmodel = inputControlList.Where(x => x.Key.Equals("测试模式")).FirstOrDefault();
                          var ret_testmodel = inputDialog.ResultList.Where(x => x.Key.Equals("测试模式")).FirstOrDefault();
                          ret_testmodel.Value = "==请选择==";
                          var items = ret_testmodel.Items;
                          foreach (var item in ret_testmodel.Items.ToList())
                          {
                              if (!item.Equals("==请选择=="))
                              {
                                  items.Remove(item);
                              }
                          }

                          // Device-to-mode mapping: "硬光敏" and "不涉及" each offer only "不涉及", while
                          // "软光敏" offers the software-forced and the manually triggered ICR and
                          // infrared options.
                          switch (e.Value.Item2)
                          {
                              case "硬光敏":
                                  items.Add("不涉及");
                                  break;
                              case "软光敏":
                                  items.Add("软件强制切换ICR和开启红外灯");
                                  items.Add("人工触发设备切换ICR和开启红外灯");
                                  break;
                              case "不涉及":
                                  items.Add("不涉及");
                                  break;
                              default:
                                  break;
                          }
                      }
                  });
              };

            //校验
            inputDialog.BeforeBtnOK = (inputList) =>
            {
                // Runs before the OK button closes the dialog. Every entry is checked, not only
                // the first bad one, so all unfilled fields get marked, and OK succeeds only when
                // none is still at the placeholder or empty.
                bool isSuccess = true;

                foreach (var item in inputList)
                {
                    // The Equals call runs before IsNullOrEmpty, so a null Value would throw here
                    // rather than be flagged.
                    if (item.Value.Equals("==请选择==") || string.IsNullOrEmpty(item.Value))
                    {
                        item.Result = false;
                        isSuccess = false;
                    }
                }
                return isSuccess;
            };

            // InitSource must come before ShowDialog so the dialog has its controls and
            // ResultList. ShowDialog returns a nullable bool, and only an explicit true counts as
            // confirmed.
            inputDialog.InitSource(inputControlList, false);
            var ret = inputDialog.ShowDialog();

            if (ret == true)
            {
                // Each value is trimmed and upper-cased. This changes only Latin letters, so
                // Chinese option text comes back as shown, e.g. (true, "功能测试", "软光敏", "不涉及").
                string testScenario = inputDialog.ResultList.Where(x => x.Key.Equals("场景")).FirstOrDefault().Value.Trim().ToUpper();
                string development = inputDialog.ResultList.Where(x => x.Key.Equals("设备类型")).FirstOrDefault().Value.Trim().ToUpper();
                string testModel = inputDialog.ResultList.Where(x => x.Key.Equals("测试模式")).FirstOrDefault().Value.Trim().ToUpper();


                return new Tuple<bool, string, string, string>(true, testScenario, development, testModel);

            }
            else
            {
                // Cancel or close yields false with all three strings null, so callers must check
                // Item1 before using the rest.
                return new Tuple<bool, string, string, string>(false, null, null, null);
            }
        }

        /// <summary>
        /// 系统初始化，选择红外灯和ICR
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string, string> TestItemSelectDialog()
        {
            // Two yes/no combo boxes with an empty default and no BeforeBtnOK check. Item2 of the
            // result carries the infrared lamp answer ("红外灯") and Item3 the ICR answer, despite
            // the variable names testYes and testNo.
            CommonInputDialog inputDialog = new CommonInputDialog("系统初始化", "请选择信息");
            //使用默认值
            inputDialog.UseDefaultValueButton("TestItemSelectDialog");
            //初始化控件
            List<CommonInputWindowModel> inputControlList = new List<CommonInputWindowModel>()
            {
                new CommonInputWindowModel("红外灯", CommonInputWindowControlType.ComboBox, string.Empty,
                    new List<string>() {"是","否"}, true),
                new CommonInputWindowModel("ICR", CommonInputWindowControlType.ComboBox, string.Empty,
                    new List<string>(){"是","否"}, true)

            };

            inputDialog.InitSource(inputControlList, false);
            var ret = inputDialog.ShowDialog();

            if (ret == true)
            {
                string testYes = inputDialog.ResultList.Where(x => x.Key.Equals("红外灯")).FirstOrDefault().Value.Trim().ToUpper();
                string testNo = inputDialog.ResultList.Where(x => x.Key.Equals("ICR")).FirstOrDefault().Value.Trim().ToUpper();
                return new Tuple<bool, string, string>(true, testYes, testNo);
            }
            else
            {
                return new Tuple<bool, string, string>(false, null, null);
            }
        }

        /// <summary>
        /// 条码录入
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, string> BarcodeInputDialog(string regex)
        {
            // A single required text field validated against the caller's regex. On OK the value
            // is trimmed and upper-cased, e.g. " ab12 " becomes "AB12". On cancel Item2 is null.
            CommonInputDialog inputDialog = new CommonInputDialog("条码录入", "请录入条码");
            //初始化控件
            List<CommonInputWindowModel> inputControlList = new List<CommonInputWindowModel>()
            {
                new CommonInputWindowModel("条码", CommonInputWindowControlType.Text, string.Empty,
                    regex, true)
              
            };

            inputDialog.InitSource(inputControlList, false);
            var ret = inputDialog.ShowDialog();

            if (ret == true)
            {
                string barcode = string.Empty;
                barcode = inputDialog.ResultList.Where(x => x.Key.Equals("条码")).FirstOrDefault().Value.Trim().ToUpper();
                return new Tuple<bool, string>(true, barcode);
            }
            else
            {
                return new Tuple<bool, string>(false, null);
            }
        }

        #region 检查目录

        /// <summary>
        /// 检查录入目录
        /// </summary>
        public void CheckImaTestStudioRecordDirectory()
        {
            // Creates a fixed root on drive D, then a folder named after TPSName with Environment,
            // Record and UploadErrorPath beneath it. Each level is checked in parent-to-child
            // order, and existing folders are left untouched.
            string recordDir = "D:\\ImaTestStudioRecord";
            //检查整个目录
            if (!Directory.Exists(recordDir))
            {
                Directory.CreateDirectory(recordDir);
            }
            //检查测试工程目录
            if (!Directory.Exists(recordDir + "\\" + Global.Instance.TPSName))
            {
                // Directory.CreateDirectory also creates any missing parents and does nothing when
                // the folder already exists, so the Exists checks only skip redundant calls.
                Directory.CreateDirectory(recordDir + "\\" + Global.Instance.TPSName);
            }
            //检查场景目录
            if (!Directory.Exists(recordDir + "\\" + Global.Instance.TPSName + "\\Environment"))
            {
                Directory.CreateDirectory(recordDir + "\\" + Global.Instance.TPSName + "\\Environment");
            }
            //检查记录目录
            if (!Directory.Exists(recordDir + "\\" + Global.Instance.TPSName + "\\Record"))
            {
                Directory.CreateDirectory(recordDir + "\\" + Global.Instance.TPSName + "\\Record");
            }
            //检查错误路径
            if (!Directory.Exists(recordDir + "\\" + Global.Instance.TPSName + "\\UploadErrorPath"))
            {
                Directory.CreateDirectory(recordDir + "\\" + Global.Instance.TPSName + "\\UploadErrorPath");
            }
        }
        #endregion

       /// <summary>
       /// 登录板卡
       /// </summary>
       /// <param name="testBoard"></param>
       /// <returns></returns>
        public bool Login(CBoard testBoard, string webUserName, string webUserPwd)
        {
            // Blocks on the login task through Result. On failure Logout is called so a half-open
            // session is not left on the board, and false is returned.
            if (!testBoard.IPC.Login(testBoard.IPAddress, webUserName, webUserPwd).Result)
            {
                testBoard.IPC.Logout();

                return false;
            }

            return true;
        }

        /// <summary>
        /// 通过SDK开启Telnet连接
        /// </summary>
        /// <param name="TestBoard"></param>
        /// <param name="strTestIP"></param>
        public void SDKEnableTelnet(CBoard TestBoard,string strIPCWebUsername,string strIPCWebPassword, string strTestIP)
        {
            // Turns on Telnet through the device SDK. It first loads the access policy and, only
            // if one came back, writes it back with FriendlyPassword enabled and MacBind disabled,
            // then enables Telnet and logs the web session out only when that succeeds. Every
            // exception is discarded, so the caller gets no result, and a failure only shows up
            // later when TelnetUUT cannot connect.
            try
            {
                //开启Telnet前修改访问策略参数
                ResultModel<Torrolor.LANVATRA.DeviceCommunication.Model.AccessPolicy> policyResultChange = TestBoard.IPC.GetAccessPolicy();
                if (policyResultChange.Data != null)
                {
                    Torrolor.LANVATRA.DeviceCommunication.Model.AccessPolicy changePolicy = policyResultChange.Data;
                    // Enable is set as an integer flag, 1 for on and 0 for off, on the policy
                    // object that is written back whole.
                    changePolicy.FriendlyPassword.Enable = 1;
                    changePolicy.MacBind.Enable = 0;
                    TestBoard.IPC.SetAccessPolicy(changePolicy);
                }
                //开启telnet连接
                if (TestBoard.IPC.SetTelnetConfig(true).Result)
                {
                    //web页面登出
                    TestBoard.IPC.Logout();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 连接远程设备
        /// </summary>
        /// <param name="testBoard"></param>
        /// <returns></returns>
        public bool TelnetUUT(CBoard TestBoard, string UUTID, string ip= "192.168.1.12")
        {
           
            #region 连接
            string recv = string.Empty;
            string recvt = string.Empty;

            //释放telnet连接
            if (TestBoard.m_TelnetPort != null)
            {
                // Any earlier Telnet port on this board is closed and cleared, so every call
                // starts a fresh connection.
                TestBoard.m_TelnetPort.Close();
                TestBoard.m_TelnetPort = null;
            }

            try
            {
                // Up to iLoopTestNum connection attempts, one second apart. Only an exception
                // causes a retry. A non-zero InitializePort result ends the method at once with
                // false. If iLoopTestNum is 0, no attempt is made, m_TelnetPort stays null, and
                // the SendCmd below throws into the outer catch, giving false.
                for (int connCount = 0; connCount < Global.Instance.iLoopTestNum; connCount++)
                {
                    try
                    {
                        //创建telnet连接
                        Application.Current.Dispatcher.Invoke(() => { TestBoard.m_TelnetPort = Global.Instance.atsOutputControl.CreateTelnel(ip, 23, "Telnet" + UUTID); });
                        //初始化telnet连接
                        if (TestBoard.m_TelnetPort.InitializePort() != 0)
                        {
                            // Non-zero from InitializePort means the port could not be opened, and
                            // no further attempt is made.
                            return false;
                        }
                        // Pushes the counter past the limit and breaks, so the sleep and the
                        // last-attempt check are skipped after a successful connect.
                        connCount = Global.Instance.iLoopTestNum + 1;
                        
                        break;
                    }
                    catch
                    {
                    }

                    // Reached only after an exception. With iLoopTestNum 3, attempts 0 and 1 are
                    // each followed by a one-second sleep, and a failure on attempt 2 returns
                    // false.
                    if (connCount == Global.Instance.iLoopTestNum - 1)
                    {
                        return false;
                    }

                    //休息1秒，尝试下一次连接
                    Thread.Sleep(1000);
                }
     

                //需要回车数次才出登陆提示
                Thread.Sleep(100);
                // Sends bare carriage returns with a zero timeout to nudge the device into
                // printing its login prompt.
                TestBoard.m_TelnetPort.SendCmd("\r\r", new TimeSpan(0));

                //捕获"login"
                if (-1 == TestBoard.m_TelnetPort.SendAndReceive("\r",
                    "login:", out recv, new TimeSpan(0, 0, 5), new TimeSpan(0), "warm backup"))
                {
                    // SendAndReceive returned -1 because "login:" did not appear within five
                    // seconds.
                    return false;
                }
            }
            catch
            {
                return false;
            }

      
            //发送用户名
            TestBoard.m_TelnetPort.SendAndReceive("root\r", "word:", out recv,
                new TimeSpan(0, 0, 10), new TimeSpan(0), "warm backup");
            // The results of the user-name and password exchanges are not checked. A true result
            // means the login prompt was reached and both lines were sent, with 200 ms pauses
            // between the steps.
            Thread.Sleep(200);

            // The wait text is "oot", which is part of a root shell prompt, with a ten-second
            // limit.
            TestBoard.m_TelnetPort.SendAndReceive("<ROOT_PASSWORD>\r", "oot", out recv,
                new TimeSpan(0, 0, 10), new TimeSpan(0), "warm backup");
            Thread.Sleep(200);
            
            #endregion

            return true;
        }
        #endregion

        #region 系统配置
        /// <summary>
        /// 系统设置
        /// </summary>
        public Tuple<bool, string> SettingDialog()
        {
            try
            {
                // The cache key appends MagnetID, so each card keeps its own remembered settings
                // in the shared table.
                string table = "CMGodData";
                string key = "SettingDialog" + MagnetID;

                string rex = @"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$";
                // Defaults are written into Global on every call before the cached values override
                // them. UUTNumber is always set to 2 here, whatever was cached.
                Global.Instance.PCIP = "192.168.1.2";
                Global.Instance.DevIP_Fixed = string.Empty;
                Global.Instance.UUTNumber = 2;
                //如果本地缓存中已经存在数据，那么显示出来，上次选择了什么，现在就是默认的了
                if (LocalDataManager.CheckLocalData(table, key))
                {
                    // Each remembered key is applied only if present, so a cache missing an entry
                    // leaves that default in place.
                    List<CommonInputResult> searchResultList = LocalDataManager.FetchData<List<CommonInputResult>>(table, key);
                    {
                        var result = searchResultList.Where(x => x.Key.Equals("计算机IP")).FirstOrDefault();
                        if (result != null)
                        {
                            Global.Instance.PCIP = result.Value;
                        }
                    }
                    {
                        var result = searchResultList.Where(x => x.Key.Equals("固定IP地址")).FirstOrDefault();
                        if (result != null)
                        {
                            Global.Instance.DevIP_Fixed = result.Value;
                        }
                    }
                    {
                        var result = searchResultList.Where(x => x.Key.Equals("BOM编码")).FirstOrDefault();
                        if (result != null)
                        {
                            Global.Instance.SysInfoModel.Bom = result.Value;
                        }
                    }
                }

                // The new dialog is assigned to the field, not a local, because
                // FixedIpTestEnableChanged looks up its results through that field.
                commonInputDialog = new CommonInputDialog("", "系统配置");

                //初始化控件
                List<CommonInputWindowModel> inputControlList = new List<CommonInputWindowModel>()
                {
                    //计算机地址
                    new CommonInputWindowModel("计算机IP", CommonInputWindowControlType.ComboBox, Global.Instance.PCIP,
                        GetLocalIp(), true),


                    //固定设备启用
                    new CommonInputWindowModel("固定IP测试", CommonInputWindowControlType.CheckBox, "", string.Empty, false),
                    //设备地址
                    new CommonInputWindowModel("固定IP地址", CommonInputWindowControlType.Text, Global.Instance.DevIP_Fixed, string.Empty, false),
                    //条码校验项比对的BOM编码
                    new CommonInputWindowModel("BOM编码", CommonInputWindowControlType.Text, Global.Instance.SysInfoModel.Bom ?? string.Empty, string.Empty, true),

                };
                // The checkbox state and the address column's visibility follow whether a fixed IP
                // was loaded. Indexes 1 and 2 depend on the order of inputControlList above.
                if (string.IsNullOrEmpty(Global.Instance.DevIP_Fixed))
                {
                    inputControlList[1].IsChecked = false;
                    inputControlList[2].ColumnVisibility = Visibility.Collapsed;
                }
                else
                {
                    inputControlList[1].IsChecked = true;
                    inputControlList[2].ColumnVisibility = Visibility.Visible;
                }


                // ResultList is populated by InitSource, so the subscription loop must come after
                // it. With an empty ResultList nothing would be wired.
                commonInputDialog.InitSource(inputControlList, true);

                //监测是否启用固定IP测试
                foreach (var item in commonInputDialog.ResultList)
                {
                    if (item.Key.Equals("固定IP测试"))
                    {
                        // PropertyChanged fires for any property change on the checkbox entry, not
                        // only IsChecked, so the handler re-applies its show/hide logic each time.
                        item.PropertyChanged += FixedIpTestEnableChanged;
                    }
                }

                //校验
                commonInputDialog.BeforeBtnOK = (inputList) =>
                {
                    bool isSuccess = true;
                    // Looks entries up in the dialog's ResultList by key. Any missing entry fails
                    // validation without a message.
                    var ret_computerIp = commonInputDialog.ResultList.Where(x => x.Key.Equals("计算机IP")).FirstOrDefault();
                    var ret_fixedIpFlag = commonInputDialog.ResultList.Where(x => x.Key.Equals("固定IP测试")).FirstOrDefault();
                    var ret_fixedIp = commonInputDialog.ResultList.Where(x => x.Key.Equals("固定IP地址")).FirstOrDefault();

                    if (ret_computerIp == null || ret_fixedIp == null || ret_fixedIpFlag == null)
                    {
                        isSuccess = false;
                        return isSuccess;
                    }

                    // Address checks run only when fixed-IP testing is ticked. Otherwise the fixed
                    // address is ignored.
                    if (ret_fixedIpFlag.IsChecked)
                    {
                        //校验设备IP格式的合法性
                        string devIp = ret_fixedIp.Value;
                        // A bad format shows an error and keeps the dialog open, and the later
                        // checks are skipped.
                        var regex = new System.Text.RegularExpressions.Regex(rex);
                        if (!regex.Match(devIp).Success)
                        {
                            MessageLightDialog.ShowError("请输入正确格式的设备IP地址！", "提示");
                            isSuccess = false;
                            return isSuccess;
                        }

                        //校验计算机IP和设备IP是否在一个网段
                        string tmpDevIp = ret_computerIp.Value.Substring(0, ret_computerIp.Value.LastIndexOf(".") + 1);
                        if (!devIp.StartsWith(tmpDevIp))
                        {
                            MessageLightDialog.ShowError("设备IP与计算机IP不在同一网段！", "提示");
                            isSuccess = false;
                            return isSuccess;
                        }

                        //设备IP与计算机IP不能相同
                        if (devIp.Equals(ret_computerIp.Value))
                        {
                            // A device address equal to the computer's own address is rejected,
                            // even though it shares the subnet.
                            MessageLightDialog.ShowError("设备IP与计算机IP相同！", "提示");
                            isSuccess = false;
                            return isSuccess;
                        }
                    }
                    return isSuccess;
                };
                var ret = commonInputDialog.ShowDialog();
                if (ret != true)
                {
                    return new Tuple<bool, string>(false, "用户取消系统配置");
                }
                else
                {
                    //记住本次输入的结果
                    LocalDataManager.StoreData(table, key, commonInputDialog.ResultList);
                    // The whole ResultList is stored, including the checkbox entry. The next load
                    // reads back only the computer IP, fixed IP and BOM keys.
                    return new Tuple<bool, string>(true, string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the local data store, is returned as text with
                // false instead of being thrown.
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }

        /// <summary>
        /// 固定IP启用条件改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FixedIpTestEnableChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //固定IP正则
            string rex = @"^((25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))\.){3}(25[0-5]|2[0-4]\d|((1\d{2})|([1-9]?\d)))$";
            //是否启用固定设备测试
            var computerIpResult = commonInputDialog.ResultList.Where(x => x.Key.Equals("计算机IP")).FirstOrDefault();
            // The three entries are found by key in the field's current dialog. Only the checkbox
            // and address entries are null-checked before use.
            var fixedEnableResult = commonInputDialog.ResultList.Where(x => x.Key.Equals("固定IP测试")).FirstOrDefault();
            var fixedIpAddrResult = commonInputDialog.ResultList.Where(x => x.Key.Equals("固定IP地址")).FirstOrDefault();

            if (fixedEnableResult == null || fixedIpAddrResult == null)
            {
                return;
            }

            if (fixedEnableResult.IsChecked)
            {
                //按计算机IP的网段给设备IP默认值
                if (!string.IsNullOrEmpty(computerIpResult.Value))
                {
                    var tmpFixedIp = computerIpResult.Value.Substring(0, computerIpResult.Value.LastIndexOf(".") + 1);
                    fixedIpAddrResult.Value = tmpFixedIp;
                }
                //显示
                fixedIpAddrResult.ColumnVisibility = Visibility.Visible;
                // While shown, the address is required and must match the IPv4 pattern.
                fixedIpAddrResult.RegexStr = rex;
                fixedIpAddrResult.NotNull = true;
            }
            else
            {
                //隐藏
                fixedIpAddrResult.ColumnVisibility = Visibility.Collapsed;
                // When hidden, the pattern and the requirement are dropped and the value is
                // cleared. The stored settings then hold an empty fixed IP, and the next
                // SettingDialog starts with the box unticked.
                fixedIpAddrResult.RegexStr = string.Empty;
                fixedIpAddrResult.NotNull = false;
                fixedIpAddrResult.Value = string.Empty;
            }
        }

        /// <summary>
        /// 获取PC本地IP
        /// </summary>
        public List<string> GetLocalIp()
        {
            // Lists the IPv4 addresses of this PC's Ethernet adapters for the computer IP combo
            // box. The list is empty when none qualify, and it keeps the order of enumeration.
            var tmpIpList = new List<string>();
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Wireless, loopback and other interface types are skipped.
                if (ni.NetworkInterfaceType != NetworkInterfaceType.Ethernet)
                {
                    continue;
                }

                foreach (var ip4 in ni.GetIPProperties().UnicastAddresses)
                {
                    if (ip4.Address.AddressFamily == AddressFamily.InterNetwork && ip4.SuffixOrigin != SuffixOrigin.LinkLayerAddress && ip4.Address.ToString().Length <= 15)
                    {
                        tmpIpList.Add(ip4.Address.ToString());
                    }
                }
            }
            return tmpIpList;
        }
        #endregion

        #region 测试配置

        /// <summary>
        /// 测试配置
        /// </summary>
        public Tuple<bool, string> TestUnitSettingDialog()
        {
            try
            {
                // Uses the same table as SettingDialog with a different key prefix, again suffixed
                // by MagnetID.
                string table = "CMGodData";
                string key = "TestUnitSettingDialog" + MagnetID;

                // Flags are loaded from the cache before the dialog so they serve as its initial
                // checkbox states.
                if (LocalDataManager.CheckLocalData(table, key))
                {
                    List<CommonInputResult> resultList = LocalDataManager.FetchData<List<CommonInputResult>>(table, key);
                    {
                        var result = resultList.Where(x => x.Key.Equals("ICR切换")).FirstOrDefault();
                        if (result != null)
                        {
                            try
                            {
                                // Convert.ToBoolean accepts "True"/"False" in any letter case and
                                // returns false for null. Other text throws, and the flag then
                                // falls back to false.
                                Global.Instance.IsTestICR = Convert.ToBoolean(result.Value);
                            }
                            catch
                            {
                                Global.Instance.IsTestICR = false;
                            }
                        }
                    }
                    {
                        var result = resultList.Where(x => x.Key.Equals("WiFi测试")).FirstOrDefault();
                        if (result != null)
                        {
                            try
                            {
                                Global.Instance.IsTestWiFi = Convert.ToBoolean(result.Value);
                            }
                            catch
                            {
                                Global.Instance.IsTestWiFi = false;
                            }
                        }
                    }
                    {
                        var result = resultList.Where(x => x.Key.Equals("云台控制")).FirstOrDefault();
                        if (result != null)
                        {
                            try
                            {
                                Global.Instance.IsTestPTZ = Convert.ToBoolean(result.Value);
                            }
                            catch
                            {
                                Global.Instance.IsTestPTZ = false;
                            }
                        }
                    }
                }

                // This local dialog hides the field of the same name, so FixedIpTestEnableChanged
                // is not involved here.
                CommonInputDialog commonInputDialog = new CommonInputDialog("", "测试项配置");

                //初始化控件
                List<CommonInputWindowModel> inputControlList = new List<CommonInputWindowModel>()
                {
                        new CommonInputWindowModel("ICR切换", CommonInputWindowControlType.CheckBox, Global.Instance.IsTestICR),
                        new CommonInputWindowModel("WiFi测试", CommonInputWindowControlType.CheckBox, Global.Instance.IsTestWiFi),
                        new CommonInputWindowModel("云台控制", CommonInputWindowControlType.CheckBox, Global.Instance.IsTestPTZ),
                };

                // The third constructor argument is the initial checked state of each checkbox.
                commonInputDialog.InitSource(inputControlList, true);
                var ret = commonInputDialog.ShowDialog();
                if (ret == true)
                {
                    // The Global flags are updated only on OK. On cancel they keep the values
                    // loaded from the cache.
                    Global.Instance.IsTestICR = commonInputDialog.ResultList.Where(x => x.Key.Equals("ICR切换")).FirstOrDefault().IsChecked;
                    Global.Instance.IsTestWiFi = commonInputDialog.ResultList.Where(x => x.Key.Equals("WiFi测试")).FirstOrDefault().IsChecked;
                    Global.Instance.IsTestPTZ = commonInputDialog.ResultList.Where(x => x.Key.Equals("云台控制")).FirstOrDefault().IsChecked;
                   //记忆当前选项
                    List<CommonInputResult> rememberResultList = new List<CommonInputResult>();
                    // Values are saved as bool.ToString, i.e. "True" or "False", which
                    // Convert.ToBoolean reads back on the next call.
                    rememberResultList.Add(new CommonInputResult() { Key = "ICR切换", Value = Global.Instance.IsTestICR.ToString() });
                    rememberResultList.Add(new CommonInputResult() { Key = "WiFi测试", Value = Global.Instance.IsTestWiFi.ToString() });
                    rememberResultList.Add(new CommonInputResult() { Key = "云台控制", Value = Global.Instance.IsTestPTZ.ToString() });
                    LocalDataManager.StoreData(table, key, rememberResultList);
                }
                // Returns true whether the operator confirmed or cancelled. Only an exception
                // yields false.
                return new Tuple<bool, string>(true, string.Empty);

            }
            catch (Exception ex)
            {
                return new Tuple<bool, string>(false, ex.ToString());
            }
        }
        #endregion
    }
}
