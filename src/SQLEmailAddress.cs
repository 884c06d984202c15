/*
 * Provides a dialog for creating, editing and deleting stored e-mail notification definitions,
 * backed by the EmailAddresses and EmailServers tables through the VISReader data context. The
 * constructor restores the saved window position, fills the two combo boxes and then preloads
 * fields according to options.SQLemailAddress. User edits go through field handlers that call
 * CheckForm, which enables Save only when every field passes. The loaded flag is shared by all
 * handlers: code that changes controls itself clears it first, so the change events it causes
 * return early instead of querying the database again or re-validating. Save and Cancel report the
 * resulting id back through options.emailID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Linq;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GenericHid
{
    public class SQLEmailAddress : Form
    {
        /// <summary>
        /// loaded is false during construction and while handlers change controls themselves; every
        /// handler that matters tests it. adding chooses whether Save inserts a new row or updates
        /// the row found by emailID.
        /// </summary>
        bool loaded, adding;
        /// <summary>
        /// serverID is the foreign key written into the saved row; emailID is the key of the row
        /// being edited, and is 0 in add mode.
        /// </summary>
        int serverID, emailID;

        /// <summary>
        /// Stays null unless the designer adds components; Dispose checks for that before disposing
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox Email;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox Server;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.MaskedTextBox Start;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.MaskedTextBox End;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button Save;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox FriendlyName;
        private System.Windows.Forms.Button Remove;
        private System.Windows.Forms.Button Select1;
        private System.Windows.Forms.Button Clear1;
        private System.Windows.Forms.Button Clear2;
        private System.Windows.Forms.Button Select2;
        private System.Windows.Forms.Button Clear3;
        private System.Windows.Forms.Button Select3;
        private System.Windows.Forms.Button Clear4;
        private System.Windows.Forms.Button Select4;
        private System.Windows.Forms.Button Clear5;
        private System.Windows.Forms.Button Select5;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label NWS1;
        private System.Windows.Forms.Label NWS2;
        private System.Windows.Forms.Label NWS3;
        private System.Windows.Forms.Label NWS4;
        private System.Windows.Forms.Label NWS5;

        public SQLEmailAddress()
        {
            InitializeComponent();

            // CreateSubKey opens the key, or creates it on first run, so GetValue can fall back to
            // "" and GeometryFromString then leaves the default position.
            var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            string pos = (string)key.GetValue("VISSQLemailLocation", "");
            key.Close();
            GeometryFromString(pos, this);
            GetServers();
            GetEmails();
            // The wider size shows the NWS Select/Clear panel, which lies past x=540. The narrower
            // size matches MinimumSize and cuts that panel off.
            if (options.sqlemEnabled)
            {
                Size = new System.Drawing.Size(797, Size.Height);
            }
            else
            {
                Size = new System.Drawing.Size(559, Size.Height);
            }
            
            // There are three start modes, chosen by the friendly name the caller put in options:
            // an existing definition to edit, the add-new marker, or empty for a blank form.
            if (options.SQLemailAddress.EmailFriendlyName != "")
            {
                if (options.SQLemailAddress.EmailFriendlyName != "<Add New Email Address>")
                {
                    NWS1.Text = ""; NWS2.Text = ""; NWS3.Text = "";
                    NWS4.Text = ""; NWS5.Text = "";
                    FriendlyName.Text = options.SQLemailAddress.EmailFriendlyName;
                    Email.Text = options.SQLemailAddress.EmailAddress;
                    // TimeOfDay.ToString() gives "hh:mm:ss", for example "06:30:00", which is the
                    // 8 characters that the "00:00:00" mask and CheckForm expect.
                    Start.Text = options.SQLemailAddress.NotifyStartHour.TimeOfDay.ToString();
                    End.Text = options.SQLemailAddress.NotifyStopHour.TimeOfDay.ToString();
                    string nws = options.SQLemailAddress.NWScode;
                    // Each later slot is filled only once the string is longer than the next
                    // multiple of 7. With six-character entries joined by '|', two entries make 13
                    // characters, which passes >0 and >7, so NWS1 and NWS2 are filled and the rest
                    // stay blank.
                    if (nws.Length > 0)
                        NWS1.Text = nws.Split('|')[0];
                    if (nws.Length > 7)
                        NWS2.Text = nws.Split('|')[1];
                    if (nws.Length > 14)
                        NWS3.Text = nws.Split('|')[2];
                    if (nws.Length > 21)
                        NWS4.Text = nws.Split('|')[3];
                    if (nws.Length > 28)
                        NWS5.Text = nws.Split('|')[4];
                    // A ServerID of 0 means no server is stored, so the Server combo is left on
                    // its placeholder.
                    if (options.SQLemailAddress.ServerID != 0)
                    {
                        serverID = options.SQLemailAddress.ServerID;
                        using (VISReader db = new VISReader(options.SQLConnectString))
                        {
                            // Setting Text to a listed name selects that item. Its
                            // SelectedIndexChanged handler returns early because loaded is still
                            // false, so serverID keeps the value set just above.
                            Server.Text = (from d in db.EmailServers
                                           where d.ServerID == serverID
                                           select d).First().ServerFriendlyName;
                        }
                    }
                    Email.Focus();
                }
                else
                {
                    // In add mode the list of existing names is dropped, so the combo acts as a
                    // plain text box for the new name.
                    FriendlyName.Items.Clear();
                    adding = true;
                    Remove.Enabled = false;
                    FriendlyName.Text = "";
                    Email.Text = "";
                    Start.Text = "00:00:00";
                    End.Text = "23:59:59";
                    NWS1.Text = ""; NWS2.Text = ""; NWS3.Text = "";
                    NWS4.Text = ""; NWS5.Text = "";
                    Server.SelectedIndex = 0;
                    FriendlyName.Focus();
                }
            }
            else
            {
                Email.Text = "";
                Start.Text = "00:00:00";
                End.Text = "23:59:59";
                NWS1.Text = ""; NWS2.Text = ""; NWS3.Text = "";
                NWS4.Text = ""; NWS5.Text = "";
                // Selecting the placeholder raises FriendlyName_SelectedIndexChanged. With loaded
                // false it only resets adding and hides Remove.
                FriendlyName.SelectedIndex = 0;
                Server.SelectedIndex = 0;
                FriendlyName.Focus();
            }
            // Handlers start acting only from this point on, after every control has been set.
            loaded = true;
        }
        /// <summary>
        /// Items 0 and 1 are fixed: a placeholder and the add-server entry. Real servers start at
        /// index 2, which is why CheckForm rejects any index below 2.
        /// </summary>
        private void GetServers()
        {
            Server.Items.Clear();
            Server.Items.Add("SELECT SERVER TO SEND VIA");
            Server.Items.Add("<Add new server>");
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                try
                {
                    foreach (EmailServers e in db.EmailServers.Where(data => data.ServerFriendlyName != ""))
                    {
                        Server.Items.Add(e.ServerFriendlyName);
                    }
                }
                catch { }
            }
            // This runs both at start-up and after a server is added. Callers keep loaded false
            // around it, so the selection change is ignored.
            Server.SelectedIndex = 0;
        }
        /// <summary>
        /// Same layout as GetServers: index 0 is the placeholder, index 1 is the add-new marker,
        /// and the stored friendly names follow in query order.
        /// </summary>
        private void GetEmails()
        {
            FriendlyName.Items.Clear();
            FriendlyName.Items.Add("SELECT EMAIL ADDRESS");
            FriendlyName.Items.Add("<Add New Email Address>");
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                try
                {
                    foreach (EmailAddresses e in db.EmailAddresses.Where(data => data.EmailID != 0))
                    {
                        FriendlyName.Items.Add(e.EmailFriendlyName);
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// The checks run in order, and ok stops later checks once one fails, so label7 shows only
        /// the first problem. Save is enabled only when every check passes; Save_Click relies on
        /// this and does no validation of its own.
        /// </summary>
        private void CheckForm()
        {
            if (loaded)
            {
                bool ok = true;
                label6.ForeColor = Color.Black; label3.ForeColor = Color.Black;
                Start.ForeColor = Color.Black; End.ForeColor = Color.Black;
                label7.Text = "";
                // The placeholder fails without a message, since FriendlyName_SelectedIndexChanged
                // has already written one.
                if (FriendlyName.Text == "SELECT EMAIL ADDRESS")
                {
                    ok = false;
                    FriendlyName.Focus();
                }
                if (ok)
                {
                    if (FriendlyName.Text == "" || FriendlyName.Text == "<Add New Email Address>")
                    {
                        FriendlyName.Text = "";
                        ok = false;
                        label1.ForeColor = Color.Red;
                        label7.Text = "Definition name is required";
                        FriendlyName.Focus();
                    }
                }
                // E-mail checks are skipped while the box has focus, so no error appears before
                // the user has finished typing. Email_Leave runs the check again later.
                if (ok && Email.Text == "" && !Email.Focused)
                {
                    ok = false;
                    label6.ForeColor = Color.Red;
                    label7.Text = "Email address is required";
                }
                else if (ok && !Email.Focused)
                {
                    // This only checks that '@' and '.' appear somewhere in the address. For
                    // example, "a.b@c" passes.
                    if (!Email.Text.Contains('@') || !Email.Text.Contains('.'))
                    {
                        ok = false;
                        label6.ForeColor = Color.Red;
                        label7.Text = "Address must be like user@domain.tld";
                    }
                }
                // A time that is not exactly 8 characters is treated as incomplete. Only then do
                // the range checks parse the fixed positions 0, 3 and 6.
                if (ok && Start.Text.Length != 8)
                {
                    ok = false; label3.ForeColor = Color.Red;
                    label7.Text = "Time must be like 10:45:00";
                }
                else
                {
                    // Example: "24:00:00" gives hour 24, which is over 23, so the Start box turns
                    // red with "Hour must be 00-23". "23:59:59" passes all three range checks.
                    if (ok && Start.Text.Length == 8 && int.Parse(Start.Text.Substring(0, 2)) > 23)
                    {
                        ok = false;
                        Start.ForeColor = Color.Red; label3.ForeColor = Color.Red;
                        label7.Text = "Hour must be 00-23";
                    }
                    if (ok && Start.Text.Length == 8 && int.Parse(Start.Text.Substring(3, 2)) > 59)
                    {
                        ok = false;
                        Start.ForeColor = Color.Red; label3.ForeColor = Color.Red;
                        label7.Text = "Minute must be 00-59";
                    }
                    if (ok && Start.Text.Length == 8 && int.Parse(Start.Text.Substring(6, 2)) > 59)
                    {
                        ok = false;
                        Start.ForeColor = Color.Red; label3.ForeColor = Color.Red;
                        label7.Text = "Second must be 00-59";
                    }
                }
                // The End checks repeat the Start checks. Errors in either box also turn label3
                // red, since one label covers both times.
                if (ok && End.Text.Length != 8)
                {
                    ok = false; label3.ForeColor = Color.Red;
                    label7.Text = "Time must be like 10:45:00";
                }
                else
                {
                    if (ok && End.Text.Length == 8 && int.Parse(End.Text.Substring(0, 2)) > 23)
                    {
                        ok = false;
                        End.ForeColor = Color.Red; label3.ForeColor = Color.Red;
                        label7.Text = "Hour must be 00-23";
                    }
                    if (ok && End.Text.Length == 8 && int.Parse(End.Text.Substring(3, 2)) > 59)
                    {
                        ok = false;
                        End.ForeColor = Color.Red; label3.ForeColor = Color.Red;
                        label7.Text = "Minute must be 00-59";
                    }
                    if (ok && End.Text.Length == 8 && int.Parse(End.Text.Substring(6, 2)) > 59)
                    {
                        ok = false;
                        End.ForeColor = Color.Red; label3.ForeColor = Color.Red;
                        label7.Text = "Second must be 00-59";
                    }
                }
                // Index 0 is the placeholder and index 1 is the add-server entry, so neither one
                // counts as a chosen server.
                if (ok && Server.SelectedIndex < 2)
                {
                    ok = false;
                    label2.ForeColor = Color.Red;
                    label7.Text = "Server must be selected";
                }
                if (ok)
                {
                    Save.Enabled = true;
                }
                else
                {
                    Save.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Returns true only when the window's top-left corner is at or past the origin and both
        /// far edges fit inside the virtual screen. GeometryFromString applies a saved position
        /// only in that case.
        /// </summary>
        static bool GeometryIsBizarreLocation(Point loc, Size size)
        {
            if (loc.X < 0 || loc.Y < 0) return false;
            if ((loc.X + size.Width) > SystemInformation.VirtualScreen.Width) return false;
            if ((loc.Y + size.Height) > SystemInformation.VirtualScreen.Height) return false;
            return true;
        }

        static bool GeometryIsBizarreSize(Size size)
        {
            var wa = Screen.PrimaryScreen.WorkingArea;
            return size.Height <= wa.Height && size.Width <= wa.Width;
        }

        /// <summary>
        /// Reads the "X|Y|W|H|State" string written by GeometryToString. Example:
        /// "120|80|797|231|Normal" on a 1920x1080 virtual screen gives 917≤1920 and 311≤1080, so
        /// the form opens at (120,80). The saved size is used only for this fit test and is never
        /// applied.
        /// </summary>
        static void GeometryFromString(string thisWindowGeometry, Form formIn)
        {
            if (string.IsNullOrEmpty(thisWindowGeometry)) return;
            string[] parts = thisWindowGeometry.Split(new char[] { '|' });

            string stateString = parts[4];
            if (stateString == "Normal")
            {
                var location = new Point(int.Parse(parts[0]), int.Parse(parts[1]));
                var size = new Size(int.Parse(parts[2]), int.Parse(parts[3]));
                bool isBizarreLocation = GeometryIsBizarreLocation(location, size);
                if (isBizarreLocation)
                {
                    formIn.Location = location;
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Normal;
                }
            }
            else if (stateString == "Maximized")
            {
                formIn.Location = new Point(100, 100);
                formIn.StartPosition = FormStartPosition.Manual;
                formIn.WindowState = FormWindowState.Maximized;
            }
            return;
        }
        /// <summary>
        /// Creates the same five-field, '|'-separated string that GeometryFromString reads. It is
        /// saved to the registry when the form closes.
        /// </summary>
        static string GeometryToString(Form mainForm)
        {
            string answer =
                mainForm.Location.X.ToString() + '|' +
                mainForm.Location.Y.ToString() + '|' +
                mainForm.Size.Width.ToString() + '|' +
                mainForm.Size.Height.ToString() + '|' +
                mainForm.WindowState.ToString();
            return answer;
        }
        private void SQLEmailAddress_FormClosing(object sender, FormClosingEventArgs e)
        {
            string pos = GeometryToString(this);
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            key.SetValue("VISSQLemailLocation", pos, Microsoft.Win32.RegistryValueKind.String);
            key.Close();
        }

        /// <summary>
        /// This is the server combo's dispatcher. Index 0 turns the text red, index 1 opens the
        /// server editor, and later indexes look up the chosen server's id. loaded is cleared for
        /// the whole method because GetServers and the Text assignment change the selection again.
        /// </summary>
        private void Server_SelectedIndexChanged(object sender, EventArgs e)
        {
            label2.ForeColor = Color.Black;
            if (loaded)
            {
                loaded = false;
                Server.ForeColor = Color.Black;
                if (Server.SelectedIndex == 0)
                {
                    Server.ForeColor = Color.Red;
                }
                if (Server.SelectedIndex == 1)
                {
                    // The shared server record is cleared before the editor opens. Afterward, a
                    // non-empty friendly name is the only sign that the dialog saved a server.
                    options.SQLemailServer.ServerFriendlyName = "";
                    options.SQLemailServer.ServerAddress = "";
                    options.SQLemailServer.ServerPort = 0;
                    options.SQLemailServer.ServerSSL = false;
                    options.SQLemailServer.ServerRequiresAuth = false;
                    options.SQLemailServer.AuthUserName = "";
                    options.SQLemailServer.AuthUserPassword = "";
                    using (SQLEMserver new_server = new SQLEMserver())
                    {
                        new_server.ShowDialog();
                        if (options.SQLemailServer.ServerFriendlyName != "")
                        {
                            // The list is reloaded so the new server is present before Text
                            // selects it. serverID is taken from the options record rather than
                            // queried.
                            GetServers();
                            Server.Text = options.SQLemailServer.ServerFriendlyName;
                            serverID = options.SQLemailServer.ServerID;
                        }
                    }
                }
                if (Server.SelectedIndex > 1)
                {
                    using (VISReader db = new VISReader(options.SQLConnectString))
                    {
                        // First() throws if no server row has this friendly name. The names in the
                        // combo come from the same table.
                        serverID = (from d in db.EmailServers
                                    where d.ServerFriendlyName == Server.Text
                                    select d).First().ServerID;
                    }
                }
                loaded = true;
                CheckForm();
            }
        }

        /// <summary>
        /// The mask rejected a key. Only a red hint is shown; CheckForm does the real validation
        /// later, on leave.
        /// </summary>
        private void Start_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {
            if (loaded)
            {
                Start.ForeColor = Color.Red;
                label7.Text = "Enter times like 06:00:00";
            }
        }

        private void End_MaskInputRejected(object sender, MaskInputRejectedEventArgs e)
        {
            if (loaded)
            {
                End.ForeColor = Color.Red;
                label7.Text = "Enter times like 22:00:00";
            }
        }

        /// <summary>
        /// Editing the time clears the earlier error colors and message. The new value is checked
        /// only when the box loses focus.
        /// </summary>
        private void Start_TextChanged(object sender, EventArgs e)
        {
            if (loaded)
            {
                Start.ForeColor = Color.Black;
                label3.ForeColor = Color.Black;
                label7.Text = "";
            }
        }

        private void End_TextChanged(object sender, EventArgs e)
        {            
            if (loaded)
            {
                End.ForeColor = Color.Black;
                label3.ForeColor = Color.Black;
                label7.Text = "";
            }
        }

        private void Start_Leave(object sender, EventArgs e)
        {
            if (loaded)
            {
                CheckForm();
            }
        }

        private void End_Leave(object sender, EventArgs e)
        {
            if (loaded)
            {
                CheckForm();
            }
        }

        /// <summary>
        /// Any change of selection leaves add mode and hides Delete, and the branch taken turns
        /// them back on. Index 0 blanks the form, index 1 starts add mode with emailID 0, and any
        /// other index loads that definition from the database.
        /// </summary>
        private void FriendlyName_SelectedIndexChanged(object sender, EventArgs e)
        {
            adding = false;
            Remove.Visible = false;
            if (loaded)
            {
                loaded = false;
                if (FriendlyName.SelectedIndex == 0)
                {
                    label7.Text = "Definition name required";
                    label7.ForeColor = Color.Red;
                    Email.Text = "";
                    Start.Text = "00:00:00"; End.Text = "23:59:59";
                    NWS1.Text = ""; NWS2.Text = ""; NWS3.Text = "";
                    NWS4.Text = ""; NWS5.Text = "";
                    Server.SelectedIndex = 0;
                    Save.Enabled = false;
                    FriendlyName.Focus();
                }
                else if (FriendlyName.SelectedIndex == 1)
                {
                    adding = true;
                    FriendlyName.Text = "";
                    label7.Text = "";
                    Email.Text = "";
                    Start.Text = "00:00:00"; End.Text = "23:59:59";
                    NWS1.Text = ""; NWS2.Text = ""; NWS3.Text = "";
                    NWS4.Text = ""; NWS5.Text = "";
                    Server.SelectedIndex = 0;
                    Save.Enabled = false;
                    FriendlyName.Focus();
                    emailID = 0;
                }
                else
                {
                    using (VISReader db = new VISReader(options.SQLConnectString))
                    {
                        // The row is found by friendly name, so First() returns the first row that
                        // matches. Names are uppercased in FriendlyName_Leave before they are
                        // compared.
                        var email = (from d in db.EmailAddresses where d.EmailFriendlyName == FriendlyName.Text select d).First();

                        NWS1.Text = ""; NWS2.Text = ""; NWS3.Text = "";
                        NWS4.Text = ""; NWS5.Text = "";
                        Email.Text = email.EmailAddress;
                        Start.Text = email.NotifyStartHour.TimeOfDay.ToString();
                        End.Text = email.NotifyStopHour.TimeOfDay.ToString();
                        // Goes through the EmailServer association, so the row must reference an
                        // existing server row.
                        Server.Text = email.EmailServer.ServerFriendlyName;
                        emailID = email.EmailID;

                        string nws = email.NWScode;
                        if (nws.Length > 0)
                            NWS1.Text = nws.Split('|')[0];
                        if (nws.Length > 7)
                            NWS2.Text = nws.Split('|')[1];
                        if (nws.Length > 14)
                            NWS3.Text = nws.Split('|')[2];
                        if (nws.Length > 21)
                            NWS4.Text = nws.Split('|')[3];
                        if (nws.Length > 28)
                            NWS5.Text = nws.Split('|')[4];
                        Email.Focus();
                        // Delete is offered only when no NotifyEmail rows refer to this address.
                        if (email.NotifyEmail.Count == 0)
                        {
                            Remove.Visible = true;
                        }
                    }
                }
                loaded = true;
                CheckForm();
            }
        }

        /// <summary>
        /// Typing a name clears its red label and re-validates. While loaded is false, Text changes
        /// made by code are ignored.
        /// </summary>
        private void FriendlyName_TextChanged(object sender, EventArgs e)
        {
            if (loaded)
            {
                label1.ForeColor = Color.Black;
                CheckForm();
            }
        }

        private void Email_TextChanged(object sender, EventArgs e)
        {
            label6.ForeColor = Color.Black;
        }

        /// <summary>
        /// The address is lowercased, then looked up. If it is already stored, the name, times and
        /// server are copied into the form, but emailID, serverID and adding are left as they were.
        /// When no row matches, First() throws and the catch leaves the form as typed.
        /// </summary>
        private void Email_Leave(object sender, EventArgs e)
        {
            if (loaded)
            {
                Email.Text = Email.Text.ToLower();
                using (VISReader db = new VISReader(options.SQLConnectString))
                {
                    try
                    {
                        EmailAddresses s = new EmailAddresses();
                        s = (from d in db.EmailAddresses
                             where d.EmailAddress == Email.Text
                             select d).First();
                        label7.Text = "Definition already exists!";
                        FriendlyName.Text = s.EmailFriendlyName;
                        Start.Text = s.NotifyStartHour.TimeOfDay.ToString();
                        End.Text = s.NotifyStopHour.TimeOfDay.ToString();
                        Server.Text = s.EmailServer.ServerFriendlyName;
                    }
                    catch { }
                }
                CheckForm();
            }
        }

        /// <summary>
        /// An id of 0 tells the caller that nothing was saved.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            options.emailID = 0;
            Close();
        }
        /// <summary>
        /// Keeps today's date and takes the hour, minute and second from positions 0, 3 and 6 of an
        /// "hh:mm:ss" string. Example: "22:15:00" gives today at 22:15:00. Only TimeOfDay is read
        /// back from the result.
        /// </summary>
        private DateTime ConvertTime(string t)
        {
            DateTime d = DateTime.Now;
            return new DateTime(d.Year, DateTime.Now.Month, DateTime.Now.Day,
                int.Parse(t.Substring(0, 2)),
                int.Parse(t.Substring(3, 2)),
                int.Parse(t.Substring(6, 2)));
        }
        /// <summary>
        /// Inserts a new row in add mode; otherwise it loads the row with emailID and updates it.
        /// Save is reachable only after CheckForm passes, so the times are well formed here.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                EmailAddresses s;
                if (adding)
                {
                    s = new EmailAddresses();
                }
                else
                {
                    s = (from d in db.EmailAddresses
                         where d.EmailID == emailID
                         select d).First();
                }
                s.EmailFriendlyName = FriendlyName.Text;
                s.EmailAddress = Email.Text;
                s.NotifyStartHour = ConvertTime(Start.Text);
                s.NotifyStopHour = ConvertTime(End.Text);
                s.ServerID = serverID;
                if (options.sqlemEnabled)
                {
                    // Blank slots are skipped and the codes are joined with '|', so gaps close up.
                    // Example: NWS1="A" and NWS3="B" give "|A|B", and stripping the first
                    // character gives "A|B".
                    string nws = "";
                    if (NWS1.Text != "")
                        nws += '|' + NWS1.Text;
                    if (NWS2.Text != "")
                        nws += '|' + NWS2.Text;
                    if (NWS3.Text != "")
                        nws += '|' + NWS3.Text;
                    if (NWS4.Text != "")
                        nws += '|' + NWS4.Text;
                    if (NWS5.Text != "")
                        nws += '|' + NWS5.Text;
                    if (nws.Length > 0)
                        nws = nws.Substring(1);
                    s.NWScode = nws;
                }
                else if (adding)
                    s.NWScode = "";
                
                if (adding)
                {
                    db.EmailAddresses.InsertOnSubmit(s);
                }
                db.SubmitChanges(ConflictMode.ContinueOnConflict);
            }
            // The new row's EmailID is read back by friendly name in a fresh context and returned
            // through options.emailID.
            if (adding)
            {
                using (VISReader db = new VISReader(options.SQLConnectString))
                {
                    EmailAddresses s = (from d in db.EmailAddresses
                                        where d.EmailFriendlyName == FriendlyName.Text
                                        select d).First();
                    options.emailID = s.EmailID;
                }
            }
            Close();
        }

        /// <summary>
        /// Once the box holds a full 8-character time, any key clears it, so typing replaces the
        /// whole time. This matches the hint set in Start_Enter.
        /// </summary>
        private void Start_KeyDown(object sender, KeyEventArgs e)
        {
            if (Start.Text.Length == 8)
            {
                Start.Text = "";
                label7.Text = "";
            }
        }

        private void End_KeyDown(object sender, KeyEventArgs e)
        {
            if (End.Text.Length == 8)
            {
                End.Text = "";
                label7.Text = "";
            }
        }

        private void Start_Enter(object sender, EventArgs e)
        {
            label7.Text = "Just type to replace time";
            label7.ForeColor = Color.DarkGreen;
        }

        private void End_Enter(object sender, EventArgs e)
        {
            label7.Text = "Just type to replace time";
            label7.ForeColor = Color.DarkGreen;
        }

        /// <summary>
        /// Uppercases the name, then looks it up. If it matches a stored definition, the form
        /// switches to editing that row (adding false, with emailID and serverID set), so Save will
        /// update instead of insert. If nothing matches, First() throws and the catch leaves the
        /// form unchanged.
        /// </summary>
        private void FriendlyName_Leave(object sender, EventArgs e)
        {
            FriendlyName.Text = FriendlyName.Text.ToUpper();
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                try
                {
                    EmailAddresses s = new EmailAddresses();
                    s = (from d in db.EmailAddresses
                         where d.EmailFriendlyName == FriendlyName.Text
                         select d).First();
                    label7.Text = "Definition already exists!";
                    Email.Text = s.EmailAddress;
                    Start.Text = s.NotifyStartHour.TimeOfDay.ToString();
                    End.Text = s.NotifyStopHour.TimeOfDay.ToString();
                    Server.Text = s.EmailServer.ServerFriendlyName;
                    emailID = s.EmailID;
                    serverID = s.ServerID;
                    adding = false;
                }
                catch { }
            }
            CheckForm();
        }

        /// <summary>
        /// Deletes the row matching the current friendly name. Delete is visible only when
        /// FriendlyName_SelectedIndexChanged found no NotifyEmail rows for it. The form is then
        /// reset with loaded false, so setting the selections triggers no lookups.
        /// </summary>
        private void Remove_Click(object sender, EventArgs e)
        {
            Remove.Visible = false;
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                EmailAddresses s = (from d in db.EmailAddresses where d.EmailFriendlyName == FriendlyName.Text select d).First();
                db.EmailAddresses.DeleteOnSubmit(s);
                db.SubmitChanges(ConflictMode.ContinueOnConflict);
            }
            loaded = false;
            Save.Enabled = false;
            GetEmails();
            FriendlyName.SelectedIndex = 0;
            Server.SelectedIndex = 0; 
            Email.Text = "";
            Start.Text = "00:00:00"; End.Text = "23:59:59";
            NWS1.Text = ""; NWS2.Text = ""; NWS3.Text = "";
            NWS4.Text = ""; NWS5.Text = "";
            loaded = true;
        }
        /// <summary>
        /// Opens the county picker modally, then copies alertdata.alertSelect into slot cnum.
        /// Values outside 1–5 change nothing.
        /// </summary>
        private void GetNWSCounty(int cnum)
        {
            using (NWSCountySelect dialog = new NWSCountySelect())
            {
                dialog.ShowDialog();
            }
            switch (cnum)
            {
                case 1: NWS1.Text = alertdata.alertSelect; break;
                case 2: NWS2.Text = alertdata.alertSelect; break;
                case 3: NWS3.Text = alertdata.alertSelect; break;
                case 4: NWS4.Text = alertdata.alertSelect; break;
                case 5: NWS5.Text = alertdata.alertSelect; break;
                default: break;
            }
        }
        private void Select1_Click(object sender, EventArgs e)
        {
            GetNWSCounty(1);
        }

        private void Select2_Click(object sender, EventArgs e)
        {
            GetNWSCounty(2);
        }
        private void Select3_Click(object sender, EventArgs e)
        {
            GetNWSCounty(3);
        }

        private void Select4_Click(object sender, EventArgs e)
        {
            GetNWSCounty(4);
        }

        private void Select5_Click(object sender, EventArgs e)
        {
            GetNWSCounty(5);
        }

        private void Clear1_Click(object sender, EventArgs e)
        {
            NWS1.Text = "";
        }

        private void Clear2_Click(object sender, EventArgs e)
        {
            NWS2.Text = "";
        }

        private void Clear3_Click(object sender, EventArgs e)
        {
            NWS3.Text = "";
        }

        private void Clear4_Click(object sender, EventArgs e)
        {
            NWS4.Text = "";
        }

        private void Clear5_Click(object sender, EventArgs e)
        {
            NWS5.Text = "";
        }

        /// <summary>
        /// Disposes the designer container, if any, before the base Form releases the controls.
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
        /// Builds the controls and hooks up their events. Save starts disabled and Delete hidden;
        /// both time boxes use the "00:00:00" mask in overwrite mode; the ControlBox is hidden, so
        /// the dialog is closed through Save or Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLEmailAddress));
            this.Email = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Server = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Start = new System.Windows.Forms.MaskedTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.End = new System.Windows.Forms.MaskedTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Save = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.FriendlyName = new System.Windows.Forms.ComboBox();
            this.Remove = new System.Windows.Forms.Button();
            this.Select1 = new System.Windows.Forms.Button();
            this.Clear1 = new System.Windows.Forms.Button();
            this.Clear2 = new System.Windows.Forms.Button();
            this.Select2 = new System.Windows.Forms.Button();
            this.Clear3 = new System.Windows.Forms.Button();
            this.Select3 = new System.Windows.Forms.Button();
            this.Clear4 = new System.Windows.Forms.Button();
            this.Select4 = new System.Windows.Forms.Button();
            this.Clear5 = new System.Windows.Forms.Button();
            this.Select5 = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.NWS1 = new System.Windows.Forms.Label();
            this.NWS2 = new System.Windows.Forms.Label();
            this.NWS3 = new System.Windows.Forms.Label();
            this.NWS4 = new System.Windows.Forms.Label();
            this.NWS5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Email
            // 
            this.Email.Location = new System.Drawing.Point(128, 34);
            this.Email.MaxLength = 50;
            this.Email.Name = "Email";
            this.Email.Size = new System.Drawing.Size(379, 22);
            this.Email.TabIndex = 2;
            this.Email.TextChanged += new System.EventHandler(this.Email_TextChanged);
            this.Email.Leave += new System.EventHandler(this.Email_Leave);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(24, 37);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(98, 16);
            this.label6.TabIndex = 20;
            this.label6.Text = "Email Address";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 16);
            this.label1.TabIndex = 17;
            this.label1.Text = "Definition Name";
            // 
            // Server
            // 
            this.Server.FormattingEnabled = true;
            this.Server.Location = new System.Drawing.Point(128, 90);
            this.Server.MaxLength = 50;
            this.Server.Name = "Server";
            this.Server.Size = new System.Drawing.Size(379, 24);
            this.Server.TabIndex = 5;
            this.Server.SelectedIndexChanged += new System.EventHandler(this.Server_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(107, 16);
            this.label2.TabIndex = 22;
            this.label2.Text = "Send via server";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(117, 16);
            this.label3.TabIndex = 23;
            this.label3.Text = "Notify Hours from";
            // 
            // Start
            // 
            this.Start.AllowPromptAsInput = false;
            this.Start.HidePromptOnLeave = true;
            this.Start.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.Start.Location = new System.Drawing.Point(128, 62);
            this.Start.Mask = "00:00:00";
            this.Start.Name = "Start";
            this.Start.ResetOnPrompt = false;
            this.Start.ResetOnSpace = false;
            this.Start.Size = new System.Drawing.Size(62, 22);
            this.Start.SkipLiterals = false;
            this.Start.TabIndex = 3;
            this.Start.MaskInputRejected += new System.Windows.Forms.MaskInputRejectedEventHandler(this.Start_MaskInputRejected);
            this.Start.TextChanged += new System.EventHandler(this.Start_TextChanged);
            this.Start.Enter += new System.EventHandler(this.Start_Enter);
            this.Start.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Start_KeyDown);
            this.Start.Leave += new System.EventHandler(this.Start_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(196, 65);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(20, 16);
            this.label4.TabIndex = 25;
            this.label4.Text = "to";
            // 
            // End
            // 
            this.End.HidePromptOnLeave = true;
            this.End.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.End.Location = new System.Drawing.Point(222, 62);
            this.End.Mask = "00:00:00";
            this.End.Name = "End";
            this.End.ResetOnPrompt = false;
            this.End.ResetOnSpace = false;
            this.End.Size = new System.Drawing.Size(62, 22);
            this.End.SkipLiterals = false;
            this.End.TabIndex = 4;
            this.End.MaskInputRejected += new System.Windows.Forms.MaskInputRejectedEventHandler(this.End_MaskInputRejected);
            this.End.TextChanged += new System.EventHandler(this.End_TextChanged);
            this.End.Enter += new System.EventHandler(this.End_Enter);
            this.End.KeyDown += new System.Windows.Forms.KeyEventHandler(this.End_KeyDown);
            this.End.Leave += new System.EventHandler(this.End_Leave);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.Color.Blue;
            this.label5.Location = new System.Drawing.Point(290, 65);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(204, 16);
            this.label5.TabIndex = 27;
            this.label5.Text = "Enter as 24 hour time hh:mm:ss";
            // 
            // Save
            // 
            this.Save.Enabled = false;
            this.Save.Location = new System.Drawing.Point(432, 161);
            this.Save.Name = "Save";
            this.Save.Size = new System.Drawing.Size(75, 23);
            this.Save.TabIndex = 21;
            this.Save.Text = "Save";
            this.Save.UseVisualStyleBackColor = true;
            this.Save.Click += new System.EventHandler(this.Save_Click);
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(12, 161);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.TabIndex = 22;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // label7
            // 
            this.label7.ForeColor = System.Drawing.Color.Red;
            this.label7.Location = new System.Drawing.Point(125, 117);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(382, 36);
            this.label7.TabIndex = 30;
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FriendlyName
            // 
            this.FriendlyName.FormattingEnabled = true;
            this.FriendlyName.Location = new System.Drawing.Point(128, 6);
            this.FriendlyName.Name = "FriendlyName";
            this.FriendlyName.Size = new System.Drawing.Size(379, 24);
            this.FriendlyName.TabIndex = 1;
            this.FriendlyName.SelectedIndexChanged += new System.EventHandler(this.FriendlyName_SelectedIndexChanged);
            this.FriendlyName.TextChanged += new System.EventHandler(this.FriendlyName_TextChanged);
            this.FriendlyName.Leave += new System.EventHandler(this.FriendlyName_Leave);
            // 
            // Remove
            // 
            this.Remove.Location = new System.Drawing.Point(12, 124);
            this.Remove.Name = "Remove";
            this.Remove.Size = new System.Drawing.Size(75, 23);
            this.Remove.TabIndex = 23;
            this.Remove.Text = "Delete";
            this.Remove.UseVisualStyleBackColor = true;
            this.Remove.Visible = false;
            this.Remove.Click += new System.EventHandler(this.Remove_Click);
            // 
            // Select1
            // 
            this.Select1.Location = new System.Drawing.Point(544, 45);
            this.Select1.Name = "Select1";
            this.Select1.Size = new System.Drawing.Size(75, 23);
            this.Select1.TabIndex = 6;
            this.Select1.Text = "Select";
            this.Select1.UseVisualStyleBackColor = true;
            this.Select1.Click += new System.EventHandler(this.Select1_Click);
            // 
            // Clear1
            // 
            this.Clear1.Location = new System.Drawing.Point(685, 45);
            this.Clear1.Name = "Clear1";
            this.Clear1.Size = new System.Drawing.Size(75, 23);
            this.Clear1.TabIndex = 8;
            this.Clear1.Text = "Clear";
            this.Clear1.UseVisualStyleBackColor = true;
            this.Clear1.Click += new System.EventHandler(this.Clear1_Click);
            // 
            // Clear2
            // 
            this.Clear2.Location = new System.Drawing.Point(685, 74);
            this.Clear2.Name = "Clear2";
            this.Clear2.Size = new System.Drawing.Size(75, 23);
            this.Clear2.TabIndex = 11;
            this.Clear2.Text = "Clear";
            this.Clear2.UseVisualStyleBackColor = true;
            this.Clear2.Click += new System.EventHandler(this.Clear2_Click);
            // 
            // Select2
            // 
            this.Select2.Location = new System.Drawing.Point(544, 74);
            this.Select2.Name = "Select2";
            this.Select2.Size = new System.Drawing.Size(75, 23);
            this.Select2.TabIndex = 9;
            this.Select2.Text = "Select";
            this.Select2.UseVisualStyleBackColor = true;
            this.Select2.Click += new System.EventHandler(this.Select2_Click);
            // 
            // Clear3
            // 
            this.Clear3.Location = new System.Drawing.Point(685, 103);
            this.Clear3.Name = "Clear3";
            this.Clear3.Size = new System.Drawing.Size(75, 23);
            this.Clear3.TabIndex = 14;
            this.Clear3.Text = "Clear";
            this.Clear3.UseVisualStyleBackColor = true;
            this.Clear3.Click += new System.EventHandler(this.Clear3_Click);
            // 
            // Select3
            // 
            this.Select3.Location = new System.Drawing.Point(544, 103);
            this.Select3.Name = "Select3";
            this.Select3.Size = new System.Drawing.Size(75, 23);
            this.Select3.TabIndex = 12;
            this.Select3.Text = "Select";
            this.Select3.UseVisualStyleBackColor = true;
            this.Select3.Click += new System.EventHandler(this.Select3_Click);
            // 
            // Clear4
            // 
            this.Clear4.Location = new System.Drawing.Point(685, 132);
            this.Clear4.Name = "Clear4";
            this.Clear4.Size = new System.Drawing.Size(75, 23);
            this.Clear4.TabIndex = 17;
            this.Clear4.Text = "Clear";
            this.Clear4.UseVisualStyleBackColor = true;
            this.Clear4.Click += new System.EventHandler(this.Clear4_Click);
            // 
            // Select4
            // 
            this.Select4.Location = new System.Drawing.Point(544, 132);
            this.Select4.Name = "Select4";
            this.Select4.Size = new System.Drawing.Size(75, 23);
            this.Select4.TabIndex = 15;
            this.Select4.Text = "Select";
            this.Select4.UseVisualStyleBackColor = true;
            this.Select4.Click += new System.EventHandler(this.Select4_Click);
            // 
            // Clear5
            // 
            this.Clear5.Location = new System.Drawing.Point(685, 161);
            this.Clear5.Name = "Clear5";
            this.Clear5.Size = new System.Drawing.Size(75, 23);
            this.Clear5.TabIndex = 20;
            this.Clear5.Text = "Clear";
            this.Clear5.UseVisualStyleBackColor = true;
            this.Clear5.Click += new System.EventHandler(this.Clear5_Click);
            // 
            // Select5
            // 
            this.Select5.Location = new System.Drawing.Point(544, 161);
            this.Select5.Name = "Select5";
            this.Select5.Size = new System.Drawing.Size(75, 23);
            this.Select5.TabIndex = 18;
            this.Select5.Text = "Select";
            this.Select5.UseVisualStyleBackColor = true;
            this.Select5.Click += new System.EventHandler(this.Select5_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Arial", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.DarkGreen;
            this.label8.Location = new System.Drawing.Point(545, 21);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(225, 18);
            this.label8.TabIndex = 47;
            this.label8.Text = "NWS/EC Locations for Alerts";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Arial", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.DarkGreen;
            this.label9.Location = new System.Drawing.Point(577, 2);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(174, 18);
            this.label9.TabIndex = 48;
            this.label9.Text = "Enhanced Notification";
            // 
            // NWS1
            // 
            this.NWS1.AutoSize = true;
            this.NWS1.ForeColor = System.Drawing.Color.Blue;
            this.NWS1.Location = new System.Drawing.Point(625, 48);
            this.NWS1.Name = "NWS1";
            this.NWS1.Size = new System.Drawing.Size(0, 16);
            this.NWS1.TabIndex = 49;
            // 
            // NWS2
            // 
            this.NWS2.AutoSize = true;
            this.NWS2.ForeColor = System.Drawing.Color.Blue;
            this.NWS2.Location = new System.Drawing.Point(625, 77);
            this.NWS2.Name = "NWS2";
            this.NWS2.Size = new System.Drawing.Size(0, 16);
            this.NWS2.TabIndex = 50;
            // 
            // NWS3
            // 
            this.NWS3.AutoSize = true;
            this.NWS3.ForeColor = System.Drawing.Color.Blue;
            this.NWS3.Location = new System.Drawing.Point(625, 106);
            this.NWS3.Name = "NWS3";
            this.NWS3.Size = new System.Drawing.Size(0, 16);
            this.NWS3.TabIndex = 51;
            // 
            // NWS4
            // 
            this.NWS4.AutoSize = true;
            this.NWS4.ForeColor = System.Drawing.Color.Blue;
            this.NWS4.Location = new System.Drawing.Point(625, 135);
            this.NWS4.Name = "NWS4";
            this.NWS4.Size = new System.Drawing.Size(0, 16);
            this.NWS4.TabIndex = 52;
            // 
            // NWS5
            // 
            this.NWS5.AutoSize = true;
            this.NWS5.ForeColor = System.Drawing.Color.Blue;
            this.NWS5.Location = new System.Drawing.Point(625, 164);
            this.NWS5.Name = "NWS5";
            this.NWS5.Size = new System.Drawing.Size(0, 16);
            this.NWS5.TabIndex = 53;
            // 
            // SQLEmailAddress
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(791, 206);
            this.ControlBox = false;
            this.Controls.Add(this.NWS5);
            this.Controls.Add(this.NWS4);
            this.Controls.Add(this.NWS3);
            this.Controls.Add(this.NWS2);
            this.Controls.Add(this.NWS1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.Clear5);
            this.Controls.Add(this.Select5);
            this.Controls.Add(this.Clear4);
            this.Controls.Add(this.Select4);
            this.Controls.Add(this.Clear3);
            this.Controls.Add(this.Select3);
            this.Controls.Add(this.Clear2);
            this.Controls.Add(this.Select2);
            this.Controls.Add(this.Clear1);
            this.Controls.Add(this.Select1);
            this.Controls.Add(this.Remove);
            this.Controls.Add(this.FriendlyName);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.Save);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.End);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.Start);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Server);
            this.Controls.Add(this.Email);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(797, 231);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(559, 231);
            this.Name = "SQLEmailAddress";
            this.Text = "Email Address Definition";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SQLEmailAddress_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
