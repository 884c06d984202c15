using System;

namespace GenericHid
{
	/// <summary>
	/// Reads the schema version of the VISReader database and saves 18-second observations to it.
	/// </summary>
	public class SQL
	{
		public float GetDBVersion()
		{
			throw new NotImplementedException("The SQL database: replacement, schema, SQL helper and the SQL jobs");
		}

		public bool add18s(Obs o)
		{
			throw new NotImplementedException("The SQL database: replacement, schema, SQL helper and the SQL jobs");
		}
	}
}
