using System;
using System.Windows.Forms;

namespace GenericHid
{
	public class CSVoptions : Form
	{
		public CSVoptions()
		{
			throw new NotImplementedException("The missing dialogs: CSV options, WeatherBug, Licenses, Ticket, History");
		}
	}
}
