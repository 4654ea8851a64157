namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    partial class Form_LabelPrint
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.BasicInfoFontSize = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.AddLabelType = new System.Windows.Forms.Button();
            this.LabelType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ShowDate = new System.Windows.Forms.CheckBox();
            this.SelectLabelTempPath = new System.Windows.Forms.Button();
            this.LabelTempPath = new System.Windows.Forms.TextBox();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblActiveCode = new System.Windows.Forms.Label();
            this.lblMAC = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lblSN = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.btnOpen = new System.Windows.Forms.Button();
            this.ShowActiveCode = new System.Windows.Forms.CheckBox();
            this.LabelEditPanel = new System.Windows.Forms.Panel();
            this.pb_QRCode = new System.Windows.Forms.PictureBox();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblDeviceName = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.LabelHeight = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.LabelWidth = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.AreaType = new System.Windows.Forms.ComboBox();
            this.lblType = new System.Windows.Forms.Label();
            this.IsDownloadApp = new System.Windows.Forms.CheckBox();
            this.QRCodeSize = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.ShowMAC = new System.Windows.Forms.CheckBox();
            this.ShowSN = new System.Windows.Forms.CheckBox();
            this.ShowDeviceName = new System.Windows.Forms.CheckBox();
            this.cbAutoPrint = new System.Windows.Forms.CheckBox();
            this.groupBox4.SuspendLayout();
            this.LabelEditPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_QRCode)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // BasicInfoFontSize
            // 
            this.BasicInfoFontSize.Location = new System.Drawing.Point(79, 48);
            this.BasicInfoFontSize.Name = "BasicInfoFontSize";
            this.BasicInfoFontSize.Size = new System.Drawing.Size(87, 21);
            this.BasicInfoFontSize.TabIndex = 5;
            this.BasicInfoFontSize.Text = "9";
            this.BasicInfoFontSize.TextChanged += new System.EventHandler(this.BasicInfoFontSize_TextChanged);
            this.BasicInfoFontSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 51);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 4;
            this.label5.Text = "字体大小：";
            // 
            // AddLabelType
            // 
            this.AddLabelType.Location = new System.Drawing.Point(206, 20);
            this.AddLabelType.Name = "AddLabelType";
            this.AddLabelType.Size = new System.Drawing.Size(75, 23);
            this.AddLabelType.TabIndex = 7;
            this.AddLabelType.Text = "添加";
            this.AddLabelType.UseVisualStyleBackColor = true;
            this.AddLabelType.Click += new System.EventHandler(this.AddLabelType_Click);
            // 
            // LabelType
            // 
            this.LabelType.FormattingEnabled = true;
            this.LabelType.Items.AddRange(new object[] {
            "文本",
            "图片",
            "直线"});
            this.LabelType.Location = new System.Drawing.Point(79, 22);
            this.LabelType.Name = "LabelType";
            this.LabelType.Size = new System.Drawing.Size(87, 20);
            this.LabelType.TabIndex = 6;
            this.LabelType.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 25);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 5;
            this.label6.Text = "标签类型：";
            // 
            // ShowDate
            // 
            this.ShowDate.AutoSize = true;
            this.ShowDate.Checked = true;
            this.ShowDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowDate.Location = new System.Drawing.Point(334, 20);
            this.ShowDate.Name = "ShowDate";
            this.ShowDate.Size = new System.Drawing.Size(72, 16);
            this.ShowDate.TabIndex = 4;
            this.ShowDate.Text = "显示日期";
            this.ShowDate.UseVisualStyleBackColor = true;
            this.ShowDate.CheckedChanged += new System.EventHandler(this.ShowDate_CheckedChanged);
            this.ShowDate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // SelectLabelTempPath
            // 
            this.SelectLabelTempPath.Location = new System.Drawing.Point(815, 373);
            this.SelectLabelTempPath.Name = "SelectLabelTempPath";
            this.SelectLabelTempPath.Size = new System.Drawing.Size(36, 23);
            this.SelectLabelTempPath.TabIndex = 26;
            this.SelectLabelTempPath.Text = "...";
            this.SelectLabelTempPath.UseVisualStyleBackColor = true;
            this.SelectLabelTempPath.Click += new System.EventHandler(this.SelectLabelTempPath_Click);
            // 
            // LabelTempPath
            // 
            this.LabelTempPath.Location = new System.Drawing.Point(502, 374);
            this.LabelTempPath.Name = "LabelTempPath";
            this.LabelTempPath.ReadOnly = true;
            this.LabelTempPath.Size = new System.Drawing.Size(307, 21);
            this.LabelTempPath.TabIndex = 25;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(443, 327);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(75, 23);
            this.btnPreview.TabIndex = 21;
            this.btnPreview.Text = "预览";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(701, 327);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 23;
            this.btnSave.Text = "保存模板";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblActiveCode
            // 
            this.lblActiveCode.AllowDrop = true;
            this.lblActiveCode.AutoSize = true;
            this.lblActiveCode.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblActiveCode.Location = new System.Drawing.Point(6, 124);
            this.lblActiveCode.Name = "lblActiveCode";
            this.lblActiveCode.Size = new System.Drawing.Size(231, 17);
            this.lblActiveCode.TabIndex = 3;
            this.lblActiveCode.Text = "激活码：0123456789012345678901245";
            this.lblActiveCode.DoubleClick += new System.EventHandler(this.Label_MouseDoubleClick);
            this.lblActiveCode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseDown);
            this.lblActiveCode.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseMove);
            this.lblActiveCode.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseUp);
            // 
            // lblMAC
            // 
            this.lblMAC.AllowDrop = true;
            this.lblMAC.AutoSize = true;
            this.lblMAC.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMAC.Location = new System.Drawing.Point(6, 92);
            this.lblMAC.Name = "lblMAC";
            this.lblMAC.Size = new System.Drawing.Size(144, 17);
            this.lblMAC.TabIndex = 2;
            this.lblMAC.Text = "MAC：AAAABBBBCCCC";
            this.lblMAC.DoubleClick += new System.EventHandler(this.Label_MouseDoubleClick);
            this.lblMAC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseDown);
            this.lblMAC.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseMove);
            this.lblMAC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseUp);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.AddLabelType);
            this.groupBox4.Controls.Add(this.LabelType);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Location = new System.Drawing.Point(433, 260);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(418, 54);
            this.groupBox4.TabIndex = 20;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "自定义添加";
            // 
            // lblSN
            // 
            this.lblSN.AllowDrop = true;
            this.lblSN.AutoSize = true;
            this.lblSN.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSN.Location = new System.Drawing.Point(6, 59);
            this.lblSN.Name = "lblSN";
            this.lblSN.Size = new System.Drawing.Size(184, 17);
            this.lblSN.TabIndex = 1;
            this.lblSN.Text = "条码：01234567890123456789";
            this.lblSN.DoubleClick += new System.EventHandler(this.Label_MouseDoubleClick);
            this.lblSN.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseDown);
            this.lblSN.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseMove);
            this.lblSN.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseUp);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(431, 377);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 24;
            this.label7.Text = "选择模板：";
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(605, 327);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 23);
            this.btnOpen.TabIndex = 22;
            this.btnOpen.Text = "打开模板";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // ShowActiveCode
            // 
            this.ShowActiveCode.AutoSize = true;
            this.ShowActiveCode.Checked = true;
            this.ShowActiveCode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowActiveCode.Location = new System.Drawing.Point(244, 20);
            this.ShowActiveCode.Name = "ShowActiveCode";
            this.ShowActiveCode.Size = new System.Drawing.Size(84, 16);
            this.ShowActiveCode.TabIndex = 3;
            this.ShowActiveCode.Text = "显示激活码";
            this.ShowActiveCode.UseVisualStyleBackColor = true;
            this.ShowActiveCode.CheckedChanged += new System.EventHandler(this.ShowActiveCode_CheckedChanged);
            this.ShowActiveCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // LabelEditPanel
            // 
            this.LabelEditPanel.BackColor = System.Drawing.Color.White;
            this.LabelEditPanel.Controls.Add(this.pb_QRCode);
            this.LabelEditPanel.Controls.Add(this.lblDate);
            this.LabelEditPanel.Controls.Add(this.lblActiveCode);
            this.LabelEditPanel.Controls.Add(this.lblMAC);
            this.LabelEditPanel.Controls.Add(this.lblSN);
            this.LabelEditPanel.Controls.Add(this.lblDeviceName);
            this.LabelEditPanel.Location = new System.Drawing.Point(12, 10);
            this.LabelEditPanel.Name = "LabelEditPanel";
            this.LabelEditPanel.Size = new System.Drawing.Size(400, 400);
            this.LabelEditPanel.TabIndex = 27;
            // 
            // pb_QRCode
            // 
            this.pb_QRCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pb_QRCode.Image = global::CommonModuleCustomTool.Plugin.MergeTest.Properties.Resources.QRCode;
            this.pb_QRCode.Location = new System.Drawing.Point(261, 23);
            this.pb_QRCode.Name = "pb_QRCode";
            this.pb_QRCode.Size = new System.Drawing.Size(100, 100);
            this.pb_QRCode.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_QRCode.TabIndex = 5;
            this.pb_QRCode.TabStop = false;
            this.pb_QRCode.DoubleClick += new System.EventHandler(this.image_DoubleClick);
            this.pb_QRCode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.image_MouseDown);
            this.pb_QRCode.MouseMove += new System.Windows.Forms.MouseEventHandler(this.image_MouseMove);
            this.pb_QRCode.MouseUp += new System.Windows.Forms.MouseEventHandler(this.image_MouseUp);
            // 
            // lblDate
            // 
            this.lblDate.AllowDrop = true;
            this.lblDate.AutoSize = true;
            this.lblDate.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblDate.Location = new System.Drawing.Point(6, 159);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(74, 17);
            this.lblDate.TabIndex = 4;
            this.lblDate.Text = "2021-01-01";
            this.lblDate.DoubleClick += new System.EventHandler(this.Label_MouseDoubleClick);
            this.lblDate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseDown);
            this.lblDate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseMove);
            this.lblDate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseUp);
            // 
            // lblDeviceName
            // 
            this.lblDeviceName.AllowDrop = true;
            this.lblDeviceName.AutoSize = true;
            this.lblDeviceName.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblDeviceName.Location = new System.Drawing.Point(6, 32);
            this.lblDeviceName.Name = "lblDeviceName";
            this.lblDeviceName.Size = new System.Drawing.Size(96, 17);
            this.lblDeviceName.TabIndex = 0;
            this.lblDeviceName.Text = "型号：IPC-TEST";
            this.lblDeviceName.DoubleClick += new System.EventHandler(this.Label_MouseDoubleClick);
            this.lblDeviceName.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseDown);
            this.lblDeviceName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseMove);
            this.lblDeviceName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseUp);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.LabelHeight);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.LabelWidth);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(433, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(418, 55);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "标签尺寸设置";
            // 
            // LabelHeight
            // 
            this.LabelHeight.Location = new System.Drawing.Point(262, 23);
            this.LabelHeight.Name = "LabelHeight";
            this.LabelHeight.Size = new System.Drawing.Size(87, 21);
            this.LabelHeight.TabIndex = 3;
            this.LabelHeight.Text = "100";
            this.LabelHeight.TextChanged += new System.EventHandler(this.LabelHeight_TextChanged);
            this.LabelHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(191, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "标签高度：";
            // 
            // LabelWidth
            // 
            this.LabelWidth.Location = new System.Drawing.Point(79, 23);
            this.LabelWidth.Name = "LabelWidth";
            this.LabelWidth.Size = new System.Drawing.Size(87, 21);
            this.LabelWidth.TabIndex = 1;
            this.LabelWidth.Text = "100";
            this.LabelWidth.TextChanged += new System.EventHandler(this.LabelWidth_TextChanged);
            this.LabelWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "标签宽度：";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.AreaType);
            this.groupBox2.Controls.Add(this.lblType);
            this.groupBox2.Controls.Add(this.IsDownloadApp);
            this.groupBox2.Controls.Add(this.QRCodeSize);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(433, 73);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(418, 86);
            this.groupBox2.TabIndex = 18;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "二维码";
            // 
            // AreaType
            // 
            this.AreaType.FormattingEnabled = true;
            this.AreaType.Items.AddRange(new object[] {
            "国内",
            "海外"});
            this.AreaType.Location = new System.Drawing.Point(262, 53);
            this.AreaType.Name = "AreaType";
            this.AreaType.Size = new System.Drawing.Size(81, 20);
            this.AreaType.TabIndex = 4;
            this.AreaType.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // lblType
            // 
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(215, 56);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(41, 12);
            this.lblType.TabIndex = 3;
            this.lblType.Text = "类型：";
            // 
            // IsDownloadApp
            // 
            this.IsDownloadApp.AutoSize = true;
            this.IsDownloadApp.Location = new System.Drawing.Point(10, 55);
            this.IsDownloadApp.Name = "IsDownloadApp";
            this.IsDownloadApp.Size = new System.Drawing.Size(186, 16);
            this.IsDownloadApp.TabIndex = 2;
            this.IsDownloadApp.Text = "二维码支持跳转到APP下载页面";
            this.IsDownloadApp.UseVisualStyleBackColor = true;
            this.IsDownloadApp.CheckedChanged += new System.EventHandler(this.IsDownloadApp_CheckedChanged);
            this.IsDownloadApp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // QRCodeSize
            // 
            this.QRCodeSize.Location = new System.Drawing.Point(121, 23);
            this.QRCodeSize.Name = "QRCodeSize";
            this.QRCodeSize.Size = new System.Drawing.Size(87, 21);
            this.QRCodeSize.TabIndex = 1;
            this.QRCodeSize.Text = "30";
            this.QRCodeSize.TextChanged += new System.EventHandler(this.QRCodeSize_TextChanged);
            this.QRCodeSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(107, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "二维码宽度/高度：";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.BasicInfoFontSize);
            this.groupBox3.Controls.Add(this.ShowDate);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.ShowActiveCode);
            this.groupBox3.Controls.Add(this.ShowMAC);
            this.groupBox3.Controls.Add(this.ShowSN);
            this.groupBox3.Controls.Add(this.ShowDeviceName);
            this.groupBox3.Location = new System.Drawing.Point(433, 169);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(418, 82);
            this.groupBox3.TabIndex = 19;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "显示设置";
            // 
            // ShowMAC
            // 
            this.ShowMAC.AutoSize = true;
            this.ShowMAC.Checked = true;
            this.ShowMAC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowMAC.Location = new System.Drawing.Point(172, 20);
            this.ShowMAC.Name = "ShowMAC";
            this.ShowMAC.Size = new System.Drawing.Size(66, 16);
            this.ShowMAC.TabIndex = 2;
            this.ShowMAC.Text = "显示MAC";
            this.ShowMAC.UseVisualStyleBackColor = true;
            this.ShowMAC.CheckedChanged += new System.EventHandler(this.ShowMAC_CheckedChanged);
            this.ShowMAC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // ShowSN
            // 
            this.ShowSN.AutoSize = true;
            this.ShowSN.Checked = true;
            this.ShowSN.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowSN.Location = new System.Drawing.Point(94, 20);
            this.ShowSN.Name = "ShowSN";
            this.ShowSN.Size = new System.Drawing.Size(72, 16);
            this.ShowSN.TabIndex = 1;
            this.ShowSN.Text = "显示条码";
            this.ShowSN.UseVisualStyleBackColor = true;
            this.ShowSN.CheckedChanged += new System.EventHandler(this.ShowSN_CheckedChanged);
            this.ShowSN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // ShowDeviceName
            // 
            this.ShowDeviceName.AutoSize = true;
            this.ShowDeviceName.Checked = true;
            this.ShowDeviceName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ShowDeviceName.Location = new System.Drawing.Point(10, 20);
            this.ShowDeviceName.Name = "ShowDeviceName";
            this.ShowDeviceName.Size = new System.Drawing.Size(72, 16);
            this.ShowDeviceName.TabIndex = 0;
            this.ShowDeviceName.Text = "显示型号";
            this.ShowDeviceName.UseVisualStyleBackColor = true;
            this.ShowDeviceName.CheckedChanged += new System.EventHandler(this.ShowDeviceName_CheckedChanged);
            this.ShowDeviceName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            // 
            // cbAutoPrint
            // 
            this.cbAutoPrint.AutoSize = true;
            this.cbAutoPrint.Location = new System.Drawing.Point(433, 407);
            this.cbAutoPrint.Name = "cbAutoPrint";
            this.cbAutoPrint.Size = new System.Drawing.Size(72, 16);
            this.cbAutoPrint.TabIndex = 28;
            this.cbAutoPrint.Text = "自动打印";
            this.cbAutoPrint.UseVisualStyleBackColor = true;
            // 
            // Form_LabelPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(863, 435);
            this.Controls.Add(this.cbAutoPrint);
            this.Controls.Add(this.SelectLabelTempPath);
            this.Controls.Add(this.LabelTempPath);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.LabelEditPanel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_LabelPrint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "标签配置";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_LabelPrint_FormClosing);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.LabelEditPanel.ResumeLayout(false);
            this.LabelEditPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_QRCode)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TextBox BasicInfoFontSize;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button AddLabelType;
        private System.Windows.Forms.ComboBox LabelType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox ShowDate;
        private System.Windows.Forms.Button SelectLabelTempPath;
        private System.Windows.Forms.TextBox LabelTempPath;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblActiveCode;
        private System.Windows.Forms.Label lblMAC;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label lblSN;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.CheckBox ShowActiveCode;
        private System.Windows.Forms.Panel LabelEditPanel;
        private System.Windows.Forms.Label lblDeviceName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox LabelHeight;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox LabelWidth;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox AreaType;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.CheckBox IsDownloadApp;
        private System.Windows.Forms.TextBox QRCodeSize;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox ShowMAC;
        private System.Windows.Forms.CheckBox ShowSN;
        private System.Windows.Forms.CheckBox ShowDeviceName;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.PictureBox pb_QRCode;
        private System.Windows.Forms.CheckBox cbAutoPrint;
    }
}
