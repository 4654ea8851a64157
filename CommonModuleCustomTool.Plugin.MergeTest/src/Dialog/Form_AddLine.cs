/*
 * A small modal dialog that asks for a height and a width, each box prefilled with 10. OK
 * validates both boxes through a LabelHelper found by MagnetID, parses them, stores them in
 * LabelModel and closes with DialogResult.OK. Cancel closes with DialogResult.Cancel and leaves
 * LabelModel untouched.
 */
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    public partial class Form_AddLine : Form
    {
        public string MagnetID { get; set; }
        public MergeTest.Functions.LabelHelper LabelHelperInstance
        {
            get
            {
                // The helper is looked up again on every access, keyed by MagnetID, so MagnetID
                // must be set before the first click; the constructor sets it before
                // InitializeComponent.
                return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<Functions.LabelHelper>(MagnetID);
            }
        }
        /// <summary>
        /// Holds the dialog's output, but Height and Width are written only on a successful OK, so
        /// callers should read them only after DialogResult.OK.
        /// </summary>
        public Model.LabelModel LabelModel { get; set; } = new Model.LabelModel(Model.ControlType.Image);

        public Form_AddLine(string magnetId)
        {
            MagnetID = magnetId;
            InitializeComponent();
            txtWidth.Text = "10";
            txtHeight.Text = "10";

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Model.SResultModel<string> result = new Model.SResultModel<string>();
            // Allows only digits but also an empty string; the check turns an empty box back and
            // the conversion below a value past int range.
            string errorInfo = "^[0-9]*$";

            // Height is checked before width, so when both boxes are wrong only the height message
            // appears.
            result = LabelHelperInstance.Check_textBoxControlInfo(txtHeight, lblHeight.Text, errorInfo);
            if (!result.Result)
            {
                MessageBox.Show(result.ErrorInfo);
                return;
            }
            result = LabelHelperInstance.Check_textBoxControlInfo(txtWidth, lblWidth.Text, errorInfo);
            if (!result.Result)
            {
                MessageBox.Show(result.ErrorInfo);
                return;
            }

            int height;
            int width;
            if (!int.TryParse(txtHeight.Text, out height))
            {
                MessageBox.Show($"\"{lblHeight.Text}\"一栏， 填写有错误, 请修改.");
                return;
            }
            if (!int.TryParse(txtWidth.Text, out width))
            {
                MessageBox.Show($"\"{lblWidth.Text}\"一栏， 填写有错误, 请修改.");
                return;
            }

            // DialogResult is set only after both sizes have converted.
            DialogResult = DialogResult.OK;
            LabelModel.Height = height;
            LabelModel.Width = width;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel writes nothing into LabelModel.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
