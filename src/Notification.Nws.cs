using System;
using System.Linq;

namespace GenericHid
{
    public static partial class Notification
    {
        /// <summary>
        /// Polls the weather service once for each distinct area code chosen by enabled alert
        /// subscribers, records each new alert ID, and e-mails it only the first time it is seen.
        /// </summary>
        public static void NotifyNWS()
        {
            string recipients = "";
            using (VISReader v = new VISReader(options.SQLConnectString))
            {
                foreach (NotifyEmail n in v.NotifyEmail.Where(data => data.EventID == ((int)eventIDs.NWSalert) && data.Enabled == true && data.EmailAddress.NWScode != ""))
                {
                    string[] email = n.EmailAddress.NWScode.Split('|');
                    foreach (string e in email)
                    {
                        // Compares whole codes, so a code contained inside one already collected
                        // is still added and the list is de-duplicated by whole code.
                        if (!recipients.Split('|').Contains(e))
                            recipients += '|' + e;
                    }
                }
            }
            if (recipients.Length > 0)
            {
                // Drops the leading '|' added before the first code, so "|A|B" becomes "A|B".
                recipients = recipients.Substring(1);
                string[] userrow = recipients.Split('|');
                for (int k = 0; k < userrow.Length; k++)
                {
                    string cty = userrow[k];
                    string alerts = NWSatom.GetWarnings(cty);
                    string county = "";
                    try
                    {
                        // First() throws when the code has no row, which is swallowed and leaves
                        // county empty; such codes are still polled when they start with "^".
                        using (VISReader vis = new VISReader(options.SQLConnectString))
                            county = vis.NWScode.Where(d => d.Code == cty).First().County;
                    }
                    catch { }
                    if (alerts != "")
                        if (county != "" || cty.Substring(0, 1) == "^")
                        {
                            var al = alerts.Split('$');
                            // Stops one short because the feed string ends with a '$', leaving an
                            // empty last piece.
                            for (int i = 0; i < al.Length - 1; i++)
                            {
                                string alertID = al[i].Split('|')[0];
                                string header = al[i].Split('|')[1];
                                string url = al[i].Split('|')[2];
                                // The feed reports a quiet area as an entry with a "no active"
                                // header, which must not be sent.
                                if (!header.ToLower().Contains("no active"))
                                {
                                    bool e = false;
                                    using (VISReader vis = new VISReader(options.SQLConnectString))
                                    {
                                        try
                                        {
                                            // A matching row means this alert was already handled
                                            // on an earlier poll; First() throws when none exists.
                                            NWSalert z = vis.NWSalert.Where(d => d.AlertID == alertID).First();
                                            e = true;
                                        }
                                        catch { }
                                    }
                                    if (!e)
                                    {
                                        NWSalert nwsalert = new NWSalert();
                                        nwsalert.AlertID = alertID;
                                        nwsalert.AlertTime = DateTime.Now;
                                        using (VISReader vis = new VISReader(options.SQLConnectString))
                                        {
                                            // The alert is saved before e-mailing, so a failure
                                            // while sending does not cause a repeat on the next
                                            // poll.
                                            vis.NWSalert.InsertOnSubmit(nwsalert);
                                            vis.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                                        }
                                        using (VISReader vis = new VISReader(options.SQLConnectString))
                                            foreach (NotifyEmail row in vis.NotifyEmail.Where(data => data.EventID == ((int)eventIDs.NWSalert) && data.EmailAddress.NWScode.Contains(cty) && data.Enabled == true))
                                            {
                                                int EID = row.EmailID;
                                                string emSubject = "NWS Alert Issued for " + cty + " (" + county + ")";
                                                SQLnotify(EID, emSubject, "<style>a{font-family:courier;font-size:15px}</style>" + "<a href='" + url + "' target='_blank'>" + header + "</a>");
                                            }
                                    }
                                }
                            }
                        }
                }
            }
        }
    }
}
