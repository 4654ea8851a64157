using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonModuleCustomTool.Plugin.MergeTest;
using CommonModuleCustomTool.Plugin.MergeTest.Dialog;
using CommonModuleCustomTool.Plugin.MergeTest.Functions;
using CommonModuleCustomTool.Plugin.MergeTest.Model;
using FactoryTestTool.Tests.DataCache;
using Torrolor.LANVATRA.Frame.DataCache;
using Newtonsoft.Json;
using Torrolor.LANVATRA.DeviceCommunication.Model;
using Torrolor.LANVATRA.Frame.Utility;
using VELNEVIO.TALRIMEX.TestStudioFramework.BL.Common;
using Xunit;
using ZXing;

namespace FactoryTestTool.Tests.MergeTest
{
    /// <summary>
    /// 015 label designer (Windows Forms, under Xvfb) and the device label page with its QR code.
    /// </summary>
    [Collection("ProgramRoot")]
    public class LabelPrintTests
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private static T Field<T>(object form, string name) => (T)form.GetType().GetField(name, Private).GetValue(form);

        private static void Call(object form, string handler, object sender = null) =>
            form.GetType().GetMethod(handler, Private).Invoke(form, new[] { sender ?? form, EventArgs.Empty });

        private Exception answerFailure;

        /// <summary>Answers the next window that opens (a modal dialog) from inside its message loop.</summary>
        private void AnswerNextDialog(Action<Form> answer)
        {
            var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new Timer { Interval = 50 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
                if (dialog == null && ++ticks < 200) return;
                timer.Stop();
                timer.Dispose();
                try
                {
                    if (dialog == null) throw new TimeoutException("no dialog opened");
                    answer(dialog);
                }
                catch (Exception ex)
                {
                    answerFailure = ex;
                    dialog?.Close();
                }
            };
            timer.Start();
        }

        private void Answered()
        {
            if (answerFailure != null) throw new Exception("dialog answer failed", answerFailure);
        }

        private static void Fill(Form dialog, string name, string text) => dialog.Controls.Find(name, true).Single().Text = text;

        private static void Ok(Form dialog) => ((Button)dialog.Controls.Find("btnOK", true).Single()).PerformClick();

        /// <summary>Types a path into the file dialog and presses its Open/Save button.</summary>
        private static void ChooseFile(Form dialogForm, string path)
        {
            var owner = dialogForm.GetType().GetFields(Private).Select(f => f.GetValue(dialogForm)).OfType<FileDialog>().Single();
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Private).GetValue(owner)).Text = path;
            ((Button)typeof(FileDialog).GetField("openSaveButton", Private).GetValue(owner)).PerformClick();
        }

        [Fact]
        public void DesignerAddsAndModifiesALineSavesTheTemplateAndLoadsItBack()
        {
            ProgramRoot.Lay();
            DataCacheAPI.InitCacheTable();
            DataCacheAPI.SyncLocalDB();
            string id = "label-" + Guid.NewGuid().ToString("N");
            var station = MergeStation.Create(id);
            // The template names the QR box by its placeholder file; GDI+ opens that name as written.
            string qrPlaceholder = PathConstants.RootPath + @"Torrolor.LANVATRA\Resources\Image\QRCode.png";
            Directory.CreateDirectory(Path.Combine(PathConstants.RootPath, "Torrolor.LANVATRA", "Resources", "Image"));
            using (var blank = new Bitmap(10, 10))
            {
                blank.Save(qrPlaceholder);
                blank.Save(Path.Combine(PathConstants.RootPath, "Torrolor.LANVATRA", "Resources", "Image", "QRCode.png"));
            }

            using (var form = new Form_LabelPrint(id))
            {
                form.Show();
                var panel = Field<Panel>(form, "LabelEditPanel");
                var qr = Field<PictureBox>(form, "pb_QRCode");
                var helper = InjectHelper.GetInstance<LabelHelper>(id);
                Assert.Equal((int)helper.MillimetersToPixelsWidth(panel, 30), qr.Width);

                // 直线: Form_AddLine asks the size in millimetres.
                Field<ComboBox>(form, "LabelType").SelectedItem = "直线";
                AnswerNextDialog(d => { Fill(d, "txtWidth", "20"); Fill(d, "txtHeight", "1"); Ok(d); });
                Call(form, "AddLabelType_Click"); Answered();
                var line = panel.Controls.OfType<Label>().Single(l => l.Name.StartsWith("Line"));
                Assert.Equal((int)helper.MillimetersToPixelsWidth(panel, 20), line.Width);
                Assert.Contains(station.LabelModelTemp, m => m.Key == line.Name && m.ControlType == ControlType.Line);

                // Double-click: Form_ModifyLine moves it (pixels) and thickens it (millimetres).
                AnswerNextDialog(d => { Fill(d, "txtX", "12"); Fill(d, "txtY", "44"); Fill(d, "txtWidth", "20"); Fill(d, "txtHeight", "2"); Ok(d); });
                Call(form, "Line_MouseDoubleClick", line); Answered();
                Assert.Equal(new Point(12, 44), line.Location);
                int lineHeight = (int)helper.MillimetersToPixelsHeight(panel, 2);
                Assert.Equal(lineHeight, line.Height);

                string templateDir = PathConstants.UserDataPath + "LabelTemplate";
                string saved = Path.Combine(templateDir, "merge-" + id + ".json");
                AnswerNextDialog(d => ChooseFile(d, saved));
                Call(form, "btnSave_Click"); Answered();
                Assert.True(File.Exists(saved));
                var template = JsonConvert.DeserializeObject<LabelInfo>(File.ReadAllText(saved));
                Assert.Equal(panel.Width, template.LabelWidth);
                var savedLine = template.LabelInfos.Single(m => m.ControlType == ControlType.Line);
                Assert.Equal(new[] { 12f, 44f, lineHeight }, new[] { savedLine.X, savedLine.Y, savedLine.Height });
                Assert.Contains(template.LabelInfos, m => m.ControlType == ControlType.Image && m.Key == "pb_QRCode");
                Assert.Contains(template.LabelInfos, m => m.ControlType == ControlType.Label && m.Key == "lblSN");

                // Load it back into a cleared designer: the same controls return where they were.
                line.Location = new Point(0, 0);
                AnswerNextDialog(d => ChooseFile(d, saved));
                Call(form, "btnOpen_Click"); Answered();
                var reloaded = panel.Controls.OfType<Label>().Single(l => l.Name == line.Name);
                Assert.NotSame(line, reloaded);
                Assert.Equal(new Point(12, 44), reloaded.Location);
                Assert.Equal(lineHeight, reloaded.Height);
                Assert.Contains(panel.Controls.OfType<PictureBox>(), p => p.Name == "pb_QRCode");
                Assert.Contains(panel.Controls.OfType<Label>(), l => l.Name == "lblSN");
                Assert.True(Field<CheckBox>(form, "ShowSN").Checked);
                // The show, QR size and font size boxes act on the reloaded controls; a font size of 0 is passed over.
                var sn = panel.Controls.OfType<Label>().Single(l => l.Name == "lblSN");
                Field<CheckBox>(form, "ShowSN").Checked = false;
                Assert.False(sn.Visible);
                Field<TextBox>(form, "QRCodeSize").Text = "20";
                Assert.Equal((int)helper.MillimetersToPixelsWidth(panel, 20), panel.Controls.OfType<PictureBox>().Single(p => p.Name == "pb_QRCode").Width);
                Field<TextBox>(form, "BasicInfoFontSize").Text = "12";
                Field<TextBox>(form, "BasicInfoFontSize").Text = "0";
                Assert.Equal(12f, sn.Font.Size);

                // Saved again after loading, the line is still a line.
                string savedAgain = Path.Combine(templateDir, "merge-" + id + "-2.json");
                AnswerNextDialog(d => ChooseFile(d, savedAgain));
                Call(form, "btnSave_Click"); Answered();
                template = JsonConvert.DeserializeObject<LabelInfo>(File.ReadAllText(savedAgain));
                Assert.Single(template.LabelInfos, m => m.ControlType == ControlType.Line);
                form.Close();
            }
            // Closing keeps the chosen template for printing, per station.
            var kept = LocalDataManager.FetchData<List<VELNEVIO.TALRIMEX.TestStudioFramework.Model.KeyValueModel>>("CMGodData", "Form_LabelPrint_" + id);
            Assert.EndsWith("merge-" + id + "-2.json", kept.Single(x => x.Key == "LabelTempPath").Value);
        }

        [Fact]
        public void SizeDialogsTurnBackANumberPastIntRange()
        {
            string id = "size-" + Guid.NewGuid().ToString("N");
            MergeStation.Create(id);
            foreach (Form dialog in new Form[] { new Form_AddLine(id), new Form_ModifyLine(20, 1, "12", "44", id), new Form_AddImage(id) })
                using (dialog)
                {
                    dialog.Show();
                    if (dialog is Form_AddImage) Fill(dialog, "txtPath", "logo.png");
                    Fill(dialog, "txtHeight", "99999999999");
                    AnswerNextDialog(box => box.Close());
                    Ok(dialog); Answered();
                    Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
                }
        }

        [Fact]
        public void DeviceLabelPageCarriesTheDeviceFieldsAndADecodableQrCode()
        {
            string id = "page-" + Guid.NewGuid().ToString("N");
            var station = MergeStation.Create(id);
            const string sn = "210235C3GFF123456789";
            var uut = new UUTControler("127.0.0.1", 80, "IPC-T", sn, "02:00:00:00:00:01");
            station.UUTControlerList.Add(uut);
            station.IPCControler = new IPCControler(id, "127.0.0.1", ApiType.SDKV3);
            string activeCode = Singleton<CommonFunctionHelper>.Instance.GetActiveCode(sn);
            var template = new LabelInfo
            {
                LabelWidth = 400,
                LabelHeight = 300,
                AreaType = "国内",
                LabelInfos = new List<LabelModel>
                {
                    new LabelModel(ControlType.Label) { Key = "lblDeviceName", X = 10, Y = 10, FontSize = 9 },
                    new LabelModel(ControlType.Label) { Key = "lblSN", X = 10, Y = 40, FontSize = 9 },
                    new LabelModel(ControlType.Label) { Key = "lblMAC", X = 10, Y = 70, FontSize = 9 },
                    new LabelModel(ControlType.Label) { Key = "lblActiveCode", X = 10, Y = 100, FontSize = 9 },
                    new LabelModel(ControlType.Image) { Key = "pb_QRCode", X = 250, Y = 10, Width = 120, Height = 120 },
                    new LabelModel(ControlType.Line) { X = 10, Y = 200, Width = 300, Height = 3 },
                }
            };
            var helper = InjectHelper.GetInstance<LabelHelper>(id);

            foreach (bool download in new[] { false, true })
            {
                template.IsDownloadApp = download;
                using (var page = new Bitmap(400, 300))
                {
                    using (var g = Graphics.FromImage(page))
                    {
                        g.Clear(Color.White);
                        helper.DrawLabelPage(g, template);
                    }
                    // Every text row and the line got ink.
                    foreach (int y in new[] { 10, 40, 70, 100 })
                        Assert.True(Inked(page, new Rectangle(10, y, 200, 20)), "row " + y);
                    Assert.True(Inked(page, new Rectangle(10, 200, 300, 3)));

                    using (var qr = page.Clone(new Rectangle(240, 0, 140, 140), page.PixelFormat))
                    {
                        var read = new BarcodeReader().Decode(qr);
                        Assert.NotNull(read);
                        Assert.Equal(download ? "http://cn.app-download.example/QRCode.html?" + activeCode : activeCode, read.Text);
                    }
                }
            }
            Assert.Equal(25, activeCode.Length);
        }

        private static bool Inked(Bitmap page, Rectangle area)
        {
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (page.GetPixel(x, y).GetBrightness() < 0.5f)
                        return true;
            return false;
        }
    }
}
