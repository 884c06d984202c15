/*
 * A progress window built in code: a title, a status line and a progress bar. Startup calls
 * setLoadStatus and updateProgress, and each call repaints the window before it returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GenericHid
{
	/// <summary>
	/// Shown while Startup runs: a status line and a progress bar.
	/// Startup holds the UI thread, so each change is painted at once.
	/// </summary>
	public class SplashScreen : Form
	{
		private Label title;
		private Label status;
		private ProgressBar progress;

		public SplashScreen()
		{
			title = new Label();
			status = new Label();
			progress = new ProgressBar();
			title.Font = new Font(title.Font.FontFamily, 14f, FontStyle.Bold);
			title.Location = new Point(12, 8);
			title.Size = new Size(336, 28);
			title.Text = "VIS Reader";
			status.Location = new Point(12, 40);
			status.Size = new Size(336, 20);
			status.Text = "Starting...";
			progress.Location = new Point(12, 70);
			progress.Size = new Size(336, 20);
			Controls.Add(title);
			Controls.Add(status);
			Controls.Add(progress);
			ClientSize = new Size(360, 110);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			// With no control box there is no close button, so only code closes the window.
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "VIS Reader";
		}

		public void setLoadStatus(string text)
		{
			status.Text = text;
			Repaint();
		}

		public void updateProgress(int percent)
		{
			// The value is clamped first, because ProgressBar throws when it is outside 0 to 100.
			// For example, 120 shows as 100 and -5 as 0.
			progress.Value = Math.Max(0, Math.Min(100, percent));
			Repaint();
		}

		private void Repaint()
		{
			// Refresh paints at once, where Invalidate would wait for a message loop that is not
			// running.
			Refresh();
			foreach (Control control in Controls)
			{
				control.Refresh();
			}
		}
	}
}
