using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GenericHid
{
	/// <summary>
	/// Serves the MiniWeb: each request is answered with what the handler returns. "HTM:", "JS:"
	/// and "CSS:" are followed by the page text, "IMG:" by the path of a file to send; anything
	/// else is plain text, and text starting with a 4xx/5xx code is sent with that status.
	/// </summary>
	public class WebServer
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly Func<HttpListenerRequest, string> responder;

		public WebServer(Func<HttpListenerRequest, string> handler, string prefix)
		{
			if (!HttpListener.IsSupported)
				throw new PlatformNotSupportedException("HttpListener is not supported");
			responder = handler;
			listener.Prefixes.Add(prefix);
			listener.Start();
		}

		public void Run()
		{
			Thread thread = new Thread(Listen);
			thread.IsBackground = true;
			thread.Name = "MiniWeb";
			thread.Start();
		}

		public void Stop()
		{
			listener.Stop();
			listener.Close();
		}

		private void Listen()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;		// Stop closed the listener
				}
				// The handlers may wait seconds for a full data set, so each request gets its own worker.
				ThreadPool.QueueUserWorkItem(Answer, context);
			}
		}

		private void Answer(object state)
		{
			HttpListenerContext context = (HttpListenerContext)state;
			HttpListenerResponse response = context.Response;
			try
			{
				string reply;
				try
				{
					reply = responder(context.Request) ?? "";
				}
				catch (Exception)
				{
					reply = "";
				}
				string type = "text/plain; charset=utf-8";
				byte[] body = null;
				int status = 200;
				if (reply.StartsWith("HTM:"))
				{
					type = "text/html; charset=utf-8";
					reply = reply.Substring(4);
				}
				else if (reply.StartsWith("JS:"))
				{
					type = "application/javascript; charset=utf-8";
					reply = reply.Substring(3);
				}
				else if (reply.StartsWith("CSS:"))
				{
					type = "text/css; charset=utf-8";
					reply = reply.Substring(4);
				}
				else if (reply.StartsWith("IMG:"))
				{
					string path = reply.Substring(4);
					if (File.Exists(path))
					{
						body = File.ReadAllBytes(path);
						type = ImageType(path);
					}
					else
					{
						status = 404;
						reply = "404 File Not Found";
					}
				}
				else if (reply == "")
				{
					status = 500;		// MiniWebStandard returns nothing when it fails
					reply = "500 Server Error";
				}
				else
				{
					int code;
					if (reply.Length > 3 && reply[3] == ' ' && int.TryParse(reply.Substring(0, 3), out code) && code >= 400 && code < 600)
						status = code;
				}
				if (body == null)
					body = Encoding.UTF8.GetBytes(reply);
				response.StatusCode = status;
				response.ContentType = type;
				response.ContentLength64 = body.Length;
				response.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception)
			{
				// the caller went away or the server was stopped
			}
			finally
			{
				try
				{
					response.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		private static string ImageType(string path)
		{
			switch (Path.GetExtension(path).ToLower())
			{
				case ".png":
					return "image/png";
				case ".jpg":
				case ".jpeg":
					return "image/jpeg";
				case ".gif":
					return "image/gif";
				case ".ico":
					return "image/x-icon";
				default:
					return "application/octet-stream";
			}
		}
	}
}
