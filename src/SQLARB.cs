/*
 * Checks weather observations against the event triggers stored in the database and runs each
 * trigger's configured program when its condition starts or clears. SQLExecARB takes the newest
 * observation and one from about ten minutes earlier, then tests every trigger with an EventID
 * from 4 to 29 against them. For each trigger it computes a start flag and a stop flag. It then
 * calls SQLresetARB before SQLsetARB, and each of these reloads the row in its own context and
 * acts only on an enabled trigger in the matching state. The stored IsTriggered flag acts as a
 * latch, so a trigger runs its command once per cycle until a stop condition re-arms it.
 */
using System;
using System.Linq;
using System.Diagnostics;
using static GenericHid.GenericHid;

namespace GenericHid
{
    public static class SQLARB
    {
        /// <summary>
        /// Obsdata.observations must hold at least one entry, because the newest one is read at
        /// index Count - 1 before any check.
        /// </summary>
        public static void SQLExecARB()
        {
            int i = Obsdata.observations.Count;
            Obs historyData= Obsdata.observations[i - 1];
            bool doubleEvent = false;
            DateTime lastTenMinutes = DateTime.Now.AddMinutes(-10);

            // With more than 33 observations, the scan walks back from the newest entry until it
            // reaches one stamped at or before ten minutes ago, or index 0. Only then are the
            // change, ten-minute wind and ten-minute rain events evaluated (doubleEvent). With 33
            // or fewer, the comparison point is the oldest observation.
            if (Obsdata.observations.Count > 33)
            {
                // The index is decremented before it is tested, so the first entry examined is
                // Count - 1, not Count.
                do
                {
                    i--;
                } while ((i != 0) && (lastTenMinutes < Obsdata.observations[i].Time));
                doubleEvent = true;
            }
            else
            {
                i = 0;
            }
            
               // When doubleEvent is false, this is entry 0. Frost, ice and baro-spike events
               // still compare against it.
               Obs historyTenData=Obsdata.observations[i];
            using (VISReader vis = new VISReader(options.SQLConnectString))
            {
                // The query is enumerated while this context stays open. SQLsetARB and SQLresetARB
                // each open a separate context, so this loop's trigger objects do not see their
                // updates.
                foreach (EventTriggers trigger in vis.EventTriggers.Where(data => data.EventID > 3 && data.EventID < 30))
                {
                    bool start = false;
                    bool stop = false;

                    switch (trigger.EventID)
                    {
                        // A threshold pair with TriggerValue below UntriggerValue leaves a band
                        // where neither flag is set and the current state holds. A reading between
                        // the two values changes nothing.
                        case 4:     // Inside Temp below threshold
                            if (historyData.InTemp < trigger.TriggerValue) start = true;
                            if (historyData.InTemp > trigger.UntriggerValue) stop = true;
                            break;
                        case 5:     // Inside Temp above threshold
                            if (historyData.InTemp > trigger.TriggerValue) start = true;
                            if (historyData.InTemp < trigger.UntriggerValue) stop = true;
                            break;
                        case 6:     // Outside Temp below threshold
                            if (historyData.Temp < trigger.TriggerValue) start = true;
                            if (historyData.Temp > trigger.UntriggerValue) stop = true;
                            break;
                        case 7:     // Outside Temp above threshold
                            if (historyData.Temp > trigger.TriggerValue) start = true;
                            if (historyData.Temp < trigger.UntriggerValue) stop = true;
                            break;
                        // TriggerValue is divided by 6 to get the ten-minute share of an hourly
                        // change. For example, 6 degrees becomes 1, so a swing of 1.5 between the
                        // two observations starts the event. Both branches require more than an
                        // hour since LastTriggered, so within that hour neither flag is set.
                        case 8:     // Outside Temp changes in
                            if (doubleEvent)
                            {
                                if ((Math.Abs(historyData.Temp - historyTenData.Temp) > (trigger.TriggerValue / 6)) && DateTime.Now - trigger.LastTriggered >
                                    new TimeSpan(1, 0, 0))
                                {
                                    start = true;
                                }
                                else if (DateTime.Now - trigger.LastTriggered > new TimeSpan(1, 0, 0)) stop = true;
                            }
                            break;
                        case 9:     // Dewpoint below threshold
                            if (historyData.DewPoint < trigger.TriggerValue) start = true;
                            if (historyData.DewPoint > trigger.UntriggerValue) stop = true;
                            break;
                        case 10:    // Dewpoint above threshold
                            if (historyData.DewPoint > trigger.TriggerValue) start = true;
                            if (historyData.DewPoint < trigger.UntriggerValue) stop = true;
                            break;
                        case 11:    // Dewpoint changes in
                            if (doubleEvent)
                            {
                                if ((Math.Abs(historyData.DewPoint - historyTenData.DewPoint) > (trigger.TriggerValue / 6)) && DateTime.Now - trigger.LastTriggered >
                                    new TimeSpan(1, 0, 0))
                                {
                                    start = true;
                                }
                                else if (DateTime.Now - trigger.LastTriggered > new TimeSpan(1, 0, 0)) stop = true;
                            }
                            break;
                        case 12:    // Heat Index below threshold
                            if (historyData.Apparent < trigger.TriggerValue) start = true;
                            if (historyData.Apparent > trigger.UntriggerValue) stop = true;
                            break;
                        case 13:    // Heat Index above threshold
                            if (historyData.Apparent > trigger.TriggerValue) start = true;
                            if (historyData.Apparent < trigger.UntriggerValue) stop = true;
                            break;
                        case 14:    // Heat Index changes in
                            if (doubleEvent)
                            {
                                if ((Math.Abs(historyData.Apparent - historyTenData.Apparent) > (trigger.TriggerValue / 6)) && DateTime.Now - trigger.LastTriggered >
                                    new TimeSpan(1, 0, 0))
                                {
                                    start = true;
                                }
                                else if (DateTime.Now - trigger.LastTriggered > new TimeSpan(1, 0, 0)) stop = true;
                            }
                            break;
                        case 15:    // Humidity below threshold
                            if (historyData.Hum < trigger.TriggerValue) start = true;
                            if (historyData.Hum > trigger.UntriggerValue) stop = true;
                            break;
                        case 16:    // Humidity above threshold
                            if (historyData.Hum > trigger.TriggerValue) start = true;
                            if (historyData.Hum < trigger.UntriggerValue) stop = true;
                            break;
                        case 17:    // Humidity change in hour
                            if (doubleEvent)
                            {
                                if ((Math.Abs(historyData.Hum - historyTenData.Hum) > (trigger.TriggerValue / 6)) && DateTime.Now - trigger.LastTriggered >
                                    new TimeSpan(1, 0, 0))
                                {
                                    start = true;
                                }
                                else if (DateTime.Now - trigger.LastTriggered > new TimeSpan(1, 0, 0)) stop = true;
                            }
                            break;
                        case 18:    // Baro pressure below threshold
                            if (historyData.Baro < trigger.TriggerValue) start = true;
                            if (historyData.Baro > trigger.UntriggerValue) stop = true;
                            break;
                        case 19:    // Baro above threshold
                            if (historyData.Baro > trigger.TriggerValue) start = true;
                            if (historyData.Baro < trigger.UntriggerValue) stop = true;
                            break;
                        case 20:    // Baro changes in
                            if (doubleEvent)
                            {
                                if ((Math.Abs(historyData.Baro - historyTenData.Baro) > (trigger.TriggerValue / 6)) && DateTime.Now - trigger.LastTriggered >
                                    new TimeSpan(1, 0, 0))
                                {
                                    start = true;
                                }
                                else if (DateTime.Now - trigger.LastTriggered > new TimeSpan(1, 0, 0)) stop = true;
                            }
                            break;
                        // Stop is set whenever LastTriggered falls on a different day of the year,
                        // re-arming the event once per day. Only DayOfYear is compared, so the
                        // same date in another year counts as the same day. If both flags are set,
                        // the reset runs first and the set follows.
                        case 21:    // Frost!
                            if (trigger.LastTriggered.DayOfYear != DateTime.Now.DayOfYear)
                            {
                                stop = true;
                            }
                            if (historyData.DewPointF <= 32 && historyData.TempF <= historyData.DewPointF)
                            {
                                start = true;
                            }
                            break;
                        case 22:    // Ice!
                            if (trigger.LastTriggered.DayOfYear != DateTime.Now.DayOfYear)
                            {
                                stop = true;
                            }
                            // Both the newest and the ten-minute-old temperatures must be at or
                            // below 28 °F.
                            if (historyData.TempF <= 28 && historyTenData.TempF <= 28)
                            {
                                start = true;
                            }
                            break;
                        case 23:    // Baro Spike
                            // Starts when pressure is at or below 29.8 inHg and has fallen at
                            // least 0.015 inHg since the ten-minute-old reading. It stops only
                            // above 29.85, so values from 29.8 to 29.85 leave the state unchanged.
                            if (historyData.BaroinHg <= 29.8 && (historyTenData.BaroinHg - historyData.BaroinHg) >= .015)
                            {
                                start = true;
                            }
                            else if (historyData.BaroinHg > 29.85) stop = true;
                            break;
                        case 24:    // Wind Speed above threshold
                            // Unlike the other threshold events, any reading at or below
                            // TriggerValue sets stop immediately, with no separate untrigger
                            // value.
                            if (historyData.WindSpeed > trigger.TriggerValue)
                            {
                                start = true;
                            }
                            else stop = true;
                            break;
                        case 25:    // Wind Speed > threshold in ten minutes
                            if (doubleEvent)
                            {
                                int count = 0;
                                double totalData = 0;
                                int a = Obsdata.observations.Count;
                                // The loop adds an entry before testing its time. As a result, the
                                // entry that ends the loop, the first one older than
                                // historyTenData, is also included in the average. count is at
                                // least 1, so the division never divides by zero.
                                do
                                {
                                    a--;
                                    totalData += (double)(Obsdata.observations[a].WindSpeed);
                                    count++;
                                } while ((a != 0) && (Obsdata.observations[a].Time >= historyTenData.Time));
                                totalData /= count;
                                if (totalData > trigger.TriggerValue)
                                {
                                    start = true;
                                }
                                else stop = true;
                            }
                            break;
                        case 26:    // Day Dry/Rain
                            if (trigger.LastTriggered.DayOfYear != DateTime.Now.DayOfYear)
                            {
                                stop = true;
                            }
                            if (historyData.Rain > 0 && trigger.LastTriggered.DayOfYear != DateTime.Now.DayOfYear)
                            {
                                start = true;
                            }
                            break;
                        case 27:    // Daily Rain < threshold
                            // This event is stopped only by the daily rollover, never by rain.
                            if (trigger.LastTriggered.DayOfYear != DateTime.Now.DayOfYear)
                            {
                                stop = true;
                            }
                            float TotalRain = 0;
                            using (VISReader SQLVIS = new VISReader(options.SQLConnectString))
                            {
                                // The window is built from yesterday's midnight. For example, with
                                // TriggerValue 3, endDate is yesterday at 00:00 and startDate is
                                // two days before that, covering three DailyData rows. Today's
                                // partial rain is not counted. With no rows in range the total
                                // stays 0, which also starts the event.
                                DateTime startDate = DateTime.Now.AddDays(-1);
                                DateTime endDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
                                startDate = endDate.AddDays(1 - trigger.TriggerValue);
                                foreach (DailyData dd in SQLVIS.DailyData.Where(data => data.Date >= startDate && data.Date <= endDate))
                                {
                                    TotalRain += dd.RainTotal;
                                }
                            }
                            if (TotalRain == 0) start = true;
                            break;
                        case 28:    // Hourly Rain > threshold -- compute on last rain value
                            // The raw counter is in hundredths. A negative difference is treated
                            // as a counter wrap, and 163.84 (16384 counts) is added. For example,
                            // rainlast 10 against a start of 16374 gives -163.64 + 163.84 = 0.20.
                            float hrain = ((float)intdata.rainlast - GenericHid.FrmMy.RainStartToday) / 100.0f;
                            if (hrain < 0)
                            {
                                // hrain is the rain since RainStartToday, not a strict rolling
                                // hour, despite the event name.
                                hrain += 163.84f;
                            }
                            if (hrain > trigger.TriggerValue)
                            {
                                start = true;
                            }
                            else stop = true;
                            break;
                        case 29:    // Ten-Minutes Rain > threshold
                            if (doubleEvent)
                            {
                                // Sums per-observation Rain in hundredths over the same window as
                                // the ten-minute wind average, including the one older entry that
                                // ends the loop. The counter a is incremented but never read.
                                float tenRain = 0;
                                int a = 0;
                                int b = Obsdata.observations.Count;
                                do
                                {
                                    b--;
                                    tenRain += (float)(Obsdata.observations[b].Rain) / 100.0f;
                                    a++;
                                } while ((b != 0) && (historyTenData.Time <= Obsdata.observations[b].Time));
                                if (tenRain > trigger.TriggerValue)
                                {
                                    start = true;
                                }
                                else stop = true;
                            }
                            break;
                    }
                    // Reset runs before set, so a pass that raises both flags leaves the trigger
                    // set, with a new LastTriggered. This order is what lets the daily events fire
                    // again on a new day in the same pass.
                    if (stop) SQLresetARB(trigger.EventID);
                    if(start) SQLsetARB(trigger.EventID);
                }
            }
        }

        /// <summary>
        /// Reloads the trigger by EventID and acts only if it is enabled and not already triggered,
        /// so repeated start flags run the command once. The state is saved before the program is
        /// launched, so a failed launch still leaves the trigger latched until a reset. Any
        /// exception is swallowed by the outer catch, including the one First throws when no row
        /// matches or a change conflict reported by SubmitChanges.
        /// </summary>
        public static void SQLsetARB(int eventID)
        {
            try
            {
                using (VISReader vis = new VISReader(options.SQLConnectString))
                {
                    EventTriggers trigger = vis.EventTriggers.Where(d => d.EventID == eventID).First();
                    if (trigger.Enabled && trigger.IsTriggered == false)
                    {
                        // IsTriggered is only set for IDs above 2. For lower IDs only
                        // LastTriggered is updated, so the latch never closes for them.
                        if (eventID > 2)
                        {
                            trigger.IsTriggered = true;
                        }
                        trigger.LastTriggered = DateTime.Now;
                        vis.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                        if (trigger.Notify && options.sqlemEnabled)
                        {
                            using (VISReader SQLVIS = new VISReader(options.SQLConnectString))
                            {
                                // The notice goes to every address registered under event 34, not
                                // under this trigger's own EventID.
                                foreach (NotifyEmail ne in SQLVIS.NotifyEmail.Where(data => data.EventID == 34))
                                {
                                    Notification.SQLnotify(ne.EmailID, "VIS Reader Arbitrary Program Execution Notification", "Executing program " + trigger.TriggerCommand +
                                    "\r\nwith arguments: " + trigger.TriggerArguments + "\r\non event: " + trigger.Event.EventFriendlyName
                                    );
                                }
                            }
                        }
                        try
                        {
                            // The command and arguments come straight from the trigger row. Launch
                            // failures are caught here, so the saved trigger state is not rolled
                            // back.
                            System.Diagnostics.Process.Start(trigger.TriggerCommand, trigger.TriggerArguments);
                            FrmMy.MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " AP Trigger Execute " + trigger.TriggerCommand + "\r\n");
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " DEBUG SQLARBT: " + eventID.ToString() + " " +
                                trigger.TriggerCommand + " " + trigger.TriggerArguments);
                        }
                        catch (Exception eze)
                        {
                            FrmMy.MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " AP Execute failed for " + trigger.TriggerCommand + "\r\n");
                            Logging.exceptionLog("SQLARBT " + eventID.ToString(), eze);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors SQLsetARB. It acts only on an enabled trigger that is currently triggered,
        /// clears the latch and records LastUntriggered, and then runs the untrigger program if one
        /// is configured. Exceptions are swallowed the same way.
        /// </summary>
        public static void SQLresetARB(int eventID)
        {
            try
            {
                using (VISReader vis = new VISReader(options.SQLConnectString))
                {
                    EventTriggers trigger = vis.EventTriggers.Where(d => d.EventID == eventID).First();
                    if (trigger.Enabled && trigger.IsTriggered == true)
                    {
                        trigger.IsTriggered = false;
                        trigger.LastUntriggered = DateTime.Now;
                        vis.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                        // An empty UntriggerCommand means the reset only clears the latch and logs
                        // the event name. No notification is sent and no program is started.
                        if (trigger.UntriggerCommand != "")
                        {
                            if (trigger.Notify && options.sqlemEnabled)
                            {
                                using (VISReader SQLVIS = new VISReader(options.SQLConnectString))
                                {
                                    foreach (NotifyEmail ne in SQLVIS.NotifyEmail.Where(data => data.EventID == 34))
                                    {
                                        Notification.SQLnotify(ne.EmailID, "VIS Reader Arbitrary Program Execution Notification", "Executing program " + trigger.UntriggerCommand +
                                        "\r\nwith arguments: " + trigger.UntriggerArguments + "\r\non event: " + trigger.Event.EventFriendlyName
                                        );
                                    }
                                }
                            }
                            try
                            {
                                // The latch is already saved as cleared before this launch, so a
                                // failure here still leaves the trigger re-armed.
                                System.Diagnostics.Process.Start(trigger.UntriggerCommand, trigger.UntriggerArguments);
                                FrmMy.MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " AP Untrigger Execute " + trigger.UntriggerCommand + "\r\n");
                                if (options.debug) Logging.logIt(DateTime.Now.ToString() + " DEBUG SQLARBU: " + eventID.ToString() + " " +
                                trigger.UntriggerCommand + " " + trigger.UntriggerArguments);
                            }
                            catch (Exception eze)
                            {
                                FrmMy.MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " AP Execute failed for " + trigger.UntriggerCommand + "\r\n");
                                Logging.exceptionLog("SQLARBU " + eventID.ToString(), eze);
                            }
                        }
                        else
                        {
                            FrmMy.MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " AP Reset on event " + trigger.Event.EventFriendlyName + "\r\n");
                            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " DEBUG SQLARB: RESET " + eventID.ToString());
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
