using System;
using System.Windows.Forms;
using Microsoft.Win32.SafeHandles;

namespace GenericHid
{
	/// <summary>
	/// Finding and closing the console, and decoding the readings of its reports.
	/// </summary>
	public partial class FrmMain : Form
	{
		private const string ConsoleIssue = "The console: HID replacement, simulated console, decoders and live readings";

		private Hid MyHid;
		private DeviceManagement MyDeviceManagement = new DeviceManagement();
		private SafeFileHandle hidHandle = new SafeFileHandle(IntPtr.Zero, false);
		private IntPtr deviceNotificationHandle = IntPtr.Zero;

		private int obsrain;
		private int rain12;
		private int rainlast;
		private int rainRateSelect;
		private string dirs = "";
		private float[] wdirdeg = new float[16];

		private bool FindTheHid()
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private void CloseCommunications()
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private float windmps(byte b4, byte b5)
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private float windmph(byte b4, byte b5)
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private float windkph(byte b4, byte b5)
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private double baropa(byte[] report)
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private void updateRain(int counter)
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private void updateHumid(int humidity)
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private void updateBatt(byte b)
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private void updateChannel(byte b)
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private void updateRFsignal(int rssi)
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private void updateTrends()
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private float calcRainRate(int minutes)
		{
			throw new NotImplementedException(ConsoleIssue);
		}

		private string TrendText(int trend)
		{
			throw new NotImplementedException(ConsoleIssue);
		}
	}
}
