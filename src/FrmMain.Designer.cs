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
                RecordData.MonthHighTemp = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month).Select(d => d.OutTempHigh).Max();
                RecordData.MonthHighTempWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.OutTempHigh == RecordData.MonthHighTemp).Select(d => d.OutTempHighTime).First();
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
                    RecordData.MonthLowTemp = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month).Select(d => d.OutTempLow).Min();
                    RecordData.MonthLowTempWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.OutTempLow == RecordData.MonthLowTemp).Select(d => d.OutTempLowTime).First();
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
                    RecordData.MonthHighPressure = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month).Select(d => d.PressureHigh).Max();
                    RecordData.MonthHighPressureWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.PressureHigh == RecordData.MonthHighPressure).Select(d => d.PressureHighTime).First();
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
                    RecordData.MonthLowPressure = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month).Select(d => d.PressureLow).Min();
                    RecordData.MonthLowPressureWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.PressureLow == RecordData.MonthLowPressure).Select(d => d.PressureLowTime).First();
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
                    RecordData.MonthWindPeak = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month).Select(d => d.WindSpeed).Max();
                    RecordData.MonthWindPeakWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.WindSpeed == RecordData.MonthWindPeak).Select(d => d.WindSpeedTime).First();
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
                    RecordData.MonthRain = (float)db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month).Select(d => d.RainTotal).Max();
                    RecordData.MonthRainWhen = db.DailyData.Where(d => d.Date.Month == DateTime.Now.Month && d.RainTotal == RecordData.MonthRain).Select(d => d.Date).First();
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
                    RecordData.AllHighTempWhen = db.DailyData.Where(d => d.OutTempHigh == RecordData.AllHighTemp).Select(d => d.OutTempHighTime).First();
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
                    RecordData.AllLowTempWhen = db.DailyData.Where(d => d.OutTempLow == RecordData.AllLowTemp).Select(d => d.OutTempLowTime).First();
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
                    RecordData.AllHighPressureWhen = db.DailyData.Where(d => d.PressureHigh == RecordData.AllHighPressure).Select(d => d.PressureHighTime).First();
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
                    RecordData.AllLowPressureWhen = db.DailyData.Where(d => d.PressureLow == RecordData.AllLowPressure).Select(d => d.PressureLowTime).First();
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
                    RecordData.AllWindPeakWhen = db.DailyData.Where(d => d.WindSpeed == RecordData.AllWindPeak).Select(d => d.WindSpeedTime).First();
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
            SQLsave.ForeColor = Color.Green;
        }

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
