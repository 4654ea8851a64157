using System.Drawing;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    partial class Form_ModifyLine
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblWidth;
        private TextBox txtWidth;
        private TextBox txtX;
        private Label lblX;
        private TextBox txtY;
        private Label lblY;
        private Button btnOK;
        private Button btnCancel;
        private TextBox txtHeight;
        private Label lblHeight;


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
            lblWidth = new Label();
            txtWidth = new TextBox();
            txtX = new TextBox();
            lblX = new Label();
            txtY = new TextBox();
            lblY = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            txtHeight = new TextBox();
            lblHeight = new Label();
            SuspendLayout();
            //
            // lblWidth
            //
            lblWidth.AutoSize = true;
            lblWidth.Location = new Point(55, 42);
            lblWidth.Name = "lblWidth";
            lblWidth.Size = new Size(29, 12);
            lblWidth.TabIndex = 2;
            lblWidth.Text = "宽度";
            //
            // txtWidth
            //
            txtWidth.BorderStyle = BorderStyle.FixedSingle;
            txtWidth.Location = new Point(114, 39);
            txtWidth.Name = "txtWidth";
            txtWidth.Size = new Size(75, 21);
            txtWidth.TabIndex = 3;
            //
            // txtX
            //
            txtX.BorderStyle = BorderStyle.FixedSingle;
            txtX.Location = new Point(114, 83);
            txtX.Name = "txtX";
            txtX.Size = new Size(75, 21);
            txtX.TabIndex = 5;
            //
            // lblX
            //
            lblX.AutoSize = true;
            lblX.Location = new Point(55, 89);
            lblX.Name = "lblX";
            lblX.Size = new Size(35, 12);
            lblX.TabIndex = 4;
            lblX.Text = "X坐标";
            //
            // txtY
            //
            txtY.BorderStyle = BorderStyle.FixedSingle;
            txtY.Location = new Point(281, 86);
            txtY.Name = "txtY";
            txtY.Size = new Size(75, 21);
            txtY.TabIndex = 7;
            //
            // lblY
            //
            lblY.AutoSize = true;
            lblY.Location = new Point(225, 89);
            lblY.Name = "lblY";
            lblY.Size = new Size(35, 12);
            lblY.TabIndex = 6;
            lblY.Text = "Y坐标";
            //
            // btnOK
            //
            btnOK.Location = new Point(57, 152);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.TabIndex = 8;
            btnOK.Text = "确定";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            btnCancel.Location = new Point(281, 152);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 9;
            btnCancel.Text = "取消";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // txtHeight
            //
            txtHeight.BorderStyle = BorderStyle.FixedSingle;
            txtHeight.Location = new Point(281, 40);
            txtHeight.Name = "txtHeight";
            txtHeight.Size = new Size(75, 21);
            txtHeight.TabIndex = 11;
            //
            // lblHeight
            //
            lblHeight.AutoSize = true;
            lblHeight.Location = new Point(225, 42);
            lblHeight.Name = "lblHeight";
            lblHeight.Size = new Size(29, 12);
            lblHeight.TabIndex = 10;
            lblHeight.Text = "高度";
            //
            // ModifyImageDialog
            //
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(416, 207);
            Controls.Add(txtHeight);
            Controls.Add(lblHeight);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(txtY);
            Controls.Add(lblY);
            Controls.Add(txtX);
            Controls.Add(lblX);
            Controls.Add(txtWidth);
            Controls.Add(lblWidth);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ModifyImageDialog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "自定义编辑";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
