using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Windows.Forms;

namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    /// <summary>
    /// 添加/修改文本、图片对话框的共同部分：确定/取消按钮和输入框检查；
    /// 检查通过后由子类把输入写入LabelModel带回
    /// </summary>
    public abstract class LabelDialogForm : Form
    {
        private readonly Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 46 };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 275 };

        public string MagnetID { get; set; }

        public LabelHelper LabelHelperInstance => Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<LabelHelper>(MagnetID);

        public LabelModel LabelModel { get; set; }

        /// <param name="height">对话框高度，按钮在底边往上50处</param>
        protected LabelDialogForm(string magnetId, ControlType controlType, string title, int height)
        {
            MagnetID = magnetId;
            // A fresh LabelModel is made for each dialog. Subclasses fill it in ApplyInputs, and
            // callers read it after OK.
            LabelModel = new LabelModel(controlType);
            Text = title;
            ClientSize = new System.Drawing.Size(400, height);
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            // Both buttons sit 50 above the bottom edge. For example, height 300 puts them at Top
            // 250.
            btnOK.Top = btnCancel.Top = height - 50;
            btnOK.Click += btnOK_Click;
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
        }

        /// <summary>
        /// 放入输入控件，其后是确定/取消按钮
        /// </summary>
        protected void AddInputs(params Control[] inputs)
        {
            // Inputs are added before the buttons, so a subclass passes every input in one call.
            Controls.AddRange(inputs);
            Controls.AddRange(new Control[] { btnOK, btnCancel });
        }

        /// <summary>
        /// 依次检查各输入框（名称取其标签文字，正则为空时只查非空），返回第一个不合格的结果
        /// </summary>
        protected SResultModel<string> Check(params (TextBox box, Label name, string regex)[] inputs)
        {
            // With no inputs the loop never runs and null is returned.
            SResultModel<string> result = null;
            foreach (var input in inputs)
            {
                result = LabelHelperInstance.Check_textBoxControlInfo(input.box, input.name.Text, input.regex);
                // Every input with a pattern is a number; one past int range would make ApplyInputs throw.
                if (result.Result && input.regex != "" && !int.TryParse(input.box.Text.Trim(), out _))
                    result.SetError($"\"{input.name.Text}\"一栏， 填写有错误, 请修改.");
                if (!result.Result)
                    break;
            }
            return result;
        }

        /// <summary>
        /// 检查输入（见Check）
        /// </summary>
        protected abstract SResultModel<string> CheckInputs();

        /// <summary>
        /// 检查通过后把输入写入LabelModel
        /// </summary>
        protected abstract void ApplyInputs();

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A failed check shows the message and leaves the dialog open, with LabelModel
            // untouched.
            var result = CheckInputs();
            if (!result.Result)
            {
                MessageBox.Show(result.ErrorInfo);
                return;
            }
            ApplyInputs();
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
