using System;
using System.Windows.Forms;

namespace GenericHid
{
	public class Licenses : Form
	{
		public Licenses()
		{
			throw new NotImplementedException("The missing dialogs: CSV options, WeatherBug, Licenses, Ticket, History");
		}
	}
}
