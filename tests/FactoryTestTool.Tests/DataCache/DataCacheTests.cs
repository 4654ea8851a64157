using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Torrolor.LANVATRA.Frame.DataCache;
using Torrolor.LANVATRA.Frame.Models;
using Torrolor.LANVATRA.Frame.Utility;
using Xunit;

namespace FactoryTestTool.Tests.DataCache
{
	[Collection("ProgramRoot")]
	public class DataCacheTests
	{
		public DataCacheTests()
		{
			ProgramRoot.Lay();
			DataCacheAPI.InitCacheTable();
			DataCacheAPI.SyncLocalDB();
		}

		/// <summary>Waits until both writer threads have emptied their queues.</summary>
		public static void WaitForWrites()
		{
			var watch = Stopwatch.StartNew();
			do
			{
				Thread.Sleep(50);
			}
			while ((DataCacheAPI.IsUserDBManagerUpdating || DataCacheAPI.IsRecordDBManagerUpdating) && watch.ElapsedMilliseconds < 10000);
		}

		/// <summary>A new login: fresh tables from the configs, filled from SQLite.</summary>
		public static void Reload()
		{
			WaitForWrites();
			DataCacheAPI.InitCacheTable();
			DataCacheAPI.SyncLocalDB();
		}

		[Fact]
		public void AStoredValueSurvivesSyncAndANewLoad()
		{
			var value = new List<string> { "SN-" + System.Guid.NewGuid(), "operator" };
			LocalDataManager.StoreData("CMGodData", "LastDevice", value);
			Assert.True(LocalDataManager.CheckLocalData("CMGodData", "LastDevice"));

			Reload();

			Assert.True(LocalDataManager.CheckLocalData("CMGodData", "LastDevice"));
			Assert.Equal(value, LocalDataManager.FetchData<List<string>>("CMGodData", "LastDevice"));
		}

		[Fact]
		public void AStoredValueStoredAgainKeepsTheLatestAfterANewLoad()
		{
			string second = "second " + System.Guid.NewGuid();
			LocalDataManager.StoreData("CMGodData", "Station", "first");
			WaitForWrites();
			LocalDataManager.StoreData("CMGodData", "Station", second);

			Reload();

			Assert.Equal(second, LocalDataManager.FetchData<string>("CMGodData", "Station"));
		}

		[Fact]
		public void ATestRunsResultRowsLandInTheRecordDatabases()
		{
			// As the test engine's run does: a record row in the record cache, and a per-run database.
			string runId = System.Guid.NewGuid().ToString();
			var result1 = new TFtResult1 { RESULT1_ID = runId, SERIAL_NUMBER = "SN0001", UUT_NAME = "UUT1", RESULT = 2 };
			RecordDataManager.SaveModels2LocalDB(result1);
			string dbName = System.Guid.NewGuid().ToString() + ".db";
			RecordDataManager.CreateTestRecordDB(dbName);
			SQLiteConnection connection = RecordDataManager.ConnectToDatabase(dbName, null);
			RecordDataManager.CreateTable(RecordDataManager.CreateTableSql("FT_RESULT1", new TFtResult1()), connection);
			RecordDataManager.CreateTable(RecordDataManager.CreateTableSql("FT_RESULT2", new TFtResult2()), connection);
			RecordDataManager.CreateTable(RecordDataManager.CreateTableSql("FT_RESULT3", new TFtResult3()), connection);
			RecordDataManager.InsertFTResult1(result1, connection);
			RecordDataManager.InsertFTResult2(new TFtResult2 { RESULT1_ID = runId, RESULT2_ID = "unit-1", RESULT2_NAME = "Version", RESULT = 2 }, connection);
			RecordDataManager.InsertFTResult3(new TFtResult3 { RESULT1_ID = runId, RESULT2_ID = "unit-1", RESULT3_ID = "step-1", RESULT3_NAME = "Read", RESULT = 0 }, connection);
			result1.RESULT = 0;
			RecordDataManager.UpdateFTResult1(result1, connection);
			RecordDataManager.SaveModels2LocalDB(result1);
			RecordDataManager.CloseConnection(connection);

			var run = new SQLiteHelper(Path.Combine(PathConstants.UserDataPath + "Temp\\TempDB\\", dbName));
			Assert.Equal("0", run.ExecuteQuery("SELECT RESULT FROM FT_RESULT1").Rows[0][0].ToString());
			Assert.Equal(1, run.ExecuteQuery("SELECT * FROM FT_RESULT2").Rows.Count);
			Assert.Equal("Read", run.ExecuteQuery("SELECT RESULT3_NAME FROM FT_RESULT3").Rows[0][0]);

			Reload();
			TFtResult1 saved = RecordDataManager.GetTableValue<TFtResult1>().Single(x => x.RESULT1_ID == runId);
			Assert.Equal(0, saved.RESULT);
			Assert.Equal("SN0001", saved.SERIAL_NUMBER);
			// The cache hands on copies of its rows: a copy keeps the row's key.
			Assert.Equal(saved.PrimaryKey, saved.Clone<TFtResult1>().PrimaryKey);
		}

		[Fact]
		public void AResultRowTheRecordDatabaseRefusesIsReported_ADuplicateIsSkipped()
		{
			string dbName = System.Guid.NewGuid().ToString() + ".db";
			RecordDataManager.CreateTestRecordDB(dbName);
			SQLiteConnection connection = RecordDataManager.ConnectToDatabase(dbName, null);
			try
			{
				RecordDataManager.CreateTable(RecordDataManager.CreateTableSql("FT_RESULT3", new TFtResult3()), connection);
				var step = new TFtResult3 { RESULT1_ID = "run", RESULT2_ID = "unit-1", RESULT3_ID = "step-1", RESULT3_NAME = "Read" };
				RecordDataManager.InsertFTResult3(step, connection);
				RecordDataManager.InsertFTResult3(step, connection);
				// A record database whose FT_RESULT1 has other columns than the insert supplies.
				RecordDataManager.CreateTable("CREATE TABLE FT_RESULT1 (RESULT1_ID TEXT PRIMARY KEY)", connection);
				Assert.Throws<SQLiteException>(() => RecordDataManager.InsertFTResult1(new TFtResult1 { RESULT1_ID = "run" }, connection));
			}
			finally
			{
				RecordDataManager.CloseConnection(connection);
			}
		}
	}
}
