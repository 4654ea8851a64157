/*
 * Shows the plugin's function buttons and runs their actions: opening the system configuration,
 * label configuration and log viewer dialogs, and copying a shared settings folder from a sync
 * server. Every helper property looks up its object through InjectHelper with MagnetID as the key,
 * so FunctionControlInit must set MagnetID before any command uses those properties. The file sync
 * button appears only when file sync is enabled in client mode. This is checked at init and again
 * after the system configuration dialog closes with OK. The sync itself runs on a background task,
 * and the isSyncing flag disables the command until that task has finished.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CommonModuleCustomTool.Plugin.MergeTest
{
    /// <summary>
    /// FunctionControl.xaml 的交互逻辑
    /// </summary>
    public partial class FunctionControl : UserControl
    {
        /// <summary>
        /// The key shared by every InjectHelper lookup below. Until it is set, those properties
        /// cannot find the instances of this plugin.
        /// </summary>
        public string MagnetID { get; set; }
        /// <summary>
        /// The instance is fetched again on each property read and is never cached here.
        /// </summary>
        public FunctionHelper FunctionHelperInstance { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<FunctionHelper>(MagnetID); } }
        public FileSyncHelper FileSyncHelperInstance { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<FileSyncHelper>(MagnetID); } }
        public GlobalUnit GlobalFunction { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<GlobalUnit>(MagnetID); } }
        public Functions.Global GlobalInstance { get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<Functions.Global>(MagnetID); } }
        public void FunctionControlInit(string magnetID)
        {
            this.MagnetID = magnetID;
            // The sync button is shown only when both conditions hold. A disabled sync, or any
            // other sync type, hides it.
            if (this.GlobalInstance.SystemConfigModel.FileSyncModel.IsEnable
                && this.GlobalInstance.SystemConfigModel.FileSyncModel.SyncType == Model.SyncType.Client)
            {
                FileSync.Visibility = Visibility.Visible;
            }
            else
            {
                FileSync.Visibility = Visibility.Collapsed;
            }
        }

        public FunctionControl()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// The getter builds a new command object on every read.
        /// </summary>
        public DevExpress.Mvvm.DelegateCommand SystemConfigCommand
        {
            get
            {
                return new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    var form_SystemConfig = new Dialog.Form_SystemConfig(this.MagnetID);
                    // Cancelling or closing the dialog without OK leaves the button visibility
                    // unchanged.
                    if (form_SystemConfig.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                    // The dialog may have changed the file sync settings, so the same visibility
                    // rule as in FunctionControlInit is applied again.
                    if (this.GlobalInstance.SystemConfigModel.FileSyncModel.IsEnable
                        && this.GlobalInstance.SystemConfigModel.FileSyncModel.SyncType == Model.SyncType.Client)
                    {
                        FileSync.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        FileSync.Visibility = Visibility.Collapsed;
                    }
                }, () =>
                {
                    return true;
                });
            }
        }

        public DevExpress.Mvvm.DelegateCommand LabelConfigCommand
        {
            get
            {
                return new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    var form_LabelPrint = new Dialog.Form_LabelPrint(this.MagnetID);
                    form_LabelPrint.ShowDialog();
                }, () =>
                {
                    return true;
                });
            }
        }

        public DevExpress.Mvvm.DelegateCommand ViewLogCommand
        {
            get
            {
                return new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // The log viewer is opened for the name held in GlobalInstance.TPSName.
                    var recordViewerDialog = new Torrolor.LANVATRA.Frame.PluginControls.RecordViewerDialog(GlobalInstance.TPSName);
                    recordViewerDialog.ShowDialog();
                }, () =>
                {
                    return true;
                });
            }
        }
        /// <summary>
        /// Acts as the CanExecute flag for FileSyncCommand. It is true from the start of a sync
        /// until the background task's finally block runs.
        /// </summary>
        private bool isSyncing = false;
        public DevExpress.Mvvm.DelegateCommand FileSyncCommand
        {
            get
            {
                return new DevExpress.Mvvm.DelegateCommand(() =>
                {
                    // The try only covers starting the task. An exception inside the background
                    // work is caught and logged there, and the button state is restored either way.
                    try
                    {
                        // 更改UI状态
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            // The flag is set before the task starts, so a second click cannot
                            // queue a parallel sync.
                            this.isSyncing = true;
                            this.FileSync.Content = "正在同步...";
                            this.FileSyncCommand.RaiseCanExecuteChanged();
                        });
                        Task.Factory.StartNew(() =>
                                              {
                                                  try
                                                  {
                                                  // Full-width brackets are first turned into ASCII
                                                  // ones. The regex then removes the bracketed label,
                                                  // so "srv01（Line A）" becomes "srv01(Line A)" and
                                                  // then "srv01".
                                                  var serverIP = Regex.Replace(GlobalInstance.SystemConfigModel.FileSyncModel.ServerIPWithName.Replace("（", "(").Replace("）", ")"), @"\([^\(]*\)", ""); // 将格式转换为纯IP形式

                                                  // The connection is made before the share path is
                                                  // used for copying.
                                                  FileSyncHelperInstance.ConnectServer(serverIP, "", "");

                                                  // ******网络文件夹路径与本地文件夹要映射的路径******
                                                  var networkFolderPath = $@"\\{serverIP}\UserSetting";
                                                  // The server's UserSetting share is copied into the
                                                  // local user setting folder.
                                                  var localFolderPath = GlobalInstance.UserSettingPath;

                                                  Torrolor.LANVATRA.Frame.Utility.Singleton<VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.CommonFunctionHelper>.Instance.Output2Log(MagnetID, "开始同步。。。");
                                                  // The completion message is logged only when
                                                  // CopyDirectory returns true. A false result logs
                                                  // nothing more.
                                                  if (FileSyncHelperInstance.CopyDirectory(networkFolderPath, localFolderPath))
                                                  {
                                                      Torrolor.LANVATRA.Frame.Utility.Singleton<VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common.CommonFunctionHelper>.Instance.Output2Log(MagnetID, "同步完成！");
                                                  }

                                                  }
                                                  catch (Exception taskEx)
                                                  {
                                                      Torrolor.LANVATRA.Frame.Utility.LoggerHelper.DefaultLogger.Error(taskEx.ToString());
                                                  }
                                                  finally
                                                  {
                                                  // 恢复UI状态
                                                  System.Windows.Application.Current.Dispatcher.Invoke(() =>
                                                  {
                                                      // This runs through the dispatcher because the task
                                                      // runs off the UI thread, and the button can only be
                                                      // changed on its own thread.
                                                      this.isSyncing = false;
                                                      this.FileSync.Content = "文件同步";
                                                      this.FileSyncCommand.RaiseCanExecuteChanged();
                                                  });
                                                  }
                                              });
                    }
                    catch (Exception ex)
                    {
                        Torrolor.LANVATRA.Frame.Utility.LoggerHelper.DefaultLogger.Error(ex.ToString());
                        this.isSyncing = false;
                        this.FileSyncCommand.RaiseCanExecuteChanged();
                    }
                }, () =>
                {
                    // The command stays disabled while a sync is running.
                    return !isSyncing;
                });
            }
        }
    }
}
