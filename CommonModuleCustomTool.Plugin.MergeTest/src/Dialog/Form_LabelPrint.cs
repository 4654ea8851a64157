/*
 * Lets the user lay out a printable label on a white panel, preview it through a print document,
 * and save or reload the layout as a JSON template. Five fixed text fields and a QR box come from
 * the designer, and text, image and line elements can be added at run time. All of them share one
 * set of drag handlers that keep moves inside the panel, and a right click deletes the element.
 * Each added or reloaded element is recorded by control name in the LabelModelTemp list of the
 * injected Global object, which preview and save read for image file paths. Preview and save both
 * turn the panel's visible controls into LabelModel entries, and the print handler draws from the
 * snapshot that preview last built; the chosen template path and the auto-print flag are restored
 * on start and stored again on close.
 */
using Torrolor.LANVATRA.Frame.Utility.Helper;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Torrolor.LANVATRA.Frame.Utility;
using Torrolor.LANVATRA.Frame.DataCache;
using System.Drawing.Imaging;
using VELNEVIO.TALRIMEX.TestStudioFramework.Model;
using System.Drawing.Printing;


namespace CommonModuleCustomTool.Plugin.MergeTest.Dialog
{
    public partial class Form_LabelPrint : Form
    {
        /// <summary>
        /// Resolved from the injection helper on every get, keyed by MagnetID, so MagnetID has to
        /// be set before any sizing call runs. It converts between millimetres and panel pixels in
        /// both directions.
        /// </summary>
        public LabelHelper LabelHelperInstance
        {
            get
            {
                return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<LabelHelper>(this.MagnetID);
            }
        }

        /// <summary>
        /// Scope key for the injected LabelHelper and Global instances and part of the local
        /// storage key, so each MagnetID keeps its own stored template path and auto-print flag.
        /// </summary>
        public string MagnetID { get; set; }

        /// <summary>
        /// Also resolved per access by MagnetID; it carries the LabelModelTemp registry of elements
        /// on the panel and the IsAutoPrint flag that is set when the form closes.
        /// </summary>
        public Global GlobalInstance
        {
            get
            {
                return Torrolor.LANVATRA.Frame.Utility.InjectHelper.GetInstance<Global>(this.MagnetID);
            }
        }

        public Font FoolterWorkCode;

        /// <summary>
        /// Snapshot of the panel that btnPreview_Click rebuilds on every preview and
        /// Printdocument_PrintPage draws from; until the first preview it is an empty LabelInfo.
        /// </summary>
        private LabelInfo labelInfoTemp = new LabelInfo();

        /// <summary>
        /// Folder for template files under the user data path; InitLabelPrintDialog creates it when
        /// missing, the open, save and select dialogs start there, and btnSave always writes into
        /// it.
        /// </summary>
        private string labelTemplatePath = Torrolor.LANVATRA.Frame.Utility.PathConstants.UserDataPath + @"LabelTemplate\";

        public Form_LabelPrint(string magnetID)
        {
            // MagnetID is assigned before anything else because InitLabelPrintDialog reads
            // LabelHelperInstance, which is resolved through it.
            this.MagnetID = magnetID;
            InitializeComponent();
            this.LabelEditPanel.AllowDrop = true;
            InitLabelPrintDialog();
        }

        /// <summary>
        /// 初始化标签打印对话框
        /// </summary>
        public void InitLabelPrintDialog()
        {
            // Today's date in yyyy-MM-dd form; the text is fixed when the dialog opens and is
            // printed as plain text like any other label.
            lblDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            this.QRCodeSize.Text = "30";
            // Sizes the QR box to 30 mm square directly, matching the QR size box text, rather
            // than relying on QRCodeSize_TextChanged.
            this.pb_QRCode.Width = (int)LabelHelperInstance.MillimetersToPixelsWidth(LabelEditPanel, 30);
            this.pb_QRCode.Height = (int)LabelHelperInstance.MillimetersToPixelsHeight(LabelEditPanel, 30);
            // Region defaults to the first entry, 国内, and together with its caption stays hidden
            // until IsDownloadApp is checked.
            this.AreaType.SelectedIndex = 0;
            this.LabelType.SelectedIndex = 0;
            this.AreaType.Visible = false;
            this.lblType.Visible = false;
            if(!System.IO.Directory.Exists(labelTemplatePath))
            {
                System.IO.Directory.CreateDirectory(labelTemplatePath);
            }
            // StoreData writes under the same struct name and per-MagnetID key, so the values
            // stored at the last close are read back here.
            string structName = "CMGodData";
            string key = "Form_LabelPrint_" + this.MagnetID;
            try
            {
                // The stored data is a list of key/value pairs keyed by control Name; if the fetch
                // itself throws, the outer catch clears both settings.
                List<KeyValueModel> fetchDataRes = LocalDataManager.FetchData<List<KeyValueModel>>(structName, key);
                try
                {
                    this.WPFDispatcherInvoke(() =>
                    {
                        // Takes the value stored under the LabelTempPath control's name; with no
                        // matching pair, FirstOrDefault gives null and the text box gets null.
                        this.LabelTempPath.Text = fetchDataRes.Where(x => x.Key.Equals(this.LabelTempPath.Name)).FirstOrDefault()?.Value;
                    });
                }
                catch
                {
                    // Each restore has its own catch, so a failure while reading the path still
                    // lets the auto-print flag be restored.
                    this.LabelTempPath.Text = string.Empty;
                }
                try
                {
                    this.WPFDispatcherInvoke(() =>
                    {
                        // StoreData writes the flag as True or False, which Convert.ToBoolean
                        // reads back; a missing pair yields a null string, and Convert.ToBoolean
                        // of a null string returns false.
                        this.cbAutoPrint.Checked = Convert.ToBoolean(fetchDataRes.Where(x => x.Key.Equals(this.cbAutoPrint.Name)).FirstOrDefault()?.Value);
                    });
                }
                catch
                {
                    this.cbAutoPrint.Checked = false;
                }
            }
            catch
            {
                // Fallback when the fetch fails: empty path and auto-print off.
                this.LabelTempPath.Text = string.Empty;
                this.cbAutoPrint.Checked = false;
            }
        }

        /// <summary>
        /// 标签绑定事件
        /// </summary>
        /// <param name="label"></param>
        public void LabelEvent(Label label)
        {
            // Adds the same drag, delete and edit handlers that the designer wires to the five
            // fixed labels, so a run-time text label behaves like them.
            label.MouseMove += new MouseEventHandler(this.lbl_MouseMove);
            label.MouseDown += new MouseEventHandler(this.lbl_MouseDown);
            label.MouseUp += new MouseEventHandler(this.lbl_MouseUp);
            label.DoubleClick += new EventHandler(this.Label_MouseDoubleClick);
        }
        /// <summary>
        /// 图片绑定事件
        /// </summary>
        /// <param name="image"></param>
        public void ImageEvent(PictureBox image)
        {
            // Image elements get the PictureBox handlers, whose double click edits size in
            // millimetres.
            image.MouseDown += new MouseEventHandler(this.image_MouseDown);
            image.MouseMove += new MouseEventHandler(this.image_MouseMove);
            image.MouseUp += new MouseEventHandler(this.image_MouseUp);
            image.DoubleClick += new EventHandler(this.image_DoubleClick);
        }

        /// <summary>
        /// LINE绑定事件
        /// </summary>
        /// <param name="label"></param>
        public void LineEvent(Label label)
        {
            // Lines are Labels with a black background, but they get their own handlers so a
            // double click opens the line editor, which edits size, instead of the text editor.
            label.MouseMove += new MouseEventHandler(this.Line_MouseMove);
            label.MouseDown += new MouseEventHandler(this.Line_MouseDown);
            label.MouseUp += new MouseEventHandler(this.Line_MouseUp);
            label.DoubleClick += new EventHandler(this.Line_MouseDoubleClick);
        }

        /// <summary>
        /// Shared by all three handler sets: set on a left press and cleared on a left release, and
        /// only while it is true do moves reposition the control under the pointer.
        /// </summary>
        private bool isMouseDown = false;

        /// <summary>
        /// Grab point inside the pressed control, in that control's own coordinates, so the control
        /// keeps the same spot under the pointer while it is dragged.
        /// </summary>
        private System.Drawing.Point mouseOffset;

        /// <summary>
        /// A left press starts a drag; a right press asks for confirmation and then removes the
        /// text label from the panel and its entry from LabelModelTemp.
        /// </summary>
        private void lbl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.mouseOffset.X = e.X;
                this.mouseOffset.Y = e.Y;
                this.isMouseDown = true;
            }
            else if (e.Button == MouseButtons.Right)
            {
                Label label = sender as Label;
                if (MessageBox.Show("确定要删除吗？", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.LabelEditPanel.Controls.Remove(label);
                    var labelModel = this.GlobalInstance.LabelModelTemp.Where(x => x.Key.Equals(label.Name)).FirstOrDefault();

                    if (labelModel != null)
                        this.GlobalInstance.LabelModelTemp.Remove(labelModel);

                    // Deleting one of the five fixed labels disables its show box, since that box
                    // would otherwise toggle a label no longer on the panel; names of added labels
                    // match no case.
                    switch (label.Name)
                    {
                        case "lblDeviceName":
                            this.ShowDeviceName.Enabled = false;
                            break;

                        case "lblSN":
                            this.ShowSN.Enabled = false;
                            break;

                        case "lblMAC":
                            this.ShowMAC.Enabled = false;
                            break;

                        case "lblActiveCode":
                            this.ShowActiveCode.Enabled = false;
                            break;

                        case "lblDate":
                            this.ShowDate.Enabled = false;
                            break;
                    }
                }
            }
        }

        private void lbl_MouseMove(object sender, MouseEventArgs e)
        {
            Label label = sender as Label;
            if (this.isMouseDown)
            {
                // New left edge = current left + pointer X - grab X. Example: a label at Left 50
                // grabbed at X 10 with the pointer now at X 25 gives x = 65; with panel width 400
                // and label width 144, any x above 256 is pulled back to 256 so the right edge
                // stays inside.
                int x = label.Left + e.X - this.mouseOffset.X;
                if (x + label.Width > this.LabelEditPanel.Width)
                {
                    x = this.LabelEditPanel.Width - label.Width;
                }
                else if (x < 0)
                {
                    x = 0;
                }
                // The same calculation and clamp vertically, against the panel height.
                int y = label.Top + e.Y - this.mouseOffset.Y;
                if (y + label.Height > this.LabelEditPanel.Height)
                {
                    y = this.LabelEditPanel.Height - label.Height;
                }
                else if (y < 0)
                {
                    y = 0;
                }
                label.Location = new System.Drawing.Point(x, y);
            }
        }

        private void lbl_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left release ends the drag, matching the left press that began it.
            if (e.Button == MouseButtons.Left)
            {
                this.isMouseDown = false;
            }
        }

        private void Label_MouseDoubleClick(object sender, EventArgs e)
        {
            Label label = sender as Label;
            // The edit dialog gets the label and its current position as strings; on OK its
            // LabelModel supplies the new text, font size and position.
            Form_ModifyLabel frmModifyLabel = new Form_ModifyLabel(label, label.Location.X.ToString(), label.Location.Y.ToString(), this.MagnetID);
            if (frmModifyLabel.ShowDialog() == DialogResult.OK)
            {
                label.Text = frmModifyLabel.LabelModel.Value;
                // The font family is always reset to 微软雅黑 here; only the size comes from the
                // dialog.
                label.Font = new Font("微软雅黑", frmModifyLabel.LabelModel.FontSize);
                label.Location = new System.Drawing.Point((int)frmModifyLabel.LabelModel.X, (int)frmModifyLabel.LabelModel.Y);
            }
        }

        /// <summary>
        /// Same drag start as for labels. Right-click deletion of an image removes only the panel
        /// control and its registry entry, since no show box belongs to it.
        /// </summary>
        private void image_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.mouseOffset.X = e.X;
                this.mouseOffset.Y = e.Y;
                this.isMouseDown = true;
            }
            else if (e.Button == MouseButtons.Right)
            {
                PictureBox pictureBox = sender as PictureBox;
                if (MessageBox.Show("确定要删除吗？", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.LabelEditPanel.Controls.Remove(pictureBox);
                    var labelModel = this.GlobalInstance.LabelModelTemp.Where(x => x.Key.Equals(pictureBox.Name)).FirstOrDefault();

                    if (labelModel != null)
                        this.GlobalInstance.LabelModelTemp.Remove(labelModel);
                }
            }
        }

        private void image_MouseMove(object sender, MouseEventArgs e)
        {
            PictureBox image = sender as PictureBox;
            if (this.isMouseDown)
            {
                // Same clamped move as lbl_MouseMove, applied to the PictureBox bounds.
                int x = image.Left + e.X - this.mouseOffset.X;
                if (x + image.Width > this.LabelEditPanel.Width)
                {
                    x = this.LabelEditPanel.Width - image.Width;
                }
                else if (x < 0)
                {
                    x = 0;
                }
                int y = image.Top + e.Y - this.mouseOffset.Y;
                if (y + image.Height > this.LabelEditPanel.Height)
                {
                    y = this.LabelEditPanel.Height - image.Height;
                }
                else if (y < 0)
                {
                    y = 0;
                }
                image.Location = new System.Drawing.Point(x, y);
            }
        }

        private void image_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.isMouseDown = false;
            }
        }

        private void image_DoubleClick(object sender, EventArgs e)
        {
            PictureBox image = sender as PictureBox;
            // Size goes to the image editor in millimetres and comes back the same way, while
            // position is passed and returned in panel pixels.
            double lableWidth = LabelHelperInstance.PixelsToMillimetersWidth(LabelEditPanel, image.Width);
            double labelHeight = LabelHelperInstance.PixelsToMillimetersHeight(LabelEditPanel, image.Height);
            Form_ModifyImage frmModifyImage = new Form_ModifyImage(lableWidth, labelHeight, image.Location.X.ToString(), image.Location.Y.ToString(),this.MagnetID);
            if (frmModifyImage.ShowDialog() == DialogResult.OK)
            {
                // Convert.ToInt64 makes the returned size a whole number of millimetres before it
                // is converted back to pixels.
                image.Width = (int)LabelHelperInstance.MillimetersToPixelsWidth(LabelEditPanel, Convert.ToInt64(frmModifyImage.LabelModel.Width));
                image.Height = (int)LabelHelperInstance.MillimetersToPixelsHeight(LabelEditPanel, Convert.ToInt64(frmModifyImage.LabelModel.Height));
                image.Location = new System.Drawing.Point((int)frmModifyImage.LabelModel.X, (int)frmModifyImage.LabelModel.Y);
            }
        }

        /// <summary>
        /// Line deletion follows the image path: the panel control and its registry entry only.
        /// </summary>
        private void Line_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.mouseOffset.X = e.X;
                this.mouseOffset.Y = e.Y;
                this.isMouseDown = true;
            }
            else if (e.Button == MouseButtons.Right)
            {
                Label label = sender as Label;
                if (MessageBox.Show("确定要删除吗？", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.LabelEditPanel.Controls.Remove(label);
                    var labelModel = this.GlobalInstance.LabelModelTemp.Where(x => x.Key.Equals(label.Name)).FirstOrDefault();

                    if (labelModel != null)
                        this.GlobalInstance.LabelModelTemp.Remove(labelModel);
                }
            }
        }

        private void Line_MouseMove(object sender, MouseEventArgs e)
        {
            Label label = sender as Label;
            if (this.isMouseDown)
            {
                // Same clamped move as for text labels.
                int x = label.Left + e.X - this.mouseOffset.X;
                if (x + label.Width > this.LabelEditPanel.Width)
                {
                    x = this.LabelEditPanel.Width - label.Width;
                }
                else if (x < 0)
                {
                    x = 0;
                }
                int y = label.Top + e.Y - this.mouseOffset.Y;
                if (y + label.Height > this.LabelEditPanel.Height)
                {
                    y = this.LabelEditPanel.Height - label.Height;
                }
                else if (y < 0)
                {
                    y = 0;
                }
                label.Location = new System.Drawing.Point(x, y);
            }
        }

        private void Line_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.isMouseDown = false;
            }
        }

        private void Line_MouseDoubleClick(object sender, EventArgs e)
        {
            Label label = sender as Label;
            // The line editor works like the image editor: size in millimetres, position in panel
            // pixels.
            double lableWidth = LabelHelperInstance.PixelsToMillimetersWidth(LabelEditPanel, label.Width);
            double labelHeight = LabelHelperInstance.PixelsToMillimetersHeight(LabelEditPanel, label.Height);
            Form_ModifyLine frmModifyLine = new Form_ModifyLine(lableWidth, labelHeight, label.Location.X.ToString(), label.Location.Y.ToString(),this.MagnetID);
            if (frmModifyLine.ShowDialog() == DialogResult.OK)
            {
                label.Location = new System.Drawing.Point((int)frmModifyLine.LabelModel.X, (int)frmModifyLine.LabelModel.Y);
                label.Width = (int)LabelHelperInstance.MillimetersToPixelsWidth(LabelEditPanel, Convert.ToInt64(frmModifyLine.LabelModel.Width));
                label.Height = (int)LabelHelperInstance.MillimetersToPixelsHeight(LabelEditPanel, Convert.ToInt64(frmModifyLine.LabelModel.Height));
            }
        }

        /// <summary>
        /// 标签打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [Obsolete]
        public void Printdocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Draws each entry of the last preview snapshot in list order, which is the panel's
            // control order, so where entries overlap the later ones paint over the earlier ones.
            foreach(var item in labelInfoTemp.LabelInfos)
            {
                // The QR payload is always derived from the same fixed twenty-digit code through
                // GetActiveCode, recomputed for each entry.
                var barcode = Torrolor.LANVATRA.Frame.Utility.Singleton<CommonFunctionHelper>.Instance.GetActiveCode("01234567890123456789");
                if (item.ControlType == ControlType.Label)
                {
                    string text = item.Value;
                    // Text is drawn at the stored panel position in Arial at the stored size,
                    // whatever font family the label had on screen.
                    e.Graphics.DrawString(text, new System.Drawing.Font(new FontFamily("Arial"), item.FontSize), Brushes.Black, (float)item.X, (float)item.Y);
                }
                else if (item.ControlType == ControlType.Image)
                {
                    //给二维码资源文件设置宽高
                    Image QRCodeImage = null;
                    string text = barcode;
                    //判断是否是二维码
                    if (item.Key.Equals(this.pb_QRCode.Name))
                    {
                        if (labelInfoTemp.IsDownloadApp)
                        {
                            string domesticURL = @"http://domestic.example/QRCode.html?";
                            string overseasUrl = @"http://overseas.example/QRCode.html?";
                            // With download links on, the payload is one of two fixed URL prefixes
                            // followed by the code: the first when AreaType is 国内, the second for
                            // any other value.
                            text = labelInfoTemp.AreaType.Equals("国内") ? domesticURL + barcode : overseasUrl + barcode;
                        }
                        // The entry's width is passed as the size argument of the barcode
                        // library's QR drawer, and DrawImage then scales the result into the
                        // entry's box.
                        QRCodeImage = Zen.Barcode.BarcodeDrawFactory.CodeQr.Draw(text, Convert.ToInt32(item.Width));
                    }
                    else
                    {
                        QRCodeImage = Image.FromFile(item.Value);
                    }
                    e.Graphics.DrawImage(QRCodeImage, (float)item.X, (float)item.Y, (float)item.Width, (float)item.Height);
                }
                else if (item.ControlType == ControlType.Line)
                {
                    // A line prints as a filled black rectangle with the element's width and
                    // height, so its thickness is whichever of the two dimensions is small.
                    e.Graphics.FillRectangle(Brushes.Black, (float)item.X, (float)item.Y, (float)item.Width, (float)item.Height);
                }
            }
        }

        /// <summary>
        /// 添加文本
        /// </summary>
        /// <returns></returns>
        public SResultModel<Label> AddText()
        {
            // On OK the new label is returned through SetData; a cancelled dialog returns an error
            // with an empty message, so callers test Result before using Data.
            SResultModel<Label> result = new SResultModel<Label>();
            try
            {
                Form_AddLabel frmAddLabel = new Form_AddLabel(this.MagnetID);
                if (frmAddLabel.ShowDialog() == DialogResult.OK)
                {
                    // Named with the Label prefix and a timestamp to the second; preview and save
                    // treat any label not starting with Line as text. Two labels added within the
                    // same second get the same name, and registry lookups by name then find the
                    // first.
                    Label label = new Label
                    {
                        Name = "Label" + DateTime.Now.ToString("yyMMddHHmmss"),
                        Text = frmAddLabel.LabelModel.Value,
                        Font = new Font("微软雅黑", frmAddLabel.LabelModel.FontSize),
                        AutoSize = true
                    };
                    LabelEvent(label);
                    result.SetData(label);
                }
                else
                {
                    result.SetError(string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and returned as text rather than thrown, so the click handler
                // adds nothing.
                LoggerHelper.DefaultLogger.Error(ex);
                result.SetError(ex.ToString());
            }
            return result;
        }
        /// <summary>
        /// 添加图片
        /// </summary>
        /// <returns></returns>
        public SResultModel<PictureBox> AddImage()
        {
            SResultModel<PictureBox> result = new SResultModel<PictureBox>();
            try
            {
                string filePath = string.Empty;
                Form_AddImage frmAddImage = new Form_AddImage(this.MagnetID);
                if (frmAddImage.ShowDialog() == DialogResult.OK)
                {
                    // Width and height arrive in millimetres and become whole numbers through
                    // Convert.ToInt64 before conversion to panel pixels.
                    PictureBox image = new PictureBox
                    {
                        Name = "Image" + DateTime.Now.ToString("yyMMddHHmmss"),
                        Width = (int)LabelHelperInstance.MillimetersToPixelsWidth(LabelEditPanel, Convert.ToInt64(frmAddImage.LabelModel.Width)),
                        Height = (int)LabelHelperInstance.MillimetersToPixelsHeight(LabelEditPanel, Convert.ToInt64(frmAddImage.LabelModel.Height)),
                        BackgroundImageLayout = ImageLayout.Stretch
                    };
                    filePath = frmAddImage.LabelModel.Value;
                    // The picked file is shown as a stretched background image, not through Image
                    // as on the designer's QR box.
                    Image img = Image.FromFile(filePath);
                    image.BackgroundImage = img;
                    ImageEvent(image);
                    result.SetData(image);
                    // The file path travels back in Message; AddLabelType_Click stores it as the
                    // registry Value that preview and save later read for this image.
                    result.Message = filePath;
                }
                else
                {
                    result.SetError(string.Empty);
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                result.SetError(ex.ToString());
            }
            return result;
        }

        public SResultModel<Label> AddLine()
        {
            SResultModel<Label> result = new SResultModel<Label>();
            try
            {
                Form_AddLine frmAddLine = new Form_AddLine(this.MagnetID);
                if (frmAddLine.ShowDialog() == DialogResult.OK)
                {
                    // The Line prefix is what preview and save test to tell lines from text
                    // labels; the line has no text and shows only its black background.
                    Label line = new Label
                    {
                        Name = "Line" + DateTime.Now.ToString("yyMMddHHmmss"),
                        BackColor = Color.Black,
                        Width = (int)LabelHelperInstance.MillimetersToPixelsWidth(LabelEditPanel, Convert.ToInt64(frmAddLine.LabelModel.Width)),
                        Height = (int)LabelHelperInstance.MillimetersToPixelsHeight(LabelEditPanel, Convert.ToInt64(frmAddLine.LabelModel.Height))
                    };
                    LineEvent(line);
                    result.SetData(line);
                }
                else
                {
                    result.SetError(string.Empty);
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                result.SetError(ex.ToString());
            }
            return result;
        }
        private void ShowDeviceName_CheckedChanged(object sender, EventArgs e)
        {
            // Hidden labels are skipped by preview and save, so unchecking a field leaves it out
            // of both the print and the template.
            this.lblDeviceName.Visible = this.ShowDeviceName.Checked;
        }

        private void ShowSN_CheckedChanged(object sender, EventArgs e)
        {
            this.lblSN.Visible = this.ShowSN.Checked;
        }

        private void ShowMAC_CheckedChanged(object sender, EventArgs e)
        {
            this.lblMAC.Visible = this.ShowMAC.Checked;
        }

        private void ShowActiveCode_CheckedChanged(object sender, EventArgs e)
        {
            this.lblActiveCode.Visible = this.ShowActiveCode.Checked;
        }
        private void ShowDate_CheckedChanged(object sender, EventArgs e)
        {
            this.lblDate.Visible = this.ShowDate.Checked;
        }

        /// <summary>
        /// 显示国内国外下拉框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IsDownloadApp_CheckedChanged(object sender, EventArgs e)
        {
            // The region selector and its caption are visible only while download links are
            // enabled; btnSave reads AreaType only in that case.
            this.AreaType.Visible = this.IsDownloadApp.Checked;
            this.lblType.Visible = this.IsDownloadApp.Checked;
        }

        /// <summary>
        /// Created anew for each preview and disposed once the preview dialog closes.
        /// </summary>
        PrintDocument printdocument;
        /// <summary>
        /// 预览界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            //获取标签信息
            this.labelInfoTemp = new LabelInfo();
            // Width and height are kept in panel pixels, not millimetres.
            this.labelInfoTemp.LabelWidth = Convert.ToInt32(LabelEditPanel.Width);
            this.labelInfoTemp.LabelHeight = Convert.ToInt32(LabelEditPanel.Height);
            this.labelInfoTemp.IsDownloadApp = this.IsDownloadApp.Checked;
            // Null when no region is selected.
            this.labelInfoTemp.AreaType = this.AreaType.SelectedItem?.ToString();
            this.labelInfoTemp.LabelInfos = new List<LabelModel>();
            // Only visible controls enter the snapshot, and lines are told apart from text by the
            // Line name prefix.
            foreach (var item in LabelEditPanel.Controls)
            {
                if (item is Label)
                {
                    Label label = (Label)item;
                    if (label.Visible)
                    {
                        Control c = label.Parent.GetChildAtPoint(label.Location);
                        //判断是否是直线
                        if (label.Name.StartsWith("Line"))
                        {
                            // Lines need only position and size for printing; no Key or Value is
                            // kept.
                            LabelModel data = new LabelModel(ControlType.Line)
                            {
                                X = label.Location.X,
                                Y = label.Location.Y,
                                Width = label.Width,
                                Height = label.Height
                            };
                            this.labelInfoTemp.LabelInfos.Add(data);
                        }
                        else
                        {
                            // FontSize is cast to int, so a 9.5 pt label is stored and printed at
                            // 9 pt.
                            LabelModel data = new LabelModel(ControlType.Label)
                            {
                                X = label.Location.X,
                                Y = label.Location.Y,
                                Width = label.Width,
                                Height = label.Height,
                                Key = label.Name,
                                Value = label.Text.ToString(),
                                FontSize = (int)label.Font.Size
                            };
                            this.labelInfoTemp.LabelInfos.Add(data);
                        }
                    }
                }
                else if (item is PictureBox)
                {
                    PictureBox image = (PictureBox)item;
                    if (image.Visible)
                    {
                        LabelModel data = new LabelModel(ControlType.Image)
                        {
                            X = image.Location.X,
                            Y = image.Location.Y,
                            Key = image.Name,
                            Width = image.Width,
                            Height = image.Height
                        };
                        // The image's file path comes from the registry entry with the same name;
                        // pb_QRCode needs none, because the print handler generates its content.
                        LabelModel ImageModel = GlobalInstance.LabelModelTemp.Where(a => a.Key.Equals(image.Name)).FirstOrDefault();
                        data.Value = ImageModel?.Value;

                        this.labelInfoTemp.LabelInfos.Add(data);
                    }
                }
            }
            //打印标签
            printdocument = new PrintDocument();
            int iptLineWidth = Convert.ToInt32(labelInfoTemp.LabelWidth);
            int iptLineHeight = Convert.ToInt32(labelInfoTemp.LabelHeight);
            // PaperSize takes hundredths of an inch, and the panel's pixel size is passed
            // unchanged, so a 400 x 400 panel becomes a 4 x 4 inch page.
            printdocument.DefaultPageSettings.PaperSize = new PaperSize("Custum", iptLineWidth, iptLineHeight);
            // The page handler reads labelInfoTemp, which was just rebuilt above, so the preview
            // shows the current layout.
            printdocument.PrintPage += new PrintPageEventHandler(Printdocument_PrintPage);

            //打印
            PrintPreviewDialog PrePD = new PrintPreviewDialog();
            // The preview window takes 40% of the width and 60% of the height of the screen
            // holding this form.
            PrePD.Width = Convert.ToInt32(Screen.GetBounds(this).Width * 0.4);
            PrePD.Height = Convert.ToInt32(Screen.GetBounds(this).Height * 0.6);
            PrePD.Document = printdocument;
            PrePD.ShowDialog();
            printdocument.Dispose();
        }

        /// <summary>
        /// 标签类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddLabelType_Click(object sender, EventArgs e)
        {
            // The pattern match skips the click when nothing is selected; the three items mean
            // text, image and line and map to AddText, AddImage and AddLine.
            if (this.LabelType.SelectedItem is string str)
            {
                switch (str)
                {
                    case "文本":
                        {
                            var result = AddText();
                            if (result.Result)
                            {
                                Label label = result.Data;
                                LabelEditPanel.Controls.Add(label);
                                // Registers the element by control name so deletion and later
                                // lookups by name can find it.
                                this.GlobalInstance.LabelModelTemp.Add(new LabelModel(ControlType.Label)
                                {
                                    Key = label.Name,
                                    Value = label.Text.ToString()
                                });
                            }
                        }
                        break;
                    case "图片":
                        {
                            var result = AddImage();
                            if (result.Result)
                            {
                                PictureBox image = result.Data;
                                LabelEditPanel.Controls.Add(image);
                                // For images the registry Value is the file path, which preview
                                // and save read back.
                                this.GlobalInstance.LabelModelTemp.Add(new LabelModel(ControlType.Image)
                                {
                                    Key = image.Name,
                                    Value = result.Message
                                });
                            }
                        }
                        break;
                    case "直线":
                        {
                            var result = AddLine();
                            if (result.Result)
                            {
                                Label label = result.Data;
                                LabelEditPanel.Controls.Add(label);
                                // Lines register their empty Text as Value; only the Key is used
                                // for them.
                                this.GlobalInstance.LabelModelTemp.Add(new LabelModel(ControlType.Line)
                                {
                                    Key = label.Name,
                                    Value = label.Text.ToString()
                                });
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 保存标签模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Builds a fresh LabelInfo the same way preview does, except that lines also keep
            // their Key so btnOpen can restore their names.
            LabelInfo labelInfo = new LabelInfo()
            {
                LabelWidth = Convert.ToInt32(LabelEditPanel.Width),
                LabelHeight = Convert.ToInt32(LabelEditPanel.Height),
                IsDownloadApp = this.IsDownloadApp.Checked,
                LabelInfos = new List<LabelModel>()
            };
            if (this.IsDownloadApp.Checked)
            {
                // AreaType is written only when links are on, so btnOpen leaves the region
                // selector as it is for templates saved without one.
                labelInfo.AreaType = this.AreaType.SelectedItem.ToString();
            }
            foreach (var item in LabelEditPanel.Controls)
            {
                if (item is Label)
                {
                    Label label = (Label)item;
                    if (label.Visible)
                    {
                        //判断是否是直线
                        if (label.Name.StartsWith("Line"))
                        {
                            LabelModel data = new LabelModel(ControlType.Line)
                            {
                                X = label.Location.X,
                                Y = label.Location.Y,
                                Width = label.Width,
                                Height = label.Height,
                                Key = label.Name
                            };
                            labelInfo.LabelInfos.Add(data);
                        }
                        else
                        {
                            LabelModel data = new LabelModel(ControlType.Label)
                            {
                                X = label.Location.X,
                                Y = label.Location.Y,
                                Width = label.Width,
                                Height = label.Height,
                                Key = label.Name,
                                Value = label.Text.ToString(),
                                FontSize = (int)label.Font.Size
                            };
                            labelInfo.LabelInfos.Add(data);
                        }
                    }
                }
                else if (item is PictureBox)
                {
                    PictureBox image = (PictureBox)item;
                    if (image.Visible)
                    {
                        LabelModel data = new LabelModel(ControlType.Image)
                        {
                            X = image.Location.X,
                            Y = image.Location.Y,
                            Key = image.Name,
                            Width = image.Width,
                            Height = image.Height
                        };
                        if (image.Name.Equals("pb_QRCode"))
                        {
                            // The QR box is saved with a fixed resource path under the root path,
                            // which btnOpen loads as its picture; its printed content is generated
                            // at print time.
                            data.Value = Torrolor.LANVATRA.Frame.Utility.PathConstants.RootPath + @"Torrolor.LANVATRA\Resources\Image\QRCode.png";
                        }
                        else
                        {
                            LabelModel ImageModel = GlobalInstance.LabelModelTemp.Where(x => x.Key.Equals(image.Name)).FirstOrDefault();
                            data.Value = ImageModel?.Value;
                        }

                        labelInfo.LabelInfos.Add(data);
                    }
                }
            }
            this.WPFDispatcherInvoke(() =>
            {
                SaveFileDialog filechoose = new SaveFileDialog();
                filechoose.Filter = "标签模板文件|*.json";
                filechoose.InitialDirectory = labelTemplatePath;
                if (filechoose.ShowDialog() == DialogResult.Cancel)
                    return;
                // Only the chosen file name is kept, so the file always lands in labelTemplatePath
                // whatever folder the user picked, and that full path becomes the selected
                // template.
                string fileName = System.IO.Path.GetFileName(filechoose.FileName);
                Torrolor.LANVATRA.Frame.Utility.Singleton<JsonFileHelper>.Instance.SaveModelToFile(labelTemplatePath + fileName, labelInfo, true);
                this.LabelTempPath.Text = labelTemplatePath + fileName;
            });
        }

        /// <summary>
        /// 加载标签模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            //在此处创建对话框，先去标签模板文件夹获取文件
            OpenFileDialog filechoose = new OpenFileDialog();
            filechoose.InitialDirectory = labelTemplatePath;
            if (filechoose.ShowDialog() != DialogResult.OK)
                return;
            // The template is read fully before the panel is cleared.
            LabelInfo labelInfo = Torrolor.LANVATRA.Frame.Utility.Singleton<JsonFileHelper>.Instance.LoadModelFromFile<LabelInfo>(filechoose.FileName);
            // Clearing the panel also removes the designer's fixed labels and QR box; their fields
            // keep pointing at the removed controls until matching template entries rebind them
            // below.
            this.LabelEditPanel.Controls.Clear();
            this.GlobalInstance.LabelModelTemp.Clear();
            // Setting the millimetre text raises the TextChanged handlers, which resize the panel
            // from rounded millimetres; the next two lines then apply the exact saved pixel size,
            // so this order matters.
            this.LabelWidth.Text = Convert.ToInt32(LabelHelperInstance.PixelsToMillimetersWidth(LabelEditPanel, Convert.ToInt32(labelInfo.LabelWidth))).ToString();
            this.LabelHeight.Text = Convert.ToInt32(LabelHelperInstance.PixelsToMillimetersHeight(LabelEditPanel, Convert.ToInt32(labelInfo.LabelHeight))).ToString();
            LabelEditPanel.Width = labelInfo.LabelWidth;
            LabelEditPanel.Height = labelInfo.LabelHeight;
            // Checking IsDownloadApp also shows or hides the region selector through its handler.
            this.IsDownloadApp.Checked = labelInfo.IsDownloadApp;
            if (labelInfo.AreaType != null)
            {
                this.AreaType.SelectedItem = labelInfo.AreaType;
            }
            // All show boxes start unchecked; each fixed label found in the template checks its
            // box again, so fields absent from the template stay off.
            ShowDeviceName.Checked = false;
            ShowSN.Checked = false;
            ShowMAC.Checked = false;
            ShowActiveCode.Checked = false;
            ShowDate.Checked = false;
            foreach (var item in labelInfo.LabelInfos)
            {
                if (item.ControlType == ControlType.Label)
                {
                    // Saved width and height apply as they are, since a Label created in code does
                    // not auto-size, unlike those from AddText.
                    Label label = new Label
                    {
                        Name = item.Key,
                        Text = item.Value,
                        Font = new Font("微软雅黑", item.FontSize),
                        Width = (int)item.Width,
                        Height = (int)item.Height,
                        Location = new System.Drawing.Point((int)item.X, (int)item.Y)
                    };
                    LabelEvent(label);
                    LabelEditPanel.Controls.Add(label);
                    // Registered by name so deletion and preview lookups work on reloaded labels
                    // too.
                    this.GlobalInstance.LabelModelTemp.Add(new LabelModel(ControlType.Label)
                    {
                        Key = label.Name,
                        Value = label.Text.ToString()
                    });

                    // A reloaded fixed label takes over its designer field, so the show boxes and
                    // the font size box act on it and not on the removed designer label.
                    switch (label.Name)
                    {
                        case "lblDeviceName":
                            this.lblDeviceName = label;
                            this.ShowDeviceName.Checked = true;
                            break;

                        case "lblSN":
                            this.lblSN = label;
                            this.ShowSN.Checked = true;
                            break;

                        case "lblMAC":
                            this.lblMAC = label;
                            this.ShowMAC.Checked = true;
                            break;

                        case "lblActiveCode":
                            this.lblActiveCode = label;
                            this.ShowActiveCode.Checked = true;
                            break;

                        case "lblDate":
                            this.lblDate = label;
                            this.ShowDate.Checked = true;
                            break;
                    }
                }
                else if (item.ControlType == ControlType.Image)
                {
                    PictureBox image = new PictureBox
                    {
                        Name = item.Key,
                        Width = (int)item.Width,
                        Height = (int)item.Height,
                        Location = new System.Drawing.Point((int)item.X, (int)item.Y),
                    };
                    // Every saved image, the QR box included, is loaded from the path in its
                    // Value; for the QR box that is the resource path btnSave wrote.
                    Image img = Image.FromFile(item.Value);
                    image.BackgroundImage = img;
                    image.BackgroundImageLayout = ImageLayout.Stretch;
                    ImageEvent(image);
                    LabelEditPanel.Controls.Add(image);
                    // The reloaded QR box likewise takes over pb_QRCode for the QR size box.
                    if (image.Name.Equals("pb_QRCode"))
                        this.pb_QRCode = image;
                    this.GlobalInstance.LabelModelTemp.Add(new LabelModel(ControlType.Image)
                    {
                        Key = image.Name,
                        Value = item.Value
                    });
                }
                else if (item.ControlType == ControlType.Line)
                {
                    Label line = new Label
                    {
                        Name = item.Key,
                        Width = (int)item.Width,
                        Height = (int)item.Height,
                        BackColor = Color.Black,
                        Location = new System.Drawing.Point((int)item.X, (int)item.Y)
                    };
                    LineEvent(line);
                    LabelEditPanel.Controls.Add(line);
                    // Reloaded lines are registered with the Label control type and no Value; only
                    // the Key is used in lookups.
                    this.GlobalInstance.LabelModelTemp.Add(new LabelModel(ControlType.Label)
                    {
                        Key = line.Name
                    });
                }
            }
        }

        /// <summary>
        /// 关闭打印标签界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_LabelPrint_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The auto-print flag is handed to Global before the form goes away, and StoreData
            // keeps it for the next open.
            this.GlobalInstance.IsAutoPrint = this.cbAutoPrint.Checked;
            StoreData();
        }
        /// <summary>
        /// 数据存储
        /// </summary>
        public void StoreData()
        {
            string structName = "CMGodData";
            string key = "Form_LabelPrint_" + this.MagnetID;

            // Two pairs keyed by control name, matching what InitLabelPrintDialog looks up.
            List<KeyValueModel> keyValueModels = new List<KeyValueModel>();
            KeyValueModel modelLabelTemp = new KeyValueModel(this.LabelTempPath.Name, this.LabelTempPath.Text);
            keyValueModels.Add(modelLabelTemp);
            // Stored as True or False, the form Convert.ToBoolean reads back.
            KeyValueModel modelAutoPrint = new KeyValueModel(this.cbAutoPrint.Name, this.cbAutoPrint.Checked.ToString());
            keyValueModels.Add(modelAutoPrint);

            Torrolor.LANVATRA.Frame.DataCache.LocalDataManager.StoreData(structName, key, keyValueModels);
        }

        /// <summary>
        /// 标签宽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LabelWidth_TextChanged(object sender, EventArgs e)
        {
            //正则取0以上的整数
            if (System.Text.RegularExpressions.Regex.IsMatch(this.LabelWidth.Text, @"^-?[1-9]\d*$|^0$"))
            {
                // The pattern accepts 0 and integers without leading zeros, with an optional minus
                // sign; text such as an empty box or 12a leaves the panel unchanged. A value over
                // 100 is replaced by 100, which raises TextChanged again, so the nested call
                // resizes the panel before this one repeats it with 100.
                if (Convert.ToInt32(this.LabelWidth.Text) > 100)
                {
                    this.LabelWidth.Text = "100";
                }
                // Millimetres are turned into panel pixels by the injected helper.
                LabelEditPanel.Width = (int)LabelHelperInstance.MillimetersToPixelsWidth(LabelEditPanel, Convert.ToInt64(this.LabelWidth.Text));
            }
        }

        /// <summary>
        /// 标签高
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LabelHeight_TextChanged(object sender, EventArgs e)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(this.LabelHeight.Text, @"^-?[1-9]\d*$|^0$"))
            {
                // Same check, clamp to 100 and conversion as for the width, applied to the panel
                // height.
                if (Convert.ToInt32(this.LabelHeight.Text) > 100)
                {
                    this.LabelHeight.Text = "100";
                }
                LabelEditPanel.Height = (int)LabelHelperInstance.MillimetersToPixelsHeight(LabelEditPanel, Convert.ToInt64(this.LabelHeight.Text));
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BasicInfoFontSize_TextChanged(object sender, EventArgs e)
        {
            // Only positive integers without leading zeros apply, so 0 or an empty box changes
            // nothing. Only the five fixed labels change size, each keeping its own font family;
            // labels added through AddText keep their own size.
            if (System.Text.RegularExpressions.Regex.IsMatch(this.BasicInfoFontSize.Text, @"^[1-9]\d*$"))
            {
                float size = Convert.ToInt64(this.BasicInfoFontSize.Text);
                // After btnOpen these fields point at the reloaded labels, so the size box keeps
                // working on a loaded template.
                this.lblDeviceName.Font = new Font(this.lblDeviceName.Font.Name, size);
                this.lblSN.Font = new Font(this.lblSN.Font.Name, size);
                this.lblMAC.Font = new Font(this.lblMAC.Font.Name, size);
                this.lblActiveCode.Font = new Font(this.lblActiveCode.Font.Name, size);
                this.lblDate.Font = new Font(this.lblDate.Font.Name, size);
            }
        }

        /// <summary>
        /// 二维码宽/高
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QRCodeSize_TextChanged(object sender, EventArgs e)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(this.QRCodeSize.Text, @"^-?[1-9]\d*$|^0$"))
            {
                // Same pattern and clamp to 100 as the label size boxes.
                if (Convert.ToInt32(this.QRCodeSize.Text) > 100)
                {
                    this.QRCodeSize.Text = "100";
                }
                // Both sides use the same millimetre value, so the QR box stays square; 30, for
                // example, gives a 30 by 30 mm box in panel pixels.
                this.pb_QRCode.Width = (int)LabelHelperInstance.MillimetersToPixelsWidth(LabelEditPanel, Convert.ToInt64(this.QRCodeSize.Text));
                this.pb_QRCode.Height = (int)LabelHelperInstance.MillimetersToPixelsHeight(LabelEditPanel, Convert.ToInt64(this.QRCodeSize.Text));
            }
        }

        /// <summary>
        /// 输入框回车切换到下一行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter is turned into Tab so focus moves to the next control in tab order; this
            // handler is also wired to the check boxes and combo boxes.
            if (e.KeyChar == '\r')
            {
                SendKeys.Send("{tab}");
            }
        }

        private void SelectLabelTempPath_Click(object sender, EventArgs e)
        {
            // LabelTempPath is read-only, so this dialog and btnSave are the only ways the path
            // changes; StoreData keeps it when the form closes.
            OpenFileDialog filechoose = new OpenFileDialog();
            filechoose.InitialDirectory = labelTemplatePath;
            if (filechoose.ShowDialog() == DialogResult.OK)
            {
                this.LabelTempPath.Text = filechoose.FileName;
            }
        }
    }
}
