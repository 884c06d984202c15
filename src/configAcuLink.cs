/*
 * Stores a weather console's MAC address in the current user's registry and can send a one-time
 * registration request for it. The constructor restores the saved window position. Load copies the
 * stored address into both the shared options field and the text box. Closing saves the address
 * first and then writes the window geometry. When a valid new address differs from the one loaded,
 * two stored adjustment values are deleted before the new address is written.
 */
using GenericHid.Properties;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Net;
using System.Windows.Forms;

namespace GenericHid
{
    public class ConfigAcuLink : Form
    {
        private IContainer components = null;
        private Label label1;
        private TextBox MACAddress;
        private Button Save;
        private Label label2;
        private Button Register;

        public ConfigAcuLink()
        {
            InitializeComponent();
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            string geomString = (string)registryKey.GetValue("VISAcuLinkcfgLocation", "");
            registryKey.Close();
            GeometryFromString(geomString, this);
        }

        private void ConfigAcuLink_Load(object sender, EventArgs e)
        {
            // options.AcuLinkMAC keeps the address as loaded; SaveSettings compares against it to
            // detect a change.
            options.AcuLinkMAC = (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\AcuLink", "AcuLinkMAC", "");
            MACAddress.Text = options.AcuLinkMAC;
        }

        private void ConfigAcuLink_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            registryKey.SetValue("VISAcuLinkcfgLocation", (object)GeometryToString((Form)this), RegistryValueKind.String);
            registryKey.Close();
        }

        /// <summary>
        /// Returns true only when the saved window fits entirely inside the virtual screen.
        /// Example: a window 270 wide at X=1700 on a 1920-wide desktop gives 1970 &gt; 1920, so the
        /// result is false and the default placement is kept.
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
        /// Expects "X|Y|Width|Height|WindowState", as written by GeometryToString. Only Normal,
        /// with a location that passes the fit test, and Maximized change the form; any other value
        /// is ignored.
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
                formIn.Location = new Point(100, 100);
                formIn.StartPosition = FormStartPosition.Manual;
                formIn.WindowState = FormWindowState.Maximized;
            }
        }

        private static string GeometryToString(Form mainForm)
        {
            return mainForm.Location.X.ToString() + "|" + (object)mainForm.Location.Y + "|" + (object)mainForm.Size.Width + "|" + (object)mainForm.Size.Height + "|" + mainForm.WindowState.ToString();
        }

        private void SaveSettings()
        {
            // Any length other than exactly 12 characters is silently not saved, and the previous
            // value stays. Example: "00AB12CD34EF" has length 12 and is written.
            if (MACAddress.Text.Length == 12)
            {
                if (MACAddress.Text != options.AcuLinkMAC)
                {
                    // DeleteValue with throwOnMissingValue false tolerates absent values. Any
                    // exception, including one from a missing Adjustments key, is caught, so the
                    // address is still saved afterwards.
                    try
                    {
                        using (RegistryKey adjustments = Registry.CurrentUser.OpenSubKey("Software\\VIS\\VISReader\\Adjustments", true))
                        {
                            adjustments.DeleteValue("BCV", false);
                            adjustments.DeleteValue("CCN", false);
                        }
                        if (options.debug)
                            Logging.logIt(DateTime.Now.ToString() + " VW12 DELETED");
                    }
                    catch
                    {
                    }
                }
                if (options.debug)
                    Logging.logIt(DateTime.Now.ToString() + " RI24 MBW " + MACAddress.Text);
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\AcuLink", "AcuLinkMAC", (object)MACAddress.Text, RegistryValueKind.String);
                // Updating the shared field keeps later change checks and other readers of options
                // in step with the registry.
                options.AcuLinkMAC = MACAddress.Text;
            }
        }

        private void Register_Click(object sender, EventArgs e)
        {
            // Only OK proceeds. The request posts an empty body, with the address and message type
            // carried in the query string. Network failures are ignored and the button is disabled
            // either way, so one attempt is allowed per opening of the form.
            if (MessageBox.Show("Registration of your console is intended to be done exactly one time.  If you've ever registered this console (using PC Connect or Weather Display, for example) then you DO NOT want to register it again unless directed to do so by BelvoNo.  Cancel this dialog if that's the case.\r\n\r\nOtherwise, if this is the first time you are ever registering this console, click on OK.  ", "REGISTRATION WARNING", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                using (WebClient webClient = new WebClient())
                {
                    try
                    {
                        webClient.UploadString("http://www.console-registry.example/messages/?id=" + MACAddress.Text + "&mt=register", "");
                    }
                    catch
                    {
                    }
                }
                Register.Enabled = false;
            }
        }

        private void Save_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, which performs the save.
            Close();
        }

        private void MACAddress_Leave(object sender, EventArgs e)
        {
            // Uppercasing when focus leaves the box, which includes clicking Save, means the
            // address compared and stored by SaveSettings is normally uppercase; ToUpper uses the
            // current culture.
            MACAddress.Text = MACAddress.Text.ToUpper();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ConfigAcuLink));
            this.label1 = new Label();
            this.MACAddress = new TextBox();
            this.Save = new Button();
            this.label2 = new Label();
            this.Register = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(11, 88);
            this.label1.Name = "label1";
            this.label1.Size = new Size(91, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "MAC Address";
            this.MACAddress.Location = new Point(108, 85);
            this.MACAddress.Name = "MACAddress";
            this.MACAddress.Size = new Size(141, 22);
            this.MACAddress.TabIndex = 1;
            this.MACAddress.Leave += new EventHandler(this.MACAddress_Leave);
            this.Save.Location = new Point(183, 112);
            this.Save.Name = "Save";
            this.Save.Size = new Size(75, 28);
            this.Save.TabIndex = 2;
            this.Save.Text = "Save";
            this.Save.UseVisualStyleBackColor = true;
            this.Save.Click += new EventHandler(this.Save_Click);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 8);
            this.label2.Name = "label2";
            this.label2.Size = new Size(247, 64);
            this.label2.TabIndex = 3;
            this.label2.Text = "The MAC Address is found on the rear\r\nof the console on a sticker.  It will be\r\nexactly 12 characters long. Type it\r\nexactly as it appears on the sticker.";
            this.Register.Location = new Point(11, 112);
            this.Register.Name = "Register";
            this.Register.Size = new Size(75, 28);
            this.Register.TabIndex = 3;
            this.Register.Text = "Register";
            this.Register.UseVisualStyleBackColor = true;
            this.Register.Click += new EventHandler(this.Register_Click);
            this.AutoScaleDimensions = new SizeF(8f, 16f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(270, 151);
            this.Controls.Add((Control)this.Register);
            this.Controls.Add((Control)this.label2);
            this.Controls.Add((Control)this.Save);
            this.Controls.Add((Control)this.MACAddress);
            this.Controls.Add((Control)this.label1);
            this.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.Margin = new Padding(4);
            this.Name = "ConfigAcuLink";
            this.Text = "Configure My Backyard Weather";
            this.FormClosing += new FormClosingEventHandler(this.ConfigAcuLink_FormClosing);
            this.Load += new EventHandler(this.ConfigAcuLink_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
