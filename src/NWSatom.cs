using System;
using System.ServiceModel.Syndication;
using System.Xml;
using System.Linq;
using System.IO;

namespace GenericHid
{
    static class NWSatom
    {
        /// <summary>
        /// Public method to call GetAtom for warnings provided by NWS in the US, and Environment Canada in Canada.
        /// </summary>
        /// <param name="ctycode">NWS county code or EC lat/long/region code, provided in Weather Cloud URL (US) or stored in SQL database and internal memory (CA)</param>
        /// <returns></returns>
        public static string GetWarnings(string ctycode)
        {
            // Codes beginning with "!" select Environment Canada; the prefix is removed before the
            // call.
            if (options.debug) Logging.logIt(DateTime.Now.ToString()+" SI46 " + (ctycode.Substring(0, 1) == "!" ? "EC" : "NWS"));
            // An empty code throws here because Substring(0, 1) needs at least one character.
            if (ctycode.Substring(0, 1) != "!")
                return GetAtom(ctycode);
            else
                return GetECAtom(ctycode.Substring(1));
            
        }
        /// <summary>
        /// Returns alerts from the National Weather Service in RSS (atom) format.
        /// </summary>
        /// <param name="ctycode">County FIPS code</param>
        /// <returns></returns>
        public static string GetAtom(string ctycode)
        {
            string an = "";

            try {
                string address = "http://alerts.weather.gov/cap/wwaatmget.php?x=" + ctycode;

                // Any network or parse failure is swallowed and an empty string is returned, so
                // callers cannot tell "no alerts" from "no connection".
                using (XmlReader reader = XmlReader.Create(address))
                {
                    SyndicationFeed sf = SyndicationFeed.Load(reader);
                    
                    foreach (SyndicationItem si in sf.Items)
                    {
                        // Each alert becomes "id|title|link$"; callers split on "$" and then on
                        // "|", so a title containing either character breaks the split.
                        an = an + si.Id + "|";
                        an = an + si.Title.Text + "|";
                        // Links[0] assumes every item has a link; an item without one throws and
                        // discards every alert built so far.
                        an = an + si.Links[0].Uri.ToString() + "$";
                    }
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI47 "+ sf.Items.Count());
                }
            }
            catch
            {
                //error if our Internet connection is down
            }
           
            return an;
        }
        /// <summary>
        /// Retrieves alerts from Environment Canada in RSS (atom) format.
        /// Canadian information is for "hazards" not "warnings", but has a similar data structure to NWS alerts.
        /// Section of the country is specified by region code that is part of the OnClick JavaScript statement on Battleboard,
        /// and the latitude and longitude in that statement is used to check individual sensors against the area polygon for alerts.
        /// </summary>
        /// <param name="ctycode">Environment Canada region code like W1, with the lat/long coordinates pulled from the database upon startup</param>
        /// <returns></returns>
        public static string GetECAtom(string ctycode)
        {
            string an = "";

            try
            {
                // The region code is placed straight into the feed file name, for example W1 gives
                // W1_e.xml.
                string address = "http://weather.gc.ca/rss/battleboard/" + ctycode + "_e.xml";

                using (XmlReader reader = XmlReader.Create(address))
                {
                    SyndicationFeed sf = SyndicationFeed.Load(reader);

                    foreach (SyndicationItem si in sf.Items)
                    {
                        an = an + si.Id + "|";
                        // The added suffix marks Canadian items in the same "id|title|link$"
                        // layout as NWS alerts.
                        an = an + si.Title.Text + " (provided by Environment Canada)|";
                        an = an + si.Links[0].Uri.ToString() + "$";
                    }
                    if (options.debug) Logging.logIt(DateTime.Now.ToString() + " SI48 " + sf.Items.Count());
                }
            }
            catch
            {
                //error if our Internet connection is down
            }

            return an;
        }
    }
}
