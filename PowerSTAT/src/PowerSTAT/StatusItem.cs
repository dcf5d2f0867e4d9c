/*
 * Shows one instrument as a small tile with its name, volt and amp readings, setup file name, data
 * indicator and progress, and lets the user select, locate, rename or close it. The constructor
 * takes a Device and a select-only flag; the select-only flag hides the status strip and the
 * setup-file menu items. The owner calls UpdateUI repeatedly: it parses the device's '~'-separated
 * status string, repaints labels and colours, sets bDataPresent and runs any pending locate blink.
 * The setup file path for each serial number is kept in the current user's registry, read when
 * SerialNumber is set and written by the menu handlers. A left click toggles selection, which
 * feeds CanStart and CanStop; FileExists must run before SendDefinition because it sets the
 * results path that SendDefinition copies to.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Management;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Threading;

namespace PowerSTAT
{
	public class StatusItem : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label lbStatus;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label lbI;
		private System.Windows.Forms.Label lbE;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lbName;
		private Device m_Dev;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private String strSerialNumber="";
		private bool bLocate;
		private bool bSelected;
		private bool bSelectInstrumentOnly;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private String strExperimentResultsFullPath = "";
		private System.Windows.Forms.MenuItem menuItem8;
		private bool bDataPresent;
		private String strSetupFilepath="";
		private ToolTip tt = new ToolTip();
		private System.Windows.Forms.Panel pnlData;
		private System.Windows.Forms.ProgressBar PercentDoneProgressBar;
		private System.Windows.Forms.Label lbExperimentFileName;
		private TransparentPanel transPanel4Events;
		private System.Windows.Forms.MenuItem menuItem7;
		
		/// <summary>
		/// When bSIO is true, the tile shrinks by the status label height, captured from the
		/// original size: 104 high becomes 91, and panel1 becomes 90.
		/// </summary>
		public StatusItem(Device dev,bool bSIO)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			LocalLanguageSupport();
			m_Dev = dev;
			bSelectInstrumentOnly = bSIO;
			if(bSelectInstrumentOnly)
			{
				lbStatus.Visible= false;
				panel3.Visible = false;
				Size size = this.Size;
				this.Size = new Size(size.Width,size.Height-lbStatus.Height);
				panel1.Size = new Size(size.Width,size.Height-lbStatus.Height-1);
				this.Text = PowerSTAT.Languages.Strings.SelectInstrument;
				menuItem4.Visible=false;
				menuItem5.Visible=false;
				menuItem6.Visible=false;
				menuItem8.Visible = false;
			}
			// A no-instrument device has no readings, so the readings are hidden and locate,
			// rename and close are disabled.
			if((m_Dev != null)&&(m_Dev.IsNoInstrumentDevice))
			{
				lbE.Visible = false;
				lbI.Visible = false;
				label1.Visible = false;
				label2.Visible = false;
				PercentDoneProgressBar.Visible = false;
				menuItem1.Enabled=false;
				menuItem2.Enabled=false;
				menuItem7.Enabled=false;
			}

			// The close item stays enabled only for simulators; every other device has it disabled
			// here.
			if((m_Dev != null)&&(m_Dev.IsSimulator()))
			{
				panel1.BackColor = Color.MistyRose;
				lbExperimentFileName.BackColor = panel1.BackColor;
			}
			else
			{
				menuItem7.Enabled = false;
			}

			// The placeholder tooltip text is replaced or cleared by ShowFocus on hover and leave.
			tt.IsBalloon = true;
			tt.UseFading = true;
			tt.AutoPopDelay = 2000;
			tt.SetToolTip( transPanel4Events, "ToolTip4Now" );

		}
		/// <summary>
		/// Replaces designer text with localized strings; menuItem6's text is set again on every
		/// popup.
		/// </summary>
		private void LocalLanguageSupport()
		{
			menuItem3.Text = PowerSTAT.Languages.Strings.SelectInstrument;
			menuItem1.Text = PowerSTAT.Languages.Strings.LocateInstrument;
			menuItem2.Text = PowerSTAT.Languages.Strings.RenameInstrument;
			menuItem4.Text = PowerSTAT.Languages.Strings.AssignSetupFile;
			menuItem5.Text = PowerSTAT.Languages.Strings.RemoveSetupFile;
			label2.Text = "I:";
			label1.Text = "E:";
			lbName.Text = PowerSTAT.Languages.Strings.Name;
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			tt.RemoveAll();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusItem));
			this.panel1 = new System.Windows.Forms.Panel();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.transPanel4Events = new PowerSTAT.TransparentPanel();
			this.lbExperimentFileName = new System.Windows.Forms.Label();
			this.PercentDoneProgressBar = new System.Windows.Forms.ProgressBar();
			this.pnlData = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.lbStatus = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lbI = new System.Windows.Forms.Label();
			this.lbE = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lbName = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.ContextMenu = this.contextMenu1;
			this.panel1.Controls.Add(this.transPanel4Events);
			this.panel1.Controls.Add(this.lbExperimentFileName);
			this.panel1.Controls.Add(this.PercentDoneProgressBar);
			this.panel1.Controls.Add(this.pnlData);
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.lbStatus);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.lbI);
			this.panel1.Controls.Add(this.lbE);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.lbName);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(112, 104);
			this.panel1.TabIndex = 1;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem6,
																						 this.menuItem3,
																						 this.menuItem1,
																						 this.menuItem2,
																						 this.menuItem7,
																						 this.menuItem8,
																						 this.menuItem4,
																						 this.menuItem5});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 0;
			this.menuItem6.Text = PowerSTAT.Languages.Strings.AddInstrumentToGroup;
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.ShowShortcut = false;
			this.menuItem3.Text = "Select Instrument";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			this.menuItem1.Text = "Locate Instrument";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 3;
			this.menuItem2.Text = "Rename Instrument...";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 4;
			this.menuItem7.Text = "Close Instrument";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 5;
			this.menuItem8.Text = "-";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 6;
			this.menuItem4.Text = "Assign Setup File...";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 7;
			this.menuItem5.Text = "Remove Setup File";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// transPanel4Events
			// 
			this.transPanel4Events.Location = new System.Drawing.Point(0, 0);
			this.transPanel4Events.Name = "transPanel4Events";
			this.transPanel4Events.Size = new System.Drawing.Size(112, 104);
			this.transPanel4Events.TabIndex = 11;
			this.transPanel4Events.MouseLeave += new System.EventHandler(this.transPanel4Events_MouseLeave);
			this.transPanel4Events.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.transPanel4Events_MouseDoubleClick);
			this.transPanel4Events.MouseHover += new System.EventHandler(this.transPanel4Events_MouseHover);
			this.transPanel4Events.MouseUp += new System.Windows.Forms.MouseEventHandler(this.transPanel4Events_MouseUp);
			this.transPanel4Events.MouseEnter += new System.EventHandler(this.transPanel4Events_MouseEnter);
			// 
			// lbExperimentFileName
			// 
			this.lbExperimentFileName.AutoEllipsis = true;
			this.lbExperimentFileName.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lbExperimentFileName.Location = new System.Drawing.Point(15, 68);
			this.lbExperimentFileName.Name = "lbExperimentFileName";
			this.lbExperimentFileName.Size = new System.Drawing.Size(71, 16);
			this.lbExperimentFileName.TabIndex = 10;
			this.lbExperimentFileName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// PercentDoneProgressBar
			// 
			this.PercentDoneProgressBar.Location = new System.Drawing.Point(92, 65);
			this.PercentDoneProgressBar.Name = "PercentDoneProgressBar";
			this.PercentDoneProgressBar.Size = new System.Drawing.Size(15, 16);
			this.PercentDoneProgressBar.Step = 1;
			this.PercentDoneProgressBar.TabIndex = 2;
			this.PercentDoneProgressBar.Visible = false;
			// 
			// pnlData
			// 
			this.pnlData.BackColor = System.Drawing.SystemColors.Control;
			this.pnlData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlData.BackgroundImage")));
			this.pnlData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlData.CausesValidation = false;
			this.pnlData.Location = new System.Drawing.Point(92, 21);
			this.pnlData.Name = "pnlData";
			this.pnlData.Size = new System.Drawing.Size(0, 0);
			this.pnlData.TabIndex = 9;
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.Color.Black;
			this.panel3.Location = new System.Drawing.Point(0, 110);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(110, 1);
			this.panel3.TabIndex = 7;
			// 
			// lbStatus
			// 
			this.lbStatus.BackColor = System.Drawing.Color.Gainsboro;
			this.lbStatus.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbStatus.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lbStatus.Location = new System.Drawing.Point(0, 89);
			this.lbStatus.Name = "lbStatus";
			this.lbStatus.Size = new System.Drawing.Size(110, 13);
			this.lbStatus.TabIndex = 6;
			this.lbStatus.Text = "No Setup File";
			this.lbStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lbStatus.UseMnemonic = false;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Black;
			this.panel2.Location = new System.Drawing.Point(0, 14);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(110, 1);
			this.panel2.TabIndex = 5;
			// 
			// lbI
			// 
			this.lbI.BackColor = System.Drawing.Color.Honeydew;
			this.lbI.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbI.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbI.Location = new System.Drawing.Point(15, 46);
			this.lbI.Name = "lbI";
			this.lbI.Size = new System.Drawing.Size(71, 16);
			this.lbI.TabIndex = 4;
			// 
			// lbE
			// 
			this.lbE.BackColor = System.Drawing.Color.Honeydew;
			this.lbE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbE.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbE.Location = new System.Drawing.Point(15, 24);
			this.lbE.Name = "lbE";
			this.lbE.Size = new System.Drawing.Size(71, 16);
			this.lbE.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(4, 47);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(16, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "I:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(1, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(16, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "E:";
			// 
			// lbName
			// 
			this.lbName.BackColor = System.Drawing.Color.Gainsboro;
			this.lbName.Dock = System.Windows.Forms.DockStyle.Top;
			this.lbName.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lbName.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbName.Location = new System.Drawing.Point(0, 0);
			this.lbName.Name = "lbName";
			this.lbName.Size = new System.Drawing.Size(110, 13);
			this.lbName.TabIndex = 0;
			this.lbName.Text = "Name";
			this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lbName.UseMnemonic = false;
			// 
			// StatusItem
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.panel1);
			this.Name = "StatusItem";
			this.Size = new System.Drawing.Size(112, 104);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
				

		/// <summary>
		/// The setter loads the setup path from the "&lt;serial&gt;_Path" value, giving "" when the
		/// value is absent. If the registry access throws, the previous path is kept silently.
		/// </summary>
		public string SerialNumber
		{
			get {return strSerialNumber;}
			set 
			{
				strSerialNumber=value;
				try
				{
					RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Grouping");
					strSetupFilepath=rk.GetValue(strSerialNumber+"_Path","").ToString();
					rk.Close();
				}
				catch(Exception)
				{

				}

			}
		}
		public void SetNoInstrument()
		{
			lbName.BackColor = SystemColors.Control;
			lbStatus.BackColor = Color.PapayaWhip;
		}
		/// <summary>
		/// The name label doubles as storage; FileExists uses it to build the results file name.
		/// </summary>
		public string UserProvidedName
		{
			get {return lbName.Text;}
			set {lbName.Text = value;}
		}
		/// <summary>
		/// For "C:\d\run.par" this returns "run".
		/// </summary>
		public string SetupFilename
		{
			get
			{
				return Path.GetFileNameWithoutExtension(strSetupFilepath);
			}
		}
		public string FullSetupFilePath
		{
			get
			{
				return strSetupFilepath;
			}
		}
		/// <summary>
		/// Write-only here; FileExists also overwrites it.
		/// </summary>
		public string ExperimentResultsFullPath
		{
			set
			{
				strExperimentResultsFullPath = value;
			}
		}
		public bool Selected
		{
			get {return bSelected;}
		}
		public bool DataReady
		{
			get {return bDataPresent;}
		}

		public void StopExperiment()
		{
			if(m_Dev != null)
				m_Dev.Stop();
		}
		/// <summary>
		/// Both CanStop and CanStart require selection; bDataPresent comes from bit 27 of the state
		/// field in UpdateUI.
		/// </summary>
		public bool CanStop()
		{
			if(bSelected&&bDataPresent)
				return true;
			return false;
		}
		public bool CanStart()
		{
			if(bSelected&&!bDataPresent)
				return true;
			return false;

		}

		/// <summary>
		/// Returns bSelected on every path. Any exception, such as a non-numeric field, is
		/// swallowed, so updates made before the failure stay on screen.
		/// </summary>
		public bool UpdateUI()
		{
			SpecialFormatting sf =new SpecialFormatting(System.Windows.Forms.Application.CurrentCulture);
			CultureInfo cul = new CultureInfo("en-US",false);
			try
			{
				if(m_Dev != null)
				{
					if(m_Dev.ExperimentFileName != "")
						lbExperimentFileName.Text = System.IO.Path.GetFileNameWithoutExtension(m_Dev.ExperimentFileName);
					else
						lbExperimentFileName.Text = "";

					// A no-instrument device returns early, so neither the status parse nor the
					// progress update runs.
					if(m_Dev.IsNoInstrumentDevice)
					{
						if(bSelectInstrumentOnly)
						{
							if((m_Dev != null)&&(m_Dev.Selected))
							{
								lbName.BackColor = Color.AliceBlue;
							}
							else
							{
								lbName.BackColor = SystemColors.Control;
							}
						}

						return bSelected;
					}
					String strStatus = m_Dev.LastRequestedStatus;
					// Only an exact three-field string is parsed: volts, amps, state flags. For
					// "0.5~1e-3~134217728", dpc = 0.5, dc = 0.001, and the state has bit 27 set,
					// because 134217728 is 1<<27.
					String[] strSplit = strStatus.Split(new Char[]{'~'});
					if(strSplit.Length == 3)
					{
						int iExpState = Convert.ToInt32(strSplit[2]);
						
						String strCurrent = strSplit[1];
						if(strCurrent == "")
							strCurrent = "0";

						// Numbers are parsed with en-US, so '.' is the decimal mark whatever the
						// UI culture is; display formatting uses the current culture through
						// SpecialFormatting.
						double d,dc = Convert.ToDouble(strCurrent,cul);
						double dpc = Convert.ToDouble(strSplit[0],cul);
	
						// Only the amps value changes sign under the polarity flag.
						if(m_Dev.MainForm.m_bPositiveCurrentPolarity)
							dc *=-1;
						// A volts value above 100 replaces both readings with dashes.
						if(dpc > 100.0)
						{
							lbE.Text = "  ---";
							lbI.Text = "  ---";
						}
						else
						{
							d = dpc;
							String str1 = " "+sf.EngineeringNotation2(d,2,false,"V");
							lbE.Text = str1;
		
							d = dc;
							String str2 = " "+sf.EngineeringNotation2(d,2,false,"A");
							lbI.Text = str2;
						}
	
						// Bit 21 tints both readings; colours are written only when they differ,
						// to avoid needless repaints.
						if((iExpState&(1<<21)) != 0)
						{
							if(lbE.BackColor != Color.MistyRose)
							{
								lbE.BackColor = Color.MistyRose;
								lbI.BackColor = Color.MistyRose;
							}
						}
						else
						{
							if(lbE.BackColor !=Color.Honeydew)
							{
								lbE.BackColor = Color.Honeydew;
								lbI.BackColor = Color.Honeydew;
							}
						}

						// In select-only mode the name highlight follows the device's own Selected
						// flag, not bSelected.
						if(bSelectInstrumentOnly)
						{
							if((m_Dev != null)&&(m_Dev.Selected))
							{
								if(lbStatus.BackColor != Color.AliceBlue)
								{
									lbName.BackColor = Color.AliceBlue;
								}
							}
							else
							{
								if(lbStatus.BackColor != SystemColors.Control)
								{
									lbName.BackColor = SystemColors.Control;
								}
							}
							if(lbStatus.BackColor != Color.PapayaWhip)
								lbStatus.BackColor = Color.PapayaWhip;

							// Bit 27 drives bDataPresent and shows pnlData at 13x44; a zero size
							// is used to hide it.
							if((iExpState&(1<<27)) != 0)
							{
								bDataPresent=true;
								if(pnlData.Size.IsEmpty)
									pnlData.Size = new Size(13,44);
							}
							else
							{
								bDataPresent=false;
								if(!pnlData.Size.IsEmpty)
									pnlData.Size = new Size(0,0);
							}
						}
						else
						{ 
							// In normal mode, bit 27 clear gives PapayaWhip status with no data,
							// and bit 27 set gives Gainsboro with data.
							if((iExpState&(1<<27)) == 0)
							{
								if((lbName.BackColor != SystemColors.Control)||
									(lbStatus.BackColor != Color.PapayaWhip))
								{
									lbName.BackColor = SystemColors.Control;
									lbStatus.BackColor = Color.PapayaWhip;
								}
								bDataPresent=false;
								if(!pnlData.Size.IsEmpty)
									pnlData.Size = new Size(0,0);
							}
							else
							{
								if((lbName.BackColor != Color.Gainsboro)||
									(lbStatus.BackColor != Color.Gainsboro))
								{
									lbName.BackColor = Color.Gainsboro;
									lbStatus.BackColor = Color.Gainsboro;
								}
								bDataPresent=true;
								if(pnlData.Size.IsEmpty)
									pnlData.Size = new Size(13,44);

							}
							// Selection yellow is applied after the state colour on each call, so
							// it overrides it.
							if(bSelected == true)
							{
								lbStatus.BackColor = Color.Yellow;
							}
						}
						if(strSetupFilepath.Length > 0)
						{
							lbStatus.Text = Path.GetFileNameWithoutExtension(strSetupFilepath);
						}
						else
						{
							lbStatus.Text = PowerSTAT.Languages.Strings.NoSetupFile;
						}

						// A locate runs 16 steps with a 100 ms sleep each, about 1.6 s, blocking
						// the calling thread while it alternates two commands. It only runs when
						// the status string had three fields, and it clears the flag afterwards.
						if(bLocate)
						{
							bool bWhite=true;
							for(int i=0;i<16;i++)
							{
								if(bWhite)
								{
									if(m_Dev != null)
									{
										if(m_Dev.PMC200)
											m_Dev.SendIOCommand("LOCATEINSTRUMENT");
										else
											m_Dev.SendIOCommand("FPGW ~65806~");
									}
									bWhite=false;
								}
								else
								{
									if(m_Dev != null)
									{
										if(m_Dev.PMC200)
											m_Dev.SendIOCommand("LOCATEINSTRUMENT");
										else
											m_Dev.SendIOCommand("FPGW ~270~");
									}
									bWhite=true;
								}
								System.Threading.Thread.Sleep(100);
							}
							bLocate = false;
						}
					}
					// A percentage outside the progress bar range throws, and the catch below
					// swallows it.
					PercentDoneProgressBar.Value = m_Dev.ExperimentStatusPercentDone;
				}
			}
			catch(System.Exception)
			{
			}
			return bSelected;
		}
		/// <summary>
		/// Builds "&lt;setup dir&gt;\&lt;base&gt;_&lt;name&gt;.par" and stores it as the results
		/// path even when that file exists. For setup "C:\d\s.par", base "Run" and name "A", this
		/// gives "C:\d\Run_A.par". If the setup file is missing, it returns false and leaves the
		/// path unchanged.
		/// </summary>
		public bool FileExists(String strBaseFileName)
		{
			bool b = false;
			if(System.IO.File.Exists(strSetupFilepath))
			{
				String pth = System.IO.Path.GetDirectoryName(strSetupFilepath);
				String strFilePath = pth+"\\"+strBaseFileName+"_"+UserProvidedName+".par";
				strExperimentResultsFullPath = strFilePath;
				b = System.IO.File.Exists(strFilePath);
			}
			return b;
		}
		/// <summary>
		/// File.Copy without overwrite throws when the target exists, so callers check FileExists
		/// first. The new experiment is then created on the copy and its points are cleared.
		/// </summary>
		public void SendDefinition()
		{
			System.IO.File.Copy(strSetupFilepath,strExperimentResultsFullPath);
			if(m_Dev != null)
			{
				m_Dev.CreateExperiment(strExperimentResultsFullPath,true);
				m_Dev.DeletePoints();
			}
		}

		/// <summary>
		/// Gives false when there is no device; the same holds for the channel 2 property below.
		/// </summary>
		public bool P3KADXCH1
		{
			get
			{
				bool b1=false;
				if(m_Dev != null)
					b1 = m_Dev.P3KADXCH1;
				return b1;
			}
		}

		public bool P3KADXCh2
		{
			get
			{
				bool b1=false;
				if(m_Dev != null)
					b1 = m_Dev.P3KADXCH2;
				return b1;
			}
		}
		/// <summary>
		/// Gives null when there is no device.
		/// </summary>
		public string ParentInstanceId
		{
			get
			{
				string id =null;
				if(m_Dev != null)
					id = m_Dev.ParentInstanceId;
				return id;
			}
		}
		public void HardwareSyncStart(bool bIsMaster)
		{
			if(m_Dev != null)
				m_Dev.HardwareSyncStart(bIsMaster);
		}

		/// <summary>
		/// Starts the device's experiment, passing true; nothing happens without a device.
		/// </summary>
		public void Start()
		{
			if(m_Dev != null)
				m_Dev.Experiment.Start(true);
 
		}
		public void SyncStart(int iIndex)
		{
			if(m_Dev != null)
				m_Dev.Experiment.SyncStart(iIndex);
 
		}

		public void SaveExperiment()
		{
			if(m_Dev != null)
				m_Dev.Save(false);
		}

		/// <summary>
		/// Only sets a flag; the blink happens during the next UpdateUI call.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			bLocate=true;
		}

		/// <summary>
		/// On OK, stores the name under "&lt;serial&gt;_Name", updates the label and repaints.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			DeviceName dlg = new DeviceName(strSerialNumber);
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Grouping");
				rk.SetValue(strSerialNumber+"_Name",dlg.UserProvidedName);
				rk.Close();
				UserProvidedName = dlg.UserProvidedName;
				UpdateUI();
			}
		}
		/// <summary>
		/// On hover, highlights the tile; in select-only mode it also focuses the parent and shows
		/// the experiment name as a tooltip. On leave, restores the simulator or normal colour.
		/// </summary>
		private void ShowFocus(bool bShow)
		{
			if(bShow)
			{
				tt.RemoveAll();
				panel1.BackColor = SystemColors.ActiveCaption;
				lbExperimentFileName.BackColor = SystemColors.ActiveCaption;
	
				if(bSelectInstrumentOnly)
				{
					this.Parent.Focus();
					if(m_Dev != null)
					{
						if(m_Dev.ExperimentFileName != "")
							tt.SetToolTip(transPanel4Events,Path.GetFileNameWithoutExtension(m_Dev.ExperimentFileName));
						else
							tt.SetToolTip(transPanel4Events, PowerSTAT.Languages.Strings.NoExperiment);
					}
				}

			}
			else
			{
				if((m_Dev != null)&&(m_Dev.IsSimulator()))
				{
					panel1.BackColor = Color.MistyRose;
				}
				else
				{
					panel1.BackColor = Color.WhiteSmoke;
				}
				lbExperimentFileName.BackColor = panel1.BackColor;
				tt.RemoveAll();
			}
		}

	
		/// <summary>
		/// Assumes the tile sits two levels below a GlobalView; any other parent chain makes the
		/// cast throw.
		/// </summary>
		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			((GlobalView)(Parent.Parent)).SelectInstrument(strSerialNumber);
		}

		/// <summary>
		/// The dialog starts in the stored CurrentDataFolder. On OK, the chosen file becomes this
		/// serial's setup path, and the full file name is stored back as CurrentDataFolder.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			dlg.InitialDirectory = System.Convert.ToString(rk.GetValue("CurrentDataFolder")); 
			rk.Close();
			dlg.Title = PowerSTAT.Languages.Strings.ChooseExperimentSetupFile;
			dlg.Filter = PowerSTAT.Languages.Strings.VersaStudio+" "+PowerSTAT.Languages.Strings.DataFiles+" (*.par)|*.par";
			dlg.DefaultExt=".par";
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				strSetupFilepath = dlg.FileName;
				rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Grouping");
				rk.SetValue(strSerialNumber+"_Path",dlg.FileName);
				rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
				rk.SetValue("CurrentDataFolder",dlg.FileName);
				rk.Close();
			}
		}

		/// <summary>
		/// Stores the localized "no setup file" text as the path. Since no such file exists,
		/// File.Exists fails, so SelectExperiment deselects the tile and FileExists returns false.
		/// </summary>
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			strSetupFilepath = PowerSTAT.Languages.Strings.NoSetupFile;
			try
			{
				RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Grouping");
				rk.SetValue(strSerialNumber+"_Path",strSetupFilepath);
				rk.Close();
			}
			catch(Exception)
			{

			}

		}

		/// <summary>
		/// Toggles selection only when the setup file exists; otherwise it forces the tile
		/// unselected.
		/// </summary>
		private void SelectExperiment()
		{
			if(System.IO.File.Exists(strSetupFilepath))
			{
				if(bSelected)
					bSelected=false;
				else
					bSelected=true;
			}
			else
			{
				bSelected=false;
			}
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			SelectExperiment();
		}

		/// <summary>
		/// The group item's text reflects the current selection each time the menu opens.
		/// </summary>
		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			if(bSelected)
			{
				menuItem6.Text = PowerSTAT.Languages.Strings.RemoveInstrumentFromGroup;
			}
			else
			{
				menuItem6.Text = PowerSTAT.Languages.Strings.AddInstrumentToGroup;
			}
		}

		private void transPanel4Events_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			((GlobalView)(Parent.Parent)).SelectInstrument(strSerialNumber);
		}

		/// <summary>
		/// Only the left button toggles selection.
		/// </summary>
		private void transPanel4Events_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button ==MouseButtons.Left)
			{
				SelectExperiment();
			}
		}

		private void transPanel4Events_MouseHover(object sender, System.EventArgs e)
		{
			ShowFocus(true);
		}

		private void transPanel4Events_MouseLeave(object sender, System.EventArgs e)
		{
			ShowFocus(false);
		}

		private void transPanel4Events_MouseEnter(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Closes only a real device; the constructor has already disabled this item for everything
		/// except simulators.
		/// </summary>
		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			if(m_Dev != null)
			{
				if(!m_Dev.IsNoInstrumentDevice)
				{
					m_Dev.MainForm.RemoveVersaSTAT(m_Dev);
				}
			}
		}
	}
}
