/*
 * Builds HTML fragments for a dual temperature/humidity gauge and a ticking analog clock, each a
 * canvas element followed by inline JavaScript. Both methods take their arguments as strings and
 * validate them. When one fails, they return a short uppercase error message instead of markup.
 * The gauge reads the shared static curobs observation and the options.unitsImperial flag at call
 * time, so its needle positions are fixed in the generated script. The clock script reads the
 * browser's clock and redraws itself every second. Both draw in a 440-by-440 coordinate space
 * centred at (220,219), which a canvas scale built from the scale factor shrinks or grows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Web;
using System.Data.Linq;
using System.Globalization;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.DataVisualization;


namespace GenericHid
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Shared observation that DualMeter reads for InTemp, Temp, Apparent, InHum and Hum. Being
        /// static, it is the same object for every FrmMain instance, and a gauge shows whatever it
        /// holds when the markup is generated.
        /// </summary>
        public static Obs curobs = new Obs();

        /// <summary>
        /// Returns a canvas plus script for one gauge, with a temperature needle on the upper arc
        /// and a humidity needle on the lower arc. "IN" selects inside temperature and humidity;
        /// "APPARENT" or "OUT" select outside apparent or air temperature with outside humidity.
        /// The canvas id and context variable carry which as a suffix, so gauges for different
        /// selections get distinct names on a page.
        /// </summary>
        private string DualMeter(string scaleFactor, string which)
        {
            float sf = 0;
            string meter = "";
            // A scale factor that does not parse as a float yields the error text in place of
            // markup.
            if (!float.TryParse(scaleFactor, out sf))
            {
                return "INVALID SCALE FACTOR";
            }
            // This is a substring test against the joined word, so "IN", "OUT" and "APPARENT" all
            // pass; other pieces of that word also pass and reach the outside-air branches below.
            if (!"INOUTAPPARENT".Contains(which))
            {
                return "INVALID METER SELECT";
            }
            // The canvas is sized in pixels by the factor and the script scales its context by the
            // same factor, so all drawing below can use fixed 440-unit coordinates; for example sf
            // 0.5 gives a 220x220 canvas drawn at half size.
            int x = (int)(440 * sf);
            int y = (int)(440 * sf);

            meter += "<canvas id='dmt" + which + "' width='" + x.ToString() + "' height='" + y.ToString() + "'></canvas><script type='text/javascript'>";
            meter += "var canvas=document.getElementById('dmt" + which + "');var ctxdmt" + which + "=canvas.getContext('2d');";
            // InvariantCulture keeps a dot as the decimal separator, so a comma-decimal culture
            // cannot split the scale value into extra JavaScript arguments.
            meter += "ctxdmt" + which + ".scale(" + sf.ToString(CultureInfo.InvariantCulture) + "," + sf.ToString(CultureInfo.InvariantCulture) + ");ctxdmt" + which + ".save();";
            meter += "ctxdmt" + which + ".beginPath();ctxdmt" + which + ".fillStyle = '#7f7f7f';";
            // Outer grey disc of radius 200 around (220,219); the black face drawn at radius 185
            // leaves a 15-unit grey rim.
            meter += "ctxdmt" + which + ".arc(220,219,200,0,2*Math.PI);ctxdmt" + which + ".fill();";
            meter += "ctxdmt" + which + ".beginPath();ctxdmt" + which + ".fillStyle = '#cfcfcf';";
            meter += "ctxdmt" + which + ".arc(220,219,180,0,2*Math.PI);ctxdmt" + which + ".fill();";

            meter += "ctxdmt" + which + ".fillStyle='#000000';";
            meter += "ctxdmt" + which + ".beginPath();ctxdmt" + which + ".arc(220,219,185,0,2*Math.PI);ctxdmt" + which + ".fill();";
            meter += "ctxdmt" + which + ".restore();";
            meter += "ctxdmt" + which + ".save();";
            meter += "ctxdmt" + which + ".strokeStyle='#ffffff';";
            meter += "ctxdmt" + which + ".translate(220,219);ctxdmt" + which + ".lineWidth='3';";
            // Upper scale: rotation 0 points straight up, so 280 to 440 degrees sweeps from 80
            // degrees left of top to 80 degrees right, with 21 minor ticks every 8 degrees between
            // radius 150 and 160.
            meter += "for(var a=0;a<=20;a++){ctxdmt" + which + ".save();ctxdmt" + which + ".rotate((280+(a*8))*Math.PI/180);";
            meter += "ctxdmt" + which + ".moveTo(0,-160);ctxdmt" + which + ".lineTo(0,-150);ctxdmt" + which + ".stroke();ctxdmt" + which + ".restore();}";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".strokeStyle='#ffffff';";
            meter += "ctxdmt" + which + ".translate(220,219);ctxdmt" + which + ".lineWidth='3';";
            // Eleven major ticks every 16 degrees, one per tenth of the span, drawn inward between
            // radius 140 and 150.
            meter += "for(var a1=0;a1<=10;a1++){ctxdmt" + which + ".save();ctxdmt" + which + ".rotate((280+(a1*16))*Math.PI/180);";
            meter += "ctxdmt" + which + ".moveTo(0,-150);ctxdmt" + which + ".lineTo(0,-140);ctxdmt" + which + ".stroke();ctxdmt" + which + ".restore();}";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".strokeStyle='#ffffff';";
            meter += "ctxdmt" + which + ".translate(220,219);ctxdmt" + which + ".lineWidth='3';";
            // Lower scale mirrors the upper one from 100 to 260 degrees, the 160-degree arc
            // centred on straight down that the humidity needle uses.
            meter += "for(var a=0;a<=20;a++){ctxdmt" + which + ".save();ctxdmt" + which + ".rotate((100+(a*8))*Math.PI/180);";
            meter += "ctxdmt" + which + ".moveTo(0,-160);ctxdmt" + which + ".lineTo(0,-150);ctxdmt" + which + ".stroke();ctxdmt" + which + ".restore();}";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".strokeStyle='#ffffff';";
            meter += "ctxdmt" + which + ".translate(220,219);ctxdmt" + which + ".lineWidth='3';";
            meter += "for(var a1=0;a1<=10;a1++){ctxdmt" + which + ".save();ctxdmt" + which + ".rotate((100+(a1*16))*Math.PI/180);";
            meter += "ctxdmt" + which + ".moveTo(0,-150);ctxdmt" + which + ".lineTo(0,-140);ctxdmt" + which + ".stroke();ctxdmt" + which + ".restore();}";

            // min and max become the temperature labels at the ends of the upper arc; every branch
            // below keeps max minus min at 100 for imperial and 50 for metric, which the needle
            // formula divides by.
            int min = 0;
            int max = 100;
            float val = 0;
            // Contains("IN") is true for the "IN" selection but not for "OUT" or "APPARENT",
            // neither of which contains that pair of letters.
            if (which.Contains("IN"))
            {
                val = curobs.InTemp;
                if (options.unitsImperial)
                {
                    min = 20;
                    max = 120;
                }
                else
                {
                    min = -10;
                    max = 40;
                }

            }
            else
            {
                if (which.Contains("APPARENT"))
                {
                    val = curobs.Apparent;
                }
                else
                {
                    val = curobs.Temp;
                }

                // Outdoor imperial range defaults to 0..100, moves to -40..60 below 30 and to
                // 40..140 above 90; e.g. 95 gives 40..140, putting the needle at 55 percent of the
                // arc.
                if (options.unitsImperial)
                {
                    max = 100;
                    min = 0;
                    if (val < 30)
                    {
                        min = -40;
                        max = 60;
                    }
                    if (val > 90)
                    {
                        min = 40;
                        max = 140;
                    }

                }
                else
                {
                    // Metric outdoor range defaults to -10..40, moving to -40..10 below -5 and to
                    // 0..50 above 35; the later test above 48 overrides that, so 50 gives 10..60.
                    max = 40;
                    min = -10;
                    if (val < -5)
                    {
                        min = -40;
                        max = 10;
                    }
                    if (val > 35)
                    {
                        min = 0;
                        max = 50;
                    }

                    if (val > 48)
                    {
                        min = 10;
                        max = 60;

                    }
                }
            }

            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".textAlign='center';";
            meter += "ctxdmt" + which + ".fillStyle='#ffffff';ctxdmt" + which + ".font='25px Arial';";
            // Temperature end labels sit left and right at y 210, with humidity ends fixed at 0
            // and 100 at y 250; the unit letter goes just right of the minimum label.
            meter += "ctxdmt" + which + ".fillText('" + min.ToString() + "',110,210);";
            meter += "ctxdmt" + which + ".fillText('" + max.ToString() + "',330,210);";
            meter += "ctxdmt" + which + ".fillText('0',110,250);";
            meter += "ctxdmt" + which + ".fillText('100',330,250);";
            if (which.Contains("IN"))
            {
                meter += "ctxdmt" + which + ".fillText('TEMP',220,130);";
                meter += "ctxdmt" + which + ".fillText('INSIDE',220,160);";
            }
            else
            {
                if (which.Contains("APPARENT"))
                {
                    meter += "ctxdmt" + which + ".fillText('APPARENT',220,130);";
                }
                else
                {
                    meter += "ctxdmt" + which + ".fillText('TEMP',220,130);";
                }
                meter += "ctxdmt" + which + ".fillText('OUTSIDE',220,160);";
            }
            if (options.unitsImperial)
            {
                meter += "ctxdmt" + which + ".fillText('F',150,210);";
            }
            else
            {
                meter += "ctxdmt" + which + ".fillText('C',150,210);";
            }
            // An exact comparison here, unlike the Contains tests above, so only "IN" labels the
            // humidity as inside.
            if (which == "IN")
            {
                meter += "ctxdmt" + which + ".fillText('HUMIDITY',220,300);";
                meter += "ctxdmt" + which + ".fillText('INSIDE',220,330);";
            }
            else
            {
                meter += "ctxdmt" + which + ".fillText('HUMIDITY',220,300);";
                meter += "ctxdmt" + which + ".fillText('OUTSIDE',220,330);";
            }
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".moveTo(70,191);ctxdmt" + which + ".lineWidth='4';ctxdmt" + which + ".save();";
            // Canvas arc angles run clockwise from the positive x axis, so 1.05 to 1.95 pi is the
            // upper 162 degrees with 1.5 pi straight up. Six bands go violet, cyan, teal, green,
            // yellow and red from left to right under the temperature ticks.
            meter += "ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='violet';ctxdmt" + which + ".arc(220,219,150,Math.PI*1.05,Math.PI*1.19);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='cyan';ctxdmt" + which + ".arc(220,219,150,Math.PI*1.19,Math.PI*1.32);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='#00c080';ctxdmt" + which + ".arc(220,219,150,Math.PI*1.32,Math.PI*1.5);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='#00ff00';ctxdmt" + which + ".arc(220,219,150,Math.PI*1.5,Math.PI*1.68);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='yellow';ctxdmt" + which + ".arc(220,219,150,Math.PI*1.68,Math.PI*1.81);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='red';ctxdmt" + which + ".arc(220,219,150,Math.PI*1.81,Math.PI*1.95);ctxdmt" + which + ".stroke();";
            // Lower bands span 0.05 to 0.95 pi, the bottom arc: red at both ends, yellow next to
            // them and green across the middle from 0.32 to 0.68 pi, under the humidity ticks.
            meter += "ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='#ff0000';ctxdmt" + which + ".arc(220,219,150,Math.PI*0.81,Math.PI*0.95);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='#ffff00';ctxdmt" + which + ".arc(220,219,150,Math.PI*0.68,Math.PI*0.81);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='#00ff00';ctxdmt" + which + ".arc(220,219,150,Math.PI*0.32,Math.PI*0.68);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='#ffff00';ctxdmt" + which + ".arc(220,219,150,Math.PI*0.19,Math.PI*0.32);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='#ff0000';ctxdmt" + which + ".arc(220,219,150,Math.PI*0.05,Math.PI*0.19);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".lineWidth='2';ctxdmt" + which + ".save();ctxdmt" + which + ".fillStyle='#7f7f7f';";
            // Needle hub: a grey disc filled out to radius 24 with light grey rings every 3 units
            // from radius 2 to 23; the needles start at radius 25, just outside it.
            meter += "for(var i1=1;i1<25;i1++){ctxdmt" + which + ".beginPath();ctxdmt" + which + ".arc(220,219,i1,0,Math.PI*2);ctxdmt" + which + ".fill();}";
            meter += "ctxdmt" + which + ".lineWidth='1';ctxdmt" + which + ".strokeStyle='#cfcfcf';";
            meter += "for(var i2=2;i2<24;i2=i2+3){ctxdmt" + which + ".beginPath();ctxdmt" + which + ".arc(220,219,i2,0,Math.PI*2);ctxdmt" + which + ".stroke();}";
            // The temperature needle is drawn in a saved state translated to the centre; the
            // restore that follows lets the humidity needle start unrotated.
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".save();ctxdmt" + which + ".lineWidth='4';ctxdmt" + which + ".translate(220,219);";
            meter += "ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='#ff0000';";
            if (which.Contains("IN"))
            {
                // Needle angle is 280 degrees plus the reading's fraction of the span times 160.
                // For example, imperial 72 with min 0 gives 0.72*160 = 115.2, so 395.2 degrees,
                // about 35 degrees right of top.
                meter += "ctxdmt" + which + ".rotate((280+(" + ((curobs.InTemp - (float)min) / (float)(options.unitsImperial ? 100 : 50)).ToString(CultureInfo.InvariantCulture) + "*160))*Math.PI/180);";
            }
            else
            {
                // Outdoor selections use the val chosen above, air or apparent temperature, in the
                // same formula and range.
                meter += "ctxdmt" + which + ".rotate((280+(" + ((val - (float)min) / (float)(options.unitsImperial ? 100 : 50)).ToString(CultureInfo.InvariantCulture) + "*160))*Math.PI/180);";
            }
            meter += "ctxdmt" + which + ".moveTo(0,-25);ctxdmt" + which + ".lineTo(0,-150);ctxdmt" + which + ".stroke();";
            meter += "ctxdmt" + which + ".restore();ctxdmt" + which + ".lineWidth='4';ctxdmt" + which + ".translate(220,219);ctxdmt" + which + ".beginPath();ctxdmt" + which + ".strokeStyle='#ff0000';";
            // Humidity angle is 260 minus the percentage fraction times 160, so 0 percent points
            // lower left at 260 degrees, 50 percent straight down at 180 and 100 percent lower
            // right at 100, matching the 0 and 100 labels.
            if (which == "IN")
            {
                meter += "ctxdmt" + which + ".rotate((260-(" + ((float)curobs.InHum / 100).ToString(CultureInfo.InvariantCulture) + "*160))*Math.PI/180);";
            }
            else
            {
                meter += "ctxdmt" + which + ".rotate((260-(" + ((float)curobs.Hum / 100).ToString(CultureInfo.InvariantCulture) + "*160))*Math.PI/180);";
            }
            meter += "ctxdmt" + which + ".moveTo(0,-25);ctxdmt" + which + ".lineTo(0,-150);ctxdmt" + which + ".stroke();";
            meter += "</script>";
            return meter;
        }

        /// <summary>
        /// Returns a canvas plus script for a self-updating analog clock. Each colour argument must
        /// pass checkColor and is then inserted as given inside single-quoted JavaScript strings;
        /// showDate chooses whether weekday, day, month and year are printed on the face.
        /// </summary>
        private string AnalogClock(string scaleFactor, string tickColor, string bgColor, string hColor, string mColor, string sColor, string showDate, string tColor)
        {
            float sf = 0;
            string meter = "";
            if (!float.TryParse(scaleFactor, out sf))
            {
                return "INVALID SCALE FACTOR";
            }
            if (!checkColor(tickColor))
            {
                return "INVALID TICK COLOR";
            }
            if (!checkColor(bgColor))
            {
                return "INVALID BACKGROUND COLOR";
            }
            if (!checkColor(hColor))
            {
                return "INVALID HOUR COLOR";
            }
            if (!checkColor(mColor))
            {
                return "INVALID MINUTE COLOR";
            }
            if (!checkColor(sColor))
            {
                return "INVALID SECOND COLOR";
            }
            // Substring test, so "TRUE" and "FALSE" both pass; only the exact "TRUE" prints the
            // date below.
            if (!"TRUEFALSE".Contains(showDate))
            {
                return "INVALID DATE SELECTION";
            }
            if (!checkColor(tColor))
            {
                return "INVALID DATE COLOR";
            }
            int x = (int)(440 * sf);
            int y = (int)(440 * sf);
            // The clock uses the fixed id 'aclk' and context ctxaclk, not names built from the
            // arguments.
            meter += "<canvas id='aclk' width='" + x.ToString() + "' height='" + y.ToString() + "'></canvas><script type='text/javascript'>";
            meter += "var canvas=document.getElementById('aclk');var ctxaclk=canvas.getContext('2d');ctxaclk.scale(" + sf.ToString(CultureInfo.InvariantCulture) + "," + sf.ToString(CultureInfo.InvariantCulture) + ");";
            // One save stores the scaled base state, then the face is drawn at once and again
            // every 1000 ms; aclktick can be called before its declaration because JavaScript
            // hoists function declarations.
            meter += "ctxaclk.save();aclktick();setInterval(aclktick,1000);";
            meter += "function aclktick(){";
            // Each section begins with restore then save, returning to the scaled, untranslated
            // state so translations and rotations from earlier sections or ticks do not pile up.
            meter += "ctxaclk.restore();ctxaclk.save();";
            // The whole face is repainted each tick, covering the previous hands: grey disc at
            // radius 200, light grey ring to 185, then the face in bgColor at radius 180.
            meter += "ctxaclk.beginPath();ctxaclk.fillStyle = '#7f7f7f';";
            meter += "ctxaclk.arc(220,219,200,0,2*Math.PI);ctxaclk.fill();";
            meter += "ctxaclk.beginPath();ctxaclk.fillStyle = '#cfcfcf';";
            meter += "ctxaclk.arc(220,219,185,0,2*Math.PI);ctxaclk.fill();";
            meter += "ctxaclk.fillStyle='" + bgColor + "';";
            meter += "ctxaclk.beginPath();ctxaclk.arc(220,219,180,0,2*Math.PI);ctxaclk.fill();";
            // Minute ticks every 6 degrees are drawn only when the factor exceeds 0.7; the thicker
            // hour ticks every 30 degrees are always drawn.
            if (sf > 0.7)
            {
                meter += "ctxaclk.restore();ctxaclk.save();ctxaclk.strokeStyle='" + tickColor + "';ctxaclk.lineWidth='1';ctxaclk.translate(220,219);ctxaclk.beginPath();";
                meter += "for(var ai=0;ai<360;ai=ai+6){ctxaclk.save();ctxaclk.rotate(ai*Math.PI/180);ctxaclk.moveTo(0,-160);ctxaclk.lineTo(0,-177);ctxaclk.stroke();ctxaclk.restore();}";
            }
            meter += "ctxaclk.restore();ctxaclk.save();ctxaclk.strokeStyle='" + tickColor + "';ctxaclk.lineWidth='5';ctxaclk.translate(220,219);ctxaclk.beginPath();";
            meter += "for(var ai1=0;ai1<360;ai1=ai1+30){ctxaclk.save();ctxaclk.rotate(ai1*Math.PI/180);ctxaclk.moveTo(0,-160);ctxaclk.lineTo(0,-177);ctxaclk.stroke();ctxaclk.restore();}";
            // The date text is formatted on the host with DateTime.Now and the current culture
            // when the markup is built, so it stays fixed in the script while the hands follow the
            // browser's clock.
            if (showDate == "TRUE")
            {
                meter += "ctxaclk.restore();ctxaclk.save();ctxaclk.fillStyle='" + tColor + "';ctxaclk.font='Bold 40px Arial';ctxaclk.textAlign='center';";
                meter += "ctxaclk.fillText('" + DateTime.Now.ToString("dddd") + "',220,140);";
                meter += "ctxaclk.fillText('" + DateTime.Now.ToString("dd") + "',220,190);";
                meter += "ctxaclk.fillText('" + DateTime.Now.ToString("MMMM") + "',220,290);";
                meter += "ctxaclk.fillText('" + DateTime.Now.ToString("yyyy") + "',220,340);";
            }
            // Browser hours are folded to 1..12, e.g. 15 becomes 3 and 0 becomes 12, which rotates
            // a full 360 degrees to straight up.
            meter += "var now=new Date();var ah=now.getHours();var am=now.getMinutes();var as=now.getSeconds();";
            meter += "if(ah>12){ah=ah-12;}if(ah==0){ah=12;}";
            meter += "ctxaclk.restore();ctxaclk.save();ctxaclk.lineWidth='9';ctxaclk.strokeStyle='" + hColor + "';ctxaclk.translate(220,219);ctxaclk.beginPath();";
            // Hour hand turns 30 degrees per hour plus half a degree per minute, e.g. 3:30 gives
            // 90 + 15 = 105 degrees from top.
            meter += "ctxaclk.rotate((ah*30+am*0.5)*Math.PI/180);ctxaclk.moveTo(0,-5);ctxaclk.lineTo(0,-110);ctxaclk.stroke();";
            meter += "ctxaclk.restore();ctxaclk.save();ctxaclk.lineWidth='6';ctxaclk.strokeStyle='" + mColor + "';ctxaclk.translate(220,219);ctxaclk.beginPath();";
            // Minute hand turns 6 degrees per minute plus 0.1 per second, e.g. 30 min 20 s gives
            // 182 degrees; the second hand below steps 6 degrees per second.
            meter += "ctxaclk.rotate((am*6+as*0.1)*Math.PI/180);ctxaclk.moveTo(0,-5);ctxaclk.lineTo(0,-170);ctxaclk.stroke();";
            meter += "ctxaclk.restore();ctxaclk.save();ctxaclk.lineWidth='3';ctxaclk.strokeStyle='" + sColor + "';ctxaclk.translate(220,219);ctxaclk.beginPath();";
            meter += "ctxaclk.rotate((as*6)*Math.PI/180);ctxaclk.moveTo(0,-5);ctxaclk.lineTo(0,-177);ctxaclk.stroke();";
            // A centre cap of radius 8 in the second-hand colour covers the hand roots at radius
            // 5, and the final restore leaves the base state for the next tick.
            meter += "ctxaclk.restore();ctxaclk.save();ctxaclk.fillStyle='" + sColor + "';ctxaclk.beginPath();";
            meter += "ctxaclk.arc(220,219,8,0,2*Math.PI);ctxaclk.fill();ctxaclk.restore();";

            meter += "}";
            meter += "</script>";
            return meter;
        }

    }
}
