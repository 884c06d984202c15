/*
 * Builds the rotating marquee text and the small HTML canvas gauges for the main form, and works
 * out moon-phase and sunrise/sunset data for them. PopulateNews fetches '|'-separated news from a
 * server at most once every ten minutes into NewsItems. PopulateMarquee then merges those items
 * with the weather alerts, an update notice, a support notice, today's extremes read from the
 * registry and a moon-phase line into MarqueeItems. MoonPhase and SRSS hand back their results by
 * writing shared fields (mage, pct, nextNewMoon, nextFullMoon and the intdata sun times), so
 * callers read those fields only after calling them. TempBar, HumBar, SignalStrengthMeter and
 * BatteryIndicator check their scale and '#'-plus-hex color arguments through checkColor. Each
 * returns either an error string or a canvas element with inline drawing script.
 */
namespace GenericHid
{
    #region NameSpaces

    using System;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.Threading;
    using System.Net;
    using System.IO;
    using System.Collections.Generic;
    using System.Reflection;                                    // Needed for Directory Search
    using System.Security.Principal;                            // Needed for Run as Administrator
    using System.Security.Cryptography;
    using System.Linq;
    using System.Runtime.InteropServices;                       // Used to get environment version
    using System.Xml.Serialization;
    using Microsoft.Win32;
    using System.Globalization;
    using System.ServiceModel.Syndication;
    using System.Data;

    using System.Linq.Expressions;

    using System.Windows;
    using System.Media;

    using System.Web;

    using System.Windows.Forms.DataVisualization.Charting;

    using System.ServiceModel;
    using System.Data.SqlClient;

    using System.Management;

// ReSharper disable LocalizableElement

    #endregion

    /// <summary>
    ///  The Front Form
    /// </summary>
    public partial class FrmMain : Form
    {
        #region Private Funcs for Marquee and extra data

        // Populate the Marquee items based on NWS/EC Alerts
        private void PopulateMarquee()
        {
                  
            // The list is rebuilt from scratch on each call. The counter i walks NewsItems so each
            // news item is used at most once, and weatheralert decides whether anything besides
            // alerts is shown.
            MarqueeItems.Clear();
            int i = 0;
            bool weatheralert = false;

            // Every alert is copied first, so alerts always lead the marquee. A title counts as a
            // watch or warning only when its lowercased text contains the word with a space on
            // each side.
            for (int j = 0; j < NWSalertItems.Count; j++)
            {
                MarqueeItems.Add(new NWSalertItem(NWSalertItems[j].AlertID,NWSalertItems[j].AlertTitle, NWSalertItems[j].AlertLink));
                if (NWSalertItems[j].AlertTitle.ToLower().Contains(" watch ") ||
                    NWSalertItems[j].AlertTitle.ToLower().Contains(" warning "))
                {
                    weatheralert = true;
                }
            }

            // When any watch or warning exists, all the filler items below are skipped, so the
            // marquee carries the alerts alone.
            if (!weatheralert)
            {
                // C# evaluates arguments left to right, so NewsTitle is read at index i before the
                // i++ in the link argument advances it, and both values come from the same news
                // item. The Count check before each use keeps i in range.
                if (NewsItems.Count>i)
                    MarqueeItems.Add(new NWSalertItem("",NewsItems[i].NewsTitle, NewsItems[i++].NewsLink));

                // UPDATE NOTICE
                if (updateDesc != "")
                {
                    // The update notice appears only when updateDesc is non-empty, and it links to
                    // the forum board.
                    MarqueeItems.Add(new NWSalertItem("",
                        "VIS Reader Update to version " + updateVersion + " available" + "\r\n" + updateDesc,
                        "http://forum.example/index.php/board,10.0.html"));
                }

                // CALL FOR SUPPORT NOTICE
                if (! (options.license18S || options.licenseCWOP || options.licenseMiniWeb || options.licenseSQL18S))
                {
                    // The support notice is shown only when none of the four license flags is set.
                    MarqueeItems.Add(new NWSalertItem("",
                        "Show your support for the VIS Reader by subscribing; a basic subscription is only US$12 per year and supports development",
                        ""
                        )
                        
                        );
                }

                // TODAY PEAKS AND VALLEYS
                var min=float.Parse((String)Registry.GetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Limits", "templowtoday", "0"));
                // The three daily extremes are stored as strings under the Limits key:
                // temperatures in Fahrenheit and peak wind in kph. Metric display passes the
                // temperatures through options.Unit.FtoC, and imperial display multiplies the wind
                // by 0.6213712, so a 50 kph peak prints as "31.07 mph".
                var max=float.Parse((String)Registry.GetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Limits", "temphightoday", "0"));
                var wpeak = float.Parse((String)Registry.GetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Limits", "windpeaktoday", "0"));
                MarqueeItems.Add(new NWSalertItem("", "Temperature Today: High " +
                                                      (options.unitsImperial ? max.ToString("F1") + "F" : options.Unit.FtoC(max).ToString("F1") + "C") +
                                                      " Low " +
                                                      (options.unitsImperial ? min.ToString("F1") + "F" : options.Unit.FtoC(min).ToString("F1") + "C") +
                                                      "\r\nPeak Wind Today: " +
                                                      (options.unitsImperial ? (wpeak * 0.6213712).ToString("F2") + " mph" : wpeak.ToString("F2") + " kph"), ""));

                if (NewsItems.Count>i)
                    MarqueeItems.Add( new NWSalertItem("",NewsItems[i].NewsTitle, NewsItems[i++].NewsLink));

                // DEW POINT AND FEELS LIKE
                if (fulldataset && curobs != null)
                {
                // This item needs both a full data set and a current observation. Dew point and
                // apparent temperature are printed as stored, with only the unit letter chosen by
                // options.unitsImperial.
                MarqueeItems.Add(new NWSalertItem("",
                        "Current Dew Point: " + curobs.DewPoint.ToString("F1") + (options.unitsImperial ? "F" : "C") +
                        "\r\nIt feels like " + curobs.Apparent.ToString("F1") + (options.unitsImperial ? "F" : "C") +
                        " outside", ""));
                }
                
                if (NewsItems.Count > i)
                    MarqueeItems.Add(new NWSalertItem("", NewsItems[i].NewsTitle, NewsItems[i++].NewsLink));

                // MOON PHASE
                var m = MoonPhase();
                // MoonPhase must run before this line because it sets the mage and pct fields read
                // here, as well as returning the phase name.
                MarqueeItems.Add(new NWSalertItem("", "Moon Phase: " + m + ", " + mage.ToString("F3") + " days" +
                                                      "\r\n" + pct.ToString("F2") +
                                                      "% of face is illuminated", ""));

                // FORUM ADS
                
                MarqueeItems.Add(new NWSalertItem("",
                    "Stay up-to-date by visiting the VIS Community Forum often",
                    "http://forum.example/index.php/board,10.0.html"));
                // Any news items not used in the slots above are appended at the end, in their
                // original order.
                while (NewsItems.Count>i)
                    MarqueeItems.Add(new NWSalertItem("",NewsItems[i].NewsTitle, NewsItems[i++].NewsLink));

            }
                        
            // marqueeIndex ends one past the last index of the rebuilt list.
            marqueeIndex = MarqueeItems.Count;
        }
        
        // Get the present Moon phase
        private string MoonPhase()
        {
            // This is the mean synodic month in days, and every phase boundary below is a fraction
            // of it.
            const double lunardays = 29.530588853;
            string phase;

            // reference new moon
            var recentNewMoon = new DateTime(2014, 8, 25, 10, 13, 0);        

            // mage is the moon's age in days: the time since the fixed reference new moon, reduced
            // modulo the synodic month. For any moment after the reference it falls between 0 and
            // 29.53.
            mage = (DateTime.Now - recentNewMoon).TotalDays % lunardays;

			// percent of the moon face that is illuminated
            pct = (mage < lunardays / 2) ? mage : lunardays - (mage);
			// The divisor is half the synodic month divided by 100, so pct rises linearly from 0
			// at new moon to 100 at full moon and falls back again. For example, an age of 7.38
			// days gives 7.38 / 0.14765 ≈ 50.0.
			pct /= 0.147652944265;

            // New covers ages under half a day or over 29 days.
            if (mage < 0.5 || (mage > 29))
            {
                phase = "New";
            }
            else if (mage >= 0.5 && mage <= 6.88264721325)
            {
                // The boundaries are the quarter points of the cycle (7.38, 14.77 and 22.15 days)
                // shifted by half a day, e.g. 7.3826 - 0.5 = 6.8826. First Quarter, Full and Last
                // Quarter therefore each get a one-day window centred on the exact quarter, and
                // the waxing and waning ranges fill the gaps.
                phase = "Waxing Crescent";
            }
            else if (mage >= 6.88264721324 && mage < 7.88264721325)
            {
                phase = "First Quarter";
            }
            else if (mage >= 7.88264721325 && mage < 14.2652944265)
            {
                phase = "Waxing Gibbous";
            }
            else if (mage >= 14.2652944264 && mage < 15.2652944265)
            {
                phase = "Full";
            }
            else if (mage > 15.2652944264 && mage < 21.64794162975)
            {
                phase = "Waning Gibbous";
            }
            else if (mage > 21.64794162974 && mage < 22.64794163975)
            {
                phase = "Last Quarter";
            }
            else
            {
                // Waning Crescent takes what is left, from the end of Last Quarter up to 29 days.
                phase = "Waning Crescent";
            }

            nextNewMoon = DateTime.Now.AddDays((lunardays - mage));
            // Before the half-cycle point the full moon is still ahead in this cycle; otherwise it
            // comes half a cycle after the next new moon. For example, an age of 20 days gives the
            // next new moon in 9.53 days and the next full moon in 9.53 + 14.77 = 24.30 days.
            if (mage < lunardays/2)
            {
                nextFullMoon = DateTime.Now.AddDays((lunardays / 2 - mage));
            }
            else
            {
                nextFullMoon = nextNewMoon.AddDays(lunardays/2);
            }

            return phase;
        }


        // Obtain News items from VIS News Server
        private void PopulateNews()
        {
            // success becomes true once the download returns a body, and it only gates the form
            // log line at the end.
            var success = false;
            
            // only fetch every 10 minutes
            if (DateTime.Now - lastnews > new TimeSpan(0, 10, 0))
            {
                // The timestamp is taken before the request, so a failed download also waits the
                // full ten minutes before the next attempt.
                lastnews = DateTime.Now;

                using (var client = new WebClient())
                {
                    try
                    {
                        // The User-Agent carries options.VisID and options.readerVersion.
                        client.Headers.Add("User-Agent", "Mozilla/5.0 (VIS Reader News Check; " + options.VisID + "; " + options.readerVersion + ")");
                        // The whole body is URL-decoded before splitting, so the separators '|'
                        // and '^' may arrive percent-encoded.
                        var response = HttpUtility.UrlDecode(client.DownloadString("http://news.example:8080/NEW"));
                        success = true;
                        // Old items are cleared only after a response arrives, so a request that
                        // throws leaves the previous list in place.
                        NewsItems.Clear();
                        // Each '|' entry is split on '^' into a title and then a link; for example
                        // "A^x|B^y" yields two items. An entry without '^' throws, the catch below
                        // absorbs it, and the items added before it remain.
                        var NewsArray = response.Split('|');
                        for (var i = 0; i < NewsArray.Length; i++)
                        {
                            NewsItems.Add(new NewsItem(NewsArray[i].Split('^')[0], NewsArray[i].Split('^')[1]));
                        }

                        if (options.debug)
                            Logging.logIt(DateTime.Now + " LI01 NEWS GET " + NewsItems.Count.ToString());
                    }
                    catch
                    {
                        // Any failure while downloading or parsing is logged only in debug mode
                        // and otherwise ignored.
                        if (options.debug)
                            Logging.logIt(DateTime.Now + " LE01 NEWS GET FAIL");
                    }
                }

                // add subscription alert for all unlicensed users
                // Add our sales pitch if not licensed
                if ((!options.license18S) && (!options.licenseCWOP) && (!options.licenseSQL18S) && (!options.licenseMiniWeb))
                {
                    // The subscription pitch is appended after the fetched news on each ten-minute
                    // refresh whenever no license flag is set.
                    NewsItems.Add(new NewsItem("SUBSCRIBERS GET WEATHER ALERTS FROM THE NATIONAL WEATHER SERVICE OR ENVIRONMENT CANADA HERE; SET LOCATION CODE IN OPTIONS TO ACTIVATE", ""));
                }

                if (options.logLevel > 1)
                {
                    // The on-form log gets a line only at log level 2 or higher, and only when the
                    // download returned.
                    if (success) LogMessageBox.Text += DateTime.Now + " Updated news\r\n";
                }
            }
        }


        // update threadpool status
        public void UpdateThreads()
        {
            // Busy worker threads are the pool maximum minus the available count, and
            // maxThreadsUsed keeps the highest value seen. For example, a maximum of 1023 with
            // 1019 available means 4 busy threads.
            ThreadPool.GetMaxThreads(out wtm, out ctm);
            ThreadPool.GetAvailableThreads(out atm, out acm);
            if ((wtm-atm)>maxThreadsUsed) maxThreadsUsed = wtm - atm;
            // Both display updates go through MyMarshalToForm under the names "Threads" and
            // "ThreadLevel".
            MyMarshalToForm("Threads","");
            MyMarshalToForm("ThreadLevel", "");
        }

        /// <summary>
        /// Process.Start opens the PDF manual from the application's startup folder with whatever
        /// program the shell associates with PDF files. The F1 handler below does the same.
        /// </summary>
        private void Help_Click(object sender, EventArgs e)
        {
            if (options.debug) Logging.logIt(DateTime.Now + " EI01 OPEN DOC");
            if (options.logLevel > 1) LogMessageBox.Text += DateTime.Now + " Opening documentation\r\n";
            Process.Start(System.Windows.Forms.Application.StartupPath + @"\VISReader-Documentation.pdf");
        }

        private void FrmMain_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (options.debug) Logging.logIt(DateTime.Now + " EI01 OPEN DOC");
            if (options.logLevel > 1) LogMessageBox.Text += DateTime.Now + " Opening documentation\r\n";
            Process.Start(System.Windows.Forms.Application.StartupPath + @"\VISReader-Documentation.pdf");
        }
        
        #endregion
               
        // return the current observation
        public Obs GetCurrentObs()
        {
            // The result is null whenever curobs has not been set, which is the same case
            // PopulateMarquee checks for.
            return curobs;
        }

        // return the current client schedule
        public String GetScheduleTime()
        {
            // The three counters are joined as four-digit uppercase hex each; for example wind 26,
            // baro 255 and eprom 4096 give "001A00FF1000". A counter above 0xFFFF would print more
            // than four digits.
            return windcounter.ToString("X4") + barocounter.ToString("X4") + epromcounter.ToString("X4");
        }

        // get the current set of alerts
        public List<NWSalertItem> GetAlerts()
        {
            // This returns the live list rather than a copy, so callers share and see any later
            // changes to it.
            return NWSalertItems;
        }

        // Compute astro information for the day - sunrise, sunset, solar noon and day length
        /* references
         * http://www.esrl.noaa.gov/gmd/grad/solcalc/calcdetails.html
         */
        private double JD()
        {
            // Julian days begin at noon, hence the hour minus 12. Minutes and seconds then add
            // their fractions of a day to the day number from JDN.
            var now = DateTime.Now;
            return (JDN(now) + (now.Hour - 12) / 24.0 + (now.Minute) / 1440.0 + (now.Second) / 86400.0);
        }

        private double JDN(DateTime n)
        {
            // This is the local UTC offset for the given date; only its Hours component enters the
            // result.
            var o = TimeZone.CurrentTimeZone.GetUtcOffset(n);
            double y;
            double j, g, a;
 
            // January and February count as months 13 and 14 of the previous year
            if (n.Month > 2)
            {
                y = n.Year;
                j = n.Month + 1;
            }
            else
            {
                y = n.Year - 1;
                j = n.Month + 13;
            }
 
            // This is the calendar-to-day-count sum: 365.25 days per year and 30.6001 days per
            // shifted month, plus the day of the month and a fixed constant, with each term
            // floored.
            a = (Math.Floor(Math.Floor(365.25 * y) + Math.Floor(30.6001 * j) + n.Day + 1720995));
            // g is the century number; subtracting it and adding back a quarter of it applies the
            // Gregorian leap-year rule. For the year 2024, g = 20, giving 2 - 20 + 5 = -13.
            g = Math.Floor(0.01 * y);
 
            var jd = a + 2 - g + Math.Floor(0.25 * g) - o.Hours / 24;
            return jd;
        }
        // User JD to get Julian centuries
        public void SRSS(double nl, double lw)
        {
            // handle time zone
            TimeZoneInfo.ClearCachedData();
            // Cached zone data is cleared first so that a daylight-saving or zone change made
            // while the app runs is picked up. The full offset, including any minutes, is used.
            double localOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;

            const double d2r = 0.0174532925;
            const double r2d = 57.2957795;
            var now = DateTime.Now;
            var jd = (JDN(new DateTime(now.Year,now.Month,now.Day,0,0,0)));
            // tx is the time in Julian centuries since the J2000.0 epoch, measured from local
            // midnight of today.
            var tx = (jd - 2451545.0) / 36525;
            // l0 is the sun's geometric mean longitude in degrees, reduced into 0 to 360. m is the
            // sun's mean anomaly, and oee is the eccentricity of Earth's orbit.
            var l0 = (280.46646 + tx * (36000.76983 + tx * 0.0003032)) % 360;
            var m = 357.52911 + tx * (35999.05029 - 0.0001537 * tx);
            var oee = 0.016708634 - tx * (0.000042037 + 0.0000001267 * tx);
            // cee is the equation of centre; adding it to l0 gives the true longitude, which ata
            // then corrects to apparent longitude.
            var cee = Math.Sin(m * d2r) * (1.914602 - tx * (0.004817 + 0.000014 * tx)) + Math.Sin(2 * m * d2r) * (0.019993 - 0.000101 * tx) + Math.Sin(3 * m * d2r) * 0.000289;
            var tl = l0 + cee;
            var ata = tl - 0.00569 - 0.00478 * Math.Sin((125.04 - 1934.136 * tx) * d2r);
            // oe is the mean obliquity of the ecliptic in degrees. coe corrects it, and aoe is the
            // sun's declination derived from coe and ata.
            var oe = 23.0 + (26.0 + ( 21.448 - tx * (46.815 + tx * (0.00059 - tx * 0.001813))) / 60.0) / 60.0;
            var coe = oe + 0.00256 * Math.Cos((125.04 - 1934.136 * tx) * d2r);
            var aoe = r2d * (Math.Asin(Math.Sin(d2r * coe) * Math.Sin(d2r * ata)));
            var eqteY = Math.Tan(d2r*(coe/2))*Math.Tan(d2r*(coe/2));
            // ET is the equation of time in minutes, the gap between apparent and mean solar time.
            var ET = 4*r2d*(eqteY*Math.Sin(2*d2r*l0) - 2*oee*Math.Sin(d2r*m) + 4*oee*eqteY*Math.Sin(d2r*m)*Math.Cos(2*d2r*l0) - 0.5*eqteY*eqteY*Math.Sin(4*d2r*l0) - 1.25*oee*oee*Math.Sin(d2r*m));
            // sob is the sunrise hour angle in degrees, using a 90.833-degree zenith, with nl used
            // as latitude in degrees. Where the sun does not rise or set that day, the Acos
            // argument leaves [-1, 1] and Math.Acos returns NaN.
            var sob = r2d*(Math.Acos(Math.Cos(d2r*90.833)/(Math.Cos(d2r*nl)*Math.Cos(d2r*aoe))-Math.Tan(d2r*nl)*Math.Tan(d2r*aoe)));
            // mnnt is solar noon as a fraction of the local day: 720 minutes, less 4 minutes per
            // degree of lw, less ET, plus the zone offset in minutes. For example, lw = -75, ET =
            // 0 and an offset of -5 h give (720 + 300 - 300) / 1440 = 0.5, so noon falls at 12:00.
            var mnnt = (720 - 4*(lw) - ET + localOffset*60)/1440;
            intdata.noon = new DateTime(now.Year,now.Month,now.Day,0,0,0).AddDays(mnnt);
            // Each degree of hour angle is 4 minutes, so sunrise and sunset sit sob*4 minutes
            // either side of noon, and duration is sob*8 minutes. With sob = 90 and the example
            // above, that gives 06:00, 18:00 and 720 minutes.
            intdata.sunrise = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddDays(mnnt - (sob*4)/1440);
            intdata.sunset = new DateTime(now.Year,now.Month,now.Day,0,0,0).AddDays(mnnt+(sob*4)/1440);
            intdata.duration = sob * 8;

        }

        #region Colors and Bars

        /// <summary>
        /// Truncates the outdoor Fahrenheit reading to an int and maps it across six bands by
        /// adjusting one channel at a time. It returns "#" followed by red, blue and green as two
        /// hex digits each; for example, 60 gives green 255 - 6*20 = 135, so the result is
        /// "#00FF87".
        /// </summary>
        private string TempColor()
        {
            int red = 0, blue = 0, green = 0, temp=(int)intdata.outtempf;
            // The integer bands do not overlap: below 0, 0 to 39, 40 to 79, 80 to 99, 100 to 119,
            // and 120 and above.
            if (temp < 0)
            {
                red = 6 * Math.Abs(temp);
                blue = 0;
                green = 255;
            }
            if (temp > -1 && temp < 40)
            {
                red = 0;
                blue = 6 * temp;
                green = 255;
            }
            if (temp > 39 && temp < 80)
            {
                red = 0;
                blue = 255;
                green = 255 - 6 * (temp - 40);
            }
            if (temp > 79 && temp < 100)
            {
                red = 12 * (temp - 80);
                blue = 255;
                green = 0;
            }
            if (temp > 99 && temp < 120)
            {
                red = 255;
                blue = 255 - 12 * (temp - 100);
                green = 0;
            }
            if (temp > 119)
            {
                red = 255;
                blue = 0;
                green = 0;
            }

            return "#" + red.ToString("X2") + blue.ToString("X2") + green.ToString("X2");
        }

        /// <summary>
        /// Truncates humidity to an int and maps it through three bands, with the same "#" plus
        /// red, blue, green layout as TempColor. For example, 35 gives red 135, so "#87FF00", and
        /// 70 gives blue 155 and green 100, so "#009B64".
        /// </summary>
        private string HumColor()
        {
            int red = 0, blue = 0, green = 0, hum=(int)intdata.humidity;
            if (hum < 20)
            {
                red = 255;
                blue = 12 * hum;
                green = 0;
            }
            if (hum > 19 && hum < 50)
            {
                red = 255 - 8 * (hum - 20);
                blue = 255;
                green = 0;
            }
            if (hum > 49)
            {
                red = 0;
                blue = 255 - 5 * (hum - 50);
                green = 5 * (hum - 50);
            }

            return "#" + red.ToString("X2") + blue.ToString("X2") + green.ToString("X2");
        }
        /// <summary>
        /// Accepts only a '#' followed by three two-digit hex pairs, in either letter case, and
        /// returns false for anything else. Every bar method runs each color argument through here
        /// before building any markup.
        /// </summary>
        private bool checkColor(string color)
        {
            if (color.Length != 7 || color.Substring(0, 1) != "#")
            {
                return false;
            }
            byte result;
            if (!(Byte.TryParse(color.Substring(1, 2), NumberStyles.AllowHexSpecifier, null, out result))) return false;
            if (!(Byte.TryParse(color.Substring(3, 2), NumberStyles.AllowHexSpecifier, null, out result))) return false;
            if (!(Byte.TryParse(color.Substring(5, 2), NumberStyles.AllowHexSpecifier, null, out result))) return false;
            return true;
        }
        /// <summary>
        /// Returns an error message instead of markup at the first bad argument. scaleFactor is
        /// parsed with the current culture.
        /// </summary>
        private string TempBar(string scaleFactor, string tickColor, string htColor, string ltColor, string ctColor)
        {
            float scale;
            if (!float.TryParse(scaleFactor, out scale))
            {
                return "INVALID SCALE FACTOR";
            }
            if (!checkColor(tickColor))
            {
                return "INVALID TICK COLOR";
            }
            if (!checkColor(htColor))
            {
                return "INVALID HIGH TEMP COLOR";
            }
            if (!checkColor(ltColor))
            {
                return "INVALID LOW TEMP COLOR";
            }
            if (!checkColor(ctColor))
            {
                return "INVALID CURRENT TEMP COLOR";
            }
            float hi, lo;
            // CreateSubKey opens the Limits key, creating it if absent. Missing values default to
            // a high of -40 and a low of 160, so the comparisons below replace both with the
            // current reading, and the current reading also widens stored extremes it lies
            // outside.
            using (var rk = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Limits"))
            {
                hi = float.Parse((String)rk.GetValue("temphightoday", "-40"));
                lo = float.Parse((String)rk.GetValue("templowtoday", "160"));
                if(intdata.outtempf < lo) lo = intdata.outtempf;
                if(intdata.outtempf > hi) hi = intdata.outtempf;
            }

            // The canvas is sized in device pixels by scale, while ctx1.scale lets every drawing
            // call work in a fixed 400 by 40 space.
            var w = (int)(400*scale);
            var h = (int)(40*scale);
            var s = "";
            s += "<canvas id='tempbar' width='" + w + "' height='" + h + "' style='border:0px;'></canvas>";
            s += "<script type='text/javascript'>";
            s += "var tb=document.getElementById('tempbar');var ctx1=tb.getContext('2d');ctx1.scale(" + scale + "," + scale + ");ctx1.save();"; // add an explicit save to the top of the script
            s += "var grd1=ctx1.createLinearGradient(0, 0, 400, 0);";
            s += "grd1.addColorStop(0,'violet');grd1.addColorStop(0.2,'blue');grd1.addColorStop(0.4,'lightblue');";
            s += "grd1.addColorStop(0.6,'green');grd1.addColorStop(0.7,'yellow');grd1.addColorStop(0.9,'red');grd1.addColorStop(1,'red');";
            s += "ctx1.fillStyle=grd1;ctx1.fillRect(0, 16, 400, 3);ctx1.restore();ctx1.save();";
            s += "ctx1.strokeStyle='" + tickColor + "';";
            // Ticks fall every 20 units, each drawn three pixels wide, giving 21 ticks from 0 to
            // 400.
            s += "for(var j=0;j<=400;j=j+20){ctx1.moveTo(j-1,7);ctx1.lineTo(j-1,14);ctx1.moveTo(j,7);ctx1.lineTo(j,14);";
            s += "ctx1.moveTo(j+1,7);ctx1.lineTo(j+1,14);}ctx1.stroke();ctx1.restore();ctx1.save();";

            // Fahrenheit maps to x as (t + 40) * 2, so -40 lands at 0, 160 at 400, and each tick
            // spans 10 degrees; a high of 75 gives x = 230. The high marker is a triangle below
            // the bar extending right from x to x + 10.
            var x = (int)((hi + 40.0) * 2);
            var x1 = x - 10;
            var x2 = x + 10;
            s += "ctx1.moveTo(" + x + ", 20);ctx1.strokeStyle='" + htColor + "';ctx1.fillStyle='" + htColor + "';";
            s += "ctx1.beginPath();ctx1.lineTo(" + x + ", 33);ctx1.lineTo(" + x2 + ",33);ctx1.lineTo(" + x + ",20);";
            s += "ctx1.fill();ctx1.stroke();ctx1.restore();ctx1.save();";

            // The low marker mirrors the high one, extending left from x - 10 to x.
            x = (int)((lo + 40.0) * 2);
            x1 = x - 10;
            x2 = x + 10;
            s += "ctx1.moveTo(" + x + ", 20);ctx1.strokeStyle='" + ltColor + "';ctx1.fillStyle='" + ltColor + "';";
            s += "ctx1.beginPath();ctx1.lineTo(" + x + ", 33);ctx1.lineTo(" + x1 + ",33);ctx1.lineTo(" + x + ",20);";
            s += "ctx1.fill();ctx1.stroke();ctx1.restore();";

            x = (int)((intdata.outtempf + 40.0f) * 2);
            x1 = x - 10;
            x2 = x + 10;
            // "---" in TempF means there is no current reading, so no current marker is drawn.
            // Otherwise a downward triangle 20 units wide sits above the bar with its tip touching
            // the bar.
            if (TempF.Text == "---")
            {
                x = 0;
            }
            else
            {
                s += "ctx1.moveTo(" + x + ", 14);ctx1.strokeStyle='" + ctColor + "';ctx1.fillStyle='" + ctColor + "';";
                s += "ctx1.beginPath();ctx1.lineTo(" + x1 + ", 1);ctx1.lineTo(" + x2 + ",1);ctx1.lineTo(" + x + ",14);";
                s += "ctx1.fill();";
            }
            s += "</script>";
            return s;
        }
        /// <summary>
        /// Follows the same check-then-draw pattern as TempBar, on a 'humbar' canvas with context
        /// ctx2. Its ticks fall every 40 units, so each one marks 10 percent.
        /// </summary>
        private string HumBar(string scaleFactor, string tickColor, string markerColor)
        {
            float scale;
            if (!float.TryParse(scaleFactor, out scale))
            {
                return "INVALID SCALE FACTOR";
            }
            if (!checkColor(tickColor))
            {
                return "INVALID TICK COLOR";
            }
            if (!checkColor(markerColor))
            {
                return "INVALID MARKER COLOR";
            }

            var w = (int)(400 * scale);
            var h = (int)(40 * scale);
            var s = "";
            s += "<canvas id='humbar' width='" + w + "' height='" + h + "' style='border:0px;'></canvas>";
            s += "<script type='text/javascript'>";
            s += "var hb = document.getElementById('humbar');var ctx2 = hb.getContext('2d');ctx2.scale(" + scale + "," + scale + ");";
            s += "var grd2 = ctx2.createLinearGradient(0, 0, 400, 0);";
            s += "grd2.addColorStop(0, 'red');grd2.addColorStop(0.20, 'yellow');grd2.addColorStop(0.50, 'green');grd2.addColorStop(1, 'blue');";
            s += "ctx2.fillStyle = grd2;ctx2.fillRect(0, 16, 400, 3);ctx2.stroke();";
            s += "ctx2.strokeStyle='" + tickColor + "';for(var j=0;j<=400;j=j+40){ctx2.moveTo(j-1,7);ctx2.lineTo(j-1,14);ctx2.moveTo(j,7);ctx2.lineTo(j,14);";
            s += "ctx2.moveTo(j+1,7);ctx2.lineTo(j+1,14);}ctx2.stroke();";

            // The cast applies before the multiply, so humidity is truncated first and then scaled
            // by 4: 55.7 percent gives 220, and 100 percent gives 400.
            var x = (int)intdata.humidity * 4;
            var x1 = x - 10;
            var x2 = x + 10;
            // As with TempBar, "---" suppresses the marker.
            if (Humidity.Text == "---")
            {
                x = 0;
            }
            else
            {
                s += "ctx2.moveTo(" + x + ", 14);ctx2.strokeStyle='" + markerColor + "';ctx2.fillStyle='" + markerColor + "';";
                s += "ctx2.beginPath();ctx2.lineTo(" + x1 + ", 1);ctx2.lineTo(" + x2 + ",1);ctx2.lineTo(" + x + ",14);";
                s += "ctx2.fill();ctx2.stroke();";
            }
            s += "</script>";
            return s;
        }

        /// <summary>
        /// Draws in a 100 by 100 space. When options.rssi is 0 it shows "LOS" and "WAITING". For 1
        /// to 3 it draws that many bars of rising height on a shared base at y = 80, plus
        /// Channel.Text and the word "SIGNAL".
        /// </summary>
        private string SignalStrengthMeter(string scaleFactor, string losColor, string txtColor, string channelColor, string ss1Color, string ss2color,string ss3color)
        {
            float scale;
            if (!float.TryParse(scaleFactor, out scale))
            {
                return "INVALID SCALE FACTOR";
            }
            if (!checkColor(losColor))
            {
                return "INVALID LOS COLOR";
            }
            if (!checkColor(txtColor))
            {
                return "INVALID TEXT COLOR";
            }
            if (!checkColor(channelColor))
            {
                return "INVALID CHANNEL COLOR";
            }
            if (!checkColor(ss1Color))
            {
                return "INVALID SS1 COLOR";
            }
            if (!checkColor(ss2color))
            {
                return "INVALID SS2 COLOR";
            }
            if (!checkColor(ss3color))
            {
                return "INVALID SS3 COLOR";
            }

            var w = (int)(100 * scale);
            var h = (int)(100 * scale);
            var s = "";
            s += "<canvas id='rssi' width='" + w + "' height='" + h + "' style='border:0px;'></canvas>";
            s += "<script type='text/javascript'>var rs=document.getElementById('rssi');var ctxr=rs.getContext('2d');";
            
            s += "ctxr.scale(" + scale + "," + scale + ");";

            if (options.rssi == 0)
            {
                s += "ctxr.font='bold 50px Arial';ctxr.textAlign='center';ctxr.textBaseline='middle';";
                s += "ctxr.fillStyle='" + losColor + "';ctxr.fillText('LOS',50,50);";
                s += "ctxr.font='bold 20px Arial';ctxr.fillStyle='" + txtColor + "';";
                s += "ctxr.fillText('WAITING',50,90);";
            }
            else
            {
                s += "ctxr.save();";
                // A single fill color is chosen for all bars from the level: ss1 for one bar, ss2
                // for two and ss3 for three.
                switch (options.rssi)
                {
                    case 1:
                        s += "ctxr.fillStyle='" + ss1Color + "';";
                        break;
                    case 2:
                        s += "ctxr.fillStyle='" + ss2color + "';";
                        break;
                    case 3:
                        s += "ctxr.fillStyle='" + ss3color + "';";
                        break;
                }
                s += "ctxr.fillRect(0,50,15,30);";
                if (options.rssi > 1)
                {
                    s += "ctxr.fillRect(25,30,15,50);";
                }
                if (options.rssi > 2)
                {
                    s += "ctxr.fillRect(50,10,15,70);";
                }
                s += "ctxr.stroke();ctxr.restore();ctxr.save();";
                s += "ctxr.fillStyle='" + channelColor + "';ctxr.font='bold 20px Arial';ctxr.textAlign='center';ctxr.textBaseline='middle';";
                // Channel.Text is written into the script as a quoted string and drawn at x = 6.
                s += "ctxr.fillText('" + this.Channel.Text + "',6,35);ctxr.restore();";
                s += "ctxr.fillStyle='" + txtColor + "';ctxr.font='bold 20px Arial';ctxr.textAlign='center';ctxr.textBaseline='middle';";
                s += "ctxr.fillText('SIGNAL',34,90);";
            }
            s += "</script>";
            return s;
        }

        /// <summary>
        /// Draws in a 50 by 100 space: an outlined body with a small terminal cap on top in the
        /// outline color. Inside it goes either a green fill covering nearly the whole body when
        /// options.batteryok is set, or a short red fill in the lower part otherwise.
        /// </summary>
        private string BatteryIndicator(string scaleFactor, string outline)
        {
            float scale;
            if (!float.TryParse(scaleFactor, out scale))
            {
                return "INVALID SCALE FACTOR";
            }
            if (!checkColor(outline))
            {
                return "INVALID OUTLINE COLOR";
            }

            var w = (int)(50 * scale);
            var h = (int)(100 * scale);
            var s = "";
            s += "<canvas id='bat' width='" + w + "' height='" + h + "' style='border:0px;'></canvas>";
            s += "<script type='text/javascript'>var rs=document.getElementById('bat');var ctxbatt=rs.getContext('2d');";

            s += "ctxbatt.scale(" + scale + "," + scale + ");ctxbatt.save();";
            s += "ctxbatt.strokeStyle='" + outline + "';";
            s += "ctxbatt.lineWidth='5';";
            s += "ctxbatt.strokeRect(10,12,30,85);";
            s += "ctxbatt.fillStyle='" + outline + "';";
            s += "ctxbatt.fillRect(18,4,14,8);";
            s += "ctxbatt.restore();";
            if (options.batteryok)
            {
                s += "ctxbatt.fillStyle='#00ff00';";
                s += "ctxbatt.fillRect(14,15,22,79);";
            }
            else
            {
                s += "ctxbatt.fillStyle='#ff0000';";
                s += "ctxbatt.fillRect(14,60,22,34);";
            }
            s += "</script>";
            return s;
        }

        #endregion
    }
}
