using Torrolor.LANVATRA.Frame.Utility;

namespace NVRModuleCustomTool.Plugin.MergeTest
{
    partial class Form_FileSync
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnSoftwarePath = new System.Windows.Forms.Button();
            this.cbFileSyncEnable = new System.Windows.Forms.CheckBox();
            this.cbServerIP = new System.Windows.Forms.ComboBox();
            this.lblServerIP = new System.Windows.Forms.Label();
            this.rbIsAsClient = new System.Windows.Forms.RadioButton();
            this.rbIsAsServer = new System.Windows.Forms.RadioButton();
            this.btnSync = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.fileSyncMsg = new NVRModuleCustomTool.Plugin.MergeTest.Dialog.FileSyncMsg();
            this.SuspendLayout();
            // 
            // btnSoftwarePath
            // 
            this.btnSoftwarePath.Location = new System.Drawing.Point(156, 113);
            this.btnSoftwarePath.Name = "btnSoftwarePath";
            this.btnSoftwarePath.Size = new System.Drawing.Size(139, 23);
            this.btnSoftwarePath.TabIndex = 11;
            this.btnSoftwarePath.Text = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.SoftStoragePa");
            this.btnSoftwarePath.UseVisualStyleBackColor = true;
            this.btnSoftwarePath.Click += new System.EventHandler(this.btnSoftwarePath_Click);
            // 
            // cbFileSyncEnable
            // 
            this.cbFileSyncEnable.AutoSize = true;
            this.cbFileSyncEnable.Location = new System.Drawing.Point(27, 20);
            this.cbFileSyncEnable.Name = "cbFileSyncEnable";
            this.cbFileSyncEnable.Size = new System.Drawing.Size(15, 14);
            this.cbFileSyncEnable.TabIndex = 10;
            this.cbFileSyncEnable.Text = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.TurnOnFileSyn");
            this.cbFileSyncEnable.UseVisualStyleBackColor = true;
            this.cbFileSyncEnable.CheckedChanged += new System.EventHandler(this.cbFileSyncEnable_CheckedChanged);
            // 
            // cbServerIP
            // 
            this.cbServerIP.FormattingEnabled = true;
            this.cbServerIP.Location = new System.Drawing.Point(250, 55);
            this.cbServerIP.Name = "cbServerIP";
            this.cbServerIP.Size = new System.Drawing.Size(192, 20);
            this.cbServerIP.TabIndex = 9;
            this.cbServerIP.Visible = false;
            // 
            // lblServerIP
            // 
            this.lblServerIP.AutoSize = true;
            this.lblServerIP.CausesValidation = false;
            this.lblServerIP.Location = new System.Drawing.Point(160, 58);
            this.lblServerIP.Name = "lblServerIP";
            this.lblServerIP.Size = new System.Drawing.Size(0, 12);
            this.lblServerIP.TabIndex = 8;
            this.lblServerIP.Text = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ServerAddress");
            // 
            // rbIsAsClient
            // 
            this.rbIsAsClient.AutoSize = true;
            this.rbIsAsClient.Location = new System.Drawing.Point(26, 56);
            this.rbIsAsClient.Name = "rbIsAsClient";
            this.rbIsAsClient.Size = new System.Drawing.Size(14, 13);
            this.rbIsAsClient.TabIndex = 7;
            this.rbIsAsClient.TabStop = true;
            this.rbIsAsClient.Text = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ComputerAsCli");
            this.rbIsAsClient.UseVisualStyleBackColor = true;
            this.rbIsAsClient.CheckedChanged += new System.EventHandler(this.rbIsAsClient_CheckedChanged);
            // 
            // rbIsAsServer
            // 
            this.rbIsAsServer.AutoSize = true;
            this.rbIsAsServer.Location = new System.Drawing.Point(26, 116);
            this.rbIsAsServer.Name = "rbIsAsServer";
            this.rbIsAsServer.Size = new System.Drawing.Size(14, 13);
            this.rbIsAsServer.TabIndex = 6;
            this.rbIsAsServer.TabStop = true;
            this.rbIsAsServer.Text = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ComputerAsSer");
            this.rbIsAsServer.UseVisualStyleBackColor = true;
            this.rbIsAsServer.CheckedChanged += new System.EventHandler(this.rbIsAsServer_CheckedChanged);
            // 
            // btnSync
            // 
            this.btnSync.Location = new System.Drawing.Point(156, 82);
            this.btnSync.Name = "btnSync";
            this.btnSync.Size = new System.Drawing.Size(139, 23);
            this.btnSync.TabIndex = 12;
            this.btnSync.Text = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.One-clickSy");
            this.btnSync.UseVisualStyleBackColor = true;
            this.btnSync.Click += new System.EventHandler(this.btnSync_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(355, 143);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.ok");
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // fileSyncMsg
            // 
            this.fileSyncMsg.Location = new System.Drawing.Point(12, 1);
            this.fileSyncMsg.Name = "fileSyncMsg";
            this.fileSyncMsg.Size = new System.Drawing.Size(441, 165);
            this.fileSyncMsg.TabIndex = 14;
            // 
            // Form_FileSync
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 178);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnSync);
            this.Controls.Add(this.btnSoftwarePath);
            this.Controls.Add(this.cbFileSyncEnable);
            this.Controls.Add(this.cbServerIP);
            this.Controls.Add(this.lblServerIP);
            this.Controls.Add(this.rbIsAsClient);
            this.Controls.Add(this.rbIsAsServer);
            this.Controls.Add(this.fileSyncMsg);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_FileSync";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = ResourceHelper.GetStringResource("NVRModuleCustomTool.Plugin.MergeTest.FileSyn");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnSoftwarePath;
        private System.Windows.Forms.CheckBox cbFileSyncEnable;
        private System.Windows.Forms.ComboBox cbServerIP;
        private System.Windows.Forms.Label lblServerIP;
        private System.Windows.Forms.RadioButton rbIsAsClient;
        private System.Windows.Forms.RadioButton rbIsAsServer;
        private System.Windows.Forms.Button btnSync;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ToolTip toolTip;
        private NVRModuleCustomTool.Plugin.MergeTest.Dialog.FileSyncMsg fileSyncMsg;
    }
}
