using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Torrolor.LANVATRA.Frame.Utility
{
    /// <summary>
    /// SQLite数据库访问：每次操作打开一个连接，执行后关闭
    /// </summary>
    public class SQLiteHelper
    {
        private string connectionString;
        private readonly string plainConnectionString;

        /// <summary>
        /// 数据库文件路径
        /// </summary>
        public string DBPath { get; }

        /// <summary>
        /// Defaults: no password and SQLite version 3.
        /// </summary>
        public SQLiteHelper(string dbPath) : this(dbPath, string.Empty, 3)
        {
        }

        /// <summary>
        /// 数据库文件、密码（空为不加密）、SQLite版本
        /// </summary>
        public SQLiteHelper(string dbPath, string password, int version)
        {
            DBPath = dbPath;
            // 缓存的后台写线程与读取共用同一数据库文件：被锁时等待而不是立即失败
            var builder = new SQLiteConnectionStringBuilder { DataSource = dbPath, Version = version, BusyTimeout = 10000 };
            // Captured before the password is set, giving the same settings without a password for
            // the fallback in Open.
            plainConnectionString = builder.ToString();
            if (!string.IsNullOrEmpty(password))
            {
                builder.Password = password;
            }
            connectionString = builder.ToString();
        }

        /// <summary>
        /// 创建数据库文件（已存在则不动）
        /// </summary>
        public void CreateDB(string dbPath)
        {
            // Uses its own argument, not DBPath.
            var folder = Path.GetDirectoryName(Path.GetFullPath(dbPath));
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            if (!File.Exists(dbPath))
            {
                SQLiteConnection.CreateFile(dbPath);
            }
        }

        /// <summary>
        /// 查询，返回结果表
        /// </summary>
        public DataTable ExecuteQuery(string sql, params SQLiteParameter[] parameters)
        {
            using (var connection = Open())
            using (var command = new SQLiteCommand(sql, connection))
            {
                // A null array adds no parameters.
                if (parameters != null) command.Parameters.AddRange(parameters);
                var table = new DataTable();
                using (var adapter = new SQLiteDataAdapter(command))
                {
                    adapter.Fill(table);
                }
                return table;
            }
        }

        /// <summary>
        /// 执行一条语句，返回影响行数
        /// </summary>
        public int ExecuteNonQuery(string sql, params SQLiteParameter[] parameters)
        {
            using (var connection = Open())
            using (var command = new SQLiteCommand(sql, connection))
            {
                if (parameters != null) command.Parameters.AddRange(parameters);
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 在一个事务中执行多条语句（语句与其参数），任一失败则全部回滚并抛出；返回影响行数之和
        /// </summary>
        public int ExecuteNonQueryBatch(List<KeyValuePair<string, SQLiteParameter[]>> commands)
        {
            // Null or empty input returns 0 without opening a connection.
            if (commands == null || commands.Count == 0)
            {
                return 0;
            }
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                int rows = 0;
                foreach (var item in commands)
                {
                    using (var command = new SQLiteCommand(item.Key, connection, transaction))
                    {
                        if (item.Value != null) command.Parameters.AddRange(item.Value);
                        rows += command.ExecuteNonQuery();
                    }
                }
                // Reached only if every command succeeded; an exception disposes the transaction
                // uncommitted, which rolls back all of them.
                transaction.Commit();
                return rows;
            }
        }

        private SQLiteConnection Open()
        {
            var connection = new SQLiteConnection(connectionString);
            // Falls back only when a password is in use; without one the SQLiteException
            // propagates unchanged.
            try
            {
                connection.Open();
            }
            catch (SQLiteException ex) when (connectionString != plainConnectionString)
            {
                // 本机SQLite库不支持加密（如 e_sqlite3）时，改为不带密码打开
                connection.Dispose();
                LoggerHelper.DefaultLogger.Warn("SQLite不支持数据库密码，不加密打开：" + DBPath + " " + ex.Message);
                // The switch is permanent for this instance: later opens go straight to the plain
                // connection string.
                connectionString = plainConnectionString;
                connection = new SQLiteConnection(connectionString);
                connection.Open();
            }
            // The caller owns the open connection and must dispose it.
            return connection;
        }
    }
}
