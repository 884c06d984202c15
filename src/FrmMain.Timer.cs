/*
 * Runs a weather station reader's periodic work from a single form timer tick. Three counters pace
 * that work. windcounter rises to 18 and picks, through a switch, which task runs on this tick;
 * barocounter rises to 60 and gates the R2 read; epromcounter rises to 840 and gates the
 * background R3 read. The switch slots start background workers for uploads, notifications, SQL
 * jobs, chart generation and interval saves. Other slots force a garbage collection, flush queued
 * SQL observations or apply a downloaded update, and slot 18 reads R1 and records an observation.
 * Within this method the counters only rise, saturate or are pulled back a few steps, and each
 * task has its own try/catch that logs under a tag so one failure does not stop the rest of the
 * tick.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Data.Linq;
using System.Net;

namespace GenericHid
{
    public partial class FrmMain : Form
    {
        // ****************************************************************************************
        // we run this to action update events
        // ****************************************************************************************
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The outer catch logs anything the inner blocks miss as T1PROC, so no exception
            // leaves the timer event.
            try
            {
                // This is the application folder with a trailing backslash, used below as the base
                // path for the downloaded update executable and the datadump.txt trigger file.
                string path = Application.StartupPath;
                path = path + "\\";
                // windcounter advances once per tick and saturates at 18, so unless something
                // lowers it, slot 18 runs again on every later tick.
                if (++windcounter > 18)
                    windcounter = 18;
                // barocounter saturates at 60, the value that triggers the R2 read further down.
                if (++barocounter > 60)
                    barocounter = 60;
                if (barocounter < 0)
                    barocounter = 0;
                // This keeps the baro read from landing beside the R1 read. With windcounter held
                // at 18, barocounter cycles 58, 59→57, 58, 59→57 and never reaches 60, so the R2
                // read waits until windcounter drops to 16 or below.
                if (barocounter > 58 && windcounter > 16)
                    barocounter = barocounter - 2;
                // epromcounter advances every tick and is held at zero or above.
                if (++epromcounter < 0)
                    epromcounter = 0;
                // It saturates at 840, the value that triggers the R3 read further down.
                if (epromcounter > 840)
                    epromcounter = 840;
                // This staggers the R3 read away from the R1 slot. Past 835 with windcounter at 16
                // to 18, epromcounter drops by 19 minus windcounter: wind 16 takes 840 to 837, and
                // wind 18 takes it to 839.
                if (windcounter > 15 && epromcounter > 835)
                    epromcounter = epromcounter - (19 - windcounter);
                // This is the same stagger against the R2 read. With barocounter above 55, the
                // subtraction is 61 minus barocounter, e.g. baro 58 and eprom 838 gives 835.
                if (barocounter > 55 && epromcounter > 835)
                    epromcounter = epromcounter - (61 - barocounter);

                // This block runs until a full data set exists, or while rssi is set and no wind
                // reading has arrived. It shows R1 sync status and lifts windcounter to at least
                // 17, so the slot switch does nothing this tick and the next tick runs the R1 read
                // in slot 18.
                if (!fulldataset || (!gotwindfirsttime && options.rssi > 0))
                {
                    R1status.Text = "R1 SY " + DateTime.Now.ToString();
                    R1status.ForeColor = System.Drawing.Color.DarkCyan;
                    if (windcounter < 17)
                        windcounter = 17;
                }
                // If the last R3 read is not good and no history is being processed, epromcounter
                // is pulled back by 20 minus windcounter. Example: wind 10, eprom 840 gives 830.
                // The label then shows the current time plus 18 minus windcounter seconds, here 8.
                if (!processinghist && !R3good)
                {
                    if ((epromcounter == 840 && windcounter > 14) || !fulldataset || !gotwindfirsttime || !gotbarofirstime)
                    {
                        epromcounter = epromcounter - (20 - windcounter);
                        R3status.Text = "R3 DR " + DateTime.Now.AddSeconds(18 - windcounter).ToString();
                        R3status.ForeColor = System.Drawing.Color.ForestGreen;
                    }
                }
                // TickTasks runs on every tick before the slot switch, in its own try so that its
                // failure does not skip the slot.
                try
                {
                    TickTasks();
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("TTASKS", ex);
                }
                // windcounter values that have no case here (2 to 6, 9, 11 and 17) do nothing in
                // this switch.
                switch (windcounter)
                {
                    case 1: // update recent rainrate
                        try
                        {
                            // The rate is recalculated only when rain has fallen since the start
                            // of today. It is stored in inches and shown either as inches or
                            // multiplied by 25.4, so 0.100 in displays as 2.540mm.
                            if ((intdata.rainlast - RainStartToday) != 0)
                            {
                                float newrate = calcRainRate(rainRateSelect);
                                intdata.rainRateinIn = newrate;
                                RainRate.Text = options.unitsImperial ? intdata.rainRateinIn.ToString("F3") + "in" : (intdata.rainRateinIn * 25.4).ToString("F3") + "mm";
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.exceptionLog("RAINRATE", ex);
                        }
                        // Each upload worker starts only when it is enabled, its own updating flag
                        // is clear and the BackgroundWorker is not busy, because RunWorkerAsync
                        // throws if the worker is already running. Refresh repaints the red
                        // indicator at once, since the UI thread stays inside this handler.
                        if (options.pwsEnabled && !PWSupdating)
                        {
                            try
                            {
                                if (!PWSupdate.IsBusy)
                                {
                                    PWS.ForeColor = System.Drawing.Color.DarkGoldenrod;
                                    PWSThread.BackColor = System.Drawing.Color.Red;
                                    PWSThread.Refresh();
                                    PWSupdate.RunWorkerAsync();
                                }
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("PWSTHREAD", ex);
                            }
                        }
                        // This is the same guarded start for the WB upload worker.
                        if (options.wbEnabled && !WBupdating)
                        {
                            try
                            {
                                if (!WBupdate.IsBusy)
                                {
                                    WB.ForeColor = System.Drawing.Color.DarkGoldenrod;
                                    WBThread.BackColor = System.Drawing.Color.Red;
                                    WBThread.Refresh();
                                    WBupdate.RunWorkerAsync();
                                }
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("WBTHREAD", ex);
                            }

                        }
                        // This is the same guarded start for the WU upload worker.
                        if (options.wuEnabled && !WUupdating)
                        {
                            try
                            {
                                if (!WUupdate.IsBusy)
                                {
                                    WURF.ForeColor = System.Drawing.Color.DarkGoldenrod;
                                    WUThread.BackColor = System.Drawing.Color.Red;
                                    WUThread.Refresh();
                                    WUupdate.RunWorkerAsync();
                                }
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("WUTHREAD", ex);
                            }
                        }
                        // Weather notifications are checked only after a full data set has been
                        // received.
                        if (fulldataset && options.weatherNotify)
                        {
                            try
                            {
                                if (!Notifier.IsBusy)
                                {
                                    lblEmail.ForeColor = System.Drawing.Color.Green;
                                    NotifyThread.BackColor = System.Drawing.Color.Red;
                                    NotifyThread.Refresh();
                                    Notifier.RunWorkerAsync();
                                }
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("NOTIFYTHREAD", ex);
                            }
                        }
                        break;
                    case 7:
                        // SQL email notification needs a full data set, the matching license, both
                        // SQL switches enabled, a schema version above 1.1 and no SQL backup in
                        // progress.
                        if (fulldataset && options.licenseSQLNOT && options.sql18sEnabled && options.sqlemEnabled && options.SQLschemaVersion > 1.1 && !SQLbackupRunning)
                        {
                            try
                            {
                                if (!SQLnotifier.IsBusy)
                                {
                                    SQLsave.ForeColor = System.Drawing.Color.MediumPurple;
                                    SQLEN.ForeColor = System.Drawing.Color.DarkGoldenrod;
                                    SQLNotifyThread.BackColor = System.Drawing.Color.Red;
                                    SQLNotifyThread.Refresh();
                                    SQLnotifier.RunWorkerAsync();
                                }
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("SQLENTHREAD", ex);
                            }
                        }
                        break;
                    case 8:
                        // The SQL AP worker has the same preconditions as slot 7, but with its own
                        // license and enable flag.
                        if (fulldataset && options.licenseSQLARB && options.sql18sEnabled && options.sqlapEnabled && options.SQLschemaVersion > 1.1 && !SQLbackupRunning)
                        {
                            try
                            {
                                if (!APExecute.IsBusy)
                                {
                                    SQLAP.ForeColor = System.Drawing.Color.DarkGoldenrod;
                                    SQLAPThread.BackColor = System.Drawing.Color.Red;
                                    SQLAPThread.Refresh();
                                    APExecute.RunWorkerAsync();
                                }
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("SQLAPTHREAD", ex);
                            }
                        }
                        break;
                    case 10:
                        // This runs a forced full-generation collection on the UI thread. The
                        // indicator is refreshed to red so it shows while the collection runs.
                        GCollect.BackColor = System.Drawing.Color.Red;
                        GCollect.Refresh();
                        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
                        GCollect.BackColor = System.Drawing.Color.Black;
                        break;
                    case 12:
                        // Chart data is updated synchronously on the UI thread. The empty inner
                        // catch lets the indicators and the CG label be reset even when
                        // newvaliddata throws.
                        if (fulldataset && intdata.charts != null)
                        {
                            try
                            {
                                CG.Visible = true;
                                CG.Refresh();
                                ChartThread.BackColor = System.Drawing.Color.Red;
                                ChartThread.Refresh();
                                try
                                {
                                    intdata.charts.newvaliddata();
                                }
                                catch
                                {
                                }
                                ChartThread.BackColor = System.Drawing.Color.Black;
                                ChartThread.Refresh();
                                CG.Visible = false;
                                CG.Refresh();
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("CGTHREAD", ex);
                            }
                        }
                        break;
                    case 13:
                        // The interval save worker starts once the observation count, which slot
                        // 18 increments, exceeds 9.
                        if (intervaldata.intervalsavecount > 9)
                        {
                            if (!save18Sdata.IsBusy)
                            {
                                try
                                {
                                    SIThread.BackColor = System.Drawing.Color.Red;
                                    SIThread.Refresh();
                                    save18Sdata.RunWorkerAsync();
                                }
                                catch (Exception ex)
                                {
                                    Logging.exceptionLog("S18STHREAD", ex);
                                }
                            }
                        }
                        break;
                    case 14:
                        // This flushes observations that slot 18 queued while a backup or SQL save
                        // was running. Clear runs only after every add18s call returns. If one
                        // call throws, the whole queue is kept, including items already written,
                        // for a later pass through slot 14.
                        if (!SQLbackupRunning && SQLqueue.Count > 0)
                        {
                            if (options.logLevel > 1)
                                LogMessageBox.Text += DateTime.Now.ToString() + " Flushing SQL Queue to database...\r\n";
                            SQLsave.ForeColor = System.Drawing.Color.Yellow;
                            try
                            {
                                foreach (Obs obi in SQLqueue)
                                {
                                    SQL.add18s(obi);
                                }
                                SQLqueue.Clear();
                                if (options.debug) Logging.logIt(" QI01 SQL QUEUE FLUSH");
                            }
                            catch (Exception ex)
                            {
                                LogMessageBox.Text += DateTime.Now.ToString() + " Failed flushing SQL Queue to database\r\n";
                                Logging.exceptionLog("SQLQFLUSH", ex);
                                if (options.debug) Logging.logIt(" QE01 SQL QUEUE FLUSH FAIL");
                            }
                            SQLsave.ForeColor = System.Drawing.Color.Green;
                        }
                        break;
                    case 15:
                        // Web chart generation runs only with a full data set and the HTTP option
                        // on.
                        if (fulldataset && options.runhttp)
                        {
                            if (!GenCharts.IsBusy)
                            {
                                try
                                {
                                    MWCG.Visible = true;
                                    MWCG.Refresh();
                                    MWCGThread.BackColor = System.Drawing.Color.Red;
                                    MWCGThread.Refresh();
                                    GenCharts.RunWorkerAsync();
                                }
                                catch (Exception ex)
                                {
                                    Logging.exceptionLog("WCGTHREAD", ex);
                                }
                            }
                        }
                        break;
                    case 16:
                        // The update runs only when requested and while neither a read nor history
                        // processing is in progress.
                        if (doupdate && !awaitread && !processinghist)
                        {
                            string updtPass = "";
                            LogMessageBox.Text += DateTime.Now.ToString() + " Performing VIS Reader update...\r\n";
                            WebClient webClient = new WebClient();
                            // The User-Agent header carries the reader version, VisID and encrsalt
                            // with the download request.
                            webClient.Headers.Add("User-Agent", "Mozilla/5.0 (VIS Reader Updater " + readerVersion + "; " + options.VisID + "; " + options.encrsalt + ")");
                            try
                            {
                                // The ID and password pair is encrypted for the request. If
                                // encryption throws, updtPass stays empty and the download is
                                // still attempted.
                                updtPass = StringCipher.Encrypt(options.VisID + " " + options.VisPW, "LICENSE_CIPHER_KEY");
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("UPDATE-AUTHGEN", ex);
                            }
                            try
                            {
                                // A failed download is only logged. The outcome is then judged
                                // from the file on disk.
                                webClient.DownloadFile("http://updates.example:8080/DLU&" + options.encrsalt + "&" + updtPass, path + "VISupdt35.exe");
                            }
                            catch (Exception ex) { Logging.exceptionLog("DLUPDATE", ex); }
                            webClient.Dispose();
                            // size2 stays 0 when the file is missing or its length cannot be read.
                            long size2 = 0;
                            try
                            {
                                if (File.Exists(path + "VISupdt35.exe"))
                                {
                                    FileInfo queries = new FileInfo(path + "VISupdt35.exe");
                                    size2 = queries.Length;
                                }
                            }
                            catch (Exception)
                            {
                                size2 = 0;
                            }
                            // The R3 display text is kept so it can be restored if the update is
                            // not applied.
                            string R3display_temp = RAW3display.Text;
                            // A file over 100000 bytes is treated as an installer. The reader
                            // shuts down, stops ws, saves its window position and waits a second,
                            // then launches the file and exits.
                            if (size2 > 100000)
                            {
                                RAW1display.Text = "Update downloaded...";
                                RAW2display.Text = "Shutting down...";
                                RAW3display.Text = "";
                                if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI01 UPDATER EXEC SHUTDOWN");
                                Shutdown();
                                if (options.ws != null) options.ws.Stop();
                                savewindowpos();
                                Thread.Sleep(1000);
                                Process.Start(path + "VISupdt35.exe");
                                Application.Exit();
                            }
                            else
                            {
                                // A smaller non-empty file is treated as a text reply, and its
                                // first line is appended to the log.
                                if (size2 > 0)
                                {
                                    string[] lines = File.ReadAllLines(path + "VISupdt35.exe");
                                    LogMessageBox.Text += DateTime.Now.ToString() + " " + lines[0];
                                }
                                else
                                {
                                    LogMessageBox.Text += DateTime.Now.ToString() + " Unable to update, continuing...\r\n";
                                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SE01 UPDATER EXEC SHUTDOWN FAIL");
                                }
                                // Clearing doupdate on both non-install paths stops slot 16 from
                                // retrying until the flag is set again.
                                doupdate = false;
                                RAW3display.Text = R3display_temp;
                            }
                        }
                        break;
                    case 18: // read R1 data but only if main worker thread is free
                        // While a read or history processing is busy, windcounter goes to 16, so
                        // the R1 read is retried two ticks later (17, then 18).
                        if (awaitread || processinghist)
                        {
                            windcounter = 16;
                            if (fulldataset)
                            {
                                R1status.Text = "R1 AR " + DateTime.Now.ToString();
                                R1status.ForeColor = System.Drawing.Color.Orange;
                                if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI02 R1 AR");
                            }
                        }
                        else
                        {
                            try
                            {
                                // ReadR1 is attempted; the observation is still recorded below if
                                // it throws.
                                ReadR1();
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("DOR1", ex);
                            }
                            if (fulldataset)
                            {
                                // An observation is recorded only after a full data set, and only
                                // when rssi or SQL saving is on.
                                if (options.rssi > 0 || options.sql18sEnabled)
                                {
                                    try
                                    {
                                        // The timestamp is the current UTC time packed with
                                        // ToBinary. obsrain is zeroed after use, so each
                                        // observation carries only the rain since the previous
                                        // one.
                                        Obs obs = new Obs(DateTime.Now.ToUniversalTime().ToBinary(), intdata.outtempf, intdata.humidity, intdata.intempf, intdata.inhumidity, intdata.winddir, intdata.wspeed, obsrain, intdata.pressure);
                                        curobs = obs;
                                        Obsdata.observations.Add(obs);
                                        intervaldata.intervalsavecount++;    // used to save interval data
                                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI03 OBS REC");
                                        obsrain = 0;
                                        try
                                        {
                                            if (options.licenseSQL18S && options.sql18sEnabled)
                                            {
                                                // While a backup or SQL save is running, the
                                                // observation goes to SQLqueue for slot 14 and the
                                                // indicator turns purple. Otherwise it is handed
                                                // straight to the save worker.
                                                if (SQLbackupRunning || saveSQLdata.IsBusy)
                                                {
                                                    SQLSaveThread.BackColor = System.Drawing.Color.Purple;
                                                    SQLqueue.Add(curobs);
                                                }
                                                else
                                                {
                                                    SQLSaveThread.BackColor = System.Drawing.Color.Red;
                                                    SQLSaveThread.Refresh();
                                                    SQLsave.ForeColor = System.Drawing.Color.Yellow;
                                                    saveSQLdata.RunWorkerAsync(curobs);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            LogMessageBox.Text += DateTime.Now.ToString() + " Unable to save SQL data\r\n";
                                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QE04 SQL OBS REC FAIL\r\n" + ex.Message);
                                            Logging.exceptionLog("SQLOBSREC", ex);
                                        }
                                        try
                                        {
                                            // A CSV row is written only when both the license and
                                            // the CSV option are on.
                                            if (options.license18S && options.csv18sEnabled)
                                                WriteCSV18S(curobs);
                                        }
                                        catch (Exception ex)
                                        {
                                            LogMessageBox.Text += DateTime.Now.ToString() + " Unable to save CSV data\r\n";
                                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SE12 CSV OBS REC FAIL\r\n" + ex.Message);
                                            Logging.exceptionLog("CSVOBSREC", ex);
                                        }
                                        try
                                        {
                                            // The MiniWeb records update starts only when neither
                                            // records worker is busy.
                                            if (options.MWElementsEnabled && !UpdateRecordsCurobs.IsBusy && !UpdateRecords.IsBusy)
                                            {
                                                R1Thread.BackColor = System.Drawing.Color.Thistle;
                                                R1Thread.Refresh();
                                                UpdateRecordsCurobs.RunWorkerAsync();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            LogMessageBox.Text += DateTime.Now.ToString() + " Unable to update MiniWeb data\r\n";
                                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SE44 MWEB UPDATE FAIL\r\n" + ex.Message);
                                            Logging.exceptionLog("MWEBUPDATE", ex);
                                        }
                                        // The graph and report controls are enabled once the first
                                        // observation has been recorded.
                                        if (!showGraphs.Enabled) { showGraphs.Enabled = true; this.Report.Enabled = true; }
                                    }
                                    catch (Exception ex)
                                    {
                                        LogMessageBox.Text += DateTime.Now.ToString() + " General failure in observation updates\r\n";
                                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SE03 OBS REC GEN FAIL\r\n" + ex.Message);
                                        Logging.exceptionLog("OBSRECGEN", ex);
                                    }
                                    try
                                    {
                                        bool trimmed = false;
                                        // The oldest observations are removed while index 0 is
                                        // more than maxrecs hours old. With maxrecs 24, entries
                                        // are removed from the front until the first one within 24
                                        // hours, which relies on the list being kept oldest first.
                                        while (DateTime.Now - Obsdata.observations[0].Time > new TimeSpan(options.maxrecs, 0, 0))
                                        {
                                            Obsdata.observations[0] = null;
                                            Obsdata.observations.RemoveAt(0);
                                            trimmed = true;
                                        }
                                        if (options.debug)
                                        {
                                            if (trimmed) Logging.logIt(DateTime.Now.ToString() + " SI04 OBS REC TRIM");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        if (options.logLevel > 1)
                                            LogMessageBox.Text += DateTime.Now.ToString() + " Obs Management Failure trimming oldest values\r\n";
                                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SE04 OBS REC TRIM FAIL\r\n" + ex.Message);
                                        Logging.exceptionLog("OBSRECTRIM", ex);
                                    }
                                    // Trends update when any one of the four licenses is held.
                                    // Otherwise the trend indicators are hidden.
                                    if (options.license18S || options.licenseCWOP || options.licenseSQL18S || options.licenseMiniWeb)
                                        updateTrends();
                                    else
                                    {
                                        TempTrend.Visible = false;
                                        HumTrend.Visible = false;
                                        BaroTrend.Visible = false;
                                    }
                                }

                            }
                            // Without a full data set, windcounter goes to 15. The lift at the top
                            // of the method then raises the next tick to 17, so slot 18 reruns on
                            // the tick after that.
                            if (!fulldataset) windcounter = 15;
                        }
                        break;
                }

                // R2 is read until the first baro reading arrives, and afterwards whenever
                // barocounter reaches 60 with usbmode above 2.
                if (!gotbarofirstime || (barocounter == 60 && usbmode > 2))
                {
                    // When busy, barocounter is set to 58, so the read is retried at the earliest
                    // two ticks later. The stagger at the top delays it further while windcounter
                    // is above 16.
                    if (awaitread || processinghist)
                    {
                        barocounter = 58;
                        R2status.Text = "R2 AR " + DateTime.Now.ToString();
                        R2status.ForeColor = System.Drawing.Color.Orange;
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI05 R2 AR");
                    }
                    else
                    {
                        try
                        {
                            ReadR2();
                        }
                        catch (Exception ex)
                        {
                            Logging.exceptionLog("DOR2", ex);
                        }
                    }
                }

                // In usbmode 1 or 3, R3 is read when epromcounter hits 840, when the last R3 read
                // was not good, or when datadump.txt exists in the application folder. A nonzero
                // sensorID is also required.
                if (usbmode == 1 || usbmode == 3)
                {
                    if (epromcounter == 840 || !R3good || File.Exists(path + "datadump.txt"))
                    {
                        if (options.sensorID != 0)
                        {
                            if (!BGReadR3.IsBusy && !processinghist)
                            {
                                try { R3Thread.BackColor = System.Drawing.Color.Red; R3Thread.Refresh(); BGReadR3.RunWorkerAsync(); }
                                catch (Exception ex) { Logging.exceptionLog("DOR3", ex); }
                            }
                            else
                            {
                                // If the R3 worker is busy or history is processing, epromcounter
                                // goes to 836 so it reaches 840 four ticks later (837, 838, 839,
                                // 840), unless the stagger pulls it back. The label shows the
                                // current time plus 4 seconds to match.
                                epromcounter = 836;
                                R3status.Text = "R3 DR " + DateTime.Now.AddSeconds(4).ToString();
                                R3status.ForeColor = System.Drawing.Color.ForestGreen;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("T1PROC", ex);
            }
        }
    }
}
