using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    /// <summary>
    /// 修改图片：尺寸（毫米）和位置（像素），确定后由LabelModel带回（Width、Height、X、Y）
    /// </summary>
    public class Form_ModifyImage : LabelDialogForm
    {
        private readonly Label lblWidth = new Label { Text = "宽度(mm)", Left = 30, Top = 30, AutoSize = true };
        private readonly TextBox txtWidth = new TextBox { Name = "txtWidth", Left = 100, Top = 27, Width = 75 };
        private readonly Label lblHeight = new Label { Text = "高度(mm)", Left = 200, Top = 30, AutoSize = true };
        private readonly TextBox txtHeight = new TextBox { Name = "txtHeight", Left = 275, Top = 27, Width = 75 };
        private readonly Label lblX = new Label { Text = "X", Left = 30, Top = 70, AutoSize = true };
        private readonly TextBox txtX = new TextBox { Name = "txtX", Left = 100, Top = 67, Width = 75 };
        private readonly Label lblY = new Label { Text = "Y", Left = 200, Top = 70, AutoSize = true };
        private readonly TextBox txtY = new TextBox { Name = "txtY", Left = 275, Top = 67, Width = 75 };

        public Form_ModifyImage(double width, double height, string x, string y, string magnetId)
            : base(magnetId, ControlType.Image, "修改图片", 170)
        {
            AddInputs(lblWidth, txtWidth, lblHeight, txtHeight, lblX, txtX, lblY, txtY);
            // Math.Round rounds halves to even, so 12.5 shows as 12 and 13.5 as 14. The fraction
            // is dropped before the digits-only check ever sees it.
            txtWidth.Text = Math.Round(width).ToString();
            txtHeight.Text = Math.Round(height).ToString();
            txtX.Text = x;
            txtY.Text = y;
        }

        /// <summary>
        /// Each field needs one or more digits with no sign, decimal point or spaces, so an empty
        /// box, -5 or 3.5 fails.
        /// </summary>
        protected override SResultModel<string> CheckInputs() =>
            Check((txtWidth, lblWidth, @"^[0-9]+$"), (txtHeight, lblHeight, @"^[0-9]+$"), (txtX, lblX, @"^[0-9]+$"), (txtY, lblY, @"^[0-9]+$"));

        protected override void ApplyInputs()
        {
            // Width and height are kept in millimetres and X and Y in pixels, with no unit
            // conversion here.
            LabelModel.Width = Convert.ToInt32(txtWidth.Text.Trim());
            LabelModel.Height = Convert.ToInt32(txtHeight.Text.Trim());
            LabelModel.X = Convert.ToInt32(txtX.Text.Trim());
            LabelModel.Y = Convert.ToInt32(txtY.Text.Trim());
        }
    }
}
