using System;
using System.Windows.Forms;

namespace GenericHid
{
	public class Ticket : Form
	{
		public Ticket()
		{
			throw new NotImplementedException("The missing dialogs: CSV options, WeatherBug, Licenses, Ticket, History");
		}
	}
}
