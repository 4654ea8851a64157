using System;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// Excel读写（NPOI）：.xlsx 用XSSF，其余用HSSF(.xls)
    /// </summary>
    public static class NPOIHelper
    {
        /// <summary>
        /// 在工作表末尾追加一行：单元格依次为表的列名（文件、工作表不存在时创建）
        /// </summary>
        public static void WriteSingleRowToExcel(string path, string sheetName, DataTable table)
        {
            IWorkbook workbook;
            if (File.Exists(path))
            {
                using (var stream = File.OpenRead(path))
                {
                    // The extension, not the file content, picks the format; the stream is closed
                    // here before Save recreates the file.
                    workbook = IsXlsx(path) ? new XSSFWorkbook(stream) : new HSSFWorkbook(stream);
                }
            }
            else
            {
                workbook = CreateWorkbook(path);
            }
            var sheet = workbook.GetSheet(sheetName) ?? workbook.CreateSheet(sheetName);
            // LastRowNum is 0 for both an empty and a one-row sheet, so the empty case starts at
            // row 0 instead of 1; otherwise, e.g., last row 4 gives row 5.
            var row = sheet.CreateRow(sheet.PhysicalNumberOfRows == 0 ? 0 : sheet.LastRowNum + 1);
            // Only column names are written, not row values.
            for (int i = 0; i < table.Columns.Count; i++)
            {
                row.CreateCell(i).SetCellValue(table.Columns[i].ColumnName);
            }
            Save(workbook, path);
        }

        /// <summary>
        /// 每个表写成一个工作表（表名为工作表名）：首行列名，其后各行数据
        /// </summary>
        public static void DataSetToExcel(DataSet dataSet, string fileName)
        {
            var workbook = CreateWorkbook(fileName);
            for (int t = 0; t < dataSet.Tables.Count; t++)
            {
                var table = dataSet.Tables[t];
                // A table without a name gets "Sheet" plus its 1-based position, e.g. the third
                // table becomes Sheet3.
                var sheet = workbook.CreateSheet(string.IsNullOrEmpty(table.TableName) ? "Sheet" + (t + 1) : table.TableName);
                var header = sheet.CreateRow(0);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
                }
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    var row = sheet.CreateRow(r + 1);
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        var value = table.Rows[r][c];
                        // Every value is written as text; null and DBNull become empty cells.
                        row.CreateCell(c).SetCellValue(value == null || value == DBNull.Value ? string.Empty : value.ToString());
                    }
                }
            }
            Save(workbook, fileName);
        }

        private static bool IsXlsx(string path)
        {
            return string.Equals(Path.GetExtension(path), ".xlsx", StringComparison.OrdinalIgnoreCase);
        }

        private static IWorkbook CreateWorkbook(string path)
        {
            return IsXlsx(path) ? new XSSFWorkbook() : new HSSFWorkbook();
        }

        private static void Save(IWorkbook workbook, string path)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // File.Create overwrites an existing file.
            using (var stream = File.Create(path))
            {
                workbook.Write(stream);
            }
        }
    }
}
