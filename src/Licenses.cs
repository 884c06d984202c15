/*
 * Each licensed switch is loaded and saved through LoadSwitch and SaveSwitch, which pair one check
 * box with its options.license* flag and one value name under the Licenses key. SaveSettings
 * applies the rules between switches and writes the SQL and CWOP values only while their licence
 * holds. AprsLatLon and AprsPart turn the decimal position into the APRS text stored beside it.
 * The LookUp button opens ConfigLL and then copies the saved station position into the field.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GenericHid
{
	/// <summary>
	/// Dialog for the licensed features. Each switch can be set only while its licence holds
	/// (options.license*, set by GetLicenses); an unlicensed switch stays off and is saved as
	/// "Unchecked" under Licenses, as the tick's licence checks also write it. Also keeps the SQL
	/// connection string (Licenses\SQL\SQLstring) and the CWOP login and position
	/// (Licenses\CWOP\CWOPID, CWOPV, CWOPLatLon in APRS form, CWOPDecLL in decimal degrees).
	/// </summary>
	public class Licenses : System.Windows.Forms.Form
	{
		/// <summary>
		/// Six switch boxes. Each is enabled only while its licence holds.
		/// </summary>
		private CheckBox CSV18S;
		private CheckBox SQL18S;
		private CheckBox SQLEM;
		private CheckBox SQLAP;
		private CheckBox CWOPchk;
		private CheckBox MWEB;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private TextBox SQLstring;
		private TextBox CWOPID;
		private TextBox CWOPV;
		private TextBox CWOPDecLL;
		private Button LookUp;
		private Button btnSave;
		private Button btnCancel;

		public Licenses()
		{
			InitializeComponent();
		}

		private void Licenses_Load(object sender, EventArgs e)
		{
			// CreateSubKey opens the key, or creates it when missing, so a first run reads the
			// defaults.
			using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses"))
			{
				LoadSwitch(CSV18S, options.license18S, rkey, "CSV18SEnabled");
				LoadSwitch(SQL18S, options.licenseSQL18S, rkey, "SQL18SEnabled");
				LoadSwitch(SQLEM, options.licenseSQLNOT, rkey, "SQLEMEnabled");
				LoadSwitch(SQLAP, options.licenseSQLARB, rkey, "SQLAPEnabled");
				LoadSwitch(CWOPchk, options.licenseCWOP, rkey, "CWOPEnabled");
				LoadSwitch(MWEB, options.licenseMiniWeb, rkey, "MWEBEnabled");
			}
			using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses\\SQL"))
			{
				SQLstring.Text = (string)rkey.GetValue("SQLstring", "");
			}
			using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses\\CWOP"))
			{
				CWOPID.Text = (string)rkey.GetValue("CWOPID", "");
				// -1 is the passcode of a station without an amateur radio call sign.
				CWOPV.Text = (string)rkey.GetValue("CWOPV", "-1");
				CWOPDecLL.Text = (string)rkey.GetValue("CWOPDecLL", "");
			}
			// With no CWOP position stored yet, the station position is offered in its place.
			if (CWOPDecLL.Text == "")
			{
				CWOPDecLL.Text = StationLL();
			}
			// Unlicensed fields are greyed out, and SaveSettings skips them as well, so their
			// stored values stay as they are.
			SQLstring.Enabled = options.licenseSQL18S;
			CWOPID.Enabled = CWOPV.Enabled = CWOPDecLL.Enabled = LookUp.Enabled = options.licenseCWOP;
		}

		private static void LoadSwitch(CheckBox box, bool licensed, RegistryKey rkey, string name)
		{
			box.Enabled = licensed;
			// A missing value reads as "Unchecked". A stored "Checked" does not count while the
			// licence is missing.
			box.Checked = licensed && (string)rkey.GetValue(name, "Unchecked") == "Checked";
		}

		private static bool SaveSwitch(bool on, RegistryKey rkey, string name)
		{
			rkey.SetValue(name, on ? "Checked" : "Unchecked", RegistryValueKind.String);
			// Returning the flag lets the caller save it and set the option in the same
			// expression.
			return on;
		}

		/// <summary>
		/// The station position that ConfigLL keeps under Options\DecLL, "" while never set.
		/// </summary>
		private static string StationLL()
		{
			// Registry.GetValue gives null when the key does not exist, and "0,0" is what an unset
			// position reads as. Both become "".
			string ll = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "DecLL", "0,0") ?? "0,0";
			return ll == "0,0" ? "" : ll;
		}

		/// <summary>
		/// "latitude,longitude" in decimal degrees to the APRS position CWOPsend puts after the
		/// time stamp: DDMM.mmN/DDDMM.mmW. For example "40.7128,-74.006" gives
		/// "4042.77N/07400.36W". Returns null when the text is not a valid position.
		/// </summary>
		internal static string AprsLatLon(string decLL)
		{
			// Invariant culture means the decimal mark is always a point. Text such as "40,7,-74"
			// splits into three parts and is rejected.
			string[] parts = decLL.Split(',');
			double lat, lon;
			if (parts.Length != 2
				|| !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
				|| !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out lon)
				|| Math.Abs(lat) > 90 || Math.Abs(lon) > 180)
			{
				return null;
			}
			return AprsPart(lat, 2) + (lat < 0 ? "S" : "N") + "/" + AprsPart(lon, 3) + (lon < 0 ? "W" : "E");
		}

		private static string AprsPart(double degrees, int width)
		{
			// Whole hundredths of a minute, so rounding never gives 60.00 minutes.
			long hundredths = (long)Math.Round(Math.Abs(degrees) * 6000);
			// For 40.7128: 40.7128 * 6000 rounds to 244277, which gives 40 whole degrees and 4277
			// hundredths, so "40" + "42.77". For 10.99999: the value rounds to 66000, giving
			// "1100.00" rather than "1060.00".
			return (hundredths / 6000).ToString(new string('0', width))
				+ ((hundredths % 6000) / 100.0).ToString("00.00", CultureInfo.InvariantCulture);
		}

		private void SaveSettings()
		{
			// The text is trimmed once, so the same value decides the SQL switch and is stored.
			string sqlString = SQLstring.Text.Trim();
			using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses"))
			{
				options.csv18sEnabled = SaveSwitch(options.license18S && CSV18S.Checked, rkey, "CSV18SEnabled");
				// SQL needs a connection; notification and program execution need SQL.
				options.sql18sEnabled = SaveSwitch(options.licenseSQL18S && SQL18S.Checked && sqlString != "", rkey, "SQL18SEnabled");
				// This must run after the line above, because SQLEM and SQLAP read the
				// sql18sEnabled value that was just saved.
				options.sqlemEnabled = SaveSwitch(options.licenseSQLNOT && SQLEM.Checked && options.sql18sEnabled, rkey, "SQLEMEnabled");
				options.sqlapEnabled = SaveSwitch(options.licenseSQLARB && SQLAP.Checked && options.sql18sEnabled, rkey, "SQLAPEnabled");
				options.cwopEnabled = SaveSwitch(options.licenseCWOP && CWOPchk.Checked, rkey, "CWOPEnabled");
				options.MWElementsEnabled = SaveSwitch(options.licenseMiniWeb && MWEB.Checked, rkey, "MWEBEnabled");
			}
			// Without the SQL licence, both the stored string and options.SQLConnectString are
			// left unchanged.
			if (options.licenseSQL18S)
			{
				using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses\\SQL"))
				{
					rkey.SetValue("SQLstring", sqlString, RegistryValueKind.String);
				}
				options.SQLConnectString = sqlString;
			}
			if (options.licenseCWOP)
			{
				using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses\\CWOP"))
				{
					// The ID is upper-cased before it is stored and before it is used.
					options.CWOPID = CWOPID.Text.Trim().ToUpper();
					options.CWOPV = CWOPV.Text.Trim();
					rkey.SetValue("CWOPID", options.CWOPID, RegistryValueKind.String);
					rkey.SetValue("CWOPV", options.CWOPV, RegistryValueKind.String);
					// A position that does not parse leaves the stored one.
					string aprs = AprsLatLon(CWOPDecLL.Text);
					if (aprs != null)
					{
						// The decimal text and its APRS form are written together, so the two stay
						// matching.
						rkey.SetValue("CWOPDecLL", CWOPDecLL.Text.Trim(), RegistryValueKind.String);
						rkey.SetValue("CWOPLatLon", aprs, RegistryValueKind.String);
						options.CWOPlatlon = aprs;
					}
				}
			}
			if (options.debug)
			{
				Logging.logIt(DateTime.Now.ToString() + " LI18 LICENSED FEATURES " + options.csv18sEnabled + " " + options.sql18sEnabled + " " + options.sqlemEnabled + " " + options.sqlapEnabled + " " + options.cwopEnabled + " " + options.MWElementsEnabled);
			}
		}

		private void LookUp_Click(object sender, EventArgs e)
		{
			// The station's position (ConfigLL) is kept for sun times; CWOP reports the same place.
			using (ConfigLL frmMyDialog = new ConfigLL())
			{
				// The dialog result is not checked. Whatever position ConfigLL has stored is read
				// again afterwards.
				frmMyDialog.ShowDialog();
			}
			string ll = StationLL();
			if (ll != "")
			{
				CWOPDecLL.Text = ll;
			}
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// Cancel is the form's CancelButton and closes the dialog without calling
			// SaveSettings.
			SaveSettings();
			Close();
		}

		private void InitializeComponent()
		{
			this.CSV18S = new CheckBox();
			this.SQL18S = new CheckBox();
			this.SQLEM = new CheckBox();
			this.SQLAP = new CheckBox();
			this.CWOPchk = new CheckBox();
			this.MWEB = new CheckBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.label4 = new Label();
			this.SQLstring = new TextBox();
			this.CWOPID = new TextBox();
			this.CWOPV = new TextBox();
			this.CWOPDecLL = new TextBox();
			this.LookUp = new Button();
			this.btnSave = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.CSV18S.Location = new System.Drawing.Point(12, 12);
			this.CSV18S.Size = new System.Drawing.Size(400, 22);
			this.CSV18S.Text = "18-second data to CSV";
			this.SQL18S.Location = new System.Drawing.Point(12, 38);
			this.SQL18S.Size = new System.Drawing.Size(400, 22);
			this.SQL18S.Text = "18-second data to SQL";
			this.label1.Location = new System.Drawing.Point(30, 66);
			this.label1.Size = new System.Drawing.Size(90, 20);
			this.label1.Text = "Connection";
			this.SQLstring.Location = new System.Drawing.Point(122, 64);
			this.SQLstring.Size = new System.Drawing.Size(290, 22);
			this.SQLEM.Location = new System.Drawing.Point(30, 92);
			this.SQLEM.Size = new System.Drawing.Size(382, 22);
			this.SQLEM.Text = "SQL Enhanced Notification";
			this.SQLAP.Location = new System.Drawing.Point(30, 118);
			this.SQLAP.Size = new System.Drawing.Size(382, 22);
			this.SQLAP.Text = "Arbitrary Program Execution";
			this.CWOPchk.Location = new System.Drawing.Point(12, 148);
			this.CWOPchk.Size = new System.Drawing.Size(400, 22);
			this.CWOPchk.Text = "CWOP reporting";
			this.label2.Location = new System.Drawing.Point(30, 176);
			this.label2.Size = new System.Drawing.Size(90, 20);
			this.label2.Text = "CWOP ID";
			this.CWOPID.Location = new System.Drawing.Point(122, 174);
			this.CWOPID.Size = new System.Drawing.Size(290, 22);
			this.label3.Location = new System.Drawing.Point(30, 204);
			this.label3.Size = new System.Drawing.Size(90, 20);
			this.label3.Text = "Passcode";
			this.CWOPV.Location = new System.Drawing.Point(122, 202);
			this.CWOPV.Size = new System.Drawing.Size(290, 22);
			this.label4.Location = new System.Drawing.Point(30, 232);
			this.label4.Size = new System.Drawing.Size(90, 20);
			this.label4.Text = "Lat,Lon";
			this.CWOPDecLL.Location = new System.Drawing.Point(122, 230);
			this.CWOPDecLL.Size = new System.Drawing.Size(205, 22);
			this.LookUp.Location = new System.Drawing.Point(333, 228);
			this.LookUp.Size = new System.Drawing.Size(79, 26);
			this.LookUp.Text = "Location";
			this.LookUp.Click += new EventHandler(this.LookUp_Click);
			this.MWEB.Location = new System.Drawing.Point(12, 262);
			this.MWEB.Size = new System.Drawing.Size(400, 22);
			this.MWEB.Text = "MiniWeb Elements";
			this.btnSave.Location = new System.Drawing.Point(256, 294);
			this.btnSave.Size = new System.Drawing.Size(75, 28);
			this.btnSave.Text = "Save";
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(337, 294);
			this.btnCancel.Size = new System.Drawing.Size(75, 28);
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnSave;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(424, 334);
			this.Controls.AddRange(new Control[] { this.CSV18S, this.SQL18S, this.label1, this.SQLstring, this.SQLEM, this.SQLAP, this.CWOPchk, this.label2, this.CWOPID, this.label3, this.CWOPV, this.label4, this.CWOPDecLL, this.LookUp, this.MWEB, this.btnSave, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "Licensed Features";
			this.Load += new EventHandler(this.Licenses_Load);
			this.ResumeLayout(false);
		}
	}
}
