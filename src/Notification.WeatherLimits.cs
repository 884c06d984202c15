/*
 * Checks one weather observation against the alarm limits held in options. For each limit that is
 * crossed it may request a numbered sound, post a notice through FrmMy.notify and write a debug
 * log line. NotifyOnWeather first picks a reference observation from Obsdata.observations that is
 * about ten minutes old. The rate-of-change, freeze, storm, wind-average and ten-minute-rain
 * checks compare against that reference. Each check keeps its own notified flag, last-notice time
 * or last-notified value in options, and these persist across calls and decide whether the next
 * call repeats a notice. Sounds are driven only when sql18sEnabled is set, and most are passed to
 * Sound.ResetSound once the reading moves clear of its limit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GenericHid
{
    public static partial class Notification
    {
        /// <summary>
        /// Takes the reading to check as curobs and returns nothing. Every outcome is a side effect
        /// on the options fields, the sound player, the form's notice, the log and, for first rain,
        /// the registry.
        /// </summary>
        public static void NotifyOnWeather(Obs curobs)
        {

            // One hour. A threshold notice whose flag is clear still waits until this much time
            // has passed since its last notice. The wind and rain-total notices repeat after this
            // span even without a higher reading.
            TimeSpan timeout = new TimeSpan(1, 0, 0);
            // Starts one past the last position because the do-while below decrements before its
            // first read.
            int index = Obsdata.observations.Count;
            // Set only when a reference observation about ten minutes old was searched for. While
            // it is false, every rate, storm, wind-average and ten-minute-rain block is skipped.
            bool gottime = false;
            Obs tempObs;
            // The cut-off is ten minutes before the wall clock at the time of the call, not ten
            // minutes before curobs.Time.
            DateTime dtcomp = DateTime.Now.AddMinutes(-10);

            DateTime today;

            // The search runs only when more than 33 observations are stored. With 33 or fewer,
            // the first stored observation becomes tempObs and gottime stays false.
            if (Obsdata.observations.Count > 33)
            {
                // Walks back from the newest entry and stops at the first one whose Time is at or
                // before the cut-off, or at position 0. Example: 40 entries one minute apart, with
                // the newest stamped at the call time. Positions 39 to 30 are newer than the
                // cut-off, so the loop ends at 29, exactly ten minutes old.
                do
                {
                    index--;
                }
                while (index != 0 && dtcomp < Obsdata.observations[index].Time);
                gottime = true;
            }
            else
            {
                index = 0;
            }
            // tempObs is the reference reading. The freeze check and the humidity and pressure
            // sound resets read it even when gottime is false, and then it is the oldest stored
            // entry.
            tempObs = Obsdata.observations[index];

            // The test is in Fahrenheit against a limit stored in Fahrenheit. The message shows
            // InTemp with an F or C suffix and converts the limit with FtoC when unitsImperial is
            // false. Sound 4 is reset only once the reading is back above the limit by more than
            // 2F: with a 60F limit, 62.5F resets it and 61F does not.
            if (curobs.InTempF < options.notifyInTempLTV)
            {
                // Requested on every call while the reading is below the limit, whether or not the
                // text notice is enabled.
                if (options.sql18sEnabled) Sound.Play(4);
                // Within this method the flag is cleared only in this else branch, that is, while
                // the reading is still below the limit and this notice kind is switched off.
                if (options.notifyInTempLT)
                {
                    // Both guards must pass: a clear flag and more than an hour since
                    // notifiedInTempLTLast. Clearing the flag alone therefore does not bring an
                    // immediate repeat.
                    if (!options.notifiedInTempLT && (DateTime.Now - options.notifiedInTempLTLast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Indoor Temperature", "Low indoor temperature threshold exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyInTempLTV.ToString("F1") + "F" : options.Unit.FtoC(options.notifyInTempLTV).ToString("F1") + "C") + ", current temperature " + (curobs.InTemp).ToString("F1") + (options.unitsImperial ? "F" : "C") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug==true) Logging.logIt(DateTime.Now.ToString() + " NI04 LOW INDOOR TEMP");
                        // The flag and the timestamp are set together, which arms both guards
                        // checked above.
                        options.notifiedInTempLT = true;
                        options.notifiedInTempLTLast = DateTime.Now;
                    }
                }
                else options.notifiedInTempLT = false;
            }
            else if (options.sql18sEnabled && (curobs.InTempF - options.notifyInTempLTV) > 2.0) Sound.ResetSound(4);

            // Mirrors the low check. Sound 5 resets only once the reading is more than 2F below
            // the limit: under an 80F limit, 76F resets it and 79F does not.
            if (curobs.InTempF > options.notifyInTempGTV)
            {
                if (options.sql18sEnabled) Sound.Play(5);
                if (options.notifyInTempGT)
                {
                    if (!options.notifiedInTempGT && (DateTime.Now - options.notifiedInTempGTLast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Indoor Temperature", "High indoor temperature threshold exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyInTempGTV.ToString("F1") + "F" : options.Unit.FtoC(options.notifyInTempGTV).ToString("F1") + "C") + ", current temperature " + (curobs.InTemp).ToString("F1") + (options.unitsImperial ? "F" : "C") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI05 HIGH INDOOR TEMP");
                        options.notifiedInTempGT = true;
                        options.notifiedInTempGTLast = DateTime.Now;
                    }
                }
                else options.notifiedInTempGT = false;
            }
            else if (options.sql18sEnabled && (options.notifyInTempGTV - curobs.InTempF) > 2.0) Sound.ResetSound(5);

            // The outdoor low and high checks repeat the indoor pattern on TempF, with sounds 6
            // and 7 and the same 2F reset margin beyond each limit.
            if (curobs.TempF < options.notifyTempValueL)
            {
                if (options.sql18sEnabled) Sound.Play(6);
                if (options.notifyTempLT)
                {
                    if (!options.notifiedTempLT && (DateTime.Now - options.notifyTempLTlast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Temperature", "Low temperature threshold exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyTempValueL.ToString("F1") + "F" : options.Unit.FtoC(options.notifyTempValueL).ToString("F1") + "C") + ", current temperature " + (curobs.Temp).ToString("F1") + (options.unitsImperial ? "F" : "C") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI06 LOW OUTDOOR TEMP");
                        options.notifiedTempLT = true;
                        options.notifyTempLTlast = DateTime.Now;
                    }
                }
                else options.notifiedTempLT = false;
            }
            else if (options.sql18sEnabled && (curobs.TempF - options.notifyTempValueL) > 2.0) Sound.ResetSound(6);
            // Sound 7 resets once TempF is more than 2F under notifyTempValueH.
            if (curobs.TempF > options.notifyTempValueH)
            {
                if (options.sql18sEnabled) Sound.Play(7);
                if (options.notifyTempGT)
                {
                    if (!options.notifiedTempGT && (DateTime.Now - options.notifyTempGTlast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Temperature", "High temperature threshold exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyTempValueH.ToString("F1") + "F" : options.Unit.FtoC(options.notifyTempValueH).ToString("F1") + "C") + ", current temperature " + (curobs.Temp).ToString("F1") + (options.unitsImperial ? "F" : "C") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI07 HIGH OUTDOOR TEMP");
                        options.notifiedTempGT = true;
                        options.notifyTempGTlast = DateTime.Now;
                    }
                }
                else options.notifiedTempGT = false;
            }
            else if (options.sql18sEnabled && (options.notifyTempValueH - curobs.TempF) > 2.0) Sound.ResetSound(7);
            if (gottime)
            {
                // With sql18sEnabled, sound 8 is played only once the threshold is met, as in the
                // apparent, humidity and pressure rate blocks.
                // The setting is compared against one sixth of its value. Example: a setting of
                // 6.0 fires on a change of 1.0 or more between tempObs and the current reading.
                if (Math.Abs(curobs.TempF - tempObs.TempF) >= (options.notifyTempValueC / 6.0))
                {
                    // The reset branch below runs only when the change is under a sixth of the
                    // setting yet more than 2F, so it can occur only with a setting above 12. With
                    // a setting of 18 the limit is 3: a change of 2.5 resets sound 8, while a
                    // change of 1.0 does not.
                    if (options.sql18sEnabled) Sound.Play(8);
                    if (options.notifyTempC)
                    {
                        if (!options.notifiedTempC && (DateTime.Now - options.notifyTempClast) > timeout)
                        {
                            // The message shows the full setting as the threshold and the signed
                            // change in display units, while the test above used a sixth of the
                            // setting in Fahrenheit.
                            GenericHid.FrmMy.notify("Temperature", "Temperature Rate of Change Exceeded in the last 10 minutes" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyTempValueC.ToString("F1") + "F" : options.Unit.FtoC(options.notifyTempValueC).ToString("F1") + "C") + ", current temperature " + curobs.Temp.ToString("F1") + (options.unitsImperial ? "F" : "C") + " changed by " + (curobs.Temp - tempObs.Temp).ToString("F2") + (options.unitsImperial ? "F" : "C") + " since " + tempObs.Time.ToString("T") + " at " + curobs.Time.ToShortTimeString());
                            if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI08 OUTDOOR TEMP CHANGE");
                            options.notifiedTempC = true;
                            options.notifyTempClast = DateTime.Now;
                        }
                    }
                    else options.notifiedTempC = false;
                }
                else if (options.sql18sEnabled && Math.Abs(curobs.TempF - tempObs.TempF) > 2.0) Sound.ResetSound(8);
            }

            // dew value notifications
            if (curobs.DewPointF < options.notifyDewValueL)
            {
                // Dew point limits reuse the temperature pattern on DewPointF, with sounds 9 and
                // 10 and the same 2F reset margin beyond each limit.
                if (options.sql18sEnabled) Sound.Play(9);
                if (options.notifyDewLT)
                {
                    if (!options.notifiedDewLT && (DateTime.Now - options.notifyDewLTlast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Dew Point", "Low dew point exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyDewValueL.ToString("F1") + "F" : options.Unit.FtoC(options.notifyDewValueL).ToString("F1") + "C") + ", current dew point " + (curobs.DewPoint).ToString("F1") + (options.unitsImperial ? "F" : "C") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI09 LOW DEW POINT");
                        options.notifiedDewLT = true;
                        options.notifyDewLTlast = DateTime.Now;
                    }
                }
                else options.notifiedDewLT = false;
            }
            else if (options.sql18sEnabled && (curobs.DewPointF - options.notifyDewValueL) > 2) Sound.ResetSound(9);

            if (curobs.DewPointF > options.notifyDewValueH)
            {
                if (options.sql18sEnabled) Sound.Play(10);
                if (options.notifyDewGT)
                {
                    if (!options.notifiedDewGT && (DateTime.Now - options.notifyDewGTlast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Dew Point", "High dew point exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyDewValueH.ToString("F1") + "F" : options.Unit.FtoC(options.notifyDewValueH).ToString("F1") + "C") + ", current dew point " + (curobs.DewPoint).ToString("F1") + (options.unitsImperial ? "F" : "C") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI10 HIGH DEW POINT");
                        options.notifiedDewGT = true;
                        options.notifyDewGTlast = DateTime.Now;
                    }
                }
                else options.notifiedDewGT = false;
            }
            else if (options.sql18sEnabled && (options.notifyDewValueH - curobs.DewPointF) > 2) Sound.ResetSound(10);

            if (gottime)
            {
                // The same one-sixth rule applies to dew point. A setting of 3.0 fires once
                // DewPointF has moved 0.5F or more in either direction since tempObs.
                if (Math.Abs(curobs.DewPointF - tempObs.DewPointF) >= (options.notifyDewValueC / 6.0))
                {
                    if (options.sql18sEnabled) Sound.Play(11);
                    if (options.notifyDewC)
                    {
                        if (!options.notifiedDewC && (DateTime.Now - options.notifyDewClast) > timeout)
                        {
                            GenericHid.FrmMy.notify("Dew Point", "Dew Point Rate of Change Exceeded in the last 10 minutes" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyDewValueC.ToString("F1") + "F" : options.Unit.FtoC(options.notifyDewValueC).ToString("F1") + "C") + ", current dew point " + curobs.DewPoint.ToString("F1") + (options.unitsImperial ? "F" : "C") + " changed by " + (curobs.DewPoint - tempObs.DewPoint).ToString("F2") + (options.unitsImperial ? "F" : "C") + " since " + tempObs.Time.ToString("T") + " at " + curobs.Time.ToShortTimeString());
                            if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI11 DEW POINT CHANGE");
                            options.notifiedDewC = true;
                            options.notifyDewClast = DateTime.Now;
                        }
                    }
                    else options.notifiedDewC = false;
                }
                else if (options.sql18sEnabled && Math.Abs((curobs.DewPointF - tempObs.DewPointF)) > 2) Sound.ResetSound(11);
            }

            // apparent value notifications                       

            if (curobs.ApparentF < options.notifyApparentValueL)
            {
                // Apparent temperature limits follow the same pattern on ApparentF, with sounds 12
                // and 13 and a margin of 2 before each reset.
                if (options.sql18sEnabled) Sound.Play(12);
                if (options.notifyApparentLT)
                {
                    if (!options.notifiedApparentLT && (DateTime.Now - options.notifyApparentLTlast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Apparent", "Low apparent temperature exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyApparentValueL.ToString("F1") + "F" : options.Unit.FtoC(options.notifyApparentValueL).ToString("F1") + "C") + ", current apparent temperature " + (curobs.Apparent).ToString("F1") + (options.unitsImperial ? "F" : "C") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI12 LOW APPARENT TEMP");
                        options.notifiedApparentLT = true;
                        options.notifyApparentLTlast = DateTime.Now;
                    }
                }
                else options.notifiedApparentLT = false;
            }
            else if (options.sql18sEnabled && (curobs.ApparentF - options.notifyApparentValueL) > 2) Sound.ResetSound(12);

            if (curobs.ApparentF > options.notifyApparentValueH)
            {
                if (options.sql18sEnabled) Sound.Play(13);
                if (options.notifyApparentGT)
                {
                    if (!options.notifiedApparentGT && (DateTime.Now - options.notifyApparentGTlast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Apparent", "High apparent temperature exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyApparentValueH.ToString("F1") + "F" : options.Unit.FtoC(options.notifyApparentValueH).ToString("F1") + "C") + ", current apparent temperature " + (curobs.Apparent).ToString("F1") + (options.unitsImperial ? "F" : "C") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI13 HIGH APPARENT TEMP");
                        options.notifiedApparentGT = true;
                        options.notifyApparentGTlast = DateTime.Now;
                    }
                }
                else options.notifiedApparentGT = false;
            }
            else if (options.sql18sEnabled && (options.notifyApparentValueH - curobs.ApparentF) > 2) Sound.ResetSound(13);

            if (gottime)
            {
                // One-sixth rule again: with a setting of 9.0, a swing of 1.5F in ApparentF since
                // tempObs fires.
                if (Math.Abs(curobs.ApparentF - tempObs.ApparentF) >= (options.notifyApparentValueC / 6.0))
                {
                    // The reset branch for sound 14 measures the change on Apparent, the
                    // display-unit value, instead of ApparentF. In metric mode its margin of 2 is
                    // therefore in Celsius.
                    if (options.sql18sEnabled) Sound.Play(14);
                    if (options.notifyApparentC)
                    {
                        if (!options.notifiedApparentC && (DateTime.Now - options.notifyApparentClast) > timeout)
                        {
                            GenericHid.FrmMy.notify("Apparent", "Apparent Temperature Rate of Change Exceeded in the last 10 minutes" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyApparentValueC.ToString("F1") + "F" : options.Unit.FtoC(options.notifyApparentValueC).ToString("F1") + "C") + ", current apparent temperature " + (curobs.Apparent).ToString("F1") + (options.unitsImperial ? "F" : "C") + " changed by " + (curobs.Apparent - tempObs.Apparent).ToString("F2") + (options.unitsImperial ? "F" : "C") + " since " + (tempObs.Time).ToString("T") + " at " + curobs.Time.ToShortTimeString());
                            if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI14 APPARENT TEMP CHANGE");
                            options.notifiedApparentC = true;
                            options.notifyApparentClast = DateTime.Now;
                        }
                    }
                    else options.notifiedApparentC = false;
                }
                else if (options.sql18sEnabled && Math.Abs(curobs.Apparent - tempObs.Apparent) > 2) Sound.ResetSound(14);
            }

            // humidity notifications
            if (curobs.Hum < options.notifyHumValueL)
            {
                // Humidity limits compare Hum directly against percent settings. Unlike the
                // temperature checks, sound 15 resets on a swing of more than 5 points against
                // tempObs, not on distance from the limit: 50 now against 44 in tempObs resets it,
                // while 48 does not.
                if (options.sql18sEnabled) Sound.Play(15);
                if (options.notifyHumLT)
                {
                    if (!options.notifiedHumLT && (DateTime.Now - options.notifyHumLTlast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Humdity", "Low humidity exceeded" + "\r\nThreshold: " + options.notifyHumValueL + "%, current humidity " + curobs.Hum + "% at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI15 LOW HUMIDITY");
                        options.notifiedHumLT = true;
                        options.notifyHumLTlast = DateTime.Now;
                    }
                }
                else options.notifiedHumLT = false;
            }
            else if (options.sql18sEnabled && Math.Abs((int)curobs.Hum - (int)tempObs.Hum) > 5) Sound.ResetSound(15);

            // Sound 16 uses the same 5-point swing against tempObs for its reset.
            if (curobs.Hum > options.notifyHumValueH)
            {
                if (options.sql18sEnabled) Sound.Play(16);
                if (options.notifyHumGT)
                {
                    if (!options.notifiedHumGT && (DateTime.Now - options.notifyHumGTlast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Humidity", "High humidity exceeded" + "\r\nThreshold: " + options.notifyHumValueH + "%, current humidity " + curobs.Hum + "% at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI16 HIGH HUMIDITY");
                        options.notifiedHumGT = true;
                        options.notifyHumGTlast = DateTime.Now;
                    }
                }
                else options.notifiedHumGT = false;
            }
            else if (options.sql18sEnabled && (Math.Abs((int)curobs.Hum - (int)tempObs.Hum) > 5)) Sound.ResetSound(16);

            if (gottime)
            {
                // Both readings are cut to int before subtracting, so fractions are dropped first.
                // With a setting of 30 the limit is 5, and a move from 61.9 to 56.2 counts as 61
                // to 56, exactly 5, which fires.
                if (Math.Abs((int)curobs.Hum - (int)tempObs.Hum) >= (options.notifyHumValueC / 6.0))
                {
                    if (options.sql18sEnabled) Sound.Play(17);
                    if (options.notifyHumC)
                    {
                        if (!options.notifiedHumC && (DateTime.Now - options.notifyHumClast) > timeout)
                        {
                            // The change in the message is signed and is negative when humidity
                            // fell.
                            GenericHid.FrmMy.notify("Humidity", "Humidity Rate of Change Exceeded in the last 10 minutes" + "\r\nThreshold: " + options.notifyHumValueC + "%, current Humidity " + curobs.Hum + "% changed by " + ((int)curobs.Hum - (int)tempObs.Hum) + "% since " + tempObs.Time.ToString("T") + " at " + curobs.Time.ToShortTimeString());
                            if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI17 HUMIDITY CHANGE");
                            options.notifiedHumC = true;
                            options.notifyHumClast = DateTime.Now;
                        }
                    }
                    else options.notifiedHumC = false;
                }
                else if (options.sql18sEnabled && Math.Abs((int)curobs.Hum - (int)tempObs.Hum) > 5) Sound.ResetSound(17);
            }

            // pressure notifications
            if (curobs.BaroinHg < options.notifyPressureValueL)
            {
                // Pressure limits are compared in inHg. The messages show three decimals in inHg,
                // or convert with ItoH to one-decimal hPa. Sounds 18 and 19 reset on a swing of
                // more than 2 hPa in BarohPa against tempObs, not on distance from the limit.
                if (options.sql18sEnabled) Sound.Play(18);
                if (options.notifyPressureLT)
                {
                    if (!options.notifiedPressureLT && (DateTime.Now - options.notifyPressureLTlast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Pressure", "Low pressure exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyPressureValueL.ToString("F3") + "inHg" : options.Unit.ItoH(options.notifyPressureValueL).ToString("F1") + "hPa") + ", current pressure " + (options.unitsImperial ? curobs.BaroinHg.ToString("F3") + "inHg" : curobs.BarohPa.ToString("F1") + "hPa") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI18 LOW PRESSURE");
                        options.notifiedPressureLT = true;
                        options.notifyPressureLTlast = DateTime.Now;
                    }
                }
                else options.notifiedPressureLT = false;
            }
            else if (options.sql18sEnabled && Math.Abs(curobs.BarohPa - tempObs.BarohPa) > 2) Sound.ResetSound(18);

            if (curobs.BaroinHg > options.notifyPressureValueH)
            {
                if (options.sql18sEnabled) Sound.Play(19);
                if (options.notifyPressureGT)
                {
                    if (!options.notifiedPressureGT && (DateTime.Now - options.notifyPressureGTlast) > timeout)
                    {
                        GenericHid.FrmMy.notify("Pressure", "High pressure exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyPressureValueH.ToString("F3") + "inHg" : options.Unit.ItoH(options.notifyPressureValueH).ToString("F1") + "hPa") + ", current pressure " + (options.unitsImperial ? curobs.BaroinHg.ToString("F3") + "inHg" : curobs.BarohPa.ToString("F1") + "hPa") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI19 HIGH PRESSURE");
                        options.notifiedPressureGT = true;
                        options.notifyPressureGTlast = DateTime.Now;
                    }
                }
                else options.notifiedPressureGT = false;
            }
            else if (options.sql18sEnabled && Math.Abs(curobs.BarohPa - tempObs.BarohPa) > 2) Sound.ResetSound(19);

            if (gottime)
            {
                // One-sixth rule in inHg: a setting of 0.06 fires on a change of 0.01 inHg or more
                // since tempObs. The reset of sound 20 below measures the change in hPa instead.
                if (Math.Abs(curobs.BaroinHg - tempObs.BaroinHg) >= (options.notifyPressureValueC / 6.0))
                {
                    if (options.sql18sEnabled) Sound.Play(20);
                    if (options.notifyPressureC)
                    {
                        if (!options.notifiedPressureC && (DateTime.Now - options.notifyPressureClast) > timeout)
                        {
                            GenericHid.FrmMy.notify("Pressure", "Pressure Rate of Change Exceeded in the last 10 minutes" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyPressureValueC.ToString("F3") + "inHg" : options.Unit.ItoH(options.notifyPressureValueC).ToString("F1") + "hPa") + ", current Pressure " + (options.unitsImperial ? curobs.BaroinHg.ToString("F3") + "inHg" : curobs.BarohPa.ToString("F1") + "hPa") + " changed by " + (options.unitsImperial ? (curobs.BaroinHg - tempObs.BaroinHg).ToString("F3") + "inHg" : (curobs.BarohPa - tempObs.BarohPa).ToString("F2") + "hPa") + " since " + tempObs.Time.ToString("T") + " at " + curobs.Time.ToShortTimeString());
                            if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI20 PRESSURE CHANGE");
                            options.notifiedPressureC = true;
                            options.notifyPressureClast = DateTime.Now;
                        }
                    }
                    else options.notifiedPressureC = false;
                }
                else if (options.sql18sEnabled && Math.Abs((curobs.BarohPa - tempObs.BarohPa)) > 2) Sound.ResetSound(20);
            }

            // frost
            bool frostalert = (curobs.DewPointF <= 32.0 && curobs.TempF <= curobs.DewPointF);
            // Frost holds when the dew point is at or below 32F and the air temperature has fallen
            // to it. For example, 30F with a dew point of 31F qualifies, while 33F with a dew
            // point of 31F does not.
            if (frostalert)
            {
                if (options.sql18sEnabled) Sound.Play(21);
                if (options.notifyFrost)
                {
                    // Frost has no hourly timer. One notice is sent per flag, and the flag is
                    // cleared only by the day check below.
                    if (!options.notifiedFrost)
                    {
                        GenericHid.FrmMy.notify("Frost Alert", "Frost Alert" + "\r\nCurrent dew point " + (curobs.DewPoint).ToString("F1") + (options.unitsImperial ? "F" : "C") + "\r\nCurrent temperature " + (curobs.Temp).ToString("F1") + (options.unitsImperial ? "F" : "C") + "\r\nCurrent humidity " + curobs.Hum + "% at " + curobs.Time.ToShortTimeString());
                        if (options.debug==true) Logging.logIt(DateTime.Now.ToString() + " NI21 FROST");
                        options.notifiedFrost = true;
                        options.notifyFrostlast = DateTime.Now;
                    }
                }
                // This day check sits inside the frost block, so it runs only while frost
                // conditions hold. On the first frosty call of a new day the flag is still set, so
                // no notice goes out; the flag is cleared and sound 21 reset, and the notice comes
                // on the next frosty call. Only DayOfYear is compared, not the year.
                if (options.notifiedFrost)
                {
                    today = DateTime.Now;
                    if (today.DayOfYear != options.notifyFrostlast.DayOfYear)
                    {
                        options.notifiedFrost = false;
                        if (options.sql18sEnabled) Sound.ResetSound(21);
                    }
                }

            }
            // freeze
            bool freezealert = (curobs.TempF <= 28.0 && tempObs.TempF <= 28.0);
            // Both curobs and tempObs must be at or below 28F, so a single cold reading is not
            // enough.
            if (freezealert)
            {
                if (options.sql18sEnabled) Sound.Play(22);
                if (options.notifyFreeze)
                {
                    if (!options.notifiedFreeze)
                    {
                        GenericHid.FrmMy.notify("Freeze Alert", "Freeze Alert" + "\r\nCurrent temperature " + (curobs.Temp).ToString("F1") + (options.unitsImperial ? "F" : "C") + " at " + curobs.Time.ToShortTimeString());
                        if (options.debug==true) Logging.logIt(DateTime.Now.ToString() + " NI22 FREEZE");
                        options.notifiedFreeze = true;
                        options.notifyFreezelast = DateTime.Now;
                    }
                }
            }
            // Runs on every call, outside the freeze block. It clears on a different day number
            // when the temperature is above 34F, or at any time above 36F. For example, 35F the
            // next day clears, 35F the same day does not, and 37F always clears.
            if (options.notifiedFreeze)
            {
                today = DateTime.Now;
                if ((today.DayOfYear != options.notifyFreezelast.DayOfYear && curobs.TempF > 34.0) || curobs.TempF > 36.0)
                {
                    options.notifiedFreeze = false;
                    if (options.sql18sEnabled) Sound.ResetSound(22);
                }
            }
            // storm
            if (gottime)
            {
                // Needs pressure at or below 29.8 inHg and a drop of at least 0.015 inHg since
                // tempObs. The difference is taken as tempObs minus curobs, so a rise never
                // qualifies.
                if (curobs.BaroinHg <= 29.8 && (tempObs.BaroinHg - curobs.BaroinHg >= 0.015))
                {
                    // In the else branch, sound 23 is reset only when BarohPa is above 1012 hPa.
                    // Between the trigger level and that point it is left as it is.
                    if (options.sql18sEnabled) Sound.Play(23);
                    if (options.notifyStorm)
                    {
                        if (!options.notifiedStorm)
                        {
                            // The winter wording is chosen when TempF is below 33F.
                            if (curobs.TempF < 33.0)
                            {
                                GenericHid.FrmMy.notify("Severe Winter Storm Alert", "Possible severe winter storm approaching at " + curobs.Time.ToShortTimeString() + "\r\n\r\nThis alert is based on the pressure falling rapidly below 29.8 inHg (1009.1 hPa) and temperature below 33F (0.5C)");
                            }
                            else
                            {
                                GenericHid.FrmMy.notify("Severe Storm Alert", "Possible severe storm approaching at " + curobs.Time.ToShortTimeString() + "\r\n\r\nThis alert is based on the pressure falling rapidly below 29.8 inHg (1009.1 hPa)");
                            }
                            if (options.debug==true) Logging.logIt(DateTime.Now.ToString() + " NI23 STORM");
                            options.notifiedStorm = true;
                            options.notifyStormlast = DateTime.Now;
                        }
                    }
                }
                else if (options.sql18sEnabled && curobs.BarohPa > 1012) Sound.ResetSound(23);
                // The flag is cleared from intdata.pressure, not from curobs, after scaling by the
                // hPa-to-inHg factor. For example, 1012 hPa gives about 29.88 inHg, above 29.8, so
                // the next qualifying drop notifies again. This runs only when gottime is true.
                if (options.notifiedStorm && intdata.pressure * 0.02952999 > 29.8) options.notifiedStorm = false;
            }

            // wind notifications
            double WindSpd = curobs.WindSpeedMPH;

            // Readings below 1 mph count as calm. The speed is zeroed and the last notified gust
            // speed cleared, so the first gust over the limit after a calm notifies at once. In
            // the calm case sound 24 is neither requested nor reset.
            if (WindSpd < 1.0)
            {
                WindSpd = 0.0;
                options.notifyWindGustVlast = 0.0f;
            }
            else if (WindSpd > options.notifyWindGustV)
            {
                if (options.sql18sEnabled) Sound.Play(24);
                // Gusts have no notified flag. A notice repeats whenever an hour has passed since
                // notifyWindGustVlastT or the speed beats the last notified one. Example: with a
                // 20 mph limit and a notice at 25, a 24 mph gust ten minutes later stays quiet,
                // while 27 notifies and becomes the new mark.
                if (options.notifyWindGust && ((DateTime.Now - options.notifyWindGustVlastT) > timeout || WindSpd > options.notifyWindGustVlast))
                {
                    // For imperial display, intdata.wpeak is scaled by the kilometre-to-mile
                    // factor; otherwise it is shown as is. The time shown is the wall clock, not
                    // curobs.Time.
                    GenericHid.FrmMy.notify("Wind", "Wind gust exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyWindGustV.ToString("F2") + "mph" : options.Unit.MtoK(options.notifyWindGustV).ToString("F2") + "kph") + ", current wind speed " + (options.unitsImperial ? WindSpd.ToString("F2") + "mph" : options.Unit.MtoK(WindSpd).ToString("F2") + "kph") + " at " + DateTime.Now.ToShortTimeString() + "\r\nPeak wind today was " + (options.unitsImperial ? (intdata.wpeak * 0.6213712).ToString("F2") + "mph" : intdata.wpeak.ToString("F2") + "kph") + " at " + intdata.wpeakwhen.ToShortTimeString());
                    if (options.debug==true) Logging.logIt(DateTime.Now.ToString() + " NI24 WIND GUST");
                    options.notifyWindGustVlast = (float)WindSpd;
                    options.notifyWindGustVlastT = DateTime.Now;
                }
            }
            else if (options.sql18sEnabled) Sound.ResetSound(24);

            // j counts the observations added into average and becomes its divisor.
            int j = 0;
            double average = 0.0;

            // average the wind speed of the observations of the last ten minutes
            if (gottime)
            {

                int jindex = Obsdata.observations.Count;

                // Each entry is added before its time is tested, so the first entry not newer than
                // tempObs is also summed. With times rising along the list and tempObs at position
                // 35 of 40, positions 39 down to 34 are added and j ends at 6.
                do
                {
                    jindex--;
                    average += Obsdata.observations[jindex].WindSpeedMPH;
                    j++;
                }
                while (jindex != 0 && Obsdata.observations[jindex].Time >= tempObs.Time);
                // The do-while always runs at least once, so j is at least 1 and the division is
                // never by zero.
                average /= j;

                if (average > options.notifyWindAvgV)
                {
                    if (options.sql18sEnabled) Sound.Play(25);
                    // Same rule as for gusts: an hourly repeat, or an average higher than
                    // notifyWindAvgVlast. That mark is not cleared on calm, so after a strong
                    // average a lower one waits out the hour.
                    if (options.notifyWindAvg && ((DateTime.Now - options.notifyWindAvgVlastT) > timeout || average > options.notifyWindAvgVlast))
                    {
                        GenericHid.FrmMy.notify("Wind", "Wind average exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyWindAvgV.ToString("F2") + "mph" : options.Unit.MtoK(options.notifyWindAvgV).ToString("F2") + "kph") + ", current 10 minute average wind speed " + (options.unitsImperial ? average.ToString("F2") + "mph" : options.Unit.MtoK(average).ToString("F2") + "kph") + " at " + curobs.Time.ToShortTimeString() + "\r\nPeak wind today was " + (options.unitsImperial ? (intdata.wpeak * 0.6213712).ToString("F2") + "mph" : intdata.wpeak.ToString("F2") + "kph") + " at " + intdata.wpeakwhen.ToShortTimeString());
                        if (options.debug==true) Logging.logIt(DateTime.Now.ToString() + " NI25 WIND AVG");
                        options.notifyWindAvgVlast = (float)average;
                        options.notifyWindAvgVlastT = DateTime.Now;
                    }
                }
                else if (options.sql18sEnabled) Sound.ResetSound(25);
            }

            // First rain is read from the form's RainfallToday label: any text other than the
            // three listed counts, and only while notifiedFirstRain is false.
            if (GenericHid.FrmMy.RainfallToday.Text != "None" && GenericHid.FrmMy.RainfallToday.Text != "" && GenericHid.FrmMy.RainfallToday.Text != "---" && options.notifiedFirstRain == false)
            {
                if (options.sql18sEnabled) Sound.Play(26);
                // notifiedFirstRain is set only when this notice is enabled. With it off, the
                // condition stays true and sound 26 is requested on each call. Once the flag is
                // set, the else branch resets sound 26 on every later call.
                if (options.notifyFirstRain)
                {
                    GenericHid.FrmMy.notify("Rain", "First rain of today detected at " + curobs.Time.ToShortTimeString());
                    if (options.debug==true) Logging.logIt(DateTime.Now.ToString() + " NI26 FIRST RAIN");
                    options.notifiedFirstRain = true;
                    // Stores today's day of the month, as a string, under the Limits key in
                    // HKEY_CURRENT_USER.
                    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Limits", "FirstRainDay", DateTime.Now.Day.ToString(), RegistryValueKind.String);
                }
            }
            else if (options.sql18sEnabled) Sound.ResetSound(26);

            // rain notifications
            float rainToday = (intdata.rainlast - GenericHid.FrmMy.RainStartToday) / 100f;
            // A negative difference is treated as a wrap of the count at 16384 hundredths.
            // Example: rainlast 20 with a day start of 16300 gives -162.80, plus 163.84, which is
            // 1.04 in.
            if (rainToday < 0)
            {
                rainToday += 163.84f;
            }
            if (rainToday > options.notifyRainTodayV)
            {
                if (options.sql18sEnabled) Sound.Play(28);
                // A new total notice needs the total to beat the last notified total, and either
                // no notice yet or an hour since the last one. Example: with a 0.50 in limit and a
                // notice at 0.62, nothing is sent at 0.70 twenty minutes later; after the hour,
                // 0.70 notifies and becomes the new total.
                if (options.notifyRainToday && rainToday > options.notifiedRainTodayTotal && (!options.notifiedRainToday || (DateTime.Now - options.notifiedRainTodayLast) > timeout))
                {
                    // During minute 0 of any hour nothing is sent, and the flag, time and total
                    // keep their values, so a later call can still send the notice.
                    if (DateTime.Now.Minute > 0)
                    {
                        GenericHid.FrmMy.notify("Rain", "Rainfall today total exceeded" + "\r\nThreshold: " + (options.unitsImperial ? options.notifyRainTodayV.ToString("F2") + "in" : options.Unit.ItoM(options.notifyRainTodayV).ToString("F1") + "mm") + ", " + (options.unitsImperial ? rainToday.ToString("F2") + "in" : options.Unit.ItoM(rainToday).ToString("F2") + "mm") + " has fallen today at " + curobs.Time.ToShortTimeString());
                        if (options.debug==true) Logging.logIt(DateTime.Now.ToString() + " NI27 RAIN TODAY");
                        options.notifiedRainToday = true;
                        options.notifiedRainTodayLast = DateTime.Now;
                        options.notifiedRainTodayTotal = rainToday;
                    }
                }
            }
            else if (options.sql18sEnabled) Sound.ResetSound(28);

            if (gottime)
            {
                float rainLastTen = 0;
                int k = 0;

                int jindex = Obsdata.observations.Count;

                // Uses the same window as the wind average. Rain values in hundredths are summed
                // from the newest entry back to, and including, the first entry not newer than
                // tempObs.
                do
                {
                    jindex--;
                    rainLastTen += (Obsdata.observations[jindex].Rain / 100f);
                    k++;
                }
                while (jindex != 0 && tempObs.Time <= Obsdata.observations[jindex].Time);
                if (rainLastTen > options.notifyRain10MV)
                {
                    // Repeats without a timer whenever the ten-minute total beats the last
                    // notified one. Sound 29 is requested only inside this test, and no else
                    // branch resets it.
                    if (!options.notifiedRain10M || rainLastTen > options.notifiedRainRate10M)
                    {
                        if (options.sql18sEnabled) Sound.Play(29);
                        if (options.notifyRain10M)
                        {
                            GenericHid.FrmMy.notify("Rain", "10 minute rainfall rate exceeded" + "\r\nThreshold:" + (options.unitsImperial ? options.notifyRain10MV.ToString("F2") + "in" : options.Unit.ItoM(options.notifyRain10MV).ToString("F1") + "mm") + "\r\n" + (options.unitsImperial ? rainLastTen.ToString("F2") + "in" : options.Unit.ItoM(rainLastTen).ToString("F1") + "mm") + " has fallen in the last 10 minutes at " + curobs.Time.ToShortTimeString());
                            if (options.debug==true) Logging.logIt(DateTime.Now.ToString() + " NI28 RAIN 10M");
                            options.notifiedRainRate10M = rainLastTen;
                            options.notifiedRain10M = true;
                        }
                    }
                }
                // This check sits outside the rainLastTen > notifyRain10MV branch, so it runs
                // whenever no rain has fallen in the window.
                if (rainLastTen == 0 && options.notifiedRain10M)
                {
                    // notifiedRain10M is set only together with a rate notice, so this reset
                    // notice always follows one. It is sent whatever notifyRain10M holds, and it
                    // leaves notifiedRainRate10M unchanged.
                    GenericHid.FrmMy.notify("Rain", "No rain in the last 10 minutes" + "\r\nResetting rain rate notification at " + curobs.Time.ToShortTimeString());
                    options.notifiedRain10M = false;
                    if (options.debug == true) Logging.logIt(DateTime.Now.ToString() + " NI28 RAIN 10M RESET");
                }
            }
        }

    }
}
