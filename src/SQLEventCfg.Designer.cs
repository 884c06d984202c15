using System.Windows.Forms;
using System;
using System.Linq;
using System.ComponentModel;
using Microsoft.Win32;
using System.Drawing;

namespace GenericHid
{
    public class SQLEventCfg : Form
    {
        private IContainer components = null;

        public SQLEventCfg()
        {
            InitializeComponent();

            RegistryKey formLocation = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            GeometryFromString((string)formLocation.GetValue("VISSQLeecfgLocation", ""), this);
            formLocation.Close();

            GetEmails();
            GetEvents();
            Email.SelectedIndex = 0;
        }

        private void GetEmails()
        {
            Email.Items.Clear();
            Email.Items.Add("SELECT EMAIL TO CONFIGURE FOR NOTIFICATION");
            Email.Items.Add("<Add New Email>");


            using (VISReader SQLData = new VISReader(options.SQLConnectString))
            {
                try
                {
                    foreach (EmailAddresses emailSQL in SQLData.EmailAddresses.Where(data => data.EmailID != 0))
                    {
                        Email.Items.Add(emailSQL.EmailFriendlyName);
                    }
                }
                catch
                {
                }
            }
        }

        private void GetEvents()
        {
            EventList.Items.Clear();

            using (VISReader SQLData = new VISReader(options.SQLConnectString))
            {
                try
                {
                    foreach (Events eventSQL in SQLData.Events.Where(data => data.EventID != 0))
                    {
                        if (!SelectedEvents.Items.Contains(eventSQL.EventFriendlyName) && eventSQL.EventFriendlyName != "Current Weather Report")
                            EventList.Items.Add(eventSQL.EventFriendlyName);
                        if (eventSQL.EventFriendlyName == "Current Weather Report")
                            EventList.Items.Add(eventSQL.EventFriendlyName);
                    }
                }
                catch
                {
                }
            }
        }

        private void GetSelectedEvents()
        {
            SelectedEvents.Items.Clear();

            using (VISReader SQLData = new VISReader(options.SQLConnectString))
            {
                options.SQLemailAddress = SQLData.EmailAddresses.Where(d => d.EmailFriendlyName == Email.Text).First();
                using (VISReader SQLData1 = new VISReader(options.SQLConnectString))
                {
                    try
                    {
                        foreach (NotifyEmail notify in SQLData1.NotifyEmail.Where(data => data.EmailID == options.SQLemailAddress.EmailID))
                        {
                            if (notify.Event.EventFriendlyName.Contains("Current Weather") || notify.Event.EventFriendlyName.Contains("Summary") || notify.Event.EventFriendlyName.Contains("Forecast"))
                            {
                                if (notify.Event.EventFriendlyName.Contains("Forecast"))
                                {
                                    SelectedEvents.Items.Add(notify.Event.EventFriendlyName + "-" + notify.LastNotified.TimeOfDay.ToString(@"hh\:mm") + "-" + notify.Limit.ToString("F0"));
                                }
                                else
                                {
                                    SelectedEvents.Items.Add(notify.Event.EventFriendlyName + "-" + notify.LastNotified.TimeOfDay.ToString(@"hh\:mm"));
                                }
                            }
                            else
                            {
                                SelectedEvents.Items.Add(notify.Event.EventFriendlyName);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private bool GeometryIsBizarreLocation(Point loc, Size size)
        {
            //starting position off screen
            if (loc.X < 0 || loc.Y < 0)
                return false;

            //we require the bottom corner inside the bounds 
            if ((loc.X + size.Width) > SystemInformation.VirtualScreen.Width)
                return false;
            if ((loc.Y + size.Height) > SystemInformation.VirtualScreen.Height)
                return false;

            return true;
        }

        private bool GeometryIsBizarreSize(Size size)
        {
            if (size.Height > Screen.PrimaryScreen.WorkingArea.Height)
            {
                return false;
            }
            if (size.Width > Screen.PrimaryScreen.WorkingArea.Width)
            {
                return false;
            }
            return true;
        }

        private void GeometryFromString(string thisWindowGeometry, Form formIn)
        {
            if (String.IsNullOrEmpty(thisWindowGeometry))
                return;

            string[] formGeometry = thisWindowGeometry.Split('|');

            string formState = formGeometry[4];

            if (formState == "Normal")
            {
                Point newFormLocation = new Point(int.Parse(formGeometry[0]), int.Parse(formGeometry[1]));
                Size newFormSize = new Size(int.Parse(formGeometry[2]), int.Parse(formGeometry[3]));

                //primitive test to see if form will be onscreen (not showing bizarre location or size)
                bool wacortBizLoc = GeometryIsBizarreLocation(newFormLocation, newFormSize);
                bool wacortBizSize = GeometryIsBizarreSize(newFormSize);

                if (wacortBizLoc)
                {
                    formIn.Location = newFormLocation;
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Normal;
                }
            }
            else if (formState == "Maximized")
            {
                formIn.Location = new Point(100, 100);
                formIn.StartPosition = FormStartPosition.Manual;
                formIn.WindowState = FormWindowState.Maximized;
            }
        }

        private string GeometryToString(Form mainForm)
        {
            string wg =
            mainForm.Location.X.ToString() + "|" +
            mainForm.Location.Y.ToString() + "|" +
            mainForm.Size.Width.ToString() + "|" +
            mainForm.Size.Height.ToString() + "|" +
            mainForm.WindowState.ToString();

            return wg;
        }

        private void SQLEventCfg_FormClosing(object sender, FormClosingEventArgs e)
        {
            RegistryKey formLocation = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            formLocation.SetValue("VISSQLeecfgLocation", GeometryToString(this), RegistryValueKind.String);
            formLocation.Close();
        }

        private void Email_SelectedIndexChanged(object sender, EventArgs e)
        {
            Add.Enabled = false;
            Remove.Enabled = false;
            Enable.Enabled = false;
            Enable.Visible = false;
            Enable.Checked = false;
            Limit.Enabled = false;
            Limit.Visible = false;
            Limit.Text = "";
            NotifyTime.Enabled = false;
            NotifyTime.Visible = false;
            NotifyTime.Text = "";
            label7.Visible = false;
            LimitOrReport.Visible = false;
            Save.Enabled = false;

            SelectedEvents.Items.Clear();
            EventList.Items.Clear();

            if (Email.SelectedIndex == 1)
            {
                SelectedEvents.Items.Clear();
                options.SQLemailAddress.EmailFriendlyName = "<Add New Email Address>";

                using (SQLEmailAddress cfg = new SQLEmailAddress())
                {
                    cfg.ShowDialog();
                }

                if (options.emailID > 0)
                {
                    GetEmails();

                    using (VISReader SQLData = new VISReader(options.SQLConnectString))
                    {
                        EmailAddresses newEmail = SQLData.EmailAddresses.Where(d => d.EmailID == options.emailID).First();
                        Email.Text = newEmail.EmailFriendlyName;
                    }
                    GetSelectedEvents();
                    GetEvents();
                }
                else
                {
                    Email.SelectedIndex = 0;
                }
            }
            else if (Email.SelectedIndex > 1)
            {
                GetSelectedEvents();
                GetEvents();
            }
        }

        private void EventList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChooseZone.Visible = false;
            NWSLocation.Visible = false;
            Remove.Enabled = false;
            Enable.Enabled = false;
            Enable.Visible = false;
            Enable.Checked = false;
            Limit.Enabled = false;
            Limit.Visible = false;
            Limit.Text = "";
            NotifyTime.Enabled = false;
            NotifyTime.Visible = false;
            NotifyTime.Text = "";
            label7.Visible = false;
            LimitOrReport.Visible = false;
            Save.Enabled = false;

            SelectedEvents.SelectionMode = SelectionMode.None;

            using (VISReader SQLData = new VISReader(options.SQLConnectString))
            {
                Description.Text = SQLData.Events.Where(d => d.EventFriendlyName == EventList.Text).First().EventDescription;
            }
            SelectedEvents.SelectionMode = SelectionMode.One;
            Add.Enabled = true;
        }

        private void SelectedEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChooseZone.Visible = false;
            NWSLocation.Visible = false;
            Add.Enabled = false;
            EventList.Text = "";
            LimitOrReport.Visible = true;
            NWSLocation.Text = "";

            using (VISReader SQLData = new VISReader(options.SQLConnectString))
            {
                NotifyEmail notify;

                if (SelectedEvents.Text.Contains("Current Weather") || SelectedEvents.Text.Contains("Summary") || SelectedEvents.Text.Contains("Forecast"))
                {
                    string time = SelectedEvents.Text.Split('-')[1];
                    int h = int.Parse((time).Split(':')[0]);
                    int m = int.Parse((time).Split(':')[1]);
                    string r = SelectedEvents.Text.Split('-')[0];

                    if (SelectedEvents.Text.Contains("Forecast"))
                    {
                        options.loc = int.Parse(SelectedEvents.Text.Split('-')[2]);
                        notify = SQLData.NotifyEmail.Where(d => d.EmailID == options.SQLemailAddress.EmailID && d.Event.EventFriendlyName == r && d.Limit == options.loc && d.LastNotified.Hour == h && d.LastNotified.Minute == m).First();
                    }
                    else
                    {
                        notify = SQLData.NotifyEmail.Where(d => d.EmailID == options.SQLemailAddress.EmailID && d.Event.EventFriendlyName == r && d.LastNotified.Hour == h && d.LastNotified.Minute == m).First();
                    }
                }
                else
                {
                    notify = SQLData.NotifyEmail.Where(d => d.EmailID == options.SQLemailAddress.EmailID && d.Event.EventFriendlyName == SelectedEvents.Text).First();
                }

                if (notify.Event.EventFriendlyName.Contains("Forecast"))
                {
                    LimitOrReport.Visible = false;
                    NWSLocation.Visible = true;
                    ChooseZone.Visible = true;
                }
                else
                {
                    LimitOrReport.Visible = true;
                    NWSLocation.Visible = false;
                    ChooseZone.Visible = false;
                }
                if (notify.Event.EventIsLimit)
                {
                    LimitOrReport.Text = "Limit";
                    Limit.Text = notify.Limit.ToString();
                    Limit.Visible = true;
                    Limit.Enabled = true;
                }
                else
                {
                    LimitOrReport.Text = "Report event";
                    Limit.Visible = false;
                    Limit.Enabled = false;
                }
                if (notify.Event.EventFriendlyName.Contains("Current Weather") || notify.Event.EventFriendlyName.Contains("Summary") || notify.Event.EventFriendlyName.Contains("Forecast"))
                {
                    NotifyTime.Text = notify.LastNotified.TimeOfDay.ToString().Substring(0, 5);
                    label7.Visible = true;
                    NotifyTime.Visible = true;
                    NotifyTime.Enabled = true;
                }
                else
                {
                    label7.Visible = false;
                    NotifyTime.Visible = false;
                    NotifyTime.Enabled = false;
                }
                Description.Text = notify.Event.EventDescription;
                Enable.Checked = notify.Enabled;
                Remove.Enabled = true;
                Enable.Enabled = true;
                Enable.Visible = true;
                Save.Enabled = false;
            }
            if (SelectedEvents.Text.Contains("Forecast"))
            {
                using (VISReader SQLData = new VISReader(options.SQLConnectString))
                {
                    NWSzones selected = SQLData.NWSzones.Where(d => d.ZID == options.loc).First();
                    NWSLocation.Text = selected.ZoneState + "-" + selected.ZoneCounty;
                }
            }
        }

        private void Enable_CheckedChanged(object sender, EventArgs e)
        {
            if (!Add.Enabled)
                Save.Enabled = true;

            CheckAdd();
        }

        private void Limit_TextChanged(object sender, EventArgs e)
        {
            if (Add.Enabled)
                CheckAdd();
        }

        private void NotifyTime_TextChanged(object sender, EventArgs e)
        {
            CheckAdd();
            if (Save.Enabled)
                Save.Focus();
        }

        private void CheckAdd()
        {
            Save.Enabled = false;

            float limit = 0;

            if (Limit.Enabled && Limit.Text != "" && float.TryParse(Limit.Text, out limit))
            {
                Save.Enabled = true;
            }
            int th, tm;
            if (!Limit.Enabled && NotifyTime.Enabled && NotifyTime.Text.Length == 5 && !NotifyTime.Text.Contains("_")
                && int.TryParse(NotifyTime.Text.Split(':')[0], out th) && int.TryParse(NotifyTime.Text.Split(':')[1], out tm) && th < 24 && tm < 60)
            {
                if (NWSLocation.Visible && NWSLocation.Text != "" || !NWSLocation.Visible)
                {
                    Save.Enabled = true;
                }
            }
            if (!Limit.Enabled && !NotifyTime.Enabled)
            {
                Save.Enabled = true;
            }
        }

        private void Add_Click(object sender, EventArgs e)
        {
            using (VISReader SQLData = new VISReader(options.SQLConnectString))
            {
                Events eventAdd = SQLData.Events.Where(d => d.EventFriendlyName == EventList.SelectedItem.ToString()).First();
                Enable.Enabled = true;
                Enable.Checked = true;
                Enable.Visible = true;
                Save.Enabled = false;

                if (eventAdd.EventFriendlyName.Contains("Forecast"))
                {
                    LimitOrReport.Visible = false;
                    NWSLocation.Visible = true;
                    ChooseZone.Visible = true;
                    NWSLocation.Text = "";
                    options.loc = 0;
                }
                else
                {
                    LimitOrReport.Visible = true;
                    NWSLocation.Visible = false;
                    ChooseZone.Visible = false;
                }
                if (eventAdd.EventIsLimit)
                {
                    LimitOrReport.Text = "Limit";
                    Limit.Visible = true;
                    Limit.Enabled = true;
                }
                else
                {
                    LimitOrReport.Text = "Report event";
                    Limit.Visible = false;
                    Limit.Enabled = false;
                }
                if (eventAdd.EventFriendlyName.Contains("Current Weather") || eventAdd.EventFriendlyName.Contains("Summary") || eventAdd.EventFriendlyName.Contains("Forecast"))
                {
                    label7.Visible = true;
                    NotifyTime.Visible = true;
                    NotifyTime.Enabled = true;
                }
                else
                {
                    label7.Visible = false;
                    NotifyTime.Visible = false;
                    NotifyTime.Enabled = false;
                }
                if (!eventAdd.EventIsLimit && !NotifyTime.Enabled)
                {
                    if ((eventAdd.EventFriendlyName.Contains("Forecast") && NWSLocation.Text != "") || !eventAdd.EventFriendlyName.Contains("Forecast"))
                    {
                        Save.Enabled = true;
                    }
                    else
                    {
                        Save.Enabled = false;
                    }
                }
            }
        }

        private void Remove_Click(object sender, EventArgs e)
        {
            using (VISReader SQLData = new VISReader(options.SQLConnectString))
            {
                NotifyEmail notify;

                if (SelectedEvents.Text.Contains("Current Weather") || SelectedEvents.Text.Contains("Summary") || SelectedEvents.Text.Contains("Forecast"))
                {
                    string time = SelectedEvents.Text.Split('-')[1];
                    int h = int.Parse((time).Split(':')[0]);
                    int m = int.Parse((time).Split(':')[1]);

                    if (SelectedEvents.Text.Contains("Forecast"))
                    {
                        notify = SQLData.NotifyEmail.Where(d => d.EmailID == options.SQLemailAddress.EmailID && d.Event.EventFriendlyName == SelectedEvents.Text.Split('-')[0] && d.Limit == options.loc && d.LastNotified.Hour == h && d.LastNotified.Minute == m).First();
                    }
                    else
                    {
                        notify = SQLData.NotifyEmail.Where(d => d.EmailID == options.SQLemailAddress.EmailID && d.Event.EventFriendlyName == SelectedEvents.Text.Split('-')[0] && d.LastNotified.Hour == h && d.LastNotified.Minute == m).First();
                    }
                }
                else
                {
                    notify = SQLData.NotifyEmail.Where(d => d.EmailID == options.SQLemailAddress.EmailID && d.Event.EventFriendlyName == SelectedEvents.Text).First();
                }

                SQLData.NotifyEmail.DeleteOnSubmit(notify);
                SQLData.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
            }
            NWSLocation.Visible = false;
            NWSLocation.Text = "";
            ChooseZone.Visible = false;
            Add.Enabled = false;
            Remove.Enabled = false;
            Enable.Enabled = false;
            Enable.Visible = false;
            Enable.Checked = false;
            Limit.Enabled = false;
            Limit.Visible = false;
            Limit.Text = "";
            NotifyTime.Enabled = false;
            NotifyTime.Visible = false;
            NotifyTime.Text = "";
            label7.Visible = false;
            LimitOrReport.Visible = false;
            Save.Enabled = false;

            GetSelectedEvents();
            GetEvents();
        }

        private void Save_Click(object sender, EventArgs e)
        {
            int emailid, eventid;
            bool limit = false;
            NotifyEmail notify;

            if (Add.Enabled)
            {
                notify = new NotifyEmail();

                using (VISReader SQLData = new VISReader(options.SQLConnectString))
                {
                    Events selectedEvent = SQLData.Events.Where(d => d.EventFriendlyName == EventList.Text).First();
                    eventid = selectedEvent.EventID;
                    limit = selectedEvent.EventIsLimit;
                }

                using (VISReader SQLData = new VISReader(options.SQLConnectString))
                {
                    emailid = SQLData.EmailAddresses.Where(d => d.EmailFriendlyName == Email.Text).First().EmailID;
                }
                notify.EventID = eventid;
                notify.EmailID = emailid;
                notify.LastNotifiedValue = 0;
                if (limit)
                {
                    notify.Limit = float.Parse(Limit.Text);
                }
                else if (EventList.Text.Contains("Forecast"))
                {
                    notify.Limit = options.loc;
                }
                else
                {
                    notify.Limit = 0;
                }
                notify.Enabled = Enable.Checked;

                if (NotifyTime.Enabled)
                {
                    int h = int.Parse(NotifyTime.Text.Split(':')[0]);
                    int m = int.Parse(NotifyTime.Text.Split(':')[1]);

                    notify.LastNotified = new DateTime(2014, 1, 1, h, m, 0);
                }
                else
                {
                    notify.LastNotified = DateTime.Now.AddDays(-1);
                }

                using (VISReader SQLData = new VISReader(options.SQLConnectString))
                {
                    SQLData.NotifyEmail.InsertOnSubmit(notify);
                    SQLData.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                }
            }
            else
            {
                using (VISReader SQLData = new VISReader(options.SQLConnectString))
                {
                    if (SelectedEvents.Text.Contains("Current Weather") || SelectedEvents.Text.Contains("Summary") || SelectedEvents.Text.Contains("Forecast"))
                    {
                        string time = SelectedEvents.Text.Split('-')[1];
                        int h = int.Parse((time).Split(':')[0]);
                        int m = int.Parse((time).Split(':')[1]);
                        string r = SelectedEvents.Text.Split('-')[0];

                        notify = SQLData.NotifyEmail.Where(d => d.EmailID == options.SQLemailAddress.EmailID && d.Event.EventFriendlyName == r && d.LastNotified.Hour == h && d.LastNotified.Minute == m).First();
                    }
                    else
                    {
                        notify = SQLData.NotifyEmail.Where(d => d.EmailID == options.SQLemailAddress.EmailID && d.Event.EventFriendlyName == SelectedEvents.Text).First();
                    }

                    if (notify.Event.EventIsLimit)
                    {
                        notify.Limit = float.Parse(Limit.Text);
                    }
                    if (notify.Event.EventFriendlyName.Contains("Forecast"))
                    {
                        notify.Limit = options.loc;
                    }
                    notify.Enabled = Enable.Checked;

                    if (NotifyTime.Enabled)
                    {
                        int h = int.Parse(NotifyTime.Text.Split(':')[0]);
                        int m = int.Parse(NotifyTime.Text.Split(':')[1]);

                        notify.LastNotified = new DateTime(2014, 1, 1, h, m, 0);
                    }
                    else
                    {
                        notify.LastNotified = DateTime.Now.AddDays(-1);
                    }

                    SQLData.SubmitChanges(System.Data.Linq.ConflictMode.ContinueOnConflict);
                }
            }

            if (Limit.Enabled)
            {
                Limit.Text = "";
                Limit.Enabled = false;
                Limit.Visible = false;
            }
            if (NotifyTime.Enabled)
            {
                NotifyTime.Text = "";
                NotifyTime.Enabled = false;
                NotifyTime.Visible = false;
            }
            NWSLocation.Visible = false;
            NWSLocation.Text = "";
            ChooseZone.Visible = false;
            options.loc = 0;
            Enable.Checked = false;
            Enable.Visible = false;
            LimitOrReport.Visible = false;
            label7.Visible = false;
            EventList.Text = "";

            GetSelectedEvents();
            GetEvents();

            Add.Enabled = false;
            Save.Enabled = false;
        }

        private void NotifyTime_KeyDown(object sender, KeyEventArgs e)
        {
            if (NotifyTime.Text.Length == 5)
            {
                NotifyTime.Text = "";
            }
        }

        private void ChooseZone_Click(object sender, EventArgs e)
        {
            using (NWSzoneSelect cfg = new NWSzoneSelect())
            {
                cfg.ShowDialog();
            }
            if (options.loc > 0)
            {
                using (VISReader SQLData = new VISReader(options.SQLConnectString))
                {
                    NWSzones selected = SQLData.NWSzones.Where(d => d.ZID == options.loc).First();
                    NWSLocation.Text = selected.ZoneState + "-" + selected.ZoneCounty;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLEventCfg));
            this.Email = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SelectedEvents = new System.Windows.Forms.ListBox();
            this.EventList = new System.Windows.Forms.ComboBox();
            this.LimitOrReport = new System.Windows.Forms.Label();
            this.Limit = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.Add = new System.Windows.Forms.Button();
            this.Remove = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.Enable = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.NotifyTime = new System.Windows.Forms.MaskedTextBox();
            this.Save = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.Description = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.ChooseZone = new System.Windows.Forms.Button();
            this.NWSLocation = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Email
            // 
            this.Email.FormattingEnabled = true;
            this.Email.Location = new System.Drawing.Point(57, 78);
            this.Email.MaxLength = 50;
            this.Email.Name = "Email";
            this.Email.Size = new System.Drawing.Size(374, 24);
            this.Email.TabIndex = 0;
            this.Email.SelectedIndexChanged += new System.EventHandler(this.Email_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 81);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Email";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(2, 143);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Events";
            // 
            // SelectedEvents
            // 
            this.SelectedEvents.FormattingEnabled = true;
            this.SelectedEvents.ItemHeight = 16;
            this.SelectedEvents.Location = new System.Drawing.Point(57, 143);
            this.SelectedEvents.Name = "SelectedEvents";
            this.SelectedEvents.Size = new System.Drawing.Size(585, 372);
            this.SelectedEvents.Sorted = true;
            this.SelectedEvents.TabIndex = 3;
            this.SelectedEvents.SelectedIndexChanged += new System.EventHandler(this.SelectedEvents_SelectedIndexChanged);
            // 
            // EventList
            // 
            this.EventList.FormattingEnabled = true;
            this.EventList.Location = new System.Drawing.Point(57, 108);
            this.EventList.Name = "EventList";
            this.EventList.Size = new System.Drawing.Size(585, 24);
            this.EventList.Sorted = true;
            this.EventList.TabIndex = 4;
            this.EventList.SelectedIndexChanged += new System.EventHandler(this.EventList_SelectedIndexChanged);
            // 
            // LimitOrReport
            // 
            this.LimitOrReport.Location = new System.Drawing.Point(648, 414);
            this.LimitOrReport.Name = "LimitOrReport";
            this.LimitOrReport.Size = new System.Drawing.Size(115, 19);
            this.LimitOrReport.TabIndex = 6;
            this.LimitOrReport.Text = "Limit";
            this.LimitOrReport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.LimitOrReport.Visible = false;
            // 
            // Limit
            // 
            this.Limit.Enabled = false;
            this.Limit.Location = new System.Drawing.Point(774, 412);
            this.Limit.Name = "Limit";
            this.Limit.Size = new System.Drawing.Size(104, 22);
            this.Limit.TabIndex = 8;
            this.Limit.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Limit.Visible = false;
            this.Limit.TextChanged += new System.EventHandler(this.Limit_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(645, 177);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(118, 16);
            this.label6.TabIndex = 10;
            this.label6.Text = "Event Description";
            // 
            // Add
            // 
            this.Add.Enabled = false;
            this.Add.Location = new System.Drawing.Point(648, 108);
            this.Add.Name = "Add";
            this.Add.Size = new System.Drawing.Size(230, 24);
            this.Add.TabIndex = 11;
            this.Add.Text = "Add Notification";
            this.Add.UseVisualStyleBackColor = true;
            this.Add.Click += new System.EventHandler(this.Add_Click);
            // 
            // Remove
            // 
            this.Remove.Enabled = false;
            this.Remove.Location = new System.Drawing.Point(648, 143);
            this.Remove.Name = "Remove";
            this.Remove.Size = new System.Drawing.Size(230, 24);
            this.Remove.TabIndex = 12;
            this.Remove.Text = "Remove Notification";
            this.Remove.UseVisualStyleBackColor = true;
            this.Remove.Click += new System.EventHandler(this.Remove_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(2, 112);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(49, 16);
            this.label5.TabIndex = 13;
            this.label5.Text = "Events";
            // 
            // Enable
            // 
            this.Enable.AutoSize = true;
            this.Enable.Enabled = false;
            this.Enable.Location = new System.Drawing.Point(648, 389);
            this.Enable.Name = "Enable";
            this.Enable.Size = new System.Drawing.Size(147, 20);
            this.Enable.TabIndex = 14;
            this.Enable.Text = "Enable Notification";
            this.Enable.UseVisualStyleBackColor = true;
            this.Enable.Visible = false;
            this.Enable.CheckedChanged += new System.EventHandler(this.Enable_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(692, 466);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(131, 16);
            this.label7.TabIndex = 16;
            this.label7.Text = "Send report at time";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label7.Visible = false;
            // 
            // NotifyTime
            // 
            this.NotifyTime.Enabled = false;
            this.NotifyTime.Location = new System.Drawing.Point(829, 463);
            this.NotifyTime.Mask = "00:00";
            this.NotifyTime.Name = "NotifyTime";
            this.NotifyTime.Size = new System.Drawing.Size(49, 22);
            this.NotifyTime.TabIndex = 17;
            this.NotifyTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NotifyTime.Visible = false;
            this.NotifyTime.TextChanged += new System.EventHandler(this.NotifyTime_TextChanged);
            this.NotifyTime.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NotifyTime_KeyDown);
            // 
            // Save
            // 
            this.Save.Enabled = false;
            this.Save.Location = new System.Drawing.Point(648, 486);
            this.Save.Name = "Save";
            this.Save.Size = new System.Drawing.Size(230, 29);
            this.Save.TabIndex = 18;
            this.Save.Text = "Save Changes";
            this.Save.UseVisualStyleBackColor = true;
            this.Save.Click += new System.EventHandler(this.Save_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 159);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 16);
            this.label3.TabIndex = 5;
            this.label3.Text = "Added";
            // 
            // Description
            // 
            this.Description.BackColor = System.Drawing.SystemColors.Control;
            this.Description.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Description.Location = new System.Drawing.Point(648, 197);
            this.Description.Multiline = true;
            this.Description.Name = "Description";
            this.Description.Size = new System.Drawing.Size(230, 188);
            this.Description.TabIndex = 15;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 14.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.DarkGreen;
            this.label4.Location = new System.Drawing.Point(661, 18);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(217, 23);
            this.label4.TabIndex = 19;
            this.label4.Text = "Enhanced Notification";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 7);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(634, 48);
            this.label8.TabIndex = 20;
            this.label8.Text = resources.GetString("label8.Text");
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Arial", 14.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.Color.DarkGreen;
            this.label9.Location = new System.Drawing.Point(698, 41);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(139, 23);
            this.label9.TabIndex = 21;
            this.label9.Text = "Configuration";
            // 
            // ChooseZone
            // 
            this.ChooseZone.Location = new System.Drawing.Point(648, 409);
            this.ChooseZone.Name = "ChooseZone";
            this.ChooseZone.Size = new System.Drawing.Size(230, 29);
            this.ChooseZone.TabIndex = 22;
            this.ChooseZone.Text = "Choose Location";
            this.ChooseZone.UseVisualStyleBackColor = true;
            this.ChooseZone.Visible = false;
            this.ChooseZone.Click += new System.EventHandler(this.ChooseZone_Click);
            // 
            // NWSLocation
            // 
            this.NWSLocation.Font = new System.Drawing.Font("Arial Narrow", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NWSLocation.ForeColor = System.Drawing.Color.MidnightBlue;
            this.NWSLocation.Location = new System.Drawing.Point(648, 443);
            this.NWSLocation.Name = "NWSLocation";
            this.NWSLocation.Size = new System.Drawing.Size(230, 15);
            this.NWSLocation.TabIndex = 23;
            this.NWSLocation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SQLEventCfg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(907, 541);
            this.Controls.Add(this.NWSLocation);
            this.Controls.Add(this.ChooseZone);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.Save);
            this.Controls.Add(this.NotifyTime);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.Description);
            this.Controls.Add(this.Enable);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.Remove);
            this.Controls.Add(this.Add);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.Limit);
            this.Controls.Add(this.LimitOrReport);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.EventList);
            this.Controls.Add(this.SelectedEvents);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Email);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(913, 566);
            this.Name = "SQLEventCfg";
            this.Text = "Enhanced Notification Event Email Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SQLEventCfg_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox Email;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox SelectedEvents;
        private System.Windows.Forms.ComboBox EventList;
        private System.Windows.Forms.Label LimitOrReport;
        private System.Windows.Forms.TextBox Limit;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button Add;
        private System.Windows.Forms.Button Remove;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox Enable;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.MaskedTextBox NotifyTime;
        private System.Windows.Forms.Button Save;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox Description;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label8;
        private Label label9;
        private Button ChooseZone;
        private Label NWSLocation;
        #endregion
    }
}
