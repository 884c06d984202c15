/*
 * Drives the option, licence, ticket and history dialogs without showing them. Reflect calls their
 * Load and button handlers directly, and controls are filled through the dialogs' private fields.
 * Results are checked in the registry and in the static options and support objects. The licence
 * and history tests put shared state back in finally blocks, so later tests in the serial FrmMain
 * collection start from known values.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static GenericHid.Tests.Reflect;

namespace GenericHid.Tests
{
	/// <summary>
	/// The dialogs Options opens: each one's save path, then the saved values read back by the
	/// dialog's own load, which reads the same registry values as Startup.
	/// </summary>
	[Collection("FrmMain")]
	public class DialogTests
	{
		const string Reg = "HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\";
		/// <summary>
		/// Registry value names for the six feature switches, listed in the same order as the check
		/// boxes in Boxes that save them.
		/// </summary>
		static readonly string[] Switches = { "CSV18SEnabled", "SQL18SEnabled", "SQLEMEnabled", "SQLAPEnabled", "CWOPEnabled", "MWEBEnabled" };
		static readonly string[] Boxes = { "CSV18S", "SQL18S", "SQLEM", "SQLAP", "CWOPchk", "MWEB" };

		/// <summary>
		/// Sets all six licence flags at once; Licenses uses them to decide which switches may be
		/// turned on.
		/// </summary>
		static void SetLicences(bool on)
		{
			options.license18S = options.licenseSQL18S = options.licenseSQLNOT = on;
			options.licenseSQLARB = options.licenseCWOP = options.licenseMiniWeb = on;
		}

		[Fact]
		public void CsvOptionsSaveFormatAndUtc()
		{
			// Registry starts at the opposite values, so the save below must really write them.
			Registry.SetValue(Reg + "Options", "CSVformat", "0");
			Registry.SetValue(Reg + "Options", "CSVUT", "False");
			using (CSVoptions d = new CSVoptions())
			{
				Raise(d, "CSVoptions_Load");
				Get<RadioButton>(d, "csvDisplayUnits").Checked = true;
				Get<CheckBox>(d, "csvUTC").Checked = true;
				Raise(d, "btnSave_Click");
			}
			// The display-units radio button saves format "1", and the UTC box saves "True".
			Assert.Equal("1", Registry.GetValue(Reg + "Options", "CSVformat", ""));
			Assert.Equal("True", Registry.GetValue(Reg + "Options", "CSVUT", ""));
			// Options are reset so the assertions below can only pass if CSVoptions_Load reads the
			// saved registry values back.
			options.csvformat = 0;
			options.csvUT = false;
			using (CSVoptions d = new CSVoptions())
			{
				Raise(d, "CSVoptions_Load");
				Assert.True(Get<RadioButton>(d, "csvDisplayUnits").Checked);
			}
			Assert.Equal(1, options.csvformat);
			Assert.True(options.csvUT);
		}

		[Fact]
		public void WeatherBugSaveKeepsPasswordBase64()
		{
			using (ConfigWB d = new ConfigWB())
			{
				Raise(d, "ConfigWB_Load");
				Get<TextBox>(d, "wbPubID").Text = "P123";
				Get<TextBox>(d, "wbStationNum").Text = "77";
				Get<TextBox>(d, "wbPassword").Text = "s&cret";
				Raise(d, "btnSave_Click");
			}
			// The password is stored as Base64 of its UTF-8 bytes, not as typed; the load below
			// has to decode it to get "s&cret" back.
			Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("s&cret")), Registry.GetValue(Reg + "WeatherBug", "WBPassword", ""));
			options.wbPubID = options.wbStationNum = options.wbPassword = "";
			using (ConfigWB d = new ConfigWB())
				Raise(d, "ConfigWB_Load");
			Assert.Equal("P123", options.wbPubID);
			Assert.Equal("77", options.wbStationNum);
			Assert.Equal("s&cret", options.wbPassword);
		}

		[Fact]
		public void LicensedFeaturesSaveSwitchesSqlAndCwop()
		{
			SetLicences(true);
			// The current connect string and its registry value are kept so finally can restore
			// both.
			string sql = options.SQLConnectString;
			object sqlReg = Registry.GetValue(Reg + "Licenses\\SQL", "SQLstring", "");
			try
			{
				using (Licenses d = new Licenses())
				{
					Raise(d, "Licenses_Load");
					foreach (string box in Boxes)
						Get<CheckBox>(d, box).Checked = true;
					Get<TextBox>(d, "SQLstring").Text = "visreader.sdf";
					Get<TextBox>(d, "CWOPID").Text = "cw1234";
					Get<TextBox>(d, "CWOPV").Text = "-1";
					Get<TextBox>(d, "CWOPDecLL").Text = "40.7128,-74.006";
					Raise(d, "btnSave_Click");
				}
				foreach (string v in Switches)
					Assert.Equal("Checked", Registry.GetValue(Reg + "Licenses", v, ""));
				Assert.Equal("visreader.sdf", Registry.GetValue(Reg + "Licenses\\SQL", "SQLstring", ""));
				// The CWOP ID is saved upper-cased.
				Assert.Equal("CW1234", Registry.GetValue(Reg + "Licenses\\CWOP", "CWOPID", ""));
				// Decimal degrees become degrees and minutes: 0.7128 × 60 = 42.77 gives 4042.77N,
				// and 0.006 × 60 = 0.36 gives 07400.36W.
				Assert.Equal("4042.77N/07400.36W", Registry.GetValue(Reg + "Licenses\\CWOP", "CWOPLatLon", ""));
				Assert.True(options.sql18sEnabled && options.sqlemEnabled && options.sqlapEnabled && options.cwopEnabled && options.MWElementsEnabled && options.csv18sEnabled);
				Assert.Equal("visreader.sdf", options.SQLConnectString);
			}
			finally
			{
				SetLicences(false);
				foreach (string v in Switches)
					Registry.SetValue(Reg + "Licenses", v, "Unchecked");
				options.csv18sEnabled = options.sql18sEnabled = options.sqlemEnabled = options.sqlapEnabled = options.cwopEnabled = options.MWElementsEnabled = false;
				options.SQLConnectString = sql;
				// Registry.GetValue returns null when the key itself is missing, so an empty
				// string is written instead.
				Registry.SetValue(Reg + "Licenses\\SQL", "SQLstring", sqlReg ?? "");
			}
		}

		[Fact]
		public void WithoutLicenceEverySwitchStaysOff()
		{
			// With no licence, switches stored as Checked must still come up off.
			SetLicences(false);
			foreach (string v in Switches)
				Registry.SetValue(Reg + "Licenses", v, "Checked");
			using (Licenses d = new Licenses())
			{
				Raise(d, "Licenses_Load");
				foreach (string box in Boxes)
				{
					CheckBox c = Get<CheckBox>(d, box);
					Assert.False(c.Enabled || c.Checked);
					// Each box is ticked anyway; the save must still write Unchecked, so the
					// licence overrides both the registry and the form.
					c.Checked = true;
				}
				Raise(d, "btnSave_Click");
			}
			foreach (string v in Switches)
				Assert.Equal("Unchecked", Registry.GetValue(Reg + "Licenses", v, ""));
			Assert.False(options.csv18sEnabled || options.sql18sEnabled || options.sqlemEnabled || options.sqlapEnabled || options.cwopEnabled || options.MWElementsEnabled);
		}

		[Fact]
		public void TicketOkFillsSupportAndCancelLeavesNoSubject()
		{
			using (Ticket d = new Ticket())
			{
				Get<TextBox>(d, "Subject").Text = "No readings";
				Get<TextBox>(d, "Description").Text = "The console stopped at noon.";
				Get<CheckBox>(d, "ForumChecked").Checked = true;
				Raise(d, "btnOK_Click");
			}
			// OK copies the three fields into the static support object.
			Assert.Equal("No readings", support.subject);
			Assert.Equal("The console stopped at noon.", support.description);
			Assert.True(support.forumChecked);
			using (Ticket d = new Ticket())
			{
				// Cancel closes the dialog without OK; the caller then sends nothing.
			}
			// A second Ticket closed without OK leaves the subject empty, which the caller takes
			// as nothing to send.
			Assert.Equal("", support.subject);
		}

		[Fact]
		public void HistoryListsStoredRecordsInDisplayUnits()
		{
			// Indoor 72.0 F (2200), outdoor 50.0 F (1980), 1013 hPa, rain 20 hundredths, 2026-05-01 10:12.
			byte[] rec = new byte[32];
			rec[0] = 0x08; rec[1] = 0x98; rec[2] = 0x07; rec[3] = 0xBC;
			rec[14] = 0x03; rec[15] = 0xF5; rec[25] = 20;
			rec[26] = 26; rec[27] = 5; rec[28] = 1; rec[29] = 10; rec[30] = 12;
			// buildstring encodes the 32-byte record as the string stored under data0, and count
			// says one record is present.
			Registry.SetValue("HKEY_CURRENT_USER\\wdisplayftp.ini\\acuritedata\\RID4records", "data0", options.Unit.buildstring(ref rec, 32));
			Registry.SetValue("HKEY_CURRENT_USER\\wdisplayftp.ini\\acuritedata\\RID4records", "count", "1");
			RIDdata.RID4valid = false;
			// Metric display: 50.0 F shows as 10.00 and 20 hundredths of an inch as 5.08 (0.20 ×
			// 25.4).
			options.unitsImperial = false;
			try
			{
				using (FrmMain frm = new FrmMain())
				using (History h = new History())
				{
					// History works through the static FrmMy, so a real form is published before
					// updateHist runs.
					GenericHid.FrmMy = frm;
					h.updateHist();
					ListView list = Get<ListView>(h, "HistList");
					Assert.Single(list.Items);
					Assert.Equal("10.00", list.Items[0].SubItems[2].Text);
					Assert.Equal("1013.00", list.Items[0].SubItems[8].Text);
					Assert.Equal("5.08", list.Items[0].SubItems[13].Text);
				}
			}
			finally
			{
				// Imperial units are put back because the other tests assume them.
				options.unitsImperial = true;
			}
		}
	}
}
