using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    /// <summary>
    /// 添加文本：输入文本内容和字号，确定后由LabelModel带回（Value、FontSize）
    /// </summary>
    public class Form_AddLabel : Form
    {
        private readonly Label lblValue = new Label { Text = "文本", Left = 30, Top = 30, AutoSize = true };
        private readonly TextBox txtValue = new TextBox { Name = "txtValue", Left = 100, Top = 27, Width = 250 };
        private readonly Label lblFontSize = new Label { Text = "字号", Left = 30, Top = 70, AutoSize = true };
        private readonly TextBox txtFontSize = new TextBox { Name = "txtFontSize", Left = 100, Top = 67, Width = 75 };
        private readonly Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 46, Top = 120 };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 275, Top = 120 };

        public string MagnetID { get; set; }

        public LabelHelper LabelHelperInstance => Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<LabelHelper>(MagnetID);

        public LabelModel LabelModel { get; set; } = new LabelModel(ControlType.Label);

        public Form_AddLabel(string magnetId)
        {
            MagnetID = magnetId;
            Text = "添加文本";
            ClientSize = new System.Drawing.Size(400, 170);
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.AddRange(new Control[] { lblValue, txtValue, lblFontSize, txtFontSize, btnOK, btnCancel });
            txtFontSize.Text = "9";
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var result = LabelHelperInstance.Check_textBoxControlInfo(txtValue, lblValue.Text);
            if (!result.Result)
            {
                MessageBox.Show(result.ErrorInfo);
                return;
            }
            result = LabelHelperInstance.Check_textBoxControlInfo(txtFontSize, lblFontSize.Text, @"^[1-9][0-9]*$");
            if (!result.Result)
            {
                MessageBox.Show(result.ErrorInfo);
                return;
            }
            LabelModel.Value = txtValue.Text;
            LabelModel.FontSize = Convert.ToInt32(txtFontSize.Text.Trim());
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
