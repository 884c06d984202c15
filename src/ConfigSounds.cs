using System;
using System.Data.Linq;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using Microsoft.Win32;
using GenericHid.Properties;

namespace GenericHid
{
	/// <summary>
	/// Dialog linking events to WAV files. Each Sounds row belongs to one event by EventID; an
	/// event without a row has no sound.
	/// </summary>
	public class ConfigSounds : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set while SoundEvents_SelectedIndexChanged refreshes the controls; EnableSound_Click
		/// writes to the database only while it is false.
		/// </summary>
		bool changingItem;

		#region Constructor, Destructor, and InitializeComponent

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListBox SoundEvents;
		private System.Windows.Forms.Label EventDesc;
		private System.Windows.Forms.TextBox SoundPath;
		private System.Windows.Forms.Button FileBrowse;
		private System.Windows.Forms.OpenFileDialog SoundFile;
		private Label label1;
		private Button EnableSound;
		private Button Preview;

		public ConfigSounds()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// populate list with events
			var vis = new VISReader(options.SQLConnectString);
			// The list shows friendly names and is sorted, so list position says nothing about
			// EventID. Every handler looks the event up again by name.
			foreach (Events ev in vis.Events)
			{
				SoundEvents.Items.Add(ev.EventFriendlyName);
			}
			vis.Dispose();			
			// load saved window position if there is one.
			Microsoft.Win32.RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
			// A missing value comes back empty and GeometryFromString then leaves the designer
			// position.
			var stringOutputLocation = (System.String)rkey.GetValue("VISsoundsLocation", "");
			rkey.Close();
			GeometryFromString(stringOutputLocation, this);
		}


		/// <summary>
		/// True when the window fits inside the virtual screen's width and height counted from
		/// zero, so monitors at negative coordinates are rejected.
		/// </summary>
		static bool GeometryIsBizarreLocation(System.Drawing.Point loc, System.Drawing.Size size)
		{
			// don't allow windows to appear in whacko locations, such as miles away from the visible screen
			// works OK for windows that are bigger than a screen too
			bool answer = true;
			if ((loc.X < 0) || (loc.Y < 0))
				answer = false;
			else if (loc.X + size.Width > SystemInformation.VirtualScreen.Width)
				answer = false;
			else if (loc.Y + size.Height > SystemInformation.VirtualScreen.Height)
				answer = false;
			return answer;
		}


		static bool GeometryIsBizarreSize(System.Drawing.Size size)
		{
			// don't allow windows to be larger than the current screen dims.
			// (at least currently we don't allow this on a multi-monitor setup)
			if (size.Height > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
				return false;
			if (size.Width > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width)
				return false;
			return true;
		}



		/// <summary>
		/// Expects the five-part string from GeometryToString; fewer parts or a non-numeric field
		/// throws. A Minimized state matches neither branch and keeps the designer default.
		/// </summary>
		static void GeometryFromString(string thisWindowGeometry, System.Windows.Forms.Form formIn)
		{
			// set the location and size of the form based on the x|y|width|height|windowstate string data (probably from the windows registry).

			if (String.IsNullOrEmpty(thisWindowGeometry))
				return;

			var geometryParts = thisWindowGeometry.Split('|');
			string windowState = geometryParts[4];
			if (windowState == "Normal")
			{
				var p = new System.Drawing.Point(int.Parse(geometryParts[0]), int.Parse(geometryParts[1]));
				var s = new System.Drawing.Size(int.Parse(geometryParts[2]), int.Parse(geometryParts[3]));

				// don't allow windows to appear in whacko locations, such as miles away from the visible screen, or WAY too big
				bool isBizarre = GeometryIsBizarreLocation(p, s);
				bool isBiggerize = GeometryIsBizarreSize(s);

				// Ignore the save data if it's bizarro, leave it to default from the designer
				if (isBizarre)
				{
					formIn.Location = p;
					formIn.StartPosition = FormStartPosition.Manual;
					formIn.WindowState = FormWindowState.Normal;
				}
			}
			else if (windowState == "Maximized")
			{
				// (Size is the "restored size", so let the OS keep track of that when window is maximized,
				// by not setting the Size property here)
				formIn.Location = new Point(100, 100);
				formIn.StartPosition = FormStartPosition.Manual;
				formIn.WindowState = FormWindowState.Maximized;
			}
		}



		static string GeometryToString(Form mainForm)
		{
			//used to record window size settings when closing
			string geometry = mainForm.Location.X.ToString() + "|" + mainForm.Location.Y.ToString() + "|" + mainForm.Size.Width.ToString() + "|" + mainForm.Size.Height.ToString() + "|" + mainForm.WindowState.ToString();

			return geometry;
		}

		#endregion
		#region GUI Components


		private void SoundEvents_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// to prevent from enable/disable sound writing back to the database when we are changing the item
			changingItem = true;

			Sounds ss = null;

			VISReader vis = new VISReader(options.SQLConnectString);
			// get the selected event
			Events ev = vis.Events
				.Where(evs => evs.EventFriendlyName == SoundEvents.Text)
				.First();
			// display the description of the selected event
			EventDesc.Text = ev.EventDescription;

			// get the sound file path for the event if it is already assigned
			try
			{
				// First throws when the event has no sound row. The empty catch turns that into ss
				// staying null, which the code below reads as no sound assigned.
				ss = vis.Sounds.Where(sos => ev.EventID == sos.EventID).First();
			}
			catch { }


			// if there is already a soundfile for this event
			if (ss != null)
			{
				// enable play button and sound switch
				EnableSound.Enabled = true;
				Preview.Enabled = true;

				// display path to soundfile
				SoundPath.Text = ss.SoundFile;

				if (ss.Enabled)
				{
					EnableSound.Image = Resources.soundon;
				}
				else
				{
					EnableSound.Image = Resources.soundoff;
				}
			}
			else
			{
				// disable play button and sound switch
				EnableSound.Enabled = false;
				Preview.Enabled = false;
				EnableSound.Image = Resources.soundoff;
				// clear sound file path
				SoundPath.Text = "";
			}
			vis.Dispose();
			changingItem = false;
		}


		private void FileBrowse_Click(object sender, System.EventArgs e)
		{
			// only open if an event is selected
			if (SoundEvents.SelectedIndex >= 0)
				SoundFile.ShowDialog();
		}

		private void SoundFile_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//stores index of the selected event, so later the selector item can be set back to this index
			Int32 itemindex = SoundEvents.SelectedIndex;
			SoundPath.Text = SoundFile.FileNames[0];

			// if the soundfile exists, we save its path (or update if the sound for this event already exists)
			if (System.IO.File.Exists(SoundPath.Text))
			{
				Sounds ss = null;
				bool NewEntry = false;
				var vis = new VISReader(options.SQLConnectString);
				// get the intended event
				var ev = vis.Events
					.Where(evs => evs.EventFriendlyName == SoundEvents.Text)
					.First();

				// check if there's already a soundfile assigned to this event
				try
				{
					ss = vis.Sounds.Where(sos => ev.EventID == sos.EventID).First();
				}
				catch { }
				// if there's no sound assigned
				if (ss == null)
				{
					// A new row starts switched off; the user turns it on with EnableSound.
					NewEntry = true;
					ss = new Sounds();
					ss.EventID = ev.EventID;
					ss.Enabled = false;
					ss.LastPlayed = new DateTime(2014, 1, 1, 0, 0, 0);
				}

				ss.SoundFile = SoundPath.Text;
				if (NewEntry)
				{
					// An existing row is already tracked by the context, so SubmitChanges saves
					// its new path without an insert.
					vis.Sounds.InsertOnSubmit(ss);
				}
				// With ContinueOnConflict every change is attempted, and any conflicts are
				// reported together in one exception afterwards.
				vis.SubmitChanges(ConflictMode.ContinueOnConflict);

				vis.Dispose();

				// trick to refresh the enabled/disabled status
				// first we set the selector to another item
				SoundEvents.SelectedIndex = itemindex == 1 ? 0 : 1;
				// then set back to the intended item
				SoundEvents.SelectedIndex = itemindex;
			}
		}

		private void ConfigSounds_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// save window size when closing
			string geometry = GeometryToString(this);

			Microsoft.Win32.RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\VIS\\VISReader\\WinPos");
			rkey.SetValue("VISsoundsLocation", geometry, RegistryValueKind.String);
			rkey.Close();
		}

		private void EnableSound_Click(object sender, EventArgs e)
		{
			if (changingItem == false)
			{
				Sounds ss = null;
				var vis = new VISReader(options.SQLConnectString);
				var ev = vis.Events
				.Where(evs => evs.EventFriendlyName == SoundEvents.Text)
				.First();

				// get the sound file path for the event if it is already assigned
				try
				{
					ss = vis.Sounds.Where(sos => ev.EventID == sos.EventID).First();
				}
				catch { }

				// if there's already a sound assigned to the selected event
				if (ss != null)
				{
					// if it's enabled switch image
					if (ss.Enabled == true)
					{
						EnableSound.Image = Resources.soundoff;
						ss.Enabled = false;
					}
					else
					{
						EnableSound.Image = Resources.soundon;
						ss.Enabled = true;
					}
					vis.SubmitChanges(ConflictMode.ContinueOnConflict);
				}
				vis.Dispose();
			}
		}

		private void Preview_Click(object sender, EventArgs e)
		{
			// Plays the path now in the text box, which the user may have edited since the stored
			// path was shown.
			using (var sp = new SoundPlayer(SoundPath.Text))
			{
				if (File.Exists(SoundPath.Text))
					sp.Play();
			}
		}

		#endregion

		// clean up any resources being used
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigSounds));
			this.SoundEvents = new System.Windows.Forms.ListBox();
			this.EventDesc = new System.Windows.Forms.Label();
			this.SoundPath = new System.Windows.Forms.TextBox();
			this.FileBrowse = new System.Windows.Forms.Button();
			this.SoundFile = new System.Windows.Forms.OpenFileDialog();
			this.label1 = new System.Windows.Forms.Label();
			this.Preview = new System.Windows.Forms.Button();
			this.EnableSound = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// SoundEvents
			// 
			this.SoundEvents.FormattingEnabled = true;
			this.SoundEvents.ItemHeight = 16;
			this.SoundEvents.Location = new System.Drawing.Point(13, 13);
			this.SoundEvents.Name = "SoundEvents";
			this.SoundEvents.Size = new System.Drawing.Size(448, 212);
			this.SoundEvents.Sorted = true;
			this.SoundEvents.TabIndex = 0;
			this.SoundEvents.SelectedIndexChanged += new System.EventHandler(this.SoundEvents_SelectedIndexChanged);
			// 
			// EventDesc
			// 
			this.EventDesc.AutoSize = true;
			this.EventDesc.Location = new System.Drawing.Point(13, 237);
			this.EventDesc.Name = "EventDesc";
			this.EventDesc.Size = new System.Drawing.Size(134, 16);
			this.EventDesc.TabIndex = 1;
			this.EventDesc.Text = "Description of Event";
			// 
			// SoundPath
			// 
			this.SoundPath.Location = new System.Drawing.Point(13, 267);
			this.SoundPath.Name = "SoundPath";
			this.SoundPath.Size = new System.Drawing.Size(597, 22);
			this.SoundPath.TabIndex = 2;
			// 
			// FileBrowse
			// 
			this.FileBrowse.Location = new System.Drawing.Point(616, 266);
			this.FileBrowse.Name = "FileBrowse";
			this.FileBrowse.Size = new System.Drawing.Size(30, 23);
			this.FileBrowse.TabIndex = 3;
			this.FileBrowse.Text = "...";
			this.FileBrowse.UseVisualStyleBackColor = true;
			this.FileBrowse.Click += new System.EventHandler(this.FileBrowse_Click);
			// 
			// SoundFile
			// 
			this.SoundFile.DefaultExt = "wav";
			this.SoundFile.Filter = "WAV Files|*.wav";
			this.SoundFile.RestoreDirectory = true;
			this.SoundFile.Title = "Select Sound File";
			this.SoundFile.FileOk += new System.ComponentModel.CancelEventHandler(this.SoundFile_FileOk);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(467, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(251, 224);
			this.label1.TabIndex = 6;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// Preview
			// 
			this.Preview.Image = ((System.Drawing.Image)(resources.GetObject("Preview.Image")));
			this.Preview.Location = new System.Drawing.Point(652, 267);
			this.Preview.Name = "Preview";
			this.Preview.Size = new System.Drawing.Size(26, 22);
			this.Preview.TabIndex = 9;
			this.Preview.UseVisualStyleBackColor = true;
			this.Preview.Click += new System.EventHandler(this.Preview_Click);
			// 
			// EnableSound
			// 
			this.EnableSound.Image = global::GenericHid.Properties.Resources.soundoff;
			this.EnableSound.Location = new System.Drawing.Point(684, 267);
			this.EnableSound.Name = "EnableSound";
			this.EnableSound.Size = new System.Drawing.Size(26, 22);
			this.EnableSound.TabIndex = 8;
			this.EnableSound.UseVisualStyleBackColor = true;
			this.EnableSound.Click += new System.EventHandler(this.EnableSound_Click);
			// 
			// ConfigSounds
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(721, 299);
			this.Controls.Add(this.Preview);
			this.Controls.Add(this.EnableSound);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.FileBrowse);
			this.Controls.Add(this.SoundPath);
			this.Controls.Add(this.EventDesc);
			this.Controls.Add(this.SoundEvents);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigSounds";
			this.Text = "Configure Sounds";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigSounds_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
