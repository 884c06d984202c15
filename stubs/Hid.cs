using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace GenericHid
{
	/// <summary>
	/// Stands in for the Windows-only generic HID layer (hid.dll / kernel32): only the members the
	/// reader calls. The device behind a handle is the simulated console (SimConsole.cs); a closed
	/// or invalid handle reaches no device, and every call on it fails without throwing.
	/// </summary>
	internal sealed class Hid
	{
		private int inputBuffers = 32;

		public bool FlushQueue(SafeFileHandle hidHandle)
		{
			// Reports are fetched by GET_REPORT only, so no interrupt input is ever queued.
			return SimConsole.Find(hidHandle) != null;
		}

		public bool GetNumberOfInputBuffers(SafeFileHandle hidHandle, ref int numberOfInputBuffers)
		{
			if (SimConsole.Find(hidHandle) == null) return false;
			numberOfInputBuffers = inputBuffers;
			return true;
		}

		public bool SetNumberOfInputBuffers(SafeFileHandle hidHandle, int numberBuffers)
		{
			// HidD_SetNumInputBuffers takes 2 to 512.
			if (SimConsole.Find(hidHandle) == null || numberBuffers < 2 || numberBuffers > 512) return false;
			inputBuffers = numberBuffers;
			return true;
		}

		public bool GetInputReportViaControlTransfer(SafeFileHandle hidHandle, ref byte[] inputReportBuffer)
		{
			SimConsole console = SimConsole.Find(hidHandle);
			return console != null && console.GetInputReport(inputReportBuffer);
		}

		public bool SendOutputReportViaControlTransfer(SafeFileHandle hidHandle, ref byte[] outputReportBuffer)
		{
			SimConsole console = SimConsole.Find(hidHandle);
			return console != null && console.SetOutputReport(outputReportBuffer);
		}
	}

	/// <summary>
	/// Stands in for the Windows device helper: finding and opening the console, and device
	/// notifications (RegisterDeviceNotification).
	/// </summary>
	internal sealed class DeviceManagement
	{
		/// <summary>
		/// Finds the console and opens it; null when none is plugged in. The console is the simulated
		/// one, fed by the readings file that the Options value ConsoleReadings names (default
		/// readings.txt beside the program).
		/// </summary>
		public SafeFileHandle FindConsole()
		{
			string file = Registry.GetValue(@"HKEY_CURRENT_USER\Software\VIS\VISReader\Options", "ConsoleReadings", null) as string;
			return SimConsole.Open(string.IsNullOrEmpty(file) ? Application.StartupPath + "\\readings.txt" : file);
		}

		public bool StopReceivingDeviceNotifications(IntPtr deviceNotificationHandle)
		{
			// The reader never registers for notifications, so only a real registration could be
			// removed; a zero handle fails as UnregisterDeviceNotification does.
			return deviceNotificationHandle != IntPtr.Zero;
		}
	}
}
