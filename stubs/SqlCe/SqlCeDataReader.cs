// Stands in for SQL Server Compact 3.5's data reader (System.Data.SqlServerCe.SqlCeDataReader),
// replaced by rows read from SQLite through Mono.Data.Sqlite. LINQ to SQL finds this type by name
// in the module of the connection. Each column reports the CLR type SQL Server gives for its
// declared type, and every typed getter converts the stored value to the type asked for.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	/// <summary>
	/// Copies the whole result into memory when it is built, then serves every call from that list.
	/// A column whose declared type maps to no CLR type takes the type of its first non-null value,
	/// or object if all of its values are null.
	/// </summary>
	public sealed class SqlCeDataReader : DbDataReader
	{
		private string[] names;
		private string[] declared;
		private Type[] types;
		private List<object[]> rows = new List<object[]>();
		private int row = -1;
		private bool closed;

		/// <summary>
		/// Reads every row of the first result at once and keeps the values as SQL Server types.
		/// </summary>
		internal SqlCeDataReader(SqliteDataReader r)
		{
			int n = r.FieldCount;
			names = new string[n];
			declared = new string[n];
			types = new Type[n];
			for (int i = 0; i < n; i++)
			{
				names[i] = r.GetName(i);
				declared[i] = r.GetDataTypeName(i);
				types[i] = SqlCeDialect.ClrType(declared[i]);
			}
			while (r.Read())
			{
				object[] values = new object[n];
				for (int i = 0; i < n; i++)
				{
					values[i] = SqlCeDialect.FromStored(r.GetValue(i), types[i]);
					if (types[i] == null && !(values[i] is DBNull))
						types[i] = values[i].GetType();
				}
				rows.Add(values);
			}
			for (int i = 0; i < n; i++)
				types[i] = types[i] ?? typeof(object);
		}

		public override int FieldCount
		{
			get
			{
				return names.Length;
			}
		}

		public override bool HasRows
		{
			get
			{
				return rows.Count > 0;
			}
		}

		public override bool IsClosed
		{
			get
			{
				return closed;
			}
		}

		public override int RecordsAffected
		{
			get
			{
				return -1;
			}
		}

		public override int Depth
		{
			get
			{
				return 0;
			}
		}

		public override object this[int ordinal]
		{
			get
			{
				return GetValue(ordinal);
			}
		}

		public override object this[string name]
		{
			get
			{
				return GetValue(GetOrdinal(name));
			}
		}

		public override bool Read()
		{
			if (closed || row + 1 >= rows.Count)
			{
				row = rows.Count;
				return false;
			}
			row++;
			return true;
		}

		public override bool NextResult()
		{
			row = rows.Count;
			return false;
		}

		public override void Close()
		{
			closed = true;
		}

		public override string GetName(int ordinal)
		{
			return names[ordinal];
		}

		public override int GetOrdinal(string name)
		{
			int i = Array.FindIndex(names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
			if (i < 0)
				throw new IndexOutOfRangeException(name);
			return i;
		}

		public override string GetDataTypeName(int ordinal)
		{
			return declared[ordinal] ?? "";
		}

		public override Type GetFieldType(int ordinal)
		{
			return types[ordinal];
		}

		public override object GetValue(int ordinal)
		{
			return rows[row][ordinal];
		}

		public override int GetValues(object[] values)
		{
			int n = Math.Min(values.Length, names.Length);
			Array.Copy(rows[row], values, n);
			return n;
		}

		public override bool IsDBNull(int ordinal)
		{
			return rows[row][ordinal] is DBNull;
		}

		private T As<T>(int ordinal)
		{
			return (T)Convert.ChangeType(SqlCeDialect.FromStored(GetValue(ordinal), typeof(T)), typeof(T), CultureInfo.InvariantCulture);
		}

		public override bool GetBoolean(int ordinal)
		{
			return As<bool>(ordinal);
		}

		public override byte GetByte(int ordinal)
		{
			return As<byte>(ordinal);
		}

		public override char GetChar(int ordinal)
		{
			return As<string>(ordinal)[0];
		}

		public override short GetInt16(int ordinal)
		{
			return As<short>(ordinal);
		}

		public override int GetInt32(int ordinal)
		{
			return As<int>(ordinal);
		}

		public override long GetInt64(int ordinal)
		{
			return As<long>(ordinal);
		}

		public override float GetFloat(int ordinal)
		{
			return As<float>(ordinal);
		}

		public override double GetDouble(int ordinal)
		{
			return As<double>(ordinal);
		}

		public override decimal GetDecimal(int ordinal)
		{
			return As<decimal>(ordinal);
		}

		public override string GetString(int ordinal)
		{
			return As<string>(ordinal);
		}

		public override DateTime GetDateTime(int ordinal)
		{
			return As<DateTime>(ordinal);
		}

		public override Guid GetGuid(int ordinal)
		{
			return new Guid(As<string>(ordinal));
		}

		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
		{
			// The SQL Server Compact reader copies bytes from a binary column into the buffer.
			// This stub throws instead, and GetChars below does the same.
			throw new NotSupportedException();
		}

		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
		{
			throw new NotSupportedException();
		}

		public override IEnumerator GetEnumerator()
		{
			return new DbEnumerator(this);
		}

		/// <summary>
		/// Used when LINQ to SQL copies an open reader into a DataTable: names and SQL Server types
		/// only, with no keys or constraints.
		/// </summary>
		public override DataTable GetSchemaTable()
		{
			DataTable t = new DataTable("SchemaTable");
			t.Columns.Add(SchemaTableColumn.ColumnName, typeof(string));
			t.Columns.Add(SchemaTableColumn.ColumnOrdinal, typeof(int));
			t.Columns.Add(SchemaTableColumn.ColumnSize, typeof(int));
			t.Columns.Add(SchemaTableColumn.DataType, typeof(Type));
			t.Columns.Add(SchemaTableColumn.AllowDBNull, typeof(bool));
			t.Columns.Add(SchemaTableColumn.IsKey, typeof(bool));
			t.Columns.Add(SchemaTableColumn.IsUnique, typeof(bool));
			t.Columns.Add(SchemaTableOptionalColumn.IsReadOnly, typeof(bool));
			t.Columns.Add(SchemaTableOptionalColumn.IsAutoIncrement, typeof(bool));
			for (int i = 0; i < names.Length; i++)
				t.Rows.Add(names[i], i, -1, types[i], true, false, false, false, false);
			return t;
		}
	}
}
