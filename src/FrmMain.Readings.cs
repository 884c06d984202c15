/*
 * Polls a USB HID weather console for two input reports, checks and decodes them, and pushes the
 * results into form controls, the registry and pending upload strings. ReadR1 handles report 1: it
 * checks parity and signal strength, then decodes wind, rain, temperature and humidity by frame
 * type. ReadR2 handles report 2 for the barometer, including a saved calibration block and a
 * rate-of-change filter. Both use ConsoleReadR1/ConsoleReadR2, which share the awaitread busy flag
 * around the device handle. On failure they call ResyncConsole, which closes the device through
 * Shutdown and reopens it through FindTheHid. The shared errorcount drives a restart that launches
 * belvono.exe and exits once too many failures pile up.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Data.OleDb;
using System.IO;
using System.Data.Odbc;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using System.Diagnostics;
using System.ServiceModel.Web;

namespace GenericHid
{
    public partial class FrmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs Shutdown when the form has closed; any exception is logged under RDRCLOSED and not
        /// rethrown, so closing always completes.
        /// </summary>
        private void frmMain_Closed(object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                Shutdown();
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("RDRCLOSED", ex);
            }
        }

        /// <summary>
        /// Also called by ResyncConsole before reopening the device and by the restart paths in
        /// ReadR1 and ReadR2; exceptions are logged under SHUTDOWN and swallowed, so a failed close
        /// does not stop a restart.
        /// </summary>
        private void Shutdown()
        {
            try
            {
                // Shutdown blocks until the BGReadR3 worker finishes, so the handle is not closed
                // under a running read. It checks once per second. The worker's own resync (on a
                // pool thread) does not wait for itself.
                while (BGReadR3.IsBusy && !Thread.CurrentThread.IsThreadPoolThread)
                {
                    Thread.Sleep(1000);
                }
                // Runs only after the wait loop above has ended, which keeps the handle open while
                // the BGReadR3 worker may still use it.
                CloseCommunications();
                // Device notifications are stopped after communications are closed, using the
                // deviceNotificationHandle field.
                MyDeviceManagement.StopReceivingDeviceNotifications(deviceNotificationHandle);
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("SHUTDOWN", ex);
            }

        }
        #region "UI Event Handlers"

        /// <summary>
        /// Before the form closes, writes a shutdown note, starts saving interval data when any is
        /// pending, appends the whole log box to vislog.txt and saves the window position.
        /// </summary>
        private void FrmMain_FormClosing_1(object sender, FormClosingEventArgs e)
        {

            LogMessageBox.Text += DateTime.Now.ToString() + " Reader shutting down...\r\n";

            // The save18Sdata worker starts only when intervalsavecount is above zero;
            // RunWorkerAsync returns at once and the worker runs on its own thread.
            if (intervaldata.intervalsavecount > 0)
            {
                if (options.logLevel > 1)
                {
                    LogMessageBox.Text += "Saving interval data\r\n";
                }
                this.save18Sdata.RunWorkerAsync();
            }


            String appPath = Application.StartupPath;
            appPath += "\\";

            if (options.logLevel > 1)
            {
                // TextLength is measured before this line is appended, so the figure counts the
                // log's characters up to this point and excludes the line itself.
                LogMessageBox.Text += DateTime.Now.ToString() + " Saving " + LogMessageBox.TextLength + " bytes of log\r\n";
            }
            // AppendAllText adds the full log box content to the end of vislog.txt in the startup
            // folder, so each session's log follows the one before it.
            File.AppendAllText(appPath + "vislog.txt", LogMessageBox.Text);


            // Blocks the UI thread for three seconds. The save18Sdata worker started above keeps
            // running on its own thread during this time.
            Thread.Sleep(3000);

            if (options.debug)
            {
                Logging.logIt(DateTime.Now.ToString() + " SI21 SHUTDOWN FINALIZE");
            }

            savewindowpos();
        }

        /// <summary>
        /// Requests input report 1 into ReadRfData by control transfer. It returns true only when
        /// the handle is valid and the transfer reports success. Callers get false on any
        /// exception, which is logged under USBR1.
        /// </summary>
        private bool ConsoleReadR1()
        {
            while (awaitread) { }; //wait
            // The wait loop spins without sleeping until awaitread is false; setting it here keeps
            // ResyncConsole and ConsoleReadR2 from issuing a request on the same handle at the
            // same time.
            awaitread = true;
            bool processed = false;
            try
            {
                // Discards buffered input reports before the control-transfer request.
                MyHid.FlushQueue(hidHandle);
                // Byte 0 selects report ID 1; the call fills the same array in place through ref.
                ReadRfData[0] = 0x01;
                Thread.Sleep(5);
                if ((!hidHandle.IsInvalid) && MyHid.GetInputReportViaControlTransfer(hidHandle, ref ReadRfData))
                {
                    processed = true;
                }
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("USBR1", ex);
            }
            // Cleared after the try/catch, so awaitread is released even when the request throws.
            awaitread = false;

            return processed;

        }

        /// <summary>
        /// Same request pattern as ConsoleReadR1, but for report ID 2 into ReadRfData3, with
        /// exceptions logged under USBR2.
        /// </summary>
        private bool ConsoleReadR2()
        {
            while (awaitread) { }; //wait
            awaitread = true;
            bool processed = false;
            try
            {
                MyHid.FlushQueue(hidHandle);
                ReadRfData3[0] = 0x02;
                Thread.Sleep(5);
                if ((!hidHandle.IsInvalid) && MyHid.GetInputReportViaControlTransfer(hidHandle, ref ReadRfData3))
                {
                    processed = true;
                }

            }
            catch (Exception ex)
            {
                Logging.exceptionLog("USBR2", ex);
            }
            awaitread = false;
            // Runs after awaitread is released and whether or not the read succeeded. When bytes 5
            // to 8 are all zero while in USB mode 3, the reader switches to mode 4 and stores the
            // string "4" so the choice is kept.
            if ((ReadRfData3[5] | ReadRfData3[6] | ReadRfData3[7] | ReadRfData3[8]) == 0 && usbmode == 3)
            {
                DateTime dtConsole = DateTime.Now;
                Logging.logIt(dtConsole.ToString() + " SW52 2032C FORCE USB 4");
                LogMessageBox.Text += DateTime.Now.ToString() + " 2032C console detected; forcing USB Mode 4\r\n";
                LogMessageBox.Text += "Change console to PC Connect Mode 4\r\n";
                usbmode = 4;
                Registry.CurrentUser.SetValue("Software\\VIS\\VISReader\\Options\\USBMode", "4", RegistryValueKind.String);
            }
            return processed;

        }

        /// <summary>
        /// Closes and reopens the device, then polls report 1 until the sensor's ID appears. It
        /// returns true only when the last report read carries an ID equal to options.sensorID. It
        /// returns false when FindTheHid fails.
        /// </summary>
        private bool ResyncConsole()
        {
            Shutdown();
            Thread.Sleep(250);
            if (FindTheHid())
            {
                awaitread = true;
                processinghist = true;
                ResyncCount.Visible = true;
                Thread.Sleep(250);
                MyHid.FlushQueue(hidHandle);
                int counter = 0;
                // The sensor ID is the low 6 bits of byte 1 and all of byte 2, 14 bits in all:
                // byte 1 0x45 and byte 2 0x12 give 0x05 << 8 | 0x12 = 1298.
                if (options.sensorID != 0)
                {
                    // Because && binds tighter than ||, the loop runs while (ID differs and
                    // counter < featureAP) or counter < featureMBW. With featureMBW 3 and
                    // featureAP 50, it always makes at least 3 reads and keeps going up to 50
                    // while the ID differs.
                    while (((ReadRfData[1] & 0x3F) << 8 | ReadRfData[2]) != options.sensorID && counter < featureAP || counter < featureMBW)
                    {
                        counter++;
                        // Byte 0 is set back to report ID 1 before every request, as in
                        // ConsoleReadR1, with a 10 ms pause between reads.
                        ReadRfData[0] = 0x01;
                        Thread.Sleep(10);
                        MyHid.GetInputReportViaControlTransfer(hidHandle, ref ReadRfData);
                    };
                } else
                {
                    // With no saved sensor ID, polling stops once bytes 1 and 2 are both non-zero
                    // or after featureAP reads, with no delay between requests.
                    while ((ReadRfData[1] == 0 || ReadRfData[2] == 0) && counter < featureAP)
                    {
                        counter++;
                        ReadRfData[0] = 0x01;
                        MyHid.GetInputReportViaControlTransfer(hidHandle, ref ReadRfData);
                    };

                }

                ResyncCount.Visible = false;
                awaitread = false;
                processinghist = false;
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now.ToString() + " SE22 RESYNC " + counter.ToString());
                }

                // The result rests only on the last report left in ReadRfData, whichever loop
                // produced it.
                if (((ReadRfData[1] & 0x3F) << 8 | ReadRfData[2]) == options.sensorID)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Returns true when the byte has an even number of set bits. For example, 0x33 has four
        /// set bits, so it returns true. 0x31 has three, so it returns false.
        /// </summary>
        private bool ParityCheck(byte b)
        {
            int counter = 0;
            int temp = b;
            for (int i = 0; i < 8; i++)
            {
                counter += (temp & 1);
                temp >>= 1;
            }
            return counter % 2 == 0;
        }

        /// <summary>
        /// Polls report 1 once and updates the outdoor readings. It checks parity on bytes 3 to 7
        /// and reads signal strength from byte 8. It spots unchanged data by comparing against the
        /// last displayed string. It then decodes the frame by its type in byte 3. Read failures
        /// lead to a resync and, after repeated failures, a restart.
        /// </summary>
        private void ReadR1()
        {
            R1Thread.BackColor = Color.Red;
            R1Thread.Refresh();
            UpdateThreads();

            String appPath = Application.StartupPath;
            appPath += "\\";

            String odbcstr;


            // The previous raw string is captured before the read; it is compared with the new one
            // further down to spot a report that has not changed.
            odbcstr = RAW1display.Text;

            float windkmh = 0, windmh = 0;

            // windcounter is reset to 0 here, then set to 6 on every early exit and the
            // unchanged-data path, and to 15 on a communication error.
            windcounter = 0;

            if (ConsoleReadR1()) {
                // The per-byte parity flags gate the fields below: par0 and par1 guard the wind
                // speed bytes 4 and 5, par1 the direction, par2 with par3 the rain, and par3 the
                // humidity.
                bool parity = true, par0 = true, par1 = true, par2 = true, par3 = true;
                //parity check
                PMT.BackColor = Color.Green;
                P0.BackColor = Color.Green;
                P1.BackColor = Color.Green;
                P2.BackColor = Color.Green;
                P3.BackColor = Color.Green;
                if (!ParityCheck(ReadRfData[3])) { PMT.BackColor = Color.Red; parity = false; }
                if (!ParityCheck(ReadRfData[4])) { P0.BackColor = Color.Red; par0 = false; }
                if (!ParityCheck(ReadRfData[5])) { P1.BackColor = Color.Red; par1 = false; }
                if (!ParityCheck(ReadRfData[6])) { P2.BackColor = Color.Red; par2 = false; }
                if (!ParityCheck(ReadRfData[7])) { P3.BackColor = Color.Red; par3 = false; }
                errorcount = 0;

                // Byte 8 is the signal strength. 0xFF is reported as ND, values above 4 as RT, and
                // 0 as LS. Each of these ends the read before any decoding.
                int rssi = ReadRfData[8];
                if (rssi == 0xFF) {
                    try
                    {
                        windcounter = 6;
                        R1status.Text = "R1 ND " + System.DateTime.Now.ToString();
                        R1status.ForeColor = Color.Red;
                    }
                    catch (Exception ex)
                    {
                        Logging.exceptionLog("R1NDSTAT", ex);
                    }

                    R1Thread.BackColor = Color.Black;
                    return;
            }

            if (rssi <0 || rssi > 4) {
                    try
                    {
                        windcounter = 6;
                        if (options.debug)
                        {
                            Logging.logIt(DateTime.Now.ToString() + " VW01 RSSI RANGE: " + rssi.ToString());
                        }
                        if (options.logLevel > 1)
                        {
                            LogMessageBox.Text += DateTime.Now.ToString() + " Signal strength out of range: " + rssi.ToString() + "\r\n";
                        }
                        R1status.Text = "R1 RT " + System.DateTime.Now.ToString();
                        R1status.ForeColor = Color.Red;
                    }
                    catch (Exception ex)
                    {
                        Logging.exceptionLog("R1RTSTAT",ex);
                    }

                    R1Thread.BackColor = Color.Black;
                    return;
            }

                // updateRFsignal runs only when the level differs from options.rssi, and it runs
                // before the zero check, so a drop to 0 is still recorded.
                if (rssi != options.rssi)
                {
                    updateRFsignal(rssi);
                }


            if (rssi == 0)
                {
                    try
                    {
                        windcounter = 6;
                        R1status.Text = "R1 LS " + System.DateTime.Now.ToString();
                        R1status.ForeColor = Color.MediumVioletRed;
                    }
                    catch (Exception ex)
                    {
                        Logging.exceptionLog("R1LSSTAT", ex);
                    }

                    R1Thread.BackColor = Color.Black;
                    return;
            }


                // String form of the new report; it is both the change-detection key and, once the
                // data set is full, the text shown in RAW1display.
                String instrumentstr = options.Unit.buildstring(ref ReadRfData, 10);
            try
            {
                // RAW1display still holds the previous report at this point, since it is updated
                // only near the end of the method.
                Registry.SetValue(@"HKEY_CURRENT_USER\wdisplayftp.ini\acuritedata", "data1", RAW1display.Text);
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("R1DATASTAT", ex);
            }

                gotwindfirsttime = true;

                // An identical string means nothing new arrived: R1unch counts the repeats and the
                // status text darkens with them. For example, R1unch 20 gives level (int)(0.85 ×
                // 20) = 17, a very dark red.
                if (odbcstr == instrumentstr)
                {


                    if (fulldataset)
                    {
                        int level = (int)(0.85 * R1unch);
                        if (level > 0xFF) { level = 0xFF; };
                        R1status.Text = "R1 RT " + System.DateTime.Now.ToString();
                        R1status.ForeColor = Color.FromArgb(255, level, 0, 0);
                    }
                    R1unch++;
                    R1good = false;
                    if (options.debug)
                    {
                        DateTime dtConsole = DateTime.Now;
                        Logging.logIt(dtConsole.ToString() + " SI23 R1 UNCH " + instrumentstr);
                    }
                    windcounter = 6;


                    //data is unchanged

                    try {
                        // On the 30th consecutive unchanged report, the reader stops timer1,
                        // optionally emails a notice, releases the device and web service, saves
                        // the window position, starts belvono.exe from the startup folder and
                        // exits.
                        if (R1unch == 30) {
                            if (options.debug)
                            {
                                Logging.logIt(DateTime.Now.ToString() + " SW24 RESTART R1");
                            }
                            timer1.Enabled = false;
                            if (options.emailEnabled)
                            {
                                notify("A communications error has occured.", "USB communication issue; attempting restart of VIS Reader");
                            }
                            Shutdown();
                            if (options.ws != null)
                            {
                                options.ws.Stop();
                            }

                            savewindowpos();
                            System.Diagnostics.Process.Start(appPath + "belvono.exe");
                            System.Windows.Forms.Application.Exit();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.exceptionLog("R1UNCH", ex);
                    }

             

                    return;
                }

                // Any changed report resets the repeat counter, so only an unbroken run of 30
                // triggers the restart.
                R1unch = 0; //we have a change

                if (options.debug)
                {
                    DateTime dtConsole = DateTime.Now;
                    Logging.logIt(dtConsole.ToString() + " VI02 R1 DATA " + instrumentstr);
                }

                errorcount = 0;

                updateBatt(ReadRfData[3]);
                updateChannel(ReadRfData[1]);

                // The first changed report read while no ID is set fixes options.sensorID;
                // ResyncConsole then filters on that ID.
                if (options.sensorID == 0)
                {
                    options.sensorID = ((ReadRfData[1] & 0x3F) << 8 | ReadRfData[2]) ;
                    this.SensorID.Text = "Sensor ID " + options.sensorID.ToString();
                }

                // Computed whatever the parity result, for the upload strings; scaling by 10 then
                // truncating turns 3.47 m/s into 34.
                int wspeedmsec = (int)(windmps(ReadRfData[4], ReadRfData[5]) * 10);  // wind speed measured in tenths of a meter per second

                // Speed is accepted only when bytes 4 and 5 both pass parity; otherwise windmh and
                // windkmh stay 0 and the display shows 0.00.
                if (par0)
                {
                    if (par1) {
                        windmh = windmph(ReadRfData[4], ReadRfData[5]);
                        windkmh = windkph(ReadRfData[4], ReadRfData[5]); ;



                        // A speed outside 0 to 99 mph falls back to the last stored value, which
                        // is kept in kph: 20 kph shows as 20 × 0.6213712 = 12.43 mph.
                        if (windmh < 0 || windmh > 99)
                        {
                            try
                            {
                                if (options.debug)
                                {
                                    Logging.logIt(DateTime.Now.ToString() + " VW03 WIND RANGE " + windmh.ToString("F2") + " mph");
                                }
                                if (options.logLevel > 1)
                                {
                                    LogMessageBox.Text += DateTime.Now.ToString() + " Wind speed out of range: " + windmh.ToString("F2") + " mph\r\n";
                                }
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("LOGSPDERR", ex);
                            }
                            windkmh = (float)intdata.wspeed;
                            windmh = (float)(intdata.wspeed * 0.6213712);
                        }
                        else
                        {
                            intdata.wspeed = windkmh;
                        }
                    }                        
                    

                }
                // wpeak holds the highest stored speed, truncated to an int.
                if (intdata.wspeed > wpeak)
                {
                    wpeak = (int)intdata.wspeed;
                }
                try
                {
                    this.WindSpeedMPH.Text = options.unitsImperial ? windmh.ToString("F2") + "mph" : windkmh.ToString("F2") + "kph";
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("SPEEDUPD", ex);
                }
                // The low 6 bits of byte 3 select the frame type; 0x31 carries wind direction and
                // rain, 0x38 carries temperature and humidity. Wind speed is decoded above for
                // both.
                if ((ReadRfData[3] & 0x3F) == 0x31) //wind
                {
                    if (par1) {
                        try
                        {
                            // The direction is the low nibble of byte 5, an index from 0 to 15.
                            // The dirs string holds three characters per direction, so index 5
                            // reads Substring(15, 3).
                            wdir = ReadRfData[5] & 0x0F;
                            intdata.winddir = (uint)wdir;
                            this.WindDir.Text = dirs.Substring(wdir * 3, 3);
                            this.WindDirDeg.Text = wdirdeg[wdir].ToString("F1");
                        }
                        catch (Exception ex)
                        {
                            Logging.exceptionLog("CONVWINDDIR", ex);
                        }

                    }
                    if (par2) {
                        if (par3) {
                            // RAIN
                            int tempi = ReadRfData[6] << 7 | (ReadRfData[7] & 0x7F);
                            updateRain(tempi);
                        }
                    }
                    if (options.AcuLinkEnabled && fulldataset)
                    {
                        // winds maps the 0 to 15 direction index to the code sent in the upload
                        // string, indexed by intdata.winddir.
                        string[] winds= { "6", "8", "2", "0", "4", "0A", "5", "0E", "1", "0F", "9", "0B", "3", "0D", "7", "0C" };
                        // obsrain × 2.54 is both floored and rounded. When rounding goes up, the
                        // difference of 1 is added to AcuLinkRainFraction, and once that reaches 1
                        // the sent value gains one. For example, obsrain 0.3 gives 0.762: floor 0,
                        // round 1, so 1 is sent and the fraction goes back to 0.
                        double rainint = Math.Floor(obsrain * 2.54);
                        double rainext = Math.Round(obsrain * 2.54);
                        if (obsrain > 0) {
                            AcuLinkRainFraction += (float)(rainext - rainint);
                            AcuLinkRainFractionUpdated = DateTime.Now;
                            if (AcuLinkRainFraction >= 1f) { rainint += 1; AcuLinkRainFraction -= 1f; }
                        } 
                        // The carried fraction is cleared when the Hours component of the time
                        // since its last update exceeds 12.
                        if ((DateTime.Now - AcuLinkRainFractionUpdated).Hours > 12) { AcuLinkRainFraction = 0; }


                        try
                        {
                            // The query string is kept in AcuLink31, and AcuLink31pending is set
                            // with it. Battery and rssi come from options, not from this report.
                            AcuLink31 = "id=" + options.AcuLinkMAC + "&sensor=" + options.sensorID.ToString("00000") + "&mt=5N1x31&windspeed=" + wspeedmsec.ToString() + "&winddir=" + winds[intdata.winddir] +
                                "&rainfall=" + rainint.ToString() + "&battery=" + (options.batteryok ? "normal" : "low") + "&rssi=" + options.rssi.ToString();
                            AcuLink31pending = true;
                        }
                        catch (Exception ex)
                        {
                            Logging.exceptionLog("AL31PEND",ex);
                        }
                    }
                }
                if ((ReadRfData[3] & 0x3F) == 0x38)
                {
                    if (par3){
                        // Humidity is the low 7 bits of byte 7, and only values from 1 to 99 reach
                        // updateHumid.
                        int tempi5 = ReadRfData[7] & 0x7F;
                        if (tempi5 < 1 || tempi5 > 99)
                        {
                            if (options.debug)
                            {
                                DateTime dtConsole = DateTime.Now;
                                Logging.logIt(dtConsole.ToString() + " VW04 HUM RANGE " + tempi5.ToString() + "%");
                            }
                            if (options.logLevel > 1)
                            {
                                LogMessageBox.Text += DateTime.Now.ToString() + " Humidity value out of range: " + tempi5.ToString() + "%\r\n";
                            }
                        }
                        else
                        {
                            updateHumid(tempi5);
                        }
                    }
                    if (par1) {
                        if (par2) {
                            // Temperature
                            Int16 tempi2 = (Int16) ((ReadRfData[6] & 0x7F) | ((ReadRfData[5] & 0x0F) << 7));
                            updateTemp(tempi2);
                        }
                    }
                    // obsrain is zeroed on every 0x38 frame, whatever the parity results.
                    obsrain = 0; 

                    if (options.AcuLinkEnabled && fulldataset)
                    {
 
                        try
                        {
                            // Temperature is sent in tenths of a degree Celsius, rounded: 21.37 °C
                            // becomes 214.
                            AcuLink38 = "id=" + options.AcuLinkMAC + "&sensor=" + options.sensorID.ToString("00000") + "&mt=5N1x38&windspeed=" + wspeedmsec.ToString() + "&temperature=" + Math.Round((double)(intdata.outtempc * 10)).ToString() + "&humidity=" + intdata.humidity.ToString() +
                                "&battery=" + (options.batteryok ? "normal" : "low") + "&rssi=" + options.rssi.ToString();
                            AcuLink38pending = true;
                        }
                        catch (Exception ex)
                        {
                            Logging.exceptionLog("AL38PEND", ex);
                        }
                    }
                }
                // Daily limits are read back as strings. SetValue with a double stores its string
                // form, which the (String) casts expect. The defaults -40 and 160 make the first
                // reading both the high and the low.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Limits");
                try
                {
                    try { 
                        if (intdata.outtempf > double.Parse((String)key.GetValue("temphightoday", "-40")))
                        {
                            key.SetValue("temphightoday", intdata.outtempf);
                        }
                        if (intdata.outtempf < double.Parse((String)key.GetValue("templowtoday", "160")))
                        {
                            key.SetValue("templowtoday", intdata.outtempf);
                        }
                        // The wind peak compares the kph value of this read with intdata.wpeak and
                        // records when the new peak occurred.
                        if (windkmh > intdata.wpeak)
                        {
                            intdata.wpeak = windkmh;
                            intdata.wpeakwhen = DateTime.Now;
                            key.SetValue("windpeaktoday", intdata.wpeak);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.exceptionLog("REGHIGHLOW",ex);
                    }

                }
                finally
                {
                    if (key != null) key.Dispose();
                }


                // The data set counts as full once temperature, wind direction, barometer and
                // rainfall have all left the "---" placeholder. From then on the news and marquee
                // are filled. This block runs only on the first pass after that.
                if ((!fulldataset) && this.TempF.Text != "---" && this.WindDir.Text != "---" && this.BaroinHg.Text != "---" && this.RainfallToday.Text != "---")
                {
                    try {

                        fulldataset = true;
                        PopulateNews();
                        PopulateMarquee();

                        if (options.clockNotify)
                        {
                            epromcounter = 840;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.exceptionLog("DSFULL",ex);
                    }
                    
                }
                if (fulldataset) {
                    RAW1display.Text = instrumentstr;
                    R1status.Text = "R1 OK " + System.DateTime.Now.ToString();
                    R1status.ForeColor = Color.Black;
                    intdata.lastDataUpdate = System.DateTime.Now;
                }
                // Writes one debug line when any of the five parity checks failed, after the
                // fields that passed have been used.
                if (((!parity) ||((!par0)|| (!par1)||(!par2)|| (!par3))) && options.debug)
                {
                    Logging.logIt(" VE05 PARITY CHECK RF");
                }

            }
            else
            {

                //communication error
                R1status.Text = "R1 RT " + System.DateTime.Now.ToString();
                // Brown marks a failure while a clock sync is under way; red marks any other
                // failure.
                if (clockSyncNow)
                {
                    R1status.ForeColor = Color.Brown;
                }
                else
                {
                    R1status.ForeColor = Color.Red;
                }



                windcounter = 15;

                // errorcount is shared with ReadR2 and reset by successful reads in both. More
                // than 50 failed resyncs with no reset in between lead to the same restart as the
                // unchanged-data path.
                if (!ResyncConsole())
                {
                    errorcount++;
                    if (errorcount > 50)
                    {
                        if (options.debug)
                        {
                            Logging.logIt(DateTime.Now.ToString() + " SW24 RESTART R1 50 ERRS");
                        }
                        timer1.Enabled = false;
                        if (options.emailEnabled)
                        {
                            notify(options.emailSubject, "USB communication issue; attempting restart of VIS Reader");
                        }
                        Shutdown();
                        if (options.ws != null)
                        {
                            options.ws.Stop();
                        }
                        savewindowpos();
                        System.Diagnostics.Process.Start(appPath + "belvono.exe");
                        System.Windows.Forms.Application.Exit();
                    }
                }
                else
                {
                    errorcount = 0;
                }
            }

            R1Thread.BackColor = Color.Black;

        }

        /// <summary>
        /// Polls report 2 once, rejects it when more than one byte is 0xFF, and checks bytes 3 to
        /// 20 against a saved calibration block before decoding. It converts the pressure to hPa
        /// and inHg and filters sudden jumps. Accepted readings update the display and the daily
        /// barometer limits.
        /// </summary>
        private void ReadR2()
        {
            R2Thread.BackColor = Color.Red;
            R2Thread.Refresh();
            UpdateThreads();

            String appPath = Application.StartupPath;
            appPath += "\\";

            if (ConsoleReadR2()) {
                errorcount = 0;
                String instrumentstr = options.Unit.buildstring(ref ReadRfData3, 25);

                // Counts 0xFF bytes across the first 25 bytes; a single 0xFF is tolerated, two or
                // more reject the report and set barocounter to 50.
                int invalids = 0;
                for (int i = 0; i < 25; i++) {
                    if (ReadRfData3[i] == 0xFF) { invalids += 1; }
                }

                if (invalids > 1)
                {
                    try
                    {
                        if (options.debug)
                        {
                            Logging.logIt(DateTime.Now.ToString() + " VE06 R2 BAD " + instrumentstr);
                        }
                        if (options.logLevel > 1)
                        {
                            LogMessageBox.Text += DateTime.Now.ToString() + " Invalid barometer decode\r\n";
                        }
                        R2status.Text = "R2 RT " + System.DateTime.Now.ToString();
                        R2status.ForeColor = Color.Red;
                    }
                    catch (Exception ex)
                    {
                        Logging.exceptionLog("R2RTSTAT",ex);
                    }
                    barocounter = 50;
                    R2Thread.BackColor = Color.Black;
                    R2CAL.BackColor = Color.Red;
                    return;
                }



                RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Adjustments");

                try
                {
                    // Eighteen bytes hold report bytes 3 to 20, the block saved as BCV under the
                    // Adjustments key.
                    byte[] BCV = new byte[18];

                    try {
                        // With no BCV saved yet, the current block becomes the reference without
                        // any check.
                        if (key.GetValue("BCV") == null)
                        {
                            // no value defined - collect one and save it
                            for (int i=3; i<21; i++)
                            {
                                BCV[i-3] = ReadRfData3[i];
                            }

                            key.SetValue("BCV", BCV,RegistryValueKind.Binary);
                            if (options.debug)
                            {
                                DateTime dtConsole = DateTime.Now;
                                Logging.logIt(dtConsole.ToString() + " VI12 SAVED");
                            }
                            R2CAL.BackColor = Color.Green;
                        }
                        else
                        {
                            //entry exists, check it

                            bool matches = true;

                            BCV = (byte[])key.GetValue("BCV");

                            for (int i = 3; i < 21; i++)
                            {
                                if (BCV[i - 3] != ReadRfData3[i]) { matches = false; }
                            }

                            // On the first mismatch only bcalretry is set, and the saved block is
                            // still used below. A second mismatch in a row asks the user, unless
                            // CCN is "True" or the dialog is already open (conchgchk).
                            if (!matches)
                            {
                                // is a mismatch - did we retry?
                                if (!bcalretry)
                                {
                                    // have not retried
                                    bcalretry = true;
                                }
                                else
                                {
                                    // retried - check for change
                                    if ((String)key.GetValue("CCN", "False") == "False" && (!conchgchk))
                                    {
                                        // not a console change
                                        bcalretry = false;
                                        conchgchk = true;
                                        // Yes stores the new block as the reference and treats the
                                        // read as a match. No writes CCN "True", which suppresses
                                        // the dialog until a matching read resets CCN to "False".
                                        DialogResult result = MessageBox.Show("Have you connected a different BelvoNo console to this PC?", "Possible console change detected", MessageBoxButtons.YesNo);

                                        // check for console change
                                        if (result == DialogResult.Yes)
                                        {
                                            // this is a new console
                                            for (int i = 3; i < 21; i++)
                                            {
                                                BCV[i - 3] = ReadRfData3[i];
                                            }

                                            key.SetValue("BCV", BCV, RegistryValueKind.Binary);
                                            key.SetValue("CCN", "False", RegistryValueKind.String);

                                            if (options.debug)
                                            {
                                                DateTime dtConsole = DateTime.Now;
                                                Logging.logIt(dtConsole.ToString() + " VI12 SAVED ON CONSOLE CHANGE");
                                            }
                                            R2CAL.BackColor = Color.Green;
                                            matches = true;
                                        }
                                        else
                                        {
                                            // user says not a console change, so note for next time
                                            key.SetValue("CCN", "True", RegistryValueKind.String);
                                        }

                                        conchgchk = false;

                                    }
                                }
                            }
                            else
                            {
                                key.SetValue("CCN", "False", RegistryValueKind.String);
                            }

                            // On a mismatch, bytes 3 to 20 of the live report are replaced with
                            // the saved block, so baropa decodes with the stored calibration and
                            // R2CAL turns dark gold.
                            if (!matches)
                            {
                                if (options.debug)
                                {
                                    DateTime dtConsole = DateTime.Now;
                                    Logging.logIt(dtConsole.ToString() + " VE12 MISMATCH - USING SAVED DATA");
                                }
                                bcalmismatch = true;
                                R2CAL.BackColor = Color.DarkGoldenrod;
                                // put saved values into ReadRfData3
                                for (int i = 3; i < 21; i++)
                                {
                                    ReadRfData3[i] = BCV[i - 3];
                                }
                            }
                            else
                            {
                                if (options.debug)
                                {
                                    DateTime dtConsole = DateTime.Now;
                                    Logging.logIt(dtConsole.ToString() + " VI12 MATCH");
                                }
                                R2CAL.BackColor = Color.Green;
                                bcalretry = false;
                                bcalmismatch = false;
                            }

                        }
                    }

                    catch
                    {
                        // Any failure in the calibration check, such as a BCV value of another
                        // type, is logged only in debug mode; decoding then goes on with the
                        // report as read.
                        if (options.debug)
                        {
                            DateTime dtConsole = DateTime.Now;
                            Logging.logIt(dtConsole.ToString() + " VE12 FAIL");
                        }
                    }


                }

                finally
                {
                    if (key != null) key.Dispose();
                }


                if (invalids < 2)
                {
                    // baro is in pascals. baroc applies baroAdjust and converts to hPa, and barof
                    // is inHg rounded to three places. For example, 101325 Pa gives 1013.25 hPa,
                    // then 29921.25, rounded to 29921, so 29.921 inHg.
                    baro = baropa(ReadRfData3);
                    errorcount = 0;
                    barocounter = 0;

                    try
                    {
                        Registry.SetValue(@"HKEY_CURRENT_USER\wdisplayftp.ini\acuritedata", "data3", RAW2display.Text);
                    }
                    catch (Exception ex)
                    {
                        Logging.exceptionLog("R2DATASTAT", ex);
                    }

                 
                    if (options.debug)
                    {
                        DateTime dtConsole = DateTime.Now;
                        Logging.logIt(dtConsole.ToString() + " VI06 R2 DATA " + instrumentstr);
                    }
                    try
                    {
                        // barocounter was just set to 0, so the progress bar resets on every
                        // decoded reading.
                        R2progress.Value = barocounter;
                        R2status.Text = "R2 OK " + System.DateTime.Now.ToString();
                        this.RAW2display.Text = instrumentstr;
                        R2status.ForeColor = Color.Black;
                    }
                    catch (Exception ex)
                    {
                        Logging.exceptionLog("R2OKSTAT", ex);
                    }

                    intdata.pressurea = baro;
                    double baroc = (baro + options.baroAdjust) / 100;
                    double barof = Math.Round(baroc * 29.52998016) / 1000;

                    bool bbaroexception = false;

                    // Allows 3 hPa for each started 12-minute span, with a minimum of 3. For
                    // example, 30 minutes since the last accepted reading runs the loop three
                    // times (30, 18, 6), allowing 9 hPa. baroLastTime advances only on accepted
                    // readings, so the allowance grows while readings are rejected.
                    if (gotbarofirstime)
                    {
                        TimeSpan deltaT = DateTime.Now - baroLastTime;
                        TimeSpan twelvemin = new TimeSpan(0, 12, 0);
                        int deltaP = 0;
                        // I want to know how many 12-minute intervals are involved here
                        do
                        {
                            deltaT -= twelvemin;
                            deltaP += 3;
                        } while (deltaT > TimeSpan.Zero);
                        // we will allow 3 hPa (300 Pa) slope per 12 minutes (300 Pa = changes at the rate of 1000 ft per hour)
                        if (Math.Abs(intdata.pressurel - baroc) > (deltaP))
                        {
                            if (options.logLevel > 1)
                            {
                                LogMessageBox.Text += DateTime.Now.ToString() + " Invalid barometer decode: " + baro.ToString("F0") + " Pa\r\n";
                            }
                            if (options.debug)
                            {
                                Logging.logIt(DateTime.Now.ToString() + " VE06 R2 DECODE " + instrumentstr + " " + baro.ToString() + "\r\n");
                            }
                            bbaroexception = true;
                        }
                        else
                        {
                            baroLastTime = DateTime.Now;
                            // Only accepted readings update pressurel, which is the reference the
                            // next reading is compared with.
                            intdata.pressure = (float)baroc;
                            intdata.pressurel = intdata.pressure;

                            try
                            {
                                this.BaroinHg.Text = options.unitsImperial ? barof.ToString("F3") + " inHg" : baroc.ToString("F1") + " hPa";
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("BAROCSTAT", ex);
                            }
                            bbaroexception = false;
                        }

                    }
                    else
                    {
                        try
                        {
                            // The first reading is accepted without a slope check and sets the
                            // baseline time and pressure.
                            baroLastTime = DateTime.Now;
                            intdata.pressure = (float)baroc;
                            intdata.pressurel = intdata.pressure;

                            this.BaroinHg.Text = options.unitsImperial ? barof.ToString("F3") + " inHg" : baroc.ToString("F1") + " hPa";
                        }
                        catch (Exception ex)
                        {
                            Logging.exceptionLog("BAROISTAT", ex);
                        }

                        bbaroexception = false;
                    }

                    if (!bbaroexception)
                    {


                        // Barometer limits are stored in inHg; the defaults 0 and 32 make the
                        // first accepted reading both the high and the low.
                        RegistryKey lkey = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Limits");
                        try
                        {
                            try { 
                                if (barof > double.Parse((String)lkey.GetValue("barohightoday", "0")))
                                {
                                    lkey.SetValue("barohightoday", barof);
                                }
                                if (barof < double.Parse((String)lkey.GetValue("barolowtoday", "32")))
                                {
                                    lkey.SetValue("barolowtoday", barof);
                                }

                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("BAROREG",ex);
                            }

                        }
                        finally
                        {
                            if (lkey != null) lkey.Dispose();
                        }
                    }

                    // Set after the first decoded reading, so every later reading goes through the
                    // slope check.
                    gotbarofirstime = true;

                }
                else
                {
                    // Counts a decode failure toward errorcount and sets barocounter to 50, as a
                    // rejected report does.
                    errorcount++;
                    if (options.logLevel > 1)
                    {
                        LogMessageBox.Text += DateTime.Now.ToString() + " Barometer read error\r\n";
                    }
                    if (options.debug)
                    {
                        DateTime dtConsole = DateTime.Now;
                        Logging.logIt(dtConsole.ToString() + " DEBUG R2 BARO out of range: " + baro.ToString() + " Pa");
                    }

                    if (options.debug)
                    {
                        DateTime dtConsole = DateTime.Now;
                        Logging.logIt(dtConsole.ToString() + " VE06 R2 DATA " + instrumentstr);
                    }

                    try
                    {
                        R2status.Text = "R2 RT " + System.DateTime.Now.ToString();
                        R2status.ForeColor = Color.Red;
                    }
                    catch (Exception ex)
                    {
                        Logging.exceptionLog("R2RTSTAT", ex);
                    }
                    barocounter = 50;
                }
            }
            else
            {
                // On a failed request, the reader flushes the queue, counts the error and tries a
                // resync. A successful resync here does not reset errorcount.
                MyHid.FlushQueue(hidHandle);
                errorcount++;
                barocounter = 50;

                if (!ResyncConsole())
                {
                    // More than 10 errors with a failed resync trigger the restart. The threshold
                    // is lower than ReadR1's 50.
                    if (errorcount > 10)
                    {
                        if (options.debug)
                        {
                            Logging.logIt(DateTime.Now.ToString() + " SW24 RESTART BARO 10");
                        }
                        timer1.Enabled = false;
                        if (options.emailEnabled)
                        {
                            notify(options.emailSubject, "USB communication issue; attempting restart of VIS Reader");
                        }
                        try
                        {
                            Shutdown();
                            if (options.ws != null)
                            {
                                options.ws.Stop();
                            }
                            savewindowpos();
                            System.Diagnostics.Process.Start(appPath + "belvono.exe");
                            System.Windows.Forms.Application.Exit();
                        }
                        catch (Win32Exception)
                        {
                            LogMessageBox.Text += DateTime.Now.ToString() + " Failed on restart attempt\r\n";
                        }
                        catch (Exception ex)
                        {
                            Logging.exceptionLog("R2RESTART", ex);
                        }
                        
                    }
                }
            }

            try
            {
                // The shown next-read time is 60 seconds away after a good reading (barocounter 0)
                // and 10 seconds after a failure (barocounter 50).
                this.R2NextRead.Text = DateTime.Now.AddSeconds(60 - barocounter).ToString();
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("R2PROC", ex);
            }
            R2Thread.BackColor = Color.Black;

        }
        #endregion


    }
}
