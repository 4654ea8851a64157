/*
 * Builds the test button panel for one plugin instance and handles label printing.
 * TestUnitControlInit fills GlobalInstance.TestBusinessList with one TestBusiness per button and
 * sets each button's default text. It also subscribes to the messenger channels MagnetID +
 * "TestUnitControlReNew" and MagnetID + "AutoPrintLabel". PrintCommand finds the template path in
 * the local data cache and loads a LabelInfo from that JSON file into the shared labelInfo field.
 * It then prints through a PrintDocument whose PrintPage handler draws that labelInfo with
 * LabelHelper. The context menu handlers switch single tests on or off, and re-enabling a test
 * puts it back into GlobalInstance.TestSequence if it is missing.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using Microsoft.Win32;
using Torrolor.LANVATRA.Frame.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace CommonModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// TestUnitControl.xaml 的交互逻辑
    /// </summary>
    public partial class TestUnitControl : UserControl
    {
        /// <summary>
        /// Key for the InjectHelper lookups below. TestUnitControlInit sets it, and it must be set
        /// before those properties are read.
        /// </summary>
        public string MagnetID { get; set; }
        public FunctionHelper FunctionHelperInstance { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<FunctionHelper>(MagnetID); } }
        public GlobalUnit GlobalFunction { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<GlobalUnit>(MagnetID); } }
        public Functions.Global GlobalInstance { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<Functions.Global>(MagnetID); } }
        public LabelHelper LabelHelperInstance { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<LabelHelper>(MagnetID); } }

        /// <summary>
        /// Shared between PrintCommand, which replaces it on each print, and
        /// Printdocument_PrintPage, which draws it.
        /// </summary>
        private Model.LabelInfo labelInfo = new Model.LabelInfo();

        private PrintDocument printdocument = null;

        /// <summary>
        /// The list is cleared first, so calling this again rebuilds the tests instead of adding a
        /// second copy of each one.
        /// </summary>
        public void TestUnitControlInit(string magnetID)
        {
            this.MagnetID = magnetID;
            this.printdocument = new PrintDocument();
            GlobalInstance.TestBusinessList.Clear();
            //根据设备型号进行不同测试项的实例化
            //添加通用测试项
            TestBusiness MicTestInstance = new TestBusiness(magnetID, this.MicTest,
                  "Mic开启(W)", "Mic关闭(W)", "MIC测试");
            // Each test goes into the list in the order of these Add calls. The context menu
            // handlers and TestUnitControlReNew later go through this list.
            GlobalInstance.TestBusinessList.Add(MicTestInstance);

            TestBusiness SpeakerTestInstance = new TestBusiness(magnetID, this.SpeakerTest,
                "语音对讲开启(Q)", "语音对讲关闭(Q)", "语音对讲");
            GlobalInstance.TestBusinessList.Add(SpeakerTestInstance);

            TestBusiness WhiteLightTestInstance = new TestBusiness(magnetID, this.WhiteLightTest,
                "白光灯开启(Y)", "白光灯关闭(Y)", "白光灯测试");
            GlobalInstance.TestBusinessList.Add(WhiteLightTestInstance);

            TestBusiness IRLedTestInstance = new TestBusiness(magnetID, this.IRLedTest,
                "红外灯开启(A)", "红外灯关闭(A)", "红外灯测试");
            GlobalInstance.TestBusinessList.Add(IRLedTestInstance);

            TestBusiness IRCutDayTestInstance = new TestBusiness(magnetID, this.IRCutDayTest,
                "IRCut白天测试(S)", "IRCut白天测试(S)", "IRCut白天测试");
            GlobalInstance.TestBusinessList.Add(IRCutDayTestInstance);

            TestBusiness IRCutNightTestInstance = new TestBusiness(magnetID, this.IRCutNightTest,
                "IRCut夜晚测试(D)", "IRCut夜晚测试(D)", "IRCut夜晚测试");
            GlobalInstance.TestBusinessList.Add(IRCutNightTestInstance);

            TestBusiness FocusNearTestInstance = new TestBusiness(magnetID, this.FocusNear,
                "近聚焦(C)", "近聚焦(C)", "近聚焦测试");
            GlobalInstance.TestBusinessList.Add(FocusNearTestInstance);

            TestBusiness FocusFarTestInstance = new TestBusiness(magnetID, this.FocusFar,
                "远聚焦(V)", "远聚焦(V)", "远聚焦测试");
            GlobalInstance.TestBusinessList.Add(FocusFarTestInstance);

            TestBusiness ZoomInTestInstance = new TestBusiness(magnetID, this.ZoomIn,
                "变倍+(N)", "变倍+(N)", "变倍+测试");
            GlobalInstance.TestBusinessList.Add(ZoomInTestInstance);
            TestBusiness ZoomOutTestInstance = new TestBusiness(magnetID, this.ZoomOut,
                "变倍-(M)", "变倍-(M)", "变倍-测试");
            GlobalInstance.TestBusinessList.Add(ZoomOutTestInstance);

            TestBusiness UpTestInstance = new TestBusiness(magnetID, this.PTZUp,
                "上(↑)", "上(↑)", "云台测试-向上");
            GlobalInstance.TestBusinessList.Add(UpTestInstance);
            TestBusiness DownTestInstance = new TestBusiness(magnetID, this.PTZDown,
                "下(↓)", "下(↓)", "云台测试-向下");
            GlobalInstance.TestBusinessList.Add(DownTestInstance);
            TestBusiness LeftTestInstance = new TestBusiness(magnetID, this.PTZLeft,
                "左(←)", "左(←)", "云台测试-向左");
            GlobalInstance.TestBusinessList.Add(LeftTestInstance);
            TestBusiness RightTestInstance = new TestBusiness(magnetID, this.PTZRight,
                "右(→)", "右(→)", "云台测试-向右");
            GlobalInstance.TestBusinessList.Add(RightTestInstance);

            TestBusiness ClearInfomationTestInstance = new TestBusiness(magnetID, this.ClearInfomation,
                "完全恢复(B)", "完全恢复（B）", "完全恢复");
            GlobalInstance.TestBusinessList.Add(ClearInfomationTestInstance);

            TestBusiness WiFiTestInstance = new TestBusiness(magnetID, this.WiFiTest,
                "WiFi测试(F)", "WiFi测试(F)", "WiFi测试");
            GlobalInstance.TestBusinessList.Add(WiFiTestInstance);

            TestBusiness SDCardTestInstance = new TestBusiness(magnetID, this.SDCardTest,
                "SD卡测试(T)", "SD卡测试(T)", "SD卡测试");
            GlobalInstance.TestBusinessList.Add(SDCardTestInstance);

            // Every button starts with its DefaultName as its text.
            foreach (var item in GlobalInstance.TestBusinessList)
            {
                item.ButtonObj.Content = item.DefaultName;
            }

            // The channel names include MagnetID, so each instance receives only messages sent to
            // its own ID.
            GlobalInstance.CMMessenger.Register<string>(this, MagnetID + "TestUnitControlReNew", TestUnitControlReNew);
            GlobalInstance.CMMessenger.Register<string>(this, MagnetID + "AutoPrintLabel", AutoPrintLabel);
        }

        public TestUnitControl()
        {
            InitializeComponent();

            this.DataContext = this;
        }

        /// <summary>
        /// Only enabled tests are reset. Disabled tests keep whatever state they had.
        /// </summary>
        public void TestUnitControlReNew(string magnetID)
        {
            GlobalInstance.TestFileName = "功能";

            this.WPFDispatcherInvoke(() =>
            {
                foreach (var item in GlobalInstance.TestBusinessList)
                {
                    if (item.EnableFlag)
                    {
                        item.Reset();
                    }
                }
            });
        }

        private string labelTemplatePath = Torrolor.LANVATRA.Frame.Utility.PathConstants.UserDataPath + @"LabelTemplate\";
        public DevExpress.Mvvm.DelegateCommand PrintCommand
        {
            get
            {
                return new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    //从文件中获取标签打印模板地址
                    string labelPath = string.Empty;
                    try
                    {
                        var deviceFileName = "CMGodData";
                        var cacheKeyName = "Form_LabelPrint_" + MagnetID;
                        // The cache key contains MagnetID, so each instance reads its own stored
                        // label settings from the "CMGodData" file.
                        var fetchDataRes =
                        Torrolor.LANVATRA.Frame.DataCache.LocalDataManager.FetchData<List<VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel>>(deviceFileName, cacheKeyName);

                        this.WPFDispatcherInvoke(() =>
                        {
                            // When there is no "LabelTempPath" entry, FirstOrDefault returns null
                            // and ?.Value gives null, which the check below catches.
                            labelPath = fetchDataRes.Where(x => x.Key.Equals("LabelTempPath"))?.FirstOrDefault()?.Value;
                        });

                    }
                    catch (Exception)
                    {
                    }

                    // An exception in the cache read leaves labelPath empty, so a missing entry, a
                    // failed read and a nonexistent file all end here with the same log message
                    // and no print.
                    if (string.IsNullOrEmpty(labelPath) || !File.Exists(labelPath))
                    {
                        Torrolor.LANVATRA.Frame.Utility.Singleton<VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.CommonFunctionHelper>.Instance.Output2Log(MagnetID, "请在<标签配置>中选择标签模板文件", true);
                        return;
                    }

                    // This replaces the shared labelInfo that the PrintPage handler draws.
                    labelInfo = Torrolor.LANVATRA.Frame.Utility.Singleton<Torrolor.LANVATRA.Frame.Utility.Helper.JsonFileHelper>.Instance.LoadModelFromFile<Model.LabelInfo>(labelPath);

                    Torrolor.LANVATRA.Frame.Utility.Singleton<VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.CommonFunctionHelper>.Instance.Output2Log(MagnetID, "打印");

                    // Reports the running step to the test info display on this instance's
                    // channel.
                    GlobalInstance.CMMessenger.Send<string>("正在执行:标签打印", MagnetID + "AppendTestInfo");
                    var controler = GlobalInstance.IPCControler;
                    // Printing happens only while a device controller exists. Otherwise the user
                    // is told that no device is under test.
                    if (controler != null)
                    {
                        this.printdocument = new PrintDocument();
                        int width = Convert.ToInt32(this.labelInfo.LabelWidth);
                        int height = Convert.ToInt32(this.labelInfo.LabelHeight);
                        // System.Drawing paper sizes are in hundredths of an inch, so a LabelWidth
                        // of 400 gives a 4-inch-wide page.
                        this.printdocument.DefaultPageSettings.PaperSize = new PaperSize("Custum", width, height);
                        // A new document is created on each print, so the handler is attached once
                        // per document.
                        this.printdocument.PrintPage += new PrintPageEventHandler(this.Printdocument_PrintPage);
                        System.Windows.Forms.PrintPreviewDialog printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
                        printPreviewDialog.Document = this.printdocument;
                        printdocument.Print();
                        printdocument.Dispose();
                    }
                    else
                    {
                        Torrolor.LANVATRA.Frame.Utility.Singleton<VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.CommonFunctionHelper>.Instance.Output2Log(MagnetID, "未检测到正在测试的设备！", true);
                    }
                },
           () =>
           {
               return true;
           }
           );
            }
        }


        [Obsolete]
        public void Printdocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Draws the labelInfo that PrintCommand loaded just before calling Print.
            LabelHelperInstance.DrawLabelPage(e.Graphics, labelInfo);
        }

        public void AutoPrintLabel(string invalid)
        {

            // The message payload is ignored. An auto-print request goes through the same path as
            // the Print button.
            this.PrintCommand.Execute(null);
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
        }

        private void Disable_Closed(object sender, RoutedEventArgs e)
        {
            // The sender's parent is the ContextMenu, and that menu's placement target is the test
            // button it was opened on.
            Button buttonObj = ContextMenuService.GetPlacementTarget(LogicalTreeHelper.GetParent(sender as MenuItem)) as Button;

            // The test entry is found by matching its button object.
            var item = GlobalInstance.TestBusinessList.Where(x => x.ButtonObj == buttonObj).Select(x => x).SingleOrDefault();
            // Disabling only clears the flag. The test stays in TestSequence.
            item.EnableFlag = false;
        }

        private void Enable_Closed(object sender, RoutedEventArgs e)
        {
            Button buttonObj = ContextMenuService.GetPlacementTarget(LogicalTreeHelper.GetParent(sender as MenuItem)) as Button;

            var item = GlobalInstance.TestBusinessList.Where(x => x.ButtonObj == buttonObj).Select(x => x).SingleOrDefault();
            item.EnableFlag = true;
            // The match is by test name, so a re-enabled test already present in the sequence is
            // not added again.
            var testUnit = GlobalInstance.TestSequence.Where(x => x.Value == item.TestName).Select(x => x).SingleOrDefault();
            if (testUnit == null)
            {
                var unit = new LocalTestUnitModel("", item.TestName, true, false);
                // The unit is inserted before the last entry. With Count 5 it goes at index 4, and
                // with an empty sequence Math.Max keeps the index at 0.
                GlobalInstance.TestSequence.Insert(Math.Max(GlobalInstance.TestSequence.Count - 1, 0), unit);
            }
        }
    }
}
