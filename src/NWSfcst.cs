using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Data.Linq;

namespace GenericHid
{
    static class NWSfcst
    {
        /// <summary>
        /// Popualtes the NWSzones database table from the NWS .dbx file
        /// called at program startup if the NWSzones table is empty (needs to be refreshed every few years)
        /// File format is:
        /// ------
        /// St|Z|Tp|County|Area|Cnt|FIPS|TZ|WFO|Lat|Lon|Elev
        /// AK|Z|C|Aleutians East|007|02013000|A|AFG|52.76998853683472|-174.06076049804688|6
        /// ------
        /// </summary>
        public static void PopulateDBZones()
        {
            string uri= "http://www.nws.noaa.gov/geodata/catalog/wsom/data/bp12jn14.dbx";      //updated June 2014
            try {
                using (WebClient wc = new WebClient())
                {
                    // The file is downloaded to a fixed path, read back and then deleted at the
                    // end, even when parsing failed.
                    wc.DownloadFile(uri, @"C:\VIS\nwszones.dbx");
                }
            
                string[] z = System.IO.File.ReadAllLines(@"C:\VIS\nwszones.dbx");

                using (VISReader db = new VISReader(options.SQLConnectString))
                {
                    foreach (string line in z)
                    {
                        // Fields follow the header layout in the summary: 0 St, 3 County, 4 Zone,
                        // 5 Cnt, 6 FIPS, 7 TZ, 8 Area, 9 Lat, 10 Lon.
                        string[] s = line.Split('|');
                        NWSzones x = new NWSzones();
                        x.ZoneID = s[4];
                        x.ZoneFIPS = s[6];
                        x.ZoneTZ = s[7];
                        x.ZoneArea = s[8];
                        x.ZoneState = s[0];
                        x.ZoneCounty = s[3] + " (" + s[5] + ")";
                        // The file writes a decimal point whatever the system's culture.
                        x.ZoneLat = float.Parse(s[9], CultureInfo.InvariantCulture);
                        x.ZoneLon = float.Parse(s[10], CultureInfo.InvariantCulture);
                        db.NWSzones.InsertOnSubmit(x);
                    }
                    // ContinueOnConflict tries every row before reporting conflicts; any
                    // exception is logged by the catch.
                    db.SubmitChanges(ConflictMode.ContinueOnConflict);
                }
            }
            catch (Exception ex)
            {
                Logging.exceptionLog("NWSZONES", ex);
            }
            // Runs after the try so the temporary file is removed on both success and failure.
            if (File.Exists(@"C:\VIS\nwszones.dbx")) File.Delete(@"C:\VIS\nwszones.dbx");
        }

        /// <summary>
        /// Gets the National Weather Service's 7-day forecast for a specific latitude and longitude.
        /// Method pulls in two relevant sections of the forecast ignoring the climate data on the right side of the page.
        /// 1. Update time.  2. The 7-day forecast itself.
        /// 1. string looks like this:
        ///    "Last Update: </b> 05:32 pm EDT Aug 21, 2012   <br>"
        /// 2. lots of HTML formatting.  End result of string looks like this:
        ///    "Tonight<br>This Afternoon<br>Tonight<br>Thursday<br>Thursday Night<br>Friday<br>. . .
        ///    <hr>\r\n"   <- note the snip of carriage return/linefeed.
        /// </summary>
        /// <param name="lat">the latitude from the sensor</param>
        /// <param name="lon">the longitude from the sensor</param>
        /// <returns></returns>
        public static string GetFcst(float lat, float lon)
        {
            string s = "";
            string f = "";
            string u = "";

            try
            {
                // Coordinates are written with a decimal point whatever the system's culture.
                string url = "http://forecast.weather.gov/MapClick.php?lat=" + lat.ToString(CultureInfo.InvariantCulture) + "&lon=" + lon.ToString(CultureInfo.InvariantCulture) + "&unit=0&lg=english&FcstType=text&TextType=1";
                using (var client = new WebClient())
                {
                    //C:\VIS in install
                    client.DownloadFile(url, @"C:\VIS\fcst.txt");
                }
                s = System.IO.File.ReadAllText(@"C:\VIS\fcst.txt");
                System.IO.File.Delete(@"C:\VIS\fcst.txt");
            }
            catch
            {
                //error if our Internet connection is down
            }
            
            //parse forecast to make it EASY to viweportw
            if (s.Length > 100)
            {
                try
                {
                    //pull update time
                    u = s.Substring(s.IndexOf("Update: </b>") + 16);
                    // Cutting at "Update: </b>" plus 16 skips the label and the spaces after it;
                    // everything up to the next "</td>" is taken as the time.
                    u = u.Substring(0, u.IndexOf("</td>")).Replace("</a>", "");

                    //pull forecast
                    s = s.Substring(s.IndexOf("<hr>") + 4);   //digest 1st <hr> which has conditions
                    // Backing up 20 characters from the first ": </b>" puts the search before the bold
                    // label of the first forecast period.
                    int p = Math.Max(0, s.IndexOf(": </b>") - 20); //now digest the next
                    s = s.Substring(s.IndexOf("<b>", p) + 3);     //start of the 7-day forecast
                    f = s.Replace("<br><br>", "\r\n").Replace("<b>", "").Replace("</b>", ""); //the forecast with all HTML stripped
                    // Text from the next "<hr>" onward is trailing page content and is cut off here.
                    f = f.Substring(0, f.IndexOf("<hr>")).Replace("<br>","\r\n");    //remove the tail we just don't want (VoR&A info)
                }
                catch
                {
                    //page layout not as expected
                    u = "";
                    f = "";
                }
            }
            
            if (options.debug) Logging.logIt(DateTime.Now.ToString()+" SI48 FORECAST "+lat.ToString()+" "+lon.ToString());
            // If the download failed, both parts are empty and only the label line is returned.
            return "Last forecast update: " + u + "\r\n\r\n" + f;
        }
        /// <summary>
        /// Upper and lower case letters map to the same zone; any letter not listed, even an empty
        /// one, falls through to "Samoa".
        /// </summary>
        public static string TZName(string tz)
        {
            if (tz == "V") return "Atlantic";
            if (tz == "E") return "Eastern";
            if (tz == "e") return "Eastern";
            if (tz == "C") return "Central";
            if (tz == "M") return "Mountain";
            if (tz == "m") return "Mountain";
            if (tz == "P") return "Pacific";
            if (tz == "A") return "Alaska";
            if (tz == "H") return "Hawaii-Aleutian";
            if (tz == "G") return "Guam and Marianas";
            return "Samoa";
        }
        /// <summary>
        /// Two-letter area codes from the zone file; any code not listed, including blank, returns
        /// "Upstate".
        /// </summary>
        public static string FEarea(string a)
        {
            if (a == "nn") return "Northern";
            if (a == "ss") return "Southern"; 
            if (a == "ee") return "Eastern";
            if (a == "ww") return "Western";
            if (a == "ea") return "East";
            if (a == "er") return "East Central Upper"; 
            if (a == "cc") return "Central"; 
            if (a == "pa") return "Panhandle"; 
            if (a == "eu") return "Eastern Upper"; 
            if (a == "ne") return "North Eastern"; 
            if (a == "se") return "South Eastern"; 
            if (a == "nr") return "North Central Upper"; 
            if (a == "nw") return "North Western"; 
            if (a == "sw") return "South Western"; 
            if (a == "sr") return "South Central Upper"; 
            if (a == "nc") return "North Central"; 
            if (a == "sc") return "South Central"; 
            if (a == "wu") return "Western Upper"; 
            if (a == "ec") return "East Central"; 
            if (a == "wc") return "West Central"; 
            if (a == "so") return "South"; 
            if (a == "mi") return "Middle"; 
            if (a == "pd") return "Piedmont"; 
            if (a == "bb") return "Big Bend"; 
            return "Upstate"; 
        }
    }
}
