/*
 * Builds an HTML canvas element with inline JavaScript that draws a round barometer dial, and
 * returns that markup as a string, or a text starting with INVALID when an argument fails its
 * check. The scale factor and colors are checked first. Today's high and low limits are then read
 * from the current user's registry, and the live reading from curobs.Baro. Pressures map linearly
 * onto a 270-degree arc starting at 225 degrees, in inches (28 to 31) or millibars (950 to 1050)
 * as options.unitsImperial selects. Each drawing stage restores and re-saves the canvas state, so
 * translations and rotations never pile up between stages.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace GenericHid
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Checks run in argument order, so only the first bad value is reported. Callers must tell
        /// markup from an INVALID text by its content, since both come back as plain strings.
        /// </summary>
        private string AnalogBarometer(string scaleFactor, string tickColor,
            string bgColor, string hpColor, string lpColor, string pColor, string tColor)
        {
            float scl;
            string ss = "";
            // TryParse uses the machine's current culture, so the decimal separator follows the
            // locale; the script later gets the value through InvariantCulture, which always
            // writes a dot.
            if (!float.TryParse(scaleFactor, out scl)) return "INVALID SCALE FACTOR";
            if (!checkColor(tickColor)) return "INVALID TICK COLOR";
            if (!checkColor(bgColor)) return "INVALID BACKGROUND COLOR";
            if (!checkColor(hpColor)) return "INVALID HIGH PRESSURE COLOR";
            if (!checkColor(lpColor)) return "INVALID LOW PRESSURE COLOR";
            if (!checkColor(pColor)) return "INVALID POINTER COLOR";
            if (!checkColor(tColor)) return "INVALID TEXT COLOR";

            int canvasWidth, canvasHeight;
            // The dial is drawn in a 440-unit square centered near (220,219), and the cast
            // truncates. For example, a scale of 0.5 gives a 220x220 canvas, and the script's
            // scale() shrinks the drawing to match.
            canvasWidth = (int)(440 * scl);
            canvasHeight = (int)(440 * scl);
            float hpx, lpx;                              // high, low preassure values from registry
            // CreateSubKey opens the key, or creates it if absent; missing values fall back to
            // "28" and "32". Each value is cast to string and parsed with the current culture,
            // then rounded to three decimals, e.g. 29.92137 becomes 29.921.
            using (RegistryKey skey = Registry.CurrentUser.CreateSubKey(@"Software\VIS\VISReader\Limits"))
            {
                hpx = (float)Math.Round(double.Parse((string)skey.GetValue("barohightoday", "28")) * 1000d) / 1000f;
                lpx = (float)Math.Round(float.Parse((string)skey.GetValue("barolowtoday", "32")) * 1000f) / 1000f;
            }
            // Converts inches of mercury to millibars, e.g. 30 inHg times 33.86388 is about 1015.9
            // mb, so the limits match the metric scale below.
            if (!options.unitsImperial)
            { hpx *= 33.86388f; lpx *= 33.86388f; }

            ss += "<canvas id='abaro' width='" + canvasWidth.ToString() + "' height='" +
                canvasHeight.ToString() + "'></canvas><script type='text/javascript'>";
            ss += "var canvas=document.getElementById('abaro');" +
            "var ctxabaro=canvas.getContext('2d');" +
            "ctxabaro.scale(" + scl.ToString(CultureInfo.InvariantCulture) + "," + scl.ToString(CultureInfo.InvariantCulture) + ");";     // scale factor
            // This first save gives the restore at the start of the tick stage a state to return
            // to.
            ss += "ctxabaro.save();";
            ss += "ctxabaro.beginPath();" +
            "ctxabaro.fillStyle = '#7f7f7f';" +                         // big circle gray border
            "ctxabaro.arc(220,219,200,0,2*Math.PI);" +
            "ctxabaro.fill();";
            ss += "ctxabaro.beginPath();" +
            "ctxabaro.fillStyle = '#cfcfcf';" +                         // inner circle light gray
            "ctxabaro.arc(220,219,185,0,2*Math.PI);" +
            "ctxabaro.fill();";
            // The color text goes straight into the script inside single quotes, exactly as it
            // passed checkColor.
            ss += "ctxabaro.fillStyle='" + bgColor + "';" +
            "ctxabaro.beginPath();" +                         // inner circle the right color
            "ctxabaro.arc(220,219,180,0,2*Math.PI);" +
            "ctxabaro.fill();";
            ss += "ctxabaro.fillStyle='" + tColor + "';ctxabaro.font='Bold 28px Arial';" +
            "ctxabaro.textAlign='center';";
            ss += "ctxabaro.fillText('Pressure',220,165);";                   // label at top
            if (options.unitsImperial)
            { ss += "ctxabaro.fillText('Inches of Hg',220,290);"; }       // label at bottom
            else
            { ss += "ctxabaro.fillText('Millibars/HPa',220,290);"; }

            // the large ticks
            if (options.unitsImperial)
            {
                // Restore then save returns to the plain scaled state before the origin moves to
                // the dial center. The small-tick loop steps 9 degrees, which is 0.1 inch, because
                // 3 inches span 270 degrees; 225 through 495 gives 31 ticks.
                ss += "ctxabaro.restore();ctxabaro.save();" +
                "ctxabaro.strokeStyle='" + tickColor + "';ctxabaro.lineWidth='2';" +
                "ctxabaro.translate(220,219);ctxabaro.beginPath();";
                // draw ticks at intervals .1 inch starting at 28.0 and ending at 31.0
                ss += "for(var ab1=225;ab1<496;ab1=ab1+9){ctxabaro.save();ctxabaro.rotate(ab1*Math.PI/180);" +
                "ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();ctxabaro.restore();}";
                // now the long ticks
                ss += "ctxabaro.restore();ctxabaro.save();" +
                "ctxabaro.strokeStyle='" + tickColor + "';ctxabaro.lineWidth='6';" +
                "ctxabaro.translate(220,219);ctxabaro.beginPath();";
                // long ticks first at 28 (225) then each 1 inch ending at 31 (225+270)
                ss += "ctxabaro.rotate(225*Math.PI/180);ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();";
                // There is no restore between these calls, so each rotate adds to the last one:
                // 225, 315, 45 and 135 degrees mark 28, 29, 30 and 31.
                ss += "ctxabaro.rotate(90*Math.PI/180);ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();";
                ss += "ctxabaro.rotate(90*Math.PI/180);ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();";
                ss += "ctxabaro.rotate(90*Math.PI/180);ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();";
                // now number the long ticks
                ss += "ctxabaro.restore();ctxabaro.save();" +
                "ctxabaro.fillStyle='" + tColor + "';ctxabaro.lineWidth='3';" +
                "ctxabaro.translate(220,219);";
                ss += "ctxabaro.font='Bold 28px Arial';ctxabaro.textAlign='center';";
                // Labels 28 to 31 sit at 225 plus n times 90 degrees, 153 units out, just beyond
                // the tick ends at 147.
                ss += "for(var ab1=0;ab1<4;ab1++){ctxabaro.save();" +
                    "ctxabaro.rotate((225+(ab1*90))*Math.PI/180);" +
                    "ctxabaro.fillText(ab1+28,0,-153);" +
                    "ctxabaro.restore();}";
            }
            else
            {
                // Here 100 mb span 270 degrees, so the 13.5-degree step is 5 mb, and 225 through
                // 495 gives 21 ticks.
                ss += "ctxabaro.restore();ctxabaro.save();" +
                "ctxabaro.strokeStyle='" + tickColor + "';ctxabaro.lineWidth='2';" +
                "ctxabaro.translate(220,219);ctxabaro.beginPath();";
                // draw ticks at intervals of 5 mb starting at 950 and ending at 1050
                ss += "for(var ab1=225;ab1<496;ab1=ab1+13.5){ctxabaro.save();ctxabaro.rotate(ab1*Math.PI/180);" +
                "ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();ctxabaro.restore();}";
                // now the long ticks
                ss += "ctxabaro.restore();ctxabaro.save();" +
                "ctxabaro.strokeStyle='" + tickColor + "';ctxabaro.lineWidth='6';" +
                "ctxabaro.translate(220,219);ctxabaro.beginPath();";
                // long ticks first at 950 (225) then each 25 mb ending at 1050 (225+270)
                ss += "ctxabaro.rotate(225*Math.PI/180);ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();";
                // Each cumulative 67.5-degree turn is 25 mb, so the fifth tick lands at 495
                // degrees, which is 1050.
                ss += "ctxabaro.rotate(67.5*Math.PI/180);ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();";
                ss += "ctxabaro.rotate(67.5*Math.PI/180);ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();";
                ss += "ctxabaro.rotate(67.5*Math.PI/180);ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();";
                ss += "ctxabaro.rotate(67.5*Math.PI/180);ctxabaro.moveTo(0,-130);ctxabaro.lineTo(0,-147);ctxabaro.stroke();";
                // now number the long ticks
                ss += "ctxabaro.restore();ctxabaro.save();" +
                "ctxabaro.fillStyle='" + tColor + "';ctxabaro.lineWidth='3';" +
                "ctxabaro.translate(220,219);";
                ss += "ctxabaro.font='Bold 28px Arial';ctxabaro.textAlign='center';";
                // Labels 950, 975, 1000, 1025 and 1050 sit at 225 plus n times 67.5 degrees.
                ss += "for(var ab1=0;ab1<5;ab1++){ctxabaro.save();" +
                    "ctxabaro.rotate((225+(ab1*67.5))*Math.PI/180);" +
                    "ctxabaro.fillText(ab1*25+950,0,-150);" +
                    "ctxabaro.restore();}";
            }
            // show high limit
            if (options.unitsImperial)
            { hpx = ((hpx - 28f) / 3f) * 270f + 225f; lpx = ((lpx - 28f) / 3f) * 270f + 225f; }
            else
            { hpx = ((hpx - 950f) / 100f) * 270f + 225f; lpx = ((lpx - 950f) / 100f) * 270f + 225f; }
            // hpx and lpx now hold angles, not pressures. For example, 29.5 inHg gives
            // (1.5/3)*270+225 = 360, and 1000 mb gives (50/100)*270+225 = 360, both straight up.
            ss += "ctxabaro.restore();ctxabaro.save();" +
            "ctxabaro.strokeStyle='" + hpColor + "';ctxabaro.lineWidth='5';" +
            "ctxabaro.translate(220,219);ctxabaro.beginPath();";
            // Angles go out through InvariantCulture so the JavaScript number keeps a dot. Values
            // off the scale are not clamped, so the mark falls outside the arc.
            ss += "ctxabaro.rotate(" + hpx.ToString(CultureInfo.InvariantCulture) +
                "*Math.PI/180);ctxabaro.moveTo(0,-110);ctxabaro.lineTo(0,-151);ctxabaro.stroke();";
            // show low limit
            ss += "ctxabaro.restore();ctxabaro.save();" +
            "ctxabaro.strokeStyle='" + lpColor + "';ctxabaro.lineWidth='5';" +
            "ctxabaro.translate(220,219);ctxabaro.beginPath();";
            ss += "ctxabaro.rotate(" + lpx.ToString(CultureInfo.InvariantCulture) +
                "*Math.PI/180);ctxabaro.moveTo(0,-110);ctxabaro.lineTo(0,-151);ctxabaro.stroke();";
            // now draw the pointer
            float curbar = curobs.Baro;
            // The pointer angle uses the same linear mapping as the limit marks.
            float op = 0;
            if (options.unitsImperial)
            { op = ((curbar - 28f) / 3f) * 270f + 225f; }
            else
            { op = ((curbar - 950f) / 100f) * 270f + 225f; }
            ss += "ctxabaro.restore();ctxabaro.save();" +
            "ctxabaro.strokeStyle='" + pColor + "';ctxabaro.lineWidth='7';" +
            "ctxabaro.translate(220,219);ctxabaro.beginPath();";
            // The pointer runs from radius 20 to 147, so the hub drawn next covers its base.
            ss += "ctxabaro.rotate(" + op.ToString(CultureInfo.InvariantCulture) +
                "*Math.PI/180);ctxabaro.moveTo(0,-20);ctxabaro.lineTo(0,-147);ctxabaro.stroke();";
            // This last restore has no matching save. The hub is drawn in untransformed
            // coordinates and after the pointer, so it lies on top.
            ss += "ctxabaro.restore();" +
            "ctxabaro.fillStyle='#ffd700';ctxabaro.beginPath();";   // center gold
            ss += "ctxabaro.arc(220,219,20,0,2*Math.PI);" +
            "ctxabaro.fill();";
            ss += "</script>";

            // The result is one canvas and one script, with the script running where the markup is
            // inserted.
            return ss;
        }
    }
}
