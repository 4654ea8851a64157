/*
 * A settings dialog that lets the user turn file sync on and pick whether this machine acts as the
 * server or as a client. On construction it reads the shared Global model, fills the server list,
 * and sets the checkbox and radio buttons, whose change handlers then show or hide the
 * role-specific controls. OK writes the choices back to the model, shares or unshares the local
 * settings folder, and saves the control states to a JSON file. Sync connects to the chosen
 * server, copies its shared folder into the local settings path, and closes the dialog.
 */
using Microsoft.Win32;
using NVRModuleCustomTool.Plugin.MergeTest.Dialog;
using NVRModuleCustomTool.Plugin.MergeTest.Functions;
using NVRModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading.Tasks;
using Torrolor.LANVATRA.Frame.PluginControls;
using Torrolor.LANVATRA.Frame.PluginModels;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;

namespace NVRModuleCustomTool.Plugin.MergeTest
{
    public partial class Form_FileSync : Form
    {
        /// <summary>
        /// The server shares its folder under this name, the client builds its UNC path from it,
        /// and a client cancels any share of that name, so all three must use the same value.
        /// </summary>
        private const string UserSettingShareFolderName = "NVRUserSetting";

        bool isSyncing;

        /// <summary>
        /// Each access looks up the instance through InjectHelper by MagnetID, so MagnetID must be
        /// set before any of these getters is used.
        /// </summary>
        public MergeTest.Functions.FunctionHelper FunctionHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<FunctionHelper>(this.MagnetID);
            }
        }

        public MergeTest.Functions.FileSyncHelper FileSyncHelperInstance
        {
            get
            {
                return InjectHelper.GetInstance<FileSyncHelper>(this.MagnetID);
            }
        }

        public MergeTest.Functions.Global GlobalInstance
        {
            get
            {
                return InjectHelper.GetInstance<Global>(this.MagnetID);
            }
        }

        public string MagnetID
        {
            get;
            private set;
        }

        #region 构造函数
        public Form_FileSync(string magnetId)
        {
            // Must come before LoadConfig, which reads GlobalInstance through MagnetID.
            this.MagnetID = magnetId;
            InitializeComponent();
            this.LoadConfig();
            // The message panel covers nearly the whole client area (441x165 at 12,1), so it stays
            // hidden until a sync starts.
            this.fileSyncMsg.Visible = false;
        }
        #endregion

        #region 读取配置文件

        public void LoadConfig()
        {
            this.toolTip.ShowAlways = true;
            this.toolTip.SetToolTip(this.btnSoftwarePath, ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.FileSyncTip"));

            this.cbServerIP.Items.Clear();
            // An empty cached list triggers a background scan. Items are added through Invoke
            // because the combo box may only be changed on the UI thread, and any exception is
            // swallowed, which leaves the list empty.
            if (this.GlobalInstance.LocalMachineList.Count == 0)
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        this.GlobalInstance.LocalMachineList = this.FileSyncHelperInstance.GetAllLocalMachines();
                        this.Invoke(new Action(() =>
                        {
                            this.GlobalInstance.LocalMachineList.ForEach(x =>
                            {
                                this.cbServerIP.Items.Add(x.MachineIP + "(" + x.MachineName + ")");
                            });
                        }));
                    }
                    catch
                    {
                    }
                });
            }
            else
            {
                this.GlobalInstance.LocalMachineList.ForEach(x =>
                {
                    this.cbServerIP.Items.Add(x.MachineIP + "(" + x.MachineName + ")");
                });
            }
            // Setting Checked raises CheckedChanged only when the value changes, so the explicit
            // call below keeps visibility correct when it stays false.
            this.cbFileSyncEnable.Checked = this.GlobalInstance.FileSyncModel.IsEnable;
            IsShowFileSyncInfo();

            // The radio buttons are set only when sync is enabled; their CheckedChanged handlers
            // then reveal the matching role controls.
            if (this.GlobalInstance.FileSyncModel.IsEnable)
            {
                if (this.GlobalInstance.FileSyncModel.SyncType == SyncType.Client)
                {
                    this.rbIsAsClient.Checked = true;
                }
                else if (this.GlobalInstance.FileSyncModel.SyncType == SyncType.Server)
                {
                    this.rbIsAsServer.Checked = true;
                }
            }
            // Uses the same "IP(name)" form as the list items, so a saved choice shows as one of
            // them.
            this.cbServerIP.Text = this.GlobalInstance.FileSyncModel.ServerIPWithName;
        }
        #endregion

        #region 事件
        private void btnSoftwarePath_Click(object sender, EventArgs e)
        {
            #region 打开共享文件夹
            // UserSettingPath is joined without a separator, so it has to end with a backslash.
            string storagePath = this.GlobalInstance.UserSettingPath + "Software\\";
            if (!System.IO.Directory.Exists(storagePath))
            {
                System.IO.Directory.CreateDirectory(storagePath);
            }
            // Passing a directory to Process.Start opens it in the shell's file browser.
            Process.Start(storagePath);
            #endregion
        }

        /// <summary>
        /// When the selection moves between the two radio buttons, both handlers fire, so each one
        /// updates only its own role's controls.
        /// </summary>
        private void rbIsAsClient_CheckedChanged(object sender, EventArgs e)
        {
            this.lblServerIP.Visible = this.rbIsAsClient.Checked;
            this.cbServerIP.Visible = this.rbIsAsClient.Checked;
            this.btnSync.Visible = this.rbIsAsClient.Checked;
        }

        private void rbIsAsServer_CheckedChanged(object sender, EventArgs e)
        {
            this.btnSoftwarePath.Visible = this.rbIsAsServer.Checked;
        }

        #region 保存文件共享信息
        /// <summary>
        /// If neither radio button is checked, SyncType and the share state keep their previous
        /// values; only IsEnable is updated.
        /// </summary>
        private void SaveFileSyncInfo()
        {
            this.GlobalInstance.FileSyncModel.IsEnable = this.cbFileSyncEnable.Checked;
            if (this.rbIsAsServer.Checked)
            {
                this.GlobalInstance.FileSyncModel.SyncType = SyncType.Server;
                this.FileSyncHelperInstance.ShareNetFolder(PathConstants.UserDataPath + "UserSetting", UserSettingShareFolderName);
            }
            else if (this.rbIsAsClient.Checked)
            {
                this.GlobalInstance.FileSyncModel.SyncType = SyncType.Client;
                this.GlobalInstance.FileSyncModel.ServerIPWithName = this.cbServerIP.Text;
                this.FileSyncHelperInstance.CancelShareNetFolder(UserSettingShareFolderName);
            }
        }
        #endregion

        #region 显示文件共享信息
        /// <summary>
        /// The role choices are visible only while sync is enabled, and each role's controls need
        /// their radio button to be both visible and checked.
        /// </summary>
        private void IsShowFileSyncInfo()
        {
            this.rbIsAsServer.Visible = this.cbFileSyncEnable.Checked;
            this.rbIsAsClient.Visible = this.cbFileSyncEnable.Checked;
            this.btnSoftwarePath.Visible = this.rbIsAsServer.Visible && this.rbIsAsServer.Checked;
            this.lblServerIP.Visible = this.rbIsAsClient.Visible && this.rbIsAsClient.Checked;
            this.cbServerIP.Visible = this.rbIsAsClient.Visible && this.rbIsAsClient.Checked;
            this.btnSync.Visible = this.rbIsAsClient.Visible && this.rbIsAsClient.Checked;
        }
        #endregion

        private void cbFileSyncEnable_CheckedChanged(object sender, EventArgs e)
        {
            IsShowFileSyncInfo();
        }

        private void btnSync_Click(object sender, EventArgs e)
        {
            try
            {
                // Saves the control states first, so they are stored even when the server check
                // below returns early.
                this.StoreData();
                #region 检查客户端
                if (string.IsNullOrEmpty(this.cbServerIP.Text))
                {
                    MessageBox.Show(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ChooseServerIP"));
                    return;
                }
                this.GlobalInstance.FileSyncModel.ServerIPWithName = this.cbServerIP.Text;
                #endregion
                this.Text = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.PleaseWait");
                HideAllControl();
                this.fileSyncMsg.Visible = true;
                string serverIp = System.Text.RegularExpressions.Regex.Replace(this.GlobalInstance.FileSyncModel.ServerIPWithName.Replace("（", "(").Replace("）", ")"), @"\([^\(]*\)", "");
                // Connects with an empty user name and password.
                this.FileSyncHelperInstance.ConnectServer(serverIp, "", "");
                #region 开始共享
                string serverClientSetPath = @"\\" + serverIp + @"\" + UserSettingShareFolderName;
                string clientSetPath = this.GlobalInstance.UserSettingPath;
                this.fileSyncMsg.AppendMessage(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.StartSyncing"));
                // The end message is added only when the copy returns true.
                if (this.FileSyncHelperInstance.CopyDirectory(serverClientSetPath, clientSetPath, this.fileSyncMsg))
                {
                    this.fileSyncMsg.AppendMessage(ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.EndSyncing"));
                }
                #endregion
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex.ToString());
                isSyncing = false;
            }
            // The dialog closes after a successful copy, a false result, or a logged exception;
            // only the missing-server check keeps it open.
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The model is updated before StoreData writes the control states to file.
            this.SaveFileSyncInfo();
            //保存参数
            StoreData();
            this.Close();
        }

        #region 保存数据
        /// <summary>
        /// 保存数据
        /// </summary>
        public void StoreData()
        {
            try
            {
                // Always stores four entries keyed by control Name. When sync is disabled, the
                // role flags are forced to "false" and the IP is stored empty, whatever the
                // controls hold. Any failure is swallowed.
                List<KeyValueModel> datas = new List<KeyValueModel>();
                KeyValueModel kv1 = new KeyValueModel(cbFileSyncEnable.Name, cbFileSyncEnable.Checked.ToString());
                datas.Add(kv1);
                if (cbFileSyncEnable.Checked)
                {
                    KeyValueModel kv2 = new KeyValueModel(rbIsAsServer.Name, rbIsAsServer.Checked.ToString());
                    datas.Add(kv2);
                    KeyValueModel kv3 = new KeyValueModel(rbIsAsClient.Name, rbIsAsClient.Checked.ToString());
                    datas.Add(kv3);
                    KeyValueModel kv4 = new KeyValueModel(cbServerIP.Name, cbServerIP.Text);
                    datas.Add(kv4);
                }
                else
                {
                    KeyValueModel kv2 = new KeyValueModel(rbIsAsServer.Name, "false");
                    datas.Add(kv2);
                    KeyValueModel kv3 = new KeyValueModel(rbIsAsClient.Name, "false");
                    datas.Add(kv3);
                    KeyValueModel kv4 = new KeyValueModel(cbServerIP.Name, string.Empty);
                    datas.Add(kv4);
                }

                // Writes the list to systemconfig.utd in CacheDataPath.
                Singleton<JsonFileHelper>.Instance.SaveModelToFileWithValidation(this.GlobalInstance.CacheDataPath + "systemconfig.utd", datas, false);
            }
            catch
            { }
        }
        #endregion

        #region 隐藏所有控件
        public void HideAllControl()
        {
            // This also hides fileSyncMsg, so the caller must show it again afterwards, as
            // btnSync_Click does.
            foreach (Control ctrl in this.Controls)
            {
                ctrl.Visible = false;
            }
        }
        #endregion
        #endregion
    }
}
