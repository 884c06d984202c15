/*
 * Turns raw weather data into daily resets, CSV rows and uploads to weather services, all running
 * on the main form. A once-a-day routine resets the rain baselines and today's extremes and saves
 * them to the registry. It then starts the database trim, records and backup jobs. Queued raw
 * records are decoded from hex strings into imperial or metric CSV rows and appended to a file.
 * Upload workers build query strings from the current observation and recent history, send them
 * off the UI thread, and pass a numeric result code to their completion handlers, which set
 * indicator colours and log messages.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using System.Data;
using Microsoft.Win32;
using System.Drawing;
using System.ComponentModel;
using System.Net;
using System.IO;
using System.Text;
using System.Web;
using System.Diagnostics;
using GenericHid;
using System.Linq;

namespace GenericHid
{
	public partial class FrmMain : Form
	{

		/// <summary>
		/// Runs the once-a-day resets, then starts any optional background database jobs; the
		/// settings read here decide which of those jobs run.
		/// </summary>
		void MidnightProc ()
		{
			// The red colour marks daily processing as busy. It goes back to black at the end only
			// when no backup is started; when a backup starts it is left red.
			DailyProc.BackColor = Color.Red;
			if (options.logLevel > 1) {LogMessageBox.Text = LogMessageBox.Text + System.DateTime.Now.ToString () + " Midnight processing running...\r\n";}

			if (options.debug) {Logging.logIt(System.DateTime.Now.ToString () + " SI38 DAILY PROCESS");}
            MiniWebReq.Text = "0";

			if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " VI17 RAIN RESET");}
			RainfallToday.Text = "None";
			// The current rain counter becomes today's baseline, so daily rain is later computed
			// as the counter minus this value.
			RainStartToday = intdata.rainlast;
			options.notifiedFirstRain = false;
			options.notifiedRain10M = false;
			options.notifiedRainToday = false;
			options.notifiedRainRate10M = 0;
			options.notifiedRainTodayLast = System.DateTime.Now.AddHours (-1);
			options.notifiedRainTodayTotal = 0;
			intdata.rainToday = 0;

			// CreateSubKey opens the Limits key, creating it if it is absent. The finally block
			// releases the handle even if one of the writes throws.
			RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Limits");
			try
			{
				// Records the day of the month on which this processing ran, both in the registry
				// and in the options.
				rkey.SetValue("MidnightProcDate", System.DateTime.Now.Day.ToString(), RegistryValueKind.String);
				options.midnightprocday = System.DateTime.Now.Day;
				rkey.SetValue("RainStartToday", RainStartToday, RegistryValueKind.DWord);

				// On the first of the month the monthly baseline is also reset, and on the first
				// of January the yearly one as well, each from the same counter reading.
				if (System.DateTime.Now.Day == 1) {
					RainStartMonth = intdata.rainlast;
					rkey.SetValue("RainStartMonth", RainStartMonth, RegistryValueKind.DWord);
					if (System.DateTime.Now.Month == 1) {
						RainStartYear = intdata.rainlast;
						rkey.SetValue("RainStartYear", RainStartYear, RegistryValueKind.DWord);
					}
				}

				if (options.debug) {Logging.logIt (System.DateTime.Now.ToString () + " VI18 TEMP RESET");}
				// High and low are both seeded with the current outdoor temperature, so the new
				// day's range starts from a single reading.
				rkey.SetValue("temphightoday", intdata.outtempf);
				rkey.SetValue("templowtoday", intdata.outtempf);

				if (options.debug) {Logging.logIt (System.DateTime.Now.ToString () + " VI19 WIND RESET");}
				rkey.SetValue("windpeaktoday", intdata.wspeed);
				intdata.wpeak = intdata.wspeed;

				if (options.debug) {Logging.logIt (System.DateTime.Now.ToString () + " VI20 BARO RESET");}
				// Rounds to three decimals. For example, a pressure of 1013 gives 1013 ×
				// 29.52998016 = 29914.87, which rounds to 29915 and divides to 29.915.
				double baro = Math.Round (intdata.pressure * 29.52998016) / 1000;
				rkey.SetValue("barohightoday", baro.ToString(), RegistryValueKind.String);
				rkey.SetValue("barolowtoday", baro.ToString(), RegistryValueKind.String);
			}

			finally
			{
				if (rkey != null) rkey.Dispose();
			}

			// Alert trimming needs schema above 1.2 and the option enabled. It deletes alerts
			// older than seven days. The empty catch means any failure leaves the rows in place
			// and processing carries on.
			if ((options.SQLschemaVersion > 1.2f) && options.sqlemEnabled)
			{
				try {
					if (options.debug) {Logging.logIt(System.DateTime.Now.ToString () + " QI49 ALERT TRIM");}
					using (VISReader SQL=new VISReader(options.SQLConnectString)) {
						var alerts = (from data in SQL.NWSalert where data.AlertTime < System.DateTime.Now.AddDays(-7) select data );
						foreach (NWSalert e in alerts) 
						{
							SQL.NWSalert.DeleteOnSubmit(e);
							// Changes are submitted once per deleted row. ContinueOnConflict makes
							// each submit try every pending change instead of stopping at the
							// first conflict.
							SQL.SubmitChanges (System.Data.Linq.ConflictMode.ContinueOnConflict);
						}
					}
				} catch {}
			}

			// The busy check matters because RunWorkerAsync throws InvalidOperationException on a
			// BackgroundWorker that is still running.
			if ((options.sql18sEnabled && (options.MWElementsEnabled && !UpdateRecords.IsBusy))) 
			{
				if (options.debug) {Logging.logIt (System.DateTime.Now.ToString () + " MI03 MWEB RECORDS");}
				SQLSaveThread.BackColor = Color.Thistle;
				SQLSaveThread.Refresh ();
				SQLsave.ForeColor = Color.Thistle;
				UpdateRecords.RunWorkerAsync();
			}

			// Backup runs only when the connection string names LocalDB. The running flag and the
			// orange colour are set before the worker starts.
			if ((options.sql18sEnabled) && (options.SQLConnectString.Contains("LocalDB")))
			{
				if (options.logLevel > 1) {LogMessageBox.Text = LogMessageBox.Text + System.DateTime.Now.ToString () + " Backing up SQL DB...\r\n";}
				if (options.debug) {Logging.logIt(" QI02 BACKUP SQL");}
				SQLbackupRunning = true;
				SQLsave.ForeColor=Color.DarkOrange;
				SQLbackup.RunWorkerAsync();
			} else DailyProc.BackColor = Color.Black;
		}

		/// <summary>
		/// Decodes one stored record into an imperial CSV row: date, time, then temperatures,
		/// humidities, dew points, feel, pressure, direction, wind speeds and daily rain.
		/// </summary>
		string MakeCSV (string data)	//make CSV data entry
		{
			string Text = "";
			byte[] buf = null;
			string[] x = data.Split (' ');
			// The buffer gets one byte fewer than the number of space-separated tokens in the
			// string.
			buf = new byte[x.Length-1];
			options.Unit.hexstringtobyte (data, ref buf);
			// Bytes 26 to 30 hold the year as an offset from 2000, then month, day, hour and
			// minute; seconds are always zero. An out-of-range value makes the DateTime
			// constructor throw.
			var dateTime = new DateTime(buf[26] + 2000, buf[27], buf[28], buf[29], buf[30], 0);
			double val;
			// A 4-bit code indexes this table of compass degrees. For example, code 0 gives 315
			// and code 15 gives 180.
			double[] dirAngle = {315,247.5,292.5,270,337.5,225,0,202.5,67.5,135,90,112.5,45,157.5,22.5,180};
			if (options.csvUT)
			{
				// ToUniversalTime treats this unspecified-kind value as local time. Both branches
				// format with the current culture's short date and time patterns.
				Text = dateTime.ToUniversalTime().ToShortDateString() + "," + dateTime.ToUniversalTime().ToShortTimeString() + ",";
			} else Text = dateTime.ToShortDateString () + "," + dateTime.ToShortTimeString () + ",";
			// Temperatures are big-endian 16-bit words offset by 1480 in tenths of a degree. For
			// example, bytes 0x06, 0x90 give 1680, and (1680 − 1480) / 10 = 20.00.
			val = (((buf [0]<<8) | buf [1]) - 1480) / 10.0;	//inTF
			Text = Text + val.ToString("0.00") + ",";
			val = (((buf [2]<<8) | buf [3]) - 1480) / 10.0;	//outTF
			Text = Text + val.ToString("0.00") + ",";
			// Humidities are single bytes. Bytes 4, 6 and 16 are not read.
			val = buf[5];
			Text = Text + val.ToString() + ",";				//in%
			val = buf[7];
			Text = Text + val.ToString() + ",";				//out%
			val = (((buf [8] << 8) | buf [9]) - 1480) / 10.0;	//dewIn
			Text = Text + val.ToString("0.00") + ",";
			val = (((buf [10] << 8) | buf [11]) - 1480) / 10.0;	//dewOut
			Text = Text + val.ToString("0.00") + ",";
			val = (((buf [12] << 8) | buf [13]) - 1480) / 10.0;	//feel
			Text = Text + val.ToString("0.00") + ",";
			// The pressure word is scaled by 0.02952999. For example, 1013 gives 29.91.
			val = (((buf [14] << 8) | buf [15]) * 0.02952999);	//pressure
			Text = Text + val.ToString("0.00") + ",";
			val = ((buf[17] & 0x0f));							//wind direction
			Text = Text + dirAngle[(int)val].ToString("0.0") + ",";
			// Wind words are in sixteenths; the result is converted to mph with 0.6213712. For
			// example, 160 gives 10 km/h, written as 6.21.
			val = (((buf [18] << 8) | buf [19]) / 16.0) * .6213712;	//avewind
			Text = Text + val.ToString("0.00") + ",";
			val = (((buf [20] << 8) | buf [21]) / 16.0) * .6213712;	//gustwind
			Text = Text + val.ToString("0.00") + ",";
			val = (((buf [22] << 8) | buf [23]) / 16.0) * .6213712;	//peak wind
			Text = Text + val.ToString("0.00") + ",";
			// Rain is counted in hundredths of an inch, so 125 becomes 1.25.
			val = (((buf [24] << 8) | buf [25]) * 0.01);		//daily rain
			Text = Text + val.ToString("0.00") + ",";

			// Every row ends with a trailing comma after the rain field.
			return (Text);
		}
		/// <summary>
		/// The same decoding as MakeCSV, but the output is in °C, millibars, km/h and mm.
		/// </summary>
		string MakeCSVMetric (string data)	//make CSV data entry
		{
			string Text = "";
			byte[] buf = null;
			string[] x = data.Split (' ');
			buf = new byte[x.Length-1];
			options.Unit.hexstringtobyte (data, ref buf);
			var dateTime = new DateTime(buf[26] + 2000, buf[27], buf[28], buf[29], buf[30], 0);
			double val;
			double[] dirAngle = {315,247.5,292.5,270,337.5,225,360,202.5,67.5,135,90,112.5,45,157.5,22.5,180};
			if (options.csvUT)
			{
				Text = dateTime.ToUniversalTime().ToShortDateString() + "," + dateTime.ToUniversalTime().ToShortTimeString() + ",";
			} else Text = dateTime.ToShortDateString () + "," + dateTime.ToShortTimeString () + ",";
			// The Fahrenheit value is converted with (F − 32) × 0.5556. For example, 20.0 °F gives
			// −6.67.
			val = (((buf [0]<<8) | buf [1]) - 1480) / 10.0; val = (val - 32) * 0.55555555;	//inTF converted to Celsius
			Text = Text + val.ToString("0.00") + ",";
			val = (((buf [2]<<8) | buf [3]) - 1480) / 10.0; val = (val - 32) * 0.55555555;	//outTF converted to Celsius
			Text = Text + val.ToString("0.00") + ",";
			val = buf[5];
			Text = Text + val.ToString() + ",";				//in%
			val = buf[7];
			Text = Text + val.ToString() + ",";				//out%
			val = (((buf [8] << 8) | buf [9]) - 1480) / 10.0; val = (val - 32) * 0.55555555;	//dewIn converted to Celsius
			Text = Text + val.ToString("0.00") + ",";
			val = (((buf [10] << 8) | buf [11]) - 1480) / 10.0; val = (val - 32) * 0.55555555;	//dewOut converted to Celsius
			Text = Text + val.ToString("0.00") + ",";
			val = (((buf [12] << 8) | buf [13]) - 1480) / 10.0; val = (val - 32) * 0.55555555;	//feel converted to Celsius
			Text = Text + val.ToString("0.00") + ",";
			// The pressure word is written unscaled, with two decimals.
			val = (((buf [14] << 8) | buf [15]) * 1.0);	//pressure in millibars
			Text = Text + val.ToString("0.00") + ",";
			val = ((buf[17] & 0x0f));							//wind direction
			Text = Text + dirAngle[(int)val].ToString("0.0") + ",";
			// Wind values are only divided by 16, so the same 160 gives 10.00.
			val = (((buf [18] << 8) | buf [19]) / 16.0);	//wind ave in km/h
			Text = Text + val.ToString("0.00") + ",";
			val = (((buf [20] << 8) | buf [21]) / 16.0);	//gust in km/h
			Text = Text + val.ToString("0.00") + ",";
			val = (((buf [22] << 8) | buf [23]) / 16.0);	//peak km/h
			Text = Text + val.ToString("0.00") + ",";
			// Hundredths of an inch times 0.254 gives millimetres. For example, 100 gives 25.40.
			val = (((buf [24] << 8) | buf [25]) * 0.254);		//daily rain in mm
			Text = Text + val.ToString("0.00") + ",";

			return (Text);
		}

		/// <summary>
		/// Appends every record queued under the registry key to weatherdata.csv in the startup
		/// folder, removes them from the registry, and resets the count.
		/// </summary>
		void DumpCSV()
		{

			string filepath = Application.StartupPath;
			uint dataCount;
			filepath = filepath + "\\";

			using (RegistryKey data = Registry.CurrentUser.CreateSubKey(@"wdisplayftp.ini\acuritedata\RID4records"))
			{
				// The count is stored as a string and defaults to "0". Because it is unsigned, the
				// test below returns only when it is zero.
				dataCount = uint.Parse((string) data.GetValue("count", "0"));
				if (dataCount <= 0) return;

				try {
					using (StreamWriter sw=File.AppendText(filepath + "weatherdata.csv"))
					{
						// Records are read as values named data0, data1 and so on, up to count −
						// 1.
						for (int position=0;position<dataCount;position++)
						{
							RID4records.Text = "Dumping " + (position + 1).ToString ();
							try {
								// Format 0 always writes imperial rows. Format 1 follows the units
								// option. Any other value writes nothing but still consumes the
								// records.
								switch (options.csvformat) {
								case 0: 
									sw.WriteLine(MakeCSV((string) data.GetValue("data" + string.Format("{0}",position))));
									break;
								case 1:
									if (options.unitsImperial)
									{
										sw.WriteLine(MakeCSV((string)data.GetValue("data" + string.Format("{0}", position))));
									} else sw.WriteLine (MakeCSVMetric ((string)data.GetValue ("data" + string.Format ("{0}", position))));
									break;
								}
							}
							catch {}
							// The value is deleted even when formatting threw, so a record that
							// cannot be decoded is dropped rather than retried.
							data.DeleteValue("data" + string.Format("{0}",position));
						}
						// The count is reset only after the loop finishes. An IOException from
						// opening or writing the file skips this reset, leaving the count in
						// place.
						data.SetValue("count", "0");
						if (options.logLevel > 0) {LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString() + " " + dataCount.ToString() + " records added to weatherdata.csv\r\n";}
						if (options.debug) {Logging.logIt(System.DateTime.Now.ToString () + " SI12 CSV WRITE " + dataCount.ToString());}
					}

				}
				catch (IOException f) {
					Logging.exceptionLog("DUMPCSVDATA", f);
					LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString () + " Failed adding records to weatherdata.csv\r\n";
					if (options.debug) {Logging.logIt (System.DateTime.Now.ToString () + " SE12 CSV WRITE FAIL " + f.Message.ToString ());}
				}
			}
		}

		void WSUP_Click(object sender, EventArgs e)
		{
			// Opens the local HTTP server: /weather when the elements option is off, otherwise the
			// site root.
			if (!options.MWElementsEnabled) 
				Process.Start ("http://localhost:" + options.httpport.ToString () + "/weather");
			else 
				Process.Start ("http://localhost:" + options.httpport.ToString () + "/");
		}

		/// <summary>
		/// Runs on the worker thread. It sends the query string passed as the argument and returns
		/// the raw response as the result.
		/// </summary>
		void AcuLinkSend_DoWork(object sender, DoWorkEventArgs e)
		{
			UpdateThreads(); 
			string s = (string)e.Argument;
			string response="";
			if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RI11 MBW SEND " + s);}
			using (WebClient wc = new WebClient())
			{
				try {
					// UploadString issues a POST with an empty body. Any exception is logged and
					// leaves the response empty.
					response = wc.UploadString("http://www.acu-link.com/messages/?" + s, "");
				} 
				catch (Exception u){
					Logging.exceptionLog("ALSEND", u);
					if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RE11 MBW SEND FAIL");}
				}
			}
			e.Result = response;
		}

		void AcuLinkSend_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ALThread.BackColor = Color.Black;
			string response = (string)e.Result;
			// The send counts as successful only if the response text contains "success": 1. An
			// empty response from a failed send therefore shows red.
			if (response.Contains("\"success\": 1")) {
				MBW.ForeColor=Color.Green;
				if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RI12 MBW OK");}
			} else {
				MBW.ForeColor=Color.Red;
				if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RE12 MBW FAIL " + response);}
			}
			UpdateThreads(); 
		}

		void MBW_Click(object sender, EventArgs e)
		{
			Process.Start ("http://www.acu-link.com");
		}

		/// <summary>
		/// Builds and sends the observation upload. Result 0 means success, or no full data set
		/// yet. Result 1 means a send or server failure. Result 2 means the station ID or password
		/// is missing.
		/// </summary>
		void PWSupdate_DoWork(object sender, DoWorkEventArgs e)
		{
			UpdateThreads(); 
			if (options.pwsStationID!="" && options.pwsPassword!="")
			{
				if (fulldataset) 
				{
					// The updating flag is set only on this path; the completion handler clears it
					// for every result.
					PWSupdating=true;
					StringBuilder builder = new StringBuilder();
					StringBuilder datas = new StringBuilder();
					StringBuilder logData = new StringBuilder();
					double[] dirAngle = {315,247.5,292.5,270,337.5,225,360,202.5,67.5,135,90,112.5,45,157.5,22.5,180};
					byte[] buffer = new byte[8192 - 1 + 1];

					// logData is the request URL, including ID and password. builder repeats the
					// data fields without credentials and is used only in the debug log.
					logData.Append("http://www.pwsweather.com/pwsupdate/pwsupdate.php?ID=" + options.pwsStationID);
					logData.Append("&PASSWORD=" + System.Web.HttpUtility.UrlEncode(options.pwsPassword));
					// The sortable UTC form is made URL-safe by hand. For example, a time of
					// 12:34:56 becomes 12%3A34%3A56, and the T separator becomes +.
					logData.Append("&dateutc=" + DateTime.Now.ToUniversalTime().ToString ("s").Replace (":", "%3A").Replace ("T", "+"));
					builder.Append("&dateutc=" + DateTime.Now.ToUniversalTime().ToString ("s").Replace (":", "%3A").Replace ("T", "+"));

					logData.Append("&tempf=" + FrmMain.curobs.TempF.ToString());
					builder.Append("&tempf=" + FrmMain.curobs.TempF.ToString());

					logData.Append("&humidity=" + FrmMain.curobs.Hum.ToString());
					builder.Append("&humidity=" + FrmMain.curobs.Hum.ToString());

					// This is the Magnus dew point formula in Celsius, converted to Fahrenheit.
					// For example, 20 °C at 50% gives a = 1.3404 − 0.6931 = 0.6473, then 9.26 °C,
					// sent as 48.7.
					double a = ((17.271 * FrmMain.curobs.TempC)/(237.7 + FrmMain.curobs.TempC)) + Math.Log((double)FrmMain.curobs.Hum / 100);
					double dewptF = (((237.7 * a) / (17.271 - a)) * 1.8) + 32;
					string dewpt = string.Format("{0:F1}",dewptF);
					logData.Append("&dewptf="+dewpt);
					builder.Append("&dewptf="+dewpt);

					// The current direction code indexes the degree table directly.
					logData.Append("&winddir=" + dirAngle[FrmMain.curobs.WindDirHex].ToString());
					builder.Append("&winddir=" + dirAngle[FrmMain.curobs.WindDirHex].ToString());

					string windspd = string.Format("{0:F1}",FrmMain.curobs.WindSpeedMPH);
					logData.Append("&windspeedmph=" + windspd);
					builder.Append("&windspeedmph=" + windspd);

					//find the peak wind in the last 10 minutes
					if (Obsdata.observations.Count > 0)
					{
						int cnt = 0;
						double windgust = 0;
						int id = Obsdata.observations.Count;
						DateTime past = System.DateTime.Now.AddMinutes (-10).AddSeconds (-2);
						// The gust is the highest speed among at most the 34 newest observations
						// stamped within the last 10 minutes and 2 seconds. Older entries are
						// skipped but still count toward the 34.
						while (id > 0 && cnt < 34)
						{
							id--;
							if (past < Obsdata.observations[id].Time)
							{
								if (Obsdata.observations[id].WindSpeedMPH > windgust) 
									windgust = Obsdata.observations[id].WindSpeedMPH;
							}
							cnt++;
						}
						logData.Append("&windgustmph=" + string.Format("{0:F1}", windgust));
						builder.Append("&windgustmph=" + string.Format("{0:F1}", windgust));
					}


					double baro = FrmMain.curobs.BaroinHg;
					string barotext = string.Format("{0:F3}",baro);
					logData.Append("&baromin=" + barotext);
					builder.Append("&baromin=" + barotext);

					if (Obsdata.observations.Count > 0)
					{
						float rainLast = 0;
						int cnt = 0;
						int id = Obsdata.observations.Count;
						DateTime past = System.DateTime.Now.AddMinutes (-60).AddSeconds (-2);
						// Up to the 200 newest observations within the last hour and 2 seconds are
						// summed. Their RainIn values are treated as hundredths, so a total of 12
						// is sent as 0.12.
						while (id > 0 && cnt < 200)
						{
							id--;
							if (past < Obsdata.observations[id].Time)
							{
								rainLast = rainLast + Obsdata.observations[id].RainIn;
							}
							cnt++;
						}
						logData.Append("&rainin=" + string.Format("{0:F2}", rainLast / 100d));
						builder.Append("&rainin=" + string.Format("{0:F2}", rainLast / 100d));
					}

					// A negative difference from the daily baseline is clamped to zero.
					float rainin = (float)(intdata.rainlast) - RainStartToday;
					if (rainin < 0) rainin = 0;
					logData.Append("&dailyrainin=" + string.Format("{0:F2}", rainin / 100d));
					builder.Append("&dailyrainin=" + string.Format("{0:F2}", rainin / 100d));

					// The software type and action fields go only into the request URL.
					logData.Append("&softwaretype=VISReader%20" + options.readerVersion + "&action=updateraw");
					PWSresult = "";
					if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RI13 PWS SEND " + builder);}
					HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(logData.ToString());
					// A request that exceeds the timeout throws a WebException, which is caught
					// below.
					request.Timeout=10000;	//default is 100 seconds, set to 10
					try 
					{
						using (HttpWebResponse response = (HttpWebResponse) request.GetResponse())
						{
							// The body is read only for 200, 201 or 202. Any other status stores
							// its description and marks a failure.
							if ((response.StatusCode == HttpStatusCode.OK) || (response.StatusCode == HttpStatusCode.Created) || (response.StatusCode == HttpStatusCode.Accepted))
							{
								// Get the stream associated with the response.
								Stream receiveStream = response.GetResponseStream ();
								// The 8192-byte buffer is refilled until Read returns 0, and each
								// chunk is decoded as ASCII.
								int bytes;
								do
								{
									bytes = receiveStream.Read (buffer, 0, buffer.Length);
									if (bytes != 0) {
										datas.Append (Encoding.ASCII.GetString (buffer, 0, bytes));
									}
								} while (bytes > 0);
							} else 
							{
								PWSresult = response.StatusDescription.ToString();
								e.Result = 1;	//server failure
							}
							response.Close ();
						}
					} catch (WebException web) {
						Logging.exceptionLog ("PWSSEND", web);
						PWSresult=web.Message;
					} catch (IOException io) {
						Logging.exceptionLog ("PWSSEND", io);
						PWSresult=io.Message;
					}
					// Success requires "Data Logged" in the body. Otherwise any earlier error text
					// is kept; if there is none, the body becomes the message.
					if (datas.ToString ().Contains ("Data Logged")) {e.Result = 0; PWSresult = datas.ToString ();}
					else
					{
						if (PWSresult == "") PWSresult = datas.ToString ();
						e.Result = 1; //server response failure
					}
				}
				else
				{
					// Without a full data set nothing is sent, and the result is reported as
					// success.
					e.Result = 0;
					PWSstatusLine="PWS Weather reporting is pending valid data";
				}
			}
			else e.Result = 2; //config failure
		}

		/// <summary>
		/// Reads the worker's numeric code; result 2 also sets the config error flag and turns this
		/// upload off in the options.
		/// </summary>
		void PWSupdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			PWSThread.BackColor = Color.Black;
			PWSupdating=false;
			switch ((int)e.Result)
			{
			case 0:
				// weather update successful
				PWS.ForeColor = Color.Green;
				if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RI14 PWS OK");}
				break;
			case 1:
				// weather update failure
				PWS.ForeColor = Color.Red;
				if (options.logLevel > 0) {LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString() + " PWS Weather update failed -- server response: " + PWSresult + "\r\n";}
				if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RE14 PWS SERVER FAIL " + PWSresult);}
				break;
			case 2:
				// weather update configuration error
				LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString() + " PWS Weather configuration error -- must specify Site ID and password\r\n";
				if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RE13 PWS CONFIG");}
				PWSconfigError=true;
				PWS.ForeColor = Color.DarkGoldenrod;
				options.pwsEnabled=false;
				break;
			}
			PWS.Refresh();
			UpdateThreads(); 
		}
		void PWS_Click(object sender, EventArgs e)
		{
			Process.Start ("http://www.pwsweather.com/obs/" + options.pwsStationID + ".html");
		}

		/// <summary>
		/// Works like the PWS upload, but needs three credentials, also sends today's high and low,
		/// and sends monthly and yearly rain.
		/// </summary>
		void WBupdate_DoWork(object sender, DoWorkEventArgs e)
		{
			UpdateThreads(); 
			if (options.wbPubID!="" && options.wbStationNum !="" && options.wbPassword!="")
			{
				if (fulldataset) 
				{
					WBupdating=true;
					StringBuilder builder = new StringBuilder();
					StringBuilder datas = new StringBuilder();
					StringBuilder logData = new StringBuilder();
					double[] dirAngle = {315,247.5,292.5,270,337.5,225,360,202.5,67.5,135,90,112.5,45,157.5,22.5,180};
					byte[] buffer = new byte[8192 - 1 + 1];

					logData.Append("http://data.backyard2.weatherbug.com/data/livedata.aspx?ID=" + options.wbPubID);
					logData.Append("&Key=" + System.Web.HttpUtility.UrlEncode(options.wbPassword));
					logData.Append("&num=" + options.wbStationNum);
					logData.Append("&dateutc=" + DateTime.Now.ToUniversalTime().ToString ("s").Replace (":", "%3A").Replace ("T", "+"));
					builder.Append("&dateutc=" + DateTime.Now.ToUniversalTime().ToString ("s").Replace (":", "%3A").Replace ("T", "+"));

					logData.Append("&tempf=" + FrmMain.curobs.TempF.ToString());
					builder.Append("&tempf=" + FrmMain.curobs.TempF.ToString());

					float tempfhigh;
					float tempflow;

					// Today's extremes come from the Limits key. The defaults of "-40" and "160"
					// are used when a value is absent.
					RegistryKey limits = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Limits");
					try
					{
						tempfhigh = float.Parse((string) limits.GetValue("temphightoday", "-40"));
						tempflow = float.Parse((string) limits.GetValue("templowtoday", "160"));
						// If the outdoor temperature lies outside the stored range, the current
						// observation's Fahrenheit value replaces that bound.
						if (intdata.outtempf<tempflow) tempflow = FrmMain.curobs.TempF;
						if (intdata.outtempf>tempfhigh) tempfhigh = FrmMain.curobs.TempF;
					}
					finally
					{
						if (limits != null) limits.Dispose();
					}
					logData.Append("&tempfhi=" + tempfhigh.ToString());
					builder.Append("&tempfhi=" + tempfhigh.ToString());

					logData.Append("&tempflo=" + tempflow.ToString());
					builder.Append("&tempflo=" + tempflow.ToString());

					logData.Append("&humidity=" + FrmMain.curobs.Hum.ToString());
					builder.Append("&humidity=" + FrmMain.curobs.Hum.ToString());

					double a = ((17.271 * FrmMain.curobs.TempC)/(237.7 + FrmMain.curobs.TempC)) + Math.Log((double)FrmMain.curobs.Hum / 100);
					double dewptF = (((237.7 * a) / (17.271 - a)) * 1.8) + 32;
					string dewpt = string.Format("{0:F1}",dewptF);
					logData.Append("&dewptf="+dewpt);
					builder.Append("&dewptf="+dewpt);

					logData.Append("&winddir=" + dirAngle[FrmMain.curobs.WindDirHex].ToString());
					builder.Append("&winddir=" + dirAngle[FrmMain.curobs.WindDirHex].ToString());

					string windspd = string.Format("{0:F1}",FrmMain.curobs.WindSpeedMPH);
					logData.Append("&windspeedmph=" + windspd);
					builder.Append("&windspeedmph=" + windspd);

					//find the peak wind in the last 10 minutes
					if (Obsdata.observations.Count > 0)
					{
						int cnt = 0;
						double windgust = 0;
						int id = Obsdata.observations.Count;
						DateTime past = System.DateTime.Now.AddMinutes (-10).AddSeconds (-2);
						while (id > 0 && cnt < 34)
						{
							id--;
							if (past < Obsdata.observations[id].Time)
							{
								if (Obsdata.observations[id].WindSpeedMPH > windgust) 
									windgust = Obsdata.observations[id].WindSpeedMPH;
							}
							cnt++;
						}
						logData.Append("&windgustmph=" + string.Format("{0:F1}", windgust));
						builder.Append("&windgustmph=" + string.Format("{0:F1}", windgust));
					}

					double baro = FrmMain.curobs.BaroinHg;
					string barotext = string.Format("{0:F3}",baro);
					logData.Append("&baromin=" + barotext);
					builder.Append("&baromin=" + barotext);

					if (Obsdata.observations.Count > 0)
					{
						float rainLast = 0;
						int cnt = 0;
						int id = Obsdata.observations.Count;
						DateTime past = System.DateTime.Now.AddMinutes (-60).AddSeconds (-2);
						while (id > 0 && cnt < 200)
						{
							id--;
							if (past < Obsdata.observations[id].Time)
							{
								rainLast = rainLast + Obsdata.observations[id].RainIn;
							}
							cnt++;
						}
						logData.Append("&rainin=" + string.Format("{0:F2}", rainLast / 100d));
						builder.Append("&rainin=" + string.Format("{0:F2}", rainLast / 100d));
					}

					float rainin = (float)(intdata.rainlast) - RainStartToday;
					// Here a negative difference is raised by 16384 instead of clamped. For
					// example, a counter of 20 against a baseline of 16370 gives −16350 + 16384 =
					// 34, sent as 0.34.
					if (rainin < 0) rainin = rainin + 16384;
					logData.Append("&dailyrainin=" + string.Format("{0:F2}", rainin / 100d));
					builder.Append("&dailyrainin=" + string.Format("{0:F2}", rainin / 100d));

					// Monthly and yearly totals use the baselines reset during midnight
					// processing, with the same 16384 adjustment.
					rainin = (float)(intdata.rainlast) - RainStartMonth;
					if (rainin < 0) rainin = rainin + 16384;
					logData.Append("&monthlyrainin=" + string.Format("{0:F2}", rainin / 100d));
					builder.Append("&monthlyrainin=" + string.Format("{0:F2}", rainin / 100d));

					rainin = (float)(intdata.rainlast) - RainStartYear;
					if (rainin < 0) rainin = rainin + 16384;
					logData.Append("&yearlyrainin=" + string.Format("{0:F2}", rainin / 100d));
					builder.Append("&yearlyrainin=" + string.Format("{0:F2}", rainin / 100d));

					logData.Append("&softwaretype=VISReader%20" + options.readerVersion);
					WBresult = "";
					if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RI15 WB SEND " + builder);}
					HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(logData.ToString());
					// The timeout here is 14 seconds, not the 10 used by the other upload.
					request.Timeout=14000;	//default is 100 seconds, set to 14
					try 
					{
						using (HttpWebResponse response = (HttpWebResponse) request.GetResponse())
						{
							if ((response.StatusCode == HttpStatusCode.OK) || (response.StatusCode == HttpStatusCode.Created) || (response.StatusCode == HttpStatusCode.Accepted))
							{
								// Get the stream associated with the response.
								Stream receiveStream = response.GetResponseStream ();
								int bytes;
								do
								{
									bytes = receiveStream.Read (buffer, 0, buffer.Length);
									if (bytes != 0) {
										datas.Append (Encoding.ASCII.GetString (buffer, 0, bytes));	//get full http response
									}
								} while (bytes > 0);
							} else 
							{
								WBresult = response.StatusDescription.ToString();
								e.Result = 1;	//server failure
							}
							response.Close ();
						}
					} catch (WebException web) {
						Logging.exceptionLog ("WBSEND", web);
						WBresult=web.Message;
					} catch (IOException io) {
						Logging.exceptionLog ("WBSEND", io);
						WBresult=io.Message;
					}
					// Here success requires "Success" in the response body.
					if (datas.ToString ().Contains ("Success")) {e.Result = 0; WBresult = datas.ToString ();}
					else
					{
						if (WBresult == "") WBresult = datas.ToString ();
						e.Result = 1; //server response failure
					}
				}
				else
				{
					e.Result = 0;
					WBstatusLine="WeatherBug reporting is pending valid data";
				}
			}
			else e.Result = 2; //config failure
		}

		/// <summary>
		/// Same handling as the PWS completion handler, applied to this upload's flag, indicator
		/// and enable option.
		/// </summary>
		void WBupdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			WBThread.BackColor = Color.Black;
			WBupdating=false;
			switch ((int)e.Result)
			{
			case 0:
				// weather update successful
				WB.ForeColor = Color.Green;
				if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RI16 WB OK");}
				break;
			case 1:
				// weather update failure
				WB.ForeColor = Color.Red;
				if (options.logLevel > 0) {LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString() + " WB Weather update failed -- server response: " + WBresult + "\r\n";}
				if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RE16 WB " + WBresult);}
				break;
			case 2:
				// weather update configuration error
				LogMessageBox.Text = LogMessageBox.Text + DateTime.Now.ToString() + " WB Weather configuration error -- must specify Publisher ID, Station Number and Password\r\n";
				if (options.debug) {Logging.logIt(System.DateTime.Now.ToString() + " RE15 WB CONFIG");}
				WBconfigError=true;
				WB.ForeColor = Color.DarkGoldenrod;
				options.wbEnabled=false;
				break;
			}
			WB.Refresh();
			UpdateThreads(); 
		}
		void WB_Click(object sender, EventArgs e)
		{
			Process.Start ("http://data.backyard2.weatherbug.com/data/ecv.aspx?ID=" + options.wbPubID);
		}
	}
}
