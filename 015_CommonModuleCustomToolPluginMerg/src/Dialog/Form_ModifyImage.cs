using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    /// <summary>
    /// 修改图片：尺寸（毫米）和位置（像素），确定后由LabelModel带回（Width、Height、X、Y）
    /// </summary>
    public class Form_ModifyImage : Form
    {
        private readonly Label lblWidth = new Label { Text = "宽度(mm)", Left = 30, Top = 30, AutoSize = true };
        private readonly TextBox txtWidth = new TextBox { Name = "txtWidth", Left = 100, Top = 27, Width = 75 };
        private readonly Label lblHeight = new Label { Text = "高度(mm)", Left = 200, Top = 30, AutoSize = true };
        private readonly TextBox txtHeight = new TextBox { Name = "txtHeight", Left = 275, Top = 27, Width = 75 };
        private readonly Label lblX = new Label { Text = "X", Left = 30, Top = 70, AutoSize = true };
        private readonly TextBox txtX = new TextBox { Name = "txtX", Left = 100, Top = 67, Width = 75 };
        private readonly Label lblY = new Label { Text = "Y", Left = 200, Top = 70, AutoSize = true };
        private readonly TextBox txtY = new TextBox { Name = "txtY", Left = 275, Top = 67, Width = 75 };
        private readonly Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 46, Top = 120 };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 275, Top = 120 };

        public string MagnetID { get; set; }

        public LabelHelper LabelHelperInstance => Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<LabelHelper>(MagnetID);

        public LabelModel LabelModel { get; set; } = new LabelModel(ControlType.Image);

        public Form_ModifyImage(double width, double height, string x, string y, string magnetId)
        {
            MagnetID = magnetId;
            Text = "修改图片";
            ClientSize = new System.Drawing.Size(400, 170);
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.AddRange(new Control[] { lblWidth, txtWidth, lblHeight, txtHeight, lblX, txtX, lblY, txtY, btnOK, btnCancel });
            txtWidth.Text = Math.Round(width).ToString();
            txtHeight.Text = Math.Round(height).ToString();
            txtX.Text = x;
            txtY.Text = y;
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var result = LabelHelperInstance.Check_textBoxControlInfo(txtWidth, lblWidth.Text, @"^[0-9]+$");
            if (result.Result)
                result = LabelHelperInstance.Check_textBoxControlInfo(txtHeight, lblHeight.Text, @"^[0-9]+$");
            if (result.Result)
                result = LabelHelperInstance.Check_textBoxControlInfo(txtX, lblX.Text, @"^[0-9]+$");
            if (result.Result)
                result = LabelHelperInstance.Check_textBoxControlInfo(txtY, lblY.Text, @"^[0-9]+$");
            if (!result.Result)
            {
                MessageBox.Show(result.ErrorInfo);
                return;
            }
            LabelModel.Width = Convert.ToInt32(txtWidth.Text.Trim());
            LabelModel.Height = Convert.ToInt32(txtHeight.Text.Trim());
            LabelModel.X = Convert.ToInt32(txtX.Text.Trim());
            LabelModel.Y = Convert.ToInt32(txtY.Text.Trim());
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
