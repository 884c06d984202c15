/*
 * A dialog that edits the today, month and year rain totals by storing, for each one, the rain
 * counter value at which that period started. Load reads the three start counts from the Limits
 * registry key. Each total shown is intdata.rainlast minus its start, corrected once for a counter
 * that wraps at 16384, at 0.01 per count (imperial) or 0.254 per count (metric). On close, whether
 * by the Adjust button or otherwise, FormClosing checks that all three boxes hold numbers. It then
 * converts them back to start counts and writes these and the window position string to the
 * registry.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace GenericHid
{
	public class AdjustRain : Form
	{
		/// <summary>
		/// Start counts are cached between Load and SaveSettings. SaveSettings recomputes all three
		/// from the text boxes before writing them.
		/// </summary>
		private int RainStartToday;
		private int RainStartMonth;
		private int RainStartYear;
		private IContainer components;
		private Label label17;
		private Label label16;
		private Label label3;
		private TextBox Today;
		private TextBox Month;
		private TextBox Year;
		private Button Adjust;
		private Label label1;
		public AdjustRain()
		{
			InitializeComponent();
			RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
			string thisWindowGeometry = (string)registryKey.GetValue("VISRaincfgLocation", "");
			registryKey.Close();
			AdjustRain.GeometryFromString(thisWindowGeometry, this);
		}
		private void AdjustRain_Load(object sender, EventArgs e)
		{
			using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Limits"))
			{
                // A missing value gives -1, so the total shows rainlast + 1 counts.
                RainStartToday = (int)registryKey.GetValue("RainStartToday", -1);
                RainStartMonth = (int)registryKey.GetValue("RainStartMonth", -1);
                RainStartYear = (int)registryKey.GetValue("RainStartYear", -1);
			}
			// Example: with rainlast 50 and a start of 16300, the difference is -16250. Adding
			// 16384 gives 134 counts, shown as 1.34 imperial or 34.04 metric.
			double counts = intdata.rainlast - RainStartToday;
			if (counts < 0.0)
			{
				counts += 16384.0;
			}
			this.Today.Text = (options.unitsImperial ? (counts * 0.01) : (counts * 0.254)).ToString("F2");
			counts = intdata.rainlast - RainStartMonth;
			if (counts < 0.0)
			{
				counts += 16384.0;
			}
            Month.Text = (options.unitsImperial ? (counts * 0.01) : (counts * 0.254)).ToString("F2");
			counts = intdata.rainlast - RainStartYear;
			if (counts < 0.0)
			{
				counts += 16384.0;
			}
            Year.Text = (options.unitsImperial ? (counts * 0.01) : (counts * 0.254)).ToString("F2");
		}
		/// <summary>
		/// Saving runs on every close, including the title bar close button, so each close writes
		/// all three start values. Text that is not a number keeps the dialog open.
		/// </summary>
		private void AdjustRain_FormClosing(object sender, FormClosingEventArgs e)
		{
			double check;
			// The parsed value is discarded. This check exists so that the double.Parse calls in
			// SaveSettings receive parseable text.
			if (!double.TryParse(this.Today.Text, out check) || !double.TryParse(this.Month.Text, out check) || !double.TryParse(this.Year.Text, out check))
			{
				MessageBox.Show("Enter a number for each rain total.");
				// Cancelling keeps the dialog open with nothing written, including the window
				// position.
				e.Cancel = true;
				return;
			}
			this.SaveSettings();
			string value = AdjustRain.GeometryToString(this);
			RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
			registryKey.SetValue("VISRaincfgLocation", value, RegistryValueKind.String);
			registryKey.Close();
		}
		private void SaveSettings()
		{
            // Inverse of the load conversion: text back to counts, then start = rainlast - counts,
            // wrapped once. For example, 2.00 in is 200 counts, and with rainlast 100 the start is
            // 16284. The value is rounded to the nearest count.
            int counts = (int)Math.Round(options.unitsImperial ? double.Parse(this.Today.Text) * 100.0 : double.Parse(this.Today.Text) / 0.254);
			// The wrap is added once, so the start stays non-negative whenever counts does not
			// exceed rainlast + 16384.
			this.RainStartToday = ((intdata.rainlast - counts < 0) ? (intdata.rainlast - counts + 16384) : (intdata.rainlast - counts));
            counts = (int)Math.Round(options.unitsImperial ? double.Parse(this.Month.Text) * 100.0 : double.Parse(this.Month.Text) / 0.254);
			this.RainStartMonth = ((intdata.rainlast - counts < 0) ? (intdata.rainlast - counts + 16384) : (intdata.rainlast - counts));
            counts = (int)Math.Round(options.unitsImperial ? double.Parse(this.Year.Text) * 100.0 : double.Parse(this.Year.Text) / 0.254);
            this.RainStartYear = ((intdata.rainlast - counts < 0) ? (intdata.rainlast - counts + 16384) : (intdata.rainlast - counts));
			if (options.debug)
			{
				Logging.logIt(DateTime.Now.ToString() + " VI15 RAIN ADJ");
			}
			// The key is disposed in the finally block, even if a SetValue call throws.
			RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Limits");
			try
			{
                registryKey.SetValue("RainStartToday", this.RainStartToday, RegistryValueKind.DWord);
                registryKey.SetValue("RainStartMonth", this.RainStartMonth, RegistryValueKind.DWord);
                registryKey.SetValue("RainStartYear", this.RainStartYear, RegistryValueKind.DWord);
			}
			finally
			{
				if (registryKey != null)
				{
					registryKey.Dispose();
				}
			}
		}

		private static bool GeometryIsBizarreLocation(Point loc, Size size)
		{

			bool result;
			if (loc.X < 0 || loc.Y < 0)
			{
				result = false;
			}
			else
			{
                if (loc.X + size.Width > SystemInformation.VirtualScreen.Width)
				{
					result = false;
				}
				else
				{
                    if (loc.Y + size.Height > SystemInformation.VirtualScreen.Height)
					{
						result = false;
					}
					else
					{
						result = true;
					}
				}
			}
			return result;
		}
		private static bool GeometryIsBizarreSize(Size size)
		{
			return size.Height <= Screen.PrimaryScreen.WorkingArea.Height && size.Width <= Screen.PrimaryScreen.WorkingArea.Width;
		}
		/// <summary>
		/// Restores the location only for a Normal state that fits on screen. A Maximized state is
		/// placed at 100,100 and maximized, and an empty string changes nothing.
		/// </summary>
		private static void GeometryFromString(string thisWindowGeometry, Form formIn)
		{
			if (string.IsNullOrEmpty(thisWindowGeometry))
			{
				return;
			}
			string[] array = thisWindowGeometry.Split(new char[]
			{
				'|'
			});
			string a = array[4];
			if (a == "Normal")
			{
				Point location = new Point(int.Parse(array[0]), int.Parse(array[1]));
				Size size = new Size(int.Parse(array[2]), int.Parse(array[3]));
				bool flag = AdjustRain.GeometryIsBizarreLocation(location, size);
				AdjustRain.GeometryIsBizarreSize(size);
				if (flag)
				{
					formIn.Location = location;
					formIn.StartPosition = FormStartPosition.Manual;
					formIn.WindowState = FormWindowState.Normal;
					return;
				}
			}
			else
			{
				if (a == "Maximized")
				{
					formIn.Location = new Point(100, 100);
					formIn.StartPosition = FormStartPosition.Manual;
					formIn.WindowState = FormWindowState.Maximized;
				}
			}
		}
		private static string GeometryToString(Form mainForm)
		{
			return mainForm.Location.X.ToString() + "|" + mainForm.Location.Y.ToString() + "|" + mainForm.Size.Width.ToString() + "|" + mainForm.Size.Height.ToString() + "|" + mainForm.WindowState.ToString();
		}

		/// <summary>
		/// Only closes the dialog. Validation and saving happen in AdjustRain_FormClosing.
		/// </summary>
		private void Adjust_Click(object sender, EventArgs e)
		{
			base.Close();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AdjustRain));
			this.label17 = new Label();
			this.label16 = new Label();
			this.label3 = new Label();
			this.Today = new TextBox();
			this.Month = new TextBox();
			this.Year = new TextBox();
			this.Adjust = new Button();
			this.label1 = new Label();
			base.SuspendLayout();
			this.label17.Location = new Point(5, 65);
			this.label17.Name = "label17";
			this.label17.Size = new Size(79, 14);
			this.label17.TabIndex = 65;
			this.label17.Text = "This Year";
			this.label17.TextAlign = ContentAlignment.MiddleRight;
			this.label16.Location = new Point(2, 37);
			this.label16.Name = "label16";
			this.label16.Size = new Size(82, 14);
			this.label16.TabIndex = 63;
			this.label16.Text = "This Month";
			this.label16.TextAlign = ContentAlignment.MiddleRight;
			this.label3.Location = new Point(8, 4);
			this.label3.Name = "label3";
			this.label3.Size = new Size(76, 27);
			this.label3.TabIndex = 61;
			this.label3.Text = "Today";
			this.label3.TextAlign = ContentAlignment.MiddleRight;
			this.Today.Location = new Point(90, 6);
			this.Today.MaxLength = 8;
			this.Today.Name = "Today";
			this.Today.Size = new Size(100, 22);
			this.Today.TabIndex = 66;
			this.Today.TextAlign = HorizontalAlignment.Right;
			this.Month.Location = new Point(90, 33);
			this.Month.MaxLength = 8;
			this.Month.Name = "Month";
			this.Month.Size = new Size(100, 22);
			this.Month.TabIndex = 67;
			this.Month.TextAlign = HorizontalAlignment.Right;
			this.Year.Location = new Point(90, 61);
			this.Year.MaxLength = 8;
			this.Year.Name = "Year";
			this.Year.Size = new Size(100, 22);
			this.Year.TabIndex = 68;
			this.Year.TextAlign = HorizontalAlignment.Right;
			this.Adjust.Location = new Point(306, 76);
			this.Adjust.Name = "Adjust";
			this.Adjust.Size = new Size(75, 23);
			this.Adjust.TabIndex = 69;
			this.Adjust.Text = "Adjust";
			this.Adjust.UseVisualStyleBackColor = true;
			this.Adjust.Click += new EventHandler(this.Adjust_Click);
			this.label1.AutoSize = true;
			this.label1.Location = new Point(211, 9);
			this.label1.Name = "label1";
			this.label1.Size = new Size(174, 64);
			this.label1.TabIndex = 70;
			this.label1.Text = "Do not adjust these values\r\nwhile rain is falling!  This \r\nmay cause rain values to \r\nbe wrong.";
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(393, 109);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.Adjust);
			base.Controls.Add(this.Year);
			base.Controls.Add(this.Month);
			base.Controls.Add(this.Today);
			base.Controls.Add(this.label17);
			base.Controls.Add(this.label16);
			base.Controls.Add(this.label3);
			this.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.Margin = new Padding(4, 4, 4, 4);
			base.Name = "AdjustRain";
			this.Text = "Adjust Rainfall Totals";
			base.FormClosing += new FormClosingEventHandler(this.AdjustRain_FormClosing);
			base.Load += new EventHandler(this.AdjustRain_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
