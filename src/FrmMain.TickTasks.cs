/*
 * Runs one pass of the main form's periodic housekeeping, and many of its steps are gated by the
 * current minute or second so that they fire on a schedule. In order, it refreshes the display,
 * starts timed background work, and re-reads a few registry values. It then checks each licensed
 * feature for expiry and compares enable flags in options with the matching *Running fields to
 * spot on/off changes. After that it starts or stops the web server, trims the on-screen log, acts
 * on flag files and registry flags that request a stop or a data dump, and hands queued sends to
 * BackgroundWorkers through pending flags. Order matters: usbmode is re-read partway through, so
 * earlier steps see the value from the previous pass.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Management;
using System.Media;
using System.Net.NetworkInformation;
using System.Security;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using static GenericHid.GenericHid;

namespace GenericHid
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Each exact-time gate below compares DateTime.Now with a specific minute and second, so a
        /// step runs only if a pass happens during that second. DateTime.Now is read again for each
        /// test, so a pass that crosses a second boundary can see different times in different
        /// steps.
        /// </summary>
        private void TickTasks()
        {
            // The trailing backslash lets each flag, dump and log file name below be appended
            // directly, as in workingDirectory + "vislog.txt".
            string workingDirectory = Application.StartupPath;
            workingDirectory += "\\";
            // The try block keeps a display failure from ending the pass; the exception is logged
            // and every later step still runs.
            try
            {
                // usbmode here is the value read from the registry on the previous pass, because
                // the re-read comes further down.
                fixUI(usbmode);
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("FIXUI", ex);
            }
            // Matches only at second 0 of minutes 0, 10, 20 and so on, for example 14:30:00, so
            // the rebuild depends on a pass landing in that second.
            if (DateTime.Now.Minute % 10 == 0 && DateTime.Now.Second == 0)
            {
                // if RID4 enabled, rebuild to account for users having enabled
                //  or disabled sensors
                if (usbmode == 4)
                {
                    buildRID4();
                }
            }


            // if we keep needing threads then we want to ramp up a bit
            // this is in-process thread specific

            if (wtm - maxThreadsUsed < 2 && wtm < threadLimit)
            {
                // Both limits double together when fewer than 2 worker threads of headroom remain.
                // For example, with wtm 8 and maxThreadsUsed 7 the headroom is 1, so wtm becomes
                // 16; it does not double again until maxThreadsUsed reaches 15 or more, and
                // doubling stops once wtm is at or above threadLimit.
                wtm *= 2;
                ctm *= 2;
                // SetMaxThreads applies to the whole process thread pool, and its bool result is
                // not read, so wtm and ctm keep the doubled values whatever the pool accepted.
                ThreadPool.SetMaxThreads(wtm, ctm);
                if (options.logLevel > 1)
                {
                    // Goes to the on-screen log only at logLevel 2 or higher; the debug file line
                    // below is separate and depends only on options.debug.
                    LogMessageBox.Text += DateTime.Now + " Increasing maximum threads to " + wtm + " to meet demand\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " SI36 THREAD POOL " + wtm);
                }
            }
            // With slowMarquee off, the divisor is 2, so this runs at second 0 of every even
            // minute; with it on, the divisor is 4, so it runs at minutes 0, 4, 8 and so on.
            if (DateTime.Now.Minute % (2 + (options.slowMarquee ? 2 : 0)) == 0 && DateTime.Now.Second == 0) // call nws
            {
                // RunWorkerAsync throws InvalidOperationException if the worker is already
                // running, so a fetch that is still running makes this slot be skipped, not
                // queued.
                if (!NWSget.IsBusy)
                {
                    // The indicator and label colours are set and repainted before the worker
                    // starts, because this method runs on the UI thread and the form would not
                    // otherwise repaint until the pass returns.
                    NWSThread.BackColor = Color.Red;
                    NWSThread.Refresh();
                    NWS.ForeColor = Color.DarkGoldenrod;
                    NWSget.RunWorkerAsync();
                }
            }
            // Rotates at seconds 0, 5, 10 ... 55, or at 0, 10 ... 50 with slowMarquee. With an
            // empty MarqueeItems the block is skipped, so marqueeIndex and the current text are
            // left as they are.
            if (DateTime.Now.Second % (5 + (options.slowMarquee ? 5 : 0)) == 0 && MarqueeItems.Count > 0) // rotate marquee message every 5 seconds
            {
                // The index is incremented before the wrap test. With 3 items and a starting index
                // of 0, the items shown are 1, 2, 0, 1 and so on.
                marqueeIndex++;
                if (marqueeIndex >= MarqueeItems.Count)
                {
                    marqueeIndex = 0;
                }
                // Titles over 75 characters are split onto two lines at the last space at or
                // before the midpoint, if there is one. For length 80, loc starts at 41 and walks
                // left to a space, and that space is dropped from the output.
                if (MarqueeItems[marqueeIndex].AlertTitle.Length > 75)
                {
                    int loc = MarqueeItems[marqueeIndex].AlertTitle.Length / 2 + 1;
                    // The loop stops at index 0 even if no space has been found, and the test
                    // after it then decides whether a split happened.
                    while (loc > 0 && MarqueeItems[marqueeIndex].AlertTitle.Substring(loc, 1) != " ")
                    {
                        loc--;
                    }
                    // If the walk reached index 0 without finding a space, the title has no space
                    // in its first half and is shown unsplit on one line.
                    if (MarqueeItems[marqueeIndex].AlertTitle.Substring(loc, 1) == " ")
                    {
                        // Substring(0, loc) ends just before the space and Substring(loc + 1)
                        // starts just after it. An 80-character title with a space at index 38
                        // becomes 38 characters, a line break, then the remaining 41 characters.
                        Marquee.Text = MarqueeItems[marqueeIndex].AlertTitle.Substring(0, loc) + "\r\n" + MarqueeItems[marqueeIndex].AlertTitle.Substring(loc + 1);
                    }
                    else
                    {
                        Marquee.Text = MarqueeItems[marqueeIndex].AlertTitle;
                    }
                }
                else
                {
                    Marquee.Text = MarqueeItems[marqueeIndex].AlertTitle;
                }
                Marquee.ForeColor = Color.Black;
                // The keywords are matched in lower case with a space on each side, so a title
                // that ends with the word, or has punctuation right after it, does not match.
                if (Marquee.Text.ToLower().Contains(" warning "))
                {
                    Marquee.ForeColor = Color.DarkRed;
                }
                if (Marquee.Text.ToLower().Contains(" watch "))
                {
                    Marquee.ForeColor = Color.Brown;
                }
                if (Marquee.Text.ToLower().Contains(" advisory "))
                {
                    Marquee.ForeColor = Color.Blue;
                }

                // An AlertLink that is empty or is the literal "none" counts as no link, giving an
                // arrow cursor and black text. Both branches set ForeColor, so this test decides
                // the colour finally shown. Text containing the case-sensitive "no active" stays
                // black even when it has a link.
                if (MarqueeItems[marqueeIndex].AlertLink != "" && MarqueeItems[marqueeIndex].AlertLink != "none")
                {
                    Marquee.Cursor = Cursors.Hand;
                    if (Marquee.Text.Contains("no active"))
                    {
                        Marquee.ForeColor = Color.Black;
                    }
                    else
                    {
                        Marquee.ForeColor = Color.DarkBlue;
                    }
                }
                else
                {
                    Marquee.Cursor = Cursors.Arrow;
                    Marquee.ForeColor = Color.Black;
                }
            }
            // The hour window includes its start hour and excludes its stop hour. With
            // notifyhrstart 8 and notifyhrstop 22, mail is sent from 08:00 up to 21:59:59. If the
            // start hour is not less than the stop hour, no hour qualifies, and msgqlen is not
            // changed here.
            if (options.msgqlen > 0 && DateTime.Now.Hour >= options.notifyhrstart && DateTime.Now.Hour < options.notifyhrstop)
            {
                try
                {
                    // A failure in sendmail is logged and the pass goes on; it is retried on the
                    // next pass that meets the same conditions.
                    sendmail();
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("SENDMAIL", ex);
                }
            }
            // Skipped while validating is set, so an ID check that is still running does not
            // switch features off.
            if (!validating && !options.idvalid)
            {
                // there is no point in continuing network ops without
                //  a valid ID
                if (options.runhttp || options.pwsEnabled || options.wuEnabled || options.AcuLinkEnabled || options.wbEnabled || options.csv18sEnabled || options.cwopEnabled || options.sql18sEnabled || options.MWElementsEnabled || options.emailEnabled || options.sqlapEnabled || options.sqlemEnabled)
                {
                    // The flags are cleared only in memory here, and no registry value is written.
                    // Because the outer test requires at least one flag to be set, the message is
                    // added once and is repeated only if a feature is turned on again while the ID
                    // is still invalid.
                    options.runhttp = false;
                    options.AcuLinkEnabled = false;
                    options.pwsEnabled = false;
                    options.wuEnabled = false;
                    options.wbEnabled = false;
                    options.csv18sEnabled = false;
                    options.cwopEnabled = false;
                    options.sql18sEnabled = false;
                    options.MWElementsEnabled = false;
                    options.emailEnabled = false;
                    options.sqlapEnabled = false;
                    options.sqlemEnabled = false;
                    LogMessageBox.Text += "\r\nVIS Forum User ID required for Internet functions and subscription features\r\nSet forum ID and password in options\r\nVisit forum1.weatherreader.example to register ID\r\n\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LW18 ID INVALID");
                    }
                }
            }
            // Only the day of the month is compared, so any pass on a day different from the
            // stored day runs MidnightProc. An exception is logged, and the comparison is made
            // again on the next pass.
            if (options.midnightprocday != DateTime.Now.Day)
            {
                try
                {
                    MidnightProc();
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("DOMIDNIGHT", ex);
                }
            }

            // if there is a pending mandatory update, display that we know about it
            if (updateMandatory)
            {
                // While the update time is still ahead, a reminder is added at the top of each
                // hour, for example at 15:00:00, but only if a pass falls in that exact second.
                if (updateMandatoryTime > DateTime.Now && DateTime.Now.Minute == 0 && DateTime.Now.Second == 0)
                {
                    LogMessageBox.Text += "\r\nREQUIRED update scheduled at " + updateMandatoryTime + "\r\n\r\n";
                }
                if (updateMandatoryTime < DateTime.Now && !doupdate) // should be in the future, or somehow it didn't update, force the initiation
                {
                    // PerformClick raises the button's Click handler as if it were clicked. This
                    // repeats on every pass while the scheduled time is past and doupdate stays
                    // false.
                    ForumButton.PerformClick();
                }
            }

            {
                string nusbmode = "4";
                // CreateSubKey opens the key or creates it if it is missing, so a first run with
                // no saved options still gets a key to read from. The key is read again on every
                // pass, so a change made elsewhere takes effect on the next pass.
                RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Options");
                try
                {
                    // If the value is missing, the default "4" is returned.
                    nusbmode = (string)rk.GetValue("USBmode", "4");
                }
                finally
                {
                    if (rk != null)
                    {
                        ((IDisposable)rk).Dispose();
                    }
                }
                // Text that does not parse as an integer, such as an empty value, falls back to 4.
                // Every step after this point uses the value just read.
                if (!int.TryParse(nusbmode, out usbmode))
                {
                    usbmode = 4;
                }

            }

            // dispset makes this a one-time step: once the window has been resized in mode 2 or 4,
            // later passes do not resize it again, even if the user resizes the window.
            if (!dispset)
            {
                if (usbmode == 2 || usbmode == 4)
                {
                    // clockNotify is turned off in these modes, so the clock sync below can then
                    // start only through sqlclocknotify, and that path also requires usbmode 3.
                    Size = new Size(640, 535);
                    dispset = true;
                    options.clockNotify = false;
                }
            }

            // All three conditions are needed. Otherwise sqlclocknotify keeps whatever value it
            // had from the last pass that ran this block.
            if (options.sql18sEnabled && options.sqlemEnabled && usbmode==3)
            {
                // check here for SQL Notifications
                sqlclocknotify = false;
                // The using statement disposes the context when the block ends, including when an
                // exception leaves the try block.
                using (VISReader db = new VISReader(options.SQLConnectString))
                {
                    // sqlclocknotify is cleared first and set to true only if the whole try body
                    // completes. Any exception is swallowed and leaves it false, so on that pass
                    // the clock sync below can start only through clockNotify.
                    try
                    {
                        var query = from NotifyEmail data in db.NotifyEmail
                                    where (data.EventID == 2 && data.Enabled)
                                    select data;

                        // force a clock sync to read time
                        sqlclocknotify = true;
                    }
                    catch
                    {
                    }
                }
            }

            // clock sync, don't allow sync if there was not a read of R3,
            // or if there has been a problem with EPROM write,
            // or if there are records to read,
            // or record saving is processing
            // or if a wind or baro read just finished, or is about to happen
            if (options.clockNotify || sqlclocknotify)
            {
                // Every precondition must hold together: no sync done yet, a good R3 read,
                // epromcounter under 800, a full data set and usbmode 3. The inner test adds the
                // timing conditions.
                if (!clockSync && R3good && epromcounter < 800 && fulldataset && usbmode == 3)
                {
                    // cscount has to pass 1 before a sync starts, and it grows only on passes with
                    // no pending read and no history processing. From 0, two such passes raise it
                    // to 2, and the third starts the sync, provided windcounter and barocounter
                    // are in range on that pass.
                    if (cscount > 1 && !processinghist && !awaitread && windcounter < 15 && barocounter < 57)
                    {
                        // cscount is reset before the worker starts, so a later attempt again
                        // needs the count to build up from 0.
                        cscount = 0;
                        ConsoleTime.Text = "Synchronizing";
                        R3Thread.BackColor = Color.Red;
                        R3Thread.Refresh();
                        // ConsoleTime and the red R3Thread indicator are set first, so the user
                        // sees that a sync has started before the worker runs.
                        DoClockSync.RunWorkerAsync();
                    }
                    else
                    {
                        if (!awaitread && !processinghist)
                        {
                            cscount++;
                        }
                    }
                }
            }

            // at 6am on Sunday, reset 'clocksync' for next week
            if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
            {
                if (DateTime.Now.Hour == 6)
                {
                    if (DateTime.Now.Minute == 2)
                    {
                        if (DateTime.Now.Second < 2)
                        {
                            clockSync = false;
                        }
                    }
                }
            }

            // check for W&D data dump file
            if (R3good && File.Exists(workingDirectory + "datadump.txt") && File.Exists(workingDirectory + "belvono2.dat"))
            {
                try
                {
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SI06 WD DATA DUMP\r\n");
                    }
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Data dump completed\r\n";
                    }
                    // Deleting datadump.txt means the completion message appears once for each
                    // dump file, not once on every pass.
                    File.Delete(workingDirectory + "datadump.txt");
                }
                catch (DirectoryNotFoundException ex)
                {
                    // DirectoryNotFoundException derives from IOException, so this handler has to
                    // come before the IOException handler. The compiler rejects the reverse order
                    // as an unreachable catch.
                    Logging.exceptionLog("WDDUMPDNF", ex);
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SE06 WD DATA DUMP DNF\r\n");
                    }
                }
                catch (IOException ex)
                {
                    Logging.exceptionLog("WDDUMPIOE", ex);
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SE06 WD DATA DUMP IOE\r\n");
                    }
                }
                catch (UnauthorizedAccessException ex)
                {
                    Logging.exceptionLog("WDDUMPAD", ex);
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SE06 WD DATA DUMP AD\r\n");
                    }
                }
                catch (Exception ex)
                {
                    // The final catch takes any other exception type. In every case the exception
                    // is logged, and the file is left in place for the next pass to try again.
                    Logging.exceptionLog("WDDUMPFAIL", ex);
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SE06 WD DATA DUMP FAIL\r\n");
                    }
                }
            }
            // check for new licenses
            if (DateTime.Now > checkLicenseAt)
            {
                try
                {
                    // Runs on every pass after checkLicenseAt has passed. A failure is logged and
                    // is tried again on the next pass, as long as checkLicenseAt is still in the
                    // past.
                    GetLicenses(true); // use normal notifications if changed
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("DOCHECKLIC", ex);
                }
            }

            // looking for expiring licenses
            if (options.license18S)
            {
                // TimeSpan.Days truncates, so 9 days 23 hours left gives 9 and warns, while 10
                // days 1 hour gives 10 and does not. A notified date in the year 2000 marks "not
                // yet warned". Once it is set to now, the warning is not repeated, and an already
                // expired license also gives a negative Days and warns once.
                if (((options.license18Sexpires - DateTime.Now).Days < 10) && options.license18Snotified.Year == 2000)
                {
                    // Setting the notified date here is what stops the warning from firing again
                    // on later passes.
                    options.license18Snotified = DateTime.Now;
                    LogMessageBox.Text += DateTime.Now + " 18-second CSV License expires in 10 days!\r\n";
                    if (options.emailEnabled) notify("License Expiration Warning", "Your license for 18-second data to CSV will expire on " + options.license18Sexpires);
                    // ToBinary gives an Int64 that is written as decimal text. Reading it back
                    // needs long.Parse followed by DateTime.FromBinary to recover the same date.
                    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "CSV18SNotified", options.license18Snotified.ToBinary().ToString(), RegistryValueKind.String);
                    if (options.sql18sEnabled) Sound.Play(1);
                }
                if (options.license18Snotified.Year != 2000)
                {
                    // After a warning, the label is set to red on even seconds; nothing in this
                    // block sets it back on odd seconds.
                    if (DateTime.Now.Second % 2 == 0) IntervalSave.ForeColor = Color.Red;
                }
                // Expiry clears both the license and the feature flag. In the same pass, the
                // disable-change check below then sees csv18sEnabled false with csv18sRunning
                // still true, and logs the disable message.
                if (options.license18Sexpires < DateTime.Now)
                {
                    // license has expired!!!
                    options.license18S = false;
                    options.csv18sEnabled = false;
                    LogMessageBox.Text += DateTime.Now + " 18-second CSV License has expired!\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LW02 LICENSE 18S EXPIRE");
                    }
                    IntervalSave.ForeColor = Color.Red;
                }
                // check 18-second CSV first
                if (options.csv18sEnabled && !csv18sRunning)
                {
                    // must have just been enabled
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Enabling 18-second data to CSV\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LI02 CSV18S ENABLE");
                    }
                    csv18sRunning = true;
                }
                if (!options.csv18sEnabled && csv18sRunning)
                {
                    // must have just been disabled
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Disabling 18-second data to CSV\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LI03 CSV18S DISABLE");
                    }
                    csv18sRunning = false;
                }
            }
            else
            {
                // disable and check the registration
                options.csv18sEnabled = false;
                // This branch runs on every pass while there is no license, forcing the flag off
                // and writing "Unchecked" to the registry each time.
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "CSV18SEnabled", "Unchecked", RegistryValueKind.String);
            }
            if (options.licenseSQL18S)
            {
                // This follows the same pattern as the CSV block: one warning at fewer than 10
                // whole days left, recorded in the registry, then blinking, then shutdown at
                // expiry.
                if (((options.licenseSQL18Sexpires - DateTime.Now).Days < 10) && options.licenseSQL18Snotified.Year == 2000)
                {
                    options.licenseSQL18Snotified = DateTime.Now;
                    LogMessageBox.Text += DateTime.Now + " 18-second SQL License expires in 10 days!\r\n";
                    if (options.emailEnabled) notify("License Expiration Warning", "Your license for 18-second data to SQL will expire on " + options.licenseSQL18Sexpires);
                    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQL18SNotified", options.licenseSQL18Snotified.ToBinary().ToString(), RegistryValueKind.String);
                    if (options.sql18sEnabled) Sound.Play(1);
                }
                if (options.licenseSQL18Snotified.Year != 2000)
                {
                    if (DateTime.Now.Second % 2 == 0) SQLsave.ForeColor = Color.Red;
                }
                if (options.licenseSQL18Sexpires < DateTime.Now)
                {
                    // license has expired!!!
                    options.licenseSQL18S = false;
                    options.sql18sEnabled = false;
                    LogMessageBox.Text += DateTime.Now + " 18-second SQL License has expired!\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LW04 LICENSE SQL EXPIRE");
                    }
                    SQLsave.ForeColor = Color.Red;
                }
                // sqlRunning follows sql18sEnabled, and the blocks for the SQL-dependent features
                // below also read sql18sEnabled in their own enable and disable tests.
                if (options.sql18sEnabled && !sqlRunning)
                {
                    // must have just been enabled
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Enabling SQL Server\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LI04 SQL ENABLE");
                    }
                    sqlRunning = true;
                }
                if (!options.sql18sEnabled && sqlRunning)
                {
                    // must have just been disabled
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Disabling SQL Server\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LI05 SQL DISABLE");
                    }
                    sqlRunning = false;
                }
            }
            else
            {
                options.sql18sEnabled = false;
                // This runs on every pass while unlicensed, the same as the CSV branch.
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQL18SEnabled", "Unchecked", RegistryValueKind.String);
            }
            if (options.licenseSQLARB)
            {
                // This block follows the same expiry pattern, but for the program execution
                // feature, whose flags are licenseSQLARB and sqlapEnabled.
                if (((options.licenseSQLARBexpires - DateTime.Now).Days < 10) && options.licenseSQLARBnotified.Year == 2000)
                {
                    options.licenseSQLARBnotified = DateTime.Now;
                    LogMessageBox.Text += DateTime.Now + " Arbitrary Program Execution License expires in 10 days!\r\n";
                    if (options.emailEnabled) notify("License Expiration Warning", "Your license for Arbitrary Program Execution will expire on " + options.licenseSQLARBexpires);
                    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQLARBNotified", options.licenseSQLARBnotified.ToBinary().ToString(), RegistryValueKind.String);
                    if (options.sql18sEnabled) Sound.Play(1);
                }
                if (options.licenseSQLARBnotified.Year != 2000)
                {
                    // Once warned, the label alternates red on even seconds and green on odd
                    // seconds, so it flashes on each pass.
                    if (DateTime.Now.Second % 2 == 0) SQLAP.ForeColor = Color.Red;
                    else SQLAP.ForeColor = Color.Green;
                }
                if (options.licenseSQLARBexpires < DateTime.Now)
                {
                    // license has expired!!!
                    options.licenseSQLARB = false;
                    options.sqlapEnabled = false;
                    LogMessageBox.Text += DateTime.Now + " Arbitrary Program Execution License has expired!\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LW06 LICENSE SQLARB EXPIRE");
                    }
                    SQLAP.ForeColor = Color.Red;
                }
                // sqlapRunning turns on only when both sql18sEnabled and sqlapEnabled are set. It
                // turns off when either is cleared, so turning off the SQL option also logs this
                // feature as disabled.
                if (options.sql18sEnabled && !sqlapRunning && options.sqlapEnabled)
                {
                    // must have just been enabled
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Enabling Arbitrary Program Execution\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LI06 SQLARB ENABLE");
                    }
                    sqlapRunning = true;
                }
                if ((!options.sql18sEnabled || !options.sqlapEnabled) && sqlapRunning)
                {
                    // must have just been disabled
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Disabling Arbitrary Program Execution\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LI07 SQLARB DISABLE");
                    }
                    sqlapRunning = false;
                }
            }
            else
            {
                options.sqlapEnabled = false;
                // This runs on every pass while unlicensed, clearing sqlapEnabled and writing
                // "Unchecked".
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQLAPEnabled", "Unchecked", RegistryValueKind.String);
            }
            if (options.licenseSQLNOT)
            {
                // This block follows the same expiry pattern for the enhanced notification
                // feature, whose flags are licenseSQLNOT and sqlemEnabled. sqlemEnabled is also
                // one of the conditions of the SQL notification check earlier in the pass.
                if (((options.licenseSQLNOTexpires - DateTime.Now).Days < 10) && options.licenseSQLNOTnotified.Year == 2000)
                {
                    options.licenseSQLNOTnotified = DateTime.Now;
                    LogMessageBox.Text += DateTime.Now + " SQL Enhanced Notification License expires in 10 days!\r\n";
                    if (options.emailEnabled) notify("License Expiration Warning", "Your license for SQL Enhanced Notification will expire on " + options.licenseSQLNOTexpires);
                    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQLNOTNotified", options.licenseSQLNOTnotified.ToBinary().ToString(), RegistryValueKind.String);
                    if (options.sql18sEnabled) Sound.Play(1);
                }
                if (options.licenseSQLNOTnotified.Year != 2000)
                {
                    if (DateTime.Now.Second % 2 == 0) SQLEN.ForeColor = Color.Red;
                    else SQLEN.ForeColor = Color.Green;
                }
                if (options.licenseSQLNOTexpires < DateTime.Now)
                {
                    // license has expired!!!
                    options.licenseSQLNOT = false;
                    options.sqlemEnabled = false;
                    LogMessageBox.Text += DateTime.Now + " SQL Enhanced Notification License has expired!\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LW08 LICENSE SQLNOT EXPIRE");
                    }
                    SQLEN.ForeColor = Color.Red;
                }
                // Like sqlapRunning, sqlemRunning needs both sql18sEnabled and sqlemEnabled to be
                // set, and is cleared when either one is off.
                if (options.sql18sEnabled && !sqlemRunning && options.sqlemEnabled)
                {
                    // must have just been enabled
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Enabling SQL Enhanced Notification\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LI08 SQLNOT ENABLE");
                    }
                    sqlemRunning = true;
                }
                if ((!options.sql18sEnabled || !options.sqlemEnabled) && sqlemRunning)
                {
                    // must have just been disabled
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Disabling SQL Enhanced Notification\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LI09 SQLNOT DISABLE");
                    }
                    sqlemRunning = false;
                }

            }
            else
            {
                options.sqlemEnabled = false;
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQLEMEnabled", "Unchecked", RegistryValueKind.String);
            }
            if (options.licenseCWOP)
            {
                // This block follows the same expiry pattern for licenseCWOP. Clearing cwopEnabled
                // on expiry also stops the CWOP arming near the end of this method, which requires
                // both flags.
                if (((options.licenseCWOPexpires - DateTime.Now).Days < 10) && options.licenseCWOPnotified.Year == 2000)
                {
                    options.licenseCWOPnotified = DateTime.Now;
                    LogMessageBox.Text += DateTime.Now + " CWOP Reporting License expires in 10 days!\r\n";
                    if (options.emailEnabled) notify("License Expiration Warning", "Your license for CWOP reporting will expire on " + options.licenseCWOPexpires);
                    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "CWOPNotified", options.licenseCWOPnotified.ToBinary().ToString(), RegistryValueKind.String);
                    if (options.sql18sEnabled) Sound.Play(1);
                }
                if (options.licenseCWOPnotified.Year != 2000)
                {
                    // Like the CSV label, this is set red on even seconds only, and this block
                    // does not restore it on odd seconds.
                    if (DateTime.Now.Second % 2 == 0) CWOP.ForeColor = Color.Red;
                }
                if (options.licenseCWOPexpires < DateTime.Now)
                {
                    // license has expired!!!
                    options.licenseCWOP = false;
                    options.cwopEnabled = false;
                    LogMessageBox.Text += DateTime.Now + " CWOP Reporting License has expired!\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LW10 LICENSE CWOP EXPIRE");
                    }
                    CWOP.ForeColor = Color.Red;
                }
                // The cwopRunning change tracking only logs. Sending is driven by the pending
                // flags at the end of the method.
                if (options.cwopEnabled && !cwopRunning)
                {
                    // must have just been enabled
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Enabling CWOP Reporting\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LI10 CWOP ENABLE");
                    }
                    cwopRunning = true;
                }
                if ((!options.cwopEnabled) && cwopRunning)
                {
                    // must have just been disabled
                    if (options.logLevel > 0)
                    {
                        LogMessageBox.Text += DateTime.Now + " Disabling CWOP Reporting\r\n";
                    }
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LI11 CWOP DISABLE");
                    }
                    cwopRunning = false;
                }
            }
            else
            {
                options.cwopEnabled = false;
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "CWOPEnabled", "Unchecked", RegistryValueKind.String);
            }
            if (options.licenseMiniWeb)
            {
                // This block follows the same expiry pattern for MiniWeb Elements. It has no
                // *Running change check here, because MWElementsEnabled is acted on in the web
                // server section below, where a change restarts the server.
                if (((options.licenseMiniWebExpires - DateTime.Now).Days < 10) && options.licenseMiniWebNotified.Year == 2000)
                {
                    options.licenseMiniWebNotified = DateTime.Now;
                    LogMessageBox.Text += DateTime.Now + " MiniWeb Elements License expires in 10 days!\r\n";
                    if (options.emailEnabled) notify("License Expiration Warning", "Your license for MiniWeb Elements will expire on " + options.licenseMiniWebExpires);
                    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "MWEBNotified", options.licenseMiniWebNotified.ToBinary().ToString(), RegistryValueKind.String);
                    if (options.sql18sEnabled) Sound.Play(1);
                }
                if (options.licenseMiniWebNotified.Year != 2000)
                {
                    // Once warned, the WSUP label alternates red and black each second.
                    if (DateTime.Now.Second % 2 == 0) WSUP.ForeColor = Color.Red;
                    else WSUP.ForeColor = Color.Black;
                }
                if (options.licenseMiniWebExpires < DateTime.Now)
                {
                    // license has expired!!!
                    options.licenseMiniWeb = false;
                    // Clearing MWElementsEnabled makes it differ from MWElementsRunning, so the
                    // web server section below restarts the server in standard mode in this same
                    // pass.
                    options.MWElementsEnabled = false;
                    LogMessageBox.Text += DateTime.Now + " MiniWeb Elements License has expired!\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " LW12 LICENSE MWEB EXPIRE");
                    }
                }
            }
            else
            {
                // if MWEB isn't licensed it won't run the elements version
                options.MWElementsEnabled = false;
                // This runs on every pass while unlicensed, so the elements mode cannot stay
                // selected without a license.
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "MWEBEnabled", "Unchecked", RegistryValueKind.String);
            }
            // Each reporting target below uses the same change test: its option flag against its
            // *Running field. The matching indicator is shown or hidden only on the pass where
            // they differ.
            if (options.AcuLinkEnabled && !AcuLinkRunning)
            {
                if (options.logLevel > 0)
                {
                    LogMessageBox.Text += DateTime.Now + " Enabling My Backyard Weather reporting\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " RI01 ENABLE MBW");
                }
                MBW.Visible = true;
                AcuLinkRunning = true;
                MBW.Refresh();
            }
            if (!options.AcuLinkEnabled && AcuLinkRunning)
            {
                if (options.logLevel > 0)
                {
                    LogMessageBox.Text += DateTime.Now + " Disabling My Backyard Weather reporting\r\n";
                }

                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " RI02 DISABLE MBW");
                }
                MBW.Visible = false;
                AcuLinkRunning = false;
                MBW.Refresh();
            }
            if (options.wuEnabled && !WUrunning)
            {
                if (options.logLevel > 0)
                {
                    LogMessageBox.Text += DateTime.Now + " Enabling Weather Underground reporting\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " RI03 ENABLE WU");
                }
                WURF.Visible = true;
                WUrunning = true;
                WURF.Refresh();
            }
            // While WUconfigError is set, turning the option off does not hide the indicator or
            // clear WUrunning. The change is handled on a later pass, once the error flag is
            // cleared.
            if (!options.wuEnabled && WUrunning && !WUconfigError)
            {
                if (options.logLevel > 0)
                {
                    LogMessageBox.Text += DateTime.Now + " Disabling Weather Underground reporting\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " RI04 DISABLE WU");
                }
                WURF.Visible = false;
                WUrunning = false;
                WURF.Refresh();
            }
            if (options.pwsEnabled && !PWSrunning)
            {
                if (options.logLevel > 0)
                {
                    LogMessageBox.Text += DateTime.Now + " Enabling PWS Weather reporting\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " RI05 ENABLE PWS");
                }
                PWS.Visible = true;
                PWSrunning = true;
                PWS.Refresh();
            }
            // This is the same configuration-error guard as above, for the PWS indicator.
            if (!options.pwsEnabled && PWSrunning && !PWSconfigError)
            {
                if (options.logLevel > 0)
                {
                    LogMessageBox.Text += DateTime.Now + " Disabling PWS Weather reporting\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " RI06 DISABLE PWS");
                }
                PWS.Visible = false;
                PWSrunning = false;
                PWS.Refresh();
            }
            if (options.wbEnabled && !WBrunning)
            {
                if (options.logLevel > 0)
                {
                    LogMessageBox.Text += DateTime.Now + " Enabling WeatherBug reporting\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " RI07 ENABLE WB");
                }
                WB.Visible = true;
                WBrunning = true;
                WB.Refresh();
            }
            // This is the same configuration-error guard, for the WB indicator.
            if (!options.wbEnabled && WBrunning && !WBconfigError)
            {
                if (options.logLevel > 0)
                {
                    LogMessageBox.Text += DateTime.Now + " Disabling WeatherBug reporting\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " RI08 DISABLE WB");
                }
                WB.Visible = false;
                WBrunning = false;
                WB.Refresh();
            }
            if (options.ws != null)
            {
                // A change of port, or a switch between elements and standard mode, stops the
                // running server. The start block below then creates a new one in the same pass,
                // so a move from port 8080 to 8081 happens within one pass.
                if (options.httpport != options.lasthttpport || MWElementsRunning != options.MWElementsEnabled)
                {
                    // The stop message is chosen by the mode that was running, not the newly
                    // requested one.
                    if (MWElementsRunning)
                    {
                        if (options.logLevel > 0)
                        {
                            LogMessageBox.Text += DateTime.Now + " Stopping MiniWeb Elements on port " + options.lasthttpport + "\r\n";
                        }
                        if (options.debug)
                        {
                            Logging.logIt(DateTime.Now + " LI13 MWEB STOP");
                        }
                    }
                    else
                    {
                        if (options.logLevel > 0)
                        {
                            LogMessageBox.Text += DateTime.Now + " Stopping MiniWeb on port " + options.lasthttpport + "\r\n";
                        }
                        if (options.debug)
                        {
                            Logging.logIt(DateTime.Now + " RI10 SWEB STOP");
                        }
                    }
                    options.ws.Stop();
                    // Setting options.ws to null is what lets the start test below, which needs it
                    // null, create the replacement.
                    options.ws = null;
                }
            }
            // When runhttp is off, the server is stopped and its indicators are hidden. It is not
            // restarted, because the start test below also requires runhttp.
            if (options.ws != null && !options.runhttp)
            {
                if (options.logLevel > 0)
                {
                    LogMessageBox.Text += DateTime.Now + " Stopping MiniWeb\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " RI10 SWEB STOP");
                }
                options.ws.Stop();
                options.ws = null;
                WSUP.Visible = false;
                WSUP.Refresh();
                label21.Visible = false;
                MiniWebReq.Visible = false;
            }
            if (options.ws == null && options.runhttp)
            {
                try
                {
                    // The "+" host in the prefix, with the port taken from options.httpport, is
                    // passed to the WebServer constructor as its listen address.
                    string httpstring = "http://+:" + options.httpport + "/";
                    if (options.MWElementsEnabled)
                    {
                        // MWElementsRunning is set before the server is built, so on later passes
                        // the mode-change test above compares against the mode that was requested
                        // here.
                        MWElementsRunning = true;
                        if (options.logLevel > 0)
                        {
                            LogMessageBox.Text += DateTime.Now + " Starting MiniWeb Elements on port " + options.httpport;
                        }
                        if (options.loghttp && options.logLevel > 0) LogMessageBox.Text += " with logging";
                        if (options.logLevel > 0)
                        {
                            LogMessageBox.Text += "\r\n";
                        }
                        if (options.debug)
                        {
                            Logging.logIt(DateTime.Now + " LI12 MWEB START " + options.httpport);
                        }
                        WSUP.Text = "WE";
                        options.ws = new WebServer(MiniWebElements, httpstring);
                    }
                    else
                    {
                        MWElementsRunning = false;
                        if (options.logLevel > 0)
                        {
                            LogMessageBox.Text += DateTime.Now + " Starting MiniWeb on port " + options.httpport;
                        }
                        if (options.loghttp && options.logLevel > 0) LogMessageBox.Text += " with logging";
                        if (options.logLevel > 0)
                        {
                            LogMessageBox.Text += "\r\n";
                        }
                        if (options.debug)
                        {
                            Logging.logIt(DateTime.Now + " RI09 SWEB START " + options.httpport);
                        }
                        WSUP.Text = "WS";
                        // Both branches differ only in the handler passed to WebServer and the
                        // short text put on the WSUP label.
                        options.ws = new WebServer(MiniWebStandard, httpstring);
                    }
                    options.ws.Run();
                    WSUP.Visible = true;
                    WSUP.Refresh();
                    label21.Visible = true;
                    MiniWebReq.Visible = true;
                    // lasthttpport is updated only after Run returns without an exception, so a
                    // failed start leaves the old port for the change test.
                    options.lasthttpport = options.httpport;
                }
                catch (PlatformNotSupportedException ex)
                {
                    LogMessageBox.Text += DateTime.Now + " Platform not supported for MiniWeb\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SE07 WEB START FAIL PLATFORM " + ex.Message.ToString());
                    }
                    // Clearing runhttp stops the start from being attempted again on every pass.
                    // The user has to turn it on again after fixing the problem.
                    options.runhttp = false;
                    WSUP.Visible = false;
                    WSUP.Refresh();
                }
                catch (ArgumentException ex)
                {
                    LogMessageBox.Text += DateTime.Now + " MiniWeb Configuration Exception\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SE07 WEB START FAIL CONFIG " + ex.Message.ToString());
                    }
                    options.runhttp = false;
                    WSUP.Visible = false;
                    WSUP.Refresh();
                }
                catch (Win32Exception ex)
                {
                    // A Win32Exception is treated as a missing URL reservation. As with the two
                    // handlers above, it turns runhttp off and hides WSUP.
                    LogMessageBox.Text += DateTime.Now + " MiniWeb cannot start; have you created a URL reservation?\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SE07 WEB START FAIL URLRES " + ex.Message.ToString());
                    }
                    options.runhttp = false;
                    WSUP.Visible = false;
                    WSUP.Refresh();
                }
                catch (Exception ex)
                {
                    // Unlike the handlers above, this one leaves runhttp set, so a later pass
                    // tries to start again if options.ws is still null.
                    Logging.exceptionLog("STARTWEB", ex);
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SE07 WEB START FAIL " + ex.Message.ToString());
                    }
                }
                // This line break is added after every start attempt, whether it succeeded or
                // failed.
                LogMessageBox.Text += "\r\n";
            }
            // The length shown is measured before any trimming below, so it can be above 16000 for
            // one pass.
            LogLength.Text = LogMessageBox.TextLength.ToString();
            if (LogMessageBox.TextLength > 16000) // word wrap chars at 32767
            {
                string f = "";
                // The cut is made at the first line break at or after index 12000, so no line is
                // split. For a 16500-character log with a break at 12040, the first 12042
                // characters go to the file and 4458 characters stay on screen.
                int sp = LogMessageBox.Text.IndexOf("\r\n", 12000); // look for a logical place to cleave
                f = LogMessageBox.Text.Substring(0, sp + 2);
                LogMessageBox.Text = LogMessageBox.Text.Substring(sp + 2);
                if (options.logLevel > 1)
                {
                    LogMessageBox.Text += DateTime.Now + " Saving " + f.Length + " bytes of log\r\n";
                }
                // AppendAllText creates vislog.txt if it does not exist and adds the removed text
                // to the end, so the file keeps all of the trimmed history.
                File.AppendAllText(workingDirectory + "vislog.txt", f);
            }
            // status indicator for MiniWeb
            if (options.runhttp)
            {
                // This block only sets the colour for the running state; the stop path above hides
                // the label instead.
                MiniWebReq.ForeColor = Color.DarkGreen;
            }

            // check for update or exit flag
            if (File.Exists(workingDirectory + "exitbelvono.txt") || File.Exists(workingDirectory + "updatebelvono.txt"))
            {
                // exitbelvono.txt wins when both files exist, so only one request message is
                // logged.
                if (File.Exists(workingDirectory + "exitbelvono.txt"))
                {
                    LogMessageBox.Text += DateTime.Now + " Weather Display requested reader STOP\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SI08 EXIT WD");
                    }
                }
                else
                {
                    LogMessageBox.Text += DateTime.Now + " VIS Reader Updater requested reader STOP\r\n";
                    if (options.debug)
                    {
                        Logging.logIt(DateTime.Now + " SI01 EXIT UPDATE");
                    }
                }
                try
                {
                    // Both flag files are deleted whichever one caused the stop. File access
                    // failures are ignored and any other exception is logged, and the stop goes
                    // ahead either way.
                    if (File.Exists(workingDirectory + "exitbelvono.txt"))
                    {
                        File.Delete(workingDirectory + "exitbelvono.txt");
                    }
                    if (File.Exists(workingDirectory + "updatebelvono.txt"))
                    {
                        File.Delete(workingDirectory + "updatebelvono.txt");
                    }
                }
                catch (DirectoryNotFoundException)
                {
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("EXITREQ", ex);
                }
                // The web server is stopped before the window position is saved and Shutdown runs.
                if (options.ws != null)
                {
                    options.ws.Stop();
                }
                savewindowpos();
                Shutdown();
                // Application.Exit asks the message loops to end and then returns, so the rest of
                // this pass still runs before the process closes.
                Application.Exit();
            }

            // check for debug file and enable debug logging
            if (File.Exists(workingDirectory + "visdebug.txt") || options.debug)
            {
                // debugRunning holds the state from the previous pass. Machine info and the enable
                // message are therefore logged once, when either visdebug.txt appears or
                // options.debug is set.
                if (!debugRunning)
                {
                    // debug logging has just been enabled
                    logmachineinfo();
                    LogMessageBox.Text += DateTime.Now + " DEBUG LOGGING ENABLED to acu35log.txt\r\n";
                    Logging.logIt(DateTime.Now + " SI09 LOG ENABLE");
                    LogToFile.Visible = true;
                    debugRunning = true;
                }
            }
            else if (debugRunning)
            {
                LogMessageBox.Text += DateTime.Now + " DEBUG LOGGING DISABLED\r\n";
                Logging.logIt(DateTime.Now + " SI10 LOG DISABLE");
                LogToFile.Visible = false;
                debugRunning = false;
            }
            // min1st is true only until the first pass, which decides whether the main form is
            // shown or hidden, following startvisible.
            if (min1st)
            {
                // get rid of the window from the UI designer
                min1st = false;
                if (startvisible)
                {
                    FrmMy.Show();
                    FrmMy.WindowState = FormWindowState.Normal;
                }
                else
                {
                    FrmMy.Hide();
                    // 5000 is the balloon timeout in milliseconds, passed to ShowBalloonTip.
                    notifyIcon1.ShowBalloonTip(5000);
                }
            }

            bool extfetch = false;
            // This key is separate from the options key, and CreateSubKey creates it if it is
            // missing, so the read below always has a key.
            RegistryKey rk2 = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\");
            try
            {
                // Only the exact string "True" requests a dump. Any other text, or a missing value
                // that falls back to "False", does not.
                extfetch = (string)rk2.GetValue("DoDump", "False") == "True";
                // The request value is deleted before DumpCSV runs, so a dump that throws is
                // logged once and is not retried on every pass.
                if (extfetch) rk2.DeleteValue("DoDump");
            }
            finally
            {
                if (rk2 != null)
                {
                    ((IDisposable)rk2).Dispose();
                }
            }
            if (extfetch)
            {
                if (options.logLevel > 1)
                {
                    LogMessageBox.Text += DateTime.Now + " WD requested DUMP\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " SI06 WD REQ DUMP");
                }
                try
                {
                    DumpCSV();
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("DODUMPCSV", ex);
                }
            }
            string rid4count = "0";
            RegistryKey rk3 = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\RID4records");
            try
            {
                // If the value is missing, the default "0" is returned, and it is shown as-is
                // without parsing.
                rid4count = (string)rk3.GetValue("count", "0");
            }
            finally
            {
                if (rk3 != null)
                {
                    ((IDisposable)rk3).Dispose();
                }
            }
            RID4records.Text = rid4count;
            // check for USB2 used again
            if (usbmode == 1 && File.Exists(workingDirectory + "belvono2.dat"))
            {
                // In usbmode 1, the presence of belvono2.dat makes the program shut down.
                if (options.logLevel > 1)
                {
                    LogMessageBox.Text += DateTime.Now + " USB Mode 1 shutdown\r\n";
                }
                if (options.debug)
                {
                    Logging.logIt(DateTime.Now + " SI11 USB1 SHUTDOWN");
                }
                // On this path Shutdown runs before the web server is stopped, which is the
                // reverse of the exit-flag path above.
                Shutdown();
                if (options.ws != null)
                {
                    options.ws.Stop();
                }
                savewindowpos();
                Application.Exit();
            }

            // check for update, not required to be accurate to the second
            if (DateTime.Now > checkforupdateat && fulldataset)
            {
                // The check runs on every pass after checkforupdateat once fulldataset is true.
                // ReportFeatures runs only if checkUpdate returns without throwing.
                if (options.logLevel > 1)
                {
                    LogMessageBox.Text += DateTime.Now + " Checking for updates...\r\n";
                }
                try
                {
                    checkUpdate();
                    ReportFeatures();
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("DOCHECKUPD", ex);
                }
            }
            // we need a queue for this, because AcuLinkSend can only run one at a time
            if (AcuLink31pending && !AcuLinkSend.IsBusy)
            {
                try
                {
                    // The pending flag is cleared before the worker starts, so if RunWorkerAsync
                    // throws, this send is dropped and not retried. IsBusy becomes true as soon as
                    // RunWorkerAsync returns, so at most one of the three queued sends starts per
                    // pass, in the order 31, 38, then pressure.
                    AcuLink31pending = false;
                    MBW.ForeColor = Color.DarkGoldenrod;
                    ALThread.BackColor = Color.Red;
                    ALThread.Refresh();
                    AcuLinkSend.RunWorkerAsync(AcuLink31);
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("DOAL31SEND", ex);
                }
            }
            if (AcuLink38pending && !AcuLinkSend.IsBusy)
            {
                try
                {
                    // This is reached only when the 31 send did not start the worker on this pass.
                    // Otherwise AcuLink38pending stays set until a later pass.
                    AcuLink38pending = false;
                    ALThread.BackColor = Color.Red;
                    ALThread.Refresh();
                    MBW.ForeColor = Color.DarkGoldenrod;
                    AcuLinkSend.RunWorkerAsync(AcuLink38);
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("DOAL38SEND", ex);
                }
            }
            if (AcuLinkPressurepending && !AcuLinkSend.IsBusy)
            {
                try
                {
                    // The pressure send has the lowest priority and waits while either earlier
                    // send keeps the worker busy.
                    AcuLinkPressurepending = false;
                    ALThread.BackColor = Color.Red;
                    ALThread.Refresh();
                    MBW.ForeColor = Color.DarkGoldenrod;
                    AcuLinkSend.RunWorkerAsync(AcuLinkPressure);
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("DOALPRSEND", ex);
                }
            }
            if (options.licenseCWOP && options.cwopEnabled && fulldataset)
            {
                // This arms at minutes 1, 6, 11 and so on, during seconds 21 and 22, which gives a
                // pass two chances to land in the window. The CWOPsent and CWOPpending test stops
                // a second arming within the same window.
                if (DateTime.Now.Minute % 5 == 1)
                {
                    // arm at 1,6,11, etc.
                    if (DateTime.Now.Second == 21 || DateTime.Now.Second == 22)
                    {
                        // fire at 21,22 seconds
                        if (!CWOPsent && !CWOPpending)
                        {
                            // don't rearm if a thread is running or waiting
                            if (options.CWOPV == "-1")
                            {
                                // during V1 startup only arm at 1,11,21, etc.
                                if (DateTime.Now.Minute % 10 == 1)
                                {
                                    // When CWOPV is "-1", arming happens only at minutes 1, 11, 21
                                    // and so on, half as often as the normal case.
                                    CWOPpending = true;
                                }
                            }
                            else
                            {
                                CWOPpending = true;
                            }
                        }
                    }
                }
            }
            // Once CWOPsent is set, both flags are cleared together, so the next window can arm
            // again.
            if (CWOPsent)
            {
                CWOPpending = false;
                CWOPsent = false;
            }
            // CWOPpending is not cleared when the worker starts. While it runs, IsBusy skips the
            // start, and if the worker ends without CWOPsent becoming true, a later pass starts it
            // again.
            if (CWOPpending && !CWOPsend.IsBusy)
            {
                try
                {
                    CWOPThread.BackColor = Color.Red;
                    CWOPThread.Refresh();
                    CWOP.ForeColor = Color.DarkGoldenrod;
                    CWOPsend.RunWorkerAsync();
                }
                catch (Exception ex)
                {
                    Logging.exceptionLog("DOCWOPSEND", ex);
                }
            }

        }

    }
}
