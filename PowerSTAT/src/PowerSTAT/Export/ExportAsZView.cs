/*
 * Writes impedance scan data held by the device into one or more text files with a ZPLOT2 ASCII
 * header, one file per valid segment. When the form loads, it scans the data rows once and
 * collects each segment number whose first row has a non-zero frequency. The count of those
 * segments sets the status text and decides whether the export button is enabled. The click
 * handler then asks for a file name and stores its folder in the current user's registry. For each
 * collected segment it counts the segment's rows, writes the header with that count, and then
 * writes the matching rows.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Globalization;

namespace PowerSTAT.Export
{
	public class ExportAsZView : ExportAs
	{
		private System.Windows.Forms.Button btnExport;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Segment numbers in the order they are first met in the data. CreateListOfValidSegments
		/// fills this once at load and the export click reads it, so the click depends on the load
		/// having run.
		/// </summary>
		private ArrayList alValidSegments = new ArrayList();

		public ExportAsZView(Device d)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			LocalLanguageSupport();

			// Stored in the member inherited from ExportAs; the Load handler and the export click
			// both read its Data.
			m_Device = d;
		}

		private void LocalLanguageSupport()
		{
			// Language Support
			btnExport.Text = Languages.Strings.ExportACData; 
			this.Text = Languages.Strings.ExportAsZViewFile;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnExport = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.Name = "lblStatus";
			// 
			// btnExport
			// 
			this.btnExport.Enabled = false;
			this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnExport.Location = new System.Drawing.Point(213, 75);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(105, 23);
			this.btnExport.TabIndex = 1;
			this.btnExport.Text = "Export AC Data";
			this.btnExport.Click += new System.EventHandler(this.button1_Click);
			// 
			// ExportAsZView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 106);
			this.Controls.Add(this.btnExport);
			this.Name = "ExportAsZView";
			this.Text = "Export As ZView file(s)";
			this.Load += new System.EventHandler(this.ExportAsZView_Load);
			this.Controls.SetChildIndex(this.lblStatus, 0);
			this.Controls.SetChildIndex(this.btnExport, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog sfdExportAs = new SaveFileDialog();

			// CreateSubKey opens the key or creates it, so the folder of the last export is read
			// back as the dialog's starting folder.
			RegistryKey rkCurrentPath = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL"); 
			sfdExportAs.InitialDirectory = System.Convert.ToString(rkCurrentPath.GetValue("CurrentDataFolder")) ;
			rkCurrentPath.Close();

			sfdExportAs.Filter = "ZView " + PowerSTAT.Languages.Strings.DataFiles + " (*.z)|*.z";
			sfdExportAs.DefaultExt = ".z";
							
			if (sfdExportAs.ShowDialog(this)==DialogResult.OK)
			{
				try
				{	
					// store current path to registry
					rkCurrentPath = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
					rkCurrentPath.SetValue("CurrentDataFolder", Path.GetDirectoryName(sfdExportAs.FileName));
					rkCurrentPath.Close();

					// With no data ready nothing is written, yet the form still closes below.
					if (m_Device.Data!=null && m_Device.Data.NumPointsReady > 0)
					{
						int iSegmentFileIncrement = 1;

						// export one file per valid segment
						foreach (int i in alValidSegments)
						{
							iSegmentFileIncrement++;

							string strFileName = sfdExportAs.FileName;

							// The first segment uses the chosen name as is, and later ones get a
							// suffix before the last dot, e.g. run.z, run_2.z, run_3.z, since the
							// counter is 2, 3 and 4 on those passes.
							if (iSegmentFileIncrement>2)
							{
								strFileName = sfdExportAs.FileName.Insert(sfdExportAs.FileName.LastIndexOf("."),"_" + (iSegmentFileIncrement-1).ToString());
							}

							// The header's point count is written before the rows, so the matching
							// rows are counted in a separate pass first.
							int iCount = 0;

							// I need to find amount of points in this segment
							for (int jRow=0; jRow < m_Device.Data.NumPointsReady; jRow++)
							{
								if (m_Device.Data.GetData("Segment", jRow, 1, false, false, "", false)[0] == i)
								{
									iCount ++;
								}
							}


							using (StreamWriter w = File.CreateText(strFileName))
							{
								// write ZView header
								w.WriteLine("ZPLOT2 ASCII");
								w.WriteLine("  Measured Data, VersaStudio:   " + System.Windows.Forms.Application.ProductVersion);
								w.WriteLine("  Experiment Type:            Sweep Frequency, Control Voltage");
								w.WriteLine("  Date:                       " + DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Year);
								w.WriteLine("  Time:                       " + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second);
								w.WriteLine("  Open Circuit Potential (V): 0");
								w.WriteLine("  Begin User Comments:        Segment #" + i);
								w.WriteLine("  End User Comments:          0");
								w.WriteLine("  Begin Experiment:           0");
								w.WriteLine("  End Experiment:             0");
								w.WriteLine("  Begin Pstat/Gstat:          VersaSTAT3");
								w.WriteLine("  End Pstat/Gstat:            VersaSTAT3");
								w.WriteLine("  Begin Analyzer:             0");
								w.WriteLine("  End Analyzer:               0");
								w.WriteLine("  Begin Information:          Cell Information");
								w.WriteLine("  End Information:            Cell Information");
								w.WriteLine("  Null Configuration:         0,3,0,1,100000,0.1");
								w.WriteLine("  Data Points:                " + iCount);
								w.WriteLine("  Freq(Hz)\tAmpl\tBias\tTime(Sec)\tZ'(a)\tZ''(b)\tGD\tErr\tRange");
								w.WriteLine("End Comments"); 

								// A fixed en-US culture keeps '.' as the decimal mark in the
								// exponent formats whatever the user's locale.
								CultureInfo ciFormatViaTeeChart = new CultureInfo("en-US", false);

								for (int j=0; j < m_Device.Data.NumPointsReady; j++)
								{	
									string str = "";

									if (m_Device.Data.GetData("Segment", j, 1, false, false, "", false)[0] == i)
									{
										str +=  m_Device.Data.GetData("Frequency (Hz)", j, 1, false, false, "", false)[0].ToString("0.000000E+00",ciFormatViaTeeChart) + "\t";
										// The amplitude and bias columns are written as fixed zero
										// text.
										str += "0.0000E-00\t";
										str += "0.0000E-00\t";
									
										str += m_Device.Data.GetData("Elapsed Time (s)", j, 1, false, false, "", false)[0].ToString("0.000000E+00",ciFormatViaTeeChart) + "\t";
										str += m_Device.Data.GetData("Zre (ohms)", j, 1, false, false, "", false)[0].ToString("0.0000E+00",ciFormatViaTeeChart) + "\t";
										str += m_Device.Data.GetData("Zim (ohms)", j, 1, false, false, "", false)[0].ToString("0.0000E+00",ciFormatViaTeeChart) + "\t";
										str += "0.0000E-00\t";		

										// GD
										str += "0\t";
										// The current range uses the default number format, so the
										// locale's decimal separator is swapped for '.' by hand.
										str += m_Device.Data.GetData("I Range (A)", j, 1, false, false, "", false)[0].ToString().Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator,".");
										// This \r plus the \n added on write ends each row with CR
										// LF.
										str += "\r";

										w.Write(str + "\n");
									}
								}
							}
						}
					}
				}
				catch (Exception exp)
				{
					MessageBox.Show(exp.Message); 
				}

				// Reached after success or after the error box; cancelling the dialog leaves the
				// form open.
				Close();
			}
		}

		private void ExportAsZView_Load(object sender, System.EventArgs e)
		{
			// Must run before the checks below, because the list decides the button state and the
			// status text.
			CreateListOfValidSegments();

			if (alValidSegments.Count == 0)
			{
				// the scan did not work, or theres no settling time...
				lblStatus.Text = Languages.Strings.DataToExportNotFound;
			}
			else
			{
				btnExport.Enabled = true;

				if (alValidSegments.Count == 1)
				{
					lblStatus.Text = Languages.Strings.ValidDataToExport1File;
				}
				else
				{
					lblStatus.Text = Languages.Strings.ValidDataToExportFound + alValidSegments.Count + " " + Languages.Strings.FilesWillBeCreated;
				}
			}
		}

		private void CreateListOfValidSegments()
		{
			try
			{
				// Only add segments whose first data point has a non-zero 
				// frequency to the ArrayList
				int iTempSegment = -1;
			
				// A change from the previous row's segment number starts a new check, e.g.
				// segments 1,1,2,2 with frequency 0 on row 0 and 500 on row 2 yield a list holding
				// only 2.
				for (int i=0; i < m_Device.Data.NumPointsReady; i++)
				{
					int iSegment = System.Convert.ToInt32(m_Device.Data.GetData("Segment", i, 1, false, false, "", false)[0]);

					// the first row of a segment seems to have zero frequency..
					if (iSegment != iTempSegment)
					{
						iTempSegment = iSegment;

						// is it a valid segment?
						if (m_Device.Data.GetData("Frequency (Hz)", i, 1, false, false, "", false)[0] != 0d)
						{
							alValidSegments.Add(iSegment);
						}
					}
				}
				
			}
			catch(Exception exp)
			{
				// Errors only show a message, and any segments added before the failure stay in
				// the list.
				MessageBox.Show(exp.Message);
			}
		}
	}
}
