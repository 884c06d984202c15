/*
 * Fills the WeatherBug publisher ID, station number and password boxes from the WeatherBug
 * registry key on load, also copying them into options. Save trims the ID and station, encodes the
 * password, and writes all three to the key and to options before closing. Cancel closes without
 * writing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GenericHid
{
	/// <summary>
	/// Dialog for the WeatherBug upload: publisher ID, station number and password, kept under
	/// WeatherBug (the password as Base64 of its UTF-8 bytes, as Startup reads it) and copied into
	/// options.
	/// </summary>
	public class ConfigWB : System.Windows.Forms.Form
	{
		private GroupBox WBoptions;
		private TextBox wbPubID;
		private TextBox wbStationNum;
		private TextBox wbPassword;
		private Label label1;
		private Label label2;
		private Label label3;
		private Button btnSave;
		private Button btnCancel;

		public ConfigWB()
		{
			InitializeComponent();
		}

		private void ConfigWB_Load(object sender, EventArgs e)
		{
			using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WeatherBug"))
			{
				options.wbPubID = (string)rkey.GetValue("WBPubID", "");
				options.wbStationNum = (string)rkey.GetValue("WBStationNum", "");
				// A missing value defaults to "", which decodes to an empty password.
				options.wbPassword = Encoding.UTF8.GetString(Convert.FromBase64String((string)rkey.GetValue("WBPassword", "")));
			}
			wbPubID.Text = options.wbPubID;
			wbStationNum.Text = options.wbStationNum;
			wbPassword.Text = options.wbPassword;
		}

		private void SaveSettings()
		{
			if (options.debug)
			{
				Logging.logIt(DateTime.Now.ToString() + " RI28 WB " + wbPubID.Text + " " + wbStationNum.Text);
			}
			using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WeatherBug"))
			{
				rkey.SetValue("WBPubID", wbPubID.Text.Trim(), RegistryValueKind.String);
				rkey.SetValue("WBStationNum", wbStationNum.Text.Trim(), RegistryValueKind.String);
				// The password is not trimmed, unlike the other two values, so its spaces are
				// kept. UTF-8 bytes as Base64 match the decoding at load.
				rkey.SetValue("WBPassword", Convert.ToBase64String(Encoding.UTF8.GetBytes(wbPassword.Text)), RegistryValueKind.String);
			}
			options.wbPubID = wbPubID.Text.Trim();
			options.wbStationNum = wbStationNum.Text.Trim();
			options.wbPassword = wbPassword.Text;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			SaveSettings();
			Close();
		}

		private void InitializeComponent()
		{
			this.WBoptions = new GroupBox();
			this.wbPubID = new TextBox();
			this.wbStationNum = new TextBox();
			this.wbPassword = new TextBox();
			this.label1 = new Label();
			this.label2 = new Label();
			this.label3 = new Label();
			this.btnSave = new Button();
			this.btnCancel = new Button();
			this.WBoptions.SuspendLayout();
			this.SuspendLayout();
			this.WBoptions.Controls.Add(this.label1);
			this.WBoptions.Controls.Add(this.wbPubID);
			this.WBoptions.Controls.Add(this.label2);
			this.WBoptions.Controls.Add(this.wbStationNum);
			this.WBoptions.Controls.Add(this.label3);
			this.WBoptions.Controls.Add(this.wbPassword);
			this.WBoptions.Location = new System.Drawing.Point(12, 12);
			this.WBoptions.Size = new System.Drawing.Size(335, 110);
			this.WBoptions.Text = "WeatherBug";
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Size = new System.Drawing.Size(90, 20);
			this.label1.Text = "Publisher ID";
			this.wbPubID.Location = new System.Drawing.Point(100, 22);
			this.wbPubID.Size = new System.Drawing.Size(225, 22);
			this.label2.Location = new System.Drawing.Point(8, 52);
			this.label2.Size = new System.Drawing.Size(90, 20);
			this.label2.Text = "Station No.";
			this.wbStationNum.Location = new System.Drawing.Point(100, 50);
			this.wbStationNum.Size = new System.Drawing.Size(225, 22);
			this.label3.Location = new System.Drawing.Point(8, 80);
			this.label3.Size = new System.Drawing.Size(90, 20);
			this.label3.Text = "Password";
			this.wbPassword.Location = new System.Drawing.Point(100, 78);
			this.wbPassword.PasswordChar = '*';
			this.wbPassword.Size = new System.Drawing.Size(225, 22);
			this.btnSave.Location = new System.Drawing.Point(191, 130);
			this.btnSave.Size = new System.Drawing.Size(75, 28);
			this.btnSave.Text = "Save";
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(272, 130);
			this.btnCancel.Size = new System.Drawing.Size(75, 28);
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnSave;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(359, 170);
			this.Controls.Add(this.WBoptions);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "Configure WeatherBug";
			this.Load += new EventHandler(this.ConfigWB_Load);
			this.WBoptions.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
