/*
 * Builds the plain-text and HTML weather messages used for notifications, all from shared static
 * state rather than parameters. The current-conditions methods read the newest entry in
 * Obsdata.observations, so that list must not be empty when they run. They also use trend codes,
 * the peak wind and rain counters in intdata, the rain counter value recorded at the start of the
 * day in FrmMy.RainStartToday, and today's high and low stored in the registry. The daily summary
 * and the tabular report instead query DailyData rows through a VISReader opened with
 * options.SQLConnectString and emit HTML tables. options.unitsImperial chooses the unit labels,
 * decimal places and conversions in every builder.
 */
using System;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Linq;
using Microsoft.Win32;
using static GenericHid.GenericHid;

namespace GenericHid
{
    public static partial class Notification
    {
        /// <summary>
        /// Maps a trend code to a word, from -2 "falling" up to 2 "rising"; any code outside -2..2
        /// gives an empty string, so the caller's text simply has a gap. Example: intdata.tempTrend
        /// of 1 gives "rising slowly".
        /// </summary>
        private static string trendString(int trend)
        {
            string trendString = "";
            switch (trend)
            {
                case -2: trendString = "falling"; break;
                case -1: trendString = "falling slowly"; break;
                case 0: trendString = "steady"; break;
                case 1: trendString = "rising slowly"; break;
                case 2: trendString = "rising"; break;
            }
            return trendString;
        }

        /// <summary>
        /// Produces a one-paragraph plain-text summary of the newest observation, ending in a blank
        /// line; reading index Count - 1 throws ArgumentOutOfRangeException if no observations
        /// exist yet.
        /// </summary>
        private static string CurrentConditions()
		{
            Obs regobs = Obsdata.observations[Obsdata.observations.Count - 1];
            string start;
            start = "Current conditions as of " + DateTime.Now.ToString()+":\r\n"+ regobs.Temp.ToString("F1") + (options.unitsImperial?"F   ":"C   ");
            start += regobs.Hum.ToString() + "%   ";
            start += (options.unitsImperial) ? regobs.Baro.ToString("F3") + "inHg   " : regobs.Baro.ToString("F1") + "hPa   ";
            start += regobs.WindDirTxt + " (" + regobs.WindDirDeg.ToString("F1") + ") @ " + regobs.WindSpeed.ToString("F2") + (options.unitsImperial ? "mph   " : "kph   ");
            // Rain today is the running rain counter minus its value at the start of the day,
            // divided by 100; the imperial branch prints this as inches and the metric branch
            // converts it with ItoM. Example: rainlast 1250 and RainStartToday 1175 give 0.75 in.
            float rainLevel = (intdata.rainlast - FrmMy.RainStartToday) / 100f;
            start += (options.unitsImperial) ? rainLevel.ToString("F2") + "in" : options.Unit.ItoM(rainLevel).ToString("F2") + "mm";
            start += " rain today\r\n\r\n";
            return start;
		}

        /// <summary>
        /// Builds a short phrase such as "Light rain, cool with a gentle breeze" from recent rain
        /// or else humidity, then temperature and wind. The thresholds always use TempF and
        /// WindSpeedMPH, so the wording does not depend on the display units.
        /// </summary>
        public static string DescriptiveConditions()
        {
            string message = "";
            Obs regobs = Obsdata.observations[Obsdata.observations.Count - 1];
            float rainLevel = 0;
            int count = 0;
            // Walks backward from the newest observation, summing Rain / 100. The body runs before
            // the test, so the newest reading is always counted, and the first reading older than
            // ten minutes is also added before the loop stops. Example: readings at 10:00, 9:55
            // and 9:48 with Rain 3, 2 and 4 sum to 0.09, which selects "Raining".
            int num = Obsdata.observations.Count;
            do
            {
                num--;
                rainLevel = rainLevel + Obsdata.observations[num].Rain / 100f;
                count++;
                // Stops at the start of the list when every stored observation falls inside the
                // ten-minute window.
                if (num == 0) break;
            } while (regobs.Time.AddMinutes(-10) <= Obsdata.observations[num].Time);
            // Every test uses a strict greater-than, so a sum of exactly 0.05 gives "Light rain"
            // and only a positive sum counts as rain of any kind.
            if (rainLevel > 1.0) message += "Torrential rainfall, ";
            else if (rainLevel > 0.2) message += "Heavy rainfall, ";
            else if (rainLevel > 0.05) message += "Raining, ";
            else if (rainLevel > 0.020) message += "Light rain, ";
            else if (rainLevel > 0) message += "Drizzle, ";
            else
            {
                // Humidity wording is used only when the rain sum is zero. Only exactly 99 gives
                // "Fog possible", while 100 falls through to "Very humid".
                if (regobs.Hum == 99) message += "Fog possible, ";
                else if (regobs.Hum > 90) message += "Very humid, ";
                else if (regobs.Hum > 70) message += "Humid, ";
                else if (regobs.Hum < 30) message += "Very dry, ";
                else message += "Dry, ";
            }

            // Fahrenheit thresholds are applied from the top down. Exactly 32 gives "freezing" and
            // 0 or below gives "dangerously cold".
            if (regobs.TempF > 110) message += "dangerously hot ";
            else if (regobs.TempF > 90) message += "hot ";
            else if (regobs.TempF > 78) message += "warm ";
            else if (regobs.TempF > 65) message += "comfortable ";
            else if (regobs.TempF > 50) message += "cool ";
            else if (regobs.TempF > 32) message += "cold ";
            else if (regobs.TempF > 0) message += "freezing ";
            else message += "dangerously cold ";
            // Wind speed in mph picks the final clause. A speed of 0 or less gives "and calm", and
            // speeds above 5 up to 11 give "with a gentle breeze".
            if (regobs.WindSpeedMPH > 74) message += "with hurricane force winds";
            else if (regobs.WindSpeedMPH > 64) message += "with violent winds";
            else if (regobs.WindSpeedMPH > 55) message += "with damaging winds";
            else if (regobs.WindSpeedMPH > 47) message += "with strong gale force winds";
            else if (regobs.WindSpeedMPH > 39) message += "with gale force winds";
            else if (regobs.WindSpeedMPH > 32) message += "with strong winds";
            else if (regobs.WindSpeedMPH > 24) message += "with moderate winds";
            else if (regobs.WindSpeedMPH > 15) message += "with strong breeze";
            else if (regobs.WindSpeedMPH > 11) message += "and a moderate breeze";
            else if (regobs.WindSpeedMPH > 5) message += "with a gentle breeze";
            else if (regobs.WindSpeedMPH > 0) message += "with a light breeze";
            else message += "and calm";

            // The phrase has no trailing punctuation or newline, so each caller adds its own line
            // breaks after it.
            return message;
        }

        /// <summary>
        /// Builds the longer multi-line plain-text report. It opens with DescriptiveConditions and
        /// an advisory based on apparent temperature, then lists temperature, humidity, pressure
        /// and wind, each with its trend where one exists, followed by the peak wind and today's
        /// rain, with blank lines between sections.
        /// </summary>
        private static string BuildCurrentWeatherReport()
		{
			string regString = "";
            Obs regobs = Obsdata.observations[Obsdata.observations.Count - 1];
            float max, min, rainLevel;
            regString = regString + "Current Conditions as of " + DateTime.Now.ToString() + ": " + DescriptiveConditions();
            regString += "\r\n";
            // An advisory appears only when ApparentF is above 100 or below 32. Between 32 and 100
            // inclusive nothing is added, and the following line breaks still follow.
            if (regobs.ApparentF > 120)	regString += "These conditions can be life threatening; drink plenty of water and stay cool, avoid prolonged exposure";
            else if (regobs.ApparentF > 100) regString += "Conditions are dangerous for heat-sensitive groups of people";
            else if (regobs.ApparentF < 32 && regobs.ApparentF >= 0) regString += "Freezing conditions; dress warmly";
            else if (regobs.ApparentF < 0) regString += "Frostbite can occur quickly in these conditions; cover exposed skin and avoid prolonged exposure";
			regString += "\r\n\r\n";
            regString = regString + regobs.Temp.ToString("F1") + (options.unitsImperial ? "F " : "C ") + trendString(intdata.tempTrend) + ", ";
            // Today's high and low are stored as strings in Fahrenheit under the Limits key; the
            // defaults -40 and 160 apply when the value is missing. float.Parse uses the current
            // culture.
            max = float.Parse((string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Limits", "temphightoday", "-40"));
            min = float.Parse((string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Limits", "templowtoday", "160"));
            // The stored values are Fahrenheit, so the metric branch converts them with FtoC while
            // the imperial branch prints them unchanged.
            regString = regString + "High " + (options.unitsImperial ? max.ToString("F1") + "F " : options.Unit.FtoC(max).ToString("F1") + "C ");
            regString = regString + "Low " + (options.unitsImperial ? min.ToString("F1") + "F " : options.Unit.FtoC(min).ToString("F1") + "C ");
            regString = regString + "\r\n\r\n" + regobs.Hum.ToString() + "% humidity, " + trendString(intdata.humtrend) + ", dew point ";
            regString = regString + regobs.DewPoint.ToString("F1") + (options.unitsImperial ? "F" : "C");
            regString = regString + "\r\n\r\n" + (options.unitsImperial ? regobs.Baro.ToString("F3") + "inHg " : regobs.Baro.ToString("F1") + "hPa ") + trendString(intdata.baroTrend) + "\r\n\r\n";
            regString = regString + regobs.WindDirTxt + " (" + regobs.WindDirDeg.ToString("F1") + ") @ " + regobs.WindSpeed.ToString("F2") + (options.unitsImperial ? "mph" : "kph");
            // intdata.wpeak is held in kph, and 0.6213712 converts it to mph. Example: 20 kph
            // prints as 12.43mph.
            regString = regString + ", peak wind today: " + (options.unitsImperial ? (intdata.wpeak * 0.6213712).ToString("F2") + "mph " : intdata.wpeak.ToString("F2") + "kph ");
            // Uses the same rain-today calculation as CurrentConditions: the counter difference
            // divided by 100, converted with ItoM in metric.
            rainLevel = (intdata.rainlast - FrmMy.RainStartToday) / 100f;
            regString = regString + "\r\n\r\nRain today: " + (options.unitsImperial ? rainLevel.ToString("F2") + "in" : options.Unit.ItoM(rainLevel).ToString("F2") + "mm");
            regString += "\r\n\r\n";
            return regString;
        }

		/// <summary>
		/// Returns an HTML table of yesterday's highs, lows and times from the DailyData row whose
		/// date has yesterday's year, month and day, which ignores any time of day. First() throws
		/// InvalidOperationException when there is no such row. The data context is disposed when
		/// the using block ends, after every row has been written.
		/// </summary>
		private static string BuildDailyWeatherSummary ()
		{ 
			string message = "";
            using (VISReader data=new VISReader(options.SQLConnectString))
			{
                DateTime yesterday = DateTime.Now.AddDays(-1);
                DailyData day = (from d in data.DailyData
                                    where d.Date.Year == yesterday.Year && d.Date.Month == yesterday.Month
                                    && d.Date.Day == yesterday.Day
                                    select d).First();
                // The style block gives all table cells a monospaced font at a fixed size.
                message = "<style>table,th,td{font-family:courier;font-size:13px}</style>";
                message= message + "Daily Weather Summary for " + yesterday.ToString("D") + "\r\n\r\n";
                message += "Daily highs and lows:\r\n";
                message += "<table border='1' cellpadding='5'>";
                message += "<tr><th>Outdoor</th><th bgcolor='#ffc0c0'>High</th><th>Time</th><th bgcolor='#c0c0ff'>Low</th><th>Time</th></tr>";
                message += "<tr><td>Temperature</td><td bgcolor='#ffc0c0' align='right'>" + day.OutTempHigh.ToString("F1");
                // Each stored event time is converted with ToLocalTime and formatted with the
                // short time pattern "t".
                message += "</td><td align='right'>" + day.OutTempHighTime.ToLocalTime().ToString("t") + "</td>";
                message += "<td bgcolor='#c0c0ff' align='right'>" + day.OutTempLow.ToString("F1") + "</td>";
                message += "<td align='right'>" + day.OutTempLowTime.ToLocalTime().ToString("t") + "</td></tr>";
                message += "<tr><td>Humidity</td><td bgcolor='#ffc0c0' align='right'>" + day.OutHumHigh;
                message += "</td><td align='right'>" + day.OutHumHighTime.ToLocalTime().ToString("t") + "</td>";
                message += "<td bgcolor='#c0c0ff' align='right'>" + day.OutHumLow + "</td>";
                message += "<td align='right'>" + day.OutHumLowTime.ToLocalTime().ToString("t") + "</td></tr>";
                message += "<tr><td>Dew Point</td><td bgcolor='#ffc0c0' align='right'>" + day.DewPointHigh.ToString("F1");
                message += "</td><td align='right'>" + day.DewPointHighTime.ToLocalTime().ToString("t") + "</td>";
                message += "<td bgcolor='#c0c0ff' align='right'>" + day.DewPointLow.ToString("F1") + "</td>";
                message += "<td align='right'>" + day.DewPointLowTime.ToLocalTime().ToString("t") + "</td></tr>";
                // A heat index row is added only when the day flags it valid. It has a high only,
                // so both low cells are greyed.
                if (day.HeatIndexValid)
                {
                    message += "<tr><td>Heat Index</td><td bgcolor='#ffc0c0' align='right'>" + day.HeatIndexHigh.ToString("F1");
                    message += "</td><td align='right'>" + day.HeatIndexHighTime.ToLocalTime().ToString("t") + "</td>";
                    message += "<td bgcolor='grey'>&nbsp;</td><td bgcolor='grey'>&nbsp;</td></tr>";
                }
                // A wind chill row is added only when the day flags it valid. It has a low only,
                // so the high and its time cells are greyed.
                if (day.WindChillValid)
                {
                    message += "<tr><td>Wind Chill</td><td bgcolor='grey'>&nbsp;</td><td bgcolor='grey'>&nbsp;</td>";
                    message += "<td align='right'>" + day.WindChillLow.ToString("F1") + "</td>";
                    message += "<td bgcolor='#c0c0ff' align='right'>" + day.WindChillLowTime.ToLocalTime().ToString("t") + "</td></tr>";
                }
                // Pressure uses three decimals in imperial units and one in metric, matching the
                // current-conditions text.
                message += "<tr><td>Pressure</td><td bgcolor='#ffc0c0' align='right'>" + day.PressureHigh.ToString(options.unitsImperial ? "F3" : "F1");
                message += "</td><td align='right'>" + day.PressureHighTime.ToLocalTime().ToString("t") + "</td>";
                message += "<td bgcolor='#c0c0ff' align='right'>" + day.PressureLow.ToString(options.unitsImperial ? "F3" : "F1") + "</td>";
                message += "<td align='right'>" + day.PressureLowTime.ToLocalTime().ToString("t") + "</td></tr>";
                message += "<tr><th>Wind and Rain</th><th bgcolor='#ffc0c0'>Maximum</th><th>Time</th>";
                message += "<th bgcolor='grey'>&nbsp;</th><th bgcolor='grey'>&nbsp;</th></tr>";
                message += "<tr><td>Wind Gust</td><td bgcolor='#ffc0c0' align='right'>" + day.WindSpeed.ToString("F2") + "</td>";
                message += "<td align='right'>" + day.WindSpeedTime.ToLocalTime().ToString("t") + "</td>";
                message += "<td bgcolor='grey'>&nbsp;</td><td bgcolor='grey'>&nbsp;</td></tr>";
                message += "<tr><td>Rain Total</td><td bgcolor='#ffc0c0' align='right'>" + day.RainTotal.ToString("F2") + "</td>";
                message += "<td bgcolor='grey'>&nbsp;</td><td bgcolor='grey'>&nbsp;</td><td bgcolor='grey'>&nbsp;</td></tr>";
                message += "<tr><td>Rain Rate</td><td bgcolor='#ffc0c0' align='right'>" + day.RainRateMax.ToString("F2");
                message += "</td><td align='right'>" + day.RainRateMaxTime.ToLocalTime().ToString("t") + "</td>";
                message += "<td bgcolor='grey'>&nbsp;</td><td bgcolor='grey'>&nbsp;</td></tr>";
                message += "<tr><th>Indoor</th><th bgcolor='#ffc0c0'>High</th><th>Time</th><th bgcolor='#c0c0ff'>Low</th><th>Time</th></tr>";
                message += "<tr><td>Temperature</td><td bgcolor='#ffc0c0' align='right'>" + day.InTempHigh.ToString("F1") + "</td>";
                message += "<td align='right'>" + day.InTempHighTime.ToLocalTime().ToString("t") + "</td>";
                message += "<td bgcolor='#c0c0ff' align='right'>" + day.InTempLow.ToString("F1") + "</td>";
                message += "<td align='right'>" + day.InTempLowTime.ToLocalTime().ToString("t") + "</td></tr>";
                message += "<tr><td>Humidity</td><td bgcolor='#ffc0c0' align='right'>" + day.InHumHigh + "</td>";
                message += "<td align='right'>" + day.InHumHighTime.ToLocalTime().ToString("t") + "</td>";
                message += "<td bgcolor='#c0c0ff' align='right'>" + day.InHumLow + "</td>";
                message += "<td align='right'>" + day.InHumLowTime.ToLocalTime().ToString("t") + "</td></tr>";
            }
            // Sun rows are added only when options.licenseMiniWeb is set. Coordinates come from
            // the registry DecLL value as a "latitude,longitude" string, default "0,0", which is
            // read twice and parsed with the current culture.
            if (options.licenseMiniWeb)
            {
                double latitude = double.Parse(((string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "DecLL", "0,0")).Split(',')[0]);
                double longitude = double.Parse(((string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "DecLL", "0,0")).Split(',')[1]);
                // Sunrise and sunset are recalculated through FrmMy.SRSS only when intdata.noon
                // has a different day of year from today and the two coordinates do not sum to
                // zero. The default "0,0" therefore skips the recalculation, and the cached
                // intdata.sunrise and intdata.sunset are printed.
                if(intdata.noon.DayOfYear!=DateTime.Now.DayOfYear && latitude+longitude!=0)
                    FrmMy.SRSS(latitude, longitude);
                // These rows join the same table after the database section, so they need only the
                // cached intdata times and not the closed data context.
                message += "<tr><th>Sun Data Today</th></td><td bgcolor='grey'>&nbsp;</td><td bgcolor='grey'>&nbsp;</td></td><td bgcolor='grey'>&nbsp;</td><td bgcolor='grey'>&nbsp;</td></tr>";
                message += "<tr><td>Sunrise</td>" + "<td bgcolor='#ffff00' align='right'>" + intdata.sunrise.ToShortTimeString() + "</td></td><td bgcolor='grey'>&nbsp;</td><td bgcolor='grey'>&nbsp;</td></td><td bgcolor='grey'>&nbsp;</td></tr>";
                message += "<tr><td>Sunset</td>" + "<td bgcolor='#ffa000' align='right'>" + intdata.sunset.ToShortTimeString() + "</td></td><td bgcolor='grey'>&nbsp;</td><td bgcolor='grey'>&nbsp;</td></td><td bgcolor='grey'>&nbsp;</td></tr>";
            }
            // Closes the table after the optional sun rows, so the table stays open until every
            // conditional row is written.
            message += "</table>";
            return message;
		}
                
        /// <summary>
        /// Emits an HTML table with one row per DailyData record whose Date lies between rs and re,
        /// both bounds inclusive and compared as full DateTime values. A final row holds the count
        /// of days and the extremes and totals across the period.
        /// </summary>
        private static string BuildTabularReport(DateTime rs,DateTime re)
        {
            string message = "";
            int count = 0;
            // Sentinel starting values (-999 and 999, and 0 and 99 for indoor humidity) make the
            // first day's values replace them. With no matching rows the summary prints these
            // sentinels with a count of 0.
            float inMax = -999;
            float inMin = 999;
            float humMax = 0;
            float humMin = 99;
            float outMax = -999;
            float outMin = 999;
            float dewMax = -999;
            float dewMin = 999;
            int hsMax = -999;
            int hsMin = 999;
            float wcMin = 999;
            // wcValid and htValid record whether any day in the range had a valid wind chill or
            // heat index, and they decide whether the summary cell shows a value or grey.
            bool wcValid = false;
            float htMax = -999;
            bool htValid = false;
            float pressMax = -999;
            float pressMin = 999;
            float wndMax = -999;
            float rainTotal = 0;
            float rainMax = 0;
            message += "<table border='1' cellpadding='2'>";
            
            message += "<tr>";
            message += "<th bgcolor='grey'>&nbsp</th><th colspan='4'>Indoor</th><th colspan='13'>Outdoor</th></tr>";
            message += "<tr><th bgcolor='grey'>&nbsp</th><th colspan='2'>Temperature</th><th colspan='2'>Humidity</th><th colspan='2'>Temperature</th>";
            message += "<th colspan='2'>Dew Point</th><th colspan='2'>Humidity</th><th>Chill</th><th>Heat</th><th colspan='2'>Pressure</th>";
            message += "<th>Wind</th><th colspan='2'>Rain</th></tr>";
            message += "<tr><th>Date</th><th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th><th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th>";
            message += "<th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th><th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th>";
            message += "<th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th>";
            message += "<th bgcolor='#a0a0ff'>Low</th><th bgcolor='#ffa0a0'>High</th>";
            message += "<th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th><th bgcolor='#ffc0ff'>Gust</th><th>Total</th><th>Max Rate</th></tr>";
            // The query is deferred and runs during the foreach, while the VISReader is still open
            // inside the using block.
            using(VISReader data=new VISReader(options.SQLConnectString))
            {
                var daily = from data1 in data.DailyData
                            where data1.Date >= rs && data1.Date<=re
                            select data1;
                foreach(DailyData day in daily)
                {
                    message += "<tr>";
                    count++;
                    // The first column shows only the day of the month, not the full date.
                    message += "<td align='right'>" + day.Date.Day.ToString() + "</td>";
                    message += "<td bgcolor='#ffc0c0' align='right'>" + day.InTempHigh.ToString("F1") + "</td>";
                    message += "<td bgcolor='#c0c0ff' align='right'>" + day.InTempLow.ToString("F1") + "</td>";
                    message += "<td bgcolor='#ffc0c0' align='right'>" + day.InHumHigh.ToString() + "</td>";
                    message += "<td bgcolor='#c0c0ff' align='right'>" + day.InHumLow.ToString() + "</td>";
                    message += "<td bgcolor='#ffc0c0' align='right'>" + day.OutTempHigh.ToString("F1") + "</td>";
                    message += "<td bgcolor='#c0c0ff' align='right'>" + day.OutTempLow.ToString("F1") + "</td>";
                    message += "<td bgcolor='#ffc0c0' align='right'>" + day.DewPointHigh.ToString("F1") + "</td>";
                    message += "<td bgcolor='#c0c0ff' align='right'>" + day.DewPointLow.ToString("F1") + "</td>";
                    message += "<td bgcolor='#ffc0c0' align='right'>" + day.OutHumHigh.ToString() + "</td>";
                    message += "<td bgcolor='#c0c0ff' align='right'>" + day.OutHumLow.ToString() + "</td>";
                    // A day without a valid wind chill or heat index gets a grey blank cell. The
                    // closing tag is appended separately so it serves both branches.
                    message += day.WindChillValid ? "<td bgcolor='#a0a0ff' align='right'>" + day.WindChillLow.ToString("F1") : "<td bgcolor='grey'>&nbsp";
                    message += "</td>";
                    message += day.HeatIndexValid ? "<td bgcolor='#ffa0a0' align='right'>" + day.HeatIndexHigh.ToString("F1") : "<td bgcolor='grey'>&nbsp";
                    message += "</td>";
                    message += "<td bgcolor='#ffc0c0' align='right'>" + day.PressureHigh.ToString(options.unitsImperial ? "F3" : "F1") + "</td>";
                    message += "<td bgcolor='#c0c0ff' align='right'>" + day.PressureLow.ToString(options.unitsImperial ? "F3" : "F1") + "</td>";
                    message += "<td bgcolor='#ffc0ff' align='right'>" + day.WindSpeed.ToString("F2") + "</td>";
                    message += "<td align='right'>" + day.RainTotal.ToString("F2") + "</td>";
                    message += "<td align='right'>" + day.RainRateMax.ToString("F2") + "</td>";
                    message += "</tr>";

                    // summaries
                    if (day.InTempHigh > inMax) inMax = day.InTempHigh;
                    if (day.InTempLow < inMin) inMin = day.InTempLow;
                    if (day.InHumHigh > humMax) humMax = day.InHumHigh;
                    if (day.InHumLow < humMin) humMin = day.InHumLow;
                    if (day.OutTempHigh > outMax) outMax = day.OutTempHigh;
                    if (day.OutTempLow < outMin) outMin = day.OutTempLow;
                    if (day.DewPointHigh > dewMax) dewMax = day.DewPointHigh;
                    if (day.DewPointLow < dewMin) dewMin = day.DewPointLow;
                    if (day.OutHumHigh > hsMax) hsMax = day.OutHumHigh;
                    if (day.OutHumLow < hsMin) hsMin = day.OutHumLow;
                    if (day.WindChillValid) wcValid = true;
                    if (day.HeatIndexValid) htValid = true;
                    // wcMin and htMax take every day's value whatever its validity flag; the flags
                    // only control whether the summary shows them.
                    if (day.WindChillLow < wcMin) wcMin = day.WindChillLow;
                    if (day.HeatIndexHigh > htMax) htMax = day.HeatIndexHigh;
                    if (day.PressureHigh > pressMax) pressMax = day.PressureHigh;
                    if (day.PressureLow < pressMin) pressMin = day.PressureLow;
                    if (day.WindSpeed > wndMax) wndMax = day.WindSpeed;
                    // Rain is the one column that is summed across days; every other summary
                    // column keeps only an extreme.
                    rainTotal += day.RainTotal;
                    if (day.RainRateMax > rainMax) rainMax = day.RainRateMax;
                }
            }
            // The heading spans 18 columns, matching the date column plus the 17 data columns in
            // each row.
            message += "<tr><th colspan='18'>Summary Highs, Lows and Totals</th></tr>";
            // The first summary cell holds the number of days counted instead of a date.
            message += "<th align='right'>" + count.ToString() + "</th>";
            message += "<th bgcolor='#ffc0c0' align='right'>" + inMax.ToString("F1") + "</th>";
            message += "<th bgcolor='#c0c0ff' align='right'>" + inMin.ToString("F1") + "</th>";
            message += "<th bgcolor='#ffc0c0' align='right'>" + humMax.ToString() + "</th>";
            message += "<th bgcolor='#c0c0ff' align='right'>" + humMin.ToString() + "</th>";
            message += "<th bgcolor='#ffc0c0' align='right'>" + outMax.ToString("F1") + "</th>";
            message += "<th bgcolor='#c0c0ff' align='right'>" + outMin.ToString("F1") + "</th>";
            message += "<th bgcolor='#ffc0c0' align='right'>" + dewMax.ToString("F1") + "</th>";
            message += "<th bgcolor='#c0c0ff' align='right'>" + dewMin.ToString("F1") + "</th>";
            message += "<th bgcolor='#ffc0c0' align='right'>" + hsMax.ToString() + "</th>";
            message += "<th bgcolor='#c0c0ff' align='right'>" + hsMin.ToString() + "</th>";
            message += wcValid ? "<th bgcolor='#a0a0ff' align='right'>" + wcMin.ToString("F1") + "</th>" : "<th bgcolor='grey'>&nbsp</th>";
            message += htValid ? "<th bgcolor='#ffa0a0' align='right'>" + htMax.ToString("F1") + "</th>" : "<th bgcolor='grey'>&nbsp</th>";
            // Summary pressure uses the same precision rule as the daily rows: three decimals in
            // imperial, one in metric.
            message += "<th bgcolor='#ffc0c0' align='right'>" + pressMax.ToString(options.unitsImperial ? "F3" : "F1") + "</th>";
            message += "<th bgcolor='#c0c0ff' align='right'>" + pressMin.ToString(options.unitsImperial ? "F3" : "F1") + "</th>";
            message += "<th bgcolor='#ffc0ff' align='right'>" + wndMax.ToString("F2") + "</th>";
            message += "<th align='right'>" + rainTotal.ToString("F2") + "</th>";
            message += "<th align='right'>" + rainMax.ToString("F2") + "</th></tr>";
            message += "</table>";
            // Returns the HTML table; the caller supplies any surrounding text or styling.
            return message;
        }
    }
}
