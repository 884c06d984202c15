/*
 * Edits one SMTP server definition in a fixed-size dialog: either the in-memory "DEFAULT SERVER"
 * held in options.SQLemailServer, or a named row of the EmailServers table reached through a
 * VISReader context. Each field is checked when focus leaves it, and the field's text colour
 * records the result: DarkGreen means accepted, and editing resets it to black. configComplete
 * reads those colours to enable Test, and only a successful test send enables Save, so the flow is
 * fill, leave each field, test, then save. The loaded flag is shared by all handlers and is
 * cleared while code rewrites fields, so that their change and leave handlers return at once. The
 * window position is read from a registry value at construction and written back when the form
 * closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Windows.Forms;

namespace GenericHid
{
    public class SQLEMserver : Form
    {
        /// <summary>
        /// Gate for every handler that checks it. It is false while the constructor or a handler
        /// fills controls from code, so those writes do not reset colours, disable Save or re-run
        /// validation. Handlers that clear it set it back to true at their end. Remove_Click is the
        /// exception: it relies on the selection change it triggers at the end to do so.
        /// </summary>
        private bool loaded = false;

        private System.ComponentModel.IContainer components;

        private Label label1;
        private Label label2;
        private Label label3;
        private CheckBox SSL;
        private ToolTip toolTip1;
        private CheckBox Auth;
        private Label label4;
        private Label label5;
        private TextBox User;
        private TextBox Password;
        private Button Test;
        /// <summary>
        /// Enabled after a successful test send, or at load when Test is already enabled. Edits to
        /// address, port, credentials or Auth turn it off again.
        /// </summary>
        private Button Save;
        /// <summary>
        /// Single status line shared by every check and test. Each handler overwrites it, so only
        /// the latest message shows.
        /// </summary>
        private Label TestResult;
        private Button Cancel;
        private TextBox DNSName;
        /// <summary>
        /// Text "0" makes Test_Click run autodetection. configComplete accepts 0 even when this box
        /// is not green.
        /// </summary>
        private TextBox Port;
        private CheckBox ShowPassword;
        private Label label7;
        private TextBox Email;
        private Label label6;
        private Label label8;
        /// <summary>
        /// Editable combo whose items 0 and 1 are the placeholders "SELECT SERVER" and "&lt;Add New
        /// Server&gt;". Items after them are friendly names read from the table. In default mode it
        /// is disabled and shows "DEFAULT SERVER".
        /// </summary>
        private ComboBox FriendlyName;
        /// <summary>
        /// Shown only for a loaded definition whose EmailAddresses collection is empty.
        /// </summary>
        private Button Remove;

        /// <summary>
        /// Restores the window position, then fills the fields from the in-memory default
        /// definition or from the server list. It colours prefilled fields green so configComplete
        /// can accept them, and only then sets loaded.
        /// </summary>
        public SQLEMserver()
        {
            InitializeComponent();
            // CreateSubKey opens the key, creating it if absent. A missing value reads as "",
            // which GeometryFromString treats as nothing to restore.
            var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            var thisForm = (string)key.GetValue("VISSQLmailLocation", "");
            key.Close();
            GeometryFromString(thisForm, this);
            // Default mode edits options.SQLemailServer directly and never lists the table, so the
            // name box is locked. The note saying the email address is not saved is hidden,
            // because in this mode Save stores it in options.emailAddress.
            if (options.SQLemailServer.ServerFriendlyName == "DEFAULT SERVER")
            {
                Email.Text = options.emailAddress;
                FriendlyName.Enabled = false;
                label8.Visible = false;
                FriendlyName.Text = options.SQLemailServer.ServerFriendlyName;
                DNSName.Text = options.SQLemailServer.ServerAddress;
                Port.Text = options.SQLemailServer.ServerPort.ToString();
                SSL.Checked = options.SQLemailServer.ServerSSL;
                Auth.Checked = options.SQLemailServer.ServerRequiresAuth;
                User.Text = options.SQLemailServer.AuthUserName;
                Password.Text = options.SQLemailServer.AuthUserPassword;
            }
            else
            {
                // Selecting index 0 fires FriendlyName_SelectedIndexChanged, which clears the
                // fields and shows "Definition name required" until a server is picked or added.
                GetServers();
                FriendlyName.SelectedIndex = 0;
            }

            FriendlyName.Focus();
            // Prefilled values count as already validated, so configComplete can pass without the
            // user leaving each field. A port of "0" stays black, since configComplete accepts 0
            // anyway.
            if (FriendlyName.Text != "SELECT SERVER" && FriendlyName.Text != "<Add New Server>") FriendlyName.ForeColor = Color.DarkGreen;
            if (DNSName.Text != "") DNSName.ForeColor = Color.DarkGreen;
            if (Port.Text != "0") Port.ForeColor = Color.DarkGreen;
            if (Email.Text != "") Email.ForeColor = Color.DarkGreen;
            enableTest();
            // A complete prefilled default definition can be saved without testing again.
            if (Test.Enabled) Save.Enabled = true;
            Refresh();
            loaded = true;
        }
        /// <summary>
        /// Rebuilds the list with the two placeholders first, so indexes 0 and 1 keep their meaning
        /// in FriendlyName_SelectedIndexChanged. The row with ServerID 0 is left out. Any database
        /// error is swallowed, leaving only the placeholders.
        /// </summary>
        private void GetServers()
        {
            FriendlyName.Items.Clear();
            FriendlyName.Items.Add("SELECT SERVER");
            FriendlyName.Items.Add("<Add New Server>");
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                try
                {
                    foreach (var emailServer in db.EmailServers.Where(d => d.ServerID != 0)) FriendlyName.Items.Add(emailServer.ServerFriendlyName);
                }
                catch { }
            }
        }
        /// <summary>
        /// Shown fires after the constructor, so focus is set again here. The default definition,
        /// whose name cannot change, starts on the address box.
        /// </summary>
        private void SQLEMserver_Shown(object sender, EventArgs e)
        {
            Refresh();
            if (FriendlyName.Text == "DEFAULT SERVER") DNSName.Focus();
            else FriendlyName.Focus();
        }

        /// <summary>
        /// Lower-cases the address. For a named definition it then checks whether a row already
        /// uses that address, and if so shows that row instead. Otherwise it checks the address
        /// itself and marks it green when accepted.
        /// </summary>
        private void DNSName_Leave(object sender, EventArgs e)
        {
            if (!loaded || FriendlyName.Text == "SELECT SERVER") return;
            // Clearing loaded stops the ToLower write and the fields filled below from running the
            // TextChanged handlers, which would disable Save and reset colours.
            loaded = false;
            DNSName.Text = DNSName.Text.ToLower();
            bool found = false;
            if (FriendlyName.Text != "DEFAULT SERVER")
            {
                using (VISReader db = new VISReader(options.SQLConnectString))
                {
                    EmailServers existingServer = new EmailServers();
                    try
                    {
                        // First throws when no row matches. The empty catch below turns that into
                        // found staying false.
                        existingServer = db.EmailServers.Where(d => d.ServerAddress == DNSName.Text).First();
                        TestResult.Text = "Definition already exists!";
                        found = true;
                        TestResult.ForeColor = Color.Red;
                        FriendlyName.Text = existingServer.ServerFriendlyName;
                        Port.Text = existingServer.ServerPort.ToString();
                        SSL.Checked = existingServer.ServerSSL;
                        Auth.Checked = existingServer.ServerRequiresAuth;
                        User.Text = existingServer.AuthUserName;
                        Password.Text = existingServer.AuthUserPassword;
                    }
                    catch { }
                }
            }
            if (!found)
            {
                try
                {
                    int test;
                    int.TryParse(DNSName.Text.Substring(0, DNSName.Text.IndexOf('.')), out test);
                    if (test == 0)
                    {
                        // Lookup failures such as an unknown host arrive as exceptions and land in
                        // the general catch, which logs them.
                        var ipEntry = Dns.GetHostEntry(DNSName.Text);
                        if (ipEntry.AddressList.Length > 0)
                        {
                            DNSName.ForeColor = Color.DarkGreen;
                            TestResult.Text = "Server address OK";
                            TestResult.ForeColor = Color.DarkGreen;
                        }
                        else
                        {
                            DNSName.ForeColor = Color.Red;
                            TestResult.Text = "Server address FAILED lookup";
                            TestResult.ForeColor = Color.Red;
                            DNSName.Focus();
                        }
                    }
                    else
                        DNSName.ForeColor = Color.DarkGreen;
                }
                catch (ArgumentException ex)
                {
                    TestResult.Text = "Invalid server address";
                    TestResult.ForeColor = Color.Red;
                    DNSName.Focus();
                }
                catch (Exception ex)
                {
                    TestResult.Text = "Error occurred getting server address";
                    TestResult.ForeColor = Color.Red;
                    DNSName.Focus();
                    Logging.exceptionLog("SQLEMSERVERADRS", ex);
                }
            }
            // Re-evaluated after every outcome, so Test follows the new DNSName colour.
            enableTest();
            loaded = true;
        }

        /// <summary>
        /// A user edit invalidates the earlier check and the last test. The colour returns to
        /// black, Save goes off, and Test goes off too, since DNSName is no longer green.
        /// </summary>
        private void DNSName_TextChanged(object sender, EventArgs e)
        {
            if (!loaded) return;
            DNSName.ForeColor = Color.Black;
            Save.Enabled = false;
            enableTest();
        }

        /// <summary>
        /// Runs on every selection change, including ones made from code. It first clears all
        /// fields with loaded false. Index 0 then leaves the form empty with a prompt, and index 1
        /// empties the name so a new one can be typed. Any other index loads the matching row into
        /// options.SQLemailServer and into the fields.
        /// </summary>
        private void FriendlyName_SelectedIndexChanged(object sender, EventArgs e)
        {
            loaded = false;
            DNSName.Text = "";
            Port.Text = "0";
            SSL.Checked = false;
            Auth.Checked = false;
            User.Text = "";
            Password.Text = "";
            FriendlyName.ForeColor = Color.Black;
            DNSName.ForeColor = Color.Black;
            Port.ForeColor = Color.Black;
            Email.ForeColor = Color.Black;
            TestResult.Text = "";
            Remove.Visible = false;
            if (FriendlyName.SelectedIndex == 0)
            {
                TestResult.Text = "Definition name required";
                TestResult.ForeColor = Color.Red;
                FriendlyName.Focus();
                Save.Enabled = false;
                loaded = true;
                Refresh();
                return;
            }
            if (FriendlyName.SelectedIndex == 1)
            {
                // With the text emptied the user can type a new name, which FriendlyName_Leave
                // then validates and upper-cases.
                FriendlyName.Text = "";
                FriendlyName.Focus();
                Save.Enabled = false;
                loaded = true;
                Refresh();
                return;
            }
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                // The loaded row becomes the shared current definition, which Cancel_Click later
                // blanks by name.
                options.SQLemailServer = db.EmailServers.Where(d => d.ServerFriendlyName == FriendlyName.Text).First();
                DNSName.Text = options.SQLemailServer.ServerAddress;
                Port.Text = options.SQLemailServer.ServerPort.ToString();
                SSL.Checked = options.SQLemailServer.ServerSSL;
                Auth.Checked = options.SQLemailServer.ServerRequiresAuth;
                User.Text = options.SQLemailServer.AuthUserName;
                Password.Text = options.SQLemailServer.AuthUserPassword;
                // Email is not filled from the row, so Test stays off until an address is entered
                // and accepted.
                FriendlyName.ForeColor = Color.DarkGreen;
                DNSName.ForeColor = Color.DarkGreen;
                Port.ForeColor = Color.DarkGreen;
                DNSName.Focus();
                enableTest();
                // Deletion is offered only when no email addresses refer to this server.
                if (options.SQLemailServer.EmailAddresses.Count == 0) Remove.Visible = true; else Remove.Visible = false;
            }
            loaded = true;
            Refresh();
        }

        /// <summary>
        /// Upper-cases the typed name and looks it up. An existing name reloads that row with a
        /// warning, an empty name is rejected, and a new name is accepted and marked green.
        /// </summary>
        private void FriendlyName_Leave(object sender, EventArgs e)
        {
            if (!loaded) return;
            loaded = false;
            // Upper-casing before the lookup makes "smtp1" and "SMTP1" the same definition, and
            // Save_Click stores the upper-case form.
            FriendlyName.Text = FriendlyName.Text.ToUpper();
            bool found = false;
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                EmailServers existingServer = new EmailServers();
                try
                {
                    existingServer = db.EmailServers.Where(d => d.ServerFriendlyName == FriendlyName.Text).First();
                    TestResult.Text = "Definition already exists!";
                    TestResult.ForeColor = Color.Red;
                    FriendlyName.ForeColor = Color.DarkGreen;
                    FriendlyName.Focus();
                    found = true;
                    DNSName.Text = existingServer.ServerAddress;
                    Port.Text = existingServer.ServerPort.ToString();
                    SSL.Checked = existingServer.ServerSSL;
                    Auth.Checked = existingServer.ServerRequiresAuth;
                    User.Text = existingServer.AuthUserName;
                    Password.Text = existingServer.AuthUserPassword;
                }
                catch { }
            }
            if (FriendlyName.Text == "")
            {
                TestResult.Text = "Definition name is required";
                TestResult.ForeColor = Color.Red;
                FriendlyName.Focus();
                enableTest();
                loaded = true;
                return;
            }
            // A name that already exists was also set green above, so both existing and new names
            // let Test proceed.
            if (!found)
            {
                FriendlyName.ForeColor = Color.DarkGreen;
                TestResult.Text = "Definition name OK";
                TestResult.ForeColor = Color.DarkGreen;
            }
            enableTest();
            loaded = true;
        }

        /// <summary>
        /// Only the colour is reset here; Save is left as it is.
        /// </summary>
        private void FriendlyName_TextChanged(object sender, EventArgs e)
        {
            if (!loaded) return;
            FriendlyName.ForeColor = Color.Black;
        }

        /// <summary>
        /// Accepts any integer from 0 to 65535. "587" turns green, while "70000" or "abc" turn red
        /// and keep focus. "0" also passes and later selects autodetection.
        /// </summary>
        private void Port_Leave(object sender, EventArgs e)
        {
            if (!loaded) return;
            int testPort = 0;
            if (!int.TryParse(Port.Text, out testPort) || testPort < 0 || testPort > 65535)
            {
                TestResult.Text = "Port must be numeric and between 0-65535";
                TestResult.ForeColor = Color.Red;
                Port.ForeColor = Color.Red;
                Port.Focus();
            }
            else
            {
                Port.ForeColor = Color.DarkGreen;
                TestResult.Text = "Port OK";
                TestResult.ForeColor = Color.DarkGreen;
            }
            enableTest();
        }

        /// <summary>
        /// Test stays unavailable until the box is left again, unless the text is "0", which
        /// configComplete accepts while black.
        /// </summary>
        private void Port_TextChanged(object sender, EventArgs e)
        {
            if (!loaded) return;
            Port.ForeColor = Color.Black;
            Save.Enabled = false;
            enableTest();
        }

        /// <summary>
        /// A credential edit invalidates the last test, so Save is turned off.
        /// </summary>
        private void User_TextChanged(object sender, EventArgs e)
        {
            if (!loaded) return;
            User.ForeColor = Color.Black;
            Save.Enabled = false;
            enableTest();
        }

        /// <summary>
        /// This also runs when Auth_CheckedChanged clears the box, since that write happens with
        /// loaded true.
        /// </summary>
        private void Password_TextChanged(object sender, EventArgs e)
        {
            if (!loaded) return;
            Password.ForeColor = Color.Black;
            Save.Enabled = false;
            enableTest();
        }

        /// <summary>
        /// User and Password are editable only while Auth is ticked, and unticking clears both.
        /// Ticking focuses User, and configComplete then needs both boxes non-empty. autoemailsetup
        /// also ticks Auth through this handler.
        /// </summary>
        private void Auth_CheckedChanged(object sender, EventArgs e)
        {
            if (!loaded) return;
            if (Auth.Checked)
            {
                User.Enabled = true;
                Password.Enabled = true;
                User.Focus();
            }
            else
            {
                User.Enabled = false;
                Password.Enabled = false;
                User.Text = "";
                Password.Text = "";
            }
            Save.Enabled = false;
            enableTest();
        }

        /// <summary>
        /// Only checks that "@" and "." both appear somewhere, so "a.b@c" passes. The test send is
        /// what really checks delivery. Save is turned off because the address has just been
        /// entered again.
        /// </summary>
        private void Email_Leave(object sender, EventArgs e)
        {
            if (!loaded) return;
            if (!Email.Text.Contains("@") || !Email.Text.Contains("."))
            {
                TestResult.Text = "Invalid email address (user@domain.com)";
                TestResult.ForeColor = Color.Red;
                Email.ForeColor = Color.Red;
                Email.Focus();
            }
            else
            {
                Email.ForeColor = Color.DarkGreen;
                TestResult.Text = "Email address OK, not validated";
                TestResult.ForeColor = Color.DarkGreen;
            }
            Save.Enabled = false;
            enableTest();
        }

        /// <summary>
        /// Unlike the other fields this runs even while loaded is false, so any code that fills
        /// Email must set its colour afterwards, as the constructor does.
        /// </summary>
        private void Email_TextChanged(object sender, EventArgs e)
        {
            Email.ForeColor = Color.Black;
            enableTest();
        }
        /// <summary>
        /// Reads the colours set by the leave handlers rather than checking the values again. With
        /// name, address and email green, Port "0" in black and Auth unticked, it returns true.
        /// With Auth ticked and an empty password it returns false. With Port "25" in black after
        /// an edit, it returns false.
        /// </summary>
        private bool configComplete()
        {
            int testPort = -1;
            // TryParse leaves 0 in the out value on failure, which would match the autodetect
            // value. Forcing -1 keeps text such as "" or "x" from passing the zero check.
            if (!int.TryParse(Port.Text, out testPort)) testPort = -1;
            if (FriendlyName.ForeColor == Color.DarkGreen
                && DNSName.ForeColor == Color.DarkGreen
                && (Port.ForeColor == Color.DarkGreen || testPort == 0)
                && Email.ForeColor == Color.DarkGreen)
            {
                if (Auth.Checked)
                {
                    if (User.Text != "" && Password.Text != "") return true;
                    return false;
                }
                else return true;
            }
            return false;
        }
        /// <summary>
        /// Called after nearly every check or edit. It toggles Test only, never Save.
        /// </summary>
        private void enableTest()
        {
            if (configComplete()) Test.Enabled = true; else Test.Enabled = false;
        }
        /// <summary>
        /// Leaving a credential box re-evaluates Test, since whether the boxes are empty affects
        /// configComplete when Auth is ticked.
        /// </summary>
        private void User_Leave(object sender, EventArgs e)
        {
            if (!loaded) return;
            enableTest();
        }

        /// <summary>
        /// Same as User_Leave, for the password box.
        /// </summary>
        private void Password_Leave(object sender, EventArgs e)
        {
            if (!loaded) return;
            enableTest();
        }

        /// <summary>
        /// '\0' shows the password in clear; '*' masks it again.
        /// </summary>
        private void ShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            if (ShowPassword.Checked)
            {
                Password.PasswordChar = '\0';
            }
            else
            {
                Password.PasswordChar = '*';
            }
        }
        /// <summary>
        /// Autodetect sends with the credentials when Auth is ticked and tries port 25 plain, then
        /// 587 plain, then 587 with SSL. It stops at the first success or at a status that points
        /// to a definite cause.
        /// With a 5000 ms timeout per send, the UI can block for about 15 s.
        /// </summary>
        private void autoemailsetup()
        {
            bool tryIt = true;
            // The test message goes from the entered address to itself. One message and one client
            // serve all three attempts; only Port and EnableSsl change between them.
            MailMessage email = new MailMessage(Email.Text, Email.Text, "Test notification", "This is a test email message from the VIS Reader.");
            SmtpClient smtp = new SmtpClient(DNSName.Text);
            smtp.UseDefaultCredentials = false;
            smtp.Timeout = 5000;
            if (Auth.Checked) smtp.Credentials = new NetworkCredential(User.Text, Password.Text);
            if (tryIt)
            {
                smtp.Port = 25;
                smtp.EnableSsl = false;
                var result = trysendmail(smtp, email);
                if (result == SmtpStatusCode.Ok)
                {
                    TestResult.Text = "Test success; server setup complete";
                    // Port.Text is written before Save is enabled because the write runs
                    // Port_TextChanged while loaded is true, and that handler turns Save off.
                    Port.Text = "25";
                    SSL.Checked = false;
                    tryIt = false;
                    Save.Enabled = true;
                }
                else
                {
                    // Only these four statuses stop the sequence. Any other status, including the
                    // CommandUnrecognized that trysendmail returns for non-SMTP exceptions, falls
                    // through to the next attempt.
                    if (result == SmtpStatusCode.MailboxNameNotAllowed)
                    {
                        TestResult.Text = "Email rejected; use different email address";
                        Email.ForeColor = Color.Red;
                        Email.Focus();
                        tryIt = false;
                    }
                    if (result == SmtpStatusCode.MailboxUnavailable)
                    {
                        TestResult.Text = "Email address invalid; check address";
                        Email.ForeColor = Color.Red;
                        Email.Focus();
                        tryIt = false;
                    }
                    if (result == SmtpStatusCode.UserNotLocalTryAlternatePath)
                    {
                        TestResult.Text = "Server rejected email; check server";
                        DNSName.ForeColor = Color.Red;
                        DNSName.Focus();
                        tryIt = false;
                    }
                    if (result == SmtpStatusCode.ClientNotPermitted)
                    {
                        if (Password.Text != "" && User.Text != "")
                        {
                            TestResult.Text = "Server rejected user name/password";
                            User.ForeColor = Color.Red;
                            Password.ForeColor = Color.Red;
                            User.Focus();
                            tryIt = false;
                        }
                        else
                        {
                            // With no credentials entered, ticking Auth runs Auth_CheckedChanged,
                            // which enables the credential boxes. The sequence stops so the user
                            // can fill them and test again.
                            TestResult.Text = "Server requires authentication";
                            Auth.Checked = true;
                            Refresh();
                            User.Focus();
                        }
                        tryIt = false;
                    }
                }
            }
            if (tryIt)
            {
                // Second attempt: port 587 without SSL.
                smtp.Port = 587;
                smtp.EnableSsl = false;
                var result = trysendmail(smtp, email);
                if (result == SmtpStatusCode.Ok)
                {
                    TestResult.Text = "Test success; server setup complete";
                    Port.Text = "587";
                    SSL.Checked = false;
                    tryIt = false;
                    Save.Enabled = true;
                }
                else
                {
                    if (result == SmtpStatusCode.MailboxNameNotAllowed)
                    {
                        TestResult.Text = "Email rejected; use different email address";
                        Email.ForeColor = Color.Red;
                        Email.Focus();
                        tryIt = false;
                    }
                    if (result == SmtpStatusCode.MailboxUnavailable)
                    {
                        TestResult.Text = "Email address invalid; check address";
                        Email.ForeColor = Color.Red;
                        Email.Focus();
                        tryIt = false;
                    }
                    if (result == SmtpStatusCode.UserNotLocalTryAlternatePath)
                    {
                        TestResult.Text = "Server rejected email; check server";
                        DNSName.ForeColor = Color.Red;
                        DNSName.Focus();
                        tryIt = false;
                    }
                    if (result == SmtpStatusCode.ClientNotPermitted)
                    {
                        if (Password.Text != "" && User.Text != "")
                        {
                            TestResult.Text = "Server rejected user name/password";
                            User.ForeColor = Color.Red;
                            Password.ForeColor = Color.Red;
                            User.Focus();
                            tryIt = false;
                        }
                        else
                        {
                            TestResult.Text = "Server requires authentication";
                            Auth.Checked = true;
                            User.Focus();
                        }
                        tryIt = false;
                    }
                }
            }
            if (tryIt)
            {
                smtp.Port = 587;
                // Last attempt: the same port 587, now with EnableSsl set.
                smtp.EnableSsl = true;
                var result = trysendmail(smtp, email);
                if (result == SmtpStatusCode.Ok)
                {
                    TestResult.Text = "Test success; server setup complete";
                    Port.Text = "587";
                    SSL.Checked = true;
                    tryIt = false;
                    Save.Enabled = true;
                }
                else
                {
                    if (result == SmtpStatusCode.MailboxNameNotAllowed)
                    {
                        TestResult.Text = "Email rejected; use different email address";
                        Email.ForeColor = Color.Red;
                        Email.Focus();
                        tryIt = false;
                    }
                    if (result == SmtpStatusCode.MailboxUnavailable)
                    {
                        TestResult.Text = "Email address invalid; check address";
                        Email.ForeColor = Color.Red;
                        Email.Focus();
                        tryIt = false;
                    }
                    if (result == SmtpStatusCode.UserNotLocalTryAlternatePath)
                    {
                        TestResult.Text = "Server rejected email; check server";
                        DNSName.ForeColor = Color.Red;
                        DNSName.Focus();
                        tryIt = false;
                    }
                    if (result == SmtpStatusCode.ClientNotPermitted)
                    {
                        if (Password.Text != "" && User.Text != "")
                        {
                            TestResult.Text = "Server rejected user name/password";
                            User.ForeColor = Color.Red;
                            Password.ForeColor = Color.Red;
                            User.Focus();
                            tryIt = false;
                        }
                        else
                        {
                            TestResult.Text = "Server requires authentication";
                            Auth.Checked = true;
                            User.Focus();
                        }
                        tryIt = false;
                    }
                }
            }
            // Reached only when every attempt ended with an unlisted status. The port box is
            // marked red and focused so a port can be entered by hand.
            if (tryIt)
            {
                TestResult.Text = "Autodetect failed; set manually";
                Port.ForeColor = Color.Red;
                Port.Focus();
            }
            // Test_Click also re-enables Test and restores its caption after this returns.
            Test.Enabled = true;
            smtp.Dispose();
            email.Dispose();
        }
        /// <summary>
        /// Turns a send into a status code: Ok on success, the exception's StatusCode for SMTP
        /// failures, and CommandUnrecognized for any other exception. SmtpFailedRecipientException
        /// derives from SmtpException, so it must be caught first. All three cases are logged under
        /// the same tag.
        /// </summary>
        private SmtpStatusCode trysendmail(SmtpClient smtp, MailMessage msg)
        {
            try
            {
                smtp.Send(msg);
                return SmtpStatusCode.Ok;
            }
            catch (SmtpFailedRecipientException ex)
            {
                Logging.exceptionLog("TESTSMTPSEND1", ex);
                return ex.StatusCode;
            }
            catch (System.Net.Mail.SmtpException ex)
            {
                Logging.exceptionLog("TESTSMTPSEND1", ex);
                return ex.StatusCode;
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("TESTSMTPSEND1", ex);
                return SmtpStatusCode.CommandUnrecognized;
            }
        }
        /// <summary>
        /// A port of "0" hands over to autodetection. Any other value sends one message using
        /// exactly the entered port, SSL setting and credentials. Test is disabled during the send.
        /// </summary>
        private void Test_Click(object sender, EventArgs e)
        {
            Test.Enabled = false;
            Test.Text = "Testing";
            if (Port.Text == "0") autoemailsetup();
            else
            {
                bool tryIt = true;
                MailMessage email = new MailMessage(Email.Text, Email.Text, "Test notification", "This is a test email message from the VIS Reader.");
                SmtpClient smtp = new SmtpClient(DNSName.Text);
                smtp.UseDefaultCredentials = false;
                smtp.Timeout = 5000;
                smtp.Port = Int32.Parse(Port.Text);
                if (SSL.Checked) smtp.EnableSsl = true; else smtp.EnableSsl = false;
                if (Auth.Checked) smtp.Credentials = new NetworkCredential(User.Text, Password.Text);
                if (tryIt)
                {
                    try
                    {
                        // Only a successful send enables Save. The catches below colour and focus
                        // the field each message names, without logging.
                        smtp.Send(email);
                        TestResult.Text = "Test success; server setup complete";
                        Save.Enabled = true;
                    }
                    catch (SmtpFailedRecipientException x)
                    {
                        TestResult.Text = "Failed; check email address";
                        Email.ForeColor = Color.Red;
                        Email.Focus();
                    }
                    catch (System.Net.Mail.SmtpException x)
                    {
                        TestResult.Text = "Connect failed; Check server settings";
                        DNSName.ForeColor = Color.Red;
                        DNSName.Focus();
                    }
                    catch (Exception x)
                    {
                        TestResult.Text = "Email test failed; check settings";
                        DNSName.ForeColor = Color.Red;
                        DNSName.Focus();
                    }
                }
                smtp.Dispose();
                email.Dispose();
            }
            Test.Text = "Test Email";
            Test.Enabled = true;
        }

        /// <summary>
        /// Default mode copies the fields only into the shared options objects, including the email
        /// address. Named mode writes the definition to the table and leaves the email address out.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {
            if (FriendlyName.Text == "DEFAULT SERVER")
            {
                options.emailAddress = Email.Text;
                options.SQLemailServer.ServerFriendlyName = FriendlyName.Text;
                options.SQLemailServer.ServerAddress = DNSName.Text;
                options.SQLemailServer.ServerPort = Int32.Parse(Port.Text);
                options.SQLemailServer.ServerSSL = SSL.Checked;
                options.SQLemailServer.ServerRequiresAuth = Auth.Checked;
                options.SQLemailServer.AuthUserName = User.Text;
                options.SQLemailServer.AuthUserPassword = Password.Text;
            }
            else
            {
                bool inDB = false;
                using (VISReader db = new VISReader(options.SQLConnectString))
                {
                    try
                    {
                        // Updates the row with this name if one exists. Otherwise a new definition
                        // is filled from the form and inserted as a new row.
                        options.SQLemailServer = db.EmailServers.Where(d => d.ServerFriendlyName == FriendlyName.Text).First();
                        inDB = true;
                    }
                    catch { options.SQLemailServer = new EmailServers(); }
                    options.SQLemailServer.ServerFriendlyName = FriendlyName.Text;
                    options.SQLemailServer.ServerAddress = DNSName.Text;
                    // Save needs a successful test, and a successful autodetect writes the working
                    // port into Port. So the detected port is stored here, not 0.
                    options.SQLemailServer.ServerPort = Int32.Parse(Port.Text);
                    options.SQLemailServer.ServerSSL = SSL.Checked;
                    options.SQLemailServer.ServerRequiresAuth = Auth.Checked;
                    options.SQLemailServer.AuthUserName = User.Text;
                    options.SQLemailServer.AuthUserPassword = Password.Text;
                    if (!inDB) db.EmailServers.InsertOnSubmit(options.SQLemailServer);
                    // With ContinueOnConflict, every pending change is attempted and conflicts are
                    // reported after the whole batch rather than at the first one.
                    db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                }
            }
            // Closing fires SQLEMserver_FormClosing, which saves the window position.
            Close();
        }

        /// <summary>
        /// Blanking the friendly name of the shared definition is the only trace of a cancel this
        /// method leaves in options. The database is not touched.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            options.SQLemailServer.ServerFriendlyName = "";
            Close();
        }
        /// <summary>
        /// Returns true when the window fits: both coordinates are non-negative and the right and
        /// bottom edges lie within the virtual screen's width and height. For example, location
        /// (600, 100) with width 543 on a virtual screen 1024 wide gives 1143 &gt; 1024, so it
        /// returns false and the saved position is ignored.
        /// </summary>
        private static bool GeometryIsBizarreLocation(Point loc, Size size)
        {
            bool returnValue;
            if (((loc.X < 0) || (loc.Y < 0)))
            {
                returnValue = false;
            }
            else if (((loc.X + size.Width) > SystemInformation.VirtualScreen.Width))
            {
                returnValue = false;
            }
            else if (((loc.Y + size.Height) > SystemInformation.VirtualScreen.Height))
            {
                returnValue = false;
            }
            else
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// Returns true when the size fits within the primary screen's working area in both height
        /// and width.
        /// </summary>
        private static bool GeometryIsBizarreSize(Size size)
        {
            if ((size.Height > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height))
            {
                return false;
            }
            else if ((size.Width > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Expects "X|Y|Width|Height|State", as written by GeometryToString. A Normal state
        /// restores only the location, using the size just for the fit check. Maximized opens
        /// maximized at (100, 100). Any other state keeps the default placement. For example,
        /// "40|60|549|377|Normal" on a large enough screen moves the form to (40, 60).
        /// </summary>
        private static void GeometryFromString(string thisWindowGeometry, System.Windows.Forms.Form formIn)
        {
            if (string.IsNullOrEmpty(thisWindowGeometry))
            {
                // this is our first time to run, so just return
                return;
            }

            // A string with fewer than five parts throws IndexOutOfRangeException here, and
            // non-numeric parts throw from int.Parse below; neither is caught in this method.
            string[] arrayS = thisWindowGeometry.Split('|');
            string wState = arrayS[4];

            if ((wState == "Normal"))
            {
                Point wLocation = new Point(int.Parse(arrayS[0]), int.Parse(arrayS[1]));
                Size wSize = new Size(int.Parse(arrayS[2]), int.Parse(arrayS[3]));

                bool locOk = GeometryIsBizarreLocation(wLocation, wSize);

                if (locOk)
                {
                    formIn.Location = wLocation;
                    // StartPosition must be Manual for the assigned Location to be used when the
                    // form is shown.
                    formIn.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                    formIn.WindowState = System.Windows.Forms.FormWindowState.Normal;
                }
            }
            else if ((wState == "Maximized"))
            {
                formIn.Location = new Point(100, 100);
                formIn.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                formIn.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// WindowState converts to its enum name, which gives the "Normal" or "Maximized" text that
        /// GeometryFromString compares against.
        /// </summary>
        private static string GeometryToString(System.Windows.Forms.Form mainForm)
        {
            return mainForm.Location.X + "|" + mainForm.Location.Y + "|" + mainForm.Size.Width + "|" + mainForm.Size.Height + "|" + mainForm.WindowState;

        }

        /// <summary>
        /// Writes the current geometry to the same key and value name that the constructor reads.
        /// </summary>
        private void SQLEMserver_FormClosing(object sender, FormClosingEventArgs e)
        {
            //save window location
            var wp = GeometryToString(this);
            var sKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            sKey.SetValue("VISSQLmailLocation", wp, Microsoft.Win32.RegistryValueKind.String);
            sKey.Close();

        }

        /// <summary>
        /// Deletes the row named in FriendlyName, then clears the fields with loaded false and
        /// rebuilds the list. Selecting index 0 at the end runs FriendlyName_SelectedIndexChanged,
        /// which shows the prompt and sets loaded back to true.
        /// </summary>
        private void Remove_Click(object sender, EventArgs e)
        {
            using (VISReader db = new VISReader(options.SQLConnectString))
            {
                EmailServers existingServer = new EmailServers();
                existingServer = db.EmailServers.Where(d => d.ServerFriendlyName == FriendlyName.Text).First();
                db.EmailServers.DeleteOnSubmit(existingServer);
                db.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
            }
            FriendlyName.ForeColor = Color.Black;
            DNSName.ForeColor = Color.Black;
            Port.ForeColor = Color.Black;
            Email.ForeColor = Color.Black;
            Remove.Visible = false;
            Save.Enabled = false;
            loaded = false;
            DNSName.Text = "";
            Port.Text = "0";
            SSL.Checked = false;
            Auth.Checked = false;
            User.Text = "";
            Password.Text = "";
            ShowPassword.Checked = false;
            GetServers();
            FriendlyName.SelectedIndex = 0;
        }

        /// <summary>
        /// Entering the box clears its green, so the name has to pass FriendlyName_Leave again
        /// before configComplete can succeed.
        /// </summary>
        private void FriendlyName_Enter(object sender, EventArgs e)
        {
            FriendlyName.ForeColor = Color.Black;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip created in InitializeComponent, so disposing it
            // releases that tooltip along with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLEMserver));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SSL = new System.Windows.Forms.CheckBox();
            this.Auth = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.User = new System.Windows.Forms.TextBox();
            this.Password = new System.Windows.Forms.TextBox();
            this.Test = new System.Windows.Forms.Button();
            this.Save = new System.Windows.Forms.Button();
            this.TestResult = new System.Windows.Forms.Label();
            this.Cancel = new System.Windows.Forms.Button();
            this.DNSName = new System.Windows.Forms.TextBox();
            this.Port = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.Email = new System.Windows.Forms.TextBox();
            this.ShowPassword = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.FriendlyName = new System.Windows.Forms.ComboBox();
            this.Remove = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Definition Name";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "Server Address";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(88, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = "Port";
            // 
            // SSL
            // 
            this.SSL.AutoSize = true;
            this.SSL.Location = new System.Drawing.Point(411, 64);
            this.SSL.Name = "SSL";
            this.SSL.Size = new System.Drawing.Size(80, 20);
            this.SSL.TabIndex = 4;
            this.SSL.Text = "Use SSL";
            this.toolTip1.SetToolTip(this.SSL, "Use SSL for connections");
            this.SSL.UseVisualStyleBackColor = true;
            // 
            // Auth
            // 
            this.Auth.AutoSize = true;
            this.Auth.Location = new System.Drawing.Point(128, 140);
            this.Auth.Name = "Auth";
            this.Auth.Size = new System.Drawing.Size(247, 20);
            this.Auth.TabIndex = 6;
            this.Auth.Text = "This server requires authentication";
            this.toolTip1.SetToolTip(this.Auth, "This server requires a user name and password");
            this.Auth.UseVisualStyleBackColor = true;
            this.Auth.CheckedChanged += new System.EventHandler(this.Auth_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(45, 166);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 16);
            this.label4.TabIndex = 5;
            this.label4.Text = "User Name";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(53, 194);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(69, 16);
            this.label5.TabIndex = 6;
            this.label5.Text = "Password";
            // 
            // User
            // 
            this.User.Enabled = false;
            this.User.Location = new System.Drawing.Point(128, 163);
            this.User.Name = "User";
            this.User.Size = new System.Drawing.Size(390, 22);
            this.User.TabIndex = 7;
            this.toolTip1.SetToolTip(this.User, "User name used to log into the mail server");
            this.User.TextChanged += new System.EventHandler(this.User_TextChanged);
            this.User.Leave += new System.EventHandler(this.User_Leave);
            // 
            // Password
            // 
            this.Password.Enabled = false;
            this.Password.Location = new System.Drawing.Point(128, 191);
            this.Password.Name = "Password";
            this.Password.PasswordChar = '*';
            this.Password.Size = new System.Drawing.Size(390, 22);
            this.Password.TabIndex = 8;
            this.toolTip1.SetToolTip(this.Password, "Password for this user name");
            this.Password.TextChanged += new System.EventHandler(this.Password_TextChanged);
            this.Password.Leave += new System.EventHandler(this.Password_Leave);
            // 
            // Test
            // 
            this.Test.Enabled = false;
            this.Test.Location = new System.Drawing.Point(15, 247);
            this.Test.Name = "Test";
            this.Test.Size = new System.Drawing.Size(107, 23);
            this.Test.TabIndex = 9;
            this.Test.Text = "Test Email";
            this.toolTip1.SetToolTip(this.Test, "Test the email connection");
            this.Test.UseVisualStyleBackColor = true;
            this.Test.Click += new System.EventHandler(this.Test_Click);
            // 
            // Save
            // 
            this.Save.Enabled = false;
            this.Save.Location = new System.Drawing.Point(411, 281);
            this.Save.MaximumSize = new System.Drawing.Size(107, 23);
            this.Save.MinimumSize = new System.Drawing.Size(107, 23);
            this.Save.Name = "Save";
            this.Save.Size = new System.Drawing.Size(107, 23);
            this.Save.TabIndex = 10;
            this.Save.Text = "Save";
            this.Save.UseVisualStyleBackColor = true;
            this.Save.Click += new System.EventHandler(this.Save_Click);
            // 
            // TestResult
            // 
            this.TestResult.Location = new System.Drawing.Point(137, 247);
            this.TestResult.Name = "TestResult";
            this.TestResult.Size = new System.Drawing.Size(381, 23);
            this.TestResult.TabIndex = 14;
            this.TestResult.Text = "Fill in all fields, then test connection";
            this.TestResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(15, 281);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(107, 23);
            this.Cancel.TabIndex = 11;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // DNSName
            // 
            this.DNSName.Location = new System.Drawing.Point(128, 34);
            this.DNSName.MaxLength = 50;
            this.DNSName.Name = "DNSName";
            this.DNSName.Size = new System.Drawing.Size(390, 22);
            this.DNSName.TabIndex = 2;
            this.toolTip1.SetToolTip(this.DNSName, "The DNS name (or canonical name) used\r\nto look up this server, like mail.gmail.c" +
        "om.");
            this.DNSName.TextChanged += new System.EventHandler(this.DNSName_TextChanged);
            this.DNSName.Leave += new System.EventHandler(this.DNSName_Leave);
            // 
            // Port
            // 
            this.Port.Location = new System.Drawing.Point(128, 62);
            this.Port.Name = "Port";
            this.Port.Size = new System.Drawing.Size(43, 22);
            this.Port.TabIndex = 3;
            this.Port.Text = "0";
            this.Port.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.Port, "The port number this server uses");
            this.Port.TextChanged += new System.EventHandler(this.Port_TextChanged);
            this.Port.Leave += new System.EventHandler(this.Port_Leave);
            // 
            // Email
            // 
            this.Email.Location = new System.Drawing.Point(128, 90);
            this.Email.MaxLength = 50;
            this.Email.Name = "Email";
            this.Email.Size = new System.Drawing.Size(390, 22);
            this.Email.TabIndex = 5;
            this.toolTip1.SetToolTip(this.Email, "The DNS name (or canonical name) used\r\nto look up this server, like mail.gmail.c" +
        "om.");
            this.Email.TextChanged += new System.EventHandler(this.Email_TextChanged);
            this.Email.Leave += new System.EventHandler(this.Email_Leave);
            // 
            // ShowPassword
            // 
            this.ShowPassword.AutoSize = true;
            this.ShowPassword.Location = new System.Drawing.Point(128, 217);
            this.ShowPassword.Name = "ShowPassword";
            this.ShowPassword.Size = new System.Drawing.Size(127, 20);
            this.ShowPassword.TabIndex = 12;
            this.ShowPassword.Text = "Show password";
            this.ShowPassword.UseVisualStyleBackColor = true;
            this.ShowPassword.CheckedChanged += new System.EventHandler(this.ShowPassword_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.Blue;
            this.label7.Location = new System.Drawing.Point(177, 66);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(136, 16);
            this.label7.TabIndex = 15;
            this.label7.Text = "set to 0 to autodetect";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(24, 93);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(98, 16);
            this.label6.TabIndex = 16;
            this.label6.Text = "Email Address";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.Color.Blue;
            this.label8.Location = new System.Drawing.Point(125, 115);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(334, 16);
            this.label8.TabIndex = 18;
            this.label8.Text = "This email address is not saved, only used for testing";
            // 
            // FriendlyName
            // 
            this.FriendlyName.FormattingEnabled = true;
            this.FriendlyName.Location = new System.Drawing.Point(128, 6);
            this.FriendlyName.Name = "FriendlyName";
            this.FriendlyName.Size = new System.Drawing.Size(390, 24);
            this.FriendlyName.TabIndex = 19;
            this.FriendlyName.SelectedIndexChanged += new System.EventHandler(this.FriendlyName_SelectedIndexChanged);
            this.FriendlyName.TextChanged += new System.EventHandler(this.FriendlyName_TextChanged);
            this.FriendlyName.Enter += new System.EventHandler(this.FriendlyName_Enter);
            this.FriendlyName.Leave += new System.EventHandler(this.FriendlyName_Leave);
            // 
            // Remove
            // 
            this.Remove.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Remove.Location = new System.Drawing.Point(180, 281);
            this.Remove.Name = "Remove";
            this.Remove.Size = new System.Drawing.Size(168, 23);
            this.Remove.TabIndex = 20;
            this.Remove.Text = "Delete Server";
            this.Remove.UseVisualStyleBackColor = true;
            this.Remove.Visible = false;
            this.Remove.Click += new System.EventHandler(this.Remove_Click);
            // 
            // SQLEMserver
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(543, 348);
            this.ControlBox = false;
            this.Controls.Add(this.Remove);
            this.Controls.Add(this.FriendlyName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.Email);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.ShowPassword);
            this.Controls.Add(this.Port);
            this.Controls.Add(this.DNSName);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.TestResult);
            this.Controls.Add(this.Save);
            this.Controls.Add(this.Test);
            this.Controls.Add(this.Password);
            this.Controls.Add(this.User);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.Auth);
            this.Controls.Add(this.SSL);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(518, 350);
            this.Name = "SQLEMserver";
            this.Text = "Email Server Definition";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SQLEMserver_FormClosing);
            this.Shown += new System.EventHandler(this.SQLEMserver_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
