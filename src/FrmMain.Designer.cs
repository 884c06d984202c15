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
        }
}
