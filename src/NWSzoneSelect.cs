/*
 * Lets the user pick a weather forecast zone by state and then county, sets options.loc to the
 * chosen zone's ZID, and remembers the window's position in the registry. The constructor restores
 * the saved geometry. The Shown handler fills the zone table from NWSfcst.PopulateDBZones when it
 * is empty, then lists the states. Choosing a state lists that state's counties as "County-ZID"
 * strings. Choosing a county parses the ZID back out, fills the detail labels and shows Save.
 * Closing the form, by Save or any other way, writes the geometry back.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Linq;
using Microsoft.Win32;

namespace GenericHid
{
    public partial class NWSzoneSelect : Form
    {
        public NWSzoneSelect()
        {
            InitializeComponent();

            // CreateSubKey opens the key, creating it on first run, so a key that does not exist
            // yet does not stop the form from opening.
            RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\WinPos");
            GeometryFromString((string)k.GetValue("VISNWSzonecfgLocation", ""), this);
            k.Close();
        }

        private void NWSzoneSelect_Shown(object sender, EventArgs e)
        {
            // The zone count decides whether the table must first be downloaded and stored before
            // any state can be listed.
            int n = 0;
            using (VISReader db = new VISReader(options.SQLConnectString))
            { n = db.NWSzones.Select(d => d).Count<NWSzones>(); }

            if (n == 0)
            {
                // Refresh repaints the wait message now, because PopulateDBZones runs on the UI
                // thread and the form cannot repaint until it returns.
                MSG.Visible = true;
                this.Refresh();
                NWSfcst.PopulateDBZones();
                using (VISReader db = new VISReader(options.SQLConnectString))
                { n = db.NWSzones.Select(d => d).Count<NWSzones>(); }
            }

            string S = "";

            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                // S keeps a space-separated record of states already added, so each state is added
                // to the combo box only once even though many zone rows share it.
                foreach (NWSzones data in db.NWSzones)
                {
                    if (!S.Contains(data.ZoneState))
                    {
                        S = S + " " + data.ZoneState;
                        State.Items.Add(data.ZoneState);
                    }
                }
            }
            MSG.Visible = false;
            label1.Visible = true;
            State.Visible = true;
            this.Refresh();

        }

        private void State_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Hides every detail and the county list first, so values left over from a zone in the
            // previous state are not shown against the new one.
            label3.Visible = label4.Visible = label5.Visible = label6.Visible = label7.Visible = label8.Visible = label10.Visible = false;
            ID.Visible = TZ.Visible = Area.Visible = LAT.Visible = LON.Visible = FIPS.Visible = false;
            label2.Visible = County.Visible = false;
            Save.Visible = false;
            County.Items.Clear();
            MSG.Text = "Please wait...";
            MSG.Visible = true;
            this.Refresh();
            string B;
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                foreach (NWSzones data in db.NWSzones.Where(data => data.ZoneState == this.State.Text))
                {
                    // Puts the ZID after the last hyphen so County_SelectedIndexChanged can get
                    // the row back from the text alone; for example a county "Lake" with ZID 1234
                    // becomes "Lake-1234".
                    B = data.ZoneCounty + "-" + ((Int32)data.ZID).ToString("F0");
                    County.Items.Add(B);
                }
            }
            MSG.Visible = false;
            label2.Visible = true;
            County.Visible = true;
            this.Refresh();
        }

        private void County_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses LastIndexOf so a county name that itself contains a hyphen still parses.
            // "Lake-1234" takes the substring after index 4, which is "1234", giving 1234.
            options.loc = Int32.Parse(County.Text.Substring(County.Text.LastIndexOf('-') + 1));
            if (options.debug)
                Logging.logIt(DateTime.Now.ToString() + " SI51 " + options.loc.ToString());

            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                // First throws if no row has this ZID; ZID values come from rows listed in the
                // combo box.
                var data = db.NWSzones.Where(d => d.ZID == options.loc).First<NWSzones>();
                ID.Text = data.ZoneID;
                TZ.Text = NWSfcst.TZName(data.ZoneTZ);
                Area.Text = NWSfcst.FEarea(data.ZoneArea);
                LAT.Text = data.ZoneLat.ToString("F4");
                LON.Text = data.ZoneLon.ToString("F4");
                // Left-pads the FIPS code with zeros to six digits, so "48113" shows as "048113".
                FIPS.Text = data.ZoneFIPS.PadLeft(6, '0');
                label3.Visible = label4.Visible = label5.Visible = label6.Visible = label7.Visible = label8.Visible = label10.Visible = true;
                ID.Visible = TZ.Visible = Area.Visible = LAT.Visible = LON.Visible = FIPS.Visible = true;
                Save.Visible = true;
            }
        }

        /// <summary>
        /// Returns true when the window fits within the virtual screen's width and height measured
        /// from the origin. For example, X 900 with width 926 on a 1920-wide screen gives 1826,
        /// which fits.
        /// </summary>
        private bool GeometryIsBizarreLocation(Point loc, Size size)
        {
            // Too far off to the left or upper
            if (loc.X < 0 || loc.Y < 0)
                return false;

            // Too far to the right
            if (loc.X + size.Width > SystemInformation.VirtualScreen.Width)
                return false;

            // Too far below
            if (loc.Y + size.Height > SystemInformation.VirtualScreen.Height)
                return false;

            return true;
        }

        /// <summary>
        /// Returns true when the size fits inside the primary screen's working area.
        /// </summary>
        private bool GeometryIsBizarreSize(Size size)
        {
            if (size.Height <= Screen.PrimaryScreen.WorkingArea.Height && size.Width <= Screen.PrimaryScreen.WorkingArea.Width)
                return true;
            return false;
        }

        private void GeometryFromString(string thisWindowGeometry, Form formIn)
        {
            if (string.IsNullOrEmpty(thisWindowGeometry))
                return;

            // Expects the "X|Y|Width|Height|WindowState" format that GeometryToString writes;
            // Sa[4] is the state.
            string[] Sa = thisWindowGeometry.Split('|');

            string _windowState = Sa[4];
            switch (_windowState)
            {
                case "Normal":
                    {
                        // "100|200|926|149|Normal" gives location (100,200) and size 926x149; only
                        // the location is applied, because the form's fixed minimum and maximum
                        // sizes set its size.
                        Point _windowLocation = new Point(Int32.Parse(Sa[0]),Int32.Parse(Sa[1]));
                        Size _windowSize = new Size(Int32.Parse(Sa[2]),Int32.Parse(Sa[3]));

                        bool locationOk, sizeOk;

                        locationOk = GeometryIsBizarreLocation(_windowLocation, _windowSize);
                        sizeOk = GeometryIsBizarreSize(_windowSize);
                        if (locationOk)
                        {
                            formIn.Location = _windowLocation;
                            // StartPosition must be Manual, or the designer's CenterScreen setting
                            // would override the restored Location.
                            formIn.StartPosition = FormStartPosition.Manual;
                            formIn.WindowState = FormWindowState.Normal;
                        }
                        break;
                    }
                case "Maximized":
                    {
                        // Set the location and maximized state
                        formIn.Location = new Point(100, 100);
                        formIn.StartPosition = FormStartPosition.Manual;
                        formIn.WindowState = FormWindowState.Maximized;
                        break;
                    }
            }
        }

        private string GeometryToString(Form mainForm)
        {
            return mainForm.Location.X.ToString() + "|" + mainForm.Location.Y.ToString() + "|" + mainForm.Size.Width.ToString() + "|" + mainForm.Size.Height.ToString() + "|" + mainForm.WindowState.ToString();
        }

        private void NWSzoneSelect_FormClosing(object sender, FormClosingEventArgs e)
        {
            RegistryKey k = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\WinPos");
            // Saved on every close, so the next construction restores the position this window was
            // last in.
            k.SetValue("VISNWSzonecfgLocation", GeometryToString(this), RegistryValueKind.String);
            k.Close();
        }

        private void Save_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
