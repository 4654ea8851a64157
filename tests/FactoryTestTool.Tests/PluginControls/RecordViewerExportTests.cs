using System;
using System.IO;
using FactoryTestTool.Tests.DataCache;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.PluginControls.Controls;
using Xunit;

namespace FactoryTestTool.Tests.PluginControls
{
	/// <summary>
	/// Shares the ProgramRoot collection, so xUnit never runs these alongside the other tests that
	/// use the laid-out program and its cache.
	/// </summary>
	[Collection("ProgramRoot")]
	public class RecordViewerExportTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so the layout and cache sync run before every
		/// test.
		/// </summary>
		public RecordViewerExportTests()
		{
			ProgramRoot.Lay();
			DataCacheAPI.InitCacheTable();
			DataCacheAPI.SyncLocalDB();
		}

		/// <summary>
		/// Finds the column by its header text in row 0 and reads that cell of the given row;
		/// throws ArgumentException naming the column when no header matches.
		/// </summary>
		private static string Cell(ISheet sheet, int row, string column)
		{
			IRow header = sheet.GetRow(0);
			for (int c = 0; c < header.LastCellNum; c++)
			{
				if (header.GetCell(c).StringCellValue == column) return sheet.GetRow(row).GetCell(c).StringCellValue;
			}
			throw new ArgumentException(column);
		}

		[Fact]
		public void FinishedRunsOfTheTpsGoToTheWorkbookWithTheirStepsAndItems()
		{
			// A fresh TPS name per test keeps records left in the shared local DB out of the row
			// counts.
			string tps = "ExportTPS-" + Guid.NewGuid().ToString("N");
			string run = Guid.NewGuid().ToString();
			// RESULT 0 exports as "Pass" and 1 as "Fail"; WORKING_PROCEDURE 1 marks the run
			// finished.
			RecordDataManager.SaveModels2LocalDB(new TFtResult1 { RESULT1_ID = run, TPS_NAME = tps, SERIAL_NUMBER = "SN-EXPORT", WORK_ORDER = "WO-1", RESULT = 0, WORKING_PROCEDURE = 1, START_TIME = "2024-02-03 14:05:09" });
			// Not exported: a run still in progress, and a run of another program.
			RecordDataManager.SaveModels2LocalDB(new TFtResult1 { RESULT1_ID = Guid.NewGuid().ToString(), TPS_NAME = tps, SERIAL_NUMBER = "SN-RUNNING", RESULT = 2, WORKING_PROCEDURE = 0 });
			RecordDataManager.SaveModels2LocalDB(new TFtResult1 { RESULT1_ID = Guid.NewGuid().ToString(), TPS_NAME = "Other-" + tps, SERIAL_NUMBER = "SN-OTHER", RESULT = 0, WORKING_PROCEDURE = 1 });
			string step = Guid.NewGuid().ToString();
			RecordDataManager.SaveModels2LocalDB(new TFtResult2 { RESULT1_ID = run, RESULT2_ID = step, RESULT2_NAME = "MAC", RESULT = 1, TR_STATE = 1 });
			RecordDataManager.SaveModels2LocalDB(new TFtResult3 { RESULT1_ID = run, RESULT2_ID = step, RESULT3_ID = Guid.NewGuid().ToString(), RESULT3_NAME = "Read from UUT", RESULT = 0, RESULT_DESC = "02:11:22:33:44:55", SERIAL_NUMBER = "ok" });
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");

			RecordViewerExport.Export(file, tps, string.Empty, string.Empty);

			IWorkbook book;
			using (var stream = File.OpenRead(file)) book = new XSSFWorkbook(stream);
			// The workbook is already in memory and the stream closed, so the file can go.
			File.Delete(file);
			ISheet summary = book.GetSheet("Summary");
			// LastRowNum is zero-based: 1 means the header and one data row.
			Assert.Equal(1, summary.LastRowNum);
			Assert.Equal("SN-EXPORT", Cell(summary, 1, "SERIAL_NUMBER"));
			Assert.Equal("Pass", Cell(summary, 1, "RESULT"));
			// The summary's MAC column carries the RESULT_DESC of the item under the step named
			// MAC.
			Assert.Equal("02:11:22:33:44:55", Cell(summary, 1, "MAC"));
			ISheet result1 = book.GetSheet("Result1");
			Assert.Equal(1, result1.LastRowNum);
			// TASK_CODE carries WORK_ORDER.
			Assert.Equal("WO-1", Cell(result1, 1, "TASK_CODE"));
			ISheet result2 = book.GetSheet("Result2");
			Assert.Equal("MAC", Cell(result2, 1, "RESULT2_NAME"));
			Assert.Equal("Fail", Cell(result2, 1, "RESULT"));
			ISheet result3 = book.GetSheet("Result3");
			Assert.Equal("Read from UUT", Cell(result3, 1, "RESULT3_NAME"));
			// RESULT3_Value carries the item's SERIAL_NUMBER field.
			Assert.Equal("ok", Cell(result3, 1, "RESULT3_Value"));
		}

		[Fact]
		public void TheSerialFilterKeepsOnlyThatUnitsRuns()
		{
			string tps = "ExportTPS-" + Guid.NewGuid().ToString("N");
			RecordDataManager.SaveModels2LocalDB(new TFtResult1 { RESULT1_ID = Guid.NewGuid().ToString(), TPS_NAME = tps, SERIAL_NUMBER = "SN-A", RESULT = 1, WORKING_PROCEDURE = 1 });
			RecordDataManager.SaveModels2LocalDB(new TFtResult1 { RESULT1_ID = Guid.NewGuid().ToString(), TPS_NAME = tps, SERIAL_NUMBER = "SN-B", RESULT = 0, WORKING_PROCEDURE = 1 });
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");

			// "sn-a" still selects SN-A, so the serial filter ignores case.
			RecordViewerExport.Export(file, tps, "sn-a", string.Empty);

			IWorkbook book;
			using (var stream = File.OpenRead(file)) book = new XSSFWorkbook(stream);
			File.Delete(file);
			ISheet summary = book.GetSheet("Summary");
			Assert.Equal(1, summary.LastRowNum);
			Assert.Equal("SN-A", Cell(summary, 1, "SERIAL_NUMBER"));
			Assert.Equal("Fail", Cell(summary, 1, "RESULT"));
		}
	}
}
