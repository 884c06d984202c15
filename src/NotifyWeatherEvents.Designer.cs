namespace GenericHid
{
    partial class NotifyWeatherEvents
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotifyWeatherEvents));
            this.tabEvents = new System.Windows.Forms.TabControl();
            this.tabTemperature = new System.Windows.Forms.TabPage();
            this.label38 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label36 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.chkDC = new System.Windows.Forms.CheckBox();
            this.dpChange = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.chkAC = new System.Windows.Forms.CheckBox();
            this.apparentChange = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.chkTC = new System.Windows.Forms.CheckBox();
            this.tempChange = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.chkDGT = new System.Windows.Forms.CheckBox();
            this.chkDLT = new System.Windows.Forms.CheckBox();
            this.dpGT = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.dpLT = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.chkAGT = new System.Windows.Forms.CheckBox();
            this.chkALT = new System.Windows.Forms.CheckBox();
            this.apparentGT = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.apparentLT = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.chkTGT = new System.Windows.Forms.CheckBox();
            this.chkTLT = new System.Windows.Forms.CheckBox();
            this.tempGT = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.tempLT = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.tabHumidity = new System.Windows.Forms.TabPage();
            this.label39 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.chkHC = new System.Windows.Forms.CheckBox();
            this.humChange = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.chkHGT = new System.Windows.Forms.CheckBox();
            this.chkHLT = new System.Windows.Forms.CheckBox();
            this.humGT = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.humLT = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.tabWind = new System.Windows.Forms.TabPage();
            this.label41 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.chkWindAvgGT = new System.Windows.Forms.CheckBox();
            this.chkWindGustGT = new System.Windows.Forms.CheckBox();
            this.windAvgGTV = new System.Windows.Forms.NumericUpDown();
            this.label33 = new System.Windows.Forms.Label();
            this.windGustGTV = new System.Windows.Forms.NumericUpDown();
            this.label34 = new System.Windows.Forms.Label();
            this.tabPressure = new System.Windows.Forms.TabPage();
            this.label40 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.chkPC = new System.Windows.Forms.CheckBox();
            this.pressureChange = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.chkPGT = new System.Windows.Forms.CheckBox();
            this.chkPLT = new System.Windows.Forms.CheckBox();
            this.pressureGT = new System.Windows.Forms.NumericUpDown();
            this.label29 = new System.Windows.Forms.Label();
            this.pressureLT = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.tabRain = new System.Windows.Forms.TabPage();
            this.label48 = new System.Windows.Forms.Label();
            this.chkRainFirst = new System.Windows.Forms.CheckBox();
            this.label47 = new System.Windows.Forms.Label();
            this.label42 = new System.Windows.Forms.Label();
            this.label43 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.chkRainGT10 = new System.Windows.Forms.CheckBox();
            this.chkRainGTT = new System.Windows.Forms.CheckBox();
            this.rainGT10V = new System.Windows.Forms.NumericUpDown();
            this.label45 = new System.Windows.Forms.Label();
            this.rainGTTV = new System.Windows.Forms.NumericUpDown();
            this.label46 = new System.Windows.Forms.Label();
            this.tabMisc = new System.Windows.Forms.TabPage();
            this.SoundsHours = new System.Windows.Forms.CheckBox();
            this.label61 = new System.Windows.Forms.Label();
            this.ConfigSound = new System.Windows.Forms.Button();
            this.btn24 = new System.Windows.Forms.Button();
            this.label55 = new System.Windows.Forms.Label();
            this.label57 = new System.Windows.Forms.Label();
            this.label58 = new System.Windows.Forms.Label();
            this.chkITGT = new System.Windows.Forms.CheckBox();
            this.chkITLT = new System.Windows.Forms.CheckBox();
            this.InTempGT = new System.Windows.Forms.NumericUpDown();
            this.label59 = new System.Windows.Forms.Label();
            this.InTempLT = new System.Windows.Forms.NumericUpDown();
            this.label60 = new System.Windows.Forms.Label();
            this.notifyStop = new System.Windows.Forms.NumericUpDown();
            this.notifyStart = new System.Windows.Forms.NumericUpDown();
            this.label56 = new System.Windows.Forms.Label();
            this.label54 = new System.Windows.Forms.Label();
            this.label53 = new System.Windows.Forms.Label();
            this.label52 = new System.Windows.Forms.Label();
            this.label51 = new System.Windows.Forms.Label();
            this.label50 = new System.Windows.Forms.Label();
            this.chkStorm = new System.Windows.Forms.CheckBox();
            this.chkFreeze = new System.Windows.Forms.CheckBox();
            this.chkFrost = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label49 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabEvents.SuspendLayout();
            this.tabTemperature.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dpChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.apparentChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tempChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dpGT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dpLT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.apparentGT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.apparentLT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tempGT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tempLT)).BeginInit();
            this.tabHumidity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.humChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.humGT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.humLT)).BeginInit();
            this.tabWind.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.windAvgGTV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.windGustGTV)).BeginInit();
            this.tabPressure.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pressureChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pressureGT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pressureLT)).BeginInit();
            this.tabRain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rainGT10V)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rainGTTV)).BeginInit();
            this.tabMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InTempGT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InTempLT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.notifyStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.notifyStart)).BeginInit();
            this.SuspendLayout();
            // 
            // tabEvents
            // 
            this.tabEvents.Controls.Add(this.tabTemperature);
            this.tabEvents.Controls.Add(this.tabHumidity);
            this.tabEvents.Controls.Add(this.tabWind);
            this.tabEvents.Controls.Add(this.tabPressure);
            this.tabEvents.Controls.Add(this.tabRain);
            this.tabEvents.Controls.Add(this.tabMisc);
            this.tabEvents.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabEvents.Location = new System.Drawing.Point(13, 13);
            this.tabEvents.Name = "tabEvents";
            this.tabEvents.SelectedIndex = 0;
            this.tabEvents.Size = new System.Drawing.Size(772, 169);
            this.tabEvents.TabIndex = 0;
            // 
            // tabTemperature
            // 
            this.tabTemperature.Controls.Add(this.label38);
            this.tabTemperature.Controls.Add(this.label37);
            this.tabTemperature.Controls.Add(this.label36);
            this.tabTemperature.Controls.Add(this.label19);
            this.tabTemperature.Controls.Add(this.chkDC);
            this.tabTemperature.Controls.Add(this.dpChange);
            this.tabTemperature.Controls.Add(this.label20);
            this.tabTemperature.Controls.Add(this.label17);
            this.tabTemperature.Controls.Add(this.chkAC);
            this.tabTemperature.Controls.Add(this.apparentChange);
            this.tabTemperature.Controls.Add(this.label18);
            this.tabTemperature.Controls.Add(this.label16);
            this.tabTemperature.Controls.Add(this.chkTC);
            this.tabTemperature.Controls.Add(this.tempChange);
            this.tabTemperature.Controls.Add(this.label15);
            this.tabTemperature.Controls.Add(this.chkDGT);
            this.tabTemperature.Controls.Add(this.chkDLT);
            this.tabTemperature.Controls.Add(this.dpGT);
            this.tabTemperature.Controls.Add(this.label13);
            this.tabTemperature.Controls.Add(this.dpLT);
            this.tabTemperature.Controls.Add(this.label14);
            this.tabTemperature.Controls.Add(this.chkAGT);
            this.tabTemperature.Controls.Add(this.chkALT);
            this.tabTemperature.Controls.Add(this.apparentGT);
            this.tabTemperature.Controls.Add(this.label6);
            this.tabTemperature.Controls.Add(this.apparentLT);
            this.tabTemperature.Controls.Add(this.label10);
            this.tabTemperature.Controls.Add(this.label11);
            this.tabTemperature.Controls.Add(this.label12);
            this.tabTemperature.Controls.Add(this.label4);
            this.tabTemperature.Controls.Add(this.label5);
            this.tabTemperature.Controls.Add(this.label3);
            this.tabTemperature.Controls.Add(this.label9);
            this.tabTemperature.Controls.Add(this.chkTGT);
            this.tabTemperature.Controls.Add(this.chkTLT);
            this.tabTemperature.Controls.Add(this.tempGT);
            this.tabTemperature.Controls.Add(this.label2);
            this.tabTemperature.Controls.Add(this.tempLT);
            this.tabTemperature.Controls.Add(this.label1);
            this.tabTemperature.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabTemperature.Location = new System.Drawing.Point(4, 25);
            this.tabTemperature.Name = "tabTemperature";
            this.tabTemperature.Padding = new System.Windows.Forms.Padding(3);
            this.tabTemperature.Size = new System.Drawing.Size(764, 140);
            this.tabTemperature.TabIndex = 0;
            this.tabTemperature.Text = "Temperature, Dew Point, Apparent Temperature";
            this.tabTemperature.UseVisualStyleBackColor = true;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.Location = new System.Drawing.Point(674, 8);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(16, 16);
            this.label38.TabIndex = 70;
            this.label38.Text = "F";
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.Location = new System.Drawing.Point(398, 8);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(16, 16);
            this.label37.TabIndex = 69;
            this.label37.Text = "F";
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Location = new System.Drawing.Point(126, 8);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(16, 16);
            this.label36.TabIndex = 68;
            this.label36.Text = "F";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(297, 112);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(135, 16);
            this.label19.TabIndex = 67;
            this.label19.Text = "or more in one hour";
            // 
            // chkDC
            // 
            this.chkDC.AutoSize = true;
            this.chkDC.Location = new System.Drawing.Point(447, 91);
            this.chkDC.Name = "chkDC";
            this.chkDC.Size = new System.Drawing.Size(15, 14);
            this.chkDC.TabIndex = 12;
            this.toolTip1.SetToolTip(this.chkDC, "Enable dew point change notification");
            this.chkDC.UseVisualStyleBackColor = true;
            // 
            // dpChange
            // 
            this.dpChange.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dpChange.DecimalPlaces = 1;
            this.dpChange.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.dpChange.Location = new System.Drawing.Point(383, 87);
            this.dpChange.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.dpChange.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.dpChange.Name = "dpChange";
            this.dpChange.Size = new System.Drawing.Size(58, 22);
            this.dpChange.TabIndex = 11;
            this.dpChange.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.dpChange, "Dew point change in one hour before notification is sent");
            this.dpChange.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(297, 89);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(80, 16);
            this.label20.TabIndex = 64;
            this.label20.Text = "changes by";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(573, 112);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(135, 16);
            this.label17.TabIndex = 63;
            this.label17.Text = "or more in one hour";
            // 
            // chkAC
            // 
            this.chkAC.AutoSize = true;
            this.chkAC.Location = new System.Drawing.Point(724, 91);
            this.chkAC.Name = "chkAC";
            this.chkAC.Size = new System.Drawing.Size(15, 14);
            this.chkAC.TabIndex = 18;
            this.toolTip1.SetToolTip(this.chkAC, "Enable apparent temperature change notification");
            this.chkAC.UseVisualStyleBackColor = true;
            // 
            // apparentChange
            // 
            this.apparentChange.Cursor = System.Windows.Forms.Cursors.Hand;
            this.apparentChange.DecimalPlaces = 1;
            this.apparentChange.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.apparentChange.Location = new System.Drawing.Point(660, 87);
            this.apparentChange.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.apparentChange.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.apparentChange.Name = "apparentChange";
            this.apparentChange.Size = new System.Drawing.Size(58, 22);
            this.apparentChange.TabIndex = 17;
            this.apparentChange.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.apparentChange, "Apparent temperature change in one hour before notification is sent");
            this.apparentChange.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(574, 89);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(80, 16);
            this.label18.TabIndex = 60;
            this.label18.Text = "changes by";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(25, 112);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(135, 16);
            this.label16.TabIndex = 59;
            this.label16.Text = "or more in one hour";
            // 
            // chkTC
            // 
            this.chkTC.AutoSize = true;
            this.chkTC.Location = new System.Drawing.Point(175, 91);
            this.chkTC.Name = "chkTC";
            this.chkTC.Size = new System.Drawing.Size(15, 14);
            this.chkTC.TabIndex = 6;
            this.toolTip1.SetToolTip(this.chkTC, "Enable temperature change notification");
            this.chkTC.UseVisualStyleBackColor = true;
            // 
            // tempChange
            // 
            this.tempChange.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tempChange.DecimalPlaces = 1;
            this.tempChange.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.tempChange.Location = new System.Drawing.Point(111, 87);
            this.tempChange.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.tempChange.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.tempChange.Name = "tempChange";
            this.tempChange.Size = new System.Drawing.Size(58, 22);
            this.tempChange.TabIndex = 5;
            this.tempChange.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.tempChange, "Number of degrees change in one hour before notification is sent");
            this.tempChange.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(25, 89);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(80, 16);
            this.label15.TabIndex = 56;
            this.label15.Text = "changes by";
            // 
            // chkDGT
            // 
            this.chkDGT.AutoSize = true;
            this.chkDGT.Location = new System.Drawing.Point(447, 63);
            this.chkDGT.Name = "chkDGT";
            this.chkDGT.Size = new System.Drawing.Size(15, 14);
            this.chkDGT.TabIndex = 10;
            this.toolTip1.SetToolTip(this.chkDGT, "Enable high dew point notification");
            this.chkDGT.UseVisualStyleBackColor = true;
            // 
            // chkDLT
            // 
            this.chkDLT.AutoSize = true;
            this.chkDLT.Location = new System.Drawing.Point(447, 35);
            this.chkDLT.Name = "chkDLT";
            this.chkDLT.Size = new System.Drawing.Size(15, 14);
            this.chkDLT.TabIndex = 8;
            this.toolTip1.SetToolTip(this.chkDLT, "Enable low dew point notification");
            this.chkDLT.UseVisualStyleBackColor = true;
            // 
            // dpGT
            // 
            this.dpGT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dpGT.DecimalPlaces = 1;
            this.dpGT.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.dpGT.Location = new System.Drawing.Point(383, 59);
            this.dpGT.Maximum = new decimal(new int[] {
            160,
            0,
            0,
            0});
            this.dpGT.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            -2147483648});
            this.dpGT.Name = "dpGT";
            this.dpGT.Size = new System.Drawing.Size(58, 22);
            this.dpGT.TabIndex = 9;
            this.dpGT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.dpGT, "Dew point above which notification is sent");
            this.dpGT.Value = new decimal(new int[] {
            699,
            0,
            0,
            65536});
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(277, 61);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(100, 16);
            this.label13.TabIndex = 52;
            this.label13.Text = "is greater than";
            // 
            // dpLT
            // 
            this.dpLT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dpLT.DecimalPlaces = 1;
            this.dpLT.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.dpLT.Location = new System.Drawing.Point(383, 31);
            this.dpLT.Maximum = new decimal(new int[] {
            160,
            0,
            0,
            0});
            this.dpLT.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            -2147483648});
            this.dpLT.Name = "dpLT";
            this.dpLT.Size = new System.Drawing.Size(58, 22);
            this.dpLT.TabIndex = 7;
            this.dpLT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.dpLT, "Dew point below which notification is sent");
            this.dpLT.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(299, 33);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(78, 16);
            this.label14.TabIndex = 50;
            this.label14.Text = "is less than";
            // 
            // chkAGT
            // 
            this.chkAGT.AutoSize = true;
            this.chkAGT.Location = new System.Drawing.Point(724, 63);
            this.chkAGT.Name = "chkAGT";
            this.chkAGT.Size = new System.Drawing.Size(15, 14);
            this.chkAGT.TabIndex = 16;
            this.toolTip1.SetToolTip(this.chkAGT, "Enable apparent high temperature notification");
            this.chkAGT.UseVisualStyleBackColor = true;
            // 
            // chkALT
            // 
            this.chkALT.AutoSize = true;
            this.chkALT.Location = new System.Drawing.Point(724, 35);
            this.chkALT.Name = "chkALT";
            this.chkALT.Size = new System.Drawing.Size(15, 14);
            this.chkALT.TabIndex = 14;
            this.toolTip1.SetToolTip(this.chkALT, "Enable apparent low temperature notification");
            this.chkALT.UseVisualStyleBackColor = true;
            // 
            // apparentGT
            // 
            this.apparentGT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.apparentGT.DecimalPlaces = 1;
            this.apparentGT.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.apparentGT.Location = new System.Drawing.Point(660, 59);
            this.apparentGT.Maximum = new decimal(new int[] {
            160,
            0,
            0,
            0});
            this.apparentGT.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            -2147483648});
            this.apparentGT.Name = "apparentGT";
            this.apparentGT.Size = new System.Drawing.Size(58, 22);
            this.apparentGT.TabIndex = 15;
            this.apparentGT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.apparentGT, "Apparent temperature above which notification is sent");
            this.apparentGT.Value = new decimal(new int[] {
            899,
            0,
            0,
            65536});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(554, 61);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 16);
            this.label6.TabIndex = 46;
            this.label6.Text = "is greater than";
            // 
            // apparentLT
            // 
            this.apparentLT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.apparentLT.DecimalPlaces = 1;
            this.apparentLT.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.apparentLT.Location = new System.Drawing.Point(660, 31);
            this.apparentLT.Maximum = new decimal(new int[] {
            160,
            0,
            0,
            0});
            this.apparentLT.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            -2147483648});
            this.apparentLT.Name = "apparentLT";
            this.apparentLT.Size = new System.Drawing.Size(58, 22);
            this.apparentLT.TabIndex = 13;
            this.apparentLT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.apparentLT, "Apparent temperature below which notification is sent");
            this.apparentLT.Value = new decimal(new int[] {
            321,
            0,
            0,
            65536});
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(576, 33);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(78, 16);
            this.label10.TabIndex = 44;
            this.label10.Text = "is less than";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(428, 8);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(52, 16);
            this.label11.TabIndex = 43;
            this.label11.Text = "Enable";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(304, 8);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(73, 16);
            this.label12.TabIndex = 42;
            this.label12.Text = "Dew Point";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(704, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 16);
            this.label4.TabIndex = 35;
            this.label4.Text = "Enable";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(587, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 16);
            this.label5.TabIndex = 34;
            this.label5.Text = "Apparent";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(156, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 16);
            this.label3.TabIndex = 27;
            this.label3.Text = "Enable";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(16, 8);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(89, 16);
            this.label9.TabIndex = 26;
            this.label9.Text = "Temperature";
            // 
            // chkTGT
            // 
            this.chkTGT.AutoSize = true;
            this.chkTGT.Location = new System.Drawing.Point(175, 63);
            this.chkTGT.Name = "chkTGT";
            this.chkTGT.Size = new System.Drawing.Size(15, 14);
            this.chkTGT.TabIndex = 4;
            this.toolTip1.SetToolTip(this.chkTGT, "Enable high temperature notification");
            this.chkTGT.UseVisualStyleBackColor = true;
            // 
            // chkTLT
            // 
            this.chkTLT.AutoSize = true;
            this.chkTLT.Location = new System.Drawing.Point(175, 35);
            this.chkTLT.Name = "chkTLT";
            this.chkTLT.Size = new System.Drawing.Size(15, 14);
            this.chkTLT.TabIndex = 2;
            this.toolTip1.SetToolTip(this.chkTLT, "Enable low temperature notification");
            this.chkTLT.UseVisualStyleBackColor = true;
            // 
            // tempGT
            // 
            this.tempGT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tempGT.DecimalPlaces = 1;
            this.tempGT.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.tempGT.Location = new System.Drawing.Point(111, 59);
            this.tempGT.Maximum = new decimal(new int[] {
            160,
            0,
            0,
            0});
            this.tempGT.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            -2147483648});
            this.tempGT.Name = "tempGT";
            this.tempGT.Size = new System.Drawing.Size(58, 22);
            this.tempGT.TabIndex = 3;
            this.tempGT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.tempGT, "Temperature above which notification is sent");
            this.tempGT.Value = new decimal(new int[] {
            899,
            0,
            0,
            65536});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.TabIndex = 8;
            this.label2.Text = "is greater than";
            // 
            // tempLT
            // 
            this.tempLT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.tempLT.DecimalPlaces = 1;
            this.tempLT.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.tempLT.Location = new System.Drawing.Point(111, 31);
            this.tempLT.Maximum = new decimal(new int[] {
            160,
            0,
            0,
            0});
            this.tempLT.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            -2147483648});
            this.tempLT.Name = "tempLT";
            this.tempLT.Size = new System.Drawing.Size(58, 22);
            this.tempLT.TabIndex = 1;
            this.tempLT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.tempLT, "Temperature below which notification is sent");
            this.tempLT.Value = new decimal(new int[] {
            321,
            0,
            0,
            65536});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "is less than";
            // 
            // tabHumidity
            // 
            this.tabHumidity.Controls.Add(this.label39);
            this.tabHumidity.Controls.Add(this.label21);
            this.tabHumidity.Controls.Add(this.chkHC);
            this.tabHumidity.Controls.Add(this.humChange);
            this.tabHumidity.Controls.Add(this.label22);
            this.tabHumidity.Controls.Add(this.label23);
            this.tabHumidity.Controls.Add(this.label24);
            this.tabHumidity.Controls.Add(this.chkHGT);
            this.tabHumidity.Controls.Add(this.chkHLT);
            this.tabHumidity.Controls.Add(this.humGT);
            this.tabHumidity.Controls.Add(this.label25);
            this.tabHumidity.Controls.Add(this.humLT);
            this.tabHumidity.Controls.Add(this.label26);
            this.tabHumidity.Location = new System.Drawing.Point(4, 25);
            this.tabHumidity.Name = "tabHumidity";
            this.tabHumidity.Padding = new System.Windows.Forms.Padding(3);
            this.tabHumidity.Size = new System.Drawing.Size(764, 140);
            this.tabHumidity.TabIndex = 1;
            this.tabHumidity.Text = "Humidity";
            this.tabHumidity.UseVisualStyleBackColor = true;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(125, 8);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(18, 16);
            this.label39.TabIndex = 72;
            this.label39.Text = "%";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(25, 112);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(135, 16);
            this.label21.TabIndex = 71;
            this.label21.Text = "or more in one hour";
            // 
            // chkHC
            // 
            this.chkHC.AutoSize = true;
            this.chkHC.Location = new System.Drawing.Point(175, 91);
            this.chkHC.Name = "chkHC";
            this.chkHC.Size = new System.Drawing.Size(15, 14);
            this.chkHC.TabIndex = 70;
            this.toolTip1.SetToolTip(this.chkHC, "Enable humidity change notification");
            this.chkHC.UseVisualStyleBackColor = true;
            // 
            // humChange
            // 
            this.humChange.Cursor = System.Windows.Forms.Cursors.Hand;
            this.humChange.Location = new System.Drawing.Point(111, 87);
            this.humChange.Name = "humChange";
            this.humChange.Size = new System.Drawing.Size(58, 22);
            this.humChange.TabIndex = 69;
            this.humChange.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.humChange, "Humidity change in one hour before notification is sent");
            this.humChange.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(25, 89);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(80, 16);
            this.label22.TabIndex = 68;
            this.label22.Text = "changes by";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(156, 8);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(52, 16);
            this.label23.TabIndex = 67;
            this.label23.Text = "Enable";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label24.Location = new System.Drawing.Point(41, 8);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(64, 16);
            this.label24.TabIndex = 66;
            this.label24.Text = "Humidity";
            // 
            // chkHGT
            // 
            this.chkHGT.AutoSize = true;
            this.chkHGT.Location = new System.Drawing.Point(175, 63);
            this.chkHGT.Name = "chkHGT";
            this.chkHGT.Size = new System.Drawing.Size(15, 14);
            this.chkHGT.TabIndex = 65;
            this.toolTip1.SetToolTip(this.chkHGT, "Enable high humidity notification");
            this.chkHGT.UseVisualStyleBackColor = true;
            // 
            // chkHLT
            // 
            this.chkHLT.AutoSize = true;
            this.chkHLT.Location = new System.Drawing.Point(175, 35);
            this.chkHLT.Name = "chkHLT";
            this.chkHLT.Size = new System.Drawing.Size(15, 14);
            this.chkHLT.TabIndex = 64;
            this.toolTip1.SetToolTip(this.chkHLT, "Enable low humidity notification");
            this.chkHLT.UseVisualStyleBackColor = true;
            // 
            // humGT
            // 
            this.humGT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.humGT.Location = new System.Drawing.Point(111, 59);
            this.humGT.Name = "humGT";
            this.humGT.Size = new System.Drawing.Size(58, 22);
            this.humGT.TabIndex = 63;
            this.humGT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.humGT, "Humidity above which notification is sent");
            this.humGT.Value = new decimal(new int[] {
            70,
            0,
            0,
            0});
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(5, 61);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(100, 16);
            this.label25.TabIndex = 62;
            this.label25.Text = "is greater than";
            // 
            // humLT
            // 
            this.humLT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.humLT.Location = new System.Drawing.Point(111, 31);
            this.humLT.Name = "humLT";
            this.humLT.Size = new System.Drawing.Size(58, 22);
            this.humLT.TabIndex = 61;
            this.humLT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.humLT, "Humidity below which notification is sent");
            this.humLT.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(27, 33);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(78, 16);
            this.label26.TabIndex = 60;
            this.label26.Text = "is less than";
            // 
            // tabWind
            // 
            this.tabWind.Controls.Add(this.label41);
            this.tabWind.Controls.Add(this.label35);
            this.tabWind.Controls.Add(this.label31);
            this.tabWind.Controls.Add(this.label32);
            this.tabWind.Controls.Add(this.chkWindAvgGT);
            this.tabWind.Controls.Add(this.chkWindGustGT);
            this.tabWind.Controls.Add(this.windAvgGTV);
            this.tabWind.Controls.Add(this.label33);
            this.tabWind.Controls.Add(this.windGustGTV);
            this.tabWind.Controls.Add(this.label34);
            this.tabWind.Location = new System.Drawing.Point(4, 25);
            this.tabWind.Name = "tabWind";
            this.tabWind.Padding = new System.Windows.Forms.Padding(3);
            this.tabWind.Size = new System.Drawing.Size(764, 140);
            this.tabWind.TabIndex = 4;
            this.tabWind.Text = "Wind";
            this.tabWind.UseVisualStyleBackColor = true;
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(6, 84);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(142, 16);
            this.label41.TabIndex = 37;
            this.label41.Text = "in the last 10 minutes";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Location = new System.Drawing.Point(113, 8);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(37, 16);
            this.label35.TabIndex = 36;
            this.label35.Text = "MPH";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Location = new System.Drawing.Point(156, 8);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(52, 16);
            this.label31.TabIndex = 35;
            this.label31.Text = "Enable";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.Location = new System.Drawing.Point(64, 8);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(41, 16);
            this.label32.TabIndex = 34;
            this.label32.Text = "Wind";
            // 
            // chkWindAvgGT
            // 
            this.chkWindAvgGT.AutoSize = true;
            this.chkWindAvgGT.Location = new System.Drawing.Point(175, 63);
            this.chkWindAvgGT.Name = "chkWindAvgGT";
            this.chkWindAvgGT.Size = new System.Drawing.Size(15, 14);
            this.chkWindAvgGT.TabIndex = 33;
            this.toolTip1.SetToolTip(this.chkWindAvgGT, "Enable wind average notification");
            this.chkWindAvgGT.UseVisualStyleBackColor = true;
            // 
            // chkWindGustGT
            // 
            this.chkWindGustGT.AutoSize = true;
            this.chkWindGustGT.Location = new System.Drawing.Point(175, 35);
            this.chkWindGustGT.Name = "chkWindGustGT";
            this.chkWindGustGT.Size = new System.Drawing.Size(15, 14);
            this.chkWindGustGT.TabIndex = 32;
            this.toolTip1.SetToolTip(this.chkWindGustGT, "Enable wind gust notification");
            this.chkWindGustGT.UseVisualStyleBackColor = true;
            // 
            // windAvgGTV
            // 
            this.windAvgGTV.Cursor = System.Windows.Forms.Cursors.Hand;
            this.windAvgGTV.DecimalPlaces = 1;
            this.windAvgGTV.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.windAvgGTV.Location = new System.Drawing.Point(111, 59);
            this.windAvgGTV.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.windAvgGTV.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.windAvgGTV.Name = "windAvgGTV";
            this.windAvgGTV.Size = new System.Drawing.Size(58, 22);
            this.windAvgGTV.TabIndex = 31;
            this.windAvgGTV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.windAvgGTV, "Wind average speed before which notification is sent");
            this.windAvgGTV.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(2, 61);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(103, 16);
            this.label33.TabIndex = 30;
            this.label33.Text = "average above";
            // 
            // windGustGTV
            // 
            this.windGustGTV.Cursor = System.Windows.Forms.Cursors.Hand;
            this.windGustGTV.DecimalPlaces = 1;
            this.windGustGTV.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.windGustGTV.Location = new System.Drawing.Point(111, 31);
            this.windGustGTV.Maximum = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.windGustGTV.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.windGustGTV.Name = "windGustGTV";
            this.windGustGTV.Size = new System.Drawing.Size(58, 22);
            this.windGustGTV.TabIndex = 29;
            this.windGustGTV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.windGustGTV, "Wind gust speed before notification");
            this.windGustGTV.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(28, 33);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(77, 16);
            this.label34.TabIndex = 28;
            this.label34.Text = "gust above";
            // 
            // tabPressure
            // 
            this.tabPressure.Controls.Add(this.label40);
            this.tabPressure.Controls.Add(this.label7);
            this.tabPressure.Controls.Add(this.chkPC);
            this.tabPressure.Controls.Add(this.pressureChange);
            this.tabPressure.Controls.Add(this.label8);
            this.tabPressure.Controls.Add(this.label27);
            this.tabPressure.Controls.Add(this.label28);
            this.tabPressure.Controls.Add(this.chkPGT);
            this.tabPressure.Controls.Add(this.chkPLT);
            this.tabPressure.Controls.Add(this.pressureGT);
            this.tabPressure.Controls.Add(this.label29);
            this.tabPressure.Controls.Add(this.pressureLT);
            this.tabPressure.Controls.Add(this.label30);
            this.tabPressure.Location = new System.Drawing.Point(4, 25);
            this.tabPressure.Name = "tabPressure";
            this.tabPressure.Padding = new System.Windows.Forms.Padding(3);
            this.tabPressure.Size = new System.Drawing.Size(764, 140);
            this.tabPressure.TabIndex = 2;
            this.tabPressure.Text = "Pressure";
            this.tabPressure.UseVisualStyleBackColor = true;
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(121, 8);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(37, 16);
            this.label40.TabIndex = 84;
            this.label40.Text = "inHg";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(25, 112);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(135, 16);
            this.label7.TabIndex = 83;
            this.label7.Text = "or more in one hour";
            // 
            // chkPC
            // 
            this.chkPC.AutoSize = true;
            this.chkPC.Location = new System.Drawing.Point(183, 91);
            this.chkPC.Name = "chkPC";
            this.chkPC.Size = new System.Drawing.Size(15, 14);
            this.chkPC.TabIndex = 82;
            this.toolTip1.SetToolTip(this.chkPC, "Enable pressure change notification");
            this.chkPC.UseVisualStyleBackColor = true;
            // 
            // pressureChange
            // 
            this.pressureChange.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pressureChange.DecimalPlaces = 3;
            this.pressureChange.Increment = new decimal(new int[] {
            5,
            0,
            0,
            196608});
            this.pressureChange.Location = new System.Drawing.Point(111, 87);
            this.pressureChange.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.pressureChange.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.pressureChange.Name = "pressureChange";
            this.pressureChange.Size = new System.Drawing.Size(66, 22);
            this.pressureChange.TabIndex = 81;
            this.pressureChange.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.pressureChange, "Pressure change in one hour before notification is sent");
            this.pressureChange.Value = new decimal(new int[] {
            6,
            0,
            0,
            131072});
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(25, 89);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 16);
            this.label8.TabIndex = 80;
            this.label8.Text = "changes by";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(164, 8);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(52, 16);
            this.label27.TabIndex = 79;
            this.label27.Text = "Enable";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label28.Location = new System.Drawing.Point(42, 8);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(63, 16);
            this.label28.TabIndex = 78;
            this.label28.Text = "Pressure";
            // 
            // chkPGT
            // 
            this.chkPGT.AutoSize = true;
            this.chkPGT.Location = new System.Drawing.Point(183, 63);
            this.chkPGT.Name = "chkPGT";
            this.chkPGT.Size = new System.Drawing.Size(15, 14);
            this.chkPGT.TabIndex = 77;
            this.toolTip1.SetToolTip(this.chkPGT, "Enable high pressure notification");
            this.chkPGT.UseVisualStyleBackColor = true;
            // 
            // chkPLT
            // 
            this.chkPLT.AutoSize = true;
            this.chkPLT.Location = new System.Drawing.Point(183, 35);
            this.chkPLT.Name = "chkPLT";
            this.chkPLT.Size = new System.Drawing.Size(15, 14);
            this.chkPLT.TabIndex = 76;
            this.toolTip1.SetToolTip(this.chkPLT, "Enable low pressure notification");
            this.chkPLT.UseVisualStyleBackColor = true;
            // 
            // pressureGT
            // 
            this.pressureGT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pressureGT.DecimalPlaces = 3;
            this.pressureGT.Increment = new decimal(new int[] {
            5,
            0,
            0,
            196608});
            this.pressureGT.Location = new System.Drawing.Point(111, 59);
            this.pressureGT.Maximum = new decimal(new int[] {
            33,
            0,
            0,
            0});
            this.pressureGT.Minimum = new decimal(new int[] {
            26,
            0,
            0,
            0});
            this.pressureGT.Name = "pressureGT";
            this.pressureGT.Size = new System.Drawing.Size(66, 22);
            this.pressureGT.TabIndex = 75;
            this.pressureGT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.pressureGT, "Pressure above which notification is sent");
            this.pressureGT.Value = new decimal(new int[] {
            315,
            0,
            0,
            65536});
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(5, 61);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(100, 16);
            this.label29.TabIndex = 74;
            this.label29.Text = "is greater than";
            // 
            // pressureLT
            // 
            this.pressureLT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pressureLT.DecimalPlaces = 3;
            this.pressureLT.Increment = new decimal(new int[] {
            5,
            0,
            0,
            196608});
            this.pressureLT.Location = new System.Drawing.Point(111, 31);
            this.pressureLT.Maximum = new decimal(new int[] {
            33,
            0,
            0,
            0});
            this.pressureLT.Minimum = new decimal(new int[] {
            26,
            0,
            0,
            0});
            this.pressureLT.Name = "pressureLT";
            this.pressureLT.Size = new System.Drawing.Size(66, 22);
            this.pressureLT.TabIndex = 73;
            this.pressureLT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.pressureLT, "Pressure below which notification is sent");
            this.pressureLT.Value = new decimal(new int[] {
            29,
            0,
            0,
            0});
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(27, 33);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(78, 16);
            this.label30.TabIndex = 72;
            this.label30.Text = "is less than";
            // 
            // tabRain
            // 
            this.tabRain.Controls.Add(this.label48);
            this.tabRain.Controls.Add(this.chkRainFirst);
            this.tabRain.Controls.Add(this.label47);
            this.tabRain.Controls.Add(this.label42);
            this.tabRain.Controls.Add(this.label43);
            this.tabRain.Controls.Add(this.label44);
            this.tabRain.Controls.Add(this.chkRainGT10);
            this.tabRain.Controls.Add(this.chkRainGTT);
            this.tabRain.Controls.Add(this.rainGT10V);
            this.tabRain.Controls.Add(this.label45);
            this.tabRain.Controls.Add(this.rainGTTV);
            this.tabRain.Controls.Add(this.label46);
            this.tabRain.Location = new System.Drawing.Point(4, 25);
            this.tabRain.Name = "tabRain";
            this.tabRain.Padding = new System.Windows.Forms.Padding(3);
            this.tabRain.Size = new System.Drawing.Size(764, 140);
            this.tabRain.TabIndex = 5;
            this.tabRain.Text = "Rain";
            this.tabRain.UseVisualStyleBackColor = true;
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(70, 56);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(43, 16);
            this.label48.TabIndex = 80;
            this.label48.Text = "today";
            // 
            // chkRainFirst
            // 
            this.chkRainFirst.AutoSize = true;
            this.chkRainFirst.Location = new System.Drawing.Point(583, 32);
            this.chkRainFirst.Name = "chkRainFirst";
            this.chkRainFirst.Size = new System.Drawing.Size(142, 20);
            this.chkRainFirst.TabIndex = 79;
            this.chkRainFirst.Text = "First rainfall today";
            this.toolTip1.SetToolTip(this.chkRainFirst, "Notify on first detected rainfall today");
            this.chkRainFirst.UseVisualStyleBackColor = true;
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(13, 112);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(142, 16);
            this.label47.TabIndex = 78;
            this.label47.Text = "in the last 10 minutes";
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(134, 8);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(20, 16);
            this.label42.TabIndex = 77;
            this.label42.Text = "in";
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(164, 8);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(52, 16);
            this.label43.TabIndex = 76;
            this.label43.Text = "Enable";
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label44.Location = new System.Drawing.Point(76, 8);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(37, 16);
            this.label44.TabIndex = 75;
            this.label44.Text = "Rain";
            // 
            // chkRainGT10
            // 
            this.chkRainGT10.AutoSize = true;
            this.chkRainGT10.Location = new System.Drawing.Point(183, 91);
            this.chkRainGT10.Name = "chkRainGT10";
            this.chkRainGT10.Size = new System.Drawing.Size(15, 14);
            this.chkRainGT10.TabIndex = 74;
            this.toolTip1.SetToolTip(this.chkRainGT10, "Enable rain 10-minute notification");
            this.chkRainGT10.UseVisualStyleBackColor = true;
            // 
            // chkRainGTT
            // 
            this.chkRainGTT.AutoSize = true;
            this.chkRainGTT.Location = new System.Drawing.Point(183, 35);
            this.chkRainGTT.Name = "chkRainGTT";
            this.chkRainGTT.Size = new System.Drawing.Size(15, 14);
            this.chkRainGTT.TabIndex = 73;
            this.toolTip1.SetToolTip(this.chkRainGTT, "Enable rainfall today notification");
            this.chkRainGTT.UseVisualStyleBackColor = true;
            // 
            // rainGT10V
            // 
            this.rainGT10V.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rainGT10V.DecimalPlaces = 2;
            this.rainGT10V.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.rainGT10V.Location = new System.Drawing.Point(119, 87);
            this.rainGT10V.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.rainGT10V.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.rainGT10V.Name = "rainGT10V";
            this.rainGT10V.Size = new System.Drawing.Size(58, 22);
            this.rainGT10V.TabIndex = 72;
            this.rainGT10V.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.rainGT10V, "Rainfall in the last 10 minutes above which notification is sent");
            this.rainGT10V.Value = new decimal(new int[] {
            18,
            0,
            0,
            131072});
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(13, 89);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(100, 16);
            this.label45.TabIndex = 71;
            this.label45.Text = "is greater than";
            // 
            // rainGTTV
            // 
            this.rainGTTV.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rainGTTV.DecimalPlaces = 2;
            this.rainGTTV.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.rainGTTV.Location = new System.Drawing.Point(119, 31);
            this.rainGTTV.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.rainGTTV.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.rainGTTV.Name = "rainGTTV";
            this.rainGTTV.Size = new System.Drawing.Size(58, 22);
            this.rainGTTV.TabIndex = 70;
            this.rainGTTV.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.rainGTTV, "Rainfall amount today above which notification is sent");
            this.rainGTTV.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(13, 33);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(100, 16);
            this.label46.TabIndex = 69;
            this.label46.Text = "is greater than";
            // 
            // tabMisc
            // 
            this.tabMisc.Controls.Add(this.SoundsHours);
            this.tabMisc.Controls.Add(this.label61);
            this.tabMisc.Controls.Add(this.ConfigSound);
            this.tabMisc.Controls.Add(this.btn24);
            this.tabMisc.Controls.Add(this.label55);
            this.tabMisc.Controls.Add(this.label57);
            this.tabMisc.Controls.Add(this.label58);
            this.tabMisc.Controls.Add(this.chkITGT);
            this.tabMisc.Controls.Add(this.chkITLT);
            this.tabMisc.Controls.Add(this.InTempGT);
            this.tabMisc.Controls.Add(this.label59);
            this.tabMisc.Controls.Add(this.InTempLT);
            this.tabMisc.Controls.Add(this.label60);
            this.tabMisc.Controls.Add(this.notifyStop);
            this.tabMisc.Controls.Add(this.notifyStart);
            this.tabMisc.Controls.Add(this.label56);
            this.tabMisc.Controls.Add(this.label54);
            this.tabMisc.Controls.Add(this.label53);
            this.tabMisc.Controls.Add(this.label52);
            this.tabMisc.Controls.Add(this.label51);
            this.tabMisc.Controls.Add(this.label50);
            this.tabMisc.Controls.Add(this.chkStorm);
            this.tabMisc.Controls.Add(this.chkFreeze);
            this.tabMisc.Controls.Add(this.chkFrost);
            this.tabMisc.Location = new System.Drawing.Point(4, 25);
            this.tabMisc.Name = "tabMisc";
            this.tabMisc.Padding = new System.Windows.Forms.Padding(3);
            this.tabMisc.Size = new System.Drawing.Size(764, 140);
            this.tabMisc.TabIndex = 3;
            this.tabMisc.Text = "Miscellaneous and Sound";
            this.tabMisc.UseVisualStyleBackColor = true;
            // 
            // SoundsHours
            // 
            this.SoundsHours.AutoSize = true;
            this.SoundsHours.Location = new System.Drawing.Point(27, 116);
            this.SoundsHours.Name = "SoundsHours";
            this.SoundsHours.Size = new System.Drawing.Size(229, 20);
            this.SoundsHours.TabIndex = 81;
            this.SoundsHours.Text = "Sounds honor notification hours";
            this.SoundsHours.UseVisualStyleBackColor = true;
            // 
            // label61
            // 
            this.label61.AutoSize = true;
            this.label61.Location = new System.Drawing.Point(24, 97);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(250, 16);
            this.label61.TabIndex = 80;
            this.label61.Text = "Sounds on Events for SQL Subscribers";
            // 
            // ConfigSound
            // 
            this.ConfigSound.Enabled = false;
            this.ConfigSound.Location = new System.Drawing.Point(280, 103);
            this.ConfigSound.Name = "ConfigSound";
            this.ConfigSound.Size = new System.Drawing.Size(92, 27);
            this.ConfigSound.TabIndex = 79;
            this.ConfigSound.Text = "Configure";
            this.ConfigSound.UseVisualStyleBackColor = true;
            this.ConfigSound.Click += new System.EventHandler(this.ConfigSound_Click);
            // 
            // btn24
            // 
            this.btn24.Location = new System.Drawing.Point(530, 32);
            this.btn24.Name = "btn24";
            this.btn24.Size = new System.Drawing.Size(75, 23);
            this.btn24.TabIndex = 78;
            this.btn24.Text = "24 Hours";
            this.btn24.UseVisualStyleBackColor = true;
            this.btn24.Click += new System.EventHandler(this.btn24_Click);
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.Location = new System.Drawing.Point(353, 9);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(16, 16);
            this.label55.TabIndex = 77;
            this.label55.Text = "F";
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.Location = new System.Drawing.Point(383, 9);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(52, 16);
            this.label57.TabIndex = 76;
            this.label57.Text = "Enable";
            // 
            // label58
            // 
            this.label58.AutoSize = true;
            this.label58.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label58.Location = new System.Drawing.Point(243, 9);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(88, 16);
            this.label58.TabIndex = 75;
            this.label58.Text = "Indoor Temp";
            // 
            // chkITGT
            // 
            this.chkITGT.AutoSize = true;
            this.chkITGT.Location = new System.Drawing.Point(402, 64);
            this.chkITGT.Name = "chkITGT";
            this.chkITGT.Size = new System.Drawing.Size(15, 14);
            this.chkITGT.TabIndex = 72;
            this.toolTip1.SetToolTip(this.chkITGT, "Enable high temperature notification");
            this.chkITGT.UseVisualStyleBackColor = true;
            // 
            // chkITLT
            // 
            this.chkITLT.AutoSize = true;
            this.chkITLT.Location = new System.Drawing.Point(402, 36);
            this.chkITLT.Name = "chkITLT";
            this.chkITLT.Size = new System.Drawing.Size(15, 14);
            this.chkITLT.TabIndex = 70;
            this.toolTip1.SetToolTip(this.chkITLT, "Enable low temperature notification");
            this.chkITLT.UseVisualStyleBackColor = true;
            // 
            // InTempGT
            // 
            this.InTempGT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.InTempGT.DecimalPlaces = 1;
            this.InTempGT.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.InTempGT.Location = new System.Drawing.Point(338, 60);
            this.InTempGT.Maximum = new decimal(new int[] {
            160,
            0,
            0,
            0});
            this.InTempGT.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            -2147483648});
            this.InTempGT.Name = "InTempGT";
            this.InTempGT.Size = new System.Drawing.Size(58, 22);
            this.InTempGT.TabIndex = 71;
            this.InTempGT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.InTempGT, "Temperature above which notification is sent");
            this.InTempGT.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.Location = new System.Drawing.Point(232, 62);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(100, 16);
            this.label59.TabIndex = 74;
            this.label59.Text = "is greater than";
            // 
            // InTempLT
            // 
            this.InTempLT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.InTempLT.DecimalPlaces = 1;
            this.InTempLT.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.InTempLT.Location = new System.Drawing.Point(338, 32);
            this.InTempLT.Maximum = new decimal(new int[] {
            160,
            0,
            0,
            0});
            this.InTempLT.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            -2147483648});
            this.InTempLT.Name = "InTempLT";
            this.InTempLT.Size = new System.Drawing.Size(58, 22);
            this.InTempLT.TabIndex = 69;
            this.InTempLT.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.InTempLT, "Temperature below which notification is sent");
            this.InTempLT.Value = new decimal(new int[] {
            55,
            0,
            0,
            0});
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.Location = new System.Drawing.Point(254, 34);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(78, 16);
            this.label60.TabIndex = 73;
            this.label60.Text = "is less than";
            // 
            // notifyStop
            // 
            this.notifyStop.Location = new System.Drawing.Point(670, 60);
            this.notifyStop.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.notifyStop.Name = "notifyStop";
            this.notifyStop.Size = new System.Drawing.Size(39, 22);
            this.notifyStop.TabIndex = 14;
            this.notifyStop.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.notifyStop.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
            // 
            // notifyStart
            // 
            this.notifyStart.Location = new System.Drawing.Point(670, 33);
            this.notifyStart.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.notifyStart.Name = "notifyStart";
            this.notifyStart.Size = new System.Drawing.Size(39, 22);
            this.notifyStart.TabIndex = 13;
            this.notifyStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label56.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label56.Location = new System.Drawing.Point(616, 97);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(117, 16);
            this.label56.TabIndex = 12;
            this.label56.Text = "use 24 hour times";
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.Location = new System.Drawing.Point(708, 63);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(26, 16);
            this.label54.TabIndex = 10;
            this.label54.Text = ":00";
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.Location = new System.Drawing.Point(708, 36);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(26, 16);
            this.label53.TabIndex = 9;
            this.label53.Text = ":00";
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label52.Location = new System.Drawing.Point(634, 63);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(20, 16);
            this.label52.TabIndex = 6;
            this.label52.Text = "to";
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label51.Location = new System.Drawing.Point(616, 36);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(41, 16);
            this.label51.TabIndex = 4;
            this.label51.Text = "From";
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label50.Location = new System.Drawing.Point(527, 8);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(120, 16);
            this.label50.TabIndex = 3;
            this.label50.Text = "Notification Hours";
            // 
            // chkStorm
            // 
            this.chkStorm.AutoSize = true;
            this.chkStorm.Location = new System.Drawing.Point(27, 60);
            this.chkStorm.Name = "chkStorm";
            this.chkStorm.Size = new System.Drawing.Size(148, 20);
            this.chkStorm.TabIndex = 2;
            this.chkStorm.Text = "Severe Storm Alert";
            this.toolTip1.SetToolTip(this.chkStorm, "Notify on possible severe storm");
            this.chkStorm.UseVisualStyleBackColor = true;
            // 
            // chkFreeze
            // 
            this.chkFreeze.AutoSize = true;
            this.chkFreeze.Location = new System.Drawing.Point(27, 34);
            this.chkFreeze.Name = "chkFreeze";
            this.chkFreeze.Size = new System.Drawing.Size(105, 20);
            this.chkFreeze.TabIndex = 1;
            this.chkFreeze.Text = "Freeze Alert";
            this.toolTip1.SetToolTip(this.chkFreeze, "Notify if freeze is possible");
            this.chkFreeze.UseVisualStyleBackColor = true;
            // 
            // chkFrost
            // 
            this.chkFrost.AutoSize = true;
            this.chkFrost.Location = new System.Drawing.Point(27, 8);
            this.chkFrost.Name = "chkFrost";
            this.chkFrost.Size = new System.Drawing.Size(92, 20);
            this.chkFrost.TabIndex = 0;
            this.chkFrost.Text = "Frost Alert";
            this.toolTip1.SetToolTip(this.chkFrost, "Notify if frost is possible");
            this.chkFrost.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(673, 188);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(108, 27);
            this.button1.TabIndex = 19;
            this.button1.Text = "Save";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // label49
            // 
            this.label49.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label49.ForeColor = System.Drawing.Color.DimGray;
            this.label49.Location = new System.Drawing.Point(14, 190);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(657, 23);
            this.label49.TabIndex = 2;
            this.label49.Text = "Saved changes take effect immediately if notification is enabled in the options dialog";
            this.label49.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // NotifyWeatherEvents
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(797, 224);
            this.Controls.Add(this.label49);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tabEvents);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NotifyWeatherEvents";
            this.Text = "Weather Events for Notification";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NotifyWeatherEvents_FormClosing);
            this.Load += new System.EventHandler(this.NotifyWeatherEvents_Load);
            this.tabEvents.ResumeLayout(false);
            this.tabTemperature.ResumeLayout(false);
            this.tabTemperature.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dpChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.apparentChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tempChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dpGT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dpLT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.apparentGT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.apparentLT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tempGT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tempLT)).EndInit();
            this.tabHumidity.ResumeLayout(false);
            this.tabHumidity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.humChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.humGT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.humLT)).EndInit();
            this.tabWind.ResumeLayout(false);
            this.tabWind.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.windAvgGTV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.windGustGTV)).EndInit();
            this.tabPressure.ResumeLayout(false);
            this.tabPressure.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pressureChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pressureGT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pressureLT)).EndInit();
            this.tabRain.ResumeLayout(false);
            this.tabRain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rainGT10V)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rainGTTV)).EndInit();
            this.tabMisc.ResumeLayout(false);
            this.tabMisc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InTempGT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InTempLT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.notifyStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.notifyStart)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabEvents;
        private System.Windows.Forms.TabPage tabTemperature;
        private System.Windows.Forms.TabPage tabHumidity;
        private System.Windows.Forms.TabPage tabPressure;
        private System.Windows.Forms.NumericUpDown tempGT;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown tempLT;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkDGT;
        private System.Windows.Forms.CheckBox chkDLT;
        private System.Windows.Forms.NumericUpDown dpGT;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown dpLT;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox chkAGT;
        private System.Windows.Forms.CheckBox chkALT;
        private System.Windows.Forms.NumericUpDown apparentGT;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown apparentLT;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkTGT;
        private System.Windows.Forms.CheckBox chkTLT;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.CheckBox chkDC;
        private System.Windows.Forms.NumericUpDown dpChange;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.CheckBox chkAC;
        private System.Windows.Forms.NumericUpDown apparentChange;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox chkTC;
        private System.Windows.Forms.NumericUpDown tempChange;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.CheckBox chkHC;
        private System.Windows.Forms.NumericUpDown humChange;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.CheckBox chkHGT;
        private System.Windows.Forms.CheckBox chkHLT;
        private System.Windows.Forms.NumericUpDown humGT;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.NumericUpDown humLT;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox chkPC;
        private System.Windows.Forms.NumericUpDown pressureChange;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.CheckBox chkPGT;
        private System.Windows.Forms.CheckBox chkPLT;
        private System.Windows.Forms.NumericUpDown pressureGT;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.NumericUpDown pressureLT;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TabPage tabMisc;
        private System.Windows.Forms.CheckBox chkStorm;
        private System.Windows.Forms.CheckBox chkFreeze;
        private System.Windows.Forms.CheckBox chkFrost;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TabPage tabWind;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.CheckBox chkWindAvgGT;
        private System.Windows.Forms.CheckBox chkWindGustGT;
        private System.Windows.Forms.NumericUpDown windAvgGTV;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.NumericUpDown windGustGTV;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.TabPage tabRain;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.CheckBox chkRainFirst;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.CheckBox chkRainGT10;
        private System.Windows.Forms.CheckBox chkRainGTT;
        private System.Windows.Forms.NumericUpDown rainGT10V;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.NumericUpDown rainGTTV;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.NumericUpDown notifyStop;
        private System.Windows.Forms.NumericUpDown notifyStart;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.CheckBox chkITGT;
        private System.Windows.Forms.CheckBox chkITLT;
        private System.Windows.Forms.NumericUpDown InTempGT;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.NumericUpDown InTempLT;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Button btn24;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.Button ConfigSound;
        private System.Windows.Forms.CheckBox SoundsHours;
    }
}
