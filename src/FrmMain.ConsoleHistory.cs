/*
 * Reads the console's record buffer over USB HID, splits it into numbered records and turns them
 * into form values, registry entries and status text. A timed read (BGReadR3_DoWork) or a clock
 * check (DoClockSync_DoWork) sends the request report and then calls ReadR3. ReadR3 gathers raw
 * reports into the shared HistData and HistRaw buffers, finds the records whose headers start AA
 * 55 01 through AA 55 06, and passes a record of type 04 to ProcessRID4, which handles indoor
 * readings and registry logging. The completion handlers then update the form, set the next read
 * time, and dump the stored records to CSV once their count reaches the DumpAt setting. buildRID4
 * writes a record with the same layout from current observations, and updateTemp filters decoded
 * outdoor temperatures before they are shown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace GenericHid
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Collects reports until one carries the AA 55 06 marker, then parses what was gathered.
        /// histcount and rawcount are not reset here; callers reset them. Repeated calls therefore
        /// append to the same buffers, and the record search runs over every byte gathered since
        /// the last reset. The method also tunes R3startDelay and R3interDelay from how the read
        /// went.
        /// </summary>
        private void ReadR3()
        {
            // Read 32 bytes at a time until we get one with 0xAA55 and type 06.
            bool success;
            int jstop, i;
            bool logit = false;
            int recnum;

            UpdateThreads();

            // The found flags are cleared on every call, so the record positions found below come
            // only from this pass's search. RID4valid and RID5valid stay false until this pass
            // yields a complete record 4 or record 5.
            rid1found = false;
            rid2found = false;
            rid3found = false;
            rid4found = false;
            rid5found = false;
            rid6found = false;

            RIDdata.RID4valid = false;
            RIDdata.RID5valid = false;

            // awaitread covers the device reads and the timing adjustment and is cleared before
            // parsing. processinghist then covers the parse and record handling.
            awaitread = true;

            do
            {
                // Each report is preceded by a pause of R3interDelay ms. A report gets up to three
                // attempts, with 500 ms waits between them, and a third failure ends the loop with
                // success false.
                Thread.Sleep(R3interDelay);
                if (!(success = MyHid.GetInputReportViaControlTransfer(hidHandle, ref ReadRfData2)))
                {
                    Thread.Sleep(500);  // if failed first pass wait and try again
                    if (!(success = MyHid.GetInputReportViaControlTransfer(hidHandle, ref ReadRfData2)))
                    {
                        Thread.Sleep(500);  // if failed first retry wait and try again
                        success = MyHid.GetInputReportViaControlTransfer(hidHandle, ref ReadRfData2);
                    }
                }

                if (success)
                {
                    // Each report is 33 bytes. All of them go to HistData for the hex dump, but
                    // only bytes 1 to 32 go to HistRaw. Byte 0 is the slot callers set to 3 before
                    // reading, so it never enters the record stream the parser searches.
                    for (jstop = 0; jstop < 33; jstop++)
                    {
                        HistData[histcount++] = ReadRfData2[jstop];
                        if (jstop > 0) HistRaw[rawcount++] = ReadRfData2[jstop];
                    }

                    // The scan stops at offset 29 so the three-byte compare stays inside the
                    // 33-byte report. Finding AA 55 06 clears success, which ends the loop after
                    // this report has already been stored. The record 6 header is therefore kept
                    // and can be found by the parser. The 67000 limits stop the loop before the
                    // buffers fill.
                    for (jstop = 0; jstop < 30; jstop++)
                    {
                        if ((ReadRfData2[jstop] == 0xAA) && (ReadRfData2[jstop + 1] == 0x55) && (ReadRfData2[jstop + 2] == 0x06))
                        {
                            success = false;
                        }
                    }
                }
            } while (success && (histcount < 67000) && (rawcount < 67000));

            MyMarshalToForm("SetR3Stat", "R3 PR " + DateTime.Now.ToString());
            MyMarshalToForm("SetR3Color", "Orange");
            logit = false;
            // A read counts as bad when nothing was stored, or when data bytes 1 and 2 of the
            // first report are both FF. An empty read raises R3startDelay only on every third
            // occurrence, while an FF FF read raises it at once. Both kinds stamp R3lasterror.
            if ((histcount == 0) || ((HistData[1] == 0xFF) && ((HistData[2] == 0xFF))))
            {
                R3lasterror = DateTime.Now;
                if (histcount == 0)
                {
                    R3noDataCount++;
                    if (R3noDataCount == 3)
                    {
                        R3noDataCount = 0;
                        R3startDelay++;
                        logit = true;
                    }
                }
                else
                {
                    R3startDelay++;
                    logit = true;
                }

                // Example: when R3startDelay reaches 21 it is pulled back to 18, and R3interDelay
                // rises by one if it is below 5. The pause between reports can therefore grow to
                // at most 5 ms.
                if (R3startDelay > 20)
                {
                    R3startDelay = 18;
                    if (R3interDelay < 5) R3interDelay++;
                    Logging.logIt(DateTime.Now.ToString() + " SW25 R3S/R3I TIMING ADJUST MAX DETUNE " + R3startDelay.ToString() + "/" + R3interDelay.ToString());
                    MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " Adjusting read timing: " + R3startDelay.ToString() + "ms/" + R3interDelay.ToString() + "ms\r\n");
                }
            }
            else
            {
                // On a good read the empty-read counter backs off by one. R3startDelay shrinks by
                // one per good read only after three hours with no bad read, and it never drops
                // below 5.
                if (R3noDataCount > 0)
                    R3noDataCount--;
                if ((R3noDataCount == 0) && ((DateTime.Now - R3lasterror) > new TimeSpan(3, 0, 0)))
                {
                    if (R3startDelay > 5)
                    {
                        R3startDelay--;
                        logit = true;
                    }
                }
            }

            awaitread = false;

            if (logit)
            {
                Logging.logIt(DateTime.Now.ToString() + " SW25 R3S TIMING ADJUST " + R3startDelay.ToString());
                MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " Adjusting read timing: " + R3startDelay.ToString() + "ms\r\n");
            }

            processinghist = true;
            recnum = 0;

            // The hex dump is built from HistData with 33 values per line, matching the report
            // width. Each line of HistString is one report, including its byte 0.
            HistString = "";

            for (jstop = 0; jstop < histcount; jstop++)
            {
                HistString += string.Format("{0:X2} ", HistData[jstop]);
                if (++recnum == 33)
                {
                    recnum = 0;
                    HistString += "\r\n";
                }
            }

            // The index and reclen slots for records 1 to 6 are zeroed. A zero index is later read
            // as "not found" when record lengths are computed.
            for (jstop = 0; jstop < 6; jstop++)
            {
                index[jstop] = 0;
                reclen[jstop] = 0;
            }

            // Each record type is taken from its first AA 55 nn header only. After a record 1 or 2
            // header the scan jumps featureWU bytes, and after types 3 to 5 it jumps 8, so
            // marker-like bytes inside a payload are passed over. The checks that follow in the
            // same pass test the advanced position. Once all six records are found, jstop is set
            // to rawcount to end the loop.
            for (jstop = 0; jstop < (rawcount - 3); jstop++)
            {
                if (((rid1found == false) && (HistRaw[jstop] == 0xAA) && (HistRaw[jstop + 1] == 0x55) && (HistRaw[jstop + 2] == 0x01)))
                {
                    rid1found = true;
                    index[0] = jstop;
                    jstop += featureWU;
                }
                if (((rid2found == false) && (HistRaw[jstop] == 0xAA) && (HistRaw[jstop + 1] == 0x55) && (HistRaw[jstop + 2] == 0x02)))
                {
                    rid2found = true;
                    index[1] = jstop;
                    jstop += featureWU;
                }
                if (((rid3found == false) && (HistRaw[jstop] == 0xAA) && (HistRaw[jstop + 1] == 0x55) && (HistRaw[jstop + 2] == 0x03)))
                {
                    index[2] = jstop;
                    rid3found = true;
                    jstop += 8;
                }
                if (((rid4found == false) && (HistRaw[jstop] == 0xAA) && (HistRaw[jstop + 1] == 0x55) && (HistRaw[jstop + 2] == 0x04)))
                {
                    index[3] = jstop;
                    rid4found = true;
                    jstop += 8;
                }
                if (((rid5found == false) && (HistRaw[jstop] == 0xAA) && (HistRaw[jstop + 1] == 0x55) && (HistRaw[jstop + 2] == 0x05)))
                {
                    index[4] = jstop;
                    rid5found = true;
                    jstop += 8;
                }
                if (((rid6found == false) && (HistRaw[jstop] == 0xAA) && (HistRaw[jstop + 1] == 0x55) && (HistRaw[jstop + 2] == 0x06)))
                {
                    index[5] = jstop;
                    rid6found = true;
                }
                if (rid1found && rid2found && rid3found && rid4found && rid5found && rid6found)
                {
                    jstop = rawcount;
                }
            }

            // A record's length is the distance to the next found header minus the 8-byte header.
            // i walks forward past unfound (zero) slots and stops at slot 5 at most. Example:
            // index[3]=200 and index[4]=240 give reclen[3]=32. If record 5 were missing and
            // index[5]=300, reclen[3] would be 92.
            for (jstop = 0; jstop < 5; jstop++)
            {
                for (i = (jstop + 1); (index[i] == 0) && (i < 5); i++) ;
                reclen[jstop] = index[i] - index[jstop] - 8;
            }

            // The last record runs to the end of HistRaw. Example: rawcount 400 and index[5] 380
            // give reclen[5]=12.
            if (index[5] > 0)
                reclen[5] = (rawcount - index[5]) - 8;


            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " VI07 R3 DATA\r\n" + HistString);

            // Payloads start 8 bytes past their header. They are copied only when the computed
            // length equals the expected size, so a short or misaligned record leaves the earlier
            // contents of RIDdata in place.
            if (rid1found && reclen[0] == featureWU)
            {
                for (jstop = 0; jstop < featureWU; jstop++)
                {
                    RIDdata.today[jstop] = HistRaw[index[0] + jstop + 8];
                }
            }

            if (rid2found && reclen[1] == featureWU)
            {
                for (jstop = 0; jstop < featureWU; jstop++)
                {
                    RIDdata.alltime[jstop] = HistRaw[index[1] + jstop + 8];
                }
            }

            // The timestamp fields are payload bytes 2 to 6 and are read whenever record 3 was
            // found, whatever its length. lastupdate is copied only when the payload is exactly 8
            // bytes.
            if (rid3found)
            {
                histyear = HistRaw[index[2] + 10];
                histmonth = HistRaw[index[2] + 11];
                histday = HistRaw[index[2] + 12];
                histhour = HistRaw[index[2] + 13];
                histminute = HistRaw[index[2] + 14];

                if (reclen[2] == 8)
                    for (jstop = 0; jstop < 8; jstop++)
                    {
                        RIDdata.lastupdate[jstop] = HistRaw[index[2] + jstop + 8];
                    }
            }

            // Record 4 must have at least 32 payload bytes. Only its first featureMBW bytes go to
            // lastrec; the whole record, which may hold several featureMBW-sized entries, is left
            // for ProcessRID4.
            if (rid4found && (reclen[3] > 31))
            {
                for (jstop = 0; jstop < featureMBW; jstop++)
                {
                    RIDdata.lastrec[jstop] = HistRaw[index[3] + jstop + 8];
                }

                RIDdata.RID4valid = true;
                if (intdata.hist != null)
                {
                    intdata.hist.updateHist();
                }

                ProcessRID4();
            }

            // lastcon supplies the console clock fields that DoClockSync_DoWork and
            // BGReadR3_RunWorkerCompleted read from bytes 2 to 6.
            if (rid5found && reclen[4] == 8)
            {
                for (jstop = 0; jstop < 8; jstop++)
                {
                    RIDdata.lastcon[jstop] = HistRaw[index[4] + jstop + 8];
                }
                RIDdata.RID5valid = true;
            }

            processinghist = false;
        }

        /// <summary>
        /// Turns record 4 into indoor readings and registry entries. It relies on index[3] and
        /// reclen[3] as set by the latest ReadR3 parse, so it must run after that parse.
        /// </summary>
        private void ProcessRID4()
        {
            string aws_fname = System.Windows.Forms.Application.StartupPath;
            aws_fname += "\\";
            MyMarshalToForm("SetLastValid", DateTime.Now.ToString("T"));

            byte[] rid4 = null;
            rid4 = new byte[featureMBW];

            if (reclen[3] > 31)
            {
                // handle in temperature
                if (options.useCalculatedIndoorTemp == false)
                {
                    // Indoor temperature comes from payload bytes 0 and 1, read as a big-endian
                    // count of tenths of a degree F offset by 1480. Example: bytes 08 9D give
                    // 2205, and (2205 - 1480) / 10 = 72.5 F.
                    double intempf = (((HistRaw[index[3] + 8] << 8) | HistRaw[index[3] + 9]) - 1480) / 10d;

                    // A value is kept only when it lies between -40 and 160 F and is within 25
                    // degrees of the last kept value, or when no value has been kept yet (zero). A
                    // single wild decode therefore cannot replace the reading.
                    if (intempf < 160d && intempf > -40d)
                    {
                        if (Math.Abs(intempf - intdata.intempf) < 25d || intdata.intempf == 0f)
                        {
                            intdata.intempf = (float)intempf;
                            // Multiplying by 0.55555555 approximates 5/9, giving Celsius for the
                            // display when unitsImperial is off.
                            intmp = (intempf - 32d) * 0.55555555;
                            intdata.intempc = (float)intmp;
                            MyMarshalToForm("SetINtmpF", options.unitsImperial ? intempf.ToString("0.0") + "F" : intmp.ToString("F1") + "C");
                        }
                    }
                }

                // handle in humidity
                inhum = HistRaw[index[3] + 13];
                // Humidity is payload byte 5. It is kept only when it is between 5 and 99 and
                // within 25 points of the last kept value, or when none has been kept yet.
                if (inhum < 100d && inhum > 4d)
                {
                    if (Math.Abs(inhum - intdata.inhumidity) < 25d || intdata.inhumidity == 0)
                    {
                        intdata.inhumidity = (uint)inhum;
                    }
                }

                int recs;
                // This is the number of whole featureMBW-sized entries in record 4; any remainder
                // bytes are ignored.
                recs = reclen[3] / featureMBW;
                if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI26 RID4 RECS: " + recs);

                // The first entry is copied out and stored as the single RID4data value, which is
                // overwritten on every read.
                for (int i = 0; i < featureMBW; i++)
                {
                    rid4[i] = HistRaw[index[3] + 8 + i];
                }

                RegistryKey key = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\");
                try
                {
                    key.SetValue("RID4data", options.Unit.buildstring(ref rid4, featureMBW), RegistryValueKind.String);
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("SETREGRID4", ex);
                }
                finally
                {
                    if (key != null)
                        key.Dispose();
                }

                RegistryKey key2 = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\RID4records");
                try
                {
                    // The running entry count is kept as a string under "count" and starts at 0
                    // when absent. Entries are stored as data0, data1 and so on. The loop runs
                    // from the last entry in the record back to the first, so the entry nearest
                    // the end of the buffer gets the lowest new number.
                    uint recn = uint.Parse((string)key2.GetValue("count", "0"));
                    for (int ii = recs; ii > 0; ii--)
                    {
                        int recstart = index[3] + 8 + ((ii - 1) * (featureMBW));
                        for (int jj = 0; jj < featureMBW; jj++)
                        {
                            rid4[jj] = HistRaw[recstart++];
                        }
                        // Once the count reaches 5192, the remaining entries from this read are
                        // not stored. Entries already stored are untouched.
                        if (recn < 5192)
                        {
                            try
                            {
                                if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI27 RID4 REC" + ii.ToString() + ": " + options.Unit.buildstring(ref rid4, featureMBW));
                                key2.SetValue("data" + string.Format("{0}", recn++),
                                    options.Unit.buildstring(ref rid4, featureMBW), RegistryValueKind.String);
                                // count is rewritten after each entry, so entries stored before a
                                // later error are still counted.
                                key2.SetValue("count", recn.ToString(), RegistryValueKind.String);
                            }
                            catch (Exception ex)
                            {
                                Logging.exceptionLog("REG12MSV", ex);
                            }
                        }
                    }
                }
                finally
                {
                    if (key2 != null)
                        key2.Dispose();
                }

                // A processed record 4 clears histerrorcount, which BGReadR3_DoWork uses to decide
                // between resyncing and restarting.
                gotepromfirstime = true;
                histerrorcount = 0;

                // Humidity is not shown when inhum is zero, and the display text drops the
                // fraction.
                if (inhum != 0)
                {
                    if (reclen[3] > 31)
                    {
                        int ihum = (int)inhum;
                        MyMarshalToForm("SetINhum", ihum.ToString() + "%");
                    }
                    else if (reclen[1] > 177 && intdata.inhumidity == 0)
                    {
                        int m9am = HistRaw[index[1] + 169];
                        int m9pm = HistRaw[index[1] + 177];
                        int extHum = (m9am + m9pm) / 2;
                        MyMarshalToForm("SetINhum", "E~" + extHum.ToString() + "%");
                    }
                }

                try
                {
                    // The hex dump is written to the startup folder only when usbmode is 1 or 3,
                    // or a marker file exists there. It is written only if no dump file exists
                    // yet, so the first capture is kept. A write failure is logged and processing
                    // continues.
                    if (usbmode == 1 || usbmode == 3 || System.IO.File.Exists(aws_fname + "datadump.txt"))
                    {
                        if (!System.IO.File.Exists(aws_fname + "belvono2.dat"))
                        {
                            System.IO.File.WriteAllText(aws_fname + "belvono2.dat", HistString);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("SAVEBELVONO2", ex);
                }

                // The latest full hex dump is also kept in the registry under data2 and
                // overwritten each time.
                RegistryKey key1 = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\");
                try
                {
                    key1.SetValue("data2", HistString);
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("REG12MREC", ex);
                }
                finally
                {
                    if (key1 != null)
                        key1.Dispose();
                }
            }
        }

        /// <summary>
        /// Compares the console clock with the PC using record 5. An offset is recorded only on a
        /// read that comes within 8 seconds of a valid earlier read and shows a different console
        /// minute than that read. The comparison therefore lands just after the console's minute
        /// changes, when its unseen seconds are near zero.
        /// </summary>
        private void DoClockSync_DoWork(object sender, DoWorkEventArgs e)
        {
            processinghist = true;
            awaitread = true;
            UpdateThreads();

            bool success = false;
            HistString = "";
            // The counters are reset so ReadR3 fills HistData and HistRaw from the start. The
            // request and read report bytes are set the same way as in BGReadR3_DoWork.
            histcount = 0;
            rawcount = 0;
            ReadRfData2[0] = 3;
            WriteRfData2[0] = 1;
            WriteRfData2[1] = 0xFF;

            // 80,000,000 ticks of 100 ns is 8 seconds. A longer gap since clockLastRead discards
            // the earlier reading as a baseline.
            clocktickselapsed = (DateTime.Now - clockLastRead).Ticks;
            if (clocktickselapsed > 80000000) clockLastValid = false;

            success = MyHid.SendOutputReportViaControlTransfer(hidHandle, ref WriteRfData2);
            // After the request, the code waits R3startDelay ms before reading; ReadR3 tunes that
            // value.
            Thread.Sleep(R3startDelay);

            if (success)
            {
                MyMarshalToForm("SetR3Stat", "R3 RD " + DateTime.Now.ToString());
                MyMarshalToForm("SetR3Color", "Violet");

                ReadR3();

                if (rid5found && RIDdata.RID5valid)
                {
                    clockLastRead = DateTime.Now;
                    // lastcon bytes 2 to 6 are years since 2000, month, day, hour and minute.
                    // Seconds are set to 0.
                    clockVal = new DateTime(RIDdata.lastcon[2] + 2000, RIDdata.lastcon[3], RIDdata.lastcon[4], RIDdata.lastcon[5], RIDdata.lastcon[6], 0);
                    if (clockLastValid)
                    {
                        try
                        {
                            // clockdiff always holds a positive span. clockTimeDirection -1 means
                            // the console is behind the PC, and 1 means it is ahead. Example: the
                            // console minute has just turned to 10:31 while the PC reads 10:30:15,
                            // so the console is 45 s ahead with direction 1.
                            if (options.clockTimeLast.Minute != clockVal.Minute)
                            {
                                options.clockTimeLast = clockVal;
                                if (clockVal < DateTime.Now)
                                {
                                    options.clockdiff = DateTime.Now - clockVal;
                                    options.clockTimeDirection = -1;
                                }
                                else
                                {
                                    options.clockdiff = clockVal - DateTime.Now;
                                    options.clockTimeDirection = 1;
                                }
                                clockSync = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.exceptionLog("DOCLOCKSYNC", ex);
                        }
                    }
                    else
                    {
                        // The first usable reading only sets the baseline; a result needs a later
                        // read.
                        options.clockTimeLast = clockVal;
                        clockLastValid = true;
                    }
                }
                else
                {
                    // Without a valid record 5 the baseline is dropped, so the next check starts
                    // over.
                    clockLastValid = false;
                }
            }
        }

        /// <summary>
        /// Runs when the clock check finishes and updates form controls directly. It grades the
        /// offset, raises notifications when the clock needs adjusting, and shows diagnostic text.
        /// </summary>
        private void DoClockSync_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            R3Thread.BackColor = Color.Black;
            if (clockSync == true)
            {
                clockSyncNow = false;
                syncReadTime();
                ConsoleTime.ForeColor = Color.Red;
                try
                {
                    // Grading works as follows. A console that is slow by any amount is BAD. Fast
                    // by more than 2:15 is BAD. Fast by 20 s up to 2:15 is OK and shown in green.
                    // Fast by under 20 s is BAD and plays sound 2 when sql18sEnabled is set.
                    // Example: 0:45 fast shows "OK about 00:45 fast", while 0:10 fast shows "BAD
                    // about 00:10 fast".
                    if (options.clockTimeDirection == -1)
                    {
                        ConsoleTime.Text = "BAD about " + options.clockdiff.ToString("mm\\:ss") + " slow";
                    }
                    else
                    {
                        if (options.clockdiff > new TimeSpan(0, 2, 15))
                        {
                            ConsoleTime.Text = "BAD about " + options.clockdiff.ToString("mm\\:ss");
                        }
                        else
                        {
                            if (options.clockdiff >= new TimeSpan(0, 0, 20))
                            {
                                ConsoleTime.Text = "OK about " + options.clockdiff.ToString("mm\\:ss");
                                ConsoleTime.ForeColor = Color.DarkGreen;
                            }
                            else
                            {
                                ConsoleTime.Text = "BAD about " + options.clockdiff.ToString("mm\\:ss");
                                if (options.sql18sEnabled)
                                {
                                    Sound.Play(2);
                                }
                            }
                        }
                        ConsoleTime.Text += " fast";
                    }

                    if (options.logLevel > 1)
                    {
                        LogMessageBox.Text += System.DateTime.Now + " Console clock sync: " + ConsoleTime.Text + "\r\n";
                    }

                    if (options.logLevel > 1) LogMessageBox.Text += System.DateTime.Now + " Next sync at 6:02 AM Sunday\r\n";

                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI28 CLOCK SYNC " + options.clockTimeLast.ToString() + " " + ConsoleTime.Text.ToUpper());

                    // A leading B marks a BAD result. Substring(4) drops "BAD " so the message
                    // reads "about mm:ss slow" or "about mm:ss fast".
                    if (ConsoleTime.Text.Substring(0, 1) == "B")
                    {
                        if (options.clockNotify)
                            notify("Acu-Rite console clock needs adjustment", "Console clock is " + ConsoleTime.Text.Substring(4));

                        if (options.logLevel > 0) LogMessageBox.Text += System.DateTime.Now + " Console clock requires adjustment; set between 20 seconds and 2 minutes 15 seconds fast!\r\n";

                        if (options.debug) Logging.logIt("SW28 CLOCK ADJUST REQUIRED " + ConsoleTime.Text.Substring(5));

                        if (options.sql18sEnabled && options.sqlemEnabled)
                        {
                            using (VISReader aprs = new VISReader(options.SQLConnectString))
                            {
                                // Each enabled address for EventID 2 has LastNotified stamped and
                                // saved before its mail is sent.
                                foreach (NotifyEmail notify in aprs.NotifyEmail.Where(
                                    data => data.EventID == 2 && data.Enabled == true))
                                {
                                    notify.LastNotified = DateTime.Now;
                                    aprs.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI10 CLOCK SYNC " + options.clockTimeLast.ToString() + " " + ConsoleTime.Text.ToUpper());
                                    Notification.SQLnotify(notify.EmailID,
                                        "Acu-Rite console clock needs adjustment",
                                        "Console clock is " + ConsoleTime.Text.Substring(4));
                                }
                            }
                        }

                        // The flag update needs the license, sqlapEnabled and a schema version
                        // above 1.1.
                        if (options.licenseSQLARB && options.sqlapEnabled && (options.SQLschemaVersion > 1.1))
                        {
                            SQLARB.SQLsetARB(2);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("DOCLOCKSYNCDISP", ex);
                }
            }
            else
            {
                // With no new offset, the last stored difference is shown. The trailing + or -
                // tells whether record 5 was valid on this read.
                ConsoleTime.Text = "Pending " + options.clockdiff.ToString("mm\\:ss")
                    + ((RIDdata.RID5valid == true) ? " +" : (" -"));
            }

            if (rid5found == false) epromcounter = 700 + 138;
            try
            {
                // The diagnostic view shows the hex dump, then the seconds since the previous
                // clock read (ticks / 10,000,000), the baseline flag, the last console time, the
                // PC time and their difference.
                RAW3display.Text = HistString +
                    ((float)clocktickselapsed / 10000000f).ToString("F6") + " " +
                    (clockLastValid ? "+ " : "- ") +
                    options.clockTimeLast.ToString() + " " +
                    System.DateTime.Now.ToString() + " " +
                    (options.clockTimeLast - System.DateTime.Now).ToString();
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("DOCLOCKSYNCDISP2", ex);
            }
            // The busy flags are cleared and the thread indicator refreshed only after all form
            // updates are done.
            processinghist = false;
            awaitread = false;
            MyMarshalToForm("SetR3Stat", "R3 OK " + DateTime.Now.ToString());
            MyMarshalToForm("SetR3Color", "Black");
            UpdateThreads();
        }

        /// <summary>
        /// Reads the console buffer on each timed read. It sends the request, clears the buffers,
        /// and calls ReadR3 up to twice, stopping early once records 4 and 6 are both found.
        /// Failures raise histerrorcount, which leads to a resync and, after repeated failures, to
        /// restarting the application.
        /// </summary>
        private void BGReadR3_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateThreads();
            string aws_fname = System.Windows.Forms.Application.StartupPath;
            aws_fname += "\\";

            R3good = false;

            if (!hidHandle.IsInvalid)
            {
                MyHid.FlushQueue(hidHandle);
                WriteRfData2[0] = 1;
                WriteRfData2[1] = 0xFF;
                // A read starts only while both counters are below 67000; they are cleared just
                // below once the request is sent.
                if ((histcount < 67000) && (rawcount < 67000))
                {
                    if (MyHid.SendOutputReportViaControlTransfer(hidHandle, ref WriteRfData2))
                    {
                        rawcount = 0;
                        retrycount = 0;
                        histcount = 0;
                        // The buffers are zeroed so stale bytes from an earlier read cannot pass
                        // for headers.
                        for (int i = 0; i < HistData.Length; i++)
                        {
                            HistData[i] = 0;
                        }
                        for (int i = 0; i < HistRaw.Length; i++)
                        {
                            HistRaw[i] = 0;
                        }
                        Thread.Sleep(R3startDelay);
                        do
                        {
                            ReadRfData2[0] = 3;
                            MyMarshalToForm("SetR3Stat", "R3 RD " + DateTime.Now.ToString());
                            MyMarshalToForm("SetR3Color", "Violet");
                            // histcount and rawcount are not cleared between attempts. A second
                            // ReadR3 appends to the first attempt's bytes, and its search starts
                            // again from the beginning of HistRaw.
                            if ((histcount < 67000) && (rawcount < 67000))
                                ReadR3();

                            MyMarshalToForm("SetHistData", HistString);
                            retrycount++;
                            if (!rid4found)
                            { MyMarshalToForm("R3Retry", retrycount.ToString()); }

                            if (rid4found && rid6found) { break; };
                        } while (retrycount < 2);

                        if (HistString == "")
                        {
                            MyMarshalToForm("SetHistData", "NO CURRENT DATA\r\n");
                        }

                        // A good read needs only record 4; a missing record 6 after two attempts
                        // still counts as good.
                        if (rid4found)
                        {
                            R3good = true;
                        }

                        // The debug line lists each record's index and length, for example
                        // "R4:120/64 ".
                        if (options.debug)
                        {
                            string tss = "";
                            for (int i = 0; i < 6; i++)
                            {
                                tss = tss + "R" + (i + 1).ToString() + ":" + index[i].ToString() + "/" + reclen[i].ToString() + " ";
                            }
                            Logging.logIt(DateTime.Now.ToString() + " VI08 RIDIDX: " + tss);
                            HistString += tss;
                        }

                        MyMarshalToForm("SetHistData", HistString + "\r\n");
                    }
                    else
                    {
                        if ((histcount < 67000) && (rawcount < 67000))
                        {
                            // A failed send turns the status red, sets epromcounter to 700,
                            // flushes the queue and tries a resync.
                            histerrorcount++;
                            if (options.debug)
                            {
                                if (histerrorcount > 2)
                                {
                                    Logging.logIt(DateTime.Now.ToString() + " VE07 R3 READ FAIL" + "\r\n" + HistString);
                                    MyMarshalToForm("AddTotextbox1", System.DateTime.Now.ToString() + " Failure on attempt to read R3 data from console" + "\r\n\r\n *** Please check the clock on the console ***\r\nIt should be set accurately or a bit fast\r\n");
                                }
                            }

                            MyMarshalToForm("SetR3Stat", "R3 RT " + DateTime.Now.ToString());
                            MyMarshalToForm("SetR3Color", "Red");
                            epromcounter = 700;
                            MyHid.FlushQueue(hidHandle);
                            // A restart happens only when the resync fails and more than five
                            // failures have built up since the last processed record 4. The
                            // restart stops the timer, sends an optional email, shuts down, stops
                            // ws, saves the window position, launches the executable in the
                            // startup folder, then exits. A Win32Exception from this sequence is
                            // logged and the application keeps running.
                            if (!ResyncConsole())   // try to resync
                            {
                                if (histerrorcount > 5)
                                {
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
                                        System.Diagnostics.Process.Start(aws_fname + "belvono.exe");
                                        Application.Exit();
                                    }
                                    catch (Win32Exception ex)
                                    {
                                        Logging.exceptionLog("R3RESTART", ex);
                                        LogMessageBox.Text += System.DateTime.Now.ToString() + " Failed on restart attempt" + "\r\n";
                                    }
                                }
                            }
                        }
                        else
                        {
                            MyHid.FlushQueue(hidHandle);
                        }
                    }
                }
            }
            else
            {
                // With an invalid handle, the device is searched for again and then the same
                // failure steps as a failed send are followed.
                FindTheHid();
                histerrorcount++;
                if (options.debug)
                {
                    if (histerrorcount > 2)
                    {
                        Logging.logIt(DateTime.Now.ToString() + " VE07 R3 READ FAIL" + "\r\n" + HistString);
                        MyMarshalToForm("AddTotextbox1", System.DateTime.Now.ToString() + " Failure on attempt to read R3 data from console" + "\r\n\r\n *** Please check the clock on the console ***\r\nIt should be set accurately or a bit fast\r\n");
                    }
                }

                MyMarshalToForm("SetR3Stat", "R3 RT " + DateTime.Now.ToString());
                MyMarshalToForm("SetR3Color", "Red");
                epromcounter = 700;
                MyHid.FlushQueue(hidHandle);
                if (!ResyncConsole())   // try to resync
                {
                    if (histerrorcount > 5)
                    {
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
                            System.Diagnostics.Process.Start(aws_fname + "belvono.exe");
                            Application.Exit();
                        }
                        catch (Win32Exception)
                        {
                            LogMessageBox.Text += System.DateTime.Now.ToString() + " Failed on restart attempt" + "\r\n";
                        }
                    }
                }
            }
            // The OK status is set only when record 4 was found.
            if (R3good)
            {
                MyMarshalToForm("SetR3Stat", "R3 OK " + DateTime.Now.ToString());
                MyMarshalToForm("SetR3Color", "Black");
            }
        }

        /// <summary>
        /// Runs after each timed read to schedule the next one and maintain the stored records.
        /// Example: epromcounter was just zeroed, so the next read is shown 840 seconds ahead.
        /// usbmode 1 is cleared, so that mode enables the dump-file check in ProcessRID4 for one
        /// read only.
        /// </summary>
        private void BGReadR3_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            epromcounter = 0;
            syncReadTime();
            R3NextRead.Text = DateTime.Now.AddSeconds(840 - epromcounter).ToString();
            if (usbmode == 1)
            {
                usbmode = 0;
            }

            RegistryKey key2 = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\RID4records");
            int reccount;
            try
            {
                // DumpAt defaults to 120. Once the stored count reaches it, DumpCSV runs; for
                // example, a count of 120 with no DumpAt value triggers a dump.
                reccount = int.Parse((string)key2.GetValue("count", "0"));
                if (reccount > 0)
                    if (int.Parse((string)key2.GetValue("DumpAt", "120")) <= reccount)
                        DumpCSV();
            }
            finally
            {
                if (key2 != null)
                    key2.Dispose();
            }

            DateTime newdate;
            try
            {
                // The DateTime constructor throws for impossible fields, such as a month or day of
                // 0. In that case the error is logged and PC time is used instead.
                newdate = new DateTime(RIDdata.lastcon[2] + 2000,
                    RIDdata.lastcon[3], RIDdata.lastcon[4], RIDdata.lastcon[5], RIDdata.lastcon[6], 0);
                options.clockTimeLast = newdate;
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("R3CONSOLECLOCKLAST", ex);
                options.clockTimeLast = System.DateTime.Now;
            }

            R3Thread.BackColor = Color.Black;
            UpdateThreads();
        }

        /// <summary>
        /// Builds a featureMBW-sized record with the record 4 layout from the current observation.
        /// It is stored and dumped the same way as console entries.
        /// </summary>
        private void buildRID4()
        {

            byte[] rid4 = null;
            rid4 = new byte[featureMBW];

            // Each temperature is stored as tenths of a degree F plus 1480 in two big-endian
            // bytes, the inverse of the decode in ProcessRID4. Example: 72.5 F gives 725 + 1480 =
            // 2205 = 0x089D, stored as 08 9D.
            uint intempf = ((uint)(curobs.InTempF * 10 + 1480));
            rid4[0] = (byte)((intempf & 0x0000FF00) >> 8);
            rid4[1] = (byte)((intempf & 0x000000FF));

            uint otempf = ((uint)(curobs.TempF * 10 + 1480));
            rid4[2] = (byte)((otempf & 0x0000FF00) >> 8);
            rid4[3] = (byte)((otempf & 0x000000FF));

            rid4[4] = (byte)0;
            rid4[5] = (byte)0;

            // Humidity goes in byte 7, with byte 6 set to zero.
            uint hum = curobs.Hum;
            rid4[6] = (byte)0;
            rid4[7] = (byte)hum;

            uint vtemp = ((uint)(curobs.WindChillF * 10 + 1480));
            rid4[8] = (byte)((vtemp & 0x0000FF00) >> 8);
            rid4[9] = (byte)((vtemp & 0x000000FF));

            vtemp = ((uint)(curobs.HeatIndexF * 10 + 1480));
            rid4[10] = (byte)((vtemp & 0x0000FF00) >> 8);
            rid4[11] = (byte)((vtemp & 0x000000FF));

            vtemp = ((uint)(curobs.DewPointF * 10 + 1480));
            rid4[12] = (byte)((vtemp & 0x0000FF00) >> 8);
            rid4[13] = (byte)((vtemp & 0x000000FF));

            // Pressure is stored in whole hPa as two big-endian bytes; for example, 1013 becomes
            // 03 F5.
            vtemp = ((uint)(curobs.BarohPa));
            rid4[14] = (byte)((vtemp & 0x0000FF00) >> 8);
            rid4[15] = (byte)((vtemp & 0x000000FF));

            rid4[16] = (byte)0;

            rid4[17] = (byte)curobs.WindDirHex;

            // Wind is stored in sixteenths; for example, 3 km/h becomes 48, stored as 00 30.
            vtemp = curobs.WindSpeedKPH * 16;
            rid4[18] = (byte)((vtemp & 0x0000FF00) >> 8);
            rid4[19] = (byte)((vtemp & 0x000000FF));

            // The peak wind is read and then reset, so the next record's peak starts from 0.
            vtemp = (uint)(wpeak * 16);
            wpeak = 0;
            rid4[20] = (byte)((vtemp & 0x0000FF00) >> 8);
            rid4[21] = (byte)((vtemp & 0x000000FF));

            vtemp = 0;

            // The average covers the last 16 observations at most, taken from the end of the list.
            // The integer division comes before the multiply by 16, which drops the fraction: a
            // sum of 50 over 16 gives 3, stored as 48 (00 30). An empty list gives 0.
            wcount = Obsdata.observations.Count;

            int windcount = 0;

            while (wcount > 0 && windcount < 16)
            {
                wcount--;
                windcount++;
                vtemp += Obsdata.observations[wcount].WindSpeedKPH;
            }

            vtemp = windcount > 0 ? ((uint)(vtemp / windcount)) * 16 : 0;
            rid4[22] = (byte)((vtemp & 0x0000FF00) >> 8);
            rid4[23] = (byte)((vtemp & 0x000000FF));

            // rain12 is stored in two bytes, and rainlast is refreshed from intdata at the same
            // time.
            vtemp = (uint)rain12;
            rainlast = intdata.rainlast;
            rid4[24] = (byte)((vtemp & 0x0000FF00) >> 8);
            rid4[25] = (byte)((vtemp & 0x000000FF));

            // Bytes 26 to 30 hold the PC time as years since 2000, month, day, hour and minute,
            // and byte 31 is zero.
            rid4[26] = (byte)(DateTime.Now.Year - 2000);
            rid4[27] = (byte)(DateTime.Now.Month);
            rid4[28] = (byte)(DateTime.Now.Day);
            rid4[29] = (byte)(DateTime.Now.Hour);
            rid4[30] = (byte)(DateTime.Now.Minute);
            rid4[31] = (byte)(0);

            string str = options.Unit.buildstring(ref rid4, featureMBW);

            // As in ProcessRID4, RID4data is overwritten, the entry is appended under data plus
            // the count, count is updated, and DumpCSV runs once DumpAt is reached.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\"))
                key.SetValue("RID4data", str, RegistryValueKind.String);
            using (RegistryKey key2 = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\RID4records"))
            {
                uint recn = uint.Parse((string)key2.GetValue("count", "0"));
                try
                {
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI29 RID4 REC: " + str);
                    key2.SetValue("data" + string.Format("{0}", recn++), str, RegistryValueKind.String);
                    key2.SetValue("count", recn.ToString(), RegistryValueKind.String);
                    LastValid.Text = System.DateTime.Now.ToShortTimeString();
                    if (recn > 0 && int.Parse((string)key2.GetValue("DumpAt", "120")) <= recn)
                        DumpCSV();
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("REG12MSV", ex);
                }
            }
        }

        /// <summary>
        /// Keeps the newest log text in view by moving the caret to the end and scrolling after
        /// every change.
        /// </summary>
        private void LogMessageBox_TextChanged(object sender, EventArgs e)
        {
            LogMessageBox.SelectionStart = LogMessageBox.TextLength;
            LogMessageBox.ScrollToCaret();
            LogMessageBox.Refresh();
        }

        /// <summary>
        /// Decodes a raw outdoor temperature and applies a rate-of-change filter. Example: t = 1125
        /// gives Math.Ceiling(725) / 10 = 72.5 F.
        /// </summary>
        private void updateTemp(double t)
        {
            ftf = Math.Ceiling(t - 400d) / 10d;
            // Values outside -40 to 160 F are logged and dropped, and the previous display is
            // kept.
            if (ftf > 160d || ftf < -40d)
            {
                if (options.logLevel > 1) LogMessageBox.Text += System.DateTime.Now.ToString() + " Temperature out-of-range " + ftf.ToString("F1") + "F\r\n";
                if (options.debug) Logging.logIt(DateTime.Now.ToString() + " VW09 TEMP RANGE " + ftf.ToString());
            }
            else
            {
                // m counts the 36-second periods since the last accepted value, rounded up and at
                // least 1. Example: 100 s elapsed gives 64, then 28, then -8, so m = 3 and a
                // change of under 15 degrees is accepted.
                TimeSpan ts = System.DateTime.Now - tempLastTime;
                TimeSpan ts2 = new TimeSpan(0, 0, 36);
                int m = 0;
                do {
                    ts = ts - ts2;
                    m++;
                } while (ts > TimeSpan.Zero);
                // outtempa keeps the value before tempAdjust, while the comparison and display use
                // the adjusted one.
                intdata.outtempa = (float)ftf;
                ftf += options.tempAdjust;
                // A display of "---" means nothing has been shown yet, so the first in-range value
                // is accepted whatever its change.
                if (Math.Abs(ftf - intdata.outtempf) < m * 5 || TempF.Text == "---")
                {
                    tempLastTime = System.DateTime.Now;
                    intdata.outtempf = (float)ftf;
                    intdata.outtempc = (float)((intdata.outtempf - 32f) * .55555555);
                    TempF.Text = options.unitsImperial ? intdata.outtempf.ToString("F1") + "F" : intdata.outtempc.ToString("F1") + "C";
                }
                else
                {
                    if (options.logLevel > 1) LogMessageBox.Text += System.DateTime.Now.ToString() + " Possible invalid temperature decode: " + ftf.ToString("F1") + "F\r\n";
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " VW09 TEMP BAD " + ftf.ToString());
                }
            }
        }

    }
}
