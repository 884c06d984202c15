/*
 * Builds the reply to each request made to the built-in web page server. MiniWebElements maps the
 * requested URL to one of two things: a file under MiniWebFolder, or a chart image in the
 * application's startup folder. It returns one string whose prefix tells what kind of reply it is.
 * Before it touches the URL, it waits until the background reader and chart worker are idle and
 * the wind and barometer counters are in range. Text files then have {NAME} placeholders filled
 * from shared form state, the registry, rain counters, sun and moon data and record data, and
 * generated graphics markup is added; CSS, JS and HTML each get a different subset.
 * MiniWebPathInFolder keeps file requests inside the page folder. Failures come back as 400, 404
 * or 500 text, and exceptions are also appended to a dump file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Drawing;
using System.Management;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System.Threading;
using System.Data.SqlClient;

namespace GenericHid
{
    public partial class FrmMain : Form
    {

        /// <summary>
        /// Returns one of these strings: "IMG:" plus a file path for images; "HTM:", "JS:" or
        /// "CSS:" plus the file text with its placeholders filled; or a plain status text that
        /// begins with 400, 404 or 500. The method reads the form's shared fields (curobs, intdata,
        /// options, RecordData and the counters) directly, so each reply shows whatever those
        /// fields hold at that moment.
        /// </summary>
        public string MiniWebElements(HttpListenerRequest request)
        {
            // UpdateThreads and the wait loop below both run before the try block. Anything thrown
            // there reaches the caller instead of becoming the 500 reply.
            UpdateThreads();

            // outp stays empty unless one branch fills it. If it is still empty after the
            // extension checks, the reply becomes the 400 text.
            string outp = "";
            // space holds the kind prefix for text replies. It is set only for html, htm, js and
            // css, which are also the only extensions that use it.
            string space = "";

            // ensure all threads finished
            while (!fulldataset || BGReadR3.IsBusy || GenCharts.IsBusy || windcounter > 16 || windcounter < 1 || barocounter > 58 || barocounter < 1) { Thread.Sleep(1000); }

            // The polling loop above sleeps one second per pass. It stops only when fulldataset is
            // set, BGReadR3 and GenCharts are not busy, windcounter is between 1 and 16 and
            // barocounter is between 1 and 58. The REFRESH value further down depends on that
            // windcounter range.
            try
            {
                WSUP.ForeColor = Color.DarkGoldenrod;
                // The request count is kept only as the label's text: it is parsed, incremented
                // and written back. If the label holds anything other than an integer, int.Parse
                // throws and the request ends as the 500 reply.
                MiniWebReq.Text = (int.Parse(MiniWebReq.Text) + 1).ToString();
                MiniWebReq.ForeColor = Color.DarkGoldenrod;
                string url = request.RawUrl;
                // The root URL becomes index.html if that file exists in MiniWebFolder, otherwise
                // MiniWebTest.HTML. The new name still goes through the existence and folder
                // checks below, so a missing test page gives the 404 text.
                if (url == "/")
                {
                    if (!File.Exists(MiniWebFolder + "index.html"))
                    {
                        url = "/MiniWebTest.HTML";
                    }
                    else
                    {
                        url = "/index.html";
                    }
                }
                // Chart images and the favicon come from the startup folder, not from
                // MiniWebFolder. These exact URLs return at once, with no access logging, no
                // existence check and no folder check, so a missing image file is not detected
                // here.
                string participant_id = Application.StartupPath;
                participant_id += @"\";
                // For generated images, return the image path
                if (url == "/tempchart.png")
                {
                    return @"IMG:" + participant_id + @"tempchart.png";
                }
                else if (url == "/humchart.png")
                {
                    return @"IMG:" + participant_id + @"humchart.png";
                }
                else if (url == "/dewchart.png")
                {
                    return @"IMG:" + participant_id + @"dewchart.png";
                }
                else if (url == "/preschart.png")
                {
                    return @"IMG:" + participant_id + @"preschart.png";
                }
                else if (url == "/windchart.png")
                {
                    return @"IMG:" + participant_id + @"windchart.png";
                }
                else if (url == "/rainchart.png")
                {
                    return @"IMG:" + participant_id + @"rainchart.png";
                }
                else if (url == "/rainichart.png")
                {
                    return @"IMG:" + participant_id + @"rainichart.png";
                }
                else if (url == "/favicon.ico")
                {
                    return @"IMG:" + participant_id + @"favicon.ico";
                }
                else
                {
                    // is the access local or remote?
                    string cip = request.RemoteEndPoint.Address.ToString();
                    // The client address text is matched against the IPv4 and IPv6 loopback forms.
                    // Loopback requests skip both logs but are otherwise served exactly like
                    // remote ones.
                    if (cip.Contains("127.0.0.1") || cip.Contains("::1"))
                    {
                        // local - no logging, most likely the app own internal http traffic
                    }
                    else
                    {
                        // record access details in http log if logging http activity enabled
                        if (options.loghttp) MyMarshalToForm("AddTotextbox1", DateTime.Now + " HTTP request: " + cip + " " + url + "\r\n");

                        // if additional debug logging is enabled, add to it as well
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " MI02 " + "HTTP ACCESS " + cip + url);
                    }

                    // make sure the requested file exists
                    string req_file = MiniWebFolder + url.Substring(1).Replace("/", @"\");
                    // req_file is MiniWebFolder plus the URL without its leading slash, with
                    // forward slashes turned into backslashes; for example "/css/site.css" becomes
                    // "C:\VIS\MiniWeb\css\site.css". Both tests must pass. A URL whose ".."
                    // segments resolve outside the folder fails MiniWebPathInFolder and gets the
                    // same 404 text as a missing file.
                    if (File.Exists(req_file) && MiniWebPathInFolder(req_file, MiniWebFolder))
                    {
                        // proceed with request
                        // get the extension
                        string ext = Path.GetExtension(req_file).Substring(1).ToLower();
                        // ext is the extension without its dot, in lower case, so "Index.HTML"
                        // gives "html". A file with no extension makes Substring(1) throw on the
                        // empty extension, and the catch turns that into the 500 reply.
                        if (ext == "html" || ext == "htm")
                        {
                            space = @"HTM:";
                        }
                        if (ext == "js")
                        {
                            space = @"JS:";
                        }
                        if (ext == "css")
                        {
                            space = @"CSS:";
                        }
                        // The whole file is read into memory with its kind prefix in front. Every
                        // Replace that follows is a plain substring swap of every occurrence. A
                        // placeholder the code does not know, or one whose branch is skipped,
                        // stays in the output unchanged. CSS gets only the two colours, JS gets
                        // all data values but no HTML-producing tags, and HTML gets everything.
                        if (ext == "html" || ext == "htm" || ext == "css" || ext == "js")
                        {
                            // text or html - replace constants with found values
                            outp = space + File.ReadAllText(req_file);
                            // The colour placeholders are the only ones filled before the CSS
                            // split. A stylesheet can therefore colour items by temperature and
                            // humidity but gets no readings.
                            outp = outp.Replace("{TEMPCOLOR}", TempColor());
                            outp = outp.Replace("{HUMCOLOR}", HumColor());
                            if (ext != "css")
                            {
                                // From here to the JS split, the values are the text form of
                                // curobs and intdata fields. Except where shown, they are
                                // formatted as stored, with no unit conversion in this method.
                                outp = outp.Replace("{OBSTIME}", curobs.Time.ToLongTimeString());
                                // "R" is the RFC 1123 pattern. It does not convert the value to
                                // UTC, so the text is correct only if UTime already holds
                                // universal time.
                                outp = outp.Replace("{OBSUTIME}", curobs.UTime.ToString("R"));
                                outp = outp.Replace("{OBSDATE}", curobs.Time.ToShortDateString());
                                // The zone name is worked out only when the page asks for it.
                                // ClearCachedData makes TimeZoneInfo.Local reflect a zone or
                                // daylight-saving change made while the program is running. The
                                // name shown is the daylight name or the standard name, depending
                                // on whether the current local time is in daylight saving.
                                if (outp.Contains("{TZNAME}"))
                                {
                                    TimeZoneInfo.ClearCachedData();
                                    TimeZoneInfo localZone = TimeZoneInfo.Local;
                                    outp = outp.Replace("{TZNAME}", localZone.IsDaylightSavingTime(DateTime.Now) ? localZone.DaylightName : localZone.StandardName);
                                }
                                outp = outp.Replace("{CONDS}", Notification.DescriptiveConditions());
                                outp = outp.Replace("{TEMP}", curobs.Temp.ToString("F1"));
                                outp = outp.Replace("{TEMPTREND}", TrendText(intdata.tempTrend));
                                outp = outp.Replace("{DEWPT}", curobs.DewPoint.ToString("F1"));
                                outp = outp.Replace("{APPARENT}", curobs.Apparent.ToString("F1"));
                                outp = outp.Replace("{HEATINDEX}", curobs.HeatIndex.ToString("F1"));
                                outp = outp.Replace("{WINDCHILL}", curobs.WindChill.ToString("F1"));
                                // CreateSubKey opens the Limits key under the current user,
                                // creating it if needed, and the using block closes it. The stored
                                // values are strings parsed with the current culture. The
                                // defaults, high -40 and low 160, lie outside any normal reading,
                                // so the current outtempf replaces them. For example, with nothing
                                // stored and outtempf 72.5, both show 72.5; with a stored high of
                                // 80 and outtempf 85, the high shows 85.
                                RegistryKey reg = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Limits");
                                using (reg)
                                {
                                    float w = float.Parse((string)reg.GetValue("temphightoday", "-40"));
                                    float m = float.Parse((string)reg.GetValue("templowtoday", "160"));
                                    if (intdata.outtempf < m)
                                    {
                                        m = intdata.outtempf;
                                    }
                                    if (intdata.outtempf > w)
                                    {
                                        w = intdata.outtempf;
                                    }
                                    // w and m are handled as Fahrenheit. They are shown as-is when
                                    // imperial units are on, and passed through FtoC otherwise.
                                    outp = outp.Replace("{TEMPHIGH}", options.unitsImperial ? w.ToString("F1") : options.Unit.FtoC(w).ToString("F1"));
                                    outp = outp.Replace("{TEMPLOW}", options.unitsImperial ? m.ToString("F1") : options.Unit.FtoC(m).ToString("F1"));
                                }
                                outp = outp.Replace("{TEMPUNITS}", options.unitsImperial ? "F" : "C");
                                outp = outp.Replace("{HUM}", curobs.Hum.ToString("F0") + "%");
                                outp = outp.Replace("{HUMTREND}", TrendText(intdata.humtrend));
                                // The "{BARO" prefix also matches {BAROMETER...} tags, so a page
                                // that has only the gauge still causes this registry read. Stored
                                // values are rounded to three decimals as Round(x*1000)/1000, so
                                // 30.12345 becomes 30.123. Unlike the temperature limits, they are
                                // not compared with the current reading, so missing values show
                                // the defaults 28 and 32.
                                if (outp.Contains("{BARO"))
                                {
                                    RegistryKey regb = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Limits");
                                    float b, k;
                                    using (regb)
                                    {
                                        b = (float)Math.Round(double.Parse((string)regb.GetValue("barohightoday", "28")) * 1000) / 1000;
                                        k = (float)Math.Round(float.Parse((string)regb.GetValue("barolowtoday", "32")) * 1000) / 1000;
                                    }

                                    outp = outp.Replace("{BARO}", curobs.Baro.ToString(options.unitsImperial ? "F3" : "F1"));
                                    outp = outp.Replace("{BAROTREND}", TrendText(intdata.baroTrend));
                                    // For metric, inches of mercury are multiplied by 33.86388 to
                                    // give hPa; 29.921 becomes 1013.2. The current Baro value only
                                    // changes its number of decimals, from F3 to F1.
                                    outp = outp.Replace("{BAROHIGH}", options.unitsImperial ? b.ToString("F3") : (b * 33.86388).ToString("F1"));
                                    outp = outp.Replace("{BAROLOW}", options.unitsImperial ? k.ToString("F3") : (k * 33.86388).ToString("F1"));
                                    outp = outp.Replace("{BAROUNITS}", options.unitsImperial ? "inHg" : "hPa");
                                }
                                if (outp.Contains("{CLOUDBASE}"))
                                {
                                    outp = outp.Replace("{CLOUDBASE}", curobs.CloudBase.ToString("F0"));
                                }
                                // rainlast and the three start values are counts in hundredths of
                                // an inch: dividing by 100 gives inches, and multiplying by 25.4
                                // gives mm. A negative difference means the counter wrapped past
                                // 16384 counts, so 163.84 inches are added back. For example, a
                                // start of 16380 and a rainlast of 20 give -163.60 + 163.84 = 0.24
                                // in, shown as 6.10 mm in metric.
                                if (outp.Contains("{RAIN"))
                                {
                                    float a, b, c;
                                    a = (intdata.rainlast - RainStartToday) / 100.0F;
                                    if (a < 0)
                                    {
                                        a = a + (16384 * 0.01F);
                                    }
                                    b = (intdata.rainlast - RainStartMonth) / 100.0F;
                                    if (b < 0)
                                    {
                                        b = b + (16384 * 0.01F);
                                    }

                                    c = (intdata.rainlast - RainStartYear) / 100.0F;
                                    if (c < 0)
                                    {
                                        c = c + (16384 * 0.01F);
                                    }
                                    outp = outp.Replace("{RAINTODAY}", options.unitsImperial ? a.ToString("F2") : (a * 25.4).ToString("F2"));
                                    outp = outp.Replace("{RAINMONTH}", options.unitsImperial ? b.ToString("F2") : (b * 25.4).ToString("F2"));
                                    outp = outp.Replace("{RAINYEAR}", options.unitsImperial ? c.ToString("F2") : (c * 25.4).ToString("F2"));
                                    // In each unit branch calcRainRate is called once for each of
                                    // these two placeholders, with arguments 1 and 10.
                                    outp = outp.Replace("{RAININS}", options.unitsImperial ? calcRainRate(1).ToString("F3") : (calcRainRate(1) * 25.4).ToString("F3"));
                                    outp = outp.Replace("{RAININT}", options.unitsImperial ? calcRainRate(10).ToString("F3") : (calcRainRate(10) * 25.4).ToString("F3"));
                                    outp = outp.Replace("{RAINUNITS}", options.unitsImperial ? "in" : "mm");
                                }
                                // WindSpeed and the direction fields are shown as stored. wpeak is
                                // treated as kph and multiplied by 0.6213712 for mph, so 50 kph
                                // shows as 31.07.
                                if (outp.Contains("{WIND"))
                                {
                                    outp = outp.Replace("{WINDTXT}", curobs.WindDirTxt);
                                    outp = outp.Replace("{WINDDIR}", curobs.WindDirDeg.ToString("F1"));
                                    outp = outp.Replace("{WINDSPD}", curobs.WindSpeed.ToString("F2"));
                                    outp = outp.Replace("{WINDPEAK}", options.unitsImperial ? (intdata.wpeak * 0.6213712).ToString("F2") : intdata.wpeak.ToString("F2"));
                                    outp = outp.Replace("{WINDUNITS}", options.unitsImperial ? "mph" : "kph");
                                }
                                outp = outp.Replace("{INTEMP}", curobs.InTemp.ToString("F1"));
                                outp = outp.Replace("{INHUM}", curobs.InHum.ToString("F0") + "%");
                                // DecLL is read twice from the Options key as "latitude,longitude"
                                // and split on the comma. A value without a comma throws on the
                                // second index, which gives the 500 reply. The default "0,0" adds
                                // up to zero and puts the settings message into all four sun
                                // placeholders.
                                if (outp.Contains("{SUN"))
                                {
                                    double data_lat, data_lon;
                                    data_lat = double.Parse(Registry.GetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Options", "DecLL", "0,0").ToString().Split(',')[0]);
                                    data_lon = double.Parse(Registry.GetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Options", "DecLL", "0,0").ToString().Split(',')[1]);
                                    if (data_lat + data_lon != 0)
                                    {
                                        // Sun times are kept in intdata. SRSS runs again only when
                                        // the stored noon falls on a different day of the year
                                        // than now, so later requests on the same day reuse the
                                        // first result.
                                        if (intdata.noon.DayOfYear != DateTime.Now.DayOfYear)
                                        {
                                            SRSS(data_lat, data_lon);
                                        }
                                        outp = outp.Replace("{SUNRISE}", intdata.sunrise.ToShortTimeString());
                                        outp = outp.Replace("{SUNNOON}", intdata.noon.ToShortTimeString());
                                        outp = outp.Replace("{SUNSET}", intdata.sunset.ToShortTimeString());
                                        // duration is a number of minutes added to a midnight base
                                        // and shown as HH:mm, so 630 gives "10:30". Only the time
                                        // of day is printed, so 1440 minutes or more wraps around.
                                        outp = outp.Replace("{SUNTIME}", new DateTime(2000, 1, 1, 0, 0, 0).AddMinutes(intdata.duration).ToString("HH:mm"));
                                    }
                                    else
                                    {
                                        outp = outp.Replace("{SUNRISE}", "SET DECIMAL LATITUDE AND LONGITUDE IN SETTINGS");
                                        outp = outp.Replace("{SUNNOON}", "SET DECIMAL LATITUDE AND LONGITUDE IN SETTINGS");
                                        outp = outp.Replace("{SUNSET}", "SET DECIMAL LATITUDE AND LONGITUDE IN SETTINGS");
                                        outp = outp.Replace("{SUNTIME}", "SET DECIMAL LATITUDE AND LONGITUDE IN SETTINGS");
                                    }
                                }
                                if (outp.Contains("{MOON"))
                                {
                                    // MoonPhase() runs before mage, pct and the next new and full
                                    // moon fields are read, and its return value fills MOONPHASE.
                                    string moonquarter = MoonPhase();
                                    outp = outp.Replace("{MOONPHASE}", moonquarter);
                                    outp = outp.Replace("{MOONAGE}", mage.ToString("F3"));
                                    outp = outp.Replace("{MOONPCT}", pct.ToString("F2"));
                                    outp = outp.Replace("{MOONNEXTNEW}", nextNewMoon.ToShortDateString());
                                    outp = outp.Replace("{MOONNEXTFULL}", nextFullMoon.ToShortDateString());
                                }
                                // Record placeholders are filled only when sql18sEnabled is set;
                                // otherwise the ALLTIME, MONTHLY and DAILY tags stay in the page
                                // as literal text. Each inner test checks the prefix without a
                                // closing brace, so a value tag and its DATE tag are handled
                                // together. The closing brace in "{ALLTIMEHIGHTEMP}" keeps that
                                // Replace from touching "{ALLTIMEHIGHTEMPDATE}".
                                if (options.sql18sEnabled && outp.Contains("{ALLTIME"))
                                {
                                    if (outp.Contains("{ALLTIMEHIGHTEMP"))
                                    {
                                        outp = outp.Replace("{ALLTIMEHIGHTEMP}", RecordData.AllHighTemp.ToString("F1"));
                                        outp = outp.Replace("{ALLTIMEHIGHTEMPDATE}", RecordData.AllHighTempWhen.ToShortDateString());
                                    }
                                    if (outp.Contains("{ALLTIMELOWTEMP"))
                                    {
                                        outp = outp.Replace("{ALLTIMELOWTEMP}", RecordData.AllLowTemp.ToString("F1"));
                                        outp = outp.Replace("{ALLTIMELOWTEMPDATE}", RecordData.AllLowTempWhen.ToShortDateString());
                                    }
                                    if (outp.Contains("{ALLTIMEHIGHBARO"))
                                    {
                                        // Pressure records change only their number of decimals
                                        // with the unit setting, F3 or F1; no hPa conversion is
                                        // applied here.
                                        outp = outp.Replace("{ALLTIMEHIGHBARO}", RecordData.AllHighPressure.ToString(options.unitsImperial ? "F3" : "F1"));
                                        outp = outp.Replace("{ALLTIMEHIGHBARODATE}", RecordData.AllHighPressureWhen.ToShortDateString());
                                    }
                                    if (outp.Contains("{ALLTIMELOWBARO"))
                                    {
                                        outp = outp.Replace("{ALLTIMELOWBARO}", RecordData.AllLowPressure.ToString(options.unitsImperial ? "F3" : "F1"));
                                        outp = outp.Replace("{ALLTIMELOWBARODATE}", RecordData.AllLowPressureWhen.ToShortDateString());
                                    }
                                    if (outp.Contains("{ALLTIMEHIGHWIND"))
                                    {
                                        outp = outp.Replace("{ALLTIMEHIGHWIND}", RecordData.AllWindPeak.ToString("F2"));
                                        outp = outp.Replace("{ALLTIMEHIGHWINDDATE}", RecordData.AllWindPeakWhen.ToShortDateString());
                                    }
                                    if (outp.Contains("{ALLTIMEHIGHRAIN"))
                                    {
                                        outp = outp.Replace("{ALLTIMEHIGHRAIN}", RecordData.AllRain.ToString("F2"));
                                        outp = outp.Replace("{ALLTIMEHIGHRAINDATE}", RecordData.AllRainWhen.ToShortDateString());
                                    }
                                }
                                // Monthly records follow the same pattern as the all-time ones and
                                // show the date of each record.
                                if (options.sql18sEnabled && outp.Contains("{MONTHLY"))
                                {
                                    if (outp.Contains("{MONTHLYHIGHTEMP"))
                                    {
                                        outp = outp.Replace("{MONTHLYHIGHTEMP}", RecordData.MonthHighTemp.ToString("F1"));
                                        outp = outp.Replace("{MONTHLYHIGHTEMPDATE}", RecordData.MonthHighTempWhen.ToShortDateString());
                                    }
                                    if (outp.Contains("{MONTHLYLOWTEMP"))
                                    {
                                        outp = outp.Replace("{MONTHLYLOWTEMP}", RecordData.MonthLowTemp.ToString("F1"));
                                        outp = outp.Replace("{MONTHLYLOWTEMPDATE}", RecordData.MonthLowTempWhen.ToShortDateString());
                                    }
                                    if (outp.Contains("{MONTHLYHIGHBARO"))
                                    {
                                        outp = outp.Replace("{MONTHLYHIGHBARO}", RecordData.MonthHighPressure.ToString(options.unitsImperial ? "F3" : "F1"));
                                        outp = outp.Replace("{MONTHLYHIGHBARODATE}", RecordData.MonthHighPressureWhen.ToShortDateString());
                                    }
                                    if (outp.Contains("{MONTHLYLOWBARO"))
                                    {
                                        outp = outp.Replace("{MONTHLYLOWBARO}", RecordData.MonthLowPressure.ToString(options.unitsImperial ? "F3" : "F1"));
                                        outp = outp.Replace("{MONTHLYLOWBARODATE}", RecordData.MonthLowPressureWhen.ToShortDateString());
                                    }
                                    if (outp.Contains("{MONTHLYHIGHWIND"))
                                    {
                                        outp = outp.Replace("{MONTHLYHIGHWIND}", RecordData.MonthWindPeak.ToString("F2"));
                                        outp = outp.Replace("{MONTHLYHIGHWINDDATE}", RecordData.MonthWindPeakWhen.ToShortDateString());
                                    }
                                    if (outp.Contains("{MONTHLYHIGHRAIN"))
                                    {
                                        outp = outp.Replace("{MONTHLYHIGHRAIN}", RecordData.MonthRain.ToString("F2"));
                                        outp = outp.Replace("{MONTHLYHIGHRAINDATE}", RecordData.MonthRainWhen.ToShortDateString());
                                    }
                                }
                                // Daily records show a time of day instead of a date. No daily
                                // rain tag is handled, so {DAILYHIGHRAIN...} would stay unfilled.
                                if (options.sql18sEnabled && outp.Contains("{DAILY"))
                                {
                                    if (outp.Contains("{DAILYHIGHTEMP"))
                                    {
                                        outp = outp.Replace("{DAILYHIGHTEMP}", RecordData.DayHighTemp.ToString("F1"));
                                        outp = outp.Replace("{DAILYHIGHTEMPTIME}", RecordData.DayHighTempWhen.ToShortTimeString());
                                    }
                                    if (outp.Contains("{DAILYLOWTEMP"))
                                    {
                                        outp = outp.Replace("{DAILYLOWTEMP}", RecordData.DayLowTemp.ToString("F1"));
                                        outp = outp.Replace("{DAILYLOWTEMPTIME}", RecordData.DayLowTempWhen.ToShortTimeString());
                                    }
                                    if (outp.Contains("{DAILYHIGHBARO"))
                                    {
                                        outp = outp.Replace("{DAILYHIGHBARO}", RecordData.DayHighPressure.ToString(options.unitsImperial ? "F3" : "F1"));
                                        outp = outp.Replace("{DAILYHIGHBAROTIME}", RecordData.DayHighPressureWhen.ToShortTimeString());
                                    }
                                    if (outp.Contains("{DAILYLOWBARO"))
                                    {
                                        outp = outp.Replace("{DAILYLOWBARO}", RecordData.DayLowPressure.ToString(options.unitsImperial ? "F3" : "F1"));
                                        outp = outp.Replace("{DAILYLOWBAROTIME}", RecordData.DayLowPressureWhen.ToShortTimeString());
                                    }
                                    if (outp.Contains("{DAILYHIGHWIND"))
                                    {
                                        outp = outp.Replace("{DAILYHIGHWIND}", RecordData.DayWindPeak.ToString("F2"));
                                        outp = outp.Replace("{DAILYHIGHWINDTIME}", RecordData.DayWindPeakWhen.ToShortTimeString());
                                    }
                                }
                                // Everything from here on produces HTML markup, so it is skipped
                                // for JS. CSS never reaches it, which leaves it for html and htm
                                // pages only.
                                if (ext != "js")
                                {
                                    // The meta refresh delay in seconds is 21 - windcounter.
                                    // Because the wait loop holds windcounter between 1 and 16,
                                    // the delay ranges from 5 to 20; for example, windcounter 16
                                    // gives 5.
                                    outp = outp.Replace("{REFRESH}", @"<meta http-equiv='refresh' content='" + (21 - windcounter).ToString() + @"' />");
                                    // Alert entries whose title contains " no active " are left
                                    // out. Each remaining link and title is put into the markup
                                    // exactly as stored. If no entries remain, "No current alerts"
                                    // is shown instead.
                                    if (outp.Contains("{NWSALERTS}"))
                                    {
                                        string data;
                                        data = "";
                                        foreach (NWSalertItem item in NWSalertItems)
                                        {
                                            if (!item.AlertTitle.Contains(" no active "))
                                            {
                                                data = data + "<a href='" + item.AlertLink + "' target='_blank'>" + item.AlertTitle + "</a><br />";
                                            }
                                        }
                                        if (data.Length > 0)
                                        {
                                            outp = outp.Replace("{NWSALERTS}", data);
                                        }
                                        else
                                        {
                                            outp = outp.Replace("{NWSALERTS}", "No current alerts");
                                        }
                                    }

                                    // REMOTEIP is the same address text used for the loopback
                                    // test, so local viewers see the IPv4 or IPv6 loopback
                                    // address.
                                    outp = outp.Replace("{REMOTEIP}", cip);
                                    // Each link is built by joining an options ID to a fixed URL
                                    // on a public weather site. An empty ID still produces a link,
                                    // just without an ID.
                                    outp = outp.Replace("{CWOPLINK}", "<a href='http://www.findu.com/cgi-bin/wxpage.cgi?" + options.CWOPID + "' target='_blank'>CWOP Weather Page</a>");
                                    outp = outp.Replace("{PWSLINK}", "<a href='http://www.pwsweather.com/obs/" + options.pwsStationID + ".html' target='_blank'>PWS Weather Page</a>");
                                    outp = outp.Replace("{WBLINK}", "<a href='http://data.backyard2.weatherbug.com/data/ecv.aspx?ID=" + options.wbPubID + "' target='_blank'>WeatherBug Weather Page</a>");
                                    outp = outp.Replace("{WULINK}", "<a href='http://www.wunderground.com/weatherstation/WXDailyHistory.asp?ID=" + options.wuStationID + "' target='_blank'>Weather Underground Weather Page</a>");
                                    outp = outp.Replace("{VISLINK}", "<a href='http://forum.weatherreader.example' target='_blank'>VIS Community Forum</a>");
                                    // These image tags point at the exact URLs handled at the top
                                    // of the method. A browser asking for them gets the
                                    // startup-folder PNG files without the folder check.
                                    outp = outp.Replace("{TEMPCHART}", "<img src='/tempchart.png' />");
                                    outp = outp.Replace("{HUMCHART}", "<img src='/humchart.png' />");
                                    outp = outp.Replace("{DEWCHART}", "<img src='/dewchart.png' />");
                                    outp = outp.Replace("{BAROCHART}", "<img src='/preschart.png' />");
                                    outp = outp.Replace("{WINDCHART}", "<img src='/windchart.png' />");
                                    outp = outp.Replace("{RAINCHART}", "<img src='/rainchart.png' />");
                                    outp = outp.Replace("{RAINICHART}", "<img src='/rainichart.png' />");
                                    // Each graphics tag has this form: the tag name, one character
                                    // right after it, then arguments separated by '|', ending at
                                    // the first '}' after the tag. The argument offset is the tag
                                    // length plus one; "{TEMPBAR" has 8 characters, so the
                                    // arguments start at start+9. Only the first occurrence is
                                    // expanded. A wrong argument count swaps in the message text,
                                    // and a tag with no closing brace is left as is.
                                    if (outp.Contains("{TEMPBAR"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{TEMPBAR");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 9, end - start - 9).Split('|');
                                            if (cargs.Length == 5)
                                            {
                                                outp = outp.Substring(0, start) + TempBar(cargs[0], cargs[1], cargs[2], cargs[3], cargs[4]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR AND 4 COLOR ARGUMENTS" + outp.Substring(end + 1);
                                            }
                                        }
                                    }
                                    // "{HUMBAR" has 7 characters, so the arguments start at
                                    // start+8; exactly 3 are needed.
                                    if (outp.Contains("{HUMBAR"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{HUMBAR");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 8, end - start - 8).Split('|');
                                            if (cargs.Length == 3)
                                            {
                                                outp = outp.Substring(0, start) + HumBar(cargs[0], cargs[1], cargs[2]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR AND 2 COLOR ARGUMENTS" + outp.Substring(end + 1);
                                            }
                                        }
                                    }
                                    // "{SSMETER" has 8 characters, giving start+9; 7 arguments are
                                    // needed. A leading "{S" means the later {METER search never
                                    // matches this tag.
                                    if (outp.Contains("{SSMETER"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{SSMETER");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 9, end - start - 9).Split('|');
                                            if (cargs.Length == 7)
                                            {
                                                outp = outp.Substring(0, start) + SignalStrengthMeter(cargs[0], cargs[1], cargs[2], cargs[3], cargs[4], cargs[5], cargs[6]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR AND 6 COLOR ARGUMENTS" + outp.Substring(end + 1);
                                            }
                                        }
                                    }
                                    // "{WINDROSE" has 9 characters, giving start+10; 17 arguments
                                    // are needed.
                                    if (outp.Contains("{WINDROSE"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{WINDROSE");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 10, end - start - 10).Split('|');
                                            if (cargs.Length == 17)
                                            {
                                                outp = outp.Substring(0, start) + WindRose(cargs[0], cargs[1], cargs[2], cargs[3], cargs[4], cargs[5], cargs[6], cargs[7], cargs[8], cargs[9], cargs[10], cargs[11], cargs[12], cargs[13], cargs[14], cargs[15], cargs[16]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR AND 16 COLOR ARGUMENTS" + outp.Substring(end + 1);
                                            }
                                        }
                                    }
                                    // "{BAROMETER" has 10 characters, giving start+11; 7 arguments
                                    // are needed.
                                    if (outp.Contains("{BAROMETER"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{BAROMETER");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 11, end - start - 11).Split('|');
                                            if (cargs.Length == 7)
                                            {
                                                outp = outp.Substring(0, start) + Barometer(cargs[0], cargs[1], cargs[2], cargs[3], cargs[4], cargs[5], cargs[6]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR AND 6 COLOR ARGUMENTS" + outp.Substring(end + 1);
                                            }
                                        }
                                    }
                                    // This is a loop, so every rain gauge on the page is expanded.
                                    // Each pass works on the first one left, and either the gauge
                                    // or the message replaces it, so the loop moves forward. The
                                    // break is needed when no closing brace follows: the tag would
                                    // stay in place and the loop would otherwise repeat without
                                    // end. "{RAINGAUGE" has 10 characters, giving start+11; 9
                                    // arguments are needed.
                                    while (outp.Contains("{RAINGAUGE"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{RAINGAUGE");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 11, end - start - 11).Split('|');
                                            if (cargs.Length == 9)
                                            {
                                                outp = outp.Substring(0, start) + RainGauge(cargs[0], cargs[1], cargs[2], cargs[3], cargs[4], cargs[5], cargs[6], cargs[7], cargs[8]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR, GAUGE SELECT AND 7 COLOR ARGUMENTS" + outp.Substring(end + 1);
                                            }
                                        }
                                        else break;
                                    }
                                    // This loop works like the rain gauge one. "{THERMOMETER" has
                                    // 12 characters, giving start+13; 9 arguments are needed.
                                    while (outp.Contains("{THERMOMETER"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{THERMOMETER");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 13, end - start - 13).Split('|');
                                            if (cargs.Length == 9)
                                            {
                                                outp = outp.Substring(0, start) + Thermometer(cargs[0], cargs[1], cargs[2], cargs[3], cargs[4], cargs[5], cargs[6], cargs[7], cargs[8]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR, GAUGE SELECT AND 7 COLOR ARGUMENTS" + outp.Substring(end + 1);
                                            }
                                        }
                                        else break;
                                    }
                                    // "{METER" has 6 characters, giving start+7; 2 arguments are
                                    // needed. The brace just before M means "{DUALMETER" does not
                                    // match this search.
                                    while (outp.Contains("{METER"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{METER");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 7, end - start - 7).Split('|');
                                            if (cargs.Length == 2)
                                            {
                                                outp = outp.Substring(0, start) + Meter(cargs[0], cargs[1]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR, GAUGE SELECT" + outp.Substring(end + 1);
                                            }
                                        }
                                        else break;
                                    }
                                    // "{DUALMETER" has 10 characters, giving start+11; 2 arguments
                                    // are needed. Like the loops above, it expands every
                                    // occurrence.
                                    while (outp.Contains("{DUALMETER"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{DUALMETER");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 11, end - start - 11).Split('|');
                                            if (cargs.Length == 2)
                                            {
                                                outp = outp.Substring(0, start) + DualMeter(cargs[0], cargs[1]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR, GAUGE SELECT" + outp.Substring(end + 1);
                                            }
                                        }
                                        else break;
                                    }
                                    // "{ACLOCK" has 7 characters, giving start+8; 8 arguments are
                                    // needed. Only the first clock is expanded.
                                    if (outp.Contains("{ACLOCK"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{ACLOCK");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 8, end - start - 8).Split('|');
                                            if (cargs.Length == 8)
                                            {
                                                outp = outp.Substring(0, start) + AnalogClock(cargs[0], cargs[1], cargs[2], cargs[3], cargs[4], cargs[5], cargs[6], cargs[7]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR, 6 COLOR ARGUMENTS, DATE SELECT" + outp.Substring(end + 1);
                                            }
                                        }
                                    }
                                    // "{ABARO" has 6 characters, giving start+7; 7 arguments are
                                    // needed. Only the first occurrence is expanded.
                                    if (outp.Contains("{ABARO"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{ABARO");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 7, end - start - 7).Split('|');
                                            if (cargs.Length == 7)
                                            {
                                                outp = outp.Substring(0, start) + AnalogBarometer(cargs[0], cargs[1], cargs[2], cargs[3], cargs[4], cargs[5], cargs[6]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR, 6 COLOR ARGUMENTS" + outp.Substring(end + 1);
                                            }
                                        }
                                    }
                                    // "{BATT" has 5 characters, giving start+6; 2 arguments are
                                    // needed. Only the first indicator is expanded.
                                    if (outp.Contains("{BATT"))
                                    {
                                        int start, end;
                                        start = outp.IndexOf("{BATT");
                                        end = outp.IndexOf("}", start);
                                        if (end > start)
                                        {
                                            string[] cargs = outp.Substring(start + 6, end - start - 6).Split('|');
                                            if (cargs.Length == 2)
                                            {
                                                outp = outp.Substring(0, start) + BatteryIndicator(cargs[0], cargs[1]) + outp.Substring(end + 1);
                                            }
                                            else
                                            {
                                                outp = outp.Substring(0, start) + "REQUIRES SCALE FACTOR, 1 COLOR ARGUMENT" + outp.Substring(end + 1);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // e.g. image or other
                        if (ext == "jpg" || ext == "png" || ext == "ico" || ext == "gif")
                        {
                            // Only these four image extensions are passed back as a file path; the
                            // text branch above is never taken for them.
                            outp = @"IMG:" + req_file;
                        }
                        // Any other extension, such as txt or pdf, leaves outp empty and gets the
                        // 400 text, which names the resolved file path.
                        if (outp == "" )
                        {
                            outp = "400 Unable to process request for " + req_file; // bad request
                        }
                    }
                    else
                    {
                        // The same 404 text covers both a missing file and a path that resolves
                        // outside MiniWebFolder.
                        outp = @"404 File Not Found<br />VIS Reader V" + options.readerVersion + " MiniWeb Elements"; // file not found
                    }
                }
            }
            catch (Exception ex)
            {
                // The dump file in the startup folder gets a header line with the local time,
                // followed by the exception message. The message has no line break after it, so
                // the next header's leading line break keeps entries apart.
                string data;
                data = Application.StartupPath;
                data += @"\visdump.txt";
                File.AppendAllText(data, "\r\nException in MiniWeb Elements\r\n" + DateTime.Now + "\r\n");
                File.AppendAllText(data, ex.Message.ToString());
                outp = @"500 Server Error<br />VIS Reader V" + options.readerVersion + " MiniWeb Elements"; // internal server error
            }
            // The 500, 404 and 400 texts carry no kind prefix, which sets them apart from real
            // content replies.
            return outp;
        }

        /// <summary>
        /// The Elements page folder as a full path; Mono finds a relative path written with
        /// backslashes only once it is rooted.
        /// </summary>
        private static readonly string MiniWebFolder = Path.GetFullPath(@"C:\VIS\MiniWeb") + @"\";

        /// <summary>
        /// Returns true only when path, after GetFullPath resolves its "." and ".." segments,
        /// begins with the full folder path plus a separator. For example,
        /// "C:\VIS\MiniWeb\css\a.css" passes, while "C:\VIS\MiniWeb\..\x.txt" resolves to
        /// "C:\VIS\x.txt" and fails.
        /// </summary>
        private static bool MiniWebPathInFolder(string path, string folder)
        {
            // The folder is resolved the same way as the path, so the two compare in the same form
            // even if the folder was given relative or without a trailing separator.
            string root = Path.GetFullPath(folder);
            // The trailing separator keeps a sibling folder such as "C:\VIS\MiniWebX" from passing
            // the prefix test.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += Path.DirectorySeparatorChar;
            // The comparison is ordinal and ignores case, matching Windows file names, so
            // "C:\vis\miniweb\" and "C:\VIS\MiniWeb\" count as the same folder.
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
