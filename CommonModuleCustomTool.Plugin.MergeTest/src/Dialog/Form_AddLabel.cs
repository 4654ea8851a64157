using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    /// <summary>
    /// 添加文本：输入文本内容和字号，确定后由LabelModel带回（Value、FontSize）
    /// </summary>
    public class Form_AddLabel : LabelDialogForm
    {
        private readonly Label lblValue = new Label { Text = "文本", Left = 30, Top = 30, AutoSize = true };
        private readonly TextBox txtValue = new TextBox { Name = "txtValue", Left = 100, Top = 27, Width = 250 };
        private readonly Label lblFontSize = new Label { Text = "字号", Left = 30, Top = 70, AutoSize = true };
        private readonly TextBox txtFontSize = new TextBox { Name = "txtFontSize", Left = 100, Top = 67, Width = 75 };

        public Form_AddLabel(string magnetId)
            : base(magnetId, ControlType.Label, "添加文本", 170)
        {
            AddInputs(lblValue, txtValue, lblFontSize, txtFontSize);
            // Font size starts at 9 so OK works without typing.
            txtFontSize.Text = "9";
        }

        /// <summary>
        /// Font size must be a positive whole number with no leading zero, so 0 and "09" are turned
        /// back.
        /// </summary>
        protected override SResultModel<string> CheckInputs() =>
            Check((txtValue, lblValue, ""), (txtFontSize, lblFontSize, @"^[1-9][0-9]*$"));

        protected override void ApplyInputs()
        {
            // The text is kept as typed, unlike the size, so leading and trailing spaces reach the
            // label.
            LabelModel.Value = txtValue.Text;
            LabelModel.FontSize = Convert.ToInt32(txtFontSize.Text.Trim());
        }
    }
}
