using System;
using System.Net;

namespace GenericHid
{
	/// <summary>
	/// Serves the MiniWeb: each request is answered with what the handler returns.
	/// </summary>
	public class WebServer
	{
		public WebServer(Func<HttpListenerRequest, string> handler, string prefix)
		{
			throw new NotImplementedException("MiniWeb: the web server and its pages");
		}

		public void Run()
		{
			throw new NotImplementedException("MiniWeb: the web server and its pages");
		}

		public void Stop()
		{
			throw new NotImplementedException("MiniWeb: the web server and its pages");
		}
	}
}
