using System;

namespace GenericHid
{
	/// <summary>
	/// The control API that other programs on this machine call.
	/// </summary>
	public static class ControlListener
	{
		public static void StartCtrl()
		{
			throw new NotImplementedException("ControlListener: the control API started at start-up");
		}
	}
}
