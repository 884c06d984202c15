/*
 * Runs the form's background jobs and its calls to remote servers. One BackgroundWorker builds a
 * real-time observation upload for Weather Underground from curobs, recent Obsdata.observations
 * history and rain counters. It returns a status code in e.Result, which its completion handler
 * turns into a label colour, log lines and, on a missing ID or password, a disabled reporter.
 * Other workers run weather notifications and chart generation; each resets its indicator and
 * calls UpdateThreads when done. The rest reports an enabled-feature bitmask, checks for newer or
 * mandatory versions, validates the user ID to switch features on or off, and appends CSV rows.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.IO.Ports;
using System.Web;
using System.ComponentModel;
using System.Net;
using System.Diagnostics;
using System.Drawing;

namespace GenericHid
{
    public partial class FrmMain : Form
    {
        #region threads

        /// <summary>
        /// Builds the upload as one GET query string, sends it and sets e.Result for
        /// WUupdate_RunWorkerCompleted to read. The result is 0 when the server answers with
        /// "success" or when data is still pending, 1 on any send or server failure, and 2 when the
        /// station ID or password is empty. The failure text is left in WUresult so the completion
        /// handler can show it.
        /// </summary>
        private void WUupdate_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateThreads();
            // An empty ID or password skips all work and yields code 2, which the completion
            // handler treats as a configuration error and answers by turning the reporter off.
            if (options.wuStationID != "" && options.wuPassword != "")
            {
                // Until fulldataset is set, nothing is sent and code 0 is returned, so the label
                // turns green while the status line says data is pending.
                if (fulldataset)
                {
                    WUupdating = true;
                    // WUreport gets the same fields as url except the station ID, password and
                    // trailing software flags; it is only written to the debug log.
                    StringBuilder WUreport = new StringBuilder();
                    StringBuilder str = new StringBuilder();
                    StringBuilder url = new StringBuilder();

                    // Maps the station's 0–15 direction code to degrees by index; for example,
                    // code 0 gives 315 and code 6 gives 360. A code above 15 would throw
                    // IndexOutOfRangeException.
                    double[] windDirs = { 315, 247.5, 292.5, 270.0, 337.5, 225, 360, 202.5,
                                      67.5, 135, 90, 112.5, 45, 157.5, 22.5, 180 };

                    // Scratch buffer for reading the server response in chunks of up to 8192
                    // bytes.
                    byte[] charBuf = new byte[8192];

                    url.Append("http://rtupdate.wunderground.com/weatherstation/updateweatherstation.php?ID="
                        + options.wuStationID);
                    url.Append("&PASSWORD=" + HttpUtility.UrlEncode(options.wuPassword));

                    // The sortable "s" format yields a local-free UTC stamp with a 'T' separator.
                    // The 'T' becomes '+' (an encoded space) and each colon becomes %3A, so the
                    // value can go straight into the query.
                    url.Append("&dateutc=" + DateTime.Now.ToUniversalTime().ToString("s").Replace(":", "%3A").Replace("T", "+"));
                    WUreport.Append("&dateutc=" + DateTime.Now.ToUniversalTime().ToString("s").Replace(":", "%3A").Replace("T", "+"));
                    url.Append("&tempf=" + curobs.TempF.ToString());
                    WUreport.Append("&tempf=" + curobs.TempF.ToString());
                    url.Append("&humidity=" + curobs.Hum.ToString());
                    WUreport.Append("&humidity=" + curobs.Hum.ToString());
                    // Magnus-formula dew point in Celsius, converted to Fahrenheit on the next
                    // line. For example, 20 °C at 50 % gives 17.271*20/257.7 + ln(0.5) = 1.3404 -
                    // 0.6931 = 0.6473. Then 237.7*0.6473/(17.271-0.6473) = 9.26 °C, and
                    // 9.26*1.8+32 prints as "48.7".
                    double DewPointCalc = (Double)(17.271 * curobs.TempC / (237.7 + curobs.TempC) +
                               Math.Log((double)curobs.Hum / 100.0));
                    double DPFcalc = 237.7 * DewPointCalc / (17.271 - DewPointCalc) * 1.8 + 32;
                    string DPF = String.Format("{0:F1}", DPFcalc);
                    url.Append("&dewptf=" + DPF);
                    WUreport.Append("&dewptf=" + DPF);
                    // The instantaneous direction comes from the lookup table by hex code rather
                    // than from a degree field.
                    url.Append("&winddir=" + windDirs[curobs.WindDirHex].ToString());
                    WUreport.Append("&winddir=" + windDirs[curobs.WindDirHex].ToString());
                    string wsstr = String.Format("{0:F1}", curobs.WindSpeedMPH);
                    url.Append("&windspeedmph=" + wsstr);
                    WUreport.Append("&windspeedmph=" + wsstr);

                    // Two-minute averages use at most the six newest observations, counted from
                    // the end of the list.
                    if (Obsdata.observations.Count > 0)
                    {
                        float winddirtot = 0;
                        float windspdtot = 0;
                        int rcount = 0;
                        double spdavg = 0;
                        double winddiravg = 0;
                        int i = Obsdata.observations.Count;
                        // The cutoff is 2 minutes plus 2 seconds back, so a reading taken just at
                        // the 2-minute mark is still counted.
                        DateTime tinyago = DateTime.Now.AddMinutes(-2).AddSeconds(-2);
                        // rcount grows for every entry examined, in or out of the time window, so
                        // the scan stops after six entries even if some were too old to count.
                        while (i > 0 && rcount < 6)
                        {
                            i--;
                            if (tinyago < Obsdata.observations[i].Time)
                            {
                                spdavg += Obsdata.observations[i].WindSpeedMPH;
                                // Direction is averaged as a speed-weighted vector: winddirtot
                                // collects the cosine components and windspdtot the sine
                                // components. This way directions on either side of north do not
                                // average to south.
                                winddirtot += (float) (Obsdata.observations[i].WindSpeedMPH * Math.Cos(Obsdata.observations[i].WindDirDeg * Math.PI / 180));
                                windspdtot +=(float) (Obsdata.observations[i].WindSpeedMPH * Math.Sin(Obsdata.observations[i].WindDirDeg * Math.PI / 180));
                            }
                            rcount++;
                        }
                        // Atan2 of the summed components, times 57.2958 (degrees per radian),
                        // gives the mean direction. For example, 10 mph at 350° plus 10 mph at 10°
                        // sum to sine 0 and cosine 19.7, so Atan2 gives 0.0° rather than the
                        // scalar mean of 180°. When no wind speed was summed, the current table
                        // direction is used instead.
                        winddiravg = spdavg == 0 ? windDirs[curobs.WindDirHex] : (Math.Atan2(windspdtot, winddirtot) * 57.2958);
                        // Atan2 returns -180..180, so negative results are shifted into 0..360.
                        if (winddiravg < 0)
                        {
                            winddiravg += 360;
                        }
                        url.Append("&winddir_avg2m=" + String.Format("{0:F1}", winddiravg));
                        // The speed sum is divided by a fixed six, the same number as the scan
                        // cap. For example, six readings of 3, 4, 5, 6, 7 and 5 mph give 30/6 =
                        // "5.0".
                        url.Append("&windspdmph_avg2m=" + String.Format("{0:F1}", spdavg / 6));
                        WUreport.Append("&winddir_avg2m=" + String.Format("{0:F1}", winddiravg));
                        WUreport.Append("&windspdmph_avg2m=" + String.Format("{0:F1}", spdavg / 6));
                    }
                    // The gust is the highest speed among up to 34 of the newest observations
                    // taken within 10 minutes plus 2 seconds. Its direction comes from the same
                    // observation.
                    if (Obsdata.observations.Count > 0)
                    {
                        int rcount = 0;
                        double gustspd = 0;
                        // If no observation in the window beats 0 mph, the gust reports speed 0
                        // and the direction from intdata.winddir via the table.
                        double gustdir = windDirs[intdata.winddir];
                        int j = Obsdata.observations.Count;
                        DateTime tinyago = DateTime.Now.AddMinutes(-10).AddSeconds(-2);
                        while (j > 0 && rcount < 34)
                        {
                            j--;
                            if (tinyago < Obsdata.observations[j].Time)
                            {
                                // A strict greater-than keeps the newest of equal peak speeds,
                                // because the scan runs from newest to oldest.
                                if (Obsdata.observations[j].WindSpeedMPH > gustspd)
                                {
                                    gustspd = Obsdata.observations[j].WindSpeedMPH;
                                   gustdir = Obsdata.observations[j].WindDirDeg;
                                }
                            }
                            rcount++;
                        }

                        // The same gust values are sent under both the 10-minute field names and
                        // the current-gust field names.
                        url.Append("&windgustdir_10m=" + String.Format("{0:F1}", gustdir));
                        url.Append("&windgustmph_10m=" + String.Format("{0:F1}", gustspd));
                        url.Append("&windgustdir=" + String.Format("{0:F1}", gustdir));
                        url.Append("&windgustmph=" + String.Format("{0:F1}", gustspd));
                        WUreport.Append("&windgustdir_10m=" + String.Format("{0:F1}", gustdir));
                        WUreport.Append("&windgustmph_10m=" + String.Format("{0:F1}", gustspd));
                        WUreport.Append("&windgustdir=" + String.Format("{0:F1}", gustdir));
                        WUreport.Append("&windgustmph=" + String.Format("{0:F1}", gustspd));
                    }

                    double bar = curobs.BaroinHg;
                    // Pressure is sent with three decimals, for example "29.921".
                    string barstr = String.Format("{0:F3}", bar);
                    url.Append("&baromin=" + barstr);
                    WUreport.Append("&baromin=" + barstr);

                    // Hourly rain sums RainIn over up to 200 of the newest observations taken
                    // within 60 minutes plus 2 seconds.
                    if (Obsdata.observations.Count > 0)
                    {
                        float rtot = 0;
                        int rcount = 0;
                        int i = Obsdata.observations.Count;
                        DateTime tinyago = DateTime.Now.AddMinutes(-60).AddSeconds(-2);
                        while (i > 0 && rcount < 200)
                        {
                            i--;
                            if (tinyago < Obsdata.observations[i].Time)
                            {
                                rtot += Obsdata.observations[i].RainIn;
                            }
                            rcount++;
                        }
                        // RainIn is counted in hundredths of an inch, so a total of 12 is sent as
                        // "0.12".
                        url.Append("&rainin=" + String.Format("{0:F2}", rtot/100.0));
                        WUreport.Append("&rainin=" + String.Format("{0:F2}", rtot / 100.0));
                    }


                    // Daily rain is the counter's rise since RainStartToday; for example, 1530 -
                    // 1500 = 30 is sent as "0.30". A negative difference, such as after a counter
                    // reset, is clamped to 0.
                    float rainTot = (float) (intdata.rainlast - RainStartToday);
                    if (rainTot < 0)
                    {
                        rainTot = 0;
                    }
                    url.Append("&dailyrainin=" + String.Format("{0:F2}", rainTot/100.0));
                    WUreport.Append("&dailyrainin=" + String.Format("{0:F2}", rainTot/100.0));

                    // Marks the upload as real-time with an 18-second interval and names the
                    // sending software and its version.
                    url.Append("&softwaretype=VISReader%20" + options.readerVersion + "&realtime=1&rtfreq=18");

                    // Cleared so that the checks after the request can tell whether an error
                    // message was already recorded.
                    WUresult = "";

                    // The debug log gets WUreport, which carries no ID or password.
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now.ToString() + " RI17 WU SEND " + WUreport);
                    }

                    // Timeout is in milliseconds, so GetResponse gives up after 10 seconds with a
                    // WebException.
                    HttpWebRequest WUreq = (HttpWebRequest)WebRequest.Create(url.ToString());
                    WUreq.Timeout = 10000;

                    try
                    {
                        // HttpWebRequest throws WebException for error HTTP statuses, so those
                        // arrive in the catch below rather than in the else branch.
                        using (HttpWebResponse WUresp = (HttpWebResponse)WUreq.GetResponse())
                        {
                            if (WUresp.StatusCode == HttpStatusCode.OK ||
                                WUresp.StatusCode == HttpStatusCode.Created ||
                                WUresp.StatusCode == HttpStatusCode.Accepted)
                            {
                                // Reads the whole body as ASCII, chunk by chunk, until Read
                                // returns 0. The text is only checked for the word "success"
                                // afterwards.
                                System.IO.Stream WUfromserver = WUresp.GetResponseStream();
                                int numBytesRead = 0;
                                do
                                {
                                    numBytesRead = WUfromserver.Read(charBuf, 0, charBuf.Length);
                                    if (numBytesRead != 0)
                                    {
                                        str.Append(Encoding.ASCII.GetString(charBuf, 0, numBytesRead));

                                    }
                                } while (numBytesRead > 0);
                            }
                            else
                            {
                                // A non-error status other than 200, 201 or 202 keeps its
                                // description as the failure text.
                                WUresult = WUresp.StatusDescription.ToString();
                                e.Result = 1;
                            }
                        }
                    }
                    catch (WebException wex)
                    {
                        // Network and timeout failures keep the exception message; str stays
                        // empty, so the final check yields code 1.
                        Logging.exceptionLog("WUSEND", wex);
                        WUresult = wex.Message;
                    }
                    catch (IOException iex)
                    {
                        Logging.exceptionLog("WUSEND", iex);
                        WUresult = iex.Message;
                    }


                    // Success depends on the body text alone. A body containing "success" sets
                    // code 0, even over an earlier code 1.
                    if (str.ToString().Contains("success"))
                    {
                        e.Result = 0;
                        WUresult = str.ToString();
                    }
                    else
                    {
                        // An earlier status or exception message is kept; otherwise the server
                        // body becomes the failure text.
                        if (WUresult == "")
                        {
                            WUresult = str.ToString();
                        }
                        e.Result = 1;
                    }
                }
                else
                {
                    // Code 0 here means nothing was sent, not that an upload succeeded.
                    e.Result = 0;
                    WUstatusLine = "Weather Underground Rapid Fire reporting is pending valid data";
                }
            }
            else
            {
                // Code 2 signals a missing station ID or password.
                e.Result = 2;
            }
        }

        /// <summary>
        /// Runs after WUupdate_DoWork, clears the busy flag and indicator, and reacts to the code
        /// placed in e.Result.
        /// </summary>
        private void WUupdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            WUThread.BackColor = Color.Black;
            WUupdating = false;
            // Each DoWork path sets one of 0, 1 or 2 before returning.
            switch ((int)e.Result)
            {
                case 0: // success
                    WURF.ForeColor = Color.Green;
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now.ToString() + " RI18 WU OK");
                    }
                    break;
                case 1: // Failure
                    WURF.ForeColor = Color.Red;
                    if (options.logLevel > 0)
                    {
                        // The failure is shown in the log box only when logLevel is above 0; the
                        // debug file gets it regardless of logLevel.
                        LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString() + " Weather Underground update failed -- server response: " + WUresult + "\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now.ToString() + " RE18 WU FAIL " + WUresult);
                    }
                    break;
                // A configuration error also sets WUconfigError and clears wuEnabled, so uploads
                // stay off until the options are changed again.
                case 2: // Configuration Error
                    LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString() + " Weather Underground configuration error -- must specify Site ID and password\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now.ToString() + " RE17 WU CONFIG");
                    }
                    WUconfigError = true;
                    WURF.ForeColor = Color.DarkGoldenrod;
                    options.wuEnabled = false;
                    break;
            }
            // Refresh forces the label to repaint with its new colour at once.
            WURF.Refresh();
            UpdateThreads();
        }

        private void WURF_Click(object sender, EventArgs e)
        {
            // Opens the station's daily history page in the default browser, using the configured
            // station ID.
            Process.Start("http://www.wunderground.com/weatherstation/WXDailyHistory.asp?ID=" + options.wuStationID);
        }


        /// <summary>
        /// Sends weather notifications for the current observation off the UI thread.
        /// </summary>
        private void Notifier_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateThreads();
            Notification.NotifyOnWeather(curobs);
        }

        /// <summary>
        /// Resets the thread indicator and the email label colour once the notification run ends.
        /// </summary>
        private void Notifier_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            NotifyThread.BackColor = Color.Black;
            this.lblEmail.ForeColor = Color.Black;
            UpdateThreads();
        }

        #endregion

        #region Features
        /// <summary>
        /// Packs the enabled options into one integer bitmask and sends it with the ID, HTTP port
        /// and MiniWeb title to the license server. Bits 0x1 to 0x10 are literal; the others use
        /// feature constants. For example, imperial units plus weather notify gives 0x1 | 0x8 = 9.
        /// </summary>
        public void ReportFeatures()
        {
            int usercode = 0;
            if (options.unitsImperial)
            {
                usercode |= 0x00000001;
            }
            if (options.useCalculatedIndoorTemp)
            {
                usercode |= 0x00000002;
            }
            if (options.slowMarquee)
            {
                usercode |= 0x00000004;
            }
            if (options.weatherNotify)
            {
                usercode |= 0x00000008;
            }
            if (options.clockNotify)
            {
                usercode |= 0x00000010;
            }

            // SQL-related bits are only set when the SQL18S option is on.
            if (options.sql18sEnabled)
            {
                usercode |= featureSQL;              // SQL18S
                if (options.sqlemEnabled)
                {
                    using (VISReader dataContext = new VISReader(options.SQLConnectString))
                    {
                        // Counts enabled NotifyEmail rows with EventID 2. Any match sets the same
                        // 0x10 bit as clock notify; OR leaves the bit unchanged if it is already
                        // set.
                        int eventdata = (from ne in dataContext.NotifyEmail
                                            where ne.EventID == 2 && ne.Enabled
                                            select ne).Count();
                        if (eventdata > 0)
                            usercode |= 0x00000010;             // clock notify
                    }
                }
                if (options.sqlemEnabled)
                {
                    usercode |= featureEN;           // sqlem
                }
                if (options.sqlapEnabled)
                {
                    usercode |= featureAP;           // sqlap
                }
            }
            if (options.AcuLinkEnabled)
            {
                usercode |= featureMBW;              // AcuLink
            }
            if (options.pwsEnabled)
            {
                usercode |= featurePWS;              // pws
            }
            if (options.wbEnabled)
            {
                usercode |= featureWB;               // wb
            }
            if (options.wuEnabled)
            {
                usercode |= featureWU;               // wu
            }
            if (options.csv18sEnabled)
            {
                usercode |= featureCSV;              // csv18s
            }
            if (options.cwopEnabled)
            {
                usercode |= featureCW;              // cwop
            }
            if (options.runhttp)
            {
                usercode |= featureMW;              // miniweb
                if (options.MWElementsEnabled)
                {
                    usercode |= featureWE;              // mwebelements
                    // The licensed-elements bit also needs the MWEBList value under the Licenses
                    // registry key to read "Checked". An absent value defaults to "Unchecked".
                    if ((string)Microsoft.Win32.Registry.CurrentUser.GetValue("Software\\VIS\\VISReader\\Licenses\\MWEBList", "Unchecked") == "Checked")
                    {
                        usercode |= featureLWE;
                    }
                }
            }
            // Alert bits need a non-empty alert code and at least one of CSV, SQL, CWOP or MiniWeb
            // elements. Because the length check comes first, Substring(0, 1) cannot fail.
            if (alertdata.alertCode.Length > 0)
            {
                if (options.csv18sEnabled || options.sql18sEnabled || options.cwopEnabled || options.MWElementsEnabled)
                {
                    // A leading '!' on the alert code adds the enhanced-code bit on top of the NWS
                    // bit.
                    if (alertdata.alertCode.Substring(0, 1) == "!")
                    {
                        usercode |= featureEC;             // enhanced weather alerts code
                    }
                    usercode |= featureNWS;             // NWS alerts
                }
            }
            if (usbmode == 4)
            {
                usercode |= featureUSB4;                // 65Mhz USB mode
            }
            if (bcalmismatch)
            {
                usercode |= featureBCAL;                // barometer calibration mismatch
            }
            // Fields are joined with '&' in a fixed order: salt, ID, decimal usercode, HTTP port
            // ("0" when empty) and the path-encoded MiniWeb title.
            string clickURL = "http://vls.example:8080/FEA&" + options.encrsalt + "&" + options.VisID + "&" + usercode.ToString() + "&" + (options.httpport.Length>0?options.httpport:"0") + "&" + HttpUtility.UrlPathEncode(options.miniWebTitle);
            if (options.debug)
            {
                // This "OK" line is written before the request is made, so a failed send also
                // leaves a later "FAIL" line.
                Logging.logIt(DateTime.Now.ToString() + " LI14 FEA " + usercode.ToString("X") + " OK");
            }

            using (System.Net.WebClient wc = new System.Net.WebClient()) 
            { 
                // The User-Agent header carries the reader version, ID and salt alongside the URL
                // fields.
                wc.Headers.Add("User-Agent", "Mozilla/5.0 (VIS Reader Feature Report " + readerVersion + "; " + options.VisID + "; " + options.encrsalt + ")"); 
                try 
                { 
                    // The reply is ignored; only whether the download throws matters.
                    string result = wc.DownloadString(clickURL);
                }
                catch 
                {
                    // Every exception is swallowed. A failed report is logged only in debug mode
                    // and is not retried here.
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now.ToString() + " LE14 FEA " + usercode.ToString("X") + " FAIL");
                    }
                }
            }
        }

        #endregion

        #region Update check
        /// <summary>
        /// Asks the license server for the current version and acts on the reply. It logs and shows
        /// an available update, sends SQL and email notices, and arms a mandatory-update deadline;
        /// it also reports bad credentials or an unreachable server.
        /// </summary>
        private void checkUpdate()
        {
            // The next check is scheduled six hours ahead before anything can fail, so every path,
            // including server failure, waits the same interval.
            checkforupdateat = DateTime.Now.AddHours(6);
            PopulateNews();
            string url;
            // Nothing is requested until the user ID has been validated.
            if (options.idvalid)
            {
                string addinfo = "";
                bool validResult = true;
                string verData = options.readerVersion;
                bool transSuccess = false;

                using (System.Net.WebClient wc = new System.Net.WebClient())
                {
                    wc.Headers.Add("User-Agent", "Mozilla/5.0 (VIS Reader Update Check " + readerVersion + "; " + options.VisID + "; " + options.encrsalt + ")");
                    try
                    {
                        // The ID and password, joined by a space, are encrypted with StringCipher
                        // under a fixed passphrase and sent as the last URL field.
                        string tmprs = StringCipher.Encrypt(options.VisID + " " + options.VisPW, "LICENSE_PASSPHRASE_PLACEHOLDER");
                        url = "http://vls.example:8080/VER&" + options.encrsalt + "&" + tmprs;
                        // The reply is either an "INVALID" or "NOT ACT" prefix, or a version with
                        // an optional leading '!' and an optional "&description" suffix.
                        verData = wc.DownloadString(url);
                        transSuccess = true;
                        if (verData.Substring(0, 7) == "INVALID" || verData.Substring(0, 7) == "NOT ACT")
                        {
                            validResult = false;
                        }
                        else
                        {
                            // A leading '!' marks the update as mandatory and is stripped before
                            // the version is parsed.
                            if (verData.Substring(0, 1) == "!")         // Mandatory update
                            {
                                updateMandatory = true;
                                // A fresh deadline of 23 hours from now is set only when the old
                                // one has passed. Repeated checks therefore keep the first
                                // deadline, and the no-update branch sets the time into the past
                                // so a later mandatory reply starts a new one.
                                if (updateMandatoryTime < DateTime.Now)
                                {
                                    updateMandatoryTime = DateTime.Now.AddDays(1).AddHours(-1);
                                }
                                verData = verData.Substring(1);
                            }
                            // For example, "4.12.3&Fixes" gives the version "4.12.3" and the
                            // description "Fixes".
                            if (verData.Contains('&'))
                            {
                                addinfo = verData.Split('&')[1];
                                verData = verData.Split('&')[0];
                            }
                            updateVersion = verData;
                        }
                    }
                    catch (WebException wex)
                    {
                        Logging.exceptionLog("CHECKUPD", wex);
                    }
                }
                // transSuccess is false only if the download threw, which leads to the "unable to
                // reach" branch.
                if (transSuccess)
                {
                    if (validResult)
                    {
                        try
                        {
                            // Turns a version string into a comparable number by keeping the first
                            // two characters and removing later dots. For example, "4.12.3"
                            // becomes "4." + "123" = 4.123.
                            cfver = float.Parse(verData.Substring(0, 2) + verData.Substring(2).Replace(".", ""));
                        }
                        catch (Exception e0)
                        {
                            Logging.exceptionLog("UPDCFVER", e0);
                            // If parsing fails, the first two characters come from the installed
                            // version instead; this parse is not guarded and can throw.
                            cfver = float.Parse(options.readerVersion.Substring(0, 2) + verData.Substring(2).Replace(".", ""));
                        }
                        // The update is announced only when the server's number is greater than
                        // rfver.
                        if (cfver > rfver)
                        {
                            LogMessageBox.Text = LogMessageBox.Text +
                                DateTime.Now.ToString() + (updateMandatory ? " REQUIRED" : "") + " Update to version " + verData + " is available\r\n";
                            if (addinfo != "")
                            {
                                LogMessageBox.Text = LogMessageBox.Text +
                                    "Update description:\r\n" + addinfo + "\r\n";
                                updateDesc = addinfo;
                            }

                            if (options.logLevel > 0)
                            {
                                LogMessageBox.Text = LogMessageBox.Text +
                                DateTime.Now.ToString() + "*** To apply update, click on the 'UPDATE' button ***\r\n";
                            }
                            if (updateMandatory)
                            {
                                LogMessageBox.Text = LogMessageBox.Text +
                                    "Mandatory update will be applied automatically on " + updateMandatoryTime.ToString() + "\r\n\r\n";
                            }
                            if (options.debug)
                            {
                                Logging.logIt(DateTime.Now.ToString() + " SI13 UPDATE " + verData + " AVAILABLE");
                            }

                            // The window title and the red UPDATE button stay until a later check
                            // finds no newer version.
                            this.Text = "VIS Reader V" + readerVersion + " ** " + (updateMandatory ? "REQUIRED " : "") + "UPDATE VERSION " + verData + " AVAILABLE **";
                            ForumButton.Text = "UPDATE";
                            ForumButton.ForeColor = Color.Red;
                            updateavailable = true;
                            if (options.sql18sEnabled && options.sqlemEnabled)
                            {
                                using (VISReader dataContext = new VISReader(options.SQLConnectString))
                                {
                                    // Each row is notified once per version: rows whose
                                    // LastNotifiedValue is already at least cfver are skipped.
                                    var emailq = from data in dataContext.NotifyEmail
                                                 where data.EventID == 1 && data.Enabled && cfver > data.LastNotifiedValue      // update available event notification, enabled, have not notified on this version
                                                 select data;
                                    foreach (var data in emailq)
                                    {
                                        // The row is marked and submitted before its email is
                                        // sent, so it counts as notified even if sending later
                                        // fails.
                                        data.LastNotified = DateTime.Now;
                                        data.LastNotifiedValue = cfver;
                                        dataContext.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                                        if (options.debug)
                                        {
                                            Logging.logIt(DateTime.Now.ToString() + " QI03 NEW VERSION " + verData + " TO " + data.EmailAddress.EmailFriendlyName);
                                        }
                                        Notification.SQLnotify(data.EmailID, "VIS Reader " + (updateMandatory ? "REQUIRED " : "") + "update available", "A VIS Reader update is available\r\nVersion " + updateVersion + " is available to install"+(addinfo != "" ? "\r\n\r\nUpdate Description:\r\n"+addinfo : ""));
                                    }
                                }
                            }
                            // notifiedVersion holds the last version emailed, so the same version
                            // is not mailed again on the six-hourly rechecks.
                            if (options.emailEnabled && notifiedVersion != updateVersion)
                            {
                                notify("VIS Reader " + (updateMandatory ? "REQUIRED " : "") + "update available", "A VIS Reader update is available\r\nVersion " + updateVersion + " is available to install"+(addinfo != "" ? "\r\n\r\nUpdate Description:\r\n"+addinfo : ""));
                                notifiedVersion = updateVersion;
                                if (options.debug)
                                {
                                    Logging.logIt(DateTime.Now.ToString() + " SI15 NEW VERSION " + updateVersion + " TO " + options.emailAddress);
                                }
                            }
                            if (options.sql18sEnabled)                                                                            // if feature is active
                            {
                                Sound.Play(1);                                                                                    // update available alert
                            }
                            // Arbitrary-data signalling also needs a SQL schema version above 1.1.
                            if (options.licenseSQLARB && options.sqlapEnabled && options.SQLschemaVersion > 1.1)            // if ap and arb are enabled
                            {
                                SQLARB.SQLsetARB(1);                                                                              // update available arbitrary data
                            }
                        }
                        else
                        {
                            // No newer version: the title is reset and any pending mandatory
                            // deadline is dropped.
                            this.Text = "VIS Reader V" + readerVersion;
                            if (options.logLevel > 1)
                            {
                                LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString() + " No new updates are available\r\n";
                            }
                            if (options.debug)
                            {
                                Logging.logIt(DateTime.Now.ToString() + " SI14 UPDATE UNNEEDED " + verData);
                            }
                            updateMandatory = false;
                            // Setting the deadline one hour in the past lets the next mandatory
                            // reply arm a fresh 23-hour window.
                            updateMandatoryTime = DateTime.Now.AddHours(-1);
                        }
                    }
                    else
                    {
                        // Reached when the server replied with an INVALID or NOT ACT prefix.
                        this.Text = "VIS Reader V" + readerVersion + " VIS FORUM ID/PASS INCORRECT";
                        LogMessageBox.Text = LogMessageBox.Text +
                                DateTime.Now.ToString() + " VIS Forum User ID or Password are incorrect; please check or change!\r\n";
                        if (options.debug)
                        {
                            Logging.logIt(DateTime.Now.ToString() + " SE13 VCHECK AUTH");
                        }
                    }
                }
                else
                {
                    // The retry happens through checkforupdateat, which was already set six hours
                    // ahead at the top.
                    if (options.logLevel > 1)
                    {
                        LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString() + " Unable to reach update server; will retry in six hours\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now.ToString() + " SE14 VCHECK SERVER FAIL");
                    }
                }
            }
        }

        /// <summary>
        /// Confirms the ID and password with the license server and switches feature flags to
        /// match. On success it reloads each flag from its registry key; on failure it turns every
        /// licensed feature and idvalid off.
        /// </summary>
        private void validateUser()
        {
            string VerResult;

            // The cached state is the default, so an unreachable server keeps a valid user valid
            // and an invalid user invalid.
            if (options.idvalid)
            {
                VerResult = "VALID";
            }
            else
            {
                VerResult = "INVALID";
            }

            using (System.Net.WebClient wc = new System.Net.WebClient())
            {
                wc.Headers.Add("User-Agent", "Mozilla/5.0 (VIS Reader User Validation " + options.readerVersion + "; " + options.VisID + "; " + options.encrsalt + ")");
                // Encryption happens outside the try block, so only WebException from the download
                // is caught.
                string tmprs = StringCipher.Encrypt(options.VisID + " " + options.VisPW, "LICENSE_PASSPHRASE_PLACEHOLDER");
                try
                {
                    VerResult = wc.DownloadString("http://vls.example:8080/VAL&" + options.encrsalt + "&" + tmprs);
                }
                catch (WebException wex)
                {
                    Logging.exceptionLog("VUSER", wex);
                    // The connection-failure message box appears only for users who are not yet
                    // valid.
                    if (!options.idvalid)
                    {
                        MessageBox.Show("Unable to connect to license server; please try again later", "Unable to validate ID");
                    }
                }
            }

            // Only an exact "VALID" reply, or the cached default, counts as valid; any other text
            // disables all features below.
            if (VerResult == "VALID")
            {
                options.idvalid = true;
                // Stores the ID and password, concatenated and Base64-encoded, in the ForumReg
                // value under Options.
                Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options",
                    "ForumReg", Convert.ToBase64String(Encoding.UTF8.GetBytes(options.VisID + options.VisPW)),
                    Microsoft.Win32.RegistryValueKind.String);
                // CreateSubKey opens the key or creates it if absent. A missing value reads as
                // "Unchecked" and so leaves its feature off.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Notification"))
                {
                    options.emailEnabled = (string)key.GetValue("ReaderEmailEnabled", "Unchecked") == "Checked" ? true : false;
                }
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\MiniWeb"))
                {
                    options.runhttp = (string)key.GetValue("RunHTTP", "Unchecked") == "Checked" ? true : false;
                }
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\WeatherUnderground"))
                {
                    options.wuEnabled = (string)key.GetValue("WUEnabled", "Unchecked") == "Checked" ? true : false;
                }
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Options"))
                {
                    options.weatherNotify = (string)key.GetValue("WeatherNotify", "Unchecked") == "Checked" ? true : false;
                }
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\AcuLink"))
                {
                    options.AcuLinkEnabled = (string)key.GetValue("MBWEnabled", "Unchecked") == "Checked" ? true : false;
                }
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\WeatherBug"))
                {
                    options.wbEnabled = (string)key.GetValue("WBEnabled", "Unchecked") == "Checked" ? true : false;
                }
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\PWSWeather"))
                {
                    options.pwsEnabled = (string)key.GetValue("PWSEnabled", "Unchecked") == "Checked" ? true : false;
                }
                // All licensed add-on flags are read from the one Licenses key.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Licenses"))
                {
                    options.csv18sEnabled = (string)key.GetValue("CSV18SEnabled", "Unchecked") == "Checked" ? true : false;
                    options.sql18sEnabled = (string)key.GetValue("SQL18SEnabled", "Unchecked") == "Checked" ? true : false;
                    options.cwopEnabled = (string)key.GetValue("CWOPEnabled", "Unchecked") == "Checked" ? true : false;
                    options.sqlemEnabled = (string)key.GetValue("SQLEMEnabled", "Unchecked") == "Checked" ? true : false;
                    options.sqlapEnabled = (string)key.GetValue("SQLAPEnabled", "Unchecked") == "Checked" ? true : false;
                    options.MWElementsEnabled = (string)key.GetValue("MWEBEnabled", "Unchecked") == "Checked" ? true : false;
                }
            }
            else
            {
                // Every flag that the valid branch can turn on is cleared here, along with
                // idvalid.
                options.sql18sEnabled = false;
                options.sqlapEnabled = false;
                options.sqlemEnabled = false;
                options.MWElementsEnabled = false;
                options.csv18sEnabled = false;
                options.cwopEnabled = false;
                options.runhttp = false;
                options.wuEnabled = false;
                options.pwsEnabled = false;
                options.wbEnabled = false;
                options.AcuLinkEnabled = false;
                options.emailEnabled = false;
                options.weatherNotify = false;
                options.idvalid = false;
            }

            // VerResult is logged whether it came from the server or from the cached state.
            if (options.logLevel > 0)
            {
                LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString() + " User ID is " + VerResult + "\r\n";
            }
            if (options.debug)
            {
                Logging.logIt(DateTime.Now.ToString() + " LI15 USER ID " + VerResult);
            }
        }

        #endregion

        #region generate charts
        /// <summary>
        /// Runs chart generation on a worker thread; any exception is logged and the run simply
        /// ends.
        /// </summary>
        private void GenCharts_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateThreads();
            try
            {
                // The using block disposes the chart generator even if savecharts throws.
                using (chart chart = new chart())                    // load the chart generator
                {
                    chart.savecharts();
                }
            } catch (Exception e0)
            {
                Logging.exceptionLog("GENCHARTS", e0);
            }
        }

        /// <summary>
        /// Hides the chart-generation indicator and resets its colour once the worker finishes.
        /// </summary>
        private void GenCharts_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MWCGThread.BackColor = Color.Black;
            MWCG.Visible = false;
            UpdateThreads();
        }
        #endregion


        #region write CSV file
        /// <summary>
        /// Appends one comma-separated row per call to vis18s.csv in the program's startup folder,
        /// with no header. A failed write is logged and the row is lost.
        /// </summary>
        private void WriteCSV18S(Obs data)      // write CSV base data file
        {
            string filepath = Application.StartupPath;
            filepath = filepath + "\\";
            // Columns run in a fixed order: UTC time, temperature, humidity, dew point, indoor
            // temperature and humidity, wind direction and speed, heat index, wind chill, and
            // rain. Rain is converted from hundredths, so 12 is written as "0.12".
            string appendString = DateTime.Now.ToUniversalTime().ToString("s") + 
                   "," + data.Temp.ToString("F1") + "," + data.Hum.ToString() + "," + 
                   data.DewPoint.ToString("F1") + "," + data.InTemp.ToString("F1") + "," +
                   data.InHum.ToString() + "," + data.WindDirDeg.ToString("F1") + "," +
                   data.WindSpeed.ToString("F2") + "," + data.HeatIndex.ToString("F1") + "," +
                   data.WindChill.ToString("F1") + "," + (data.RainIn / 100.0f).ToString("F2") + ",";
            // Pressure keeps three decimals in imperial units (inches) and one decimal otherwise.
            if (options.unitsImperial)
            {
                appendString = appendString + data.Baro.ToString("F3") + ",";
            }
            else
            {
                appendString = appendString + data.Baro.ToString("F1") + ",";
            }
            // The last column is options.rssi, and each row ends with CRLF.
            appendString = appendString + options.rssi.ToString() + "\r\n";

            try
            {
                // AppendAllText creates the file if it does not exist and appends otherwise.
                File.AppendAllText(filepath + "vis18s.csv", appendString);
            }
            catch (Exception e0)
            {
                // Any write failure, such as a locked file, is logged under WRITECSV18S and
                // otherwise ignored.
                Logging.exceptionLog("WRITECSV18S", e0);
            }
        }
        #endregion
    }
}
