// Stand-in for the NiceLabel label-printing SDK (not served): prints the label fields as text lines
// on a Windows printer through System.Drawing.Printing instead of filling the NiceLabel template.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Torrolor.LANVATRA.Frame.Utility;

namespace CommonModuleCustomTool.Plugin.IPCTestStudio.Functions
{
    /// <summary>
    /// 标签打印
    /// </summary>
    public class NiceLabelPrintHelper
    {
        /// <summary>
        /// 本机打印机列表
        /// </summary>
        public List<string> Printers { get; private set; } = new List<string>();

        /// <summary>
        /// Call this before PrintLabel. Until it runs, Printers is empty and PrintLabel rejects
        /// every printer name.
        /// </summary>
        public void Init()
        {
            try
            {
                Printers = PrinterSettings.InstalledPrinters.Cast<string>().ToList();
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                // After a failure the list stays empty, so every later PrintLabel call returns
                // false instead of throwing.
                Printers = new List<string>();
            }
        }

        /// <summary>
        /// 按模板打印标签（每行数据打印 count 张）
        /// </summary>
        public bool PrintLabel(string printer, string template, DataTable data, int count)
        {
            // The template must exist, but only its name is used, as the document name. Its
            // contents are never read.
            if (string.IsNullOrEmpty(template) || !File.Exists(template) || !Printers.Contains(printer) || data == null || count <= 0)
            {
                return false;
            }
            try
            {
                foreach (DataRow row in data.Rows)
                {
                    var lines = data.Columns.Cast<DataColumn>().Select(c => c.ColumnName + ": " + row[c]).ToList();
                    using (var document = new PrintDocument())
                    using (var font = new Font(FontFamily.GenericMonospace, 9))
                    {
                        document.PrinterSettings.PrinterName = printer;
                        // Copies is a short. A count above 32767 wraps to a negative value, the
                        // setter rejects it, and the catch below turns that into false.
                        document.PrinterSettings.Copies = (short)count;
                        document.DocumentName = Path.GetFileNameWithoutExtension(template);
                        document.PrintPage += (s, e) =>
                        {
                            float y = e.MarginBounds.Top;
                            foreach (var line in lines)
                            {
                                e.Graphics.DrawString(line, font, Brushes.Black, e.MarginBounds.Left, y);
                                // HasMorePages is never set, so all lines go on a single page.
                                y += font.GetHeight(e.Graphics);
                            }
                        };
                        document.Print();
                    }
                }
                // An empty table also returns true, even though nothing is printed.
                return true;
            }
            catch (Exception ex)
            {
                LoggerHelper.DefaultLogger.Error(ex);
                return false;
            }
        }
    }
}
