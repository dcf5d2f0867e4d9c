/*
 * Shows a small fixed dialog with a status label and a Cancel button, and a derived form that
 * exports the device's data points to a tab-separated BView .bdat text file. When the derived form
 * loads, it checks for transferred data and reports the result in the status label. On Export Data
 * it asks for a file name, starting in the folder stored under the CurrentDataFolder registry
 * value, and stores the chosen folder back there. It then writes one row per ready point and
 * closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Text;
using Microsoft.Win32;

namespace PowerSTAT.Export
{
	/// <summary>
	/// Summary description for ExportAs.
	/// </summary>
	public class ExportAs : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnDone;
		private System.ComponentModel.Container components;
		/// <summary>
		/// Assigned by the derived export form's constructor; the base form itself never reads it.
		/// </summary>
		protected Device m_Device;
		protected System.Windows.Forms.Label lblStatus;

		public ExportAs()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must follow InitializeComponent, because it overwrites the title and button text
			// that the designer code sets.
			LocalLanguageSupport();
		}

		private void LocalLanguageSupport()
		{
			this.Text = Languages.Strings.ExportAs;
			btnDone.Text = Languages.Strings.Cancel;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.btnDone = new System.Windows.Forms.Button();
			this.lblStatus = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.label1);
			this.panel1.Location = new System.Drawing.Point(0, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(416, 10);
			this.panel1.TabIndex = 0;
			this.panel1.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(112, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "Area for common \"file/multi\" file use";
			// 
			// btnDone
			// 
			this.btnDone.FlatStyle = FlatStyle.System;
			this.btnDone.Location = new System.Drawing.Point(330, 75);
			this.btnDone.Name = "btnDone";
			this.btnDone.TabIndex = 1;
			this.btnDone.Text = "Cancel";
			this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
			// 
			// lblStatus
			// 
			this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblStatus.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStatus.Location = new System.Drawing.Point(11, 16);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(395, 53);
			this.lblStatus.TabIndex = 2;
			// 
			// ExportAs
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 106);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnDone);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportAs";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export As";
			this.Load += new System.EventHandler(this.ExportAs_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnDone_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void ExportAs_Load(object sender, System.EventArgs e)
		{
		
		}

	}

	public class ExportAsBView : ExportAs
	{
		private System.Windows.Forms.Button btnExport;
		/// <summary>
		/// Fixed text written unchanged into every exported row for the columns that are not read
		/// from the device data.
		/// </summary>
		private string mode = "1", alarm = "0", step = "0", repeat = "0", stepTime = "0", charge_E = "0.0000000E+0",
			energy_E = "0.0000000E+0", hfr1 = "0.0000000E+0", hfr2 = "0.0000000E+0";


		/// <summary>
		/// The base constructor runs first and builds the status label and Cancel button. This
		/// private InitializeComponent then adds the Export button and sets the title to the
		/// literal "Export As BView file", replacing the localized title set by the base.
		/// </summary>
		public ExportAsBView(Device d)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_Device = d;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnExport = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnExport
			// 
			this.btnExport.Location = new System.Drawing.Point(249, 75);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(75, 23);
			this.btnExport.TabIndex = 3;
			this.btnExport.Text = "Export Data";
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// ExportAsBView
			// 
			this.ClientSize = new System.Drawing.Size(416, 106);
			this.Controls.Add(this.btnExport);
			this.Name = "ExportAsBView";
			this.Text = "Export As BView file";
			this.Load += new System.EventHandler(this.ExportAsBView_Load);
			this.Controls.SetChildIndex(this.btnExport, 0);
			this.Controls.SetChildIndex(this.lblStatus, 0);
			this.ResumeLayout(false);
		}
		#endregion

		private void ExportAsBView_Load(object sender, System.EventArgs e)
		{
			int count = 0;
			// Count ends as the number of experiment actions, but only when data exists and at
			// least one point has reached the PC. For example, 3 actions and 10 transferred points
			// give count 3; no data gives 0.
			if(m_Device.Data != null)
				if(m_Device.Data.NumPointsTransferredToPc2() > 0)
					foreach(ActionUI action in m_Device.Experiment.Properties.Actions)
					{
						btnExport.Enabled = true;
						count++;                                                                                                          
					}
			if(count == 0)//not valid data found
				lblStatus.Text = Languages.Strings.DataToExportNotFound;
			else
				lblStatus.Text = Languages.Strings.ValidDataToExportFound;
		}

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog file = new SaveFileDialog();

			//get the last data folder
			RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
			// Convert.ToString turns a missing registry value into text instead of failing, so the
			// dialog still opens.
			file.InitialDirectory = Convert.ToString(rkey.GetValue("CurrentDataFolder"));
			rkey.Close();

			file.Filter = "BView " + Languages.Strings.DataFiles + " (*.bdat)|*.bdat";
			file.DefaultExt = ".bdat";

			if(file.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					rkey = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
					// GetDirectoryName returns null for a root path, in which case the full file
					// name is stored instead.
					rkey.SetValue("CurrentDataFolder", Path.GetDirectoryName(file.FileName) ?? file.FileName);
					rkey.Close();

					if(m_Device.Data != null)
						if(m_Device.Data.NumPointsReady > 0)
						{
						
							// CreateText overwrites any existing file with the same name.
							using (System.IO.StreamWriter writer = System.IO.File.CreateText(file.FileName))
							{
								writer.WriteLine("BCycle Raw Data, Exported from VersaStudio:" + Application.ProductVersion);
								// Date and time parts are written without zero padding, month
								// first.
								writer.WriteLine("Date:                       " + DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Year);
								writer.WriteLine("Time:                       " + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second);
								writer.WriteLine("Mode\tAlarm\tI_Range\tStep\tRepeat\tElapsed Time (S)\tStep Time (S)\tI (A)\tE_Cell (V)\tE_Aux (V)\tCharge (Ah)\tCharge_E (Ah)\tEnergy (Wh)\tEnergy_E (Wh)\tHFR1 (mOhm)\tHFR2 (mOhm)");
								// Fixing en-US makes numbers use a '.' decimal point whatever the
								// user's locale; "0.000000E+00" turns 0.0123 into "1.230000E-02".
								var ci = new System.Globalization.CultureInfo("en-US", false);
								for(int i = 0; i < m_Device.Data.NumPointsReady; i++)
								{
									System.Text.StringBuilder sb = new StringBuilder();

									sb.Append(mode).Append("\t");
									sb.Append(alarm).Append("\t");
									// Each GetData call asks for one value at index i and takes
									// element 0; the sixteen values follow the header's column
									// order.
									sb.Append(m_Device.Data.GetData("I Range (A)", i, 1, false, false, "", false)[0].ToString("0.000000E+00", ci)).Append("\t");
									sb.Append(step).Append("\t");
									sb.Append(repeat).Append("\t");
									sb.Append(m_Device.Data.GetData("Elapsed Time (s)", i, 1, false, false, "", false)[0].ToString("0.000000E+00", ci)).Append("\t");
									sb.Append(stepTime).Append("\t");
									sb.Append(m_Device.Data.GetData("Current (A)", i, 1, false, false, "", false)[0].ToString("0.000000E+00", ci)).Append("\t");
									sb.Append(m_Device.Data.GetData("Potential (V)", i, 1, false, false, "", false)[0].ToString("0.000000E+00", ci)).Append("\t");
									// The E_Aux column is filled from the sync ADC input, and the
									// Charge column from capacity.
									sb.Append(m_Device.Data.GetData("Sync ADC Input (V)", i, 1, false, false, "", false)[0].ToString("0.000000E+00", ci)).Append("\t");
									sb.Append(m_Device.Data.GetData("Capacity (Ah)", i, 1, false, false, "", false)[0].ToString("0.000000E+00", ci)).Append("\t");
									sb.Append(charge_E).Append("\t");
									sb.Append(m_Device.Data.GetData("Energy (Wh)", i, 1, false, false, "", false)[0].ToString("0.000000E+00", ci)).Append("\t");
									sb.Append(energy_E).Append("\t");
									sb.Append(hfr1).Append("\t");
									sb.Append(hfr2);
									// WriteLine appends the platform newline after this, so each
									// row ends in a carriage return followed by that newline.
									sb.Append("\r");

									writer.WriteLine(sb.ToString());
								}
							}
						}
				}
				catch(Exception ex)
				{
					// Errors, including I/O failures, are shown to the user rather than thrown.
					MessageBox.Show(ex.Message);
				}
				// Runs after success or an error, but only when a file was chosen; cancelling the
				// save dialog leaves the form open.
				this.Close();
			}
		}

	} 
} 
