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
                return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<Functions.LabelHelper>(MagnetID);
            }
        }
        public Model.LabelModel LabelModel { get; set; } = new Model.LabelModel(Model.ControlType.Image);

        public Form_AddLine(string magnetId)
        {
            MagnetID = magnetId;
            InitializeComponent();
            // Both sizes start at 10 so OK works without typing.
            txtWidth.Text = "10";
            txtHeight.Text = "10";

        }

        /// <summary>
        /// Both sizes must be digit-only; the first failing box shows its message and keeps the
        /// dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Model.SResultModel<string> result = new Model.SResultModel<string>();
            // Allows only digits but also an empty string, and a value past int range makes the
            // conversion below throw.
            string errorInfo = "^[0-9]*$";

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

            // DialogResult is set before conversion, so if conversion throws the dialog still
            // reads as OK with the model unchanged.
            DialogResult = DialogResult.OK;
            LabelModel.Height = Convert.ToInt32(txtHeight.Text);
            LabelModel.Width = Convert.ToInt32(txtWidth.Text);
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
