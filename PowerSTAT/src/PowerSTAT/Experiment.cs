/*
 * Coordinates one experiment on one device. It owns the experiment's parameter file and the docked
 * windows that present it: an action browser, a data view, a strip chart, overlays and a list of
 * graphs. Creating an experiment, new or from a file, first closes any existing windows, then
 * builds each window over the shared file and records the file as running in the registry.
 * ShowWindows then places the windows from a saved docking layout or a default arrangement. Start
 * checks and clears old data, writes application, instrument and experiment details into the file,
 * defines and starts the device sequence, saves, and starts an OC polling timer and an optional
 * external-device reader thread. Selection, reset and new-data calls fan out from here to every
 * graph and the data view, and saving gathers each window's sections plus the docking layout back
 * into the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using WeifenLuo.WinFormsUI.Docking;

namespace PowerSTAT
{
	/// <summary>
	/// A form that is never given visible content of its own. It is a 10x10 borderless form kept
	/// off the taskbar, while the experiment's real windows are docked separately in the main
	/// form's dock panel.
	/// </summary>
	public class Experiment : System.Windows.Forms.Form
	{

		/// <summary>
		/// Designer container; it owns timerOC and is disposed in Dispose.
		/// </summary>
		System.ComponentModel.IContainer components;

		/// <summary>
		/// Parameter file shared by every window of this experiment. Most reads and writes first
		/// set its Tag to choose a section, so the current Tag is state that later calls depend on.
		/// </summary>
		private PARFile2 m_PARFile = new PARFile2();
		public DataBrowser m_DataBrowser;
		public DataView m_DataView;
		public StripChart m_StripChart;
		public Overlay m_Overlays;
		private Device m_ParentDevice;
		/// <summary>
		/// Written to the Experiment section as SelectionStart and SelectionEnd on every save.
		/// </summary>
		private int m_iSelectionStart = 0;
		/// <summary>
		/// Fires 2000 ms after Start enables it. It queries the instrument and disables itself on
		/// each tick.
		/// </summary>
		private System.Windows.Forms.Timer timerOC;
		private int m_iSelectionEnd = 0;
		/// <summary>
		/// Graph windows in display and save order. The index of each graph plus one is the GraphN
		/// section number it is saved under and the index its analysis is loaded from.
		/// </summary>
		public System.Collections.ArrayList m_TheGraphs = new System.Collections.ArrayList();
		/// <summary>
		/// Static, so one reader thread slot is shared by every Experiment instance. Start sets it
		/// when the external device answers and clears it when the device is absent.
		/// </summary>
		private static System.Threading.Thread ExternalAcqusitionDeviceDataTransferThread = null;

		/// <summary>
		/// Visibility flags backing the *Visible properties. A setter acts only when the value
		/// actually changes.
		/// </summary>
		private bool m_dataViewVisible;
		private bool m_stripChartVisible;
		private bool m_overlaysVisible;

		#region External Acquisition Device Calls
		/// <summary>
		/// Entry points of an external native library. GetFirmwareVersion is used by Start to
		/// detect whether the device is attached, and EAnalogIn is used by the reader thread to
		/// read analog channels 0 to 3.
		/// </summary>
		public class ExternalAcqusitionDevice
		{
			[DllImport("ljackuw")]
			public static extern float GetFirmwareVersion( ref int iNum );
			[DllImport("ljackuw")]
			public static extern long EAnalogIn( ref int iNum, int demo, int channel, int gain, ref int overvoltage, ref float voltage );
		}
		#endregion

		#region Initialization and Disposal

		/// <summary>
		/// True once Start has created a reader thread. The field is not cleared when the thread's
		/// loop ends, so this stays true until a later Start finds no device.
		/// </summary>
		public bool IsExternalAcqusitionDevicePresent
		{
			get
			{
				if (ExternalAcqusitionDeviceDataTransferThread == null)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public Experiment( Device ParentDevice)
		{
			InitializeComponent();
			// The parent device supplies the data object, the main form and its dock panel used by
			// nearly every method below, so it must be non-null.
			m_ParentDevice = ParentDevice;
		}

		protected override void Dispose( bool disposing )
		{
			// Only managed components (the timer) are released when disposing is true.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timerOC = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timerOC
			// 
			this.timerOC.Interval = 2000;
			this.timerOC.Tick += new System.EventHandler( this.timerOC_Tick);
			//
			// Experiment
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5,13);
			this.ClientSize = new System.Drawing.Size(10,10);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = PowerSTAT.Languages.Strings.Experiment;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Experiment Control";
			this.ResumeLayout(false);
		}
		#endregion

		#region End User Accessible Properties
		/// <summary>
		/// Gives callers the device this experiment drives.
		/// </summary>
		public Device DeviceIO
		{
			get
			{
				return(m_ParentDevice);
			}
		}
		
		/// <summary>
		/// Path of the parameter file. Setting it only changes the path on the file object; it does
		/// not load or write anything.
		/// </summary>
		public string FileName
		{
			get
			{
				return(m_PARFile.FilePath);
			}
			set
			{
				m_PARFile.FilePath = value;
			}
		}
		
		/// <summary>
		/// Returns the action browser, whose Actions list and RRDE lookups are used throughout
		/// Start and graph creation.
		/// </summary>
		public DataBrowser Properties
		{
			get
			{
				return(m_DataBrowser);
			}
		}
		
		public StripChart StripChart
		{
			get
			{
				return(m_StripChart);
			}
		}
		
		public DataView DataView
		{
			get
			{
				return(m_DataView);
			}
		}
		
		public Overlay Overlays
		{
			get
			{
				return(m_Overlays);
			}
		}

		public System.Collections.ArrayList Graphs
		{
			get
			{
				return(m_TheGraphs);
			}
		}

		public PARFile2 PARFile
		{
			get
			{
				return m_PARFile;
			}
		}

		/// <summary>
		/// Hiding the data view saves its current dock state first, so ShowDataWindow can put it
		/// back where it was.
		/// </summary>
		public bool DataViewVisible
		{
			get
			{
				return (m_dataViewVisible);
			}
			set
			{
				if ( m_dataViewVisible != value )
				{
					m_dataViewVisible = value;

					if ( m_dataViewVisible )
					{
						ShowDataWindow();
					}
					else
					{
						// Must be stored before DockState is set to Hidden, otherwise the saved
						// state would always be Hidden.
						m_DataView.PreviousDockState = m_DataView.DockState;
						m_DataView.DockState = DockState.Hidden;
					}
				}
			}

		}

		/// <summary>
		/// Showing re-docks the strip chart as a document or first shows it in the browser's pane;
		/// hiding only sets its state to Hidden.
		/// </summary>
		public bool StripChartVisible
		{
			get
			{
				return (m_stripChartVisible);
			}
			set
			{
				if ( m_stripChartVisible != value )
				{
					m_stripChartVisible = value;

					if ( m_stripChartVisible )
					{
						ShowStripChart();
					}
					else
					{
						m_StripChart.DockState = DockState.Hidden;
					}
				}
			}
		}

		/// <summary>
		/// Same pattern as StripChartVisible, applied to the overlay window.
		/// </summary>
		public bool OverlaysVisible
		{
			get
			{
				return (m_overlaysVisible);
			}
			set
			{
				if ( m_overlaysVisible != value )
				{
					m_overlaysVisible = value;
					if ( m_overlaysVisible )
					{
						ShowOverlayWindow();
					}
					else
					{
						m_Overlays.DockState = DockState.Hidden;
					}
				}
			}
		}

		/// <summary>
		/// Auto-property not read or written by the methods shown here.
		/// </summary>
		public bool DefaultWindowsToBeCreated
		{
			get;
			set;
		}

		/// <summary>
		/// Set by CreateExperimentPropertiesFromFile when the file has a DockingLayout section with
		/// a segment 0. ShowWindows then tries that layout before the default one.
		/// </summary>
		private bool HasSavedLayout
		{
			get;
			set;
		}

		#endregion

		#region Selection Methods called by Graphs

		/// <summary>
		/// Marks every point selected in the device data, then repaints each graph and the data
		/// view so all views agree.
		/// </summary>
		public void SelectAll()
		{
			//	tell data object to select all points
			m_ParentDevice.Data.SelectAllData();
			//	invalidate all Graphs
			foreach(Graph gwActiveGraph in m_TheGraphs)
			{
				gwActiveGraph.RefreshGraph();
			}
			
			//invalidate data graph
			if(m_DataView!=null)
			{
				m_DataView.UpdateSelection();
			}
		
		}

		/// <summary>
		/// Mirror of SelectAll that clears the selection in the data and repaints every view.
		/// </summary>
		public void SelectNone()
		{
			//	tell data object to select none of the points
			m_ParentDevice.Data.SelectNoData();
			//	invalidate all Graphs
			foreach(Graph gwActiveGraph in m_TheGraphs)
			{
				gwActiveGraph.RefreshGraph();
			}
			
			//invalidate data graph
			if(m_DataView!=null)
			{
				m_DataView.UpdateSelection();
			}
		}

		/// <summary>
		/// Repaints every graph except the one that changed the selection, since that graph has
		/// already drawn it. With a null originator, as when loading from a file, all graphs
		/// repaint.
		/// </summary>
		public void SetSelection( Graph GraphThatSetTheSelection, bool bLoadedFromFile )
		{
			//	Invalidate all Graphs except the one that set the selection
			foreach(Graph gwActiveGraph in m_TheGraphs)
			{
				if(gwActiveGraph != GraphThatSetTheSelection)
				{
					gwActiveGraph.RefreshGraph();
				}
			}
			
			// The data view follows a selection made in a graph; a call with neither a graph nor
			// the file flag leaves it untouched.
			if(m_DataView!= null && GraphThatSetTheSelection!=null)
			{
				m_DataView.UpdateSelection();
			}

			//invalidate data graph
			if(bLoadedFromFile == true)
			{
				// File loading passes a null graph, so this second branch is what updates the data
				// view in that case.
				m_DataView.UpdateSelection();
			}
		}

		/// <summary>
		/// Views are reset and analysis removed before the selected points are cleared from the
		/// data, so no graph keeps analysis built on points that no longer exist.
		/// </summary>
		public void DeleteSelectedPoints()
		{
			//	tell data object to delete selected points
			ResetData();
			RemoveAnalysis();
			m_ParentDevice.Data.ClearSelected();
		}

		#endregion

		#region Handle Pane Position and Visibility
	
		/// <summary>
		/// A strip chart that is already attached to a dock panel is just switched back to a
		/// document. Otherwise it is shown as a tab in the browser's pane, which requires the
		/// browser to be shown first.
		/// </summary>
		private void ShowStripChart()
		{
			if (m_StripChart.DockPanel != null)
			{
				m_StripChart.DockState = DockState.Document;
			}
			else
			{
				m_StripChart.Show(m_DataBrowser.Pane, null);
			}
		}

		/// <summary>
		/// Same approach as ShowStripChart, for the overlay window.
		/// </summary>
		private void ShowOverlayWindow()
		{
			if (m_Overlays.DockPanel != null)
			{
				m_Overlays.DockState = DockState.Document;
			}
			else
			{
				m_Overlays.Show(m_DataBrowser.Pane, null);
			}
		}
		
		/// <summary>
		/// Restores the data view's remembered dock state. It falls back to docking right when
		/// nothing useful was remembered (Hidden or Unknown) or when the view has never been
		/// attached to a dock panel.
		/// </summary>
		private void ShowDataWindow()
		{
			if (m_DataView.DockPanel != null)
			{
				if (m_DataView.PreviousDockState == DockState.Hidden
					|| m_DataView.PreviousDockState == DockState.Unknown)
				{
					m_DataView.DockState = DockState.DockRight;
				}
				else
					m_DataView.DockState = m_DataView.PreviousDockState;
			}
			else
			{
				m_DataView.Show(m_ParentDevice.MainForm.DockPanel, DockState.DockRight);
			}
		}

		/// <summary>
		/// Rebuilds the saved layout XML from the DockingLayout segments and loads it into the main
		/// dock panel. Returns true only if the browser and every graph end up in the panel; any
		/// exception gives false.
		/// </summary>
		private bool ShowFromSavedLayout()
		{
			bool bResult = false;

			try
			{
				this.PARFile.Tag = "DockingLayout";

				using (MemoryStream stream = new MemoryStream())
				{
					// The segments are written back as lines in UTF-16, the same encoding
					// SaveDockingLayout uses when it produces them, so LoadFromXml reads the
					// original XML.
					StreamWriter writer = new StreamWriter(stream, Encoding.Unicode);
					int iSeg = 0;
					string sLine;
					// Reads segments from index 0 until GetSegment returns null, so an empty
					// section yields an empty stream.
					while ((sLine = this.PARFile.GetSegment(iSeg)) != null)
					{
						writer.WriteLine(sLine);
						++iSeg;
					}
					writer.Flush();

					// Graph index numbering used during deserialization is reset before the layout
					// is loaded.
					this.m_ParentDevice.MainForm.ResetPersistentGraphindex();
					stream.Position = 0;	// Force rest of method to use beginning of stream

					bool bHasGlobalView = false;

					// A GlobalView window is closed before the layout is loaded and reopened
					// afterwards, so the loaded layout does not have to hold it.
					foreach(IDockContent oDockContent in m_ParentDevice.MainForm.DockPanel.Contents)
					{
						if(oDockContent is GlobalView)
						{
							bHasGlobalView = true;
						}
					}

					if(bHasGlobalView)
					{
						m_ParentDevice.MainForm.CloseSelectInstrument();
					}

					// DeserializeDockContent on the main form maps each persisted entry back to a
					// window.
					this.m_ParentDevice.MainForm.DockPanel.LoadFromXml(stream, m_ParentDevice.MainForm.DeserializeDockContent);

					if(bHasGlobalView)
					{
						m_ParentDevice.MainForm.SelectInstrument(m_ParentDevice.MainForm.PreviousSelectInstrumentOnly);
					}

					// Success needs the browser plus every graph to be in the panel's contents.
					// For example, two graphs where only the first was restored gives true & true
					// & false = false.
					bResult = m_ParentDevice.MainForm.DockPanel.Contents.Contains(this.m_DataBrowser);

					if(this.m_TheGraphs.Count > 0)
					{
						for(int i=0; i<this.m_TheGraphs.Count; i++)
						{
							bResult &= (m_ParentDevice.MainForm.DockPanel.Contents.Contains(this.m_TheGraphs[i] as Graph));
						}
					}

					if(bResult == false)
					{
						// On failure every window is detached without saving the layout, so
						// ShowWindows can place them again in the default arrangement.
						UndockExperimentWindows(false, false);
					}
					else
					{
						m_DataBrowser.ShowHelpWindow();
						m_DataBrowser.ExpandTreeView();
					}
				}
			}
			catch (Exception) 
			{ 
			}

			return bResult;
		}

		/// <summary>
		/// Layout is suspended for the whole placement so the panel redraws once at the end. The
		/// saved layout is tried only when one exists; if it fails, the default arrangement below
		/// is used.
		/// </summary>
		public void ShowWindows()
		{
			m_ParentDevice.MainForm.DockPanel.SuspendLayout(true);

			// Short-circuit: when HasSavedLayout is false, ShowFromSavedLayout is not called at
			// all.
			if (HasSavedLayout == false || this.ShowFromSavedLayout() == false)
			{
				// Browser panel in center of window
				if (this.m_DataBrowser != null)
				{
					// The browser must be shown before the graphs, because the first graph docks
					// into the browser's pane.
					this.m_DataBrowser.Show(m_ParentDevice.MainForm.DockPanel, DockState.Document);
					this.m_DataBrowser.ShowHelpWindow();
					this.m_DataBrowser.ExpandTreeView();
				}

				// Data view, strip chart and overlays are shown only if the device remembers them
				// as open.
				if(this.m_ParentDevice.DataViewWindowState)
				{
					if (this.m_DataView != null)
					{
						ShowDataWindow();
					}
				}

				if(this.m_ParentDevice.StripChartWindowState)
				{
					if (this.m_StripChart != null)
					{
						ShowStripChart();
					}

				}

				if(this.m_ParentDevice.OverlayWindowState)
				{
					if (this.m_Overlays != null)
					{
						ShowOverlayWindow();
					}

				}
			
				// Graph 0 takes the top half (0.5) of the browser's pane; each later graph becomes
				// a tab in graph 0's pane.
				for (int i=0; i<this.m_TheGraphs.Count; i++)
				{
					Graph oGraph = (Graph)m_TheGraphs[i];
					if (oGraph != null )
					{
						if (i == 0)
						{
							oGraph.Show(m_DataBrowser.Pane,  DockAlignment.Top, 0.5);
						}
						else
						{
							oGraph.Show(((WeifenLuo.WinFormsUI.Docking.DockContent)m_TheGraphs[0]).Pane, null);
						}
					}
				}
			} // shown from non-saved layout

			m_ParentDevice.MainForm.DockPanel.ResumeLayout(true, true);
		}

		/// <summary>
		/// Hides each window that exists without closing or detaching it, so ShowWindows can bring
		/// them back.
		/// </summary>
		public void HideWindows()
		{
			if (this.m_DataBrowser != null)
			{
				this.m_DataBrowser.Hide();
			}
			if (this.m_DataView != null)
			{
				this.m_DataView.Hide();
			}
			if (this.m_StripChart != null)
			{
				this.m_StripChart.Hide();
			}
			if (this.m_Overlays != null)
			{
				this.m_Overlays.Hide();
			}
			foreach(Graph oGraph in m_TheGraphs)
			{
				if (oGraph != null )
				{
					oGraph.Hide();
				}
			}
		}
		#endregion

		#region Reset Data and Analysis
		/// <summary>
		/// Clears plotted data in every graph and in the data view. It does not touch the device
		/// data or the analysis.
		/// </summary>
		public void ResetData()
		{
			foreach(Graph gwActiveGraph in m_TheGraphs)
			{
				gwActiveGraph.ResetData();
			}

			if (m_DataView != null)
			{
				m_DataView.ResetData();
			}
		}


		/// <summary>
		/// Removes analysis from every graph; the data view is not affected.
		/// </summary>
		public void RemoveAnalysis()
		{
			foreach (Graph gwActiveGraph in m_TheGraphs)
			{
				gwActiveGraph.RemoveAllAnalysis();
			}
		}
		#endregion

		#region Methods To Operate on Data
		/// <summary>
		/// Copies the binary companion file (path plus ".psbd") to the new path, then switches the
		/// parameter file to that path and rewrites it with the current content.
		/// </summary>
		public void ChangeFilePath(string strFilePath)
		{
			// copy binary data file to new name
			string strCSVExtension = ".psbd";
			if (File.Exists(m_PARFile.FilePath + strCSVExtension))
			{
				try
				{
					// This File.Copy overload does not overwrite. An existing destination or any
					// other failure shows the message and returns, leaving the path unchanged.
					File.Copy(m_PARFile.FilePath + strCSVExtension, strFilePath + strCSVExtension);
				}
				catch (Exception ee)
				{
					MessageBox.Show("ERROR " + ee.Message);
					return;
				}
			}
			
			// update path
			m_PARFile.ChangeFilePath(strFilePath);
			// update properties
			PrepareContentForSave(m_PARFile);
			m_PARFile.Write();
		}

		/// <summary>
		/// Normal start; the overload below also starts the device and creates default windows.
		/// </summary>
		public bool Start()
		{
			return this.Start(false);
		}

		/// <summary>
		/// Returns true when the experiment was started or armed. bSyncStart true skips the device
		/// start and window creation, leaving the start itself to SyncStart.
		/// </summary>
		public bool Start(bool bSyncStart)
		{
			bool bDataIsDeleted = false;

			// With no transferred points, nothing needs deleting and the start goes ahead.
			// Otherwise the user must agree to delete both the points and the CSV file next to the
			// parameter file.
			if (m_ParentDevice.Data != null && m_ParentDevice.Data.NumPointsTransferredToPc2() > 0)
			{
				if (MessageBox.Show(m_ParentDevice.MainForm, Languages.Strings.CurrentDataWillBeDeletedContinue, Languages.Strings.VersaStudio, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Yes)
				{
					m_ParentDevice.DeletePoints();
					m_ParentDevice.Data.DeleteCSVFile(System.IO.Path.ChangeExtension(FileName, ".csv"));
					bDataIsDeleted = true;
				}
			}
			else
			{
				bDataIsDeleted = true;
			}

			if(bDataIsDeleted == true)
			{
				// A non-empty message from the browser's CanStart cancels the start even after
				// data was deleted.
				string strError = this.m_DataBrowser.CanStart();
				if (strError != null && strError.Length > 0)
				{
					MessageBox.Show(strError, Languages.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					bDataIsDeleted = false;
				}
			}

			if(bDataIsDeleted == true)
			{
				// All metadata writing is inside one try whose catch is empty. A failure stops the
				// remaining keys but not the start.
				try
				{
					// store general experiment info
					m_PARFile.Tag = "Application";
					// language for Windows
					CultureInfo p = CultureInfo.InstalledUICulture;
					m_PARFile.SetKeyValue("Language [Windows Operating System]", p.EnglishName + " [" + p.Name + "]");
					// language for region and language
					p = CultureInfo.CurrentCulture;
					m_PARFile.SetKeyValue("Language [Region and Language]", p.EnglishName + " [" + p.Name + "]");
					// language for this program
					p = CultureInfo.CurrentUICulture;
					m_PARFile.SetKeyValue("Language [VersaStudio]", p.EnglishName + " [" + p.Name + "]"); ;
					// who's logged in
					m_PARFile.SetKeyValue("LoggedIn", m_ParentDevice.MainForm.LoggedInName());
					// program version
					string[] strVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString().Split('.');
					m_PARFile.SetKeyValue("Version", strVersion[0] + "." + strVersion[1] + "." + strVersion[2] + "." + strVersion[3]);
					// instrument info
					try
					{
						// Selecting a missing section throws, so the catch adds the Instrument
						// section and selects it.
						this.PARFile.Tag = "Instrument";
					}
					catch (Exception)
					{
						this.PARFile.Add("Instrument");
						this.PARFile.Tag = "Instrument";
					}
					m_PARFile.SetKeyValue("Type", m_ParentDevice.Limits.Name);
					m_PARFile.SetKeyValue("SN", m_ParentDevice.SerialNumber);
					m_PARFile.SetKeyValue("Firmware", m_ParentDevice.FirmwareAFullVersion + "," + m_ParentDevice.FirmwareBFullVersion + "," + m_ParentDevice.FirmwareCFullVersion);
					m_PARFile.SetKeyValue("BoosterDetails", (m_ParentDevice.DefinedBoosterInfo != null ? m_ParentDevice.DefinedBoosterInfo.CharacteristicsString : "None") );

					if (m_ParentDevice.LowCurrentInterfacePresent)
					{
						m_PARFile.SetKeyValue("LCI SN", m_ParentDevice.LowCurrentInterfaceSerialNumber);
					}
					else
					{
						// With no low current interface, any LCI SN from an earlier run is
						// removed. A missing key is ignored.
						try
						{
							m_PARFile.RemoveKey("LCI SN");
						}
						catch (Exception)
						{
						}
					}

					UInt32	uiOptions = m_ParentDevice.Capabilities;
					string strInstrumentOptions = "";
					string strGeneralOptions = "";

					#region Process Detected Options
					// Model suffix and Options text are built only when the device reports
					// capability bits; otherwise Options is written as an empty string.
					if (uiOptions > 0)
					{
						// The model suffix is computed only for devices outside the listed
						// families, matching the families excluded from writing Model below.
						if (!m_ParentDevice.BRILAVEL4000Family && !m_ParentDevice.PMC1000 && !m_ParentDevice.PMC2000
							&& !m_ParentDevice.PMC500 && !m_ParentDevice.PMC500LO && !m_ParentDevice.PMC500HI && !m_ParentDevice.BRILAVEL3000 && !m_ParentDevice.PMC2000A 
							&& !m_ParentDevice.BRILAVEL3000A && !m_ParentDevice.P3KADXCH1 && !m_ParentDevice.P3KADXCH2 && !m_ParentDevice.PMC200)
						{
							// Each later matching bit overwrites the earlier value, so the last
							// set bit in this order wins. PowerCompliance plus Floating gives
							// "-400".
							if ((uiOptions & (uint)EOption.PowerCompliance) != 0)
							{
								// power compliance
								strInstrumentOptions = "-100";
							}
							if ((uiOptions & (uint)EOption.ElectrometerMode) != 0)
							{
								// electrometer mode
								strInstrumentOptions = "-200";
							}
							if ((uiOptions & (uint)EOption.HighGainChannel) != 0)
							{
								// high gain channel
								strInstrumentOptions = "-300";
							}
							if ((uiOptions & (uint)EOption.Floating) != 0)
							{
								// floating mode
								strInstrumentOptions = "-400";
							}
							if ((uiOptions & (uint)0x1000) != 0)
							{
								strInstrumentOptions = "-450";
							}
							if ((uiOptions & (uint)0x2000) != 0)
							{
								strInstrumentOptions = "-500";
							}
						}

						// The block runs when at least one of these options is present. Inside it,
						// the device's AC calibration type is also chosen before the start.
						if ((uiOptions & (uint)EOption.FRA) != 0 ||
							m_ParentDevice.LowCurrentInterfacePresent ||
							(uiOptions & (uint)EOption.Booster) != 0 ||
							(uiOptions & (uint)EOption.AdvAuxExternal) != 0 ||
							(uiOptions & (uint)EOption.AdvAuxInternal) != 0 ||
							m_ParentDevice.Floating ||
							(uiOptions & (uint)EOption.DifferentialAuxInput) != 0)
						{
							if ((uiOptions & (uint)EOption.FRA) != 0)
							{
								strGeneralOptions += "FRA, ";
							}
							if (m_ParentDevice.LowCurrentInterfacePresent)
							{
								strGeneralOptions += "Low Current Interface, ";
							}
							// Calibration type goes by device family first; only a device outside
							// those families uses the Booster bit to pick between the two base
							// types.
							if(this.m_ParentDevice.BRILAVEL4000Family)
							{
								this.m_ParentDevice.Data.PrepareForExperimentStart(VersaStatCommonDefinitions.ACCalType.BRILAVEL4000Base);
							}
							else if(this.m_ParentDevice.PMC500 || this.m_ParentDevice.PMC500LO || this.m_ParentDevice.PMC500HI || this.m_ParentDevice.PMC1000 || this.m_ParentDevice.P3KADXCH1)
							{
								this.m_ParentDevice.Data.PrepareForExperimentStart(VersaStatCommonDefinitions.ACCalType.PMC1000Base);
							}
							else if(this.m_ParentDevice.PMC2000 || this.m_ParentDevice.PMC2000A || this.m_ParentDevice.P3KADXCH2
								 || this.m_ParentDevice.BRILAVEL3000 || this.m_ParentDevice.BRILAVEL3000A)
							{
								this.m_ParentDevice.Data.PrepareForExperimentStart(VersaStatCommonDefinitions.ACCalType.TechniqueType2);
							}
							else if(this.m_ParentDevice.PMC200)
							{
								this.m_ParentDevice.Data.PrepareForExperimentStart(VersaStatCommonDefinitions.ACCalType.NoCalibration);
							}
							else if ((uiOptions & (uint)EOption.Booster) != 0)
							{
								strGeneralOptions += "2Amp, ";
								this.m_ParentDevice.Data.PrepareForExperimentStart(VersaStatCommonDefinitions.ACCalType.V3V4Rev4Base2A);
							}
							else
							{
								this.m_ParentDevice.Data.PrepareForExperimentStart(VersaStatCommonDefinitions.ACCalType.V3V4Rev4Base);
							}
							if ((uiOptions & (uint)EOption.AdvAuxExternal) != 0)
							{
								strGeneralOptions += "Advanced Auxiliary Interface, ";
							}

							// Per-serial-number registry key holding the user's saved option
							// choices. It is read only here and closed after the EIS filter value.
							RegistryKey oSavedOptions = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL\\InstrumentOptions\\" + m_ParentDevice.SerialNumber);

							if (m_ParentDevice.Floating)
							{
								StringBuilder sbFloatingOptions = new StringBuilder();
								// need to know mode
								sbFloatingOptions.Append("Floating <Mode:");
								// A missing IsolationMode value is read as 0, which gives
								// "Normal".
								if (Convert.ToInt32(oSavedOptions.GetValue("IsolationMode", 0)) == 1)
								{
									sbFloatingOptions.Append("Floating, ");
								}
								else
								{
									sbFloatingOptions.Append("Normal, ");
								}

								// need to know notch filter option
								sbFloatingOptions.Append("NotchFilter:");
								// NotchFilter 0, 1 and 2 map to text; any other value appends
								// nothing after the label.
								int iNotch = Convert.ToInt32(oSavedOptions.GetValue("NotchFilter", 0));
								if (iNotch == 0)
								{
									sbFloatingOptions.Append("None, ");
								}
								else if (iNotch == 1)
								{
									sbFloatingOptions.Append("50/100Hz, ");
								}
								else if (iNotch == 2)
								{
									sbFloatingOptions.Append("60/120Hz, ");
								}

								// need to know e2 notch filter option
								if (m_ParentDevice.PMC2000 || m_ParentDevice.BRILAVEL3000 || m_ParentDevice.PMC2000A || m_ParentDevice.P3KADXCH2 || m_ParentDevice.BRILAVEL3000A)
								{
									sbFloatingOptions.Append("E2NotchFilter:");
									int iE2Notch = Convert.ToInt32(oSavedOptions.GetValue("E2NotchFilter", 0));
									if (iE2Notch == 0)
									{
										sbFloatingOptions.Append("None, ");
									}
									else if (iE2Notch == 1)
									{
										sbFloatingOptions.Append("50/100Hz, ");
									}
									else if (iE2Notch == 2)
									{
										sbFloatingOptions.Append("60/120Hz, ");
									}
								}

								// Floating customization info
								strGeneralOptions +=  sbFloatingOptions.ToString().TrimEnd(new Char[] {',', ' '}) + ">, ";
							}

							// need to know EIS filter option
							strGeneralOptions += "EIS <Filter:";
							// A missing EISFilters value defaults to 1, which is reported as
							// "Normal".
							int iEIS = Convert.ToInt32(oSavedOptions.GetValue("EISFilters", 1));
							if (iEIS == 0)
							{
								strGeneralOptions += "None";
							}
							else if (iEIS == 1)
							{
								strGeneralOptions += "Normal";
							}
							else if (iEIS == 2)
							{
								strGeneralOptions += "Aggressive";
							}
							strGeneralOptions += ">, ";
							
							oSavedOptions.Close();

							if ((uiOptions & (uint)EOption.DifferentialAuxInput) != 0)
							{
								strGeneralOptions += "Differential Auxiliary Input, ";
							}

							if (strGeneralOptions != "")
							{
								// Removes the trailing ", " from the last entry. "FRA, EIS
								// <Filter:Normal>, " becomes "FRA, EIS <Filter:Normal>".
								strGeneralOptions = strGeneralOptions.Substring(0, strGeneralOptions.Length - 2);
							}
							else
							{
								strGeneralOptions = "None";
							}
						}
					}
					#endregion

					// For these families no Model key is written, so a Model from an earlier write
					// is left as it was.
					if (m_ParentDevice.BRILAVEL4000Family || m_ParentDevice.PMC1000 || m_ParentDevice.PMC2000 || m_ParentDevice.PMC500 || m_ParentDevice.PMC500LO || m_ParentDevice.PMC500HI 
						|| m_ParentDevice.BRILAVEL3000 || m_ParentDevice.PMC2000A || m_ParentDevice.BRILAVEL3000A || m_ParentDevice.P3KADXCH1 || m_ParentDevice.P3KADXCH2 || m_ParentDevice.PMC200)
					{
						// do not store 'none' as model
					}
					else
					{
						m_PARFile.SetKeyValue("Model", strInstrumentOptions);
					}
					m_PARFile.SetKeyValue("Options", strGeneralOptions);

					// store experiment info
					m_PARFile.Tag = "Experiment";
					// Option summaries, data format and acquisition date and time go into the
					// Experiment section. The browser is also told to record the acquisition time.
					m_PARFile.SetKeyValue("InstrumentOptions", Options.GetInstrumentOptionsString(this.m_ParentDevice, false));
					m_PARFile.SetKeyValue("GeneralOptions", Options.GetGeneralOptionsString(this.m_ParentDevice, false));
					m_PARFile.SetKeyValue("DataFormat", (m_ParentDevice.Data.IsNewDataFormatBinary ? "Binary" : "ASCII"));
					m_PARFile.SetKeyValue("DateAcquired", DateTime.Now.ToLongDateString());
					m_PARFile.SetKeyValue("TimeAcquired", DateTime.Now.ToLongTimeString());
					this.m_DataBrowser.SetAcqDateTime();
				}
				catch (Exception) 
				{ 
				}

				// The browser's action sequence is sent to the device under the file name without
				// its extension. This happens before the sync decision below, so a later cancel
				// still leaves the sequence defined.
				m_ParentDevice.DefineSequence(m_DataBrowser.GetSequence(), Path.GetFileNameWithoutExtension(m_PARFile.FilePath));

				if(!bSyncStart)
				{
					// I need to check if need to syncstart with the peer.
				
					bool bRegularSingleStart = true;
					// An RRDE action ties this device to a peer instrument, which is sent its
					// settings and located before starting.
					List<ActionUIRRDE> lstRRDEActions = this.Properties.GetAllRRDE();
					if(lstRRDEActions.Count > 0)
					{
						m_ParentDevice.SendRRDEStuffToOtherInst();
	
						ActionUI otherDevAction;

						// Retrieve the peer device
						string strOtherDevTechniqueName;
						Device theOtherDevice = lstRRDEActions[0].GetOtherInstrumentAndTechnique(out otherDevAction, out strOtherDevTechniqueName);

						// Is it a P3K object and they are both child of the same parent.
						if( 
							(m_ParentDevice.P3KADXCH1 && theOtherDevice.P3KADXCH2) ||
							(m_ParentDevice.P3KADXCH2 && theOtherDevice.P3KADXCH1)
						)
						{
							if(m_ParentDevice.ParentInstanceId == theOtherDevice.ParentInstanceId)
							{
								// Let the firmware do the hardware synchronization.
								theOtherDevice.HardwareSyncStart(false);
								m_ParentDevice.HardwareSyncStart(true);
								bRegularSingleStart = false;
							}
							else
							{
								string message = 
									"The selection of Pstats for RRDE experiment(s) doesn't allow to use Hardware Synchronization." + Environment.NewLine +
									"Do you still want to procced?";

								// Declining returns false without starting or saving, although the
								// sequence has already been defined.
								if(MessageBox.Show(m_ParentDevice.MainForm, message, Languages.Strings.VersaStudio, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
								{
									return false;
								}
							}
						}
					}

					if(bRegularSingleStart)
					{
						// Regular single start
						m_ParentDevice.DirectStart();

					}
				
					// Graphs and the data view are created only for a non-sync start.
					CreateDefaultWindows();
					
				}// not bSyncStart

				// store experiment
				SaveToFile(true);

				// start device, and a timer for streaming
				int iNum = -1;
				try
				{
					// A positive firmware version means the external device answered and a reader
					// thread is started. Any failure, including the native library being absent,
					// is swallowed and leaves the field unchanged.
					double fFirmwareVersion = Experiment.ExternalAcqusitionDevice.GetFirmwareVersion( ref iNum );
					if(fFirmwareVersion > 0)
					{
						// device exists
						// enable thread to read and store data
						ExternalAcqusitionDeviceDataTransferThread = new Thread(ExternalAcqusitionDeviceDataTransferProc);
						ExternalAcqusitionDeviceDataTransferThread.Start();
					}
					else
					{
						// device does not exist
						ExternalAcqusitionDeviceDataTransferThread = null;
					}
				}
				catch(Exception)
				{
					
				}

				// Starts the two-second OC query; the timer disables itself on its first tick.
				this.timerOC.Enabled = true;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Starts the device with a delay of 25 times iIndex: index 0 starts at once, index 4 uses
		/// DirectStartWithDelay(100), and index 32 uses 800. Indexes outside 0 to 32 start nothing.
		/// </summary>
		public void SyncStart(int iIndex)
		{
			switch(iIndex)
			{
				case 0:
					// Start this one ASAP.
					m_ParentDevice.DirectStart();
					break;

				case 1:
					m_ParentDevice.DirectStartWithDelay(25);
					break;
				
				case 2:
					m_ParentDevice.DirectStartWithDelay(50);
					break;
				
				case 3:
					m_ParentDevice.DirectStartWithDelay(75);
					break;
				
				case 4:
					m_ParentDevice.DirectStartWithDelay(100);
					break;
				
				case 5:
					m_ParentDevice.DirectStartWithDelay(125);
					break;
	
				case 6:
					m_ParentDevice.DirectStartWithDelay(150);
					break;
				
				case 7:
					m_ParentDevice.DirectStartWithDelay(175);
					break;
				
				case 8:
					m_ParentDevice.DirectStartWithDelay(200);
					break;
				
				case 9:
					m_ParentDevice.DirectStartWithDelay(225);
					break;
				
				case 10:
					m_ParentDevice.DirectStartWithDelay(250);
					break;
				
				case 11:
					m_ParentDevice.DirectStartWithDelay(275);
					break;
				
				case 12:
					m_ParentDevice.DirectStartWithDelay(300);
					break;
				
				case 13:
					m_ParentDevice.DirectStartWithDelay(325);
					break;
				
				case 14:
					m_ParentDevice.DirectStartWithDelay(350);
					break;
				
				case 15:
					m_ParentDevice.DirectStartWithDelay(375);
					break;
				
				case 16:
					m_ParentDevice.DirectStartWithDelay(400);
					break;
				
				case 17:
					m_ParentDevice.DirectStartWithDelay(425);
					break;
				
				case 18:
					m_ParentDevice.DirectStartWithDelay(450);
					break;
				
				case 19:
					m_ParentDevice.DirectStartWithDelay(475);
					break;
				
				case 20:
					m_ParentDevice.DirectStartWithDelay(500);
					break;
				
				case 21:
					m_ParentDevice.DirectStartWithDelay(525);
					break;
				
				case 22:
					m_ParentDevice.DirectStartWithDelay(550);
					break;
				
				case 23:
					m_ParentDevice.DirectStartWithDelay(575);
					break;
				
				case 24:
					m_ParentDevice.DirectStartWithDelay(600);
					break;
				
				case 25:
					m_ParentDevice.DirectStartWithDelay(625);
					break;
				
				case 26:
					m_ParentDevice.DirectStartWithDelay(650);
					break;
				
				case 27:
					m_ParentDevice.DirectStartWithDelay(675);
					break;
				
				case 28:
					m_ParentDevice.DirectStartWithDelay(700);
					break;
				
				case 29:
					m_ParentDevice.DirectStartWithDelay(725);
					break;
				
				case 30:
					m_ParentDevice.DirectStartWithDelay(750);
					break;
				
				case 31:
					m_ParentDevice.DirectStartWithDelay(775);
					break;
				
				case 32:
					m_ParentDevice.DirectStartWithDelay(800);
					break;
			}
			
		}


		/// <summary>
		/// Makes sure the browser is shown and, only when there are no graphs yet, builds the
		/// browser's default graph types and shows the data view.
		/// </summary>
		public void CreateDefaultWindows()
		{
			// A browser with no pane has not been shown yet, so the graphs have nowhere to dock;
			// it is shown as a document first.
			if(m_DataBrowser.Pane == null)
			{
				// Browser panel in center of window
				this.m_DataBrowser.Show(m_ParentDevice.MainForm.DockPanel, DockState.Document);
			}

			if(Graphs.Count == 0)
			{
				try
				{
					// Wait until the data is properly initialized.
					while(m_ParentDevice.Data == null)
					{
						System.Threading.Thread.Sleep(100);
					}
					AddGraph oAddGraph = new AddGraph(1, m_ParentDevice.Data);

					int[] arrDefaultGraphTypeIndex = m_DataBrowser.GetDefaultGraphTypeIndex();

					// One AddGraph object is reused. Each default type index reloads its
					// properties and sets the device before a graph is built.
					foreach(int i in arrDefaultGraphTypeIndex)
					{
						oAddGraph.LoadDefaultProperties( i);
						oAddGraph.Properties.m_Device = m_ParentDevice;

						Graph oNewGraph = null;

						// An RRDE graph needs a complete RRDE action naming this device as disk or
						// ring. Otherwise no graph is made for that type and nothing is reported.
						if(oAddGraph.Properties.GraphType == "RRDE")
						{
							List<ActionUIRRDE> lstRRDEActions = this.Properties.GetAllRRDE();

							if(lstRRDEActions.Count > 0)
							{
								ActionUIRRDE actionUi = lstRRDEActions[0];
								if( (actionUi.RRDEInfo.DiskPot != null) && (actionUi.RRDEInfo.RingPot != null) &&
									((m_ParentDevice.SerialNumber == actionUi.RRDEInfo.DiskPot.SerialNumber) 
									|| (m_ParentDevice.SerialNumber == actionUi.RRDEInfo.RingPot.SerialNumber)))
								{
									// Looks ok.
									if(m_ParentDevice.SerialNumber == actionUi.RRDEInfo.DiskPot.SerialNumber)
									{
										oAddGraph.Properties.SetExternalData(Graph.eAxis.eY2Axis, m_ParentDevice.MainForm.GetUserIdFromDevice(actionUi.RRDEInfo.RingPot), actionUi.RRDEInfo.RingPot.ExperimentFileName);
									}
									else
									{
										oAddGraph.Properties.SetExternalData(Graph.eAxis.eYAxis, m_ParentDevice.MainForm.GetUserIdFromDevice(actionUi.RRDEInfo.DiskPot), actionUi.RRDEInfo.DiskPot.ExperimentFileName);
									}
									
									oNewGraph = new Graph(m_ParentDevice, oAddGraph.Properties);	
								}
							}
						}
						else
						{
							oNewGraph = new Graph(m_ParentDevice, oAddGraph.Properties);
						}
						
						if(oNewGraph != null)
						{
							// The first graph takes the top half of the browser's pane, and later
							// ones become tabs beside it, as in ShowWindows.
							if (m_TheGraphs.Count == 0)
							{
								oNewGraph.Show(m_DataBrowser.Pane, DockAlignment.Top, 0.5);
							}
							else
							{
								oNewGraph.Show(((WeifenLuo.WinFormsUI.Docking.DockContent)m_TheGraphs[0]).Pane, null);
							}
						
							m_TheGraphs.Add(oNewGraph);
						}
					}
				}
				catch (Exception ee)
				{
					MessageBox.Show(ee.Message);
				}
				// Show the Data Window on screen
				this.m_ParentDevice.DataViewWindowState = true;
				ShowDataWindow();
			}
		}

		/// <summary>
		/// Skip, Pause and Continue pass straight through to the device.
		/// </summary>
		public void Skip()
		{
			m_ParentDevice.Skip();
		}

		public void Pause()
		{
			m_ParentDevice.Pause();
		}

		public void Continue()
		{
			m_ParentDevice.Continue();
		}
		#endregion

		#region GUI Entry Points

		/// <summary>
		/// Opens the device's own dialog modally.
		/// </summary>
		public void ShowDevice()
		{
			m_ParentDevice.ShowDialog();
		}

		#endregion 

		#region Data Transfer from Device to Data
		/// <summary>
		/// Pushes new device data to every graph, the data view and the strip chart. bIsFromAddNew
		/// is passed only to the graphs.
		/// </summary>
		public void TransferDataToUser( bool bIsFromAddNew )
		{
			foreach(Graph gwGraph in m_TheGraphs)
			{
				gwGraph.AddData(bIsFromAddNew);
			}
			if (m_DataView != null)
			{
				m_DataView.AddData();
			}
			if (m_StripChart != null)
			{
				m_StripChart.AddData();
			}
		}

		/// <summary>
		/// Runs on the thread created in Start. About every 100 ms it reads channels 0 to 3 and
		/// passes the four voltages to the device data with a time stamp. It stops when acquisition
		/// ends or a call throws.
		/// </summary>
		public void ExternalAcqusitionDeviceDataTransferProc()
		{
			try
			{
				float	fCurrentTime			= 0.0F;

				while(m_ParentDevice.AcquisitionRunning == true)
				{
					// The sleep paces the loop, and the time stamp assumes it: it counts 0.1 per
					// pass rather than reading a clock, so the third reading is stamped 0.2.
					Thread.Sleep( 100 );
					
					int OverFlow = 0;

					float Ch00Voltage = 0.0F;
					float Ch01Voltage = 0.0F;
					float Ch02Voltage = 0.0F;
					float Ch03Voltage = 0.0F;

					int iNum = -1;

					// One overflow variable is shared by the four reads, so it ends up holding
					// whatever the last read set.
					Experiment.ExternalAcqusitionDevice.EAnalogIn( ref iNum, 0, 0, 0, ref OverFlow, ref Ch00Voltage );
					Experiment.ExternalAcqusitionDevice.EAnalogIn( ref iNum, 0, 1, 0, ref OverFlow, ref Ch01Voltage );
					Experiment.ExternalAcqusitionDevice.EAnalogIn( ref iNum, 0, 2, 0, ref OverFlow, ref Ch02Voltage );
					Experiment.ExternalAcqusitionDevice.EAnalogIn( ref iNum, 0, 3, 0, ref OverFlow, ref Ch03Voltage );

					m_ParentDevice.Data.ProcessNewAdvAuxData( Ch00Voltage, Ch01Voltage, Ch02Voltage, Ch03Voltage, fCurrentTime );

					fCurrentTime += 0.1F;
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Returns "date at time" from the Experiment section. An empty string or only the date is
		/// returned if reading fails early or at the time key.
		/// </summary>
		public string GetStartDateTime()
		{
			string strDateTime = "";
			try
			{
				m_PARFile.Tag = "Experiment";
				strDateTime = m_PARFile.GetKeyValue("DateAcquired");
				strDateTime += " at " + m_PARFile.GetKeyValue("TimeAcquired");
			}
			catch(Exception)
			{
			}
			return strDateTime;
		}
		#endregion

		#region Loading Data from File
		/// <summary>
		/// Any load failure is swallowed, leaving the data as the loader left it.
		/// </summary>
		public void LoadDataFromFile(PARFile2 PARFile)
		{
			try
			{
				m_ParentDevice.Data.LoadFromFile(PARFile);
			}
			catch (Exception) 
			{ 
			}
		}
		#endregion

		/// <summary>
		/// Totals are recalculated before the views redraw, so they draw the updated counts.
		/// </summary>
		public void RedrawResults()
		{
			m_ParentDevice.Data.ReCalulateTotalPoints();
			//	invalidate data graph
			m_DataView.RedrawResults();
			//	invalidate all Graphs
			foreach(Graph gwActiveGraph in m_TheGraphs)
			{
				gwActiveGraph.RedrawResults();
			}
		}
    
		#region GUI Interaction Methods
		/// <summary>
		/// Adds an action of the same kind, then copies the given technique's settings into the
		/// last action. This relies on AddNewAction appending at the end of the list.
		/// </summary>
		public bool AppendAction(ActionUI technique)
		{
			this.m_DataBrowser.AddNewAction(technique.ActionName, null, m_PARFile);
			((ActionUI)m_DataBrowser.Actions[m_DataBrowser.Actions.Count - 1]).MakeItSimilarTo(technique);
			this.m_DataBrowser.UpdateProperties();
			return true;
		}
		
		/// <summary>
		/// Starts a new experiment from one technique. Old windows are closed, a new browser and
		/// views are built over the same file object at the new path, and properties are locked.
		/// Unlike the NewBlock overload, the browser is not shown here.
		/// </summary>
		public bool CreateExperimentProperties(ActionUI technique, Device device, string strFileName)
		{
			TryToCloseAllChildWindows();

			// create new panes/docs
			this.m_PARFile.FilePath = strFileName;
			this.m_DataBrowser = new DataBrowser(device);
			this.m_DataBrowser.AddNewAction(technique.ActionName, null, m_PARFile);
			
			((ActionUI)m_DataBrowser.Actions[m_DataBrowser.Actions.Count - 1]).MakeItSimilarTo(technique);
			this.m_DataBrowser.UpdateProperties();

			m_DataView = new DataView(device, this.m_PARFile);

			m_StripChart = new StripChart(device);
			
			m_Overlays = new Overlay(device);

			this.m_DataBrowser.LockProperties();

			// record experiment in registry as being open
			RegistryKey grouping = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Grouping");
			grouping.SetValue(m_ParentDevice.SerialNumber + "_Running", m_PARFile.FilePath);
			grouping.Close();

			return true;
		}

		
		/// <summary>
		/// Starts a new experiment from a block choice: either a single selected action or the
		/// actions listed in another parameter file.
		/// </summary>
		public bool CreateExperimentProperties(NewBlock NB, Device device, string strFileName)
		{
			TryToCloseAllChildWindows();

			// create new panes/docs
			this.m_PARFile.FilePath = strFileName;
			this.m_DataBrowser = new DataBrowser(device);
			this.m_DataBrowser.Show(m_ParentDevice.MainForm.DockPanel, DockState.Document);

			if(!NB.bUseFilePath)
				this.m_DataBrowser.AddNewAction(NB.GetSelectedAction(), null, m_PARFile);
			else
			{
				try
				{
					PARFile2 oFile = new PARFile2();
					oFile.FilePath = NB.GetActionsFilePath();

					// The loop has no exit condition. It ends when reading a missing ActionN
					// section throws, and the empty catch keeps every action added before that.
					for (int i=1; ; i++)
					{
						string strTag = "Action" + i.ToString();
						oFile.Tag = strTag;
						this.m_DataBrowser.AddNewAction(oFile.GetKeyValue("Name"), strTag, oFile.GetKeyValue("ParentNode"), 0, oFile);
					}
				}
				catch (Exception)
				{ 
				}
			}
			this.m_DataBrowser.UpdateProperties();

			m_DataView = new DataView(device, this.m_PARFile);

			m_StripChart = new StripChart(device);
			
			m_Overlays = new Overlay(device);

			this.m_DataBrowser.LockProperties();

			// record experiment in registry as being open
			RegistryKey grouping = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Grouping");
			grouping.SetValue(m_ParentDevice.SerialNumber + "_Running", m_PARFile.FilePath);
			grouping.Close();

			return true;
		}

		/// <summary>
		/// Closes every window of this experiment, detaching each from the dock panel before
		/// closing it. Graphs are closed last to first, then the list is cleared.
		/// </summary>
		private void TryToCloseAllChildWindows()
		{
			this.m_ParentDevice.MainForm.DockPanel.SuspendLayout(true);

			// if data browser exists - destroy it now
			if (this.m_DataBrowser != null)
			{
				// The window is detached before Close and the field is nulled, so later calls such
				// as ShowWindows or PrepareContentForSave skip it.
				this.m_DataBrowser.DockPanel = null;
				this.m_DataBrowser.Close();
				this.m_DataBrowser = null;
			}

			// if data view exists - destroy it now
			if (this.m_DataView != null)
			{
				this.m_DataView.DockPanel = null;
				// The data view's data is removed before it closes.
				this.m_DataView.RemoveData();
				this.m_DataView.Close();
				this.m_DataView = null;
			}

			// if strip chart exists - destroy it now
			if (this.m_StripChart != null)
			{
				this.m_StripChart.DockPanel = null;
				this.m_StripChart.Close();
				this.m_StripChart = null;
			}

			// if overlays exist - destroy it now
			if (this.m_Overlays != null)
			{
				this.m_Overlays.DockPanel = null;
				this.m_Overlays.Close();
				this.m_Overlays = null;
			}

			// if graphs exist - destroy them now
			if(this.m_TheGraphs.Count > 0)
			{
				int iGraphCount = m_TheGraphs.Count;
				for (int i = 0; i < iGraphCount; i++)
				{
					Graph oGraphX = (Graph)m_TheGraphs[iGraphCount - i - 1];
					if (oGraphX != null )
					{
						oGraphX.DockPanel = null;
						oGraphX.Close();
					}
				}
				this.m_TheGraphs.Clear();
			}

			m_ParentDevice.MainForm.DockPanel.ResumeLayout(true, true);
		}

		/// <summary>
		/// Opens an existing experiment. Order matters: the file path is set first, every window
		/// reads from the same file object, graphs exist before data is loaded, and data is loaded
		/// before it is pushed to the views and analysis is restored.
		/// </summary>
		public void CreateExperimentPropertiesFromFile(string strFilePath, Device device, bool bHideWindows)
		{
			TryToCloseAllChildWindows();

			this.FileName = strFilePath;

			try
			{
				this.PARFile.Tag = "DockingLayout";
				// Only the presence of segment 0 is checked here; ShowFromSavedLayout later checks
				// whether the layout really restores every window.
				if (this.PARFile.GetSegment(0) != null)
				{
					this.HasSavedLayout = true;
				}
			}
			catch(Exception)
			{
			}

			// load Data Browser, this must always be present
			this.m_DataBrowser = new DataBrowser(strFilePath, device, this.m_PARFile);
			m_DataBrowser.LoadFromFile(this.m_PARFile);
			// load Data View
			m_DataView = new DataView(device, this.m_PARFile);
			m_DataView.LoadFromFile(this.m_PARFile);
			//	load Strip Chart
			m_StripChart = new StripChart(device);
			m_StripChart.LoadFromFile(this.m_PARFile);

			// load Overlays
			m_Overlays = new Overlay(device);
			m_Overlays.LoadFromFile(this.m_PARFile);

			// load Graphs
			LoadGraphs(m_PARFile);

			// load data
			this.m_ParentDevice.Data.LoadFromFile(this.m_PARFile);

			// Lock properties
			this.m_DataBrowser.LockProperties();	//	lock properties to values from file on load.

			// pass data to user
			TransferDataToUser( false );

			// pass data to overlays
			Overlay oOverlay = (Overlay)Overlays;
			// Overlays get their data through their own AddData, not through TransferDataToUser.
			oOverlay.AddData();

			// Open all graphs with no selection -   otherwise Graph 1 will have everything selected
			SetSelection( null, true );

			try
			{
				m_PARFile.Tag = "Experiment";
			}
			catch (Exception) 
			{ 
			}

			// load analysis for each graph
			int iIndex = 1;
			// Analysis index i matches the GraphN number SaveGraphs used, because both count from
			// 1 in list order.
			foreach(Graph oGraph in m_TheGraphs)
			{
				oGraph.LoadAnalysis(iIndex, m_PARFile);
				iIndex++;
			}

			// record experiment in registry as being open
			RegistryKey oRegKey = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Grouping");
			oRegKey.SetValue(m_ParentDevice.SerialNumber + "_Running", m_PARFile.FilePath);
			oRegKey.Close();
		}
		
		/// <summary>
		/// Asks the user for a new graph, numbered one more than the current count. An RRDE graph
		/// is rejected with a message unless a complete RRDE action names this device.
		/// </summary>
		public void AddNewGraph()
		{
			try
			{
				string strError = null;

				int iGraphIndex = m_TheGraphs.Count+1;
				AddGraph oAddGraph = new AddGraph(iGraphIndex);

				if (oAddGraph.ShowDialog(m_ParentDevice.MainForm) == DialogResult.OK)
				{

					Graph oNewGraph = null;
					if(oAddGraph.Properties.GraphType == "RRDE")
					{
						List<ActionUIRRDE> lstRRDEActions = this.Properties.GetAllRRDE();

						if(lstRRDEActions.Count > 0)
						{
							ActionUIRRDE actionUi = lstRRDEActions[0];
							if( (actionUi.RRDEInfo.DiskPot != null) && (actionUi.RRDEInfo.RingPot != null) &&
								((m_ParentDevice.SerialNumber == actionUi.RRDEInfo.DiskPot.SerialNumber) 
								|| (m_ParentDevice.SerialNumber == actionUi.RRDEInfo.RingPot.SerialNumber)))
							{
								// Looks ok.
								if(m_ParentDevice.SerialNumber == actionUi.RRDEInfo.DiskPot.SerialNumber)
								{
									oAddGraph.Properties.SetExternalData(Graph.eAxis.eY2Axis, m_ParentDevice.MainForm.GetUserIdFromDevice(actionUi.RRDEInfo.RingPot), actionUi.RRDEInfo.RingPot.ExperimentFileName);
								}
								else
								{
									oAddGraph.Properties.SetExternalData(Graph.eAxis.eYAxis, m_ParentDevice.MainForm.GetUserIdFromDevice(actionUi.RRDEInfo.DiskPot), actionUi.RRDEInfo.DiskPot.ExperimentFileName);
								}
								
								oNewGraph = new Graph(m_ParentDevice, oAddGraph.Properties);
							}
							else
							{
								strError = @"RRDE technique is not properly initialized. Hence RRDE Graph cannot be added.";
							}
						}
						else
						{
							strError = @"The RRDE Graph can only be added when a RRDE Action is present.";
						}
					}
					else
					{
						oNewGraph = new Graph(m_ParentDevice, oAddGraph.Properties);
					}

					if(oNewGraph != null)
					{
						if (m_TheGraphs.Count == 0)
						{
							oNewGraph.Show(m_DataBrowser.Pane, WeifenLuo.WinFormsUI.Docking.DockAlignment.Top, 0.5);
						}
						else
						{
							oNewGraph.Show(((WeifenLuo.WinFormsUI.Docking.DockContent)m_TheGraphs[0]).Pane, null);
						}

						this.m_TheGraphs.Add(oNewGraph);
						// Pushes current data into all graphs, new and old, and then just the new
						// graph into the overlays.
						TransferDataToUser( true );
						Overlay oOverlay = (Overlay)Overlays;
						oOverlay.AddData(oNewGraph);
					}
					else if(strError != null)
					{
						MessageBox.Show(strError, @"Add Graph");
					}
				}
			}
			catch (Exception) 
			{ 
			}
		}

		/// <summary>
		/// Builds one graph per GraphN section, counting from 1, until selecting a section throws.
		/// A Segment1 section marks the newer format, where axis types come from the device data.
		/// </summary>
		private void LoadGraphs(PARFile2 PARFile)
		{
			// get version #, ie Segment1, Segment2
			bool bIsNewVersion = false;
			try
			{
				PARFile.Tag = "Segment1";
				bIsNewVersion = true;
			}
			catch(Exception) { }

			try
			{
				for (int i = 1; ; i++)
				{
					PARFile.Tag = "Graph" + i;
					Graph oGraph = null;

					if (bIsNewVersion)
					{
						oGraph = new Graph(m_ParentDevice, new GraphProperties(i, m_ParentDevice.Data.GetDataTypes(), m_PARFile, m_ParentDevice));
					}
					else
					{
						// Older files keep axis types in each graph section, e.g. "X,Y,Y2" from
						// the three key values joined with commas.
						string strTypes = PARFile.GetKeyValue("XAxisType") + "," + PARFile.GetKeyValue("YAxisType") + "," + PARFile.GetKeyValue("Y2AxisType");
						oGraph = new Graph(m_ParentDevice, new GraphProperties(i, strTypes, m_PARFile, m_ParentDevice));
					}

					this.m_TheGraphs.Add(oGraph);
				}
			}
			catch (Exception) 
			{ 
			}


		}

		/// <summary>
		/// Replaces the DockingLayout section with the dock panel's current layout, written as
		/// UTF-16 XML one line per segment, numbered from 1.
		/// </summary>
		private void SaveDockingLayout(PARFile2 oPARFile)
		{
			try
			{
				oPARFile.Tag = "DockingLayout";
				// A missing section throws on Tag; that is ignored so the section can be added
				// fresh below.
				oPARFile.Remove();
			}
			catch(Exception)
			{
			}

			oPARFile.Add("DockingLayout");
			oPARFile.Tag = "DockingLayout";
			using (MemoryStream stream = new MemoryStream())
			{
				this.m_ParentDevice.MainForm.DockPanel.SaveAsXml(stream, Encoding.Unicode);
				stream.Position = 0;	// Force rest of method to use beginning of stream
				
				// Write lines from memory into PAR format
				StreamReader reader = new StreamReader(stream, Encoding.Unicode);
				int iSeg = 1;
				// Peek returns -1 at the end of the stream, so every line, including the last, is
				// stored.
				while (reader.Peek() >= 0)
				{
					string sCurrentLine = reader.ReadLine();
					oPARFile.SetSegment(iSeg++, sCurrentLine);
				}

			}
		}

		/// <summary>
		/// Writes the data to filename plus ".psbd", then writes a separate parameter file at
		/// filename with the current content. The experiment's own file is left unchanged.
		/// </summary>
		public void ExportToBinary(string filename)
		{
			if(m_ParentDevice.Data != null)
			{
				// Write the binary file.
				m_ParentDevice.Data.WriteDataToBinaryFile(filename + ".psbd");
			
			}

			// write PAR file
			PARFile2 oPARFile = new PARFile2();
			oPARFile.ChangeFilePath(filename);
			// update properties
			PrepareContentForSave(oPARFile);
			oPARFile.Write();
		}

		/// <summary>
		/// Gathers the browser, strip chart, data view, overlays, data and graphs into the target
		/// file, then the selection and finally the docking layout.
		/// </summary>
		private void PrepareContentForSave(PARFile2 oPARFile)
		{
			if (this.m_DataBrowser != null)
			{
				m_DataBrowser.SaveToFile(oPARFile);
			}
			if (this.m_StripChart != null)
			{
				m_StripChart.SaveToFile(oPARFile);
			}
			if (this.m_DataView != null)
			{
				m_DataView.SaveToFile(oPARFile);
			}
			if (this.m_Overlays != null)
			{
				m_Overlays.SaveToFile(oPARFile);
			}
			if(m_ParentDevice.Data != null)
			{
				m_ParentDevice.Data.SaveToFile(oPARFile);
			}
			SaveGraphs(oPARFile);

			// store selection info
			try
			{
				// Selection values go to the experiment's own file, even when the target is a
				// different file.
				m_PARFile.Tag = "Experiment";
			}
			catch(Exception)
			{
				this.PARFile.Add("Experiment");
				this.PARFile.Tag = "Experiment";
			}
			m_PARFile.SetKeyValue("SelectionStart", m_iSelectionStart.ToString());
			m_PARFile.SetKeyValue("SelectionEnd", m_iSelectionEnd.ToString());

			SaveDockingLayout(oPARFile);
		}

		/// <summary>
		/// Copies the Application, Instrument and Experiment keys so an exported file carries the
		/// same run details. LCI SN and Model are optional, and the three option keys fall back to
		/// "unknown". Any other missing key stops the copy silently.
		/// </summary>
		private void CopyAppAndInstTags(PARFile2 fromFile, PARFile2 toFile)
		{
			try
			{
				// store general experiment info
				fromFile.Tag = "Application";
				// language for Windows
				try
				{
					toFile.Tag = "Application";
				}
				catch (Exception)
				{
					toFile.Add("Application");
					toFile.Tag = "Application";
				}
				toFile.SetKeyValue("Language [Windows Operating System]", fromFile.GetKeyValue("Language [Windows Operating System]"));
				// language for region and language
				toFile.SetKeyValue("Language [Region and Language]", fromFile.GetKeyValue("Language [Region and Language]"));
				// language for this program
				toFile.SetKeyValue("Language [VersaStudio]", fromFile.GetKeyValue("Language [VersaStudio]"));
				// who's logged in
				toFile.SetKeyValue("LoggedIn", fromFile.GetKeyValue("LoggedIn"));
				// program version
				toFile.SetKeyValue("Version", fromFile.GetKeyValue("Version"));
				// instrument info
				fromFile.Tag = "Instrument";
				try
				{
					toFile.Tag = "Instrument";
				}
				catch (Exception)
				{
					toFile.Add("Instrument");
					toFile.Tag = "Instrument";
				}
				toFile.SetKeyValue("Type", fromFile.GetKeyValue("Type"));
				toFile.SetKeyValue("SN", fromFile.GetKeyValue("SN"));
				toFile.SetKeyValue("Firmware", fromFile.GetKeyValue("Firmware"));
				toFile.SetKeyValue("BoosterDetails", fromFile.GetKeyValue("BoosterDetails"));
				try
				{
					toFile.SetKeyValue("LCI SN", fromFile.GetKeyValue("LCI SN"));
				}
				catch(Exception)
				{ /* May not have LCI */ }
				try
				{
					toFile.SetKeyValue("Model", fromFile.GetKeyValue("Model"));
				}
				catch (Exception)
				{ /* May not have Model */ }
				toFile.SetKeyValue("Options", fromFile.GetKeyValue("Options"));
				// store experiment info - store options that may not be present for non-experiment files
				fromFile.Tag = "Experiment";
				try
				{
					toFile.Tag = "Experiment";
				}
				catch (Exception)
				{
					toFile.Add("Experiment");
					toFile.Tag = "Experiment";
				}
				try
				{
					toFile.SetKeyValue("InstrumentOptions", fromFile.GetKeyValue("InstrumentOptions"));
				}
				catch(Exception)
				{ 
					toFile.SetKeyValue("InstrumentOptions", "unknown");
				}
				try
				{
					toFile.SetKeyValue("GeneralOptions", fromFile.GetKeyValue("GeneralOptions"));
				}
				catch(Exception)
				{
					toFile.SetKeyValue("GeneralOptions", "unknown");
				}
				try
				{
					toFile.SetKeyValue("DataFormat", fromFile.GetKeyValue("DataFormat"));
				}
				catch(Exception)
				{
					toFile.SetKeyValue("DataFormat", "unknown");
				}
				toFile.SetKeyValue("DateAcquired", fromFile.GetKeyValue("DateAcquired"));
				toFile.SetKeyValue("TimeAcquired", fromFile.GetKeyValue("TimeAcquired"));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Exports to a new parameter file. The current Tag of the experiment's file is saved and
		/// restored around the copy, because copying moves that file's selected section.
		/// </summary>
		public void ExportToASCII(string filename)
		{
			try
			{
				// write PAR file
				PARFile2 oPARFile = new PARFile2();
				oPARFile.ChangeFilePath(filename);
				// remember current target
				string oldTag = m_PARFile.Tag;
				// make sure current file has APP and INST tags saved into new file
				CopyAppAndInstTags(m_PARFile, oPARFile);
				// restore current target
				m_PARFile.Tag = oldTag;

				// update properties
				PrepareContentForSave(oPARFile);
				oPARFile.Write();
			}
			catch (Exception)
			{
			}
		}
	
		/// <summary>
		/// Delegates to the device data, which checks this experiment's file.
		/// </summary>
		public bool IsDataInBinaryMode
		{
			get
			{
				return(m_ParentDevice.Data.IsDataInBinaryMode(m_PARFile)); 
			}
		}

		/// <summary>
		/// Always gathers content. The file is written when bOverride is set or AutoSaveDataOnClose
		/// is true (also true when the value is missing); otherwise the user is asked. Errors are
		/// shown, not thrown.
		/// </summary>
		public void SaveToFile(bool bOverride)
		{
			try
			{
				PrepareContentForSave(m_PARFile);

				RegistryKey oRegistry = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
				bool bSaveSilently =  System.Convert.ToBoolean(oRegistry.GetValue("AutoSaveDataOnClose", true));
				oRegistry.Close();

				if (bOverride || bSaveSilently)
				{
					m_PARFile.Write();
				}
				else
				{
					if (MessageBox.Show(m_ParentDevice.MainForm, Languages.Strings.SaveChangesTo + Path.GetFileNameWithoutExtension(FileName)  + "?", Languages.Strings.SaveExperiment, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
					{
						m_PARFile.Write();
					}
				}
			}
			catch (Exception ee) 
			{ 
				MessageBox.Show(m_ParentDevice.MainForm, ee.Message, Languages.Strings.SaveExperiment, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Removes existing Graph1 to Graph14 sections, stopping at the first one that is missing,
		/// then saves each current graph as Graph1, Graph2 and so on in list order.
		/// </summary>
		private void SaveGraphs(PARFile2 PARFile)
		{
			try
			{
				// remove old graphs if they exist
				for (int i=1; i<15; i++)
				{
					try
					{
						PARFile.Tag = "Graph" + i.ToString();
						PARFile.Remove();
					}
					catch (Exception) 
					{
						break;
					}
				}

				int iSaveIndex = 1;
				// add current graphs to file
				foreach(Graph oGraph in m_TheGraphs)
				{
					oGraph.SaveToFile(iSaveIndex, PARFile);
					iSaveIndex++;
				}
			}
			catch (Exception) 
			{ 
			}

		}

		/// <summary>
		/// Errors while closing the child windows are ignored, so the form itself is always closed.
		/// </summary>
		public void CloseExperimentWindows()
		{
			try
			{
				TryToCloseAllChildWindows();
			}
			catch (Exception) 
			{ 
			}

			this.Close();
		}

		/// <summary>
		/// Detaches every window from the dock panel without closing it, optionally saving the
		/// layout first. Graphs are detached only if their handle exists.
		/// </summary>
		public void UndockExperimentWindows(bool bSaveLayout, bool bSuspendLayout)
		{
			if(bSuspendLayout)
			{
				this.m_ParentDevice.MainForm.DockPanel.SuspendLayout(true);
			}

			if(bSaveLayout)
			{
				SaveDockingLayout(this.PARFile);
			}

			if (this.m_DataBrowser != null)
			{
				this.m_DataBrowser.DockPanel = null;
				// The browser's help window is undocked with it.
				this.m_DataBrowser.UndockHelpWindow();
			}

			if (this.m_DataView != null)
			{
				this.m_DataView.DockPanel = null;
			}

			if (this.m_StripChart != null)
			{
				this.m_StripChart.DockPanel = null;
			}

			if (this.m_Overlays != null)
			{
				this.m_Overlays.DockPanel = null;
			}

			if(this.m_TheGraphs.Count > 0)
			{
				foreach(Graph oGraph in m_TheGraphs)
				{
					if (oGraph != null )
					{
						if(oGraph.IsHandleCreated)
						{
							oGraph.DockPanel = null;
						}
					}
				}
			}

			// Resume only when this call did the suspending, so a caller that suspended the layout
			// keeps control of it.
			if(bSuspendLayout)
			{
				this.m_ParentDevice.MainForm.DockPanel.ResumeLayout(true, true);
			}
			
		}
		
		#endregion

		/// <summary>
		/// The timer is turned off first so ticks do not pile up while the device replies. It is
		/// switched back on only when the instrument answers "Invalid Command", and any exception
		/// leaves it off.
		/// </summary>
		private void timerOC_Tick(object sender, System.EventArgs e)
		{
			timerOC.Enabled = false;
			try
			{
				SpecialFormatting oSF = new SpecialFormatting(Application.CurrentCulture);
				bool bResult = m_ParentDevice.SendIOCommand("OPNC", true);
				if (bResult == true)
				{
					string strResponse = m_ParentDevice.GetResponse();
					if(strResponse != "Invalid Command")
					{
						// I18N - Convert the response correctly and present it as the current culture.
						CultureInfo myUSA = new CultureInfo("en-US", false);
						float OCValue = Convert.ToSingle(strResponse, myUSA);
						((ActionUICommon)this.Properties.Actions[0]).SetOC(oSF.EngineeringNotation2(OCValue, 3, false, "V"));
					}
					else
					{
						// Instrument must have been busy, try again
						timerOC.Enabled = true;
					}
				}
			}
			catch(Exception)
			{
			}
		}
	}
}
