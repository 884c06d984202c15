// Stands in for System.Windows.Forms.DataVisualization (the Chart control): Mono ships that assembly
// only as a shell whose members throw NotImplementedException. Only what chart.cs calls is here; it
// draws line charts with System.Drawing, on screen and into PNG files.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace System.Windows.Forms.DataVisualization.Charting
{
	public enum SeriesChartType { Line }
	public enum ChartValueType { DateTime }
	public enum DateTimeIntervalType { Seconds, Hours }
	public enum AntiAliasingStyles { None = 0, All = 3 }
	public enum TickMarkStyle { AcrossAxis }
	public enum MarkerStyle { None, Circle, Diamond, Triangle, Star6, Star10 }
	public enum ChartColorPalette { Bright }
	public enum ChartImageFormat { Png }
	public enum ChartElementType { Nothing, DataPoint }

	public class Chart : Control, ISupportInitialize
	{
		public ChartAreaCollection ChartAreas { get; } = new ChartAreaCollection();
		public SeriesCollection Series { get; } = new SeriesCollection();
		public TitleCollection Titles { get; } = new TitleCollection();
		public AnnotationCollection Annotations { get; } = new AnnotationCollection();
		public AntiAliasingStyles AntiAliasing { get; set; }
		/// <summary>
		/// Palette is stored but never applied. Each series is drawn in its own Color, which is
		/// black unless set, whereas the real Chart colours unset series from the palette.
		/// </summary>
		public ChartColorPalette Palette { get; set; }

		public Chart()
		{
			BackColor = Color.White;
			DoubleBuffered = true;
			ResizeRedraw = true;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>
		/// The format argument is ignored and the file is always a PNG, whereas the real control
		/// writes the format it is given.
		/// </summary>
		public void SaveImage(string imageFileName, ChartImageFormat format)
		{
			using (Bitmap image = new Bitmap(Width, Height))
			{
				using (Graphics g = Graphics.FromImage(image))
				{
					Draw(g);
				}
				// A stream, so that the file name maps like every other file the program writes.
				using (FileStream file = File.Create(imageFileName))
				{
					image.Save(file, ImageFormat.Png);
				}
			}
		}

		/// <summary>
		/// Only data points within 3 pixels on both axes are found, and ignoreTransparent and
		/// requestedElements are ignored. Anything else gives Nothing, whereas the real Chart also
		/// reports axes, titles, plot areas and other elements.
		/// </summary>
		public HitTestResult[] HitTest(int x, int y, bool ignoreTransparent, params ChartElementType[] requestedElements)
		{
			foreach (ChartArea area in ChartAreas)
			{
				foreach (Series s in Series)
				{
					foreach (DataPoint p in s.Points)
					{
						if (Math.Abs(area.AxisX.ValueToPixelPosition(p.XValue) - x) <= 3 && Math.Abs(area.AxisY.ValueToPixelPosition(p.YValues[0]) - y) <= 3)
							return new[] { new HitTestResult(ChartElementType.DataPoint, p, area) };
					}
				}
			}
			return new[] { new HitTestResult(ChartElementType.Nothing, null, null) };
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Draw(e.Graphics);
		}

		private void Draw(Graphics g)
		{
			g.SmoothingMode = AntiAliasing == AntiAliasingStyles.None ? SmoothingMode.None : SmoothingMode.AntiAlias;
			g.Clear(BackColor);
			int top = 4;
			foreach (Title t in Titles)
			{
				if (!t.Visible || string.IsNullOrEmpty(t.Text))
					continue;
				Font font = t.Font ?? Font;
				SizeF size = g.MeasureString(t.Text, font);
				using (Brush b = new SolidBrush(t.ForeColor))
					g.DrawString(t.Text, font, b, (Width - size.Width) / 2, top);
				top += (int)size.Height + 2;
			}
			// Only the first chart area is drawn, whereas the real control lays out and draws
			// every area.
			if (ChartAreas.Count > 0)
				DrawArea(g, ChartAreas[0], new Rectangle(0, top, Width, Height - top));
			foreach (Annotation a in Annotations)
				a.Draw(g, Width, Height);
		}

		private void DrawArea(Graphics g, ChartArea area, Rectangle bounds)
		{
			Axis ax = area.AxisX, ay = area.AxisY;
			// An axis whose MaximumAutoSize is 0 gets no room, so its labels are left out.
			string widest = AxisLabel(ay, ay.Maximum).Length > AxisLabel(ay, ay.Minimum).Length ? AxisLabel(ay, ay.Maximum) : AxisLabel(ay, ay.Minimum);
			SizeF label = ay.MaximumAutoSize > 0 ? g.MeasureString(widest, Font) : SizeF.Empty;
			SizeF xlabel = ax.MaximumAutoSize > 0 ? g.MeasureString(AxisLabel(ax, ax.Maximum), Font) : SizeF.Empty;
			Rectangle plot = Rectangle.FromLTRB(bounds.Left + (int)label.Width + 8, bounds.Top + (int)(label.Height / 2) + 2, bounds.Right - (int)xlabel.Width / 2 - 4, bounds.Bottom - (int)xlabel.Height - 8);
			ax.SetPlot(plot.Left, plot.Right);
			ay.SetPlot(plot.Bottom, plot.Top);
			if (area.BackColor != Color.Empty)
				using (Brush b = new SolidBrush(area.BackColor))
					g.FillRectangle(b, plot);
			using (Brush text = new SolidBrush(ForeColor))
			using (Pen grid = new Pen(Color.LightGray))
			using (Pen axis = new Pen(ForeColor))
			{
				// Five grid steps on each axis, labelled with the axis format.
				for (int i = 0; i <= 5; i++)
				{
					double vy = ay.Minimum + (ay.Maximum - ay.Minimum) * i / 5;
					float py = (float)ay.ValueToPixelPosition(vy);
					if (ay.MajorGrid.Enabled)
						using (Pen p = new Pen(ay.MajorGrid.LineColor))
							g.DrawLine(p, plot.Left, py, plot.Right, py);
					string sy = AxisLabel(ay, vy);
					if (ay.MaximumAutoSize > 0)
						g.DrawString(sy, Font, text, plot.Left - g.MeasureString(sy, Font).Width - 4, py - label.Height / 2);
					double vx = ax.Minimum + (ax.Maximum - ax.Minimum) * i / 5;
					float px = (float)ax.ValueToPixelPosition(vx);
					if (ax.MajorGrid.Enabled)
						using (Pen p = new Pen(ax.MajorGrid.LineColor))
							g.DrawLine(p, px, plot.Top, px, plot.Bottom);
					using (Pen p = new Pen(ax.MajorTickMark.LineColor))
						g.DrawLine(p, px, plot.Bottom - ax.MajorTickMark.Size, px, plot.Bottom + ax.MajorTickMark.Size);
					string sx = AxisLabel(ax, vx);
					if (ax.MaximumAutoSize > 0)
						g.DrawString(sx, Font, text, px - g.MeasureString(sx, Font).Width / 2, plot.Bottom + ax.MajorTickMark.Size + 1);
				}
				if (ax.MinorTickMark.Enabled && ax.MinorTickMark.IntervalType == DateTimeIntervalType.Hours && ax.MinorTickMark.Interval > 0)
				{
					DateTime start = DateTime.FromOADate(ax.Minimum);
					for (DateTime h = start.Date.AddHours(start.Hour + 1); h.ToOADate() < ax.Maximum; h = h.AddHours(ax.MinorTickMark.Interval))
					{
						float px = (float)ax.ValueToPixelPosition(h.ToOADate());
						g.DrawLine(axis, px, plot.Bottom, px, plot.Bottom + 3);
					}
				}
				g.DrawLine(axis, plot.Left, plot.Top, plot.Left, plot.Bottom);
				g.DrawLine(axis, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
			}
			Region clip = g.Clip;
			g.SetClip(plot);
			foreach (Series s in Series)
			{
				List<PointF> line = new List<PointF>();
				foreach (DataPoint p in s.Points)
					line.Add(new PointF((float)ax.ValueToPixelPosition(p.XValue), (float)ay.ValueToPixelPosition(p.YValues[0])));
				if (line.Count > 1)
					using (Pen pen = new Pen(s.Color, s.BorderWidth))
						g.DrawLines(pen, line.ToArray());
			}
			g.Clip = clip;
			foreach (Series s in Series)
				foreach (DataPoint p in s.Points)
					if (p.MarkerStyle != MarkerStyle.None)
						p.DrawMarker(g, (float)ax.ValueToPixelPosition(p.XValue), (float)ay.ValueToPixelPosition(p.YValues[0]));
			area.CursorX.Draw(g, plot, true);
			area.CursorY.Draw(g, plot, false);
		}

		private static string AxisLabel(Axis axis, double value)
		{
			if (axis.IsDate)
				return DateTime.FromOADate(value).ToString(axis.LabelStyle.Format);
			return value.ToString(axis.LabelStyle.Format);
		}
	}

	public class ChartAreaCollection : List<ChartArea>
	{
	}

	public class SeriesCollection : List<Series>
	{
	}

	public class AnnotationCollection : List<Annotation>
	{
	}

	public class DataPointCollection : List<DataPoint>
	{
		/// <summary>
		/// AddXY returns nothing here, whereas the real one returns the index of the new point.
		/// </summary>
		public void AddXY(double xValue, double yValue)
		{
			Add(new DataPoint(xValue, yValue));
		}
	}

	public class TitleCollection : List<Title>
	{
		// As in the real control, the string names the title; its text is set afterwards.
		public Title Add(string name)
		{
			Title title = new Title("");
			title.Name = name;
			Add(title);
			return title;
		}
	}

	public class ChartArea : IDisposable
	{
		public Axis AxisX { get; } = new Axis(true);
		public Axis AxisY { get; } = new Axis(false);
		public Cursor CursorX { get; } = new Cursor();
		public Cursor CursorY { get; } = new Cursor();
		public Color BackColor { get; set; }

		public void Dispose()
		{
		}
	}

	public class Axis
	{
		private float low, high;

		internal Axis(bool isDate)
		{
			IsDate = isDate;
		}

		internal bool IsDate { get; }
		public double Minimum { get; set; }
		/// <summary>
		/// Minimum 0 and Maximum 1 are fixed defaults with no automatic scaling, whereas the real
		/// Axis leaves both as NaN and scales to the data.
		/// </summary>
		public double Maximum { get; set; } = 1.0;
		public LabelStyle LabelStyle { get; } = new LabelStyle();
		public Grid MajorGrid { get; } = new Grid();
		public TickMark MajorTickMark { get; } = new TickMark();
		public TickMark MinorTickMark { get; } = new TickMark();
		/// <summary>
		/// IntervalOffsetType and IntervalOffset are stored but never read while drawing, whereas
		/// the real axis shifts its labels and grid by them.
		/// </summary>
		public DateTimeIntervalType IntervalOffsetType { get; set; }
		public double IntervalOffset { get; set; }
		public float MaximumAutoSize { get; set; } = 75f;

		internal void SetPlot(float minimumPixel, float maximumPixel)
		{
			low = minimumPixel;
			high = maximumPixel;
		}

		public double ValueToPixelPosition(double axisValue)
		{
			double span = Maximum > Minimum ? Maximum - Minimum : 1.0;
			return low + (axisValue - Minimum) / span * (high - low);
		}
	}

	public class LabelStyle
	{
		public string Format { get; set; } = "";
	}

	public class Grid
	{
		public Color LineColor { get; set; } = Color.Black;
		public bool Enabled { get; set; } = true;
	}

	public class TickMark
	{
		public TickMarkStyle TickMarkStyle { get; set; }
		public Color LineColor { get; set; } = Color.Black;
		public float Size { get; set; } = 1f;
		public DateTimeIntervalType IntervalType { get; set; }
		public double Interval { get; set; }
		public bool Enabled { get; set; } = true;
	}

	public class Cursor
	{
		private Point? position;

		public double Interval { get; set; } = 1.0;
		public Color LineColor { get; set; } = Color.Red;

		/// <summary>
		/// roundToBoundary is ignored, so the cursor stays at the rounded pixel, whereas the real
		/// Cursor snaps to its Interval when the flag is true.
		/// </summary>
		public void SetCursorPixelPosition(PointF point, bool roundToBoundary)
		{
			position = Point.Round(point);
		}

		internal void Draw(Graphics g, Rectangle plot, bool vertical)
		{
			if (!position.HasValue || LineColor.A == 0 || !plot.Contains(position.Value))
				return;
			using (Pen pen = new Pen(LineColor))
			{
				if (vertical)
					g.DrawLine(pen, position.Value.X, plot.Top, position.Value.X, plot.Bottom);
				else
					g.DrawLine(pen, plot.Left, position.Value.Y, plot.Right, position.Value.Y);
			}
		}
	}

	public class Series : IDisposable
	{
		public SeriesChartType ChartType { get; set; }
		public ChartValueType XValueType { get; set; }
		public Color Color { get; set; } = Color.Black;
		public int BorderWidth { get; set; } = 1;
		public DataPointCollection Points { get; } = new DataPointCollection();

		public void Dispose()
		{
		}
	}

	public class DataPoint
	{
		public DataPoint(double xValue, double yValue)
		{
			XValue = xValue;
			YValues = new[] { yValue };
		}

		public double XValue { get; set; }
		public double[] YValues { get; set; }
		public MarkerStyle MarkerStyle { get; set; }
		public int MarkerSize { get; set; } = 5;
		public Color MarkerColor { get; set; }

		internal void DrawMarker(Graphics g, float x, float y)
		{
			float r = MarkerSize / 2f;
			using (Brush b = new SolidBrush(MarkerColor))
			{
				if (MarkerStyle == MarkerStyle.Circle)
				{
					g.FillEllipse(b, x - r, y - r, MarkerSize, MarkerSize);
					return;
				}
				// Diamond and triangle are plain polygons; stars alternate outer and inner points.
				int corners = MarkerStyle == MarkerStyle.Diamond ? 4 : MarkerStyle == MarkerStyle.Triangle ? 3 : MarkerStyle == MarkerStyle.Star6 ? 12 : 20;
				bool star = corners > 4;
				PointF[] shape = new PointF[corners];
				for (int i = 0; i < corners; i++)
				{
					double angle = Math.PI * 2 * i / corners - Math.PI / 2;
					float radius = star && i % 2 == 1 ? r / 2 : r;
					shape[i] = new PointF(x + (float)(radius * Math.Cos(angle)), y + (float)(radius * Math.Sin(angle)));
				}
				g.FillPolygon(b, shape);
			}
		}
	}

	public class Title
	{
		public Title(string text)
		{
			Text = text;
		}

		public string Name { get; set; }
		public string Text { get; set; }
		public Font Font { get; set; }
		public Color ForeColor { get; set; } = Color.Black;
		public bool Visible { get; set; } = true;
	}

	public abstract class Annotation
	{
		public string Name { get; set; }
		public Font Font { get; set; }
		public Color ForeColor { get; set; } = Color.Black;
		public double X { get; set; } = double.NaN;
		public double Y { get; set; } = double.NaN;
		public double AnchorX { get; set; } = double.NaN;
		public double AnchorY { get; set; } = double.NaN;

		internal abstract void Draw(Graphics g, int width, int height);
	}

	public class TextAnnotation : Annotation
	{
		public string Text { get; set; } = "";

		// X and Y place the text's top left corner, AnchorX and AnchorY its centre; both are in
		// percent of the chart.
		internal override void Draw(Graphics g, int width, int height)
		{
			Font font = Font ?? Control.DefaultFont;
			SizeF size = g.MeasureString(Text, font);
			float x = double.IsNaN(X) ? (float)(AnchorX * width / 100) - size.Width / 2 : (float)(X * width / 100);
			float y = double.IsNaN(Y) ? (float)(AnchorY * height / 100) - size.Height / 2 : (float)(Y * height / 100);
			using (Brush b = new SolidBrush(ForeColor))
				g.DrawString(Text, font, b, x, y);
		}
	}

	public class HitTestResult
	{
		internal HitTestResult(ChartElementType type, object element, ChartArea area)
		{
			ChartElementType = type;
			Object = element;
			ChartArea = area;
		}

		public ChartElementType ChartElementType { get; }
		public object Object { get; }
		public ChartArea ChartArea { get; }
	}
}
