/*
 * Code-behind for a modal settings dialog where the user picks a login server and a UI language
 * from two radio-button lists. The caller fills LoginServerModels (and may set TestSpeedFunc or
 * BtnOkFunc) before calling Init, while the constructor fills LanguageModels from the language
 * resource folders. Init marks the saved defaults, starts a background latency test that writes
 * each server's Delay, and then builds one grid row per model. OnOk saves the checked server and
 * language before closing with DialogResult true.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Torrolor.LANVATRA.Frame.DataCenter;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.UserControls;
using Torrolor.LANVATRA.Frame.Utility;

namespace Torrolor.LANVATRA.Frame.MainWindow
{
    /// <summary>
    /// LoginSettingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginSettingWindow : System.Windows.Window
    {
        /// <summary>
        /// Optional veto run by OnOk after the choices are saved; returning false keeps the dialog
        /// open, but the saved server and language stay saved.
        /// </summary>
        public System.Func<bool> BtnOkFunc;

        /// <summary>
        /// Optional replacement for TestSpeed; it must return (success, milliseconds text), because
        /// TestNetWorkSpeed appends "ms" to the second item.
        /// </summary>
        public System.Func<LoginServerModel, System.Tuple<bool, string>> TestSpeedFunc;

        public ObservableCollection<LoginServerModel> LoginServerModels = new ObservableCollection<LoginServerModel>();

        public ObservableCollection<LanguageModel> LanguageModels = new ObservableCollection<LanguageModel>();

        public string DefaultServerName = string.Empty;

        public string DefaultLanguage = string.Empty;



        public LoginSettingWindow()
        {
            InitializeComponent();

            // Each subdirectory name under the language resource folder becomes one language
            // entry, in the order GetDirectories returns them; an empty folder leaves the language
            // list empty, and OnOk then refuses to close.
            DirectoryInfo path = new DirectoryInfo(PathConstants.RootPath + @"Torrolor.LANVATRA\Resources\Language");
            DirectoryInfo[] info = path.GetDirectories();
            for (int i = 0; i < info.Length; i++)
            {
                LanguageModels.Add(new LanguageModel()
                {
                    Name = info[i].Name,
                    IsChecked = false
                });
            }
        }

        public void Init()
        {
            // Defaults are marked before the grids are built, so each radio button starts from its
            // model's IsChecked value.
            SelectDefaultValue();
            // The test runs in a background task and is not awaited, so the rows are built while
            // pings are still in progress and each Delay appears as its result arrives.
            TestNetWorkSpeed();
            InitLoginServerGrid();
            InitLanguageGrid();
        }

        /// <summary>
        /// 选中默认内容
        /// </summary>
        public void SelectDefaultValue()
        {
            DefaultServerName = FunctionHelper.LoadDefaultServer();
            // If no server name matches the saved default, nothing is checked and OnOk asks the
            // user to pick one.
            LoginServerModel modelServer = LoginServerModels.Where(x => x.Name.Equals(DefaultServerName)).FirstOrDefault();
            if (modelServer != null)
            {
                modelServer.IsChecked = true;
            }

            DefaultLanguage = FunctionHelper.LoadDefaultLanguage();
            LanguageModel modelLanguage = LanguageModels.Where(x => x.Name.Equals(DefaultLanguage)).FirstOrDefault();
            if (modelLanguage != null)
            {
                modelLanguage.IsChecked = true;
            }
        }

        protected void TestNetWorkSpeed()
        {
            Task.Factory.StartNew(() =>
            {
                // Servers are pinged one after another on the worker thread, so a slow or
                // unreachable server delays the results of the servers after it.
                for (int i = 0; i < LoginServerModels.Count; i++)
                {
                    LoginServerModel tempModel = LoginServerModels[i];

                    var result = TestSpeedFunc == null ? TestSpeed(tempModel) : TestSpeedFunc(tempModel);

                    if (result.Item1)
                    {
                        // For example, a result of (true, "35") is shown as "35ms".
                        tempModel.Delay = string.Format("{0}ms", result.Item2);
                    }
                    else
                    {
                        // 访问失败
                        tempModel.Delay = "不可用";
                    }
                }
            });
        }

        /// <summary>
        /// 测试网速
        /// </summary>
        /// <param name="tempModel"></param>
        /// <returns></returns>
        protected System.Tuple<bool, string> TestSpeed(LoginServerModel tempModel)
        {
            try
            {
                // Any exception is logged and falls through to the failure tuple, so the latency
                // loop never stops on one bad server.
                var result = PingHelper.PingFullTest(tempModel.IPAddress, 200);
                if (result.Status == System.Net.NetworkInformation.IPStatus.Success)
                {
                    bool b1 = true;
                    // RoundtripTime is in milliseconds and is returned as plain digits without a
                    // unit.
                    long time = result.RoundtripTime;
                    return new System.Tuple<bool, string>(b1, time.ToString());
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
            }

            

            return new System.Tuple<bool, string>(false, string.Empty);
        }

        /// <summary>
        /// 初始化服务器列表
        /// </summary>
        private void InitLoginServerGrid()
        {
            for (int i = 0; i < LoginServerModels.Count; i++)
            {
                // Every row is a fixed 25 pixels, so the grid height is count × 25; for example,
                // three servers give a height of 75.
                LoginDBGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(25) });
            }

            LoginDBGrid.Height = LoginServerModels.Count * 25;

            for (int i = 0; i < LoginServerModels.Count; i++)
            {
                // The radio buttons share one parent panel, so WPF groups them: checking one
                // unchecks the others, and the IsChecked binding writes that change back to the
                // models.
                RadioButton check = new RadioButton();
                check.SetBinding(RadioButton.IsCheckedProperty, new Binding() { Source = LoginServerModels[i], Path = new PropertyPath("IsChecked") });
                check.VerticalAlignment = VerticalAlignment.Center;
                check.SetResourceReference(RadioButton.StyleProperty, "RadioButtonBaseLight");
                check.SetValue(Grid.ColumnProperty, 0);
                check.SetValue(Grid.RowProperty, i);
                LoginDBGrid.Children.Add(check);

                TextBlock textName = new TextBlock();
                textName.SetBinding(TextBlock.TextProperty, new Binding() { Source = LoginServerModels[i], Path = new PropertyPath("Name") });
                textName.SetValue(Grid.ColumnProperty, 1);
                textName.SetValue(Grid.RowProperty, i);
                // The lambda captures the radio button made in this same iteration, so clicking a
                // server's name checks that row.
                textName.MouseLeftButtonDown += (sender, e) =>
                {
                    check.IsChecked = true;
                };
                LoginDBGrid.Children.Add(textName);

                TextBlock textTime = new TextBlock();
                // The Delay binding is what makes the background latency results show up in the
                // list.
                textTime.SetBinding(TextBlock.TextProperty, new Binding() { Source = LoginServerModels[i], Path = new PropertyPath("Delay"), Mode = BindingMode.TwoWay });
                textTime.SetValue(Grid.ColumnProperty, 2);
                textTime.SetValue(Grid.RowProperty, i);
                // Clicking the delay text also selects its row.
                textTime.MouseLeftButtonDown += (sender, e) =>
                {
                    check.IsChecked = true;
                };
                LoginDBGrid.Children.Add(textTime);
            }
        }

        /// <summary>
        /// 初始化语言列表
        /// </summary>
        private void InitLanguageGrid()
        {
            for (int i = 0; i < LanguageModels.Count; i++)
            {
                LoginLanguageGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(25) });
            }

            // Same fixed 25-pixel rows as the server list, so for example two languages give a
            // height of 50.
            LoginLanguageGrid.Height = (LanguageModels.Count) * 25;

            for (int i = 0; i < LanguageModels.Count; i++)
            {
                RadioButton check = new RadioButton();
                check.SetBinding(RadioButton.IsCheckedProperty, new Binding() { Source = LanguageModels[i], Path = new PropertyPath("IsChecked") });
                check.VerticalAlignment = VerticalAlignment.Center;
                check.SetResourceReference(RadioButton.StyleProperty, "RadioButtonBaseLight");
                check.SetValue(Grid.ColumnProperty, 0);
                check.SetValue(Grid.RowProperty, i);
                LoginLanguageGrid.Children.Add(check);

                TextBlock textName = new TextBlock();
                textName.SetBinding(TextBlock.TextProperty, new Binding() { Source = LanguageModels[i], Path = new PropertyPath("Name") });
                textName.SetValue(Grid.ColumnProperty, 1);
                textName.SetValue(Grid.RowProperty, i);
                // Clicking a language name checks that row's radio button.
                textName.MouseLeftButtonDown += (sender, e) =>
                {
                    check.IsChecked = true;
                };
                LoginLanguageGrid.Children.Add(textName);
            }

        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by pressing the left mouse button anywhere the event
            // reaches.
            DragMove();
        }

        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOk(object sender, RoutedEventArgs e)
        {
            // The server is checked before the language, so when neither is chosen only the server
            // error is shown.
            var tmpServer = LoginServerModels.Where(x => x.IsChecked).FirstOrDefault();

            if (tmpServer == null)
            {
                MessageLightDialog.ShowError("请选择连接服务器！", "提示", MessageBoxButton.OK, false, null);
                return;
            }

            var tmpLanguage = LanguageModels.Where(x => x.IsChecked).FirstOrDefault();

            if (tmpLanguage == null)
            {
                MessageLightDialog.ShowError("请选择语言！", "提示", MessageBoxButton.OK, false, null);
                return;
            }

            DefaultServerName = tmpServer.Name;
            // The server and language are persisted, and the language is applied through
            // ApplicationHelper.LoadLanguage, before BtnOkFunc gets its chance to cancel.
            FunctionHelper.SaveDefaultServer(DefaultServerName);

            DefaultLanguage = tmpLanguage.Name;
            FunctionHelper.SaveDefaultLanguage(DefaultLanguage);
            ApplicationHelper.LoadLanguage();

            if (BtnOkFunc != null && !BtnOkFunc())
            {
                return;
            }

            // Setting DialogResult ends the ShowDialog call that the caller is waiting on.
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }
    }
}
