using System;
using Microsoft.Win32;

namespace GenericHid.Tests
{
	/// <summary>
	/// Registry values under Software\VIS\VISReader (each a subkey and a value name) that a test changes: read when made,
	/// put back as they were on Dispose, and removed where there was none.
	/// </summary>
	internal sealed class KeptSettings : IDisposable
	{
		private const string Reader = @"Software\VIS\VISReader\";
		private readonly string[][] names;
		private readonly object[] values;

		public KeptSettings(params string[][] names)
		{
			this.names = names;
			values = new object[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				values[i] = Registry.GetValue(@"HKEY_CURRENT_USER\" + Reader + names[i][0], names[i][1], null);
			}
		}

		public void Dispose()
		{
			for (int i = 0; i < names.Length; i++)
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Reader + names[i][0]))
				{
					if (values[i] == null)
					{
						key.DeleteValue(names[i][1], false);
					}
					else
					{
						key.SetValue(names[i][1], values[i]);
					}
				}
			}
		}
	}
}
