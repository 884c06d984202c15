/*
 * Runs the reader's network jobs against a local Python helper process that answers HTTP sent
 * through the default web proxy, stores SMTP mail and listens on port 14580, then checks what the
 * helper recorded. OutsideServices is an xUnit class fixture, so one helper serves every test in
 * NetTests. Its constructor picks the ports, waits for the helper's first output line and changes
 * the process-wide proxy and PATH; Dispose puts the proxy back and kills the process. Each
 * NetTests instance builds a new FrmMain and sets shared options, then drives handlers and workers
 * on the test thread. Tests read the helper's results through Log, which polls for up to 10 s, and
 * through Mail, which does not wait.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static GenericHid.Tests.Reflect;

namespace GenericHid.Tests
{
	/// <summary>
	/// Starts stubs/services.py (HTTP through the proxy setting, SMTP sink, APRS-IS on 14580) for the network jobs,
	/// with stubs/cmd (reg.exe) on the PATH.
	/// </summary>
	public sealed class OutsideServices : IDisposable
	{
		/// <summary>
		/// A separate folder for each fixture, made unique by a GUID and passed to the helper as
		/// --dir; Log and Mail read the helper's output from it.
		/// </summary>
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "services-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// FreePort with no argument binds port 0, so the operating system picks a free port.
		/// </summary>
		public readonly int HttpPort = FreePort();
		// Below 32768: the SQL e-mail server's port column (EmailServers.ServerPort) is SMALLINT.
		public readonly int SmtpPort = FreePort(20000);
		/// <summary>
		/// Started in the constructor; Dispose kills it and waits for it to exit.
		/// </summary>
		readonly Process process;
		/// <summary>
		/// Field initialisers run before the constructor body, so this holds the proxy from before
		/// the constructor replaces it, and Dispose puts it back.
		/// </summary>
		readonly IWebProxy saved = WebRequest.DefaultWebProxy;

		public OutsideServices()
		{
			// Both paths are wrapped in quotes so that a temp or repository path with spaces stays
			// one argument.
			ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + Repo("stubs/services.py") + "\" --http " + HttpPort + " --smtp " + SmtpPort + " --aprs 14580 --dir \"" + Dir + "\"");
			// Redirecting standard output and error below requires UseShellExecute to be false.
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			process = Process.Start(psi);
			// Blocks until the helper prints its first line, which is taken as its ready signal;
			// null means its output closed without a line, and the error text is read for the
			// exception message.
			if (process.StandardOutput.ReadLine() == null)
			{
				throw new InvalidOperationException("stubs/services.py did not start: " + process.StandardError.ReadToEnd());
			}
			// Under MONO_IOMAP a stream opened on "C:\\VIS\\name" lands in the folder "C:/VIS" below the working folder.
			Directory.CreateDirectory("C:/VIS");
			// Sends every WebRequest that uses the default proxy to the helper, so the helper sees
			// and logs the host name the code under test asked for; the true argument bypasses the
			// proxy for local addresses.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + HttpPort, true);
			// Puts stubs/cmd first on a Unix-style, colon-separated PATH, so its commands are
			// found before any of the same name elsewhere.
			Environment.SetEnvironmentVariable("PATH", Repo("stubs/cmd") + ":" + Environment.GetEnvironmentVariable("PATH"));
		}

		/// <summary>
		/// Walks up from the test assembly's folder until it reaches the one holding
		/// GenericHid.csproj, then resolves the path against it. If no folder has the file, the
		/// walk reaches the root, GetDirectoryName returns null and Path.Combine throws.
		/// </summary>
		public static string Repo(string path)
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "GenericHid.csproj")))
			{
				// BaseDirectory ends with a separator, and GetDirectoryName of "a/b/" is "a/b";
				// trimming the separator first makes every step go up one level.
				dir = Path.GetDirectoryName(dir.TrimEnd('/'));
			}
			return Path.Combine(dir, path);
		}

		/// <summary>
		/// Finds a port by binding a loopback listener and releasing it. With from at 0 the system
		/// chooses; otherwise random ports in [from, 32768) are tried until one binds, so
		/// FreePort(20000) returns 20000..32767. The port is free only when checked, and another
		/// process can take it before the helper binds.
		/// </summary>
		internal static int FreePort(int from = 0)
		{
			Random r = new Random();
			while (true)
			{
				// Random.Next excludes its upper bound, so 32767 is the highest port this can
				// return.
				TcpListener l = new TcpListener(IPAddress.Loopback, from == 0 ? 0 : r.Next(from, 32768));
				try
				{
					l.Start();
					int port = ((IPEndPoint)l.LocalEndpoint).Port;
					l.Stop();
					return port;
				}
				catch (SocketException)
				{
				}
			}
		}

		/// <summary>Lines of a log in the state folder that contain every one of the words, waiting up to 10 s for the first.</summary>
		public string[] Log(string name, params string[] words)
		{
			string path = Path.Combine(Dir, name);
			// Up to 100 tries with 100 ms between them gives the 10 s limit. The loop returns as
			// soon as one poll finds at least one matching line.
			for (int i = 0; i < 100; i++)
			{
				// Each word must appear in the line as a case-sensitive substring. With no words,
				// All is true and every line matches.
				string[] lines = File.Exists(path) ? File.ReadAllLines(path).Where(l => words.All(l.Contains)).ToArray() : new string[0];
				if (lines.Length > 0)
				{
					return lines;
				}
				Thread.Sleep(100);
			}
			// After the time runs out the result is empty, so the callers' Assert.NotEmpty fails.
			return new string[0];
		}

		/// <summary>The messages the SMTP sink stored, oldest first.</summary>
		public string[] Mail()
		{
			// Unlike Log, this does not wait: the mail must already be stored when it is called.
			// If there is no mail folder, the result is empty.
			string dir = Path.Combine(Dir, "mail");
			return Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f).Select(File.ReadAllText).ToArray() : new string[0];
		}

		public void Dispose()
		{
			// The proxy is restored before the helper is stopped, so later code in the process no
			// longer points at the port being closed.
			WebRequest.DefaultWebProxy = saved;
			process.Kill();
			// Waiting for the exit means the helper's ports are released before Dispose returns.
			process.WaitForExit();
		}
	}

	/// <summary>
	/// Tests in the same xUnit collection never run in parallel. SqlJobTests uses the same
	/// collection, and both classes change the static options and GenericHid.FrmMy.
	/// </summary>
	[Collection("FrmMain")]
	public class NetTests : IClassFixture<OutsideServices>, IDisposable
	{
		readonly OutsideServices services;
		readonly FrmMain form;
		/// <summary>
		/// Each Answer call overwrites this with its new timer, so Dispose disposes the last one
		/// armed.
		/// </summary>
		System.Windows.Forms.Timer answering = new System.Windows.Forms.Timer();
		// Settings the tests or the code under test write; each is put back as it was.
		readonly KeptSettings kept = new KeptSettings(new[] { "Options", "ForumReg" }, new[] { "WeatherUnderground", "WUEnabled" },
			new[] { "Licenses", "VISLicense" }, new[] { "Licenses", "CWOPEnabled" }, new[] { "Licenses", "CSV18SEnabled" }, new[] { "Licenses\\SQL", "VAversion" });

		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts with these option
		/// values, all four licences off and a new main form. The encrsalt value appears in the
		/// request paths and file names the tests assert.
		/// </summary>
		public NetTests(OutsideServices services)
		{
			this.services = services;
			options.encrsalt = "VISR0011223344AA";
			options.VisID = "stationowner";
			options.VisPW = "secret";
			options.readerVersion = "3.5.0";
			options.idvalid = true;
			options.unitsImperial = true;
			options.license18S = options.licenseCWOP = options.licenseSQL18S = options.licenseMiniWeb = false;
			form = new FrmMain();
			GenericHid.FrmMy = form;
		}

		/// <summary>
		/// The timer is disposed first, so that no pending tick reaches the disposed form.
		/// KeptSettings then puts the listed registry values back.
		/// </summary>
		public void Dispose()
		{
			answering.Dispose();
			form.Dispose();
			kept.Dispose();
		}

		/// <summary>Runs a worker's DoWork handler on this thread and hands its result to the completion handler.</summary>
		object RunWorker(string worker, object argument = null)
		{
			// Runs synchronously on the test thread with the form as sender. The completion
			// handler gets e.Result with no error and no cancellation, the same as a normal
			// finish. The result is boxed, so tests compare it with Assert.Equal(0, ...); it is
			// null if DoWork never sets it.
			DoWorkEventArgs e = new DoWorkEventArgs(argument);
			Call(form, worker + "_DoWork", form, e);
			Call(form, worker + "_RunWorkerCompleted", form, new RunWorkerCompletedEventArgs(e.Result, null, false));
			return e.Result;
		}

		/// <summary>A full data set: the current reading 68.5F 55%, and one reading a minute for the last 15 minutes.</summary>
		void Readings()
		{
			// The windcounter is set to 5 here, and the update-download test raises it to 15
			// before its tick.
			Set(form, "fulldataset", true);
			Set(form, "windcounter", 5);
			FrmMain.curobs = new Obs(DateTime.UtcNow.ToBinary(), 68.5f, 55, 70.2f, 40, 3, 16.1, 0, 1013.2f);
			Obsdata.observations.Clear();
			for (int i = 15; i > 0; i--)
			{
				// The eighth constructor argument is 2 only for the reading three minutes ago and
				// 0 for every other reading.
				Obsdata.observations.Add(new Obs(DateTime.UtcNow.AddMinutes(-i).ToBinary(), 68.5f, 55, 70.2f, 40, 3, 16.1, i == 3 ? 2 : 0, 1013.2f));
			}
			Obsdata.observations.Add(FrmMain.curobs);
			// rainlast minus RainStartToday is 20. The Weather Underground test expects
			// dailyrainin=0.20 from these two values.
			intdata.rainlast = 120;
			form.RainStartToday = 100;
		}

		/// <summary>The reader's own e-mail settings pointed at the SMTP sink.</summary>
		void MailToSink()
		{
			options.emailEnabled = true;
			options.emailAddress = "owner@station.example";
			options.emailServer = "127.0.0.1";
			options.SMTPport = services.SmtpPort;
			options.emailSSL = false;
			options.emailAuthentication = false;
			// Hours 0 to 24 take in every hour of the day, so notify sends at once.
			// OutsideTheNotifyHoursMailWaitsInTheQueue narrows the range to test queueing.
			options.notifyhrstart = 0;
			options.notifyhrstop = 24;
			// msgqlen 0 is an empty queue; the threshold test checks that it stays 0 after
			// sending.
			options.msgqlen = 0;
		}

		/// <summary>Answers the next modal window the code opens (a message box or a dialog) from a timer on this thread.</summary>
		void Answer(Action<Form> answer)
		{
			// A WinForms timer ticks only while this thread's message loop runs, and the modal
			// loop of ShowDialog or a message box pumps it. So the tick fires while the code under
			// test is still blocked in the window. It polls every 200 ms.
			System.Windows.Forms.Timer timer = answering = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				if (shown != null)
				{
					// The timer stops before answering, so each Answer handles exactly one window.
					// An answer that opens a further window must call Answer again, as the support
					// test does.
					timer.Stop();
					answer(shown);
				}
			};
			timer.Start();
		}

		[Fact]
		public void NewsItemsComeFromTheNewsServiceWithThePitchForUnlicensedUsers()
		{
			Set(form, "lastnews", DateTime.MinValue);
			Call(form, "PopulateNews");
			// The constructor turns every licence off, so the last news item is expected to be the
			// subscriber pitch.
			Assert.Contains(FrmMain.NewsItems, n => n.NewsTitle == "Check the console clock after a power cut");
			Assert.StartsWith("SUBSCRIBERS GET WEATHER ALERTS", FrmMain.NewsItems.Last().NewsTitle);
			Assert.NotEmpty(services.Log("requests.log", "news.example", "/NEW"));
		}

		[Fact]
		public void AlertInTheFeedShowsInTheMarquee()
		{
			options.licenseCWOP = true;
			alertdata.alertCode = "TXC453";
			RunWorker("NWSget");
			Assert.Contains(FrmMain.MarqueeItems, m => m.AlertTitle.StartsWith("Heat Advisory issued June 03"));
			Assert.Equal(System.Drawing.Color.Blue, Get<Label>(form, "NWS").ForeColor);
		}

		[Fact]
		public void WeatherUndergroundReceivesTheReadings()
		{
			Readings();
			options.wuStationID = "KTXAUSTI99";
			options.wuPassword = "wu pass";
			// 0 is the worker result the test takes as success; the WeatherBug test expects 2 for
			// an empty ID.
			Assert.Equal(0, RunWorker("WUupdate"));
			Assert.Equal(System.Drawing.Color.Green, Get<Label>(form, "WURF").ForeColor);
			// The space in the password must arrive form-encoded as '+', and 68.5 must be sent
			// unrounded. The log line holds tab-separated columns, ending in the HTTP status and
			// the response text.
			Assert.NotEmpty(services.Log("requests.log", "rtupdate.wunderground.com", "ID=KTXAUSTI99", "PASSWORD=wu+pass", "tempf=68.5", "humidity=55", "dailyrainin=0.20", "\t200\tsuccess"));
		}

		[Fact]
		public void PwsWeatherReceivesTheReadings()
		{
			Readings();
			options.pwsStationID = "AUSTIN99";
			options.pwsPassword = "pws";
			Assert.Equal(0, RunWorker("PWSupdate"));
			Assert.Equal(System.Drawing.Color.Green, Get<Label>(form, "PWS").ForeColor);
			Assert.NotEmpty(services.Log("requests.log", "www.pwsweather.com", "ID=AUSTIN99", "tempf=68.5", "action=updateraw", "Data Logged"));
		}

		[Fact]
		public void WeatherBugReceivesTheReadingsAndAnEmptyIdStopsOnlyWeatherBug()
		{
			Readings();
			options.wbPubID = "p123";
			options.wbStationNum = "9876";
			options.wbPassword = "wb";
			Assert.Equal(0, RunWorker("WBupdate"));
			Assert.NotEmpty(services.Log("requests.log", "data.backyard2.weatherbug.com", "ID=p123", "num=9876", "tempf=68.5", "Successfully"));

			// With an empty publisher ID the run returns 2 and clears wbEnabled. pwsEnabled is
			// switched on first to show that the other uploads stay on.
			options.wbPubID = "";
			options.wbEnabled = options.pwsEnabled = true;
			Assert.Equal(2, RunWorker("WBupdate"));
			Assert.False(options.wbEnabled);
			Assert.True(options.pwsEnabled);
		}

		[Fact]
		public void AcuLinkReceivesTheSensorMessage()
		{
			// The same message is stored in the form field and also passed as the worker's
			// argument.
			Set(form, "AcuLink31", "id=0011223344AA&sensor=01234&mt=5N1x31&windspeed=4&winddir=6&rainfall=0&battery=normal&rssi=3");
			RunWorker("AcuLinkSend", Get<string>(form, "AcuLink31"));
			Assert.Equal(System.Drawing.Color.Green, Get<Label>(form, "MBW").ForeColor);
			Assert.NotEmpty(services.Log("requests.log", "POST\twww.acu-link.com\t/messages/", "mt=5N1x31", "success\": 1"));
		}

		[Fact]
		public void CwopReceivesTheWeatherPacketOverAprsIs()
		{
			Readings();
			options.licenseCWOP = options.cwopEnabled = true;
			options.CWOPID = "EW9876";
			options.CWOPV = "-1";
			options.CWOPlatlon = "3020.08N/09746.92W";
			// Pointing the host at loopback makes the worker connect to the helper, which the
			// fixture told to listen on 14580.
			options.CWOPhost = "127.0.0.1";
			RunWorker("CWOPsend");
			Assert.True(Get<bool>(form, "CWOPsent"));
			// 68.5 F is expected as t069 (rounded up), 55 % as h55, and 1013.2 as b10132 (tenths).
			Assert.NotEmpty(services.Log("aprs.log", "EW9876\tunverified\tok\tEW9876>APRS,TCPIP*:@", "z3020.08N/09746.92W_", "t069", "h55b10132 VISR350"));
		}

		[Fact]
		public void ThresholdCrossingSendsAnEmailToTheSink()
		{
			Readings();
			MailToSink();
			options.notifyTempGT = true;
			// The 60 F limit is below the 68.5 F reading, so the high-temperature rule fires.
			options.notifyTempValueH = 60f;
			options.notifiedTempGT = false;
			options.notifyTempGTlast = DateTime.MinValue;
			options.notifiedFreeze = true;
			RunWorker("Notifier");
			Assert.Contains(services.Mail(), m => m.Contains("Subject: Temperature") && m.Contains("High temperature threshold exceeded") && m.Contains("X-Envelope-To: <owner@station.example>"));
			// A freeze alert is re-armed once it is warm again.
			Assert.False(options.notifiedFreeze);
			Assert.Equal(0, options.msgqlen);
		}

		[Fact]
		public void OutsideTheNotifyHoursMailWaitsInTheQueue()
		{
			MailToSink();
			// Start and stop both set to the current hour is the case this test expects to hold
			// the message back.
			options.notifyhrstart = options.notifyhrstop = DateTime.Now.Hour;
			Call(form, "notify", "Quiet", "queued");
			Assert.Equal(1, options.msgqlen);
			Assert.DoesNotContain(services.Mail(), m => m.Contains("Subject: Quiet"));
			// options is static, so the queued count is reset to keep it from reaching later
			// tests.
			options.msgqlen = 0;
		}

		[Fact]
		public void UpdateCheckFindsNoNewerVersion()
		{
			Readings();
			Set(form, "lastnews", DateTime.Now);
			Call(form, "checkUpdate");
			// The title is built from readerVersion, which the constructor sets to 3.5.0.
			Assert.Equal("VIS Reader V3.5.0", form.Text);
			Assert.False(Get<bool>(form, "updateavailable"));
			Assert.NotEmpty(services.Log("requests.log", "vls.example", "/VER&VISR0011223344AA&"));
		}

		[Fact]
		public void UpdateAvailableIsAnnouncedByEmail()
		{
			MailToSink();
			Set(form, "lastnews", DateTime.Now);
			// A reader version of 3.4 is older than the 3.5.0 the helper returns, so an update is
			// announced.
			Set(form, "rfver", 3.4f);
			Call(form, "checkUpdate");
			Assert.Equal("UPDATE", Get<Button>(form, "ForumButton").Text);
			Assert.Contains(services.Mail(), m => m.Contains("Subject: VIS Reader update available") && m.Contains("Version 3.5.0.0 is available"));
		}

		[Fact]
		public void UsageReportCarriesTheFeatureBits()
		{
			options.wuEnabled = true;
			options.pwsEnabled = options.wbEnabled = options.AcuLinkEnabled = options.runhttp = options.sql18sEnabled = options.csv18sEnabled = options.cwopEnabled = false;
			options.useCalculatedIndoorTemp = options.slowMarquee = options.weatherNotify = options.clockNotify = false;
			options.httpport = "8080";
			options.miniWebTitle = "My Weather";
			alertdata.alertCode = "";
			Call(form, "ReportFeatures");
			// The port and the title appear in the request path; the title's space is
			// percent-encoded as %20.
			Assert.NotEmpty(services.Log("requests.log", "vls.example\t/FEA&VISR0011223344AA&stationowner&257&8080&My%20Weather"));
		}

		[Fact]
		public void LicenceRefusedLeavesLicensedFeaturesOff()
		{
			// An empty licence value in the registry; the helper's licence reply must then leave
			// every licence flag off.
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Licenses", "VISLicense", "");
			options.cwopEnabled = options.csv18sEnabled = true;
			Set(form, "checkLicenseAt", DateTime.MinValue);
			options.midnightprocday = DateTime.Now.Day;
			Call(form, "TickTasks");
			Assert.NotEmpty(services.Log("requests.log", "licenses.example\t/VISR0011223344AA"));
			Assert.False(options.license18S || options.licenseCWOP || options.licenseSQL18S || options.licenseMiniWeb || options.licenseSQLNOT || options.licenseSQLARB);
			Assert.False(options.cwopEnabled || options.csv18sEnabled);
			// Turning a licensed feature off is also written back to the registry as the text
			// "Unchecked".
			Assert.Equal("Unchecked", Registry.GetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Licenses", "CWOPEnabled", ""));
		}

		[Fact]
		public void ForumIdIsValidatedAtStartAndTurnsTheSavedUploadsOn()
		{
			options.idvalid = false;
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\WeatherUnderground", "WUEnabled", "Checked");
			Call(form, "validateUser");
			Assert.True(options.idvalid);
			Assert.True(options.wuEnabled);
			// The saved registration is expected as Base64 of the UTF-8 ID and password joined
			// with nothing between, here "stationowner" followed by "secret".
			Assert.Equal(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("stationownersecret")), Registry.GetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Options", "ForumReg", ""));
		}

		[Fact]
		public void UpdateDownloadIsRefusedAndTheReaderCarriesOn()
		{
			Readings();
			Set(form, "gotwindfirsttime", true);
			Set(form, "windcounter", 15);
			Set(form, "doupdate", true);
			// MaxValue pushes the licence and update checks past the end of the test, so this tick
			// attempts only the download.
			Set(form, "checkLicenseAt", DateTime.MaxValue);
			Set(form, "checkforupdateat", DateTime.MaxValue);
			options.midnightprocday = DateTime.Now.Day;
			Call(form, "timer1_Tick", form, EventArgs.Empty);
			// The helper answers the download with 403, and the reader must clear doupdate and log
			// that it carries on.
			Assert.NotEmpty(services.Log("requests.log", "updates.example\t/DLU&VISR0011223344AA&", "\t403\t"));
			Assert.False(Get<bool>(form, "doupdate"));
			Assert.Contains("Unable to update, continuing", Get<TextBox>(form, "LogMessageBox").Text);
		}

		[Fact]
		public void AnalyzeInstallStopsAtTheRefusedDownload()
		{
			Set(form, "SQLVersion", 0f);
			options.SQLschemaVersion = 0f;
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Licenses\SQL", "VAversion", "1.0.0.0");
			Call(form, "SQLsave_Click", form, EventArgs.Empty);
			Assert.NotEmpty(services.Log("requests.log", "licensing.example\t/LDB&VISR0011223344AA&", "&VISAnalyze.exe", "\t403\t"));
			Assert.Contains("Unable to start VIS Analyze", Get<TextBox>(form, "LogMessageBox").Text);
		}

		[Fact]
		public void ConsoleRegistrationIsPostedOnceConfirmed()
		{
			using (ConfigAcuLink dialog = new ConfigAcuLink())
			{
				Get<TextBox>(dialog, "MACAddress").Text = "0011223344AA";
				// Armed before the click so that the confirmation box, which blocks
				// Register_Click, is answered with OK.
				Answer(box => box.DialogResult = DialogResult.OK);
				Call(dialog, "Register_Click", dialog, EventArgs.Empty);
				Assert.False(Get<Button>(dialog, "Register").Enabled);
			}
			Assert.NotEmpty(services.Log("requests.log", "POST\twww.console-registry.example\t/messages/\tid=0011223344AA&mt=register", "success\": 1"));
		}

		[Fact]
		public void EmailServerTestFromOptionsReachesTheSink()
		{
			MailToSink();
			using (Form1 dialog = new Form1())
			{
				// The server dialog that emailTest_Click opens is driven from the timer: Test
				// sends through the sink and Save closes it.
				Answer(server =>
				{
					Call(server, "Test_Click", server, EventArgs.Empty);
					Call(server, "Save_Click", server, EventArgs.Empty);
				});
				Call(dialog, "emailTest_Click", dialog, EventArgs.Empty);
				Assert.Equal("Settings OK", Get<Button>(dialog, "emailTest").Text);
			}
			Assert.Contains(services.Mail(), m => m.Contains("Subject: Test notification") && m.Contains("X-Envelope-To: <owner@station.example>"));
		}

		[Fact]
		public void IdAndPasswordInOptionsTurnTheUploadOnAndAnEmptyIdIsRefused()
		{
			options.wuStationID = "KTXAUSTI99";
			options.wuPassword = "wu pass";
			using (Form1 dialog = new Form1())
			{
				// Setting init lets the checkbox change below run the ID check and validation
				// handlers.
				Set(dialog, "init", true);
				Get<TextBox>(dialog, "VISID").Text = "stationowner";
				Get<TextBox>(dialog, "VISPW").Text = "secret";
				options.wuEnabled = false;
				Get<CheckBox>(dialog, "wuUpdate").Checked = true;
				Assert.True(options.idvalid);
				Assert.True(options.wuEnabled);

				Get<CheckBox>(dialog, "wuUpdate").Checked = false;
				Get<TextBox>(dialog, "VISID").Text = "";
				string said = null;
				// Captures the caption of the message box, then closes it.
				Answer(box => { said = box.Text; box.Close(); });
				Get<CheckBox>(dialog, "wuUpdate").Checked = true;
				Assert.Equal("Nimbus Forum ID Required", said);
				Assert.False(options.idvalid);
				Assert.False(options.wuEnabled);
			}
		}

		[Fact]
		public void CountyAndRegionListsComeFromTheAlertServices()
		{
			options.SQLschemaVersion = 0f;
			using (NWSCountySelect dialog = new NWSCountySelect())
			{
				// Runs the list download synchronously, with the dialog as sender.
				Call(dialog, "DoGetCounties_DoWork", dialog, new DoWorkEventArgs(null));
				ListBox list = Get<ListBox>(dialog, "CountyList");
				Assert.Contains("Texas - Travis (TXC453)", list.Items.Cast<string>());
				Assert.Contains("Indiana - Marion (INC097)", list.Items.Cast<string>());
				Assert.Contains("Ontario South - Ottawa North - Kanata - Orleans (!on61)", list.Items.Cast<string>());
				list.SelectedItem = "Ontario South - Ottawa North - Kanata - Orleans (!on61)";
				Call(dialog, "Save_Click", dialog, EventArgs.Empty);
			}
			Assert.Equal("!on61", alertdata.alertSelect);
		}

		[Fact]
		public void SupportPackageIsMailedAndATicketOpened()
		{
			MailToSink();
			string path = Application.StartupPath + "/";
			File.WriteAllText(path + "acu35log.txt", "debug log\r\n");
			using (Form1 dialog = new Form1())
			{
				Get<Button>(dialog, "emailTest").Text = "Settings OK";
				string said = null;
				// The first window is the ticket form. After filling the shared support fields and
				// closing it, a second Answer is armed for the message box that follows.
				Answer(ticket =>
				{
					support.subject = "Console drops out";
					support.description = "Readings stop at night";
					ticket.Close();
					Answer(box => { said = box.Text; box.Close(); });
				});
				Call(dialog, "SupportZIP_Click", dialog, EventArgs.Empty);
				Assert.Equal("Support Package Created", said);
			}
			Assert.Contains(services.Mail(), m => m.Contains("Subject: Support Package") && m.Contains("X-Envelope-To: <support@nimbus.example>") && m.Contains("VISR0011223344AA.zip"));
			Assert.NotEmpty(services.Log("tickets.log", "VISR0011223344AA\tConsole drops out\tReadings stop at night\tFalse"));
			// Zip archives store entry names uncompressed, so the registry export's file name can
			// be found in the raw bytes.
			Assert.Contains("stationowner.reg", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(path + "VISR0011223344AA.zip")));
			File.Delete(path + "VISR0011223344AA.zip");
		}

		[Fact]
		public void ZoneCatalogueIsLoadedIntoTheDatabase()
		{
			string sql = options.SQLConnectString;
			// The database is created inside the fixture's folder.
			options.SQLConnectString = Path.Combine(services.Dir, "zones.sdf");
			// A system that writes a decimal comma.
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				NWSfcst.PopulateDBZones();
				using (VISReader db = new VISReader(options.SQLConnectString))
				{
					NWSzones travis = db.NWSzones.Single(z => z.ZoneID == "TX192");
					Assert.Equal("Travis (Travis)", travis.ZoneCounty);
					Assert.Equal(5, db.NWSzones.Count());
					Assert.Contains("high near 99", NWSfcst.GetFcst(travis.ZoneLat, travis.ZoneLon));
				}
			}
			finally
			{
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
				options.SQLConnectString = sql;
			}
		}
	}
}
