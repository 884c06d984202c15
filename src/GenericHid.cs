/*
 * Entry point: creates the main form, keeps it in FrmMy, and runs it.
 */
using System;
using System.Windows.Forms;

namespace GenericHid
{
    public class GenericHid
	{
		public static FrmMain FrmMy = null;

        [STAThread]public static void Main()
        {
			FrmMy = new FrmMain();
			Application.Run(FrmMy);
		}

	}
}
