// Stands in for SQL Server Compact 3.5's ADO.NET provider (System.Data.SqlServerCe, invariant name
// "System.Data.SqlServerCe.3.5"), which LINQ to SQL uses when the connection string is a .sdf file.
// That engine does not exist here; the work is done on SQLite through Mono.Data.Sqlite. Only the
// members LINQ to SQL calls are here. A new (empty) database file gets the schema script
// visreader.sql that ships beside the program.
using System.Data.Common;
using System.IO;
using System.Threading;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// The factory named in the program's App.config under DbProviderFactories.
	/// </summary>
	public sealed class SqlCeProviderFactory : DbProviderFactory
	{
		public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

		public override DbConnection CreateConnection()
		{
			return new SqlCeConnection();
		}

		public override DbCommand CreateCommand()
		{
			return new SqlCeCommand();
		}

		public override DbParameter CreateParameter()
		{
			return new SqlCeParameter();
		}
	}

	/// <summary>
	/// A connection to one database file, opened as SQLite.
	/// </summary>
	public sealed class SqlCeConnection : DbConnection
	{
		/// <summary>
		/// One writer at a time in this process: held from BeginTransaction to Commit/Rollback, or
		/// for one write statement outside a transaction.
		/// </summary>
		internal static readonly SemaphoreSlim WriteLock = new SemaphoreSlim(1, 1);
		private static readonly object schemaLock = new object();
		private string connectionString = "";
		private string path = "";
		internal SqliteConnection Inner;
		internal SqlCeTransaction Tx;

		public SqlCeConnection()
		{
		}

		public SqlCeConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public override string ConnectionString
		{
			get
			{
				return connectionString;
			}
			set
			{
				connectionString = value ?? "";
				DbConnectionStringBuilder b = new DbConnectionStringBuilder();
				b.ConnectionString = connectionString;
				object ds;
				path = b.TryGetValue("Data Source", out ds) ? (string)ds : connectionString;
				// The setting is a Windows path; on this platform backslashes become folders.
				if (Path.DirectorySeparatorChar == '/')
					path = path.Replace('\\', '/');
			}
		}

		public override string Database
		{
			get
			{
				return "";
			}
		}

		public override string DataSource
		{
			get
			{
				return path;
			}
		}

		public override string ServerVersion
		{
			get
			{
				return "3.5.8080.0";
			}
		}

		public override ConnectionState State
		{
			get
			{
				return Inner == null ? ConnectionState.Closed : ConnectionState.Open;
			}
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}

		public override void Open()
		{
			if (Inner != null)
				return;
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);
			SqliteConnection c = new SqliteConnection("Data Source=" + path + ";Version=3");
			c.Open();
			using (SqliteCommand pragma = new SqliteCommand("PRAGMA busy_timeout = 30000", c))
				pragma.ExecuteNonQuery();
			Inner = c;
			try
			{
				lock (schemaLock)
					CreateSchemaIfNew();
			}
			catch
			{
				Close();
				throw;
			}
		}

		/// <summary>
		/// A file without tables is new: run the shipped schema script on it in one transaction.
		/// </summary>
		private void CreateSchemaIfNew()
		{
			using (SqliteCommand count = new SqliteCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table'", Inner))
			{
				if (Convert.ToInt64(count.ExecuteScalar()) != 0)
					return;
			}
			string script = null;
			foreach (string dir in new string[] { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(new Uri(typeof(SqlCeConnection).Assembly.CodeBase).LocalPath) })
			{
				if (script == null && File.Exists(Path.Combine(dir, "visreader.sql")))
					script = File.ReadAllText(Path.Combine(dir, "visreader.sql"));
			}
			if (script == null)
				throw new FileNotFoundException("The schema script visreader.sql is not beside the program", "visreader.sql");
			using (SqlCeTransaction tx = (SqlCeTransaction)BeginTransaction())
			{
				using (SqlCeCommand cmd = new SqlCeCommand(script, this))
					cmd.ExecuteNonQuery();
				tx.Commit();
			}
		}

		public override void Close()
		{
			if (Tx != null)
				Tx.Dispose();
			if (Inner != null)
				Inner.Dispose();
			Inner = null;
		}

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			if (Inner == null)
				throw new InvalidOperationException("The connection is not open");
			WriteLock.Wait();
			try
			{
				Tx = new SqlCeTransaction(this, Inner.BeginTransaction(), isolationLevel);
			}
			catch
			{
				WriteLock.Release();
				throw;
			}
			return Tx;
		}

		protected override DbCommand CreateDbCommand()
		{
			return new SqlCeCommand("", this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// A SQLite transaction that holds the process's write lock until it ends.
	/// </summary>
	public sealed class SqlCeTransaction : DbTransaction
	{
		private SqlCeConnection connection;
		private SqliteTransaction inner;
		private IsolationLevel level;

		internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner, IsolationLevel level)
		{
			this.connection = connection;
			this.inner = inner;
			this.level = level;
		}

		protected override DbConnection DbConnection
		{
			get
			{
				return connection;
			}
		}

		public override IsolationLevel IsolationLevel
		{
			get
			{
				return level;
			}
		}

		public override void Commit()
		{
			End(true);
		}

		public override void Rollback()
		{
			End(false);
		}

		private void End(bool commit)
		{
			if (inner == null)
				throw new InvalidOperationException("The transaction has already ended");
			try
			{
				if (commit)
					inner.Commit();
				else
					inner.Rollback();
			}
			finally
			{
				inner.Dispose();
				inner = null;
				connection.Tx = null;
				SqlCeConnection.WriteLock.Release();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && inner != null)
				End(false);
			base.Dispose(disposing);
		}
	}
}
