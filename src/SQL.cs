using System;
using System.Linq;

namespace GenericHid
{
	/// <summary>
	/// Reads the schema version of the VISReader database and saves 18-second observations to it.
	/// </summary>
	public class SQL
	{
		/// <summary>
		/// The schema version in the Version table: the highest row. 1.0 (the oldest schema) when the
		/// table cannot be read.
		/// </summary>
		public float GetDBVersion()
		{
			try
			{
				using (VISReader db = new VISReader(options.SQLConnectString))
				{
					return db.Version.Select(v => v.version).Max();
				}
			}
			catch (Exception e)
			{
				Logging.exceptionLog("SQLVERSION", e);
				return 1.0F;
			}
		}

		/// <summary>
		/// Stores one observation as a WeatherData row and keeps today's DailyData row (highs and lows
		/// with their times, wind peak, rain total and peak rate). Times are stored as UTC, the day
		/// as the local date, as the readers of DailyData expect. False when the save failed.
		/// </summary>
		public bool add18s(Obs o)
		{
			try
			{
				DateTime utc = o.UTime;
				// The rain rate is kept in inches; the row's setters take the chosen units.
				float rate = options.unitsImperial ? intdata.rainRateinIn : intdata.rainRateinIn * 25.4F;
				using (VISReader db = new VISReader(options.SQLConnectString))
				{
					WeatherData w = new WeatherData();
					w.EventTime = utc;
					// Units first: the unit-converting setters store values in the row's units.
					w.Units = options.unitsImperial;
					w.OutTemp = o.Temp;
					w.OutHum = (byte)o.Hum;
					w.DewPoint = o.DewPoint;
					w.InTemp = o.InTemp;
					w.InHum = (byte)o.InHum;
					w.WindDir = o.WindDirDeg;
					w.WindSpeed = o.WindSpeed;
					w.HeatIndex = o.HeatIndex;
					w.WindChill = o.WindChill;
					w.Pressure = o.Baro;
					w.Rain = o.Rain / 100F;
					db.WeatherData.InsertOnSubmit(w);

					DateTime today = o.Time.Date;
					DailyData d = db.DailyData.Where(x => x.Date == today).FirstOrDefault();
					if (d == null)
					{
						d = new DailyData();
						d.Date = today;
						d.Units = options.unitsImperial;
						d.OutTempHigh = d.OutTempLow = o.Temp;
						d.InTempHigh = d.InTempLow = o.InTemp;
						d.OutHumHigh = d.OutHumLow = (byte)o.Hum;
						d.InHumHigh = d.InHumLow = (byte)o.InHum;
						d.DewPointHigh = d.DewPointLow = o.DewPoint;
						d.HeatIndexHigh = o.HeatIndex;
						d.WindChillLow = o.WindChill;
						d.PressureHigh = d.PressureLow = o.Baro;
						d.WindSpeed = o.WindSpeed;
						d.RainRateMax = rate;
						d.OutTempHighTime = d.OutTempLowTime = d.InTempHighTime = d.InTempLowTime = utc;
						d.OutHumHighTime = d.OutHumLowTime = d.InHumHighTime = d.InHumLowTime = utc;
						d.DewPointHighTime = d.DewPointLowTime = d.HeatIndexHighTime = d.WindChillLowTime = utc;
						d.PressureHighTime = d.PressureLowTime = d.WindSpeedTime = d.RainRateMaxTime = utc;
						db.DailyData.InsertOnSubmit(d);
					}
					else
					{
						if (o.Temp > d.OutTempHigh) { d.OutTempHigh = o.Temp; d.OutTempHighTime = utc; }
						if (o.Temp < d.OutTempLow) { d.OutTempLow = o.Temp; d.OutTempLowTime = utc; }
						if (o.InTemp > d.InTempHigh) { d.InTempHigh = o.InTemp; d.InTempHighTime = utc; }
						if (o.InTemp < d.InTempLow) { d.InTempLow = o.InTemp; d.InTempLowTime = utc; }
						if (o.Hum > d.OutHumHigh) { d.OutHumHigh = (byte)o.Hum; d.OutHumHighTime = utc; }
						if (o.Hum < d.OutHumLow) { d.OutHumLow = (byte)o.Hum; d.OutHumLowTime = utc; }
						if (o.InHum > d.InHumHigh) { d.InHumHigh = (byte)o.InHum; d.InHumHighTime = utc; }
						if (o.InHum < d.InHumLow) { d.InHumLow = (byte)o.InHum; d.InHumLowTime = utc; }
						if (o.DewPoint > d.DewPointHigh) { d.DewPointHigh = o.DewPoint; d.DewPointHighTime = utc; }
						if (o.DewPoint < d.DewPointLow) { d.DewPointLow = o.DewPoint; d.DewPointLowTime = utc; }
						if (o.HeatIndex > d.HeatIndexHigh) { d.HeatIndexHigh = o.HeatIndex; d.HeatIndexHighTime = utc; }
						if (o.WindChill < d.WindChillLow) { d.WindChillLow = o.WindChill; d.WindChillLowTime = utc; }
						if (o.Baro > d.PressureHigh) { d.PressureHigh = o.Baro; d.PressureHighTime = utc; }
						if (o.Baro < d.PressureLow) { d.PressureLow = o.Baro; d.PressureLowTime = utc; }
						if (o.WindSpeed > d.WindSpeed) { d.WindSpeed = o.WindSpeed; d.WindSpeedTime = utc; }
						if (rate > d.RainRateMax) { d.RainRateMax = rate; d.RainRateMaxTime = utc; }
					}
					// Heat index counts above 80F, wind chill at 50F and below (Obs gives the
					// temperature itself otherwise).
					d.HeatIndexValid |= o.HeatIndexF != o.TempF;
					d.WindChillValid |= o.WindChillF != o.TempF;
					d.RainTotal = Math.Max(d.RainTotal, intdata.rainToday);
					db.SubmitChanges();
				}
				return true;
			}
			catch (Exception e)
			{
				Logging.exceptionLog("SQLADD18S", e);
				return false;
			}
		}
	}
}
