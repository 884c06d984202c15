namespace GenericHid
{
    partial class ConfigWU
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigWU));
            this.WeatherUnderground = new System.Windows.Forms.GroupBox();
            this.wuPassword = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.wuStationID = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.WeatherUnderground.SuspendLayout();
            this.SuspendLayout();
            // 
            // WeatherUnderground
            // 
            this.WeatherUnderground.Controls.Add(this.wuPassword);
            this.WeatherUnderground.Controls.Add(this.label10);
            this.WeatherUnderground.Controls.Add(this.wuStationID);
            this.WeatherUnderground.Controls.Add(this.label11);
            this.WeatherUnderground.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WeatherUnderground.Location = new System.Drawing.Point(12, 12);
            this.WeatherUnderground.Name = "WeatherUnderground";
            this.WeatherUnderground.Size = new System.Drawing.Size(335, 80);
            this.WeatherUnderground.TabIndex = 30;
            this.WeatherUnderground.TabStop = false;
            this.WeatherUnderground.Text = "Weather Underground";
            // 
            // wuPassword
            // 
            this.wuPassword.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wuPassword.Location = new System.Drawing.Point(86, 52);
            this.wuPassword.Name = "wuPassword";
            this.wuPassword.PasswordChar = '*';
            this.wuPassword.Size = new System.Drawing.Size(235, 22);
            this.wuPassword.TabIndex = 15;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(8, 29);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(70, 16);
            this.label10.TabIndex = 25;
            this.label10.Text = "Station ID";
            // 
            // wuStationID
            // 
            this.wuStationID.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.wuStationID.Location = new System.Drawing.Point(86, 26);
            this.wuStationID.Name = "wuStationID";
            this.wuStationID.Size = new System.Drawing.Size(235, 22);
            this.wuStationID.TabIndex = 14;
            this.wuStationID.Leave += new System.EventHandler(this.wuStationID_Leave);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(8, 55);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(69, 16);
            this.label11.TabIndex = 26;
            this.label11.Text = "Password";
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(272, 98);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 30);
            this.btnSave.TabIndex = 31;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // ConfigWU
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(359, 134);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.WeatherUnderground);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ConfigWU";
            this.Text = "Configure Weather Underground";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigWU_FormClosing);
            this.Load += new System.EventHandler(this.ConfigWU_Load);
            this.WeatherUnderground.ResumeLayout(false);
            this.WeatherUnderground.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox WeatherUnderground;
        private System.Windows.Forms.TextBox wuPassword;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox wuStationID;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button btnSave;
    }
}
