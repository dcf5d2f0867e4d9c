/*
 * Modal dialog that asks for a whole number of steps of at least 1. Key presses other than digits
 * and backspace are dropped. Each text change re-parses the box into m_iNumSteps and enables OK
 * only for values of 1 or more, and the caller reads NumSteps after the dialog returns.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace PowerSTAT
{
	public class NumberOfStepsForm : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;
        private Button OKBtn;
        private Button CancelBtn;
        private Label lblNumSteps;
        private TextBox tbNumSteps;
        /// <summary>
        /// Starts at 1 to match the box's initial text, because TextChanged is attached after that
        /// text is set and so does not run for it.
        /// </summary>
        int m_iNumSteps = 1;

        #region Dispose and InitializeComponent

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
 
        private void InitializeComponent()
        {
            this.OKBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.lblNumSteps = new System.Windows.Forms.Label();
            this.tbNumSteps = new System.Windows.Forms.TextBox();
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
            // lblNumSteps
            // 
            this.lblNumSteps.AutoSize = true;
            this.lblNumSteps.Location = new System.Drawing.Point(30, 27);
            this.lblNumSteps.Name = "lblNumSteps";
            this.lblNumSteps.Size = new System.Drawing.Size(86, 13);
            this.lblNumSteps.TabIndex = 0;
            this.lblNumSteps.Text = "Number of Steps";
            // 
            // tbNumSteps
            // 
            this.tbNumSteps.Location = new System.Drawing.Point(126, 24);
            this.tbNumSteps.Name = "tbNumSteps";
            this.tbNumSteps.TabIndex = 0;
            this.tbNumSteps.Text = "1";
            this.tbNumSteps.Size = new System.Drawing.Size(40, 20);
            this.tbNumSteps.TextChanged += new System.EventHandler(this.tbNumSteps_TextChanged);
            this.tbNumSteps.KeyPress +=new KeyPressEventHandler(tbNumSteps_KeyPress);
            //
            // NumberOfStepsForm
            //
            this.AcceptButton = OKBtn;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = CancelBtn;
            this.ClientSize = new System.Drawing.Size(184, 108);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] { tbNumSteps, this.lblNumSteps,
                this.CancelBtn, this.OKBtn, });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NumberOfStepsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Enter the Number of Steps";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Constructor/Destructor

        public NumberOfStepsForm()
		{
			InitializeComponent();
            LocalLanguageSupport();
		}

        public NumberOfStepsForm(string CaptionTitle)
        {
            InitializeComponent();
            LocalLanguageSupport();
            // Set after LocalLanguageSupport so that the given caption replaces the translated
            // default title.
            this.Text = CaptionTitle;  // set whatever is passed in to the caption title
        }

        private void LocalLanguageSupport()
        {
            this.Text = Languages.Strings.EnterTheNumberOfSteps;
            this.lblNumSteps.Text = Languages.Strings.NumberOfSteps;
            this.OKBtn.Text = Languages.Strings.OK;
            this.CancelBtn.Text = Languages.Strings.Cancel;
        }


        public int NumSteps
        {
            get { return m_iNumSteps; }
        }

        #endregion

        #region Event Handlers

        private void tbNumSteps_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Dropping every other key keeps typed input numeric; pasted text is still checked by
            // the TextChanged handler.
            if (char.IsDigit(e.KeyChar) || e.KeyChar == 8)  // digit or backspace
                e.Handled = false;
            else
                e.Handled = true;
        }

        private void tbNumSteps_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Text that is not a number or is beyond the int range throws and counts as 0,
                // e.g. an empty box or "99999999999", which leaves OK disabled.
                m_iNumSteps = Convert.ToInt32(tbNumSteps.Text);
            }
            catch (Exception)
            {
                m_iNumSteps = 0;  //any errors we assume nothing was entered
            }

            if (m_iNumSteps < 1)   // no value or < 1 disable the OK button
                OKBtn.Enabled = false;
            else
                OKBtn.Enabled = true;
        }

        #endregion        
	}
}
