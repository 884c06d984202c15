/*
 * A dialog that shows the raw barometer value from intdata.pressurea next to that value plus the
 * stored offset options.baroAdjust. It displays in inches to three decimals when
 * options.unitsImperial is set, and otherwise as the raw value divided by 100 to one decimal.
 * Typing a corrected reading recomputes the displayed difference. Adjust converts that difference
 * back to raw units, stores it in options.baroAdjust and in the registry, and closes. The
 * constructor restores the window position from a pipe-separated registry string before Load runs,
 * and FormClosing writes it back.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace GenericHid
{
	public class AdjustBaro : Form
	{
		private IContainer components;
		private Label label1;
		/// <summary>
		/// The only editable box. Its text drives AdjustBy through ActualBaro_TextChanged.
		/// </summary>
		private TextBox ActualBaro;
		private Label label2;
		private Label CurrentBaro;
        private Button DoAdjust;
		/// <summary>
		/// A computed label, not an input. DoAdjust_Click parses its text, so the value saved is
		/// the rounded figure shown.
		/// </summary>
		private Label AdjustBy;
		private Label label4;
        private Button DoCancel;
		public AdjustBaro()
		{
			InitializeComponent();
			// CreateSubKey opens the key or creates it. On a first run the lookup gets the empty
			// default, and GeometryFromString then leaves the designer placement alone.
			RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
			string thisWindowGeometry = (string)registryKey.GetValue("VISbaroLocation", "");
			registryKey.Close();
			AdjustBaro.GeometryFromString(thisWindowGeometry, this);
		}
		private void AdjustBaro_Load(object sender, EventArgs e)
		{
			if (options.unitsImperial)
			{
				// Example: a pressurea of 101325 shows as 29.921 here, or as 1013.3 in the metric
				// branch.
				this.CurrentBaro.Text = ((double)intdata.pressurea * 0.0002952999).ToString("0.000");
				// Setting ActualBaro.Text fires ActualBaro_TextChanged, which recomputes AdjustBy
				// from the two rounded texts. AdjustBy is then set again just below.
				this.ActualBaro.Text = ((double)(intdata.pressurea + options.baroAdjust) * 0.0002952999).ToString("0.000");
				this.AdjustBy.Text = ((double)options.baroAdjust * 0.0002952999).ToString("0.000");
				return;
			}
			this.CurrentBaro.Text = ((double)intdata.pressurea / 100.0).ToString("0.0");
			this.ActualBaro.Text = ((double)(intdata.pressurea + options.baroAdjust) / 100.0).ToString("0.0");
			this.AdjustBy.Text = ((double)options.baroAdjust * 0.01).ToString("0.0");
		}
		private void AdjustBaro_FormClosing(object sender, FormClosingEventArgs e)
		{
			string value = AdjustBaro.GeometryToString(this);
			RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
			registryKey.SetValue("VISbaroLocation", value, RegistryValueKind.String);
			registryKey.Close();
		}
		private void DoCancel_Click(object sender, EventArgs e)
		{
			base.Close();
		}
		private void DoAdjust_Click(object sender, EventArgs e)
		{
			if (options.unitsImperial)
			{
				// 3386.388 is the inverse of the 0.0002952999 display factor. An AdjustBy of 0.050
				// becomes (int)169.32 = 169 raw units, truncated toward zero.
				options.baroAdjust = (int)(float.Parse(this.AdjustBy.Text) * 3386.388f);
			}
			else
			{
				options.baroAdjust = (int)(float.Parse(this.AdjustBy.Text) * 100f);
			}
			if (options.debug)
			{
				Logging.logIt(DateTime.Now.ToString() + " VI13 BARO ADJ " + options.baroAdjust.ToString());
			}
			Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Adjustments", "BaroAdjust", options.baroAdjust, RegistryValueKind.DWord);
			base.Close();
		}
		private static bool GeometryIsBizarreLocation(Point loc, Size size)
		{

			bool result;
			// Returns true only when the whole window rectangle lies between 0 and the virtual
			// screen's width and height. GeometryFromString restores the saved location only on
			// true.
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
			// The expected format is X|Y|Width|Height|WindowState, as GeometryToString writes it.
			string a = array[4];
			if (a == "Normal")
			{
				Point location = new Point(int.Parse(array[0]), int.Parse(array[1]));
				Size size = new Size(int.Parse(array[2]), int.Parse(array[3]));
				bool flag = AdjustBaro.GeometryIsBizarreLocation(location, size);
				AdjustBaro.GeometryIsBizarreSize(size);
				// Only the location is restored, and the dialog keeps its designer size.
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
				// Any other saved state, such as Minimized, leaves the default placement.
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
		private void ActualBaro_TextChanged(object sender, EventArgs e)
		{
			float num = 0f;
			if (float.TryParse(this.ActualBaro.Text, out num))
			{
                // The difference uses the rounded display texts. For example, 30.000 minus 29.921
                // gives 0.079.
                this.AdjustBy.Text = (float.Parse(ActualBaro.Text) - float.Parse(CurrentBaro.Text)).ToString(options.unitsImperial ? "0.000" : "0.0");
				this.ActualBaro.ForeColor = Color.Black;
				return;
			}
			else
			{
				// Red marks text that does not parse, and AdjustBy keeps its last value.
				this.ActualBaro.ForeColor = Color.Red;
				return;
			}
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AdjustBaro));
			this.label1 = new Label();
			this.ActualBaro = new TextBox();
			this.label2 = new Label();
			this.CurrentBaro = new Label();
			this.DoAdjust = new Button();
			this.AdjustBy = new Label();
			this.label4 = new Label();
			this.DoCancel = new Button();
			base.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Location = new Point(19, 35);
			this.label1.Name = "label1";
			this.label1.Size = new Size(179, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Actual Barometric Reading";
			this.ActualBaro.Location = new Point(204, 32);
			this.ActualBaro.MaxLength = 6;
			this.ActualBaro.Name = "ActualBaro";
			this.ActualBaro.Size = new Size(57, 22);
			this.ActualBaro.TabIndex = 1;
			this.ActualBaro.TextAlign = HorizontalAlignment.Right;
			this.ActualBaro.TextChanged += new EventHandler(this.ActualBaro_TextChanged);
			this.label2.AutoSize = true;
			this.label2.Location = new Point(15, 9);
			this.label2.Name = "label2";
			this.label2.Size = new Size(183, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Sensor Barometric Reading";
			this.CurrentBaro.Location = new Point(204, 7);
			this.CurrentBaro.Name = "CurrentBaro";
			this.CurrentBaro.Size = new Size(57, 20);
			this.CurrentBaro.TabIndex = 3;
			this.CurrentBaro.Text = "29.920";
			this.CurrentBaro.TextAlign = ContentAlignment.MiddleRight;
			this.DoAdjust.Location = new Point(186, 93);
			this.DoAdjust.Name = "DoAdjust";
			this.DoAdjust.Size = new Size(75, 23);
			this.DoAdjust.TabIndex = 4;
			this.DoAdjust.Text = "Adjust";
			this.DoAdjust.UseVisualStyleBackColor = true;
			this.DoAdjust.Click += new EventHandler(this.DoAdjust_Click);
			this.AdjustBy.Location = new Point(204, 59);
			this.AdjustBy.Name = "AdjustBy";
			this.AdjustBy.Size = new Size(57, 20);
			this.AdjustBy.TabIndex = 5;
			this.AdjustBy.Text = "29.920";
			this.AdjustBy.TextAlign = ContentAlignment.MiddleRight;
			this.label4.AutoSize = true;
			this.label4.Location = new Point(66, 61);
			this.label4.Name = "label4";
			this.label4.Size = new Size(132, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "Applied Adjustment";
			this.DoCancel.Location = new Point(12, 93);
			this.DoCancel.Name = "DoCancel";
			this.DoCancel.Size = new Size(75, 23);
			this.DoCancel.TabIndex = 7;
			this.DoCancel.Text = "Cancel";
			this.DoCancel.UseVisualStyleBackColor = true;
			this.DoCancel.Click += new EventHandler(this.DoCancel_Click);
			base.AutoScaleDimensions = new SizeF(8f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(273, 128);
			base.Controls.Add(this.DoCancel);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.AdjustBy);
			base.Controls.Add(this.DoAdjust);
			base.Controls.Add(this.CurrentBaro);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.ActualBaro);
			base.Controls.Add(this.label1);
			this.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.Margin = new Padding(4);
			base.Name = "AdjustBaro";
			this.Text = "Adjust Barometer";
			base.FormClosing += new FormClosingEventHandler(this.AdjustBaro_FormClosing);
			base.Load += new EventHandler(this.AdjustBaro_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
