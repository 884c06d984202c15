using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Win32.SafeHandles;

namespace GenericHid
{
	/// <summary>
	/// Stands in for the USB weather console (a 5-in-1 outdoor sensor, an HP03 barometer and a
	/// 12-minute history memory). It answers input reports 1, 2 and 3 and output report 01 FF with
	/// the byte layouts the reader decodes, built from readings in a plain text file (see
	/// readings.txt). Each line is one read cycle: outdoor °F, outdoor humidity %, wind km/h, wind
	/// direction (N, NNE, ... NNW), rain counter (hundredths of an inch), pressure hPa, indoor °F,
	/// indoor humidity %, battery (ok or low) and signal (0 to 4). Blank lines, lines starting with
	/// # and lines that do not parse are skipped. A missing file, or one without readings, is an
	/// unplugged console. Like the device, it keeps its place, history memory and rain counter
	/// across close and reopen; it reads the file again when the file changes.
	/// </summary>
	internal sealed class SimConsole
	{
		// Sensor 2748 on channel A (channel in the top two bits of report-1 byte 1).
		private const int SensorId = 0x0ABC;
		private const int ChannelA = 0xC0;
		// HP03 calibration C1..C7, A, B, C, D.
		private static readonly int[] Cal = { 29908, 3724, 312, 441, 9191, 3990, 2500, 1, 4, 4, 9 };
		// Direction names in the order of the sensor's 4-bit codes.
		private static readonly string[] Points = { "NW", "WSW", "WNW", "W", "NNW", "SW", "N", "SSW", "ENE", "SE", "E", "ESE", "NE", "SSE", "NNE", "S" };
		// The console clock is set two minutes fast, inside the 20 s to 2:15 the reader asks for.
		private static readonly TimeSpan ClockFast = TimeSpan.FromMinutes(2);
		private static readonly List<SimConsole> consoles = new List<SimConsole>();

		private readonly string path;
		private DateTime loaded;
		private readonly List<double[]> lines = new List<double[]>();
		private double[] cur;
		private int messages;
		// History records not yet downloaded, newest first.
		private readonly List<byte[]> history = new List<byte[]>();
		private DateTime lastRecord;
		private DateTime nextRecord;
		private int rainAtRecord = -1;
		private double windMax;
		private double windSum;
		private int windCount;
		private byte[] dump;
		private int dumpPos;

		private SimConsole(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// Opens the console fed by the file; null when it is unplugged.
		/// </summary>
		internal static SafeFileHandle Open(string file)
		{
			lock (consoles)
			{
				string full = Path.GetFullPath(file);
				int i = consoles.FindIndex(c => c.path == full);
				if (i < 0)
				{
					consoles.Add(new SimConsole(full));
					i = consoles.Count - 1;
				}
				lock (consoles[i])
				{
					if (!consoles[i].Refresh()) return null;
				}
				return new SafeFileHandle((IntPtr)(i + 1), false);
			}
		}

		internal static SimConsole Find(SafeFileHandle handle)
		{
			if (handle == null || handle.IsInvalid || handle.IsClosed) return null;
			lock (consoles)
			{
				int i = (int)handle.DangerousGetHandle() - 1;
				return i >= 0 && i < consoles.Count ? consoles[i] : null;
			}
		}

		internal bool GetInputReport(byte[] buf)
		{
			lock (this)
			{
				if (buf == null || !Refresh()) return false;
				Log();
				if (buf[0] == 1 && buf.Length >= 10)
				{
					Report1(buf);
					return true;
				}
				if (buf[0] == 2 && buf.Length >= 25)
				{
					Report2(buf);
					return true;
				}
				if (buf[0] != 3 || buf.Length < 33 || dump == null || dumpPos >= dump.Length) return false;
				Array.Copy(dump, dumpPos, buf, 1, 32);
				dumpPos += 32;
				return true;
			}
		}

		/// <summary>
		/// Output report 01 FF: prepares the memory dump that report 3 then reads 32 bytes at a time.
		/// Records 1 and 2 (daily and all-time extremes) are blank; 3 dates the newest history
		/// record, 4 holds the records not yet downloaded, 5 is the console clock, 6 ends the dump.
		/// </summary>
		internal bool SetOutputReport(byte[] buf)
		{
			lock (this)
			{
				if (buf == null || buf.Length < 2 || buf[0] != 1 || buf[1] != 0xFF || !Refresh()) return false;
				Log();
				List<byte> m = new List<byte>();
				Block(m, 1, new byte[256], 32);
				Block(m, 2, new byte[256], 32);
				Block(m, 3, Stamp(history.Count, lastRecord, -1), 1);
				List<byte> recs = new List<byte>();
				foreach (byte[] r in history) recs.AddRange(r);
				Block(m, 4, recs.ToArray(), history.Count);
				Block(m, 5, Stamp(0, DateTime.Now + ClockFast, 0xFF), 1);
				Block(m, 6, new byte[0], 4);
				history.Clear();
				dump = m.ToArray();
				dumpPos = 0;
				return true;
			}
		}

		private bool Refresh()
		{
			try
			{
				if (!File.Exists(path)) return false;
				DateTime t = File.GetLastWriteTimeUtc(path);
				if (t != loaded)
				{
					loaded = t;
					lines.Clear();
					foreach (string l in File.ReadAllLines(path))
					{
						double[] r = Parse(l.Trim());
						if (r != null) lines.Add(r);
					}
				}
			}
			catch (IOException)
			{
				return false;
			}
			return lines.Count > 0;
		}

		private static double[] Parse(string line)
		{
			string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (f.Length != 10 || f[0].StartsWith("#")) return null;
			double[] r = new double[10];
			for (int i = 0; i < 10; i++)
			{
				if (i == 3) r[i] = Array.IndexOf(Points, f[i].ToUpperInvariant());
				else if (i == 8) r[i] = f[i].ToLowerInvariant() == "ok" ? 1 : f[i].ToLowerInvariant() == "low" ? 0 : -1;
				else if (!double.TryParse(f[i], NumberStyles.Float, CultureInfo.InvariantCulture, out r[i])) return null;
			}
			return r[3] < 0 || r[8] < 0 ? null : r;
		}

		/// <summary>
		/// Writes a history record every 12 minutes of the console clock; the first when first read.
		/// </summary>
		private void Log()
		{
			DateTime now = DateTime.Now + ClockFast;
			if (nextRecord == DateTime.MinValue) nextRecord = now;
			while (now >= nextRecord)
			{
				lastRecord = nextRecord;
				history.Insert(0, Record(nextRecord));
				nextRecord = new DateTime(lastRecord.Year, lastRecord.Month, lastRecord.Day, lastRecord.Hour, lastRecord.Minute / 12 * 12, 0).AddMinutes(12);
			}
		}

		/// <summary>
		/// Report 1: a wind, direction and rain message, then a wind, temperature and humidity
		/// message, from the same line; the line after that comes with the next pair. The last line
		/// is repeated. Bit 7 of bytes 3 to 7 makes each byte's parity even.
		/// </summary>
		private void Report1(byte[] buf)
		{
			cur = lines[Math.Min(messages / 2, lines.Count - 1)];
			bool wind = messages++ % 2 == 0;
			int n = Count(cur[2]);
			windMax = Math.Max(windMax, Kph(n));
			windSum += Kph(n);
			windCount++;
			buf[1] = (byte)(ChannelA | SensorId >> 8);
			buf[2] = SensorId & 0xFF;
			buf[3] = (byte)((cur[8] > 0 ? 0x40 : 0) | (wind ? 0x31 : 0x38));
			buf[4] = (byte)(n >> 3);
			if (wind)
			{
				int rain = (int)cur[4] & 0x3FFF;
				buf[5] = (byte)((n & 7) << 4 | (int)cur[3]);
				buf[6] = (byte)(rain >> 7);
				buf[7] = (byte)(rain & 0x7F);
			}
			else
			{
				int t = Math.Max(0, Math.Min(2047, (int)Math.Round(cur[0] * 10) + 400));
				buf[5] = (byte)((n & 7) << 4 | t >> 7);
				buf[6] = (byte)(t & 0x7F);
				buf[7] = (byte)Math.Max(0, Math.Min(127, (int)cur[1]));
			}
			for (int i = 3; i < 8; i++)
			{
				int bits = 0;
				for (int b = buf[i]; b != 0; b >>= 1) bits += b & 1;
				if (bits % 2 == 1) buf[i] |= 0x80;
			}
			buf[8] = (byte)cur[9];
			buf[9] = 0;
		}

		/// <summary>
		/// Report 2: the HP03 calibration, then the raw temperature (D2) and pressure (D1) counts
		/// whose compensated values come closest to the indoor temperature and the pressure.
		/// </summary>
		private void Report2(byte[] buf)
		{
			double[] r = cur ?? lines[0];
			buf[1] = 0;
			buf[2] = 0;
			for (int i = 0; i < 7; i++)
			{
				buf[3 + 2 * i] = (byte)(Cal[i] >> 8);
				buf[4 + 2 * i] = (byte)Cal[i];
			}
			for (int i = 0; i < 4; i++) buf[17 + i] = (byte)Cal[7 + i];
			int d2 = Nearest(v => Hp03(0, v)[1], (r[6] - 32) / 1.8 * 10);
			int d1 = Nearest(v => Hp03(v, d2)[0], r[5] * 10);
			buf[21] = (byte)(d2 >> 8);
			buf[22] = (byte)d2;
			buf[23] = (byte)(d1 >> 8);
			buf[24] = (byte)d1;
		}

		/// <summary>
		/// The HP03 data sheet's compensation: pressure in 0.1 hPa and temperature in 0.1 °C.
		/// </summary>
		private static double[] Hp03(int d1, int d2)
		{
			double x = d2 - Cal[4];
			double dut = x - (x / 128) * (x / 128) * (x >= 0 ? Cal[7] : Cal[8]) / Math.Pow(2, Cal[9]);
			double off = (Cal[1] + (Cal[3] - 1024) * dut / 16384) * 4;
			double sens = Cal[0] + Cal[2] * dut / 1024;
			return new double[] { (sens * (d1 - 7168) / 16384 - off) * 10 / 32 + Cal[6], 250 + dut * Cal[5] / 65536 - dut / Math.Pow(2, Cal[10]) };
		}

		/// <summary>
		/// The 16-bit count whose value comes closest to the target; f rises with the count.
		/// </summary>
		private static int Nearest(Func<int, double> f, double target)
		{
			int lo = 0, hi = 65535;
			while (lo < hi)
			{
				int mid = (lo + hi) / 2;
				if (f(mid) < target) lo = mid + 1;
				else hi = mid;
			}
			return lo > 0 && target - f(lo - 1) < f(lo) - target ? lo - 1 : lo;
		}

		// The sensor's wind count: km/h = 0.8278 × count + 1, and 0 is calm.
		private static int Count(double kph)
		{
			return kph < 0.92 ? 0 : Math.Max(1, Math.Min(255, (int)Math.Round((kph - 1) / 0.8278)));
		}

		private static double Kph(int n)
		{
			return n == 0 ? 0 : 0.8278 * n + 1;
		}

		/// <summary>
		/// A 32-byte history record: temperatures as tenths of °F + 1480, humidities, wind chill,
		/// heat index and dew point, pressure in hPa, direction code, wind now, highest and average
		/// in km/h × 16 since the last record, rain since the last record, the time, high byte first.
		/// </summary>
		private byte[] Record(DateTime at)
		{
			double[] r = cur ?? lines[0];
			double f = r[0], h = r[1], mph = Kph(Count(r[2])) * 0.6213712;
			double c = (f - 32) / 1.8, g = Math.Log(Math.Max(h, 1) / 100) + 17.27 * c / (237.7 + c);
			double chill = f <= 50 && mph > 3 ? 35.74 + 0.6215 * f - 35.75 * Math.Pow(mph, 0.16) + 0.4275 * f * Math.Pow(mph, 0.16) : f;
			double heat = f > 80 && h > 40 ? -42.379 + 2.04901523 * f + 10.14333127 * h - 0.22475541 * f * h - 0.00683783 * f * f
				- 0.05481717 * h * h + 0.00122874 * f * f * h + 0.00085282 * f * h * h - 0.00000199 * f * f * h * h : f;
			int rain = (int)r[4] & 0x3FFF;
			byte[] b = new byte[32];
			Put(b, 0, r[6] * 10 + 1480);
			Put(b, 2, f * 10 + 1480);
			b[5] = (byte)r[7];
			b[7] = (byte)h;
			Put(b, 8, chill * 10 + 1480);
			Put(b, 10, heat * 10 + 1480);
			Put(b, 12, (237.7 * g / (17.27 - g) * 1.8 + 32) * 10 + 1480);
			Put(b, 14, r[5]);
			b[17] = (byte)r[3];
			Put(b, 18, Kph(Count(r[2])) * 16);
			Put(b, 20, windMax * 16);
			Put(b, 22, (windCount > 0 ? windSum / windCount : 0) * 16);
			Put(b, 24, rainAtRecord < 0 ? 0 : (rain - rainAtRecord + 0x4000) % 0x4000);
			Array.Copy(Stamp(0, at, 0), 2, b, 26, 5);
			rainAtRecord = rain;
			windMax = windSum = windCount = 0;
			return b;
		}

		private static void Put(byte[] b, int i, double v)
		{
			int x = (int)Math.Round(v);
			b[i] = (byte)(x >> 8);
			b[i + 1] = (byte)x;
		}

		/// <summary>
		/// An 8-byte time record: a count (high byte first), year - 2000, month, day, hour, minute,
		/// then the last byte, or the sum of the seven before it when last is -1.
		/// </summary>
		private static byte[] Stamp(int count, DateTime t, int last)
		{
			byte[] b = { (byte)(count >> 8), (byte)count, (byte)(t.Year - 2000), (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute, 0 };
			int sum = 0;
			for (int i = 0; i < 7; i++) sum += b[i];
			b[7] = (byte)(last < 0 ? sum : last);
			return b;
		}

		/// <summary>
		/// A memory record: AA 55, its ID, two zero bytes, its size in chunks (low byte first) and
		/// the sum of those five bytes less one, then its data.
		/// </summary>
		private static void Block(List<byte> m, int id, byte[] data, int size)
		{
			m.AddRange(new byte[] { 0xAA, 0x55, (byte)id, 0, 0, (byte)size, (byte)(size >> 8), (byte)(id + size + (size >> 8) - 1) });
			m.AddRange(data);
		}
	}
}
