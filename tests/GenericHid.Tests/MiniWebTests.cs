/*
 * Tests the MiniWeb HTTP interface end to end. Most tests build a FrmMain and host one of its
 * handlers, standard or Elements, in a WebServer on a free port. They fetch pages with
 * HttpWebRequest and check status, content type and body. Shared statics such as options,
 * Obsdata.observations and curobs are set before the form is made. The tick test instead calls
 * TickTasks and watches the server start, move ports, switch to Elements mode and stop. Files the
 * tests write are deleted once fetched.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using static GenericHid.Tests.Reflect;

namespace GenericHid.Tests
{
	[Collection("FrmMain")]
	public class MiniWebTests
	{
		// A reader between reads: the wind and baro counters inside the window the handlers wait for.
		private static FrmMain Reader(bool fulldataset)
		{
			FrmMain frm = new FrmMain();
			Set(frm, "windcounter", 6);
			Set(frm, "barocounter", 10);
			Set(frm, "fulldataset", fulldataset);
			return frm;
		}

		private static void SetText(FrmMain frm, string label, string text)
		{
			Reflect.Get<Control>(frm, label).Text = text;
		}

		private static WebServer Serve(Func<HttpListenerRequest, string> handler, int port)
		{
			// The prefix uses + so the server listens on every host name for that port; Run starts
			// it before any request is sent.
			WebServer ws = new WebServer(handler, "http://+:" + port + "/");
			ws.Run();
			return ws;
		}

		// Status, content type and body of one GET.
		private static Tuple<int, string, byte[]> Get(int port, string path)
		{
			HttpWebRequest rq = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + path);
			// No proxy, so loopback requests go straight to the test server.
			rq.Proxy = null;
			rq.Timeout = 30000;
			HttpWebResponse rs;
			try
			{
				rs = (HttpWebResponse)rq.GetResponse();
			}
			catch (WebException e) when (e.Response != null)
			{
				// Error statuses such as 404 still carry a response, which is returned like a
				// success. A refused connection has no response, so its WebException propagates;
				// that is what the tests expect after a server stops.
				rs = (HttpWebResponse)e.Response;
			}
			using (rs)
			using (MemoryStream body = new MemoryStream())
			{
				rs.GetResponseStream().CopyTo(body);
				return Tuple.Create((int)rs.StatusCode, rs.ContentType, body.ToArray());
			}
		}

		private static string Text(Tuple<int, string, byte[]> r)
		{
			return System.Text.Encoding.UTF8.GetString(r.Item3);
		}

		private static bool IsPng(byte[] b)
		{
			// Only the first four bytes of the PNG signature are checked, plus a length over 8, so
			// the 9-byte stub files written by these tests pass.
			return b.Length > 8 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
		}

		private static void AddObservations(int count)
		{
			options.unitsImperial = true;
			Obsdata.observations.Clear();
			// Observations are one minute apart and end at the current minute, with temperature,
			// humidity and the other values cycling by index. For count 3 the temperatures are
			// 60.5, 61.5 and 62.5. curobs is the last one, which is why 62.5 appears in the pages
			// below. A count of zero would fail at index -1.
			DateTime t = DateTime.Now.AddMinutes(-count);
			for (int i = 0; i < count; i++)
				Obsdata.observations.Add(new Obs(t.AddMinutes(i).ToUniversalTime().ToBinary(), 60f + i % 10 + 0.5f, (uint)(40 + i % 20), 70.2f, 40, (uint)(i % 16), 5 + i % 7, i % 3, 1010f + i % 5));
			FrmMain.curobs = Obsdata.observations[count - 1];
		}

		[Fact]
		public void TicksStartTheServerAndRestartItOnAPortOrModeChange()
		{
			options.idvalid = true;
			options.midnightprocday = DateTime.Now.Day;
			options.runhttp = true;
			options.licenseMiniWeb = false;
			options.MWElementsEnabled = true;
			// first and second are two ports so the test can see the server move when httpport
			// changes.
			int first = OutsideServices.FreePort(), second = OutsideServices.FreePort();
			options.httpport = first.ToString();
			using (FrmMain frm = Reader(true))
			{
				// As after start-up: first tick done, licence and update checks not due.
				Set(frm, "min1st", false);
				// MaxValue keeps the licence and update checks from running during TickTasks.
				Set(frm, "checkLicenseAt", DateTime.MaxValue);
				Set(frm, "checkforupdateat", DateTime.MaxValue);
				try
				{
					// Without the MWEB licence the Elements switch is forced off: the standard MiniWeb runs.
					Call(frm, "TickTasks");
					Assert.False(options.MWElementsEnabled);
					Assert.Contains("MiniWeb Interface", Text(Get(first, "/")));
					options.httpport = second.ToString();
					Call(frm, "TickTasks");
					Assert.Contains("MiniWeb Interface", Text(Get(second, "/")));
					// After the move the old port has nothing listening, so the request is refused
					// rather than answered.
					Assert.Throws<WebException>(() => Get(first, "/"));
					options.licenseMiniWeb = true;
					options.licenseMiniWebExpires = DateTime.Now.AddDays(30);
					options.MWElementsEnabled = true;
					// With the licence now valid the switch survives the tick and the Elements
					// server runs. Its not-found text, "404 File Not Found", differs from the
					// standard handler's "404 Page not found".
					Call(frm, "TickTasks");
					Tuple<int, string, byte[]> r = Get(second, "/nothing.html");
					Assert.Equal(404, r.Item1);
					Assert.StartsWith("404 File Not Found", Text(r));
					options.runhttp = false;
					Call(frm, "TickTasks");
					// Turning runhttp off stops the server and clears options.ws.
					Assert.Null(options.ws);
					Assert.Throws<WebException>(() => Get(second, "/"));
				}
				finally
				{
					// Stopped here as well so a failed assertion does not leave the port held for
					// later tests.
					if (options.ws != null)
						options.ws.Stop();
					options.ws = null;
					options.licenseMiniWeb = false;
					options.MWElementsEnabled = false;
				}
			}
		}

		[Fact]
		public void MenuPageLinksEveryPage()
		{
			using (FrmMain frm = Reader(false))
			{
				int port = OutsideServices.FreePort();
				WebServer ws = Serve(frm.MiniWebStandard, port);
				Tuple<int, string, byte[]> r = Get(port, "/");
				ws.Stop();
				Assert.Equal(200, r.Item1);
				Assert.StartsWith("text/html", r.Item2);
				Assert.StartsWith("<html>", Text(r));
				foreach (string page in new[] { "/weather", "/charts", "/chartsmall", "/sc" })
					Assert.Contains("href='" + page + "'", Text(r));
			}
		}

		[Fact]
		public void WeatherPageWaitsForAFullDataSet()
		{
			using (FrmMain frm = Reader(false))
			{
				int port = OutsideServices.FreePort();
				WebServer ws = Serve(frm.MiniWebStandard, port);
				string page = Text(Get(port, "/weather"));
				ws.Stop();
				// Reader(false) has no full data set yet, so the page shows a pending notice
				// instead of readings; it also echoes the caller's address.
				Assert.Contains("Pending full data set", page);
				Assert.Contains("Your IP address: 127.0.0.1", page);
			}
		}

		[Fact]
		public void WeatherPageShowsTheLatestReadings()
		{
			AddObservations(3);
			intdata.outtempf = Obsdata.observations[2].Temp;
			// Today's high and low come from the Limits registry values, not from the
			// observations.
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Limits", "temphightoday", "80.5");
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Limits", "templowtoday", "50.5");
			using (FrmMain frm = Reader(true))
			{
				// The display as the reader shows a full data set.
				SetText(frm, "TempF", "62.5F");
				SetText(frm, "Humidity", "42%");
				SetText(frm, "WindDir", "NNW");
				SetText(frm, "WindSpeedMPH", "5.00mph");
				SetText(frm, "BaroinHg", "30.012 inHg");
				SetText(frm, "RainfallToday", "0.12 in");
				int port = OutsideServices.FreePort();
				WebServer ws = Serve(frm.MiniWebStandard, port);
				Tuple<int, string, byte[]> r = Get(port, "/weather");
				ws.Stop();
				string page = Text(r);
				Assert.Equal(200, r.Item1);
				Assert.Contains("<h2 class='tmp'>62.5</h2>", page);
				Assert.Contains("High<br />80.5", page);
				Assert.Contains("Low<br />50.5", page);
				Assert.Contains("<h2 class='hum'>42%</h2>", page);
				Assert.Contains("<canvas id='tempbar'", page);
			}
		}

		[Fact]
		public void ChartPagesAndTheirImagesAreServed()
		{
			string png = Application.StartupPath + "/rainichart.png";
			// A minimal stub carrying the PNG signature stands in for the chart image the page
			// links to.
			File.WriteAllBytes(png, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0 });
			// With favicon.ico removed, its request must come back as 404.
			File.Delete(Application.StartupPath + "/favicon.ico");
			using (FrmMain frm = Reader(true))
			{
				int port = OutsideServices.FreePort();
				WebServer ws = Serve(frm.MiniWebStandard, port);
				string charts = Text(Get(port, "/charts"));
				string small = Text(Get(port, "/chartsmall"));
				Tuple<int, string, byte[]> image = Get(port, "/rainichart.png");
				int missing = Get(port, "/favicon.ico").Item1;
				string unknown = Text(Get(port, "/nosuchchart.png"));
				ws.Stop();
				File.Delete(png);
				Assert.Contains("<img src='/rainichart.png' />", charts);
				Assert.Contains("<img src='/rainichart.png' width=512 height=200 />", small);
				Assert.Equal("image/png", image.Item2);
				Assert.True(IsPng(image.Item3));
				Assert.Equal(404, missing);
				Assert.Contains("404 Page not found", unknown);
			}
		}

		[Fact]
		public void ScreenshotPageServesTheReaderWindow()
		{
			using (FrmMain frm = Reader(true))
			{
				// Shown without its start-up (FrmMain_Load), which opens the console.
				frm.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), frm, "FrmMain_Load");
				frm.Show();
				// DoEvents lets the form paint before the /sc request captures it.
				Application.DoEvents();
				int port = OutsideServices.FreePort();
				WebServer ws = Serve(frm.MiniWebStandard, port);
				string page = Text(Get(port, "/sc"));
				// reader.png exists once /sc has been requested, and is deleted after the fetch.
				Tuple<int, string, byte[]> image = Get(port, "/reader.png");
				ws.Stop();
				File.Delete(Application.StartupPath + "/reader.png");
				Assert.Contains("<img src='/reader.png' />", page);
				Assert.Equal("image/png", image.Item2);
				Assert.True(IsPng(image.Item3));
			}
		}

		[Fact]
		public void ChartImagesAreGenerated()
		{
			// 120 observations give two hours of one-minute data to draw.
			AddObservations(120);
			string[] names = { "tempchart", "humchart", "dewchart", "preschart", "windchart", "rainchart", "rainichart", "sm-tempchart", "sm-humchart", "sm-preschart" };
			foreach (string name in names)
				File.Delete(Application.StartupPath + "/" + name + ".png");
			using (FrmMain frm = Reader(true))
				Call(frm, "GenCharts_DoWork", null, null);
			foreach (string name in names)
			{
				string path = Application.StartupPath + "/" + name + ".png";
				Assert.True(IsPng(File.ReadAllBytes(path)), name);
				File.Delete(path);
			}
		}

		[Fact]
		public void ElementsPagesFillPlaceholdersAndWidgets()
		{
			options.licenseMiniWeb = true;
			options.MWElementsEnabled = true;
			options.unitsImperial = true;
			AddObservations(3);
			Directory.CreateDirectory("C:/VIS/MiniWeb");
			// The page mixes plain placeholders with a TEMPBAR widget; the widget becomes a canvas
			// element after the substituted text.
			File.WriteAllText("C:/VIS/MiniWeb/index.html", "<p>{TEMP}{TEMPUNITS} {HUM}</p>{TEMPBAR|1|#ffffff|#ff0000|#2080ff|#ff0000}");
			File.WriteAllText("C:/VIS/MiniWeb/site.css", "p{color:{TEMPCOLOR}}");
			using (FrmMain frm = Reader(true))
			{
				int port = OutsideServices.FreePort();
				WebServer ws = Serve(frm.MiniWebElements, port);
				Tuple<int, string, byte[]> page = Get(port, "/");
				Tuple<int, string, byte[]> css = Get(port, "/site.css");
				// Written after the server started, so files are read from disk on each request.
				File.WriteAllText("C:/VIS/MiniWeb/open.html", "<p>{METER|1</p>");
				Tuple<int, string, byte[]> open = Get(port, "/open.html");
				ws.Stop();
				Directory.Delete("C:", true);
				Assert.StartsWith("text/html", page.Item2);
				Assert.StartsWith("<p>62.5F " + FrmMain.curobs.Hum + "%</p><canvas id='tempbar'", Text(page));
				Assert.StartsWith("text/css", css.Item2);
				// TEMPCOLOR inside a style sheet becomes a six-digit hex colour.
				Assert.Matches("^p\\{color:#[0-9A-Fa-f]{6}\\}$", Text(css));
				// A widget tag left open is sent as it stands.
				Assert.Equal("<p>{METER|1</p>", Text(open));
			}
		}

		[Fact]
		public void ElementsServesImagesFromItsFolderOnly()
		{
			options.licenseMiniWeb = true;
			options.MWElementsEnabled = true;
			Directory.CreateDirectory("C:/VIS/MiniWeb");
			File.WriteAllBytes("C:/VIS/MiniWeb/logo.png", new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0 });
			// The Elements folder is read from FrmMain's static field so the path check below uses
			// the same root as the server.
			string folder = Reflect.Get<string>(typeof(FrmMain), "MiniWebFolder");
			using (FrmMain frm = Reader(true))
			{
				int port = OutsideServices.FreePort();
				WebServer ws = Serve(frm.MiniWebElements, port);
				Tuple<int, string, byte[]> logo = Get(port, "/logo.png");
				ws.Stop();
				Directory.Delete("C:", true);
				Assert.Equal("image/png", logo.Item2);
				Assert.True(IsPng(logo.Item3));
				// A path that climbs out with .. into a sibling folder whose name begins like the
				// served one must be refused.
				Assert.False((bool)Call(typeof(FrmMain), "MiniWebPathInFolder", folder + @"..\MiniWebX\logo.png", folder));
			}
		}
	}
}
