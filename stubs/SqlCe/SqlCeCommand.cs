// Stands in for SQL Server Compact 3.5's command and parameters (System.Data.SqlServerCe), replaced
// by SQLite through Mono.Data.Sqlite. The statements LINQ to SQL writes in its SQL Server Compact
// mode are rewritten into SQLite's dialect; DateTime values are stored as text with seven
// fractional digits so that the optimistic WHERE clauses compare equal.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public sealed class SqlCeCommand : DbCommand
	{
		private SqlCeConnection connection;
		private SqlCeParameterCollection parameters = new SqlCeParameterCollection();

		public SqlCeCommand()
		{
		}

		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			CommandText = commandText;
			this.connection = connection;
		}

		public override string CommandText { get; set; }

		public override int CommandTimeout { get; set; }

		public override CommandType CommandType { get; set; }

		public override bool DesignTimeVisible { get; set; }

		public override UpdateRowSource UpdatedRowSource { get; set; }

		protected override DbConnection DbConnection
		{
			get
			{
				return connection;
			}
			set
			{
				connection = (SqlCeConnection)value;
			}
		}

		protected override DbTransaction DbTransaction { get; set; }

		protected override DbParameterCollection DbParameterCollection
		{
			get
			{
				return parameters;
			}
		}

		public override void Cancel()
		{
		}

		public override void Prepare()
		{
		}

		protected override DbParameter CreateDbParameter()
		{
			return new SqlCeParameter();
		}

		/// <summary>
		/// The SQLite command for this text and these parameters, on the open connection.
		/// </summary>
		private SqliteCommand Build()
		{
			if (connection == null || connection.Inner == null)
				throw new InvalidOperationException("The connection is not open");
			SqliteCommand c = new SqliteCommand(SqlCeDialect.Rewrite(CommandText), connection.Inner);
			foreach (SqlCeParameter p in parameters)
			{
				string name = p.ParameterName.StartsWith("@") ? p.ParameterName : "@" + p.ParameterName;
				c.Parameters.Add(new SqliteParameter(name, SqlCeDialect.ToStored(p.Value)));
			}
			return c;
		}

		public override int ExecuteNonQuery()
		{
			return (int)Run(c => c.ExecuteNonQuery());
		}

		public override object ExecuteScalar()
		{
			using (DbDataReader r = ExecuteDbDataReader(CommandBehavior.Default))
				return r.Read() ? r.GetValue(0) : null;
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			// The rows are read at once, so no statement stays open to block a writer.
			return (DbDataReader)Run(c =>
			{
				using (SqliteDataReader r = c.ExecuteReader())
					return new SqlCeDataReader(r);
			});
		}

		/// <summary>
		/// Runs the statement; one that is no SELECT, outside a transaction, takes the process's
		/// write lock for itself.
		/// </summary>
		private object Run(Func<SqliteCommand, object> run)
		{
			bool own = connection != null && connection.Tx == null && !CommandText.TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase);
			if (own)
				SqlCeConnection.WriteLock.Wait();
			try
			{
				using (SqliteCommand c = Build())
					return run(c);
			}
			finally
			{
				if (own)
					SqlCeConnection.WriteLock.Release();
			}
		}
	}

	public sealed class SqlCeParameter : DbParameter
	{
		public override DbType DbType { get; set; }

		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

		public override bool IsNullable { get; set; }

		public override string ParameterName { get; set; } = "";

		public override int Size { get; set; }

		public override string SourceColumn { get; set; } = "";

		public override bool SourceColumnNullMapping { get; set; }

		public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

		public override object Value { get; set; }

		public override void ResetDbType()
		{
			DbType = DbType.String;
		}
	}

	public sealed class SqlCeParameterCollection : DbParameterCollection
	{
		private List<SqlCeParameter> list = new List<SqlCeParameter>();

		public override int Count
		{
			get
			{
				return list.Count;
			}
		}

		public override object SyncRoot
		{
			get
			{
				return list;
			}
		}

		public override int Add(object value)
		{
			list.Add((SqlCeParameter)value);
			return list.Count - 1;
		}

		public override void AddRange(Array values)
		{
			foreach (object v in values)
				Add(v);
		}

		public override void Clear()
		{
			list.Clear();
		}

		public override bool Contains(object value)
		{
			return list.Contains(value as SqlCeParameter);
		}

		public override bool Contains(string value)
		{
			return IndexOf(value) >= 0;
		}

		public override void CopyTo(Array array, int index)
		{
			((ICollection)list).CopyTo(array, index);
		}

		public override IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		public override int IndexOf(object value)
		{
			return list.IndexOf(value as SqlCeParameter);
		}

		public override int IndexOf(string parameterName)
		{
			return list.FindIndex(p => p.ParameterName == parameterName);
		}

		public override void Insert(int index, object value)
		{
			list.Insert(index, (SqlCeParameter)value);
		}

		public override void Remove(object value)
		{
			list.Remove(value as SqlCeParameter);
		}

		public override void RemoveAt(int index)
		{
			list.RemoveAt(index);
		}

		public override void RemoveAt(string parameterName)
		{
			list.RemoveAt(IndexOf(parameterName));
		}

		protected override DbParameter GetParameter(int index)
		{
			return list[index];
		}

		protected override DbParameter GetParameter(string parameterName)
		{
			return list[IndexOf(parameterName)];
		}

		protected override void SetParameter(int index, DbParameter value)
		{
			list[index] = (SqlCeParameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value)
		{
			list[IndexOf(parameterName)] = (SqlCeParameter)value;
		}
	}

	/// <summary>
	/// SQL Server Compact's dialect, as LINQ to SQL writes it, turned into SQLite's; and the value
	/// conversions between the two.
	/// </summary>
	internal static class SqlCeDialect
	{
		internal const string DateFormat = "yyyy-MM-dd HH:mm:ss.fffffff";

		/// <summary>
		/// A parameter value as SQLite stores it: DateTime as fixed-width text, bool as 0/1.
		/// </summary>
		internal static object ToStored(object v)
		{
			if (v == null)
				return DBNull.Value;
			if (v is DateTime)
				return ((DateTime)v).ToString(DateFormat, CultureInfo.InvariantCulture);
			if (v is bool)
				return (bool)v ? 1L : 0L;
			if (v is decimal || v is float)
				return Convert.ToDouble(v, CultureInfo.InvariantCulture);
			if (v is char)
				return v.ToString();
			return v;
		}

		/// <summary>
		/// A stored value as the CLR type SQL Server would give for the column (null: as stored).
		/// </summary>
		internal static object FromStored(object v, Type t)
		{
			if (v == null || v is DBNull)
				return DBNull.Value;
			if (t == null || t.IsInstanceOfType(v))
				return v;
			if (t == typeof(DateTime))
			{
				string s = Convert.ToString(v, CultureInfo.InvariantCulture);
				DateTime d;
				if (DateTime.TryParseExact(s, "yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
					return d;
				return DateTime.Parse(s, CultureInfo.InvariantCulture);
			}
			if (t == typeof(bool) && v is string)
				return (string)v != "0" && ((string)v).ToLowerInvariant() != "false";
			return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// The CLR type SQL Server reports for a declared column type such as "NUMERIC(4, 1)".
		/// </summary>
		internal static Type ClrType(string declared)
		{
			if (string.IsNullOrEmpty(declared))
				return null;
			string word = declared.Trim().Split(' ', '(')[0].ToUpperInvariant();
			switch (word)
			{
				case "INT":
				case "INTEGER":
					return typeof(int);
				case "BIGINT":
					return typeof(long);
				case "SMALLINT":
					return typeof(short);
				case "TINYINT":
					return typeof(byte);
				case "BIT":
					return typeof(bool);
				case "NUMERIC":
				case "DECIMAL":
				case "MONEY":
					return typeof(decimal);
				case "REAL":
					return typeof(float);
				case "FLOAT":
					return typeof(double);
				case "DATETIME":
				case "DATETIME2":
				case "DATE":
					return typeof(DateTime);
				default:
					return typeof(string);
			}
		}

		/// <summary>
		/// Rewrites TOP (n), DATEPART, DATEDIFF, DATEADD, CONVERT, @@IDENTITY and IDENTITY(1,1).
		/// </summary>
		internal static string Rewrite(string sql)
		{
			int i = 0;
			return Scope(sql, ref i);
		}

		/// <summary>
		/// Rewrites from i up to the ')' that closes this scope (or the end); a TOP found in the
		/// scope becomes a LIMIT at its end.
		/// </summary>
		private static string Scope(string s, ref int i)
		{
			StringBuilder o = new StringBuilder();
			string limit = null;
			while (i < s.Length && s[i] != ')')
			{
				char c = s[i];
				if (c == '\'' || c == '[')
				{
					char close = c == '[' ? ']' : '\'';
					int end = s.IndexOf(close, i + 1);
					while (close == '\'' && end >= 0 && end + 1 < s.Length && s[end + 1] == '\'')
						end = s.IndexOf(close, end + 2);
					end = end < 0 ? s.Length - 1 : end;
					o.Append(s, i, end - i + 1);
					i = end + 1;
				}
				else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
				{
					int end = s.IndexOf('\n', i);
					end = end < 0 ? s.Length : end;
					o.Append(s, i, end - i);
					i = end;
				}
				else if (c == '(')
				{
					i++;
					o.Append('(').Append(Scope(s, ref i)).Append(')');
					i++;
				}
				else if (char.IsLetter(c) || c == '@' || c == '_')
				{
					int start = i;
					while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '@' || s[i] == '_'))
						i++;
					string word = s.Substring(start, i - start);
					int k = i;
					while (k < s.Length && char.IsWhiteSpace(s[k]))
						k++;
					bool call = k < s.Length && s[k] == '(';
					string upper = word.ToUpperInvariant();
					if (upper == "@@IDENTITY")
						o.Append("last_insert_rowid()");
					else if (upper == "TOP" && call)
					{
						int close = s.IndexOf(')', k);
						limit = s.Substring(k + 1, close - k - 1).Trim();
						i = close + 1;
					}
					else if (call && (upper == "DATEPART" || upper == "DATEDIFF" || upper == "DATEADD" || upper == "CONVERT" || upper == "IDENTITY"))
					{
						i = k + 1;
						List<string> args = new List<string>();
						while (true)
						{
							args.Add(Argument(s, ref i).Trim());
							if (i >= s.Length || s[i] == ')')
								break;
							i++;
						}
						i++;
						o.Append(Function(upper, args));
					}
					else
						o.Append(word);
				}
				else
				{
					o.Append(c);
					i++;
				}
			}
			string result = o.ToString();
			if (limit != null)
				result = result.TrimEnd() + " LIMIT " + limit;
			return result;
		}

		/// <summary>
		/// One function argument: rewritten up to the next top-level ',' or the closing ')'.
		/// </summary>
		private static string Argument(string s, ref int i)
		{
			int comma = i;
			int depth = 0;
			while (comma < s.Length)
			{
				char c = s[comma];
				if (c == '\'')
					comma = s.IndexOf('\'', comma + 1);
				else if (c == '[')
					comma = s.IndexOf(']', comma + 1);
				else if (c == '(')
					depth++;
				else if (c == ')' && depth-- == 0)
					break;
				else if (c == ',' && depth == 0)
					break;
				comma++;
			}
			string arg = s.Substring(i, comma - i);
			i = comma;
			int j = 0;
			return Scope(arg, ref j);
		}

		private static string Function(string name, List<string> a)
		{
			string unit = a[0].ToUpperInvariant();
			switch (name)
			{
				case "IDENTITY":
					return "";
				case "CONVERT":
					if (unit.StartsWith("INT") || unit.StartsWith("BIGINT") || unit.StartsWith("SMALLINT") || unit.StartsWith("TINYINT") || unit.StartsWith("BIT"))
						return "CAST(" + a[1] + " AS INTEGER)";
					if (unit.StartsWith("REAL") || unit.StartsWith("FLOAT") || unit.StartsWith("DECIMAL") || unit.StartsWith("NUMERIC"))
						return "CAST(" + a[1] + " AS REAL)";
					return "CAST(" + a[1] + " AS TEXT)";
				case "DATEPART":
					switch (unit)
					{
						case "YEAR":
							return "CAST(strftime('%Y', " + a[1] + ") AS INTEGER)";
						case "MONTH":
							return "CAST(strftime('%m', " + a[1] + ") AS INTEGER)";
						case "DAY":
							return "CAST(strftime('%d', " + a[1] + ") AS INTEGER)";
						case "DAYOFYEAR":
							return "CAST(strftime('%j', " + a[1] + ") AS INTEGER)";
						case "HOUR":
							return "CAST(strftime('%H', " + a[1] + ") AS INTEGER)";
						case "MINUTE":
							return "CAST(strftime('%M', " + a[1] + ") AS INTEGER)";
						case "SECOND":
							return "CAST(strftime('%S', " + a[1] + ") AS INTEGER)";
						case "MILLISECOND":
							return "(CAST(strftime('%f', " + a[1] + ") * 1000 AS INTEGER) % 1000)";
					}
					break;
				case "DATEDIFF":
					if (unit == "DAY")
						return "CAST(julianday(date(" + a[2] + ")) - julianday(date(" + a[1] + ")) AS INTEGER)";
					if (unit == "MILLISECOND")
						return "CAST(round((julianday(" + a[2] + ") - julianday(" + a[1] + ")) * 86400000.0) AS INTEGER)";
					break;
				case "DATEADD":
					// Whole days leave the seven fractional digits of the stored text as they are.
					if (unit == "DAY")
						return "(strftime('%Y-%m-%d %H:%M:%S', " + a[2] + ", (" + a[1] + ") || ' days') || substr(" + a[2] + ", 20))";
					break;
			}
			throw new NotSupportedException(name + "(" + unit + ", ...) is not translated for SQLite");
		}
	}
}
