using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PowerSTAT.Languages;			// for local language support

namespace PowerSTAT
{
	/// <summary>
	/// Asks how recurrent pulses are to be added: NumPulses pulse steps, placed in a new loop that
	/// repeats NumLoops times, or straight into the experiment when NumLoops is 0. Cancel leaves
	/// both at 0, so nothing is added.
	/// </summary>
	public class RecurrentQuestions : Form
	{
		private const int m_iMaxLoops = 3800;
		private const int m_iMaxPulses = 100;

		private int m_iNumLoops = 0;
		private int m_iNumPulses = 0;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Label lblNumLoops;
		private System.Windows.Forms.Label lblNumPulses;
		private System.Windows.Forms.TextBox tbNumLoops;
		private System.Windows.Forms.TextBox tbNumPulses;

		public RecurrentQuestions()
		{
			InitializeComponent();
			LocalLanguageSupport();
		}

		private void LocalLanguageSupport()
		{
			this.Text = Strings.RecurrentPulsing;
			this.lblNumLoops.Text = Strings.NumberOfLoops;
			this.lblNumPulses.Text = Strings.NumberOfPulses;
			this.OKBtn.Text = Strings.OK;
			this.CancelBtn.Text = Strings.Cancel;
		}

		/// <summary>
		/// Times the loop around the pulses repeats; 0 adds the pulses without a loop.
		/// </summary>
		public int NumLoops
		{
			get{ return m_iNumLoops; }
		}

		/// <summary>
		/// Number of pulse steps to add.
		/// </summary>
		public int NumPulses
		{
			get{ return m_iNumPulses; }
		}

		/// <summary>
		/// Empty text, text that is not a whole number, or a number past Int32 gives -1.
		/// </summary>
		private static int ParseCount(string strText)
		{
			int iValue;
			if (!int.TryParse(strText, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.CurrentCulture, out iValue))
				return -1;
			return iValue;
		}

		/// <summary>
		/// Returns the message for the first value out of range, or null when both are valid.
		/// </summary>
		private string ValidateCounts(int iLoops, int iPulses)
		{
			if (iLoops < 0 || iLoops >= m_iMaxLoops)
				return Strings.PleaseNumberLessThan3800;
			if (iPulses < 2)
				return Strings.PleaseNumber2OrGreaterNumberOfPulses;
			if (iPulses >= m_iMaxPulses)
				return Strings.PleaseNumberLessThan100;
			return null;
		}

		/// <summary>
		/// Only digits and backspace may be typed; pasted text is checked again on OK.
		/// </summary>
		private void tbCount_KeyPress(object sender, KeyPressEventArgs e)
		{
			if ( char.IsDigit(e.KeyChar) || e.KeyChar == (char)('\b') )
				e.Handled = false;
			else
				e.Handled = true;
		}

		/// <summary>
		/// The counts are taken only when both are valid; otherwise the dialog stays open with a
		/// message naming the rule.
		/// </summary>
		private void OKBtn_Click(object sender, EventArgs e)
		{
			int iLoops = ParseCount(tbNumLoops.Text);
			int iPulses = ParseCount(tbNumPulses.Text);
			string strError = ValidateCounts(iLoops, iPulses);
			if (strError != null)
			{
				MessageBox.Show(this, strError, Strings.RecurrentPulsing, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.DialogResult = DialogResult.None;
				return;
			}
			m_iNumLoops = iLoops;
			m_iNumPulses = iPulses;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void CancelBtn_Click(object sender, EventArgs e)
		{
			m_iNumLoops = 0;
			m_iNumPulses = 0;
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.OKBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.lblNumLoops = new System.Windows.Forms.Label();
			this.lblNumPulses = new System.Windows.Forms.Label();
			this.tbNumLoops = new System.Windows.Forms.TextBox();
			this.tbNumPulses = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblNumLoops
			// 
			this.lblNumLoops.AutoSize = true;
			this.lblNumLoops.Location = new System.Drawing.Point(20, 20);
			this.lblNumLoops.Name = "lblNumLoops";
			this.lblNumLoops.Size = new System.Drawing.Size(86, 13);
			this.lblNumLoops.TabIndex = 0;
			this.lblNumLoops.Text = "Number of Loops";
			// 
			// tbNumLoops
			// 
			this.tbNumLoops.Location = new System.Drawing.Point(136, 17);
			this.tbNumLoops.Name = "tbNumLoops";
			this.tbNumLoops.Size = new System.Drawing.Size(50, 20);
			this.tbNumLoops.TabIndex = 1;
			this.tbNumLoops.Text = "1";
			this.tbNumLoops.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbCount_KeyPress);
			// 
			// lblNumPulses
			// 
			this.lblNumPulses.AutoSize = true;
			this.lblNumPulses.Location = new System.Drawing.Point(20, 50);
			this.lblNumPulses.Name = "lblNumPulses";
			this.lblNumPulses.Size = new System.Drawing.Size(89, 13);
			this.lblNumPulses.TabIndex = 2;
			this.lblNumPulses.Text = "Number of Pulses";
			// 
			// tbNumPulses
			// 
			this.tbNumPulses.Location = new System.Drawing.Point(136, 47);
			this.tbNumPulses.Name = "tbNumPulses";
			this.tbNumPulses.Size = new System.Drawing.Size(50, 20);
			this.tbNumPulses.TabIndex = 3;
			this.tbNumPulses.Text = "2";
			this.tbNumPulses.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbCount_KeyPress);
			// 
			// OKBtn
			// 
			this.OKBtn.Location = new System.Drawing.Point(30, 85);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(75, 23);
			this.OKBtn.TabIndex = 4;
			this.OKBtn.Text = "OK";
			this.OKBtn.UseVisualStyleBackColor = true;
			this.OKBtn.Click += new System.EventHandler(this.OKBtn_Click);
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Location = new System.Drawing.Point(111, 85);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(75, 23);
			this.CancelBtn.TabIndex = 5;
			this.CancelBtn.Text = "Cancel";
			this.CancelBtn.UseVisualStyleBackColor = true;
			this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
			// 
			// RecurrentQuestions
			// 
			this.AcceptButton = this.OKBtn;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(210, 125);
			this.ControlBox = false;
			this.Controls.Add(this.lblNumLoops);
			this.Controls.Add(this.tbNumLoops);
			this.Controls.Add(this.lblNumPulses);
			this.Controls.Add(this.tbNumPulses);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.CancelBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecurrentQuestions";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Recurrent Pulsing";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
