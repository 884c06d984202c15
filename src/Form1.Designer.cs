using System;
using System.Windows.Forms;
using System.Drawing;

namespace GenericHid
{
    partial class Form1
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::GenericHid.Form1));
            this.label1 = new System.Windows.Forms.Label();
            this.chkemailEnabled = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.RunHTTPServer = new System.Windows.Forms.CheckBox();
            this.LogHTTPRequests = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.wuUpdate = new System.Windows.Forms.CheckBox();
            this.emailTest = new System.Windows.Forms.Button();
            this.pwsUpdate = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.HTTPport = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.chkNotifyWeather = new System.Windows.Forms.CheckBox();
            this.WeatherEvents = new System.Windows.Forms.Button();
            this.eventsConfigured = new System.Windows.Forms.Label();
            this.chkDebug = new System.Windows.Forms.CheckBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.chkCalcIndoor = new System.Windows.Forms.CheckBox();
            this.label23 = new System.Windows.Forms.Label();
            this.chkDailyRain = new System.Windows.Forms.CheckBox();
            this.label24 = new System.Windows.Forms.Label();
            this.labelVISID = new System.Windows.Forms.Label();
            this.labelVISPW = new System.Windows.Forms.Label();
            this.VISPW = new System.Windows.Forms.TextBox();
            this.VISID = new System.Windows.Forms.TextBox();
            this.VISIDvalid = new System.Windows.Forms.Label();
            this.VISForum = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.unitsImperial = new System.Windows.Forms.RadioButton();
            this.unitsMetric = new System.Windows.Forms.RadioButton();
            this.label25 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.MWtitle = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.MaxRecs = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.DebugLogRequired = new System.Windows.Forms.Label();
            this.SupportZIP = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.DoCSVOptions = new System.Windows.Forms.Button();
            this.DoConfigWU = new System.Windows.Forms.Button();
            this.DoConfigPWS = new System.Windows.Forms.Button();
            this.wbUpdate = new System.Windows.Forms.CheckBox();
            this.DoConfigWB = new System.Windows.Forms.Button();
            this.DoLicenseOptions = new System.Windows.Forms.Button();
            this.DoConfigAcuLink = new System.Windows.Forms.Button();
            this.mbwUpdate = new System.Windows.Forms.CheckBox();
            this.Clock = new System.Windows.Forms.CheckBox();
            this.LOS = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.NWSSelectCounty = new System.Windows.Forms.Button();
            this.NWScode = new System.Windows.Forms.Label();
            this.CountyName = new System.Windows.Forms.Label();
            this.SlowMarquee = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Help = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.LogLevel = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.MaxRecs)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 132);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Mail Notification";
            // 
            // chkemailEnabled
            // 
            this.chkemailEnabled.AutoSize = true;
            this.chkemailEnabled.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkemailEnabled.Location = new System.Drawing.Point(10, 217);
            this.chkemailEnabled.Name = "chkemailEnabled";
            this.chkemailEnabled.Size = new System.Drawing.Size(145, 20);
            this.chkemailEnabled.TabIndex = 12;
            this.chkemailEnabled.Text = "Updates / Licenses";
            this.toolTip1.SetToolTip(this.chkemailEnabled, "Notify when updates versions are available");
            this.chkemailEnabled.UseVisualStyleBackColor = true;
            this.chkemailEnabled.CheckedChanged += new System.EventHandler(this.chkemailEnabled_CheckedChanged);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(333, 548);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(204, 32);
            this.button1.TabIndex = 33;
            this.button1.Text = "Save";
            this.toolTip1.SetToolTip(this.button1, "Save All Settings");
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // RunHTTPServer
            // 
            this.RunHTTPServer.AutoSize = true;
            this.RunHTTPServer.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RunHTTPServer.Location = new System.Drawing.Point(10, 455);
            this.RunHTTPServer.Name = "RunHTTPServer";
            this.RunHTTPServer.Size = new System.Drawing.Size(207, 20);
            this.RunHTTPServer.TabIndex = 20;
            this.RunHTTPServer.Text = "Run MiniWeb Server on port";
            this.toolTip1.SetToolTip(this.RunHTTPServer, "Run the MiniWeb server");
            this.RunHTTPServer.UseVisualStyleBackColor = true;
            this.RunHTTPServer.CheckedChanged += new System.EventHandler(this.RunHTTPServer_CheckedChanged);
            // 
            // LogHTTPRequests
            // 
            this.LogHTTPRequests.AutoSize = true;
            this.LogHTTPRequests.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LogHTTPRequests.Location = new System.Drawing.Point(10, 481);
            this.LogHTTPRequests.Name = "LogHTTPRequests";
            this.LogHTTPRequests.Size = new System.Drawing.Size(172, 20);
            this.LogHTTPRequests.TabIndex = 22;
            this.LogHTTPRequests.Text = "Log MiniWeb Requests";
            this.toolTip1.SetToolTip(this.LogHTTPRequests, "Log MiniWeb server activity");
            this.LogHTTPRequests.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(330, 404);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(87, 16);
            this.label7.TabIndex = 20;
            this.label7.Text = "CSV Options";
            // 
            // wuUpdate
            // 
            this.wuUpdate.AutoSize = true;
            this.wuUpdate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wuUpdate.Location = new System.Drawing.Point(10, 392);
            this.wuUpdate.Name = "wuUpdate";
            this.wuUpdate.Size = new System.Drawing.Size(216, 20);
            this.wuUpdate.TabIndex = 18;
            this.wuUpdate.Text = "Enable Weather Underground";
            this.toolTip1.SetToolTip(this.wuUpdate, "Enable reporting to Weather Underground");
            this.wuUpdate.UseVisualStyleBackColor = true;
            this.wuUpdate.CheckedChanged += new System.EventHandler(this.wuUpdate_CheckedChanged);
            // 
            // emailTest
            // 
            this.emailTest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.emailTest.Location = new System.Drawing.Point(180, 131);
            this.emailTest.Name = "emailTest";
            this.emailTest.Size = new System.Drawing.Size(135, 29);
            this.emailTest.TabIndex = 9;
            this.emailTest.Text = "Settings";
            this.toolTip1.SetToolTip(this.emailTest, "Click to set up email notification");
            this.emailTest.UseVisualStyleBackColor = true;
            this.emailTest.Click += new System.EventHandler(this.emailTest_Click);
            // 
            // pwsUpdate
            // 
            this.pwsUpdate.AutoSize = true;
            this.pwsUpdate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pwsUpdate.Location = new System.Drawing.Point(10, 339);
            this.pwsUpdate.Name = "pwsUpdate";
            this.pwsUpdate.Size = new System.Drawing.Size(164, 20);
            this.pwsUpdate.TabIndex = 16;
            this.pwsUpdate.Text = "Enable PWS Weather";
            this.toolTip1.SetToolTip(this.pwsUpdate, "Enable reporting to PWS Weather");
            this.pwsUpdate.UseVisualStyleBackColor = true;
            this.pwsUpdate.CheckedChanged += new System.EventHandler(this.pwsUpdate_CheckedChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(6, 284);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(200, 24);
            this.label14.TabIndex = 32;
            this.label14.Text = "Weather Reporting";
            // 
            // HTTPport
            // 
            this.HTTPport.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HTTPport.Location = new System.Drawing.Point(223, 453);
            this.HTTPport.Name = "HTTPport";
            this.HTTPport.Size = new System.Drawing.Size(46, 22);
            this.HTTPport.TabIndex = 21;
            this.HTTPport.Text = "8080";
            this.HTTPport.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.HTTPport, "Listener Port for the MiniWeb");
            // 
            // chkNotifyWeather
            // 
            this.chkNotifyWeather.AutoSize = true;
            this.chkNotifyWeather.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkNotifyWeather.Location = new System.Drawing.Point(10, 197);
            this.chkNotifyWeather.Name = "chkNotifyWeather";
            this.chkNotifyWeather.Size = new System.Drawing.Size(196, 20);
            this.chkNotifyWeather.TabIndex = 10;
            this.chkNotifyWeather.Text = "Weather Events and Limits";
            this.toolTip1.SetToolTip(this.chkNotifyWeather, "Notify on specific weather events");
            this.chkNotifyWeather.UseVisualStyleBackColor = true;
            this.chkNotifyWeather.CheckedChanged += new System.EventHandler(this.chkNotifyWeather_CheckedChanged);
            // 
            // chkDebug
            // 
            this.chkDebug.AutoSize = true;
            this.chkDebug.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDebug.Location = new System.Drawing.Point(334, 456);
            this.chkDebug.Name = "chkDebug";
            this.chkDebug.Size = new System.Drawing.Size(96, 20);
            this.chkDebug.TabIndex = 30;
            this.chkDebug.Text = "Debug Log";
            this.toolTip1.SetToolTip(this.chkDebug, "Write debug log to acu35log.txt (used for support)");
            this.chkDebug.UseVisualStyleBackColor = true;
            this.chkDebug.CheckedChanged += new System.EventHandler(this.chkDebug_CheckedChanged);
            // 
            // WeatherEvents
            // 
            this.WeatherEvents.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WeatherEvents.Location = new System.Drawing.Point(233, 194);
            this.WeatherEvents.Name = "WeatherEvents";
            this.WeatherEvents.Size = new System.Drawing.Size(82, 25);
            this.WeatherEvents.TabIndex = 11;
            this.WeatherEvents.Text = "Settings";
            this.toolTip1.SetToolTip(this.WeatherEvents, "Configure Weather Notifications");
            this.WeatherEvents.UseVisualStyleBackColor = true;
            this.WeatherEvents.Click += new System.EventHandler(this.WeatherEvents_Click);
            // 
            // eventsConfigured
            // 
            this.eventsConfigured.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.eventsConfigured.ForeColor = System.Drawing.Color.DarkRed;
            this.eventsConfigured.Location = new System.Drawing.Point(156, 170);
            this.eventsConfigured.Name = "eventsConfigured";
            this.eventsConfigured.Size = new System.Drawing.Size(157, 22);
            this.eventsConfigured.TabIndex = 39;
            this.eventsConfigured.Text = "No events selected";
            this.eventsConfigured.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(6, 170);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(144, 24);
            this.label18.TabIndex = 36;
            this.label18.Text = "Notify Events";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label17.Location = new System.Drawing.Point(329, 377);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(160, 24);
            this.label17.TabIndex = 35;
            this.label17.Text = "12-Minute Data";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.Location = new System.Drawing.Point(6, 428);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(196, 24);
            this.label16.TabIndex = 34;
            this.label16.Text = "MiniWeb/Elements";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label19.Location = new System.Drawing.Point(330, 428);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(129, 24);
            this.label19.TabIndex = 41;
            this.label19.Text = "Diagnostics";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label22.Location = new System.Drawing.Point(330, 225);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(208, 24);
            this.label22.TabIndex = 45;
            this.label22.Text = "Indoor Temperature";
            // 
            // chkCalcIndoor
            // 
            this.chkCalcIndoor.AutoSize = true;
            this.chkCalcIndoor.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkCalcIndoor.Location = new System.Drawing.Point(335, 252);
            this.chkCalcIndoor.Name = "chkCalcIndoor";
            this.chkCalcIndoor.Size = new System.Drawing.Size(163, 20);
            this.chkCalcIndoor.TabIndex = 26;
            this.chkCalcIndoor.Text = "Use Alternate Method";
            this.toolTip1.SetToolTip(this.chkCalcIndoor, "Use alternate method to \r\ncalculate indoor temperature");
            this.chkCalcIndoor.UseVisualStyleBackColor = true;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label23.Location = new System.Drawing.Point(329, 279);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(151, 24);
            this.label23.TabIndex = 46;
            this.label23.Text = "Charts/Report";
            // 
            // chkDailyRain
            // 
            this.chkDailyRain.AutoSize = true;
            this.chkDailyRain.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDailyRain.Location = new System.Drawing.Point(333, 348);
            this.chkDailyRain.Name = "chkDailyRain";
            this.chkDailyRain.Size = new System.Drawing.Size(179, 20);
            this.chkDailyRain.TabIndex = 28;
            this.chkDailyRain.Text = "Use Daily Rain, not total";
            this.toolTip1.SetToolTip(this.chkDailyRain, "Check to reset rain total at midnight in chart");
            this.chkDailyRain.UseVisualStyleBackColor = true;
            this.chkDailyRain.CheckedChanged += new System.EventHandler(this.chkDailyRain_CheckedChanged);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label24.Location = new System.Drawing.Point(6, 9);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(114, 24);
            this.label24.TabIndex = 47;
            this.label24.Text = "Nimbus Forum";
            // 
            // labelVISID
            // 
            this.labelVISID.AutoSize = true;
            this.labelVISID.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVISID.Location = new System.Drawing.Point(18, 39);
            this.labelVISID.Name = "labelVISID";
            this.labelVISID.Size = new System.Drawing.Size(53, 16);
            this.labelVISID.TabIndex = 29;
            this.labelVISID.Text = "User ID";
            // 
            // labelVISPW
            // 
            this.labelVISPW.AutoSize = true;
            this.labelVISPW.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVISPW.Location = new System.Drawing.Point(2, 65);
            this.labelVISPW.Name = "labelVISPW";
            this.labelVISPW.Size = new System.Drawing.Size(69, 16);
            this.labelVISPW.TabIndex = 30;
            this.labelVISPW.Text = "Password";
            // 
            // VISPW
            // 
            this.VISPW.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VISPW.Location = new System.Drawing.Point(77, 62);
            this.VISPW.MaxLength = 32;
            this.VISPW.Name = "VISPW";
            this.VISPW.PasswordChar = '*';
            this.VISPW.Size = new System.Drawing.Size(238, 22);
            this.VISPW.TabIndex = 14;
            this.toolTip1.SetToolTip(this.VISPW, "Nimbus Forum Password");
            this.VISPW.TextChanged += new System.EventHandler(this.VISPW_TextChanged);
            // 
            // VISID
            // 
            this.VISID.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VISID.Location = new System.Drawing.Point(77, 36);
            this.VISID.MaxLength = 32;
            this.VISID.Name = "VISID";
            this.VISID.Size = new System.Drawing.Size(238, 22);
            this.VISID.TabIndex = 13;
            this.toolTip1.SetToolTip(this.VISID, "Nimbus Forum ID");
            this.VISID.TextChanged += new System.EventHandler(this.VISID_TextChanged);
            // 
            // VISIDvalid
            // 
            this.VISIDvalid.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VISIDvalid.Location = new System.Drawing.Point(91, 94);
            this.VISIDvalid.Name = "VISIDvalid";
            this.VISIDvalid.Size = new System.Drawing.Size(224, 23);
            this.VISIDvalid.TabIndex = 49;
            this.VISIDvalid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // VISForum
            // 
            this.VISForum.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.VISForum.Location = new System.Drawing.Point(10, 92);
            this.VISForum.Name = "VISForum";
            this.VISForum.Size = new System.Drawing.Size(75, 26);
            this.VISForum.TabIndex = 15;
            this.VISForum.Text = "Check ID";
            this.toolTip1.SetToolTip(this.VISForum, "Check Nimbus Forum ID");
            this.VISForum.UseVisualStyleBackColor = true;
            this.VISForum.Click += new System.EventHandler(this.VISForum_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.unitsImperial);
            this.groupBox1.Controls.Add(this.unitsMetric);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(334, 74);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(204, 77);
            this.groupBox1.TabIndex = 51;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Units";
            // 
            // unitsImperial
            // 
            this.unitsImperial.AutoSize = true;
            this.unitsImperial.Location = new System.Drawing.Point(6, 21);
            this.unitsImperial.Name = "unitsImperial";
            this.unitsImperial.Size = new System.Drawing.Size(172, 20);
            this.unitsImperial.TabIndex = 24;
            this.unitsImperial.TabStop = true;
            this.unitsImperial.Text = "Imperial (F, MPH, inHg)";
            this.toolTip1.SetToolTip(this.unitsImperial, "Use Fahrenheit/Inches/Miles");
            this.unitsImperial.UseVisualStyleBackColor = true;
            this.unitsImperial.CheckedChanged += new System.EventHandler(this.unitsImperial_CheckedChanged);
            // 
            // unitsMetric
            // 
            this.unitsMetric.AutoSize = true;
            this.unitsMetric.Location = new System.Drawing.Point(6, 47);
            this.unitsMetric.Name = "unitsMetric";
            this.unitsMetric.Size = new System.Drawing.Size(178, 20);
            this.unitsMetric.TabIndex = 25;
            this.unitsMetric.TabStop = true;
            this.unitsMetric.Text = "Metric (C, KPH, hPa/mb)";
            this.toolTip1.SetToolTip(this.unitsMetric, "Use Celcius/Hectopascals(millibars)/Kilometers");
            this.unitsMetric.UseVisualStyleBackColor = true;
            this.unitsMetric.CheckedChanged += new System.EventHandler(this.unitsMetric_CheckedChanged);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label25.Location = new System.Drawing.Point(330, 9);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(179, 24);
            this.label25.TabIndex = 53;
            this.label25.Text = "Units of Measure";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label26.Location = new System.Drawing.Point(333, 36);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(205, 16);
            this.label26.TabIndex = 54;
            this.label26.Text = "for Charts, Reports, Notification";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label27.Location = new System.Drawing.Point(7, 510);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(131, 16);
            this.label27.TabIndex = 56;
            this.label27.Text = "Weather Page Title";
            // 
            // MWtitle
            // 
            this.MWtitle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MWtitle.Location = new System.Drawing.Point(144, 507);
            this.MWtitle.MaxLength = 32;
            this.MWtitle.Name = "MWtitle";
            this.MWtitle.Size = new System.Drawing.Size(171, 22);
            this.MWtitle.TabIndex = 23;
            this.MWtitle.Text = "Nimbus Weather";
            this.toolTip1.SetToolTip(this.MWtitle, "Page Title for Weather Page");
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.Location = new System.Drawing.Point(330, 306);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(41, 16);
            this.label28.TabIndex = 57;
            this.label28.Text = "Keep";
            // 
            // MaxRecs
            // 
            this.MaxRecs.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaxRecs.Location = new System.Drawing.Point(377, 303);
            this.MaxRecs.Maximum = new decimal(new int[] {
            72,
            0,
            0,
            0});
            this.MaxRecs.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.MaxRecs.Name = "MaxRecs";
            this.MaxRecs.Size = new System.Drawing.Size(40, 22);
            this.MaxRecs.TabIndex = 27;
            this.MaxRecs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.MaxRecs, "Maximum time period for charts and report");
            this.MaxRecs.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label29.ForeColor = System.Drawing.Color.Blue;
            this.label29.Location = new System.Drawing.Point(377, 328);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(106, 16);
            this.label29.TabIndex = 59;
            this.label29.Text = "Set from 3 to 72";
            // 
            // DebugLogRequired
            // 
            this.DebugLogRequired.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DebugLogRequired.ForeColor = System.Drawing.Color.DarkRed;
            this.DebugLogRequired.Location = new System.Drawing.Point(334, 483);
            this.DebugLogRequired.Name = "DebugLogRequired";
            this.DebugLogRequired.Size = new System.Drawing.Size(204, 20);
            this.DebugLogRequired.TabIndex = 62;
            this.DebugLogRequired.Text = "Generate Debug Log First";
            this.DebugLogRequired.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.DebugLogRequired.Visible = false;
            // 
            // SupportZIP
            // 
            this.SupportZIP.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SupportZIP.Location = new System.Drawing.Point(436, 453);
            this.SupportZIP.Name = "SupportZIP";
            this.SupportZIP.Size = new System.Drawing.Size(102, 26);
            this.SupportZIP.TabIndex = 31;
            this.SupportZIP.Text = "Support ZIP";
            this.toolTip1.SetToolTip(this.SupportZIP, "Generate Support Package");
            this.SupportZIP.UseVisualStyleBackColor = true;
            this.SupportZIP.Click += new System.EventHandler(this.SupportZIP_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(333, 53);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(92, 16);
            this.label8.TabIndex = 67;
            this.label8.Text = "and MiniWeb";
            // 
            // DoCSVOptions
            // 
            this.DoCSVOptions.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DoCSVOptions.Location = new System.Drawing.Point(455, 400);
            this.DoCSVOptions.Name = "DoCSVOptions";
            this.DoCSVOptions.Size = new System.Drawing.Size(82, 25);
            this.DoCSVOptions.TabIndex = 29;
            this.DoCSVOptions.Text = "Settings";
            this.toolTip1.SetToolTip(this.DoCSVOptions, "Configure CSV data options");
            this.DoCSVOptions.UseVisualStyleBackColor = true;
            this.DoCSVOptions.Click += new System.EventHandler(this.DoCSVOptions_Click);
            // 
            // DoConfigWU
            // 
            this.DoConfigWU.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DoConfigWU.Location = new System.Drawing.Point(231, 389);
            this.DoConfigWU.Name = "DoConfigWU";
            this.DoConfigWU.Size = new System.Drawing.Size(82, 25);
            this.DoConfigWU.TabIndex = 19;
            this.DoConfigWU.Text = "Settings";
            this.toolTip1.SetToolTip(this.DoConfigWU, "Weather Underground Settings");
            this.DoConfigWU.UseVisualStyleBackColor = true;
            this.DoConfigWU.Click += new System.EventHandler(this.DoConfigWU_Click);
            // 
            // DoConfigPWS
            // 
            this.DoConfigPWS.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DoConfigPWS.Location = new System.Drawing.Point(231, 336);
            this.DoConfigPWS.Name = "DoConfigPWS";
            this.DoConfigPWS.Size = new System.Drawing.Size(82, 25);
            this.DoConfigPWS.TabIndex = 17;
            this.DoConfigPWS.Text = "Settings";
            this.toolTip1.SetToolTip(this.DoConfigPWS, "PWS Weather Settings");
            this.DoConfigPWS.UseVisualStyleBackColor = true;
            this.DoConfigPWS.Click += new System.EventHandler(this.DoConfigPWS_Click);
            // 
            // wbUpdate
            // 
            this.wbUpdate.AutoSize = true;
            this.wbUpdate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wbUpdate.Location = new System.Drawing.Point(10, 365);
            this.wbUpdate.Name = "wbUpdate";
            this.wbUpdate.Size = new System.Drawing.Size(154, 20);
            this.wbUpdate.TabIndex = 68;
            this.wbUpdate.Text = "Enable WeatherBug";
            this.toolTip1.SetToolTip(this.wbUpdate, "Enable reporting to WeatherBug");
            this.wbUpdate.UseVisualStyleBackColor = true;
            this.wbUpdate.CheckedChanged += new System.EventHandler(this.wbUpdate_CheckedChanged);
            // 
            // DoConfigWB
            // 
            this.DoConfigWB.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DoConfigWB.Location = new System.Drawing.Point(231, 362);
            this.DoConfigWB.Name = "DoConfigWB";
            this.DoConfigWB.Size = new System.Drawing.Size(82, 25);
            this.DoConfigWB.TabIndex = 69;
            this.DoConfigWB.Text = "Settings";
            this.toolTip1.SetToolTip(this.DoConfigWB, "WeatherBug Settings");
            this.DoConfigWB.UseVisualStyleBackColor = true;
            this.DoConfigWB.Click += new System.EventHandler(this.DoConfigWB_Click);
            // 
            // DoLicenseOptions
            // 
            this.DoLicenseOptions.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DoLicenseOptions.Location = new System.Drawing.Point(333, 510);
            this.DoLicenseOptions.Name = "DoLicenseOptions";
            this.DoLicenseOptions.Size = new System.Drawing.Size(204, 32);
            this.DoLicenseOptions.TabIndex = 32;
            this.DoLicenseOptions.Text = "Licenses";
            this.toolTip1.SetToolTip(this.DoLicenseOptions, "Configure License Options");
            this.DoLicenseOptions.UseVisualStyleBackColor = true;
            this.DoLicenseOptions.Click += new System.EventHandler(this.DoLicenseOptions_Click);
            // 
            // DoConfigAcuLink
            // 
            this.DoConfigAcuLink.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DoConfigAcuLink.Location = new System.Drawing.Point(231, 310);
            this.DoConfigAcuLink.Name = "DoConfigAcuLink";
            this.DoConfigAcuLink.Size = new System.Drawing.Size(82, 25);
            this.DoConfigAcuLink.TabIndex = 71;
            this.DoConfigAcuLink.Text = "Settings";
            this.toolTip1.SetToolTip(this.DoConfigAcuLink, "My Backyard Weather Settings");
            this.DoConfigAcuLink.UseVisualStyleBackColor = true;
            this.DoConfigAcuLink.Click += new System.EventHandler(this.DoConfigAcuLink_Click);
            // 
            // mbwUpdate
            // 
            this.mbwUpdate.AutoSize = true;
            this.mbwUpdate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mbwUpdate.Location = new System.Drawing.Point(10, 313);
            this.mbwUpdate.Name = "mbwUpdate";
            this.mbwUpdate.Size = new System.Drawing.Size(214, 20);
            this.mbwUpdate.TabIndex = 70;
            this.mbwUpdate.Text = "Enable My Backyard Weather";
            this.toolTip1.SetToolTip(this.mbwUpdate, "Enable reporting to My Backyard Weather");
            this.mbwUpdate.UseVisualStyleBackColor = true;
            this.mbwUpdate.CheckedChanged += new System.EventHandler(this.mbwUpdate_CheckedChanged);
            // 
            // Clock
            // 
            this.Clock.AutoSize = true;
            this.Clock.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Clock.Location = new System.Drawing.Point(104, 237);
            this.Clock.Name = "Clock";
            this.Clock.Size = new System.Drawing.Size(117, 20);
            this.Clock.TabIndex = 72;
            this.Clock.Text = "Console Clock";
            this.toolTip1.SetToolTip(this.Clock, "Notify on Console Clock Sync and enable sync");
            this.Clock.UseVisualStyleBackColor = true;
            // 
            // LOS
            // 
            this.LOS.AutoSize = true;
            this.LOS.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LOS.Location = new System.Drawing.Point(10, 237);
            this.LOS.Name = "LOS";
            this.LOS.Size = new System.Drawing.Size(86, 20);
            this.LOS.TabIndex = 73;
            this.LOS.Text = "LOS/AOS";
            this.toolTip1.SetToolTip(this.LOS, "Notify on LOS/AOS");
            this.LOS.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(423, 306);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(79, 16);
            this.label9.TabIndex = 74;
            this.label9.Text = "Hours\' data";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.ForeColor = System.Drawing.Color.Blue;
            this.label11.Location = new System.Drawing.Point(141, 16);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(131, 15);
            this.label11.TabIndex = 75;
            this.label11.Text = "Use login ID, not email";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(7, 260);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(131, 16);
            this.label2.TabIndex = 77;
            this.label2.Text = "NWS/EC Alert Code";
            // 
            // NWSSelectCounty
            // 
            this.NWSSelectCounty.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NWSSelectCounty.Location = new System.Drawing.Point(232, 256);
            this.NWSSelectCounty.Name = "NWSSelectCounty";
            this.NWSSelectCounty.Size = new System.Drawing.Size(82, 25);
            this.NWSSelectCounty.TabIndex = 78;
            this.NWSSelectCounty.Text = "Select";
            this.toolTip1.SetToolTip(this.NWSSelectCounty, "Configure NWS County Alert Code for Marquee");
            this.NWSSelectCounty.UseVisualStyleBackColor = true;
            this.NWSSelectCounty.Visible = false;
            this.NWSSelectCounty.Click += new System.EventHandler(this.NWSSelectCounty_Click);
            // 
            // NWScode
            // 
            this.NWScode.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NWScode.ForeColor = System.Drawing.Color.Blue;
            this.NWScode.Location = new System.Drawing.Point(142, 260);
            this.NWScode.Name = "NWScode";
            this.NWScode.Size = new System.Drawing.Size(80, 16);
            this.NWScode.TabIndex = 79;
            this.NWScode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.NWScode, "NWS County Alert Code for Marquee");
            // 
            // CountyName
            // 
            this.CountyName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CountyName.Location = new System.Drawing.Point(10, 284);
            this.CountyName.Name = "CountyName";
            this.CountyName.Size = new System.Drawing.Size(304, 30);
            this.CountyName.TabIndex = 80;
            // 
            // SlowMarquee
            // 
            this.SlowMarquee.AutoSize = true;
            this.SlowMarquee.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SlowMarquee.Location = new System.Drawing.Point(335, 195);
            this.SlowMarquee.Name = "SlowMarquee";
            this.SlowMarquee.Size = new System.Drawing.Size(191, 20);
            this.SlowMarquee.TabIndex = 81;
            this.SlowMarquee.Text = "Slow Marquee Transitions";
            this.toolTip1.SetToolTip(this.SlowMarquee, "Use 10-second transition instead of 5-second transition");
            this.SlowMarquee.UseVisualStyleBackColor = true;
            this.SlowMarquee.CheckedChanged += new System.EventHandler(this.SlowMarquee_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(330, 168);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(156, 24);
            this.label3.TabIndex = 82;
            this.label3.Text = "Display Option";
            // 
            // Help
            // 
            this.Help.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Help.Location = new System.Drawing.Point(521, 4);
            this.Help.Name = "Help";
            this.Help.Size = new System.Drawing.Size(24, 23);
            this.Help.TabIndex = 153;
            this.Help.Text = "?";
            this.toolTip1.SetToolTip(this.Help, "Documentation");
            this.Help.UseVisualStyleBackColor = true;
            this.Help.Click += new System.EventHandler(this.Help_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(6, 551);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(206, 24);
            this.label4.TabIndex = 154;
            this.label4.Text = "Message Log Level";
            // 
            // LogLevel
            // 
            this.LogLevel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LogLevel.FormattingEnabled = true;
            this.LogLevel.Items.AddRange(new object[] {
            "Terse",
            "Normal",
            "Verbose"});
            this.LogLevel.Location = new System.Drawing.Point(217, 551);
            this.LogLevel.Name = "LogLevel";
            this.LogLevel.Size = new System.Drawing.Size(96, 24);
            this.LogLevel.TabIndex = 155;
            this.LogLevel.SelectedIndexChanged += new System.EventHandler(this.LogLevel_SelectedIndexChanged);
            // 
            // Form1
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(556, 625);
            this.ControlBox = false;
            this.Controls.Add(this.LogLevel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.Help);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.SlowMarquee);
            this.Controls.Add(this.CountyName);
            this.Controls.Add(this.NWScode);
            this.Controls.Add(this.NWSSelectCounty);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.LOS);
            this.Controls.Add(this.Clock);
            this.Controls.Add(this.DoConfigAcuLink);
            this.Controls.Add(this.mbwUpdate);
            this.Controls.Add(this.DoLicenseOptions);
            this.Controls.Add(this.DoConfigWB);
            this.Controls.Add(this.wbUpdate);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.DoCSVOptions);
            this.Controls.Add(this.DebugLogRequired);
            this.Controls.Add(this.DoConfigPWS);
            this.Controls.Add(this.DoConfigWU);
            this.Controls.Add(this.wuUpdate);
            this.Controls.Add(this.SupportZIP);
            this.Controls.Add(this.pwsUpdate);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.MaxRecs);
            this.Controls.Add(this.label28);
            this.Controls.Add(this.MWtitle);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.label26);
            this.Controls.Add(this.label25);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.VISForum);
            this.Controls.Add(this.VISIDvalid);
            this.Controls.Add(this.VISPW);
            this.Controls.Add(this.labelVISID);
            this.Controls.Add(this.VISID);
            this.Controls.Add(this.labelVISPW);
            this.Controls.Add(this.label24);
            this.Controls.Add(this.chkDailyRain);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.label22);
            this.Controls.Add(this.chkCalcIndoor);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.chkDebug);
            this.Controls.Add(this.eventsConfigured);
            this.Controls.Add(this.WeatherEvents);
            this.Controls.Add(this.chkNotifyWeather);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.HTTPport);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.emailTest);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.LogHTTPRequests);
            this.Controls.Add(this.RunHTTPServer);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.chkemailEnabled);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(562, 631);
            this.Name = "Form1";
            this.ShowInTaskbar = false;
            this.Text = "Options";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Form1_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.MaxRecs)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }        
        #endregion
    }
}
