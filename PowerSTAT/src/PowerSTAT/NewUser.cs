/*
 * Validates a proposed security user on OK and, only when it passes, closes with DialogResult.OK
 * so the caller can read UserName and Password and create the user. btnOK_Click passes the trimmed
 * name and both raw password fields to CheckNewUser, and any reason it returns is shown in a
 * warning box while the dialog stays open. CheckNewUser is static and internal, so the same name
 * and registry checks can be run without showing the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerSTAT
{
	/// <summary>
	/// Asks for the name and password of a security user (Administration's Add User). Each user
	/// gets its own key HKCU\Software\PAR\BRILAVEL\&lt;name&gt;, so a name already listed under
	/// "Security Names" or already used by a key of the program is refused.
	/// </summary>
	public class NewUser : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.TextBox tbUserName;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Label lblConfirm;
		private System.Windows.Forms.TextBox tbConfirm;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public NewUser()
		{
			InitializeComponent();

			LocalLanguageSupport();
		}

		#region Local Language Support Expansion
		private void LocalLanguageSupport()
		{
			this.Text = Languages.Strings.AddNewUser;
			this.lblUserName.Text = Languages.Strings.Username;
			this.lblPassword.Text = Languages.Strings.Password;
			this.lblConfirm.Text = Languages.Strings.EnterPassword;
			this.btnOK.Text = Languages.Strings.OK;
			this.btnCancel.Text = Languages.Strings.Cancel;
		}
		#endregion

		/// <summary>
		/// Trimmed, so " Ann " and "Ann" are the same user both in CheckNewUser and for the caller.
		/// </summary>
		public string UserName
		{
			get
			{
				return this.tbUserName.Text.Trim();
			}
		}

		/// <summary>
		/// Not trimmed: leading and trailing spaces are part of the password.
		/// </summary>
		public string Password
		{
			get
			{
				return this.tbPassword.Text;
			}
		}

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
			this.lblUserName = new System.Windows.Forms.Label();
			this.tbUserName = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.lblConfirm = new System.Windows.Forms.Label();
			this.tbConfirm = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lblUserName
			//
			this.lblUserName.Location = new System.Drawing.Point(8, 12);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(104, 16);
			this.lblUserName.TabIndex = 0;
			//
			// tbUserName
			//
			this.tbUserName.Location = new System.Drawing.Point(112, 10);
			this.tbUserName.Name = "tbUserName";
			this.tbUserName.Size = new System.Drawing.Size(160, 20);
			this.tbUserName.TabIndex = 1;
			//
			// lblPassword
			//
			this.lblPassword.Location = new System.Drawing.Point(8, 40);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(104, 16);
			this.lblPassword.TabIndex = 2;
			//
			// tbPassword
			//
			this.tbPassword.Location = new System.Drawing.Point(112, 38);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.Size = new System.Drawing.Size(160, 20);
			this.tbPassword.TabIndex = 3;
			//
			// lblConfirm
			//
			this.lblConfirm.Location = new System.Drawing.Point(8, 68);
			this.lblConfirm.Name = "lblConfirm";
			this.lblConfirm.Size = new System.Drawing.Size(104, 16);
			this.lblConfirm.TabIndex = 4;
			//
			// tbConfirm
			//
			this.tbConfirm.Location = new System.Drawing.Point(112, 66);
			this.tbConfirm.Name = "tbConfirm";
			this.tbConfirm.PasswordChar = '*';
			this.tbConfirm.Size = new System.Drawing.Size(160, 20);
			this.tbConfirm.TabIndex = 5;
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(112, 100);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(197, 100);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 7;
			//
			// NewUser
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(282, 134);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.tbUserName);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.tbPassword);
			this.Controls.Add(this.lblConfirm);
			this.Controls.Add(this.tbConfirm);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewUser";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Empty when the name and passwords can be used, otherwise the reason.
		/// </summary>
		internal static string CheckNewUser(string strUserName, string strPassword, string strConfirm)
		{
			// The name becomes a registry key name under BRILAVEL; a backslash would make it a
			// path, so "a\b" would name a key b under a.
			if(strUserName.Length == 0 || strUserName.IndexOf('\\') >= 0)
			{
				return Languages.Strings.PleaseEnterNameFor + " " + Languages.Strings.User;
			}
			if(strPassword != strConfirm)
			{
				return Languages.Strings.InvalidPassword;
			}
			// CreateSubKey rather than OpenSubKey, so the BRILAVEL key exists even before any
			// setting or user has been stored.
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			string[] astrKeys = rk.GetSubKeyNames();
			rk.Close();
			foreach(string strKey in astrKeys)
			{
				// user keys sit beside the program's own keys, so no name may be taken twice
				if(string.Compare(strKey, strUserName, true) == 0)
				{
					return Languages.Strings.NameAlreadyUsedPleaseChooseADifferentName;
				}
			}
			// Security Names may not exist yet for the first user; a missing key means no name is
			// taken.
			rk = Registry.CurrentUser.OpenSubKey(@"Software\PAR\BRILAVEL\Security Names");
			if(rk != null)
			{
				bool bUsed = rk.GetValue(strUserName) != null;
				rk.Close();
				if(bUsed)
				{
					return Languages.Strings.NameAlreadyUsedPleaseChooseADifferentName;
				}
			}
			// The empty string means accepted; btnOK_Click tests its length.
			return "";
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string strProblem = CheckNewUser(this.UserName, this.tbPassword.Text, this.tbConfirm.Text);
			if(strProblem.Length > 0)
			{
				MessageBox.Show(this, strProblem, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// Reached only after every check passed; Cancel closes through the designer's
			// DialogResult.Cancel.
			this.DialogResult = DialogResult.OK;
			Close();
		}
	}
}
