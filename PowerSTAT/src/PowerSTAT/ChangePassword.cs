/*
 * Changes the logged-in user's password through a dialog with three masked boxes: the old
 * password, the new one, and the new one again. OK closes the dialog only when both new entries
 * match and Administration.ChangePassword accepts the change. Any other outcome shows a warning
 * and leaves the dialog open, so the user can retry or cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// Changes the password of the user logged in: Administration.ChangePassword checks the old
	/// password and stores the new one. The new password is typed twice.
	/// </summary>
	public class ChangePassword : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblOldPassword;
		private System.Windows.Forms.TextBox tbOldPassword;
		private System.Windows.Forms.Label lblNewPassword;
		private System.Windows.Forms.TextBox tbNewPassword;
		private System.Windows.Forms.Label lblConfirm;
		private System.Windows.Forms.TextBox tbConfirm;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public ChangePassword()
		{
			InitializeComponent();

			LocalLanguageSupport();
		}

		#region Local Language Support Expansion
		/// <summary>
		/// Both new-password labels get the same prompt text, so only its position sets the confirm
		/// box apart.
		/// </summary>
		private void LocalLanguageSupport()
		{
			this.Text = Languages.Strings.ChangePassword;
			this.lblOldPassword.Text = Languages.Strings.EnterOldPasswordColon;
			this.lblNewPassword.Text = Languages.Strings.EnterNewPasswordColon;
			this.lblConfirm.Text = Languages.Strings.EnterNewPasswordColon;
			this.btnOK.Text = Languages.Strings.OK;
			this.btnCancel.Text = Languages.Strings.Cancel;
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblOldPassword = new System.Windows.Forms.Label();
			this.tbOldPassword = new System.Windows.Forms.TextBox();
			this.lblNewPassword = new System.Windows.Forms.Label();
			this.tbNewPassword = new System.Windows.Forms.TextBox();
			this.lblConfirm = new System.Windows.Forms.Label();
			this.tbConfirm = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lblOldPassword
			//
			this.lblOldPassword.Location = new System.Drawing.Point(8, 12);
			this.lblOldPassword.Name = "lblOldPassword";
			this.lblOldPassword.Size = new System.Drawing.Size(128, 16);
			this.lblOldPassword.TabIndex = 0;
			//
			// tbOldPassword
			//
			this.tbOldPassword.Location = new System.Drawing.Point(136, 10);
			this.tbOldPassword.Name = "tbOldPassword";
			this.tbOldPassword.PasswordChar = '*';
			this.tbOldPassword.Size = new System.Drawing.Size(144, 20);
			this.tbOldPassword.TabIndex = 1;
			//
			// lblNewPassword
			//
			this.lblNewPassword.Location = new System.Drawing.Point(8, 40);
			this.lblNewPassword.Name = "lblNewPassword";
			this.lblNewPassword.Size = new System.Drawing.Size(128, 16);
			this.lblNewPassword.TabIndex = 2;
			//
			// tbNewPassword
			//
			this.tbNewPassword.Location = new System.Drawing.Point(136, 38);
			this.tbNewPassword.Name = "tbNewPassword";
			this.tbNewPassword.PasswordChar = '*';
			this.tbNewPassword.Size = new System.Drawing.Size(144, 20);
			this.tbNewPassword.TabIndex = 3;
			//
			// lblConfirm
			//
			this.lblConfirm.Location = new System.Drawing.Point(8, 68);
			this.lblConfirm.Name = "lblConfirm";
			this.lblConfirm.Size = new System.Drawing.Size(128, 16);
			this.lblConfirm.TabIndex = 4;
			//
			// tbConfirm
			//
			this.tbConfirm.Location = new System.Drawing.Point(136, 66);
			this.tbConfirm.Name = "tbConfirm";
			this.tbConfirm.PasswordChar = '*';
			this.tbConfirm.Size = new System.Drawing.Size(144, 20);
			this.tbConfirm.TabIndex = 5;
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(120, 100);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 100);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 7;
			//
			// ChangePassword
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(290, 134);
			this.Controls.Add(this.lblOldPassword);
			this.Controls.Add(this.tbOldPassword);
			this.Controls.Add(this.lblNewPassword);
			this.Controls.Add(this.tbNewPassword);
			this.Controls.Add(this.lblConfirm);
			this.Controls.Add(this.tbConfirm);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangePassword";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Because &amp;&amp; short-circuits, Administration.ChangePassword is not called at all
		/// when the two new entries differ.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// the new password must be typed the same twice, and the old one must match
			if(this.tbNewPassword.Text == this.tbConfirm.Text &&
				Administration.ChangePassword(this.tbOldPassword.Text, this.tbNewPassword.Text))
			{
				this.DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				// A mismatched confirmation and a rejected change both show this same message.
				MessageBox.Show(this, Languages.Strings.InvalidPassword, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}
}
