/*
 * Shows every entry in Obsdata.observations in a read-only grid. Load copies each observation into
 * a private obs row whose public string properties format the readings and become the grid's
 * columns. The constructor restores the last screen position saved under the WinPos registry key,
 * and FormClosing stores the current position there and clears intdata.reports.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GenericHid
{
    public class Report : Form
    {
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components;
        private DataGridView ReportGrid;
        private System.Drawing.Printing.PrintDocument PrintIt;

        public Report()
        {
            InitializeComponent();
            RegistryKey myKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            string location = (string)myKey.GetValue("VISreportLocation", "");
            myKey.Close();
            GeometryFromString(location, this);
        }

        /// <summary>
        /// Row type for the grid: it holds raw readings and exposes each as a formatted string
        /// property, which the DataGridView turns into a column.
        /// </summary>
        private class obs
        {
            public string When
            {
                get
                {
                    // "G" is the current culture's short date with long time.
                    return this.m_dt.ToString("G");
                }
            }
            public string OutdoorTemp
            {
                get
                {
                    return this.m_ot.ToString("F1");
                }
            }
            public string OutdoorHum
            {
                get
                {
                    return this.m_oh.ToString();
                }
            }
            public string IndoorTemp
            {
                get
                {
                    return this.m_it.ToString("F1");
                }
            }

            public string IndoorHum
            {
                get
                {
                    return this.m_ih.ToString();
                }
            }

            public string WindSpeed
            {
                get
                {
                    return this.m_ws.ToString("F2");
                }
            }

            public string Pressure
            {
                get
                {
                    // Imperial pressure gets three decimals and metric one, e.g. 29.921 versus
                    // 1013.2.
                    if (options.unitsImperial)
                        return this.m_p.ToString("F3");
                    return this.m_p.ToString("F1");
                }
            }

            public string RainInterval
            {
                get
                {
                    return this.m_ri.ToString("F2");
                }
            }

            public obs(DateTime dt, float outf, float outh, float inf, float inh, float wd, float ws, float p, float r)
            {
                this.m_dt = dt;
                this.m_ot = outf;
                this.m_oh = outh;
                this.m_it = inf;
                this.m_ih = inh;
                this.m_wd = wd;
                this.m_ws = ws;
                this.m_p = p;
                // Rain is scaled down by 100 here, so a raw value of 25 shows as 0.25 through
                // RainInterval's F2 format.
                this.m_ri = r / 100.0f;
            }

            private DateTime m_dt;
            private float m_ot;
            private float m_oh;
            private float m_it;
            private float m_ih;
            private float m_wd;
            private float m_ws;
            private float m_p;
            private float m_ri;
        }

        private void Report_Load(object sender, EventArgs e)
        {
            // The array is a snapshot: observations added after Load appear only when the window
            // is reopened. An empty list gives a grid with no rows.
            int obss = Obsdata.observations.Count;
            obs[] datasource = new obs[obss];
            int i = 0;
            while (i < obss)
            {
                // Hum and InHum are cast to float to fit the obs constructor.
                datasource[i] = new obs(Obsdata.observations[i].Time, Obsdata.observations[i].Temp, (float)Obsdata.observations[i].Hum, Obsdata.observations[i].InTemp, (float)Obsdata.observations[i].InHum, Obsdata.observations[i].WindDirDeg, Obsdata.observations[i].WindSpeed, Obsdata.observations[i].Baro, Obsdata.observations[i].Rain);
                ++i;
            }

            // Binding the array lets the grid build its columns from obs's public properties; the
            // grid allows no added or deleted rows and edits only from code.
            ReportGrid.DataSource = datasource;

        }

        private void Report_FormClosing(object sender, FormClosingEventArgs e)
        {
            string location = GeometryToString(this);
            RegistryKey myKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
            myKey.SetValue("VISreportLocation", location, Microsoft.Win32.RegistryValueKind.String);
            myKey.Close();
            // Cleared only after the position has been written.
            intdata.reports = null;
        }

        /// <summary>
        /// True only when the origin is non-negative and the right and bottom edges stay within the
        /// virtual screen's width and height.
        /// </summary>
        static bool GeometryIsBizarreLocation(Point loc, Size size)
        {
            if (loc.X < 0 || loc.Y < 0)
                return false;
            if (loc.X + size.Width > System.Windows.Forms.SystemInformation.VirtualScreen.Width)
                return false;
            if (loc.Y + size.Height > System.Windows.Forms.SystemInformation.VirtualScreen.Height)
                return false;

            return true;
        }

        static bool GeometryIsBizarreSize(Size size)
        {
            if (size.Height > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
                return false;
            if (size.Width > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width)
                return false;

            return true;
        }

        /// <summary>
        /// Reads X|Y|Width|Height|State from the VISreportLocation value; fewer than five fields
        /// throw IndexOutOfRangeException and bad numbers make int.Parse throw. For Normal only the
        /// location is applied, and only if it passes the bounds check: 2000|10|786|579|Normal on a
        /// 1920-wide virtual screen is rejected and the default position stays.
        /// </summary>
        static private void GeometryFromString(string thisWindowGeometry, Form formIn)
        {
            if (String.IsNullOrEmpty(thisWindowGeometry))
                return;

            string[] sa;

            // Splits u1|u2|u3|u4|u5  into sa[0], sa[1], sa[2], sa[3], sa[4]
            sa = thisWindowGeometry.Split(new char[] { '|' });
            string st = sa[4];
            if (st == "Normal")
            {
                Point tempPt = new Point(int.Parse(sa[0]), int.Parse(sa[1]));
                Size tempSz = new Size(int.Parse(sa[2]), int.Parse(sa[3]));
                if (GeometryIsBizarreLocation(tempPt, tempSz))
                {
                    formIn.Location = tempPt;

                    // Manual start position makes the form honour Location when first shown
                    // instead of the default placement.
                    formIn.StartPosition = FormStartPosition.Manual;
                    formIn.WindowState = FormWindowState.Normal;
                }
            }
            else if (st == "Maximized")
            {
                // Maximized windows get a fixed restore point at 100,100; any other state leaves
                // the form as designed.
                formIn.Location = new Point(100, 100);
                formIn.StartPosition = FormStartPosition.Manual;
                formIn.WindowState = FormWindowState.Maximized;
            }
        }

        /// <summary>
        /// The output feeds GeometryFromString; WindowState's enum name supplies the fifth field,
        /// matching its Normal and Maximized tests.
        /// </summary>
        static private string GeometryToString(Form mainForm)
        {
            return mainForm.Location.X.ToString() + "|" +
                   mainForm.Location.Y.ToString() + "|" +
                   mainForm.Size.Width.ToString() + "|" +
                   mainForm.Size.Height.ToString() + "|" +
                   mainForm.WindowState.ToString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ReportGrid = new System.Windows.Forms.DataGridView();
            this.PrintIt = new System.Drawing.Printing.PrintDocument();
            ((System.ComponentModel.ISupportInitialize)(this.ReportGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // ReportGrid
            // 
            this.ReportGrid.AllowUserToAddRows = false;
            this.ReportGrid.AllowUserToDeleteRows = false;
            this.ReportGrid.AllowUserToResizeRows = false;
            this.ReportGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.ReportGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.ReportGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ReportGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ReportGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.ReportGrid.GridColor = System.Drawing.SystemColors.ControlDarkDark;
            this.ReportGrid.Location = new System.Drawing.Point(0, 0);
            this.ReportGrid.MultiSelect = false;
            this.ReportGrid.Name = "ReportGrid";
            this.ReportGrid.ShowCellErrors = false;
            this.ReportGrid.ShowCellToolTips = false;
            this.ReportGrid.ShowEditingIcon = false;
            this.ReportGrid.ShowRowErrors = false;
            this.ReportGrid.Size = new System.Drawing.Size(786, 579);
            this.ReportGrid.TabIndex = 0;
            // 
            // PrintIt
            // 
            this.PrintIt.DocumentName = "VIS Data";
            // 
            // Report
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(786, 579);
            this.Controls.Add(this.ReportGrid);
            this.Name = "Report";
            this.Text = "Report";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Report_FormClosing);
            this.Load += new System.EventHandler(this.Report_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ReportGrid)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
