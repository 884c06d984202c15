/*
 * Builds HTML weather summary reports for notification messages from stored daily weather records.
 * The weekly, monthly and yearly builders each work out a date range from the current local time,
 * write a style tag and a title, and pass the range to a table builder. The yearly builder uses
 * BuildTabularSummaryReport, which reads the daily rows in one pass and keeps two sets of running
 * extremes: one reset at every change of month and one kept for the whole range. Each report is a
 * single HTML string built by repeated concatenation, with the month rows first and a totals
 * section last.
 */
using System;
using System.Linq;

namespace GenericHid
{
    public static partial class Notification
    {
        /// <summary>
        /// "HTML Email" summary of a range of days, one row per month plus overall totals.
        /// </summary>
        private static String BuildTabularSummaryReport(DateTime rs, DateTime re)
        {
            // workS accumulates the whole HTML result; every step appends with +=, so the table is
            // emitted in exactly the order the statements run.
            String workS;
            // Indexed by month number minus one, so month 3 yields "Mar".
            String[] cMonths = { "Jan", "Feb", "Mar", "Apr", "May", "Jun",
                               "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };

            // The month whose figures are being collected. Starting at 1 means a range that begins
            // in January collects its first rows without a reset. Any other first month triggers a
            // reset on the first row, and the mMonthlys guard stops that reset from writing an
            // empty row.
            int thisMonth = 1;
            // The m and t variables are per-month extremes. Highs start at -999 and lows at 999 so
            // the first day's reading replaces them. For example, a first OutTempHigh of 12.5
            // beats -999 and becomes mOutTempHigh. Indoor humidity instead starts at 0 for the
            // high and 99 for the low.
            float mInTempHigh = -999;
            float tInTempLow = 999;
            float mInHumHigh = 0;
            float tInHumLow = 99;
            float mOutTempHigh = -999;
            float tOutTempLow = 999;
            float mDewPointHigh = -999;
            float tDewPointLow = 999;
            int mOutHumHigh = -999;
            int tOutHumLow = 999;
            // The chill low and heat high are compared on every day. These flags only record
            // whether any day in the month had its valid flag set, and they alone decide whether
            // the cell shows a number or a grey blank.
            float tWindChillLow = 999;
            bool tWindChillValid = false;
            float mHeatIndexHigh = -999;
            bool tHeatIndexValid = false;
            float mPressureHigh = -999;
            float tPressureLow = 999;
            float mWindSpeed = -999;
            float tRainTotal = 0;
            float tRainMax = 0;
            // mMonthlys counts the days in the current month and is cleared at each change of
            // month. yMonthlys counts every day read and is shown in the Days cell of the totals.
            int mMonthlys = 0;
            int yMonthlys = 0;

            // These mirror the monthly variables but are never reset, so they hold the extremes
            // and the rain total for the whole range.
            float yInTempHigh = -999;
            float yInTempLow = 999;
            float yInHumHigh = 0;
            float yInHumLow = 99;
            float yOutTempHigh = -999;
            float yOutTempLow = 999;
            float yDewPointHigh = -999;
            float yDewPointLow = 999;
            int yOutHumHigh = -999;
            int yOutHumLow = 999;
            float yWindChillLow = 999;
            bool yWindChillValid = false;
            float yHeatIndexHigh = -999;
            bool yHeatIndexValid = false;
            float yPressureHigh = -999;
            float yPressureLow = 999;
            float yWindSpeed = -999;
            float yRainTotal = 0;
            float yRainMax = 0;

            // The header has three rows: group, quantity and High/Low labels. The spans total 18
            // columns, one date cell plus 17 values, which matches the cells written for each data
            // row.
            workS = "<table border='1' cellpadding='2'>";

            workS += "<tr>";
            workS += "<th bgcolor='grey'>&nbsp</th><th colspan='4'>Indoor</th><th colspan='13'>Outdoor</th></tr>";
            workS += "<tr><th bgcolor='grey'>&nbsp</th><th colspan='2'>Temperature</th><th colspan='2'>Humidity</th><th colspan='2'>Temperature</th>";
            workS += "<th colspan='2'>Dew Point</th><th colspan='2'>Humidity</th><th>Chill</th><th>Heat</th><th colspan='2'>Pressure</th>";
            workS += "<th>Wind</th><th colspan='2'>Rain</th></tr>";
            workS += "<tr><th>Date</th><th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th><th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th>";
            workS += "<th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th><th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th>";
            workS += "<th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th>";
            workS += "<th bgcolor='#a0a0ff'>Low</th><th bgcolor='#ffa0a0'>High</th>";
            workS += "<th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th><th bgcolor='#ffc0ff'>Gust</th><th>Total</th><th>Max Rate</th></tr>";

            // The reader is disposed when this block ends, after the last month row is written.
            // The totals section below needs only the y variables filled inside the block.
            using (VISReader readData = new VISReader(options.SQLConnectString))
            {
                // Both bounds are inclusive. The query has no ordering clause, so month grouping
                // relies on the rows arriving in date order. Rows of one month separated by
                // another month's rows would produce two rows with the same month name.
                var q = readData.DailyData.Where(data => data.Date >= rs && data.Date <= re);

                foreach (DailyData daily in q)
                {

                    // If we're still processing the same month, accumulate daily observations...
                    if (thisMonth != daily.Date.Month)
                    {
                        // ... or if we're through with a previous month, output data, and then clear the monthly counters.
                        if (mMonthlys > 0)
                        {
                            // The finished month's row is written before the counters are cleared.
                            // It shows that month's values and is labelled by thisMonth, not by
                            // the month of the row that triggered it.
                            workS += "<tr>";

                            workS += ("<td align='right'>" + cMonths[thisMonth - 1] + "</td>");
                            workS += ("<td bgcolor='#ffc0c0' align='right'>" + mInTempHigh.ToString("F1") + "</td>");
                            workS += ("<td bgcolor='#c0c0ff' align='right'>" + tInTempLow.ToString("F1") + "</td>");
                            workS += ("<td bgcolor='#ffc0c0' align='right'>" + mInHumHigh.ToString() + "</td>");
                            workS += ("<td bgcolor='#c0c0ff' align='right'>" + tInHumLow.ToString() + "</td>");
                            workS += ("<td bgcolor='#ffc0c0' align='right'>" + mOutTempHigh.ToString("F1") + "</td>");
                            workS += ("<td bgcolor='#c0c0ff' align='right'>" + tOutTempLow.ToString("F1") + "</td>");
                            workS += ("<td bgcolor='#ffc0c0' align='right'>" + mDewPointHigh.ToString("F1") + "</td>");
                            workS += ("<td bgcolor='#c0c0ff' align='right'>" + tDewPointLow.ToString("F1") + "</td>");
                            workS += ("<td bgcolor='#ffc0c0' align='right'>" + mOutHumHigh.ToString() + "</td>");
                            workS += ("<td bgcolor='#c0c0ff' align='right'>" + tOutHumLow.ToString() + "</td>");
                            // The chill and heat cells show the accumulated extreme only when at
                            // least one day of the month set its valid flag. Otherwise a grey
                            // blank cell fills the slot so the column count stays at 18.
                            workS += (tWindChillValid ? ("<td bgcolor='#a0a0ff' align='right'>" + tWindChillLow.ToString("F1")) : ("<td bgcolor='grey'>&nbsp")) + "</td>";
                            workS += (tHeatIndexValid ? ("<td bgcolor='#ffa0a0' align='right'>" + mHeatIndexHigh.ToString("F1")) : ("<td bgcolor='grey'>&nbsp")) + "</td>";
                            // Pressure is shown with three decimals when options.unitsImperial is
                            // set and with one decimal otherwise.
                            workS += ("<td bgcolor='#ffc0c0' align='right'>" + mPressureHigh.ToString(options.unitsImperial ? "F3" : "F1") + "</td>");
                            workS += ("<td bgcolor='#c0c0ff' align='right'>" + tPressureLow.ToString(options.unitsImperial ? "F3" : "F1") + "</td>");
                            workS += ("<td bgcolor='#ffc0ff' align='right'>" + mWindSpeed.ToString("F2") + "</td>");
                            workS += ("<td align='right'>" + tRainTotal.ToString("F2") + "</td>");
                            workS += ("<td align='right'>" + tRainMax.ToString("F2") + "</td>");

                            workS += "</tr>";
                        }

                        // Switches to the new month and restores every monthly accumulator to its
                        // starting value, so the current day becomes the first one compared.
                        thisMonth = daily.Date.Month;
                        mMonthlys = 0;

                        mInTempHigh = -999;
                        tInTempLow = 999;
                        mInHumHigh = 0;
                        tInHumLow = 99;
                        mOutTempHigh = -999;
                        tOutTempLow = 999;
                        mDewPointHigh = -999;
                        tDewPointLow = 999;
                        mOutHumHigh = -999;
                        tOutHumLow = 999;
                        tWindChillLow = 999;
                        tWindChillValid = false;
                        mHeatIndexHigh = -999;
                        tHeatIndexValid = false;
                        mPressureHigh = -999;
                        tPressureLow = 999;
                        mWindSpeed = -999;
                        tRainTotal = 0;
                        tRainMax = 0;
                    }

                    // Counting comes after the possible reset, so the day that opened a new month
                    // is counted toward that month.
                    mMonthlys++;
                    yMonthlys++;

                    if (daily.InTempHigh > mInTempHigh)
                        mInTempHigh = daily.InTempHigh;
                    if (daily.InTempLow < tInTempLow)
                        tInTempLow = daily.InTempLow;

                    if (daily.InHumHigh > mInHumHigh)
                        mInHumHigh = daily.InHumHigh;
                    if (daily.InHumLow < tInHumLow)
                        tInHumLow = daily.InHumLow;

                    if (daily.OutTempHigh > mOutTempHigh)
                        mOutTempHigh = daily.OutTempHigh;
                    if (daily.OutTempLow < tOutTempLow)
                        tOutTempLow = daily.OutTempLow;

                    if (daily.DewPointHigh > mDewPointHigh)
                        mDewPointHigh = daily.DewPointHigh;
                    if (daily.DewPointLow < tDewPointLow)
                        tDewPointLow = daily.DewPointLow;

                    if (daily.OutHumHigh > mOutHumHigh)
                        mOutHumHigh = daily.OutHumHigh;
                    if (daily.OutHumLow < tOutHumLow)
                        tOutHumLow = daily.OutHumLow;

                    if (daily.WindChillValid)
                    {
                        tWindChillValid = true;
                    }

                    if (daily.HeatIndexValid)
                    {
                        tHeatIndexValid = true;
                    }

                    // This comparison runs whether or not the day's WindChillValid is set, so the
                    // month's low can come from a day whose flag is false. The flag only controls
                    // whether the value is displayed.
                    if (daily.WindChillLow < tWindChillLow)
                    {
                        tWindChillLow = daily.WindChillLow;
                    }

                    if (daily.HeatIndexHigh > mHeatIndexHigh)
                    {
                        mHeatIndexHigh = daily.HeatIndexHigh;
                    }

                    if (daily.PressureHigh > mPressureHigh)
                        mPressureHigh = daily.PressureHigh;
                    if (daily.PressureLow < tPressureLow)
                        tPressureLow = daily.PressureLow;

                    if (daily.WindSpeed > mWindSpeed)
                        mWindSpeed = daily.WindSpeed;

                    // Rain amounts are summed across days, while the rate keeps only the largest
                    // daily maximum. For example, days of 0.10 and 0.25 give a total of 0.35 and a
                    // max rate of whichever day's RainRateMax is larger.
                    tRainTotal += daily.RainTotal;
                    if (daily.RainRateMax > tRainMax)
                        tRainMax = daily.RainRateMax;

                    // The range-wide accumulators are updated with the same comparisons as the
                    // monthly ones. Because the month reset never touches them, they span every
                    // row read.
                    if (daily.InTempHigh > yInTempHigh)
                        yInTempHigh = daily.InTempHigh;
                    if (daily.InTempLow < yInTempLow)
                        yInTempLow = daily.InTempLow;

                    if (daily.InHumHigh > yInHumHigh)
                        yInHumHigh = daily.InHumHigh;
                    if (daily.InHumLow < yInHumLow)
                        yInHumLow = daily.InHumLow;

                    if (daily.OutTempHigh > yOutTempHigh)
                        yOutTempHigh = daily.OutTempHigh;
                    if (daily.OutTempLow < yOutTempLow)
                        yOutTempLow = daily.OutTempLow;

                    if (daily.DewPointHigh > yDewPointHigh)
                        yDewPointHigh = daily.DewPointHigh;
                    if (daily.DewPointLow < yDewPointLow)
                        yDewPointLow = daily.DewPointLow;

                    if (daily.OutHumHigh > yOutHumHigh)
                        yOutHumHigh = daily.OutHumHigh;
                    if (daily.OutHumLow < yOutHumLow)
                        yOutHumLow = daily.OutHumLow;

                    if (daily.WindChillValid)
                    {
                        yWindChillValid = true;
                    }

                    if (daily.HeatIndexValid)
                    {
                        yHeatIndexValid = true;
                    }

                    if (daily.WindChillLow < yWindChillLow)
                    {
                        yWindChillLow = daily.WindChillLow;
                    }

                    if (daily.HeatIndexHigh > yHeatIndexHigh)
                    {
                        yHeatIndexHigh = daily.HeatIndexHigh;
                    }

                    if (daily.PressureHigh > yPressureHigh)
                        yPressureHigh = daily.PressureHigh;
                    if (daily.PressureLow < yPressureLow)
                        yPressureLow = daily.PressureLow;

                    if (daily.WindSpeed > yWindSpeed)
                        yWindSpeed = daily.WindSpeed;

                    // Summed over every day in the range, giving the rain total shown in the
                    // totals row.
                    yRainTotal += daily.RainTotal;
                    if (daily.RainRateMax > yRainMax)
                        yRainMax = daily.RainRateMax;
                }

                // The last month never meets a change of month inside the loop, so its row is
                // written here. With no rows at all, this row still appears, labelled Jan and
                // holding the starting values.
                workS += "<tr>";

                workS += ("<td align='right'>" + cMonths[thisMonth - 1] + "</td>");
                workS += ("<td bgcolor='#ffc0c0' align='right'>" + mInTempHigh.ToString("F1") + "</td>");
                workS += ("<td bgcolor='#c0c0ff' align='right'>" + tInTempLow.ToString("F1") + "</td>");
                workS += ("<td bgcolor='#ffc0c0' align='right'>" + mInHumHigh.ToString() + "</td>");
                workS += ("<td bgcolor='#c0c0ff' align='right'>" + tInHumLow.ToString() + "</td>");
                workS += ("<td bgcolor='#ffc0c0' align='right'>" + mOutTempHigh.ToString("F1") + "</td>");
                workS += ("<td bgcolor='#c0c0ff' align='right'>" + tOutTempLow.ToString("F1") + "</td>");
                workS += ("<td bgcolor='#ffc0c0' align='right'>" + mDewPointHigh.ToString("F1") + "</td>");
                workS += ("<td bgcolor='#c0c0ff' align='right'>" + tDewPointLow.ToString("F1") + "</td>");
                workS += ("<td bgcolor='#ffc0c0' align='right'>" + mOutHumHigh.ToString() + "</td>");
                workS += ("<td bgcolor='#c0c0ff' align='right'>" + tOutHumLow.ToString() + "</td>");
                workS += (tWindChillValid ? ("<td bgcolor='#a0a0ff' align='right'>" + tWindChillLow.ToString("F1")) : ("<td bgcolor='grey'>&nbsp")) + "</td>";
                workS += (tHeatIndexValid ? ("<td bgcolor='#ffa0a0' align='right'>" + mHeatIndexHigh.ToString("F1")) : ("<td bgcolor='grey'>&nbsp")) + "</td>";
                workS += ("<td bgcolor='#ffc0c0' align='right'>" + mPressureHigh.ToString(options.unitsImperial ? "F3" : "F1") + "</td>");
                workS += ("<td bgcolor='#c0c0ff' align='right'>" + tPressureLow.ToString(options.unitsImperial ? "F3" : "F1") + "</td>");
                workS += ("<td bgcolor='#ffc0ff' align='right'>" + mWindSpeed.ToString("F2") + "</td>");
                workS += ("<td align='right'>" + tRainTotal.ToString("F2") + "</td>");
                workS += ("<td align='right'>" + tRainMax.ToString("F2") + "</td>");

                workS += "</tr>";
            }

            // The totals section starts with a title row spanning all 18 columns and then repeats
            // the column headings used above.
            workS += "<tr><th colspan='18'>Summary Highs, Lows and Totals</th></tr>";
            workS += "<th bgcolor='grey'>&nbsp</th><th colspan='4'>Indoor</th><th colspan='13'>Outdoor</th></tr>";
            workS += "<tr><th bgcolor='grey'>&nbsp</th><th colspan='2'>Temperature</th><th colspan='2'>Humidity</th><th colspan='2'>Temperature</th>";
            workS += "<th colspan='2'>Dew Point</th><th colspan='2'>Humidity</th><th>Chill</th><th>Heat</th><th colspan='2'>Pressure</th>";
            workS += "<th>Wind</th><th colspan='2'>Rain</th></tr>";
            workS += "<tr><th>Days</th><th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th><th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th>";
            workS += "<th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th><th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th>";
            workS += "<th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th>";
            workS += "<th bgcolor='#a0a0ff'>Low</th><th bgcolor='#ffa0a0'>High</th>";
            workS += "<th bgcolor='#ffc0c0'>High</th><th bgcolor='#c0c0ff'>Low</th><th bgcolor='#ffc0ff'>Gust</th><th>Total</th><th>Max Rate</th></tr>";

            // The first cell holds the number of days read, under the Days heading, instead of a
            // month name.
            workS += ("<th align='right'>" + yMonthlys.ToString() + "</th>");
            workS += ("<th bgcolor='#ffc0c0' align='right'>" + yInTempHigh.ToString("F1") + "</th>");
            workS += ("<th bgcolor='#c0c0ff' align='right'>" + yInTempLow.ToString("F1") + "</th>");
            workS += ("<th bgcolor='#ffc0c0' align='right'>" + yInHumHigh.ToString() + "</th>");
            workS += ("<th bgcolor='#c0c0ff' align='right'>" + yInHumLow.ToString() + "</th>");
            workS += ("<th bgcolor='#ffc0c0' align='right'>" + yOutTempHigh.ToString("F1") + "</th>");
            workS += ("<th bgcolor='#c0c0ff' align='right'>" + yOutTempLow.ToString("F1") + "</th>");
            workS += ("<th bgcolor='#ffc0c0' align='right'>" + yDewPointHigh.ToString("F1") + "</th>");
            workS += ("<th bgcolor='#c0c0ff' align='right'>" + yDewPointLow.ToString("F1") + "</th>");
            workS += ("<th bgcolor='#ffc0c0' align='right'>" + yOutHumHigh.ToString() + "</th>");
            workS += ("<th bgcolor='#c0c0ff' align='right'>" + yOutHumLow.ToString() + "</th>");
            // As in the month rows, chill and heat show a number only if any day in the whole
            // range set its flag.
            workS += (yWindChillValid ? ("<th bgcolor='#a0a0ff' align='right'>" + yWindChillLow.ToString("F1")) : ("<th bgcolor='grey'>&nbsp")) + "</th>";
            workS += (yHeatIndexValid ? ("<th bgcolor='#ffa0a0' align='right'>" + yHeatIndexHigh.ToString("F1")) : ("<th bgcolor='grey'>&nbsp")) + "</th>";
            workS += ("<th bgcolor='#ffc0c0' align='right'>" + yPressureHigh.ToString(options.unitsImperial ? "F3" : "F1") + "</th>");
            workS += ("<th bgcolor='#c0c0ff' align='right'>" + yPressureLow.ToString(options.unitsImperial ? "F3" : "F1") + "</th>");
            workS += ("<th bgcolor='#ffc0ff' align='right'>" + yWindSpeed.ToString("F2") + "</th>");
            workS += ("<th align='right'>" + yRainTotal.ToString("F2") + "</th>");
            workS += ("<th align='right'>" + yRainMax.ToString("F2") + "</th></tr>");

            workS += "</table>";

            // The caller places this table after its own style tag and title.
            return workS;
        }
        
        /// <summary>
        /// Builds the weekly report: a title naming the start and end dates, followed by the table
        /// for the last seven days.
        /// </summary>
        private static String BuildWeeklyWeatherSummary()
        {
            DateTime rs, re;
            String workS;

            // Outputs seven days prior to now, but not to exceed Midnight yesterday

            DateTime rsp = DateTime.Now.AddDays(-7);
            // Both bounds are cut to midnight. For example, a run at 08:00 on the 10th gives rs =
            // the 3rd at 00:00 and re = the 9th at 00:00.
            rs = new DateTime(rsp.Year, rsp.Month, rsp.Day, 0, 0, 0);
            DateTime rep = DateTime.Now.AddDays(-1);
            re = new DateTime(rep.Year, rep.Month, rep.Day, 0, 0, 0);
            workS = "<style>table,th,td{font-family:courier;font-size:13px}</style>";
            // The "D" format writes each date in the current culture's long date pattern.
            workS += "Weekly Weather Summary: " + rs.ToString("D") + " through " + re.ToString("D") + "\r\n\r\n";
            

            // The table for this range comes from BuildTabularReport.
            workS += BuildTabularReport(rs, re);

            return workS;
        }

        /// <summary>
        /// Builds the monthly report for the whole previous calendar month, with its title naming
        /// that month and year.
        /// </summary>
        private static String BuildMonthlyWeatherSummary()
        {
            DateTime rs, re;
            String workS;

            // Outputs the previous calendar month

            DateTime rsp = DateTime.Now.AddMonths(-1);
            // Setting the day to 1 gives the first of the previous month. AddMonths(-1) on 31
            // March lands at the end of February, which is still the intended month.
            rs = new DateTime(rsp.Year, rsp.Month, 1, 0, 0, 0);
            // One month past the start, minus one day, is the last day of that month at midnight.
            // For example, rs = 1 February gives re = 28 or 29 February at 00:00.
            re = rs.AddMonths(1).AddDays(-1);
            workS = "<style>table,th,td{font-family:courier;font-size:13px}</style>";
            // The "y" format writes the month and year in the current culture's pattern.
            workS += "Monthly Weather Summary: " + rs.ToString("y") + "\r\n\r\n";


            workS += BuildTabularReport(rs, re);

            return workS;
        }

        /// <summary>
        /// Builds the yearly report for the previous calendar year, using the per-month summary
        /// table.
        /// </summary>
        private static String BuildYearlyWeatherSummary()
        {
            int y;
            String workS;

            // Outputs the previous year

            y = DateTime.Now.Year - 1;
            workS = "Yearly Weather Summary: " + y.ToString() + "\r\n\r\n";
            workS += "<style>table,th,td{font-family:courier;font-size:13px}</style>";

            // The range runs from 1 January 00:00:00 to 31 December 23:59:59 of year y.
            // Subtracting one second from the next 1 January keeps the last day inside the
            // inclusive upper bound.
            DateTime rs = new DateTime(y, 1, 1, 0, 0, 0);
            DateTime re = rs.AddYears(1).AddSeconds(-1);

            // The monthly summary table gives up to twelve month rows for a full year, followed by
            // the totals for the year.
            workS += BuildTabularSummaryReport(rs, re);

            return workS;
        }
    }
}
