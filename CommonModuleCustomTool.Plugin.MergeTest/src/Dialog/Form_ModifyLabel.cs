using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    /// <summary>
    /// 修改文本：内容、字号和位置（像素），确定后由LabelModel带回（Value、FontSize、X、Y）
    /// </summary>
    public class Form_ModifyLabel : LabelDialogForm
    {
        private readonly Label lblValue = new Label { Text = "文本", Left = 30, Top = 30, AutoSize = true };
        private readonly TextBox txtValue = new TextBox { Name = "txtValue", Left = 100, Top = 27, Width = 250 };
        private readonly Label lblFontSize = new Label { Text = "字号", Left = 30, Top = 70, AutoSize = true };
        private readonly TextBox txtFontSize = new TextBox { Name = "txtFontSize", Left = 100, Top = 67, Width = 75 };
        private readonly Label lblX = new Label { Text = "X", Left = 30, Top = 110, AutoSize = true };
        private readonly TextBox txtX = new TextBox { Name = "txtX", Left = 100, Top = 107, Width = 75 };
        private readonly Label lblY = new Label { Text = "Y", Left = 220, Top = 110, AutoSize = true };
        private readonly TextBox txtY = new TextBox { Name = "txtY", Left = 275, Top = 107, Width = 75 };

        public Form_ModifyLabel(Label label, string x, string y, string magnetId)
            : base(magnetId, ControlType.Label, "修改文本", 210)
        {
            AddInputs(lblValue, txtValue, lblFontSize, txtFontSize, lblX, txtX, lblY, txtY);
            txtValue.Text = label.Text;
            // The cast truncates toward zero, so a 10.5 font shows as 10, and saving without
            // editing writes back 10.
            txtFontSize.Text = ((int)label.Font.Size).ToString();
            txtX.Text = x;
            txtY.Text = y;
        }

        /// <summary>
        /// Font size must be a positive whole number without a leading zero, so 12 passes while 0
        /// and 012 fail. X and Y may be 0.
        /// </summary>
        protected override SResultModel<string> CheckInputs() =>
            Check((txtValue, lblValue, ""), (txtFontSize, lblFontSize, @"^[1-9][0-9]*$"), (txtX, lblX, @"^[0-9]+$"), (txtY, lblY, @"^[0-9]+$"));

        protected override void ApplyInputs()
        {
            // The text is stored exactly as typed, including leading and trailing spaces, while
            // the numeric fields are trimmed.
            LabelModel.Value = txtValue.Text;
            LabelModel.FontSize = Convert.ToInt32(txtFontSize.Text.Trim());
            LabelModel.X = Convert.ToInt32(txtX.Text.Trim());
            LabelModel.Y = Convert.ToInt32(txtY.Text.Trim());
        }
    }
}
