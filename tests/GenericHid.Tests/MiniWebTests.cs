using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace GenericHid.Tests
{
	[Collection("FrmMain")]
	public class MiniWebTests
	{
		private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		// A reader between reads: workers idle, the wind and baro counters inside the window the handlers wait for.
		private static FrmMain Reader(bool fulldataset)
		{
			FrmMain frm = new FrmMain();
			foreach (string worker in new[] { "BGReadR3", "GenCharts" })
				if (typeof(FrmMain).GetField(worker, Any).GetValue(frm) == null)
					Set(frm, worker, new BackgroundWorker());
			foreach (string label in new[] { "WSUP", "MiniWebReq", "Humidity", "RainfallToday" })
				if (typeof(FrmMain).GetField(label, Any).GetValue(frm) == null)
					Set(frm, label, new Label());
			((Label)typeof(FrmMain).GetField("MiniWebReq", Any).GetValue(frm)).Text = "0";
			Set(frm, "windcounter", 6);
			Set(frm, "barocounter", 10);
			Set(frm, "fulldataset", fulldataset);
			return frm;
		}

		private static void Set(FrmMain frm, string field, object value)
		{
			typeof(FrmMain).GetField(field, Any).SetValue(frm, value);
		}

		private static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		private static WebServer Serve(Func<HttpListenerRequest, string> handler, int port)
		{
			WebServer ws = new WebServer(handler, "http://+:" + port + "/");
			ws.Run();
			return ws;
		}

		// Status, content type and body of one GET.
		private static Tuple<int, string, byte[]> Get(int port, string path)
		{
			HttpWebRequest rq = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + path);
			rq.Proxy = null;
			rq.Timeout = 30000;
			HttpWebResponse rs;
			try
			{
				rs = (HttpWebResponse)rq.GetResponse();
			}
			catch (WebException e) when (e.Response != null)
			{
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
			return b.Length > 8 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
		}

		private static void AddObservations(int count)
		{
			options.unitsImperial = true;
			Obsdata.observations.Clear();
			DateTime t = DateTime.Now.AddMinutes(-count);
			for (int i = 0; i < count; i++)
				Obsdata.observations.Add(new Obs(t.AddMinutes(i).ToUniversalTime().ToBinary(), 60f + i % 10 + 0.5f, (uint)(40 + i % 20), 70.2f, 40, (uint)(i * 22 % 360), 5 + i % 7, i % 3, 1010f + i % 5));
			FrmMain.curobs = Obsdata.observations[count - 1];
		}

		[Fact]
		public void ServerStopsAndRestartsOnAnotherPortAndInTheOtherMode()
		{
			FrmMain frm = Reader(true);
			int first = FreePort(), second = FreePort();
			WebServer ws = Serve(frm.MiniWebStandard, first);
			Assert.Equal(200, Get(first, "/").Item1);
			ws.Stop();
			ws = Serve(frm.MiniWebStandard, second);
			Assert.Contains("MiniWeb Interface", Text(Get(second, "/")));
			Assert.Throws<WebException>(() => Get(first, "/"));
			ws.Stop();
			ws = Serve(frm.MiniWebElements, second);
			Assert.Equal(404, Get(second, "/nothing.html").Item1);
			ws.Stop();
		}

		[Fact]
		public void MenuPageLinksEveryPage()
		{
			int port = FreePort();
			WebServer ws = Serve(Reader(false).MiniWebStandard, port);
			Tuple<int, string, byte[]> r = Get(port, "/");
			ws.Stop();
			Assert.Equal(200, r.Item1);
			Assert.StartsWith("text/html", r.Item2);
			Assert.StartsWith("<html>", Text(r));
			foreach (string page in new[] { "/weather", "/charts", "/chartsmall", "/sc" })
				Assert.Contains("href='" + page + "'", Text(r));
		}

		[Fact]
		public void WeatherPageWaitsForAFullDataSet()
		{
			int port = FreePort();
			WebServer ws = Serve(Reader(false).MiniWebStandard, port);
			string page = Text(Get(port, "/weather"));
			ws.Stop();
			Assert.Contains("Pending full data set", page);
			Assert.Contains("Your IP address: 127.0.0.1", page);
		}

		[Fact]
		public void WeatherPageShowsTheLatestReadings()
		{
			AddObservations(3);
			intdata.outtempf = Obsdata.observations[2].Temp;
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Limits", "temphightoday", "80.5");
			Registry.SetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Limits", "templowtoday", "50.5");
			FrmMain frm = Reader(true);
			((Label)typeof(FrmMain).GetField("Humidity", Any).GetValue(frm)).Text = "42%";
			((Label)typeof(FrmMain).GetField("RainfallToday", Any).GetValue(frm)).Text = "---";
			int port = FreePort();
			WebServer ws = Serve(frm.MiniWebStandard, port);
			Tuple<int, string, byte[]> r = Get(port, "/weather");
			ws.Stop();
			string page = Text(r);
			Assert.Equal(200, r.Item1);
			Assert.Contains("<h2 class='tmp'>62.5</h2>", page);
			Assert.Contains("High<br />80.5", page);
			Assert.Contains("Low<br />50.5", page);
			Assert.Contains("<h2 class='hum'>42%</h2>", page);
			Assert.Contains("<svg", page);
		}

		[Fact]
		public void ChartPagesAndTheirImagesAreServed()
		{
			string png = Application.StartupPath + "/rainichart.png";
			File.WriteAllBytes(png, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0 });
			int port = FreePort();
			WebServer ws = Serve(Reader(true).MiniWebStandard, port);
			string charts = Text(Get(port, "/charts"));
			string small = Text(Get(port, "/chartsmall"));
			Tuple<int, string, byte[]> image = Get(port, "/rainichart.png");
			string unknown = Text(Get(port, "/nosuchchart.png"));
			ws.Stop();
			File.Delete(png);
			Assert.Contains("<img src='/rainichart.png' />", charts);
			Assert.Contains("<img src='/rainichart.png' width=512 height=200 />", small);
			Assert.Equal("image/png", image.Item2);
			Assert.True(IsPng(image.Item3));
			Assert.Contains("404 Page not found", unknown);
		}

		[Fact]
		public void ScreenshotPageServesTheReaderWindow()
		{
			FrmMain frm = Reader(true);
			frm.Show();
			Application.DoEvents();
			int port = FreePort();
			WebServer ws = Serve(frm.MiniWebStandard, port);
			string page = Text(Get(port, "/sc"));
			Tuple<int, string, byte[]> image = Get(port, "/reader.png");
			ws.Stop();
			frm.Close();
			File.Delete(Application.StartupPath + "/reader.png");
			Assert.Contains("<img src='/reader.png' />", page);
			Assert.Equal("image/png", image.Item2);
			Assert.True(IsPng(image.Item3));
		}

		[Fact]
		public void ChartImagesAreGenerated()
		{
			AddObservations(120);
			string[] names = { "tempchart", "humchart", "dewchart", "preschart", "windchart", "rainchart", "rainichart", "sm-tempchart", "sm-humchart", "sm-preschart" };
			foreach (string name in names)
				File.Delete(Application.StartupPath + "/" + name + ".png");
			using (chart chart = new chart())
			{
				chart.savecharts();
			}
			foreach (string name in names)
			{
				string path = Application.StartupPath + "/" + name + ".png";
				Assert.True(IsPng(File.ReadAllBytes(path)), name);
				File.Delete(path);
			}
		}
	}
}
