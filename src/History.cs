using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GenericHid
{
	/// <summary>
	/// The 12-minute records window: the records waiting under WD\RID4records (data0 to
	/// data(count - 1), as ProcessRID4 and buildRID4 store them until DumpCSV) and the console's
	/// latest record (RIDdata.lastrec), newest first, in the display units. ReadR3 and the units
	/// switch in Options refresh it through intdata.hist.updateHist().
	/// </summary>
	public class History : System.Windows.Forms.Form
	{
		private ListView HistList;

		public History()
		{
			InitializeComponent();
		}

		/// <summary>
		/// May be called from the history reader's worker thread; the list is rebuilt on the
		/// window's own thread.
		/// </summary>
		public void updateHist()
		{
			if (IsDisposed)
				return;
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(updateHist));
				return;
			}
			List<string> records = new List<string>();
			using (RegistryKey data = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\RID4records"))
			{
				uint count = uint.Parse((string)data.GetValue("count", "0"));
				for (uint n = 0; n < count; n++)
				{
					string rec = data.GetValue("data" + n) as string;
					if (rec != null)
						records.Add(rec);
				}
			}
			if (RIDdata.RID4valid)
			{
				string last = options.Unit.buildstring(ref RIDdata.lastrec, RIDdata.lastrec.Length);
				if (!records.Contains(last))
					records.Add(last);
			}
			List<ListViewItem> rows = new List<ListViewItem>();
			foreach (string rec in records)
			{
				ListViewItem row = RecordRow(rec);
				if (row != null)
					rows.Add(row);
			}
			rows.Sort((a, b) => ((DateTime)b.Tag).CompareTo((DateTime)a.Tag));
			bool imp = options.unitsImperial;
			string t = imp ? " F" : " C";
			string[] heads = { "Time", "Indoor" + t, "Outdoor" + t, "In %", "Out %", "Dew in" + t, "Dew out" + t, "Feels" + t,
				imp ? "inHg" : "hPa", "Dir", "Wind" + (imp ? " mph" : " km/h"), "Gust", "Peak", "Rain" + (imp ? " in" : " mm") };
			HistList.BeginUpdate();
			HistList.Items.Clear();
			HistList.Columns.Clear();
			foreach (string h in heads)
				HistList.Columns.Add(h, h == "Time" ? 120 : 75);
			HistList.Items.AddRange(rows.ToArray());
			HistList.EndUpdate();
		}

		/// <summary>
		/// One 32-byte record in the layout MakeCSV reads: temperatures in tenths of a degree F plus
		/// 1480, pressure in hPa, wind in sixteenths of km/h, rain in hundredths of an inch, and the
		/// time in bytes 26 to 30. A record that does not decode gives null.
		/// </summary>
		internal static ListViewItem RecordRow(string rec)
		{
			byte[] buf = new byte[32];
			options.Unit.hexstringtobyte(rec, ref buf);
			DateTime when;
			try
			{
				when = new DateTime(buf[26] + 2000, buf[27], buf[28], buf[29], buf[30], 0);
			}
			catch (ArgumentOutOfRangeException)
			{
				return null;
			}
			bool imp = options.unitsImperial;
			ListViewItem row = new ListViewItem(when.ToString("g"));
			row.Tag = when;
			foreach (int at in new int[] { 0, 2 })
				row.SubItems.Add(Temp(buf, at, imp));
			row.SubItems.Add(buf[5].ToString());
			row.SubItems.Add(buf[7].ToString());
			foreach (int at in new int[] { 8, 10, 12 })
				row.SubItems.Add(Temp(buf, at, imp));
			double hPa = (buf[14] << 8) | buf[15];
			row.SubItems.Add(imp ? (hPa * 0.02952999).ToString("0.00") : hPa.ToString("0.0"));
			row.SubItems.Add(FrmMain.wdirdeg[buf[17] & 0x0f].ToString("0.0"));
			foreach (int at in new int[] { 18, 20, 22 })
			{
				double kph = ((buf[at] << 8) | buf[at + 1]) / 16.0;
				row.SubItems.Add((imp ? kph * .6213712 : kph).ToString("0.0"));
			}
			double rain = (buf[24] << 8) | buf[25];
			row.SubItems.Add(imp ? (rain * 0.01).ToString("0.00") : (rain * 0.254).ToString("0.0"));
			return row;
		}

		private static string Temp(byte[] buf, int at, bool imp)
		{
			double f = (((buf[at] << 8) | buf[at + 1]) - 1480) / 10.0;
			return (imp ? f : options.Unit.FtoC(f)).ToString("0.0");
		}

		private void History_Load(object sender, EventArgs e)
		{
			updateHist();
		}

		private void History_FormClosed(object sender, FormClosedEventArgs e)
		{
			intdata.hist = null;
		}

		private void InitializeComponent()
		{
			this.HistList = new ListView();
			this.SuspendLayout();
			this.HistList.Dock = DockStyle.Fill;
			this.HistList.FullRowSelect = true;
			this.HistList.View = View.Details;
			this.ClientSize = new System.Drawing.Size(900, 400);
			this.Controls.Add(this.HistList);
			this.Text = "12-Minute Records";
			this.Load += new EventHandler(this.History_Load);
			this.FormClosed += new FormClosedEventHandler(this.History_FormClosed);
			this.ResumeLayout(false);
		}
	}

	public partial class FrmMain
	{
		/// <summary>
		/// Opens the 12-minute records window from the stored-records count (RID4records), or brings
		/// it forward when it is already open.
		/// </summary>
		private void RID4records_Click(object sender, EventArgs e)
		{
			if (intdata.hist == null)
			{
				intdata.hist = new History();
				intdata.hist.Show();
			}
			else
			{
				intdata.hist.Activate();
			}
		}
	}
}
