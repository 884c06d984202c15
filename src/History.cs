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
		/// One record's row: the columns of its CSV line in the display units (MakeCSV or
		/// MakeCSVMetric), the date and time joined. A record that does not decode gives null.
		/// </summary>
		internal static ListViewItem RecordRow(string rec)
		{
			string[] cols;
			try
			{
				cols = GenericHid.FrmMy.RecordCSV(rec).Split(',');
			}
			catch (Exception)
			{
				return null;
			}
			ListViewItem row = new ListViewItem(cols[0] + " " + cols[1]);
			row.Tag = DateTime.Parse(row.Text);
			for (int i = 2; i < cols.Length - 1; i++)
				row.SubItems.Add(cols[i]);
			return row;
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
		/// A 12-minute record as DumpCSV writes it when the CSV follows the unit setting.
		/// </summary>
		internal string RecordCSV(string rec)
		{
			return options.unitsImperial ? MakeCSV(rec) : MakeCSVMetric(rec);
		}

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
