/*
 * Collects a support request into the static support holder.
 */
using System;
using System.Windows.Forms;

namespace GenericHid
{
	/// <summary>
	/// Asks for the support request that Options (SupportZIP_Click) sends with the support package.
	/// The answer goes into the static support holder; a cancelled dialog leaves support.subject
	/// empty, which the caller takes as "no ticket".
	/// </summary>
	public class Ticket : System.Windows.Forms.Form
	{
		private Label label1;
		private Label label2;
		private TextBox Subject;
		private TextBox Description;
		private CheckBox ForumChecked;
		private Button btnOK;
		private Button btnCancel;

		public Ticket()
		{
			InitializeComponent();
			// The holder is reset before the dialog is shown, so values from an earlier ticket
			// never survive a Cancel.
			support.subject = "";
			support.description = "";
			support.forumChecked = false;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// The text is trimmed, so a subject of only spaces reads as "no ticket".
			support.subject = Subject.Text.Trim();
			support.description = Description.Text.Trim();
			support.forumChecked = ForumChecked.Checked;
			Close();
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.label2 = new Label();
			this.Subject = new TextBox();
			this.Description = new TextBox();
			this.ForumChecked = new CheckBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Size = new System.Drawing.Size(400, 18);
			this.label1.Text = "Subject";
			this.Subject.Location = new System.Drawing.Point(12, 32);
			this.Subject.MaxLength = 80;
			this.Subject.Size = new System.Drawing.Size(400, 22);
			this.label2.Location = new System.Drawing.Point(12, 62);
			this.label2.Size = new System.Drawing.Size(400, 18);
			this.label2.Text = "Describe the problem";
			this.Description.Location = new System.Drawing.Point(12, 82);
			this.Description.Multiline = true;
			this.Description.ScrollBars = ScrollBars.Vertical;
			this.Description.Size = new System.Drawing.Size(400, 140);
			this.ForumChecked.Location = new System.Drawing.Point(12, 230);
			this.ForumChecked.Size = new System.Drawing.Size(400, 22);
			this.ForumChecked.Text = "I have searched the forum for this problem";
			this.btnOK.Location = new System.Drawing.Point(256, 262);
			this.btnOK.Size = new System.Drawing.Size(75, 28);
			this.btnOK.Text = "OK";
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(337, 262);
			this.btnCancel.Size = new System.Drawing.Size(75, 28);
			this.btnCancel.Text = "Cancel";
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(424, 302);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Subject);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.Description);
			this.Controls.Add(this.ForumChecked);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Text = "Support Ticket";
			this.ResumeLayout(false);
		}
	}
}
