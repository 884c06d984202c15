/*
 * Loads feature licenses, controls the SQL Server LocalDB instance and writes a machine snapshot
 * to the debug log, all as part of the main form. GetLicenses fetches an encrypted license string
 * from a web server, or falls back to the copy kept in the current user's registry. It decrypts
 * that string, splits it into tagged entries and updates the matching enabled flags and expiry
 * times in the shared options object, sending notices when a license is new or extended. LDBstop,
 * LDBstart and LDBrunning each run sqllocaldb.exe and wait for it to finish, and LDBrunning also
 * saves a network pipe path. logmachineinfo only reads system state and logs it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Security;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Data.Linq;
using System.Data.SqlClient;
using System.ComponentModel;

// FORMS SECTION - THIS CODE RUNS ON THE GUI THREAD AND THEREFORE IS SLOW AND SHOULD RUN ONLY EVERY SECOND OR TWO
namespace GenericHid {
    public partial class FrmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Refreshes every license flag in options from the latest license string. doNotify decides
        /// whether a new or extended license sends email, SQL-driven notices, a sound and the
        /// readback call; expiry and enabled state are updated either way. Tags that do not appear
        /// in the decrypted string leave their options untouched, so a license dropped from the
        /// string keeps its earlier state until it expires.
        /// </summary>
        public void GetLicenses(bool doNotify)
        {
            // Moves checkLicenseAt six hours ahead of this call before any network work, so the
            // value is set even when the download fails or VisID is empty.
            checkLicenseAt = DateTime.Now.AddHours(6);

            // With no VisID there is no download, and licenses keeps whatever it held before this
            // call; that value then goes through the registry comparison below.
            if (options.VisID != "")
            {
                WebClient wc = new WebClient();
                // The User-Agent header carries the reader version, the VisID and the salt value
                // in parentheses, so the server can identify the caller without extra query
                // parameters.
                wc.Headers.Add("User-Agent", "Mozilla/5.0 (VIS Reader License " + readerVersion + "; " + options.VisID + "; " + options.encrsalt + ")");
                try
                {
                    // The salt value is the only path segment of the request. A successful
                    // response replaces licenses entirely, even when the response is an empty
                    // string.
                    licenses = wc.DownloadString("http://licenses.example:8080/" + options.encrsalt);
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " LI16 LICENSE GET " + licenses);
                }
                catch (System.Exception Ex)
                {
                    // Any download failure is only logged. licenses keeps its previous value, and
                    // the registry fallback below is used only when that value is empty.
                    Logging.exceptionLog("GETLICSTR", Ex);
                }
                finally
                {
                    // Disposing in finally releases the WebClient on both the success path and the
                    // exception path.
                    wc.Dispose();
                }
            }

            // 10/01/2016 - update key in registry if we get a new one
            using (RegistryKey vissoftware = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Licenses"))
            {
                // 11/05/2016 - only update license if we actually got one back from the server
                if (licenses != "")
                {
                    // A missing registry value reads as an empty string, so the first license ever
                    // received always counts as a change.
                    string currentliccode = (string)vissoftware.GetValue("VISLicense", "");


                    // The registry is written only when the text differs. Clearing licenseLogged
                    // makes the parse below print every licensed feature to the log box again,
                    // once, for the new string.
                    if (currentliccode != licenses)
                    {
                        licenseLogged = false;

                        vissoftware.SetValue("VISLicense", licenses, RegistryValueKind.String);
                    }
                }
                else
                {
                    // Used when nothing non-empty came from the server. The last stored license
                    // lets features stay enabled while offline, as long as their expiry dates have
                    // not passed.
                    licenses = (string)vissoftware.GetValue("VISLicense", "");
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " LI16 LICENSE READ " + licenses);
                }
            }
            // With no license text anywhere, nothing is parsed, no flag changes and licenseLogged
            // keeps its value.
            if (licenses != "")
            {
                string readablelic="";
                try
                {
                    // Decrypts with a fixed passphrase string. Any failure, such as text that is
                    // not valid cipher output, lands in the catch below.
                    readablelic = StringCipher.Decrypt(licenses, "VISLicense");
                }
                catch
                {
                    readablelic = "";
                    // Clearing the stored value keeps the next offline call from decrypting the
                    // same bad text again. readablelic stays empty, and splitting an empty string
                    // gives one empty entry that matches no tag, so the loop does nothing.
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Licenses", "VISLicense","", RegistryValueKind.String);
                }
                // now, parse the license to figure out what was licensed

                foreach (string eachLic in readablelic.Split(' '))
                {
                    // Each space-separated entry has the form TAG*VALUE. For example, an entry
                    // TAG*123 splits into items[0] = TAG and items[1] = 123. Every tag test below
                    // is a separate if, so one entry is compared against all six tags.
                    string[] items = eachLic.Split('*');

                    // parse license determine what to do next
                    if (items[0] == "CSV18S")
                    {
                        // The value is the Int64 that DateTime.ToBinary produces. FromBinary turns
                        // it back into the expiry instant, with its DateTime kind included.
                        DateTime licenseto = DateTime.FromBinary(Int64.Parse(items[1]));
                        // Only an entry that has not expired enables the feature. A past expiry
                        // takes the else branch and turns the flag off.
                        if (licenseto > DateTime.Now)
                        {
                            // if we are getting this at the start of the program AND we didn't get a license last time (18sec licenses are off by default)
                            if (doNotify && (!options.license18S || options.license18Sexpires < licenseto))
                            {

                                // only send emails if it's enabled
                                if (options.emailEnabled)
                                {
                                    // Sent only for a first grant or a later expiry than the one
                                    // already stored. A plain reload of the same license, with an
                                    // equal expiry, sends nothing.
                                    notify("A new license has been issued","A new license for 18-second data to CSV has been issued; it expires on " + licenseto);
                                }
                                // only send text messages if it's enabled
                                if (options.sql18sEnabled && options.sqlemEnabled)
                                {

                                    // Opens a data context on the configured connection string for
                                    // this notice only. The using block disposes it after every
                                    // recipient has been handled.
                                    using (VISReader vsql = new VISReader(options.SQLConnectString))
                                    {
                                        // Selects enabled recipient rows whose EventID is 1, the
                                        // event these new-license notices are sent under.
                                        foreach (var row in vsql.NotifyEmail.Where(data => data.EventID == 1 && data.Enabled))
                                        {
                                            row.LastNotified = DateTime.Now;
                                            // Changes are submitted once per recipient, so each
                                            // LastNotified stamp is stored before that recipient's
                                            // message is sent. With ContinueOnConflict, a conflict
                                            // on one row does not stop the other pending changes
                                            // from being tried.
                                            vsql.SubmitChanges(ConflictMode.ContinueOnConflict);
                                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI06 NEW LICENSE CSV18S " + licenseto.ToString() + " TO " + row.EmailAddress.EmailFriendlyName);
                                            // The recipient is passed by EmailID, while the
                                            // friendly name above is read only for the debug log.
                                            Notification.SQLnotify(row.EmailID, "A new VIS Reader license has been issued", "A new license for 18-second data to CSV has been issued; it expires on " + licenseto);
                                        }
                                    }
                                }
                                // The sound plays only when SQL 18-second handling is enabled,
                                // whether or not any email or SQL notice was sent.
                                if (options.sql18sEnabled) { Sound.Play(1); }

                                // set license readback
                                if (options.licenseSQLARB && options.sqlapEnabled && options.SQLschemaVersion > 1.1) { SQLARB.SQLsetARB(1); }	  
                            }
                            // Stored on every pass, notified or not, so the next call compares new
                            // expiries against this value.
                            options.license18Sexpires = licenseto;
                            options.license18S = true;
                            // licenseLogged is false only after a changed license string, or while
                            // it has not yet been set, so repeated six-hour refreshes with the
                            // same string do not flood the log box.
                            if (!licenseLogged) { LogMessageBox.Text += DateTime.Now.ToString() + " 18-second data dump to CSV Licensed until " + options.license18Sexpires.ToString() + "\r\n"; }
                            if (options.debug && !licenseLogged) { Logging.logIt(DateTime.Now.ToString() + " LI17 LICENSE 18S UNTIL " + options.license18Sexpires.ToString()); }

                            // check and see if we've notified about this license and its expiration...
                            if (options.license18Snotified.Year != 2000)
                            {
                                // TimeSpan.Days counts whole days only. For example, 10 days and
                                // 23 hours gives 10, which is not more than 10, so the reset below
                                // waits until at least 11 full days remain.
                                TimeSpan expiresin = options.license18Sexpires - DateTime.Now;
                                if (expiresin.Days > 10)
                                {
                                    // A date in the year 2000 marks "no expiry notice sent".
                                    // Resetting to it once a renewal leaves more than ten days
                                    // lets a later expiry notice go out again, and the value is
                                    // stored as its ToBinary number in text so it survives
                                    // restarts.
                                    options.license18Snotified = new DateTime(2000, 1, 1);
                                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Licenses", "CSV18SNotified", options.license18Snotified.ToBinary().ToString(), RegistryValueKind.String);
                                }
                            }
                        }
                        else
                        {
                            // Only the flag is cleared. license18Sexpires keeps the old date, so a
                            // later entry with any newer expiry counts as an extension.
                            options.license18S = false;
                        }
                    }
                    // Same steps as CSV18S but for the SQL 18-second fields. The notice path is
                    // still gated on sql18sEnabled and sqlemEnabled, and recipients are again
                    // picked by EventID 1.
                    if (items[0] == "SQL18S")
                    {
                        DateTime licenseto = DateTime.FromBinary(Int64.Parse(items[1]));
                        if (licenseto > DateTime.Now)
                        {
                            // if we are getting this at the start of the program AND we didn't get a license last time (18sec licenses are off by default)
                            if (doNotify && (!options.licenseSQL18S || options.licenseSQL18Sexpires < licenseto))
                            {

                                // only send emails if it's enabled
                                if (options.emailEnabled)
                                {
                                    notify("A new license has been issued", "A new license for 18-second data to SQL has been issued; it expires on " + licenseto);
                                }
                                // only send text messages if it's enabled
                                if (options.sql18sEnabled && options.sqlemEnabled)
                                {

                                    using (VISReader vsql = new VISReader(options.SQLConnectString))
                                    {
                                        foreach (var row in vsql.NotifyEmail.Where(data => data.EventID == 1 && data.Enabled))
                                        {
                                            row.LastNotified = DateTime.Now;
                                            vsql.SubmitChanges(ConflictMode.ContinueOnConflict);
                                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI06 NEW LICENSE SQL18S " + licenseto.ToString() + " TO " + row.EmailAddress.EmailFriendlyName);
                                            Notification.SQLnotify(row.EmailID, "A new VIS Reader license has been issued", "A new license for 18-second data to SQL has been issued; it expires on " + licenseto);
                                        }
                                    }
                                }
                                if (options.sql18sEnabled) { Sound.Play(1); }

                                // set license readback
                                if (options.licenseSQLARB && options.sqlapEnabled && options.SQLschemaVersion > 1.1) { SQLARB.SQLsetARB(1); }	  
                            }
                            // The expiry is assigned before the flag, so any reader of options
                            // that sees the flag set also sees the new expiry.
                            options.licenseSQL18Sexpires = licenseto;
                            options.licenseSQL18S = true;
                            if (!licenseLogged) { LogMessageBox.Text += DateTime.Now.ToString() + " 18-second data dump to SQL Licensed until " + options.licenseSQL18Sexpires.ToString() + "\r\n"; }
                            if (options.debug && !licenseLogged) { Logging.logIt(DateTime.Now.ToString() + " LI17 LICENSE SQL UNTIL " + options.licenseSQL18Sexpires.ToString()); }

                            // check and see if we've notified about this license and its expiration...
                            if (options.licenseSQL18Snotified.Year != 2000)
                            {
                                TimeSpan expiresin = options.licenseSQL18Sexpires - DateTime.Now;
                                // Same rule as the other tags: more than ten whole days left
                                // re-arms the SQL 18-second expiry notice by storing the year-2000
                                // marker under its own registry value name.
                                if (expiresin.Days > 10)
                                {
                                    options.licenseSQL18Snotified = new DateTime(2000, 1, 1);
                                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Licenses", "SQL18SNotified", options.licenseSQL18Snotified.ToBinary().ToString(), RegistryValueKind.String);
                                }
                            }
                        }
                        else
                        {
                            // Only licenseSQL18S is cleared, and licenseSQL18Sexpires keeps the
                            // old date.
                            options.licenseSQL18S = false;
                        }
                    }
                    // Enhanced notification entry. Its data and messages follow the same pattern,
                    // and its own registry marker is kept separate from the other tags.
                    if (items[0] == "SQLNOT")
                    {
                        DateTime licenseto = DateTime.FromBinary(Int64.Parse(items[1]));
                        if (licenseto > DateTime.Now)
                        {
                            // if we are getting this at the start of the program AND we didn't get a license last time (18sec licenses are off by default)
                            if (doNotify && (!options.licenseSQLNOT || options.licenseSQLNOTexpires < licenseto))
                            {
                                // only send emails if it's enabled
                                if (options.emailEnabled)
                                {
                                    notify("A new license has been issued", "A new license for Enhanced Notification has been issued; it expires on " + licenseto);
                                }
                                // only send text messages if it's enabled
                                if (options.sql18sEnabled && options.sqlemEnabled)
                                {

                                    using (VISReader vsql = new VISReader(options.SQLConnectString))
                                    {
                                        // Rows are loaded through the same data context that
                                        // submits them inside the loop, so each row's LastNotified
                                        // change is tracked by that context.
                                        foreach (var row in vsql.NotifyEmail.Where(data => data.EventID == 1 && data.Enabled))
                                        {
                                            row.LastNotified = DateTime.Now;
                                            vsql.SubmitChanges(ConflictMode.ContinueOnConflict);
                                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI06 NEW LICENSE SQLNOT " + licenseto.ToString() + " TO " + row.EmailAddress.EmailFriendlyName);
                                            Notification.SQLnotify(row.EmailID, "A new VIS Reader license has been issued", "A new license for Enhanced Notification has been issued; it expires on " + licenseto);
                                        }
                                    }
                                }
                                if (options.sql18sEnabled) { Sound.Play(1); }

                                // set license readback
                                if (options.licenseSQLARB && options.sqlapEnabled && options.SQLschemaVersion > 1.1) { SQLARB.SQLsetARB(1); }	  
                            }
                            // These two fields are what other parts of the form read to decide
                            // whether enhanced notification is active.
                            options.licenseSQLNOTexpires = licenseto;
                            options.licenseSQLNOT = true;
                            if (!licenseLogged) { LogMessageBox.Text += DateTime.Now.ToString() + " SQL Enhanced Notification Licensed until " + options.licenseSQLNOTexpires.ToString() + "\r\n"; }
                            if (options.debug && !licenseLogged) { Logging.logIt(DateTime.Now.ToString() + " LI17 LICENSE SQLNOT UNTIL " + options.licenseSQLNOTexpires.ToString()); }

                            // check and see if we've notified about this license and its expiration...
                            if (options.licenseSQLNOTnotified.Year != 2000)
                            {
                                TimeSpan expiresin = options.licenseSQLNOTexpires - DateTime.Now;
                                // More than ten whole days left re-arms the expiry notice for this
                                // tag.
                                if (expiresin.Days > 10)
                                {
                                    options.licenseSQLNOTnotified = new DateTime(2000, 1, 1);
                                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Licenses", "SQLNOTNotified", options.licenseSQLNOTnotified.ToBinary().ToString(), RegistryValueKind.String);
                                }
                            }
                        }
                        else
                        {
                            // An expired SQLNOT entry turns the feature off, even if an earlier
                            // call had turned it on.
                            options.licenseSQLNOT = false;
                        }   
                    }

                    // SQL ARB
                    if (items[0] == "SQLARB")
                    {
                        // Program-execution entry. Unlike the other tags, the readback call near
                        // the end of its notice block checks this tag's own flag.
                        DateTime licenseto = DateTime.FromBinary(Int64.Parse(items[1]));
                        if (licenseto > DateTime.Now)
                        {
                            // if we are getting this at the start of the program AND we didn't get a license last time (18sec licenses are off by default)
                            if (doNotify && (!options.licenseSQLARB || options.licenseSQLARBexpires < licenseto))
                            {


                                // only send emails if it's enabled
                                if (options.emailEnabled)
                                {
                                    notify("A new license has been issued", "A new license for Arbitrary Program Execution has been issued; it expires on " + licenseto);
                                }
                                // only send text messages if it's enabled
                                if (options.sql18sEnabled && options.sqlemEnabled)
                                {

                                    using (VISReader vsql = new VISReader(options.SQLConnectString))
                                    {
                                        foreach (var row in vsql.NotifyEmail.Where(data => data.EventID == 1 && data.Enabled))
                                        {
                                            row.LastNotified = DateTime.Now;
                                            // Each SubmitChanges writes every pending change in
                                            // the context, which here is the LastNotified stamp on
                                            // the current row.
                                            vsql.SubmitChanges(ConflictMode.ContinueOnConflict);
                                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI06 NEW LICENSE SQLARB " + licenseto.ToString() + " TO " + row.EmailAddress.EmailFriendlyName);
                                            Notification.SQLnotify(row.EmailID, "A new VIS Reader license has been issued", "A new license for Arbitrary Program Execution has been issued; it expires on " + licenseto);
                                        }
                                    }
                                }
                                if (options.sql18sEnabled) { Sound.Play(1); }

                                // set license readback
                                if (options.licenseSQLARB && options.sqlapEnabled && options.SQLschemaVersion > 1.1) { SQLARB.SQLsetARB(1); }	  
                            }
                            // Once set, later tags in the same string see licenseSQLARB as true
                            // when they test their readback condition.
                            options.licenseSQLARBexpires = licenseto;
                            options.licenseSQLARB = true;
                            if (!licenseLogged) { LogMessageBox.Text += DateTime.Now.ToString() + " SQL Arbitrary Program Execution Licensed until " + options.licenseSQLARBexpires.ToString() + "\r\n"; }
                            if (options.debug && !licenseLogged) { Logging.logIt(DateTime.Now.ToString() + " LI17 LICENSE SQLARB UNTIL " + options.licenseSQLARBexpires.ToString()); }

                            // check and see if we've notified about this license and its expiration...
                            if (options.licenseSQLARBnotified.Year != 2000)
                            {
                                TimeSpan expiresin = options.licenseSQLARBexpires - DateTime.Now;
                                // More than ten whole days left stores the year-2000 marker under
                                // this tag's own registry name.
                                if (expiresin.Days > 10)
                                {
                                    options.licenseSQLARBnotified = new DateTime(2000, 1, 1);
                                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Licenses", "SQLARBNotified", options.licenseSQLARBnotified.ToBinary().ToString(), RegistryValueKind.String);
                                }
                            }
                        }
                        else
                        {
                            // Clearing this flag also blocks the readback call for every tag on
                            // later passes.
                            options.licenseSQLARB = false;
                        }
                    }

                    //CWOP Reporting
                    if (items[0] == "CWOP")
                    {
                        // CWOP reporting entry, parsed and applied the same way as the entries
                        // above.
                        DateTime licenseto = DateTime.FromBinary(Int64.Parse(items[1]));
                        if (licenseto > DateTime.Now)
                        {
                            // if we are getting this at the start of the program AND we didn't get a license last time (18sec licenses are off by default)
                            if (doNotify && (!options.licenseCWOP || options.licenseCWOPexpires < licenseto))
                            {

                                // only send emails if it's enabled
                                if (options.emailEnabled)
                                {
                                    notify("A new license has been issued", "A new license for CWOP Reporting has been issued; it expires on " + licenseto);
                                }
                                // only send text messages if it's enabled
                                if (options.sql18sEnabled && options.sqlemEnabled)
                                {

                                    using (VISReader vsql = new VISReader(options.SQLConnectString))
                                    {
                                        foreach (var row in vsql.NotifyEmail.Where(data => data.EventID == 1 && data.Enabled))
                                        {
                                            row.LastNotified = DateTime.Now;
                                            vsql.SubmitChanges(ConflictMode.ContinueOnConflict);
                                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI06 NEW LICENSE CWOP " + licenseto.ToString() + " TO " + row.EmailAddress.EmailFriendlyName);
                                            Notification.SQLnotify(row.EmailID, "A new VIS Reader license has been issued", "A new license for CWOP Reporting has been issued; it expires on " + licenseto);
                                        }
                                    }
                                }
                                if (options.sql18sEnabled) { Sound.Play(1); }

                                // set license readback
                                if (options.licenseSQLARB && options.sqlapEnabled && options.SQLschemaVersion > 1.1) { SQLARB.SQLsetARB(1); }	  
                            }
                            // The expiry is recorded even when doNotify is false, for example on a
                            // background refresh.
                            options.licenseCWOPexpires = licenseto;
                            options.licenseCWOP = true;
                            if (!licenseLogged) { LogMessageBox.Text += DateTime.Now.ToString() + " CWOP Reporting Licensed until " + options.licenseCWOPexpires.ToString() + "\r\n"; }
                            if (options.debug && !licenseLogged) { Logging.logIt(DateTime.Now.ToString() + " LI17 LICENSE CWOP UNTIL " + options.licenseCWOPexpires.ToString()); }

                            // check and see if we've notified about this license and its expiration...
                            if (options.licenseCWOPnotified.Year != 2000)
                            {
                                TimeSpan expiresin = options.licenseCWOPexpires - DateTime.Now;
                                // Whole-day comparison as above: 11 or more full days left re-arms
                                // the CWOP expiry notice.
                                if (expiresin.Days > 10)
                                {
                                    options.licenseCWOPnotified = new DateTime(2000, 1, 1);
                                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Licenses", "CWOPNotified", options.licenseCWOPnotified.ToBinary().ToString(), RegistryValueKind.String);
                                }
                            }
                        }
                        else
                        {
                            // The expired state turns off CWOP reporting for as long as the
                            // license string carries only the old date.
                            options.licenseCWOP = false;
                        }                        
                    }

                    // MiniWeb
                    if (items[0] == "MWEB")
                    {
                        // MiniWeb entry. Its option fields use Expires and Notified spellings, but
                        // the logic matches the other tags.
                        DateTime licenseto = DateTime.FromBinary(Int64.Parse(items[1]));
                        if (licenseto > DateTime.Now)
                        {
                            // if we are getting this at the start of the program AND we didn't get a license last time (18sec licenses are off by default)
                            if (doNotify && (!options.licenseMiniWeb || options.licenseMiniWebExpires < licenseto))
                            {

                                // only send emails if it's enabled
                                if (options.emailEnabled)
                                {
                                    notify("A new license has been issued", "A new license for MiniWeb Elements has been issued; it expires on " + licenseto);
                                }
                                // only send text messages if it's enabled
                                if (options.sql18sEnabled && options.sqlemEnabled)
                                {

                                    using (VISReader vsql = new VISReader(options.SQLConnectString))
                                    {
                                        foreach (var row in vsql.NotifyEmail.Where(data => data.EventID == 1 && data.Enabled))
                                        {
                                            row.LastNotified = DateTime.Now;
                                            vsql.SubmitChanges(ConflictMode.ContinueOnConflict);
                                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI06 NEW LICENSE MWEB " + licenseto.ToString() + " TO " + row.EmailAddress.EmailFriendlyName);
                                            Notification.SQLnotify(row.EmailID, "A new VIS Reader license has been issued", "A new license for MiniWeb Elements has been issued; it expires on " + licenseto);
                                        }
                                    }
                                }
                                if (options.sql18sEnabled) { Sound.Play(1); }

                                // set license readback
                                if (options.licenseSQLARB && options.sqlapEnabled && options.SQLschemaVersion > 1.1) { SQLARB.SQLsetARB(1); }	  
                            }
                            // After this assignment, a repeat of the same entry in the same string
                            // would no longer count as an extension.
                            options.licenseMiniWebExpires = licenseto;
                            options.licenseMiniWeb = true;
                            if (!licenseLogged) { LogMessageBox.Text += DateTime.Now.ToString() + " MiniWeb Elements Licensed until " + options.licenseMiniWebExpires.ToString() + "\r\n"; }
                            if (options.debug && !licenseLogged) { Logging.logIt(DateTime.Now.ToString() + " LI17 LICENSE MWEB UNTIL " + options.licenseMiniWebExpires.ToString()); }

                            // check and see if we've notified about this license and its expiration...
                            if (options.licenseMiniWebNotified.Year != 2000)
                            {
                                TimeSpan expiresin = options.licenseMiniWebExpires - DateTime.Now;
                                // Re-arms the MiniWeb expiry notice once more than ten whole days
                                // remain.
                                if (expiresin.Days > 10)
                                {
                                    options.licenseMiniWebNotified = new DateTime(2000, 1, 1);
                                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Licenses", "MWEBNotified", options.licenseMiniWebNotified.ToBinary().ToString(), RegistryValueKind.String);
                                }
                            }
                        }
                        else
                        {
                            // Clears only the enabled flag. The stored expiry stays for later
                            // comparisons.
                            options.licenseMiniWeb = false;
                        }                        
                    }

                    // next item
                }
                // Set after every entry has been parsed, so the log box lines above appear once
                // for a given license string. It is not reached when no license text exists.
                licenseLogged = true;
            }
        }
        /// <summary>
        /// Stops the default LocalDB instance and blocks the calling thread until the tool exits.
        /// </summary>
        void LDBstop() {
			if (options.debug)
			{
				Logging.logIt(DateTime.Now.ToString() + " QI07 STOP LDB");
			}
			if ((options.logLevel > 1))
			{
				LogMessageBox.Text += DateTime.Now.ToString() + " Stopping LocalDB...\r\n";
			}
			var p = new System.Diagnostics.Process();
			// The tool is started from a fixed install path, so the call needs that exact LocalDB
			// tools folder to exist.
			p.StartInfo.FileName = @"C:\Program Files\Microsoft SQL Server\120\Tools\Binn\sqllocaldb.exe";
			p.StartInfo.Arguments = @"stop mssqllocaldb";
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
			p.Start();
			// Waits for the tool to exit before disposing the process, so the instance has
			// finished stopping when this method returns.
			p.WaitForExit();
			p.Dispose();
		}
		/// <summary>
		/// Starts the default LocalDB instance and blocks until the tool exits, logging in the same
		/// way as LDBstop.
		/// </summary>
		void LDBstart() {
			if (options.debug)
			{
				Logging.logIt(DateTime.Now.ToString() + " QI08 START LDB");
			}
			if ((options.logLevel > 1))
			{
				LogMessageBox.Text += DateTime.Now.ToString() + " Starting LocalDB...\r\n";
			}
			var p = new System.Diagnostics.Process();
			p.StartInfo.FileName = @"C:\Program Files\Microsoft SQL Server\120\Tools\Binn\sqllocaldb.exe";
			// Uses the same fixed tool path as LDBstop, with the start verb on the same instance
			// name.
			p.StartInfo.Arguments = @"start mssqllocaldb";
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
			p.Start();
			p.WaitForExit();
			p.Dispose();
		}
		/// <summary>
		/// Reports whether the tool's info output for the default instance includes a named-pipe
		/// address. When it does, the address is rewritten to use this host's IPv4 address and
		/// saved to the registry.
		/// </summary>
		bool LDBrunning() {
			string LDBData = "";
			System.Diagnostics.Process p = null;
			p = new System.Diagnostics.Process();
			p.StartInfo.FileName = @"C:\Program Files\Microsoft SQL Server\120\Tools\Binn\sqllocaldb.exe";
			p.StartInfo.Arguments = @"info mssqllocaldb";
			// Standard output must be redirected, and UseShellExecute set to false, for the text
			// to be read below.
			p.StartInfo.RedirectStandardOutput = true;
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
			p.Start();
			StreamReader reader = p.StandardOutput;
			// Reading to the end before WaitForExit stops the tool from blocking on a full output
			// pipe while this thread waits for it to exit.
			LDBData = reader.ReadToEnd();
			p.WaitForExit();
			p.Dispose();
			// The pipe marker must appear after the start of the output. When no pipe address is
			// listed, nothing is saved and the method returns false.
			if (LDBData.IndexOf("np:") > 0)
			{
				// find the substring that is the pipe instance name that we need to connect to
				string LDBPath = LDBData.Substring(LDBData.IndexOf("np:"));
				// construct the IP address of this host
				string ipaddr = Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork).ToString();
				// transform path with \\. to \\host.ip.address\
				LDBPath = LDBPath.Replace(@"\\.\", @"\\" + ipaddr + @"\");
				// save to disk
				Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Options", "LDBpath", LDBPath, RegistryValueKind.String);
				// The rewritten path is logged only in debug mode, after it has been saved.
				if (options.debug)
				{
					Logging.logIt(DateTime.Now.ToString() + " QI09 LDB PATH " + LDBPath);
				}
                // True means a pipe address was found and stored.
                return true;
			}
            // False means the output held no pipe marker, and the registry value from any earlier
            // call is left unchanged.
            return false;
		}

        /// <summary>
        /// Writes one snapshot of the program, OS, screen, memory, drives and running processes to
        /// the log, followed by a closing marker line.
        /// </summary>
        private void logmachineinfo()
        {
            // ok, start the log process!
            Microsoft.VisualBasic.Devices.Computer machine = new Microsoft.VisualBasic.Devices.Computer();
            // first thing in the log is who/what/where!
            Logging.logIt("VIS Reader V" + readerVersion + " running from " + Application.StartupPath.ToString() + " in mode " + usbmode.ToString());
            // Logs the time twice: GMT in the sortable "u" format and local time in the default
            // format, which helps match log times across machines.
            Logging.logIt(machine.Clock.GmtTime.ToString("u") + " Local: " + machine.Clock.LocalTime.ToString() + "\r\n");
			
			// OS Stuff	
			Logging.logIt((machine.Name.ToString() + " " + machine.Info.OSPlatform.ToString() + " " + machine.Info.OSVersion.ToString() + " " + machine.Info.OSFullName.ToString()));
			// Uses the working area, which leaves out the taskbar, along with the color depth and
			// device name of the screen.
			Logging.logIt((machine.Screen.WorkingArea.Width.ToString() + "x" + machine.Screen.WorkingArea.Height.ToString() + "x" + machine.Screen.BitsPerPixel.ToString() + " " + machine.Screen.DeviceName.ToString()));
			// Dividing bytes by 1048576 (1024 × 1024) with unsigned integer division gives whole
			// megabytes. For example, 8,589,934,592 bytes logs as 8192M.
			Logging.logIt((machine.Info.TotalPhysicalMemory / 1048576ul).ToString("F0") + "M RAM " + (machine.Info.AvailablePhysicalMemory / 1048576ul).ToString("F0") + "M FREE " + (machine.Info.TotalVirtualMemory / 1048576ul).ToString("F0") + "M PAGEFILE\r\n");
            // Lists every drive the system reports, including removable and network drives.
            foreach (System.IO.DriveInfo thisDrive in machine.FileSystem.Drives)
            {
                // AvailableFreeSpace throws for drives that are not ready, such as an empty card
                // reader. The empty catch skips that drive and continues with the rest.
                try {
                    Logging.logIt((thisDrive.Name + " " + (thisDrive.AvailableFreeSpace / 1048576L).ToString("F0") + "M FREE"));
                } catch { }
            }
			
			
			// process stuff
            System.Diagnostics.Process[] processlist = System.Diagnostics.Process.GetProcesses();
            // here's where we loop o'er the processes and log them, too!
            Logging.logIt("\r\nProcess List: " + processlist.Length.ToString() + " processes running\r\n");
			// The counter is declared outside the loop, so it would still be in scope after the
			// loop ends.
			int i;
            for (i = 0; i < processlist.Length; i++)
            {
                // Reading MainModule or StartTime can throw for system processes or processes this
                // account cannot access. Both log lines share one try, so if the first line fails,
                // the PID line for that process is skipped too.
                try {   
                    Logging.logIt((processlist[i].MainModule.ModuleName.ToString() + " (" + processlist[i].MainModule.FileName.ToString() + ") " + processlist[i].MainModule.FileVersionInfo.FileVersion.ToString()));
                    // The working set is printed in hexadecimal bytes, with no unit conversion.
                    Logging.logIt(("PID" + processlist[i].Id.ToString() + ":" + processlist[i].ProcessName + "/" + processlist[i].StartTime.ToString() + "/" + processlist[i].WorkingSet64.ToString("X")));
                } catch { }

            }
            // The closing SI09 marker separates this snapshot from the log entries that follow.
            Logging.logIt("\r\n" + System.DateTime.Now.ToString() + " SI09 DEBUG LOG\r\n");
        }
    }
}
