using System;
using System.Windows.Forms;

namespace GenericHid
{
	/// <summary>
	/// The reader's own e-mail: notify queues a message, sendmail sends the queue.
	/// </summary>
	public partial class FrmMain : Form
	{
		internal void notify(string subject, string body)
		{
			throw new NotImplementedException("Outside services: their stand-ins and the network jobs");
		}

		private void sendmail()
		{
			throw new NotImplementedException("Outside services: their stand-ins and the network jobs");
		}
	}
}
