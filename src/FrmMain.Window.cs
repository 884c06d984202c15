using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GenericHid
{
	/// <summary>
	/// The window's own helpers: start-up, the marshal to the UI thread, the window position, the machine ID,
	/// the read schedule, the recent observations kept between runs and the openers of the other windows.
	/// </summary>
	public partial class FrmMain : Form
	{
		/// <summary>
		/// The recent observations (one Obs.serialize line each) are kept here between runs.
		/// </summary>
		internal const string RecentDataFile = "intervaldata.csv";

		public FrmMain()
		{
			InitializeComponent();
			fullHeight = Height;
			readerVersion = "3.5.0";
			// Same form as the update check gives cfver: "3.5.0" reads as 3.50.
			rfver = float.Parse(readerVersion.Substring(0, 2) + readerVersion.Substring(2).Replace(".", ""));
			readerstart = DateTime.Now;
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
			string geometry = (string)key.GetValue("VISmainLocation", "");
			key.Close();
			GeometryFromString(geometry, this);
		}

		/// <summary>
		/// Startup runs on the UI thread behind the splash screen, before the window is first shown.
		/// </summary>
		private void FrmMain_Load(object sender, EventArgs e)
		{
			splashScreen = new SplashScreen();
			splashScreen.Show();
			splashScreen.Refresh();
			Startup();
		}

		/// <summary>
		/// Actions sent from worker threads; each is carried out on the UI thread.
		/// </summary>
		internal void MyMarshalToForm(string action, string textToDisplay)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MarshalToForm(MyMarshalToForm), new object[] { action, textToDisplay });
				return;
			}
			switch (action)
			{
				case "AddTotextbox1":
					LogMessageBox.Text += textToDisplay;
					break;
				case "SetR3Stat":
					R3status.Text = textToDisplay;
					break;
				case "SetR3Color":
					R3status.ForeColor = Color.FromName(textToDisplay);
					break;
				case "SetHistData":
					RAW3display.Text = textToDisplay;
					break;
				case "R3Retry":
					R3data.Text = "R3 retry " + textToDisplay;
					break;
				case "SetINtmpF":
					IndoorT.Text = textToDisplay;
					break;
				case "SetINhum":
					IndoorH.Text = textToDisplay;
					break;
				case "SetLastValid":
					LastValid.Text = textToDisplay;
					break;
				case "Threads":
					ThreadCount.Text = "Threads " + (wtm - atm).ToString() + "/" + wtm.ToString() + " max " + maxThreadsUsed.ToString();
					break;
				case "ThreadLevel":
					// Red once the busiest moment has reached the pool's limit, orange past half of it.
					ThreadCount.ForeColor = maxThreadsUsed >= wtm ? Color.Red : (maxThreadsUsed * 2 > wtm ? Color.Orange : Color.Black);
					break;
			}
		}

		/// <summary>
		/// The physical address of the first network interface that has one, as 12 hex digits.
		/// </summary>
		private string GetMacAddress()
		{
			foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
			{
				string mac = nic.GetPhysicalAddress().ToString();
				if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac.Trim('0') != "")
				{
					return mac;
				}
			}
			return "";
		}

		private void savewindowpos()
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
			key.SetValue("VISmainLocation", GeometryToString(this), RegistryValueKind.String);
			key.Close();
		}

		/// <summary>
		/// "X|Y|Width|Height|WindowState", as the other windows keep theirs.
		/// </summary>
		private static string GeometryToString(Form form)
		{
			return form.Location.X + "|" + form.Location.Y + "|" + form.Size.Width + "|" + form.Size.Height + "|" + form.WindowState;
		}

		private static void GeometryFromString(string geometry, Form form)
		{
			string[] parts = geometry.Split('|');
			if (parts.Length != 5 || parts[4] != "Normal")
			{
				return;
			}
			Rectangle bounds = new Rectangle(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
			if (SystemInformation.VirtualScreen.Contains(bounds))
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Bounds = bounds;
			}
		}

		/// <summary>
		/// The USB mode 1 and 3 items (history reads, indoor data, console clock) show only outside mode 4.
		/// </summary>
		private void fixUI(int mode)
		{
			bool r3 = mode != 4;
			R3status.Visible = r3;
			R3progress.Visible = r3;
			R3NextRead.Visible = r3;
			IndoorH.Visible = r3;
			R3data.Visible = r3;
			RAW3display.Visible = r3;
			label22.Visible = r3;
			ConsoleTime.Visible = r3;
			OpMode.Text = "USB MODE " + mode.ToString();
		}

		/// <summary>
		/// Places the next barometer read (R2) half an R1 cycle away from the next R1 read, so the two never
		/// meet, and shows when it falls.
		/// </summary>
		private void syncReadTime()
		{
			int toR2 = (18 - windcounter + 9) % 18;
			barocounter = 60 - toR2;
			R2NextRead.Text = DateTime.Now.AddSeconds(toR2).ToString();
		}

		/// <summary>
		/// Reloads the observations saved by save18Sdata that are still within maxrecs hours.
		/// </summary>
		private void getrecentdata()
		{
			string file = Application.StartupPath + "\\" + RecentDataFile;
			if (!File.Exists(file))
			{
				return;
			}
			int count = 0;
			foreach (string line in File.ReadAllLines(file))
			{
				try
				{
					Obs obs = new Obs(line);
					if (DateTime.Now - obs.Time < new TimeSpan(options.maxrecs, 0, 0))
					{
						Obsdata.observations.Add(obs);
						count++;
					}
				}
				catch (Exception ex)
				{
					Logging.exceptionLog("GETRECENTLINE", ex);
				}
			}
			LogMessageBox.Text += count.ToString() + " recent observations loaded\r\n";
		}

		private void save18Sdata_DoWork(object sender, DoWorkEventArgs e)
		{
			intervaldata.intervalsavecount = 0;
			Obs[] observations = Obsdata.observations.ToArray();
			File.WriteAllLines(Application.StartupPath + "\\" + RecentDataFile, observations.Where(o => o != null).Select(o => o.serialize).ToArray());
			if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI22 INTERVAL SAVE " + observations.Length.ToString());
		}

		private void save18Sdata_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			SIThread.BackColor = Color.Black;
			if (e.Error != null) Logging.exceptionLog("S18SAVE", e.Error);
		}

		private void notifyIcon1_DoubleClick(object sender, EventArgs e)
		{
			Show();
			WindowState = FormWindowState.Normal;
			Activate();
		}

		private void Options_Click(object sender, EventArgs e)
		{
			using (Form1 dialog = new Form1())
			{
				dialog.ShowDialog(this);
			}
		}

		private void showGraphs_Click(object sender, EventArgs e)
		{
			if (intdata.charts == null)
			{
				intdata.charts = new chart();
				intdata.charts.Show();
			}
			else
			{
				intdata.charts.Activate();
			}
		}

		private void Report_Click(object sender, EventArgs e)
		{
			if (intdata.reports == null)
			{
				intdata.reports = new Report();
				intdata.reports.Show();
			}
			else
			{
				intdata.reports.Activate();
			}
		}

		private void TempF_Click(object sender, EventArgs e)
		{
			using (AdjustTemp dialog = new AdjustTemp())
			{
				dialog.ShowDialog(this);
			}
		}

		private void Humidity_Click(object sender, EventArgs e)
		{
			using (AdjustHum dialog = new AdjustHum())
			{
				dialog.ShowDialog(this);
			}
		}

		private void BaroinHg_Click(object sender, EventArgs e)
		{
			using (AdjustBaro dialog = new AdjustBaro())
			{
				dialog.ShowDialog(this);
			}
		}

		private void RainfallToday_Click(object sender, EventArgs e)
		{
			using (AdjustRain dialog = new AdjustRain())
			{
				dialog.ShowDialog(this);
			}
			// The dialog saves the new start counts to Limits only; the readings and uploads use these fields.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Limits"))
			{
				RainStartToday = (int)key.GetValue("RainStartToday", -1);
				RainStartMonth = (int)key.GetValue("RainStartMonth", -1);
				RainStartYear = (int)key.GetValue("RainStartYear", -1);
			}
		}

		/// <summary>
		/// The enhanced-notification lamp opens the per-address event settings while that feature is on.
		/// </summary>
		private void SQLEN_Click(object sender, EventArgs e)
		{
			if (options.sqlemEnabled)
			{
				using (SQLEventCfg dialog = new SQLEventCfg())
				{
					dialog.ShowDialog(this);
				}
			}
		}

		/// <summary>
		/// With an update announced (the button then reads "UPDATE") a click asks the next tick to install it;
		/// otherwise it opens the forum.
		/// </summary>
		private void ForumButton_Click(object sender, EventArgs e)
		{
			if (updateavailable || updateMandatory)
			{
				doupdate = true;
				LogMessageBox.Text += DateTime.Now.ToString() + " Update requested\r\n";
			}
			else
			{
				Process.Start("http://forum.example/index.php/board,10.0.html");
			}
		}

		// The designer's height, the tallest of the three that ExpandDisp steps through.
		private int fullHeight;

		/// <summary>
		/// Each click takes the window to the next height: short ("v"), middle ("L"), full ("^"), then short
		/// again; the caption follows by Startup's test.
		/// </summary>
		private void ExpandDisp_Click(object sender, EventArgs e)
		{
			Height = Height < 360 ? 420 : Height < 460 ? fullHeight : 320;
			ExpandDisp.Text = Height < 360 ? "v" : Height < 460 ? "L" : "^";
		}
	}
}
