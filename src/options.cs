using System;
using System.Collections.Generic;

namespace GenericHid
{
    /// <summary>
    /// All fields here and below are static, so one copy is shared by the whole process.
    /// </summary>
    public static class intervaldata
    {
        public static int intervalsavecount;
    }

    public static class intdata
    {
        public static System.DateTime lastDataUpdate;
        public static float intempf = 0.0F;
        public static float intempc = 0.0F;
        public static float intempb = 0.0F;
        public static float outtempf = 0.0F;
        public static float outtempfl = 0.0F;
        public static float outtempc = 0.0F;
        public static float outtempa = 0.0F;
        /// <summary>
        /// The humidity fields are unsigned, so a subtraction below zero wraps to a large value
        /// rather than going negative.
        /// </summary>
        public static UInt32 humidity = 0;
        public static UInt32 humiditya = 0;
        public static UInt32 humidityl = 0;
        public static UInt32 inhumidity = 0;
        public static float pressure = 0.0F;
        public static float pressurel = 0.0F;
        /// <summary>
        /// pressurea is a double while pressure and pressurel are floats, so mixing them widens or
        /// narrows the value.
        /// </summary>
        public static double pressurea = 0.0D;
        public static double wspeed = 0.0D;
        public static UInt32 winddir = 0;
        public static double wpeak = 0.0D;
        /// <summary>
        /// This reads DateTime.Now once, when the class is initialized, not on each access.
        /// </summary>
        public static System.DateTime wpeakwhen = System.DateTime.Now;
        /// <summary>
        /// This starts at -1 rather than 0, so a first value of 0 still differs from it.
        /// </summary>
        public static int rainlast = -1;
        public static double duration = 0.0D;
        /// <summary>
        /// These stay null until assigned, and any member access before then throws
        /// NullReferenceException.
        /// </summary>
        public static chart charts = null;
        public static Report reports = null;
        public static History hist = null;
        public static float rainRateinIn = 0.0F;
        public static float rainToday = 0.0F;

        /// <summary>
        /// Each trend holds one of the five values below. Sign gives direction and size gives rate,
        /// from -2 to 2, with 0 as the starting state.
        /// </summary>
        public static int tempTrend = 0;
        public static int baroTrend = 0;
        public static int humtrend = 0;
        /// <summary>
        /// These are writable statics used as constants, and assigning one changes what every trend
        /// value means.
        /// </summary>
        public static int rising = 2;
        public static int risingslowly = 1;
        public static int steady = 0;
        public static int fallingslowly = -1;
        public static int falling = -2;

        /// <summary>
        /// These start at midnight on a fixed past day, so a reading taken before assignment shows
        /// that day.
        /// </summary>
        public static System.DateTime sunrise = new System.DateTime(2000, 1, 1, 0, 0, 0);
        public static System.DateTime noon = new System.DateTime(2000, 1, 1, 0, 0, 0);
        public static System.DateTime sunset = new System.DateTime(2000, 1, 1, 0, 0, 0);
    }

    /// <summary>
    /// new float() is 0.0F, so every record value starts at 0.
    /// </summary>
    public static class RecordData
    {
        public static float DayHighTemp = new float();
        /// <summary>
        /// Each When field takes DateTime.Now once, at class initialization, so all of them start
        /// at the same moment.
        /// </summary>
        public static System.DateTime DayHighTempWhen = System.DateTime.Now;
        public static float DayLowTemp = new float();
        public static System.DateTime DayLowTempWhen = System.DateTime.Now;
        public static float DayHighPressure = new float();
        public static System.DateTime DayHighPressureWhen = System.DateTime.Now;
        public static float DayLowPressure = new float();
        public static System.DateTime DayLowPressureWhen = System.DateTime.Now;
        public static float DayWindPeak = new float();
        public static System.DateTime DayWindPeakWhen = System.DateTime.Now;


        public static float MonthHighTemp = new float();
        public static System.DateTime MonthHighTempWhen = System.DateTime.Now;
        public static float MonthLowTemp = new float();
        public static System.DateTime MonthLowTempWhen = System.DateTime.Now;
        public static float MonthHighPressure = new float();
        public static System.DateTime MonthHighPressureWhen = System.DateTime.Now;
        public static float MonthLowPressure = new float();
        public static System.DateTime MonthLowPressureWhen = System.DateTime.Now;
        public static float MonthWindPeak = new float();
        public static System.DateTime MonthWindPeakWhen = System.DateTime.Now;
        public static float MonthRain = new float();
        public static System.DateTime MonthRainWhen = System.DateTime.Now;

        public static float AllHighTemp = new float();
        public static System.DateTime AllHighTempWhen = System.DateTime.Now;
        public static float AllLowTemp = new float();
        public static System.DateTime AllLowTempWhen = System.DateTime.Now;
        public static float AllHighPressure = new float();
        public static System.DateTime AllHighPressureWhen = System.DateTime.Now;
        public static float AllLowPressure = new float();
        public static System.DateTime AllLowPressureWhen = System.DateTime.Now;
        public static float AllWindPeak = new float();
        public static System.DateTime AllWindPeakWhen = System.DateTime.Now;
        public static float AllRain = new float();
        public static System.DateTime AllRainWhen = System.DateTime.Now;
    }

    public static class options
    {

        // Ordinary options
        public static bool slowMarquee = false;
        public static int logLevel = 1;
        public static string readerVersion = "";
        public static string SQLAnalyzeVersion = "1.0.0.0";

        public static bool debug = false;
        public static bool useCalculatedIndoorTemp = false;
        public static bool useDailyRain = false;
        public static bool unitsImperial = true;
        /// <summary>
        /// Each call to DateTime.Now here is read once, when options is first initialized.
        /// </summary>
        public static int csvformat = 0;
        public static bool csvUT = false;
        public static int maxrecs = 4800;
        public static int baroUpDown1 = 0;
        public static int baroAdjust = 0;
        public static int humAdjust = 0;
        public static float tempAdjust = (float)0.0F;

        public static Int64 sensorID = 0;
        public static int rssi = 0;
        public static bool batteryok = false;
        public static int midnightprocday = 0;
        public static string encrsalt = "";
        public static TimeSpan clockdiff = new TimeSpan(0, 0, 0);
        /// <summary>
        /// clockTimeLast starts at class initialization, and clockdiff starts at zero length.
        /// </summary>
        public static System.DateTime clockTimeLast = DateTime.Now;
        public static int clockTimeDirection = 0;
        public static UnitConvert Unit = new UnitConvert();
        public static int threads = 0;
        public static float ghz = (float)0.0F;
        public static string VisID = "";
        public static string VisPW = "";
        public static bool registering = false;
        public static bool idvalid = false;
        public static WebServer ws = null;
        public static string miniWebTitle = "VIS Weather";
        public static bool runhttp = false;
        public static string httpport = "";
        public static string lasthttpport = "";
        public static bool loghttp = false;
        public static bool license18S = false;
        /// <summary>
        /// Each licence expiry defaults to 23:59:59 of a fixed past day, and its notified field to
        /// an earlier midnight. Any comparison with the current time finds both past until later
        /// dates are stored.
        /// </summary>
        public static System.DateTime license18Sexpires = new System.DateTime(2014, 1, 1, 23, 59, 59);
        public static System.DateTime license18Snotified = new System.DateTime(2000, 1, 1, 0, 0, 0);
        public static bool csv18sEnabled = false;
        public static bool licenseSQL18S = false;
        public static System.DateTime licenseSQL18Sexpires = new System.DateTime(2014, 1, 1, 23, 59, 59);
        public static System.DateTime licenseSQL18Snotified = new System.DateTime(2000, 1, 1, 0, 0, 0);
        public static string SQLConnectString = "";
        public static bool sql18sEnabled = false;
        public static float SQLschemaVersion = (float)1.0F;
        public static bool licenseSQLNOT = false;
        public static System.DateTime licenseSQLNOTexpires = new System.DateTime(2014, 1, 1, 23, 59, 59);
        public static System.DateTime licenseSQLNOTnotified = new System.DateTime(2000, 1, 1, 0, 0, 0);
        public static EmailServers SQLemailServer = new EmailServers();
        public static EmailAddresses SQLemailAddress = new EmailAddresses();
        public static bool sqlemEnabled = false;
        public static Events SQLevent = new Events();
        public static int emailID = 0;
        public static int loc = 0;
        public static bool licenseSQLARB = false;
        public static System.DateTime licenseSQLARBexpires = new System.DateTime(2014, 1, 1, 23, 59, 59);
        public static System.DateTime licenseSQLARBnotified = new System.DateTime(2000, 1, 1, 0, 0, 0);
        public static bool sqlapEnabled = false;
        public static EventTriggers SQLeventTrigger = new EventTriggers();
        public static bool licenseCWOP = false;
        public static System.DateTime licenseCWOPexpires = new System.DateTime(2014, 1, 1, 23, 59, 59);
        public static System.DateTime licenseCWOPnotified = new System.DateTime(2000, 1, 1, 0, 0, 0);
        public static string CWOPID = "";
        public static string CWOPV = "";
        public static string CWOPlatlon = "";
        public static bool cwopEnabled = false;
        public static bool licenseMiniWeb = false;
        public static System.DateTime licenseMiniWebExpires = new System.DateTime(2014, 1, 1, 23, 59, 59);
        public static System.DateTime licenseMiniWebNotified = new System.DateTime(2000, 1, 1, 0, 0, 0);
        public static bool MWElementsEnabled = false;
        public static bool emailEnabled = false;
        public static string emailAddress = "";
        public static string emailServer = "";
        public static int SMTPport = 0;
        public static bool emailSSL = false;
        public static bool emailAuthentication = false;
        public static string emailPassword = "";
        public static string emailUsername = "";
        public static string emailSubject = "";
        public static bool AcuLinkEnabled = false;
        public static string AcuLinkMAC = "";
        public static bool pwsEnabled = false;
        public static string pwsStationID = "";
        public static string pwsPassword = "";
        public static bool wbEnabled = false;
        public static string wbPubID = "";
        public static string wbStationNum = "";
        public static string wbPassword = "";
        public static bool wuEnabled = false;
        public static string wuStationID = "";
        public static string wuPassword = "";
        /// <summary>
        /// msgsubj and msgbody both hold 128 entries, so an index from 0 to 127 is valid in either.
        /// Keep msgqlen within that range.
        /// </summary>
        public static string[] msgsubj=new string[128];
        public static string[] msgbody=new string[128];
        public static int msgqlen = 0;
        /// <summary>
        /// The defaults cover the whole day, from hour 0 to hour 24, where 24 is one past the last
        /// hour.
        /// </summary>
        public static int notifyhrstart = 0;
        public static int notifyhrstop= 24;
        public static bool clockNotify= false;
        public static bool rfnotify= false;
        public static bool weatherNotify= false;
        public static bool soundshours = false;
        public static bool notifyTempLT = false;
        /// <summary>
        /// Each notify…last field starts one hour before class initialization. For example, loading
        /// at 10:00 gives 09:00, so a check for an hour since the last notice passes from the
        /// start.
        /// </summary>
        public static System.DateTime notifyTempLTlast = DateTime.Now.AddHours(-1);
        public static bool notifyTempGT = false;
        public static System.DateTime notifyTempGTlast = DateTime.Now.AddHours(-1);
        public static bool notifyTempC = false;
        public static System.DateTime notifyTempClast = DateTime.Now.AddHours(-1);
        public static bool notifiedTempLT = false;
        public static bool notifiedTempGT = false;
        public static bool notifiedTempC = false;
        /// <summary>
        /// These default limits span -40 to 160, and the same pair is used for dew point and
        /// apparent temperature.
        /// </summary>
        public static float notifyTempValueL = -40.0F;
        public static float notifyTempValueH = 160.0F;
        public static float notifyTempValueC = 10.0F;
        public static bool notifyDewLT = false;
        public static System.DateTime notifyDewLTlast = DateTime.Now.AddHours(-1);
        public static bool notifyDewGT = false;
        public static System.DateTime notifyDewGTlast = DateTime.Now.AddHours(-1);
        public static bool notifyDewC = false;
        public static System.DateTime notifyDewClast = DateTime.Now.AddHours(-1);
        public static bool notifiedDewLT = false;
        public static bool notifiedDewGT = false;
        public static bool notifiedDewC = false;
        public static double notifyDewValueL = -40.0D;
        public static double notifyDewValueH = 160.0D;
        public static double notifyDewValueC = 10.0D;
        public static bool notifyApparentLT = false;
        public static System.DateTime notifyApparentLTlast = DateTime.Now.AddHours(-1);
        public static bool notifyApparentGT = false;
        public static System.DateTime notifyApparentGTlast = DateTime.Now.AddHours(-1);
        public static bool notifyApparentC = false;
        public static System.DateTime notifyApparentClast = DateTime.Now.AddHours(-1);
        public static bool notifiedApparentLT = false;
        public static bool notifiedApparentGT = false;
        public static bool notifiedApparentC = false;
        public static double notifyApparentValueL = -40.0D;
        public static double notifyApparentValueH = 160.0D;
        public static double notifyApparentValueC = 10.0D;
        public static bool notifyHumLT = false;
        public static System.DateTime notifyHumLTlast = DateTime.Now.AddHours(-1);
        public static bool notifyHumGT = false;
        public static System.DateTime notifyHumGTlast = DateTime.Now.AddHours(-1);
        public static bool notifyHumC = false;
        public static System.DateTime notifyHumClast = DateTime.Now.AddHours(-1);
        public static bool notifiedHumLT = false;
        public static bool notifiedHumGT = false;
        public static bool notifiedHumC = false;
        /// <summary>
        /// These are unsigned, so 0 is the lowest possible lower limit, and 100 is the default
        /// upper limit.
        /// </summary>
        public static UInt32 notifyHumValueL = 0;
        public static UInt32 notifyHumValueH = 100;
        public static UInt32 notifyHumValueC = 10;
        public static bool notifyWindGust = false;
        /// <summary>
        /// The gust and average thresholds start at 25 and 15, and their last values start at 0.
        /// </summary>
        public static float notifyWindGustV = (float)25.0F;
        public static float notifyWindGustVlast = (float)0F;
        public static System.DateTime notifyWindGustVlastT = System.DateTime.Now.AddHours(-1);
        public static bool notifyWindAvg = false;
        public static float notifyWindAvgV = (float)15.0F;
        public static float notifyWindAvgVlast = (float)0F;
        public static System.DateTime notifyWindAvgVlastT = System.DateTime.Now.AddHours(-1);
        public static bool notifyPressureLT = false;
        public static System.DateTime notifyPressureLTlast = DateTime.Now.AddHours(-1);
        public static bool notifyPressureGT = false;
        public static System.DateTime notifyPressureGTlast = DateTime.Now.AddHours(-1);
        public static bool notifyPressureC = false;
        public static System.DateTime notifyPressureClast = DateTime.Now.AddHours(-1);
        public static bool notifiedPressureLT = false;
        public static bool notifiedPressureGT = false;
        public static bool notifiedPressureC = false;
        public static float notifyPressureValueL = (float)28.0F;
        public static float notifyPressureValueH = (float)32.0F;
        /// <summary>
        /// 0.1F has no exact binary floating-point form, so compare against it with a tolerance
        /// rather than ==.
        /// </summary>
        public static float notifyPressureValueC = (float)0.1F;
        public static bool notifyFrost = false;
        public static System.DateTime notifyFrostlast = DateTime.Now.AddHours(-1);
        public static bool notifyFreeze = false;
        public static System.DateTime notifyFreezelast = DateTime.Now.AddHours(-1);
        public static bool notifyStorm = false;
        public static System.DateTime notifyStormlast = DateTime.Now.AddHours(-1);
        public static bool notifyFirstRain = false;
        public static bool notifiedFirstRain = false;
        public static bool notifyRain10M = false;
        public static bool notifiedRain10M = false;
        public static float notifyRain10MV = (float)1.0F;
        /// <summary>
        /// notifiedRainRate10M and notifiedRainTodayTotal start at 0 and keep the value from the
        /// last notice.
        /// </summary>
        public static float notifiedRainRate10M = (float)0F;
        public static bool notifyRainToday = false;
        public static bool notifiedRainToday = false;
        public static System.DateTime notifiedRainTodayLast = DateTime.Now.AddHours(-1);
        public static float notifiedRainTodayTotal = (float)0.0F;
        public static float notifyRainTodayV= (float)1.0F;
        public static bool notifiedFrost = false;
        public static bool notifiedFreeze = false;
        public static bool notifiedStorm = false;
        public static bool notifyInTempLT = false;
        public static bool notifyInTempGT= false;
        /// <summary>
        /// The indoor limits default to 55 and 80, a narrower pair than the outdoor ones.
        /// </summary>
        public static float notifyInTempLTV= (float)55.0F;
        public static float notifyInTempGTV= (float)80.0F;
        public static bool notifiedInTempLT= false;
        public static bool notifiedInTempGT= false;
        public static System.DateTime notifiedInTempLTLast = DateTime.Now.AddHours(-1);
        public static System.DateTime notifiedInTempGTLast = DateTime.Now.AddHours(-1);
    }

    public static class Obsdata {
        /// <summary>
        /// This is a shared, unsynchronized List&lt;T&gt;, so use from more than one thread needs a
        /// lock.
        /// </summary>
        public static List<Obs> observations = new List<Obs>();
    }



    public static class RIDdata
    {
        /// <summary>
        /// Both flags start false and every buffer starts zero-filled. today and alltime are 256
        /// bytes, lastrec is 32, and lastupdate and lastcon are 8.
        /// </summary>
        public static bool RID4valid = false;
        public static bool RID5valid = false;
        public static byte[] today = new byte[256];
        public static byte[] alltime = new byte[256];
        public static byte[] lastupdate = new byte[8];
        public static byte[] lastrec = new byte[32];
        public static byte[] lastcon = new byte[8];
    }

    public static class alertdata
    {
        public static string alertCode = "";
        public static string alertSelect = "";
    }

    /// <summary>
    /// The constructor stores id, title and link exactly as given, without checking for null, so
    /// any of them may be null.
    /// </summary>
    [Serializable]
    public class NWSalertItem
    {
        private string _alertID;
        private string _alertTitle;
        private string _alertLink;
        public NWSalertItem(string id, string title, string link)
        {
            this._alertID = id;
            this._alertTitle = title;
            this._alertLink = link;
        }
        public string AlertID
        {
            get
            {
                return _alertID;
            }
            set
            {
                _alertID = value;
            }
        }
        public string AlertTitle
        {
            get
            {
                return _alertTitle;
            }
            set
            {
                _alertTitle = value;
            }
        }
        public string AlertLink
        {
            get
            {
                return _alertLink;
            }
            set
            {
                _alertLink = value;
            }
        }
    }

    /// <summary>
    /// The title and link are stored as given, and either may be null.
    /// </summary>
    public class NewsItem
    {
        private string _newsTitle;
        private string _newsLink;
        public NewsItem(string title , string link )
        {
            this._newsTitle = title;
            this._newsLink = link;
        }
        public string NewsTitle
        {
            get
            {
                return _newsTitle;
            }
            set
            {
                _newsTitle = value;
            }
        }
        public string NewsLink
        {
            get
            {
                return _newsLink;
            }
            set
            {
                _newsLink = value;
            }
        }
    }
}
