using System;
using System.Windows.Forms;

namespace GenericHid
{
	/// <summary>
	/// The 12-minute records window.
	/// </summary>
	public class History : Form
	{
		public void updateHist()
		{
			throw new NotImplementedException("The missing dialogs: CSV options, WeatherBug, Licenses, Ticket, History");
		}
	}
}
