/*
 * A fixed-size modal dialog for editing an instrument's display name. The constructor builds the
 * controls, sets their localized captions, shows the serial number and preloads the name already
 * kept for that serial. Enter and Escape act as OK and Cancel, which close the dialog with their
 * DialogResult, and UserProvidedName then gives the edited text.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerSTAT
{
	/// <summary>
	/// Rename dialog of an instrument tile: shows the serial number and the name kept for it under
	/// HKCU\Software\PAR\BRILAVEL\Grouping (value &lt;serial&gt;_Name). The caller stores the new name.
	/// </summary>
	public class DeviceName : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblSerialNumber;
		private System.Windows.Forms.Label lblSerialNumberValue;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public DeviceName(string strSerialNumber)
		{
			InitializeComponent();

			// Captions are set after InitializeComponent, because the labels and buttons do not
			// exist before it.
			LocalLanguageSupport();

			this.lblSerialNumberValue.Text = strSerialNumber;
			// CreateSubKey opens the key or creates it, so a first run still has a key to read
			// from.
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Grouping");
			// A serial with no stored value yields the default "", so the box starts empty.
			this.tbName.Text = Convert.ToString(rk.GetValue(strSerialNumber + "_Name", ""));
			rk.Close();
		}

		#region Local Language Support Expansion
		private void LocalLanguageSupport()
		{
			this.Text = Languages.Strings.RenameInstrument;
			this.lblSerialNumber.Text = Languages.Strings.SerialNumber;
			this.lblName.Text = Languages.Strings.InstrumentName;
			this.btnOK.Text = Languages.Strings.OK;
			this.btnCancel.Text = Languages.Strings.Cancel;
		}
		#endregion

		/// <summary>
		/// The name typed, without surrounding spaces.
		/// </summary>
		public string UserProvidedName
		{
			get
			{
				return this.tbName.Text.Trim();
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
			this.lblSerialNumber = new System.Windows.Forms.Label();
			this.lblSerialNumberValue = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lblSerialNumber
			//
			this.lblSerialNumber.Location = new System.Drawing.Point(8, 12);
			this.lblSerialNumber.Name = "lblSerialNumber";
			this.lblSerialNumber.Size = new System.Drawing.Size(104, 16);
			this.lblSerialNumber.TabIndex = 0;
			//
			// lblSerialNumberValue
			//
			this.lblSerialNumberValue.Location = new System.Drawing.Point(112, 12);
			this.lblSerialNumberValue.Name = "lblSerialNumberValue";
			this.lblSerialNumberValue.Size = new System.Drawing.Size(168, 16);
			this.lblSerialNumberValue.TabIndex = 1;
			//
			// lblName
			//
			this.lblName.Location = new System.Drawing.Point(8, 40);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(104, 16);
			this.lblName.TabIndex = 2;
			//
			// tbName
			//
			this.tbName.Location = new System.Drawing.Point(112, 38);
			this.tbName.MaxLength = 64;
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(168, 20);
			this.tbName.TabIndex = 3;
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(120, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 24);
			this.btnOK.TabIndex = 4;
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(205, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 5;
			//
			// DeviceName
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(290, 106);
			this.Controls.Add(this.lblSerialNumber);
			this.Controls.Add(this.lblSerialNumberValue);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeviceName";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
