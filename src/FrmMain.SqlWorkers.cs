/*
 * Runs the main form's background jobs and the click handlers around them: building and uploading
 * an APRS weather packet, saving observations to SQL, running notification and AP jobs, fetching
 * weather alerts, backing up the database files and tracking record extremes. Each DoWork handler
 * runs off the UI thread and passes its outcome to the matching RunWorkerCompleted handler through
 * e.Result or through shared form state such as NWSalertItems, RecordData and CWOPsent. Each
 * completion handler sets its thread indicator back to black and recolors a status label. Every
 * worker except the records one calls UpdateThreads when it starts, and the completion handlers
 * call it again when they finish. The click handlers run on the UI thread and open links, show
 * triggered events or download and start helper programs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.Net.Mail;
using Microsoft.Win32;
using System.Text;
using System.Linq;

namespace GenericHid
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Builds one APRS weather line from recent observations and sends it to the first server
		/// address that accepts a TCP login. e.Result is set to "address (hostname)" on success, or
		/// to a string starting with "F" on failure.
		/// </summary>
		private void CWOPsend_DoWork(Object sender, DoWorkEventArgs e)
		{
			UpdateThreads();

			// Blocks the worker until windcounter is between 2 and 16 inclusive, polling once a
			// second; the packet is not built before then.
			while (windcounter > 16 || windcounter < 2)
				Thread.Sleep(1000);

			// Gives a heading in degrees for each curobs.WindDirHex index. It is used only when no
			// wind speed was summed over the last ten minutes.
			float[] directions = {315, 247.5f, 292.5f, 270, 337.5f, 225, 360,
				202.5f, 67.5f, 135, 90, 112.5f, 45, 157.5f, 22.5f, 180};

			// The timestamp that follows is day, hour and minute in UTC, so 14:05 UTC on the 3rd
			// appends "031405z".
			string data = options.CWOPID + ">APRS,TCPIP*:@";
			DateTime time = DateTime.Now.ToUniversalTime();

			data += time.Day.ToString("00") +
				time.Hour.ToString("00") +
				time.Minute.ToString("00") +
				"z";
			data += options.CWOPlatlon;
			int c = 0;
			double maxwind = 0;
			double sum = 0;
			int count = 0;
			float u = 0;
			float v = 0;
			// Walks back from the newest observation through at most 34 entries. Only those newer
			// than ten minutes (plus 2 s) add to the speed sum, the gust and the wind vector.
			// Entries outside the window still count toward the 34.
			if (Obsdata.observations.Count > 0)
			{
				int j = Obsdata.observations.Count;
				DateTime tenm = DateTime.Now.AddMinutes(-10).AddSeconds(-2);
				while (j > 0 && c < 34)
				{
					j--;
					if (tenm < Obsdata.observations[j].Time)
					{
						sum = sum + Obsdata.observations[j].WindSpeedMPH;
						count++;
						if (Obsdata.observations[j].WindSpeedMPH > maxwind) {
							maxwind = Obsdata.observations[j].WindSpeedMPH;
						}
						// Direction is averaged as a vector rather than as plain degrees. For 10
						// mph at 350° and 10 mph at 10°, u ≈ 19.70 and v = 0, so atan2 gives 0°,
						// where a plain mean would give 180°.
						u = u + (float) (Obsdata.observations[j].WindSpeedMPH * Math.Cos(Obsdata.observations[j].WindDirDeg * Math.PI / 180));
						v = v + (float) (Obsdata.observations[j].WindSpeedMPH * Math.Sin(Obsdata.observations[j].WindDirDeg * Math.PI / 180));
					}
					c++;
				}
			}
			double avgdir;
			// A zero speed sum leaves atan2 with no direction to work from, so the current hex
			// direction is used instead.
			if (sum == 0)
				avgdir = directions[curobs.WindDirHex];
			else
				avgdir = Math.Atan2(v, u) * 57.2958;
			// atan2 returns -180..180 degrees, so -90 becomes 270.
			if (avgdir < 0)
				avgdir += 360;
			data += "_" + avgdir.ToString("000");

			// Sustained speed is the mean of the windowed samples, and the gust is the largest
			// single sample.
			data += "/" + (sum / count).ToString("000");
			data += "g" + maxwind.ToString("000");
			data += "t" + curobs.TempF.ToString("000");
			// Totals RainIn over the last hour, scanning back through no more than 200 entries.
			int dailyrain = 0;
			if (Obsdata.observations.Count > 0)
			{
				int temp = 0;
				int i = Obsdata.observations.Count;
				DateTime sixty = DateTime.Now.AddMinutes(-60).AddSeconds(-2);
				while (i > 0 && temp < 200)
				{
					i--;
					if (sixty < Obsdata.observations[i].Time)
					{
						dailyrain = dailyrain + Obsdata.observations[i].RainIn;
					}
					temp++;
				}
			}
			data += "r" + dailyrain.ToString("000");
			// The 24-hour rain field is added only when the oldest stored observation is at least
			// 23:59 old.
			if ((DateTime.Now - Obsdata.observations[0].Time) >= new TimeSpan(23, 59, 0))
			{
				int rain24hour = 0;
				if (Obsdata.observations.Count > 0)
				{
					int i = Obsdata.observations.Count;
					DateTime oneday = DateTime.Now.AddHours(-24);
					// Stops at the first entry older than 24 hours by setting i to 0. This relies
					// on observations being stored in ascending time order.
					while (i > 0)
					{
						i--;
						if (oneday < Obsdata.observations[i].Time)
						{
							rain24hour += Obsdata.observations[i].RainIn;
						}
						else
							i = 0;
					}
				}
				data += "p" + rain24hour.ToString("000");
			}
			// Rain since the start of the day is intdata.rainlast minus RainStartToday; a negative
			// difference is corrected by adding featureMW.
			int raintoday = (int) intdata.rainlast - RainStartToday;
			if (raintoday < 0)
			{
				raintoday = raintoday + featureMW;
			}
			data += "P" + raintoday.ToString("000");
			data += "h" + curobs.Hum.ToString("00");
			// Pressure is sent in tenths of hPa, so 1013.2 hPa becomes "10132".
			data += "b" + (curobs.BarohPa * 10).ToString("00000");
			// The dots are removed from the version, so "1.2.3" becomes "123".
			data += " VISR" + readerVersion.Replace(".", "") + " 400\r\n";
			if (options.debug)
				Logging.logIt(DateTime.Now.ToString() + " RI19 APRS " + data + "\r\n");

			try
			{
				IPHostEntry ipHostInfo;
				// A configured host takes precedence. Otherwise the default host is chosen by
				// whether the passcode CWOPV is "-1".
				if (options.CWOPhost != "")
					ipHostInfo = Dns.GetHostEntry(options.CWOPhost);
				else if (options.CWOPV == "-1")
					ipHostInfo = Dns.GetHostEntry("cwop.aprs.net");
				else
					ipHostInfo = Dns.GetHostEntry("rotate.aprs.net");
				int naddresses = ipHostInfo.AddressList.Length;
				if (options.debug)
					Logging.logIt(DateTime.Now.ToString() + " RI20 CWOP DNS " + naddresses.ToString() + " addresses");
				int n = 0;
				bool cwopOK = false;
				// Tries each DNS address in turn. A failure logs the error and moves on to the
				// next one; the first success ends the loop.
				while (n < naddresses && !cwopOK)
				{
					IPAddress ipAddress = ipHostInfo.AddressList[n];
					IPEndPoint remoteEP = new IPEndPoint(ipAddress,14580);
					Socket socket = new Socket(AddressFamily.InterNetwork,
						SocketType.Stream, ProtocolType.Tcp );
					if (options.debug)
						Logging.logIt(DateTime.Now.ToString() + " RI21 CWOP TRYING " + ipAddress.ToString());
					try
					{
						// Sends the login line first, then reads one reply into a featureSQL-sized
						// buffer, waits, sends the packet and waits again before shutting the
						// socket down.
						socket.Connect(remoteEP);
						byte[] msg = Encoding.ASCII.GetBytes("user " + options.CWOPID + " pass " + options.CWOPV + " vers VISReader " + readerVersion + "\r\n");
						int bytesSent = socket.Send(msg);
						byte[] bytesRec = new byte[featureSQL];
						int bytesRecv = socket.Receive(bytesRec);
						if (options.debug)
							Logging.logIt(" RI22 APRS RESP " + System.Text.Encoding.UTF8.GetString(bytesRec));
						Thread.Sleep(1000);
						byte[] aprs = Encoding.ASCII.GetBytes(data);
						bytesSent = bytesSent + socket.Send(aprs);
						Thread.Sleep(3000);
						socket.Shutdown(SocketShutdown.Both);
						socket.Close();
						// The reverse DNS lookup is inside the try, so if it throws, this address
						// is counted as failed and the next one is tried.
						e.Result = ipAddress.ToString() + " (" + Dns.GetHostEntry(ipAddress).HostName.ToString() + ")\r\n";
						cwopOK = true;
					}
					catch (Exception X)
					{
						Logging.exceptionLog("CWOPSENDHOST " + ipAddress.ToString(), X);
						if (options.debug)
							Logging.logIt(DateTime.Now.ToString() + " RE21 CWOP FAIL " + ipAddress.ToString());
						n++;
					}
				}
				if (!cwopOK)
					e.Result = "Failed to connect to all servers\r\n";
				
			}
			catch (Exception X)
			{
				// Catches failures outside the per-address loop, such as the first DNS lookup.
				Logging.exceptionLog("CWOPSEND", X);
				e.Result = "Failed to send data\r\n";
			}

		}

		/// <summary>
		/// Turns the worker's result string into the CWOP label color and a log entry. It sets
		/// CWOPsent only when the send succeeded.
		/// </summary>
		private void CWOPsend_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			CWOPThread.BackColor = Color.Black;
			try
			{
				// Both failure strings begin with "F", while a success starts with an IP address;
				// this first character is the only test.
				if (e.Result.ToString().Substring(0,1) == "F")
				{
					CWOP.ForeColor = Color.Red;
					this.LogMessageBox.Text += DateTime.Now.ToString() + " CWOP Error: " + e.Result.ToString();
					if (options.debug)
						Logging.logIt(DateTime.Now.ToString() + " RE23 CWOP FAIL ALL");
				}
				else
				{
					CWOP.ForeColor = Color.Green;
					if (options.debug)
						Logging.logIt(DateTime.Now.ToString() + " RI23 CWOP OK TO " + e.Result.ToString());
					CWOPsent = true;
				}
			}
			catch (Exception X)
			{
				// Violet means the result itself could not be read, for example a null e.Result.
				Logging.exceptionLog("CWOPDONE", X);
				CWOP.ForeColor = Color.Violet;
			}
			UpdateThreads();
		}

		/// <summary>
		/// Does nothing unless the CWOP license flag is set; otherwise opens the station's page,
		/// keyed by CWOPID.
		/// </summary>
		private void CWOP_Click(Object sender, System.EventArgs e)
		{
			if (options.licenseCWOP)
			{
				System.Diagnostics.Process capdata;
				capdata = System.Diagnostics.Process.Start("http://www.findu.com/cgi-bin/wxpage.cgi?" + options.CWOPID);
			}
		}

		/// <summary>
		/// e.Argument must be an Obs. The bool returned by add18s becomes the result that the
		/// completion handler casts.
		/// </summary>
		private void saveSQLdata_DoWork(Object sender, DoWorkEventArgs e)
		{
			UpdateThreads();

			e.Result = this.SQL.add18s((Obs) e.Argument);
		}

		private void saveSQLdata_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
		{
			SQLSaveThread.BackColor = Color.Black;
			if ((bool) e.Result) {
				SQLsave.ForeColor = Color.Green;
				if (options.debug)
					Logging.logIt(DateTime.Now.ToString() + " QI04 SQL SAVE");
			}
			else
			{
				SQLsave.ForeColor = Color.Red;
				this.LogMessageBox.Text += DateTime.Now.ToString() +  " SQL Error: could not save data; check server and connection\r\n";
				if (options.debug)
					Logging.logIt(DateTime.Now.ToString() + " QE04 SQL SAVE FAIL");
			}
			UpdateThreads();
			return;
		}

		/// <summary>
		/// When the available schema version is newer than the configured one, downloads and runs
		/// the schema updater. Otherwise checks the VIS Analyze version, updates the program if
		/// needed and then launches it.
		/// </summary>
		private void SQLsave_Click(Object sender, System.EventArgs e)
		{
			if (this.SQLVersion > options.SQLschemaVersion)
			{
				if (options.debug)
					Logging.logIt(DateTime.Now.ToString() + " QI05 UPDATE SQLSCHEMA " + SQLVersion.ToString() + " AVAIL");
				this.LogMessageBox.Text = this.LogMessageBox.Text + DateTime.Now.ToString() + " Updating SQL Schema to version " + SQLVersion.ToString() + "...\r\n";
				using (WebClient wc = new WebClient())
				{
  					wc.Headers.Add("User-Agent","Mozilla/5.0 (VIS SQL Schema Updater " + options.readerVersion + "; " + options.VisID + "; " + options.encrsalt + ")");
					string aclogin = StringCipher.Encrypt(options.VisID + " " + options.VisPW, "LICENSE_CIPHER_KEY");
					try
					{
  						wc.DownloadFile("http://licensing.example:8080/LDB&" + options.encrsalt + "&" + aclogin + "&" + "VISSQL1-11.exe", "VISSQL1-11.exe");
 					}
					catch (Exception X)
					{
						Logging.exceptionLog("DLSQLUPDATE", X);
						if (options.debug)
							Logging.logIt(DateTime.Now.ToString() + " QE05 UPDATE SQLSCHEMA FAIL GET");
					}
				}
				// Runs any updater file already present, even if this download failed.
				if (File.Exists("VISSQL1-11.exe"))
				{
					System.Diagnostics.Process.Start("VISSQL1-11.exe");
				}
			}
			else
			{
				string result = "NODATAYET";
				float AnaVerInt = 0;
				float SQLAnaVerInt;
				bool validUser = true;
				options.SQLAnalyzeVersion = (string) Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses\\SQL", "VAversion", "1.0.0.0");
				using (WebClient wc = new WebClient())
				{
  					wc.Headers.Add("User-Agent","Mozilla/5.0 (VIS Reader Analyzer Update Check " + options.SQLAnalyzeVersion + "; " + options.VisID + "; " + options.encrsalt + ")");
					try
					{
						string aclogin = StringCipher.Encrypt(options.VisID + " " + options.VisPW, "LICENSE_CIPHER_KEY");
						result = wc.DownloadString("http://licensing.example:8080/VER&" + options.encrsalt + "&" + aclogin);
 					}
					catch (Exception X)
					{
						Logging.exceptionLog("VCANALYZE", X);
						// If the check fails, the server version is taken to equal the installed
						// one, so no update is triggered by version alone.
						result = options.SQLAnalyzeVersion;
					}
				}
				try
				{
					// A reply shorter than seven characters throws here. The catch logs it and
					// leaves validUser true.
					if (result.Substring(0,7) == "INVALID")
						validUser = false;
				}
				catch (Exception X)
				{
					Logging.exceptionLog("VCANALYZEINV", X);
				}
				if (validUser) {
					try
					{
						AnaVerInt = float.Parse(result.Substring(0,2) + result.Substring(2).Replace(".", ""));
					}
					catch
					{
						AnaVerInt = float.Parse(options.SQLAnalyzeVersion.Substring(0,2) + options.SQLAnalyzeVersion.Substring(2).Replace(".", ""));
					}
					SQLAnaVerInt = float.Parse(options.SQLAnalyzeVersion.Substring(0,2) + options.SQLAnalyzeVersion.Substring(2).Replace(".", ""));
					// A missing executable forces a download even when the versions match.
					if (AnaVerInt > SQLAnaVerInt || !File.Exists("C:\\VIS\\VISAnalyze.exe"))
					{
						if (options.debug)
							Logging.logIt(DateTime.Now.ToString() + " SI16 UPDATE VISANALYZE " + result + " AVAIL");
						if (options.logLevel > 0)
							this.LogMessageBox.Text = this.LogMessageBox.Text + DateTime.Now.ToString() + " Updating VIS Analyze to version " + result + "...\r\n";
						using (WebClient wc = new WebClient())
						{
  							wc.Headers.Add("User-Agent","Mozilla/5.0 (VIS Reader SQLAnalyze Updater " + options.SQLAnalyzeVersion + "; " + options.VisID + "; " + options.encrsalt + ")");
							string aclogin = StringCipher.Encrypt(options.VisID + " " + options.VisPW, "LICENSE_CIPHER_KEY");
							try
							{
  								wc.DownloadFile("http://licensing.example:8080/LDB&" + options.encrsalt + "&" + aclogin + "&" + "VISAnalyze.exe", "C:\\VIS\\VISAnalyze.exe" );
 							}
							catch (Exception X)
							{
								Logging.exceptionLog("DLANALYZE", X);
								if (options.debug)
									Logging.logIt(DateTime.Now.ToString() + " SE16 UPDATE VISANALYZE FAIL");
							}
						}
					}
				}
				if (File.Exists("C:\\VIS\\VISAnalyze.exe"))
				{
					FileInfo fi = new FileInfo("C:\\VIS\\VISAnalyze.exe");
					// A file of 1024 bytes or less is not started and is reported in the same way
					// as a missing one.
					if (fi.Length > 1024)
					{
						System.Diagnostics.Process p = new System.Diagnostics.Process();
						p.StartInfo.FileName = "cmd.exe";
						p.StartInfo.Arguments = "/c start C:\\VIS\\VISAnalyze.exe";
						p.StartInfo.UseShellExecute = true;
						p.Start();
						Thread.Sleep(1000);
						p.Dispose();
					}
					else
					{
						Logging.logIt(DateTime.Now.ToString() + " SE17 VISANALYZE MISSING");
						this.LogMessageBox.Text = this.LogMessageBox.Text + DateTime.Now.ToString() + " Unable to start VIS Analyze\r\n";
					}
				}
				else
				{
						Logging.logIt(DateTime.Now.ToString() + " SE17 VISANALYZE MISSING");
						this.LogMessageBox.Text = this.LogMessageBox.Text + DateTime.Now.ToString() + " Unable to start VIS Analyze\r\n";
				}
			}
		}

		/// <summary>
		/// Runs the mail notifications before the queue step.
		/// </summary>
		private void SQLnotifier_DoWork(Object sender, DoWorkEventArgs e)
		{
			UpdateThreads();
			Notification.SQLMail();
			Notification.SQLqueue();
		}

		private void SQLnotifier_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
		{
			SQLNotifyThread.BackColor = Color.Black;
			SQLsave.ForeColor = Color.Green;
			SQLEN.ForeColor = Color.Green;
			UpdateThreads();
		}

		private void APExecute_DoWork(Object sender, DoWorkEventArgs e)
		{
			UpdateThreads();
			SQLARB.SQLExecARB();
		}

		private void APExecute_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
		{
			SQLAPThread.BackColor = Color.Black;
			SQLAP.ForeColor = Color.Green;
			UpdateThreads();
		}

		/// <summary>
		/// Lists every triggered limit event from the database in one message box. The placeholder
		/// text is shown only if none match.
		/// </summary>
		private void SQLAP_Click(object sender, EventArgs e)
		{
			string events = "No AP Events are currently triggered";

			using (var tdc = new VISReader(options.SQLConnectString))
			{
				var queryTrigger = (from data in tdc.EventTriggers
					where data.IsTriggered == true && data.Event.EventIsLimit == true
					select data);
				foreach (var tr in queryTrigger)
				{
					// The first match clears the placeholder; later matches are appended one per
					// line.
					if (events.Substring(0, 5) == "No AP") events = "";
					events = events + tr.Event.EventFriendlyName + " at " + tr.LastTriggered.ToString() + "\r\n";
				}
			}
			MessageBox.Show(events, "Currently Triggered AP Limit Events");
		}

		// Get NWS watches and warnings
		private void NWSget_DoWork(Object sender, DoWorkEventArgs e)
		{
			// The source label is set through Invoke because this runs on a worker thread. A code
			// starting with "!" selects the EC label.
			UpdateThreads();

			MethodInvoker showSource = delegate
			{
				if (alertdata.alertCode.StartsWith("!"))
				{
					NWS.Text = " EC";
					ToolTip1.SetToolTip(NWS, "Environment Canada\r\nAdvisories, Watches and Warnings");
				}
				else
				{
					NWS.Text = "NWS";
					ToolTip1.SetToolTip(NWS, "National Weather Service\r\nAdvisories, Watches and Warnings");
				}
			};
			if (InvokeRequired)
				Invoke(showSource);
			else
				showSource();

			if (alertdata.alertCode != "")
			{
				// Fetches alerts only when at least one of these four license flags is set.
				if (options.license18S || options.licenseCWOP || options.licenseSQL18S || options.licenseMiniWeb)
				{
					NWSalertItems.Clear();
					string alertText = NWSatom.GetWarnings(alertdata.alertCode);
					if (alertText != "")
					{
						// GetWarnings returns records ending in '$', each with '|' fields: title,
						// text and link. The loop skips the element after the final '$'.
						string[] outputarray = alertText.Split('$');
						for (int i = 0; i < outputarray.Length - 1; i++)
						{
							// A record whose text says " no active " has no link field, so an
							// empty link is stored.
							if (outputarray[i].Split('|')[1].ToLower().Contains(" no active "))
							{
								NWSalertItems.Add(new NWSalertItem(outputarray[i].Split('|')[0], outputarray[i].Split('|')[1], ""));
							}
							else
							{
								NWSalertItems.Add(new NWSalertItem(outputarray[i].Split('|')[0], outputarray[i].Split('|')[1], outputarray[i].Split('|')[2]));
							}
						}
					}
					// With nothing parsed, a single placeholder item with link "none" is added.
					// Marquee_Click ignores that link.
					if (NWSalertItems.Count == 0)
					{
						NWSalertItems.Add(new NWSalertItem("", "Unable to get alerts for county code " + alertdata.alertCode, "none"));
						if (options.debug)
							Logging.logIt(DateTime.Now.ToString() + " SW37 NWS/EC FAIL");
					}
					if (options.SQLschemaVersion > 1.9f && options.sqlemEnabled)
						Notification.NotifyNWS();
				}
			}
		}	

		/// <summary>
		/// Sets the alert label color from the most severe item type: warning, then watch, then
		/// advisory, then special or alert. When AP is enabled, it also records each new active
		/// alert in the database and fires AP trigger 35.
		/// </summary>
		private void NWSget_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
		{
			NWSThread.BackColor = Color.Black;
			bool specialI = false;
			bool advisoryI = false;
			bool watchI = false;
			bool warningI = false;
			foreach (NWSalertItem item in NWSalertItems)
			{
				// The spaces around each keyword mean only whole words inside the lowercased title
				// match, not words at its start or end.
				if (item.AlertTitle.ToLower().Contains(" special ") || item.AlertTitle.ToLower().Contains(" alert "))
					specialI = true;
				if (item.AlertTitle.ToLower().Contains(" advisory "))
					advisoryI = true;
				if (item.AlertTitle.ToLower().Contains(" watch "))
					watchI = true;
				if (item.AlertTitle.ToLower().Contains(" warning "))
					warningI = true;
				if (options.SQLschemaVersion > 1.2f && options.sqlapEnabled && !item.AlertTitle.ToLower().Contains(" no active "))
				{
					bool found = false;
					using (VISReader cmv = new VISReader(options.SQLConnectString))
					{
						try
						{
							// First throws when no row has this "AP" prefixed ID. The empty catch
							// leaves found false, so the alert is treated as new.
							NWSalert checkalerts = cmv.NWSalert.Where(d => d.AlertID == ("AP" + item.AlertID)).First();
							found = true;
						}
						catch {}
					}
					if (!found && options.sqlapEnabled)
					{
						NWSalert alerts = new NWSalert();
						alerts.AlertID = "AP" + item.AlertID;
						alerts.AlertTime = DateTime.Now;
						using (VISReader cmv = new VISReader(options.SQLConnectString))
						{
							cmv.NWSalert.InsertOnSubmit(alerts);
							cmv.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
						}
						// The trigger is set and then reset straight away, once per newly inserted
						// alert.
						SQLARB.SQLsetARB(35);
						SQLARB.SQLresetARB(35);
					}
				}
			}
			if (warningI)
				NWS.ForeColor = Color.DarkRed;
			else if (watchI)
				NWS.ForeColor = Color.Brown;
			else if (advisoryI)
				NWS.ForeColor = Color.Blue;
			else if (specialI)
				NWS.ForeColor = Color.Purple;
			else
				NWS.ForeColor = Color.DarkGreen;
			PopulateMarquee();
			UpdateThreads();
		}

		private void Marquee_Click(object sender, EventArgs e)
		{
			// Follows a marquee link only when it is non-null, not empty and not the "none"
			// placeholder.
			if (MarqueeItems.Count > 0 && MarqueeItems[marqueeIndex].AlertLink != "" && MarqueeItems[marqueeIndex].AlertLink != "none" && MarqueeItems[marqueeIndex].AlertLink != null)
			{
				System.Diagnostics.Process.Start(MarqueeItems[marqueeIndex].AlertLink);
			}
		}

		/// <summary>
		/// Stops the database through LDBstop so the data and log files can be copied, overwriting
		/// earlier backups. LDBstart runs even if the copy fails.
		/// </summary>
		private void SQLbackup_DoWork(object sender, DoWorkEventArgs e)
		{
			UpdateThreads();
			LDBstop();
			try
			{
				File.Copy("C:\\VIS\\visreader.mdf", "C:\\VIS\\visreader-backup.mdf", true);
				File.Copy("C:\\VIS\\visreader_log.ldf", "C:\\VIS\\visreader_log-backup.ldf", true);
			}
			catch (Exception)
			{
				Logging.logIt(" QE02 SQLBACKUP COPY FAIL");
			}
			LDBstart();
		}

		private void SQLbackup_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			SQLsave.ForeColor = Color.Green;
			Logging.logIt(" QI02 SQL BACKUP COMPLETE");
			if (options.logLevel > 1)
				this.LogMessageBox.Text = this.LogMessageBox.Text + DateTime.Now.ToString() + " SQL Backup Complete\r\n";
			// Clears the running flag only here, after the copy and the restart have both
			// finished.
			SQLbackupRunning = false;
			DailyProc.BackColor = Color.Black;
			UpdateThreads();
		}

		/// <summary>
		/// Compares the current observation with the day, month and all-time extremes. Each value
		/// that beats its record replaces it and is stamped with curobs.Time, and each comparison
		/// is made independently. This runs on a worker thread and writes directly to the shared
		/// RecordData.
		/// </summary>
		private void UpdateRecordsCurobs_DoWork(Object sender, DoWorkEventArgs e)
		{
			if (curobs.Temp > RecordData.DayHighTemp)
			{
				RecordData.DayHighTemp = curobs.Temp;
				RecordData.DayHighTempWhen = curobs.Time;
			}
			if (curobs.Temp < RecordData.DayLowTemp)
			{
				RecordData.DayLowTemp = curobs.Temp;
				RecordData.DayLowTempWhen = curobs.Time;
			}
			if (curobs.Baro > RecordData.DayHighPressure)
			{
				RecordData.DayHighPressure = curobs.Baro;
				RecordData.DayHighPressureWhen = curobs.Time;
			}
			if (curobs.Baro < RecordData.DayLowPressure)
			{
				RecordData.DayLowPressure = curobs.Baro;
				RecordData.DayLowPressureWhen = curobs.Time;
			}
			if (curobs.WindSpeed > RecordData.DayWindPeak)
			{
				RecordData.DayWindPeak = curobs.WindSpeed;
				RecordData.DayWindPeakWhen = curobs.Time;
			}
			if (curobs.Temp > RecordData.MonthHighTemp)
			{
				RecordData.MonthHighTemp = curobs.Temp;
				RecordData.MonthHighTempWhen = curobs.Time;
			}
			if (curobs.Temp < RecordData.MonthLowTemp)
			{
				RecordData.MonthLowTemp = curobs.Temp;
				RecordData.MonthLowTempWhen = curobs.Time;
			}
			if (curobs.Baro > RecordData.MonthHighPressure)
			{
				RecordData.MonthHighPressure = curobs.Baro;
				RecordData.MonthHighPressureWhen = curobs.Time;
			}
			if (curobs.Baro < RecordData.MonthLowPressure)
			{
				RecordData.MonthLowPressure = curobs.Baro;
				RecordData.MonthLowPressureWhen = curobs.Time;
			}
			if (curobs.WindSpeed > RecordData.MonthWindPeak)
			{
				RecordData.MonthWindPeak = curobs.WindSpeed;
				RecordData.MonthWindPeakWhen = curobs.Time;
			}
			// The month and all-time rain records keep the largest intdata.rainToday value seen,
			// not a running total.
			if (intdata.rainToday > RecordData.MonthRain)
			{
				RecordData.MonthRain = intdata.rainToday;
				RecordData.MonthRainWhen = curobs.Time;
			}
			if (curobs.Temp > RecordData.AllHighTemp)
			{
				RecordData.AllHighTemp = curobs.Temp;
				RecordData.AllHighTempWhen = curobs.Time;
			}
			if (curobs.Temp < RecordData.AllLowTemp)
			{
				RecordData.AllLowTemp = curobs.Temp;
				RecordData.AllLowTempWhen = curobs.Time;
			}
			if (curobs.Baro > RecordData.AllHighPressure)
			{
				RecordData.AllHighPressure = curobs.Baro;
				RecordData.AllHighPressureWhen = curobs.Time;
			}
			if (curobs.Baro < RecordData.AllLowPressure)
			{
				RecordData.AllLowPressure = curobs.Baro;
				RecordData.AllLowPressureWhen = curobs.Time;
			}
			if (curobs.WindSpeed > RecordData.AllWindPeak)
			{
				RecordData.AllWindPeak = curobs.WindSpeed;
				RecordData.AllWindPeakWhen = curobs.Time;
			}
			if (intdata.rainToday > RecordData.AllRain)
			{
				RecordData.AllRain = intdata.rainToday;
				RecordData.AllRainWhen = curobs.Time;
			}
		}

		/// <summary>
		/// Only resets the indicator; it does not call UpdateThreads.
		/// </summary>
		private void UpdateRecordsCurobs_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
		{
			R1Thread.BackColor = Color.Black;
		}
	}
}
