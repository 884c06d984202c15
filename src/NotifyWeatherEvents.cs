/*
 * Lets the user choose which weather readings raise notifications and the limit for each. Limits
 * are shown in imperial or metric units depending on options.unitsImperial, but they are always
 * stored in imperial. The Load handler sets unit labels and control ranges, reads the saved limits
 * from the registry into the static options fields, and then copies those fields into the
 * controls, converting to metric when needed. Closing the form writes every control back to the
 * registry and to options, turning metric values back into imperial, so options holds the new
 * limits as soon as the dialog closes. The constructor and the close handler also restore and save
 * the dialog's screen position as a pipe-separated string.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GenericHid
{
    public partial class NotifyWeatherEvents : Form
    {
        /// <summary>
        /// Restores the dialog's last position. This must happen after InitializeComponent and
        /// before the form is shown, because GeometryFromString sets StartPosition to Manual, and
        /// that setting only takes effect at first show.
        /// </summary>
        public NotifyWeatherEvents() {
            InitializeComponent();
            // CreateSubKey opens the key, or creates it if it is absent, so a first run still gets
            // a usable key here.
            RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            // A missing value gives the empty string, which GeometryFromString treats as no saved
            // position, so the designer placement stays.
            string GeoMain = (string)key.GetValue("VISnotifyLocation", "");
            key.Close();
            GeometryFromString(GeoMain, this);                                  // Windows Form placement
        }

        /// <summary>
        /// Ranges, labels and increments are set first. Every Value assignment further down is
        /// checked against the Minimum and Maximum in force at that moment.
        /// </summary>
        private void NotifyWeatherEvents_Load(object sender, EventArgs e) {
            // The Fahrenheit, MPH and inHg ranges set here apply to the imperial view. The Value
            // assignments in the second try block are checked against them.
            if (options.unitsImperial) {            // F, MPH, inHg
                label36.Text = label37.Text = label38.Text = label55.Text = "F";
                tempLT.Maximum = tempGT.Maximum = 160;
                dpLT.Maximum = dpGT.Maximum = 160;
                apparentLT.Maximum = apparentGT.Maximum = 160;
                label35.Text = "MPH";
                windAvgGTV.Maximum = windGustGTV.Maximum = 90;
                label40.Text = "inHg";
                pressureGT.Maximum = 33;
                pressureGT.Minimum = 26;
                pressureGT.DecimalPlaces = 3;
                // Pressure moves in 0.005 inHg steps, shown to three decimals, between 26 and 33
                // inHg.
                pressureGT.Increment = (decimal)0.005;
                pressureLT.Maximum = 33;
                pressureLT.Minimum = 26;
                pressureLT.DecimalPlaces = 3;
                pressureLT.Increment = (decimal)0.005;
                pressureChange.Maximum = 1;
                pressureChange.Increment = (decimal)0.005;
                pressureChange.DecimalPlaces = 3;
                // Both rain thresholds share this unit label. In inches they range from 0.01 to 10
                // in steps of 0.01.
                label42.Text = "in";                  // Rain 10 & Today
                rainGTTV.Maximum = 10;
                rainGTTV.Minimum= (decimal)0.01;
                rainGTTV.DecimalPlaces = 2;
                rainGTTV.Increment = (decimal)0.01;
                rainGT10V.Maximum = 10;
                rainGT10V.Minimum= (decimal)0.01;
                rainGT10V.DecimalPlaces = 2;
                rainGT10V.Increment = (decimal)0.01;
                // These defaults are replaced further down once the stored indoor limits load
                // successfully.
                InTempLT.Value = 55;                // Indoor temp defaults
                InTempGT.Value = 80;
            }
            else {                                  // C, KMH, hPa
                // The metric temperature ceiling of 70 C stands in for the imperial 160 F. The
                // label change covers the outdoor and indoor temperature headers alike.
                label36.Text = label37.Text = label38.Text = label55.Text = "C";
                tempLT.Maximum = tempGT.Maximum = 70;
                dpLT.Maximum = dpGT.Maximum = 70;
                apparentLT.Maximum = apparentGT.Maximum = 70;
                label35.Text = "KPH";
                // 145 KPH is just above the imperial 90 MPH limit: 90 × 1.609344 = 144.8.
                windAvgGTV.Maximum = windGustGTV.Maximum = 145;
                label40.Text = "hPa";
                // 880 to 1117 hPa spans the imperial 26 to 33 inHg: 26 × 33.86388 = 880.5 and 33 ×
                // 33.86388 = 1117.5.
                pressureGT.Maximum = 1117;
                pressureGT.Minimum = 880;
                pressureGT.DecimalPlaces = 1;
                pressureGT.Increment = (decimal)0.1;
                pressureLT.Maximum = 1117;
                pressureLT.Minimum = 880;
                pressureLT.DecimalPlaces = 1;
                pressureLT.Increment = (decimal)0.1;
                // 34 hPa covers the imperial maximum change of 1 inHg, which ItoH turns into 33.86
                // hPa.
                pressureChange.Maximum = (decimal)34;
                pressureChange.Increment = (decimal)0.1;
                pressureChange.DecimalPlaces = 1;
                label42.Text = "mm";                  // Rain 10 & Today
                // 254 mm equals the 10 inch maximum. The 0.254 step is 0.01 inch, and the 0.2
                // minimum lets ItoM(0.01) = 0.254 fit.
                rainGTTV.Maximum = (decimal)254;
                rainGTTV.Minimum = (decimal)0.2;
                rainGTTV.DecimalPlaces = 1;
                rainGTTV.Increment = (decimal)0.254;
                rainGT10V.Maximum = (decimal)254;
                rainGT10V.Minimum = (decimal)0.2;
                rainGT10V.DecimalPlaces = 1;
                rainGT10V.Increment = (decimal)0.254;
                // 12.7 and 26.6 C sit near 55 and 80 F (FtoC gives 12.78 and 26.67). They remain
                // only if the field assignments fail before reaching the indoor controls.
                InTempLT.Value = (decimal)12.7;     // Indoor temp defaults
                InTempGT.Value = (decimal)26.6;
            }
            // Every limit is kept here as a string in imperial units, and a missing value takes
            // the default written beside it. Flags are stored as CheckState names, so only the
            // exact text "Checked" reads as true.
            RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Notification\\Limits");
            // This block has no catch. A stored number that fails to parse throws out of this
            // handler after the finally closes the key, and the controls then keep their designer
            // values.
            try {                                                               // Set up feature check mark values
                options.notifyTempLT = ((string)key.GetValue("NotifyTempLT", "Unchecked") == "Checked"); 
                // The default built with ToString and the text read back by float.Parse both use
                // the current culture, as does the text written by the close handler, so the
                // decimal separator matches.
                options.notifyTempValueL = float.Parse((string)key.GetValue("NotifyTempLTV", 32.1f.ToString()));
                options.notifyTempGT = ((string)key.GetValue("NotifyTempGT", "Unchecked") == "Checked");
                options.notifyTempValueH = float.Parse((string)key.GetValue("NotifyTempGTV", 89.9f.ToString()));
                options.notifyTempC = ((string)key.GetValue("NotifyTempC", "Unchecked") == "Checked");
                options.notifyTempValueC = float.Parse((string)key.GetValue("NotifyTempCV", "10"));
                
                options.notifyDewLT = ((string)key.GetValue("NotifyDewLT", "Unchecked") == "Checked");
                options.notifyDewValueL = float.Parse((string)key.GetValue("NotifyDewLTV", "20"));
                options.notifyDewGT = ((string)key.GetValue("NotifyDewGT", "Unchecked") == "Checked");
                options.notifyDewValueH = float.Parse((string)key.GetValue("NotifyDewGTV", 69.9f.ToString()));
                options.notifyDewC = ((string)key.GetValue("NotifyDewC", "Unchecked") == "Checked");
                options.notifyDewValueC = float.Parse((string)key.GetValue("NotifyDewCV", "10"));
                
                options.notifyApparentLT = ((string)key.GetValue("NotifyApparentLT", "Unchecked") == "Checked");
                options.notifyApparentValueL = float.Parse((string)key.GetValue("NotifyApparentLTV", 32.1f.ToString()));
                options.notifyApparentGT = ((string)key.GetValue("NotifyApparentGT", "Unchecked") == "Checked");
                options.notifyApparentValueH = float.Parse((string)key.GetValue("NotifyApparentGTV", 89.9f.ToString()));
                options.notifyApparentC = ((string)key.GetValue("NotifyApparentC", "Unchecked") == "Checked");
                options.notifyApparentValueC = float.Parse((string)key.GetValue("NotifyApparentCV", "10"));

                options.notifyHumLT = ((string)key.GetValue("NotifyHumLT", "Unchecked") == "Checked");
                // Humidity limits are parsed as unsigned whole numbers. Stored text with a sign or
                // a fraction makes uint.Parse throw.
                options.notifyHumValueL = uint.Parse((string)key.GetValue("NotifyHumLTV", "30"));
                options.notifyHumGT = ((string)key.GetValue("NotifyHumGT", "Unchecked") == "Checked");
                options.notifyHumValueH = uint.Parse((string)key.GetValue("NotifyHumGTV", "70"));
                options.notifyHumC = ((string)key.GetValue("NotifyHumC", "Unchecked") == "Checked");
                options.notifyHumValueC = uint.Parse((string)key.GetValue("NotifyHumCV", "10"));

                options.notifyWindGust = ((string)key.GetValue("NotifyWindGust", "Unchecked") == "Checked");
                options.notifyWindGustV = float.Parse((string)key.GetValue("NotifyWindGustGTV", "25"));
                options.notifyWindAvg = ((string)key.GetValue("NotifyWindAvg", "Unchecked") == "Checked");
                options.notifyWindAvgV = float.Parse((string)key.GetValue("NotifyWindAvgGTV", "15"));

                options.notifyPressureLT = ((string)key.GetValue("NotifyPressureLT", "Unchecked") == "Checked"); 
                options.notifyPressureValueL = float.Parse((string)key.GetValue("NotifyPressureLTV", "28"));
                options.notifyPressureGT = ((string)key.GetValue("NotifyPressureGT", "Unchecked") == "Checked");
                options.notifyPressureValueH = float.Parse((string)key.GetValue("NotifyPressureGTV", "32"));
                options.notifyPressureC = ((string)key.GetValue("NotifyPressureC", "Unchecked") == "Checked");
                // The default pressure change is 0.06 inHg per hour.
                options.notifyPressureValueC = float.Parse((string)key.GetValue("NotifyPressureCV", 0.06f.ToString()));
                
                options.notifyFirstRain = ((string)key.GetValue("NotifyFirstRain", "Unchecked") == "Checked");
                options.notifyRainToday = ((string)key.GetValue("NotifyRainToday", "Unchecked") == "Checked");
                options.notifyRainTodayV = float.Parse((string)key.GetValue("NotifyRainTodayV", "1"));
                options.notifyRain10M = ((string)key.GetValue("NotifyRain10M", "Unchecked") == "Checked");
                options.notifyRain10MV = float.Parse((string)key.GetValue("NotifyRain10MV", "1"));

                options.notifyFrost = ((string)key.GetValue("NotifyFrost", "Unchecked") == "Checked");
                options.notifyFreeze = ((string)key.GetValue("NotifyFreeze", "Unchecked") == "Checked");
                options.notifyStorm = ((string)key.GetValue("NotifyStorm", "Unchecked") == "Checked");
                // Hours are whole numbers from 0 to 24. Start 0 with stop 24 is the full day that
                // btn24 sets.
                options.notifyhrstart = int.Parse((string)key.GetValue("NotifyStart", "0"));
                options.notifyhrstop = int.Parse((string)key.GetValue("NotifyStop", "24"));

                options.notifyInTempLT = ((string)key.GetValue("NotifyInTempLT", "Unchecked") == "Checked");
                options.notifyInTempGT = ((string)key.GetValue("NotifyInTempGT", "Unchecked") == "Checked");
                options.notifyInTempLTV = float.Parse((string)key.GetValue("NotifyInTempLTV", "55"));
                options.notifyInTempGTV = float.Parse((string)key.GetValue("NotifyInTempGTV", "80"));
            }
            finally {
                key.Close();
            }
            // This flag lives under the Options key, not Limits. If that key does not exist,
            // Registry.GetValue returns null, which is not equal to "Checked", so the flag reads
            // as false.
            options.soundshours = ((string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "SoundsHours", "Unchecked") == "Checked");

            // Every Value setter throws if the number is outside the control's range. A limit
            // saved in the other units can convert to just outside it, so such a value takes the
            // nearest end of the range. A failure jumps to the catch, and all later fields,
            // including the check boxes below, keep their designer values.
            try {                                                               // Set up field values
                // Stored values are already imperial, so they go in unconverted, with clamps only
                // where a metric save can land outside the range. For example, a 50 C/hr change
                // saved from the metric view is stored as 90 F/hr, and Math.Min brings it back to
                // the 50 maximum.
                if (options.unitsImperial) {            // Temp, Dew, App. F
                    tempLT.Value = (decimal)options.notifyTempValueL;
                    tempGT.Value = (decimal)options.notifyTempValueH;
                    tempChange.Value = Math.Min(tempChange.Maximum, (decimal)options.notifyTempValueC);
                    
                    // Going through double keeps more of the float's digits than a direct
                    // float-to-decimal cast. The control still displays one decimal place.
                    dpLT.Value = (decimal)(double)options.notifyDewValueL;
                    dpGT.Value = (decimal)(double)options.notifyDewValueH;
                    dpChange.Value = Math.Min(dpChange.Maximum, (decimal)(double)options.notifyDewValueC);

                    apparentLT.Value = (decimal)(double)options.notifyApparentValueL;
                    apparentGT.Value = (decimal)(double)options.notifyApparentValueH;
                    apparentChange.Value = Math.Min(apparentChange.Maximum, (decimal)(double)options.notifyApparentValueC);
                                                        // wind avg & gust, miles
                    windGustGTV.Value = Math.Max(windGustGTV.Minimum, Math.Min(windGustGTV.Maximum, (decimal)options.notifyWindGustV));
                    // Both wind limits are clamped at both ends. For example, 145 KPH saved from
                    // the metric view is stored as KtoM(145) = 90.1 mph, above the 90 maximum, so
                    // Math.Min lowers it to 90.
                    windAvgGTV.Value = Math.Max(windAvgGTV.Minimum, Math.Min(windAvgGTV.Maximum, (decimal)options.notifyWindAvgV));
                                                        // pressure, inHg
                    pressureLT.Value = Math.Max(pressureLT.Minimum, (decimal)options.notifyPressureValueL);
                    // The pressure limits are only raised to the minimum. For example, 880 hPa
                    // saved from the metric view becomes HtoI(880) = 25.986 inHg, below the 26
                    // minimum, and is lifted to 26.
                    pressureGT.Value = Math.Max(pressureGT.Minimum, (decimal)options.notifyPressureValueH);
                    // The pressure change is clamped at both ends. For example, 34 hPa saved from
                    // the metric view is HtoI(34) = 1.004 inHg, just over the maximum of 1.
                    pressureChange.Value = Math.Max(pressureChange.Minimum, Math.Min(pressureChange.Maximum, (decimal)options.notifyPressureValueC));
                                                        // rain, inches
                    rainGTTV.Value = (decimal)options.notifyRainTodayV;
                    rainGT10V.Value = (decimal)options.notifyRain10MV;
                                                        // indoor temps
                    InTempLT.Value = (decimal)options.notifyInTempLTV;
                    InTempGT.Value = (decimal)options.notifyInTempGTV;
                }
                else {                                  // Temp, Dew, App C, KPH, hPa, mm
                    // In the metric view each stored Fahrenheit limit goes through FtoC and is
                    // capped at 70. For example, 160 F gives 71.1 C, which Math.Min lowers to 70.
                    tempLT.Value = Math.Min(tempLT.Maximum, (decimal)(double)FtoC(options.notifyTempValueL));
                    tempGT.Value = Math.Min(tempGT.Maximum, (decimal)(double)FtoC(options.notifyTempValueH));
                    // Change limits use FtoCC, which scales without the 32 offset, and are raised
                    // to the control minimum. For example, a stored 10 F/hr becomes 5.56 C/hr.
                    tempChange.Value = Math.Max(tempChange.Minimum, (decimal)(double)FtoCC(options.notifyTempValueC));

                    dpLT.Value = Math.Min(dpLT.Maximum, (decimal)FtoC(options.notifyDewValueL));
                    dpGT.Value = Math.Min(dpGT.Maximum, (decimal)FtoC(options.notifyDewValueH));
                    dpChange.Value = Math.Max(dpChange.Minimum, (decimal)FtoCC(options.notifyDewValueC));

                    apparentLT.Value = Math.Min(apparentLT.Maximum, (decimal)FtoC(options.notifyApparentValueL));
                    apparentGT.Value = Math.Min(apparentGT.Maximum, (decimal)FtoC(options.notifyApparentValueH));
                    apparentChange.Value = Math.Max(apparentChange.Minimum, (decimal)FtoCC(options.notifyApparentValueC));

                    // MtoK(90) = 144.84, which fits under 145; the cap only catches larger stored
                    // values. No lower clamp is applied here.
                    windGustGTV.Value = Math.Min(windGustGTV.Maximum, (decimal)MtoK(options.notifyWindGustV));
                    windAvgGTV.Value = Math.Min(windAvgGTV.Maximum, (decimal)MtoK(options.notifyWindAvgV));

                    // The converted pressure is clamped into 880 to 1117 hPa. For example, a
                    // stored 28 inHg gives 948.2 hPa and passes unchanged.
                    pressureLT.Value = Math.Max(pressureLT.Minimum, Math.Min(pressureLT.Maximum, (decimal)ItoH(options.notifyPressureValueL)));
                    pressureGT.Value = Math.Max(pressureGT.Minimum, Math.Min(pressureGT.Maximum, (decimal)ItoH(options.notifyPressureValueH)));
                    // This line has no clamp. The imperial change range, up to 1 inHg, converts to
                    // at most 33.86 hPa, which is under the metric maximum of 34.
                    pressureChange.Value = (decimal)ItoH(options.notifyPressureValueC);
                    
                    // For example, a stored 1 inch becomes 25.4 mm, and the 10 inch ceiling
                    // becomes exactly the 254 mm maximum.
                    rainGTTV.Value = (decimal)ItoM(options.notifyRainTodayV);
                    rainGT10V.Value = (decimal)ItoM(options.notifyRain10MV);
                    
                    // The indoor limits convert like the outdoor temperatures, but without a
                    // clamp. For example, 55 F shows as 12.78 C.
                    InTempLT.Value = (decimal)FtoC(options.notifyInTempLTV);
                    InTempGT.Value = (decimal)FtoC(options.notifyInTempGTV);

                }
                chkTLT.Checked = options.notifyTempLT;      // Temperature, Dew, Apparent
                chkTGT.Checked = options.notifyTempGT;
                chkTC.Checked = options.notifyTempC;

                chkDLT.Checked = options.notifyDewLT;
                chkDGT.Checked = options.notifyDewGT;
                chkDC.Checked = options.notifyDewC;

                chkALT.Checked = options.notifyApparentLT;
                chkAGT.Checked = options.notifyApparentGT;
                chkAC.Checked = options.notifyApparentC;
                                                        // Humidities
                chkHLT.Checked = options.notifyHumLT;
                // Humidity is a percentage in both unit systems, so it is assigned unconverted. A
                // stored value outside the control's range of 0 to 100 throws like any other.
                humLT.Value = options.notifyHumValueL;
                chkHGT.Checked = options.notifyHumGT;
                humGT.Value = options.notifyHumValueH;
                chkHC.Checked = options.notifyHumC;
                humChange.Value = options.notifyHumValueC;

                chkWindGustGT.Checked = options.notifyWindGust;
                chkWindAvgGT.Checked = options.notifyWindAvg;

                chkPLT.Checked = options.notifyPressureLT;
                chkPGT.Checked = options.notifyPressureGT;
                chkPC.Checked = options.notifyPressureC;

                chkRainFirst.Checked = options.notifyFirstRain;
                chkRainGTT.Checked = options.notifyRainToday;
                chkRainGT10.Checked = options.notifyRain10M;

                chkFrost.Checked = options.notifyFrost;
                chkFreeze.Checked = options.notifyFreeze;
                chkStorm.Checked = options.notifyStorm;
                // Both hours must fall within the controls' 0 to 24 range.
                notifyStart.Value = options.notifyhrstart;
                notifyStop.Value = options.notifyhrstop;
                SoundsHours.Checked = options.soundshours;
                chkITLT.Checked = options.notifyInTempLT;
                chkITGT.Checked = options.notifyInTempGT;
                // The sound configuration button is enabled only when SQL is enabled and the
                // schema version is above 1. Because this sits inside the try, the button stays
                // disabled if any earlier assignment throws.
                if ((options.sql18sEnabled) && (options.SQLschemaVersion > 1)) {
                    ConfigSound.Enabled = true;
                }
            }
            catch (Exception x) {                           // Catch any calculation errors
                // The exception is logged to visdump.txt in the application folder; AppendAllText
                // creates the file when it is missing. The dialog still opens, showing whatever
                // values were assigned before the failure.
                string pathString = Application.StartupPath; // Dump info to visdump.txt in app folder
                pathString += "\\visdump.txt";
                // Each entry starts with a header line and the current local time, followed by the
                // message, the inner exception, the Data text and the stack trace.
                System.IO.File.AppendAllText(pathString, "\r\nException in GetNotifyValues\r\n" + DateTime.Now.ToString() + "\r\n");
                System.IO.File.AppendAllText(pathString, x.Message.ToString());
                System.IO.File.AppendAllText(pathString, x.InnerException == null ? "" : x.InnerException.ToString());
                System.IO.File.AppendAllText(pathString, x.Data.ToString());
                System.IO.File.AppendAllText(pathString, x.StackTrace.ToString());
            }
        }                                                                   // End NotifyWeatherEvents_Load

        /// <summary>
        /// Runs on every close, whether by the Save button (its DialogResult is OK, and it is the
        /// AcceptButton, so Enter also closes the form) or by the window's close box. Either way,
        /// the current control values are saved.
        /// </summary>
        private void NotifyWeatherEvents_FormClosing(object sender, FormClosingEventArgs e) {
            if (options.debug) {
                // This trace line is written only when debug logging is on.
                Logging.logIt(System.DateTime.Now.ToString() + " NI29 NOTIFY CFG");
            }
            RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Notification\\Limits");
            try {                                                           // Save notifcation conditions
                // CheckState.ToString() writes "Checked" or "Unchecked", which are the strings the
                // Load handler compares against.
                key.SetValue("NotifyTempLT", chkTLT.CheckState.ToString(), RegistryValueKind.String);
                // Every limit is stored in imperial units, with one decimal place for
                // temperatures. For example, 10.0 C in the metric view goes through CtoF to 50.0
                // and is written as "50.0".
                key.SetValue("NotifyTempLTV", options.unitsImperial? tempLT.Value.ToString("F1") : CtoF((double)tempLT.Value).ToString("F1"), RegistryValueKind.String);
                key.SetValue("NotifyTempGT", chkTGT.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyTempGTV", options.unitsImperial? tempGT.Value.ToString("F1") : CtoF((double)tempGT.Value).ToString("F1"), RegistryValueKind.String);
                key.SetValue("NotifyTempC", chkTC.CheckState.ToString(), RegistryValueKind.String);
                // Change rates use CtoFC, which has no offset. For example, 5.0 C/hr is saved as
                // 9.0 F/hr.
                key.SetValue("NotifyTempCV", options.unitsImperial? tempChange.Value.ToString("F1") : CtoFC((double)tempChange.Value).ToString("F1"), RegistryValueKind.String);

                key.SetValue("NotifyDewLT", chkDLT.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyDewLTV", options.unitsImperial? dpLT.Value.ToString("F1") : CtoF((double)dpLT.Value).ToString("F1"), RegistryValueKind.String);
                key.SetValue("NotifyDewGT", chkDGT.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyDewGTV", options.unitsImperial? dpGT.Value.ToString("F1") : CtoF((double)dpGT.Value).ToString("F1"), RegistryValueKind.String);
                key.SetValue("NotifyDewC", chkDC.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyDewCV", options.unitsImperial? dpChange.Value.ToString("F1") : CtoFC((double)dpChange.Value).ToString("F1"), RegistryValueKind.String);

                key.SetValue("NotifyApparentLT", chkALT.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyApparentLTV", options.unitsImperial? apparentLT.Value.ToString("F1") : CtoF((double)apparentLT.Value).ToString("F1"), RegistryValueKind.String);
                key.SetValue("NotifyApparentGT", chkAGT.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyApparentGTV", options.unitsImperial? apparentGT.Value.ToString("F1") : CtoF((double)apparentGT.Value).ToString("F1"), RegistryValueKind.String);
                key.SetValue("NotifyApparentC", chkAC.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyApparentCV", options.unitsImperial? apparentChange.Value.ToString("F1") : CtoFC((double)apparentChange.Value).ToString("F1"), RegistryValueKind.String);

                key.SetValue("NotifyHumLT", chkHLT.CheckState.ToString(), RegistryValueKind.String);
                // Humidity is written with the decimal's default text, unconverted and without a
                // fixed format.
                key.SetValue("NotifyHumLTV", humLT.Value.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyHumGT", chkHGT.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyHumGTV", humGT.Value.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyHumC", chkHC.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyHumCV", humChange.Value.ToString(), RegistryValueKind.String);

                key.SetValue("NotifyWindGust", chkWindGustGT.CheckState.ToString(), RegistryValueKind.String);
                // For example, 40 KPH goes through KtoM to 24.85 and is written as "24.9".
                key.SetValue("NotifyWindGustGTV", options.unitsImperial? windGustGTV.Value.ToString("F1") : KtoM((double)windGustGTV.Value).ToString("F1"), RegistryValueKind.String);
                key.SetValue("NotifyWindAvg", chkWindAvgGT.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyWindAvgGTV", options.unitsImperial? windAvgGTV.Value.ToString("F1") : KtoM((double)windAvgGTV.Value).ToString("F1"), RegistryValueKind.String);

                key.SetValue("NotifyPressureLT", chkPLT.CheckState.ToString(), RegistryValueKind.String);
                // Pressure keeps three decimals in inHg. For example, 1013.2 hPa becomes HtoI
                // 29.9198 and is written as "29.920".
                key.SetValue("NotifyPressureLTV", options.unitsImperial? pressureLT.Value.ToString("F3") : HtoI((double)pressureLT.Value).ToString("F3"), RegistryValueKind.String);
                key.SetValue("NotifyPressureGT", chkPGT.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyPressureGTV", options.unitsImperial? pressureGT.Value.ToString("F3") : HtoI((double)pressureGT.Value).ToString("F3"), RegistryValueKind.String);
                key.SetValue("NotifyPressureC", chkPC.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyPressureCV", options.unitsImperial? pressureChange.Value.ToString("F3") : HtoI((double)pressureChange.Value).ToString("F3"), RegistryValueKind.String);

                key.SetValue("NotifyFirstRain", chkRainFirst.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyRainToday", chkRainGTT.CheckState.ToString(), RegistryValueKind.String);
                // Rain keeps two decimals in inches, so small metric values shift on reload. For
                // example, 0.2 mm gives 0.00787, which is written as "0.01" and reads back as
                // ItoM(0.01) = 0.254 mm.
                key.SetValue("NotifyRainTodayV", options.unitsImperial? rainGTTV.Value.ToString("F2") : MtoI((double)rainGTTV.Value).ToString("F2"), RegistryValueKind.String);
                key.SetValue("NotifyRain10M", chkRainGT10.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyRain10MV", options.unitsImperial? rainGT10V.Value.ToString("F2") : MtoI((double)rainGT10V.Value).ToString("F2"), RegistryValueKind.String);

                key.SetValue("NotifyFrost", chkFrost.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyFreeze", chkFreeze.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyStorm", chkStorm.CheckState.ToString(), RegistryValueKind.String);
                // The hours are written as plain decimal text, which the Load handler reads back
                // with int.Parse.
                key.SetValue("NotifyStart", notifyStart.Value.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyStop", notifyStop.Value.ToString(), RegistryValueKind.String);

                key.SetValue("NotifyInTempLT", chkITLT.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyInTempGT", chkITGT.CheckState.ToString(), RegistryValueKind.String);
                key.SetValue("NotifyInTempLTV", options.unitsImperial? InTempLT.Value.ToString("F1") : CtoF((double)InTempLT.Value).ToString("F1"), RegistryValueKind.String);
                key.SetValue("NotifyInTempGTV", options.unitsImperial? InTempGT.Value.ToString("F1") : CtoF((double)InTempGT.Value).ToString("F1"), RegistryValueKind.String);
            }
            finally {
                key.Close();
            }
            // Registry.SetValue creates the Options key if it does not exist yet.
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "SoundsHours", SoundsHours.CheckState.ToString(), RegistryValueKind.String);

            // This mirrors the registry write into the static options fields, but without the
            // string rounding. The in-memory values can therefore carry more digits than the
            // registry does until the next load.
            if (options.unitsImperial) {                                    // Update static values with changes from form
                options.notifyTempValueL = (float)tempLT.Value;             // temp, dew & apparent in F
                options.notifyTempValueH = (float)tempGT.Value;
                options.notifyTempValueC = (float)tempChange.Value;
                
                options.notifyDewValueL = (float)dpLT.Value;
                options.notifyDewValueH = (float)dpGT.Value;
                options.notifyDewValueC = (float)dpChange.Value;
                
                options.notifyApparentValueL = (float)apparentLT.Value;
                options.notifyApparentValueH = (float)apparentGT.Value;
                options.notifyApparentValueC = (float)apparentChange.Value;
                                                                    // wind in mph
                options.notifyWindGustV = (float)windGustGTV.Value;
                options.notifyWindAvgV = (float)windAvgGTV.Value;
                                                                    // pressure in inHg
                options.notifyPressureValueL = (float)pressureLT.Value;
                options.notifyPressureValueH = (float)pressureGT.Value;
                options.notifyPressureValueC = (float)pressureChange.Value;
                                                                    // rain in inches
                options.notifyRainTodayV = (float)rainGTTV.Value;
                options.notifyRain10MV = (float)rainGT10V.Value;
                                                                    // indoor temp
                options.notifyInTempLTV = (float)InTempLT.Value;
                options.notifyInTempGTV = (float)InTempGT.Value;
            }
            else {                                                  // temperatures are in C, wind in KPH, rain in mm, hPa
                // For example, 0.0 C becomes 32.0 F and 70 C becomes 158 F.
                options.notifyTempValueL = (float)CtoF((double)tempLT.Value); // use imperial for notifications
                options.notifyTempValueH = (float)CtoF((double)tempGT.Value);
                options.notifyTempValueC = (float)CtoFC((double)tempChange.Value);
                
                options.notifyDewValueL = (float)CtoF((double)dpLT.Value);
                options.notifyDewValueH = (float)CtoF((double)dpGT.Value);
                options.notifyDewValueC = (float)CtoFC((double)dpChange.Value);
                
                options.notifyApparentValueL = (float)CtoF((double)apparentLT.Value);
                options.notifyApparentValueH = (float)CtoF((double)apparentGT.Value);
                options.notifyApparentValueC = (float)CtoFC((double)apparentChange.Value);

                options.notifyWindGustV = (float)KtoM((double)windGustGTV.Value);
                options.notifyWindAvgV = (float)KtoM((double)windAvgGTV.Value);

                options.notifyPressureValueL = (float)HtoI((double)pressureLT.Value);
                options.notifyPressureValueH = (float)HtoI((double)pressureGT.Value);
                options.notifyPressureValueC = (float)HtoI((double)pressureChange.Value);

                options.notifyRainTodayV = (float)MtoI((double)rainGTTV.Value);
                options.notifyRain10MV = (float)MtoI((double)rainGT10V.Value);

                options.notifyInTempLTV = (float)CtoF((double)InTempLT.Value);
                options.notifyInTempGTV = (float)CtoF((double)InTempGT.Value);

            }
            // The flags, humidity and hours do not depend on units, so they are copied the same
            // way in both views.
            options.notifyTempLT = chkTLT.Checked;
            options.notifyTempGT = chkTGT.Checked;
            options.notifyTempC = chkTC.Checked;

            options.notifyDewLT = chkDLT.Checked;
            options.notifyDewGT = chkDGT.Checked;
            options.notifyDewC = chkDC.Checked;

            options.notifyApparentLT = chkALT.Checked;
            options.notifyApparentGT = chkAGT.Checked;
            options.notifyApparentC = chkAC.Checked;

            options.notifyHumLT = chkHLT.Checked;
            // The decimal-to-uint cast drops any fractional part. The humidity controls show whole
            // numbers.
            options.notifyHumValueL = (uint)humLT.Value;
            options.notifyHumGT = chkHGT.Checked;
            options.notifyHumValueH = (uint)humGT.Value;
            options.notifyHumC = chkHC.Checked;
            options.notifyHumValueC = (uint)humChange.Value;

            options.notifyWindGust = chkWindGustGT.Checked;
            options.notifyWindAvg = chkWindAvgGT.Checked;

            options.notifyPressureLT = chkPLT.Checked;
            options.notifyPressureGT = chkPGT.Checked;
            options.notifyPressureC = chkPC.Checked;

            options.notifyFirstRain = chkRainFirst.Checked;
            options.notifyRainToday = chkRainGTT.Checked;
            options.notifyRain10M = chkRainGT10.Checked;

            options.notifyFrost = chkFrost.Checked;
            options.notifyFreeze = chkFreeze.Checked;
            options.notifyStorm = chkStorm.Checked;
            // The hours are copied as whole numbers from the 0 to 24 controls.
            options.notifyhrstart = (int)notifyStart.Value;
            options.notifyhrstop = (int)notifyStop.Value;
            options.soundshours = SoundsHours.Checked;
            options.notifyInTempLT = chkITLT.Checked;
            options.notifyInTempGT = chkITGT.Checked;

            // The string has the form x|y|width|height|state, for example 120|80|813|263|Normal,
            // which is the layout GeometryFromString splits.
            string GeoMain = GeometryToString(this);            // Save window position for next time (either here or error close)
            RegistryKey key2 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            key2.SetValue("VISnotifyLocation", GeoMain, RegistryValueKind.String);
            key2.Close();
        }

        /// <summary>
        /// For example, 89.9 F gives 32.17 C, and 32 F gives 0.
        /// </summary>
        private double FtoC(double t) {
            return (t - 32) * (5.0 / 9.0);
        }

        /// <summary>
        /// A change rate has no offset. For example, 10 F/hr gives 5.56 C/hr.
        /// </summary>
        private double FtoCC(double t) {        // Temperature change rate F/hr to C/hr converson 
            return t * (5.0 / 9.0);
        }

        /// <summary>
        /// For example, 0 C gives 32 F and 70 C gives 158 F.
        /// </summary>
        private double CtoF(double t) {
            return t * 1.8 + 32;
        }

        /// <summary>
        /// For example, a change of 5 C/hr gives 9 F/hr.
        /// </summary>
        private double CtoFC(double t) {        // Temperature change rate C/hr to F/hr converson
            return t * 1.8;
        }

        /// <summary>
        /// For example, 29.92 inHg gives 1013.2 hPa.
        /// </summary>
        double ItoH(double p) {                 // inches to hPa
            return (p * 33.86388);
        }
        /// <summary>
        /// This factor is close to the reciprocal of ItoH's, so converting with ItoH and then HtoI
        /// returns nearly the starting value.
        /// </summary>
        double HtoI(double p) {                 // hPa to inches in
            return (p * 0.02952999);
        }
        /// <summary>
        /// For example, 25 mph gives 40.2 kph.
        /// </summary>
        double MtoK(double s) {                 // mph to kph
            return (s * 1.609344);
        }
        /// <summary>
        /// This factor is nearly the reciprocal of MtoK's; 40 kph gives 24.85 mph.
        /// </summary>
        double KtoM(double s) {                 // kph to mph
            return (s * 0.6213712);
        }
        /// <summary>
        /// For example, 0.01 inch gives 0.254 mm, which is the metric rain step.
        /// </summary>
        double ItoM(double i) {                 // inches to mm
            return (i * 25.4);
        }
        /// <summary>
        /// This factor is slightly below 1/25.4, so 25.4 mm gives 0.99999 inch.
        /// </summary>
        double MtoI(double i) {                 // mm to inches
            return (i * 0.03936996);
        }

        /// <summary>
        /// Returns true when the whole window fits inside the virtual screen's width and height
        /// measured from (0,0); negative coordinates count as off screen. For example, (120,80)
        /// with size 813×263 on a 1920×1080 desktop returns true.
        /// </summary>
        private static bool GeometryIsBizarreLocation(Point loc, Size size) {   // Is the location on screen
            if (loc.X < 0 || loc.Y < 0) return false;                           // offscreen left or top
            if (loc.X + size.Width > SystemInformation.VirtualScreen.Width) return false; // off right
            if (loc.Y + size.Height > SystemInformation.VirtualScreen.Height) return false; // off bottom
            return true;
        }

        /// <summary>
        /// Returns true when the size fits within the primary screen's working area, in both height
        /// and width.
        /// </summary>
        private static bool GeometryIsBizarreSize(Size size) {                  // Is the size too small or too big
            if (size.Height > Screen.PrimaryScreen.WorkingArea.Height) return false;
            return (size.Width <= Screen.PrimaryScreen.WorkingArea.Width);
        }

        /// <summary>
        /// Restores a saved placement. A Normal state applies the saved location if it is on
        /// screen. A Maximized state places the window at (100,100) and maximizes it. Any other
        /// state leaves the designer placement. A string with fewer than five fields throws from
        /// werds[4].
        /// </summary>
        private static void GeometryFromString(string thisWindowGeometry, Form formIn) {
            if (String.IsNullOrEmpty(thisWindowGeometry)) {                     // No saved geometry (new install) just return
                return;
            }
            string[] werds =                                                    // x|y|width|height|window state
                thisWindowGeometry.Split(new char[] { '|' });
            // The fifth field is the WindowState name written by GeometryToString.
            string thisWindowState = werds[4];

            if (thisWindowState == "Normal") {                                  // Took care of minimized and maximized
                Point location = new Point(int.Parse(werds[0]), int.Parse(werds[1]));
                Size size = new Size(int.Parse(werds[2]), int.Parse(werds[3]));
                bool badLocation = GeometryIsBizarreLocation(location, size);
                bool badSize = GeometryIsBizarreSize(size);                     // A size change would need another test for font
                // True here means the window fits on screen. Only the location is restored; the
                // saved size is not applied.
                if (badLocation) {
                    formIn.Location = location;
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Normal;
                }
            }
            else if (thisWindowState == "Maximized") {
                // The fixed position gives the window somewhere to go when it is restored from
                // maximized.
                formIn.Location = new Point(100, 100);                              // pretend normal
                formIn.StartPosition = FormStartPosition.Manual;                    // works enough
                formIn.WindowState = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// Joins location, size and WindowState.ToString() with '|'. WindowState.ToString() gives
        /// "Normal", "Maximized" or "Minimized", which are the names GeometryFromString tests for.
        /// </summary>
        private static string GeometryToString(Form mainForm) {
            string GeoString = mainForm.Location.X.ToString() + "|"
                + mainForm.Location.Y.ToString() + "|"
                + mainForm.Size.Width.ToString() + "|"
                + mainForm.Size.Height.ToString() + "|"
                + mainForm.WindowState.ToString();
            return GeoString;
        }

        /// <summary>
        /// Start 0 and stop 24 set notifications to cover the whole day.
        /// </summary>
        private void btn24_Click(object sender, EventArgs e) {
            notifyStart.Value = 0;          // 12 AM in 24 hour form (also supports 12 PM)
            notifyStop.Value = 24;          // 12 AM in 24 hour form (also supports 12 PM)
        }

        /// <summary>
        /// Opens the sound settings modally. The using block disposes the dialog after it closes,
        /// and its result is not used.
        /// </summary>
        private void ConfigSound_Click(object sender, EventArgs e) {
            using (ConfigSounds c1 = new ConfigSounds()) {
                c1.ShowDialog();
            }
        }
    }
}
