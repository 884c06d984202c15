/*
 * Runs the program's staged startup on the main form. It first refuses to continue when another
 * process with the same name is running. It then loads settings from registry keys under the
 * current user's Software hive into the shared options object and several form fields, and waits
 * for the USB HID console. After that it sizes the HID input buffers, checks the processor to set
 * thread limits, applies one-time registry conversions, refreshes licenses, optionally starts SQL
 * LocalDB and checks forum credentials. Order matters: the debug flag is decided before anything
 * logs, license and SQL state are settled before the features that depend on them are cleared, and
 * timer1 and the background workers start only after every option has its final value. Each stage
 * updates the splash screen's progress and status text, and messages for the user build up in
 * LogMessageBox.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.IO.Ports;
using System.Diagnostics;
using GenericHid;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.Management;

namespace GenericHid
{
    public partial class FrmMain : Form
    {
	/// <summary>
	/// Performs the whole startup in sequence, reading and writing form fields and the shared
	/// options object directly. Several stages swallow and log their exceptions, so a failure in
	/// one registry section or device step lets later stages still run.
	/// </summary>
	private void Startup()
	    {
		// sTPath gets a trailing backslash for building file names below, while sTDelim keeps the
		// bare folder path that is stored in the registry as ReaderPath.
		string sTPath = Application.StartupPath;
		string sTDelim = sTPath;
		sTPath = sTPath + "\\";   //Precautionary; startup path seems to lose trailing \ at times

		if (!Directory.Exists("C:\\VIS")) { Directory.CreateDirectory("C:\\VIS"); } //just in case

		// Scratch timestamp reused by the debug log lines throughout the method.
		DateTime dtTod;
		splashScreen.setLoadStatus("Checking for other VIS Readers running...");
		splashScreen.updateProgress(10);
		Thread.Sleep(3000);  //This first delay is to ensure that on a crash, Windows has a chance to clean up.
		string sTthisprocessname = Process.GetCurrentProcess().ProcessName;

		// The count includes this process, so any value above one means another process with the
		// same name is running; only the name is compared, not the executable path.
		if (Process.GetProcesses().Count(p => p.ProcessName == sTthisprocessname) > 1)
		{
		    LogMessageBox.Text += "Cannot run multiple copies of VIS Reader -- exiting\r\n";
		    if (options.debug)
		    {
			dtTod = DateTime.Now;
			Logging.logIt(dtTod.ToString() + " SE42 MULTIPLE PROCESS SHUTDOWN");
		    }
		    // The pause leaves the message visible. Application.Exit returns to its caller, so the
		    // return is what stops the rest of startup from running.
		    Thread.Sleep(3000);
		    Application.Exit();
		    return;
		}

		// Catches anything thrown from the debug check through HID setup, logs it as STARTP80, and
		// lets startup continue with the processor check.
		try
		{
		    try
		    {
			//first, try to get debug log status
			RegistryKey regTmpKeyA = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Options");
			// The key is opened with CreateSubKey, so it is created on first run and can be
			// written to.
			try
			{
			    // Debug logging turns on if a visdebug.txt file sits in the startup folder, if the
			    // DebugLog value is already Checked, or if Shift is held at this moment. Writing
			    // Checked back matters because the settings load below reads DebugLog into
			    // options.debug again; without the write, the file or Shift trigger would be
			    // undone a moment later.
			    if ((File.Exists(sTPath + "visdebug.txt")) || ((string)regTmpKeyA.GetValue("DebugLog", "Unchecked") == "Checked") || ((Control.ModifierKeys & Keys.Shift) != 0))
			    {
				regTmpKeyA.SetValue("DebugLog", "Checked", RegistryValueKind.String);
				debugRunning = true;
				options.debug = true;
				LogToFile.Visible = true;
				// Machine information is logged only when debug logging starts here.
				logmachineinfo();
				LogMessageBox.Text += DateTime.Now.ToString() + " DEBUG LOGGING ENABLED to acu35log.txt\r\n";
				Logging.logIt(DateTime.Now.ToString() + " SI09 LOG ENABLE");
			    }
			}
			finally { if (regTmpKeyA != null) regTmpKeyA.Dispose(); }
		    }
		    catch { LogMessageBox.Text += DateTime.Now.ToString() + " DEBUG LOGGING FAILED to acu35log.txt\r\n"; }

		    splashScreen.updateProgress(20);
		    splashScreen.setLoadStatus("Getting Machine ID...");
     		    // The salt is the fixed prefix followed by the MAC string, so it changes if
     		    // GetMacAddress returns a different adapter address.
     		    string sTmac = GetMacAddress();
		    options.encrsalt = "VISR" + sTmac;
		    options.readerVersion = readerVersion;

		    Thread.Sleep(50);
		    splashScreen.updateProgress(25);
		    splashScreen.setLoadStatus("Setting environment...");
		    // The Hid object must exist before FindTheHid and the buffer sizing calls below use
		    // MyHid.
		    MyHid = new Hid();
		    Thread.Sleep(50);
		    splashScreen.updateProgress(40);
		    splashScreen.setLoadStatus("Getting runtime settings...");
		    Thread.Sleep(50);
		    // One try wraps all the registry sections. A bad value, such as a non-numeric string
		    // for an int.Parse, a float that does not match the current culture, or invalid
		    // Base64, ends loading at that point. The remaining sections then keep whatever values
		    // they had, and the error is logged as GETSETTINGS.
		    try
		    {
			splashScreen.setLoadStatus("Getting Options settings...");
			RegistryKey regTmpKeyB = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Options");

			try {
			    {
				if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI41 OPTIONS");

				// An empty alert code keeps the NWS worker from being started at the end of
				// startup.
				alertdata.alertCode = (string)regTmpKeyB.GetValue("NWScode", "");
				options.maxrecs = int.Parse((string)regTmpKeyB.GetValue("MaxRecs", "24"));
				// This and a few other values use "True"/"False", while most flags use
				// "Checked"/"Unchecked". Each value must be compared with the form it was written
				// in, or it will always read as false.
				startvisible = ((string)regTmpKeyB.GetValue("StartVisible", "False") == "True" ? true : false);
				options.weatherNotify = ((string)regTmpKeyB.GetValue("WeatherNotify", "Unchecked") == "Checked" ? true : false);
				options.debug = ((string)regTmpKeyB.GetValue("DebugLog", "Unchecked") == "Checked" ? true : false);
				options.useCalculatedIndoorTemp = ((string)regTmpKeyB.GetValue("CalcIndoor", "Unchecked") == "Checked" ? true : false);
				options.useDailyRain = ((string)regTmpKeyB.GetValue("DailyRain", "Unchecked") == "Checked" ? true : false);
				options.csvformat = int.Parse((string)regTmpKeyB.GetValue("CSVformat", "0"));
				string sThold = (string)regTmpKeyB.GetValue("Units", "I");
				options.VisID = (string)regTmpKeyB.GetValue("VISID", "");
				// Passwords are stored as Base64 of their UTF-8 text, so a hand-edited value that
				// is not valid Base64 throws FormatException and ends the settings load.
				options.VisPW = Encoding.UTF8.GetString(Convert.FromBase64String((string)regTmpKeyB.GetValue("VISPW", "")));
				// forumreg is later compared with VisID and VisPW joined together to skip
				// revalidating the forum membership.
				forumreg = Encoding.UTF8.GetString(Convert.FromBase64String((string)regTmpKeyB.GetValue("ForumReg", "")));
				options.clockNotify = ((string)regTmpKeyB.GetValue("ClockNotify", "Unchecked") == "Checked" ? true : false);
				options.rfnotify = ((string)regTmpKeyB.GetValue("LOSAOS", "Unchecked") == "Checked" ? true : false);
				options.csvUT = (string)regTmpKeyB.GetValue("CSVUT", "False") == "True";
				options.slowMarquee = ((string)regTmpKeyB.GetValue("SlowMarquee", "True") == "True" ? true : false);
				options.soundshours = ((string)regTmpKeyB.GetValue("SoundsHours", "Unchecked") == "Checked" ? true : false);
				// LogLevel is read with a direct int cast, so it must be stored as a DWORD; a
				// string value throws InvalidCastException.
				options.logLevel = (int)regTmpKeyB.GetValue("LogLevel", 1);
				// USBMode defaults to 4. Mode 4 hides the mode-3 controls below, and mode 3
				// triggers the warning at the end of startup.
				usbmode = int.Parse((string)regTmpKeyB.GetValue("USBMode", "4"));
				
				if (usbmode == 4)
				    { //Hide USB3 crap in Live Data tab
					R3status.Visible = false;
					R3progress.Visible = false;
					R3NextRead.Visible = false;
					IndoorH.Visible = false;
					R3data.Visible = false;
					RAW3display.Visible = false;
					label22.Visible = false;
					ConsoleTime.Visible = false;
				}
				OpMode.Text = "USB MODE " + usbmode.ToString();

				// Only the exact value "I" selects imperial units; any other stored value selects
				// metric.
				if (sThold == "I") { options.unitsImperial = true; }
				else { options.unitsImperial = false; }

				// The running version and folder are written back on every start, so the registry
				// reflects the last copy that ran.
				regTmpKeyB.SetValue("ReaderVersion", options.readerVersion, RegistryValueKind.String);
				regTmpKeyB.SetValue("ReaderPath", sTDelim, RegistryValueKind.String);
			    }
			}
			finally { if (regTmpKeyB != null) regTmpKeyB.Dispose(); }

			splashScreen.setLoadStatus("Getting limits...");
			RegistryKey regTmpKeyC = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Limits");

			try
			{
			    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI41 LIMITS");
			    // These rain markers are DWORD values with -1 as the default when absent.
			    RainStartToday = (int)regTmpKeyC.GetValue("RainStartToday", -1);
			    RainStartMonth = (int)regTmpKeyC.GetValue("RainStartMonth", -1);
			    RainStartYear = (int)regTmpKeyC.GetValue("RainStartYear", -1);
			    intdata.rainlast = (int)regTmpKeyC.GetValue("RainLast", -1);
			    // float.Parse uses the current culture, so a value written on a machine with a
			    // different decimal separator parses wrongly or throws.
			    intdata.outtempf = float.Parse((string)regTmpKeyC.GetValue("templowtoday", "160"));
			    intdata.wpeak = float.Parse((string)regTmpKeyC.GetValue("windpeaktoday", "0"));
			    // MidnightProcDate holds only a day-of-month number and defaults to today's day.
			    options.midnightprocday = int.Parse((string)regTmpKeyC.GetValue("MidnightProcDate", DateTime.Now.Day.ToString()));
			}
			finally { if (regTmpKeyC != null) regTmpKeyC.Dispose(); }
			splashScreen.updateProgress(41);
			splashScreen.setLoadStatus("Getting adjustments...");

			RegistryKey regTmpKeyD = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Adjustments");
			try
			{
			    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI41 ADJUST");
			    options.humAdjust = (int)regTmpKeyD.GetValue("HumAdjust", 0);
			    options.baroAdjust = (int)regTmpKeyD.GetValue("BaroAdjust", 0);
			    // Going through ToString lets TempAdjust parse whether it was stored as a DWORD or
			    // as a string.
			    options.tempAdjust = float.Parse(regTmpKeyD.GetValue("TempAdjust", 0).ToString());
			    // Setting a NumericUpDown value outside its Minimum–Maximum range throws, and that
			    // would end the settings load. The value copied into options.baroUpDown1 is used
			    // by the barometer migration at the end of startup.
			    BaroFUpDown1.Value = (int)regTmpKeyD.GetValue("inBUD", 0);
			    options.baroUpDown1 = (int)BaroFUpDown1.Value;
			}
			finally { if (regTmpKeyD != null) regTmpKeyD.Dispose(); }
			splashScreen.updateProgress(43);
			splashScreen.setLoadStatus("Getting MiniWeb settings...");

			RegistryKey regTmpKeyE = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\MiniWeb");
			try
			{
			    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI41 SWEB");

			    options.runhttp = ((string)regTmpKeyE.GetValue("RunHTTP", "Unchecked") == "Checked" ? true : false);
			    options.httpport = (string)regTmpKeyE.GetValue("HTTPport", "8080");
			    options.loghttp = ((string)regTmpKeyE.GetValue("LogHTTP", "Unchecked") == "Checked" ? true : false);
			    options.miniWebTitle = (string)regTmpKeyE.GetValue("MiniWebTitle", "VIS Weather");
			}
			finally { if (regTmpKeyE != null) regTmpKeyE.Dispose(); }
			splashScreen.updateProgress(44);
			splashScreen.setLoadStatus("Getting AcuLink settings...");

			RegistryKey regTmpKeyF = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\AcuLink");
			try
			{
			    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI41 MBW");

			    options.AcuLinkEnabled = ((string)regTmpKeyF.GetValue("MBWEnabled", "Unchecked") == "Checked" ? true : false);
			    options.AcuLinkMAC = (string)regTmpKeyF.GetValue("AcuLinkMAC", "");
			}
			finally { if (regTmpKeyF != null) regTmpKeyF.Dispose(); }
			splashScreen.updateProgress(45);
			splashScreen.setLoadStatus("Getting PWS Weather settings...");

			RegistryKey regTmpKeyG = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\PWSWeather");
			try
			{
			    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI41 PWS");

			    options.pwsEnabled = ((string)regTmpKeyG.GetValue("PWSEnabled", "Unchecked") == "Checked" ? true : false);
			    options.pwsStationID = (string)regTmpKeyG.GetValue("PWSStationID", "");
			    options.pwsPassword = Encoding.UTF8.GetString(Convert.FromBase64String((string)regTmpKeyG.GetValue("PWSPassword", "")));
			}
			finally { if (regTmpKeyG != null) regTmpKeyG.Dispose(); }
			splashScreen.updateProgress(46);
			splashScreen.setLoadStatus("Getting WeatherBug settings...");

			RegistryKey regTmpKeyH = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WeatherBug");
			try
			{
			    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI41 WB");
			    options.wbEnabled = ((string)regTmpKeyH.GetValue("WBEnabled", "Unchecked") == "Checked" ? true : false);
			    options.wbPubID = (string)regTmpKeyH.GetValue("WBPubID", "");
			    options.wbStationNum = (string)regTmpKeyH.GetValue("WBStationNum", "");
			    options.wbPassword = Encoding.UTF8.GetString(Convert.FromBase64String((string)regTmpKeyH.GetValue("WBPassword", "")));
			}
			finally { if (regTmpKeyH != null) regTmpKeyH.Dispose(); }
			splashScreen.updateProgress(47);
			splashScreen.setLoadStatus("Getting Weather Underground settings...");

			RegistryKey regTmpKeyI = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WeatherUnderground");
			try
			{
			    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI41 WU");
			    options.wuEnabled = ((string)regTmpKeyI.GetValue("WUEnabled", "Unchecked") == "Checked" ? true : false);
			    options.wuStationID = (string)regTmpKeyI.GetValue("WUStationID", "");
			    options.wuPassword = Encoding.UTF8.GetString(Convert.FromBase64String((string)regTmpKeyI.GetValue("WUPassword", "")));
			}
			finally { if (regTmpKeyI != null) regTmpKeyI.Dispose(); }
			splashScreen.updateProgress(49);
			splashScreen.setLoadStatus("Getting miscellaneous settings...");
			// Sets rainlast to -1 after the Limits section, so the RainLast value read there does
			// not carry past startup.
			intdata.rainlast = -1;

			splashScreen.updateProgress(50);
			splashScreen.setLoadStatus("Getting License settings...");
			Thread.Sleep(50);

			RegistryKey regTmpKeyJ = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses");
			try
			{

			    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI41 LICENSES");
			    options.csv18sEnabled = ((string)regTmpKeyJ.GetValue("CSV18SEnabled", "Unchecked") == "Checked" ? true : false);
			    // Notification times are stored as the string form of DateTime.ToBinary. The
			    // default is a fixed early date encoded the same way, so a missing value takes the
			    // same parse path.
			    options.license18Snotified = DateTime.FromBinary(long.Parse((string)regTmpKeyJ.GetValue("CSV18SNotified", new DateTime(2000, 1, 1, 0, 0, 0).ToBinary().ToString())));
			    options.sql18sEnabled = ((string)regTmpKeyJ.GetValue("SQL18SEnabled", "Unchecked") == "Checked" ? true : false);
			    options.licenseSQL18Snotified = DateTime.FromBinary(long.Parse((string)regTmpKeyJ.GetValue("SQL18SNotified", new DateTime(2000, 1, 1, 0, 0, 0).ToBinary().ToString())));
			    options.licenseSQLNOTnotified = DateTime.FromBinary(long.Parse((string)regTmpKeyJ.GetValue("SQLNOTNotified", new DateTime(2000, 1, 1, 0, 0, 0).ToBinary().ToString())));
			    options.licenseSQLARBnotified = DateTime.FromBinary(long.Parse((string)regTmpKeyJ.GetValue("SQLARBNotified", new DateTime(2000, 1, 1, 0, 0, 0).ToBinary().ToString())));
			    options.cwopEnabled = ((string)regTmpKeyJ.GetValue("CWOPEnabled", "Unchecked") == "Checked" ? true : false);
			    options.licenseCWOPnotified = DateTime.FromBinary(long.Parse((string)regTmpKeyJ.GetValue("CWOPNotified", new DateTime(2000, 1, 1, 0, 0, 0).ToBinary().ToString())));
			    options.sqlemEnabled = ((string)regTmpKeyJ.GetValue("SQLEMEnabled", "Unchecked") == "Checked" ? true : false);
			    options.sqlapEnabled = ((string)regTmpKeyJ.GetValue("SQLAPEnabled", "Unchecked") == "Checked" ? true : false);
			    options.licenseMiniWebNotified = DateTime.FromBinary(long.Parse((string)regTmpKeyJ.GetValue("MWEBNotified", new DateTime(2000, 1, 1, 0, 0, 0).ToBinary().ToString())));
			    options.MWElementsEnabled = (string)regTmpKeyJ.GetValue("MWEBEnabled", "Unchecked") == "Checked";
			}
			finally { if (regTmpKeyJ != null) regTmpKeyJ.Dispose(); }
			splashScreen.updateProgress(51);
			splashScreen.setLoadStatus("Getting SQL settings...");

			// SQL and CWOP details live in subkeys under Licenses, separate from the enable flags
			// read above.
			RegistryKey regTmpKeyK = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses\\SQL");
			try
			{
			    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI41 SQL");
			    options.SQLAnalyzeVersion = (string)regTmpKeyK.GetValue("VAversion", "1.0.0.0");
			    options.SQLConnectString = (string)regTmpKeyK.GetValue("SQLstring", "");
			}
			finally { if (regTmpKeyK != null) regTmpKeyK.Dispose(); }
			splashScreen.updateProgress(52);
			splashScreen.setLoadStatus("Getting CWOP settings...");

			RegistryKey regTmpKeyL = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Licenses\\CWOP");
			try
			{

			    if (options.debug) { dtTod = DateTime.Now; Logging.logIt(dtTod.ToString() + " SI41 CWOP"); }
			    options.CWOPID = (string)regTmpKeyL.GetValue("CWOPID", "");
			    options.CWOPV = (string)regTmpKeyL.GetValue("CWOPV", "");
			    options.CWOPlatlon = (string)regTmpKeyL.GetValue("CWOPLatLon", "");
			    options.CWOPhost = (string)regTmpKeyL.GetValue("CWOPHost", "");
			}
			finally { if (regTmpKeyL != null) regTmpKeyL.Dispose(); }
			splashScreen.updateProgress(53);
			splashScreen.setLoadStatus("Getting notification settings...");

			RegistryKey regTmpKeyM = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Notification");
			try
			{

			    if (options.debug) { dtTod = DateTime.Now;    Logging.logIt(dtTod.ToString() + " SI41 NOTIFY"); }
			    options.emailEnabled = ((string)regTmpKeyM.GetValue("ReaderEmailEnabled", "Unchecked") == "Checked" ? true : false);
			    options.emailAddress = (string)regTmpKeyM.GetValue("ReaderEmailAddress", "");
			    options.emailServer = (string)regTmpKeyM.GetValue("ReaderEmailServer", "");
			    // A port of 0, the default, later causes email notification to be disabled.
			    options.SMTPport = int.Parse((string)regTmpKeyM.GetValue("SMTPport", "0"));
			    options.emailSSL = ((string)regTmpKeyM.GetValue("UseSSL", "Unchecked") == "Checked" ? true : false);
			    options.emailAuthentication = ((string)regTmpKeyM.GetValue("ReaderEmailAuthentication", "Unchecked") == "Checked" ? true : false);
			    options.emailUsername = (string)regTmpKeyM.GetValue("ReaderEmailUsername", "");
			    options.emailPassword = Encoding.UTF8.GetString(Convert.FromBase64String((string)regTmpKeyM.GetValue("ReaderEmailPassword", "")));
			    options.emailSubject = (string)regTmpKeyM.GetValue("ReaderEmailSubject", "");

			}
			finally { if (regTmpKeyM != null) regTmpKeyM.Dispose(); }
			splashScreen.updateProgress(54);
			splashScreen.setLoadStatus("Getting notification limit settings...");

			RegistryKey regTmpKeyN = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Notification\\Limits");
			try
			{
			    if (options.debug) { dtTod = DateTime.Now;    Logging.logIt(dtTod.ToString() + " SI41 NOTIFY LIMITS"); }
			    options.notifyTempLT = ((string)regTmpKeyN.GetValue("NotifyTempLT", "Unchecked") == "Checked" ? true : false);
			    // Defaults built with float.ToString use the current culture, so they round-trip
			    // through float.Parse on the same machine.
			    options.notifyTempValueL = float.Parse((string)regTmpKeyN.GetValue("NotifyTempLTV", 32.1f.ToString()));
			    options.notifyTempGT = ((string)regTmpKeyN.GetValue("NotifyTempGT", "Unchecked") == "Checked" ? true : false);
			    options.notifyTempValueH = float.Parse((string)regTmpKeyN.GetValue("NotifyTempGTV", 89.9f.ToString()));
			    options.notifyTempC = ((string)regTmpKeyN.GetValue("NotifyTempC", "Unchecked") == "Checked" ? true : false);
			    options.notifyTempValueC = float.Parse((string)regTmpKeyN.GetValue("NotifyTempCV", "10"));

			    options.notifyDewLT = ((string)regTmpKeyN.GetValue("NotifyDewLT", "Unchecked") == "Checked" ? true : false);
			    options.notifyDewValueL = float.Parse((string)regTmpKeyN.GetValue("NotifyDewLTV", "20"));
			    options.notifyDewGT = ((string)regTmpKeyN.GetValue("NotifyDewGT", "Unchecked") == "Checked" ? true : false);
			    options.notifyDewValueH = float.Parse((string)regTmpKeyN.GetValue("NotifyDewGTV", 69.9f.ToString()));
			    options.notifyDewC = ((string)regTmpKeyN.GetValue("NotifyDewC", "Unchecked") == "Checked" ? true : false);
			    options.notifyDewValueC = float.Parse((string)regTmpKeyN.GetValue("NotifyDewCV", "10"));

			    options.notifyApparentLT = ((string)regTmpKeyN.GetValue("NotifyApparentLT", "Unchecked") == "Checked" ? true : false);
			    options.notifyApparentValueL = float.Parse((string)regTmpKeyN.GetValue("NotifyApparentLTV", 32.1f.ToString()));
			    options.notifyApparentGT = ((string)regTmpKeyN.GetValue("NotifyApparentGT", "Unchecked") == "Checked" ? true : false);
			    options.notifyApparentValueH = float.Parse((string)regTmpKeyN.GetValue("NotifyApparentGTV", 89.9f.ToString()));
			    options.notifyApparentC = ((string)regTmpKeyN.GetValue("NotifyApparentC", "Unchecked") == "Checked" ? true : false);
			    options.notifyApparentValueC = float.Parse((string)regTmpKeyN.GetValue("NotifyApparentCV", "10"));

			    options.notifyHumLT = ((string)regTmpKeyN.GetValue("NotifyHumLT", "Unchecked") == "Checked" ? true : false);
			    // Humidity thresholds are parsed as uint, so a stored negative value throws.
			    options.notifyHumValueL = uint.Parse((string)regTmpKeyN.GetValue("NotifyHumLTV", "30"));
			    options.notifyHumGT = ((string)regTmpKeyN.GetValue("NotifyHumGT", "Unchecked") == "Checked" ? true : false);
			    options.notifyHumValueH = uint.Parse((string)regTmpKeyN.GetValue("NotifyHumGTV", "70"));
			    options.notifyHumC = ((string)regTmpKeyN.GetValue("NotifyHumC", "Unchecked") == "Checked" ? true : false);
			    options.notifyHumValueC = uint.Parse((string)regTmpKeyN.GetValue("NotifyHumCV", "10"));

			    options.notifyWindGust = ((string)regTmpKeyN.GetValue("NotifyWindGust", "Unchecked") == "Checked" ? true : false);
			    options.notifyWindGustV = float.Parse((string)regTmpKeyN.GetValue("NotifyWindGustGTV", "25"));
			    options.notifyWindAvg = ((string)regTmpKeyN.GetValue("NotifyWindAvg", "Unchecked") == "Checked" ? true : false);
			    options.notifyWindAvgV = float.Parse((string)regTmpKeyN.GetValue("NotifyWindAvgGTV", "15"));

			    options.notifyPressureLT = ((string)regTmpKeyN.GetValue("NotifyPressureLT", "Unchecked") == "Checked" ? true : false);
			    options.notifyPressureValueL = float.Parse((string)regTmpKeyN.GetValue("NotifyPressureLTV", "28"));
			    options.notifyPressureGT = ((string)regTmpKeyN.GetValue("NotifyPressureGT", "Unchecked") == "Checked" ? true : false);
			    options.notifyPressureValueH = float.Parse((string)regTmpKeyN.GetValue("NotifyPressureGTV", "32"));
			    options.notifyPressureC = ((string)regTmpKeyN.GetValue("NotifyPressureC", "Unchecked") == "Checked" ? true : false);
			    options.notifyPressureValueC = float.Parse((string)regTmpKeyN.GetValue("NotifyPressureCV", 0.06f.ToString()));

			    options.notifyFirstRain = ((string)regTmpKeyN.GetValue("NotifyFirstRain", "Unchecked") == "Checked" ? true : false);

			    options.notifyRainToday = ((string)regTmpKeyN.GetValue("NotifyRainToday", "Unchecked") == "Checked" ? true : false);
			    options.notifyRainTodayV = float.Parse((string)regTmpKeyN.GetValue("NotifyRainTodayV", "1"));
			    options.notifyRain10M = ((string)regTmpKeyN.GetValue("NotifyRain10M", "Unchecked") == "Checked" ? true : false);
			    options.notifyRain10MV = float.Parse((string)regTmpKeyN.GetValue("NotifyRain10MV", "1"));
			    // FirstRainDay holds only a day number. For example, a stored "14" counts as
			    // already notified on the 14th of any month.
			    string sTfrst = (string)regTmpKeyN.GetValue("FirstRainDay", "0");
			    options.notifiedFirstRain = sTfrst == DateTime.Now.Day.ToString();
			    options.notifyFrost = ((string)regTmpKeyN.GetValue("NotifyFrost", "Unchecked") == "Checked" ? true : false);
			    options.notifyFreeze = ((string)regTmpKeyN.GetValue("NotifyFreeze", "Unchecked") == "Checked" ? true : false);

			    options.notifyStorm = ((string)regTmpKeyN.GetValue("NotifyStorm", "Unchecked") == "Checked" ? true : false);

			    // The notification hour window defaults to the full day, from 0 to 24.
			    options.notifyhrstart = int.Parse((string)regTmpKeyN.GetValue("NotifyStart", "0"));
			    options.notifyhrstop = int.Parse((string)regTmpKeyN.GetValue("NotifyStop", "24"));

			    options.notifyInTempLT = ((string)regTmpKeyN.GetValue("NotifyInTempLT", "Unchecked") == "Checked" ? true : false);
			    options.notifyInTempGT = ((string)regTmpKeyN.GetValue("NotifyInTempGT", "Unchecked") == "Checked" ? true : false);
			    options.notifyInTempLTV = float.Parse((string)regTmpKeyN.GetValue("NotifyInTempLTV", "55"));
			    options.notifyInTempGTV = float.Parse((string)regTmpKeyN.GetValue("NotifyInTempGTV", "80"));
			}
			finally { if (regTmpKeyN != null) regTmpKeyN.Dispose(); }
		    }
		    catch (Exception excp) { Logging.exceptionLog("GETSETTINGS", excp); }

		    splashScreen.updateProgress(60);
		    splashScreen.setLoadStatus("Looking for USB Console...");
		    Thread.Sleep(50);
		    // The first lookup is followed by up to five retries 10 seconds apart, so an absent
		    // console delays startup by about 50 seconds before giving up.
		    bool bFound = false;
		    bFound = FindTheHid();

		    int ntry;

		    for (ntry = 5; (!bFound) && ntry > 0; --ntry)
		    {     //Delay 10 seconds, then retry
			LogMessageBox.Text += "Device not found -- please plug in or reconnect; delaying 10 seconds, retrying...\r\n";
			Thread.Sleep(10000);
			bFound = FindTheHid();
		    }

		    splashScreen.updateProgress(65);
		    // Without a device, the window position is saved and, after a 5-second pause, the
		    // application is asked to exit.
		    if (!bFound)
		    {    //USB Stick not on line -- quit
			LogMessageBox.Text += "Device not found, retry count exceeded; exiting!";
			savewindowpos();
			Thread.Sleep(5000);
			Application.Exit();
		    }
		    splashScreen.updateProgress(70);
		    splashScreen.setLoadStatus("Getting chart and report data...");
		    Thread.Sleep(50);
		    try
		    {
			// A failure loading recent chart and report data is logged as GETRECENT and does not
			// stop startup.
			getrecentdata();
		    }
		    catch (Exception excp) { Logging.exceptionLog("GETRECENT",excp); }
		    splashScreen.updateProgress(75);
		    splashScreen.setLoadStatus("Allocating communications buffers...");
		    Thread.Sleep(50);
		    try
		    {
			int iTncount = 0;
			// A count of zero is reported as missing HID support. Otherwise the buffer count is
			// raised to featurePWS and then to 192, and each request is checked by reading the
			// count back. The final count is logged in debug mode.
			MyHid.GetNumberOfInputBuffers(hidHandle, ref iTncount);
			LogMessageBox.Text += "HID buffers: " + iTncount.ToString() + "; ";
			if (iTncount == 0)
			{
			    LogMessageBox.Text += "\r\nOS may not support HID devices\r\nPlease verify that HID support is installed (XP SP3 or later)\r\n";
			}
			else
			{
			    MyHid.SetNumberOfInputBuffers(hidHandle, featurePWS);
			    MyHid.GetNumberOfInputBuffers(hidHandle, ref iTncount);
			    if (iTncount == featurePWS)
			    {
				LogMessageBox.Text += "Requested 64 OK ";
				MyHid.SetNumberOfInputBuffers(hidHandle, 192);
				MyHid.GetNumberOfInputBuffers(hidHandle, ref iTncount);
				if (iTncount == 192) { LogMessageBox.Text += "Requested 192 OK"; }
				LogMessageBox.Text += "\r\n";
			    }
			    else
			    {
				LogMessageBox.Text += "Could not increase buffer size\r\n";
				if (options.debug)
				{
				    dtTod = DateTime.Now;
				    Logging.logIt(dtTod.ToString() + " SE40 INPUT BUFFER SIZE FAIL");
				}
			    }
			}
			if (options.debug)
			{
			    dtTod = DateTime.Now;
			    Logging.logIt(dtTod.ToString() + " SI40 INPUT BUFFERS " + iTncount.ToString());
			}
		    }

		    catch (Exception excp) { Logging.exceptionLog("HIDBUFADJ", excp); }
		    // Adds the reader version and attribution banner to the log box.
		    LogMessageBox.Text += "VIS Reader version " + readerVersion + "\r\nProvided by Dana Pruett and Brightfield Software, Inc.\r\nVisit us at www.brightfield.example -- We Stand Behind IT\r\n\r\n";

		    // Flushes the HID queue on the device handle after the buffer sizing.
		    MyHid.FlushQueue(hidHandle);

		}
		catch (Exception excp) { Logging.exceptionLog("STARTP80",excp); }

		splashScreen.updateProgress(77);
		splashScreen.setLoadStatus("Checking processor...");
		// The processor stage, including the thread-pool limits, runs only when this value is
		// found; otherwise threadLimit and the pool keep their earlier settings.
		string sTprocid = (string)Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0", "ProcessorNameString", "Not Found");
		if (sTprocid != "Not Found")
		{
		    LogMessageBox.Text += "Processor found: " + sTprocid + "\r\n";
		    if (options.debug)
		    {
			dtTod = DateTime.Now;
			Logging.logIt(dtTod.ToString() + " SI18 PROC " + sTprocid);
		    }

		    // CurrentClockSpeed from WMI is in MHz, so dividing by 1000 gives GHz; for example,
		    // 2400 becomes 2.4.
		    using (ManagementObject mo = new ManagementObject("Win32_Processor.DeviceID='CPU0'"))
		    {
			uint iTclk = (uint)mo["CurrentClockSpeed"];    //Should be MHz value
			mo.Dispose();
			options.ghz = (float)iTclk / 1000.0f;
			LogMessageBox.Text += "Measured processor speed: " + options.ghz.ToString() + " GHz\r\n";
			if (options.debug)
			{
			    dtTod = DateTime.Now;
			    Logging.logIt(dtTod.ToString() + " SI18 SPEED " + options.ghz.ToString());
			}
		    }

		    options.threads = Environment.ProcessorCount;
		    LogMessageBox.Text += "Logical processors available: " + options.threads.ToString() + "\r\n";
		    if (options.debug)
		    {
			dtTod = DateTime.Now;
			Logging.logIt(dtTod.ToString() + " SI18 THREADS " + options.threads.ToString());
		    }
	    
		    // Thread limits by case: one logical processor gives threadLimit 4 and a 4-thread
		    // pool. Two or three processors below 2.1 GHz give threadLimit 8 and a 4-thread pool.
		    // Four or more below 1.7 GHz give the same. Four or more between 1.7 and 2.1 GHz give
		    // threadLimit 16 and an 8-thread pool. At 2.1 GHz or faster, threadLimit is 8, or
		    // featureMBW above seven processors, with an 8-thread pool. ThreadPool.SetMaxThreads
		    // makes no change when asked for fewer threads than the processor count.
		    if (options.threads < 2)
		    {
			threadLimit = 4;
			ThreadPool.SetMaxThreads(4, 4);
			LogMessageBox.Text += "Multicore/hyperthreaded processors are recommended for use with VIS Reader\r\n";
			LogMessageBox.Text += "System does not meet minimum requirements, but VIS Reader may still run\r\n";
			if (options.debug)
			{
			    dtTod = DateTime.Now;
			    Logging.logIt(dtTod.ToString() + " SE19 MIN REQUIREMENT FAIL");
			}
		    }
		    else
		    {
			threadLimit = 8;
			ThreadPool.SetMaxThreads(8, 8);
			// Example: four logical processors at 1.9 GHz skip the first branch, pass the 1.7
			// check, and end with threadLimit 16.
			if (options.ghz < 2.1)
			{
			    if (options.threads < 4)
			    {
				ThreadPool.SetMaxThreads(4, 4);
				LogMessageBox.Text += "Minimum recommended processor speed is 2.1 GHz for use with VIS Reader\r\n";
				LogMessageBox.Text += "on machines with less than four available logical processors\r\n";
				LogMessageBox.Text += "System does not meet minimum requirements, but VIS Reader may still run\r\n";
				if (options.debug)
				{
				    dtTod = DateTime.Now;
				    Logging.logIt(dtTod.ToString() + " SE19 MIN REQUIREMENT FAIL");
				}
			    }
			    else
			    {
				if (options.ghz < 1.7)
				{
				    ThreadPool.SetMaxThreads(4, 4);
				    LogMessageBox.Text += "Minimum recommended processor speed is 1.7 GHz for use with VIS Reader\r\n";
				    LogMessageBox.Text += "on machines with at least four available logical processors\r\n";
				    LogMessageBox.Text += "System does not meet minimum requirements, but VIS Reader may still run\r\n";
				    if (options.debug)
				    {
					dtTod = DateTime.Now;
					Logging.logIt(dtTod.ToString() + " SE19 MIN REQUIREMENT FAIL");
				    }
				}
				else
				{
				    threadLimit = 16;
				    ThreadPool.SetMaxThreads(8, 8);
				    LogMessageBox.Text += "System meets minimum requirements for use with VIS Reader\r\n";
				    if (options.debug)
				    {
					dtTod = DateTime.Now;
					Logging.logIt(dtTod.ToString() + " SI19 MIN REQUIREMENT PASS");
				    }
				}
			    }
			}
			else
			{
			    if (options.threads > 7) {threadLimit = featureMBW;}
			    LogMessageBox.Text += "System meets minimum requirements for use with VIS Reader\r\n";
			    if (options.debug)
			    {
				dtTod = DateTime.Now;
				Logging.logIt(dtTod.ToString() + " SI19 MIN REQUIREMENT PASS");
			    }
			}
		    }
		    LogMessageBox.Text += "Thread limit set to " + threadLimit.ToString() + "\r\n";
		    if (options.debug)
		    {
			dtTod = DateTime.Now;
			Logging.logIt(dtTod.ToString() + " SI36 THREAD POOL " + threadLimit.ToString());
		    }
		}

		splashScreen.updateProgress(78);
		splashScreen.setLoadStatus("Performing required updates...");

		// Retention values above 72 are treated as old record counts and turned into hours at 200
		// records per hour, clamped to 3–72. For example, 2000 becomes 10, 400 becomes 3 after
		// clamping, and 20000 becomes 72. The result is written back, so the conversion runs only
		// once.
		if (options.maxrecs > 72) //If still over three days, convert record count to hours instead
		{
		    LogMessageBox.Text += "\r\nConverting chart/report retention records value to time value\r\n";
		    int itmp = options.maxrecs / 200;
		    if (itmp < 3) { itmp = 3; }
		    if (itmp > 72) { itmp = 72; }
		    LogMessageBox.Text += options.maxrecs.ToString() + " records converted to " + itmp.ToString() + " hours\r\n";
		    if (options.debug) 
			{
			    Logging.logIt(DateTime.Now.ToString() + " SI20 CONV " + options.maxrecs.ToString() + " MAXRECS TO " + itmp.ToString() + " HRS");
			}
		    options.maxrecs = itmp;
		    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Options", "MaxRecs", options.maxrecs.ToString(), RegistryValueKind.String);
		}
		// Opens, creating it if absent, a separate key directly under the current user hive and
		// lowers DumpAt to 120 whenever it is larger.
		RegistryKey regoldfix = Registry.CurrentUser.CreateSubKey("wdisplayftp.ini\\acuritedata\\RID4records");
		try
		{
		    if (int.Parse((string)regoldfix.GetValue("DumpAt", "120")) > 120)
		    {
			regoldfix.SetValue("DumpAt", "120", RegistryValueKind.String);
			LogMessageBox.Text += "12-minute record dump value set to 120 (maximum)\r\n";
			if (options.debug)
			{
			    dtTod = DateTime.Now;
			    Logging.logIt(dtTod.ToString() + " SI20 12MDUMP SET TO 120");
			}
		    }
		}
		finally { if (regoldfix != null) regoldfix.Dispose(); }
		LogMessageBox.Text += "\r\n";
		splashScreen.updateProgress(80);
		splashScreen.setLoadStatus("Setting up scheduler...");
		Thread.Sleep(50);

		// The read schedule is synchronized before timer1 is enabled near the end of startup.
		syncReadTime();

		regread = true;

		// The expand button caption follows the window height: below 360 shows "v", 360–459 shows
		// "L", and 460 or more shows "^"; for example, a height of 400 gives "L".
		if (this.Size.Height < 360) {ExpandDisp.Text = "v";}
		else if (this.Size.Height < 460) {ExpandDisp.Text = "L";}
			else {ExpandDisp.Text = "^"; }

		this.Text = "VIS Reader V" + readerVersion;
		notifyIcon1.BalloonTipTitle = "VIS Reader V" + readerVersion;
		splashScreen.updateProgress(85);
		splashScreen.setLoadStatus("Refreshing licenses...");
		Thread.Sleep(50);
		try
		{
		    // License refresh runs before the steps below that test options.licenseSQL18S and the
		    // other license flags, and its failure is only logged.
		    GetLicenses(false);
		}
		catch (Exception excp) { Logging.exceptionLog("STARTDOGETLIC", excp); }
		splashScreen.updateProgress(90);
		splashScreen.setLoadStatus("Starting required services...");

		// SQL stays on only when both the option and the license are set. Otherwise the flag is
		// cleared in memory only and the registry is left as it was.
		if (options.sql18sEnabled && options.licenseSQL18S)
		{
		    // A LocalDB connection needs SqlLocalDB.exe at this fixed path. When it is present,
		    // LocalDB is started if it is not already running; when it is absent, SQL is switched
		    // off and the change is saved.
		    if (options.SQLConnectString.Contains("LocalDB") && File.Exists("C:\\Program Files\\Microsoft SQL Server\\120\\Tools\\Binn\\SqlLocalDB.exe"))
		    {
			if (!LDBrunning())
			{
			    splashScreen.setLoadStatus("Starting LocalDB...");

			    LogMessageBox.Text += "Starting LocalDB...\r\n";
			    if (options.debug)
			    {
				dtTod = DateTime.Now;
				Logging.logIt(dtTod.ToString() + " QI08 START LOCALDB");
			    }
			    LDBstart();
			}
		    }
		    else if (options.SQLConnectString.Contains("LocalDB"))
		    {
			LogMessageBox.Text += "SQL LocalDB Control Program missing... disabling SQL Server\r\n";
			if (options.debug)
			{
			    dtTod = DateTime.Now;
			    Logging.logIt(dtTod.ToString() + " LI05 SQL DISABLE CTRL MISSING");
			}
			options.sql18sEnabled = false;
			Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQL18SEnabled", "Unchecked", RegistryValueKind.String);
		    }
		    if (options.sql18sEnabled)
		    {
			// The schema version read here is checked later to decide whether the features that
			// need schema 1.2 stay on.
			options.SQLschemaVersion = SQL.GetDBVersion();
			LogMessageBox.Text += "VIS SQL DB Schema version " + options.SQLschemaVersion.ToString("F1") + " is detected\r\n\r\n";
			if (options.debug)
			{
			    dtTod = DateTime.Now;
			    Logging.logIt(dtTod.ToString() + " QI46 SCHEMA " + options.SQLschemaVersion.ToString("F1"));
			}
		    }
		}
		else {options.sql18sEnabled = false;}

		splashScreen.updateProgress(95);
		splashScreen.setLoadStatus("Cleaning up...");
		Thread.Sleep(50);

		// Update helper files left in the startup folder are deleted after reporting the update;
		// the DLL is removed without a message.
		if (File.Exists(sTPath + "VISSQL1-11.exe")) 
		    {LogMessageBox.Text += "\r\nVIS Reader SQL Schema updated\r\n";Thread.Sleep(1000);File.Delete(sTPath + "VISSQL1-11.exe");}

		if (File.Exists(sTPath + "VISupdt35.exe")) 
		    {LogMessageBox.Text += "\r\nVIS Reader updated to version " + readerVersion + "\r\n"; Thread.Sleep(3000); File.Delete(sTPath + "VISupdt35.exe");}
		if (File.Exists(sTPath + "WBDMC44I.DLL")) { File.Delete(sTPath + "WBDMC44I.DLL"); } //Haven't seen it downloaded late, but just in case			    

		splashScreen.updateProgress(90);
		splashScreen.setLoadStatus("Validating Forum ID...");
		Thread.Sleep(50);

		// Validation runs only when both the ID and the password are set. A stored forumreg that
		// equals the ID and password joined together, for example ID "abc" and password "xyz"
		// matching "abcxyz", marks the user valid without calling validateUser. That path does not
		// call PopulateNews here.
		if (options.VisID != "" && options.VisPW != "")
		{	//If valid, just checking to see if we should upgrade ReaderMembership.txt, or just validate the ID
		    if ((forumreg != "") && (forumreg == options.VisID + options.VisPW)) 
				{			    //If we have already previously registered the current ID/PW, and it matches
				    options.idvalid = true;
				    LogMessageBox.Text += DateTime.Now.ToString() + " User ID is VALID\r\n"; //ReaderMembership.txt is already valid!
				    if (options.debug)
					{
					    dtTod = DateTime.Now;
					    Logging.logIt(dtTod.ToString() + " LI15 USER VALID");
					}
				}
		    else
		    {	// New ID or password need to be validated -- run update
			// validating is set before validateUser runs; a failure there is logged and the news
			// tab is still populated.
			validating = true;
			LogMessageBox.Text += "Validating forum membership...\r\n";
			try
			{
			    validateUser();  //When [if] this returns, we unblock the UI and upgrade program starts
			}
			catch (Exception excp) { Logging.exceptionLog("STARTDOVALIDATE", excp); }
			Thread.Sleep(50);
			PopulateNews();
		    }
		}
		else {PopulateNews();}  //Not in forum; populate news tab here

		splashScreen.updateProgress(99);
		splashScreen.setLoadStatus("Completing runtime settings...");
		Thread.Sleep(300);

		//Disable notification conditions from operational
		if (options.emailServer == "" || options.emailAddress == "" || options.SMTPport == 0 || !options.idvalid)
		{
		    LogMessageBox.Text += "Disabling Email notification options; must be configured properly in options\r\n";
		    options.emailEnabled = false;
		    options.weatherNotify = false;
		    if (options.debug)
			{
			    dtTod = DateTime.Now;
			    Logging.logIt(dtTod.ToString() + " NW01 NOTIFY CONFIG");
			}
		}

		// An SQL flag without a connection string is cleared both in memory and in the registry.
		if (options.SQLConnectString == "" && options.sql18sEnabled)
		{
		    LogMessageBox.Text += "Disabling SQL as no connection is defined...\r\n";
		    options.sql18sEnabled = false;
		    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQL18SEnabled", "Unchecked", RegistryValueKind.String);
		    if (options.debug)
			{
			    dtTod = DateTime.Now;
			    Logging.logIt(dtTod.ToString() + " LI05 SQL DISABLE CONFIG");
			}
		}

		// The AP and EM SQL features are cleared in memory and in the registry whenever SQL ended
		// up disabled by any earlier step.
		if (!options.sql18sEnabled)	//If SQL is disabled, either due to expiration, by choice, or misconfiguration, disallow features requiring it
		{  
		    if (options.sqlapEnabled || options.sqlemEnabled) 
			{
			    LogMessageBox.Text += "Disabling SQL options requiring SQL to be enabled...\r\n";
			    options.sqlapEnabled = false;
			    options.sqlemEnabled = false;
			    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQLAPEnabled", "Unchecked", RegistryValueKind.String);
			    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQLEMEnabled", "Unchecked", RegistryValueKind.String);
			    if (options.debug)
				{
				    dtTod = DateTime.Now;
				    Logging.logIt(dtTod.ToString() + " LI07 AP DISABLE CONFIG");
				}
			    if (options.debug)
				{
				    dtTod = DateTime.Now;
				    Logging.logIt(dtTod.ToString() + " LI09 EN DISABLE CONFIG");
				}
			}
		}
		// This block can change anything only while SQL is enabled, because when SQL is disabled
		// the previous block has already cleared both flags.
		if (options.SQLschemaVersion<1.2)	//If SQL schema version is less than 1.2 for belvono table
		{  
		    if (options.sqlapEnabled || options.sqlemEnabled) 
			{
			    LogMessageBox.Text += "Disabling SQL options requiring schema version 1.2...\r\n";
			    options.sqlapEnabled = false;
			    options.sqlemEnabled = false;
			    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQLAPEnabled", "Unchecked", RegistryValueKind.String);
			    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Licenses", "SQLEMEnabled", "Unchecked", RegistryValueKind.String);
			    if (options.debug)
				{
				    dtTod = DateTime.Now;
				    Logging.logIt(dtTod.ToString() + " LI07 AP DISABLE SCHEMA");
				}
			    if (options.debug)
				{
				    dtTod = DateTime.Now;
				    Logging.logIt(dtTod.ToString() + " LI09 EN DISABLE SCHEMA");
				}
			}
		}

		// Migrates the old barometer setting. When BaroAdjust is 0 and inBUD is not, BaroAdjust
		// becomes inBUD times ten; for example, 3 becomes 30, stored as a DWORD. Once written,
		// BaroAdjust is no longer 0, so the prompt does not repeat on later starts.
		if (options.baroAdjust == 0 && options.baroUpDown1 != 0) 
		{
		    options.baroAdjust = options.baroUpDown1*10;
		    Registry.SetValue("HKEY_CURRENT_USER\\Software\\VIS\\VISReader\\Adjustments", "BaroAdjust", options.baroAdjust, RegistryValueKind.DWord);
		    MessageBox.Show("Please verify your barometric pressure using a nearby weather station, preferably a reliable one like an airport or NOAA station, and click on the barometer reading to adjust your barometer.", "Verify Barometer Adjustment");
		}

		// timer1 starts only after every option has its final value, so the first tick sees the
		// disabled features already cleared.
		timer1.Enabled = true;
		
		Thread.Sleep(1000);
		splashScreen.Hide();
		splashScreen.Dispose();
		SQLctrl = SQLsave.BackColor;
		// The NWS worker runs only with a stored alert code and at least one of the three
		// licenses.
		if (alertdata.alertCode != "")
		{
		    if (options.license18S || options.licenseCWOP || options.licenseSQL18S)
		    {
			NWS.Visible = true;
			NWSget.RunWorkerAsync();
		    }
		}
		try
		{
		    // A failure to start the control listener is logged in debug mode only, and startup
		    // finishes without it.
		    ControlListener.StartCtrl();
		    if (options.debug)
			{
			    dtTod = DateTime.Now;
			    Logging.logIt(dtTod.ToString() + " SI34 START");
			}
		}
		catch
		{
		    if (options.debug)
			{
			    dtTod = DateTime.Now;
			    Logging.logIt(dtTod.ToString() + " SE34 CTRL FAIL");
			}
		}
		
		// The records worker needs both SQL and the MiniWeb elements option to be enabled.
		if (options.sql18sEnabled && options.MWElementsEnabled) {UpdateRecords.RunWorkerAsync();}

		// Mode 3 adds a note to the log box on every start, but the dialog appears only once per
		// user. The read and the write use the same value name directly on the HKEY_CURRENT_USER
		// root, where the backslashes are part of the name, so once the value holds WARNED the
		// dialog is skipped.
		if (usbmode == 3)
		    {
			LogMessageBox.Text += "\r\n                    *** NOTE ***\r\nUSB Mode 3 is not recommended; support for this mode will be removed in a future release. Please set your console to USB Mode 4 (or PC Connect Mode 4.)  See the README for instructions.\r\n";
			if ((string)Registry.CurrentUser.GetValue("Software\\VIS\\VISReader\\Options\\USB3WARN", "") == "")
			    {
				MessageBox.Show("We strongly recommend setting your console and the VIS Reader to USB Mode 4 due to a potential issue we have identified with long-term console reliability.  Please follow the instructions in the README with this release for details on how to do this.  This is the ONLY time you will receive this warning!", "WARNING REGARDING CONSOLE RELIABILITY");
				Registry.CurrentUser.SetValue("Software\\VIS\\VISReader\\Options\\USB3WARN", "WARNED", RegistryValueKind.String);
			    }
		    }
	    }
    }
}
