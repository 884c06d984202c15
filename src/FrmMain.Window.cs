using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace GenericHid
{
	/// <summary>
	/// The window's own helpers: the marshal to the UI thread, the window position, the machine ID,
	/// the read schedule and the recent observations kept between runs.
	/// </summary>
	public partial class FrmMain : Form
	{
		private const string WindowIssue = "FrmMain's window: its designer part, start-up and the windows it opens";

		internal void MyMarshalToForm(string action, string textToDisplay)
		{
			throw new NotImplementedException(WindowIssue);
		}

		private string GetMacAddress()
		{
			throw new NotImplementedException(WindowIssue);
		}

		private void savewindowpos()
		{
			throw new NotImplementedException(WindowIssue);
		}

		private void fixUI(int mode)
		{
			throw new NotImplementedException(WindowIssue);
		}

		private void syncReadTime()
		{
			throw new NotImplementedException(WindowIssue);
		}

		private void getrecentdata()
		{
			throw new NotImplementedException(WindowIssue);
		}

		private void save18Sdata_DoWork(object sender, DoWorkEventArgs e)
		{
			throw new NotImplementedException(WindowIssue);
		}
	}
}
