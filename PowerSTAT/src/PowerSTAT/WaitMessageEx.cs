using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// A small window with a message and a progress bar, shown while data is loaded or saved.
	/// The caller sets Message and NumberOfSteps, calls Reset, then PerformStep once per step.
	/// </summary>
	public class WaitMessageEx : System.Windows.Forms.Form
	{
		private Label lblMessage;
		private ProgressBar progressBar1;

		public WaitMessageEx(string strTitle)
		{
			InitializeComponent();
			this.Text = strTitle;
		}

		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.progressBar1 = new ProgressBar();
			this.SuspendLayout();
			this.lblMessage.Location = new Point(12, 12);
			this.lblMessage.Size = new Size(336, 32);
			this.lblMessage.Name = "lblMessage";
			this.progressBar1.Location = new Point(12, 50);
			this.progressBar1.Size = new Size(336, 20);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Minimum = 0;
			this.progressBar1.Maximum = 1;
			this.progressBar1.Step = 1;
			this.ClientSize = new Size(360, 84);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.progressBar1);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Name = "WaitMessageEx";
			this.ResumeLayout(false);
		}

		public string Message
		{
			get { return lblMessage.Text; }
			set
			{
				lblMessage.Text = value;
				RefreshIfShown();
			}
		}

		/// <summary>
		/// The number of PerformStep calls that fill the bar (at least one).
		/// </summary>
		public int NumberOfSteps
		{
			get { return progressBar1.Maximum; }
			set
			{
				int iMax = Math.Max(1, value);
				if (progressBar1.Value > iMax)
					progressBar1.Value = 0;
				progressBar1.Maximum = iMax;
			}
		}

		public void Reset()
		{
			progressBar1.Value = 0;
			RefreshIfShown();
		}

		/// <summary>
		/// Advances the bar by one; past the end it starts again from empty, since callers may
		/// step more often than they announced.
		/// </summary>
		public void PerformStep()
		{
			if (progressBar1.Value >= progressBar1.Maximum)
				progressBar1.Value = 0;
			progressBar1.Value = progressBar1.Value + 1;
			RefreshIfShown();
		}

		private void RefreshIfShown()
		{
			if (this.Visible && this.IsHandleCreated && !this.InvokeRequired)
			{
				this.Refresh();
			}
		}
	}
}
