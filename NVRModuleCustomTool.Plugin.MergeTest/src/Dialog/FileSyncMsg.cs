/*
 * Shows a running log of text messages in one rich text box; the constructor builds and places the
 * box, then each AppendMessage call adds a line.
 */
using System.ComponentModel;

namespace NVRModuleCustomTool.Plugin.MergeTest.Dialog
{
    public class FileSyncMsg : System.Windows.Forms.UserControl
    {
        readonly IContainer components = null;

        public FileSyncMsg()
        {
            InitializeComponent();
        }

        public void AppendMessage(string msg)
        {
            // The newline keeps each message on its own line.
            rtxMsg.AppendText(msg + "\n");
            // With HideSelection off, the caret stays shown while unfocused, so new text scrolls
            // into view.
            rtxMsg.HideSelection = false;
        }

       /// <summary> 
       /// 清理所有正在使用的资源。
       /// </summary>
       /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
       protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        void InitializeComponent()
        {
            this.rtxMsg = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rtxMsg
            // 
            this.rtxMsg.Location = new System.Drawing.Point(3, 3);
            this.rtxMsg.Name = "rtxMsg";
            this.rtxMsg.Size = new System.Drawing.Size(435, 159);
            this.rtxMsg.TabIndex = 0;
            this.rtxMsg.Text = "";
            // 
            // FileSyncMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtxMsg);
            this.Name = "FileSyncMsg";
            this.Size = new System.Drawing.Size(441, 165);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.RichTextBox rtxMsg;
    }
}
