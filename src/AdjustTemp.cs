/*
 * Lets the user correct the outdoor temperature reading by typing the true value in the current
 * display unit. The offset in options.tempAdjust is kept as a Fahrenheit difference and is shown
 * as a Fahrenheit or Celsius difference depending on options.unitsImperial. On Adjust, both the
 * Fahrenheit and Celsius live values are overwritten and the offset is saved as text in the
 * registry. The window geometry is read on construction and saved on every close as a
 * pipe-separated string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;

namespace GenericHid
{
    public class AdjustTemp : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        /// <summary>
        /// MaxLength 5 allows entries such as "-12.5" or "101.3".
        /// </summary>
        private TextBox ActualTemp;
        private Label label2;
        private Label CurrentTemp;
        private Button DoAdjust;
        private Label AdjustBy;
        private Label label4;
        private Button DoCancel;

        public AdjustTemp()
        {
            this.InitializeComponent();

            // If the value is missing, the empty default makes GeometryFromString return early, so
            // the form keeps its centred start position.
            RegistryKey t = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\WinPos");
            string theDataA = (string)t.GetValue("VIStempLocation", "");
            t.Close();
            GeometryFromString(theDataA, this);
        }
        private void AdjustBaro_Load(object sender, System.EventArgs e)
        {
            // The raw and corrected readings are converted separately and each is rounded to one
            // decimal. In metric mode, outtempa 68 with tempAdjust 3.6 shows 20.0 and 22.0.
            CurrentTemp.Text = options.unitsImperial ? intdata.outtempa.ToString("F1") : options.Unit.FtoC(intdata.outtempa).ToString("F1");
            float actual = intdata.outtempa + options.tempAdjust;
            ActualTemp.Text = options.unitsImperial ? actual.ToString("F1") : options.Unit.FtoC(actual).ToString("F1");
            // The offset is computed from the rounded display strings, so it is in the display
            // unit: 2.0 in the example above.
            AdjustBy.Text = ((float.Parse(ActualTemp.Text) - float.Parse(CurrentTemp.Text))).ToString("F1");
        }

        private void AdjustBaro_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Runs for every close, including the one DoAdjust triggers.
            string splace = GeometryToString(this);
            RegistryKey t = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\WinPos");
            t.SetValue("VIStempLocation", splace, Microsoft.Win32.RegistryValueKind.String);
            t.Close();

        }

        private void ActualBaro_TextChanged(object sender, System.EventArgs e)
        {
            float testDouble = 0;
            // The offset is always recomputed from the two displayed texts. Unparsable input only
            // turns the box red and keeps the previous offset.
            if (float.TryParse(ActualTemp.Text, out testDouble))
            {
                AdjustBy.Text = ((float.Parse(ActualTemp.Text) - float.Parse(CurrentTemp.Text))).ToString("F1");
                ActualTemp.ForeColor = Color.Black;
            }
            else
            {
                ActualTemp.ForeColor = Color.Red;
            }
        }

        private void DoCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void DoAdjust_Click(object sender, System.EventArgs e)
        {
            float enteredTemp;
            // An unparsable entry leaves everything unchanged and keeps the dialog open.
            if (!float.TryParse(ActualTemp.Text, out enteredTemp))
            {
                return;
            }

            // In imperial mode ActualTemp and AdjustBy are already in Fahrenheit. Celsius is
            // derived with the factor 5/9, written as 0.5555555, so 77 gives 25.
            if (options.unitsImperial)
            {
                intdata.outtempf = float.Parse(ActualTemp.Text);//no adjustment here
                intdata.outtempc = (intdata.outtempf - 32) * 0.5555555f;
                options.tempAdjust = float.Parse(AdjustBy.Text);
            }
            else
            {
                // In metric mode the entry is Celsius, so 22 becomes 22*1.8+32 = 71.6 F. The
                // offset is a difference, so it is scaled by 1.8 without the 32, turning 2.0 C
                // into 3.6 F.
                intdata.outtempf = (float.Parse(ActualTemp.Text) * 1.8f) + 32;//no adjustment here
                intdata.outtempc = float.Parse(ActualTemp.Text);
                options.tempAdjust = float.Parse(AdjustBy.Text) * 1.8f;
            }
            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " VI16 TEMP ADJ " + options.tempAdjust.ToString());
            RegistryKey t = Registry.CurrentUser.CreateSubKey(@"Software\VIS" + @"\VISReader" + @"\Adjustments");
            // Saved as the float's text under Adjustments rather than as a DWORD, so fractional
            // offsets such as 3.6 are preserved.
            t.SetValue("TempAdjust", options.tempAdjust.ToString(), Microsoft.Win32.RegistryValueKind.String);
            t.Close();
            Close();
        }
        /// <summary>
        /// Returns true only when the origin is non-negative and the window's right and bottom
        /// edges stay within the virtual screen's width and height.
        /// </summary>
        private static Boolean GeometryIsBizarreLocation(System.Drawing.Point loc, System.Drawing.Size size)
        {

            if (loc.X < 0 || loc.Y < 0)
            {
                return false;
            }

            // if any part of the window rectangle would be off the screen, it's bad
            if ((loc.X + size.Width) > SystemInformation.VirtualScreen.Width)
            {
                return false;
            }
            else if ((loc.Y + size.Height) > SystemInformation.VirtualScreen.Height)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true when the size fits inside the primary screen's working area.
        /// </summary>
        private static Boolean GeometryIsBizarreSize(System.Drawing.Size size)
        {

            if (size.Height > Screen.PrimaryScreen.WorkingArea.Height ||
                size.Width > Screen.PrimaryScreen.WorkingArea.Width)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Parses X|Y|Width|Height|WindowState. A missing fifth field or a non-numeric value
        /// throws. A Normal entry is applied only when the location check passes, a Maximized entry
        /// is placed at 100,100 and maximized, and any other state leaves the designer defaults.
        /// </summary>
        private static void GeometryFromString(string thisWindowGeometry, System.Windows.Forms.Form formIn)
        {
            if (string.IsNullOrEmpty(thisWindowGeometry))
            {
                return;
            }

            string[] parts = thisWindowGeometry.Split('|');

            string mWindowState = parts[4];
            if (mWindowState == "Normal")
            {
                System.Drawing.Point theLoc = new System.Drawing.Point();
                theLoc.X = int.Parse(parts[0]);
                theLoc.Y = int.Parse(parts[1]);
                System.Drawing.Size theSize = new System.Drawing.Size();
                theSize.Width = int.Parse(parts[2]);
                theSize.Height = int.Parse(parts[3]);


                Boolean bLoc = GeometryIsBizarreLocation(theLoc, theSize);
                Boolean bSize = GeometryIsBizarreSize(theSize);

                if (bLoc)
                {
                    formIn.Location = theLoc;
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Normal;

                }

            }
            else if (mWindowState == "Maximized")
            {
                formIn.Location = new Point(100, 100);
                formIn.StartPosition = FormStartPosition.Manual;
                formIn.WindowState = FormWindowState.Maximized;

            }

        }

        /// <summary>
        /// Produces strings such as "120|80|286|155|Normal", in the order GeometryFromString reads
        /// them.
        /// </summary>
        private static string GeometryToString(System.Windows.Forms.Form mainForm)
        {
            return (mainForm.Location.X.ToString() + "|" + mainForm.Location.Y.ToString() + "|" + mainForm.Size.Width.ToString() + "|" + mainForm.Size.Height.ToString() + "|" + mainForm.WindowState.ToString());

        }
        /// <summary>
        /// Disposes the designer container only when disposing explicitly, then defers to the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Minimum and maximum sizes are both 286 by 155, so the dialog cannot be resized. The
        /// restored geometry therefore only changes its position.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AdjustTemp));
            this.label1 = new System.Windows.Forms.Label();
            this.ActualTemp = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CurrentTemp = new System.Windows.Forms.Label();
            this.DoAdjust = new System.Windows.Forms.Button();
            this.AdjustBy = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.DoCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(65, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(133, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Actual Temperature";
            // 
            // ActualTemp
            // 
            this.ActualTemp.Location = new System.Drawing.Point(204, 32);
            this.ActualTemp.MaxLength = 5;
            this.ActualTemp.Name = "ActualTemp";
            this.ActualTemp.Size = new System.Drawing.Size(57, 22);
            this.ActualTemp.TabIndex = 1;
            this.ActualTemp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ActualTemp.TextChanged += new System.EventHandler(this.ActualBaro_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(177, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Sensor Temperature Value";
            // 
            // CurrentTemp
            // 
            this.CurrentTemp.Location = new System.Drawing.Point(204, 7);
            this.CurrentTemp.Name = "CurrentTemp";
            this.CurrentTemp.Size = new System.Drawing.Size(57, 20);
            this.CurrentTemp.TabIndex = 3;
            this.CurrentTemp.Text = "50";
            this.CurrentTemp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DoAdjust
            // 
            this.DoAdjust.Location = new System.Drawing.Point(186, 89);
            this.DoAdjust.Name = "DoAdjust";
            this.DoAdjust.Size = new System.Drawing.Size(75, 23);
            this.DoAdjust.TabIndex = 4;
            this.DoAdjust.Text = "Adjust";
            this.DoAdjust.UseVisualStyleBackColor = true;
            this.DoAdjust.Click += new System.EventHandler(this.DoAdjust_Click);
            // 
            // AdjustBy
            // 
            this.AdjustBy.Location = new System.Drawing.Point(204, 59);
            this.AdjustBy.Name = "AdjustBy";
            this.AdjustBy.Size = new System.Drawing.Size(57, 20);
            this.AdjustBy.TabIndex = 5;
            this.AdjustBy.Text = "0";
            this.AdjustBy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(66, 61);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(132, 16);
            this.label4.TabIndex = 6;
            this.label4.Text = "Applied Adjustment";
            // 
            // DoCancel
            // 
            this.DoCancel.Location = new System.Drawing.Point(12, 89);
            this.DoCancel.Name = "DoCancel";
            this.DoCancel.Size = new System.Drawing.Size(75, 23);
            this.DoCancel.TabIndex = 7;
            this.DoCancel.Text = "Cancel";
            this.DoCancel.UseVisualStyleBackColor = true;
            this.DoCancel.Click += new System.EventHandler(this.DoCancel_Click);
            // 
            // AdjustTemp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 130);
            this.Controls.Add(this.DoCancel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.AdjustBy);
            this.Controls.Add(this.DoAdjust);
            this.Controls.Add(this.CurrentTemp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ActualTemp);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(286, 155);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(286, 155);
            this.Name = "AdjustTemp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Adjust Temperature";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AdjustBaro_FormClosing);
            this.Load += new System.EventHandler(this.AdjustBaro_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
