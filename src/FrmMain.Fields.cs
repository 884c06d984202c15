using System;
using System.Drawing;
using System.Windows.Forms;

namespace GenericHid
{
	/// <summary>
	/// The state that the FrmMain partials share: read counters, console history parsing, clock sync,
	/// upload and feature status, update and licence checks, marquee, moon and thread figures.
	/// </summary>
	public partial class FrmMain : Form
	{
		// Usage-report feature bits (ReportFeatures). Some double as sizes: featureMBW is the length
		// of a history record, featureWU of records 1 and 2, featurePWS the HID input buffers asked
		// for, featureMW the rain counter wrap, featureSQL a receive buffer, featureAP a poll limit.
		private const int featureMBW = 0x20;
		private const int featurePWS = 0x40;
		private const int featureWB = 0x80;
		private const int featureWU = 0x100;
		private const int featureCSV = 0x200;
		private const int featureCW = 0x400;
		private const int featureSQL = 0x800;
		private const int featureEN = 0x1000;
		private const int featureAP = 0x2000;
		private const int featureMW = 0x4000;
		private const int featureWE = 0x8000;
		private const int featureLWE = 0x10000;
		private const int featureEC = 0x20000;
		private const int featureNWS = 0x40000;
		private const int featureUSB4 = 0x80000;
		private const int featureBCAL = 0x100000;

		private SplashScreen splashScreen;
		private SQL SQL = new SQL();
		private float SQLVersion = 2.0f;
		private Color SQLctrl;

		public int RainStartToday = -1;
		private int RainStartMonth = -1;
		private int RainStartYear = -1;

		private string licenses = "";
		private bool licenseLogged;
		private DateTime checkLicenseAt;
		private DateTime checkforupdateat;

		// Console reads
		private volatile bool awaitread;
		private volatile bool processinghist;
		private int epromcounter;
		private int errorcount;
		private int retrycount;
		private int R1unch;
		private bool R1good;
		private bool R3good;
		private int R3startDelay = 18;
		private int R3interDelay = 5;
		private int R3noDataCount;
		private DateTime R3lasterror;
		private bool gotbarofirstime;
		private bool gotwindfirsttime;
		private bool gotepromfirstime;
		private bool bcalretry;
		private bool bcalmismatch;
		private bool conchgchk;

		// Console history (report 3)
		private string HistString = "";
		private int histcount;
		private int rawcount;
		private int histerrorcount;
		private bool rid1found;
		private bool rid2found;
		private bool rid3found;
		private bool rid4found;
		private bool rid5found;
		private bool rid6found;
		private int histyear;
		private int histmonth;
		private int histday;
		private int histhour;
		private int histminute;

		// Console clock
		private DateTime clockVal;
		private DateTime clockLastRead;
		private long clocktickselapsed;
		private bool clockLastValid;
		private bool clockSync;
		private bool clockSyncNow;
		private int cscount;
		private bool sqlclocknotify;

		// Readings
		private double ftf;
		private double intmp;
		private double inhum;
		private double baro;
		private DateTime tempLastTime = DateTime.Now;
		private DateTime baroLastTime;
		private int wpeak;
		private int wdir;
		private int wcount;
		private float[] wavg = new float[16];

		// Uploads and licensed features
		private bool WUupdating;
		private bool PWSupdating;
		private bool WBupdating;
		private bool WUconfigError;
		private bool PWSconfigError;
		private bool WBconfigError;
		private string WUresult = "";
		private string PWSresult = "";
		private string WBresult = "";
		private string WUstatusLine = "";
		private string PWSstatusLine = "";
		private string WBstatusLine = "";
		private string AcuLink31 = "";
		private string AcuLink38 = "";
		private string AcuLinkPressure = "";
		private bool AcuLink31pending;
		private bool AcuLink38pending;
		private bool AcuLinkPressurepending;
		private float AcuLinkRainFraction;
		private DateTime AcuLinkRainFractionUpdated;
		private bool CWOPpending;
		private bool CWOPsent;
		private bool csv18sRunning;
		private bool sqlRunning;
		private bool sqlapRunning;
		private bool sqlemRunning;
		private bool cwopRunning;
		private bool AcuLinkRunning;
		private bool WUrunning;
		private bool PWSrunning;
		private bool WBrunning;
		private bool MWElementsRunning;
		private bool SQLbackupRunning;
		private bool debugRunning;

		// Program updates
		private bool updateMandatory;
		private DateTime updateMandatoryTime;
		private string updateVersion = "";
		private string updateDesc = "";
		private string notifiedVersion = "";
		private bool updateavailable;
		private bool doupdate;
		private float cfver;
		private float rfver;

		// Start-up and window
		private string forumreg = "";
		private bool startvisible;
		private bool min1st = true;
		private bool validating;
		private bool dispset;
		private bool regread;

		// Marquee, news and moon
		private DateTime lastnews;
		private int marqueeIndex;
		private double mage;
		private double pct;
		private DateTime nextNewMoon;
		private DateTime nextFullMoon;

		// Thread pool figures
		private int wtm;
		private int ctm;
		private int atm;
		private int acm;
		private int maxThreadsUsed;
		private int threadLimit;
	}
}
