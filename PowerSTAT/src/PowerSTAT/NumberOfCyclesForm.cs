/*
 * Modal dialog that asks for a positive whole number of cycles. Key presses are filtered to digits
 * and backspace. Each text change re-parses the box into m_iNumCycles and enables OK only for
 * values of 1 or more. The caller reads NumCycles after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PowerSTAT.Languages;			// for local language support


namespace PowerSTAT
{
	public class NumberOfCyclesForm : Form
	{
	    /// <summary>
	    /// Starts at 1 to match the box's initial text, because the TextChanged handler is attached
	    /// after that text is set and does not run for it.
	    /// </summary>
	    private int m_iNumCycles = 1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Label lblNumCycles;
		private System.Windows.Forms.TextBox tbNumCycles;
	  

		public NumberOfCyclesForm()
		{
			InitializeComponent();
			LocalLanguageSupport();
		}

		/// <summary>
		/// The caption is assigned after LocalLanguageSupport so that it replaces the localized
		/// title.
		/// </summary>
		public NumberOfCyclesForm(string CaptionTitle)
		{
			InitializeComponent();
			LocalLanguageSupport();
			this.Text = CaptionTitle;
		}

		/// <summary>
		/// Must run after InitializeComponent, which creates the controls it relabels.
		/// </summary>
		private void LocalLanguageSupport()
		{
			this.Text = Strings.EnterTheNumberOfCycles;
			this.lblNumCycles.Text = Strings.NumberOfCycles;
			this.OKBtn.Text = Strings.OK;
			this.CancelBtn.Text = Strings.Cancel;
		}

		public int NumCycles
		{
			get{ return m_iNumCycles; }
		}

		/// <summary>
		/// Make sure the cell is a number
		/// </summary>
		private void tbNumCycles_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Backspace passes through so digits can still be erased.
			if ( char.IsDigit(e.KeyChar) || e.KeyChar == (char)('\b') )
				e.Handled = false;
			else
				e.Handled = true;
		}

		/// <summary>
		/// Save the new number of cycles, OK is only enabled when it is at least 1
		/// </summary>
		private void tbNumCycles_TextChanged(object sender, EventArgs e)
		{
			
			// Empty text throws FormatException and values above int.MaxValue throw
			// OverflowException, and both fall to 0. For example, "" gives 0 and disables OK,
			// while "12" gives 12 and enables it.
			try
			{
				m_iNumCycles = System.Convert.ToInt32(tbNumCycles.Text);
			}
			catch( Exception )
			{
				m_iNumCycles = 0;
			}

			if (m_iNumCycles < 1)
			{
				OKBtn.Enabled = false;
			}
			else
			{
				OKBtn.Enabled = true;
			}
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
			this.lblNumCycles = new System.Windows.Forms.Label();
			this.tbNumCycles = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.Location = new System.Drawing.Point(10, 63);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(75, 23);
			this.OKBtn.TabIndex = 1;
			this.OKBtn.Text = "OK";
			this.OKBtn.UseVisualStyleBackColor = true;
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Location = new System.Drawing.Point(91, 63);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(75, 23);
			this.CancelBtn.TabIndex = 2;
			this.CancelBtn.Text = "Cancel";
			this.CancelBtn.UseVisualStyleBackColor = true;
			// 
			// lblNumCycles
			// 
			this.lblNumCycles.AutoSize = true;
			this.lblNumCycles.Location = new System.Drawing.Point(30, 27);
			this.lblNumCycles.Name = "lblNumCycles";
			this.lblNumCycles.Size = new System.Drawing.Size(90, 13);
			this.lblNumCycles.TabIndex = 0;
			this.lblNumCycles.Text = "Number of Cycles";
			// 
			// tbNumCycles
			// 
			this.tbNumCycles.Location = new System.Drawing.Point(126, 24);
			this.tbNumCycles.Name = "tbNumCycles";
			this.tbNumCycles.Size = new System.Drawing.Size(40, 20);
			this.tbNumCycles.TabIndex = 0;
			this.tbNumCycles.Text = "1";
			this.tbNumCycles.TextChanged += new System.EventHandler(tbNumCycles_TextChanged);
			this.tbNumCycles.KeyPress += new System.Windows.Forms.KeyPressEventHandler(tbNumCycles_KeyPress);
			// 
			// NumberOfCyclesForm
			// 
			this.AcceptButton = this.OKBtn;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;	
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(184, 108);
			this.ControlBox = false;
			this.Controls.Add(this.tbNumCycles);
			this.Controls.Add(this.lblNumCycles);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OKBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NumberOfCyclesForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Enter the Number of Cycles";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
