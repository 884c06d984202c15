using System;
using System.Xml.Serialization;
using System.Globalization;
namespace GenericHid
{
	/// <summary>
	/// A single observation of the weather, effectively one historicl event
	/// </summary>
	[Serializable]
	public class Obs
	{
		/// <summary>
		/// Only the raw readings are stored: °F, km/h, hPa and inches. The unit getters convert on
		/// every read, following options.unitsImperial.
		/// </summary>
		private long t;
		private float tf;
		private byte h;
		private float dp;
		private float hi;
		private float wc;
		private float itf;
		private byte ih;
		private byte wd;
		private float w;
		private byte r;
		private float b;

		/// <summary>
		/// An empty observation, so that curobs can be read before the first reading arrives
		/// </summary>
		public Obs()
		{
		}

		/// <summary>
		/// Create a weather observation from the supplied raw XML-RPC data or manually computed data (e.g. if we are running in blind mode)
		/// All gets and display calls which need it are in metric or imperial according to the global settings
		/// </summary>
		/// <param name="nt">UTC timestamp (as DateTime binary)</param>
		/// <param name="ntf">Temperature (F)</param>
		/// <param name="nh">Humidity (%)</param>
		/// <param name="nitf">Temperature inside (F)</param>
		/// <param name="nih">Humidity inside (%)</param>
		/// <param name="nwd">Wind direction (enum)</param>
		/// <param name="nw">Wind speed (km/h)</param>
		/// <param name="nr">Rainfall</param>
		/// <param name="nb">Barometric pressure (hPa)</param>
		public Obs(long nt, float ntf, uint nh, float nitf, uint nih, uint nwd, double nw, int nr, float nb)
		{
			t = nt;
			tf = ntf;
			// Values passed in as uint and int are cut to one byte without a check, so anything
			// over 255 wraps.
			h = (byte)nh;
			itf = nitf;
			ih = (byte)nih;
			wd = (byte)nwd;
			w = (float)nw;
			r = (byte)nr;
			b = nb;

			// Compute things the Station can't normally manage
			// This offers the possibility of restoring the missing gauges eventually...
			// Dewpoint: need to use the Magnus formula
			if (h != 0)
			{
				// Magnus formula in °C: gamma = 17.271·T/(237.7+T) + ln(RH/100); Td =
				// 237.7·gamma/(17.271−gamma). The result is converted back to °F. Example: 75°F
				// (23.9°C) at 57% gives about 58.8°F.
				double temp = ((tf - 32) * 0.5555555);
				double T2 = ((17.271) * (temp)) / (237.7 + (temp)) + System.Math.Log(((double)h / 100.0));
				dp = (float)((237.7 * (T2)) / (17.271 - T2) * 1.8) + 32;
			}
			else
			{
				dp = tf;
			}

			// This is the Rothfusz heat index regression in °F. It is used only above 80°F and 40%
			// humidity; below that, the index equals the temperature. Example: 90°F at 50% gives
			// about 95°F.
			if (tf > 80 && h > 40)
			{
				float TH = tf * tf;
				float RH = (float)h * (float)h;
				hi = (float)(-42.379 + (2.04901523 * tf) + (10.14333127 * (float)h) + (-0.22475541 * tf * (float)h) + (-0.00683783 * TH) + (-0.05481717 * RH) + (0.00122874 * TH * (float)h) + (0.00085282 * tf * RH) + (-0.00000199 * TH * RH));
			}
			else
			{
				hi = tf;
			}

			// windchill need to consider wind in either mph or kph!
			if (tf <= 50 && w * 0.6213712 > 3 && h != 0)
			{
				wc = (float)(35.74 + 0.6215 * tf - 35.75 * System.Math.Pow(w * 0.6213712, 0.16) + 0.4275 * tf * (System.Math.Pow(w * 0.6213712, 0.16)));
			}
			else
			{
				wc = tf;
			}
		}

		/// <summary>
		/// Create an Obs instance from a serialized Obs instance
		/// </summary>
		/// <param name="s">CSV list of all the values for this obs</param>
		public Obs(string s)
		{
			//timestamp,tf,hf,dp,hi,wc,itf,ihf,wd,w,r,b
			//620620404200000000,75,57,23,71,63,41,48,8,0,100,0

			string[] splits = s.Split(',');

			// The field order must match serialize exactly. A line with fewer than twelve fields
			// throws IndexOutOfRangeException. The derived values are read back as stored, not
			// recomputed.
			t = Int64.Parse(splits[0]);
			tf = float.Parse(splits[1], CultureInfo.InvariantCulture);
			h = byte.Parse(splits[2]);
			dp = float.Parse(splits[3], CultureInfo.InvariantCulture);
			hi = float.Parse(splits[4], CultureInfo.InvariantCulture);
			wc = float.Parse(splits[5], CultureInfo.InvariantCulture);
			itf = float.Parse(splits[6], CultureInfo.InvariantCulture);
			ih = byte.Parse(splits[7]);
			wd = byte.Parse(splits[8]);
			w = float.Parse(splits[9], CultureInfo.InvariantCulture);
			r = byte.Parse(splits[10]);
			b = float.Parse(splits[11], CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Serialize this observation to a CSV snippet which can be written/restored sequentially in any file or in any order
		/// </summary>
		public string serialize
		{
			get
			{
				//timestamp,tf,hf,dp,hi,wc,itf,ihf,wd,w,r,b
				//620620404200000000,75,57,23,71,63,41,48,8,0,100,0
				return t + "," + tf.ToString(CultureInfo.InvariantCulture) + "," + h + "," + dp.ToString(CultureInfo.InvariantCulture) + "," + hi.ToString(CultureInfo.InvariantCulture) + "," + wc.ToString(CultureInfo.InvariantCulture) + "," + itf.ToString(CultureInfo.InvariantCulture) + "," + ih + ","
				+ wd + "," + w.ToString(CultureInfo.InvariantCulture) + "," + r + "," + b.ToString(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Obs timestamp in local time
		/// </summary>
		public DateTime Time
		{
			get
			{
				return DateTime.FromBinary(t).ToLocalTime();
			}
		}

		/// <summary>
		/// Obs timestamp in UTC
		/// </summary>
		public DateTime UTime
		{
			get
			{
				return DateTime.FromBinary(t).ToUniversalTime();
			}
		}

		/// <summary>
		/// Odd date format for internal use
		/// </summary>
		public double CTime
		{
			get
			{
				DateTime b = DateTime.FromBinary(t);
				// OLE Automation date: whole days since 30 Dec 1899, with the fraction giving the
				// time of day, in local time.
				return (b.ToLocalTime()).ToOADate();
			}
		}

		#region temperature...

		/// <summary>
		/// Obs temperature in floating F or C according to global settings
		/// </summary>
		public float Temp
		{
			get
			{
				if (options.unitsImperial)
				{
					return tf;
				}
				else
				{
					// (F−32)·5/9. Example: 75°F gives 23.9°C.
					return ((tf - 32) * 0.5555555F);
				}
			}
		}

		/// <summary>
		/// Obs temperature in F
		/// </summary>
		public float TempF
		{
			get
			{
				return tf;
			}
		}

		/// <summary>
		/// Obs temperature in C
		/// </summary>
		public float TempC
		{
			get
			{
				return ((tf - 32) * 0.5555555F);
			}
		}
		#endregion

		#region internalTemperature...

		/// <summary>
		/// Obs indoor temperature in floating F or C according to global settings
		/// </summary>
		public float InTemp
		{
			get
			{
				if (options.unitsImperial)
				{
					return itf;
				}
				else
				{
					return ((itf - 32) * 0.5555555F);
				}
			}
		}

		/// <summary>
		/// Obs indoor temperature in F
		/// </summary>
		public float InTempF
		{
			get
			{
				return itf;
			}
		}
		#endregion

		#region dewpoint...
		/// <summary>
		/// Obs dewpoint in floating F or C according to global settings
		/// </summary>
		public float DewPoint
		{
			get
			{
				if (options.unitsImperial)
				{
					return dp;
				}
				else
				{
					return ((dp - 32) * 0.5555555F);
				}
			}
		}

		/// <summary>
		/// Obs dewpoint in F
		/// </summary>
		public float DewPointF
		{
			get
			{
				return dp;
			}
		}
		#endregion

		#region heatindex...
		/// <summary>
		/// Obs heat index in floating F or C according to global settings
		/// </summary>
		public float HeatIndex
		{
			get
			{
				if (options.unitsImperial)
				{
					return hi;
				}
				else
				{
					return ((hi - 32) * 0.5555555F);
				}
			}
		}

		/// <summary>
		/// Obs heat index in F
		/// </summary>
		public float HeatIndexF
		{
			get
			{
				return hi;
			}
		}
		#endregion

		#region windchill...
		/// <summary>
		/// Obs windchill in floating F or C according to global settings
		/// </summary>
		public float WindChill
		{
			get
			{
				if (options.unitsImperial)
				{
					return wc;
				}
				else
				{
					return ((wc - 32) * 0.5555555F);
				}
			}
		}

		/// <summary>
		/// Obs windchill in F
		/// </summary>
		public float WindChillF
		{
			get
			{
				return wc;
			}
		}
		#endregion

		#region apparent...
		/// <summary>
		/// Obs apparent temp (heat index if above actual, else windchill if below actual, else actual) in floating F or C according to global settings
		/// </summary>
		public float Apparent
		{
			get
			{
				// Both sides are in the same display units, so the comparison holds whatever the
				// setting.
				if (HeatIndex > Temp)
				{
					return HeatIndex;
				}
				else if (WindChill < Temp)
				{
					return WindChill;
				}
				else
				{
					return Temp;
				}
			}
		}

		/// <summary>
		/// Obs apparent temp in F
		/// </summary>
		public float ApparentF
		{
			get
			{
				if (options.unitsImperial)
				{
					return Apparent;
				}
				else
				{
					// Apparent is in °C here, so it is converted back: 23.9°C·1.8+32 = 75°F.
					return (Apparent * 1.8F + 32);
				}
			}
		}
		#endregion

		#region humidity...
		/// <summary>
		/// Obs humidity in %
		/// </summary>
		public uint Hum
		{
			get
			{
				return h;
			}
		}
		/// <summary>
		/// Obs indoor humidity in %
		/// </summary>
		public uint InHum
		{
			get
			{
				return ih;
			}
		}
		#endregion

		#region direction...
		/// <summary>
		/// Obs wind direction in decoded numeric format
		/// </summary>
		public int WindDirHex
		{
			get
			{
				return wd;
			}
		}

		/// <summary>
		/// Obs wind direction in N/S/SE etc text format
		/// </summary>
		public string WindDirTxt
		{
			get
			{
				// Each direction code picks a three-character slice at offset wd·3, so wd must be
				// 0–15 or Substring throws.
				return "NW WSWWNW W NNWSW  N SSWENESE  E ESENE SSENNE S ".Substring(wd * 3, 3);
			}
		}

		/// <summary>
		/// Convert from the BelvoNo encoded direction to a true compass heading in degrees
		/// </summary>
		/// <param name="d">BelvoNo encoded direction</param>
		/// <returns>True direction in degrees</returns>
		public float wdd(byte d)
		{
			float[] d2d = new float[16]
            {
                315,	//0,  NW
                247.5F,	//1,  WSW
                292.5F,	//2,  WNW
                270,	//3,  W
                337.5F,	//4,  NNW
                225,	//5,  SW
                0,		//6,  N
                202.5F,	//7,  SSW
                67.5F,	//8,  ENE
                135,	//9,  SE
                90,		//10, E
                112.5F,	//11, ESE
                45,		//12, NE
                157.5F,	//13, SSE
                22.5F,	//14, NNE
                180,	//15, S
            };
			// An index above 15 throws IndexOutOfRangeException.
			return d2d[d];
		}

		/// <summary>
		/// Obs wind direction in true (N 0/360 through E 90) compass heading in degrees
		/// </summary>
		public float WindDirDeg
		{
			get
			{
				return wdd(wd);
			}
		}

		#endregion

		#region windspeed...
		/// <summary>
		/// Obs wind speed in miles/km hour for display
		/// </summary>
		public float WindSpeed
		{
			get
			{
				if (options.unitsImperial)
				{
					return w * 0.6213712F;
				}
				else
				{
					return w;
				}
			}
		}

		/// <summary>
		/// Obs wind speed in miles/hour
		/// </summary>
		public float WindSpeedMPH
		{
			get
			{
				return w * 0.6213712F;
			}
		}

		/// <summary>
		/// Obs wind speed in whole km/hour, the unit of the console's history records
		/// </summary>
		public uint WindSpeedKPH
		{
			get
			{
				return (uint)w;
			}
		}
		#endregion

		#region rainfall...
		/// <summary>
		/// Obs rainfall in mm or inches according to global settings
		/// </summary>
		public int Rain
		{ // Returns rainfall in inches or mm depending on units
			get
			{
				if (options.unitsImperial)
				{
					return r;
				}
				else
				{
					// The stored value is whole inches; one inch is 25.4 mm, and the result is
					// truncated, so 1 inch gives 25.
					return (int)(r * 25.4F);
				}
			}
		}

		/// <summary>
		/// Obs rainfall in inches
		/// </summary>
		public int RainIn
		{
			get
			{
				return r;
			}
		}

		#endregion

		#region barometric pressure...
		/// <summary>
		/// Obs barometric pressure in inHg or hPa according to global settings
		/// </summary>
		public float Baro
		{
			get
			{
				if (options.unitsImperial)
				{
					return b * 0.02952999F;
				}
				else
				{
					return b;
				}
			}
		}

		/// <summary>
		/// Obs barometric pressure in inHg
		/// </summary>
		public float BaroinHg
		{
			get
			{
				return b * 0.02952999F;
			}
		}

		/// <summary>
		/// Obs barometric pressure in hPa
		/// </summary>
		public float BarohPa
		{
			get
			{
				return b;
			}
		}
		#endregion

		/// <summary>
		/// Obs cloudbase, bogus calc
		/// </summary>
		public float CloudBase
		{
			get
			{
				// Fancy estimate
				float cb = (TempF - DewPointF) * 227.27272F;

				if (options.unitsImperial == false)
				{
					cb = cb * 0.3048F;
				}

				return cb;
			}
		}

	}
}
