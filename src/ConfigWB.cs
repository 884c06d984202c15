using System;
using System.Windows.Forms;

namespace GenericHid
{
	public class ConfigWB : Form
	{
		public ConfigWB()
		{
			throw new NotImplementedException("The missing dialogs: CSV options, WeatherBug, Licenses, Ticket, History");
		}
	}
}
