/*
 * Edits a PWS Weather station ID and password, and remembers the form's screen position between
 * runs. The constructor reads a saved geometry string from the WinPos registry key and applies it
 * through GeometryFromString. The Load handler copies the stored credentials from the PWSWeather
 * key into the shared options fields and then into the text boxes. On closing, the form first
 * writes its geometry back, then SaveSettings writes the text boxes to the registry and to
 * options.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text;
namespace GenericHid
{
	public class ConfigPWS : System.Windows.Forms.Form
	{
		#region Constructor, Destructor, and InitializeComponent

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox PWSoptions;
		private System.Windows.Forms.TextBox pwsPassword;
		private System.Windows.Forms.TextBox pwsStationID;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Button btnSave;

		public ConfigPWS()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// load saved window position if there is one.
			Microsoft.Win32.RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
			// When the value is absent the empty default makes GeometryFromString return at once,
			// so the designer's position stays.
			var stringPWScfgPos = (String)rkey.GetValue("VISPWScfgLocation", "");
			rkey.Close();
			GeometryFromString(stringPWScfgPos, this);
		}


		/// <summary>
		/// Returns true when the window fits: the location is non-negative and the right and bottom
		/// edges lie within the virtual screen. For example, location (100,50) with size 356x136 on
		/// a 1920x1080 virtual screen gives 456 and 186, both within range, so the result is true.
		/// </summary>
		static bool GeometryIsBizarreLocation(System.Drawing.Point loc, System.Drawing.Size size)
		{
			// don't allow windows to appear in whacko locations, such as miles away from the visible screen
			// works OK for windows that are bigger than a screen too
			bool answer = true;
			if ((loc.X < 0) || (loc.Y < 0))
				answer = false;
			else if (loc.X + size.Width > SystemInformation.VirtualScreen.Width)
				answer = false;
			else if (loc.Y + size.Height > SystemInformation.VirtualScreen.Height)
				answer = false;
			return answer;
		}


		/// <summary>
		/// Returns true only when neither dimension exceeds the primary screen's working area.
		/// </summary>
		static bool GeometryIsBizarreSize(System.Drawing.Size size)
		{
			// don't allow windows to be larger than the current screen dims.
			// (at least currently we don't allow this on a multi-monitor setup)
			if (size.Height > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
				return false;
			if (size.Width > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width)
				return false;
			return true;
		}



		static void GeometryFromString(string thisWindowGeometry, System.Windows.Forms.Form formIn)
		{
			// set the location and size of the form based on the x|y|width|height|windowstate string data (probably from the windows registry).

			if (String.IsNullOrEmpty(thisWindowGeometry))
				return;

			// The fields are x|y|width|height|state, in the order GeometryToString writes them.
			// Fewer than five fields throws at index 4, and a non-numeric coordinate makes
			// int.Parse throw.
			var geometryParts = thisWindowGeometry.Split('|');
			string windowState = geometryParts[4];
			// Any other state, such as Minimized, leaves the form as the designer set it.
			if (windowState == "Normal")
			{
				var p = new System.Drawing.Point(int.Parse(geometryParts[0]), int.Parse(geometryParts[1]));
				var s = new System.Drawing.Size(int.Parse(geometryParts[2]), int.Parse(geometryParts[3]));

				// don't allow windows to appear in whacko locations, such as miles away from the visible screen, or WAY too big
				bool isBizarre = GeometryIsBizarreLocation(p, s);
				bool isBiggerize = GeometryIsBizarreSize(s);

				// Ignore the save data if it's bizarro, leave it to default from the designer
				if (isBizarre)
				{
					// StartPosition must be Manual, or the form ignores Location when it is first
					// shown.
					formIn.Location = p;
					formIn.StartPosition = FormStartPosition.Manual;
					formIn.WindowState = FormWindowState.Normal;
				}
			}
			else if (windowState == "Maximized")
			{
				// (Size is the "restored size", so let the OS keep track of that when window is maximized,
				// by not setting the Size property here)
				formIn.Location = new Point(100, 100);
				formIn.StartPosition = FormStartPosition.Manual;
				formIn.WindowState = FormWindowState.Maximized;
			}
		}



		/// <summary>
		/// Builds a string such as "100|50|372|175|Normal". WindowState.ToString yields the enum
		/// name, which GeometryFromString compares against.
		/// </summary>
		static string GeometryToString(Form mainForm)
		{
			//used to record window size settings when closing
			string geometry = mainForm.Location.X.ToString() + "|" + mainForm.Location.Y.ToString() + "|" + mainForm.Size.Width.ToString() + "|" + mainForm.Size.Height.ToString() + "|" + mainForm.WindowState.ToString();

			return geometry;
		}

		#endregion
		#region GUI Elements

		private void ConfigPWS_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// save window size when closing
			string geometry = GeometryToString(this);

			Microsoft.Win32.RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
			rkey.SetValue("VISPWScfgLocation", geometry, RegistryValueKind.String);
			rkey.Close();
			SaveSettings();
		}

		private void SaveSettings()
		{
			if (options.debug)
			{
				Logging.logIt(DateTime.Now.ToString() + " RI27 PWS " + pwsStationID.Text);
			}

			using (Microsoft.Win32.RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\PWSWeather"))
			{
				rkey.SetValue("PWSStationID", pwsStationID.Text, RegistryValueKind.String);
				// The password is stored as Base64 of its UTF-8 bytes, so "abc" becomes "YWJj".
				// ConfigPWS_Load reverses this.
				rkey.SetValue("PWSPassword", Convert.ToBase64String(Encoding.UTF8.GetBytes(pwsPassword.Text)), RegistryValueKind.String);
			}
			// The options fields are updated after the registry write, so other code reading
			// options sees the values just saved.
			options.pwsStationID = pwsStationID.Text;
			options.pwsPassword = pwsPassword.Text;
		}

		private void ConfigPWS_Load(object sender, System.EventArgs e)
		{
			using (Microsoft.Win32.RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\PWSWeather"))
			{
				options.pwsStationID = (string)rkey.GetValue("PWSStationID", "");
				// Decodes the Base64 form written by SaveSettings back to the UTF-8 text.
				options.pwsPassword = Encoding.UTF8.GetString(Convert.FromBase64String((string)rkey.GetValue("PWSPassword", "")));
			}

			pwsStationID.Text = options.pwsStationID;
			pwsPassword.Text = options.pwsPassword;
		}

		private void pwsStationID_Leave(object sender, System.EventArgs e)
		{
			// Upper-cases the ID whenever focus leaves the box, so the value SaveSettings reads is
			// normally upper case.
			pwsStationID.Text = pwsStationID.Text.ToUpper();
		}

		// clean up any resources being used
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// btnSave carries DialogResult OK. When the form is shown with ShowDialog, clicking it
		/// closes the form, which raises FormClosing and so SaveSettings.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigPWS));
			this.PWSoptions = new System.Windows.Forms.GroupBox();
			this.pwsPassword = new System.Windows.Forms.TextBox();
			this.pwsStationID = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.PWSoptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// PWSoptions
			// 
			this.PWSoptions.Controls.Add(this.pwsPassword);
			this.PWSoptions.Controls.Add(this.pwsStationID);
			this.PWSoptions.Controls.Add(this.label12);
			this.PWSoptions.Controls.Add(this.label13);
			this.PWSoptions.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.PWSoptions.Location = new System.Drawing.Point(12, 12);
			this.PWSoptions.Name = "PWSoptions";
			this.PWSoptions.Size = new System.Drawing.Size(333, 81);
			this.PWSoptions.TabIndex = 32;
			this.PWSoptions.TabStop = false;
			this.PWSoptions.Text = "PWS Weather";
			// 
			// pwsPassword
			// 
			this.pwsPassword.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pwsPassword.Location = new System.Drawing.Point(85, 51);
			this.pwsPassword.Name = "pwsPassword";
			this.pwsPassword.PasswordChar = '*';
			this.pwsPassword.Size = new System.Drawing.Size(235, 22);
			this.pwsPassword.TabIndex = 12;
			// 
			// pwsStationID
			// 
			this.pwsStationID.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.pwsStationID.Location = new System.Drawing.Point(85, 25);
			this.pwsStationID.Name = "pwsStationID";
			this.pwsStationID.Size = new System.Drawing.Size(235, 22);
			this.pwsStationID.TabIndex = 11;
			this.pwsStationID.Leave += new System.EventHandler(this.pwsStationID_Leave);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label12.Location = new System.Drawing.Point(6, 28);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(70, 16);
			this.label12.TabIndex = 27;
			this.label12.Text = "Station ID";
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label13.Location = new System.Drawing.Point(6, 54);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(69, 16);
			this.label13.TabIndex = 28;
			this.label13.Text = "Password";
			// 
			// btnSave
			// 
			this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnSave.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSave.Location = new System.Drawing.Point(270, 99);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 30);
			this.btnSave.TabIndex = 33;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			// 
			// ConfigPWS
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(356, 136);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.PWSoptions);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ConfigPWS";
			this.Text = "Configure PWS Weather";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigPWS_FormClosing);
			this.Load += new System.EventHandler(this.ConfigPWS_Load);
			this.PWSoptions.ResumeLayout(false);
			this.PWSoptions.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
