using System;
using System.Windows.Forms;

namespace PowerSTAT
{
    /// <summary>
    /// The diagnostics window's console: a line typed here goes to the instrument as a command,
    /// and the reply is appended below it. Closing only hides the window, which the device keeps.
    /// </summary>
    public class LinuxSystemConsoleForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox txtOutput;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.Button btnSend;

        private Device m_Device;

        public LinuxSystemConsoleForm(Device device)
        {
            InitializeComponent();

            // device may be null. The title then stays "System Console" and Send does nothing.
            m_Device = device;
            if (m_Device != null)
            {
                this.Text = "System Console - " + m_Device.SerialNumber;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtOutput
            // 
            this.txtOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOutput.BackColor = System.Drawing.Color.Black;
            this.txtOutput.Font = new System.Drawing.Font("Courier New", 9F);
            this.txtOutput.ForeColor = System.Drawing.Color.LightGray;
            this.txtOutput.Location = new System.Drawing.Point(8, 8);
            this.txtOutput.Multiline = true;
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.ReadOnly = true;
            this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtOutput.Size = new System.Drawing.Size(504, 300);
            this.txtOutput.TabIndex = 2;
            this.txtOutput.WordWrap = false;
            // 
            // txtInput
            // 
            this.txtInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtInput.Font = new System.Drawing.Font("Courier New", 9F);
            this.txtInput.Location = new System.Drawing.Point(8, 316);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(420, 21);
            this.txtInput.TabIndex = 0;
            // 
            // btnSend
            // 
            this.btnSend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSend.Location = new System.Drawing.Point(436, 315);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(76, 23);
            this.btnSend.TabIndex = 1;
            this.btnSend.Text = "Send";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // LinuxSystemConsoleForm
            // 
            this.AcceptButton = this.btnSend;
            this.ClientSize = new System.Drawing.Size(520, 346);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.txtOutput);
            this.MinimizeBox = false;
            this.Name = "LinuxSystemConsoleForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "System Console";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LinuxSystemConsoleForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Sends the typed line (Enter presses Send) and shows it with the reply. An instrument that does not answer
        /// shows "no reply".
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            string strLine = txtInput.Text.Trim();
            if (strLine.Length == 0 || m_Device == null)
            {
                return;
            }

            string strReply = "no reply";
            // GetResponse is read only when SendIOCommand reports success; otherwise "no reply" is
            // shown.
            if (m_Device.SendIOCommand(strLine, true))
            {
                strReply = m_Device.GetResponse();
            }

            txtOutput.AppendText("> " + strLine + Environment.NewLine);
            // CRLF is folded to LF first, so each break becomes one Environment.NewLine instead of
            // two.
            txtOutput.AppendText(strReply.Replace("\r\n", "\n").Replace("\n", Environment.NewLine) + Environment.NewLine);
            txtInput.Clear();
        }

        private void LinuxSystemConsoleForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user becomes Hide. Other reasons, such as the application
            // exiting, still close the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
