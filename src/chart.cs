/*
 * Plots the weather observations held in the shared Obsdata.observations list as line charts in a
 * window, and can also render them to PNG files. The constructor restores the saved window
 * position from the registry, Load builds one chart area and four reusable series, and every
 * redraw goes through updateChart with a chart number from 0 to 6 (temperature, humidity, dew
 * point, pressure, wind, rain total, rain interval). The radio buttons, newvaliddata and
 * savecharts choose that number. updateChart rebuilds the series list, adds the points, sets the Y
 * axis range and places the current, minimum and maximum annotations. savecharts switches the form
 * into a compact style that stays on for later redraws, and closing the form writes its geometry
 * back to the registry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Microsoft.Win32;

namespace GenericHid
{
    /// <summary>
    /// State shared between redraws lives in fields. The four Series objects outlive their removal
    /// from chart1, so they can be added back each time. currentchart keeps the last chart number,
    /// and startobs and chartsmall change how every later redraw behaves.
    /// </summary>
    public class chart : Form
    {
        /// <summary>
        /// The controls are created before the geometry is applied, so the Location, StartPosition
        /// and WindowState set by GeometryFromString land on a finished form. CreateSubKey opens
        /// the key or creates it if it is absent. A missing value defaults to an empty string,
        /// which leaves the default placement untouched.
        /// </summary>
        public chart()
        {
            this.InitializeComponent();
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            string geometryString = (string)registryKey.GetValue("VISchartLocation", "");
            registryKey.Close();
            chart.GeometryFromString(geometryString, this);
        }

        /// <summary>
        /// Builds the single chart area, the four series and the two titles that updateChart relies
        /// on, then draws the temperature chart. It runs on Load and again at the start of
        /// savecharts.
        /// </summary>
        private void doinit()
        {
            // Close is requested when there are no observations to plot.
            if (Obsdata.observations.Count == 0)
            {
                Close();
            }
            this.chartArea = new ChartArea();
            this.chartArea.AxisX.LabelStyle.Format = "dd/HH:mm";
            this.chartArea.AxisY.LabelStyle.Format = "0.0";
            this.chartArea.AxisX.MajorGrid.LineColor = Color.LightGray;
            this.chartArea.AxisY.MajorGrid.LineColor = Color.LightGray;
            this.chartArea.AxisX.IntervalOffsetType = DateTimeIntervalType.Seconds;
            this.chartArea.AxisX.IntervalOffset = 18.0;
            // On the first call d1 and d2 are still zero. updateChart then replaces the axis range
            // with the first and last observation times.
            this.chartArea.AxisX.Minimum = this.d1;
            this.chartArea.AxisX.Maximum = this.d2;
            this.chart1.ChartAreas.Add(this.chartArea);
            // The black main series carries the selected quantity in every chart. The other three
            // series are only used by the temperature view.
            this.series = new Series();
            this.series.ChartType = SeriesChartType.Line;
            this.series.XValueType = ChartValueType.DateTime;
            this.series.Color = Color.Black;
            this.chart1.Series.Add(this.series);
            this.windchill = new Series();
            this.windchill.ChartType = SeriesChartType.Line;
            this.windchill.XValueType = ChartValueType.DateTime;
            this.windchill.Color = Color.DeepSkyBlue;
            this.chart1.Series.Add(this.windchill);
            this.heatindex = new Series();
            this.heatindex.ChartType = SeriesChartType.Line;
            this.heatindex.XValueType = ChartValueType.DateTime;
            this.heatindex.Color = Color.IndianRed;
            this.chart1.Series.Add(this.heatindex);
            this.dewpoint = new Series();
            this.dewpoint.ChartType = SeriesChartType.Line;
            this.dewpoint.XValueType = ChartValueType.DateTime;
            this.dewpoint.Color = Color.Teal;
            this.chart1.Series.Add(this.dewpoint);
            this.chart1.AntiAliasing = AntiAliasingStyles.All;
            // Title 0 holds the chart name and title 1 the date range. updateChart addresses them
            // by position, so they must be added in this order.
            this.chart1.Titles.Add("chart");
            this.chart1.Titles[0].Font = new Font("Arial", 12f, FontStyle.Bold);
            this.chart1.Titles.Add("dates");
            this.chart1.Titles[1].Font = new Font("Arial", 10f, FontStyle.Bold);
            this.updateChart(0);
        }

        public void chart_Load(object sender, EventArgs e)
        {
            this.doinit();
        }

        /// <summary>
        /// Redraws whichever chart number was shown last, using the current contents of the
        /// observation list.
        /// </summary>
        public void newvaliddata()
        {
            this.updateChart(this.currentchart);
        }

        /// <summary>
        /// Redraws chart number which. It removes every series, adds back the ones needed, and adds
        /// one point per observation from startobs onward. It tracks the minimum, maximum and their
        /// observation indexes while doing so, then sets the Y range and, outside compact mode,
        /// adds text annotations and markers. Any exception is logged and the chart is left as far
        /// as it got.
        /// </summary>
        private void updateChart(int which)
        {
            try
            {
                this.ChartFail.Visible = false;
                // The Use Daily Rain box only matters for the rain total chart. Its state is
                // copied from options.useDailyRain. Because that value is already equal to the
                // box's state when this runs from DailyRain_CheckedChanged, the assignment raises
                // no further event.
                if (which == 5)
                {
                    this.DailyRain.Visible = true;
                    this.DailyRain.Checked = options.useDailyRain;
                }
                else
                {
                    this.DailyRain.Visible = false;
                }
                // Holds a custom numeric format for the annotation values. Its leading spaces are
                // literal characters that pad shorter numbers. The part after the semicolon
                // formats negatives, so -3.2 in "  0.0;- 0.0" prints as "- 3.2".
                string text = "";
                // num and num2 start at sentinels so the first observed value always replaces
                // them, as long as values lie inside plus or minus 9999. num3, num4 and num5 do
                // the same for the wind chill minimum, heat index maximum and dew point minimum.
                double num = 9999.0;
                double num2 = -9999.0;
                double num3 = 9999.0;
                double num4 = -9999.0;
                double num5 = 9999.0;
                // num6 and num7 are the observation indexes of the minimum and maximum. num8 and
                // num9 are those of the wind chill minimum and heat index maximum. Each stays 0 if
                // no value beats the first one.
                int num6 = 0;
                int num7 = 0;
                int num8 = 0;
                int num9 = 0;
                this.r24 = 0.0;
                this.rtot = 0.0;
                // d1 and d2 are the X values of the first plotted observation and the last
                // observation. FromOADate below reads them as OLE Automation dates.
                this.d1 = Obsdata.observations[this.startobs].CTime;
                this.d2 = Obsdata.observations[Obsdata.observations.Count - 1].CTime;
                // Starting day of month, used to restart the running rain total when useDailyRain
                // is set.
                int day = Obsdata.observations[this.startobs].Time.Day;
                if (this.chart1.Annotations.Count > 0)
                {
                    this.chart1.Annotations.Clear();
                }
                // Removing the series also clears their points, so markers from an earlier redraw
                // do not survive. The Series objects stay in their fields and are added back
                // below.
                while (this.chart1.Series.Count > 0)
                {
                    this.chart1.Series[this.chart1.Series.Count - 1].Points.Clear();
                    this.chart1.Series.RemoveAt(this.chart1.Series.Count - 1);
                }
                this.chart1.ChartAreas[0].AxisX.Minimum = this.d1;
                this.chart1.ChartAreas[0].AxisX.Maximum = this.d2;
                this.chart1.ChartAreas[0].AxisX.MajorTickMark.TickMarkStyle = TickMarkStyle.AcrossAxis;
                this.chart1.ChartAreas[0].AxisX.MajorTickMark.LineColor = Color.Red;
                this.chart1.ChartAreas[0].AxisX.MajorTickMark.Size = 5f;
                this.chart1.ChartAreas[0].AxisX.MinorTickMark.IntervalType = DateTimeIntervalType.Hours;
                this.chart1.ChartAreas[0].AxisX.MinorTickMark.Interval = 1.0;
                this.chart1.ChartAreas[0].AxisX.MinorTickMark.Enabled = true;
                // Outside compact mode this wide range is replaced further down for each chart
                // number from 0 to 6.
                if (!this.chartsmall)
                {
                    this.chart1.ChartAreas[0].AxisY.Maximum = 1200.0;
                    this.chart1.ChartAreas[0].AxisY.Minimum = -40.0;
                }
                // The span text is only shown as title 1 outside compact mode, for example a start
                // date and time, then " to ", then an end date and time.
                string text2 = DateTime.FromOADate(this.d1).ToShortDateString() + " " + DateTime.FromOADate(this.d1).ToShortTimeString();
                string str = text2 + " to " + DateTime.FromOADate(this.d2).ToShortDateString() + " " + DateTime.FromOADate(this.d2).ToShortTimeString();
                if (!this.chartsmall)
                {
                    this.chart1.Titles[1].Text = str;
                }
                this.currentchart = which;
                if (!this.chartsmall)
                {
                    // The temperature chart adds four series in a fixed order: heat index at 0,
                    // wind chill at 1, dew point at 2 and the main series at 3. The annotation
                    // code below refers to them by these indexes.
                    if (which == 0)
                    {
                        this.chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0.0;-0.0";
                        if (options.unitsImperial)
                        {
                            this.chart1.Titles[0].Text = "Temperature F";
                        }
                        else
                        {
                            this.chart1.Titles[0].Text = "Temperature C";
                        }
                        text = "  0.0;- 0.0";
                        this.chart1.Series.Add(this.heatindex);
                        this.chart1.Series.Add(this.windchill);
                        this.chart1.Series.Add(this.dewpoint);
                        this.chart1.Series.Add(this.series);
                    }
                    else
                    {
                        this.chart1.Series.Add(this.series);
                    }
                    switch (which)
                    {
                        case 1:
                            this.chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0";
                            this.chart1.Titles[0].Text = "Humidity %";
                            text = "  0";
                            break;
                        case 2:
                            this.chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0.0;-0.0";
                            if (options.unitsImperial)
                            {
                                this.chart1.Titles[0].Text = "Dew Point F";
                            }
                            else
                            {
                                this.chart1.Titles[0].Text = "Dew Point C";
                            }
                            text = "  0.0;- 0.0";
                            break;
                        case 3:
                            if (options.unitsImperial)
                            {
                                this.chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0.000";
                                this.chart1.Titles[0].Text = "Barometric Pressure inHg";
                                text = "00.000";
                            }
                            else
                            {
                                this.chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0.0";
                                this.chart1.Titles[0].Text = "Barometric Pressure hPa";
                                text = "   0.0";
                            }
                            break;
                        case 4:
                            this.chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0.00";
                            if (options.unitsImperial)
                            {
                                this.chart1.Titles[0].Text = "Wind MPH";
                                text = " 0.00";
                            }
                            else
                            {
                                this.chart1.Titles[0].Text = "Wind KPH";
                                text = "  0.00";
                            }
                            break;
                        case 5:
                            this.chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0.00";
                            if (options.unitsImperial)
                            {
                                this.chart1.Titles[0].Text = "Rain in (total)";
                                text = " 0.00";
                            }
                            else
                            {
                                this.chart1.Titles[0].Text = "Rain mm (total)";
                                text = "  0.00";
                            }
                            if (options.useDailyRain)
                            {
                                TitleCollection titles = this.chart1.Titles;
                                titles[0].Text += " (daily)";
                            }
                            break;
                        case 6:
                            this.chart1.ChartAreas[0].AxisY.LabelStyle.Format = "0.00";
                            if (options.unitsImperial)
                            {
                                this.chart1.Titles[0].Text = "Rain in (interval)";
                                text = "0.00";
                            }
                            else
                            {
                                this.chart1.Titles[0].Text = "Rain mm (interval)";
                                text = " 0.00";
                            }
                            break;
                    }
                }
                else
                {
                    // In compact mode only the main series is added, so it sits at index 0 for
                    // every chart number.
                    this.chart1.Series.Add(this.series);
                }
                // The main series is always the last one added: index 3 for the full temperature
                // chart and 0 otherwise.
                int index = this.chart1.Series.Count - 1;
                double num10 = 0.0;
                // The three extra temperature series are filled from observation 0 rather than
                // startobs. This branch only runs outside compact mode, and startobs only becomes
                // nonzero in savecharts just after compact mode is switched on. So here the two
                // loops cover the same observations and point index equals observation index.
                if (which == 0 && !this.chartsmall)
                {
                    for (int i = 0; i < Obsdata.observations.Count; i++)
                    {
                        this.chart1.Series[0].Points.AddXY(Obsdata.observations[i].CTime, (double)Obsdata.observations[i].HeatIndex);
                        if (num4 < (double)Obsdata.observations[i].HeatIndex)
                        {
                            num4 = (double)Obsdata.observations[i].HeatIndex;
                            num9 = i;
                        }
                        this.chart1.Series[1].Points.AddXY(Obsdata.observations[i].CTime, (double)Obsdata.observations[i].WindChill);
                        if (num3 > (double)Obsdata.observations[i].WindChill)
                        {
                            num3 = (double)Obsdata.observations[i].WindChill;
                            num8 = i;
                        }
                        this.chart1.Series[2].Points.AddXY(Obsdata.observations[i].CTime, (double)Obsdata.observations[i].DewPoint);
                    }
                }
                for (int j = this.startobs; j < Obsdata.observations.Count; j++)
                {
                    switch (which)
                    {
                        case 0:
                            num10 = (double)Obsdata.observations[j].Temp;
                            if ((double)Obsdata.observations[j].DewPoint < num5)
                            {
                                num5 = (double)Obsdata.observations[j].DewPoint;
                            }
                            break;
                        case 1:
                            num10 = (double)Obsdata.observations[j].Hum;
                            break;
                        case 2:
                            num10 = (double)Obsdata.observations[j].DewPoint;
                            break;
                        case 3:
                            num10 = (double)Obsdata.observations[j].Baro;
                            break;
                        case 4:
                            num10 = (double)Obsdata.observations[j].WindSpeed;
                            break;
                        case 5:
                            // With daily rain on, the running total goes back to zero whenever the
                            // day of month changes between consecutive observations. Otherwise it
                            // accumulates over the whole list.
                            if (options.useDailyRain && Obsdata.observations[j].Time.Day != day)
                            {
                                this.rtot = 0.0;
                                day = Obsdata.observations[j].Time.Day;
                            }
                            // Rain values are divided by 100. A stored 25 adds 0.25 to the total,
                            // so five such readings give 1.25.
                            this.rtot += (double)Obsdata.observations[j].Rain / 100.0;
                            // r24 keeps the highest running total seen. In daily mode that is the
                            // wettest day, and the rain total chart scales its Y axis to it.
                            if (this.rtot > this.r24)
                            {
                                this.r24 = this.rtot;
                            }
                            num10 = this.rtot;
                            break;
                        case 6:
                            num10 = (double)Obsdata.observations[j].Rain / 100.0;
                            break;
                    }
                    // The strict comparisons keep the first occurrence when several observations
                    // share the minimum or maximum.
                    if (num10 < num)
                    {
                        num = num10;
                        num6 = j;
                    }
                    if (num10 > num2)
                    {
                        num2 = num10;
                        num7 = j;
                    }
                    this.chart1.Series[index].Points.AddXY(Obsdata.observations[j].CTime, num10);
                }
                // Compact charts use exactly the data range with no margin.
                if (this.chartsmall)
                {
                    this.chart1.ChartAreas[0].AxisY.Maximum = num2;
                    this.chart1.ChartAreas[0].AxisY.Minimum = num;
                }
                else
                {
                    switch (which)
                    {
                        case 0:
                            // The top is the temperature maximum plus 2, rounded down, and the
                            // bottom is the dew point minimum minus 2, rounded up. A maximum of
                            // 23.4 gives 25 and a dew point minimum of 8.7 gives 7.
                            this.chart1.ChartAreas[0].AxisY.Maximum = Math.Floor(num2 + 2.0);
                            this.chart1.ChartAreas[0].AxisY.Minimum = Math.Ceiling(num5 - 2.0);
                            break;
                        case 1:
                            this.chart1.ChartAreas[0].AxisY.Maximum = 100.0;
                            this.chart1.ChartAreas[0].AxisY.Minimum = 0.0;
                            break;
                        case 2:
                            this.chart1.ChartAreas[0].AxisY.Maximum = Math.Floor(num2 + 2.0);
                            this.chart1.ChartAreas[0].AxisY.Minimum = Math.Ceiling(num - 2.0);
                            break;
                        case 3:
                            // Rounds outward to a tenth after a 0.1 margin. A maximum of 1013.26
                            // gives ceiling(10133.6)/10 = 1013.4, and a minimum of 1009.84 gives
                            // floor(10097.4)/10 = 1009.7.
                            this.chart1.ChartAreas[0].AxisY.Maximum = Math.Ceiling((num2 + 0.1) * 10.0) / 10.0;
                            this.chart1.ChartAreas[0].AxisY.Minimum = Math.Floor((num - 0.1) * 10.0) / 10.0;
                            break;
                        case 4:
                            this.chart1.ChartAreas[0].AxisY.Maximum = Math.Floor(num2 + 2.0);
                            this.chart1.ChartAreas[0].AxisY.Minimum = 0.0;
                            break;
                        case 5:
                            // A total under 0.1 gets a 0.1 top so the axis is not flat. Otherwise
                            // the top is the next whole number, so 1.3 gives 2.
                            this.chart1.ChartAreas[0].AxisY.Maximum = ((this.r24 < 0.1) ? 0.1 : Math.Ceiling(this.r24));
                            this.chart1.ChartAreas[0].AxisY.Minimum = 0.0;
                            break;
                        case 6:
                            // The interval axis top has only three steps. Below 0.1 gives 0.1,
                            // from 0.1 to below 0.2 gives 0.2, and anything from 0.2 upward gives
                            // 0.3.
                            this.chart1.ChartAreas[0].AxisY.Maximum = ((num2 < 0.1) ? 0.1 : ((num2 < 0.2) ? 0.2 : 0.3));
                            this.chart1.ChartAreas[0].AxisY.Minimum = 0.0;
                            break;
                    }
                }
                // Annotation X and Y are percentages of the chart's size. The left column at X 70
                // stacks MAX, NOW and MIN at Y 1, 6 and 11, and the right column at X 83 holds the
                // temperature extras.
                if (!this.chartsmall)
                {
                    TextAnnotation textAnnotation = new TextAnnotation();
                    textAnnotation.Name = "current";
                    textAnnotation.Font = new Font("Consolas", 11f, FontStyle.Bold);
                    textAnnotation.ForeColor = Color.DarkGreen;
                    textAnnotation.X = 70.0;
                    textAnnotation.Y = 6.0;
                    // The last point of the main series is the newest observation. Indexing points
                    // by observation count is valid here because startobs is 0 outside compact
                    // mode.
                    textAnnotation.Text = "NOW: " + this.chart1.Series[index].Points[Obsdata.observations.Count - 1].YValues[0].ToString(text);
                    this.chart1.Annotations.Add(textAnnotation);
                    this.chart1.Series[index].Points[Obsdata.observations.Count - 1].MarkerStyle = MarkerStyle.Star10;
                    this.chart1.Series[index].Points[Obsdata.observations.Count - 1].MarkerSize = 12;
                    this.chart1.Series[index].Points[Obsdata.observations.Count - 1].MarkerColor = Color.DarkGreen;
                    TextAnnotation textAnnotation2 = new TextAnnotation();
                    textAnnotation2.Name = "min";
                    textAnnotation2.Font = new Font("Consolas", 11f, FontStyle.Bold);
                    textAnnotation2.ForeColor = Color.Blue;
                    textAnnotation2.X = 70.0;
                    textAnnotation2.Y = 11.0;
                    textAnnotation2.Text = "MIN: " + this.chart1.Series[index].Points[num6].YValues[0].ToString(text);
                    this.chart1.Annotations.Add(textAnnotation2);
                    this.chart1.Series[index].Points[num6].MarkerStyle = MarkerStyle.Diamond;
                    this.chart1.Series[index].Points[num6].MarkerSize = 12;
                    this.chart1.Series[index].Points[num6].MarkerColor = Color.Blue;
                    TextAnnotation textAnnotation3 = new TextAnnotation();
                    textAnnotation3.Name = "max";
                    textAnnotation3.Font = new Font("Consolas", 11f, FontStyle.Bold);
                    textAnnotation3.ForeColor = Color.Red;
                    textAnnotation3.X = 70.0;
                    textAnnotation3.Y = 1.0;
                    textAnnotation3.Text = "MAX: " + this.chart1.Series[index].Points[num7].YValues[0].ToString(text);
                    this.chart1.Annotations.Add(textAnnotation3);
                    this.chart1.Series[index].Points[num7].MarkerStyle = MarkerStyle.Diamond;
                    this.chart1.Series[index].Points[num7].MarkerSize = 12;
                    this.chart1.Series[index].Points[num7].MarkerColor = Color.Red;
                    // More than one series is only present for the full temperature chart, where
                    // Series[2] is dew point, Series[0] heat index and Series[1] wind chill.
                    if (this.chart1.Series.Count > 1)
                    {
                        TextAnnotation textAnnotation4 = new TextAnnotation();
                        textAnnotation4.Name = "dew";
                        textAnnotation4.Font = new Font("Consolas", 11f, FontStyle.Bold);
                        textAnnotation4.ForeColor = Color.Teal;
                        textAnnotation4.X = 83.0;
                        textAnnotation4.Y = 6.0;
                        textAnnotation4.Text = "DEW:  " + this.chart1.Series[2].Points[Obsdata.observations.Count - 1].YValues[0].ToString(text);
                        this.chart1.Annotations.Add(textAnnotation4);
                        this.chart1.Series[2].Points[Obsdata.observations.Count - 1].MarkerStyle = MarkerStyle.Circle;
                        this.chart1.Series[2].Points[Obsdata.observations.Count - 1].MarkerSize = 8;
                        this.chart1.Series[2].Points[Obsdata.observations.Count - 1].MarkerColor = Color.Teal;
                        // A heat index maximum found at observation 0 leaves num9 at 0, and that
                        // case is not annotated. Otherwise the Y top is raised to the heat index
                        // maximum plus 1, rounded down, so the peak fits.
                        if (num9 > 0)
                        {
                            this.chart1.ChartAreas[0].AxisY.Maximum = Math.Floor(num4 + 1.0);
                            TextAnnotation textAnnotation5 = new TextAnnotation();
                            textAnnotation5.Name = "heatmax";
                            textAnnotation5.Font = new Font("Consolas", 11f, FontStyle.Bold);
                            textAnnotation5.ForeColor = Color.IndianRed;
                            textAnnotation5.X = 83.0;
                            textAnnotation5.Y = 1.0;
                            textAnnotation5.Text = "HEAT: " + this.chart1.Series[0].Points[num9].YValues[0].ToString(text);
                            this.chart1.Annotations.Add(textAnnotation5);
                            this.chart1.Series[0].Points[num9].MarkerStyle = MarkerStyle.Triangle;
                            this.chart1.Series[0].Points[num9].MarkerSize = 10;
                            this.chart1.Series[0].Points[num9].MarkerColor = Color.IndianRed;
                        }
                        // Same rule for the wind chill minimum: index 0 is skipped, otherwise the
                        // Y bottom becomes the minimum minus 1, rounded up.
                        if (num8 > 0)
                        {
                            this.chart1.ChartAreas[0].AxisY.Minimum = Math.Ceiling(num3 - 1.0);
                            TextAnnotation textAnnotation6 = new TextAnnotation();
                            textAnnotation6.Name = "chillmin";
                            textAnnotation6.Font = new Font("Consolas", 11f, FontStyle.Bold);
                            textAnnotation6.ForeColor = Color.MediumBlue;
                            textAnnotation6.X = 83.0;
                            textAnnotation6.Y = 11.0;
                            textAnnotation6.Text = "CHILL:" + this.chart1.Series[1].Points[num8].YValues[0].ToString(text);
                            this.chart1.Annotations.Add(textAnnotation6);
                            this.chart1.Series[1].Points[num8].MarkerStyle = MarkerStyle.Star6;
                            this.chart1.Series[1].Points[num8].MarkerSize = 10;
                            this.chart1.Series[1].Points[num8].MarkerColor = Color.DeepSkyBlue;
                        }
                        // After the wind chill adjustment, the bottom is lowered again if the
                        // lowest dew point would fall below it.
                        if (num5 < this.chart1.ChartAreas[0].AxisY.Minimum)
                        {
                            this.chart1.ChartAreas[0].AxisY.Minimum = Math.Ceiling(num5 - 1.0);
                        }
                    }
                    // Chart numbers 5 and 6 are the rain charts. A maximum of exactly 0 means
                    // every plotted value was zero.
                    if (which > 4 && num2 == 0.0)
                    {
                        TextAnnotation textAnnotation7 = new TextAnnotation();
                        textAnnotation7.Name = "norain";
                        textAnnotation7.Font = new Font("Arial", 12f, FontStyle.Bold);
                        textAnnotation7.ForeColor = Color.IndianRed;
                        textAnnotation7.Text = "No rain recorded";
                        textAnnotation7.AnchorX = 50.0;
                        textAnnotation7.AnchorY = 50.0;
                        this.chart1.Annotations.Add(textAnnotation7);
                    }
                }
                this.chart1.Refresh();
            }
            catch (Exception ex)
            {
                // Errors from indexing the observation list or the chart collections land here. No
                // rethrow happens, so callers such as savecharts carry on with whatever was drawn.
                Logging.exceptionLog("Exception in UPDATECHART", ex);
            }
        }

        /// <summary>
        /// CheckedChanged is raised both when a radio button becomes checked and when it is
        /// cleared, so switching charts also raises it for the button being cleared.
        /// </summary>
        private void temperatureChart_CheckedChanged(object sender, EventArgs e)
        {
            this.updateChart(0);
        }

        private void humidityChart_CheckedChanged(object sender, EventArgs e)
        {
            this.updateChart(1);
        }

        private void dewChart_CheckedChanged(object sender, EventArgs e)
        {
            this.updateChart(2);
        }

        private void pressureChart_CheckedChanged(object sender, EventArgs e)
        {
            this.updateChart(3);
        }

        private void windChart_CheckedChanged(object sender, EventArgs e)
        {
            this.updateChart(4);
        }

        private void rainChart_CheckedChanged(object sender, EventArgs e)
        {
            this.updateChart(5);
        }

        private void rainiChart_CheckedChanged(object sender, EventArgs e)
        {
            this.updateChart(6);
        }

        /// <summary>
        /// Returns true when the window's rectangle starts at non-negative coordinates and ends
        /// within the virtual screen's width and height. It returns false for any position that
        /// spills outside.
        /// </summary>
        private static bool GeometryIsBizarreLocation(Point loc, Size size)
        {
            bool result;
            if (loc.X < 0 || loc.Y < 0)
            {
                result = false;
            }
            else if (loc.X + size.Width > SystemInformation.VirtualScreen.Width)
            {
                result = false;
            }
            else if (loc.Y + size.Height > SystemInformation.VirtualScreen.Height)
            {
                result = false;
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns true when the size fits inside the primary screen's working area.
        /// </summary>
        private static bool GeometryIsBizarreSize(Size size)
        {
            return size.Height <= Screen.PrimaryScreen.WorkingArea.Height && size.Width <= Screen.PrimaryScreen.WorkingArea.Width;
        }

        /// <summary>
        /// Restores a form from a string in the form "X|Y|W|H|State", as written by
        /// GeometryToString. For example, "100|50|800|420|Normal" moves the form to (100,50). Width
        /// and height are read only for the location check and are not applied. Any other state
        /// keeps the default placement. A string with fewer than five fields or with non-integer
        /// numbers throws here.
        /// </summary>
        private static void GeometryFromString(string thisWindowGeometry, Form formIn)
        {
            if (!string.IsNullOrEmpty(thisWindowGeometry))
            {
                string[] array = thisWindowGeometry.Split("|".ToCharArray());
                string value = array[4];
                if (value == "Normal")
                {
                    Point point = new Point(int.Parse(array[0]), int.Parse(array[1]));
                    Size size = new Size(int.Parse(array[2]), int.Parse(array[3]));
                    bool flag = chart.GeometryIsBizarreLocation(point, size);
                    bool flag2 = chart.GeometryIsBizarreSize(size);
                    // Only a rectangle that lies entirely on screen is used. Otherwise Windows
                    // chooses the position.
                    if (flag)
                    {
                        formIn.Location = point;
                        formIn.StartPosition = FormStartPosition.Manual;
                        formIn.WindowState = FormWindowState.Normal;
                    }
                }
                else if (value == "Maximized")
                {
                    // A maximized form is given a manual start at (100,100) before being
                    // maximized.
                    formIn.Location = new Point(100, 100);
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Maximized;
                }
            }
        }

        /// <summary>
        /// Produces the five-field text read back by GeometryFromString, with WindowState written
        /// by name, such as "Normal" or "Maximized".
        /// </summary>
        private static string GeometryToString(Form mainForm)
        {
            return mainForm.Location.X + "|" + mainForm.Location.Y + "|" + mainForm.Size.Width + "|" + mainForm.Size.Height + "|" + mainForm.WindowState.ToString();
        }

        /// <summary>
        /// Saves the window geometry under the same key and value name the constructor reads, then
        /// clears intdata.charts.
        /// </summary>
        private void chart_FormClosing(object sender, FormClosingEventArgs e)
        {
            string value = chart.GeometryToString(this);
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            registryKey.SetValue("VISchartLocation", value, RegistryValueKind.String);
            registryKey.Close();
            intdata.charts = null;
        }

        /// <summary>
        /// Moves a crosshair to the mouse position and shows a tooltip with time and value when the
        /// pointer is within 2 pixels of a data point.
        /// </summary>
        private void chart1_MouseMove(object sender, MouseEventArgs e)
        {
            System.Drawing.Point pt = new System.Drawing.Point(e.X, e.Y);
            // An interval of 0 lets the cursor follow the exact mouse position instead of snapping
            // to steps, and false passed to SetCursorPixelPosition likewise avoids rounding to a
            // boundary.
            this.chart1.ChartAreas[0].CursorX.Interval = 0.0;
            this.chart1.ChartAreas[0].CursorY.Interval = 0.0;
            this.chart1.ChartAreas[0].CursorX.SetCursorPixelPosition(pt, false);
            this.chart1.ChartAreas[0].CursorY.SetCursorPixelPosition(pt, false);
            System.Drawing.Point location = e.Location;
            // MouseMove can fire repeatedly at the same position. Returning early keeps an
            // existing tooltip from being removed and shown again.
            System.Drawing.Point? point = this.prevPosition;
            if (point.HasValue)
            {
                System.Drawing.Point value = point.GetValueOrDefault();
                if (location == value)
                {
                    return;
                }
            }
            // The old tooltip is removed before the hit test, so it disappears as soon as the
            // pointer moves off a point.
            this.tooltip.RemoveAll();
            this.prevPosition = new System.Drawing.Point?(location);
            HitTestResult[] array = this.chart1.HitTest(location.X, location.Y, false, new ChartElementType[]
            {
                ChartElementType.DataPoint
            });
            foreach (HitTestResult hitTestResult in array)
            {
                if (hitTestResult.ChartElementType == ChartElementType.DataPoint)
                {
                    DataPoint dataPoint = hitTestResult.Object as DataPoint;
                    if (dataPoint != null)
                    {
                        double num = hitTestResult.ChartArea.AxisX.ValueToPixelPosition(dataPoint.XValue);
                        double num2 = hitTestResult.ChartArea.AxisY.ValueToPixelPosition(dataPoint.YValues[0]);
                        // The hit test can report a point whose line passes nearby. The distance
                        // check keeps only points whose own pixel position is within 2 pixels on
                        // both axes.
                        if (Math.Abs((double)location.X - num) < 2.0 && Math.Abs((double)location.Y - num2) < 2.0)
                        {
                            // The "###.###" format drops leading zeros, so 0.25 shows as ".25".
                            this.tooltip.Show(DateTime.FromOADate(dataPoint.XValue).ToShortTimeString() + "\r\n" + dataPoint.YValues[0].ToString("###.###"), this.chart1, location.X + 5, location.Y - 25);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the seven full-size charts to the application folder, with file names in the same
        /// order as the chart numbers, then switches this form to compact style. It then writes
        /// small copies, prefixed "sm-", of charts 0, 1 and 3. Failures in either group are
        /// appended to visdump.txt and do not stop the other group.
        /// </summary>
        public void savecharts()
        {
            // The export size is applied before drawing, and SaveImage renders at the chart's
            // current size.
            this.chart1.Size = new System.Drawing.Size(1024, 600);
            string text = Application.StartupPath;
            text += "\\";
            string[] array = new string[]
            {
                "tempchart.png",
                "humchart.png",
                "dewchart.png",
                "preschart.png",
                "windchart.png",
                "rainchart.png",
                "rainichart.png"
            };
            try
            {
                this.doinit();
                // Loop index i is passed directly as the chart number, so array[i] names the image
                // of chart i.
                for (int i = 0; i < 7; i++)
                {
                    this.updateChart(i);
                    this.chart1.SaveImage(text + array[i], ChartImageFormat.Png);
                }
            }
            catch (Exception ex)
            {
                // The exception's message, inner exception, data and stack trace are appended one
                // after another in the same dump file.
                System.IO.File.AppendAllText(text + "visdump.txt", "\r\nWin32Exception in savecharts\r\n" + System.DateTime.Now + "\r\n");
                System.IO.File.AppendAllText(text + "visdump.txt", ex.Message);
                System.IO.File.AppendAllText(text + "visdump.txt", (ex.InnerException != null) ? ex.InnerException.ToString() : "");
                System.IO.File.AppendAllText(text + "visdump.txt", ex.Data.ToString());
                System.IO.File.AppendAllText(text + "visdump.txt", ex.StackTrace);
            }
            // chartsmall is never set back to false in this class, so every later redraw of this
            // form, including newvaliddata, uses the compact style and the white line.
            this.chartsmall = true;
            this.series.Color = Color.White;
            this.series.BorderWidth = 3;
            this.chart1.BackColor = Color.Black;
            this.chart1.ChartAreas[0].BackColor = Color.Black;
            this.chart1.Titles[0].Visible = false;
            this.chart1.Titles[1].Visible = false;
            this.chart1.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            this.chart1.ChartAreas[0].AxisX.MaximumAutoSize = 0f;
            this.chart1.ChartAreas[0].AxisY.MajorGrid.Enabled = false;
            this.chart1.ChartAreas[0].AxisY.MaximumAutoSize = 0f;
            this.chart1.Size = new System.Drawing.Size(150, 100);
            // Compact charts plot at most the newest 1200 observations. With 1500 observations
            // startobs becomes 300.
            if (Obsdata.observations.Count > 1200)
            {
                this.startobs = Obsdata.observations.Count - 1200;
            }
            try
            {
                for (int j = 0; j < 4; j++)
                {
                    // Chart 2, dew point, is left out of the small set, so only 0, 1 and 3 are
                    // saved.
                    if (j != 2)
                    {
                        this.updateChart(j);
                        this.chart1.SaveImage(text + "sm-" + array[j], ChartImageFormat.Png);
                    }
                }
            }
            catch (Exception ex2)
            {
                System.IO.File.AppendAllText(text + "visdump.txt", "\r\nWin32Exception in savecharts\r\n" + System.DateTime.Now + "\r\n");
                System.IO.File.AppendAllText(text + "visdump.txt", ex2.Message);
                System.IO.File.AppendAllText(text + "visdump.txt", (ex2.InnerException != null) ? ex2.InnerException.ToString() : "");
                System.IO.File.AppendAllText(text + "visdump.txt", ex2.Data.ToString());
                System.IO.File.AppendAllText(text + "visdump.txt", ex2.StackTrace);
            }
        }

        /// <summary>
        /// Stores the box's CheckState name under the Options key, then updates
        /// options.useDailyRain before redrawing. updateChart copies that option back into the box,
        /// so the order keeps them equal.
        /// </summary>
        private void DailyRain_CheckedChanged(object sender, EventArgs e)
        {
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "DailyRain", this.DailyRain.CheckState.ToString(), RegistryValueKind.String);
            options.useDailyRain = this.DailyRain.Checked;
            this.updateChart(5);
        }

        /// <summary>
        /// Hides the crosshair by making its lines transparent while the pointer is outside the
        /// chart. MouseEnter makes them red again.
        /// </summary>
        private void chart1_MouseLeave(object sender, EventArgs e)
        {
            this.chart1.ChartAreas[0].CursorX.LineColor = System.Drawing.Color.Transparent;
            this.chart1.ChartAreas[0].CursorY.LineColor = System.Drawing.Color.Transparent;
        }

        private void chart1_MouseEnter(object sender, EventArgs e)
        {
            this.chart1.ChartAreas[0].CursorX.LineColor = System.Drawing.Color.Red;
            this.chart1.ChartAreas[0].CursorY.LineColor = System.Drawing.Color.Red;
        }

        /// <summary>
        /// Besides the designer components, this disposes the chart area and the four series made
        /// in doinit. They are held in fields even while not attached to chart1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
                if (this.series != null)
                {
                    this.series.Dispose();
                }
                if (this.dewpoint != null)
                {
                    this.dewpoint.Dispose();
                }
                if (this.windchill != null)
                {
                    this.windchill.Dispose();
                }
                if (this.heatindex != null)
                {
                    this.heatindex.Dispose();
                }
                if (this.chartArea != null)
                {
                    this.chartArea.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Each radio button's CheckedChanged is wired to the handler for its
        /// chart number. temperatureChart is set to checked before its handler is attached, so
        /// setup does not trigger a redraw. The Load and FormClosing events connect the form to
        /// doinit and the registry save.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(chart));
            this.chart1 = new Chart();
            this.chartSelection = new GroupBox();
            this.DailyRain = new CheckBox();
            this.ChartFail = new Label();
            this.rainiChart = new RadioButton();
            this.rainChart = new RadioButton();
            this.windChart = new RadioButton();
            this.pressureChart = new RadioButton();
            this.dewChart = new RadioButton();
            this.humidityChart = new RadioButton();
            this.temperatureChart = new RadioButton();
            this.CodeLoc = new Label();
            ((ISupportInitialize)this.chart1).BeginInit();
            this.chartSelection.SuspendLayout();
            base.SuspendLayout();
            this.chart1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.chart1.Location = new Point(13, 13);
            this.chart1.Name = "chart1";
            this.chart1.Palette = ChartColorPalette.Bright;
            this.chart1.Size = new Size(767, 319);
            this.chart1.TabIndex = 0;
            this.chart1.Text = "Charts";
            this.chart1.MouseEnter += this.chart1_MouseEnter;
            this.chart1.MouseLeave += this.chart1_MouseLeave;
            this.chart1.MouseMove += this.chart1_MouseMove;
            this.chartSelection.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.chartSelection.Controls.Add(this.DailyRain);
            this.chartSelection.Controls.Add(this.ChartFail);
            this.chartSelection.Controls.Add(this.rainiChart);
            this.chartSelection.Controls.Add(this.rainChart);
            this.chartSelection.Controls.Add(this.windChart);
            this.chartSelection.Controls.Add(this.pressureChart);
            this.chartSelection.Controls.Add(this.dewChart);
            this.chartSelection.Controls.Add(this.humidityChart);
            this.chartSelection.Controls.Add(this.temperatureChart);
            this.chartSelection.Location = new Point(13, 338);
            this.chartSelection.Name = "chartSelection";
            this.chartSelection.Size = new Size(767, 52);
            this.chartSelection.TabIndex = 1;
            this.chartSelection.TabStop = false;
            this.chartSelection.Text = "Select Chart";
            this.DailyRain.AutoSize = true;
            this.DailyRain.Location = new Point(657, 21);
            this.DailyRain.Name = "DailyRain";
            this.DailyRain.Size = new Size(96, 17);
            this.DailyRain.TabIndex = 8;
            this.DailyRain.Text = "Use Daily Rain";
            this.DailyRain.UseVisualStyleBackColor = true;
            this.DailyRain.CheckedChanged += this.DailyRain_CheckedChanged;
            this.ChartFail.AutoSize = true;
            this.ChartFail.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.ChartFail.ForeColor = Color.Red;
            this.ChartFail.Location = new Point(574, 20);
            this.ChartFail.Name = "ChartFail";
            this.ChartFail.Size = new Size(161, 16);
            this.ChartFail.TabIndex = 7;
            this.ChartFail.Text = "Chart Generation Failed";
            this.ChartFail.Visible = false;
            this.rainiChart.AutoSize = true;
            this.rainiChart.Location = new Point(460, 20);
            this.rainiChart.Name = "rainiChart";
            this.rainiChart.Size = new Size(90, 17);
            this.rainiChart.TabIndex = 6;
            this.rainiChart.TabStop = true;
            this.rainiChart.Text = "Rain (interval)";
            this.rainiChart.UseVisualStyleBackColor = true;
            this.rainiChart.CheckedChanged += this.rainiChart_CheckedChanged;
            this.rainChart.AutoSize = true;
            this.rainChart.Location = new Point(377, 20);
            this.rainChart.Name = "rainChart";
            this.rainChart.Size = new Size(76, 17);
            this.rainChart.TabIndex = 5;
            this.rainChart.TabStop = true;
            this.rainChart.Text = "Rain (total)";
            this.rainChart.UseVisualStyleBackColor = true;
            this.rainChart.CheckedChanged += this.rainChart_CheckedChanged;
            this.windChart.AutoSize = true;
            this.windChart.Location = new Point(320, 19);
            this.windChart.Name = "windChart";
            this.windChart.Size = new Size(50, 17);
            this.windChart.TabIndex = 4;
            this.windChart.Text = "Wind";
            this.windChart.UseVisualStyleBackColor = true;
            this.windChart.CheckedChanged += this.windChart_CheckedChanged;
            this.pressureChart.AutoSize = true;
            this.pressureChart.Location = new Point(248, 19);
            this.pressureChart.Name = "pressureChart";
            this.pressureChart.Size = new Size(66, 17);
            this.pressureChart.TabIndex = 3;
            this.pressureChart.Text = "Pressure";
            this.pressureChart.UseVisualStyleBackColor = true;
            this.pressureChart.CheckedChanged += this.pressureChart_CheckedChanged;
            this.dewChart.AutoSize = true;
            this.dewChart.Location = new Point(168, 19);
            this.dewChart.Name = "dewChart";
            this.dewChart.Size = new Size(74, 17);
            this.dewChart.TabIndex = 2;
            this.dewChart.Text = "Dew Point";
            this.dewChart.UseVisualStyleBackColor = true;
            this.dewChart.CheckedChanged += this.dewChart_CheckedChanged;
            this.humidityChart.AutoSize = true;
            this.humidityChart.Location = new Point(97, 19);
            this.humidityChart.Name = "humidityChart";
            this.humidityChart.Size = new Size(65, 17);
            this.humidityChart.TabIndex = 1;
            this.humidityChart.Text = "Humidity";
            this.humidityChart.UseVisualStyleBackColor = true;
            this.humidityChart.CheckedChanged += this.humidityChart_CheckedChanged;
            this.temperatureChart.AutoSize = true;
            this.temperatureChart.Checked = true;
            this.temperatureChart.Location = new Point(6, 19);
            this.temperatureChart.Name = "temperatureChart";
            this.temperatureChart.Size = new Size(85, 17);
            this.temperatureChart.TabIndex = 0;
            this.temperatureChart.TabStop = true;
            this.temperatureChart.Text = "Temperature";
            this.temperatureChart.UseVisualStyleBackColor = true;
            this.temperatureChart.CheckedChanged += this.temperatureChart_CheckedChanged;
            this.CodeLoc.AutoSize = true;
            this.CodeLoc.Location = new Point(638, 24);
            this.CodeLoc.Name = "CodeLoc";
            this.CodeLoc.Size = new Size(0, 13);
            this.CodeLoc.TabIndex = 8;
            this.CodeLoc.Visible = false;
            this.AutoScaleMode = AutoScaleMode.None;
            this.CausesValidation = false;
            base.ClientSize = new Size(792, 393);
            base.Controls.Add(this.CodeLoc);
            base.Controls.Add(this.chartSelection);
            base.Controls.Add(this.chart1);
            base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            this.MinimumSize = new Size(800, 420);
            base.Name = "chart";
            this.Text = "Charts";
            base.FormClosing += this.chart_FormClosing;
            base.Load += this.chart_Load;
            ((ISupportInitialize)this.chart1).EndInit();
            this.chartSelection.ResumeLayout(false);
            this.chartSelection.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Running rain total for the rain total chart, reset on each day change when daily rain is
        /// used.
        /// </summary>
        private double rtot = 0.0;

        /// <summary>
        /// Highest value rtot reached during the last rain total redraw, used for that chart's Y
        /// axis top.
        /// </summary>
        private double r24 = 0.0;

        /// <summary>
        /// X value of the first plotted observation, as an OLE Automation date.
        /// </summary>
        private double d1 = 0.0;

        /// <summary>
        /// X value of the last observation, as an OLE Automation date.
        /// </summary>
        private double d2 = 0.0;

        private ChartArea chartArea;

        private Series series;

        private Series windchill;

        private Series heatindex;

        private Series dewpoint;

        /// <summary>
        /// Last chart number drawn, reused by newvaliddata.
        /// </summary>
        private int currentchart = 0;

        /// <summary>
        /// Index of the first observation the main series plots. It is nonzero only after
        /// savecharts finds more than 1200 observations.
        /// </summary>
        private int startobs = 0;

        /// <summary>
        /// When true, titles, annotations and fixed axis rules are skipped and only the main series
        /// is drawn.
        /// </summary>
        private bool chartsmall = false;

        private IContainer components;

        private Chart chart1;

        private GroupBox chartSelection;

        private RadioButton windChart;

        private RadioButton pressureChart;

        private RadioButton dewChart;

        private RadioButton humidityChart;

        private RadioButton temperatureChart;

        private RadioButton rainChart;

        private RadioButton rainiChart;

        private Label ChartFail;

        private Label CodeLoc;

        private CheckBox DailyRain;

        /// <summary>
        /// Last mouse position handled, so repeated MouseMove events at the same spot are ignored.
        /// </summary>
        private Point? prevPosition = null;

        /// <summary>
        /// A single tooltip is reused for every data point hover.
        /// </summary>
        private ToolTip tooltip = new ToolTip();
    }
}
