/*
 * Lets the user correct the humidity reading by typing the true value. The dialog shows the raw
 * sensor value, the corrected value and the offset between them. On Adjust it stores that offset
 * in the shared options, in the registry and in the live data. The constructor reads the form's
 * last position from the registry, and every close writes it back as a pipe-separated geometry
 * string.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;

namespace GenericHid
{
    public class AdjustHum : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        /// <summary>
        /// This is the only editable field. Its TextChanged handler keeps AdjustBy in step, and its
        /// text is the value committed on Adjust.
        /// </summary>
        private TextBox ActualHum;
        private Label label2;
        private Label CurrentHum;
        private Button DoAdjust;
        /// <summary>
        /// DoAdjust parses this label's text instead of recomputing the offset, so the label must
        /// always match the current ActualHum entry.
        /// </summary>
        private Label AdjustBy;
        private Label label4;
        private Button DoCancel;
        private Label label3;

        public AdjustHum()
        {
            this.InitializeComponent();
            // CreateSubKey opens the key or creates it. The empty default means a first run leaves
            // the designer's centred start position in place.
            RegistryKey t = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\WinPos");
            string theDataA = (string)t.GetValue("VIShumLocation", "");
            t.Close();
            GeometryFromString(theDataA, this);

        }
        private void AdjustBaro_Load(object sender, System.EventArgs e)
        {
            // With humiditya 50 and humAdjust 5, the boxes read 50 and 55 and the offset reads 5.
            // Setting ActualHum here also fires TextChanged, which recomputes the same offset.
            CurrentHum.Text = intdata.humiditya.ToString();
            ActualHum.Text = (intdata.humiditya + options.humAdjust).ToString();
            AdjustBy.Text = (options.humAdjust).ToString();
        }

        private void AdjustBaro_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // This runs on every close, including the one DoAdjust triggers, so the position is
            // saved whether or not an adjustment was made.
            string splace = GeometryToString(this);
            RegistryKey t = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\WinPos");
            t.SetValue("VIShumLocation", splace, Microsoft.Win32.RegistryValueKind.String);
            t.Close();

        }

        private void ActualBaro_TextChanged(object sender, System.EventArgs e)
        {
            int testInt = 0;
            // The offset is actual minus sensor, so entering 48 against a reading of 50 gives -2.
            // Unparsable text only turns the box red and keeps the previous offset.
            if (int.TryParse(ActualHum.Text, out testInt))
            {
                AdjustBy.Text = ((int.Parse(ActualHum.Text) - int.Parse(CurrentHum.Text))).ToString();
                ActualHum.ForeColor = Color.Black;
            }
            else
            {
                ActualHum.ForeColor = Color.Red;
            }
        }

        private void DoCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void DoAdjust_Click(object sender, System.EventArgs e)
        {
            uint enteredHum;
            // Unsigned parsing refuses a negative entry such as "-5", which the TextChanged check
            // accepts. In that case the click does nothing and the dialog stays open.
            if (!uint.TryParse(ActualHum.Text, out enteredHum))
            {
                return;
            }

            // The offset goes to options first, then the entered value replaces the live humidity,
            // then the offset is saved as a DWORD under Adjustments.
            options.humAdjust = int.Parse(AdjustBy.Text);
            intdata.humidity = uint.Parse(ActualHum.Text);
            if (options.debug) Logging.logIt(DateTime.Now.ToString() + " VI14 HUM ADJ " + options.humAdjust.ToString());
            RegistryKey t = Registry.CurrentUser.CreateSubKey(@"Software\VIS" + @"\VISReader" + @"\Adjustments");
            t.SetValue("HumAdjust", options.humAdjust, Microsoft.Win32.RegistryValueKind.DWord);
            t.Close();

            Close();
        }
        /// <summary>
        /// Returns true when the window fits: the origin is non-negative and the right and bottom
        /// edges lie within the virtual screen's width and height. For example, X 1800 plus width
        /// 279 on a 1920-wide screen gives 2079, which fails.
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
        /// Returns true when both dimensions fit inside the primary screen's working area.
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
        /// Expects the five fields that GeometryToString writes: X|Y|Width|Height|WindowState.
        /// Fewer fields, or non-numeric values, make the indexing or int.Parse throw. A Normal
        /// entry is applied only when the location check passes. A Maximized entry is placed at
        /// 100,100 and maximized. Any other state leaves the designer defaults.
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
        /// Produces strings such as "120|80|279|220|Normal". WindowState.ToString gives the enum
        /// name that GeometryFromString compares against.
        /// </summary>
        private static string GeometryToString(System.Windows.Forms.Form mainForm)
        {
            return (mainForm.Location.X.ToString() + "|" + mainForm.Location.Y.ToString() + "|" + mainForm.Size.Width.ToString() + "|" + mainForm.Size.Height.ToString() + "|" + mainForm.WindowState.ToString());

        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires ActualHum's TextChanged for the live offset, plus Load and FormClosing for value
        /// setup and geometry saving. MaxLength 2 limits entries to two characters.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AdjustHum));
            this.label1 = new System.Windows.Forms.Label();
            this.ActualHum = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CurrentHum = new System.Windows.Forms.Label();
            this.DoAdjust = new System.Windows.Forms.Button();
            this.AdjustBy = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.DoCancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(90, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Actual Humidity";
            // 
            // ActualHum
            // 
            this.ActualHum.Location = new System.Drawing.Point(204, 32);
            this.ActualHum.MaxLength = 2;
            this.ActualHum.Name = "ActualHum";
            this.ActualHum.Size = new System.Drawing.Size(57, 22);
            this.ActualHum.TabIndex = 1;
            this.ActualHum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ActualHum.TextChanged += new System.EventHandler(this.ActualBaro_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(29, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(169, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Sensor Humidity Reading";
            // 
            // CurrentHum
            // 
            this.CurrentHum.Location = new System.Drawing.Point(204, 7);
            this.CurrentHum.Name = "CurrentHum";
            this.CurrentHum.Size = new System.Drawing.Size(57, 20);
            this.CurrentHum.TabIndex = 3;
            this.CurrentHum.Text = "50";
            this.CurrentHum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // DoAdjust
            // 
            this.DoAdjust.Location = new System.Drawing.Point(186, 160);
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
            this.DoCancel.Location = new System.Drawing.Point(12, 160);
            this.DoCancel.Name = "DoCancel";
            this.DoCancel.Size = new System.Drawing.Size(75, 23);
            this.DoCancel.TabIndex = 7;
            this.DoCancel.Text = "Cancel";
            this.DoCancel.UseVisualStyleBackColor = true;
            this.DoCancel.Click += new System.EventHandler(this.DoCancel_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Location = new System.Drawing.Point(35, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(201, 64);
            this.label3.TabIndex = 8;
            this.label3.Text = "Note: Reader may calculate a\r\ndifferent value when displaying\r\nactual readings a" +
    "s it is scaled\r\nwhen large adjustments are set";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // AdjustHum
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(273, 195);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.DoCancel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.AdjustBy);
            this.Controls.Add(this.DoAdjust);
            this.Controls.Add(this.CurrentHum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ActualHum);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(279, 220);
            this.Name = "AdjustHum";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Adjust Humidity";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AdjustBaro_FormClosing);
            this.Load += new System.EventHandler(this.AdjustBaro_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
