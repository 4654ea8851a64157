using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    /// <summary>
    /// 添加图片：图片文件和尺寸（毫米），确定后由LabelModel带回（Value为文件路径、Width、Height）
    /// </summary>
    public class Form_AddImage : Form
    {
        private readonly Label lblPath = new Label { Text = "图片", Left = 30, Top = 30, AutoSize = true };
        private readonly TextBox txtPath = new TextBox { Name = "txtPath", Left = 100, Top = 27, Width = 200 };
        private readonly Button btnBrowse = new Button { Name = "btnBrowse", Text = "...", Left = 310, Top = 26, Width = 40 };
        private readonly Label lblWidth = new Label { Text = "宽度(mm)", Left = 30, Top = 70, AutoSize = true };
        private readonly TextBox txtWidth = new TextBox { Name = "txtWidth", Left = 100, Top = 67, Width = 75 };
        private readonly Label lblHeight = new Label { Text = "高度(mm)", Left = 200, Top = 70, AutoSize = true };
        private readonly TextBox txtHeight = new TextBox { Name = "txtHeight", Left = 275, Top = 67, Width = 75 };
        private readonly Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 46, Top = 120 };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 275, Top = 120 };

        public string MagnetID { get; set; }

        public LabelHelper LabelHelperInstance => Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<LabelHelper>(MagnetID);

        public LabelModel LabelModel { get; set; } = new LabelModel(ControlType.Image);

        public Form_AddImage(string magnetId)
        {
            MagnetID = magnetId;
            Text = "添加图片";
            ClientSize = new System.Drawing.Size(400, 170);
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            Controls.AddRange(new Control[] { lblPath, txtPath, btnBrowse, lblWidth, txtWidth, lblHeight, txtHeight, btnOK, btnCancel });
            txtWidth.Text = "10";
            txtHeight.Text = "10";
            btnBrowse.Click += (s, e) =>
            {
                var filechoose = new OpenFileDialog { Filter = "图片|*.png;*.jpg;*.jpeg;*.bmp;*.gif" };
                if (filechoose.ShowDialog() == DialogResult.OK)
                {
                    txtPath.Text = filechoose.FileName;
                }
            };
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            var result = LabelHelperInstance.Check_textBoxControlInfo(txtPath, lblPath.Text);
            if (result.Result)
                result = LabelHelperInstance.Check_textBoxControlInfo(txtWidth, lblWidth.Text, @"^[0-9]+$");
            if (result.Result)
                result = LabelHelperInstance.Check_textBoxControlInfo(txtHeight, lblHeight.Text, @"^[0-9]+$");
            if (!result.Result)
            {
                MessageBox.Show(result.ErrorInfo);
                return;
            }
            LabelModel.Value = txtPath.Text.Trim();
            LabelModel.Width = Convert.ToInt32(txtWidth.Text.Trim());
            LabelModel.Height = Convert.ToInt32(txtHeight.Text.Trim());
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
