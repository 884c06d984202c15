/*
 * Loads the CSV export settings from the Options registry key into the shared options and the
 * dialog's controls when the form opens. Save writes the chosen radio button and check box back to
 * the key and to options, then closes. Cancel closes without writing anything, so options keeps
 * the values read at load.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GenericHid
{
	/// <summary>
	/// Dialog for the weatherdata.csv export (DumpCSV): CSVformat 0 always writes imperial units,
	/// 1 follows the display units; CSVUT "True" writes times in UTC. Both are kept under Options.
	/// </summary>
	public class CSVoptions : System.Windows.Forms.Form
	{
		private GroupBox CSVgroup;
		private RadioButton csvImperial;
		private RadioButton csvDisplayUnits;
		private CheckBox csvUTC;
		private Button btnSave;
		private Button btnCancel;

		public CSVoptions()
		{
			InitializeComponent();
		}

		private void CSVoptions_Load(object sender, EventArgs e)
		{
			using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Options"))
			{
				options.csvformat = int.Parse((string)rkey.GetValue("CSVformat", "0"));
				options.csvUT = (string)rkey.GetValue("CSVUT", "False") == "True";
			}
			// Only a stored 1 selects display units; any other number, such as 2, shows imperial.
			csvDisplayUnits.Checked = options.csvformat == 1;
			csvImperial.Checked = !csvDisplayUnits.Checked;
			csvUTC.Checked = options.csvUT;
		}

		private void SaveSettings()
		{
			int format = csvDisplayUnits.Checked ? 1 : 0;
			using (RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Options"))
			{
				rkey.SetValue("CSVformat", format.ToString(), RegistryValueKind.String);
				// bool.ToString gives "True" or "False", the exact text the load compares against.
				rkey.SetValue("CSVUT", csvUTC.Checked.ToString(), RegistryValueKind.String);
			}
			options.csvformat = format;
			options.csvUT = csvUTC.Checked;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			SaveSettings();
			Close();
		}

		private void InitializeComponent()
		{
			this.CSVgroup = new GroupBox();
			this.csvImperial = new RadioButton();
			this.csvDisplayUnits = new RadioButton();
			this.csvUTC = new CheckBox();
			this.btnSave = new Button();
			this.btnCancel = new Button();
			this.CSVgroup.SuspendLayout();
			this.SuspendLayout();
			this.CSVgroup.Controls.Add(this.csvImperial);
			this.CSVgroup.Controls.Add(this.csvDisplayUnits);
			this.CSVgroup.Controls.Add(this.csvUTC);
			this.CSVgroup.Location = new System.Drawing.Point(12, 12);
			this.CSVgroup.Size = new System.Drawing.Size(300, 100);
			this.CSVgroup.Text = "weatherdata.csv";
			this.csvImperial.Location = new System.Drawing.Point(10, 20);
			this.csvImperial.Size = new System.Drawing.Size(280, 22);
			this.csvImperial.Text = "Always imperial units";
			this.csvDisplayUnits.Location = new System.Drawing.Point(10, 44);
			this.csvDisplayUnits.Size = new System.Drawing.Size(280, 22);
			this.csvDisplayUnits.Text = "Units chosen in Options";
			this.csvUTC.Location = new System.Drawing.Point(10, 70);
			this.csvUTC.Size = new System.Drawing.Size(280, 22);
			this.csvUTC.Text = "Times in UTC";
			this.btnSave.Location = new System.Drawing.Point(156, 120);
			this.btnSave.Size = new System.Drawing.Size(75, 28);
			this.btnSave.Text = "Save";
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(237, 120);
			this.btnCancel.Size = new System.Drawing.Size(75, 28);
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnSave;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(324, 160);
			this.Controls.Add(this.CSVgroup);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "CSV Options";
			this.Load += new EventHandler(this.CSVoptions_Load);
			this.CSVgroup.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
