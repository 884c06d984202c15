/*
 * Builds HTML fragments for three gauges: a wind rose, a barometer column and a rain-total column.
 * Each fragment is a canvas element followed by an inline script that draws with the 2D canvas
 * API. Each method first checks its scale factor and every color through checkColor, and returns a
 * short error text instead of markup at the first failure. It then reads current values from
 * intdata, form labels, Obsdata or the registry, and maps them into a fixed design-size coordinate
 * space that ctx.scale stretches by the factor. WindRose also fills the shared wavg array and then
 * averages it.
 */
using Microsoft.Win32;
using System;
using System.Net.NetworkInformation;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO.Ports;
using System.Web;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Management;
using System.Runtime.Serialization.Json;
using Microsoft.VisualBasic.FileIO;

namespace GenericHid
{
    public partial class FrmMain : Form
    {
        // =============================================================
        private string WindRose(string scaleFactor, string tickColor, string grdOuter, string grdMid, string grdInner, string scaleColor, string wsdColor, string wpColor, string wddColor, string wadsColor, string wadfColor, string wadtColor, string wgsColor, string wgfColor, string w5maColor, string wpgColor, string wgaColor)
        {
            // The factor is parsed with the current culture, but it is written into the script
            // with InvariantCulture so the JavaScript always gets a dot as the decimal separator.
            float k;
            if(!float.TryParse(scaleFactor, out k)) return "INVALID SCALE FACTOR";
            // Colors are checked in a fixed order, and the first failure returns its message in
            // place of markup, so no partial canvas is ever emitted.
            if (!checkColor(tickColor)) return "INVALID TICK COLOR";
            if (!checkColor(grdOuter)) return "INVALID GRADIENT OUTER COLOR";
            if (!checkColor(grdMid)) return "INVALID GRADIENT MIDDLE COLOR";
            if (!checkColor(grdInner)) return "INVALID GRADIENT INNER COLOR";
            if (!checkColor(scaleColor)) return "INVALID SCALE FONT COLOR";
            if (!checkColor(wsdColor)) return "INVALID WIND SPEED AND DIRECTION COLOR";
            if (!checkColor(wpColor)) return "INVALID WIND PEAK COLOR";
            if (!checkColor(wddColor)) return "INVALID WIND DIRECTION DEGREES COLOR";
            if (!checkColor(wadsColor)) return "INVALID WIND AVERAGE OUTER COLOR";
            if (!checkColor(wadfColor)) return "INVALID WIND AVERAGE INNER COLOR";
            if (!checkColor(wadtColor)) return "INVALID WIND AVERAGE TEXT COLOR";
            if (!checkColor(wgsColor)) return "INVALID WIND GUST OUTER COLOR";
            if (!checkColor(wgfColor)) return "INVALID WIND GUST INNER COLOR";
            if (!checkColor(w5maColor)) return "INVALID 5 MINUTE AVERAGE COLOR";
            if (!checkColor(wpgColor)) return "INVALID PEAK GUST COLOR";
            if (!checkColor(wgaColor)) return "INVALID WIND SPEED POINTER COLOR";
            // Maps the intdata.winddir index to compass degrees. The table is not in compass
            // order, so winddir is a sensor code, not a sector count, and it must lie in 0 to 15.
            double[] dirList={315,247.5,292.5,270,337.5,225,360,202.5,67.5,135,90,112.5,45,157.5,22.5,180};
            string ret = "";
            // The rose is laid out on a 540 by 540 grid and scaled afterwards; for example, k =
            // 0.5 gives a 270 by 270 canvas with the same drawing.
            int width = (int)(540 * k);
            int height = (int)(540 * k);
            ret += "<canvas id='windrose' width='" + width + "' height='" + height + "'></canvas><script type='text/javascript'>";
            ret += "var canvas=document.getElementById('windrose');var ctx=canvas.getContext('2d');";
            ret += "ctx.scale(" + k.ToString(CultureInfo.InvariantCulture) + "," + k.ToString(CultureInfo.InvariantCulture) + ");ctx.strokeStyle='" + tickColor + "';ctx.save();";
            // The gradient runs from the rim (radius 240, stop 0) inward to radius 1, so grdOuter
            // lies at the edge and grdInner at the centre.
            ret += "var grd=ctx.createRadialGradient(270,270,240,270,270,1);";
            ret += "grd.addColorStop(0,'" + grdOuter + "');grd.addColorStop(.6,'" + grdMid + "');grd.addColorStop(1,'" + grdInner + "');";
            ret += "ctx.beginPath();ctx.arc(270,270,240,0,2*Math.PI);ctx.fillStyle=grd;ctx.fill();";
            // max is the full-scale speed and mult is the tick spacing. wpeak is in kph and is
            // multiplied by 0.6213712 for mph. The tests are not else-if, so the last true one
            // wins: a metric peak of 30 gives max 50 and mult 2. The imperial branch has no 160
            // step, so it stays at 100.
            double max = 10;
            double mult = 1;
            if (options.unitsImperial)
            {
                if (intdata.wpeak * 0.6213712 > 10) { max = 25; mult = 1; }
                if (intdata.wpeak * 0.6213712 > 25) { max = 50; mult = 2; }
                if (intdata.wpeak * 0.6213712 > 50) { max = 100; mult = 5; }
            }
            else
            {
                if (intdata.wpeak > 10) { max = 25; mult = 1; }
                if (intdata.wpeak > 25) { max = 50; mult = 2; }
                if (intdata.wpeak > 50) { max = 100; mult = 5; }
                if (intdata.wpeak > 100) { max = 160; mult = 10; }
            }
            // The dial sweeps 270 degrees. For max 50 and mult 2, num is 25 and vall is 10.8
            // degrees, so the loop draws 26 ticks from 225 degrees (lower left) clockwise to 495,
            // which is the lower right. Every max/mult pair here is a whole number, so num prints
            // without a decimal separator.
            double num = (max / mult);
            double vall = 270 /(max / mult);
            ret += "ctx.restore();ctx.save();ctx.translate(270,270);ctx.lineWidth='3';ctx.globalCompositeOperation='source-over';";
            ret += "for(var a=0;a<=" + num + ";a=a+1){ctx.save();ctx.rotate((225+(a*" + vall.ToString(CultureInfo.InvariantCulture);
            ret += "))*Math.PI/180);ctx.moveTo(0,-260);ctx.lineTo(0,-250);ctx.stroke();ctx.restore();}";
            ret += "ctx.restore();ctx.save();ctx.font='40px Arial';";
            // The 0 and max labels sit below the two ends of the 270-degree scale.
            ret += "ctx.fillStyle='" + scaleColor + "';ctx.fillText('0',60,475);ctx.fillText('" + max + "',460,475);";
            ret += "ctx.restore();ctx.save();ctx.font='bold 105px Arial';ctx.fillStyle='" + wsdColor + "';ctx.textAlign='center';ctx.textBaseline='middle';";
            // A zero speed shows "Calm" and a blank speed line. Otherwise the speed is cut from
            // the WindSpeedMPH label up to one character before the first "p", so "12.3 mph" gives
            // "12.3".
            ret += "ctx.fillText('" + (intdata.wspeed == 0 ? "Calm" : WindDir.Text.Trim()) + "',270,210);";
            ret += "ctx.fillText('" + (intdata.wspeed == 0 ? " " : WindSpeedMPH.Text.Substring(0, WindSpeedMPH.Text.IndexOf("p") - 1)) + "',270,335);";
            ret += "ctx.font='bold 40px Arial';ctx.fillStyle='" + wpColor + "';ctx.fillText('Peak ";
            if (options.unitsImperial)
                ret += (intdata.wpeak * 0.6213712).ToString("F2") + " mph";
            else
                ret += intdata.wpeak.ToString("F2") + " kph";
            // The numeric bearing of the current direction goes above the centre text.
            ret += "',270,395);ctx.fillStyle='" + wddColor + "';ctx.fillText('" + dirList[intdata.winddir].ToString("F1") + "',270,140);";
            double gustdir = 0;
            // "---" in the direction label means no direction, and then neither the
            // average-direction arrow nor the current-direction pointer is drawn.
            if (WindDir.Text != "---")
            {
                float xval = 0;
                float yval = 0;
                int count = 0;
                float xyval = 0;
                if (Obsdata.observations.Count > 0)
                {
                    // Walks the observations newest first and visits at most 34 of them. Calm
                    // samples are skipped in the vector sums, so the result is a speed-weighted
                    // mean direction. The newest 16 speeds, zeros included, are copied into wavg
                    // for the average below. With fewer than 16 observations, the remaining wavg
                    // slots keep earlier values.
                    for (int a = Obsdata.observations.Count; a > 0 && count < 34; count++)
                    {
                        a--;
                        if (Obsdata.observations[a].WindSpeed > 0)
                        {
                            xyval += Obsdata.observations[a].WindSpeed;
                            xval += (float)(Obsdata.observations[a].WindSpeed * Math.Cos(Obsdata.observations[a].WindDirDeg * Math.PI / 180));
                            yval += (float)(Obsdata.observations[a].WindSpeed * Math.Sin(Obsdata.observations[a].WindDirDeg * Math.PI / 180));
                        }
                        if (count < 16) wavg[count] = Obsdata.observations[a].WindSpeed;
                    }

                    // x uses cos and y uses sin of the compass bearing, so Atan2(y, x) returns a
                    // compass angle in radians. For example, speed 10 at 350 and at 10 degrees
                    // gives y = 0 and theta = 0, which is north. If every sample was calm, the
                    // current direction is used instead.
                    double theta = ((xyval == 0) ? ((dirList[intdata.winddir] * Math.PI) / 180) : Math.Atan2(yval, xval));

                    // source-atop paints only where pixels already exist, which clips the triangle
                    // to the gradient disc. Rotating by theta about the centre turns a marker
                    // drawn at negative y toward that bearing.
                    ret += "ctx.restore();ctx.save();ctx.globalCompositeOperation='source-atop';ctx.lineWidth='2';ctx.lineJoin='miter';";
                    ret += "ctx.miterLimit=10;ctx.translate(270,270);ctx.rotate(" + theta.ToString(CultureInfo.InvariantCulture) + ");";
                    ret += "ctx.beginPath();ctx.moveTo(-30,-243);ctx.lineTo(0,-200);ctx.lineTo(30,-243);ctx.lineTo(-30,-243);";
                    ret += "ctx.strokeStyle='" + wadsColor + "';ctx.fillStyle='" + wadfColor + "';ctx.stroke();";
                    // The outline is always drawn, but it is filled only when at least one sample
                    // had wind.
                    if (xyval > 0) ret += "ctx.fill();";
                    ret += "ctx.restore();ctx.save();ctx.globalCompositeOperation='source-over';ctx.font='bold 30px Arial';ctx.textAlign='center';";
                    // Converts radians to degrees and wraps negatives into 0 to 360; for example,
                    // -0.5 rad gives 360 - 28.6 = 331.4.
                    theta = (theta < 0) ? (360 + (theta * 57.2957795)) : (theta * 57.2957795);
                    ret += "ctx.fillStyle='" + wadtColor + "';ctx.fillText('10M average dir " + theta.ToString("F1") + "',270,532);";
                }
                gustdir = 0;
                // The narrower, longer triangle marks the current direction, and it is filled only
                // while wspeed is above zero.
                gustdir = ((dirList[intdata.winddir] * Math.PI) / 180);
                ret += "ctx.restore();ctx.save();ctx.globalCompositeOperation='source-atop';ctx.lineWidth='2';ctx.lineJoin='miter';";
                ret += "ctx.miterLimit=10;ctx.translate(270,270);ctx.rotate(" + gustdir.ToString(CultureInfo.InvariantCulture) + ");";
                ret += "ctx.beginPath();ctx.moveTo(-15,-243);ctx.lineTo(0,-162);ctx.lineTo(15,-243);ctx.lineTo(-15,-243);";
                ret += "ctx.strokeStyle='" + wgsColor + "';ctx.fillStyle='" + wgfColor + "';ctx.stroke();";
                if (intdata.wspeed > 0) ret += "ctx.fill();";
            }
            // A plain mean of all 16 wavg entries, zeros included, in kph. It is converted to mph
            // only for the needle angle and the text.
            double sum = 0;
            for (int a = 0; a < 16; a++) sum += wavg[a];
            sum = sum / 16;
            // Speed maps to an angle of speed * 270 / max + 225 degrees, then to radians. For
            // example, max 25 and a 10 kph average give 10 * 10.8 + 225 = 333 degrees.
            double gaugeGust;
            if (options.unitsImperial)
                gaugeGust = ((sum * 0.6213712 * (270 / max)) + 225) * Math.PI / 180;
            else
                gaugeGust = ((sum * (270 / max)) + 225) * Math.PI / 180;

            ret += "ctx.restore();ctx.save();ctx.translate(270,270);ctx.globalCompositeOperation='source-atop';ctx.rotate(" + gaugeGust.ToString(CultureInfo.InvariantCulture) + ");";
            ret += "ctx.lineWidth='14';ctx.lineCap='round';";
            ret += "ctx.beginPath();ctx.moveTo(0,0);ctx.lineTo(0,-160);ctx.strokeStyle='" + w5maColor + "';ctx.stroke();ctx.restore();ctx.save();";
            ret += "ctx.font='bold 40px Arial';ctx.fillStyle='" + w5maColor + "';ctx.textAlign='center';ctx.textBaseline='middle';ctx.fillText('5M Avg ";
            if (options.unitsImperial) ret += (sum * 0.6213712).ToString("F2"); else ret += sum.ToString("F2");
            ret += "',270,435);";

            // The peak marker is a triangle on the outer ring at wpeak. It is drawn with
            // source-over, so it stays visible even off the disc.
            if (options.unitsImperial)
                gustdir = ((intdata.wpeak * 0.6213712 * (270 / max)) + 225) * Math.PI / 180;
            else
                gustdir = ((intdata.wpeak * (270 / max)) + 225) * Math.PI / 180;

            ret += "ctx.restore();ctx.save();ctx.globalCompositeOperation='source-over';ctx.lineWidth='2';ctx.lineJoin='miter';";
            ret += "ctx.miterLimit=10;ctx.translate(270,270);ctx.rotate(" + gustdir.ToString(CultureInfo.InvariantCulture) + ");";
            ret += "ctx.beginPath();ctx.moveTo(0,-263);ctx.lineTo(15,-230);ctx.lineTo(-15,-230);ctx.lineTo(0,-263);ctx.strokeStyle='red';";
            ret += "ctx.fillStyle='" + wpgColor + "';ctx.fill();";
            // The current-speed needle uses the same speed-to-angle mapping, with wspeed and a
            // length of 240.
            if (options.unitsImperial)
                gustdir = ((intdata.wspeed * 0.6213712 * (270 / max)) + 225) * Math.PI / 180;
            else
                gustdir = ((intdata.wspeed * (270 / max)) + 225) * Math.PI / 180;
            ret += "ctx.restore();ctx.translate(270,270);ctx.globalCompositeOperation='source-atop';ctx.rotate(" + gustdir.ToString(CultureInfo.InvariantCulture) + ");ctx.lineWidth='8';ctx.lineCap='round';";
            ret += "ctx.beginPath();ctx.moveTo(0,0);ctx.lineTo(0,-240);ctx.strokeStyle='" + wgaColor + "';ctx.stroke();";
            // The hub circle is drawn at 0,0, which is the dial centre because the translate from
            // the needle step is still in effect.
            ret += "ctx.restore();ctx.globalCompositeOperation='source-atop';ctx.lineWidth='8';ctx.beginPath();";
            ret += "ctx.arc(0,0,10,0,2*Math.PI);ctx.strokeStyle='" + wgaColor + "';ctx.fillStyle='#402020';ctx.fill();ctx.stroke();";
            ret += "</script>";
            return ret;
        }
        // =============================================================
        private string Barometer(string scaleFactor, string tickColor, string scaleColor, string emptyColor, string hpColor, string lpColor, string valColor)
        {
            float k;
            if(!float.TryParse(scaleFactor, out k)) return "INVALID SCALE FACTOR";
            if (!checkColor(tickColor)) return "INVALID TICK COLOR";
            if (!checkColor(scaleColor)) return "INVALID SCALE COLOR";
            if (!checkColor(emptyColor)) return "INVALID EMPTY COLOR";
            if (!checkColor(hpColor)) return "INVALID HIGH PRESSURE COLOR";
            if (!checkColor(lpColor)) return "INVALID LOW PRESSURE COLOR";
            if (!checkColor(valColor)) return "INVALID VALUE COLOR";
            string ret = "";
            // Takes the leading number of the BaroinHg label up to the first space. A value above
            // 32 is treated as hPa and converted to inHg by 0.02952999. The column puts 28 inHg at
            // y = 518 at 166.67 px per inHg, so 31 lands at 18. For example, 30.00 gives barb 185,
            // and 1013.25 hPa gives about 29.92 inHg and barb 198.
            float val = float.Parse(BaroinHg.Text.Substring(0, BaroinHg.Text.IndexOf(" ")));
            int barb;
            if (val > 32)
                barb = (int)(518 - (((val * 0.02952999) - 28) * 166.66666));
            else
                barb = (int)(518 - ((val - 28) * 166.66666));
            // barinv is the filled height from barb down to the base at 518. barc is the empty
            // height measured from the tube top at 10, and bard places the value text next to the
            // column top.
            int barinv = 518 - barb;
            int barc = barb-10;
            int bard = barb + 2;


            // The barometer is laid out on a 480 by 540 grid before scaling.
            int width = (int)(480 * k);
            int height = (int)(540 * k);
            ret += "<canvas id='barometer' width='" + width + "' height='" + height + "'></canvas><script type='text/javascript'>";
            ret += "var canvas=document.getElementById('barometer');var ctx3=canvas.getContext('2d');";
            ret += "ctx3.scale(" + k.ToString(CultureInfo.InvariantCulture) + "," + k.ToString(CultureInfo.InvariantCulture) + ");";
            ret += "ctx3.save();";
			// The outer rectangle frames the tube; the interior spans x 106 to 120.
			ret +="ctx3.moveTo(0,0);ctx3.fillStyle='" + tickColor + "';ctx3.fillRect(103,10,20,507);";
            // The horizontal gradient across the 14-px tube width shades the fill like a glass
            // cylinder.
            ret += "var grd3=ctx3.createLinearGradient(106, 0, 120, 0);";
            ret += "grd3.addColorStop(0, '#c0c0c0');";
            ret += "grd3.addColorStop(0.25, '#ffffff');";
            ret += "grd3.addColorStop(0.4, '#c0c0c0');";
            ret += "grd3.addColorStop(1, '#606060');";
            ret += "ctx3.strokeStyle='#a0a0a0';ctx3.fillStyle=grd3;ctx3.fillRect(106," + barb + ",14," + barinv + ");";
            ret += "ctx3.restore();";
            ret += "ctx3.fillStyle='" + emptyColor + "';ctx3.fillRect(106,10,14," + barc + ");ctx3.stroke();";
			// A half circle caps the top of the tube.
			ret +="ctx3.beginPath();ctx3.strokeStyle='" + tickColor + "';ctx3.lineWidth='3';ctx3.arc(113,10,8,Math.PI,2*Math.PI);ctx3.stroke();";

            // A trapezoid under the tube forms its base.
            ret += "ctx3.moveTo(85,518);ctx3.beginPath();";
            ret += "ctx3.lineWidth='2';";
            ret += "ctx3.lineTo(100,538);";
            ret += "ctx3.lineTo(126,538);";
            ret += "ctx3.lineTo(141,518);";
            ret += "ctx3.lineTo(85,518);";
            ret += "ctx3.strokeStyle='" + tickColor + "';ctx3.fillStyle='#a0a0a0';ctx3.fill();";

            // Ticks come every 33.333 px, which is 0.2 inHg, giving 16 of them from 518 up to 18.
            // Each is drawn as three adjacent lines to thicken it.
            ret += "for(var j=518;j>=18;j=j-33.33333){ctx3.moveTo(90,j);ctx3.lineTo(100,j);ctx3.moveTo(90,j-1);ctx3.lineTo(100,j-1);ctx3.moveTo(90,j+1);ctx3.lineTo(100,j+1);}ctx3.stroke();";
            ret += "ctx3.fillStyle='" + valColor + "';ctx3.font='80px Arial';ctx3.textAlign='left';ctx3.textBaseline='middle';";
            ret += "ctx3.fillText('" + BaroinHg.Text.Substring(0, BaroinHg.Text.IndexOf(" ")) + "',150," + bard + ");ctx3.stroke();";


            // CreateSubKey opens the key, or creates it if absent. Today's high and low are read
            // as strings, default to 28 and 32, and are rounded to three decimals. Both are
            // treated as inHg below. The finally block releases the key even when parsing throws.
            RegistryKey limitsKey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\Limits");
            float min;
            try
            {
                val = (float)Math.Round(double.Parse((string)limitsKey.GetValue("barohightoday", "28")) * 1000) / 1000;
                min = (float)Math.Round(float.Parse((string)limitsKey.GetValue("barolowtoday", "32")) * 1000) / 1000;

            }
            finally { if (limitsKey != null) limitsKey.Dispose(); }

            // The high marker is a triangle pointing up from barb to 16 px above it, on the right
            // of the tube.
            barb = 518 - (int)((val - 28) * 166.66666);
            barinv = barb - 16;
            ret += "ctx3.moveTo(125," + barb + ");ctx3.beginPath();";
            ret += "ctx3.lineTo(140," + barb + ");ctx3.lineTo(140," + barinv + ");ctx3.lineTo(125," + barb + ");";
            ret += "ctx3.fillStyle='" + hpColor + "';ctx3.strokeStyle='" + hpColor + "';ctx3.fill();ctx3.stroke();";
            barb = 518 - (int)((min - 28) * 166.66666);
            // When the high and low lie within 0.01 inHg, the low marker moves down 2 px so the
            // two triangles do not overlap.
            if ((val - min) < 0.01) barb += 2;
            // The low marker points down, 16 px below its position.
            barinv = barb + 16;
            ret += "ctx3.moveTo(125," + barb + ");ctx3.beginPath();";
            ret += "ctx3.lineTo(140," + barb + ");ctx3.lineTo(140," + barinv + ");ctx3.lineTo(125," + barb + ");";
            ret += "ctx3.fillStyle='" + lpColor + "';ctx3.strokeStyle='" + lpColor + "';ctx3.fill();ctx3.stroke();";

            // The scale ends are 31 and 28 inHg, or 1050 and 948 hPa, which are the same ends
            // converted. The current value text is the label text in either unit.
            if (options.unitsImperial)
            {
                ret += "ctx3.fillStyle='" + scaleColor + "';ctx3.font='40px Arial';ctx3.fillText('31',40,18);ctx3.fillText('28',40,528);ctx3.stroke();";
                ret += "ctx3.fillStyle='" + hpColor + "';ctx3.fillText('High " + val.ToString("F3") + "',150,18);";
                ret += "ctx3.fillStyle='" + lpColor + "';ctx3.fillText('Low " + min.ToString("F3") + "',155,528);";
            }
            else
            {
                ret += "ctx3.fillStyle='" + scaleColor + "';ctx3.font='40px Arial';ctx3.fillText('1050',0,18);ctx3.fillText('948',20,528);ctx3.stroke();";
                // In metric mode, ItoH converts the stored inHg extremes for display only; the
                // marker positions were already computed in inHg.
                ret += "ctx3.fillStyle='" + hpColor + "';ctx3.fillText('High " + options.Unit.ItoH(val).ToString("F1") + "',150,18);";
                ret += "ctx3.fillStyle='" + lpColor + "';ctx3.fillText('Low " + options.Unit.ItoH(min).ToString("F1") + "',155,528);";

            }
            ret += "</script>";

            return ret;
        }
        private string RainGauge(string scaleFactor, string which, string outline, string grdHigh, string grdLow, string empty, string scaleColor, string hdrColor, string valColor)
        {
            float k;
            if(!float.TryParse(scaleFactor, out k)) return "INVALID SCALE FACTOR";
            // which must be DAY, MONTH or YEAR. It is also built into the canvas id, the context
            // name and the gradient name, so several gauges can share one page.
            if ("DAYMONTHYEAR".IndexOf(which)==-1) return "INVALID GAUGE SELECTION";
            if (!checkColor(outline)) return "INVALID OUTLINE COLOR";
            if (!checkColor(grdHigh)) return "INVALID HIGH GRADIENT COLOR";
            if (!checkColor(grdLow)) return "INVALID LOW GRADIENT COLOR";
            if (!checkColor(empty)) return "INVALID EMPTY COLOR";
            if (!checkColor(scaleColor)) return "INVALID SCALE COLOR";
            if (!checkColor(hdrColor)) return "INVALID HEADER COLOR";
            if (!checkColor(valColor)) return "INVALID VALUE COLOR";
            float val = 0;
            string ret = "";
            // Rain counts are in hundredths of an inch, measured from the start count of the
            // chosen period. A negative result means the counter wrapped, and adding 163.84 (16384
            // counts) corrects one wrap. For example, a start of 16300 and a last count of 50 give
            // -162.5 + 163.84 = 1.34 in.
            if (which == "DAY")
                val = (intdata.rainlast - RainStartToday) / 100f;
            if (which == "MONTH")
                val = (intdata.rainlast - RainStartMonth) / 100f;
            if (which == "YEAR")
                val = (intdata.rainlast - RainStartYear) / 100f;
            if (val < 0) val += 163.84f;
            // In metric mode the total is converted to millimetres by ItoM, to match the "mm"
            // label.
            if (!options.unitsImperial)
                val = (float)(options.Unit.ItoM(val));
            // Picks the smallest full-scale value from 0.1, 0.5, 1, 5, 10, 20, 50 and on up to
            // 10000 that is at least val. For example, 0.73 gives 1 and 12 gives 20.
            float max = (val > 0.1f) ? //.1
                ((val > 0.5) ?   //.5
                ((val > 1) ?    //1
                ((val > 5) ?    //5
                ((val > 10) ?    //10
                ((val > 20) ?   //20
                ((val > 50) ?   //50
                ((val > 100) ?  //100
                ((val > 200) ?  //200
                ((val > 500) ?  //500
                ((val > 1000) ? //1000
                ((val > 2000) ? //2000
                ((val > 5000) ? 10000 : 5000) : 2000) : 1000) : 500) : 200) : 100) : 50) : 20) : 10) : 5) : 1) : .5f) : .1f;
            // The column base is at y = 550 and full scale is 460 px tall. For example, 0.73 of a
            // max of 1 gives gaugefor 215 and a fill height of 335. The empty section is headerfor
            // tall from y = 50, and headerinv sets the value text just below the fill top.
            int gaugefor = 550 - (int)((val / max) * 460);
            int gaugeinv = 550 - gaugefor;
            int headerfor = gaugefor - 50;
            int headerinv = gaugefor + 2;

            // The rain gauge is laid out on a 320 by 600 grid before scaling.
            int width = (int)(320 * k);
            int height = (int)(600 * k);
            ret += "<canvas id='rg" + which + "' width='" + width + "' height='" + height + "'></canvas><script type='text/javascript'>";
            ret += "var canvas=document.getElementById('rg" + which + "');var ctx" + which + "=canvas.getContext('2d');";
            ret += "ctx" + which + ".scale(" + k.ToString(CultureInfo.InvariantCulture) + "," + k.ToString(CultureInfo.InvariantCulture) + ");ctx" + which + ".save();";
			// The outline rectangle spans x 83 to 103, and the fill and empty sections use the
			// interior from x 86 to 100.
			ret +="ctx" + which + ".moveTo(0,0);ctx" + which + ".fillStyle='" + outline + "';ctx" + which + ".fillRect(83,50,20,510);";
            ret += "var grd" + which + "=ctx" + which + ".createLinearGradient(86, 0, 100, 0);";
            ret += "grd" + which + ".addColorStop(0, '" + grdHigh + "');";
            ret += "grd" + which + ".addColorStop(0.25, '#ffffff');";
            ret += "grd" + which + ".addColorStop(0.4, '" + grdHigh + "');";
            ret += "grd" + which + ".addColorStop(1, '" + grdLow + "');";
            ret += "ctx" + which + ".strokeStyle='" + outline + "';ctx" + which + ".fillStyle=grd" + which + ";ctx" + which + ".fillRect(86," + gaugefor + ",14," + gaugeinv + ");";
            ret += "ctx" + which + ".restore();ctx" + which + ".save();";
            ret += "ctx" + which + ".fillStyle='" + empty + "';ctx" + which + ".fillRect(86,50,14," + headerfor + ");ctx" + which + ".stroke();";
			ret +="ctx" + which + ".restore();ctx" + which + ".save();ctx" + which + ".strokeStyle='" + outline + "';ctx" + which + ".lineWidth='4';";
			// Eleven ticks are 46 px apart from 550 up to 90, one for each tenth of full scale.
			ret +="for(var j=550;j>=90;j=j-46){ctx" + which + ".moveTo(70,j);ctx" + which + ".lineTo(80,j);}ctx" + which + ".stroke();";
			ret +="ctx" + which + ".restore();ctx" + which + ".fillStyle='" + scaleColor + "';ctx" + which + ".font='40px Arial';ctx" + which + ".fillText('";
            // The max label format depends on magnitude. "#.##" drops the leading zero, so 0.5
            // prints ".5". "##.#" prints 20 as "20". Values of 1000 and above are shown in
            // thousands with K, so 5000 prints "5K".
            if (max < 10)
            {
                ret += max.ToString("#.##");
            }
            if ((max >= 10 ) && (max < 100))
            {
                ret += max.ToString("##.#");
            }
            if ((max >= 100) && (max < 1000))
            {
                ret += max.ToString("###");
            }
            if (max >= 1000)
            {
                ret += (max / 1000).ToString("##") + "K";
            }
            ret += "',0,100);";
            ret += "ctx" + which + ".fillText('0',0,563);ctx" + which + ".stroke();";
            // The unit label follows options.unitsImperial, the same setting that chose the
            // conversion above.
            if (options.unitsImperial) ret += "ctx" + which + ".fillText('in',10,40);"; else ret += "ctx" + which + ".fillText('mm',0,40);";
            ret += "ctx" + which + ".fillStyle='" + hdrColor + "';ctx" + which + ".fillText('";
            if (which == "DAY") ret += "Rain Today";
            if (which == "MONTH") ret += "Rain Month";
            if (which == "YEAR") ret += "Rain Year";
            ret += "',80,40);ctx" + which + ".stroke();";
            ret += "ctx" + which + ".fillStyle='" + valColor + "';ctx" + which + ".font='60px Arial';ctx" + which + ".textAlign='left';ctx" + which + ".textBaseline='middle';";
            // The total is shown to two decimals in inches or one in millimetres, at the height of
            // the fill top.
            if (options.unitsImperial)
                ret += "ctx" + which + ".fillText('" + val.ToString("F2") + "',130," + headerinv + ");ctx" + which + ".stroke();";
            else
                ret += "ctx" + which + ".fillText('" + val.ToString("F1") + "',130," + headerinv + ");ctx" + which + ".stroke();";

            ret += "</script>";
            return ret;
        }
    }
}
