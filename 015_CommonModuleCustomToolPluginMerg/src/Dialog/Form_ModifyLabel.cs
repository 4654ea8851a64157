using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    /// <summary>
    /// 修改文本：内容、字号和位置（像素），确定后由LabelModel带回（Value、FontSize、X、Y）
    /// </summary>
    public class Form_ModifyLabel : Form
    {
        private readonly Label lblValue = new Label { Text = "文本", Left = 30, Top = 30, AutoSize = true };
        private readonly TextBox txtValue = new TextBox { Name = "txtValue", Left = 100, Top = 27, Width = 250 };
        private readonly Label lblFontSize = new Label { Text = "字号", Left = 30, Top = 70, AutoSize = true };
        private readonly TextBox txtFontSize = new TextBox { Name = "txtFontSize", Left = 100, Top = 67, Width = 75 };
        private readonly Label lblX = new Label { Text = "X", Left = 30, Top = 110, AutoSize = true };
        private readonly TextBox txtX = new TextBox { Name = "txtX", Left = 100, Top = 107, Width = 75 };
        private readonly Label lblY = new Label { Text = "Y", Left = 220, Top = 110, AutoSize = true };
        private readonly TextBox txtY = new TextBox { Name = "txtY", Left = 275, Top = 107, Width = 75 };
        private readonly Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 46, Top = 160 };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 275, Top = 160 };

        public string MagnetID { get; set; }

        public LabelHelper LabelHelperInstance => Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<LabelHelper>(MagnetID);

        public LabelModel LabelModel { get; set; } = new LabelModel(ControlType.Label);

        public Form_ModifyLabel(Label label, string x, string y, string magnetId)
        {
            MagnetID = magnetId;
            Text = "修改文本";
            ClientSize = new System.Drawing.Size(400, 210);
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.AddRange(new Control[] { lblValue, txtValue, lblFontSize, txtFontSize, lblX, txtX, lblY, txtY, btnOK, btnCancel });
            txtValue.Text = label.Text;
            txtFontSize.Text = ((int)label.Font.Size).ToString();
            txtX.Text = x;
            txtY.Text = y;
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var result = LabelHelperInstance.Check_textBoxControlInfo(txtValue, lblValue.Text);
            if (result.Result)
                result = LabelHelperInstance.Check_textBoxControlInfo(txtFontSize, lblFontSize.Text, @"^[1-9][0-9]*$");
            if (result.Result)
                result = LabelHelperInstance.Check_textBoxControlInfo(txtX, lblX.Text, @"^[0-9]+$");
            if (result.Result)
                result = LabelHelperInstance.Check_textBoxControlInfo(txtY, lblY.Text, @"^[0-9]+$");
            if (!result.Result)
            {
                MessageBox.Show(result.ErrorInfo);
                return;
            }
            LabelModel.Value = txtValue.Text;
            LabelModel.FontSize = Convert.ToInt32(txtFontSize.Text.Trim());
            LabelModel.X = Convert.ToInt32(txtX.Text.Trim());
            LabelModel.Y = Convert.ToInt32(txtY.Text.Trim());
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
