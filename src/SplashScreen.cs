using System;
using System.Windows.Forms;

namespace GenericHid
{
	/// <summary>
	/// Shown while Startup runs: a status line and a progress bar.
	/// </summary>
	public class SplashScreen : Form
	{
		public void setLoadStatus(string status)
		{
			throw new NotImplementedException("FrmMain's window: its designer part, start-up and the windows it opens");
		}

		public void updateProgress(int percent)
		{
			throw new NotImplementedException("FrmMain's window: its designer part, start-up and the windows it opens");
		}
	}
}
