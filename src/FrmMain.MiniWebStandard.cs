/*
 * Builds the reply to each request for a small built-in web server and returns it as a string.
 * MiniWebStandard first blocks until the BGReadR3 and GenCharts workers are idle and windcounter
 * and barocounter are inside their accepted ranges. It then updates two status labels, logs
 * requests that do not come from loopback, and decides from the address bytes whether the client
 * is on the local network. The raw URL selects one of these replies: a menu, a live weather page,
 * a placeholder page, a screenshot page or a chart gallery, each assembled in one StringBuilder
 * from form fields, labels, options, the registry and the newest observation. Image URLs replace
 * that text with a file path under the startup folder, and any exception is appended to a dump
 * file and yields an empty string.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;
using System.Net;
using System.Threading;
using System.Net.NetworkInformation;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.Web;
using System.Windows.Forms.DataVisualization.Charting;
using System.Management;
using GenericHid;
namespace GenericHid
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// The label's current text is copied as-is into the humidity heading of the full weather
        /// page.
        /// </summary>
        private Label Humidity;
        private int loghttp;
        /// <summary>
        /// While this worker is busy, a request does not build its page; the wait loop in
        /// MiniWebStandard polls it once a second.
        /// </summary>
        private BackgroundWorker BGReadR3;
        /// <summary>
        /// Its text decides whether the page shows rain gauges: the value "---" leaves out the
        /// whole rain table.
        /// </summary>
        public Label RainfallToday;
        private Label WSUP;
        private Label PWS;
        private BackgroundWorker GenCharts;
        private Label CWOP;
        /// <summary>
        /// Holds a request counter as text. Each request parses it, adds one and writes it back, so
        /// the text must stay a plain integer or the request falls into the catch block.
        /// </summary>
        private Label MiniWebReq;
        /// <summary>
        /// Requests are held back unless this counter is between 1 and 58 inclusive.
        /// </summary>
        private int barocounter;
        /// <summary>
        /// Chooses between the full weather page and the "pending" placeholder, and also gates the
        /// external station links in the footer.
        /// </summary>
        private bool fulldataset;
        private string readerVersion;
        /// <summary>
        /// Requests are held back unless this counter is between 1 and 16 inclusive. It also sets
        /// the page refresh delay as 21 minus its value.
        /// </summary>
        private int windcounter;
        /// <summary>
        /// The start time that the weather footer subtracts from the current time to show the up
        /// time.
        /// </summary>
        private DateTime readerstart;
        /// <summary>
        /// Only the value 3 adds the indoor humidity cell to the full weather page.
        /// </summary>
        private int usbmode;
        /// <summary>
        /// Written as-is to the dump file when a request throws, after the exception message.
        /// </summary>
        private string codelocation;

        /// <summary>
        /// Takes one listener request and returns its reply as a string. Pages come back as "HTM:"
        /// followed by the markup, image URLs as "IMG:" followed by an absolute file path, and a
        /// failure as an empty string. The prefix is the only thing that tells a page from a file
        /// path.
        /// </summary>
        public string MiniWebStandard(HttpListenerRequest request)
        {                       
            // Blocks the calling thread for as long as either worker is busy or either counter is
            // out of range, polling once a second with no upper bound. On release, windcounter is
            // 1 to 16, so the refresh delay computed below falls between 5 and 20 seconds.
            while (this.BGReadR3.IsBusy || (this.GenCharts.IsBusy || (this.windcounter > 16 || (this.windcounter < 1 || (this.barocounter > 58 || this.barocounter < 1)))))
                Thread.Sleep(1000);
            string str1;
            try
            {
                this.WSUP.ForeColor = Color.DarkGoldenrod;
                // The label's text serves as the stored count. A value of "41" becomes "42" on
                // this request.
                this.MiniWebReq.Text = (int.Parse(this.MiniWebReq.Text) + 1).ToString();
                this.MiniWebReq.ForeColor = Color.DarkGoldenrod;
                bool flag2 = false;
                string startupPath = Application.StartupPath;
                // Every image path returned below and the screenshot file are built on this
                // prefix. The prefix is the startup folder plus a backslash.
                string path2_1 = startupPath + "\\";
                string rawUrl = request.RawUrl;
                string toBeAnalyzed = request.RemoteEndPoint.Address.ToString();
                // A substring test, so any address text that contains the loopback forms is left
                // out of the HTTP log and the debug log, not only exact matches.
                if (!toBeAnalyzed.Contains("127.0.0.1") && !toBeAnalyzed.Contains("::1"))
                {
                    // The log line goes through MyMarshalToForm with the "AddTotextbox1" target
                    // instead of writing to a control directly.
                    if (options.loghttp)
                        this.MyMarshalToForm("AddTotextbox1", DateTime.Now.ToString() + " HTTP request: " + toBeAnalyzed + " " + rawUrl + "\r\n");
                    if (options.debug)
                        Logging.logIt(DateTime.Now.ToString() + " MI01 HTTP ACCESS " + toBeAnalyzed + rawUrl);
                }
                // The "HTM:" marker is the first text in the builder, so it leads every page
                // reply. Image requests discard this builder and replace the whole string further
                // down.
                StringBuilder stringBuilder = new StringBuilder();
                StringBuilder local1 = stringBuilder.Append("HTM:<html><head><meta http-equiv='Content-Type' content='text/html' charset='utf-8' /><meta http-equiv='refresh' content='");
                // Makes the page reload in step with windcounter. For example, windcounter 6 gives
                // content='15', so the page reloads 15 seconds later.
                int num1 = 21 - this.windcounter;
                string str2 = num1.ToString() + "' />";
                local1 = local1.Append(str2);
                local1 = stringBuilder.Append("<META HTTP-EQUIV='Pragma' CONTENT='no-cache'><META HTTP-EQUIV='Expires' CONTENT='-1'>");
                // Set by every branch that produces a page. If it is still false at the end, the
                // not-found text is appended.
                bool flag3 = false;
                // A dot in the address text marks an IPv4 address. Text with no dot is treated as
                // IPv6.
                int length1 = toBeAnalyzed.IndexOf(".");
                if (length1 == -1)
                {
                    // Among dot-free addresses, only the IPv6 loopback and addresses beginning
                    // with the fe80 link-local prefix count as local.
                    if (toBeAnalyzed == "::1" || toBeAnalyzed.Substring(0, 4) == "fe80")
                        flag2 = true;
                    else
                        flag2 = false;
                }
                else
                {
                    byte[] octets = request.RemoteEndPoint.Address.GetAddressBytes();
                    if (octets.Length == 4 && (octets[0] == 10 || octets[0] == 127 || octets[0] == 172 && octets[1] >= 16 && octets[1] < 32 || octets[0] == 192 && octets[1] == 168))
                        flag2 = true;
                }
                // Clients outside the local network cannot reach the menu or the screenshot. Any
                // of those three URLs is rewritten to the weather page. The rewrite also means
                // such a client never gets the reader.png file path further down.
                if ((rawUrl == "/" || rawUrl == "/sc" || rawUrl == "/reader.png") && !flag2)
                    rawUrl = "/weather";
                if (rawUrl == "/")
                {
                    local1 = stringBuilder.Append("<meta name='description' content='VIS Reader MiniWeb Interface' /><TITLE>VIS Reader HTTP Interface</TITLE></head><BODY bgcolor='#000000'>");
                    local1 = stringBuilder.Append("<style>h1{font-family:Arial;font-size:60px;color:#FFFFFF;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:bold;text-align:center} a{font-family:Arial;font-size:60px;color:#C0C000;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;text-align:center}</style>");
                    local1 = stringBuilder.Append("<h1>VIS Reader MiniWeb Interface</h1><br /><br />");
                    local1 = stringBuilder.Append("<a href='/weather'>Weather right now</a><br />");
                    local1 = stringBuilder.Append("<a href='/charts'>All Charts</a><br />");
                    local1 = stringBuilder.Append("<a href='/chartsmall'>All Charts (small)</a><br />");
                    local1 = stringBuilder.Append("<a href='/sc'>Screenshot of Reader</a><br />");
                    flag3 = true;
                }
                // Builds the full page: today's high and low, the current and indoor temperature,
                // humidity, dew point, trend thumbnails, wind rose, barometer and, when present,
                // rain gauges.
                if (rawUrl == "/weather" && this.fulldataset)
                {
                    // CreateSubKey opens the key and creates it first if it is missing. The values
                    // read from it are only widened in memory here and are never written back.
                    RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Limits");
                    float num2;
                    float num3;
                    try
                    {
                        // The defaults sit at the far ends of the scale: the high defaults to -40
                        // and the low to 160, so the first real reading replaces both. For
                        // example, with a stored high of 72 and outtempf at 75, the high shown is
                        // 75.
                        num2 = float.Parse((string)registryKey.GetValue("temphightoday", (object)"-40"));
                        num3 = float.Parse((string)registryKey.GetValue("templowtoday", (object)"160"));
                        if (intdata.outtempf < num3)
                            num3 = intdata.outtempf;
                        if (intdata.outtempf > num2)
                            num2 = intdata.outtempf;
                    }
                    finally
                    {
                        // The finally block releases the key even if a stored value fails to
                        // parse. The exception still propagates to the outer catch.
                        if (registryKey != null)
                            ((IDisposable)registryKey).Dispose();
                    }
                    local1 = stringBuilder.Append("<meta name='description' content='Weather for Mobile Devices' /><TITLE>Weather for Mobile</TITLE></head><body bgcolor='#000000'>");
                    local1 = stringBuilder.Append("<style>");
                    local1 = stringBuilder.Append("a:link{text-decoration:none}");
                    local1 = stringBuilder.Append("a:visited{text-decoration:none}");
                    local1 = stringBuilder.Append("a:hover{text-decoration:none}");
                    local1 = stringBuilder.Append("a:active{text-decoration:none}");
                    local1 = stringBuilder.Append("table{align:center}");
                    local1 = stringBuilder.Append("td.r{text-align:right}");
                    local1 = stringBuilder.Append("h2{font-family:Arial}");
                    local1 = stringBuilder.Append("h2.td{font-size:70px;color:#B0B000;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;text-align:center}");
                    local1 = stringBuilder.Append("h2.hdr{font-size:100px;color:#C8C800;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:bold;text-align:center}");
                    local1 = stringBuilder.Append("h2.pvb{font-size:40px;color:#ffffff;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;text-align:center}");
                    local1 = stringBuilder.Append("h2.ip{font-size:40px;color:#ffffff;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;text-align:center}");
                    local1 = stringBuilder.Append("h2.tmp{font-size:150px;color:");
                    local1 = stringBuilder.Append(this.TempColor());
                    local1 = stringBuilder.Append(";line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;text-align:center}");
                    local1 = stringBuilder.Append("h2.hum{font-size:150px;color:");
                    local1 = stringBuilder.Append(this.HumColor());
                    local1 = stringBuilder.Append(";line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;text-align:center}");
                    local1 = stringBuilder.Append("h2.wind{font-size:70px;color:#A0A0A0;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;text-align:center}");
                    local1 = stringBuilder.Append("h2.slo{font-size:40px;color:#FF0000;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;float:right}");
                    local1 = stringBuilder.Append("h2.shi{font-size:40px;color:#2080FF;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;float:left}");
                    local1 = stringBuilder.Append("h2.htm{font-size:40px;color:#FF0000;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;float:right}");
                    local1 = stringBuilder.Append("h2.ltm{font-size:40px;color:#2080FF;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;float:left}");
                    local1 = stringBuilder.Append("h2.dp{font-size:40px;color:#00C0C0;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;float:left}");
                    local1 = stringBuilder.Append("</style>");
                    local1 = stringBuilder.Append("<h2 class='hdr'>" + options.miniWebTitle + "</h2><h2 class='td'>" + (object)DateTime.Now + "</h2><br />");
                    local1 = stringBuilder.Append("<h2 class='pvb'>provided by Northwind Weather Services, Inc.</h2><br />");
                    local1 = stringBuilder.Append("<center>");
                    local1 = stringBuilder.Append("<center><table border='0'>");
                    // The stored high and low are compared against outtempf in Fahrenheit. Metric
                    // output therefore passes them through FtoC, while the large current value
                    // from the newest observation is printed unchanged in both branches.
                    if (options.unitsImperial)
                    {
                        local1 = stringBuilder.Append("<tr><td><h2 class='shi'>Low<br />" + num3.ToString("F1") + "</h2></td>");
                        local1 = stringBuilder.Append("<td>");
                        local1 = stringBuilder.Append("<a href='tempchart.png'>");
                        // Reads the newest entry by index Count - 1. If the observation list is
                        // empty, this throws and the request ends in the catch block with an empty
                        // reply.
                        local1 = stringBuilder.Append("<h2 class='tmp'>" + Obsdata.observations[Obsdata.observations.Count - 1].Temp.ToString("F1") + "</h2>");
                        local1 = stringBuilder.Append("</a>");
                        local1 = stringBuilder.Append("</td>");
                        local1 = stringBuilder.Append("<td><h2 class='slo'>High<br />" + num2.ToString("F1") + "</h2></td>");
                    }
                    else
                    {
                        local1 = stringBuilder.Append("<td><h2 class='shi'>Low<br />" + options.Unit.FtoC(num3).ToString("F1") + "</h2></td>");
                        local1 = stringBuilder.Append("<td><a href='tempchart.png'><h2 class='tmp'>" + Obsdata.observations[Obsdata.observations.Count - 1].Temp.ToString("F1") + "</h2></a></td>");
                        local1 = stringBuilder.Append("<td><h2 class='slo'>High<br />" + options.Unit.FtoC(num2).ToString("F1") + "</h2></td>");
                    }
                    if (options.unitsImperial)
                    {
                        local1 = stringBuilder.Append("<td><h2 class='ip'>&nbsp;&nbsp;&nbsp;&nbsp;Indoor<br />&nbsp;&nbsp;&nbsp;&nbsp;" + FrmMain.curobs.InTempF.ToString("F1") + "F</h2></td>");
                    }
                    else
                    {
                        local1 = stringBuilder.Append("<td><h2 class='ip'>&nbsp;&nbsp;&nbsp;&nbsp;Indoor<br />&nbsp;&nbsp;&nbsp;&nbsp;" + options.Unit.FtoC(FrmMain.curobs.InTempF).ToString("F1") + "C</h2></td>");
                    }
                    local1 = stringBuilder.Append("</tr>");
                    local1 = stringBuilder.Append("<tr style='height:20px'>");
                    local1 = stringBuilder.Append("<td><h2 class='ltm'>-40</h2></td>");
                    local1 = stringBuilder.Append("<td><center>");
                    // The bar's scale labels follow. The lower label is -40 in both unit systems
                    // because -40 is the same temperature in Fahrenheit and Celsius.
                    local1 = stringBuilder.Append(this.TempBar("1", "#ffffff", "#ff0000", "#2080ff", "#ff0000"));
                    local1 = stringBuilder.Append("</center></td>");
                    // The upper label is 160 in Fahrenheit, or 70 as the rounded Celsius value of
                    // 160 F (about 71.1).
                    if (options.unitsImperial)
                        local1 = stringBuilder.Append("<td><h2 class='htm'>160</h2></td><td></td><td></td>");
                    else
                        local1 = stringBuilder.Append("<td><h2 class='htm'>70</h2></td><td></td><td></td>");
                    local1 = stringBuilder.Append("</tr>");
                    local1 = stringBuilder.Append("<td><center>");
                    local1 = stringBuilder.Append(this.SignalStrengthMeter("1", "#ff0000", "#a0a0ff", "#6060ff", "#ff0000", "#a0a000", "#00ff00"));
                    local1 = stringBuilder.Append("</center></td>");
                    local1 = stringBuilder.Append("<td>");
                    local1 = stringBuilder.Append("<a href='/humchart.png'>");
                    local1 = stringBuilder.Append("<h2 class='hum'>" + this.Humidity.Text + "</h2>");
                    local1 = stringBuilder.Append("</a>");
                    local1 = stringBuilder.Append("</td>");
                    local1 = stringBuilder.Append("<td><h2 class='dp'>Dew<br />Point<br />" + Obsdata.observations[Obsdata.observations.Count - 1].DewPoint.ToString("F1"));
                    local1 = stringBuilder.Append("</h2></td>");
                    local1 = stringBuilder.Append("<td><h2 class='ip'>&nbsp;&nbsp;&nbsp;&nbsp;");
                    // Only usbmode 3 fills this cell. In any other mode the heading stays empty
                    // apart from the spacing.
                    if (this.usbmode == 3)
                    {
                        local1 = stringBuilder.Append("Indoor<br />&nbsp;&nbsp;&nbsp;&nbsp;");
                        // An indoor humidity of 0 is taken to mean no reading yet and is shown as
                        // "pending" rather than 0%.
                        if (FrmMain.curobs.InHum > 0U)
                            local1 = stringBuilder.Append(FrmMain.curobs.InHum.ToString() + "%");
                        else
                            local1 = stringBuilder.Append("pending");
                    }
                    local1 = stringBuilder.Append("</h2></td></tr>");
                    local1 = stringBuilder.Append("<tr style='height:20px'>");
                    local1 = stringBuilder.Append("<td><h2 class='htm'>0</h2></td>");
                    local1 = stringBuilder.Append("<td><center>");
                    local1 = stringBuilder.Append(this.HumBar("1", "#ffffff", "#ff0000"));
                    local1 = stringBuilder.Append("</center></td>");
                    local1 = stringBuilder.Append("<td><h2 class='ltm'>100</h2></td><td></td></tr></table></center>");
                    // The thumbnails load the sm- files and link to the full-size charts. Both
                    // kinds of file are served by the URL-to-file mapping near the end of this
                    // method.
                    local1 = stringBuilder.Append("<center><table><tr><td><h2 class='dp'>6 Hour<br />Trends</h2></td>");
                    local1 = stringBuilder.Append("<td><h2 class='ip'>&nbsp;&nbsp;Temp</h2><br /><a href='/tempchart.png'><img src='/sm-tempchart.png' /></a></td>");
                    local1 = stringBuilder.Append("<td><h2 class='ip'>&nbsp;&nbsp;&nbsp;Hum</h2><br /><a href='/humchart.png'><img src='/sm-humchart.png' /></a></td>");
                    local1 = stringBuilder.Append("<td><h2 class='ip'>&nbsp;&nbsp;Baro</h2><br /><a href='/preschart.png'><img src='/sm-preschart.png' /></a></td>");
                    local1 = stringBuilder.Append("</tr></table></center>");
                    local1 = stringBuilder.Append("<table><tr><td>");
                    local1 = stringBuilder.Append("<center><a href='/windchart.png'>");
                    local1 = stringBuilder.Append(this.WindRose("1", "#ffffff", "#303060", "#101010", "#101010", "#a0a0a0", "#ffffff", "#c02020", "#20FF20", "#80ffff", "#108080", "#108080", "#00ff00", "#10a010", "#a0a000", "#c02020", "#ff0000"));
                    local1 = stringBuilder.Append("</a></center></td>");
                    local1 = stringBuilder.Append("<td>");
                    local1 = stringBuilder.Append("<center><a href='/preschart.png'>");
                    local1 = stringBuilder.Append(this.Barometer("1", "#ffffff", "#a0a0a0", "#000000", "#ff0000", "#2080ff", "#ffffff"));
                    local1 = stringBuilder.Append("</a></center>");
                    local1 = stringBuilder.Append("</td>");
                    local1 = stringBuilder.Append("</table></center><br />");
                    // The three gauges show day, month and year totals. They differ only in the
                    // period argument passed to RainGauge.
                    if (this.RainfallToday.Text != "---")
                    {
                        local1 = stringBuilder.Append("<center><table><tr><td>");
                        local1 = stringBuilder.Append("<center><a href='/rainchart.png'>");
                        local1 = stringBuilder.Append(this.RainGauge("1", "DAY", "#ffffff", "#4060ff", "#1010a0", "#000000", "#a0a0a0", "#c0c0ff", "#ffffff"));
                        local1 = stringBuilder.Append("</a></center>");
                        local1 = stringBuilder.Append("</td>");
                        local1 = stringBuilder.Append("<td><center>");
                        local1 = stringBuilder.Append(this.RainGauge("1", "MONTH", "#ffffff", "#4060ff", "#1010a0", "#000000", "#a0a0a0", "#c0c0ff", "#ffffff"));
                        local1 = stringBuilder.Append("</center></td>");
                        local1 = stringBuilder.Append("<td><center>");
                        local1 = stringBuilder.Append(this.RainGauge("1", "YEAR", "#ffffff", "#4060ff", "#1010a0", "#000000", "#a0a0a0", "#c0c0ff", "#ffffff"));
                        local1 = stringBuilder.Append("</center></td>");
                        local1 = stringBuilder.Append("</tr></table></center>");
                    }
                    flag3 = true;
                }
                // Until fulldataset is set, weather requests get this short placeholder, which
                // skips the registry read and the observation list. The common weather footer is
                // still appended below.
                if (rawUrl == "/weather" && !this.fulldataset)
                {
                    local1 = stringBuilder.Append("<meta name='description' content='Weather for Mobile Devices' /><TITLE>Weather for Mobile</TITLE></head><body bgcolor='#000000'>");
                    local1 = stringBuilder.Append("<style>");
                    local1 = stringBuilder.Append("h2{font-family:Arial}");
                    local1 = stringBuilder.Append("h2.hdr{font-size:100px;color:#C8C800;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:bold;text-align:center}");
                    local1 = stringBuilder.Append("h2.pvb{font-size:40px;color:#ffffff;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;text-align:center}");
                    local1 = stringBuilder.Append("h2.td{font-size:70px;color:#B0B000;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;text-align:center}");
                    local1 = stringBuilder.Append("h2.dp{font-size:60px;color:#00C0C0;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal}");
                    local1 = stringBuilder.Append("</style>");
                    local1 = stringBuilder.Append("<center><h2 class='hdr'>VIS Weather</h2><h2 class='td'>" + (object)DateTime.Now + "</h2><br />");
                    local1 = stringBuilder.Append("<h2 class='pvb'>provided by Northwind Weather Services, Inc.</h2><br />");
                    local1 = stringBuilder.Append("<h2 class='dp'>Pending full data set</h2></center>");
                    flag3 = true;
                }
                if (rawUrl == "/sc")
                {
                    // CopyFromScreen copies whatever is drawn at the form's screen rectangle, so
                    // the capture is taken only while the form is visible.
                    if (this.Visible)
                    {
                        Rectangle bounds = this.Bounds;
                        using (Bitmap image = new Bitmap(bounds.Width, bounds.Height))
                        {
                            using (Graphics graphics = Graphics.FromImage((Image)image))
                            {
                                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                                graphics.CopyFromScreen(new Point(bounds.Left, bounds.Top), Point.Empty, bounds.Size);
                            }
                            // Each request overwrites reader.png. The page below points at
                            // /reader.png, which is served from this same file.
                            // Saved through a stream: GDI+ under Mono takes the backslash as part of the name.
                            using (FileStream file = File.Create(path2_1 + "reader.png"))
                                image.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                        }
                        // The page only references /reader.png. The browser then requests that
                        // URL, and the request is mapped to the file just saved, for local clients
                        // only.
                        local1 = stringBuilder.Append("<meta name='description' content='VIS Reader' /><TITLE>VIS Reader Screenshot</TITLE></head><BODY bgcolor='#000000'>");
                        local1 = stringBuilder.Append("<img src='/reader.png' />");
                        flag3 = true;
                    }
                    else
                    {
                        local1 = stringBuilder.Append("<meta name='description' content='VIS Reader' /><TITLE>VIS Reader Screenshot</TITLE></head><BODY bgcolor='#000000'>");
                        local1 = stringBuilder.Append("<style>h2{font-family:Arial;font-size:40px;color:#ffffff;line-height:95%;margin:0px 0px 0px 0px;border:0px 0px 0px 0px;padding:0px 0px 0px 0px;font-weight:normal;text-align:center}</style>");
                        local1 = stringBuilder.Append("<h2>Reader is minimized or hidden -- screenshot not possible</h2>");
                    }
                }
                // Every image on this gallery is served by the IMG mapping below. chartsmall lists
                // the same seven files, and the browser scales each to 512 by 200.
                if (rawUrl == "/charts")
                {
                    local1 = stringBuilder.Append("<meta name='description' content='VIS Reader' /><TITLE>VIS Reader Charts</TITLE></head><BODY bgcolor='#000000'>");
                    local1 = stringBuilder.Append("<center><img src='/tempchart.png' /><br />");
                    local1 = stringBuilder.Append("<img src='/humchart.png' /><br />");
                    local1 = stringBuilder.Append("<img src='/dewchart.png' /><br />");
                    local1 = stringBuilder.Append("<img src='/preschart.png' /><br />");
                    local1 = stringBuilder.Append("<img src='/windchart.png' /><br />");
                    local1 = stringBuilder.Append("<img src='/rainchart.png' /><br />");
                    local1 = stringBuilder.Append("<img src='/rainichart.png' /></center>");
                    flag3 = true;
                }
                if (rawUrl == "/chartsmall")
                {
                    local1 = stringBuilder.Append("<meta name='description' content='VIS Reader' /><TITLE>VIS Reader Charts</TITLE></head><BODY bgcolor='#000000'>");
                    local1 = stringBuilder.Append("<center><img src='/tempchart.png' width=512 height=200 />");
                    local1 = stringBuilder.Append("<img src='/humchart.png' width=512 height=200 /><br />");
                    local1 = stringBuilder.Append("<img src='/dewchart.png' width=512 height=200 />");
                    local1 = stringBuilder.Append("<img src='/preschart.png' width=512 height=200 /><br />");
                    local1 = stringBuilder.Append("<img src='/windchart.png' width=512 height=200 />");
                    local1 = stringBuilder.Append("<img src='/rainchart.png' width=512 height=200 /><br />");
                    local1 = stringBuilder.Append("<img src='/rainichart.png' width=512 height=200 /></center>");
                    flag3 = true;
                }
                // The not-found text is added after the opened head, and the reply still carries
                // the HTM marker. Image URLs also reach this point, but their page text is
                // replaced below.
                if (!flag3)
                    local1 = stringBuilder.Append("404 Page not found");
                // Adds a footer to both weather pages. It shows the last data update in local long
                // format with the zone name and in UTC, along with the client address, the reader
                // version and the up time.
                if (rawUrl == "/weather")
                {
                    TimeZone currentTimeZone = TimeZone.CurrentTimeZone;
                    local1 = stringBuilder.Append("<center><h2 class='ip'>Last update<br />" + intdata.lastDataUpdate.ToString("F") + "<br />");
                    // The zone name is chosen by whether daylight saving applies now, not at the
                    // time of the last update.
                    if (currentTimeZone.IsDaylightSavingTime(DateTime.Now))
                        local1 = stringBuilder.Append(currentTimeZone.DaylightName);
                    else
                        local1 = stringBuilder.Append(currentTimeZone.StandardName);
                    local1 = stringBuilder.Append("</br>(" + intdata.lastDataUpdate.ToUniversalTime().ToString("u") + ")</h2></center>");
                    local1 = stringBuilder.Append("<br /><br /><center><h2 class='ip'>Your IP address: " + toBeAnalyzed + "<br /><br />VIS Reader version " + this.readerVersion + "<br />");
                    // Formatted as days/hours:minutes:seconds. For example, an uptime of 1 day, 3
                    // h, 5 min and 9 s prints as 1/3:05:09. Math.Floor only changes the type here,
                    // because the components are whole numbers.
                    TimeSpan timeSpan = DateTime.Now - this.readerstart;
                    local1 = stringBuilder.Append("Up time: " + string.Format("{0}/{1:0}:{2:00}:{3:00}", (object)Math.Floor((Decimal)timeSpan.Days), (object)Math.Floor((Decimal)timeSpan.Hours), (object)Math.Floor((Decimal)timeSpan.Minutes), (object)Math.Floor((Decimal)timeSpan.Seconds)) + "<br /></h2></center>");
                    // Links to external station pages appear only when the matching option is
                    // enabled. Each link carries the station ID from the options.
                    if (this.fulldataset)
                    {
                        local1 = stringBuilder.Append("<br /><br /><center><h2 class='ip'><a href='http://forum1.welrator.com'>VIS Community Forum</a></h2></center>");
                        if (options.cwopEnabled)
                            local1 = stringBuilder.Append("<br /><center><h2 class='ip'><a href='http://www.findu.com/cgi-bin/wxpage.cgi?" + options.CWOPID + "'>CWOP Weather Page at FindU</a></h2></center>");
                        if (options.pwsEnabled)
                            local1 = stringBuilder.Append("<br /><center><h2 class='ip'><a href='http://www.pwsweather.com/obs/" + options.pwsStationID + ".html'>PWS Weather Page</a></h2></center>");
                        if (options.wbEnabled)
                            local1 = stringBuilder.Append("<br /><center><h2 class='ip'><a href='http://data.backyard2.weatherbug.com/data/ecv.aspx?ID=" + options.wbPubID + "'>WeatherBug Weather Page</a></h2></center>");
                        if (options.wuEnabled)
                            local1 = stringBuilder.Append("<br /><center><h2 class='ip'><a href='http://www.wunderground.com/weatherstation/WXDailyHistory.asp?ID=" + options.wuStationID + "'>Weather Underground Weather Page</a></h2></center><br /><br /><h2 class='ip'><i>Links are to external sites</i></h2>");
                    }
                }
                local1 = stringBuilder.Append("</BODY></HTML>");
                string str3 = stringBuilder.ToString();
                // Each known image URL replaces the built page with "IMG:" plus a file under the
                // startup folder. For example, /humchart.png becomes IMG:<startup>\humchart.png.
                // The URLs are compared exactly, so a query string or a different case falls
                // through to the page text.
                if (rawUrl == "/reader.png")
                    str3 = "IMG:" + path2_1 + "reader.png";
                if (rawUrl == "/favicon.ico")
                    str3 = "IMG:" + path2_1 + "favicon.ico";
                if (rawUrl == "/tempchart.png")
                    str3 = "IMG:" + path2_1 + "tempchart.png";
                if (rawUrl == "/sm-tempchart.png")
                    str3 = "IMG:" + path2_1 + "sm-tempchart.png";
                if (rawUrl == "/humchart.png")
                    str3 = "IMG:" + path2_1 + "humchart.png";
                if (rawUrl == "/sm-humchart.png")
                    str3 = "IMG:" + path2_1 + "sm-humchart.png";
                if (rawUrl == "/dewchart.png")
                    str3 = "IMG:" + path2_1 + "dewchart.png";
                if (rawUrl == "/preschart.png")
                    str3 = "IMG:" + path2_1 + "preschart.png";
                if (rawUrl == "/sm-preschart.png")
                    str3 = "IMG:" + path2_1 + "sm-preschart.png";
                if (rawUrl == "/windchart.png")
                    str3 = "IMG:" + path2_1 + "windchart.png";
                if (rawUrl == "/rainchart.png")
                    str3 = "IMG:" + path2_1 + "rainchart.png";
                if (rawUrl == "/rainichart.png")
                    str3 = "IMG:" + path2_1 + "rainichart.png";
                // Only one of the comparisons above can match, so str3 holds either the page or a
                // single file path.
                str1 = str3;
            }
            catch (Exception ex)
            {
                // The failure record is appended to visdump.txt in the startup folder. It holds a
                // time stamp, the message, any inner exception, codelocation, the exception's Data
                // and the stack trace. Each call to File.AppendAllText opens and closes the file.
                string path2_2 = Application.StartupPath;
                string path1 = path2_2 + "\\visdump.txt";
                File.AppendAllText(path1, "\r\nException in MiniWeb\r\n" + (object)DateTime.Now + "\r\n");
                File.AppendAllText(path1, ex.Message.ToString());
                File.AppendAllText(path1, ex.InnerException != null ? ex.InnerException.ToString() : "");
                File.AppendAllText(path1, this.codelocation + "\r\n");
                File.AppendAllText(path1, ex.Data.ToString());
                File.AppendAllText(path1, ex.StackTrace.ToString());
                // An empty reply carries neither the HTM nor the IMG marker, which sets a failed
                // request apart from a page or a file.
                str1 = "";
            }
            return str1;
        }
    }
}
