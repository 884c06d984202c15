using System;
using Microsoft.Win32.SafeHandles;

namespace GenericHid
{
	/// <summary>
	/// Stands in for the Windows-only generic HID layer (hid.dll / kernel32): only the members the
	/// reader calls.
	/// </summary>
	internal sealed class Hid
	{
		public bool FlushQueue(SafeFileHandle hidHandle)
		{
			throw new NotImplementedException("The console: HID replacement, simulated console, decoders and live readings");
		}

		public bool GetNumberOfInputBuffers(SafeFileHandle hidHandle, ref int numberOfInputBuffers)
		{
			throw new NotImplementedException("The console: HID replacement, simulated console, decoders and live readings");
		}

		public bool SetNumberOfInputBuffers(SafeFileHandle hidHandle, int numberBuffers)
		{
			throw new NotImplementedException("The console: HID replacement, simulated console, decoders and live readings");
		}

		public bool GetInputReportViaControlTransfer(SafeFileHandle hidHandle, ref byte[] inputReportBuffer)
		{
			throw new NotImplementedException("The console: HID replacement, simulated console, decoders and live readings");
		}

		public bool SendOutputReportViaControlTransfer(SafeFileHandle hidHandle, ref byte[] outputReportBuffer)
		{
			throw new NotImplementedException("The console: HID replacement, simulated console, decoders and live readings");
		}
	}

	/// <summary>
	/// Stands in for the Windows device-notification helper (RegisterDeviceNotification).
	/// </summary>
	internal sealed class DeviceManagement
	{
		public bool StopReceivingDeviceNotifications(IntPtr deviceNotificationHandle)
		{
			throw new NotImplementedException("The console: HID replacement, simulated console, decoders and live readings");
		}
	}
}
