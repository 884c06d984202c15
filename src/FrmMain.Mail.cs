using System;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;

namespace GenericHid
{
	/// <summary>
	/// The reader's own e-mail: notify queues a message to the reader's address and sends the queue
	/// at once inside the notify hours; sendmail sends the queue through the SMTP settings under
	/// Notification. A message that can't be sent stays queued for the next tick.
	/// </summary>
	public partial class FrmMain : Form
	{
		private readonly object mailLock = new object();

		internal void notify(string subject, string body)
		{
			lock (mailLock)
			{
				if (options.msgqlen < options.msgsubj.Length)
				{
					options.msgsubj[options.msgqlen] = subject;
					options.msgbody[options.msgqlen] = body;
					options.msgqlen++;
				}
			}
			if (DateTime.Now.Hour >= options.notifyhrstart && DateTime.Now.Hour < options.notifyhrstop)
			{
				try
				{
					sendmail();
				}
				catch (Exception ex)
				{
					Logging.exceptionLog("SENDMAIL", ex);
				}
			}
		}

		private void sendmail()
		{
			lock (mailLock)
			{
				using (SmtpClient client = new SmtpClient(options.emailServer, options.SMTPport))
				{
					client.UseDefaultCredentials = false;
					client.Timeout = 5000;
					client.EnableSsl = options.emailSSL;
					if (options.emailAuthentication)
					{
						client.Credentials = new NetworkCredential(options.emailUsername, options.emailPassword);
					}
					while (options.msgqlen > 0)
					{
						client.Send(options.emailAddress, options.emailAddress, options.msgsubj[0], options.msgbody[0]);
						options.msgqlen--;
						Array.Copy(options.msgsubj, 1, options.msgsubj, 0, options.msgqlen);
						Array.Copy(options.msgbody, 1, options.msgbody, 0, options.msgqlen);
					}
				}
			}
		}
	}
}
