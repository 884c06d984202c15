/*
 * Checks the control service that ControlListener hosts. One test fills static reader state: the
 * current observation, three counters and the alert list. It then starts the listener and reads
 * that state back through a WCF client over BasicHttpBinding. The other test holds the listener's
 * port with a plain TcpListener and expects startup to throw.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Xunit;
using static GenericHid.Tests.Reflect;

namespace GenericHid.Tests
{
	[Collection("FrmMain")]
	public class ControlTests
	{
		[Fact]
		public void ClientGetsObservationScheduleAndAlertsFromTheRunningReader()
		{
			options.unitsImperial = true;
			// The form is built without running its constructor, so no window or controls exist.
			// Only the fields set below are filled in, and the form is published through the
			// static FrmMy before the service is queried.
			GenericHid.FrmMy = (FrmMain)FormatterServices.GetUninitializedObject(typeof(FrmMain));
			FrmMain.curobs = new Obs(new DateTime(2026, 12, 13, 12, 0, 0, DateTimeKind.Utc).ToBinary(), 68.5f, 55, 70.2f, 40, 3, 16.1, 12, 1013.2f);
			Set(GenericHid.FrmMy, "windcounter", 10);
			Set(GenericHid.FrmMy, "barocounter", 255);
			Set(GenericHid.FrmMy, "epromcounter", 4096);
			FrmMain.NWSalertItems.Clear();
			FrmMain.NWSalertItems.Add(new NWSalertItem("KSZ045", "Winter Storm Warning", "http://alerts.example/KSZ045"));

			ControlListener.StartCtrl();
			ChannelFactory<IControl> factory = new ChannelFactory<IControl>(new BasicHttpBinding(), ControlListener.Address);
			IControl client = factory.CreateChannel();
			Obs obs = client.GetCurrentObs();
			string schedule = client.GetScheduleTime();
			var alerts = client.GetAlerts();
			factory.Close();

			Assert.Equal(FrmMain.curobs.serialize, obs.serialize);
			Assert.Equal(68.5f, obs.Temp);
			// The expected schedule is the three counters set above, written as four hex digits
			// each: 10 gives 000A, 255 gives 00FF and 4096 gives 1000.
			Assert.Equal("000A00FF1000", schedule);
			Assert.Single(alerts);
			Assert.Equal("Winter Storm Warning", alerts[0].AlertTitle);
			Assert.Equal("http://alerts.example/KSZ045", alerts[0].AlertLink);
		}

		[Fact]
		public void PortTakenAtStartupThrowsToTheCaller()
		{
			// A host left open by an earlier test is closed and the static field cleared, so
			// StartCtrl has to open the port again.
			Get<ServiceHost>(typeof(ControlListener), "host")?.Close();
			Set(typeof(ControlListener), "host", null);
			// Holding the listener's own port on loopback is what makes that open fail.
			TcpListener other = new TcpListener(IPAddress.Loopback, new Uri(ControlListener.Address).Port);
			other.Start();
			try
			{
				Assert.ThrowsAny<Exception>(() => ControlListener.StartCtrl());
			}
			finally
			{
				// Released in finally so the port is free for later tests even when the assertion
				// fails.
				other.Stop();
			}
		}
	}
}
