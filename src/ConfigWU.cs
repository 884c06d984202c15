/*
 * Lets the user edit a Weather Underground station ID and password, kept in the current user's
 * registry and copied into the options fields. The constructor restores the dialog's last screen
 * position from the WinPos key before it is shown, and Load fills the text boxes from the stored
 * values. On any close, FormClosing writes the position back and then calls SaveSettings, which
 * stores the box contents and updates options.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GenericHid
{
    public partial class ConfigWU : Form
    {
        public ConfigWU()
        {
            InitializeComponent();
            // CreateSubKey opens the key or creates it, so on a first run the read returns the
            // empty default and the designer's start position is kept.
            RegistryKey myKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            string location = (string)myKey.GetValue("VISWUcfgLocation", "");
            myKey.Close();
            GeometryFromString(location, this);
        }

        /// <summary>
        /// Returns true only when the window's origin is non-negative and its right and bottom
        /// edges fit the virtual screen's width and height; e.g. 100,50 with 375x173 on a 1920x1080
        /// screen gives 475 and 223, so true.
        /// </summary>
        static bool GeometryIsBizarreLocation(Point loc, Size size)
        {
            if (loc.X < 0 || loc.Y < 0)
                return false;
            if (loc.X + size.Width > System.Windows.Forms.SystemInformation.VirtualScreen.Width)
                return false;
            if (loc.Y + size.Height > System.Windows.Forms.SystemInformation.VirtualScreen.Height)
                return false;

            return true;
        }

        static bool GeometryIsBizarreSize(Size size)
        {
            if (size.Height > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
                return false;
            if (size.Width > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width)
                return false;

            return true;
        }

        /// <summary>
        /// Expects five '|'-separated fields as written by GeometryToString; fewer fields throw
        /// IndexOutOfRangeException and non-numeric ones make int.Parse throw. Only the location is
        /// applied; the saved size serves just the bounds check.
        /// </summary>
        static private void GeometryFromString(string thisWindowGeometry, Form formIn)
        {
            if (String.IsNullOrEmpty(thisWindowGeometry))
                return;

            string[] sa;

            // Splits u1|u2|u3|u4|u5  into sa[0], sa[1], sa[2], sa[3], sa[4]
            sa = thisWindowGeometry.Split(new char[] { '|' });
            string st = sa[4];
            if (st == "Normal")
            {
                Point tempPt = new Point(int.Parse(sa[0]), int.Parse(sa[1]));
                Size tempSz = new Size(int.Parse(sa[2]), int.Parse(sa[3]));
                if (GeometryIsBizarreLocation(tempPt, tempSz))
                {
                    formIn.Location = tempPt;

                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Normal;
                }
            }
            else if (st == "Maximized")
            {
                // Maximized gets a fixed restore point; any other state, such as Minimized, leaves
                // the form untouched.
                formIn.Location = new Point(100, 100);
                formIn.StartPosition = FormStartPosition.Manual;
                formIn.WindowState = FormWindowState.Maximized;
            }
        }

        static private string GeometryToString(Form mainForm)
        {
            return mainForm.Location.X.ToString() + "|" +
                   mainForm.Location.Y.ToString() + "|" +
                   mainForm.Size.Width.ToString() + "|" +
                   mainForm.Size.Height.ToString() + "|" +
                   mainForm.WindowState.ToString();
        }

        private void ConfigWU_Load(object sender, EventArgs e)
        {
            using (RegistryKey myKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WeatherUnderground"))
            {
                options.wuStationID = (string)myKey.GetValue("WUStationID", "");
                // The password is kept as Base64 of its UTF-8 bytes; a stored value that is not
                // valid Base64 makes FromBase64String throw FormatException.
                options.wuPassword = Encoding.UTF8.GetString(Convert.FromBase64String((string)myKey.GetValue("WUPassword", "")));
            }

            wuStationID.Text = options.wuStationID;
            wuPassword.Text = options.wuPassword;
        }

        private void SaveSettings()
        {
            if (options.debug)
                Logging.logIt(DateTime.Now.ToString() + " RI29 WU " + wuStationID.Text);

            using (RegistryKey myKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WeatherUnderground"))
            {
                myKey.SetValue("WUStationID", wuStationID.Text, Microsoft.Win32.RegistryValueKind.String);
                myKey.SetValue("WUPassword", Convert.ToBase64String(Encoding.UTF8.GetBytes(wuPassword.Text)), Microsoft.Win32.RegistryValueKind.String);
            }

            // options is updated after the registry write so other code sees the new values
            // without rereading the key.
            options.wuStationID = wuStationID.Text;
            options.wuPassword = wuPassword.Text;
        }

        private void ConfigWU_FormClosing(object sender, FormClosingEventArgs e)
        {
            RegistryKey myKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            myKey.SetValue("VISWUcfgLocation", GeometryToString(this), Microsoft.Win32.RegistryValueKind.String);
            myKey.Close();

            // Runs on every close, including the title-bar button, so edits are stored whether or
            // not Save was pressed.
            SaveSettings();
        }

        private void wuStationID_Leave(object sender, EventArgs e)
        {
            // SaveSettings reads Text, so an ID left this way is stored in capitals.
            wuStationID.Text = wuStationID.Text.ToUpper();
        }
    }
}
