/*
 * A modal dialog pre-fills width, height and X/Y boxes, validates them when OK is clicked, and
 * copies the integer values into LabelModel before closing with DialogResult.OK. Cancel closes
 * with DialogResult.Cancel and leaves LabelModel untouched. The helper used for validation is
 * looked up through MagnetID, so that ID must be set before OK is clicked.
 */
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    public partial class Form_ModifyLine : Form
    {
        public Form_ModifyLine(double width, double height, string x, string y, string magnetId)
        {
            MagnetID = magnetId;
            this.InitializeComponent();
            // A fractional width such as 12.5 is shown as "12.5", which fails the digits-only
            // check on OK unless the user edits it.
            this.txtWidth.Text = width.ToString();
            this.txtHeight.Text = height.ToString();
            this.txtX.Text = x;
            this.txtY.Text = y;
        }

        public string MagnetID { get; set; }

        public LabelHelper LabelHelperInstance
        {
            // The helper is resolved again on every access, keyed by the current MagnetID.
            get { return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<LabelHelper>(this.MagnetID); }
        }

        /// <summary>
        /// Callers read this after the dialog returns OK, because only the OK path writes to it.
        /// </summary>
        public LabelModel LabelModel { get; set; } = new LabelModel(ControlType.Line);

        private void btnOK_Click(object sender, EventArgs e)
        {
            SResultModel<string> resultModel = new SResultModel<string>();
            // Only digits match, so "-3" and "1.5" are rejected, and negative coordinates can't be
            // entered.
            string regular = @"^[0-9]*$";
            resultModel = LabelHelperInstance.Check_textBoxControlInfo(this.txtHeight, this.lblHeight.Text, regular);
            if (!resultModel.Result)
            {
                MessageBox.Show(resultModel.ErrorInfo);
                return;
            }
            resultModel = LabelHelperInstance.Check_textBoxControlInfo(this.txtWidth, this.lblWidth.Text, regular);
            if (!resultModel.Result)
            {
                MessageBox.Show(resultModel.ErrorInfo);
                return;
            }

            resultModel = LabelHelperInstance.Check_textBoxControlInfo(this.txtX, this.lblX.Text, regular);
            if (!resultModel.Result)
            {
                MessageBox.Show(resultModel.ErrorInfo);
                return;
            }

            resultModel = LabelHelperInstance.Check_textBoxControlInfo(this.txtY, this.lblY.Text, regular);
            if (!resultModel.Result)
            {
                MessageBox.Show(resultModel.ErrorInfo);
                return;
            }

            // The model is written only after all four checks pass and all four values fit an int.
            int height, width, x, y;
            // A digit string can still fail here: "99999999999" matches the pattern but overflows
            // int.
            if (!int.TryParse(this.txtHeight.Text, out height) || !int.TryParse(this.txtWidth.Text, out width) ||
                !int.TryParse(this.txtX.Text, out x) || !int.TryParse(this.txtY.Text, out y))
            {
                MessageBox.Show("填写有错误, 请修改.");
                return;
            }
            this.DialogResult = DialogResult.OK;
            LabelModel.Height = height;
            LabelModel.Width = width;
            LabelModel.X = x;
            LabelModel.Y = y;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
