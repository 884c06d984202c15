/*
 * Drives FrmMain's console code through the Reflect helpers, by member name, while a simulated
 * console answers from a temporary readings file whose path is stored under ConsoleReadings. It
 * also checks the wind, pressure and rain decoders directly with hand-built report bytes. Every
 * test shares static state (options, intdata, RIDdata, Obsdata), the current user's registry and
 * files beside the program. The constructor therefore resets the options the tests rely on, and
 * Dispose removes the readings, CSV and dump files. Reader must run before ReadR1, ReadR2 or the
 * history worker are called, since it writes the readings, clears the stored barometer block and
 * finds the device.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static GenericHid.Tests.Reflect;

namespace GenericHid.Tests
{
	/// <summary>
	/// The console jobs through FrmMain's own code, reading a simulated console fed by a readings
	/// file; the decoders against reports encoded here from the console family's protocol.
	/// </summary>
	[Collection("FrmMain")]
	public class ConsoleTests : IDisposable
	{
		private const string Options = @"HKEY_CURRENT_USER\Software\VIS\VISReader\Options";
		private const string WD = @"HKEY_CURRENT_USER\wdisplayftp.ini\acuritedata";
		private readonly string readings = Path.Combine(Path.GetTempPath(), "readings-" + Guid.NewGuid().ToString("N") + ".txt");
		private readonly KeptSettings kept = new KeptSettings(new[] { "Options", "ConsoleReadings" });
		private FrmMain frm;

		/// <summary>
		/// Text of the named control field on the current form.
		/// </summary>
		private string Text(string control)
		{
			return Get<Control>(frm, control).Text;
		}

		// A reader whose console sends these readings (one line per read cycle).
		private FrmMain Reader(params string[] lines)
		{
			File.WriteAllLines(readings, lines);
			Registry.SetValue(Options, "ConsoleReadings", readings);
			// Deleting BCV makes the first ReadR2 store this console's block afresh, which J03
			// checks.
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Adjustments"))
			{
				k.DeleteValue("BCV", false);
				k.SetValue("CCN", "False");
			}
			frm = new FrmMain();
			Set(frm, "lastnews", DateTime.Now);
			Set(frm, "MyHid", new Hid());
			// The later reads go through the handle found here, so a failed search would fail
			// every test after it.
			Assert.True((bool)Call(frm, "FindTheHid"));
			return frm;
		}

		public ConsoleTests()
		{
			// These static options outlive each test, so each one starts from imperial units,
			// sensor 0 and no calibration offsets.
			options.sensorID = 0;
			options.unitsImperial = true;
			options.tempAdjust = 0;
			options.humAdjust = 0;
			options.baroAdjust = 0;
			intdata.rainlast = -1;
		}

		public void Dispose()
		{
			if (frm != null) frm.Dispose();
			File.Delete(readings);
			kept.Dispose();
			// These are the files FrmMain writes beside the program during the tests.
			foreach (string f in new[] { "weatherdata.csv", "vis18s.csv", "belvono2.dat" }) File.Delete(AppFile(f));
		}

		[Theory]
		[InlineData(0, 0.0)]
		[InlineData(1, 1.8278)]
		[InlineData(37, 31.6286)]
		[InlineData(200, 166.56)]
		public void WindDecodesTheSensorCount(int count, double kph)
		{
			frm = new FrmMain();
			// Count in bits 0-4 of byte 4 and 4-6 of byte 5; parity bits and the low nibble are not speed.
			byte b4 = (byte)(0x80 | count >> 3), b5 = (byte)(0x80 | (count & 7) << 4 | 0x0F);
			// For count 37 the bytes are b4 = 0x80 | 4 = 0x84 and b5 = 0x80 | 5 << 4 | 0x0F =
			// 0xDF.
			Assert.Equal(kph, (float)Call(frm, "windkph", b4, b5), 3);
			Assert.Equal(kph * 0.6213712, (float)Call(frm, "windmph", b4, b5), 3);
			Assert.Equal(kph / 3.6, (float)Call(frm, "windmps", b4, b5), 3);
		}

		[Fact]
		public void PressureDecodesBothSensors()
		{
			frm = new FrmMain();
			options.useCalculatedIndoorTemp = false;
			// Reports of an HP03 console (849.53 hPa, 18.96 C by the data sheet) and a 2032C (1021.19 hPa, 22.15 C).
			byte[] hp03 = { 2, 0, 0, 0x4C, 0xBE, 0x0D, 0xEC, 0x01, 0x52, 0x03, 0x62, 0x7E, 0x38, 0x18, 0xEE, 0x09, 0xC4, 0x08, 0x22, 0x06, 0x07, 0x7B, 0xA4, 0x8A, 0x46 };
			byte[] c2032 = { 2, 0, 0, 0x80, 0, 0, 0, 0, 0, 0x04, 0, 0x10, 0, 0, 0, 0x09, 0x60, 1, 1, 1, 1, 0x8F, 0xC7, 0x4C, 0xD3 };
			// baropa returns pascals: 849.53 hPa is 84953 Pa.
			Assert.Equal(84953.4, (double)Call(frm, "baropa", hp03), 0);
			// intempb is the pressure sensor's temperature in Fahrenheit: 18.96 × 1.8 + 32 =
			// 66.13.
			Assert.Equal(66.13, intdata.intempb, 1);
			Assert.Equal(102118.75, (double)Call(frm, "baropa", c2032), 1);
			Assert.Equal(71.87, intdata.intempb, 1);
		}

		[Fact]
		public void RainCounterDropsItsParityBitAndWraps()
		{
			frm = new FrmMain();
			intdata.rainlast = 16380;
			Set(frm, "RainStartToday", 16300);
			Set(frm, "RainStartMonth", 0);
			Set(frm, "RainStartYear", 0);
			// Counter 5 with bit 7 of byte 6 set for parity: 9 counts since 16380, 89 since the day began.
			Call(frm, "updateRain", 0x80 << 7 | 5);
			// With the parity bit gone the counter reads 5. Wrapping at 16384 gives 16384 − 16380
			// + 5 = 9 new counts, and 16384 − 16300 + 5 = 89 for the day, shown at 0.01 in a
			// count.
			Assert.Equal(5, intdata.rainlast);
			Assert.Equal(9, Get<int>(frm, "obsrain"));
			Assert.Equal("0.89in", Text("RainfallToday"));
		}

		[Fact]
		public void J02_ReadingsShowAsDecodedInImperialAndMetric()
		{
			// By the assertions, the fields are: outdoor °F, humidity, wind, direction, rain
			// counter, hPa, indoor °F and humidity (see J04), battery, and signal.
			Reader("72.5 44 20 ESE 1234 1013.2 70 40 low 2", "70.1 95 0 N 1240 1013.0 70 40 ok 3");
			Call(frm, "ReadR1");
			Call(frm, "ReadR1");
			Call(frm, "ReadR2");
			Assert.Equal("ESE", Text("WindDir").Trim());
			// ESE is the sixth of 16 points, 5 × 22.5 = 112.5 degrees.
			Assert.Equal("112.5", Text("WindDirDeg"));
			Assert.Equal("12.45mph", Text("WindSpeedMPH"));
			Assert.Equal("72.5F", Text("TempF"));
			Assert.Equal("44%", Text("Humidity"));
			Assert.Equal("None", Text("RainfallToday"));
			Assert.Equal(1013.2, intdata.pressure, 1);
			Assert.EndsWith(" inHg", Text("BaroinHg"));
			Assert.Equal("A", Text("Channel"));
			Assert.False(options.batteryok);
			Assert.Equal(2, options.rssi);
			// The units setting is read at each reading, so the next pair of reads shows metric.
			options.unitsImperial = false;
			Call(frm, "ReadR1");
			Call(frm, "ReadR1");
			Assert.Equal("N", Text("WindDir").Trim());
			Assert.Equal("0.00kph", Text("WindSpeedMPH"));
			// The rain counter rose from 1234 to 1240: 6 × 0.01 in = 0.06 in, about 1.5 mm.
			Assert.Equal("1.5mm", Text("RainfallToday"));
			// 70.1 °F is (70.1 − 32) / 1.8 = 21.2 °C.
			Assert.Equal("21.2C", Text("TempF"));
			Assert.Equal("95%", Text("Humidity"));
			Assert.True(options.batteryok);
			Assert.True(Get<bool>(frm, "fulldataset"));
		}

		[Fact]
		public void J03_BarometerIsReadAndItsCalibrationChecked()
		{
			Reader("50 50 0 N 0 1001.5 68 40 ok 3");
			Call(frm, "ReadR2");
			Assert.Equal(1001.5, intdata.pressure, 1);
			// For 1001.5 hPa: 1001.5 × 29.52998016 = 29574.3, rounded to 29574, then divided by
			// 1000 gives 29.574 inHg.
			Assert.Equal(Math.Round(intdata.pressure * 29.52998016) / 1000, double.Parse(Text("BaroinHg").Split(' ')[0]), 3);
			byte[] bcv = (byte[])Registry.GetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Adjustments", "BCV", null);
			Assert.Equal(0x74, bcv[0]);
			// A stored block from another console: the first mismatch decodes with the stored block.
			bcv[0] = 0x70;
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Adjustments", "BCV", bcv, RegistryValueKind.Binary);
			Call(frm, "ReadR2");
			// A mismatch between the stored and the read block shows on R2CAL in DarkGoldenrod.
			Assert.Equal(Color.DarkGoldenrod, Get<Control>(frm, "R2CAL").BackColor);
			Assert.True(Get<bool>(frm, "bcalmismatch"));
		}

		private static string AppFile(string name)
		{
			return Application.StartupPath + "\\" + name;
		}

		// Keeps TickTasks to the reader's own work: no window, licence, update or midnight tasks.
		private void Quiet()
		{
			Set(frm, "min1st", false);
			Set(frm, "validating", true);
			Set(frm, "checkLicenseAt", DateTime.MaxValue);
			Set(frm, "checkforupdateat", DateTime.MaxValue);
			options.midnightprocday = DateTime.Now.Day;
		}

		private void Tick()
		{
			Quiet();
			Call(frm, "TickTasks");
		}

		// Application.Exit posts a quit to the calling thread, so exits happen on a thread of their own.
		private static void OwnThread(Action a)
		{
			Exception e = null;
			System.Threading.Thread t = new System.Threading.Thread(() =>
			{
				try
				{
					a();
				}
				catch (Exception x)
				{
					e = x;
				}
			});
			// WinForms windows and message boxes are meant to run on an STA thread.
			t.SetApartmentState(System.Threading.ApartmentState.STA);
			t.Start();
			t.Join();
			// The thread's exception is rethrown here, so the test fails with its message and
			// keeps it as the inner exception.
			if (e != null) throw new Exception(e.Message, e);
		}

		private static int Records()
		{
			// Number of stored history records; "0" when the value is missing.
			return int.Parse((string)Registry.GetValue(WD + @"\RID4records", "count", "0"));
		}

		private static string LastLine(string file)
		{
			string[] l = File.ReadAllLines(AppFile(file));
			return l[l.Length - 1];
		}

		[Fact]
		public void J04_HistoryIsReadInUsbMode3()
		{
			Reader("60 50 5 S 10 1010 71.5 45 ok 3");
			Set(frm, "usbmode", 3);
			options.useCalculatedIndoorTemp = false;
			intdata.intempf = 0;
			intdata.inhumidity = 0;
			int before = Records();
			// The worker's handler is called directly on the test thread, so the history read has
			// finished when it returns.
			Call(frm, "BGReadR3_DoWork", null, null);
			Assert.True(Get<bool>(frm, "R3good"));
			Assert.True(RIDdata.RID5valid);
			Assert.Equal(before + 1, Records());
			Assert.Equal("71.5F", Text("IndoorT"));
			Assert.Equal("45%", Text("IndoorH"));
		}

		[Fact]
		public void J05_Usb4BuildsTwelveMinuteRecordsIntoWeatherdataCsv()
		{
			Reader("60 50 5 S 100 1010 71.5 45 ok 3", "60 50 5 S 112 1010 71.5 45 ok 3");
			options.csvformat = 0;
			Call(frm, "ReadR1");
			Call(frm, "ReadR1");
			Call(frm, "ReadR2");
			Call(frm, "ReadR1");
			Set(frm, "curobs", new Obs(DateTime.UtcNow.ToBinary(), intdata.outtempf, intdata.humidity, 71.5f, 45, intdata.winddir, intdata.wspeed, 0, intdata.pressure));
			// With DumpAt one above the current count, the record buildRID4 adds reaches it. The
			// records are then written to the CSV and the count goes back to 0.
			Registry.SetValue(WD + @"\RID4records", "DumpAt", (Records() + 1).ToString());
			Call(frm, "buildRID4");
			Assert.Equal(0, Records());
			string[] csv = LastLine("weatherdata.csv").Split(',');
			Assert.Equal("71.50", csv[2]);
			Assert.Equal("60.00", csv[3]);
			// Direction S is written as 180.0 degrees, and the rain is 112 − 100 = 12 counts, or
			// 0.12 in.
			Assert.Equal("180.0", csv[10]);
			Assert.Equal("0.12", csv[14]);
		}

		[Fact]
		public void J06_ConsoleClockTwoMinutesFastIsOk()
		{
			Reader("60 50 5 S 10 1010 71.5 45 ok 3");
			Set(frm, "usbmode", 3);
			Call(frm, "DoClockSync_DoWork", null, null);
			// The second sync runs with the last stored clock time a minute earlier. The completed
			// handler then reports the console as OK and fast.
			options.clockTimeLast = options.clockTimeLast.AddMinutes(-1);
			Call(frm, "DoClockSync_DoWork", null, null);
			Call(frm, "DoClockSync_RunWorkerCompleted", null, null);
			Assert.StartsWith("OK about 0", Text("ConsoleTime"));
			Assert.EndsWith(" fast", Text("ConsoleTime"));
		}

		[Fact]
		public void J07_ReadFailureResyncsOnceTheConsoleIsBack()
		{
			Reader("60 50 5 S 10 1010 71.5 45 ok 3");
			Call(frm, "ReadR1");
			// With the file gone the next read fails as a lost console would: one error, an
			// invalid handle and an R1 RT status. Once the file is back, a single read reopens the
			// handle and clears the count.
			File.Delete(readings);
			Call(frm, "ReadR1");
			Assert.Equal(1, Get<int>(frm, "errorcount"));
			Assert.True(Get<Microsoft.Win32.SafeHandles.SafeFileHandle>(frm, "hidHandle").IsInvalid);
			Assert.StartsWith("R1 RT", Text("R1status"));
			File.WriteAllText(readings, "60 50 5 S 10 1010 71.5 45 ok 3");
			Call(frm, "ReadR1");
			Assert.Equal(0, Get<int>(frm, "errorcount"));
			Assert.False(Get<Microsoft.Win32.SafeHandles.SafeFileHandle>(frm, "hidHandle").IsInvalid);
		}

		[Fact]
		public void J07_HistoryReadFailureResyncsWithoutWaitingForItself()
		{
			Reader("60 50 5 S 10 1010 71.5 45 ok 3");
			Set(frm, "usbmode", 3);
			File.Delete(readings);
			System.ComponentModel.BackgroundWorker r3 = Get<System.ComponentModel.BackgroundWorker>(frm, "BGReadR3");
			// The worker runs asynchronously here. The loop pumps messages for up to 100 × 100 ms
			// so its completion can come back to this thread.
			r3.RunWorkerAsync();
			for (int i = 0; i < 100 && r3.IsBusy; i++)
			{
				System.Threading.Thread.Sleep(100);
				Application.DoEvents();
			}
			Assert.False(r3.IsBusy);
			Assert.Equal(1, Get<int>(frm, "histerrorcount"));
		}

		[Fact]
		public void J17_CalibrationOffsetsAreApplied()
		{
			Reader("50.0 50 0 N 0 1000.0 68 40 ok 3");
			options.tempAdjust = 1.5f;
			options.humAdjust = -4;
			options.baroAdjust = 250;
			Call(frm, "ReadR1");
			Call(frm, "ReadR1");
			Call(frm, "ReadR2");
			// The raw fields keep the console's values; only the shown and derived ones carry the
			// offsets: 50 + 1.5 = 51.5 F and 50 − 4 = 46 %.
			Assert.Equal(50f, intdata.outtempa);
			Assert.Equal("51.5F", Text("TempF"));
			Assert.Equal(50u, intdata.humiditya);
			Assert.Equal("46%", Text("Humidity"));
			Assert.Equal(1000.0, intdata.pressurea / 100, 1);
			// pressurea is in pascals (100000 / 100 = 1000 hPa), and baroAdjust 250 adds 2.5 hPa.
			Assert.Equal(1002.5, intdata.pressure, 1);
		}

		[Fact]
		public void J17_AdjustedRainTotalShowsAtTheNextReading()
		{
			frm = new FrmMain();
			intdata.rainlast = 1207;
			Set(frm, "RainStartToday", 1200);
			Set(frm, "RainStartMonth", 0);
			Set(frm, "RainStartYear", 0);
			using (new KeptSettings(new[] { "Limits", "RainStartToday" }, new[] { "Limits", "RainStartMonth" }, new[] { "Limits", "RainStartYear" }, new[] { "WinPos", "VISRaincfgLocation" }))
			using (Timer user = new Timer { Interval = 100 })
			{
				// The user types 0.29 in for today and closes the dialog.
				user.Tick += delegate
				{
					foreach (Form open in Application.OpenForms)
					{
						if (open is AdjustRain)
						{
							Get<TextBox>(open, "Today").Text = "0.29";
							open.Close();
							break;
						}
					}
				};
				user.Start();
				// Raise returns only once the dialog closes, so the timer, ticking inside the
				// dialog's message loop, plays the user.
				Raise(frm, "RainfallToday_Click");
			}
			// The counter equals rainlast, so no new rain arrives and the total comes only from
			// the adjusted start of the day.
			Call(frm, "updateRain", 1207);
			Assert.Equal("0.29in", Text("RainfallToday"));
		}

		[Fact]
		public void J23_LicensedCsvGetsEachEighteenSecondObservation()
		{
			Reader("60 50 5 S 100 1010 71.5 45 ok 3", "60 50 5 S 112 1010 71.5 45 ok 3");
			Call(frm, "ReadR1");
			Call(frm, "ReadR1");
			Call(frm, "ReadR2");
			Quiet();
			options.license18S = true;
			options.license18Sexpires = DateTime.Now.AddDays(30);
			options.csv18sEnabled = true;
			try
			{
				int obs = Obsdata.observations.Count;
				Set(frm, "windcounter", 17);
				// One timer tick adds one observation and one vis18s.csv row; csv[10] holds the 12
				// rain counts as 0.12.
				Raise(frm, "timer1_Tick");
				Assert.Equal(obs + 1, Obsdata.observations.Count);
				string[] csv = LastLine("vis18s.csv").Split(',');
				Assert.Equal("60.0", csv[1]);
				Assert.Equal("0.12", csv[10]);
			}
			finally
			{
				// The licence options are static, so they are cleared even when an assertion
				// fails.
				options.license18S = false;
				options.csv18sEnabled = false;
			}
		}

		[Fact]
		public void J25_ConsoleRecordsGoToWeatherdataCsvInMetric()
		{
			Reader("60 50 5 S 10 1010 71.5 45 ok 3");
			Set(frm, "usbmode", 3);
			options.csvformat = 1;
			options.unitsImperial = false;
			// With DumpAt at 1, the single record the history read stores triggers the dump in the
			// completed handler.
			Registry.SetValue(WD + @"\RID4records", "DumpAt", "1");
			Call(frm, "BGReadR3_DoWork", null, null);
			Call(frm, "BGReadR3_RunWorkerCompleted", null, null);
			Assert.Equal(0, Records());
			string[] csv = LastLine("weatherdata.csv").Split(',');
			// 71.5 °F is (71.5 − 32) / 1.8 = 21.94 °C, and the pressure is written in hPa.
			Assert.Equal("21.94", csv[2]);
			Assert.Equal("1010.00", csv[9]);
			Assert.Equal("0.00", csv[14]);
		}

		[Fact]
		public void J28_RawReportsArePublishedForWeatherDisplay()
		{
			Reader("60 50 5 S 10 1010 71.5 45 ok 3");
			Call(frm, "ReadR1");
			Call(frm, "ReadR1");
			Call(frm, "ReadR2");
			Call(frm, "ReadR1");
			string raw = Text("RAW1display");
			Call(frm, "ReadR1");
			Call(frm, "ReadR2");
			Assert.Equal(raw, Registry.GetValue(WD, "data1", null));
			// data3 is written as space-separated hex bytes of the raw report.
			Assert.StartsWith("02 00 00 74 D4 ", (string)Registry.GetValue(WD, "data3", null));
		}

		[Fact]
		public void J78_FirstRunMovesTheOldBarometerOffset()
		{
			Reader("50 50 0 N 0 1000.0 68 40 ok 3");
			frm.Dispose();
			const string Adj = @"HKEY_CURRENT_USER\Software\VIS\VISReader\Adjustments";
			// The old setting holds 15 in inBUD and 0 in BaroAdjust. The migration turns it into
			// 150, which adds 1.5 hPa to the 1000.0 read.
			Registry.SetValue(Adj, "BaroAdjust", 0, RegistryValueKind.DWord);
			Registry.SetValue(Adj, "inBUD", 15, RegistryValueKind.DWord);
			Registry.SetValue(Options, "USBMode", "4");
			System.Net.IWebProxy proxy = System.Net.WebRequest.DefaultWebProxy;
			// Web requests made while the form loads go to a local port rather than out to the
			// network.
			System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://127.0.0.1:9");
			try
			{
				OwnThread(() =>
				{
					frm = new FrmMain();
					Set(frm, "lastnews", DateTime.Now);
					// Answers the verification message box the migration shows.
					Timer ok = new Timer { Interval = 200 };
					ok.Tick += (o, e) =>
					{
						foreach (Form f in Application.OpenForms) if (f.GetType().Name == "MessageBoxForm") { f.Close(); return; }
					};
					ok.Start();
					// Loading runs the migration, which shows a message box; the timer above
					// closes it.
					Raise(frm, "FrmMain_Load");
					ok.Dispose();
					Call(frm, "ReadR1");
					Call(frm, "ReadR2");
				});
				Assert.Equal(150, options.baroAdjust);
				Assert.Equal(150, Registry.GetValue(Adj, "BaroAdjust", 0));
				Assert.Equal(1001.5, intdata.pressure, 1);
			}
			finally
			{
				System.Net.WebRequest.DefaultWebProxy = proxy;
				Registry.SetValue(Adj, "BaroAdjust", 0, RegistryValueKind.DWord);
				Registry.SetValue(Adj, "inBUD", 0, RegistryValueKind.DWord);
			}
		}

		[Fact]
		public void J79_ExitFlagFileStopsTheReader()
		{
			OwnThread(() =>
			{
				Reader("50 50 0 N 0 1000.0 68 40 ok 3");
				File.WriteAllText(AppFile("exitbelvono.txt"), "");
				Tick();
			});
			// A single tick removes the flag file and closes the device handle.
			Assert.False(File.Exists(AppFile("exitbelvono.txt")));
			Assert.True(Get<Microsoft.Win32.SafeHandles.SafeFileHandle>(frm, "hidHandle").IsInvalid);
		}

		[Fact]
		public void J80_DumpRequestWritesWeatherdataCsv()
		{
			Reader("60 50 5 S 10 1010 71.5 45 ok 3");
			Set(frm, "usbmode", 3);
			// 120 keeps the one record below the dump threshold, so only the DoDump flag can cause
			// the dump.
			Registry.SetValue(WD + @"\RID4records", "DumpAt", "120");
			Call(frm, "BGReadR3_DoWork", null, null);
			// Under Mono the key with a trailing backslash is a separate handle: set it as the reader reads it.
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\")) k.SetValue("DoDump", "True");
			Tick();
			Assert.Equal(0, Records());
			Assert.Equal("71.50", LastLine("weatherdata.csv").Split(',')[2]);
		}

		[Fact]
		public void J81_DataDumpFlagSavesTheRawHistory()
		{
			Reader("60 50 5 S 10 1010 71.5 45 ok 3");
			File.WriteAllText(AppFile("datadump.txt"), "");
			Call(frm, "BGReadR3_DoWork", null, null);
			// The raw history is saved as hex bytes.
			Assert.StartsWith("03 AA 55 01 ", File.ReadAllText(AppFile("belvono2.dat")));
			Tick();
			Assert.False(File.Exists(AppFile("datadump.txt")));
		}

		[Fact]
		public void J82_DebugFlagFileStartsTheDebugLog()
		{
			Reader("60 50 5 S 10 1010 71.5 45 ok 3");
			File.WriteAllText(AppFile("visdebug.txt"), "");
			try
			{
				Tick();
			}
			finally
			{
				// Removed even on failure so the flag cannot start debug logging in a later test.
				File.Delete(AppFile("visdebug.txt"));
			}
			Assert.True(Get<bool>(frm, "debugRunning"));
			Assert.Contains("DEBUG LOGGING ENABLED", Text("LogMessageBox"));
			Assert.Contains("VIS Reader V3.5.0 running from", File.ReadAllText(AppFile("acu35log.txt")));
		}

		[Fact]
		public void J83_Usb1ExitsOnceTheDumpIsSaved()
		{
			// The registry mode is set to 1 for the form's own reads and set back to 4 in the
			// finally block.
			Registry.SetValue(Options, "USBmode", "1");
			try
			{
				OwnThread(() =>
				{
					Reader("60 50 5 S 10 1010 71.5 45 ok 3");
					Set(frm, "usbmode", 1);
					Call(frm, "BGReadR3_DoWork", null, null);
					Tick();
				});
			}
			finally
			{
				Registry.SetValue(Options, "USBmode", "4");
			}
			// The dump file is written before the exit closes the device handle.
			Assert.True(File.Exists(AppFile("belvono2.dat")));
			Assert.True(Get<Microsoft.Win32.SafeHandles.SafeFileHandle>(frm, "hidHandle").IsInvalid);
		}
	}
}
