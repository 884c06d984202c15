/*
 * Declares static state shared by the main form: fixed-size byte buffers, two six-entry int
 * arrays, and lists of alert, news, marquee and queued observation items. Because these are
 * static, each object exists once per program rather than once per form instance.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace GenericHid
{
	public partial class FrmMain : System.Windows.Forms.Form
	{
		private static FrmMain transDefaultFormFrmMain = null;

        private static int[] index = new int[6];
        private static int[] reclen = new int[6];

        static byte[] WriteRfData2 = new byte[2];

        static byte[] ReadRfData = new byte[10];
        static byte[] ReadRfData2 = new byte[33];
        static byte[] ReadRfData3 = new byte[25];
        static byte[] HistData = new byte[73728];
        static byte[] HistRaw = new byte[73728];
        public static List<NWSalertItem> NWSalertItems = new List<NWSalertItem>();
        public static List<NewsItem> NewsItems = new List<NewsItem>();
        public static List<NWSalertItem> MarqueeItems = new List<NWSalertItem>();

        public static List<Obs> SQLqueue = new List<Obs>();

		/// <summary>
		/// Delegate type for methods that take an action string and a text string.
		/// </summary>
		private delegate void MarshalToForm(string action, string textToAdd);
	}
}
