/*
 * Tests the main window by calling its private handlers, setting private fields and reading
 * private controls through reflection helpers. The tests set up the static observation list,
 * options, counters, registry values and recent-data file that the window uses, and undo their
 * changes in finally blocks. One test saves and reloads interval data, one sends worker actions to
 * controls from this thread and from another, one steps the window height, and one runs a full
 * start and close.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static GenericHid.Tests.Reflect;

namespace GenericHid.Tests
{
	/// <summary>
	/// Tests in one xUnit collection run one after another, so the other FrmMain tests cannot
	/// change this shared static state while a test runs.
	/// </summary>
	[Collection("FrmMain")]
	public class WindowTests
	{
		/// <summary>
		/// Both the interval save and the start-up reload use this file, and each test that writes
		/// it deletes it afterwards.
		/// </summary>
		private static readonly string RecentFile = Application.StartupPath + "/" + FrmMain.RecentDataFile;

		/// <summary>
		/// Each observation's time is stored as UTC in DateTime binary form, and only the
		/// temperature varies, so the serialized lines can be told apart.
		/// </summary>
		private static Obs ObsAt(DateTime when, float temp)
		{
			return new Obs(when.ToUniversalTime().ToBinary(), temp, 55, 70.2f, 40, 3, 16.1, 12, 1013.2f);
		}

		// J26: the interval save writes every observation kept, and the start-up reload takes back those within maxrecs hours.
		[Fact]
		public void IntervalDataSavedThenReloadedWithinRetention()
		{
			// With 24 hours kept, the 30-hour-old observation is outside the window and the 2-hour
			// and 1-minute ones are inside it.
			options.maxrecs = 24;
			Obs old = ObsAt(DateTime.Now.AddHours(-30), 50.5f);
			Obs recent1 = ObsAt(DateTime.Now.AddHours(-2), 61.5f);
			Obs recent2 = ObsAt(DateTime.Now.AddMinutes(-1), 62.5f);
			Obsdata.observations.Clear();
			Obsdata.observations.AddRange(new[] { old, recent1, recent2 });
			// The count starts above zero, so the reset asserted after the save shows that the
			// save ran.
			intervaldata.intervalsavecount = 10;
			try
			{
				using (FrmMain frm = new FrmMain())
				{
					// This runs the worker's DoWork handler directly, with a null sender and null
					// arguments, instead of through a background worker.
					Call(frm, "save18Sdata_DoWork", null, null);
					Assert.Equal(0, intervaldata.intervalsavecount);
					// The file holds all three lines, the old one too, because the age filter is
					// applied only when the data is loaded back.
					Assert.Equal(3, File.ReadAllLines(RecentFile).Length);

					// Clearing the list first means every observation after the reload came from
					// the file.
					Obsdata.observations.Clear();
					Call(frm, "getrecentdata");
					// The old entry is dropped, and the two recent ones come back in the order
					// they were written.
					Assert.Equal(new[] { recent1.serialize, recent2.serialize }, Obsdata.observations.Select(o => o.serialize));
					Assert.Contains("2 recent observations loaded", Get<TextBox>(frm, "LogMessageBox").Text);
				}
			}
			finally
			{
				File.Delete(RecentFile);
				Obsdata.observations.Clear();
			}
		}

		// J11: each action the workers send lands on its control; from another thread it is carried out on the window's thread.
		[Fact]
		public void MarshalActionsReachTheirControls()
		{
			using (FrmMain frm = new FrmMain())
			{
				Set(frm, "wtm", 8);
				Set(frm, "atm", 5);
				Set(frm, "maxThreadsUsed", 8);
				frm.MyMarshalToForm("AddTotextbox1", "line one\r\n");
				frm.MyMarshalToForm("SetR3Stat", "R3 RD now");
				frm.MyMarshalToForm("SetR3Color", "Violet");
				frm.MyMarshalToForm("SetHistData", "RID4 00 11");
				frm.MyMarshalToForm("R3Retry", "2");
				frm.MyMarshalToForm("SetINtmpF", "71.0F");
				frm.MyMarshalToForm("SetINhum", "E~41%");
				frm.MyMarshalToForm("Threads", "");
				frm.MyMarshalToForm("ThreadLevel", "");

				Assert.EndsWith("line one\r\n", Get<TextBox>(frm, "LogMessageBox").Text);
				Assert.Equal("R3 RD now", Get<Label>(frm, "R3status").Text);
				Assert.Equal(Color.Violet.ToArgb(), Get<Label>(frm, "R3status").ForeColor.ToArgb());
				Assert.Equal("RID4 00 11", Get<TextBox>(frm, "RAW3display").Text);
				Assert.Contains("2", Get<Label>(frm, "R3data").Text);
				Assert.Equal("71.0F", Get<Label>(frm, "IndoorT").Text);
				Assert.Equal("E~41%", Get<Label>(frm, "IndoorH").Text);
				Assert.Equal("Threads 3/8 max 8", Get<Label>(frm, "ThreadCount").Text);
				Assert.Equal(Color.Red.ToArgb(), Get<Label>(frm, "ThreadCount").ForeColor.ToArgb());

				// Reading Handle creates the window's handle, so the call from the worker thread
				// has a window thread to be carried out on.
				IntPtr handle = frm.Handle;
				Thread worker = new Thread(() => frm.MyMarshalToForm("SetR3Stat", "R3 OK later"));
				worker.Start();
				worker.Join();
				// Up to 50 rounds of 20 ms, about one second, pump messages so the action sent
				// from the worker can run here. The loop ends as soon as the label shows the new
				// text.
				for (int i = 0; i < 50 && Get<Label>(frm, "R3status").Text != "R3 OK later"; i++)
				{
					Application.DoEvents();
					Thread.Sleep(20);
				}
				Assert.Equal("R3 OK later", Get<Label>(frm, "R3status").Text);
			}
		}

		// The ExpandDisp button: from the designer's height, two clicks take the window to the middle height, captioned "L".
		[Fact]
		public void ExpandDispStepsThroughTheWindowHeights()
		{
			KeptSettings kept = new KeptSettings(new[] { "WinPos", "VISmainLocation" });
			// With the saved location removed, the window starts from the designer's height and
			// not from a restored size.
			Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos").DeleteValue("VISmainLocation", false);
			try
			{
				using (FrmMain frm = new FrmMain())
				{
					// Shown without Startup, whose console and services the button does not use.
					frm.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), frm, "FrmMain_Load");
					frm.Show();
					Button expand = Get<Button>(frm, "ExpandDisp");
					expand.PerformClick();
					expand.PerformClick();
					// After two clicks the height must fall within the middle band, 360 to 459.
					Assert.InRange(frm.Height, 360, 459);
					Assert.Equal("L", expand.Text);
				}
			}
			finally
			{
				kept.Dispose();
			}
		}

		// J01 and J61: the window starts through Startup on the simulated console, reloads the recent observations,
		// and on closing saves them and its position. J17: it takes back a half-degree temperature calibration.
		[Fact]
		public void StartReloadsRecentDataAndCloseSavesItAndThePosition()
		{
			string readings = Path.GetTempFileName();
			// A single line of readings for the simulated console named in the ConsoleReadings
			// setting.
			File.WriteAllText(readings, "68.2 55 6.0 NW 1200 1012.8 71.0 42 ok 3\n");
			KeptSettings kept = new KeptSettings(new[] { "Options", "ConsoleReadings" }, new[] { "Adjustments", "TempAdjust" }, new[] { "WinPos", "VIStempLocation" });
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Options");
			key.SetValue("ConsoleReadings", readings);
			key.SetValue("USBMode", "4");
			key.SetValue("StartVisible", "True");
			key.SetValue("MaxRecs", "24");
			key.SetValue("DebugLog", "Unchecked");
			key.SetValue("NWScode", "");
			key.Close();
			Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Adjustments", "inBUD", 0, RegistryValueKind.DWord);
			Obsdata.observations.Clear();
			options.unitsImperial = true;
			intdata.outtempa = 68.2f;
			// The dialog sees an outdoor reading of 68.2 and is given 68.7 as the actual value, an
			// offset of 0.5.
			using (AdjustTemp adjust = new AdjustTemp())
			{
				Raise(adjust, "AdjustBaro_Load");
				Get<TextBox>(adjust, "ActualTemp").Text = "68.7";
				Raise(adjust, "DoAdjust_Click");
			}
			// Setting the offset back to zero means the 0.5 asserted after start-up must come from
			// the window loading it back.
			options.tempAdjust = 0;
			// Both observations are 1 hour and 5 minutes old, well inside the MaxRecs limit of 24
			// hours, so both should reload.
			File.WriteAllLines(RecentFile, new[] { ObsAt(DateTime.Now.AddHours(-1), 60.5f).serialize, ObsAt(DateTime.Now.AddMinutes(-5), 61.5f).serialize });
			try
			{
				using (FrmMain frm = new FrmMain())
				{
					GenericHid.FrmMy = frm;
					frm.Show();
					Assert.Contains("2 recent observations loaded", frm.LogMessageBox.Text);
					Assert.Equal(2, Obsdata.observations.Count);
					Assert.True(Get<System.Windows.Forms.Timer>(frm, "timer1").Enabled);
					Assert.Equal(0.5f, options.tempAdjust, 3);

					Obsdata.observations.Add(ObsAt(DateTime.Now, 62.5f));
					intervaldata.intervalsavecount = 1;
					// The close is expected to save this position, and the registry value must
					// begin with "40|30|".
					frm.Location = new Point(40, 30);
					frm.Close();
				}
				Assert.Equal(3, File.ReadAllLines(RecentFile).Length);
				Assert.StartsWith("40|30|", (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\WinPos", "VISmainLocation", ""));
			}
			finally
			{
				File.Delete(RecentFile);
				File.Delete(readings);
				Obsdata.observations.Clear();
				// Start-up loaded the 0.5 offset back, so it is cleared again here.
				options.tempAdjust = 0;
				kept.Dispose();
			}
		}
	}
}
