namespace GenericHid
{
    partial class NWSzoneSelect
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWSzoneSelect));
            this.label1 = new System.Windows.Forms.Label();
            this.State = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.County = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.FIPS = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.TZ = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.Area = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.LAT = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.LON = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.ID = new System.Windows.Forms.Label();
            this.Save = new System.Windows.Forms.Button();
            this.MSG = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "State";
            this.label1.Visible = false;
            // 
            // State
            // 
            this.State.FormattingEnabled = true;
            this.State.Location = new System.Drawing.Point(60, 10);
            this.State.Name = "State";
            this.State.Size = new System.Drawing.Size(49, 24);
            this.State.Sorted = true;
            this.State.TabIndex = 1;
            this.State.Visible = false;
            this.State.SelectedIndexChanged += new System.EventHandler(this.State_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(130, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "County";
            this.label2.Visible = false;
            // 
            // County
            // 
            this.County.FormattingEnabled = true;
            this.County.Location = new System.Drawing.Point(188, 10);
            this.County.Name = "County";
            this.County.Size = new System.Drawing.Size(703, 24);
            this.County.Sorted = true;
            this.County.TabIndex = 3;
            this.County.Visible = false;
            this.County.SelectedIndexChanged += new System.EventHandler(this.County_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(574, 79);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(75, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "FIPS Code";
            this.label3.Visible = false;
            // 
            // FIPS
            // 
            this.FIPS.AutoSize = true;
            this.FIPS.Location = new System.Drawing.Point(658, 79);
            this.FIPS.Name = "FIPS";
            this.FIPS.Size = new System.Drawing.Size(50, 16);
            this.FIPS.TabIndex = 5;
            this.FIPS.Text = "000000";
            this.FIPS.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(207, 49);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 16);
            this.label4.TabIndex = 6;
            this.label4.Text = "Time Zone";
            this.label4.Visible = false;
            // 
            // TZ
            // 
            this.TZ.AutoSize = true;
            this.TZ.Location = new System.Drawing.Point(288, 49);
            this.TZ.Name = "TZ";
            this.TZ.Size = new System.Drawing.Size(23, 16);
            this.TZ.TabIndex = 7;
            this.TZ.Text = "TZ";
            this.TZ.Visible = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(480, 49);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(75, 16);
            this.label6.TabIndex = 8;
            this.label6.Text = "State Area";
            this.label6.Visible = false;
            // 
            // Area
            // 
            this.Area.AutoSize = true;
            this.Area.Location = new System.Drawing.Point(561, 49);
            this.Area.Name = "Area";
            this.Area.Size = new System.Drawing.Size(38, 16);
            this.Area.TabIndex = 9;
            this.Area.Text = "Area";
            this.Area.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 79);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(123, 16);
            this.label5.TabIndex = 10;
            this.label5.Text = "Location: Latitude";
            this.label5.Visible = false;
            // 
            // LAT
            // 
            this.LAT.AutoSize = true;
            this.LAT.Location = new System.Drawing.Point(148, 79);
            this.LAT.Name = "LAT";
            this.LAT.Size = new System.Drawing.Size(54, 16);
            this.LAT.TabIndex = 11;
            this.LAT.Text = "88.8888";
            this.LAT.Visible = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(219, 79);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(72, 16);
            this.label8.TabIndex = 12;
            this.label8.Text = "Longitude";
            this.label8.Visible = false;
            // 
            // LON
            // 
            this.LON.AutoSize = true;
            this.LON.Location = new System.Drawing.Point(297, 79);
            this.LON.Name = "LON";
            this.LON.Size = new System.Drawing.Size(65, 16);
            this.LON.TabIndex = 13;
            this.LON.Text = "-888.8888";
            this.LON.Visible = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(380, 79);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(161, 16);
            this.label10.TabIndex = 14;
            this.label10.Text = "(Center of forecast area)";
            this.label10.Visible = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 49);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(118, 16);
            this.label7.TabIndex = 15;
            this.label7.Text = "NWS Designation";
            this.label7.Visible = false;
            // 
            // ID
            // 
            this.ID.AutoSize = true;
            this.ID.Location = new System.Drawing.Point(137, 49);
            this.ID.Name = "ID";
            this.ID.Size = new System.Drawing.Size(53, 16);
            this.ID.TabIndex = 16;
            this.ID.Text = "SSNNN";
            this.ID.Visible = false;
            // 
            // Save
            // 
            this.Save.Location = new System.Drawing.Point(816, 76);
            this.Save.Name = "Save";
            this.Save.Size = new System.Drawing.Size(75, 23);
            this.Save.TabIndex = 17;
            this.Save.Text = "Save";
            this.Save.UseVisualStyleBackColor = true;
            this.Save.Visible = false;
            this.Save.Click += new System.EventHandler(this.Save_Click);
            // 
            // MSG
            // 
            this.MSG.AutoSize = true;
            this.MSG.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MSG.ForeColor = System.Drawing.Color.MediumBlue;
            this.MSG.Location = new System.Drawing.Point(13, 63);
            this.MSG.Name = "MSG";
            this.MSG.Size = new System.Drawing.Size(471, 16);
            this.MSG.TabIndex = 18;
            this.MSG.Text = "Please wait -- retrieving forecast zones from the National Weather Service...";
            this.MSG.Visible = false;
            // 
            // NWSzoneSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(920, 124);
            this.Controls.Add(this.MSG);
            this.Controls.Add(this.Save);
            this.Controls.Add(this.ID);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.LON);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.LAT);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.Area);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.TZ);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.FIPS);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.County);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.State);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(926, 149);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(926, 149);
            this.Name = "NWSzoneSelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Forecast Zone";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NWSzoneSelect_FormClosing);
            this.Shown += new System.EventHandler(this.NWSzoneSelect_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox State;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox County;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label FIPS;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label TZ;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label Area;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label LAT;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label LON;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label ID;
        private System.Windows.Forms.Button Save;
        private System.Windows.Forms.Label MSG;
    }
}
