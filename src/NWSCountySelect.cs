/*
 * Fills a sorted list with county and city entries, each ending in a parenthesized code, and
 * stores the code of the chosen entry when Save is pressed. When the form is shown, a background
 * worker loads the list. It reads from the NWScode table or a cached text file when that file
 * exists. Otherwise it scrapes per-region alert pages and per-province warning pages and, on
 * schemas above 1.9, replaces every NWScode row with the scraped entries. List changes from the
 * worker go through OnFormThread, and progress is reported as a percentage. On completion Save and
 * Clear become usable, and after an error-free run the list is written to the cache file if none
 * exists.
 */
using System;
using System.Data.Linq;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.ComponentModel;

namespace GenericHid
{
    public class NWSCountySelect : Form
    {
        private bool AddCACountiestoDB;
        private IContainer components;
        private ListBox CountyList;
        private Label label1;
        private Button Save;
        /// <summary>
        /// Reports progress; its DoWork, ProgressChanged and RunWorkerCompleted handlers are wired
        /// in InitializeComponent.
        /// </summary>
        private BackgroundWorker DoGetCounties;
        private ProgressBar Progress;
        private Button Clear;
            

        public NWSCountySelect()
        {
            InitializeComponent();
        }

        private void NWSCountySelect_Shown(object sender, EventArgs e)
        {
            // Paints the form first so the "please wait" label is visible before the worker starts
            // filling the list.
            Refresh();
            DoGetCounties.RunWorkerAsync();

        }

        private void Save_Click(object sender, EventArgs e)
        {
            string entry;
            int loc;
            int endpos;
            // The list's Text is the selected entry; with nothing selected it has no '(' and the
            // method returns without saving or closing.
            entry = this.CountyList.Text;
            loc = entry.IndexOf('(');
            if (loc < 0)
                return;
            // Moves to the last '(' so a name that itself contains parentheses still yields the
            // trailing code, e.g. "A (B) - C (XYZ123)" gives "XYZ123".
            while (entry.IndexOf('(', loc + 1) > -1)
                loc = entry.IndexOf('(', loc + 1);
            endpos = entry.IndexOf(')', loc + 1);
            alertdata.alertSelect = entry.Substring(loc + 1, endpos - loc - 1);
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "NWScode", alertdata.alertCode, RegistryValueKind.String);

            if (options.debug)
            {
                Logging.logIt(DateTime.Now.ToString() + " SI50 " + alertdata.alertCode);
            }
            Close();
        }

        // Runs the action on the form's thread, or directly while the form has no window.
        private void OnFormThread(MethodInvoker action)
        {
            // Invoke waits until the UI thread has run the action, so items are added in the order
            // the worker produces them.
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }

        private void DoGetCounties_DoWork(object sender, DoWorkEventArgs e)
        {
            int a;
            int n;

            // On schemas above 1.9, an empty NWScode table deletes the cache file, forcing the
            // scrape below so the table gets refilled.
            if (options.SQLschemaVersion > 1.9f)
            {
                using (VISReader db = new VISReader(options.SQLConnectString))
                {
                    a = (
                          from d in db.NWScode select d
                        ).Count();
                    if ((a == 0) && File.Exists(@"C:\VIS\CountyList.txt"))
                        File.Delete(@"C:\VIS\CountyList.txt");
                }
            }

            // An existing cache file means an earlier run finished, so the list is rebuilt without
            // network access.
            if (File.Exists(@"C:\VIS\CountyList.txt"))
            {
                OnFormThread(() => this.CountyList.Items.Clear());
                // With the table available, rows come from the database and the file only signals
                // that the table is already populated.
                if (options.SQLschemaVersion > 1.9f)
                {
                    using (VISReader db = new VISReader(options.SQLConnectString))
                    {
                        a = (
                              from d in db.NWScode select d
                            ).Count();
                        n = 0;
                        foreach (NWScode dg in db.NWScode)
                        {
                            OnFormThread(() => this.CountyList.Items.Add(dg.County + " (" + dg.Code + ")"));
                            // Reports every 25th row; with a = 100 the bar receives 0, 25, 50 and
                            // 75.
                            if (n % 25 == 0 && n < a)
                                this.DoGetCounties.ReportProgress((int)((float)n / (float)a * 100f));
                            n++;
                        }
                    }
                }
                else
                {
                    string[] lines = File.ReadAllLines(@"C:\VIS\CountyList.txt");
                    float lineCount = lines.Length;
                    for (int i = 0; i < lines.Length; i++)
                    {
                        // The lambda captures i, but because Invoke is synchronous it still holds
                        // the current index when the action runs.
                        OnFormThread(() => this.CountyList.Items.Add(lines[i]));
                        if (i % 25 == 0 && i < lineCount)
                            this.DoGetCounties.ReportProgress((int)((float)i / lineCount * 100f));
                    }
                }
                return;
            }
            // Read as consecutive two-character codes, so regionCount is half the string's length.
            string regions = "alakasazarcacoctdedcflgaguhiidiliniakskylamemdmamimnmsmomtnvnenhnjnmnyncndohokorpaprriscsdtntxutvtvivawawvwiwy";
            int regionCount = regions.Length / 2;
            OnFormThread(() => this.label1.Text = "Getting US Counties...");
            for (int i = 0; i < regionCount; i++)
            {
                string region = regions.Substring(i * 2, 2);
                string page = "";
                using (WebClient webClient = new WebClient())
                {
                    webClient.Headers.Add("User-Agent", "Mozilla/5.0 (compatible)");
                    string address = "http://alerts.weather.gov/cap/" + region + ".php?x=3";
                    page = webClient.DownloadString(address);
                }
                // The added 20 is the length of the end marker, so the kept text starts right
                // after it and stops at the begin marker.
                page = page.Substring(page.IndexOf("<!-- end HEADER3 -->") + 20);
                page = page.Substring(0, page.IndexOf("<!-- begin HEADER4 -->"));
                // Each fragment ends where a '>' was; the piece after the final '>' is skipped by
                // the Length - 1 bound.
                string[] tags = page.Split(new char[] { '>' });
                for (int j = 0; j < tags.Length - 1; j++)
                {
                    // Adding 7 skips "title='"; the title is read as "<county> (<6-char code>)
                    // <state> - ...", so "Adams (XXC001) Ohio - x" gives county "Adams", code
                    // "XXC001", state "Ohio".
                    int nameStart = tags[j].IndexOf("title='") + 7;
                    int codeOpen = tags[j].IndexOf('(', nameStart + 1);
                    int codeClose = tags[j].IndexOf(')', codeOpen + 1);
                    int dash = tags[j].IndexOf('-', codeClose + 1);
                    string county = tags[j].Substring(nameStart, codeOpen - nameStart - 1);
                    string code = tags[j].Substring(codeOpen + 1, 6);
                    // Starting at codeClose + 2 skips ") ", and the length of dash - codeClose - 3
                    // drops the space before '-'.
                    string state = tags[j].Substring(codeClose + 2, dash - codeClose - 3);
                    // Entries take the form "state - county (code)", the same shape Save_Click and
                    // the database rewrite parse.
                    OnFormThread(() => this.CountyList.Items.Add(state + " - " + county + " (" + code + ")"));
                }
                if (i < regionCount)
                    this.DoGetCounties.ReportProgress((int)((float)i / (float)regionCount * 100f));
            }
            // Parallel to provinceNames by index, so both arrays must keep the same length and
            // order.
            string[] provinces = new string[] { "yt", "nt", "nu", "bc", "ab", "sk", "mb", "non", "son", "nqc", "sqc", "nb", "ns", "pei", "nl" };
            string[] provinceNames = new string[] { "Yukon", "Northern Territories", "Nunavut", "British Columbia", "Alberta", "Saskatchewan", "Manitoba", "Ontario North", "Ontario South", "Quebec North", "Quebec South", "New Brunswick", "Nova Scotia", "Prince Edward Island", "Newfoundland and Labrador" };
            a = provinces.Length;
            OnFormThread(() => this.label1.Text = "Getting Canadian Cities...");
            for (int i = 0; i < provinces.Length; i++)
            {
                string page = "";
                string address = "http://weather.gc.ca/warnings/index_e.html?prov=" + provinces[i];
                WebClient webClient = new WebClient();
                try
                {
                    webClient.Headers.Add("User-Agent", "Mozilla/5.0 (compatible)");
                    page = webClient.DownloadString(address);
                }
                finally
                {
                    if (webClient != null)
                        webClient.Dispose();
                }
                // Round-trips the page through ASCII before the map markup is searched.
                string ascii = Encoding.ASCII.GetString(Encoding.Convert(Encoding.UTF8, Encoding.ASCII, Encoding.UTF8.GetBytes(page)));
                int pos = ascii.IndexOf("<map");
                int mapStart = ascii.IndexOf(">", pos) + 1;
                int end = ascii.IndexOf("</map");
                // Keeps the markup between the end of the opening map tag and the closing map tag.
                string map = ascii.Substring(mapStart, end - mapStart);
                int j = 0;
                do
                {
                    // Each area's code follows a '?' up to the next quote, and the city is the
                    // next quoted value after it; no further '?' ends the loop.
                    pos = map.IndexOf("?", j) + 1;
                    if (pos == 0)
                    {
                        j = map.Length;
                    }
                    else
                    {
                        end = map.IndexOf("\"", pos);
                        string code = map.Substring(pos, end - pos);
                        pos = map.IndexOf("\"", end + 1) + 1;
                        end = map.IndexOf("\"", pos + 1);
                        string city = map.Substring(pos, end - pos);
                        // The '!' prefix stays inside the parentheses, so Save_Click stores
                        // "!code" for these entries.
                        OnFormThread(() => this.CountyList.Items.Add(provinceNames[i] + " - " + city + " (!" + code + ")"));
                        j = map.IndexOf(">", end) + 1;
                    }
                } while (j < map.Length);
                if (i < provinces.Length)
                    this.DoGetCounties.ReportProgress((int)((float)i / (float)a * 100f));
            }
            if (options.SQLschemaVersion > 1.9f)
            {
                // The item count also serves as the denominator for delete progress, since the row
                // count is not queried here.
                a = this.CountyList.Items.Count;
                OnFormThread(() => this.label1.Text = "Resetting database...");
                n = 0;
                using (VISReader db = new VISReader(options.SQLConnectString))
                {
                    // Every existing row is queued for deletion and sent in one SubmitChanges;
                    // ContinueOnConflict attempts all changes before reporting conflicts.
                    foreach (NWScode dg in db.NWScode)
                    {
                        db.NWScode.DeleteOnSubmit(dg);
                        if (n % 25 == 0)
                            this.DoGetCounties.ReportProgress((int)((float)n / (float)a * 100f));
                        n++;
                    }
                    db.SubmitChanges(ConflictMode.ContinueOnConflict);
                }

                OnFormThread(() => this.label1.Text = "Repopulating database...");
                using (VISReader db = new VISReader(options.SQLConnectString))
                {
                    for (int i = 0; i < this.CountyList.Items.Count; i++)
                    {
                        NWScode row = new NWScode();
                        string entry = this.CountyList.Items[i].ToString();
                        // A six-character code plus its parentheses puts '(' exactly at Length -
                        // 8, and shorter codes still lie inside the searched range.
                        int searchFrom = entry.Length - 8;
                        int loc = entry.IndexOf("(", searchFrom);
                        int endpos = entry.IndexOf(")", loc);
                        row.Code = entry.Substring(loc + 1, endpos - loc - 1);
                        // County keeps everything before " (", including any "state - " prefix, so
                        // "Ohio - Adams (XXC001)" stores County "Ohio - Adams" and Code "XXC001",
                        // which reloads in the same form.
                        row.County = entry.Substring(0, loc - 1);
                        db.NWScode.InsertOnSubmit(row);
                        if (i % 25 == 0 && i < a)
                            this.DoGetCounties.ReportProgress((int)((float)i / (float)a * 100f));
                    }
                    db.SubmitChanges(ConflictMode.ContinueOnConflict);
                }
            }

        }

        /// <summary>
        /// Runs on the UI thread after the worker ends, and enables Save and Clear whether or not
        /// the work failed.
        /// </summary>
        private void DoGetCounties_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            this.label1.Text = "Select County and Save";
            Save.Enabled = true;
            Clear.Visible = true;
            Progress.Visible = false;
            // Writing only after an error-free run keeps a partial list from becoming the cache
            // that later loads rely on.
            if (e.Error == null && !File.Exists(@"C:\VIS\CountyList.txt"))
                using (StreamWriter sw = File.AppendText(@"C:\VIS\CountyList.txt"))
                {
                    for (int i = 0; i < CountyList.Items.Count; i++)
                    {
                        sw.WriteLine(CountyList.Items[i].ToString());
                    }
                }
        }

        private void DoGetCounties_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Progress.Maximum is 105, so the 0-100 values from the worker always fit.
            Progress.Value = e.ProgressPercentage;
            Progress.Refresh();
        }

        private void Clear_Click(object sender, EventArgs e)
        {
            // An empty selection is saved the same way as a chosen code before the form closes.
            alertdata.alertSelect = "";
            Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "NWScode", alertdata.alertCode, RegistryValueKind.String);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form; the list sorts its items, so display order does not follow add order,
        /// and Save starts disabled and Clear hidden until the worker completes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWSCountySelect));
            this.CountyList = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Save = new System.Windows.Forms.Button();
            this.DoGetCounties = new System.ComponentModel.BackgroundWorker();
            this.Progress = new System.Windows.Forms.ProgressBar();
            this.Clear = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // CountyList
            // 
            this.CountyList.FormattingEnabled = true;
            this.CountyList.ItemHeight = 16;
            this.CountyList.Location = new System.Drawing.Point(13, 37);
            this.CountyList.Name = "CountyList";
            this.CountyList.Size = new System.Drawing.Size(554, 276);
            this.CountyList.Sorted = true;
            this.CountyList.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(252, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Getting NWS County List... please wait";
            // 
            // Save
            // 
            this.Save.Enabled = false;
            this.Save.Location = new System.Drawing.Point(492, 328);
            this.Save.Name = "Save";
            this.Save.Size = new System.Drawing.Size(75, 23);
            this.Save.TabIndex = 2;
            this.Save.Text = "Save";
            this.Save.UseVisualStyleBackColor = true;
            this.Save.Click += new System.EventHandler(this.Save_Click);
            // 
            // DoGetCounties
            // 
            this.DoGetCounties.WorkerReportsProgress = true;
            this.DoGetCounties.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DoGetCounties_DoWork);
            this.DoGetCounties.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.DoGetCounties_ProgressChanged);
            this.DoGetCounties.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.DoGetCounties_RunWorkerCompleted);
            // 
            // Progress
            // 
            this.Progress.Location = new System.Drawing.Point(146, 335);
            this.Progress.Maximum = 105;
            this.Progress.Name = "Progress";
            this.Progress.Size = new System.Drawing.Size(283, 11);
            this.Progress.Step = 1;
            this.Progress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.Progress.TabIndex = 3;
            // 
            // Clear
            // 
            this.Clear.Location = new System.Drawing.Point(12, 328);
            this.Clear.Name = "Clear";
            this.Clear.Size = new System.Drawing.Size(75, 23);
            this.Clear.TabIndex = 4;
            this.Clear.Text = "Clear";
            this.Clear.UseVisualStyleBackColor = true;
            this.Clear.Visible = false;
            this.Clear.Click += new System.EventHandler(this.Clear_Click);
            // 
            // NWSCountySelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(589, 370);
            this.Controls.Add(this.Clear);
            this.Controls.Add(this.Progress);
            this.Controls.Add(this.Save);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CountyList);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(595, 395);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(595, 395);
            this.Name = "NWSCountySelect";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select NWS County/Environment CA City for Alerts";
            this.Shown += new System.EventHandler(this.NWSCountySelect_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
