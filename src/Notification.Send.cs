using System;
using System.Data.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Resources;

using System.Windows.Forms;
using static GenericHid.GenericHid;

[module: SuppressMessage("Microsoft.Design", "CA1020:AvoidNamespacesWithFewTypes", Scope="namespace", Target="FrmMyClasses")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Scope="member", Target="FrmMyClasses.FrmMy.#SortOutNotifications(FrmMyClasses.Obs,System.DateTime,System.Boolean)")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Scope="member", Target="FrmMyClasses.FrmMy.#SortOutNotifications(FrmMyClasses.Obs,System.DateTime,System.Boolean)")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Scope="member", Target="FrmMyClasses.FrmMy.PostInit()")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Scope="member", Target="FrmMyClasses.FrmMy.PostInit()")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Scope="member", Target="FrmMyClasses.FrmMy.AwaitAnyObs()")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Scope="member", Target="FrmMyClasses.FrmMy.ReadKnownHistory(System.DateTime,System.Boolean)")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Scope="member", Target="FrmMyClasses.FrmMy.ReadHistory(System.DateTime)")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Scope="member", Target="FrmMyClasses.FrmMy.#SortOutNotifications(FrmMyClasses.Obs,System.DateTime,System.Boolean)")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Scope="member", Target="FrmMyClasses.FrmMy.#KnownLastHistory304")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Scope="member", Target="FrmMyClasses.FrmMy.#KnownLastHistory304")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Scope="member", Target="FrmMyClasses.FrmMy.#Decode20101(System.Boolean,System.DateTime)")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Scope="member", Target="FrmMyClasses.FrmMy.#Decode20101(System.Boolean,System.DateTime)")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Scope="member", Target="FrmMyClasses.FrmMy.#Decode20100(System.Boolean,System.DateTime)")]
[module: SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Scope="member", Target="FrmMyClasses.FrmMy.#Decode20100(System.Boolean,System.DateTime)")]
namespace GenericHid
{
	public static partial class Notification
	{
		/// <summary>
		/// Summaries and NWS alerts are laid out as fixed-width columns and sent as HTML.
		/// </summary>
		private static bool IsHtmlSubject(string subject)
		{
			return subject.Contains("Summary") || subject.Contains("NWS Alert");
		}

		/// <summary>
		/// This can be called when we have something to say, we do most of the checking for subscriber status,
		/// wants them, etc. We do then queue the details for the email out to the DB
		/// </summary>
		/// <param name="emailID"></param>
		/// <param name="subj"></param>
		/// <param name="msg"></param>
		public static void SQLnotify(int emailID, string subj, string msg)
		{
			// Modified version for queueing routine and SQL routine
			if (options.debug)
			{
				Logging.logIt(DateTime.Now.ToString() + " QI12 ENTER");
			}

			// Build the message subject and text here
			// Subject
			string sub1 = "Weather: " + subj;
			// Message text
			string msg1 = "Subscriber Weather Notification from VIS Reader\r\n\r\n" + msg + "\r\n\r\n";
            // The current-conditions block goes on every message except one whose subject already
            // reports current weather, so it is never sent twice.
            if (!subj.Contains("Current Weather"))
            {
                msg1 += CurrentConditions();
            }

			// The sender line is added before the HTML conversion below, so its text is also
			// wrapped in the Courier font.
			msg1 = msg1 + "Sent from " + SystemInformation.ComputerName + " at " + DateTime.Now.ToString();

			// Summary and alert texts are laid out as fixed-width columns, so the line breaks
			// become <br /> tags and the font is forced to Courier New.
			if (IsHtmlSubject(subj))
				{
					// These should be in HTML mode because we use non-proportional font and include \r\n in the text
					msg1 = "<font face='Courier New' size='2'>" + msg1.Replace("\r\n", "<br />") + "</font>";
				}

			// One data context serves both the address lookup and the queue insert, so the queued
			// row refers to the same address row that was read.
			using (VISReader dbcon = new VISReader(options.SQLConnectString))
			{
				// Find out what we are going to do with this particular email
				EmailAddresses email	= dbcon.EmailAddresses.Where(d => d.EmailID == emailID).First();
				if (options.debug)
				{
					Logging.logIt(DateTime.Now.ToString() + " QI12 EMAIL " + email.EmailFriendlyName);
					Logging.logIt(DateTime.Now.ToString() + " QI12 SERVER " + email.EmailServer.ServerFriendlyName);
				}

				// Is now a good time to send this?

				if ((email.NotifyStartHour.TimeOfDay < email.NotifyStopHour.TimeOfDay &&
					DateTime.Now.TimeOfDay >= email.NotifyStartHour.TimeOfDay &&
					DateTime.Now.TimeOfDay <= email.NotifyStopHour.TimeOfDay)
					||
					(email.NotifyStartHour.TimeOfDay > email.NotifyStopHour.TimeOfDay &&
					(DateTime.Now.TimeOfDay >= email.NotifyStartHour.TimeOfDay ||
					DateTime.Now.TimeOfDay <= email.NotifyStopHour.TimeOfDay)))
				{
					// YUP, go for it!

					// Build a message and send it...
					using (MailMessage mail = new MailMessage(options.emailAddress, email.EmailAddress, sub1, msg1))
					{
						// Without the flag the <br /> tags of the HTML conversion above would arrive
						// as literal text.
						if (IsHtmlSubject(sub1))
						{
							// Very important, otherwise \r\n goes ignored and we get everything mashed together
							mail.IsBodyHtml = true;
						}
						// Every address names its own server, so a new client is built for each
						// message rather than shared.
						using (SmtpClient smtp = new SmtpClient(email.EmailServer.ServerAddress))
						{
							smtp.Port = email.EmailServer.ServerPort;
							// This turns off the Windows account of the process, so the only login
							// ever used is the one set from the server row below.
							smtp.UseDefaultCredentials = false;

							if (options.debug)
							{
								Logging.logIt(DateTime.Now.ToString() + " QI12 A: " + email.EmailServer.ServerAddress + ":" + email.EmailServer.ServerPort);
							}

							if (email.EmailServer.ServerSSL)
							{
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QI12 SSL");
								}
								// Require SSL
								smtp.EnableSsl = true;
							}
							if (email.EmailServer.ServerRequiresAuth)
							{
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QI12 AUTH " + email.EmailServer.AuthUserName);
								}
								// Authentication required with this server
								smtp.Credentials = new NetworkCredential(email.EmailServer.AuthUserName, email.EmailServer.AuthUserPassword);
							}

							// Every failure is logged and dropped here. A message that fails
							// inside the window is not queued, so it is never retried.
							try
							{
								smtp.Send(mail);
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QI12 SENT");
								}
								if (options.logLevel > 1)
								{
									FrmMy.MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " Enhanced Notification " + subj + " to " + email.EmailFriendlyName + " via " + email.EmailServer.ServerFriendlyName + " sent\r\n");
								}
							}
							catch (SmtpFailedRecipientException E1)
							{
								Logging.exceptionLog("SMTPSEND", E1);
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QE12 FAIL ADRS " + email.EmailAddress + " - " + E1.Message.ToString());
								}
							}
							catch (SmtpException E2)
							{
								Logging.exceptionLog("SMTPSEND", E2);
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QE12 FAIL AUTH " + email.EmailServer.ServerFriendlyName + " - " + E2.Message.ToString());
								}
							}
							catch (Exception E)
							{
								Logging.exceptionLog("SMTPSEND", E);
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QE12 FAIL GEN " + email.EmailServer.ServerFriendlyName + " - " + email.EmailAddress + " - " + E.Message.ToString());
								}
							}
						}
					}

				}
				else
				{
					// Hold onto it until we can send it

					MailQueue item	= new MailQueue();
					item.EmailID	= emailID;
					item.Subject	= sub1;
					item.Body		= msg1;
					dbcon.MailQueue.InsertOnSubmit(item);
					// The insert must be submitted before QueueID is read below, since the key is
					// only filled in by the database.
					dbcon.SubmitChanges(ConflictMode.ContinueOnConflict);
					if (options.debug)
					{
						Logging.logIt(DateTime.Now.ToString() + " QI13 QUEUED AS ID " + item.QueueID.ToString());
					}

					if (options.logLevel > 1)
					{
						// The note gives the start hour as the earliest send time; the timer in
						// SQLqueue does the actual sending.
						FrmMy.MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " Enhanced Notification " + subj + " to " + email.EmailFriendlyName + " via " + email.EmailServer.ServerFriendlyName + " queued for later delivery after " + email.NotifyStartHour.TimeOfDay.ToString() + "\r\n");
					}
				}
			}
		}

        /// <summary>
        /// This routine is called from a timer to look for, process, and send queued email notifications.
        /// </summary>
        public static void SQLqueue()
        {
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now.ToString() + " QI13 QUEUE PROCESS ");
                }

                try
                {
					// Find messages queued that we are able to send
					var itemsToSend = db.MailQueue.Where(data =>
											(data.EmailAddress.NotifyStartHour.TimeOfDay < data.EmailAddress.NotifyStopHour.TimeOfDay &&
											DateTime.Now.TimeOfDay >= data.EmailAddress.NotifyStartHour.TimeOfDay &&
											DateTime.Now.TimeOfDay <= data.EmailAddress.NotifyStopHour.TimeOfDay)
											||
											(data.EmailAddress.NotifyStartHour.TimeOfDay > data.EmailAddress.NotifyStopHour.TimeOfDay &&
											(DateTime.Now.TimeOfDay >= data.EmailAddress.NotifyStartHour.TimeOfDay ||
											DateTime.Now.TimeOfDay <= data.EmailAddress.NotifyStopHour.TimeOfDay)));

					// Build and send
					foreach (MailQueue theMsg in itemsToSend)
					{
						// Build a message and send it...
						using (MailMessage mail = new MailMessage(options.emailAddress, theMsg.EmailAddress.EmailAddress, theMsg.Subject, theMsg.Body))
						using (SmtpClient smtp = new SmtpClient(theMsg.EmailAddress.EmailServer.ServerAddress))
						{
							if (IsHtmlSubject(theMsg.Subject))
							{
								// Very important, otherwise \r\n goes ignored and we get everything mashed together
								mail.IsBodyHtml = true;
							}
							smtp.Port = theMsg.EmailAddress.EmailServer.ServerPort;
							smtp.UseDefaultCredentials = false;

							if (options.debug)
							{
								Logging.logIt(DateTime.Now.ToString() + " QI12 A: " + theMsg.EmailAddress.EmailServer.ServerAddress + ":" + theMsg.EmailAddress.EmailServer.ServerPort);
							}

							if (theMsg.EmailAddress.EmailServer.ServerSSL)
							{
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QI12 SSL ");
								}
								// Require SSL
								smtp.EnableSsl = true;
							}
							if (theMsg.EmailAddress.EmailServer.ServerRequiresAuth)
							{
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QI12 AUTH " + theMsg.EmailAddress.EmailServer.AuthUserName);
								}
								// Authentication required with this server
								smtp.Credentials = new NetworkCredential(theMsg.EmailAddress.EmailServer.AuthUserName, theMsg.EmailAddress.EmailServer.AuthUserPassword);
							}

							try
							{
								smtp.Send(mail);
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QI12 SENT");
								}
								if (options.logLevel > 1)
								{
									FrmMy.MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " Queued Enhanced Notification " + theMsg.Subject.Replace("Weather: ", "") + " to " + theMsg.EmailAddress.EmailFriendlyName + " via " + theMsg.EmailAddress.EmailServer.ServerFriendlyName + " sent\r\n");
								}

								// A row is deleted only after a send succeeds, so a failed message
								// stays queued and is tried again on the next tick.
								db.MailQueue.DeleteOnSubmit(theMsg);
								// Each deletion is submitted at once, so rows that were sent are
								// not lost if a later message in the same pass fails.
								db.SubmitChanges(ConflictMode.ContinueOnConflict);
							}
							catch (SmtpFailedRecipientException E1)
							{
								Logging.exceptionLog("SMTPSEND", E1);
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QE12 FAIL ADRS " + theMsg.EmailAddress.EmailAddress + " - " + E1.Message.ToString());
								}
							}
							catch (SmtpException E2)
							{
								Logging.exceptionLog("SMTPSEND", E2);
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QE12 FAIL AUTH " + theMsg.EmailAddress.EmailServer.ServerFriendlyName + " - " + E2.Message.ToString());
								}
							}
							catch (Exception E)
							{
								Logging.exceptionLog("SMTPSEND", E);
								if (options.debug)
								{
									Logging.logIt(DateTime.Now.ToString() + " QE12 FAIL GEN " + theMsg.EmailAddress.EmailServer.ServerFriendlyName + " - " + theMsg.EmailAddress.EmailAddress + " - " + E.Message.ToString());
								}
							}
						}
					}
				}
				catch
				{
					// Cope with weird problems with DB access during this non-main-thread process
					// This could be a lack of connectivity during a check
					// DB off-line due to backup or server problems
					// Intermittent network issues, a timeout, etc
				}
            }
        }
	}
}
