/*
 * Runs the reader's SQL jobs and configuration dialogs against a new database file in a temp
 * folder for each test, and sends mail through the SMTP sink of the shared OutsideServices
 * fixture. The constructor saves three registry keys and the connection string, clears licences
 * and feature flags, builds a FrmMain and reads the schema version; Dispose puts all of these
 * back. Workers run as real BackgroundWorkers while the test pumps messages, and OnDialog answers
 * modal windows from Application.Idle. Tests seed rows with Insert, Subscriber and Rule, then read
 * the results back through a new VISReader context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static GenericHid.Tests.Reflect;

namespace GenericHid.Tests
{
	/// <summary>
	/// The SQL jobs, each run through the reader's own code on a database made from the shipped schema.
	/// </summary>
	[Collection("FrmMain")]
	public class SqlJobTests : IClassFixture<OutsideServices>, IDisposable
	{
		/// <summary>
		/// Relative to HKEY_CURRENT_USER; the entries of keys below are appended to it.
		/// </summary>
		private const string Reg = @"Software\VIS\VISReader\";
		// Settings the code under test writes (midnight rollover, notification settings dialog); put back as they were.
		private static readonly string[] keys = { "Limits", "Notification\\Limits", "Options" };
		/// <summary>
		/// A snapshot of each key's values, taken when the test instance is built. CreateSubKey
		/// opens the key, or creates it if it is missing, so the snapshot never fails on a fresh
		/// profile.
		/// </summary>
		private readonly Dictionary<string, object>[] kept = keys.Select(k =>
		{
			using (RegistryKey r = Registry.CurrentUser.CreateSubKey(Reg + k))
				return r.GetValueNames().ToDictionary(n => n, n => r.GetValue(n));
		}).ToArray();
		/// <summary>
		/// Read at field initialisation, before the constructor points options at the temp
		/// database.
		/// </summary>
		private readonly string sqlString = options.SQLConnectString;
		private readonly OutsideServices services;
		/// <summary>
		/// The fixture's sink is shared by all tests in the class, so this count of messages
		/// already stored lets Mail return only this test's messages.
		/// </summary>
		private readonly int mailBefore;
		private readonly FrmMain frm;

		public SqlJobTests(OutsideServices services)
		{
			this.services = services;
			mailBefore = services.Mail().Length;
			string dir = Path.Combine(Path.GetTempPath(), "sqlj-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			// Every test gets a new folder and file.
			options.SQLConnectString = Path.Combine(dir, "visreader.sdf");
			// Everything starts off, and each test turns on just the licences and jobs it needs.
			options.licenseSQL18S = options.licenseSQLNOT = options.licenseSQLARB = options.licenseMiniWeb = false;
			options.sql18sEnabled = options.sqlemEnabled = options.sqlapEnabled = options.MWElementsEnabled = false;
			options.unitsImperial = true;
			options.debug = false;
			options.logLevel = 2;
			options.emailAddress = "reader@station.test";
			frm = new FrmMain();
			GenericHid.FrmMy = frm;
			// Reads the version from the new database; J24 expects 2.0 here after saving.
			options.SQLschemaVersion = new SQL().GetDBVersion();
			// Observations are static, so readings from earlier tests are cleared.
			Obsdata.observations.Clear();
		}

		public void Dispose()
		{
			frm.Dispose();
			options.SQLConnectString = sqlString;
			options.licenseSQL18S = options.licenseSQLNOT = options.licenseSQLARB = false;
			options.sql18sEnabled = options.sqlemEnabled = options.sqlapEnabled = options.MWElementsEnabled = false;
			// Values added during the test are deleted, then the saved ones are written back. This
			// undoes both new and changed values in the three keys.
			for (int i = 0; i < keys.Length; i++)
			{
				using (RegistryKey r = Registry.CurrentUser.CreateSubKey(Reg + keys[i]))
				{
					foreach (string n in r.GetValueNames().Except(kept[i].Keys))
						r.DeleteValue(n);
					foreach (KeyValuePair<string, object> v in kept[i])
						r.SetValue(v.Key, v.Value);
				}
			}
		}

		/// <summary>
		/// Holds the first exception thrown by an OnDialog action. Tests assert it is null after
		/// the call that showed the window returns.
		/// </summary>
		private Exception dialogError;

		// Once the modal loop is idle, runs act on the first visible open form that matches, then closes it.
		private void OnDialog(Func<Form, bool> match, Action<Form> act)
		{
			EventHandler h = null;
			h = (s, e) =>
			{
				Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && match(x));
				if (f == null)
					return;
				Application.Idle -= h;
				try
				{
					act(f);
				}
				catch (Exception x)
				{
					// Exceptions are caught here rather than thrown out of the Idle event inside
					// the modal loop; only the first is kept.
					dialogError = dialogError ?? x;
				}
				if (!f.IsDisposed && f.Visible)
					f.Close();
			};
			Application.Idle += h;
		}

		private void OnDialog<T>(Action<T> act) where T : Form
		{
			OnDialog(f => f is T, f => act((T)f));
		}

		/// <summary>
		/// The time is given in local time and stored as UTC binary; the fourth to sixth
		/// constructor arguments are fixed for every test.
		/// </summary>
		private static Obs Observation(DateTime local, float tempF, uint hum, double windKph, int rain, float baro)
		{
			return new Obs(local.ToUniversalTime().ToBinary(), tempF, hum, 70f, 40, 3, windKph, rain, baro);
		}

		// Runs one of the form's workers as the reader starts it and waits for its completion handler.
		private void RunWorker(string name, object argument = null)
		{
			BackgroundWorker w = Get<BackgroundWorker>(frm, name);
			bool done = false;
			Exception error = null;
			w.RunWorkerCompleted += (s, e) => { done = true; error = e.Error; };
			w.RunWorkerAsync(argument);
			DateTime until = DateTime.Now.AddSeconds(60);
			while (!done && DateTime.Now < until)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			Assert.True(done, name + " did not finish");
			Assert.Null(error);
		}

		// The messages the SMTP sink received during this test.
		private string[] Mail()
		{
			// Skips the messages counted before the test began.
			return services.Mail().Skip(mailBefore).ToArray();
		}

		/// <summary>
		/// Uses its own context for each call. After SubmitChanges, LINQ to SQL writes
		/// database-generated keys back into the inserted objects, which is how Subscriber reads
		/// ServerID and EmailID.
		/// </summary>
		private static void Insert<T>(params T[] rows) where T : class
		{
			using (VISReader db = new VISReader(options.SQLConnectString))
			{
				db.GetTable<T>().InsertAllOnSubmit(rows);
				db.SubmitChanges();
			}
		}

		// A subscriber whose quiet hours are outside start..stop, sending through the SMTP sink; its EmailID.
		private int Subscriber(string start = "00:00:00", string stop = "23:59:59", string nwscode = "")
		{
			EmailServers server = new EmailServers { ServerFriendlyName = "sink", ServerAddress = "127.0.0.1", ServerPort = services.SmtpPort, AuthUserName = "", AuthUserPassword = "" };
			Insert(server);
			// Hours are stored as times on a fixed date. The defaults 00:00:00..23:59:59 cover the
			// whole day, so mail goes out at once.
			EmailAddresses a = new EmailAddresses { EmailFriendlyName = "Ann", EmailAddress = "ann@home.test", ServerID = server.ServerID, NotifyStartHour = DateTime.Parse("2000-01-01 " + start), NotifyStopHour = DateTime.Parse("2000-01-01 " + stop), NWScode = nwscode };
			Insert(a);
			return a.EmailID;
		}

		private static NotifyEmail Rule(int emailID, int eventID, float limit, DateTime lastNotified)
		{
			// LastNotified a day back keeps the rule from looking recently sent. For the forecast
			// event (36), Limit carries the zone's ZID instead of a threshold.
			NotifyEmail n = new NotifyEmail { EmailID = emailID, EventID = eventID, Enabled = true, Limit = limit, LastNotified = lastNotified };
			Insert(n);
			return n;
		}

		[Fact]
		public void J24_ObservationIsSavedAndTodaysRowKept()
		{
			options.licenseSQL18S = options.sql18sEnabled = true;
			DateTime now = DateTime.Now;
			// Two readings a minute apart: the high of 55 comes from the second and the low of 50
			// from the first, and both fall into one daily row.
			RunWorker("saveSQLdata", Observation(now.AddMinutes(-1), 50f, 60, 10, 0, 1010f));
			RunWorker("saveSQLdata", Observation(now, 55f, 50, 20, 0, 1012f));
			using (VISReader db = new VISReader(options.SQLConnectString))
			{
				Assert.Equal(2, db.WeatherData.Count());
				DailyData d = db.DailyData.Single();
				Assert.Equal(55f, d.OutTempHigh, 1);
				Assert.Equal(50f, d.OutTempLow, 1);
			}
			Assert.Equal(System.Drawing.Color.Green, Get<Label>(frm, "SQLsave").ForeColor);
			Assert.Equal(2.0f, options.SQLschemaVersion);
		}

		[Fact]
		public void J08_MidnightTrimsOldAlertsAndRefreshesRecords()
		{
			options.sql18sEnabled = options.sqlemEnabled = options.MWElementsEnabled = true;
			// Alerts from 8 days and 1 day back; only the newer should survive midnight
			// processing.
			Insert(new NWSalert { AlertID = "old", AlertTime = DateTime.Now.AddDays(-8) }, new NWSalert { AlertID = "new", AlertTime = DateTime.Now.AddDays(-1) });
			new SQL().add18s(Observation(DateTime.Now, 61f, 50, 20, 0, 1012f));
			Call(frm, "MidnightProc");
			// MidnightProc starts UpdateRecords asynchronously; this pumps messages until it
			// finishes, with no time limit.
			while (Get<BackgroundWorker>(frm, "UpdateRecords").IsBusy)
				Application.DoEvents();
			using (VISReader db = new VISReader(options.SQLConnectString))
				Assert.Equal("new", db.NWSalert.Single().AlertID);
			Assert.Equal(61f, RecordData.DayHighTemp, 1);
			// J09: a .sdf database is no LocalDB, so no backup runs and the day's processing ends.
			Assert.False(Get<bool>(frm, "SQLbackupRunning"));
			Assert.Equal(System.Drawing.Color.Black, Get<Label>(frm, "DailyProc").BackColor);
		}

		[Fact]
		public void J27_RecordsComeFromDailyRowsAndGrowWithEachObservation()
		{
			options.sql18sEnabled = options.MWElementsEnabled = true;
			DateTime now = DateTime.Now;
			// The reading from a year back counts only towards the all-time high of 90.
			new SQL().add18s(Observation(now.AddYears(-1), 90f, 50, 40, 0, 1030f));
			new SQL().add18s(Observation(now, 60f, 50, 20, 0, 1012f));
			RunWorker("UpdateRecords");
			Assert.Equal(60f, RecordData.DayHighTemp, 1);
			// The same month a year ago is not this month.
			Assert.Equal(60f, RecordData.MonthHighTemp, 1);
			Assert.Equal(90f, RecordData.AllHighTemp, 1);
			// A current reading of 95 must raise the day and all-time highs without any new daily
			// row.
			FrmMain.curobs = Observation(now, 95f, 50, 20, 0, 1012f);
			RunWorker("UpdateRecordsCurobs");
			Assert.Equal(95f, RecordData.DayHighTemp, 1);
			Assert.Equal(95f, RecordData.AllHighTemp, 1);
		}

		[Fact]
		public void J44_ThresholdAlertIsMailedThroughTheSubscribersServer()
		{
			options.licenseSQLNOT = options.sql18sEnabled = options.sqlemEnabled = true;
			// Event 7 is the "Temperature High" event, as the dialog tests show, and 91 exceeds
			// its 85 limit.
			Obsdata.observations.Add(Observation(DateTime.Now, 91f, 50, 20, 0, 1012f));
			int id = Subscriber();
			Rule(id, 7, 85f, DateTime.Now.AddDays(-1));
			RunWorker("SQLnotifier");
			string mail = Mail().Single();
			Assert.Contains("ann@home.test", mail);
			Assert.Contains("High temperature threshold exceeded", mail);
			using (VISReader db = new VISReader(options.SQLConnectString))
				Assert.Equal(91f, db.NotifyEmail.Single().LastNotifiedValue, 1);
		}

		[Fact]
		public void J45_DailySummaryIsMailedAtItsTime()
		{
			options.licenseSQLNOT = options.sql18sEnabled = options.sqlemEnabled = true;
			new SQL().add18s(Observation(DateTime.Now.AddDays(-1), 77f, 50, 20, 0, 1012f));
			Obsdata.observations.Add(Observation(DateTime.Now, 70f, 50, 20, 0, 1012f));
			int id = Subscriber();
			// Waits until the clock is at most 50 seconds into the minute, leaving about ten
			// seconds before the minute changes while the rule is written and the notifier runs.
			while (DateTime.Now.Second > 50)
				System.Threading.Thread.Sleep(500);
			Rule(id, 31, 0, DateTime.Now.AddDays(-1));
			RunWorker("SQLnotifier");
			string mail = Mail().Single();
			Assert.Contains("Daily Weather Summary", mail);
			// 77.0 is the temperature of yesterday's daily row.
			Assert.Contains("77.0", mail);
		}

		[Fact]
		public void J46_ForecastForTheChosenZoneIsMailed()
		{
			options.licenseSQLNOT = options.sql18sEnabled = options.sqlemEnabled = true;
			Obsdata.observations.Add(Observation(DateTime.Now, 70f, 50, 20, 0, 1012f));
			NWSzones zone = new NWSzones { ZoneID = "192", ZoneFIPS = "48453", ZoneTZ = "C", ZoneArea = "cc", ZoneState = "TX", ZoneCounty = "Travis (Travis)", ZoneLat = 30.3347f, ZoneLon = -97.782f };
			Insert(zone);
			int id = Subscriber();
			while (DateTime.Now.Second > 50)
				System.Threading.Thread.Sleep(500);
			// The limit holds the zone's ZID, which points the forecast at the zone inserted
			// above.
			Rule(id, 36, zone.ZID, DateTime.Now.AddDays(-1));
			RunWorker("SQLnotifier");
			string mail = Mail().Single();
			Assert.Contains("Weather Forecast for Travis (Travis), TX", mail);
			Assert.Contains("high near 99", mail);
		}

		[Fact]
		public void J47_MailInQuietHoursIsQueuedThenSent()
		{
			options.licenseSQLNOT = options.sql18sEnabled = options.sqlemEnabled = true;
			Obsdata.observations.Add(Observation(DateTime.Now, 91f, 50, 20, 0, 1012f));
			DateTime now = DateTime.Now;
			// A window starting two hours ahead never holds the present time; at 14:20 it runs
			// 16:00..17:00, so the mail is queued.
			int id = Subscriber(now.AddHours(2).ToString("HH:00:00"), now.AddHours(3).ToString("HH:00:00"));
			Rule(id, 7, 85f, DateTime.Now.AddDays(-1));
			RunWorker("SQLnotifier");
			Assert.Empty(Mail());
			using (VISReader db = new VISReader(options.SQLConnectString))
			{
				Assert.Contains("threshold exceeded", db.MailQueue.Single().Body);
				EmailAddresses a = db.EmailAddresses.Single();
				// Widening the window to the whole day lets the next run send the queued message
				// and empty the queue.
				a.NotifyStartHour = new DateTime(2000, 1, 1, 0, 0, 0);
				a.NotifyStopHour = new DateTime(2000, 1, 1, 23, 59, 59);
				db.SubmitChanges();
			}
			RunWorker("SQLnotifier");
			Assert.Contains("High temperature threshold exceeded", Mail().Single());
			using (VISReader db = new VISReader(options.SQLConnectString))
				Assert.Empty(db.MailQueue);
			// Hours that run across midnight and hold the present time send at once.
			Notification.SQLnotify(Subscriber(now.AddMinutes(-1).ToString("HH:mm:ss"), now.AddMinutes(-2).ToString("HH:mm:ss")), "Late", "across midnight");
			Assert.Contains(Mail(), m => m.Contains("Subject: Weather: Late"));
		}

		[Fact]
		public void J49_NewNwsAlertIsMailedOnce()
		{
			options.licenseSQL18S = options.sql18sEnabled = options.sqlemEnabled = true;
			Obsdata.observations.Add(Observation(DateTime.Now, 70f, 50, 20, 0, 1012f));
			alertdata.alertCode = "TXC453";
			Insert(new NWScode { Code = "TXC453", County = "Travis" });
			Rule(Subscriber(nwscode: "TXC453"), (int)eventIDs.NWSalert, 0, DateTime.Now.AddDays(-1));
			// Two runs with the same feed must give one mail and one stored alert.
			RunWorker("NWSget");
			RunWorker("NWSget");
			string mail = Mail().Single();
			Assert.Contains("NWS Alert Issued for TXC453 (Travis)", mail);
			Assert.Contains("Heat Advisory", mail);
			using (VISReader db = new VISReader(options.SQLConnectString))
				Assert.Single(db.NWSalert);
		}

		[Fact]
		public void J50_EventSoundPlaysAtMostHourly()
		{
			options.sql18sEnabled = true;
			options.soundshours = false;
			string wav = Path.Combine(Path.GetDirectoryName(options.SQLConnectString), "event.wav");
			File.WriteAllBytes(wav, Wav());
			Insert(new Sounds { EventID = 7, Enabled = true, SoundFile = wav, LastPlayed = DateTime.Now.AddDays(-1) });
			// LastPlayed is a day old, so this play is allowed and updates it. The second play
			// within the hour must leave it unchanged.
			Sound.Play(7);
			DateTime played;
			using (VISReader db = new VISReader(options.SQLConnectString))
				played = db.Sounds.Single().LastPlayed;
			Assert.True(DateTime.Now - played < TimeSpan.FromMinutes(1));
			Sound.Play(7);
			using (VISReader db = new VISReader(options.SQLConnectString))
				Assert.Equal(played, db.Sounds.Single().LastPlayed);
		}

		// A short silent WAV file.
		private static byte[] Wav()
		{
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
			w.Write(36 + 800);
			w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
			w.Write(System.Text.Encoding.ASCII.GetBytes("data"));
			w.Write(800);
			w.Write(new byte[800]);
			return m.ToArray();
		}

		[Fact]
		public void J51_LimitEventRunsItsProgram()
		{
			options.licenseSQLARB = options.sql18sEnabled = options.sqlapEnabled = true;
			string fired = Path.Combine(Path.GetDirectoryName(options.SQLConnectString), "fired");
			Obsdata.observations.Add(Observation(DateTime.Now, 91f, 50, 20, 0, 1012f));
			// 91 is above the trigger value 85, so the job runs touch with the file path as its
			// argument.
			Insert(new EventTriggers { EventID = 7, Enabled = true, TriggerValue = 85f, UntriggerValue = 80f, TriggerCommand = "touch", TriggerArguments = fired, UntriggerCommand = "", UntriggerArguments = "", LastTriggered = DateTime.Now.AddDays(-1), LastUntriggered = DateTime.Now.AddDays(-1) });
			RunWorker("APExecute");
			using (VISReader db = new VISReader(options.SQLConnectString))
				Assert.True(db.EventTriggers.Single().IsTriggered);
			// The program runs as a separate process, so the test waits up to 100 × 50 ms = 5 s
			// for the file.
			for (int i = 0; i < 100 && !File.Exists(fired); i++)
				System.Threading.Thread.Sleep(50);
			Assert.True(File.Exists(fired));
		}

		[Fact]
		public void J20_TriggeredLimitEventsAreListed()
		{
			Insert(new EventTriggers { EventID = 7, Enabled = true, IsTriggered = true, TriggerCommand = "", TriggerArguments = "", UntriggerCommand = "", UntriggerArguments = "", LastTriggered = new DateTime(2026, 7, 1, 15, 30, 0), LastUntriggered = DateTime.Now });
			string shown = null;
			// Matches by type name, and reads the text from the form's msgbox_text field.
			OnDialog(f => f.GetType().Name == "MessageBoxForm", f =>
			{
				shown = Get<string>(f, "msgbox_text");
				f.Close();
			});
			Raise(frm, "SQLAP_Click");
			Assert.Null(dialogError);
			// The expected text formats the trigger time in the current culture, just as string
			// concatenation does in the code under test.
			Assert.Equal("Temperature High at " + new DateTime(2026, 7, 1, 15, 30, 0) + "\r\n", shown);
		}

		// The SQL e-mail server dialog as a user fills it in: a new definition, tested against the sink, saved.
		private void NewServer(SQLEMserver d)
		{
			Get<ComboBox>(d, "FriendlyName").SelectedIndex = 1;
			Get<ComboBox>(d, "FriendlyName").Text = "sink";
			Raise(d, "FriendlyName_Leave");
			Get<TextBox>(d, "DNSName").Text = "127.0.0.1";
			Raise(d, "DNSName_Leave");
			Get<TextBox>(d, "Port").Text = services.SmtpPort.ToString();
			Raise(d, "Port_Leave");
			Get<TextBox>(d, "Email").Text = "reader@station.test";
			Raise(d, "Email_Leave");
			Get<Button>(d, "Test").PerformClick();
			Get<Button>(d, "Save").PerformClick();
		}

		[Fact]
		public void J74_NewServerIsTestedAndSaved()
		{
			options.sql18sEnabled = options.sqlemEnabled = true;
			options.SQLemailAddress = new EmailAddresses { EmailFriendlyName = "<Add New Email Address>" };
			// A server that an address uses, and a spare one that may be deleted.
			EmailServers used = new EmailServers { ServerFriendlyName = "USED", ServerAddress = "used.test", ServerPort = 25, AuthUserName = "", AuthUserPassword = "" };
			Insert(used, new EmailServers { ServerFriendlyName = "SPARE", ServerAddress = "spare.test", ServerPort = 25, AuthUserName = "", AuthUserPassword = "" });
			Insert(new EmailAddresses { EmailFriendlyName = "Bob", EmailAddress = "bob@home.test", ServerID = used.ServerID, NWScode = "" });
			using (SQLEmailAddress a = new SQLEmailAddress())
			{
				a.Show();
				OnDialog<SQLEMserver>(d =>
				{
					ComboBox name = Get<ComboBox>(d, "FriendlyName");
					name.SelectedItem = "SPARE";
					name.SelectedIndex = 1;
					// A definition not yet saved offers no Delete.
					Assert.False(Get<Button>(d, "Remove").Visible);
					name.SelectedItem = "USED";
					Get<TextBox>(d, "Email").Text = "reader@station.test";
					Raise(d, "Email_Leave");
					// "25a" is not a port number, so Test must be disabled.
					Get<TextBox>(d, "Port").Focus();
					Get<TextBox>(d, "Port").Text = "25a";
					Raise(d, "Port_Leave");
					Assert.False(Get<Button>(d, "Test").Enabled);
					// Viewed before add-new, USED stays as it is.
					NewServer(d);
				});
				Get<ComboBox>(a, "Server").SelectedIndex = 1;
				// The server was typed as "sink" and is expected back as "SINK".
				Assert.Equal("SINK", Get<ComboBox>(a, "Server").Text);
				a.Close();
			}
			Assert.Null(dialogError);
			Assert.Contains("Test notification", Mail().Single());
			using (VISReader db = new VISReader(options.SQLConnectString))
			{
				EmailServers server = db.EmailServers.Single(s => s.ServerFriendlyName == "SINK");
				Assert.Equal("127.0.0.1", server.ServerAddress);
				Assert.Equal(services.SmtpPort, server.ServerPort);
				// Editing the USED definition in the dialog before choosing a new one must not
				// change its stored address.
				Assert.Equal("used.test", db.EmailServers.Single(s => s.ServerID == used.ServerID).ServerAddress);
			}
		}

		[Fact]
		public void J75_AddressIsAddedFromTheEventsDialog()
		{
			options.licenseSQLNOT = options.sql18sEnabled = options.sqlemEnabled = true;
			Insert(new EmailServers { ServerFriendlyName = "SINK", ServerAddress = "127.0.0.1", ServerPort = 25, AuthUserName = "", AuthUserPassword = "" });
			// The inner OnDialog is registered when the events dialog first goes idle. It then
			// answers the address dialog that selecting index 1 of Email opens, and that dialog's
			// modal loop fires its own Idle events.
			OnDialog<SQLEventCfg>(cfg =>
			{
				OnDialog<SQLEmailAddress>(a =>
				{
					Get<ComboBox>(a, "FriendlyName").Text = "ann";
					Raise(a, "FriendlyName_Leave");
					Get<TextBox>(a, "Email").Text = "Ann@Home.test";
					Raise(a, "Email_Leave");
					Get<ComboBox>(a, "Server").SelectedItem = "SINK";
					Get<Button>(a, "Save").PerformClick();
				});
				Get<ComboBox>(cfg, "Email").SelectedIndex = 1;
				// The name typed as "ann" is expected back in upper case, and the address is
				// stored in lower case.
				Assert.Equal("ANN", Get<ComboBox>(cfg, "Email").Text);
			});
			Raise(frm, "SQLEN_Click");
			Assert.Null(dialogError);
			using (VISReader db = new VISReader(options.SQLConnectString))
			{
				EmailAddresses a = db.EmailAddresses.Single();
				Assert.Equal("ann@home.test", a.EmailAddress);
				Assert.Equal("SINK", a.EmailServer.ServerFriendlyName);
			}
		}

		[Fact]
		public void J76_LimitEventIsAddedForAnAddress()
		{
			options.licenseSQLNOT = options.sql18sEnabled = options.sqlemEnabled = true;
			Subscriber();
			OnDialog<SQLEventCfg>(cfg =>
			{
				Get<ComboBox>(cfg, "Email").SelectedItem = "Ann";
				Get<ComboBox>(cfg, "EventList").SelectedItem = "Temperature High";
				Get<Button>(cfg, "Add").PerformClick();
				Get<TextBox>(cfg, "Limit").Text = "85";
				Get<Button>(cfg, "Save").PerformClick();
				Assert.Contains("Temperature High", Get<ListBox>(cfg, "SelectedEvents").Items.Cast<string>());
			});
			Raise(frm, "SQLEN_Click");
			Assert.Null(dialogError);
			using (VISReader db = new VISReader(options.SQLConnectString))
			{
				NotifyEmail n = db.NotifyEmail.Single();
				Assert.Equal(7, n.EventID);
				Assert.Equal(85f, n.Limit);
				Assert.True(n.Enabled);
			}
		}

		[Fact]
		public void J77_ForecastZoneIsChosenFromTheCatalogue()
		{
			options.licenseSQLNOT = options.sql18sEnabled = options.sqlemEnabled = true;
			int id = Subscriber();
			OnDialog<SQLEventCfg>(cfg =>
			{
				OnDialog<NWSzoneSelect>(z =>
				{
					Get<ComboBox>(z, "State").SelectedItem = "TX";
					ComboBox county = Get<ComboBox>(z, "County");
					// Picks the first county whose name starts with Travis, which does not depend
					// on the order of the list.
					county.SelectedItem = county.Items.Cast<string>().First(c => c.StartsWith("Travis"));
					Get<Button>(z, "Save").PerformClick();
				});
				Get<ComboBox>(cfg, "Email").SelectedItem = "Ann";
				Get<ComboBox>(cfg, "EventList").SelectedItem = "Forecast";
				Get<Button>(cfg, "Add").PerformClick();
				Get<Button>(cfg, "ChooseZone").PerformClick();
				Assert.Equal("TX-Travis (Travis)", Get<Label>(cfg, "NWSLocation").Text);
				// The notification time is stored as the time of day of LastNotified, as the final
				// assertion checks.
				Get<MaskedTextBox>(cfg, "NotifyTime").Text = "06:30";
				Get<Button>(cfg, "Save").PerformClick();
			});
			Raise(frm, "SQLEN_Click");
			Assert.Null(dialogError);
			using (VISReader db = new VISReader(options.SQLConnectString))
			{
				NotifyEmail n = db.NotifyEmail.Single();
				Assert.Equal(36, n.EventID);
				// The chosen catalogue zone's ZID is what ends up in Limit.
				Assert.Equal(db.NWSzones.Single(z => z.ZoneID == "TX192").ZID, (int)n.Limit);
				Assert.Equal(new TimeSpan(6, 30, 0), n.LastNotified.TimeOfDay);
			}
		}

		[Fact]
		public void J64_LimitSavedInTheOtherUnitsKeepsTheOtherSettings()
		{
			// 145 km/h, the top of the metric gust range, was saved as 90.1 mph.
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Reg + "Notification\\Limits"))
			{
				// The saved gust limit of 90.1 must not stop the other values from loading;
				// NotifyStop at 20 must survive the dialog being opened and closed.
				k.SetValue("NotifyWindGustGTV", "90.1");
				k.SetValue("NotifyStop", "20");
			}
			using (NotifyWeatherEvents events = new NotifyWeatherEvents())
			{
				events.Show();
				events.Close();
			}
			Assert.Equal("20", Registry.GetValue(@"HKEY_CURRENT_USER\" + Reg + "Notification\\Limits", "NotifyStop", ""));
		}

		[Fact]
		public void J65_EventSoundIsChosenAndSwitchedOn()
		{
			options.sql18sEnabled = true;
			string wav = Path.Combine(Path.GetDirectoryName(options.SQLConnectString), "event.wav");
			File.WriteAllBytes(wav, Wav());
			using (NotifyWeatherEvents events = new NotifyWeatherEvents())
			{
				events.Show();
				OnDialog<ConfigSounds>(c =>
				{
					Get<ListBox>(c, "SoundEvents").SelectedItem = "Temperature High";
					OpenFileDialog file = Get<OpenFileDialog>(c, "SoundFile");
					file.FileName = wav;
					// Calls the FileOk handler directly with the dialog as sender, rather than
					// showing a file dialog.
					Call(c, "SoundFile_FileOk", file, new CancelEventArgs());
					Get<Button>(c, "EnableSound").PerformClick();
					Get<Button>(c, "Preview").PerformClick();
				});
				// The sound button must be enabled before its handler is raised to open the sounds
				// dialog.
				Assert.True(Get<Button>(events, "ConfigSound").Enabled);
				Raise(events, "ConfigSound_Click");
				events.Close();
			}
			Assert.Null(dialogError);
			using (VISReader db = new VISReader(options.SQLConnectString))
			{
				Sounds s = db.Sounds.Single();
				Assert.Equal(7, s.EventID);
				Assert.Equal(wav, s.SoundFile);
				Assert.True(s.Enabled);
			}
		}
	}
}
