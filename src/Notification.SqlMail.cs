/*
 * Checks the newest weather observation against notification rules stored as NotifyEmail rows and
 * emails each rule that fires through SQLnotify. It first takes the latest observation and a
 * reference observation from about ten minutes earlier. It then runs one query per event ID, each
 * in its own VISReader context. Threshold rules compare a current reading with a row's Limit, rate
 * rules compare the change since the reference observation, and scheduled rules fire when the
 * clock matches the hour and minute stored in LastNotified. A firing row has LastNotified written
 * and submitted before its message is sent, and those stored values suppress repeats on later
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;

namespace GenericHid
{
    public static partial class Notification
    {
        /// <summary>
        /// Runs every rule in a fixed order and returns nothing; its only effects are database
        /// updates, log lines and SQLnotify calls. The hourly, ten-minute, daily and clock-match
        /// filters are all evaluated against DateTime.Now at each call, so a rule only fires on
        /// calls that land inside its window. Obsdata.observations must hold at least one entry
        /// when this runs.
        /// </summary>
        public static void SQLMail()
        {
            // Starts at Count so that the first decrement in the search below lands on the newest
            // entry; an empty list makes the next line throw ArgumentOutOfRangeException.
            int indx = Obsdata.observations.Count;
            // The newest observation, which every plain threshold rule below reads from.
            Obs current = Obsdata.observations[indx - 1];

            // Set only when the search below runs. While it is false, the rate-of-change rules,
            // the storm rule, the wind average and the ten-minute rain rule are skipped entirely.
            bool tenmins = false;
            // The cutoff is computed once from the local clock, and observation Time values are
            // compared against it directly.
            DateTime whenWasTenMinsAgo = DateTime.Now.AddMinutes(-10);
            // The search only runs with more than 33 observations; with 33 or fewer, indx is
            // forced to 0 and tenmins stays false.
            if (Obsdata.observations.Count > 33)
            {
                // Walks backwards from the newest entry and stops at the first one whose Time is
                // at or before the cutoff, or at index 0. Example: with Count 40 and the last 12
                // entries newer than ten minutes ago, indices 39 down to 28 continue the loop and
                // indx ends at 27, the newest entry that is at least ten minutes old.
                do
                {
                    indx--;
                }
                while (indx != 0 && whenWasTenMinsAgo < Obsdata.observations[indx].Time);
                // Set even when the loop stopped at index 0 because every entry was newer than the
                // cutoff, so in that case data10 can be less than ten minutes old.
                tenmins = true;
            }
            else { indx = 0; }
            // Reference observation for every rate, freeze, storm and window calculation below;
            // with 33 or fewer observations it is the oldest entry in the list.
            Obs data10 = Obsdata.observations[indx];

            #region Indoor Temperature Notifications
            // Each rule opens its own VISReader, so a context only tracks the rows its own query
            // returned and is disposed at the end of its block.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;

                // Enabled event 4 rows whose last firing is more than one hour old; that hour test
                // is what limits each row to one low indoor alert per hour. The query is deferred
                // and only runs when the foreach enumerates it.
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 4)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                // Limit is compared directly with InTemp, so a row's Limit must be stored in the
                // same unit as the observation field.
                foreach (var item in configQuery)
                    if (current.InTemp < item.Limit)   //Indoor temperature goes below threshold
                    {
                        // The timestamp is written and submitted before the email, so if SQLnotify
                        // throws, the row still counts as notified and is not retried for an hour.
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.InTemp;
                        // ContinueOnConflict makes LINQ to SQL attempt every pending update and
                        // report conflicts only after all of them have been tried.
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI14 INDOOR TEMP LOW");
                        // SQLnotify receives the row's EmailID, a subject and a CRLF-separated
                        // body; the F or C suffix is chosen only by options.unitsImperial and does
                        // not convert the numbers.
                        SQLnotify(item.EmailID, "Indoor Temperature",
                            "Low indoor temperature threshold exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + ", current temperature " + current.InTemp.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }

            // Same pattern as event 4 but for event 5, firing when InTemp is strictly above Limit;
            // a reading equal to Limit fires neither rule.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 5)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if (current.InTemp > item.Limit)   //Indoor temperature goes above threshold
                    {
                        item.LastNotified = DateTime.Now;
                        // LastNotifiedValue records the reading that triggered the alert; the
                        // hourly filter reads only LastNotified.
                        item.LastNotifiedValue = current.InTemp;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI15 INDOOR TEMP HIGH");
                        SQLnotify(item.EmailID, "Indoor Temperature",
                            "High indoor temperature threshold exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + ", current temperature " + current.InTemp.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }
            #endregion

            #region Outdoor Temperature Notifications
            // Events 6 and 7 repeat the indoor low/high pattern using the outdoor Temp field.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 6)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                // Example: with Limit 0.0, a Temp of -1.5 fires, but a Temp of exactly 0.0 does
                // not, because the test is strict.
                foreach (var item in configQuery)
                    if (current.Temp < item.Limit)   //Outdoor temperature goes below threshold
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.Temp;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI16 OUTDOOR TEMP LOW");
                        SQLnotify(item.EmailID, "Temperature",
                            "Low temperature threshold exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + ", current temperature " + current.Temp.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }

            // Event 7 is the upper-bound counterpart of event 6 and has its own hourly filter, so
            // both can fire for the same recipient.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 7)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if (current.Temp > item.Limit)   //Outdoor temperature goes above threshold
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.Temp;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI17 OUTDOOR TEMP HIGH");
                        SQLnotify(item.EmailID, "Temperature",
                            "High temperature threshold exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + ", current temperature " + current.Temp.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }

            // Rate rules need a reference observation, so this whole block, including the query,
            // is skipped unless the search found one.
            if (tenmins) using (VISReader vr = new VISReader(options.SQLConnectString))
                {
                    Table<NotifyEmail> tEmail = vr.NotifyEmail;
                    var configQuery =
                        from data in tEmail
                        where
                            (data.EventID == 8)
                            &&
                            (data.Enabled == true)
                            &&
                            (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                        select data;

                    // Limit is divided by 6 and compared with the absolute change since data10, so
                    // both a rise and a fall can fire. Example: Limit 3.0 gives 0.5; Temp moving
                    // from 12.0 to 11.4 changes by 0.6 and fires.
                    foreach (var item in configQuery)
                        if ((Math.Abs(current.Temp - data10.Temp) >= item.Limit / 6d))   //temperature rate of change hits or exceeds threshold
                        {
                            item.LastNotified = DateTime.Now;
                            // Unlike the other rate rules, the stored value here keeps its sign,
                            // so a fall is recorded as a negative number.
                            item.LastNotifiedValue = current.Temp - data10.Temp;
                            vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI18 OUTDOOR TEMP CHANGE");
                            // The body prints the signed change with two decimals and data10's
                            // time in long time format, so the reader sees both the direction and
                            // the start of the window.
                            SQLnotify(item.EmailID, "Temperature",
                                "Temperature Rate of Change Exceeded in the last 10 minutes" + "\r\n"
                                + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                                + ", current temperature " + current.Temp.ToString("F1") + (options.unitsImperial ? "F" : "C")
                                + " changed by " + (current.Temp - data10.Temp).ToString("F2") + (options.unitsImperial ? "F" : "C")
                                + " since " + data10.Time.ToString("T")
                                + " at " + current.Time.ToShortTimeString());
                        }
                }
            #endregion

            #region Humidity Notifications
            // Events 9 and 10 apply the low/high threshold pattern to DewPoint.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 9)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if (current.DewPoint < item.Limit)   //Outdoor dew point goes below threshold
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.DewPoint;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI19 DEW POINT LOW");
                        SQLnotify(item.EmailID, "Dew Point",
                            "Low dew point exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + ", current dew point " + current.DewPoint.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }
            // Event 10 fires when DewPoint is strictly above the row's Limit.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 10)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if (current.DewPoint > item.Limit)   //Outdoor dew point goes above threshold
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.DewPoint;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI20 DEW POINT HIGH");
                        SQLnotify(item.EmailID, "Dew Point",
                            "High dew point exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + ", current dew point " + current.DewPoint.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }
            // Event 11 applies the one-sixth-of-Limit rate test to DewPoint; the stored value is
            // the absolute change rather than the signed one.
            if (tenmins) using (VISReader vr = new VISReader(options.SQLConnectString))
                {
                    Table<NotifyEmail> tEmail = vr.NotifyEmail;
                    var configQuery =
                        from data in tEmail
                        where
                            (data.EventID == 11)
                            &&
                            (data.Enabled == true)
                            &&
                            (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                        select data;

                    // Example: Limit 1.2 gives a trigger of 0.2; a dew point change of 0.25 either
                    // way since data10 fires.
                    foreach (var item in configQuery)
                        if ((Math.Abs(current.DewPoint - data10.DewPoint) >= item.Limit / 6d))   //rate of change hits or exceeds threshold
                        {
                            item.LastNotified = DateTime.Now;
                            item.LastNotifiedValue = Math.Abs(current.DewPoint - data10.DewPoint);
                            vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI21 DEW POINT CHANGE");
                            SQLnotify(item.EmailID, "Dew Point",
                                "Dew Point Rate of Change Exceeded in the last 10 minutes" + "\r\n"
                                + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                                + ", current dew point " + current.DewPointF.ToString("F1") + (options.unitsImperial ? "F" : "C")
                                + " changed by " + (current.DewPoint - data10.DewPoint).ToString("F2") + (options.unitsImperial ? "F" : "C")
                                + " since " + data10.Time.ToString("T")
                                + " at " + current.Time.ToShortTimeString());
                        }
                }
            #endregion

            #region Apparent Notifications
            // Events 12 to 14 repeat the low, high and rate pattern for the Apparent reading.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 12)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if (current.Apparent < item.Limit)   //Apparent temperature goes below threshold
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.Apparent;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI22 APPARENT LOW");
                        SQLnotify(item.EmailID, "Apparent",
                            "Low apparent temperature exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + ", current apparent temperature " + current.Apparent.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 13)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if (current.Apparent > item.Limit)   //Apparent temperature goes above threshold
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.Apparent;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI23 APPARENT HIGH");
                        SQLnotify(item.EmailID, "Apparent",
                            "High apparent temperature exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + ", current apparent temperature " + current.Apparent.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }
            // Event 14 stores the absolute change, while the body prints the signed change with
            // two decimals.
            if (tenmins) using (VISReader vr = new VISReader(options.SQLConnectString))
                {
                    Table<NotifyEmail> tEmail = vr.NotifyEmail;
                    var configQuery =
                        from data in tEmail
                        where
                            (data.EventID == 14)
                            &&
                            (data.Enabled == true)
                            &&
                            (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                        select data;

                    // The rate test uses the same division by 6d, so it is a double comparison
                    // whatever type Apparent has.
                    foreach (var item in configQuery)
                        if ((Math.Abs(current.Apparent - data10.Apparent) >= (item.Limit / 6d)))   //rate of change hits or exceeds threshold
                        {
                            item.LastNotified = DateTime.Now;
                            item.LastNotifiedValue = Math.Abs(current.Apparent - data10.Apparent);
                            vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI24 APPARENT CHANGE");
                            SQLnotify(item.EmailID, "Apparent",
                                "Apparent temperature Rate of Change Exceeded in the last 10 minutes" + "\r\n"
                                + "Threshold: " + item.Limit.ToString("F1") + (options.unitsImperial ? "F" : "C")
                                + ", current apparent temperature " + current.Apparent.ToString("F1") + (options.unitsImperial ? "F" : "C")
                                + " changed by " + (current.Apparent - data10.Apparent).ToString("F2") + (options.unitsImperial ? "F" : "C")
                                + " since " + data10.Time.ToString("T")
                                + " at " + current.Time.ToShortTimeString());

                        }
                }
            #endregion

            #region Humidity Value Notification
            // Events 15 to 17 cover outdoor humidity. Hum is cast to float for the comparison with
            // Limit and for storage, and the body always uses a percent sign whatever the unit
            // setting.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 15)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if ((float)current.Hum < item.Limit)   //Outdoor humidity goes below threshold
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = (float)current.Hum;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI25 HUMIDITY LOW");
                        SQLnotify(item.EmailID, "Humdity",
                            "Low humidity exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F1") + "%"
                            + ", current humidity " + current.Hum.ToString("F1") + "%"
                            + " at " + current.Time.ToShortTimeString());
                    }
            }

            // Event 16 fires when the float value of Hum is strictly above Limit.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 16)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if ((float)current.Hum > item.Limit)   //Outdoor humidity goes above threshold
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = (float)current.Hum;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI26 HUMIDITY HIGH");
                        SQLnotify(item.EmailID, "Humdity",
                            "High humidity exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F1") + "%"
                            + ", current humidity " + current.Hum.ToString("F1") + "%"
                            + " at " + current.Time.ToShortTimeString());
                    }
            }
            // Event 17 is the humidity rate rule and is gated on tenmins like the other rate
            // rules.
            if (tenmins) using (VISReader vr = new VISReader(options.SQLConnectString))
                {
                    Table<NotifyEmail> tEmail = vr.NotifyEmail;
                    var configQuery =
                        from data in tEmail
                        where
                            (data.EventID == 17)
                            &&
                            (data.Enabled == true)
                            &&
                            (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                        select data;

                    // The rate test uses Hum without a cast; the division by 6d makes the
                    // comparison a double comparison.
                    foreach (var item in configQuery)
                        if ((Math.Abs(current.Hum - data10.Hum) >= (item.Limit / 6d)))   //Outdoor humidity rate of change hits or exceeds threshold
                        {
                            item.LastNotified = DateTime.Now;
                            item.LastNotifiedValue = Math.Abs(current.Hum - data10.Hum);
                            vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI27 HUMIDITY CHANGE");
                            SQLnotify(item.EmailID, "Humidity",
                                "Humidity Rate of Change Exceeded in the last 10 minutes" + "\r\n"
                                + "Threshold: " + item.Limit.ToString("F1") + "%"
                                + ", current humidity " + current.Hum.ToString("F1") + "%"
                                + " changed by " + (current.Hum - data10.Hum).ToString("F2") + "%"
                                + " since " + data10.Time.ToString("T")
                                + " at " + current.Time.ToShortTimeString());
                        }
                }
            #endregion

            #region Pressure Notifications
            // Events 18 to 20 compare Limit with Baro, while the body shows BaroinHg with three
            // decimals or BarohPa with one, depending on options.unitsImperial.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 18)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if (current.Baro < item.Limit)   //Outdoor pressure goes below threshold
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.Baro;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI28 PRESSURE LOW");
                        SQLnotify(item.EmailID, "Pressure",
                            "Low pressure exceeded" + "\r\n"
                            + "Threshold: " + (options.unitsImperial ? item.Limit.ToString("F3") + "inHg" : item.Limit.ToString("F1") + "hPa")
                            + ", current pressure " + (options.unitsImperial ? current.BaroinHg.ToString("F3") + "inHg" : current.BarohPa.ToString("F1") + "hPa")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }

            // Event 19 is the upper-bound counterpart of event 18 and uses the same unit-dependent
            // formatting.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 19)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if (current.Baro > item.Limit)   //Outdoor pressure goes above threshold
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.Baro;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI29 PRESSURE HIGH");
                        SQLnotify(item.EmailID, "Pressure",
                            "High pressure exceeded" + "\r\n"
                            + "Threshold: " + (options.unitsImperial ? item.Limit.ToString("F3") + "inHg" : item.Limit.ToString("F1") + "hPa")
                            + ", current pressure " + (options.unitsImperial ? current.BaroinHg.ToString("F3") + "inHg" : current.BarohPa.ToString("F1") + "hPa")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }
            // Event 20 measures the change with Baro; the body recomputes it from BaroinHg or
            // BarohPa differences for display.
            if (tenmins) using (VISReader vr = new VISReader(options.SQLConnectString))
                {
                    Table<NotifyEmail> tEmail = vr.NotifyEmail;
                    var configQuery =
                        from data in tEmail
                        where
                            (data.EventID == 20)
                            &&
                            (data.Enabled == true)
                            &&
                            (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                        select data;

                    // Example: Limit 1.2 gives a trigger of 0.2, so a fall or rise in Baro of 0.25
                    // over the window fires.
                    foreach (var item in configQuery)
                        if (Math.Abs(current.Baro - data10.Baro) >= item.Limit / 6d)   //pressure rate of change hits or exceeds threshold
                        {
                            item.LastNotified = DateTime.Now;
                            item.LastNotifiedValue = Math.Abs(current.Baro - data10.Baro);
                            vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI30 PRESSURE CHANGE");
                            SQLnotify(item.EmailID, "Pressure",
                                "Pressure Rate of Change Exceeded in the last 10 minutes" + "\r\n"
                                + "Threshold: "
                                + (options.unitsImperial ? item.Limit.ToString("F3") + "inHg" : item.Limit.ToString("F1") + "hPa")
                                + ", current Pressure "
                                + (options.unitsImperial ? current.BaroinHg.ToString("F3") + "inHg" : current.BarohPa.ToString("F1") + "hPa")
                                + " changed by " + (options.unitsImperial ? (current.BaroinHg - data10.BaroinHg).ToString("F3") + "inHg" : (current.BarohPa - data10.BarohPa).ToString("F1") + "hPa")
                                + " since " + data10.Time.ToString("T")
                                + " at " + current.Time.ToShortTimeString());
                        }
                }
            #endregion

            #region Weather Notifications
            // Frost needs the Fahrenheit dew point at or below 32 and the Fahrenheit temperature
            // at or below that dew point. The test uses Fahrenheit fields whatever the display
            // units. Example: DewPointF 30 with TempF 29.5 fires; TempF 31 does not. When the test
            // fails, the event 21 query is never run.
            if (((current.DewPointF <= 32d) && (current.TempF <= current.DewPointF)))
            {
                using (VISReader vr = new VISReader(options.SQLConnectString))
                {
                    Table<NotifyEmail> tEmail = vr.NotifyEmail;
                    // Daily rules compare only day-of-year numbers, so each row fires at most once
                    // per day number instead of once per hour.
                    var configQuery =
                        from data in tEmail
                        where
                            (data.EventID == 21)
                            &&
                            (data.Enabled == true)
                            &&
                            (data.LastNotified.DayOfYear != DateTime.Now.DayOfYear)
                        select data;

                    foreach (var item in configQuery)
                    {
                        item.LastNotified = DateTime.Now;
                        // Stores DewPoint, not Temp, as the value that triggered the alert.
                        item.LastNotifiedValue = current.DewPoint;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI31 FROST");
                        // Humidity is printed with its default ToString instead of a fixed format,
                        // while the other readings use one decimal.
                        SQLnotify(item.EmailID, "Frost Alert",
                            "Frost Alert" + "\r\n"
                            + "Current dew point " + current.DewPoint.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + "\r\n" + "Current temperature " + current.Temp.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + "\r\n" + "Current humidity " + current.Hum.ToString() + "%"
                            + " at " + current.Time.ToShortTimeString());
                    }
                }
            }

            // Freeze is not gated by tenmins, so with 33 or fewer observations data10 is the
            // oldest entry and that entry is what the second half of the test reads.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 22)
                        &&
                        (data.Enabled == true)
                        &&
                        (data.LastNotified.DayOfYear != DateTime.Now.DayOfYear)
                    select data;

                // Both readings must be at or below 28F, so a single cold observation is not
                // enough. Example: current 27.5F with data10 at 29F does not fire.
                foreach (var item in configQuery)
                    if ((current.TempF <= 28f) && (data10.TempF <= 28f))
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.Temp;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI32 FREEZE");
                        SQLnotify(item.EmailID, "Freeze Alert",
                            "Freeze Alert" + "\r\n"
                            + "Current temperature " + current.Temp.ToString("F1") + (options.unitsImperial ? "F" : "C")
                            + " at " + current.Time.ToShortTimeString());
                    }
            }

            // Storm detection measures a pressure fall since data10, so it only runs when the
            // ten-minute reference exists.
            if (tenmins) using (VISReader vr = new VISReader(options.SQLConnectString))
                {
                    Table<NotifyEmail> tEmail = vr.NotifyEmail;
                    var configQuery =
                        from data in tEmail
                        where
                            (data.EventID == 23)
                            &&
                            (data.Enabled == true)
                            &&
                            (data.LastNotified.DayOfYear != DateTime.Now.DayOfYear)
                        select data;

                    // Fires when the current pressure is under 29.8 inHg and has dropped at least
                    // 0.015 inHg since data10. Example: 29.82 to 29.79 is a fall of 0.03 and
                    // fires; a rise never fires, because the difference is not taken as absolute.
                    foreach (var item in configQuery)
                        if (((current.BaroinHg < 29.8d) && ((data10.BaroinHg - current.BaroinHg) >= 0.015d)))
                        {
                            item.LastNotified = DateTime.Now;
                            item.LastNotifiedValue = current.Baro;
                            vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI33 STORM");
                            // The subject and the closing sentence switch to the winter wording
                            // when TempF is below 33.
                            SQLnotify(item.EmailID, current.TempF < 33f ? "Severe Winter Storm Alert" : "Severe Storm Alert",
                                "Possible severe storm approaching at " + current.Time.ToShortTimeString() +
                                "\r\n\r\n" + "This alert is based on the pressure falling rapidly below 29.8 inHg (1009.1 hPa)" +
                                (current.TempF < 33f ? " and temperature below 33F (0.5C)" : ""));
                        }
                }

            // Event 24 compares WindSpeedMPH with Limit, while the body prints WindSpeed with a
            // label chosen by options.unitsImperial.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 24)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                foreach (var item in configQuery)
                    if (current.WindSpeedMPH > item.Limit)   //Windspeed threshold is exceeded
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.WindSpeed;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI34 WIND GUST");
                        // intdata.wpeak is multiplied by 0.6213712, the kilometre-to-mile factor,
                        // for the imperial display and printed unchanged in metric, with
                        // intdata.wpeakwhen as its time.
                        SQLnotify(item.EmailID, "Wind",
                            "Wind gust exceeded" + "\r\n"
                            + "Threshold: " + item.Limit.ToString("F2") + (options.unitsImperial ? "mph" : "kph")
                            + ", current wind speed " + current.WindSpeed.ToString("F2") + (options.unitsImperial ? "mph" : "kph") + " at " + current.Time.ToShortTimeString()
                            + "\r\n" + "Peak wind today was " + (options.unitsImperial ? (intdata.wpeak * 0.6213712).ToString("F2") + "mph" : intdata.wpeak.ToString("F2") + "kph") + " at " + intdata.wpeakwhen.ToShortTimeString());
                    }
            }

            // The wind average is only computed when a ten-minute reference exists, because the
            // loop stops by data10's time.
            if (tenmins) using (VISReader vr = new VISReader(options.SQLConnectString))
                {
                    // Counts back from the end of the list, summing WindSpeedMPH into sum10minWind
                    // and counting the added entries in j.
                    int i = Obsdata.observations.Count;
                    int j = 0;
                    double sum10minWind = 0;
                    // Each entry is added before its time is tested, so the loop stops after
                    // adding the first entry earlier than data10.Time, or after index 0. Example:
                    // if data10 is index 27 of 40, indices 39 down to 26 are added and j ends at
                    // 14.
                    do
                    {
                        i--;
                        sum10minWind = sum10minWind + Obsdata.observations[i].WindSpeedMPH;
                        j++;
                    }
                    while (i != 0 && Obsdata.observations[i].Time >= data10.Time);
                    // The do loop always runs at least once, so j is at least 1 and this division
                    // never divides by zero.
                    sum10minWind = sum10minWind / j;

                    Table<NotifyEmail> tEmail = vr.NotifyEmail;
                    var configQuery =
                        from data in tEmail
                        where
                            (data.EventID == 25)
                            &&
                            (data.Enabled == true)
                            &&
                            (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                        select data;

                    // The average is in mph; for metric display it is passed through
                    // options.Unit.MtoK, while Limit is printed as stored.
                    foreach (var item in configQuery)
                        if (sum10minWind > item.Limit)   //Windspeed threshold is exceeded
                        {
                            item.LastNotified = DateTime.Now;
                            item.LastNotifiedValue = current.WindSpeed;
                            vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI35 WIND AVG");
                            SQLnotify(item.EmailID, "Wind",
                                "Wind average exceeded" + "\r\n"
                                + "Threshold: " + item.Limit.ToString("F2") + (options.unitsImperial ? "mph" : "kph")
                                + ", current 10 minute average wind speed " + (options.unitsImperial ? sum10minWind.ToString("F2") + "mph" : options.Unit.MtoK(sum10minWind).ToString("F2") + "kph")
                                + " at " + current.Time.ToShortTimeString()
                                + "\r\n" + "Peak wind today was " + (options.unitsImperial ? (intdata.wpeak * 0.6213712).ToString("F2") + "mph" : intdata.wpeak.ToString("F2") + "kph") + " at " + intdata.wpeakwhen.ToShortTimeString());
                        }
                }

            // First-rain uses the daily filter and reads the main form's RainfallToday label text.
            // It fires only when that text is none of "None", empty or "---", and
            // options.notifiedFirstRain is false.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 26)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now.DayOfYear != data.LastNotified.DayOfYear)
                    select data;

                foreach (var item in configQuery)
                    if ((GenericHid.FrmMy.RainfallToday.Text != "None") && (GenericHid.FrmMy.RainfallToday.Text != "") && GenericHid.FrmMy.RainfallToday.Text != "---" && (options.notifiedFirstRain == false))
                    {
                        item.LastNotified = DateTime.Now;
                        // Stores the observation's day of year as the value.
                        item.LastNotifiedValue = current.Time.DayOfYear;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI36 FIRST RAIN");
                        SQLnotify(item.EmailID, "Rain", "First rain of today detected at " + current.Time.ToShortTimeString());
                    }
            }

            // Event 27 checks the daily rain history, using each due row's Limit as a count of
            // days.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 27)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now.DayOfYear != data.LastNotified.DayOfYear)
                    select data;

                foreach (var item in configQuery)
                {
                    // Running total of RainTotal over the window; it is compared with exactly zero
                    // afterwards.
                    float ten = 0.0f;
                    // A second VISReader is opened for the DailyData read, so the outer context
                    // that tracks the NotifyEmail row stays separate.
                    using (VISReader ir = new VISReader(options.SQLConnectString))
                    {
                        // Every new { sd, ed } here has the same property names and types in the
                        // same order, so they share one anonymous type and can be reassigned to
                        // notblank.
                        var notblank = new { sd = new DateTime(), ed = new DateTime() };

                        // Yesterday; both ends start at yesterday's date at midnight, so today's
                        // daily row is never in the range.
                        var x = DateTime.Now.AddDays(-1);

                        notblank = new
                        {
                            sd = new DateTime(x.Year, x.Month, x.Day),
                            ed = new DateTime(x.Year, x.Month, x.Day),
                        };

                        // Moves the start back Limit minus 1 days from yesterday, giving Limit
                        // whole days inclusive. Example: Limit 7 on the 10th gives a range from
                        // the 3rd to the 9th.
                        notblank = new
                        {
                            sd = notblank.ed.AddDays((1 - item.Limit)),
                            ed = notblank.ed
                        };


                        Table<DailyData> iDaily = ir.DailyData;
                        // Both ends are inclusive, so rows dated at sd or at ed midnight are both
                        // summed.
                        var DailyQuery =
                            from data in iDaily
                            where
                                (data.Date >= notblank.sd)
                                &&
                                (data.Date <= notblank.ed)
                            select data;

                        foreach (var each in DailyQuery)
                            ten = ten + each.RainTotal;

                    }
                    // Fires only when the sum is exactly zero; a range with no DailyData rows also
                    // sums to zero and fires.
                    if (ten == 0.0f)
                    {
                        item.LastNotified = DateTime.Now;
                        item.LastNotifiedValue = current.Time.DayOfYear;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI37 NO RAIN N DAYS");
                        // Limit is printed with its default ToString, so the day count appears as
                        // stored.
                        SQLnotify(item.EmailID,
                            "Rain",
                             "No rain has fallen in the last "
                            + item.Limit.ToString() + " days at " + current.Time.ToShortTimeString()
                                );
                    }
                }
            }

            // Event 28 fires on today's accumulated rain and is limited to once per hour by the
            // query.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 28)
                        &&
                        (data.Enabled == true)
                        &&
                        (DateTime.Now - data.LastNotified > new TimeSpan(1, 0, 0))
                    select data;

                // Today's rain is intdata.rainlast minus the form's RainStartToday, divided by
                // 100. Example: 250 and 200 give 0.5. It is computed once and shared by every row.
                float x = (intdata.rainlast - GenericHid.FrmMy.RainStartToday) / 100f;
                // On top of the hourly filter, a row fires again on the same day only if the total
                // has grown past the last value it reported, so a steady total sends only once per
                // day.
                foreach (var item in configQuery)
                    if (x > item.Limit)   //Rainfall today exceeds threshold
                        if ((item.LastNotified.DayOfYear != DateTime.Now.DayOfYear) || (x > item.LastNotifiedValue))
                        {
                            item.LastNotified = DateTime.Now;
                            // Storing x is what the growth check compares against on the next
                            // call.
                            item.LastNotifiedValue = x;
                            vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI38 TOTAL RAIN");
                            // The metric display passes x through options.Unit.ItoM, while Limit
                            // is printed unconverted.
                            SQLnotify(item.EmailID, "Rain",
                                "Rainfall today total exceeded" + "\r\n"
                                + "Threshold: " + item.Limit.ToString("F2") + (options.unitsImperial ? "in" : "mm")
                                + ", " + (options.unitsImperial ? x.ToString("F2") + "in" : options.Unit.ItoM(x).ToString("F2") + "mm")
                                + " has fallen today at " + current.Time.ToShortTimeString());
                        }
            }

            // Ten-minute rain sums each observation's Rain divided by 100 over the same window as
            // the wind average.
            if (tenmins) using (VISReader vr = new VISReader(options.SQLConnectString))
                {
                    float ten = 0.0f;
                    int i = 0;
                    int j = Obsdata.observations.Count;
                    // As in the wind loop, each entry is added before its time is tested against
                    // data10.Time, so the first entry earlier than data10 is included and the
                    // newest entry is always added.
                    do
                    {
                        j--;
                        ten = ten + (Obsdata.observations[j].Rain / 100f);
                        i++;
                    }
                    while (j != 0 && data10.Time <= Obsdata.observations[j].Time);

                    Table<NotifyEmail> tEmail = vr.NotifyEmail;
                    // This rule's repeat filter is ten minutes instead of one hour.
                    var configQuery =
                        from data in tEmail
                        where
                            (data.EventID == 29)
                            &&
                            (data.Enabled == true)
                            &&
                            (DateTime.Now - data.LastNotified > new TimeSpan(0, 10, 0))
                        select data;

                    foreach (var item in configQuery)
                        if (((ten)) > item.Limit)   //Rainfall in the last 10 minutes exceeds threshold
                        {
                            item.LastNotified = DateTime.Now;
                            item.LastNotifiedValue = ten;
                            vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI39 10M RAIN");
                            SQLnotify(item.EmailID, "Rain",
                                "10 minute rainfall rate exceeded" + "\r\n"
                                + "Threshold: " + item.Limit.ToString("F2") + (options.unitsImperial ? "in" : "mm")
                                + ", " + (options.unitsImperial ? ten.ToString("F2") + "in" : options.Unit.ItoM(ten).ToString("F2") + "mm")
                                + " has fallen in the last 10 minutes at " + current.Time.ToShortTimeString());
                        }
                }

            // Scheduled report: a row is due when the current hour and minute equal those stored
            // in LastNotified and it has not fired on this day number. A call must land within
            // that minute for the report to go out.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 30) && (data.Enabled == true)
                        && (DateTime.Now.Hour == data.LastNotified.Hour) && (DateTime.Now.Minute == data.LastNotified.Minute)
                        && (DateTime.Now.DayOfYear != data.LastNotified.DayOfYear)
                    select data;

                foreach (var item in configQuery)
                {
                    // Rewriting LastNotified with the current time keeps the same hour and minute,
                    // so the schedule carries over to the next day; the value stores the day of
                    // year.
                    item.LastNotifiedValue = DateTime.Now.DayOfYear;
                    item.LastNotified = DateTime.Now;
                    vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI40 WEATHER REPORT");
                    // BuildCurrentWeatherReport supplies the whole body of the message.
                    SQLnotify(item.EmailID, "Current Weather Report", BuildCurrentWeatherReport());
                }
            }

            // The daily summary uses the same clock-match schedule, and its subject names
            // yesterday's date in long date format.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 31)
                        && (data.Enabled == true)
                        && (DateTime.Now.Hour == data.LastNotified.Hour)
                        && (DateTime.Now.Minute == data.LastNotified.Minute)
                        && (data.LastNotified.DayOfYear != DateTime.Now.DayOfYear)
                    select data;

                foreach (var item in configQuery)
                {
                    // Only LastNotified is updated here; LastNotifiedValue keeps whatever it held.
                    item.LastNotified = DateTime.Now;
                    vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI41 DAILY SUMMARY");
                    SQLnotify(item.EmailID, "Daily Weather Summary for " + DateTime.Now.AddDays(-1).ToString("D"), BuildDailyWeatherSummary());
                }
            }


            // The weekly summary adds a Sunday test, since DayOfWeek.Sunday has the value 0.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 32) && (data.Enabled == true)
                        && (DateTime.Now.Hour == data.LastNotified.Hour)
                        && (DateTime.Now.Minute == data.LastNotified.Minute)
                        && ((int)DateTime.Now.DayOfWeek == 0)
                        && (DateTime.Now.DayOfYear != data.LastNotified.DayOfYear)
                    select data;

                foreach (var item in configQuery)
                {
                    item.LastNotified = DateTime.Now;
                    vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI42 WEEKLY SUMMARY");
                    // The subject spans from seven days ago through yesterday, both in long date
                    // format.
                    SQLnotify(item.EmailID,
                        "Weekly Weather Summary: "
                        + DateTime.Now.AddDays(-7).ToString("D") +
                        " through " + DateTime.Now.AddDays(-1).ToString("D"), BuildWeeklyWeatherSummary());
                }
            }

            // The monthly summary also requires the first day of the month; the subject names the
            // previous month using the "y" year-month format.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 33) && (data.Enabled == true)
                        && (DateTime.Now.Hour == data.LastNotified.Hour)
                        && (DateTime.Now.Minute == data.LastNotified.Minute)
                        && (DateTime.Now.Day == 1)
                        && (DateTime.Now.DayOfYear != data.LastNotified.DayOfYear)
                    select data;

                foreach (var item in configQuery)
                {
                    item.LastNotified = DateTime.Now;
                    vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI43 MONTHLY SUMMARY");
                    SQLnotify(item.EmailID, "Monthly Weather Summary for " + DateTime.Now.AddMonths(-1).ToString("y"), BuildMonthlyWeatherSummary());
                }
            }

            // Forecast rows are copied out so that the zone lookups and sends run after the
            // NotifyEmail context has been disposed.
            List<global::GenericHid.NotifyEmail> configQueryFC = new List<NotifyEmail>();
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                // Event 36 uses the clock-match schedule like the reports above.
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 36) && (data.Enabled == true)
                        && (DateTime.Now.Hour == data.LastNotified.Hour)
                        && (DateTime.Now.Minute == data.LastNotified.Minute)
                        && (DateTime.Now.DayOfYear != data.LastNotified.DayOfYear)
                    select data;

                foreach (var item in configQuery)
                {
                    // The row is added before its timestamp changes; the list holds the same
                    // entity object, so the later loop still sees the updated row.
                    configQueryFC.Add(item);
                    item.LastNotified = DateTime.Now;
                    vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI44 FORECAST " + item.Limit + " " + configQueryFC.Count);
                }
            }

            if (configQueryFC.Count > 0)
                foreach (var item in configQueryFC)
                {
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI44 FORECAST " + item.Limit);

                    // Limit holds the zone ID that is looked up in NWSzones.
                    NWSzones selectedCounty;
                    using (VISReader zr = new VISReader(options.SQLConnectString))
                    {

                        Table<NWSzones> iNWS = zr.NWSzones;
                        var NWSquery =
                            from d in iNWS
                            where d.ZID == item.Limit
                            select d;

                        // First throws InvalidOperationException when no zone matches, which ends
                        // the method before the rules after this point run.
                        selectedCounty = NWSquery.First<NWSzones>();
                    }
                    // The body comes from NWSfcst.GetFcst with the zone's latitude and longitude,
                    // and the subject shows its county and state.
                    SQLnotify(item.EmailID, "Weather Forecast for " + selectedCounty.ZoneCounty + ", " + selectedCounty.ZoneState, NWSfcst.GetFcst(selectedCounty.ZoneLat, selectedCounty.ZoneLon));
                }

            // The battery rule is queried only while options.batteryok is false.
            if (options.batteryok == false)
            {
                using (VISReader vr = new VISReader(options.SQLConnectString))
                {
                    Table<NotifyEmail> tEmail = vr.NotifyEmail;
                    // It also follows the clock-match schedule, so a low battery is reported at
                    // most once per day number at the stored time.
                    var configQuery =
                        from data in tEmail
                        where
                            (data.EventID == 37)
                            &&
                            (data.Enabled == true)
                            && (DateTime.Now.Hour == data.LastNotified.Hour)
                            && (DateTime.Now.Minute == data.LastNotified.Minute)
                            && ((int)DateTime.Now.DayOfYear != data.LastNotified.DayOfYear)
                        select data;

                    foreach (var item in configQuery)
                    {
                        item.LastNotified = DateTime.Now;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI45 SENSOR BATTERY");
                        SQLnotify(item.EmailID, "5-in-1 Sensor Batteries Low", "The 5-in-1 sensor is reporting that its batteries need to be replaced.");
                    }
                }
            }


            // The yearly summary is gated by the year kept in LastNotifiedValue instead of the day
            // number, in addition to the hour and minute match.
            using (VISReader vr = new VISReader(options.SQLConnectString))
            {
                Table<NotifyEmail> tEmail = vr.NotifyEmail;
                var configQuery =
                    from data in tEmail
                    where
                        (data.EventID == 38)
                        &&
                        (data.Enabled == true)
                        && (DateTime.Now.Hour == data.LastNotified.Hour)
                        && (DateTime.Now.Minute == data.LastNotified.Minute)
                        && (data.LastNotifiedValue != DateTime.Now.Year)
                    select data;

                // A stored value of 0 is first replaced with 2014 and nothing is sent. When that
                // value differs from the current year, a later matching call takes the else branch
                // and sends the summary.
                foreach (var item in configQuery)
                    if (item.LastNotifiedValue == 0)
                    {
                        item.LastNotifiedValue = 2014;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                    }
                    else
                    {
                        item.LastNotified = DateTime.Now;
                        // Storing the current year blocks another yearly send until the year
                        // changes.
                        item.LastNotifiedValue = DateTime.Now.Year;
                        vr.SubmitChanges(ConflictMode.ContinueOnConflict);
                        if (options.debug) Logging.logIt(DateTime.Now.ToString() + " QI48 YEARLY SUMMARY");
                        // The subject names the previous year.
                        SQLnotify(item.EmailID, "Yearly Weather Summary for " + DateTime.Now.AddYears(-1).Year.ToString(), BuildYearlyWeatherSummary());
                    }
            }
            #endregion
        }
    }
}
