using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    /// <summary>
    /// 添加图片：图片文件和尺寸（毫米），确定后由LabelModel带回（Value为文件路径、Width、Height）
    /// </summary>
    public class Form_AddImage : LabelDialogForm
    {
        /// <summary>
        /// Fields are created inline, so the controls exist before the base constructor finishes
        /// and AddInputs can place them.
        /// </summary>
        private readonly Label lblPath = new Label { Text = "图片", Left = 30, Top = 30, AutoSize = true };
        private readonly TextBox txtPath = new TextBox { Name = "txtPath", Left = 100, Top = 27, Width = 200 };
        private readonly Button btnBrowse = new Button { Name = "btnBrowse", Text = "...", Left = 310, Top = 26, Width = 40 };
        private readonly Label lblWidth = new Label { Text = "宽度(mm)", Left = 30, Top = 70, AutoSize = true };
        private readonly TextBox txtWidth = new TextBox { Name = "txtWidth", Left = 100, Top = 67, Width = 75 };
        private readonly Label lblHeight = new Label { Text = "高度(mm)", Left = 200, Top = 70, AutoSize = true };
        private readonly TextBox txtHeight = new TextBox { Name = "txtHeight", Left = 275, Top = 67, Width = 75 };

        public Form_AddImage(string magnetId)
            : base(magnetId, ControlType.Image, "添加图片", 170)
        {
            AddInputs(lblPath, txtPath, btnBrowse, lblWidth, txtWidth, lblHeight, txtHeight);
            // Both sizes start at 10 mm so OK works without typing.
            txtWidth.Text = "10";
            txtHeight.Text = "10";
            btnBrowse.Click += (s, e) =>
            {
                // The filter offers only formats that Image.FromFile can open when the picture is
                // added.
                var filechoose = new OpenFileDialog { Filter = "图片|*.png;*.jpg;*.jpeg;*.bmp;*.gif" };
                if (filechoose.ShowDialog() == DialogResult.OK)
                {
                    txtPath.Text = filechoose.FileName;
                }
            };
        }

        /// <summary>
        /// The path only has to be filled in. Width and height must be digits only, so ApplyInputs
        /// can convert them. "0" also passes this pattern.
        /// </summary>
        protected override SResultModel<string> CheckInputs() =>
            Check((txtPath, lblPath, ""), (txtWidth, lblWidth, @"^[0-9]+$"), (txtHeight, lblHeight, @"^[0-9]+$"));

        protected override void ApplyInputs()
        {
            // The path is trimmed, so stray spaces from pasting do not reach Image.FromFile.
            LabelModel.Value = txtPath.Text.Trim();
            LabelModel.Width = Convert.ToInt32(txtWidth.Text.Trim());
            LabelModel.Height = Convert.ToInt32(txtHeight.Text.Trim());
        }
    }
}
