using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerSTAT
{
	/// <summary>
	/// Log-in dialog: the user picks a name listed under HKCU\Software\PAR\BRILAVEL\Security Names
	/// and enters the password. Administration.LogIn checks it and takes the user's rights; a wrong
	/// password keeps the dialog open. UserName is the user logged in after OK.
	/// </summary>
	public class LogIn : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.ComboBox cbUserName;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		private string m_strUserName = "";

		public LogIn()
		{
			InitializeComponent();

			LocalLanguageSupport();

			RegistryKey rk = Registry.CurrentUser.OpenSubKey(@"Software\PAR\BRILAVEL\Security Names");
			if(rk != null)
			{
				this.cbUserName.Items.AddRange(rk.GetValueNames());
				rk.Close();
			}
			if(this.cbUserName.Items.Count > 0)
			{
				this.cbUserName.SelectedIndex = 0;
			}
		}

		#region Local Language Support Expansion
		private void LocalLanguageSupport()
		{
			this.Text = Languages.Strings.LogIn;
			this.lblUserName.Text = Languages.Strings.Username;
			this.lblPassword.Text = Languages.Strings.Password;
			this.btnOK.Text = Languages.Strings.OK;
			this.btnCancel.Text = Languages.Strings.Cancel;
		}
		#endregion

		/// <summary>
		/// The user logged in by this dialog; empty until a log-in succeeds.
		/// </summary>
		public string UserName
		{
			get
			{
				return m_strUserName;
			}
		}

		/// <summary>
		/// Logs the current user out: Administration keeps no log-out, so this logs in as nobody.
		/// The empty name opens the BRILAVEL key itself, which holds no password and no rights,
		/// so afterwards no right is granted and no user name is kept.
		/// </summary>
		public static void LogOut()
		{
			Administration.LogIn(string.Empty, null);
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
			this.cbUserName = new System.Windows.Forms.ComboBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lblUserName
			//
			this.lblUserName.Location = new System.Drawing.Point(8, 12);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(96, 16);
			this.lblUserName.TabIndex = 0;
			//
			// cbUserName
			//
			this.cbUserName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUserName.Location = new System.Drawing.Point(104, 10);
			this.cbUserName.Name = "cbUserName";
			this.cbUserName.Size = new System.Drawing.Size(168, 21);
			this.cbUserName.Sorted = true;
			this.cbUserName.TabIndex = 1;
			//
			// lblPassword
			//
			this.lblPassword.Location = new System.Drawing.Point(8, 42);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(96, 16);
			this.lblPassword.TabIndex = 2;
			//
			// tbPassword
			//
			this.tbPassword.Location = new System.Drawing.Point(104, 40);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.Size = new System.Drawing.Size(168, 20);
			this.tbPassword.TabIndex = 3;
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(112, 74);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(197, 74);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 5;
			//
			// LogIn
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(282, 108);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.cbUserName);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.tbPassword);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LogIn";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string strUserName = this.cbUserName.Text;
			// only listed users: Administration.LogIn would open any key of that name
			if(strUserName.Length > 0 && this.cbUserName.Items.Contains(strUserName) && Administration.LogIn(strUserName, this.tbPassword.Text))
			{
				m_strUserName = strUserName;
				this.DialogResult = DialogResult.OK;
				Close();
			}
			else
			{
				this.tbPassword.Text = "";
				MessageBox.Show(this, Languages.Strings.InvalidPassword, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}
}
