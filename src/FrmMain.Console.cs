using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace GenericHid
{
	/// <summary>
	/// Finding and closing the console, and decoding the readings of its reports.
	/// </summary>
	public partial class FrmMain : Form
	{
		private Hid MyHid;
		private DeviceManagement MyDeviceManagement = new DeviceManagement();
		private SafeFileHandle hidHandle = new SafeFileHandle(IntPtr.Zero, false);
		private IntPtr deviceNotificationHandle = IntPtr.Zero;

		// Rain counts (hundredths of an inch) since the last observation, and since the last
		// 12-minute record, whose counter buildRID4 keeps in rainlast.
		private int obsrain;
		private int rain12;
		private int rainlast = -1;
		// Minutes of rain behind the rain rate on the main window.
		private int rainRateSelect = 10;
		private bool signalLost;
		// Three characters and the compass angle for each 4-bit direction code of report 1.
		private string dirs = "NW WSWWNW W NNWSW  N SSWENESE  E ESENE SSENNE S ";
		private float[] wdirdeg = { 315f, 247.5f, 292.5f, 270f, 337.5f, 225f, 0f, 202.5f, 67.5f, 135f, 90f, 112.5f, 45f, 157.5f, 22.5f, 180f };

		/// <summary>
		/// Finds and opens the console through the HID layer; false when none is plugged in.
		/// </summary>
		private bool FindTheHid()
		{
			SafeFileHandle handle = MyDeviceManagement.FindConsole();
			if (handle == null) return false;
			hidHandle = handle;
			return true;
		}

		private void CloseCommunications()
		{
			// A disposed handle still reads as valid, so an invalid one takes its place.
			hidHandle.Dispose();
			hidHandle = new SafeFileHandle(IntPtr.Zero, false);
		}

		/// <summary>
		/// Wind speed: an 8-bit count, 5 bits in byte 4 and 3 in byte 5 (bit 7 of each is parity).
		/// 0 is calm; otherwise km/h = 0.8278 × count + 1.
		/// </summary>
		private float windkph(byte b4, byte b5)
		{
			int n = ((b4 & 0x1F) << 3) | ((b5 & 0x70) >> 4);
			return n == 0 ? 0f : (float)(0.8278 * n + 1.0);
		}

		private float windmph(byte b4, byte b5)
		{
			return (float)(windkph(b4, b5) * 0.6213712);
		}

		private float windmps(byte b4, byte b5)
		{
			return windkph(b4, b5) / 3.6f;
		}

		/// <summary>
		/// Station pressure in Pa from report 2. An HP03 sensor sends C1..C7 (bytes 3..16, high byte
		/// first) and A, B, C, D (17..20), then the raw temperature D2 (21..22) and pressure D1
		/// (23..24), compensated as its data sheet gives, in 0.1 hPa and 0.1 °C. A 2032C console
		/// (C2 and C3 zero) sends linear counts instead: hPa = D1 / 16 - 208, °C = 25 + D2 / 20 with
		/// D2 a signed 12-bit value. The sensor temperature goes to intdata.intempb (°F), and is the
		/// indoor temperature when CalcIndoor is set.
		/// </summary>
		private double baropa(byte[] report)
		{
			int[] c = new int[8];
			for (int i = 1; i < 8; i++) c[i] = report[2 * i + 1] << 8 | report[2 * i + 2];
			double d2 = report[21] << 8 | report[22], d1 = report[23] << 8 | report[24], p, t;
			if (c[2] == 0 && c[3] == 0)
			{
				d2 = ((report[21] & 0x0F) << 8 | report[22]) - ((report[21] & 0x08) != 0 ? 4096 : 0);
				p = (d1 / 16 - 208) * 10;
				t = 250 + d2 / 2;
			}
			else
			{
				double x = d2 - c[5];
				double dut = x - (x / 128) * (x / 128) * (x >= 0 ? report[17] : report[18]) / Math.Pow(2, report[19]);
				double off = (c[2] + (c[4] - 1024) * dut / 16384) * 4;
				double sens = c[1] + c[3] * dut / 1024;
				p = (sens * (d1 - 7168) / 16384 - off) * 10 / 32 + c[7];
				t = 250 + dut * c[6] / 65536 - dut / Math.Pow(2, report[20]);
			}
			intdata.intempb = (float)(t / 10 * 1.8 + 32);
			if (options.useCalculatedIndoorTemp)
			{
				intdata.intempf = intdata.intempb;
				intdata.intempc = (float)(t / 10);
				MyMarshalToForm("SetINtmpF", options.unitsImperial ? intdata.intempf.ToString("0.0") + "F" : intdata.intempc.ToString("F1") + "C");
			}
			return p * 10;
		}

		/// <summary>
		/// The rain counter counts hundredths of an inch in 14 bits (bit 7 of byte 6 is parity)
		/// and wraps at featureMW. Totals run from the day, month and year start counts, which the
		/// first reading sets when there are none yet.
		/// </summary>
		private void updateRain(int counter)
		{
			counter %= featureMW;
			if (intdata.rainlast >= 0) obsrain += (counter - intdata.rainlast + featureMW) % featureMW;
			if (rainlast < 0) rainlast = counter;
			rain12 = (counter - rainlast + featureMW) % featureMW;
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Limits"))
			{
				if (RainStartToday < 0) key.SetValue("RainStartToday", RainStartToday = counter, RegistryValueKind.DWord);
				if (RainStartMonth < 0) key.SetValue("RainStartMonth", RainStartMonth = counter, RegistryValueKind.DWord);
				if (RainStartYear < 0) key.SetValue("RainStartYear", RainStartYear = counter, RegistryValueKind.DWord);
				if (counter != intdata.rainlast) key.SetValue("RainLast", counter, RegistryValueKind.DWord);
			}
			intdata.rainlast = counter;
			intdata.rainToday = ((counter - RainStartToday + featureMW) % featureMW) / 100f;
			RainfallToday.Text = intdata.rainToday == 0 ? "None" : options.unitsImperial ? intdata.rainToday.ToString("F2") + "in" : options.Unit.ItoM(intdata.rainToday).ToString("F1") + "mm";
		}

		private void updateHumid(int humidity)
		{
			intdata.humiditya = (uint)humidity;
			intdata.humidity = (uint)Math.Max(1, Math.Min(100, humidity + options.humAdjust));
			Humidity.Text = intdata.humidity.ToString() + "%";
		}

		/// <summary>
		/// Bit 6 of byte 3 is set while the sensor's battery is good.
		/// </summary>
		private void updateBatt(byte b)
		{
			bool ok = (b & 0x40) != 0;
			if (ok != options.batteryok && options.logLevel > 0) LogMessageBox.Text += DateTime.Now.ToString() + " Sensor battery " + (ok ? "OK" : "low") + "\r\n";
			options.batteryok = ok;
		}

		/// <summary>
		/// The top two bits of byte 1: 11 is channel A, 10 B, 00 C.
		/// </summary>
		private void updateChannel(byte b)
		{
			Channel.Text = "CEBA".Substring(b >> 6, 1);
		}

		/// <summary>
		/// Signal 0 to 4; 0 means the console hears no sensor. Losing and regaining the sensor are
		/// logged, and mailed when the LOS/AOS option is set.
		/// </summary>
		private void updateRFsignal(int rssi)
		{
			options.rssi = rssi;
			if ((rssi == 0) == signalLost) return;
			signalLost = rssi == 0;
			string text = signalLost ? "Sensor signal lost" : "Sensor signal regained";
			LogMessageBox.Text += DateTime.Now.ToString() + " " + text + "\r\n";
			try
			{
				if (options.rfnotify) notify(text, text + " at " + DateTime.Now.ToString());
			}
			catch (Exception ex)
			{
				Logging.exceptionLog("RFNOTIFY", ex);
			}
		}

		/// <summary>
		/// Trends over the last hour of observations: temperature (1 and 3 F), humidity (2 and 5 %)
		/// and pressure (0.5 and 1.5 hPa) give steady, slowly or fast, rising or falling.
		/// </summary>
		private void updateTrends()
		{
			int n = Obsdata.observations.Count;
			if (n == 0) return;
			Obs now = Obsdata.observations[n - 1], then = now;
			for (int i = n - 1; i >= 0 && now.Time - Obsdata.observations[i].Time <= TimeSpan.FromHours(1); i--) then = Obsdata.observations[i];
			intdata.tempTrend = Trend(now.TempF - then.TempF, 1, 3);
			intdata.humtrend = Trend((int)now.Hum - (int)then.Hum, 2, 5);
			intdata.baroTrend = Trend(now.BarohPa - then.BarohPa, 0.5, 1.5);
			ShowTrend(TempTrend, intdata.tempTrend);
			ShowTrend(HumTrend, intdata.humtrend);
			ShowTrend(BaroTrend, intdata.baroTrend);
		}

		private static int Trend(double change, double slow, double fast)
		{
			if (Math.Abs(change) < slow) return intdata.steady;
			if (change > 0) return change < fast ? intdata.risingslowly : intdata.rising;
			return -change < fast ? intdata.fallingslowly : intdata.falling;
		}

		// Each Properties.Resources getter decodes a new bitmap, so the five are loaded once, when first shown.
		private static Bitmap[] trendArt;

		private static void ShowTrend(PictureBox box, int trend)
		{
			if (trendArt == null)
			{
				trendArt = new Bitmap[] { Properties.Resources.falling, Properties.Resources.fallingslowly, Properties.Resources.steady, Properties.Resources.risingslowly, Properties.Resources.rising };
			}
			box.Image = trendArt[trend - intdata.falling];
			box.Visible = true;
		}

		/// <summary>
		/// Rain rate in inches per hour from the observations of the last given minutes.
		/// </summary>
		private float calcRainRate(int minutes)
		{
			int counts = 0;
			for (int i = Obsdata.observations.Count - 1; i >= 0 && DateTime.Now - Obsdata.observations[i].Time <= TimeSpan.FromMinutes(minutes); i--) counts += Obsdata.observations[i].RainIn;
			return counts / 100f * 60 / minutes;
		}

		private string TrendText(int trend)
		{
			if (trend == intdata.rising) return "Rising";
			if (trend == intdata.risingslowly) return "Rising slowly";
			if (trend == intdata.fallingslowly) return "Falling slowly";
			if (trend == intdata.falling) return "Falling";
			return "Steady";
		}
	}
}
