using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.Utility.Helper;
using KeyValueModel = VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    /// <summary>
    /// 系统配置：文件同步、OSD显示、设备账号、IP段、配网、补光灯和版本检查。
    /// 确定时更新Global中的设置，服务端共享UserSetting（客户端取消共享），并写入systemconfig.utd
    /// （键为控件名，CacheHelper.GetSystemConfigCache按同样的键读取）
    /// </summary>
    public class Form_SystemConfig : Form
    {
        /// <summary>
        /// 服务端共享的文件夹名，客户端按 \\IP\UserSetting 访问
        /// </summary>
        private const string UserSettingShareFolderName = "UserSetting";

        /// <summary>
        /// Each control's Name is the key it is stored under in systemconfig.utd. Renaming a
        /// control changes the stored key, and the cache reader no longer finds the old value.
        /// </summary>
        private readonly CheckBox cbFileSyncEnable = new CheckBox { Name = "cbFileSyncEnable", Text = "启用文件同步", Left = 20, Top = 15, AutoSize = true };
        private readonly RadioButton rbIsAsServer = new RadioButton { Name = "rbIsAsServer", Text = "作为服务端", Left = 40, Top = 42, AutoSize = true };
        private readonly RadioButton rbIsAsClient = new RadioButton { Name = "rbIsAsClient", Text = "作为客户端", Left = 160, Top = 42, AutoSize = true };
        private readonly Label lblServerIP = new Label { Text = "服务端", Left = 40, Top = 72, AutoSize = true };
        private readonly ComboBox cbServerIP = new ComboBox { Name = "cbServerIP", Left = 120, Top = 69, Width = 240 };
        private readonly CheckBox chkShowVersion = new CheckBox { Name = "chkShowVersion", Text = "视频显示版本号", Left = 20, Top = 105, AutoSize = true };
        private readonly CheckBox chkShowTestItem = new CheckBox { Name = "chkShowTestItem", Text = "视频显示测试项", Left = 200, Top = 105, AutoSize = true };
        private readonly CheckBox chkUserName = new CheckBox { Name = "chkUserName", Text = "用户名", Left = 20, Top = 138, AutoSize = true };
        private readonly TextBox txtUserName = new TextBox { Name = "txtUserName", Left = 120, Top = 136, Width = 240 };
        private readonly CheckBox chkPassword = new CheckBox { Name = "chkPassword", Text = "密码", Left = 20, Top = 168, AutoSize = true };
        private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Left = 120, Top = 166, Width = 240 };
        private readonly CheckBox chkIPSegment = new CheckBox { Name = "chkIPSegment", Text = "IP段", Left = 20, Top = 198, AutoSize = true };
        private readonly TextBox txtStartIP = new TextBox { Name = "txtStartIP", Left = 120, Top = 196, Width = 115 };
        private readonly TextBox txtEndIP = new TextBox { Name = "txtEndIP", Left = 245, Top = 196, Width = 115 };
        private readonly Label lblWiFiSSID = new Label { Text = "WiFi名称", Left = 20, Top = 231, AutoSize = true };
        private readonly TextBox txt_WiFiSSID = new TextBox { Name = "txt_WiFiSSID", Left = 120, Top = 228, Width = 240 };
        private readonly Label lblWiFiKey = new Label { Text = "WiFi密码", Left = 20, Top = 261, AutoSize = true };
        private readonly TextBox txt_WiFiKey = new TextBox { Name = "txt_WiFiKey", Left = 120, Top = 258, Width = 240 };
        private readonly CheckBox chkOpenLamp = new CheckBox { Name = "chkOpenLamp", Text = "登录后打开补光灯", Left = 20, Top = 291, AutoSize = true };
        private readonly CheckBox chkCheckVersion = new CheckBox { Name = "chkCheckVersion", Text = "检查版本", Left = 20, Top = 321, AutoSize = true };
        private readonly TextBox txtVersion = new TextBox { Name = "txtVersion", Left = 120, Top = 319, Width = 240 };
        private readonly Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 60, Top = 360 };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 260, Top = 360 };

        public string MagnetID { get; set; }

        /// <summary>
        /// Resolved again on every read through MagnetID, so MagnetID has to be set before the
        /// first access.
        /// </summary>
        public Global GlobalInstance => InjectHelper.GetInstance<Global>(MagnetID);

        public FileSyncHelper FileSyncHelperInstance => InjectHelper.GetInstance<FileSyncHelper>(MagnetID);

        public Form_SystemConfig(string magnetId)
        {
            // Set first because LoadConfig, called at the end of the constructor, reads
            // GlobalInstance through MagnetID.
            MagnetID = magnetId;
            Text = "系统配置";
            ClientSize = new System.Drawing.Size(390, 400);
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.AddRange(new Control[] { cbFileSyncEnable, rbIsAsServer, rbIsAsClient, lblServerIP, cbServerIP, chkShowVersion, chkShowTestItem,
                chkUserName, txtUserName, chkPassword, txtPassword, chkIPSegment, txtStartIP, txtEndIP, lblWiFiSSID, txt_WiFiSSID,
                lblWiFiKey, txt_WiFiKey, chkOpenLamp, chkCheckVersion, txtVersion, btnOK, btnCancel });
            cbFileSyncEnable.CheckedChanged += (s, e) => ShowFileSyncInfo();
            // Only the client button is hooked. Both radio buttons sit in the same container, so
            // choosing the server button also unchecks the client button and raises this event,
            // which covers both directions.
            rbIsAsClient.CheckedChanged += (s, e) => ShowFileSyncInfo();
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            LoadConfig();
        }

        /// <summary>
        /// 按Global中的当前设置填写界面；局域网中的机器在后台查找一次后保存在Global中
        /// </summary>
        public void LoadConfig()
        {
            var config = GlobalInstance.SystemConfigModel;
            // The search runs only while the cached list is empty. If it throws, the empty catch
            // leaves the list as it was, so the next opening of the dialog searches again.
            if (GlobalInstance.LocalMachineList.Count == 0)
            {
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The found machines are stored in Global before the combo box is filled,
                        // so later dialogs fill it straight from this cache.
                        GlobalInstance.LocalMachineList = FileSyncHelperInstance.GetAllLocalMachines();
                        // Items are added through Invoke because this runs on a worker thread.
                        // Each entry reads "IP(Name)", the form the sync command strips back to a
                        // bare IP.
                        this.Invoke(new Action(() => GlobalInstance.LocalMachineList.ForEach(x => cbServerIP.Items.Add(x.MachineIP + "(" + x.MachineName + ")"))));
                    }
                    catch
                    {
                    }
                });
            }
            else
            {
                GlobalInstance.LocalMachineList.ForEach(x => cbServerIP.Items.Add(x.MachineIP + "(" + x.MachineName + ")"));
            }
            cbFileSyncEnable.Checked = config.FileSyncModel.IsEnable;
            // With sync off neither radio button is set, so both start unchecked and stay hidden.
            if (config.FileSyncModel.IsEnable)
            {
                rbIsAsServer.Checked = config.FileSyncModel.SyncType == SyncType.Server;
                rbIsAsClient.Checked = config.FileSyncModel.SyncType == SyncType.Client;
            }
            // The stored server text is shown even when sync is off or this station is the server.
            cbServerIP.Text = config.FileSyncModel.ServerIPWithName;
            chkShowVersion.Checked = config.IsShowVersionOSD;
            chkShowTestItem.Checked = config.IsShowTestItemOSD;
            chkUserName.Checked = config.IsSpecificUserName;
            // User name and password come from Global rather than from SystemConfigModel.
            txtUserName.Text = GlobalInstance.Username;
            chkPassword.Checked = config.IsSpecificPassword;
            txtPassword.Text = GlobalInstance.Password;
            chkIPSegment.Checked = config.IPSegmentEnable;
            txtStartIP.Text = config.StartIP;
            txtEndIP.Text = config.EndIP;
            txt_WiFiSSID.Text = GlobalInstance.WiFi_SSID;
            txt_WiFiKey.Text = GlobalInstance.WiFi_Key;
            chkOpenLamp.Checked = config.IsOpenLamp;
            chkCheckVersion.Checked = config.IsCheckVersion;
            txtVersion.Text = config.Version;
            ShowFileSyncInfo();
        }

        private void ShowFileSyncInfo()
        {
            rbIsAsServer.Visible = rbIsAsClient.Visible = cbFileSyncEnable.Checked;
            // The server field shows only for an enabled client. For example, sync enabled with
            // the server button selected hides it.
            lblServerIP.Visible = cbServerIP.Visible = cbFileSyncEnable.Checked && rbIsAsClient.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var config = GlobalInstance.SystemConfigModel;
            config.FileSyncModel.IsEnable = cbFileSyncEnable.Checked;
            // With sync off neither branch runs. Only IsEnable changes, and SyncType, the server
            // text and the folder share stay as they were.
            if (cbFileSyncEnable.Checked && rbIsAsServer.Checked)
            {
                config.FileSyncModel.SyncType = SyncType.Server;
                // The folder path is joined by concatenation, so UserDataPath must end with a
                // separator.
                FileSyncHelperInstance.ShareNetFolder(PathConstants.UserDataPath + "UserSetting", UserSettingShareFolderName);
            }
            else if (cbFileSyncEnable.Checked && rbIsAsClient.Checked)
            {
                config.FileSyncModel.SyncType = SyncType.Client;
                config.FileSyncModel.ServerIPWithName = cbServerIP.Text;
                FileSyncHelperInstance.CancelShareNetFolder(UserSettingShareFolderName);
            }
            config.IsShowVersionOSD = chkShowVersion.Checked;
            config.IsShowTestItemOSD = chkShowTestItem.Checked;
            config.IsSpecificUserName = chkUserName.Checked;
            // An empty box keeps the previous Global user name even when the box is checked. An
            // unchecked box also leaves it untouched.
            if (config.IsSpecificUserName && !string.IsNullOrEmpty(txtUserName.Text))
                GlobalInstance.Username = txtUserName.Text;
            config.IsSpecificPassword = chkPassword.Checked;
            if (config.IsSpecificPassword && !string.IsNullOrEmpty(txtPassword.Text))
                GlobalInstance.Password = txtPassword.Text;
            config.IPSegmentEnable = chkIPSegment.Checked;
            config.StartIP = txtStartIP.Text;
            config.EndIP = txtEndIP.Text;
            // Empty Wi-Fi boxes keep the previous values, so these values cannot be cleared from
            // this dialog.
            if (!string.IsNullOrEmpty(txt_WiFiSSID.Text))
                GlobalInstance.WiFi_SSID = txt_WiFiSSID.Text;
            if (!string.IsNullOrEmpty(txt_WiFiKey.Text))
                GlobalInstance.WiFi_Key = txt_WiFiKey.Text;
            config.IsOpenLamp = chkOpenLamp.Checked;
            config.IsCheckVersion = chkCheckVersion.Checked;
            config.Version = txtVersion.Text;
            // Saved after Global has been updated, so the file and Global hold the same choices.
            StoreData();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// 以控件名为键写入systemconfig.utd
        /// </summary>
        public void StoreData()
        {
            var datas = new List<KeyValueModel>();
            foreach (var check in new CheckBox[] { cbFileSyncEnable, chkShowVersion, chkShowTestItem, chkUserName, chkPassword, chkIPSegment, chkOpenLamp, chkCheckVersion })
                datas.Add(new KeyValueModel(check.Name, check.Checked.ToString()));
            // Radio buttons are stored as false while sync is off, so a stored true always means
            // sync was on.
            datas.Add(new KeyValueModel(rbIsAsServer.Name, (cbFileSyncEnable.Checked && rbIsAsServer.Checked).ToString()));
            datas.Add(new KeyValueModel(rbIsAsClient.Name, (cbFileSyncEnable.Checked && rbIsAsClient.Checked).ToString()));
            // The server text is stored empty while sync is off, even though SystemConfigModel
            // keeps its previous value.
            datas.Add(new KeyValueModel(cbServerIP.Name, cbFileSyncEnable.Checked ? cbServerIP.Text : string.Empty));
            // Text boxes are stored as shown, including empty ones and ones whose checkbox is off.
            // Global differs here, because it keeps earlier values for an empty user name,
            // password or Wi-Fi box.
            foreach (var text in new TextBox[] { txtUserName, txtPassword, txtStartIP, txtEndIP, txt_WiFiSSID, txt_WiFiKey, txtVersion })
                datas.Add(new KeyValueModel(text.Name, text.Text));
            // CacheDataPath must end with a separator.
            Singleton<JsonFileHelper>.Instance.SaveModelToFileWithValidation(GlobalInstance.CacheDataPath + "systemconfig.utd", datas, false);
        }
    }
}
