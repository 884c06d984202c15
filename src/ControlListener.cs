using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace GenericHid
{
	/// <summary>
	/// The control API's operations: what other programs on this machine may ask the running reader.
	/// </summary>
	[ServiceContract]
	public interface IControl
	{
		[OperationContract]
		Obs GetCurrentObs();

		[OperationContract]
		String GetScheduleTime();

		[OperationContract]
		List<NWSalertItem> GetAlerts();
	}

	/// <summary>
	/// Each call is answered by the running FrmMain.
	/// </summary>
	[ServiceBehavior(UseSynchronizationContext = false)]
	public class ControlService : IControl
	{
		public Obs GetCurrentObs()
		{
			return GenericHid.FrmMy.GetCurrentObs();
		}

		public String GetScheduleTime()
		{
			return GenericHid.FrmMy.GetScheduleTime();
		}

		public List<NWSalertItem> GetAlerts()
		{
			return GenericHid.FrmMy.GetAlerts();
		}
	}

	/// <summary>
	/// The control API that other programs on this machine call: SOAP over plain HTTP (BasicHttpBinding),
	/// listening on this machine only, at http://127.0.0.1:8735/VISReader/Control.
	/// </summary>
	public static class ControlListener
	{
		public const string Address = "http://127.0.0.1:8735/VISReader/Control";
		private static ServiceHost host;

		/// <summary>
		/// Starts the listener once; when it cannot listen, e.g. the port is taken, it logs, aborts the host
		/// and throws to the caller. Open does not block: the host serves calls on its own threads.
		/// </summary>
		public static void StartCtrl()
		{
			if (host != null) return;
			ServiceHost h = new ServiceHost(typeof(ControlService));
			try
			{
				// Exact host matching makes Mono listen on 127.0.0.1 only (otherwise it listens on every address).
				h.AddServiceEndpoint(typeof(IControl), new BasicHttpBinding() { HostNameComparisonMode = HostNameComparisonMode.Exact }, new Uri(Address));
				h.Open();
				host = h;
			}
			catch (Exception ex)
			{
				Logging.exceptionLog("STARTCTRL", ex);
				h.Abort();
				throw;
			}
		}
	}
}
