using System;
using System.Text;

namespace GenericHid
{
	/// <summary>
	/// Unit conversions for the metric display (°F to °C, inches to mm, inHg to hPa, mph to km/h)
	/// and the hex text that raw console reports and stored records are kept in: two hex digits
	/// per byte, each followed by a space.
	/// </summary>
	public class UnitConvert
	{
		public double FtoC(double f)
		{
			return (f - 32.0) * 5.0 / 9.0;
		}

		public double ItoM(double inches)
		{
			return inches * 25.4;
		}

		public double ItoH(double inHg)
		{
			return inHg * 33.8638866667;
		}

		public double MtoK(double mph)
		{
			return mph * 1.609344;
		}

		public string buildstring(ref byte[] buf, int len)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < len; i++)
				sb.Append(buf[i].ToString("X2")).Append(' ');
			return sb.ToString();
		}

		public void hexstringtobyte(string text, ref byte[] buf)
		{
			string[] x = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < x.Length && i < buf.Length; i++)
				buf[i] = Convert.ToByte(x[i], 16);
		}
	}
}
