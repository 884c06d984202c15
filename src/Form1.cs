/*
 * Edits the reader's settings in an options dialog. The constructor restores the saved window
 * position. Load reads values from current-user registry subkeys into the shared options object
 * and then into the controls. Shown sets init and checks the forum ID and password against the
 * license server. Checkbox handlers keep options and controls in step and open configuration
 * dialogs for each reporting service. FormClosing writes everything back through saveSettings. The
 * flag options.idvalid decides which internet and notification controls are enabled; Load,
 * validateUser and the ID/password handlers all set it.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using Microsoft.Win32;
using System.Net.Mail;
using System.Net;
using System.Management;
using System.Text;
using System.Linq;
using static GenericHid.GenericHid;

namespace GenericHid
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// False until Form1_Shown runs. validateUser returns at once while it is false, so
        /// checkbox handlers that fire while Load fills the controls never start a network check
        /// before the dialog is visible.
        /// </summary>
        bool init;

        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Each control below is created, placed and wired to its handler in InitializeComponent;
        /// the field names here must match the ones used there.
        /// </summary>
        private Label label1;
        private CheckBox chkemailEnabled;
        private Button button1;
        private CheckBox RunHTTPServer;
        private CheckBox LogHTTPRequests;
        private Label label7;
        private CheckBox wuUpdate;
        private Button emailTest;
        private CheckBox pwsUpdate;
        private Label label14;
        private ToolTip toolTip1;
        private TextBox HTTPport;
        private Label label16;
        private Label label17;
        private Label label18;
        private CheckBox chkNotifyWeather;
        private Button WeatherEvents;
        private Label eventsConfigured;
        private CheckBox chkDebug;
        private Label label19;
        private Label label22;
        private CheckBox chkCalcIndoor;
        private Label label23;
        private CheckBox chkDailyRain;
        private Label label24;
        private Label labelVISID;
        private Label labelVISPW;
        private TextBox VISPW;
        private TextBox VISID;
        private Label VISIDvalid;
        private Button VISForum;
        private GroupBox groupBox1;
        private RadioButton unitsImperial;
        private RadioButton unitsMetric;
        private Label label25;
        private Label label26;
        private Label label27;
        private TextBox MWtitle;
        private Label label28;
        private NumericUpDown MaxRecs;
        private Label label29;
        private Button SupportZIP;
        private Button DoConfigWU;
        private Button DoConfigPWS;
        private Label DebugLogRequired;
        private Button DoCSVOptions;
        private Label label8;
        private CheckBox wbUpdate;
        private Button DoConfigWB;
        private Button DoLicenseOptions;
        private Button DoConfigAcuLink;
        private CheckBox mbwUpdate;
        private CheckBox Clock;
        private CheckBox LOS;
        private Label label9;
        private Label label11;
        private Label label2;
        private Button NWSSelectCounty;
        private Label NWScode;
        private Label CountyName;
        private CheckBox SlowMarquee;
        private Label label3;
        private Button Help;
        private Label label4;
        private ComboBox LogLevel;

        /// <summary>
        /// InitializeComponent must run first, because GeometryFromString sets Location and
        /// StartPosition on the built form, and these only take effect if they are set before the
        /// form is first shown.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            RegistryKey regkey11 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            // A missing value gives an empty string, which makes GeometryFromString return without
            // moving the window, so the first run uses the designer's default position.
            string _strWindowGeometry = (string)(regkey11.GetValue("VISoptionsLocation", ""));
            regkey11.Close();
            GeometryFromString(_strWindowGeometry, 
                this);
        }



        /// <summary>
        /// The Save button only closes the dialog. Settings are written in Form1_FormClosing, so
        /// every way of closing saves. The form has no control box, so this button (also the
        /// AcceptButton, reached with Enter) is the normal way out.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Writes the current settings into four registry areas and then copies the control values
        /// into options. Flags are stored as CheckState names ("Checked" or "Unchecked"), which
        /// Form1_Load compares against "Checked". An Indeterminate box would be stored as
        /// "Indeterminate" and read back as off.
        /// </summary>
        private void saveSettings()
        {
            //
            // Email / SMTP Configuration
            //
            using (RegistryKey regkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Notification"))
            {
                // The email server fields below come from options, not from controls, because
                // emailTest_Click gathers them through the server dialog and keeps them only in
                // options.
                regkey.SetValue("ReaderEmailEnabled", chkemailEnabled.CheckState.ToString(), RegistryValueKind.String);
                regkey.SetValue("ReaderEmailAuthentication", (options.emailAuthentication == true ? "Checked" : "Unchecked"), RegistryValueKind.String);
                regkey.SetValue("ReaderEmailAddress", options.emailAddress, RegistryValueKind.String);
                regkey.SetValue("ReaderEmailServer", options.emailServer, RegistryValueKind.String);
                regkey.SetValue("SMTPport", options.SMTPport.ToString(), RegistryValueKind.String);
                regkey.SetValue("UseSSL", (options.emailSSL == true ? "Checked" : "Unchecked"), RegistryValueKind.String);
                regkey.SetValue("ReaderEmailUsername", options.emailUsername, RegistryValueKind.String);
                // The subject is always overwritten with this fixed text, so Load's own default
                // subject only applies when no value has ever been saved.
                regkey.SetValue("ReaderEmailSubject", "Test notification", RegistryValueKind.String);
                // The password is stored as Base64 of its UTF-8 bytes, and Load reverses this with
                // FromBase64String. For example, "abc" is stored as "YWJj".
                regkey.SetValue("ReaderEmailPassword", Convert.ToBase64String(Encoding.UTF8.GetBytes(options.emailPassword)), RegistryValueKind.String);
            }

            //
            //Miniweb Configuration
            //
            using (RegistryKey regkeya = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\MiniWeb"))
            {
                regkeya.SetValue("RunHTTP", RunHTTPServer.CheckState.ToString(), RegistryValueKind.String);
                // The port is stored exactly as typed, with no numeric check here.
                regkeya.SetValue("HTTPport", HTTPport.Text, RegistryValueKind.String);
                regkeya.SetValue("LogHTTP", LogHTTPRequests.CheckState.ToString(), RegistryValueKind.String);
                regkeya.SetValue("MiniWebTitle", MWtitle.Text, RegistryValueKind.String);
            }

            //
            //  Internet Data Configuration
            //
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\WeatherUnderground", "WUEnabled", wuUpdate.CheckState.ToString(), RegistryValueKind.String);
            // Registry.SetValue with a full path creates the subkey if it does not exist. Each
            // service's enable flag lives in its own subkey, and validateUser reads these same
            // four values back after a successful ID check.
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\PWSWeather", "PWSEnabled", pwsUpdate.CheckState.ToString(), RegistryValueKind.String);
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\WeatherBug", "WBEnabled", wbUpdate.CheckState.ToString(), RegistryValueKind.String);
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\AcuLink", "MBWEnabled", mbwUpdate.CheckState.ToString(), RegistryValueKind.String);

            //
            // Forum ID and Password and Options
            //
            using (RegistryKey regkey1 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Options"))
            {
                regkey1.SetValue("WeatherNotify", chkNotifyWeather.CheckState.ToString(), RegistryValueKind.String);
                regkey1.SetValue("DebugLog", chkDebug.CheckState.ToString(), RegistryValueKind.String);
                regkey1.SetValue("CalcIndoor", chkCalcIndoor.CheckState.ToString(), RegistryValueKind.String);
                regkey1.SetValue("DailyRain", chkDailyRain.CheckState.ToString(), RegistryValueKind.String);
                regkey1.SetValue("VISID", VISID.Text, RegistryValueKind.String);
                // The forum password uses the same Base64-of-UTF-8 encoding as the email password.
                regkey1.SetValue("VISPW", Convert.ToBase64String(Encoding.UTF8.GetBytes(VISPW.Text)), RegistryValueKind.String);
                // MaxRecs holds a decimal between 3 and 72, so this writes a plain integer string
                // such as "24", which Load turns back into a number with int.Parse.
                regkey1.SetValue("MaxRecs", MaxRecs.Value.ToString(), RegistryValueKind.String);
                // ForumReg is what lets Load restore idvalid without a network call. When the ID
                // is valid it stores the ID and password joined together; otherwise it stores an
                // empty payload, which Load treats as not registered. For example, ID "wx" and
                // password "rain" store the encoding of "wxrain".
                if (options.idvalid == true)
                {
                    regkey1.SetValue("ForumReg", Convert.ToBase64String(Encoding.UTF8.GetBytes(VISID.Text + VISPW.Text)), RegistryValueKind.String);
                }
                else
                {
                    regkey1.SetValue("ForumReg", Convert.ToBase64String(Encoding.UTF8.GetBytes("")), RegistryValueKind.String);
                }
                // Only "I" means imperial. Load treats any other stored value as metric.
                regkey1.SetValue("Units", (unitsImperial.Checked == true ? "I" : "M"), RegistryValueKind.String);
                regkey1.SetValue("ClockNotify", Clock.CheckState.ToString(), RegistryValueKind.String);
                regkey1.SetValue("LOSAOS", LOS.CheckState.ToString(), RegistryValueKind.String);
                regkey1.SetValue("NWScode", NWScode.Text, RegistryValueKind.String);
                // LogLevel is the only DWord value here. Load reads it with an (int) cast, so
                // changing it to a string would make that cast throw.
                regkey1.SetValue("LogLevel", options.logLevel, RegistryValueKind.DWord);
            }
            //
            // Update options from controls
            //
            options.emailEnabled = chkemailEnabled.Checked;
            // Control values go back into options so the rest of the program sees the new settings
            // without reading the registry again. The email server fields are already in options.
            options.runhttp = RunHTTPServer.Checked;
            options.httpport = HTTPport.Text;
            options.loghttp = LogHTTPRequests.Checked;
            options.miniWebTitle = MWtitle.Text;
            options.wuEnabled = wuUpdate.Checked;
            options.pwsEnabled = pwsUpdate.Checked;
            options.wbEnabled = wbUpdate.Checked;
            options.AcuLinkEnabled = mbwUpdate.Checked;
            options.weatherNotify = chkNotifyWeather.Checked;
            options.debug = chkDebug.Checked;
            options.useCalculatedIndoorTemp = chkCalcIndoor.Checked;
            options.useDailyRain = chkDailyRain.Checked;
            options.VisID = VISID.Text;
            options.VisPW = VISPW.Text;
            options.maxrecs = (int)MaxRecs.Value;
            options.unitsImperial = unitsImperial.Checked;
            options.clockNotify = Clock.Checked;
            options.rfnotify = LOS.Checked;
            // The alert code lives in alertdata rather than options, but it is saved in the
            // Options subkey like the rest.
            alertdata.alertCode = NWScode.Text;
        }

        /// <summary>
        /// Loads in a fixed order: read the registry into options, push the values into the
        /// controls, restore idvalid, and only then disable controls for an invalid ID. The order
        /// matters because setting VISID.Text and VISPW.Text fires their TextChanged handlers,
        /// which clear idvalid. Computing idvalid any earlier would be overwritten.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            //
            // Email / SMTP 
            //
            RegistryKey regkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Notification");
            // A value that was never saved defaults to "Unchecked", so on a first run every
            // feature starts off.
            options.emailEnabled = ((string)regkey.GetValue("ReaderEmailEnabled", "Unchecked") == "Checked");
            options.emailAddress = (string)regkey.GetValue("ReaderEmailAddress", "");
            options.emailServer = (string)regkey.GetValue("ReaderEmailServer", "");
            // A port of 0 means email is not configured, and every email check in this form treats
            // SMTPport == 0 as incomplete. int.Parse throws if the stored text is not a number.
            options.SMTPport = int.Parse((string)regkey.GetValue("SMTPport", "0"));
            options.emailSSL = ((string)regkey.GetValue("UseSSL", "Unchecked") == "Checked");
            options.emailAuthentication = ((string)regkey.GetValue("ReaderEmailAuthentication", "Unchecked") == "Checked");
            options.emailUsername = (string)regkey.GetValue("ReaderEmailUsername", "");
            options.emailSubject = (string)regkey.GetValue("ReaderEmailSubject", "Acu-Rite USB Communcations Problem");
            // With no stored password the default "" decodes to an empty password.
            options.emailPassword = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)regkey.GetValue("ReaderEmailPassword", "")));

            //
            // Miniweb 
            //
            options.wuEnabled = ((string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\WeatherUnderground", "WUEnabled", "Unchecked") == "Checked");
            // Registry.GetValue returns null when the whole subkey does not exist. The cast then
            // gives a null string, the comparison yields false rather than throwing, and the
            // service stays disabled.
            options.pwsEnabled= ((string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\PWSWeather", "PWSEnabled", "Unchecked") == "Checked");
            options.wbEnabled = ((string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\WeatherBug", "WBEnabled", "Unchecked") == "Checked");
            options.AcuLinkEnabled = ((string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\AcuLink", "MBWEnabled", "Unchecked") == "Checked");

            RegistryKey regkeya = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\MiniWeb");
            options.runhttp = ((string)regkeya.GetValue("RunHTTP", "Unchecked") == "Checked");
            // The default "8080" matches the text the designer puts in HTTPport.
            options.httpport = (string)regkeya.GetValue("HTTPport", "8080");
            options.loghttp = ((string)regkeya.GetValue("LogHTTP", "Unchecked") == "Checked");
            options.miniWebTitle = (string)regkeya.GetValue("MiniWebTitle", "Nimbus Weather");

            //
            // Forum ID, Password and Options
            //
            RegistryKey regkey1 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Options");
            options.VisID = (string)(regkey1.GetValue("VISID", ""));
            options.VisPW = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)regkey1.GetValue("VISPW", "")));
            // regid is the decoded ForumReg value. It is compared with the current ID and password
            // once the controls are filled.
            string regid = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String((string)regkey1.GetValue("ForumReg", "")));
            options.weatherNotify = ((string)regkey1.GetValue("WeatherNotify", "Unchecked") == "Checked");
            options.debug = ((string)regkey1.GetValue("DebugLog", "Unchecked") == "Checked");
            options.useCalculatedIndoorTemp = ((string)regkey1.GetValue("CalcIndoor", "Unchecked") == "Checked");
            options.useDailyRain = ((string)regkey1.GetValue("DailyRain", "Unchecked") == "Checked");
            // This must stay within 3..72. It is assigned to MaxRecs.Value below, and
            // NumericUpDown throws ArgumentOutOfRangeException for values outside its Minimum and
            // Maximum.
            options.maxrecs = int.Parse((string)regkey1.GetValue("MaxRecs", "24"));
            options.clockNotify = ((string)regkey1.GetValue("ClockNotify", "Unchecked") == "Checked");
            options.rfnotify = ((string)regkey1.GetValue("LOSAOS", "Unchecked") == "Checked");
            alertdata.alertCode = (string)regkey1.GetValue("NWScode", "");
            // SlowMarquee is stored as bool.ToString() ("True" or "False"), not as a CheckState
            // name, and it defaults to on.
            options.slowMarquee = ((string)regkey1.GetValue("SlowMarquee", "True") == "True");
            // The default 1 is the "Normal" entry of the LogLevel combo box (Terse=0, Normal=1,
            // Verbose=2). The (int) cast requires a DWord value.
            options.logLevel = (int)regkey1.GetValue("LogLevel", 1);
            // Setting SelectedIndex fires LogLevel_SelectedIndexChanged, which writes the same
            // value back into options. An index outside 0..2 throws.
            LogLevel.SelectedIndex = options.logLevel;
            // usbmode is read only here. The values "2" and "4" hide the indoor-temperature option
            // and the console clock near the end of Load.
            string usbmode = (string)regkey1.GetValue("USBmode", "3");
            string _units = (string)regkey1.GetValue("Units", "I");

            if (_units == "I")
            {
                options.unitsImperial = true;
            }
            else
            {
                options.unitsImperial = false;
            }

            //
            // Update controls from stored values
            //
            HTTPport.Text = options.httpport;
            // Setting each CheckState fires that box's CheckedChanged handler when the state
            // changes. validateUser does nothing yet because init is false, but the service
            // handlers still read options.idvalid, which at this point holds whatever value it had
            // before this Load.
            LogHTTPRequests.CheckState = (options.loghttp) ? CheckState.Checked : CheckState.Unchecked;
            MWtitle.Text = options.miniWebTitle;
            wuUpdate.CheckState =(options.wuEnabled)?CheckState.Checked:CheckState.Unchecked;
            pwsUpdate.CheckState =(options.pwsEnabled)?CheckState.Checked:CheckState.Unchecked;
            wbUpdate.CheckState = (options.wbEnabled) ? CheckState.Checked : CheckState.Unchecked;
            mbwUpdate.CheckState = (options.AcuLinkEnabled) ? CheckState.Checked : CheckState.Unchecked;
            chkDebug.CheckState =(options.debug)?CheckState.Checked:CheckState.Unchecked;
            chkCalcIndoor.CheckState = (options.useCalculatedIndoorTemp) ? CheckState.Checked : CheckState.Unchecked;
            chkDailyRain.CheckState = (options.useDailyRain) ? CheckState.Checked : CheckState.Unchecked;
            // Fails if the stored MaxRecs was outside 3..72.
            MaxRecs.Value = options.maxrecs;
            VISID.Text = options.VisID;
            VISPW.Text = options.VisPW;
            // Changing this box fires SlowMarquee_CheckedChanged, which writes the value straight
            // back to the registry.
            SlowMarquee.CheckState = (options.slowMarquee) ? CheckState.Checked : CheckState.Unchecked;
            RunHTTPServer.CheckState = (options.runhttp) ? CheckState.Checked : CheckState.Unchecked;
            // Checking one radio button clears the other, so both CheckedChanged handlers run.
            // Both end in unitsImperial_CheckedChanged, which refreshes the history view when
            // intdata.hist is set.
            if (options.unitsImperial == true)
            {
                unitsImperial.Checked = true;
            }
            else
            {
                unitsMetric.Checked = true;
            }
            // Weather notification cannot stay on when no thresholds or events are chosen. The box
            // is cleared and the "No events selected" warning is shown instead.
            if (!WeatherEventsEnabled())
            {
                chkNotifyWeather.Checked = false;
                eventsConfigured.Visible = true;
            }
            else
            {
                eventsConfigured.Visible = false;
            }

            //
            // Validate ID/PW entry and update
            //
            if (options.VisID == "")
            {
                // A red label marks an empty ID. validateUser turns it black again once text is
                // present.
                labelVISID.ForeColor = Color.Red;
            }
            if (options.VisPW == "")
            {
                labelVISPW.ForeColor = Color.Red;
            }
            // idvalid is restored offline. It is true only when ForumReg is not empty and equals
            // the current ID followed by the password. Changing either one in the registry makes
            // it false until the next server check.
            if (regid != "" && regid == options.VisID + options.VisPW)
            {
                options.idvalid = true;
            }
            else
            {
                options.idvalid = false;
            }
            // Sets the forum button caption to "Register" or "Check ID" now that both text boxes
            // are filled.
            fixForumButton();
            // If a stored flag turns a box on while idvalid is false or email is incomplete,
            // chkemailEnabled_CheckedChanged shows its message and clears the box again.
            chkemailEnabled.CheckState = (options.emailEnabled) ? CheckState.Checked : CheckState.Unchecked;
            chkNotifyWeather.CheckState = (options.weatherNotify) ? CheckState.Checked : CheckState.Unchecked;
            Clock.CheckState = (options.clockNotify) ? CheckState.Checked : CheckState.Unchecked;
            LOS.CheckState = (options.rfnotify) ? CheckState.Checked : CheckState.Unchecked;
            // With incomplete email settings, all four email-based notifications are forced off in
            // both the controls and options, so the next save stores them as off.
            if (options.emailAddress == "" || options.emailServer == "" || options.SMTPport == 0)
            {
                 chkNotifyWeather.CheckState = CheckState.Unchecked;
                 chkemailEnabled.CheckState = CheckState.Unchecked;
                 Clock.Checked=false;
                 LOS.Checked=false;
                options.emailEnabled = false;
                options.weatherNotify = false;
                options.clockNotify=false;
                options.rfnotify=false;
                emailTest.Text = "Settings";
            }
            // The exact opposite of the test above. The caption "Settings OK" is later used by
            // SupportZIP_Click to decide whether it may email the package.
            if (options.emailAddress != "" && options.emailServer != "" && options.SMTPport != 0)
            {
                emailTest.Text = "Settings OK";
            }
            // Without a valid ID, every internet and notification control is disabled.
            // validateUser enables the same list again on success and disables it on failure, so
            // the three lists must be kept in step.
            if (!options.idvalid)
            {
                emailTest.Text = "DISABLED";
                emailTest.Enabled = false;
                WeatherEvents.Enabled = false;
                chkNotifyWeather.Enabled = false;
                chkemailEnabled.Enabled = false;
                Clock.Enabled = false;
                LOS.Enabled=false;
                mbwUpdate.Enabled = false;
                pwsUpdate.Enabled = false;
                wuUpdate.Enabled = false;
                wbUpdate.Enabled = false;
                DoConfigAcuLink.Enabled = false;
                DoConfigPWS.Enabled = false;
                DoConfigWB.Enabled = false;
                DoConfigWU.Enabled = false;
                RunHTTPServer.Enabled = false;
                HTTPport.Enabled = false;
                LogHTTPRequests.Enabled = false;
                MWtitle.Enabled = false;
            }

            // The alert-code controls appear only when one of these license flags is set.
            // Otherwise the county line just shows a subscriber notice.
            if (options.license18S || options.licenseCWOP || options.licenseSQL18S || options.licenseMiniWeb)
            {
                NWScode.Visible = true;
                NWScode.Text = alertdata.alertCode;
                NWSSelectCounty.Visible = true;
                // The county lookup needs database schema version above 1.9. Any exception is
                // swallowed and CountyName keeps its previous text. This includes First() finding
                // no matching code, which throws InvalidOperationException.
                if (options.SQLschemaVersion > 1.9f)
                {
                    try
                    {
                        using (VISReader context = new VISReader(options.SQLConnectString))
                        {
                            CountyName.Text = context.NWScode.Where(d => d.Code == NWScode.Text).First().County;
                        };
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                CountyName.Text = "Alerts for Subscribers only";
            }

            // In USB modes "2" and "4" the indoor temperature option and console clock are hidden,
            // and the data heading becomes 10-minute. Clearing Clock.Checked also means
            // clockNotify is saved as off when the form closes.
            if (usbmode == "2" || usbmode == "4")
            {
                label22.Visible = false;
                chkCalcIndoor.Visible = false;
                label17.Text = "10-Minute Data";
                Clock.Enabled = false;
                Clock.Visible = false;
                Clock.Text = "Console Clock (disabled)";
                Clock.Checked=false;
            }
            this.Refresh();
        }
         /// <summary>
         /// Passes the current email settings to the SQLEMserver dialog through
         /// options.SQLemailServer, which the dialog edits in place. A non-empty friendly name on
         /// return is taken as acceptance, and the server fields are copied back into options.
         /// Nothing is written to the registry until the form closes.
         /// </summary>
         private void emailTest_Click(object sender, EventArgs e)
        {

            // The previous caption is kept so that it can be restored if the dialog clears the
            // friendly name.
            string t1 = emailTest.Text;
            // Seeding a non-empty friendly name means the values are accepted unless the dialog
            // empties that field.
            options.SQLemailServer.ServerFriendlyName = "DEFAULT SERVER";
            options.SQLemailServer.ServerAddress = options.emailServer;
            options.SQLemailServer.ServerPort = options.SMTPport;
            options.SQLemailServer.ServerSSL = options.emailSSL;
            options.SQLemailServer.ServerRequiresAuth = options.emailAuthentication;
            options.SQLemailServer.AuthUserName = options.emailUsername;
            options.SQLemailServer.AuthUserPassword = options.emailPassword;
            using (SQLEMserver frmMyDialog = new SQLEMserver())
            {
                frmMyDialog.ShowDialog();
                // An empty friendly name leaves all of options' email fields as they were.
                if (options.SQLemailServer.ServerFriendlyName != "")
                {
                    options.emailServer = options.SQLemailServer.ServerAddress;
                    options.SMTPport = options.SQLemailServer.ServerPort;
                    options.emailSSL = options.SQLemailServer.ServerSSL;
                    options.emailAuthentication = options.SQLemailServer.ServerRequiresAuth;
                    options.emailUsername = options.SQLemailServer.AuthUserName;
                    options.emailPassword = options.SQLemailServer.AuthUserPassword;
                    emailTest.Text = "Settings OK";
                }
                else
                {
                    emailTest.Text = t1;
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any one notification flag is set. The flags cover temperature,
        /// dew point, apparent temperature, humidity, wind, pressure, rain, frost/freeze/storm and
        /// indoor temperature. NotifyWeatherEvents is the dialog that edits them.
        /// </summary>
        private bool WeatherEventsEnabled()
        {
            bool notify = options.notifyTempLT || options.notifyTempGT || options.notifyTempC;
            notify = notify || options.notifyDewLT || options.notifyDewGT || options.notifyDewC;
            notify = notify || options.notifyApparentLT || options.notifyApparentGT || options.notifyApparentC;
            notify = notify || options.notifyHumLT || options.notifyHumGT || options.notifyHumC;
            notify = notify || options.notifyWindGust || options.notifyWindAvg;
            notify = notify || options.notifyPressureLT || options.notifyPressureGT || options.notifyPressureC;
            notify = notify || options.notifyRainToday || options.notifyRain10M || options.notifyFirstRain;
            notify = notify || (options.notifyFrost || options.notifyFreeze || options.notifyStorm || options.notifyInTempGT || options.notifyInTempLT);
            return (notify);
        }

        /// <summary>
        /// After the event dialog closes, an empty event selection clears chkNotifyWeather and
        /// shows the warning label. Clearing the box fires chkNotifyWeather_CheckedChanged.
        /// </summary>
        private void WeatherEvents_Click(object sender, EventArgs e)
        {
            using (NotifyWeatherEvents frmMyDialog = new NotifyWeatherEvents())
            {
                frmMyDialog.ShowDialog();
                if (!WeatherEventsEnabled())
                {
                    chkNotifyWeather.Checked = false;
                    eventsConfigured.Visible = true;
                }
                else
                {
                    eventsConfigured.Visible = false;
                }
            }
        }

        /// <summary>
        /// Runs both when the box is checked and when it is cleared. Without a valid ID it only
        /// shows a message and leaves the box as it is. With incomplete email settings it clears
        /// the box.
        /// </summary>
        private void chkNotifyWeather_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!options.idvalid)
            {
                MessageBox.Show("Nimbus Forum ID Required for notification; register using button", "Notification disabled");
                return;
            }
            if (options.emailAddress == "" || options.emailServer == "" || options.SMTPport == 0)
            {
                MessageBox.Show("Email setup is not complete.  Notification cannot be turned on.  Set up Email before turning on notification.",
                    "Email Setup Incomplete");

                chkNotifyWeather.CheckState = CheckState.Unchecked;
                return;
            }

            // Checking the box with no events chosen opens the event dialog through PerformClick.
            // If the user still picks nothing, WeatherEvents_Click clears the box again.
            if (chkNotifyWeather.Checked)
            {
                if (!WeatherEventsEnabled())
                {
                    WeatherEvents.PerformClick();
                }
            }
        }

        /// <summary>
        /// After the box changes, the charts recompute through newvaliddata, but only when
        /// intdata.charts is set.
        /// </summary>
        private void chkDailyRain_CheckedChanged(object sender, EventArgs e)
        {
            chkDailyRain.Refresh();
            if (intdata.charts != null)
            {
                intdata.charts.newvaliddata();
            }
        }

        /// <summary>
        /// ID/PW changed; prompt for Forum verification
        /// </summary>

        #region ID/PW validation

        private void fixForumButton()
        {
            // The caption also acts as a mode flag: VISForum_Click compares the text with
            // "Register" to choose between opening registration and running validateUser. Changing
            // these strings changes that behavior.
            if (VISID.Text == "" || VISPW.Text == "")
            {
                VISForum.Text = "Register";
            }
            else
            {
                VISForum.Text = "Check ID";
            }
        }
        /// <summary>
        /// Any edit to the ID clears idvalid, so a changed ID must pass the server check again
        /// before internet features are enabled.
        /// </summary>
        private void VISID_TextChanged(object sender, System.EventArgs e)
        {
            // Text containing '@' is rejected by clearing the box. That assignment re-enters this
            // handler with empty text, which takes the "NOT valid" branch.
            if (VISID.Text.Contains("@"))
            {
                MessageBox.Show("An email address is not valid as a Forum ID.  Please use the user name you registered with.",
                                "Email address not valid here");
                VISID.Text = "";
            }
            if (VISID.Text != "")
            {
                VISID.ForeColor = System.Drawing.Color.Black;
                VISIDvalid.Text = "";
                options.idvalid = false;
                // Spaces are stripped, so "my id" becomes "myid". The reassignment re-enters this
                // handler, which then finds nothing left to strip.
                VISID.Text = VISID.Text.Replace(" ", "");
            }
            else
            {
                VISID.ForeColor = System.Drawing.Color.Red;
                VISIDvalid.Text = "ID is NOT valid";
                options.idvalid = false;
            }
            fixForumButton();
        }

        /// <summary>
        /// Same rules as VISID_TextChanged for the password, but without the '@' check or space
        /// stripping.
        /// </summary>
        private void VISPW_TextChanged(object sender, System.EventArgs e)
        {
            if (VISPW.Text != "")
            {
                VISPW.ForeColor = System.Drawing.Color.Black;
                VISIDvalid.Text = "";
                options.idvalid = false;
            }
            else
            {
                VISPW.ForeColor = System.Drawing.Color.Red;
                VISIDvalid.Text = "ID is NOT valid";
                options.idvalid = false;
            }
            fixForumButton();
        }
        /// <summary>
        /// Checks the ID and password in three cases. If either is empty, it turns off every
        /// internet feature and licensed feature flag. If idvalid is false, it asks the license
        /// server and, depending on the reply, restores the saved feature flags and enables the
        /// controls, or clears them and disables the controls. If the ID is already valid, it only
        /// updates the status label.
        /// </summary>
        private void validateUser()
        {
            if (init)
            {
                //
                // Validate
                //
                if (VISID.Text == "" || VISPW.Text == "")
                {
                    // Clearing the boxes below fires their CheckedChanged handlers. The service
                    // handlers respond by setting their options flags to false.
                    MessageBox.Show("Nimbus Forum ID required for Internet functions", "Nimbus Forum ID Required");
                    RunHTTPServer.CheckState = CheckState.Unchecked;
                    pwsUpdate.CheckState = CheckState.Unchecked;
                    wuUpdate.CheckState = CheckState.Unchecked;
                    wbUpdate.CheckState = CheckState.Unchecked;
                    mbwUpdate.CheckState = CheckState.Unchecked;
                    chkNotifyWeather.CheckState = CheckState.Unchecked;
                    chkemailEnabled.CheckState = CheckState.Unchecked;
                    
                    // Licensed Features
                    options.sql18sEnabled = false;
                    // The licensed feature flags are cleared only in options, not in the registry.
                    // A later successful check reads them back from the Licenses subkey.
                    options.sqlapEnabled = false;
                    options.sqlemEnabled = false;
                    options.MWElementsEnabled = false;
                    options.csv18sEnabled = false;
                    options.cwopEnabled = false;
                    options.runhttp = false;
                    options.wuEnabled = false;
                    options.pwsEnabled = false;
                    options.wbEnabled = false;
                    options.AcuLinkEnabled = false;
                    options.emailEnabled = false;
                    options.weatherNotify = false;
                    // Both label colors are updated so the user can see which field is empty.
                    options.idvalid = false;
                    if (VISID.Text == "")
                    {
                        labelVISID.ForeColor = Color.Red;
                    }
                    else
                    {
                        labelVISID.ForeColor = Color.Black;
                    }
                    if (VISPW.Text == "")
                    {
                        labelVISPW.ForeColor = Color.Red;
                    }
                    else
                    {
                        labelVISPW.ForeColor = Color.Black;
                    }
                    return;
                }
                if (!options.idvalid)
                {

                    // Because this branch only runs when idvalid is false, idstatus starts as
                    // "INVALID". It stays that way if the download fails, which leads to the
                    // failure branch.
                    string idstatus;
                    // Validate with website 
                    if (options.idvalid)
                    {
                        idstatus = "VALID";
                    }
                    else
                    {
                        idstatus = "INVALID";
                    }
                    using (WebClient wc = new WebClient())
                    {
                        // The User-Agent header carries the reader version, the ID and encrsalt,
                        // so the server can identify the installation.
                        wc.Headers.Add("User-Agent", "Mozilla/5.0 (Nimbus Reader User Validation " + options.readerVersion + "; " + options.VisID + "; " + options.encrsalt + ")");

                        // The request path joins the command, encrsalt and the encrypted "ID
                        // password" string (ID and password separated by one space), with '&'
                        // between the parts.
                        string ReqUrl = "http://license.nimbus.example:8080/VAL" + "&" + options.encrsalt + "&" + StringCipher.Encrypt(VISID.Text + " " + VISPW.Text, "CIPHER_PASSPHRASE_PLACEHOLDER");

                        try
                        {
                            // The response body is the status. Only the exact text "VALID" is
                            // accepted. A WebException is logged and leaves "INVALID". Other
                            // exception types are not caught here.
                            idstatus = wc.DownloadString(ReqUrl);
                        }
                        catch(WebException edl)
                        {
                            Logging.exceptionLog("VALIDATE1", edl);
                        }
                    }
                    if (idstatus == "VALID")
                    {
                        options.idvalid = true;
                        options.VisID = VISID.Text;
                        options.VisPW = VISPW.Text;
                        // ForumReg is written at once rather than at close, so the next Load can
                        // restore idvalid offline even if saveSettings never runs.
                        Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "ForumReg", Convert.ToBase64String(Encoding.UTF8.GetBytes(options.VisID + options.VisPW)), RegistryValueKind.String);
                        VISIDvalid.Text = "ID is valid";
                        VISIDvalid.ForeColor = Color.DarkGreen;
                        // The email caption is restored from the completeness test, because the
                        // invalid path had set it to "DISABLED".
                        if (options.emailAddress != "" && options.emailServer != "" && options.SMTPport != 0)
                        {
                            emailTest.Text = "Settings OK";
                        }
                        else
                        {
                            emailTest.Text = "Settings";
                        }
                        // Each saved feature flag is read again from the registry because the
                        // invalid path had cleared the boxes. Setting Checked now fires the
                        // service handlers with idvalid true, which may open a configuration
                        // dialog if a service has no station credentials.
                        using (RegistryKey regkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Notification"))
                        {
                            options.emailEnabled = ((string)regkey.GetValue("ReaderEmailEnabled", "Unchecked") == "Checked");
                            chkemailEnabled.Checked = options.emailEnabled;
                        }
                        using (RegistryKey regkeya = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\MiniWeb"))
                        {
                            options.runhttp = ((string)regkeya.GetValue("RunHTTP", "Unchecked") == "Checked");
                            RunHTTPServer.Checked = options.runhttp;
                        }
                        using (RegistryKey regkey1 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WeatherUnderground"))
                        {
                            options.wuEnabled = ((string)regkey1.GetValue("WUEnabled", "Unchecked") == "Checked");
                            wuUpdate.Checked = options.wuEnabled;
                        }
                        using (RegistryKey regkey2 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Options"))
                        {
                            options.weatherNotify = ((string)regkey2.GetValue("WeatherNotify", "Unchecked") == "Checked");
                            chkNotifyWeather.Checked = options.weatherNotify;
                        }
                        using (RegistryKey regkey3 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\AcuLink"))
                        {
                            options.AcuLinkEnabled = ((string)regkey3.GetValue("MBWEnabled", "Unchecked") == "Checked");
                            mbwUpdate.Checked = options.AcuLinkEnabled;
                        }
                        using (RegistryKey regkey4 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WeatherBug"))
                        {
                            options.wbEnabled = ((string)regkey4.GetValue("WBEnabled", "Unchecked") == "Checked");
                            wbUpdate.Checked = options.wbEnabled;
                        }
                        using (RegistryKey regkey5 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\PWSWeather"))
                        {
                            options.pwsEnabled = ((string)regkey5.GetValue("PWSEnabled", "Unchecked") == "Checked");
                            pwsUpdate.Checked = options.pwsEnabled;
                        }
                        // License flags are restored into options only. No control on this form
                        // shows them.
                        using (RegistryKey regkey6 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses"))
                        {
                            options.csv18sEnabled = ((string)regkey6.GetValue("CSV18SEnabled", "Unchecked") == "Checked");
                            options.sql18sEnabled = ((string)regkey6.GetValue("SQL18SEnabled", "Unchecked") == "Checked");
                            options.cwopEnabled = ((string)regkey6.GetValue("CWOPEnabled", "Unchecked") == "Checked");                                
                            options.sqlemEnabled = ((string)regkey6.GetValue("SQLEMEnabled", "Unchecked") == "Checked");
                            options.sqlapEnabled = ((string)regkey6.GetValue("SQLAPEnabled", "Unchecked") == "Checked");
                            options.MWElementsEnabled = ((string)regkey6.GetValue("MWEBEnabled", "Unchecked") == "Checked");
                        }
                        // Enables exactly the controls that Load and the failure branch disable.
                        emailTest.Enabled = true;
                        WeatherEvents.Enabled = true;
                        chkNotifyWeather.Enabled = true;
                        chkemailEnabled.Enabled = true;
                        Clock.Enabled = true;
                        LOS.Enabled = true;
                        mbwUpdate.Enabled = true;
                        pwsUpdate.Enabled = true;
                        wuUpdate.Enabled = true;
                        wbUpdate.Enabled = true;
                        DoConfigAcuLink.Enabled = true;
                        DoConfigPWS.Enabled = true;
                        DoConfigWB.Enabled = true;
                        DoConfigWU.Enabled = true;
                        RunHTTPServer.Enabled = true;
                        HTTPport.Enabled = true;
                        LogHTTPRequests.Enabled = true;
                        MWtitle.Enabled = true;
                    }
                    else
                    {
                        // A reply containing "ACTI" means the account is not yet activated. Any
                        // other reply, including a failed download, gets the general failure
                        // message.
                        if (idstatus.Contains("ACTI"))
                        {
                            MessageBox.Show("Your user account must be activated before you can validate your ID.  Please look for the email coming from the Nimbus Forum for details.",
                                        "Activation Required");
                        }
                        else
                        {
                            MessageBox.Show("We are unable to validate your Nimbus Forum ID at this time.  Please try again later, or check your Forum ID and password; changing your password on the Forum sometimes fixes problems.",
                                    "Validation failed");
                        }
                        // The failure path clears the same boxes and options flags as the empty-ID
                        // path and also disables the controls. idvalid is already false here.
                        VISIDvalid.Text = "ID is INVALID";
                        VISIDvalid.ForeColor = Color.Red;
                        RunHTTPServer.CheckState = CheckState.Unchecked;
                        pwsUpdate.CheckState = CheckState.Unchecked;
                        wuUpdate.CheckState = CheckState.Unchecked;
                        wbUpdate.CheckState = CheckState.Unchecked;
                        mbwUpdate.CheckState = CheckState.Unchecked;
                        chkNotifyWeather.CheckState = CheckState.Unchecked;
                        chkemailEnabled.CheckState = CheckState.Unchecked;

                        // Licensed Features
                        options.sql18sEnabled = false;
                        options.sqlapEnabled = false;
                        options.sqlemEnabled = false;
                        options.MWElementsEnabled = false;
                        options.csv18sEnabled = false;
                        options.cwopEnabled = false;
                        options.runhttp = false;
                        options.wuEnabled = false;
                        options.pwsEnabled = false;
                        options.wbEnabled = false;
                        options.AcuLinkEnabled = false;
                        options.emailEnabled = false;
                        options.weatherNotify = false;
                        // "DISABLED" also stops SupportZIP_Click from emailing, because that
                        // method only sends when the caption is "Settings OK".
                        emailTest.Text = "DISABLED";
                        emailTest.Enabled = false;
                        WeatherEvents.Enabled = false;
                        chkNotifyWeather.Enabled = false;
                        chkemailEnabled.Enabled = false;
                        Clock.Enabled = false;
                        LOS.Enabled = false;
                        mbwUpdate.Enabled = false;
                        pwsUpdate.Enabled = false;
                        wuUpdate.Enabled = false;
                        wbUpdate.Enabled = false;
                        DoConfigAcuLink.Enabled = false;
                        DoConfigPWS.Enabled = false;
                        DoConfigWB.Enabled = false;
                        DoConfigWU.Enabled = false;
                        RunHTTPServer.Enabled = false;
                        HTTPport.Enabled = false;
                        LogHTTPRequests.Enabled = false;
                        MWtitle.Enabled = false;
                    }
                }
                else 
                {
                    // Already valid, so no network call is made and the label just confirms it.
                    VISIDvalid.Text = "ID is valid";
                    VISIDvalid.ForeColor = Color.DarkGreen;
                }
            }
        }
        #endregion

        /// <summary>
        /// Only checking the box triggers validation. options.runhttp is updated from the box when
        /// the form closes.
        /// </summary>
        private void RunHTTPServer_CheckedChanged(object sender, System.EventArgs e)
        {
            if (RunHTTPServer.Checked)
            {
                validateUser();
            }
        }
        /// <summary>
        /// The same pattern is used for every reporting service. When the box is checked, validate
        /// if needed. Then, if the ID is valid, either open the service's configuration dialog
        /// (when the station ID or password is empty) or mark the service enabled. If validation
        /// fails, validateUser clears the box, which re-enters here and sets the flag to false.
        /// </summary>
        private void pwsUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (pwsUpdate.Checked)
            {
                if (!options.idvalid)
                {
                    validateUser();
                }
                if (options.idvalid)
                {
                    if (options.pwsStationID == "" || options.pwsPassword == "")
                    {
                        // DoConfigPWS_Click sets the box from options after its dialog closes, so
                        // the final state is decided there.
                        DoConfigPWS.PerformClick();
                        return;
                    }
                    else
                    {
                        options.pwsEnabled = true;
                        return;
                    }
                }
            }
            else 
            { 
                // Clearing the box disables the service right away in options. The registry is
                // updated when the form closes.
                options.pwsEnabled = false;
            }
        }

        /// <summary>
        /// Same flow as pwsUpdate_CheckedChanged, using the Weather Underground station ID and
        /// password.
        /// </summary>
        private void wuUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (wuUpdate.Checked)
            {
                if (!options.idvalid)
                {
                    validateUser();
                }
                if (options.idvalid)
                {
                    if (options.wuStationID == "" || options.wuPassword == "")
                    {
                        DoConfigWU.PerformClick();
                        return;
                    }
                    else
                    {
                        options.wuEnabled = true;
                        return;
                    }
                }
            }
            else
            {
                options.wuEnabled = false;
            }
        }

        /// <summary>
        /// In "Register" mode it sets options.registering and opens the forum registration page in
        /// the default browser. Otherwise it clears idvalid so that validateUser always asks the
        /// server, even for an ID that was valid before.
        /// </summary>
        private void VISForum_Click(object sender, EventArgs e)
        {
            if (VISForum.Text == "Register")
            {
                options.registering = true;
                System.Diagnostics.Process.Start("http://forum.nimbus.example/index.php?action=register");
            }
            else
            {
                options.idvalid = false;
                VISIDvalid.Text = "";
                validateUser();
            }
            return;
        }

        /// <summary>
        /// Returns true only when the window rectangle starts at non-negative coordinates and fits
        /// inside the virtual screen's width and height, and the caller takes true to mean the
        /// position may be used. Example: location (477,284) with size (290,300) on a 1920x1080
        /// screen gives 767 ≤ 1920 and 584 ≤ 1080, so the result is true.
        /// </summary>
        static bool GeometryIsBizarreLocation(Point  loc, Size size)
        {
            if (loc.X < 0 || loc.Y < 0)
                return false;

            if ((loc.X + size.Width) > SystemInformation.VirtualScreen.Width)
                return false;

            if ((loc.Y + size.Height) > SystemInformation.VirtualScreen.Height)
                return false;

            return true;
        }

        static bool GeometryIsBizarreSize(Size size)
        {
            if (size.Height > Screen.PrimaryScreen.WorkingArea.Height)
                return false;

            if (size.Width > Screen.PrimaryScreen.WorkingArea.Width)
                return false;

            return true;
        }


        /// <summary>
        /// Parses the "X|Y|Width|Height|WindowState" text written by GeometryToString. An empty
        /// string changes nothing. Fewer than five fields throw IndexOutOfRangeException, and
        /// non-numeric fields throw FormatException.
        /// </summary>
        static void GeometryFromString(string thisWindowGeometry, Form formIn)
        {
            if (string.IsNullOrEmpty(thisWindowGeometry))
                return;

            string[] parts = thisWindowGeometry.Split('|');
            // The fifth field is a FormWindowState name. Only "Normal" and "Maximized" are
            // handled, so a saved "Minimized" leaves the default placement.
            string fs = parts[4];
            if (fs == "Normal")
            {
                Point location = new Point(int.Parse(parts[0]), int.Parse(parts[1]));
                Size  size   = new Size(int.Parse(parts[2]), int.Parse(parts[3]));

                // Only the location is applied. The saved size is used just for the fit test,
                // because this dialog has a fixed border.
                bool shouldBeVisible = GeometryIsBizarreLocation(location, size);
                if (shouldBeVisible)
                {
                    formIn.Location = location;
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState   = FormWindowState.Normal;
                }
            }
            else if (fs == "Maximized")
            {
                // A maximized window gets a fixed restore position of (100,100).
                formIn.Location = new Point(100, 100);
                formIn.StartPosition = FormStartPosition.Manual;
                formIn.WindowState   = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// Produces the format that GeometryFromString parses, for example
        /// "477|284|290|300|Normal".
        /// </summary>
        private static String GeometryToString(System.Windows.Forms.Form mainForm)
        {
            //
            //  Format: 477|284|290|300|Maximized
            //
            string thisWindowGeometry =
            (
                       mainForm.Location.X.ToString() + "|" +
                       mainForm.Location.Y.ToString() + "|" +
                       mainForm.Size.Width.ToString() + "|" +
                       mainForm.Size.Height.ToString() + "|" +
                       mainForm.WindowState.ToString()
                       );
            return thisWindowGeometry;
        }

        /// <summary>
        /// Every close saves the settings first, so FrmMy.ReportFeatures runs after saveSettings
        /// has copied the control values into options. The window geometry is stored afterwards.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            saveSettings();
            FrmMy.ReportFeatures();
            String _strWindowGeometry = GeometryToString(this);
            RegistryKey regkey11 = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            regkey11.SetValue("VISoptionsLocation", _strWindowGeometry, RegistryValueKind.String);
            regkey11.Close();
        }

        /// <summary>
        /// Both radio handlers end up here. When the units are switched, both buttons raise
        /// CheckedChanged, so updateHist can run twice.
        /// </summary>
        private void unitsImperial_CheckedChanged(object sender, EventArgs e)
        {
            if (unitsImperial.Checked)
            {
                options.unitsImperial = true;
            }
            else
            {
                options.unitsImperial = false;
            }
            if (intdata.hist != null)
            {
                intdata.hist.updateHist();
            }
        }

        /// <summary>
        /// Forwards to the imperial handler, which reads unitsImperial.Checked and so handles both
        /// directions.
        /// </summary>
        private void unitsMetric_CheckedChanged(object sender, EventArgs e)
        {
            unitsImperial_CheckedChanged(this, e);
        }

        /// <summary>
        /// Builds a support package. It needs the debug log acu35log.txt in the startup folder;
        /// otherwise it only shows the "Generate Debug Log First" hint. The Ticket dialog fills
        /// support.subject, and an empty subject means nothing is sent. The button stays disabled
        /// for the rest of this dialog's life.
        /// </summary>
        private void SupportZIP_Click(object sender, EventArgs e)
        {
            SupportZIP.Enabled = false;
            string path = Application.StartupPath;
            path = path + "\\";
            if (File.Exists(path + "acu35log.txt"))
            {
                using (Ticket frmMyDialog = new Ticket())
                {
                    frmMyDialog.ShowDialog();
                    if (support.subject != "")
                    {


                        // ZipFile.CreateFromDirectory throws if the target zip already exists, so
                        // an old package is removed first.
                        if (File.Exists(path + options.encrsalt + ".zip"))
                        {
                            File.Delete(path + options.encrsalt + ".zip");
                        }
                        // The staging folder is named after encrsalt. CreateDirectory does nothing
                        // if the folder already exists.
                        System.IO.Directory.CreateDirectory(path + options.encrsalt);

                        // reg.exe exports the program's registry branch into the staging folder as
                        // <VisID>.reg, and /y overwrites an existing file. A null process result
                        // goes to the error message at the end.
                        var proc = System.Diagnostics.Process.Start("reg.exe", "export HKCU\\Software\\VIS \"" + path + options.encrsalt + "\\" + options.VisID + ".reg\" /y");
                        if (proc != null)
                        {
                            do
                            {
                            } while (!proc.HasExited);
                            // A second registry branch is exported the same way to <VisID>.wd.reg.
                            proc = System.Diagnostics.Process.Start("reg.exe", "export HKCU\\wdisplayftp.ini\\acuritedata \"" + path + options.encrsalt + "\\" + options.VisID + ".wd.reg\" /y");
                            if (proc != null)
                            {
                                do
                                {
                                } while (!proc.HasExited);

                                // The debug log is always copied. The two optional logs are copied
                                // only when they exist.
                                File.Copy(path + "acu35log.txt", path + options.encrsalt + "\\acu35log.txt", true);
                                if (File.Exists(path + "visdump.txt"))
                                {
                                    File.Copy(path + "visdump.txt", path + options.encrsalt + "\\visdump.txt", true);
                                }
                                if (File.Exists(path + "vislog.txt"))
                                {
                                    File.Copy(path + "vislog.txt", path + options.encrsalt + "\\vislog.txt", true);
                                    // The text from the main window's log box is added to the
                                    // copied log, so the package includes messages that may not be
                                    // in the file.
                                    File.AppendAllText(path + options.encrsalt + "\\vislog.txt", GenericHid.FrmMy.LogMessageBox.Text);
                                }

                                // Everything in the staging folder goes into <startup
                                // folder>\<encrsalt>.zip.
                                System.IO.Compression.ZipFile.CreateFromDirectory(path + options.encrsalt, path + options.encrsalt + ".zip");
                                // Directory.Delete without recursion requires an empty folder, so
                                // every file copied into the staging folder must be deleted before
                                // the folder itself is.
                                File.Delete(path + options.encrsalt + "\\acu35log.txt");
                                if (File.Exists(path + options.encrsalt + "\\visdump.txt"))
                                {
                                    File.Delete(path + options.encrsalt + "\\visdump.txt");
                                }
                                if (File.Exists(path + options.encrsalt + "\\" + options.VisID + ".reg"))
                                {
                                    File.Delete(path + options.encrsalt + "\\" + options.VisID + ".reg");
                                }
                                if (File.Exists(path + options.encrsalt + "\\" + options.VisID + ".wd.reg"))
                                {
                                    File.Delete(path + options.encrsalt + "\\" + options.VisID + ".wd.reg");
                                }
                                if (File.Exists(path + options.encrsalt + "\\vislog.txt"))
                                {
                                    File.Delete(path + options.encrsalt + "\\vislog.txt");
                                }
                                System.IO.Directory.Delete(path + options.encrsalt);
                                // Deleting the original debug log means the next package needs a
                                // fresh log. Until one exists, this button only shows the
                                // DebugLogRequired hint.
                                File.Delete(path + "acu35log.txt");

                                bool emailOK = false;
                                // The caption "Settings OK" is the only sign that email is
                                // configured. Without it, the package is not emailed and the user
                                // is told to attach the zip by hand.
                                if (emailTest.Text == "Settings OK")
                                {
                                    // The message comes from the user's configured address, and
                                    // its body holds encrsalt and the current local time so the
                                    // package can be matched to this installation.
                                    MailMessage message = new MailMessage(options.emailAddress, "support@nimbus.example", "Support Package", options.encrsalt + " " + DateTime.Now.ToString());
                                    SmtpClient client = new SmtpClient(options.emailServer);
                                    Attachment attachment1 = new Attachment(path + options.encrsalt + ".zip", "application/octet-stream");
                                    message.Attachments.Add(attachment1);
                                    client.UseDefaultCredentials = false;
                                    // A 5000 ms timeout keeps the dialog from blocking for long on
                                    // an unreachable server.
                                    client.Timeout = 5000;
                                    if (options.emailSSL)
                                    {
                                        client.EnableSsl = true;
                                    }
                                    else
                                    {
                                        client.EnableSsl = false;
                                    }
                                    client.Port = options.SMTPport;
                                    if (options.emailAuthentication)
                                    {
                                        // Credentials are set only when the email settings require
                                        // authentication. Otherwise the message is sent without
                                        // any, since default credentials are turned off.
                                        client.Credentials = new System.Net.NetworkCredential(options.emailUsername, options.emailPassword);
                                    }
                                    // A send failure is logged and emailOK stays false, so the
                                    // message shown later tells the user to attach the zip
                                    // themselves.
                                    try
                                    {
                                        client.Send(message);
                                        emailOK = true;
                                    }
                                    catch (Exception esmtp)
                                    {
                                        Logging.exceptionLog("SUPPORTSMTP", esmtp);
                                    }
                                    finally
                                    {
                                        // The attachment holds the zip file open, so it is
                                        // disposed in every case.
                                        attachment1.Dispose();
                                        client.Dispose();
                                        message.Dispose();
                                    }
                                }

                                //
                                // Post the support ticket
                                //
                                string ticketID = "NODATA";
                                // A ticket is posted only with a non-empty ID and password and a
                                // valid ID. Otherwise ticketID stays "NODATA" and the
                                // manual-ticket message is shown.
                                if (options.VisID != "" && options.VisPW != "" && options.idvalid)
                                {
                                    using (WebClient wc = new WebClient())
                                    {
                                        wc.Headers.Add("User-Agent", "Mozilla/5.0 (Nimbus Reader Support Ticket " + options.readerVersion + "; " + options.VisID + "; " + options.encrsalt + ")");

                                        // Same layout as the validation request, with the ticket
                                        // subject, the description and the forum flag appended in
                                        // that order, separated by '&'.
                                        string ReqUrl = "http://license.nimbus.example:8080/TKT" + "&" + options.encrsalt + "&" + StringCipher.Encrypt(options.VisID + " " + options.VisPW, "CIPHER_PASSPHRASE_PLACEHOLDER")
                                            + "&" + support.subject + "&" + support.description + "&" + support.forumChecked.ToString();

                                        try
                                        {
                                            ticketID = wc.DownloadString(ReqUrl);
                                        }
                                        catch(WebException elicl)
                                        {
                                            Logging.exceptionLog("POSTTKT", elicl);
                                        }

                                    }
                                }
                                // A reply of "POSTED <id>" means success, and the second
                                // space-separated token is shown. For example, "POSTED 1234" gives
                                // "1234". A reply of just "POSTED" would make the index throw.
                                if (ticketID.StartsWith("POSTED"))
                                {
                                    string tk = ticketID.Split(' ')[1];
                                    // The message depends on whether the email was sent. If it was
                                    // not, the user is asked to attach the zip at the path shown.
                                    if (emailOK)
                                    {
                                        MessageBox.Show("A new support file has been sent to Nimbus.  The support ticket ID " + tk + " should be referenced in your support request." +
                                            "\r\n\r\nA new topic has been created in the SupportTickets board with this\r\nticket ID.  Please post in that ticket any additional information,\r\nincluding screen shots, attachments, etc.", "Support Package Created");
                                    }
                                    else
                                    {
                                        MessageBox.Show("A new topic has been created in the SupportTickets board with the\r\n" + "ticket ID " + tk + ".  Please post in that ticket any\r\nadditional information, including screen shots, attachments, etc.\r\n" +
                                             path + options.encrsalt + ".zip should be posted in that ticket\r\nas an attachment.", "Support Package Created");
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Unable to create support ticket automatically; please visit the Forum" +
                                        "\r\nto create a support ticket in the SupportTickets board.\r\n\r\n" +
                                        path + options.encrsalt + ".zip should be posted in that ticket" +
                                        "\r\nas an attachment.  Please also describe the problem in as much detail" +
                                        "\r\nas possible, including screen shots and other attachments as needed.", "Support Package Created");
                                }
                            }
                            else
                            {
                                // The second export could not start.
                                MessageBox.Show("Unable to export settings to file", "Error creating support package");
                            }
                        }
                        else
                        {
                            // The first export could not start. The staging folder has been
                            // created, and the old zip, if any, is already deleted.
                            MessageBox.Show("Unable to export settings to file", "Error creating support package");
                        }
                    }
                }
            }
            else
            {
                // No debug log exists, so the hint asks the user to enable Debug Log and reproduce
                // the problem first.
                DebugLogRequired.Visible = true;
            }
        }
        /// <summary>
        /// After the dialog, missing credentials force the service off. The box is then set from
        /// options.wuEnabled. This fires wuUpdate_CheckedChanged when the state changes, and
        /// clearing the box there keeps the flag false.
        /// </summary>
        private void DoConfigWU_Click(object sender, EventArgs e)
        {
            using (ConfigWU frmMyDialog = new ConfigWU())
            {
                frmMyDialog.ShowDialog();
            }
            if (options.wuStationID == "" || options.wuPassword == "")
            {
                options.wuEnabled = false;
            }
            wuUpdate.CheckState = (options.wuEnabled) ? CheckState.Checked : CheckState.Unchecked;
        }
        /// <summary>
        /// Same as DoConfigWU_Click, using the PWS station ID and password.
        /// </summary>
        private void DoConfigPWS_Click(object sender, EventArgs e)
        {
            using (ConfigPWS frmMyDialog = new ConfigPWS())
            {
                frmMyDialog.ShowDialog();
            }
            if (options.pwsStationID == "" || options.pwsPassword == "")
            {
                options.pwsEnabled = false;
            }
            pwsUpdate.CheckState = (options.pwsEnabled) ? CheckState.Checked : CheckState.Unchecked;
        }

         /// <summary>
         /// Turning on the debug log hides the "Generate Debug Log First" hint and forces the log
         /// level to Verbose (index 2). Setting SelectedIndex also updates options through
         /// LogLevel_SelectedIndexChanged. Turning it off leaves the log level as it is.
         /// </summary>
         private void chkDebug_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDebug.Checked)
            {
                DebugLogRequired.Visible = false;
            }
            options.debug = chkDebug.Checked;
            if (options.debug)
            {
                options.logLevel = 2;
                LogLevel.SelectedIndex = 2;
                LogLevel.Refresh();
            }
        }

        /// <summary>
        /// The CSV dialog works on its own settings. Nothing on this form changes after it closes.
        /// </summary>
        private void DoCSVOptions_Click(object sender, EventArgs e)
        {
            using (CSVoptions frmMyDialog = new CSVoptions())
            {
                frmMyDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Same flow as pwsUpdate_CheckedChanged, but this service needs three fields: publisher
        /// ID, station number and password.
        /// </summary>
        private void wbUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (wbUpdate.Checked)
            {
                if (!options.idvalid)
                {
                    validateUser();
                }
                if (options.idvalid)
                {
                    if (options.wbPubID == "" || options.wbStationNum == "" || options.wbPassword == "")
                    {
                        DoConfigWB.PerformClick();
                        return;
                    }
                    else
                    {
                        options.wbEnabled = true;
                        return;
                    }
                }
            }
            else 
            {
                options.wbEnabled = false;
            }
        }

        /// <summary>
        /// Any empty field among the three forces the service off before the box is set from
        /// options.
        /// </summary>
        private void DoConfigWB_Click(object sender, EventArgs e)
        {
            using (ConfigWB frmMyDialog = new ConfigWB())
            {
                frmMyDialog.ShowDialog();
            }
            if (options.wbPubID == "" || options.wbStationNum == "" || options.wbPassword == "")
            {
                options.wbEnabled = false;
            }
            wbUpdate.CheckState = (options.wbEnabled) ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// Only a validated forum ID may open the license dialog.
        /// </summary>
        private void DoLicenseOptions_Click(object sender, EventArgs e)
        {
            if (options.idvalid)
            {
                using (Licenses frmMyDialog = new Licenses())
                {
                    frmMyDialog.ShowDialog();
                }
            }
            else
            {
                MessageBox.Show("You must be a forum member to request licensed features", "Forum Membership Required");
            }
        }

        /// <summary>
        /// A MAC value shorter than 12 characters counts as not configured and turns the service
        /// off.
        /// </summary>
        private void DoConfigAcuLink_Click(object sender, EventArgs e)
        {
            using (ConfigAcuLink frmMyDialog = new ConfigAcuLink())
            {
                frmMyDialog.ShowDialog();
            }
            if (options.AcuLinkMAC.Length < 12)
            {
                options.AcuLinkEnabled = false;
            }
            mbwUpdate.CheckState = (options.AcuLinkEnabled) ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// Same flow as the other services, with the 12-character MAC length as the configuration
        /// test.
        /// </summary>
        private void mbwUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (mbwUpdate.Checked)
            {
                if (!options.idvalid)
                {
                    validateUser();
                }
                if (options.idvalid)
                {
                    if (options.AcuLinkMAC.Length < 12)
                    {
                        DoConfigAcuLink.PerformClick();
                        return;
                    }
                    else
                    {
                        options.AcuLinkEnabled = true;
                        return;
                    }
                }
            }
            else
            {
                options.AcuLinkEnabled = false;
            }
        }

        /// <summary>
        /// Runs on any change. Without a valid ID, or with incomplete email settings, it shows a
        /// message and forces the box off, which re-enters this handler with the box cleared.
        /// </summary>
        private void chkemailEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (!options.idvalid)
            {
                MessageBox.Show("Nimbus Forum ID Required for notification; register using button", "Notification disabled");
                chkemailEnabled.CheckState = CheckState.Unchecked;
                return;
            }
            if (options.emailAddress == "" || options.emailServer == "" || options.SMTPport == 0)
            {
                MessageBox.Show("Email setup is not complete.  Notification cannot be turned on.  Set up Email before turning on notification.",
                    "Email Setup Incomplete");

                chkemailEnabled.CheckState = CheckState.Unchecked;
            }
        }

        /// <summary>
        /// The county dialog leaves its choice in alertdata.alertSelect, which is always copied
        /// into alertCode, so the dialog decides what a cancel leaves there. The county name is
        /// then looked up as in Load, and it is blank for an empty code, an old schema or a failed
        /// lookup.
        /// </summary>
        private void NWSSelectCounty_Click(object sender, EventArgs e)
        {
            using (NWSCountySelect frmMyDialog = new NWSCountySelect())
            {
                frmMyDialog.ShowDialog();
            }
            alertdata.alertCode = alertdata.alertSelect;
            NWScode.Text = alertdata.alertCode;
            if (alertdata.alertCode.Length > 0)
            {
                if (options.SQLschemaVersion > 1.9f)
                {
                    using (VISReader context = new VISReader(options.SQLConnectString))
                    {
                        try
                        {
                            // First() throws when no row matches. The catch turns that, or a
                            // database error, into a blank county name.
                            CountyName.Text = context.NWScode.Where(d => d.Code == NWScode.Text).First().County;
                        }
                        catch
                        {
                            CountyName.Text = "";
                        };
                    }
                }
                else
                {
                    CountyName.Text = "";
                    return;
                }
            }
            else
            {
                CountyName.Text = "";
            }
        }

        /// <summary>
        /// Unlike most settings, this one is written to the registry at once, as "True" or "False".
        /// It also runs when Load sets the box.
        /// </summary>
        private void SlowMarquee_CheckedChanged(object sender, EventArgs e)
        {
            options.slowMarquee = SlowMarquee.Checked;
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "SlowMarquee", options.slowMarquee.ToString(), RegistryValueKind.String);

        }

        /// <summary>
        /// The visible status text is painted with Refresh before validateUser makes its network
        /// request on the UI thread, which blocks the form until the request finishes. Setting init
        /// first is what allows that validation to run.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            init = true;
            VISIDvalid.Text = "Validating...";
            this.Refresh();
            validateUser();
        }

        /// <summary>
        /// Opens the PDF next to the executable with whatever program the shell associates with PDF
        /// files.
        /// </summary>
        private void Help_Click(object sender, EventArgs e)
        {

            System.Diagnostics.Process.Start(Application.StartupPath + "\\VISReader-Documentation.pdf");

        }

        /// <summary>
        /// F1 opens the same document as the "?" button.
        /// </summary>
        private void Form1_HelpRequested(object sender, HelpEventArgs hlpevent)
        {

            System.Diagnostics.Process.Start(Application.StartupPath + "\\VISReader-Documentation.pdf");
        }

        /// <summary>
        /// The index maps to Terse=0, Normal=1, Verbose=2. It is written to the registry as a DWord
        /// when the form closes.
        /// </summary>
        private void LogLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            options.logLevel = LogLevel.SelectedIndex;
        }
    }
}
