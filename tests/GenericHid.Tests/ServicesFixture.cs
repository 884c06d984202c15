using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GenericHid.Tests
{
	/// <summary>
	/// Runs the stand-in for the outside services (stubs/services.py) on free loopback ports for a test class,
	/// and points this process's web requests at its HTTP proxy. Mail it receives lands in MailDir.
	/// </summary>
	public sealed class ServicesFixture : IDisposable
	{
		public readonly int HttpPort = FreePort(0);
		// Below 32768: the EmailServers port column is SMALLINT.
		public readonly int SmtpPort = FreePort(20000);
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "services-" + Guid.NewGuid().ToString("N"));
		private readonly Process process;
		private readonly IWebProxy proxy = WebRequest.DefaultWebProxy;

		public ServicesFixture()
		{
			string root = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "stubs", "services.py")))
				root = Path.GetDirectoryName(root);
			ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + Path.Combine(root, "stubs", "services.py") + "\" --http " + HttpPort + " --smtp " + SmtpPort + " --dir \"" + Dir + "\"");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			process = Process.Start(psi);
			process.StandardOutput.ReadLine();
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + HttpPort);
		}

		public string MailDir
		{
			get
			{
				return Path.Combine(Dir, "mail");
			}
		}

		/// <summary>
		/// The messages received so far, oldest first.
		/// </summary>
		public string[] Mail()
		{
			return Directory.Exists(MailDir) ? Directory.GetFiles(MailDir).OrderBy(f => f).Select(File.ReadAllText).ToArray() : new string[0];
		}

		public void ClearMail()
		{
			if (Directory.Exists(MailDir))
				Directory.Delete(MailDir, true);
		}

		// A free loopback port: any (from 0), or one from `from` up to 32767.
		private static int FreePort(int from)
		{
			Random r = new Random();
			while (true)
			{
				TcpListener l = new TcpListener(IPAddress.Loopback, from == 0 ? 0 : r.Next(from, 32768));
				try
				{
					l.Start();
					int port = ((IPEndPoint)l.LocalEndpoint).Port;
					l.Stop();
					return port;
				}
				catch (SocketException)
				{
				}
			}
		}

		public void Dispose()
		{
			WebRequest.DefaultWebProxy = proxy;
			if (!process.HasExited)
				process.Kill();
			process.Dispose();
		}
	}
}
