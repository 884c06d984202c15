using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace GenericHid.Tests
{
	/// <summary>
	/// The SQL jobs, each run through the reader's own code on a database made from the shipped schema.
	/// </summary>
	[Collection("FrmMain")]
	public class SqlJobTests : IClassFixture<ServicesFixture>
	{
		private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
		private readonly ServicesFixture services;
		private readonly FrmMain frm;

		public SqlJobTests(ServicesFixture services)
		{
			this.services = services;
			services.ClearMail();
			string dir = Path.Combine(Path.GetTempPath(), "sqlj-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Directory.CreateDirectory("C:\\VIS");
			options.SQLConnectString = Path.Combine(dir, "visreader.sdf");
			options.licenseSQL18S = options.licenseSQLNOT = options.licenseSQLARB = options.licenseMiniWeb = false;
			options.sql18sEnabled = options.sqlemEnabled = options.sqlapEnabled = options.MWElementsEnabled = false;
			options.unitsImperial = true;
			options.debug = false;
			options.logLevel = 2;
			options.emailAddress = "reader@station.test";
			frm = new FrmMain();
			GenericHid.FrmMy = frm;
			options.SQLschemaVersion = new SQL().GetDBVersion();
			Obsdata.observations.Clear();
		}

		private static Obs Observation(DateTime local, float tempF, uint hum, double windKph, int rain, float baro)
		{
			return new Obs(local.ToUniversalTime().ToBinary(), tempF, hum, 70f, 40, 3, windKph, rain, baro);
		}

		// Runs one of the form's workers as the reader starts it and waits for its completion handler.
		private void RunWorker(string name, object argument = null)
		{
			BackgroundWorker w = (BackgroundWorker)typeof(FrmMain).GetField(name, Any).GetValue(frm);
			bool done = false;
			Exception error = null;
			w.RunWorkerCompleted += (s, e) => { done = true; error = e.Error; };
			w.RunWorkerAsync(argument);
			DateTime until = DateTime.Now.AddSeconds(60);
			while (!done && DateTime.Now < until)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
			Assert.True(done, name + " did not finish");
			Assert.Null(error);
		}

		private T Field<T>(string name)
		{
			return (T)typeof(FrmMain).GetField(name, Any).GetValue(frm);
		}

		[Fact]
		public void ObservationIsSavedAndTodaysRowKept()
		{
			options.licenseSQL18S = options.sql18sEnabled = true;
			DateTime now = DateTime.Now;
			RunWorker("saveSQLdata", Observation(now.AddMinutes(-1), 50f, 60, 10, 0, 1010f));
			RunWorker("saveSQLdata", Observation(now, 55f, 50, 20, 0, 1012f));
			using (VISReader db = new VISReader(options.SQLConnectString))
			{
				Assert.Equal(2, db.WeatherData.Count());
				DailyData d = db.DailyData.Single();
				Assert.Equal(55f, d.OutTempHigh, 1);
				Assert.Equal(50f, d.OutTempLow, 1);
			}
			Assert.Equal(System.Drawing.Color.Green, Field<Label>("SQLsave").ForeColor);
			Assert.Equal(2.0f, options.SQLschemaVersion);
		}
	}
}
