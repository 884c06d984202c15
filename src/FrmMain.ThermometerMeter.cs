/*
 * Builds HTML fragments that draw weather gauges on a browser canvas: Thermometer draws a vertical
 * tube thermometer and Meter draws a semicircular dial, each for one reading picked by the which
 * argument. Both take the current values from curobs and choose unit-dependent scale ranges from
 * options.unitsImperial. Each then joins a canvas tag and an inline script of 2D-context calls
 * into one string. Input problems come back as a short uppercase message in place of the markup.
 * The which text goes into the canvas id and the script's context variable name, and each script
 * follows its own canvas element so getElementById can find it.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Windows.Forms;

namespace GenericHid
{
    public partial class FrmMain : Form
    {
        // THERMOMETER PLOT
        private string Thermometer(string scaleFactor, string which, string outline, string grdHigh, string grdLow, string empty, string scaleColor, string hdrColor, string valColor)
        {
            // Returns either the canvas markup or, at the first failed check, an error message in
            // its place. The scale factor sets the element size and is also applied to the drawing
            // context, so all drawing below uses a fixed 320 by 600 coordinate space.
            float sf;
            if (!float.TryParse(scaleFactor, out sf)) return "INVALID SCALE FACTOR";
            // The selection is checked as a substring of the concatenated names; the exact name
            // then selects the reading and the header text below.
            if ("INTEMPAPPARENTDEWPTHEATCHILL".IndexOf(which) == -1) return "INVALID THERMOMETER SELECTION";

            // Each colour is pasted verbatim into the script as a quoted string, so all seven go
            // through checkColor first, and the first failure ends the call.
            if (!checkColor(outline)) return "INVALID OUTLINE COLOR";
            if (!checkColor(grdHigh)) return "INVALID HIGH GRADIENT COLOR";
            if (!checkColor(grdLow)) return "INVALID LOW GRADIENT COLOR";
            if (!checkColor(empty)) return "INVALID EMPTY COLOR";
            if (!checkColor(scaleColor)) return "INVALID SCALE COLOR";
            if (!checkColor(hdrColor)) return "INVALID HEADER COLOR";
            if (!checkColor(valColor)) return "INVALID VALUE COLOR";

            float valu = 0.0f;
            string gauge = "";

            // For a valid name exactly one of these matches; the reading comes from the shared
            // curobs observation.
            if (which == "TEMP") valu = curobs.Temp;
            if (which == "APPARENT") valu = curobs.Apparent;
            if (which == "DEWPT") valu = curobs.DewPoint;
            if (which == "INTEMP") valu = curobs.InTemp;
            if (which == "HEAT") valu = curobs.HeatIndex;
            if (which == "CHILL") valu = curobs.WindChill;

            // The window always spans scaleDiv degrees (100 Fahrenheit or 50 Celsius); only its
            // position shifts with the value. Later tests override earlier ones, so metric 60.0
            // passes both the above-35 and above-55 checks and ends on 10..60.
            int tMax;
            int tMin;
            float scaleDiv;
            if (options.unitsImperial)
            {
                scaleDiv = 100.0f;
                tMax = 100; tMin = 0;
                if (valu < 30.0f) { tMin = -40; tMax = 60; }
                if (valu > 90.0f) { tMin = 40; tMax = 140; }
            }
            else
            {
                scaleDiv = 50.0f;
                tMax = 40; tMin = -10;
                if (valu < -5.0f) { tMin = -40; tMax = 10; }
                if (valu > 35.0f) { tMin = 0; tMax = 50; }
                if (valu > 55.0f) { tMin = 10; tMax = 60; }
            }

            // Maps the value onto the tube, whose scale runs from y=550 (tMin) up to y=90 (tMax),
            // 460 pixels. Example, imperial 72.0: tMin 0, 72/100*460 = 331.2, truncated to 331, so
            // yPosGrad = 219, hGrad = 331 (filled down to 550), hMax = 159 (empty from 60 to 219),
            // and the value text is centred at y 221.
            int yPosGrad = 550 - (int)(((valu - tMin) / scaleDiv) * 460);
            int hGrad = 550 - yPosGrad;
            int hMax = yPosGrad - 60;
            int yPosText = yPosGrad + 2;

            // Only the element size is scaled here; the ctx.scale call below scales the drawing to
            // match, e.g. sf 0.5 gives a 160 by 300 canvas.
            int plotX = (int)(320 * sf);
            int plotY = (int)(600 * sf);

            gauge += "<canvas id='th" + which + "' width='" + plotX.ToString() + "' height='" + plotY.ToString() + "'></canvas>" +
                     "<script type='text/javascript'>";
            gauge += "var canvas=document.getElementById('th" + which + "');" +
                     "var ctx" + which + "=canvas.getContext('2d');";
            // InvariantCulture keeps a dot as the decimal separator, so the emitted JavaScript
            // stays valid under locales that use a comma.
            gauge += "ctx" + which + ".scale(" + sf.ToString(CultureInfo.InvariantCulture) + "," + sf.ToString(CultureInfo.InvariantCulture) + ");";
            // Outline: a solid 20-pixel bar from x 83 to 103 and y 60 to 570, with a stroked
            // half-circle cap of radius 8 on top; the coloured tube drawn later is 14 wide at x
            // 86, leaving a 3-pixel border.
            gauge += "ctx" + which + ".moveTo(83,60);" +
                 "ctx" + which + ".fillStyle='" + outline + "';" +
                 "ctx" + which + ".fillRect(83,60,20,510);";
            gauge += "ctx" + which + ".strokeStyle='" + outline + "';" +
                "ctx" + which + ".lineWidth='3';";
            gauge += "ctx" + which + ".arc(93,60,8,Math.PI,2*Math.PI);" +
                     "ctx" + which + ".stroke();";
            // Horizontal gradient across the 14-pixel tube width; the white stop at 25% gives a
            // highlight stripe near the left edge.
            gauge += "var grd" + which + "=ctx" + which + ".createLinearGradient(86, 0, 100, 0);";
            gauge += "grd" + which + ".addColorStop(0, '" + grdHigh + "');";
            gauge += "grd" + which + ".addColorStop(0.25, '#ffffff');";
            gauge += "grd" + which + ".addColorStop(0.4, '" + grdHigh + "');";
            gauge += "grd" + which + ".addColorStop(1, '" + grdLow + "');";

            gauge += "var grde" + which + "=ctx" + which + ".createLinearGradient(86, 0, 100, 0);";
            gauge += "grde" + which + ".addColorStop(0, '" + empty + "');";
            gauge += "grde" + which + ".addColorStop(0.25, '#ffffff');";
            gauge += "grde" + which + ".addColorStop(0.4, '" + empty + "');";
            gauge += "grde" + which + ".addColorStop(1, '" + empty + "');";

            // Draw order matters: the mercury fills from yPosGrad down to 550, then the empty
            // colour covers the part above it starting at 60, and the bulb is painted last over
            // the bottom end of the tube.
            gauge += "ctx" + which + ".strokeStyle='" + outline + "';" +
                 "ctx" + which + ".fillStyle=grd" + which + ";";
            gauge += "ctx" + which + ".fillRect(86," + yPosGrad.ToString() + ",14," + hGrad.ToString() + ");";
            gauge += "ctx" + which + ".fillStyle='" + empty + "';" +
                 "ctx" + which + ".fillRect(86,60,14," + hMax.ToString() + ");";
            // Bulb: a radial gradient whose white core sits up and left of the centre of the
            // 20-pixel circle at (93,572). beginPath here also clears the outline path that was
            // already stroked.
            gauge += "var grdr" + which + "=ctx" + which + ".createRadialGradient(86,568,1,93,575,20);";
            gauge += "grdr" + which + ".addColorStop(0,'#ffffff');";
            gauge += "grdr" + which + ".addColorStop(.4, '" + grdHigh + "');";
            gauge += "grdr" + which + ".addColorStop(1,'" + grdLow + "');";
            gauge += "ctx" + which + ".beginPath();" +
                 "ctx" + which + ".arc(93,572,20,0,2*Math.PI);" +
                 "ctx" + which + ".fillStyle=grdr" + which + ";" +
                 "ctx" + which + ".fill();";

            // Eleven ticks at j = 550, 504, ... 90, each step 46 pixels or one tenth of the scale.
            // Each tick is three adjacent lines so it is 3 pixels thick, and all of them are
            // stroked together after the loop.
            gauge += "for(var j=550;j>=90;j=j-46){" +
                 "ctx" + which + ".moveTo(70,j);" +
                 "ctx" + which + ".lineTo(80,j);" +
                 "ctx" + which + ".moveTo(70,j-1);" +
                 "ctx" + which + ".lineTo(80,j-1);" +
                 "ctx" + which + ".moveTo(70,j+1);" +
                 "ctx" + which + ".lineTo(80,j+1);}" +
                 "ctx" + which + ".stroke();";
            // Range labels sit beside the end ticks, tMax near y 90 and tMin near y 550; the '##0'
            // format prints whole numbers such as -40 or 140.
            gauge += "ctx" + which + ".fillStyle='" + scaleColor + "';" +
                 "ctx" + which + ".font='40px Arial';" +
                 "ctx" + which + ".fillText('";
            gauge += tMax.ToString("##0") + "',0,100);";
            gauge += "ctx" + which + ".fillText('" + tMin.ToString("##0") + "',0,563);" +
                 "ctx" + which + ".stroke();";
            if (options.unitsImperial)
            {
                gauge += "ctx" + which + ".fillText('F',10,40);";
            }
            else
            {
                gauge += "ctx" + which + ".fillText('C',0,40);";
            }
            // The header maps the selection to display text; only one branch appends.
            gauge += "ctx" + which + ".fillStyle='" + hdrColor + "';" +
                "ctx" + which + ".fillText('";
            if (which == "TEMP") gauge += "TEMP";
            if (which == "APPARENT") gauge += "APPARENT";
            if (which == "DEWPT") gauge += "DEW PT";
            if (which == "INTEMP") gauge += "INDOOR";
            if (which == "HEAT") gauge += "HEAT";
            if (which == "CHILL") gauge += "CHILL";
            gauge += "',80,40);ctx" + which + ".stroke();";
            // The reading is drawn to the right of the tube with its vertical middle at yPosText,
            // so the label moves with the top of the mercury.
            gauge += "ctx" + which + ".fillStyle='" + valColor + "';" +
                "ctx" + which + ".font='60px Arial';" +
                "ctx" + which + ".textAlign='left';" + "ctx" + which + ".textBaseline='middle';";
            gauge += "ctx" + which + ".fillText('" + valu.ToString("F1") + "',130," + yPosText.ToString() + ");ctx" + which + ".stroke();";

            gauge += "</script>";
            return gauge;
        }
        private string Meter(string scaleFactor, string which)
        {
            // Returns markup for a semicircular dial in a 440 by 220 unscaled space, or an error
            // message. The dial centre (220,219) sits on the bottom edge, so only the upper half
            // is drawn.
            float sf;
            string gauge = "";
            if (!float.TryParse(scaleFactor, out sf)) return "INVALID SCALE FACTOR";
            // As in the thermometer, this is a substring test against the concatenated names; the
            // humidity or temperature branch is chosen later by further substring checks on which.
            if (!("INHUMOUTHUMINTEMPDEWPTAPPARENT").Contains(which))
            {
                return "INVALID METER SELECT";
            }
            int plotX = (int)(440 * sf); int plotY = (int)(220 * sf);
            int tmin, tmax;
            float valu;
            // The canvas id and context variable carry the 'mt' prefix, which keeps them distinct
            // from a thermometer drawn for the same selection.
            gauge += "<canvas id='mt" + which + "' width='" + plotX.ToString() + "' height='" + plotY.ToString() + "'></canvas>" +
                    "<script type='text/javascript'>";
            gauge += "var canvas=document.getElementById('mt" + which + "');" +
               "var ctxmt" + which + "=canvas.getContext('2d');";
            gauge += "ctxmt" + which + ".scale(" + sf.ToString(CultureInfo.InvariantCulture) + "," + sf.ToString(CultureInfo.InvariantCulture) + ");" +
                          "ctxmt" + which + ".save();";
            // A grey half-disc of radius 200, with a black one of radius 185 drawn over it last,
            // leaves a grey rim 15 pixels wide around a black face.
            gauge += "ctxmt" + which + ".beginPath();" + "ctxmt" + which + ".fillStyle = '#7f7f7f';";
            gauge += "ctxmt" + which + ".arc(220,219,200,Math.PI,2*Math.PI);" + "ctxmt" + which + ".fill();";
            gauge += "ctxmt" + which + ".beginPath();" + "ctxmt" + which + ".fillStyle = '#cfcfcf';";
            gauge += "ctxmt" + which + ".arc(220,219,180,Math.PI,2*Math.PI);" + "ctxmt" + which + ".fill();";
            gauge += "ctxmt" + which + ".fillStyle='#000000';";
            gauge += "ctxmt" + which + ".beginPath();" + "ctxmt" + which + ".arc(220,219,185,Math.PI,2*Math.PI);" + "ctxmt" + which + ".fill();";
            // Each restore/save pair returns to the plain scaled context, so the translate and
            // rotate steps of one block do not leak into the next.
            gauge += "ctxmt" + which + ".restore();" + "ctxmt" + which + ".save();" + "ctxmt" + which + ".strokeStyle='#ffffff';";
            gauge += "ctxmt" + which + ".translate(220,219);" +
                        "ctxmt" + which + ".lineWidth='3';";
            // 21 minor ticks every 8 degrees from 280 to 440 degrees, i.e. from 80 degrees left of
            // vertical to 80 degrees right, a 160-degree sweep. Canvas rotation is clockwise, and
            // each tick is drawn straight up from radius 150 to 160. Saving and restoring around
            // each rotate keeps the angles from adding up.
            gauge += "for(var a=0;a<=20;a++){" + "ctxmt" + which + ".save();" +
                        "ctxmt" + which + ".rotate((280+(a*8))*Math.PI/180);" + "ctxmt" + which + ".moveTo(0,-160);" +
                        "ctxmt" + which + ".lineTo(0,-150);" + "ctxmt" + which + ".stroke();" + "ctxmt" + which + ".restore();}";

            gauge += "ctxmt" + which + ".restore();" + "ctxmt" + which + ".save();" + "ctxmt" + which + ".strokeStyle='#ffffff';";
            gauge += "ctxmt" + which + ".translate(220,219);" +
                        "ctxmt" + which + ".lineWidth='3';";
            // 11 major ticks every 16 degrees over the same sweep, one per tenth of the range,
            // drawn just inside the minor ones from radius 140 to 150.
            gauge += "for(var a1=0;a1<=10;a1++){" + "ctxmt" + which + ".save();" +
                        "ctxmt" + which + ".rotate((280+(a1*16))*Math.PI/180);" + "ctxmt" + which + ".moveTo(0,-150);" +
                        "ctxmt" + which + ".lineTo(0,-140);" + "ctxmt" + which + ".stroke();" + "ctxmt" + which + ".restore();}";

            // The default 0..100 is the humidity range. Selections with IN and a temperature word
            // use a fixed indoor range (imperial 20..120, metric -10..40). Outdoor ones shift a
            // window as the thermometer does, so the span is always 100 or 50, which matches the
            // divisor in the needle angle.
            tmin = 0; tmax = 100; valu = 0.0f;
            if (which.Contains("TEMP") || which.Contains("DEWPT") || which.Contains("APPARENT"))
            {
                if (which.Contains("IN"))
                {
                    valu = curobs.InTemp;
                    if (options.unitsImperial)
                    {
                        tmin = 20; tmax = 120;
                    }
                    else
                    {
                        tmin = -10; tmax = 40;
                    }
                }
                else
                {
                    // TEMP selects the outdoor temperature and anything else the dew point;
                    // APPARENT contains no TEMP, so it first takes the dew point and is then
                    // overridden.
                    if (which.Contains("TEMP")) valu = curobs.Temp;
                    else valu = curobs.DewPoint;
                    if (which.Contains("APPARENT")) valu = curobs.Apparent;
                    if (options.unitsImperial)
                    {
                        tmax = 100; tmin = 0;
                        if (valu < 30.0f) { tmin = -40; tmax = 60; }
                        if (valu > 90.0f) { tmin = 40; tmax = 140; }
                    }
                    else
                    {
                        tmax = 40; tmin = -10;
                        if (valu < -5.0f) { tmin = -40; tmax = 10; }
                        if (valu > 35.0f) { tmin = 0; tmax = 50; }
                        // Metric thresholds: below -5 gives -40..10, above 35 gives 0..50 and
                        // above 48 gives 10..60, with the last test winning when both match.
                        if (valu > 48.0f) { tmin = 10; tmax = 60; }
                    }
                }
            }
            // Range labels sit under the ends of the arc, tmin at x 110 and tmax at x 330.
            gauge += "ctxmt" + which + ".restore();" + "ctxmt" + which + ".save();" + "ctxmt" + which + ".textAlign='center';";
            gauge += "ctxmt" + which + ".fillStyle='#ffffff';" + "ctxmt" + which + ".font='25px Arial';";
            gauge += "ctxmt" + which + ".fillText('" + tmin.ToString() + "',110,210);";
            gauge += "ctxmt" + which + ".fillText('" + tmax.ToString() + "',330,210);";

            // A two-line caption goes in the middle of the dial; only temperature selections also
            // get a unit letter.
            if (which.Contains("TEMP") || which.Contains("DEWPT") || which.Contains("APPARENT"))
            {
                if (which.Contains("IN"))
                {
                    gauge += "ctxmt" + which + ".fillText('TEMP',220,130);";
                    gauge += "ctxmt" + which + ".fillText('INSIDE',220,160);";
                }
                else
                {
                    if (which.Contains("DEWPT")) gauge += "ctxmt" + which + ".fillText('DEW PT',220,130);";
                    else if (which.Contains("APPARENT")) gauge += "ctxmt" + which + ".fillText('APPARENT',220,130);";
                    else gauge += "ctxmt" + which + ".fillText('TEMP',220,130);";
                    gauge += "ctxmt" + which + ".fillText('OUTSIDE',220,160);";
                }
                if (options.unitsImperial)
                {
                    gauge += "ctxmt" + which + ".fillText('F',150,210);";
                }
                else
                {
                    gauge += "ctxmt" + which + ".fillText('C',150,210);";
                }
            }
            else
            {
                // Anything without a temperature word is humidity; only the exact INHUM shows
                // INSIDE, and OUTHUM shows OUTSIDE.
                if (which == "INHUM")
                {
                    gauge += "ctxmt" + which + ".fillText('HUMIDITY',220,130);";
                    gauge += "ctxmt" + which + ".fillText('INSIDE',220,160);";
                }
                else
                {
                    gauge += "ctxmt" + which + ".fillText('HUMIDITY',220,130);";
                    gauge += "ctxmt" + which + ".fillText('OUTSIDE',220,160);";
                }
            }

            gauge += "ctxmt" + which + ".restore();" +
                    "ctxmt" + which + ".moveTo(70,191);" + "ctxmt" + which + ".lineWidth='4';" + "ctxmt" + which + ".save();";
            // Coloured band at radius 150 from 1.05 pi to 1.95 pi, with angles measured clockwise
            // from the positive x axis so that 1.5 pi points straight up. It lies roughly under
            // the 160-degree tick sweep. Temperature bands run from violet to red, cold to hot.
            if (which.Contains("TEMP") || which.Contains("DEWPT") || which.Contains("APPARENT"))
            {
                gauge += "ctxmt" + which + ".beginPath();ctxmt" + which + ".strokeStyle='violet';ctxmt" + which + ".arc(220,219,150,Math.PI*1.05,Math.PI*1.19);ctxmt" + which + ".stroke();";
                gauge += "ctxmt" + which + ".restore();ctxmt" + which + ".save();ctxmt" + which + ".beginPath();ctxmt" + which + ".strokeStyle='cyan';ctxmt" + which + ".arc(220,219,150,Math.PI*1.19,Math.PI*1.32);ctxmt" + which + ".stroke();";
                gauge += "ctxmt" + which + ".restore();ctxmt" + which + ".save();ctxmt" + which + ".beginPath();ctxmt" + which + ".strokeStyle='#00c080';ctxmt" + which + ".arc(220,219,150,Math.PI*1.32,Math.PI*1.5);ctxmt" + which + ".stroke();";
                gauge += "ctxmt" + which + ".restore();ctxmt" + which + ".save();ctxmt" + which + ".beginPath();ctxmt" + which + ".strokeStyle='#00ff00';ctxmt" + which + ".arc(220,219,150,Math.PI*1.5,Math.PI*1.68);ctxmt" + which + ".stroke();";
                gauge += "ctxmt" + which + ".restore();ctxmt" + which + ".save();ctxmt" + which + ".beginPath();ctxmt" + which + ".strokeStyle='yellow';ctxmt" + which + ".arc(220,219,150,Math.PI*1.68,Math.PI*1.81);ctxmt" + which + ".stroke();";
                gauge += "ctxmt" + which + ".restore();ctxmt" + which + ".save();ctxmt" + which + ".beginPath();ctxmt" + which + ".strokeStyle='red';ctxmt" + which + ".arc(220,219,150,Math.PI*1.81,Math.PI*1.95);ctxmt" + which + ".stroke();";
            }
            else
            {
                // The humidity band is symmetric: red at both ends, yellow next, and green over
                // the middle from 1.32 pi to 1.68 pi, so both low and high readings land in red.
                gauge += "ctxmt" + which + ".beginPath();" + "ctxmt" + which + ".strokeStyle='#ff0000';" +
                    "ctxmt" + which + ".arc(220,219,150,Math.PI*1.05,Math.PI*1.19);" +
                    "ctxmt" + which + ".stroke();";
                gauge += "ctxmt" + which + ".restore();" +
                         "ctxmt" + which + ".save();" + "ctxmt" + which + ".beginPath();" + "ctxmt" + which + ".strokeStyle='#ffff00';" +
                    "ctxmt" + which + ".arc(220,219,150,Math.PI*1.19,Math.PI*1.32);" +
                    "ctxmt" + which + ".stroke();";
                gauge += "ctxmt" + which + ".restore();" +
                         "ctxmt" + which + ".save();" + "ctxmt" + which + ".beginPath();" + "ctxmt" + which + ".strokeStyle='#00ff00';" +
                    "ctxmt" + which + ".arc(220,219,150,Math.PI*1.32,Math.PI*1.68);" +
                    "ctxmt" + which + ".stroke();";
                gauge += "ctxmt" + which + ".restore();" +
                         "ctxmt" + which + ".save();" + "ctxmt" + which + ".beginPath();" + "ctxmt" + which + ".strokeStyle='#ffff00';" +
                    "ctxmt" + which + ".arc(220,219,150,Math.PI*1.68,Math.PI*1.81);" +
                    "ctxmt" + which + ".stroke();";
                gauge += "ctxmt" + which + ".restore();" +
                         "ctxmt" + which + ".save();" + "ctxmt" + which + ".beginPath();" + "ctxmt" + which + ".strokeStyle='#ff0000';" +
                    "ctxmt" + which + ".arc(220,219,150,Math.PI*1.81,Math.PI*1.95);" +
                    "ctxmt" + which + ".stroke();";
            }
            // Hub: 24 concentric grey half-discs of radius 1 to 24, then light grey rings every 3
            // pixels from 2 to 23.
            gauge += "ctxmt" + which + ".restore();" +
                     "ctxmt" + which + ".lineWidth='2';" +
                     "ctxmt" + which + ".save();" + "ctxmt" + which + ".fillStyle='#7f7f7f';" +
                "for(var i1=1;i1<25;i1++){" + "ctxmt" + which + ".beginPath();" +
                "ctxmt" + which + ".arc(220,219,i1,Math.PI,Math.PI*2);" +
                "ctxmt" + which + ".fill();}";

            gauge += "ctxmt" + which + ".lineWidth='1';" + "ctxmt" + which + ".strokeStyle='#cfcfcf';" +
                "for(var i2=2;i2<24;i2=i2+3){" + "ctxmt" + which + ".beginPath();" + "ctxmt" + which + ".arc(220,219,i2,Math.PI,Math.PI*2);" +
                "ctxmt" + which + ".stroke();}" +
                "ctxmt" + which + ".restore();" + "ctxmt" + which + ".lineWidth='4';" +
                "ctxmt" + which + ".translate(220,219);" + "ctxmt" + which + ".beginPath();" +
                "ctxmt" + which + ".strokeStyle='#ff0000';";
            // The needle angle is 280 + fraction*160 degrees, evaluated in JavaScript from the
            // emitted fraction. Example: imperial outdoor 72.0 in 0..100 gives 0.72, and 280 +
            // 115.2 = 395.2 degrees, 35.2 right of vertical; humidity 50 gives 0.5 and points
            // straight up.
            gauge += "ctxmt" + which + ".rotate((280+(";
            if (which.Contains("TEMP") || which.Contains("DEWPT") || which.Contains("APPARENT"))
            {
                // InvariantCulture keeps the fraction's decimal point a dot inside the script.
                gauge += (((float)(valu - tmin) / (float)(options.unitsImperial ? 100.0f : 50.0f))).ToString(CultureInfo.InvariantCulture);
            }
            else if (which == "INHUM")
            {
                gauge += ((float)(curobs.InHum) / 100.0f).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                gauge += ((float)(curobs.Hum) / 100.0f).ToString(CultureInfo.InvariantCulture);
            }
            // The needle runs from radius 25, just past the hub, to 150, the inner edge of the
            // major ticks.
            gauge += "*160))*Math.PI/180);" + "ctxmt" + which + ".moveTo(0,-25);" +
                     "ctxmt" + which + ".lineTo(0,-150);" +
                     "ctxmt" + which + ".stroke();";
            gauge += "</script>";

            return (gauge);
        }
    }
}
