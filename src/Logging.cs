/*
 * Appends text to two files in the application's startup folder: plain lines to acu35log.txt and
 * exception details to visdump.txt. exceptionLog also echoes a short line through logIt when
 * options.debug is set. File errors are swallowed, so neither method throws to its caller.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace GenericHid
{
    public static class Logging
    {
        /// <summary>
        /// Set while logIt is writing; other logIt calls wait on it in 20 ms steps until it clears.
        /// </summary>
        public static bool _logging = false;
        public static int loglevel = 0;

        public static void logIt(string line)
        {
            string startupPath = Application.StartupPath + "\\";
            try
            {
                while (_logging) { System.Threading.Thread.Sleep(20); }
                _logging = true;
                line = line + "\r\n";
                System.IO.File.AppendAllText(startupPath + "acu35log.txt", line);
            }
            catch (Exception)
            {
            }
            // Cleared even when the append fails, because the empty catch falls through to here.
            _logging = false;

        }

        public static void exceptionLog(string line, Exception ex)
        {
            try
            {
                string startupPath = Application.StartupPath + "\\";
                System.IO.File.AppendAllText(startupPath + "\\visdump.txt", "\r\nException in " + line + "\r\n" + DateTime.Now.ToString() + "\r\n");
                System.IO.File.AppendAllText(startupPath + "\\visdump.txt", ex.Message.ToString());
                // The inner exception and the stack trace are each written only when present, so
                // an exception that was never thrown adds just its message.
                if (ex.InnerException != null)
                {
                    System.IO.File.AppendAllText(startupPath + "\\visdump.txt", ex.InnerException.ToString());
                }
                if (ex.StackTrace != null)
                {
                    System.IO.File.AppendAllText(startupPath + "\\visdump.txt", ex.StackTrace.ToString());
                }
                System.IO.File.AppendAllText(startupPath + "\\visdump.txt", "\r\n");
                if (options.debug)
                {
                    logIt(DateTime.Now + " E00 EXCEPTION IN " + line + "\r\n" + ex.Message.ToString());
                }
            }
            catch
            {
                return;
            }

        }
    }
}
