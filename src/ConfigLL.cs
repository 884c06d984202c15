/*
 * Lets the user enter the station's latitude and longitude as one comma-separated decimal pair,
 * preview it on a static Google map in the embedded browser, and keep it in the current user's
 * registry. The constructor restores the saved window position before the form is shown. Load
 * fills the box from the options value, falling back to an older CWOP value, and previews the map
 * when the text looks like a pair. Every close, whether by Save or otherwise, stores the window
 * geometry and then the coordinates. The MapIt button acts as a Look Up launcher until the text
 * holds a comma.
 */
using GenericHid.Properties;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace GenericHid
{
    public class ConfigLL : Form
    {
        private IContainer components = null;
        private Label label2;
        private Button button1;
        private Button MapIt;
        private WebBrowser webBrowser1;
        private TextBox DecDeg;
        private Label label12;
        private CheckBox ListMiniWeb;

        public ConfigLL()
        {
            InitializeComponent();
            // Geometry is applied here, before the form is shown, so that setting StartPosition to
            // Manual takes effect on first display; an empty value leaves the designer's default
            // placement.
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            string geomString = (string)registryKey.GetValue("VISLLcfgLocation", "");
            registryKey.Close();
            GeometryFromString(geomString, this);
        }

        private void ConfigCWOP_Load(object sender, EventArgs e)
        {
            DecDeg.Text = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "DecLL", "0,0");
            ListMiniWeb.Checked = (string)Registry.CurrentUser.GetValue("Software\\VIS\\VISReader\\Licenses\\MWEBList") == "Checked";
            // "0,0" is the default returned when DecLL is absent, so it is treated as "nothing
            // saved" rather than as a real location.
            if (DecDeg.Text == "0,0")
            {
                using (RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses\\CWOP"))
                    DecDeg.Text = (string)registryKey.GetValue("CWOPDecLL", "");
            }
            // This is the same pair test used by DecDeg_TextChanged and SaveSettings: more than
            // three characters and at least one comma. For "41.5,-87.2" the label is forced to Map
            // It first, so the simulated click previews the map instead of opening the lookup
            // site.
            if (DecDeg.Text.Length > 3 && DecDeg.Text.Contains<char>(','))
            {
                MapIt.Text = "Map It";
                MapIt.PerformClick();
            }
            else
                webBrowser1.DocumentText = "<html><body><font face='Arial' size='2'><center><b>Instructions</b></center><br />Use the Look Up button to locate your station by your address, and copy and paste the Google Decimal coordinates in the box provided.<br /><br />Then use the Map It button once to confirm that you have the right location.  Adjust as needed to get within about 50 feet of your actual location. <br /><br />When you're satisfied it's correct, save the configuration.</font></body></html>";
        }

        private void ConfigCWOP_FormClosing(object sender, FormClosingEventArgs e)
        {
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            // The geometry is written in the format GeometryFromString reads back. SaveSettings
            // runs on every close, so the Save button only has to close the form.
            registryKey.SetValue("VISLLcfgLocation", (object)GeometryToString((Form)this), RegistryValueKind.String);
            registryKey.Close();
            SaveSettings();
        }

        /// <summary>
        /// Returns true when the window lies wholly inside the virtual screen: a non-negative
        /// corner, with the right and bottom edges within its width and height. Example: a 461x508
        /// window at (1500, 600) on a 1920x1080 desktop gives 1500+461=1961 &gt; 1920, so the
        /// result is false and the saved position is ignored.
        /// </summary>
        private static bool GeometryIsBizarreLocation(Point loc, Size size)
        {
            if (loc.X < 0 || loc.Y < 0)
                return false;
            if (loc.X + size.Width > SystemInformation.VirtualScreen.Width)
                return false;
            return loc.Y + size.Height <= SystemInformation.VirtualScreen.Height;
        }

        private static bool GeometryIsBizarreSize(Size size)
        {
            return size.Height <= Screen.PrimaryScreen.WorkingArea.Height && size.Width <= Screen.PrimaryScreen.WorkingArea.Width;
        }

        /// <summary>
        /// Parses "X|Y|Width|Height|WindowState". Only Normal and Maximized are applied; any other
        /// state leaves the default placement. Normal restores only the location, because the
        /// dialog's size is pinned by MinimumSize and MaximumSize.
        /// </summary>
        private static void GeometryFromString(string thisWindowGeometry, Form formIn)
        {
            if (string.IsNullOrEmpty(thisWindowGeometry))
                return;
            string[] strArray = thisWindowGeometry.Split('|');
            string geomString = strArray[4];
            if (geomString == "Normal")
            {
                Point location = new Point(int.Parse(strArray[0]), int.Parse(strArray[1]));
                Size size = new Size(int.Parse(strArray[2]), int.Parse(strArray[3]));
                GeometryIsBizarreSize(size);
                if (GeometryIsBizarreLocation(location, size))
                {
                    formIn.Location = location;
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Normal;
                }
                else
                    return;
            }
            else
            {
                if (geomString != "Maximized")
                    return;
                // A maximized window still gets a fixed on-screen normal location, so it has a
                // sensible place if restored.
                formIn.Location = new Point(100, 100);
                formIn.StartPosition = FormStartPosition.Manual;
                formIn.WindowState = FormWindowState.Maximized;
            }
        }

        private static string GeometryToString(Form mainForm)
        {
            // Example: a normal window at (120, 80) sized 461x508 produces
            // "120|80|461|508|Normal".
            return mainForm.Location.X.ToString() + "|" + (object)mainForm.Location.Y + "|" + (object)mainForm.Size.Width + "|" + (object)mainForm.Size.Height + "|" + mainForm.WindowState.ToString();
        }

        private void SaveSettings()
        {
            if (options.debug)
                Logging.logIt(DateTime.Now.ToString() + " RI26 MWEB " + DecDeg.Text);
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Options");
            try
            {
                // Text that fails the pair test leaves the stored DecLL untouched instead of
                // clearing it. The return still passes through finally, so the key is disposed.
                if (DecDeg.Text.Length <= 3 || DecDeg.Text.Split(',').Length <= 1)
                    return;
                registryKey.SetValue("DecLL", (object)DecDeg.Text, RegistryValueKind.String);
            }
            finally
            {
                registryKey?.Dispose();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void MapIt_Click(object sender, EventArgs e)
        {
            if (MapIt.Text == "Look Up")
            {
                // Look Up opens the map site in the default browser, so the user can find the
                // location and copy its decimal coordinates.
                Process.Start("http://maps.google.com");
            }
            else
            {
                float num1 = 0.0f;
                float num2 = 0.0f;
                // Only the first two comma-separated parts are parsed, using invariant culture so
                // the dot is always the decimal separator. If either part fails, both fall back to
                // 0 and the marker lands at 0,0. Example: "41.5, -87.25" parses to 41.5 and
                // -87.25, because NumberStyles.Float allows the leading space.
                if (DecDeg.Text.Length > 3 && DecDeg.Text.Split(',').Length > 1)
                {
                    if (!float.TryParse(DecDeg.Text.Split(',')[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out num1)
                        || !float.TryParse(DecDeg.Text.Split(',')[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out num2))
                    {
                        num1 = 0.0f;
                        num2 = 0.0f;
                    }
                }
                // The preview is a single static-map image with a marker at the parsed point, zoom
                // 18 and hybrid imagery, sized to fit inside the browser control.
                string str1 = "<html><body><img src='http://maps.googleapis.com/maps/api/staticmap?markers=" + num1.ToString(CultureInfo.InvariantCulture) + "," + num2.ToString(CultureInfo.InvariantCulture) + "&zoom=18&size=405x329&maptype=hybrid&sensor=false' /></body></html>";
                webBrowser1.DocumentText = str1;
            }
        }

        private void DecDeg_TextChanged(object sender, EventArgs e)
        {
            // Text of three characters or fewer leaves the button label as it was, so shortening
            // the box after a pair was entered keeps Map It.
            if (DecDeg.Text.Length <= 3)
                return;
            if (DecDeg.Text.Split(',').Length > 1)
                MapIt.Text = "Map It";
            else
                MapIt.Text = "Look Up";
        }

        private void ListMiniWeb_CheckedChanged(object sender, EventArgs e)
        {
            // CheckState.ToString stores "Checked", "Unchecked" or "Indeterminate", and Load
            // compares the stored value against "Checked". This handler also fires when Load
            // itself sets Checked.
            Registry.CurrentUser.SetValue("Software\\VIS\\VISReader\\Licenses\\MWEBList", (object)ListMiniWeb.CheckState.ToString(), RegistryValueKind.String);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigLL));
            this.label2 = new Label();
            this.button1 = new Button();
            this.MapIt = new Button();
            this.webBrowser1 = new WebBrowser();
            this.DecDeg = new TextBox();
            this.label12 = new Label();
            this.ListMiniWeb = new CheckBox();
            this.SuspendLayout();
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label2.Location = new Point(8, 21);
            this.label2.Name = "label2";
            this.label2.Size = new Size(201, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Latitude / Longitude of Station";
            this.button1.DialogResult = DialogResult.OK;
            this.button1.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.button1.Location = new Point(340, 54);
            this.button1.Name = "button1";
            this.button1.Size = new Size(97, 27);
            this.button1.TabIndex = 10;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.MapIt.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.MapIt.Location = new Point(340, 15);
            this.MapIt.Name = "MapIt";
            this.MapIt.Size = new Size(97, 27);
            this.MapIt.TabIndex = 9;
            this.MapIt.Text = "Look Up";
            this.MapIt.UseVisualStyleBackColor = true;
            this.MapIt.Click += new EventHandler(this.MapIt_Click);
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.Location = new Point(12, 87);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new Size(425, 349);
            this.webBrowser1.TabIndex = 19;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            this.DecDeg.Location = new Point(11, 40);
            this.DecDeg.Name = "DecDeg";
            this.DecDeg.Size = new Size(322, 20);
            this.DecDeg.TabIndex = 20;
            this.DecDeg.TextChanged += new EventHandler(this.DecDeg_TextChanged);
            this.label12.AutoSize = true;
            this.label12.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label12.Location = new Point(206, 21);
            this.label12.Name = "label12";
            this.label12.Size = new Size(128, 16);
            this.label12.TabIndex = 21;
            this.label12.Text = "From Google Maps";
            this.ListMiniWeb.AutoSize = true;
            this.ListMiniWeb.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.ListMiniWeb.Location = new Point(11, 442);
            this.ListMiniWeb.Name = "ListMiniWeb";
            this.ListMiniWeb.Size = new Size(367, 20);
            this.ListMiniWeb.TabIndex = 22;
            this.ListMiniWeb.Text = "List my MiniWeb Elements Server in the VIS Directory";
            this.ListMiniWeb.UseVisualStyleBackColor = true;
            this.ListMiniWeb.CheckedChanged += new EventHandler(this.ListMiniWeb_CheckedChanged);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(455, 483);
            this.Controls.Add((Control)this.ListMiniWeb);
            this.Controls.Add((Control)this.label12);
            this.Controls.Add((Control)this.DecDeg);
            this.Controls.Add((Control)this.webBrowser1);
            this.Controls.Add((Control)this.MapIt);
            this.Controls.Add((Control)this.button1);
            this.Controls.Add((Control)this.label2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(461, 508);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(461, 508);
            this.Name = "ConfigLL";
            this.Text = "Configure Station Latitude and Longitude";
            this.FormClosing += new FormClosingEventHandler(this.ConfigCWOP_FormClosing);
            this.Load += new EventHandler(this.ConfigCWOP_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
