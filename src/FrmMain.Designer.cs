using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace GenericHid
{
    partial class FrmMain
    {
        private void UpdateRecords_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    DailyData dd = db.DailyData.Where(d => d.Date.DayOfYear == DateTime.Now.DayOfYear && d.Date.Year == DateTime.Now.Year).First();
                    RecordData.DayHighTemp = dd.OutTempHigh;
                    RecordData.DayHighTempWhen = dd.OutTempHighTime.ToLocalTime();
                    RecordData.DayLowTemp = dd.OutTempLow;
                    RecordData.DayLowTempWhen = dd.OutTempLowTime.ToLocalTime();
                    RecordData.DayHighPressure = dd.PressureHigh;
                    RecordData.DayHighPressureWhen = dd.PressureHighTime.ToLocalTime();
                    RecordData.DayLowPressure = dd.PressureLow;
                    RecordData.DayLowPressureWhen = dd.PressureLowTime.ToLocalTime();
                    RecordData.DayWindPeak = dd.WindSpeed;
                    RecordData.DayWindPeakWhen = dd.WindSpeedTime.ToLocalTime();
                }
                catch
                {
                    RecordData.DayHighTemp = curobs.Temp;
                    RecordData.DayHighTempWhen = DateTime.Now;
                    RecordData.DayLowTemp = curobs.Temp;
                    RecordData.DayLowTempWhen =  DateTime.Now;
                    RecordData.DayHighPressure = curobs.Baro;
                    RecordData.DayHighPressureWhen =  DateTime.Now;
                    RecordData.DayLowPressure = curobs.Baro;
                    RecordData.DayLowPressureWhen = DateTime.Now;
                    RecordData.DayWindPeak = curobs.WindSpeed;
                    RecordData.DayWindPeakWhen = DateTime.Now;
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try { 
                RecordData.MonthHighTemp = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year).Select(d => d.OutTempHigh).Max();
                RecordData.MonthHighTempWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year && d.OutTempHigh == RecordData.MonthHighTemp).Select(d => d.OutTempHighTime).First().ToLocalTime();
                }
                finally
                {
                    db?.Dispose();
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.MonthLowTemp = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year).Select(d => d.OutTempLow).Min();
                    RecordData.MonthLowTempWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year && d.OutTempLow == RecordData.MonthLowTemp).Select(d => d.OutTempLowTime).First().ToLocalTime();
                }
                finally
                {
                    db?.Dispose();
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.MonthHighPressure = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year).Select(d => d.PressureHigh).Max();
                    RecordData.MonthHighPressureWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year && d.PressureHigh == RecordData.MonthHighPressure).Select(d => d.PressureHighTime).First().ToLocalTime();
                }
                finally
                {
                    db?.Dispose();
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.MonthLowPressure = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year).Select(d => d.PressureLow).Min();
                    RecordData.MonthLowPressureWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year && d.PressureLow == RecordData.MonthLowPressure).Select(d => d.PressureLowTime).First().ToLocalTime();
                }
                finally
                {
                    db?.Dispose();
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.MonthWindPeak = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year).Select(d => d.WindSpeed).Max();
                    RecordData.MonthWindPeakWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year && d.WindSpeed == RecordData.MonthWindPeak).Select(d => d.WindSpeedTime).First().ToLocalTime();
                }
                finally
                {
                    db?.Dispose();
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.MonthRain = (float)db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year).Select(d => d.RainTotal).Max();
                    RecordData.MonthRainWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.Date.Year == DateTime.Now.Year && d.RainTotal == RecordData.MonthRain).Select(d => d.Date).First();
                }
                finally
                {
                    db?.Dispose();
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.AllHighTemp = db.DailyData.Select(d => d.OutTempHigh).Max();
                    RecordData.AllHighTempWhen = db.DailyData.Where(d => d.OutTempHigh == RecordData.AllHighTemp).Select(d => d.OutTempHighTime).First().ToLocalTime();
                }
                finally
                {
                    db?.Dispose();
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.AllLowTemp = db.DailyData.Select(d => d.OutTempLow).Min();
                    RecordData.AllLowTempWhen = db.DailyData.Where(d => d.OutTempLow == RecordData.AllLowTemp).Select(d => d.OutTempLowTime).First().ToLocalTime();
                }
                finally
                {
                    db?.Dispose();
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.AllHighPressure = db.DailyData.Select(d => d.PressureHigh).Max();
                    RecordData.AllHighPressureWhen = db.DailyData.Where(d => d.PressureHigh == RecordData.AllHighPressure).Select(d => d.PressureHighTime).First().ToLocalTime();
                }
                finally
                {
                    db?.Dispose();
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.AllLowPressure = db.DailyData.Select(d => d.PressureLow).Min();
                    RecordData.AllLowPressureWhen = db.DailyData.Where(d => d.PressureLow == RecordData.AllLowPressure).Select(d => d.PressureLowTime).First().ToLocalTime();
                }
                finally
                {
                    db?.Dispose();
                }

            }

            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.AllWindPeak = db.DailyData.Select(d => d.WindSpeed).Max();
                    RecordData.AllWindPeakWhen = db.DailyData.Where(d => d.WindSpeed == RecordData.AllWindPeak).Select(d => d.WindSpeedTime).First().ToLocalTime();
                }
                finally
                {
                    db?.Dispose();
                }

            }


            using (VISReader db = new VISReader(options.SQLConnectString))
            {

                try
                {
                    RecordData.AllRain = (float)db.DailyData.Select(d => d.RainTotal).Max();
                    RecordData.AllRainWhen = db.DailyData.Where(d => d.RainTotal == RecordData.AllRain).Select(d => d.Date).First();
                }
                finally
                {
                    db?.Dispose();
                }

            }
        }

        private void UpdateRecords_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            SQLSaveThread.BackColor = Color.Black;
            SQLsave.ForeColor = e.Error != null ? Color.Red : Color.Green;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelReadings = new System.Windows.Forms.FlowLayoutPanel();
            this.TempF = new System.Windows.Forms.Label();
            this.Humidity = new System.Windows.Forms.Label();
            this.IndoorT = new System.Windows.Forms.Label();
            this.IndoorH = new System.Windows.Forms.Label();
            this.WindDir = new System.Windows.Forms.Label();
            this.WindDirDeg = new System.Windows.Forms.Label();
            this.WindSpeedMPH = new System.Windows.Forms.Label();
            this.BaroinHg = new System.Windows.Forms.Label();
            this.RainfallToday = new System.Windows.Forms.Label();
            this.RainRate = new System.Windows.Forms.Label();
            this.TempTrend = new System.Windows.Forms.PictureBox();
            this.HumTrend = new System.Windows.Forms.PictureBox();
            this.BaroTrend = new System.Windows.Forms.PictureBox();
            this.Channel = new System.Windows.Forms.Label();
            this.SensorID = new System.Windows.Forms.Label();
            this.OpMode = new System.Windows.Forms.Label();
            this.BaroFUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.panelStatus = new System.Windows.Forms.FlowLayoutPanel();
            this.R1status = new System.Windows.Forms.Label();
            this.R2status = new System.Windows.Forms.Label();
            this.R2progress = new System.Windows.Forms.ProgressBar();
            this.R2NextRead = new System.Windows.Forms.Label();
            this.R3status = new System.Windows.Forms.Label();
            this.R3progress = new System.Windows.Forms.ProgressBar();
            this.R3NextRead = new System.Windows.Forms.Label();
            this.R3data = new System.Windows.Forms.Label();
            this.LastValid = new System.Windows.Forms.Label();
            this.RID4records = new System.Windows.Forms.Label();
            this.ConsoleTime = new System.Windows.Forms.Label();
            this.ResyncCount = new System.Windows.Forms.Label();
            this.LogLength = new System.Windows.Forms.Label();
            this.ThreadCount = new System.Windows.Forms.Label();
            this.LogToFile = new System.Windows.Forms.Label();
            this.CG = new System.Windows.Forms.Label();
            this.MWCG = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.MiniWebReq = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.panelServices = new System.Windows.Forms.FlowLayoutPanel();
            this.NWS = new System.Windows.Forms.Label();
            this.WURF = new System.Windows.Forms.Label();
            this.PWS = new System.Windows.Forms.Label();
            this.WB = new System.Windows.Forms.Label();
            this.MBW = new System.Windows.Forms.Label();
            this.CWOP = new System.Windows.Forms.Label();
            this.WSUP = new System.Windows.Forms.Label();
            this.SQLsave = new System.Windows.Forms.Label();
            this.SQLEN = new System.Windows.Forms.Label();
            this.SQLAP = new System.Windows.Forms.Label();
            this.IntervalSave = new System.Windows.Forms.Label();
            this.lblEmail = new System.Windows.Forms.Label();
            this.panelLamps = new System.Windows.Forms.FlowLayoutPanel();
            this.R1Thread = new System.Windows.Forms.Label();
            this.R2Thread = new System.Windows.Forms.Label();
            this.R3Thread = new System.Windows.Forms.Label();
            this.ALThread = new System.Windows.Forms.Label();
            this.SQLSaveThread = new System.Windows.Forms.Label();
            this.ChartThread = new System.Windows.Forms.Label();
            this.GCollect = new System.Windows.Forms.Label();
            this.SIThread = new System.Windows.Forms.Label();
            this.MWCGThread = new System.Windows.Forms.Label();
            this.NotifyThread = new System.Windows.Forms.Label();
            this.SQLNotifyThread = new System.Windows.Forms.Label();
            this.SQLAPThread = new System.Windows.Forms.Label();
            this.WUThread = new System.Windows.Forms.Label();
            this.PWSThread = new System.Windows.Forms.Label();
            this.WBThread = new System.Windows.Forms.Label();
            this.CWOPThread = new System.Windows.Forms.Label();
            this.NWSThread = new System.Windows.Forms.Label();
            this.DailyProc = new System.Windows.Forms.Label();
            this.R2CAL = new System.Windows.Forms.Label();
            this.PMT = new System.Windows.Forms.Label();
            this.P0 = new System.Windows.Forms.Label();
            this.P1 = new System.Windows.Forms.Label();
            this.P2 = new System.Windows.Forms.Label();
            this.P3 = new System.Windows.Forms.Label();
            this.panelRaw = new System.Windows.Forms.FlowLayoutPanel();
            this.RAW1display = new System.Windows.Forms.Label();
            this.RAW2display = new System.Windows.Forms.Label();
            this.RAW3display = new System.Windows.Forms.TextBox();
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.Options = new System.Windows.Forms.Button();
            this.showGraphs = new System.Windows.Forms.Button();
            this.Report = new System.Windows.Forms.Button();
            this.ForumButton = new System.Windows.Forms.Button();
            this.Help = new System.Windows.Forms.Button();
            this.ExpandDisp = new System.Windows.Forms.Button();
            this.Marquee = new System.Windows.Forms.Label();
            this.LogMessageBox = new System.Windows.Forms.TextBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.BGReadR3 = new System.ComponentModel.BackgroundWorker();
            this.save18Sdata = new System.ComponentModel.BackgroundWorker();
            this.saveSQLdata = new System.ComponentModel.BackgroundWorker();
            this.UpdateRecords = new System.ComponentModel.BackgroundWorker();
            this.UpdateRecordsCurobs = new System.ComponentModel.BackgroundWorker();
            this.AcuLinkSend = new System.ComponentModel.BackgroundWorker();
            this.CWOPsend = new System.ComponentModel.BackgroundWorker();
            this.NWSget = new System.ComponentModel.BackgroundWorker();
            this.WBupdate = new System.ComponentModel.BackgroundWorker();
            this.WUupdate = new System.ComponentModel.BackgroundWorker();
            this.PWSupdate = new System.ComponentModel.BackgroundWorker();
            this.Notifier = new System.ComponentModel.BackgroundWorker();
            this.SQLnotifier = new System.ComponentModel.BackgroundWorker();
            this.APExecute = new System.ComponentModel.BackgroundWorker();
            this.SQLbackup = new System.ComponentModel.BackgroundWorker();
            this.DoClockSync = new System.ComponentModel.BackgroundWorker();
            this.GenCharts = new System.ComponentModel.BackgroundWorker();
            this.panelReadings.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.panelServices.SuspendLayout();
            this.panelLamps.SuspendLayout();
            this.panelRaw.SuspendLayout();
            this.panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BaroFUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelReadings
            // 
            this.panelReadings.AutoSize = true;
            this.panelReadings.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelReadings.Name = "panelReadings";
            this.panelReadings.Controls.Add(this.TempF);
            this.panelReadings.Controls.Add(this.Humidity);
            this.panelReadings.Controls.Add(this.IndoorT);
            this.panelReadings.Controls.Add(this.IndoorH);
            this.panelReadings.Controls.Add(this.WindDir);
            this.panelReadings.Controls.Add(this.WindDirDeg);
            this.panelReadings.Controls.Add(this.WindSpeedMPH);
            this.panelReadings.Controls.Add(this.BaroinHg);
            this.panelReadings.Controls.Add(this.RainfallToday);
            this.panelReadings.Controls.Add(this.RainRate);
            this.panelReadings.Controls.Add(this.TempTrend);
            this.panelReadings.Controls.Add(this.HumTrend);
            this.panelReadings.Controls.Add(this.BaroTrend);
            this.panelReadings.Controls.Add(this.Channel);
            this.panelReadings.Controls.Add(this.SensorID);
            this.panelReadings.Controls.Add(this.OpMode);
            this.panelReadings.Controls.Add(this.BaroFUpDown1);
            // 
            // TempF
            // 
            this.TempF.AutoSize = true;
            this.TempF.Name = "TempF";
            this.TempF.Text = "---";
            this.TempF.Click += new System.EventHandler(this.TempF_Click);
            // 
            // Humidity
            // 
            this.Humidity.AutoSize = true;
            this.Humidity.Name = "Humidity";
            this.Humidity.Text = "---";
            this.Humidity.Click += new System.EventHandler(this.Humidity_Click);
            // 
            // IndoorT
            // 
            this.IndoorT.AutoSize = true;
            this.IndoorT.Name = "IndoorT";
            this.IndoorT.Text = "---";
            // 
            // IndoorH
            // 
            this.IndoorH.AutoSize = true;
            this.IndoorH.Name = "IndoorH";
            this.IndoorH.Text = "---";
            // 
            // WindDir
            // 
            this.WindDir.AutoSize = true;
            this.WindDir.Name = "WindDir";
            this.WindDir.Text = "---";
            // 
            // WindDirDeg
            // 
            this.WindDirDeg.AutoSize = true;
            this.WindDirDeg.Name = "WindDirDeg";
            this.WindDirDeg.Text = "---";
            // 
            // WindSpeedMPH
            // 
            this.WindSpeedMPH.AutoSize = true;
            this.WindSpeedMPH.Name = "WindSpeedMPH";
            this.WindSpeedMPH.Text = "---";
            // 
            // BaroinHg
            // 
            this.BaroinHg.AutoSize = true;
            this.BaroinHg.Name = "BaroinHg";
            this.BaroinHg.Text = "---";
            this.BaroinHg.Click += new System.EventHandler(this.BaroinHg_Click);
            // 
            // RainfallToday
            // 
            this.RainfallToday.AutoSize = true;
            this.RainfallToday.Name = "RainfallToday";
            this.RainfallToday.Text = "---";
            this.RainfallToday.Click += new System.EventHandler(this.RainfallToday_Click);
            // 
            // RainRate
            // 
            this.RainRate.AutoSize = true;
            this.RainRate.Name = "RainRate";
            this.RainRate.Text = "---";
            // 
            // TempTrend
            // 
            this.TempTrend.Size = new System.Drawing.Size(16, 16);
            this.TempTrend.Name = "TempTrend";
            // 
            // HumTrend
            // 
            this.HumTrend.Size = new System.Drawing.Size(16, 16);
            this.HumTrend.Name = "HumTrend";
            // 
            // BaroTrend
            // 
            this.BaroTrend.Size = new System.Drawing.Size(16, 16);
            this.BaroTrend.Name = "BaroTrend";
            // 
            // Channel
            // 
            this.Channel.AutoSize = true;
            this.Channel.Name = "Channel";
            this.Channel.Text = "-";
            // 
            // SensorID
            // 
            this.SensorID.AutoSize = true;
            this.SensorID.Name = "SensorID";
            this.SensorID.Text = "Sensor ID";
            // 
            // OpMode
            // 
            this.OpMode.AutoSize = true;
            this.OpMode.Name = "OpMode";
            this.OpMode.Text = "USB MODE";
            // 
            // BaroFUpDown1
            // 
            this.BaroFUpDown1.Minimum = new decimal(new int[] { 100, 0, 0, -2147483648 });
            this.BaroFUpDown1.Size = new System.Drawing.Size(50, 20);
            this.BaroFUpDown1.Visible = false;
            this.BaroFUpDown1.Name = "BaroFUpDown1";
            // 
            // panelStatus
            // 
            this.panelStatus.AutoSize = true;
            this.panelStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Controls.Add(this.R1status);
            this.panelStatus.Controls.Add(this.R2status);
            this.panelStatus.Controls.Add(this.R2progress);
            this.panelStatus.Controls.Add(this.R2NextRead);
            this.panelStatus.Controls.Add(this.R3status);
            this.panelStatus.Controls.Add(this.R3progress);
            this.panelStatus.Controls.Add(this.R3NextRead);
            this.panelStatus.Controls.Add(this.R3data);
            this.panelStatus.Controls.Add(this.LastValid);
            this.panelStatus.Controls.Add(this.RID4records);
            this.panelStatus.Controls.Add(this.ConsoleTime);
            this.panelStatus.Controls.Add(this.ResyncCount);
            this.panelStatus.Controls.Add(this.LogLength);
            this.panelStatus.Controls.Add(this.ThreadCount);
            this.panelStatus.Controls.Add(this.LogToFile);
            this.panelStatus.Controls.Add(this.CG);
            this.panelStatus.Controls.Add(this.MWCG);
            this.panelStatus.Controls.Add(this.label21);
            this.panelStatus.Controls.Add(this.MiniWebReq);
            this.panelStatus.Controls.Add(this.label22);
            // 
            // R1status
            // 
            this.R1status.AutoSize = true;
            this.R1status.Name = "R1status";
            this.R1status.Text = "R1";
            // 
            // R2status
            // 
            this.R2status.AutoSize = true;
            this.R2status.Name = "R2status";
            this.R2status.Text = "R2";
            // 
            // R2progress
            // 
            this.R2progress.Maximum = 60;
            this.R2progress.Size = new System.Drawing.Size(60, 12);
            this.R2progress.Name = "R2progress";
            // 
            // R2NextRead
            // 
            this.R2NextRead.AutoSize = true;
            this.R2NextRead.Name = "R2NextRead";
            this.R2NextRead.Text = "";
            // 
            // R3status
            // 
            this.R3status.AutoSize = true;
            this.R3status.Name = "R3status";
            this.R3status.Text = "R3";
            // 
            // R3progress
            // 
            this.R3progress.Maximum = 100;
            this.R3progress.Size = new System.Drawing.Size(60, 12);
            this.R3progress.Name = "R3progress";
            // 
            // R3NextRead
            // 
            this.R3NextRead.AutoSize = true;
            this.R3NextRead.Name = "R3NextRead";
            this.R3NextRead.Text = "";
            // 
            // R3data
            // 
            this.R3data.AutoSize = true;
            this.R3data.Name = "R3data";
            this.R3data.Text = "";
            // 
            // LastValid
            // 
            this.LastValid.AutoSize = true;
            this.LastValid.Name = "LastValid";
            this.LastValid.Text = "";
            // 
            // RID4records
            // 
            this.RID4records.AutoSize = true;
            this.RID4records.Name = "RID4records";
            this.RID4records.Text = "";
            this.RID4records.Click += new System.EventHandler(this.RID4records_Click);
            // 
            // ConsoleTime
            // 
            this.ConsoleTime.AutoSize = true;
            this.ConsoleTime.Name = "ConsoleTime";
            this.ConsoleTime.Text = "";
            // 
            // ResyncCount
            // 
            this.ResyncCount.AutoSize = true;
            this.ResyncCount.Name = "ResyncCount";
            this.ResyncCount.Visible = false;
            this.ResyncCount.Text = "";
            // 
            // LogLength
            // 
            this.LogLength.AutoSize = true;
            this.LogLength.Name = "LogLength";
            this.LogLength.Text = "";
            // 
            // ThreadCount
            // 
            this.ThreadCount.AutoSize = true;
            this.ThreadCount.Name = "ThreadCount";
            this.ThreadCount.Text = "";
            // 
            // LogToFile
            // 
            this.LogToFile.AutoSize = true;
            this.LogToFile.Name = "LogToFile";
            this.LogToFile.Visible = false;
            this.LogToFile.Text = "LOG";
            // 
            // CG
            // 
            this.CG.AutoSize = true;
            this.CG.Name = "CG";
            this.CG.Visible = false;
            this.CG.Text = "CG";
            // 
            // MWCG
            // 
            this.MWCG.AutoSize = true;
            this.MWCG.Name = "MWCG";
            this.MWCG.Visible = false;
            this.MWCG.Text = "MWCG";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Name = "label21";
            this.label21.Visible = false;
            this.label21.Text = "MiniWeb";
            // 
            // MiniWebReq
            // 
            this.MiniWebReq.AutoSize = true;
            this.MiniWebReq.Name = "MiniWebReq";
            this.MiniWebReq.Visible = false;
            this.MiniWebReq.Text = "0";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Name = "label22";
            this.label22.Text = "R3";
            // 
            // panelServices
            // 
            this.panelServices.AutoSize = true;
            this.panelServices.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelServices.Name = "panelServices";
            this.panelServices.Controls.Add(this.NWS);
            this.panelServices.Controls.Add(this.WURF);
            this.panelServices.Controls.Add(this.PWS);
            this.panelServices.Controls.Add(this.WB);
            this.panelServices.Controls.Add(this.MBW);
            this.panelServices.Controls.Add(this.CWOP);
            this.panelServices.Controls.Add(this.WSUP);
            this.panelServices.Controls.Add(this.SQLsave);
            this.panelServices.Controls.Add(this.SQLEN);
            this.panelServices.Controls.Add(this.SQLAP);
            this.panelServices.Controls.Add(this.IntervalSave);
            this.panelServices.Controls.Add(this.lblEmail);
            // 
            // NWS
            // 
            this.NWS.AutoSize = true;
            this.NWS.Name = "NWS";
            this.NWS.Visible = false;
            this.NWS.Text = "NWS";
            // 
            // WURF
            // 
            this.WURF.AutoSize = true;
            this.WURF.Name = "WURF";
            this.WURF.Visible = false;
            this.WURF.Text = "WU";
            this.WURF.Click += new System.EventHandler(this.WURF_Click);
            // 
            // PWS
            // 
            this.PWS.AutoSize = true;
            this.PWS.Name = "PWS";
            this.PWS.Visible = false;
            this.PWS.Text = "PWS";
            this.PWS.Click += new System.EventHandler(this.PWS_Click);
            // 
            // WB
            // 
            this.WB.AutoSize = true;
            this.WB.Name = "WB";
            this.WB.Visible = false;
            this.WB.Text = "WB";
            this.WB.Click += new System.EventHandler(this.WB_Click);
            // 
            // MBW
            // 
            this.MBW.AutoSize = true;
            this.MBW.Name = "MBW";
            this.MBW.Visible = false;
            this.MBW.Text = "MBW";
            this.MBW.Click += new System.EventHandler(this.MBW_Click);
            // 
            // CWOP
            // 
            this.CWOP.AutoSize = true;
            this.CWOP.Name = "CWOP";
            this.CWOP.Text = "CWOP";
            this.CWOP.Click += new System.EventHandler(this.CWOP_Click);
            // 
            // WSUP
            // 
            this.WSUP.AutoSize = true;
            this.WSUP.Name = "WSUP";
            this.WSUP.Visible = false;
            this.WSUP.Text = "WEB";
            this.WSUP.Click += new System.EventHandler(this.WSUP_Click);
            // 
            // SQLsave
            // 
            this.SQLsave.AutoSize = true;
            this.SQLsave.Name = "SQLsave";
            this.SQLsave.Text = "SQL";
            this.SQLsave.Click += new System.EventHandler(this.SQLsave_Click);
            // 
            // SQLEN
            // 
            this.SQLEN.AutoSize = true;
            this.SQLEN.Name = "SQLEN";
            this.SQLEN.Text = "EN";
            this.SQLEN.Click += new System.EventHandler(this.SQLEN_Click);
            // 
            // SQLAP
            // 
            this.SQLAP.AutoSize = true;
            this.SQLAP.Name = "SQLAP";
            this.SQLAP.Text = "AP";
            this.SQLAP.Click += new System.EventHandler(this.SQLAP_Click);
            // 
            // IntervalSave
            // 
            this.IntervalSave.AutoSize = true;
            this.IntervalSave.Name = "IntervalSave";
            this.IntervalSave.Text = "18S";
            // 
            // lblEmail
            // 
            this.lblEmail.AutoSize = true;
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Text = "EMAIL";
            // 
            // panelLamps
            // 
            this.panelLamps.AutoSize = true;
            this.panelLamps.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLamps.Name = "panelLamps";
            this.panelLamps.Controls.Add(this.R1Thread);
            this.panelLamps.Controls.Add(this.R2Thread);
            this.panelLamps.Controls.Add(this.R3Thread);
            this.panelLamps.Controls.Add(this.ALThread);
            this.panelLamps.Controls.Add(this.SQLSaveThread);
            this.panelLamps.Controls.Add(this.ChartThread);
            this.panelLamps.Controls.Add(this.GCollect);
            this.panelLamps.Controls.Add(this.SIThread);
            this.panelLamps.Controls.Add(this.MWCGThread);
            this.panelLamps.Controls.Add(this.NotifyThread);
            this.panelLamps.Controls.Add(this.SQLNotifyThread);
            this.panelLamps.Controls.Add(this.SQLAPThread);
            this.panelLamps.Controls.Add(this.WUThread);
            this.panelLamps.Controls.Add(this.PWSThread);
            this.panelLamps.Controls.Add(this.WBThread);
            this.panelLamps.Controls.Add(this.CWOPThread);
            this.panelLamps.Controls.Add(this.NWSThread);
            this.panelLamps.Controls.Add(this.DailyProc);
            this.panelLamps.Controls.Add(this.R2CAL);
            this.panelLamps.Controls.Add(this.PMT);
            this.panelLamps.Controls.Add(this.P0);
            this.panelLamps.Controls.Add(this.P1);
            this.panelLamps.Controls.Add(this.P2);
            this.panelLamps.Controls.Add(this.P3);
            // 
            // R1Thread
            // 
            this.R1Thread.AutoSize = true;
            this.R1Thread.BackColor = System.Drawing.Color.Black;
            this.R1Thread.ForeColor = System.Drawing.Color.White;
            this.R1Thread.Name = "R1Thread";
            this.R1Thread.Text = "R1Thread";
            // 
            // R2Thread
            // 
            this.R2Thread.AutoSize = true;
            this.R2Thread.BackColor = System.Drawing.Color.Black;
            this.R2Thread.ForeColor = System.Drawing.Color.White;
            this.R2Thread.Name = "R2Thread";
            this.R2Thread.Text = "R2Thread";
            // 
            // R3Thread
            // 
            this.R3Thread.AutoSize = true;
            this.R3Thread.BackColor = System.Drawing.Color.Black;
            this.R3Thread.ForeColor = System.Drawing.Color.White;
            this.R3Thread.Name = "R3Thread";
            this.R3Thread.Text = "R3Thread";
            // 
            // ALThread
            // 
            this.ALThread.AutoSize = true;
            this.ALThread.BackColor = System.Drawing.Color.Black;
            this.ALThread.ForeColor = System.Drawing.Color.White;
            this.ALThread.Name = "ALThread";
            this.ALThread.Text = "ALThread";
            // 
            // SQLSaveThread
            // 
            this.SQLSaveThread.AutoSize = true;
            this.SQLSaveThread.BackColor = System.Drawing.Color.Black;
            this.SQLSaveThread.ForeColor = System.Drawing.Color.White;
            this.SQLSaveThread.Name = "SQLSaveThread";
            this.SQLSaveThread.Text = "SQLSaveThread";
            // 
            // ChartThread
            // 
            this.ChartThread.AutoSize = true;
            this.ChartThread.BackColor = System.Drawing.Color.Black;
            this.ChartThread.ForeColor = System.Drawing.Color.White;
            this.ChartThread.Name = "ChartThread";
            this.ChartThread.Text = "ChartThread";
            // 
            // GCollect
            // 
            this.GCollect.AutoSize = true;
            this.GCollect.BackColor = System.Drawing.Color.Black;
            this.GCollect.ForeColor = System.Drawing.Color.White;
            this.GCollect.Name = "GCollect";
            this.GCollect.Text = "GCollect";
            // 
            // SIThread
            // 
            this.SIThread.AutoSize = true;
            this.SIThread.BackColor = System.Drawing.Color.Black;
            this.SIThread.ForeColor = System.Drawing.Color.White;
            this.SIThread.Name = "SIThread";
            this.SIThread.Text = "SIThread";
            // 
            // MWCGThread
            // 
            this.MWCGThread.AutoSize = true;
            this.MWCGThread.BackColor = System.Drawing.Color.Black;
            this.MWCGThread.ForeColor = System.Drawing.Color.White;
            this.MWCGThread.Name = "MWCGThread";
            this.MWCGThread.Text = "MWCGThread";
            // 
            // NotifyThread
            // 
            this.NotifyThread.AutoSize = true;
            this.NotifyThread.BackColor = System.Drawing.Color.Black;
            this.NotifyThread.ForeColor = System.Drawing.Color.White;
            this.NotifyThread.Name = "NotifyThread";
            this.NotifyThread.Text = "NotifyThread";
            // 
            // SQLNotifyThread
            // 
            this.SQLNotifyThread.AutoSize = true;
            this.SQLNotifyThread.BackColor = System.Drawing.Color.Black;
            this.SQLNotifyThread.ForeColor = System.Drawing.Color.White;
            this.SQLNotifyThread.Name = "SQLNotifyThread";
            this.SQLNotifyThread.Text = "SQLNotifyThread";
            // 
            // SQLAPThread
            // 
            this.SQLAPThread.AutoSize = true;
            this.SQLAPThread.BackColor = System.Drawing.Color.Black;
            this.SQLAPThread.ForeColor = System.Drawing.Color.White;
            this.SQLAPThread.Name = "SQLAPThread";
            this.SQLAPThread.Text = "SQLAPThread";
            // 
            // WUThread
            // 
            this.WUThread.AutoSize = true;
            this.WUThread.BackColor = System.Drawing.Color.Black;
            this.WUThread.ForeColor = System.Drawing.Color.White;
            this.WUThread.Name = "WUThread";
            this.WUThread.Text = "WUThread";
            // 
            // PWSThread
            // 
            this.PWSThread.AutoSize = true;
            this.PWSThread.BackColor = System.Drawing.Color.Black;
            this.PWSThread.ForeColor = System.Drawing.Color.White;
            this.PWSThread.Name = "PWSThread";
            this.PWSThread.Text = "PWSThread";
            // 
            // WBThread
            // 
            this.WBThread.AutoSize = true;
            this.WBThread.BackColor = System.Drawing.Color.Black;
            this.WBThread.ForeColor = System.Drawing.Color.White;
            this.WBThread.Name = "WBThread";
            this.WBThread.Text = "WBThread";
            // 
            // CWOPThread
            // 
            this.CWOPThread.AutoSize = true;
            this.CWOPThread.BackColor = System.Drawing.Color.Black;
            this.CWOPThread.ForeColor = System.Drawing.Color.White;
            this.CWOPThread.Name = "CWOPThread";
            this.CWOPThread.Text = "CWOPThread";
            // 
            // NWSThread
            // 
            this.NWSThread.AutoSize = true;
            this.NWSThread.BackColor = System.Drawing.Color.Black;
            this.NWSThread.ForeColor = System.Drawing.Color.White;
            this.NWSThread.Name = "NWSThread";
            this.NWSThread.Text = "NWSThread";
            // 
            // DailyProc
            // 
            this.DailyProc.AutoSize = true;
            this.DailyProc.BackColor = System.Drawing.Color.Black;
            this.DailyProc.ForeColor = System.Drawing.Color.White;
            this.DailyProc.Name = "DailyProc";
            this.DailyProc.Text = "DailyProc";
            // 
            // R2CAL
            // 
            this.R2CAL.AutoSize = true;
            this.R2CAL.BackColor = System.Drawing.Color.Black;
            this.R2CAL.ForeColor = System.Drawing.Color.White;
            this.R2CAL.Name = "R2CAL";
            this.R2CAL.Text = "R2CAL";
            // 
            // PMT
            // 
            this.PMT.AutoSize = true;
            this.PMT.BackColor = System.Drawing.Color.Black;
            this.PMT.ForeColor = System.Drawing.Color.White;
            this.PMT.Name = "PMT";
            this.PMT.Text = "PMT";
            // 
            // P0
            // 
            this.P0.AutoSize = true;
            this.P0.BackColor = System.Drawing.Color.Black;
            this.P0.ForeColor = System.Drawing.Color.White;
            this.P0.Name = "P0";
            this.P0.Text = "P0";
            // 
            // P1
            // 
            this.P1.AutoSize = true;
            this.P1.BackColor = System.Drawing.Color.Black;
            this.P1.ForeColor = System.Drawing.Color.White;
            this.P1.Name = "P1";
            this.P1.Text = "P1";
            // 
            // P2
            // 
            this.P2.AutoSize = true;
            this.P2.BackColor = System.Drawing.Color.Black;
            this.P2.ForeColor = System.Drawing.Color.White;
            this.P2.Name = "P2";
            this.P2.Text = "P2";
            // 
            // P3
            // 
            this.P3.AutoSize = true;
            this.P3.BackColor = System.Drawing.Color.Black;
            this.P3.ForeColor = System.Drawing.Color.White;
            this.P3.Name = "P3";
            this.P3.Text = "P3";
            // 
            // panelRaw
            // 
            this.panelRaw.AutoSize = true;
            this.panelRaw.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelRaw.Name = "panelRaw";
            this.panelRaw.Controls.Add(this.RAW1display);
            this.panelRaw.Controls.Add(this.RAW2display);
            this.panelRaw.Controls.Add(this.RAW3display);
            // 
            // RAW1display
            // 
            this.RAW1display.AutoSize = true;
            this.RAW1display.Name = "RAW1display";
            this.RAW1display.Text = "";
            // 
            // RAW2display
            // 
            this.RAW2display.AutoSize = true;
            this.RAW2display.Name = "RAW2display";
            this.RAW2display.Text = "";
            // 
            // RAW3display
            // 
            this.RAW3display.Multiline = true;
            this.RAW3display.ReadOnly = true;
            this.RAW3display.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.RAW3display.Size = new System.Drawing.Size(700, 40);
            this.RAW3display.Name = "RAW3display";
            this.RAW3display.Text = "";
            // 
            // panelButtons
            // 
            this.panelButtons.AutoSize = true;
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Controls.Add(this.Options);
            this.panelButtons.Controls.Add(this.showGraphs);
            this.panelButtons.Controls.Add(this.Report);
            this.panelButtons.Controls.Add(this.ForumButton);
            this.panelButtons.Controls.Add(this.Help);
            this.panelButtons.Controls.Add(this.ExpandDisp);
            // 
            // Options
            // 
            this.Options.AutoSize = true;
            this.Options.Name = "Options";
            this.Options.Text = "Options";
            this.Options.Click += new System.EventHandler(this.Options_Click);
            // 
            // showGraphs
            // 
            this.showGraphs.AutoSize = true;
            this.showGraphs.Enabled = false;
            this.showGraphs.Name = "showGraphs";
            this.showGraphs.Text = "Chart";
            this.showGraphs.Click += new System.EventHandler(this.showGraphs_Click);
            // 
            // Report
            // 
            this.Report.AutoSize = true;
            this.Report.Enabled = false;
            this.Report.Name = "Report";
            this.Report.Text = "Report";
            this.Report.Click += new System.EventHandler(this.Report_Click);
            // 
            // ForumButton
            // 
            this.ForumButton.AutoSize = true;
            this.ForumButton.Name = "ForumButton";
            this.ForumButton.Text = "Forum";
            this.ForumButton.Click += new System.EventHandler(this.ForumButton_Click);
            // 
            // Help
            // 
            this.Help.AutoSize = true;
            this.Help.Name = "Help";
            this.Help.Text = "Help";
            this.Help.Click += new System.EventHandler(this.Help_Click);
            // 
            // ExpandDisp
            // 
            this.ExpandDisp.AutoSize = true;
            this.ExpandDisp.Name = "ExpandDisp";
            this.ExpandDisp.Text = "v";
            this.ExpandDisp.Click += new System.EventHandler(this.ExpandDisp_Click);
            // 
            // Marquee
            // 
            this.Marquee.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Marquee.Dock = System.Windows.Forms.DockStyle.Top;
            this.Marquee.Name = "Marquee";
            this.Marquee.Padding = new System.Windows.Forms.Padding(3);
            this.Marquee.Size = new System.Drawing.Size(760, 36);
            this.Marquee.Text = "";
            this.Marquee.Click += new System.EventHandler(this.Marquee_Click);
            // 
            // LogMessageBox
            // 
            this.LogMessageBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogMessageBox.Multiline = true;
            this.LogMessageBox.Name = "LogMessageBox";
            this.LogMessageBox.ReadOnly = true;
            this.LogMessageBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.LogMessageBox.TextChanged += new System.EventHandler(this.LogMessageBox_TextChanged);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipText = "VIS Reader is running";
            this.notifyIcon1.Icon = System.Drawing.SystemIcons.Application;
            this.notifyIcon1.Text = "VIS Reader";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // BGReadR3
            // 
            this.BGReadR3.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BGReadR3_DoWork);
            this.BGReadR3.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BGReadR3_RunWorkerCompleted);
            // 
            // save18Sdata
            // 
            this.save18Sdata.DoWork += new System.ComponentModel.DoWorkEventHandler(this.save18Sdata_DoWork);
            this.save18Sdata.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.save18Sdata_RunWorkerCompleted);
            // 
            // saveSQLdata
            // 
            this.saveSQLdata.DoWork += new System.ComponentModel.DoWorkEventHandler(this.saveSQLdata_DoWork);
            this.saveSQLdata.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.saveSQLdata_RunWorkerCompleted);
            // 
            // UpdateRecords
            // 
            this.UpdateRecords.DoWork += new System.ComponentModel.DoWorkEventHandler(this.UpdateRecords_DoWork);
            this.UpdateRecords.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.UpdateRecords_RunWorkerCompleted);
            // 
            // UpdateRecordsCurobs
            // 
            this.UpdateRecordsCurobs.DoWork += new System.ComponentModel.DoWorkEventHandler(this.UpdateRecordsCurobs_DoWork);
            this.UpdateRecordsCurobs.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.UpdateRecordsCurobs_RunWorkerCompleted);
            // 
            // AcuLinkSend
            // 
            this.AcuLinkSend.DoWork += new System.ComponentModel.DoWorkEventHandler(this.AcuLinkSend_DoWork);
            this.AcuLinkSend.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.AcuLinkSend_RunWorkerCompleted);
            // 
            // CWOPsend
            // 
            this.CWOPsend.DoWork += new System.ComponentModel.DoWorkEventHandler(this.CWOPsend_DoWork);
            this.CWOPsend.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.CWOPsend_RunWorkerCompleted);
            // 
            // NWSget
            // 
            this.NWSget.DoWork += new System.ComponentModel.DoWorkEventHandler(this.NWSget_DoWork);
            this.NWSget.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.NWSget_RunWorkerCompleted);
            // 
            // WBupdate
            // 
            this.WBupdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.WBupdate_DoWork);
            this.WBupdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.WBupdate_RunWorkerCompleted);
            // 
            // WUupdate
            // 
            this.WUupdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.WUupdate_DoWork);
            this.WUupdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.WUupdate_RunWorkerCompleted);
            // 
            // PWSupdate
            // 
            this.PWSupdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.PWSupdate_DoWork);
            this.PWSupdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.PWSupdate_RunWorkerCompleted);
            // 
            // Notifier
            // 
            this.Notifier.DoWork += new System.ComponentModel.DoWorkEventHandler(this.Notifier_DoWork);
            this.Notifier.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.Notifier_RunWorkerCompleted);
            // 
            // SQLnotifier
            // 
            this.SQLnotifier.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SQLnotifier_DoWork);
            this.SQLnotifier.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.SQLnotifier_RunWorkerCompleted);
            // 
            // APExecute
            // 
            this.APExecute.DoWork += new System.ComponentModel.DoWorkEventHandler(this.APExecute_DoWork);
            this.APExecute.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.APExecute_RunWorkerCompleted);
            // 
            // SQLbackup
            // 
            this.SQLbackup.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SQLbackup_DoWork);
            this.SQLbackup.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.SQLbackup_RunWorkerCompleted);
            // 
            // DoClockSync
            // 
            this.DoClockSync.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DoClockSync_DoWork);
            this.DoClockSync.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.DoClockSync_RunWorkerCompleted);
            // 
            // GenCharts
            // 
            this.GenCharts.DoWork += new System.ComponentModel.DoWorkEventHandler(this.GenCharts_DoWork);
            this.GenCharts.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.GenCharts_RunWorkerCompleted);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 540);
            this.Controls.Add(this.LogMessageBox);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelRaw);
            this.Controls.Add(this.panelLamps);
            this.Controls.Add(this.panelServices);
            this.Controls.Add(this.panelStatus);
            this.Controls.Add(this.panelReadings);
            this.Controls.Add(this.Marquee);
            this.Name = "FrmMain";
            this.Text = "VIS Reader";
            this.Closed += new System.EventHandler(this.frmMain_Closed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMain_FormClosing_1);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FrmMain_HelpRequested);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.panelReadings.ResumeLayout(false);
            this.panelReadings.PerformLayout();
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            this.panelServices.ResumeLayout(false);
            this.panelServices.PerformLayout();
            this.panelLamps.ResumeLayout(false);
            this.panelLamps.PerformLayout();
            this.panelRaw.ResumeLayout(false);
            this.panelRaw.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BaroFUpDown1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel panelReadings;
        private System.Windows.Forms.FlowLayoutPanel panelStatus;
        private System.Windows.Forms.FlowLayoutPanel panelServices;
        private System.Windows.Forms.FlowLayoutPanel panelLamps;
        private System.Windows.Forms.FlowLayoutPanel panelRaw;
        private System.Windows.Forms.FlowLayoutPanel panelButtons;
        private System.Windows.Forms.Label IndoorT;
        private System.Windows.Forms.Label ThreadCount;
        private System.Windows.Forms.Button Options;
        private System.Windows.Forms.Button Help;

        internal System.Windows.Forms.TextBox LogMessageBox;
        private System.Windows.Forms.TextBox RAW3display;
        private System.Windows.Forms.Label Marquee;
        private System.Windows.Forms.Label R1status;
        private System.Windows.Forms.Label R2status;
        private System.Windows.Forms.Label R3status;
        private System.Windows.Forms.Label ConsoleTime;
        private System.Windows.Forms.Label NWS;
        private System.Windows.Forms.Label WB;
        private System.Windows.Forms.Label WURF;
        private System.Windows.Forms.Label MBW;
        private System.Windows.Forms.Label CG;
        private System.Windows.Forms.Label MWCG;
        private System.Windows.Forms.Label SQLsave;
        private System.Windows.Forms.Label SQLEN;
        private System.Windows.Forms.Label SQLAP;
        private System.Windows.Forms.Label IntervalSave;
        private System.Windows.Forms.Label lblEmail;
        private System.Windows.Forms.Label LogToFile;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label TempF;
        private System.Windows.Forms.Label WindDir;
        private System.Windows.Forms.Label WindDirDeg;
        private System.Windows.Forms.Label BaroinHg;
        private System.Windows.Forms.Label WindSpeedMPH;
        private System.Windows.Forms.Label SensorID;
        private System.Windows.Forms.Label Channel;
        private System.Windows.Forms.Label RainRate;
        private System.Windows.Forms.Label OpMode;
        private System.Windows.Forms.Label LastValid;
        private System.Windows.Forms.Label RID4records;
        private System.Windows.Forms.Label R3NextRead;
        private System.Windows.Forms.Label R2NextRead;
        private System.Windows.Forms.Label LogLength;
        private System.Windows.Forms.Label IndoorH;
        private System.Windows.Forms.Label R3data;
        private System.Windows.Forms.Label ResyncCount;
        private System.Windows.Forms.Label RAW1display;
        private System.Windows.Forms.Label RAW2display;
        private System.Windows.Forms.Label R1Thread;
        private System.Windows.Forms.Label R2Thread;
        private System.Windows.Forms.Label R3Thread;
        private System.Windows.Forms.Label ALThread;
        private System.Windows.Forms.Label SQLSaveThread;
        private System.Windows.Forms.Label ChartThread;
        private System.Windows.Forms.Label GCollect;
        private System.Windows.Forms.Label SIThread;
        private System.Windows.Forms.Label MWCGThread;
        private System.Windows.Forms.Label NotifyThread;
        private System.Windows.Forms.Label SQLNotifyThread;
        private System.Windows.Forms.Label SQLAPThread;
        private System.Windows.Forms.Label WUThread;
        private System.Windows.Forms.Label PWSThread;
        private System.Windows.Forms.Label WBThread;
        private System.Windows.Forms.Label CWOPThread;
        private System.Windows.Forms.Label NWSThread;
        private System.Windows.Forms.Label DailyProc;
        private System.Windows.Forms.Label R2CAL;
        private System.Windows.Forms.Label PMT;
        private System.Windows.Forms.Label P0;
        private System.Windows.Forms.Label P1;
        private System.Windows.Forms.Label P2;
        private System.Windows.Forms.Label P3;
        private System.Windows.Forms.PictureBox TempTrend;
        private System.Windows.Forms.PictureBox HumTrend;
        private System.Windows.Forms.PictureBox BaroTrend;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ToolTip ToolTip1;
        private System.Windows.Forms.NumericUpDown BaroFUpDown1;
        private System.Windows.Forms.ProgressBar R2progress;
        private System.Windows.Forms.ProgressBar R3progress;
        private System.Windows.Forms.Button ForumButton;
        private System.Windows.Forms.Button showGraphs;
        private System.Windows.Forms.Button Report;
        private System.Windows.Forms.Button ExpandDisp;
        private System.ComponentModel.BackgroundWorker save18Sdata;
        private System.ComponentModel.BackgroundWorker saveSQLdata;
        private System.ComponentModel.BackgroundWorker UpdateRecords;
        private System.ComponentModel.BackgroundWorker UpdateRecordsCurobs;
        private System.ComponentModel.BackgroundWorker AcuLinkSend;
        private System.ComponentModel.BackgroundWorker CWOPsend;
        private System.ComponentModel.BackgroundWorker NWSget;
        private System.ComponentModel.BackgroundWorker WBupdate;
        private System.ComponentModel.BackgroundWorker WUupdate;
        private System.ComponentModel.BackgroundWorker PWSupdate;
        private System.ComponentModel.BackgroundWorker Notifier;
        private System.ComponentModel.BackgroundWorker SQLnotifier;
        private System.ComponentModel.BackgroundWorker APExecute;
        private System.ComponentModel.BackgroundWorker SQLbackup;
        private System.ComponentModel.BackgroundWorker DoClockSync;
    }
}
