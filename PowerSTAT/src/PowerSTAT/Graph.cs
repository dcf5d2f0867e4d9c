/*
 * Shows one docked chart of an experiment's data. Points come from the device data store, or from
 * an external source for one axis. They are normalized by electrode area or mass, shifted to
 * another reference electrode, smoothed, and appended to lineY1 and lineY2 while running axis
 * extremes grow. AddData appends incrementally from m_iTotalNumPoints, and ApplyNewProperties and
 * ResetData empty the series so loading restarts at point 0. Each paint runs auto and manual
 * scaling in BeforeDraw, then AfterDraw draws the active fit, the selected points and any drag
 * box. Mouse drags select device points or zoom, and toolbar Tags drive scaling, clipboard export
 * and five mutually exclusive fits.
 */
using System;
using WeifenLuo.WinFormsUI.Docking;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using PowerSTAT;
using PowerSTAT.Languages;

using System.Runtime.InteropServices;
using Microsoft.Win32;

using Steema.TeeChart;
using Steema.TeeChart.Export;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for Graph.
	/// </summary>
	public class Graph : DockContent
	{
		/// <summary>
		/// Button positions in this toolbar are hard-coded elsewhere: index 12 is the impedance
		/// export button and 13 to 17 are the line, circle, RP, Tafel and peak toggles. Inserting
		/// or removing a button shifts every one of these indexes.
		/// </summary>
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ImageList imageListToolBar;
		
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// A 500 ms delay that mouse moves with no button down start; its tick looks up the point
		/// under the cursor for the info popup.
		/// </summary>
		private System.Windows.Forms.Timer HoverTimer;
		private System.Windows.Forms.ToolBarButton tbbCopy;
		private System.Windows.Forms.ToolBarButton ttbModel;
		private System.Windows.Forms.ToolBarButton tbProperties;
		private System.Windows.Forms.ToolBarButton tbAutoAll;
		private System.Windows.Forms.ToolBarButton tbLineFit;
		private System.Windows.Forms.ToolBarButton tbCircleFit;
		private System.Windows.Forms.ToolBarButton tbRPFit;
		private System.Windows.Forms.ToolBarButton tbTafelFit;
		private System.Windows.Forms.ToolBarButton tbAutoX;
		private System.Windows.Forms.ToolBarButton tbAutoY;
		private System.Windows.Forms.ToolBarButton tbZoomIn;
		private System.Windows.Forms.ToolBarButton tbZoomOut;
		private System.Windows.Forms.ToolBarButton tbPeakAnalysis;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton toolBarButton5;

		/// <summary>
		/// True when the graph type is "RRDE". For such graphs the external data comes from a
		/// device by name while acquisition runs, and from the saved file path otherwise.
		/// </summary>
		public bool IsRRDEType
		{
			get
			{
				return m_GraphProperties.GraphType == "RRDE";
			}
		}

		/// <summary>
		/// The owning device. Its Data store is the main source of plotted points and also holds
		/// the per-point selection flags that this graph reads and writes.
		/// </summary>
		public Device m_Device;
		/// <summary>
		/// Divides current axes when area normalization is on. It is read from the first action at
		/// construction and updated by ChangeWorkingElectrode, and a value of 0 or below switches
		/// the division off.
		/// </summary>
		private double m_dWorkingElectrodeArea = 1;
		/// <summary>
		/// Count of device points already appended to lineY1. LoadData fetches only the points from
		/// here up to the ready count, and the reset paths set it back to 0 so everything is
		/// reloaded.
		/// </summary>
		private int m_iTotalNumPoints;
		/// <summary>
		/// True while a left-button drag is in progress. It makes AfterDraw paint the red selection
		/// box and lets MouseUp apply a box selection.
		/// </summary>
		private bool m_bSelecting;
		/// <summary>
		/// True during a right-button drag. While it is set, AfterDraw paints the yellow zoom box
		/// and skips the selected-point highlight.
		/// </summary>
		private bool m_bZooming;
		/// <summary>
		/// Once true, BeforeDraw stops applying the automatic and manual scales, so a zoomed or
		/// singly adjusted view survives redraws. The auto-all button clears it, and so does a
		/// change of manual adjustment in the properties dialog.
		/// </summary>
		private bool m_bZoomed;
		/// <summary>
		/// When true, MouseDown keeps the previous drag start corner instead of resetting it.
		/// </summary>
		private bool m_bShift;
		/// <summary>
		/// Tracks the Ctrl key from KeyDown and KeyUp. During a box selection with Ctrl held,
		/// points outside the box keep their current selection state.
		/// </summary>
		private bool m_bControl;
		/// <summary>
		/// Sample mass for capacity normalization. LoadData rereads it from the first action for
		/// every point, and a value of 0 or below skips the division.
		/// </summary>
		double m_dMass;
		/// <summary>
		/// Pixel corners of the current drag box, with -1 marking an unset corner; the
		/// box-selection branch in MouseUp refuses any unset corner.
		/// </summary>
		int m_iStartX;
		int m_iStartY;
		int m_iEndX;
		int m_iEndY;
		/// <summary>
		/// Loaded from the registry by OptionsChange; while it is set, the hover popup stays
		/// hidden.
		/// </summary>
		private bool m_bDisableDatapointInfo;
		/// <summary>
		/// Side panel that holds m_Msg; it is visible only while a fit is active.
		/// </summary>
		private System.Windows.Forms.ToolBar toolBar2;
		/// <summary>
		/// Main Y-axis series. Its point index matches the device data index, and selection, hover
		/// lookup and the fits all rely on that match.
		/// </summary>
		Line lineY1 = new Line();
		/// <summary>
		/// Right-axis series, filled alongside lineY1 with the same X values whenever the Y2 axis
		/// is enabled.
		/// </summary>
		Line lineY2 = new Line();
		/// <summary>
		/// Pool of overlay series addressed by overlay index. The constructor fills it with twenty
		/// inactive Line objects, so overlay indexes must stay below 20.
		/// </summary>
		System.Collections.ArrayList alOverlays = new System.Collections.ArrayList(32);
		/// <summary>
		/// Popup child of the chart that shows the values of the hovered point.
		/// </summary>
		public PointInformation m_ptInfo;
		/// <summary>
		/// At most one of these five fit objects is normally non-null: each fit toggle in
		/// HandleTBButton clears the others. GetAnalysisResults, SaveToFile, AfterDraw and the copy
		/// menu all key on which one is set.
		/// </summary>
		LineAnalysis m_LineAnalysis;
		CircleFit m_CircleFit;
		RPAnalysis m_RPAnalysis;
		TafelFit m_TafelFit;
		PeakAnalysis m_PeakAnalysis;
		/// <summary>
		/// Per-graph settings shared with the properties dialog. Axis types, normalization,
		/// smoothing codes, manual scales and window geometry are read from it, and location and
		/// size are written back.
		/// </summary>
		GraphProperties m_GraphProperties;
		
		/// <summary>
		/// Sliding-average calculators for smoothing codes 1 to 3. Each stays null until the
		/// matching Set*Properties call creates one with a window of 5, 10 or 20, and LoadData then
		/// feeds it one point at a time.
		/// </summary>
		SlidingAverageCalculator m_SacX;
		SlidingAverageCalculator m_SacY;
		SlidingAverageCalculator m_SacY2;
		/// <summary>
		/// Moving-average calculators (codes 4 to 6) and Savitzky-Golay calculators (codes 7 to 9)
		/// for the main series. Unlike the sliding ones, they receive whole arrays after the point
		/// loop.
		/// </summary>
		MovingAverageCalculator m_MacX = new MovingAverageCalculator(5, 5);
		MovingAverageCalculator m_MacY = new MovingAverageCalculator(5, 5);
		MovingAverageCalculator m_MacY2 = new MovingAverageCalculator(5, 5);
		SavitzkyGolayCalculator m_SGcX = new SavitzkyGolayCalculator(5, 5);
		SavitzkyGolayCalculator m_SGcY = new SavitzkyGolayCalculator(5, 5);
		SavitzkyGolayCalculator m_SGcY2 = new SavitzkyGolayCalculator(5, 5);
		
		/// <summary>
		/// Separate calculators for overlays, reset at every overlay load, so loading an overlay
		/// never touches the main series' smoothing state. Overlays have no Y2 series, so there is
		/// no Y2 pair.
		/// </summary>
		MovingAverageCalculator m_MacXOvl = new MovingAverageCalculator(5, 5);
		MovingAverageCalculator m_MacYOvl = new MovingAverageCalculator(5, 5);
		SavitzkyGolayCalculator m_SGcXOvl = new SavitzkyGolayCalculator(5, 5);
		SavitzkyGolayCalculator m_SGcYOvl = new SavitzkyGolayCalculator(5, 5);

		/// <summary>
		/// Per-load flags that LoadData derives from the axis type and the settings. Area
		/// normalization applies only to "Current (A)" axes, and mass normalization only to
		/// "Capacity (Ah)" axes.
		/// </summary>
		private bool bNormalizeWithAreaXAxis;
		private bool bNormalizeWithAreaYAxis;
		private bool bNormalizeWithAreaY2Axis;
		private bool bNormalizeToMassXAxis;
		private bool bNormalizeToMassYAxis;
		private bool bNormalizeToMassY2Axis;

		/// <summary>
		/// Label inside toolBar2 that holds the active fit's result text; GetAnalysisResults parses
		/// it back by line position.
		/// </summary>
		System.Windows.Forms.Label m_Msg;

		/// <summary>
		/// Reference-electrode table rebuilt by RefElectrodesChange: item text is the electrode
		/// name and SubItems[1] its value in the current culture's number format. It is never shown
		/// and serves only lookups in GetRefElectrodeDelta.
		/// </summary>
		System.Windows.Forms.ListView m_lvRefElectrodeList = new System.Windows.Forms.ListView();
	
		//Min Max for Analysis
		double dMinX = double.MaxValue;
		/// <summary>
		/// Running extremes of everything LoadData has plotted, overlays included. The
		/// MaxValue/MinValue sentinels mean no data yet, and SetAxisAutomatically does nothing
		/// until the X and Y fields have all moved off them.
		/// </summary>
		double dMaxX = double.MinValue;
		double dMinY = double.MaxValue;
		double dMaxY = double.MinValue;
		double dMinY2 = double.MaxValue;
		double dMaxY2 = double.MinValue;
		private Steema.TeeChart.TChart tChart1;
		private Steema.TeeChart.Styles.Line line1;
		private System.Windows.Forms.MenuItem menuItem3;
		/// <summary>
		/// Which axes the next SetAxisAutomatically pass rescales. The single-axis auto buttons set
		/// eBottom or eLeft, and a completed pass resets it to eAll.
		/// </summary>
		private eAutoOptions m_eLastOptions;
		/// <summary>
		/// Optional second data source that replaces one axis; it is null when no source is
		/// configured.
		/// </summary>
		private ExternalData m_ExternalData;
		/// <summary>
		/// Peak baseline coordinates read by LoadAnalysis and handed to the next PeakAnalysis that
		/// is created.
		/// </summary>
		private string m_baselineCords;

		/// <summary>
		/// The first action of the experiment must be an ActionUICommon, or the casts below throw
		/// and the graph is not created.
		/// </summary>
		public Graph(Device d, GraphProperties GraphProperties)
		{
			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();
			// Runs after InitializeComponent because it overwrites the designer's English tooltip
			// and menu texts with localized strings.
			LocalLanguageSupport();
			
			//loading device reference
			m_Device = d;
			m_GraphProperties = GraphProperties;

			m_dWorkingElectrodeArea = System.Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).Area);

			m_dMass = System.Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).Mass);

			this.Location = new Point(m_GraphProperties.LocX, m_GraphProperties.LocY);
			this.Size = new Size(m_GraphProperties.SizeX, m_GraphProperties.SizeY);

			// Register for events
			Options.ChangeEvent += new Options.ChangeEventHandler(OptionsChange);
            // These handlers are attached through type names, and Graph_Closed detaches the same
            // three. A handler left attached would keep reaching a closed graph.
            RefElectrodes.RefElectrodeEvent += new RefElectrodes.RefElectrodeEventHandler(RefElectrodesChange);
            ActionUICommon.ChangeWorkingElectrodeEvent += new ActionUICommon.ChangeWorkingElectrodeHandler(ChangeWorkingElectrode);

			lineY1.Active = true;
			lineY2.Active = true;

			// Fills the overlay pool with twenty inactive series; AddOverlayData later activates
			// one and adds it to the chart.
			for(int i =0; i<20; i++)
			{
				Line tmp = new Line();
				tmp.Active = false;

				alOverlays.Add(tmp);
			}

			// lineY2 is added first, so it is series 0 and lineY1 is series 1.
			// tChart1_GetLegendText relies on this order when Y2 is on.
			this.tChart1.Series.Add(this.lineY2);
			this.tChart1.Series.Add(this.lineY1);

			// Order None keeps points in insertion order instead of sorting them by X. That way
			// index i in lineY1 stays device data point i, which selection, hover lookup and the
			// fits depend on.
			lineY1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.None;
			lineY1.YValues.Order = Steema.TeeChart.Styles.ValueListOrder.None;

			lineY2.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.None;
			lineY2.YValues.Order = Steema.TeeChart.Styles.ValueListOrder.None;

			this.tChart1.Legend.Visible = false;

			// The popup must exist before OptionsChange runs below, because that handler hides it.
			m_ptInfo = new PointInformation();
			m_ptInfo.Visible = false;
			this.tChart1.Controls.Add(m_ptInfo);
			m_ptInfo.Parent = this.tChart1;

			// Called directly once to load the point-info setting and start from an empty plot.
			// RefElectrodesChange likewise fills the electrode table before any potential shift
			// needs it.
			OptionsChange(this, null);

            RefElectrodesChange(this, null);

			if(m_GraphProperties != null)
			{
				// Applies axes, series styles, smoothing calculators and fit-button visibility
				// from the settings before any data is loaded.
				UpdateUI();

				// The same source choice as in ApplyNewProperties and CreateExternalData. RRDE
				// graphs use the name while acquisition runs and the saved file path otherwise,
				// and other graph types always use the name. A source that reports itself
				// unconfigured is dropped.
				if(m_GraphProperties.ExternalData_Name!="")
				{
					if(IsRRDEType)
					{
						if(m_Device.AcquisitionRunning)
						{
							m_ExternalData = new ExternalData(m_Device, m_GraphProperties.ExternalData_Name, m_GraphProperties.ExternalData_Axis);
						}
						else
						{
							m_ExternalData = new ExternalData(m_Device, m_GraphProperties.ExternalDataFilePath, m_GraphProperties.ExternalData_Axis);
						}
					}
					else
					{
						m_ExternalData = new ExternalData(m_Device, m_GraphProperties.ExternalData_Name, m_GraphProperties.ExternalData_Axis);
					}

					if(m_ExternalData.IsConfigured==false)
					{
						m_ExternalData = null;
					}
				}
			}
		}

		/// <summary>
		/// Replaces the designer's fixed English tooltip and menu texts with the localized resource
		/// strings.
		/// </summary>
		private void LocalLanguageSupport()
		{
			this.tbProperties.ToolTipText = Strings.GraphProperties;
			tbAutoAll.ToolTipText = Strings.AutoAdjustAxes;
			tbAutoX.ToolTipText = Strings.AutoAdjustXAxisOnly;
			tbAutoY.ToolTipText = Strings.AutoAdjustYAxisOnly;
			tbZoomIn.ToolTipText = Strings.ZoomIn;

			tbZoomOut.ToolTipText = Strings.ZoomOut;

			this.tbbCopy.ToolTipText = Strings.CopyToClipboard;
			menuItem1.Text = Strings.CopyDataAsText;
			menuItem2.Text = Strings.CopyDataAsImage;
			menuItem3.Text = Strings.CopyAnalysisAsText;
			ttbModel.ToolTipText = Strings.CopyZDataForZSimpWin;

			tbLineFit.ToolTipText = Strings.LineFit;
			tbCircleFit.ToolTipText = Strings.CircleFit;
			tbRPFit.ToolTipText = Strings.RPFit;
			tbTafelFit.ToolTipText = Strings.TafelFit;
			tbPeakAnalysis.ToolTipText = Strings.PeakAnalysis;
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Graph));
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tbProperties = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.tbAutoAll = new System.Windows.Forms.ToolBarButton();
			this.tbAutoX = new System.Windows.Forms.ToolBarButton();
			this.tbAutoY = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.tbZoomIn = new System.Windows.Forms.ToolBarButton();
			this.tbZoomOut = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.tbbCopy = new System.Windows.Forms.ToolBarButton();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.ttbModel = new System.Windows.Forms.ToolBarButton();
			this.tbLineFit = new System.Windows.Forms.ToolBarButton();
			this.tbCircleFit = new System.Windows.Forms.ToolBarButton();
			this.tbRPFit = new System.Windows.Forms.ToolBarButton();
			this.tbTafelFit = new System.Windows.Forms.ToolBarButton();
			this.tbPeakAnalysis = new System.Windows.Forms.ToolBarButton();
			this.imageListToolBar = new System.Windows.Forms.ImageList(this.components);
			this.toolBar2 = new System.Windows.Forms.ToolBar();
			this.m_Msg = new System.Windows.Forms.Label();
			this.HoverTimer = new System.Windows.Forms.Timer(this.components);
            this.tChart1 = new Steema.TeeChart.TChart();
            this.line1 = new Steema.TeeChart.Styles.Line();
            this.toolBar2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar1
            // 
            this.toolBar1.AutoSize = false;
            this.toolBar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButton1,
            this.tbProperties,
            this.toolBarButton2,
            this.tbAutoAll,
            this.tbAutoX,
            this.tbAutoY,
            this.toolBarButton3,
            this.tbZoomIn,
            this.tbZoomOut,
            this.toolBarButton4,
            this.tbbCopy,
            this.toolBarButton5,
            this.ttbModel,
            this.tbLineFit,
            this.tbCircleFit,
            this.tbRPFit,
            this.tbTafelFit,
            this.tbPeakAnalysis});
            this.toolBar1.ButtonSize = new System.Drawing.Size(24, 24);
            this.toolBar1.Divider = false;
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageListToolBar;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(608, 32);
            this.toolBar1.TabIndex = 0;
            this.toolBar1.Wrappable = false;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.toolBarButton1.Visible = false;
            // 
            // tbProperties
            // 
            this.tbProperties.ImageIndex = 0;
            this.tbProperties.Name = "tbProperties";
            this.tbProperties.Tag = "1";
            this.tbProperties.ToolTipText = "Graph Properties";
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Name = "toolBarButton2";
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.toolBarButton2.Visible = false;
            // 
            // tbAutoAll
            // 
            this.tbAutoAll.ImageIndex = 1;
            this.tbAutoAll.Name = "tbAutoAll";
            this.tbAutoAll.Tag = "2";
            this.tbAutoAll.ToolTipText = "Auto Adjust both Axes ";
            // 
            // tbAutoX
            // 
            this.tbAutoX.ImageIndex = 2;
            this.tbAutoX.Name = "tbAutoX";
            this.tbAutoX.Tag = "3";
            this.tbAutoX.ToolTipText = "Auto Adjust X Axis Only";
            // 
            // tbAutoY
            // 
            this.tbAutoY.ImageIndex = 3;
            this.tbAutoY.Name = "tbAutoY";
            this.tbAutoY.Tag = "4";
            this.tbAutoY.ToolTipText = "Auto Adjust Y Axis Only";
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.Name = "toolBarButton3";
            this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.toolBarButton3.Visible = false;
            // 
            // tbZoomIn
            // 
            this.tbZoomIn.ImageIndex = 5;
            this.tbZoomIn.Name = "tbZoomIn";
            this.tbZoomIn.Tag = "5";
            this.tbZoomIn.ToolTipText = "Zoom In";
            // 
            // tbZoomOut
            // 
            this.tbZoomOut.ImageIndex = 4;
            this.tbZoomOut.Name = "tbZoomOut";
            this.tbZoomOut.Tag = "6";
            this.tbZoomOut.ToolTipText = "Zoom Out";
            // 
            // toolBarButton4
            // 
            this.toolBarButton4.Name = "toolBarButton4";
            this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.toolBarButton4.Visible = false;
            // 
            // tbbCopy
            // 
            this.tbbCopy.DropDownMenu = this.contextMenu1;
            this.tbbCopy.ImageIndex = 6;
            this.tbbCopy.Name = "tbbCopy";
            this.tbbCopy.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.tbbCopy.Tag = "7";
            this.tbbCopy.ToolTipText = "Copy to Clipboard";
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem3});
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "Copy Data as Text";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "Copy Data as Image";
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.Text = "Copy Analysis as Text";
            this.menuItem3.Visible = false;
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // toolBarButton5
            // 
            this.toolBarButton5.Name = "toolBarButton5";
            this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.toolBarButton5.Visible = false;
            // 
            // ttbModel
            // 
            this.ttbModel.ImageIndex = 7;
            this.ttbModel.Name = "ttbModel";
            this.ttbModel.Tag = "8";
            this.ttbModel.ToolTipText = "Copy Z Data for ZSimpWin";
            // 
            // tbLineFit
            // 
            this.tbLineFit.ImageIndex = 8;
            this.tbLineFit.Name = "tbLineFit";
            this.tbLineFit.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbLineFit.Tag = "9";
            this.tbLineFit.ToolTipText = "Line Fit";
            // 
            // tbCircleFit
            // 
            this.tbCircleFit.ImageIndex = 9;
            this.tbCircleFit.Name = "tbCircleFit";
            this.tbCircleFit.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbCircleFit.Tag = "10";
            this.tbCircleFit.ToolTipText = "Circle Fit";
            // 
            // tbRPFit
            // 
            this.tbRPFit.ImageIndex = 10;
            this.tbRPFit.Name = "tbRPFit";
            this.tbRPFit.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbRPFit.Tag = "11";
            this.tbRPFit.ToolTipText = "RP Fit";
            // 
            // tbTafelFit
            // 
            this.tbTafelFit.ImageIndex = 11;
            this.tbTafelFit.Name = "tbTafelFit";
            this.tbTafelFit.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbTafelFit.Tag = "12";
            this.tbTafelFit.ToolTipText = "Tafel Fit";
            // 
            // tbPeakAnalysis
            // 
            this.tbPeakAnalysis.ImageIndex = 12;
            this.tbPeakAnalysis.Name = "tbPeakAnalysis";
            this.tbPeakAnalysis.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbPeakAnalysis.Tag = "13";
            this.tbPeakAnalysis.ToolTipText = "Peak Analysis";
            // 
            // imageListToolBar
            // 
            this.imageListToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListToolBar.ImageStream")));
            this.imageListToolBar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListToolBar.Images.SetKeyName(0, "V3_GraphProperties_16.png");
            this.imageListToolBar.Images.SetKeyName(1, "V3_GraphAutoAll_16.png");
            this.imageListToolBar.Images.SetKeyName(2, "V3_GraphAutoX_16.png");
            this.imageListToolBar.Images.SetKeyName(3, "V3_GraphAutoY_16.png");
            this.imageListToolBar.Images.SetKeyName(4, "V3_GraphZoomIn.PNG");
            this.imageListToolBar.Images.SetKeyName(5, "V3_GraphZoomOut.png");
            this.imageListToolBar.Images.SetKeyName(6, "V3_GraphCopy.png");
            this.imageListToolBar.Images.SetKeyName(7, "");
            this.imageListToolBar.Images.SetKeyName(8, "V3_LineFit_16.png");
            this.imageListToolBar.Images.SetKeyName(9, "V3_CircleFit_16.PNG");
            this.imageListToolBar.Images.SetKeyName(10, "V3_RPFit_16.PNG");
            this.imageListToolBar.Images.SetKeyName(11, "V3_TafelFit_16.PNG");
            this.imageListToolBar.Images.SetKeyName(12, "V3_PeakFit_16.PNG");
            // 
            // toolBar2
            // 
            this.toolBar2.AutoSize = false;
            this.toolBar2.ButtonSize = new System.Drawing.Size(120, 36);
            this.toolBar2.Controls.Add(this.m_Msg);
            this.toolBar2.Divider = false;
            this.toolBar2.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar2.DropDownArrows = true;
            this.toolBar2.Location = new System.Drawing.Point(487, 32);
            this.toolBar2.Name = "toolBar2";
            this.toolBar2.ShowToolTips = true;
            this.toolBar2.Size = new System.Drawing.Size(121, 366);
            this.toolBar2.TabIndex = 2;
            this.toolBar2.Visible = false;
            this.toolBar2.Wrappable = false;
            // 
            // m_Msg
            // 
            this.m_Msg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_Msg.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_Msg.Location = new System.Drawing.Point(0, 0);
            this.m_Msg.Name = "m_Msg";
            this.m_Msg.Size = new System.Drawing.Size(121, 366);
            this.m_Msg.TabIndex = 0;
            this.m_Msg.Text = "Analysis Information about the chosen fit will be contained in this area.";
            this.m_Msg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // HoverTimer
            // 
            this.HoverTimer.Interval = 500;
            this.HoverTimer.Tick += new System.EventHandler(this.HoverTimer_Tick);
            // 
            // tChart1
            // 
            this.tChart1.Aspect.View3D = false;
            this.tChart1.Aspect.ZOffset = 0;
            this.tChart1.Axes.Bottom.MaximumOffset = 10;
            this.tChart1.Axes.Bottom.MinimumOffset = 10;
            this.tChart1.Axes.Left.MaximumOffset = 10;
            this.tChart1.Axes.Left.MinimumOffset = 10;
            this.tChart1.Axes.Right.MaximumOffset = 10;
            this.tChart1.Axes.Right.MinimumOffset = 10;
            this.tChart1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tChart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tChart1.Header.Visible = false;
            this.tChart1.Legend.Visible = false;
            this.tChart1.Location = new System.Drawing.Point(0, 32);
            this.tChart1.Name = "tChart1";
            this.tChart1.Panel.Brush.Color = System.Drawing.Color.WhiteSmoke;
            this.tChart1.Panning.MouseButton = System.Windows.Forms.MouseButtons.Middle;
            this.tChart1.Size = new System.Drawing.Size(487, 366);
            this.tChart1.TabIndex = 3;
            this.tChart1.Walls.Back.Brush.Color = System.Drawing.Color.White;
            this.tChart1.Walls.Back.Brush.Gradient.StartColor = System.Drawing.Color.WhiteSmoke;
            this.tChart1.Walls.Back.Brush.Gradient.Visible = false;
            this.tChart1.Zoom.Allow = false;
            this.tChart1.GetAxisLabel += new Steema.TeeChart.GetAxisLabelEventHandler(this.tChart1_GetAxisLabel);
            this.tChart1.AfterDraw += new Steema.TeeChart.PaintChartEventHandler(this.tChart1_AfterDraw);
            this.tChart1.DoubleClick += new System.EventHandler(this.tChart1_DoubleClick);
            this.tChart1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tChart1_MouseUp);
            this.tChart1.BeforeDraw += new Steema.TeeChart.PaintChartEventHandler(this.tChart1_BeforeDraw);
            this.tChart1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tChart1_MouseMove);
            this.tChart1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tChart1_MouseDown);
            this.tChart1.GetLegendText += new Steema.TeeChart.GetLegendTextEventHandler(this.tChart1_GetLegendText);
            this.tChart1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tChart1_KeyUp);
            this.tChart1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tChart1_KeyDown);
            // 
            // line1
            // 
            this.line1.Brush.Color = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
            this.line1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(102)))), ((int)(((byte)(163)))));
            this.line1.ColorEach = false;
            this.line1.DataSource = null;
            this.line1.LinePen.Color = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(61)))), ((int)(((byte)(98)))));
            this.line1.Marks.Callout.ArrowHead = Steema.TeeChart.Styles.ArrowHeadStyles.None;
            this.line1.Marks.Callout.ArrowHeadSize = 8;
            this.line1.Marks.Callout.Brush.Color = System.Drawing.Color.Black;
            this.line1.Marks.Callout.Distance = 0;
            this.line1.Marks.Callout.Draw3D = false;
            this.line1.Marks.Callout.Length = 10;
            this.line1.Marks.Callout.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.line1.Marks.Callout.Visible = false;
            this.line1.Pointer.Style = Steema.TeeChart.Styles.PointerStyles.Rectangle;
            this.line1.Title = "line1";
            this.line1.XValues.DataMember = "X";
            this.line1.XValues.Order = Steema.TeeChart.Styles.ValueListOrder.Ascending;
            this.line1.YValues.DataMember = "Y";
            // 
            // Graph
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(608, 398);
            this.Controls.Add(this.tChart1);
            this.Controls.Add(this.toolBar2);
            this.Controls.Add(this.toolBar1);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(250, 200);
            this.Name = "Graph";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TransparencyKey = System.Drawing.Color.White;
            this.Load += new System.EventHandler(this.Graph_Load);
            this.SizeChanged += new System.EventHandler(this.Graph_SizeChanged);
            this.Closed += new System.EventHandler(this.Graph_Closed);
            this.VisibleChanged += new System.EventHandler(this.Graph_VisibleChanged);
            this.LocationChanged += new System.EventHandler(this.Graph_LocationChanged);
            this.toolBar2.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		// --------------------------------------------------
		public Steema.TeeChart.TChart Chart
		// --------------------------------------------------
		{
			get
			{
				return this.tChart1;
			}
		}

		// --------------------------------------------------
		public string GetAnalysisResults()
		// --------------------------------------------------
		{
			// Rebuilds the active fit's results by splitting m_Msg.Text on newlines and picking
			// values at fixed line positions, so it depends on the exact line layout of each fit's
			// result text. Each block starts ret afresh, so if several fits were set, the last one
			// checked here would win.
			string ret = "";
			if (m_LineAnalysis != null)
			{
				ret = "\n" + Strings.LineFitResults + ":";
				string[] msgLA = m_Msg.Text.Split('\n');
				ret = ret + "\n  " + Strings.Slope + " = " + msgLA[3] + "\n  " + Strings.YIntercept + " = " + msgLA[6] +
					"\n  " + Strings.XIntercept + " = " + msgLA[9] + "\n  " + Strings.Deviation + " = " + msgLA[12] +
					"\n  " + Strings.RSS + " = " + msgLA[15] + "\n  " + Strings.Correlation + " = " + msgLA[18] +
					"\n  " + Strings.Points + " = " + msgLA[21];
			}
			if (m_CircleFit != null)
			{
				// Circle-fit values sit on the odd lines from 3 to 13.
				ret = "\n" + Strings.CircleFitResults + ":";
				string[] msgCA = m_Msg.Text.Split('\n');
				ret = ret + "\n  " + Strings.CenterPointX + " = " + msgCA[3] + "\n  " + Strings.CenterPointY + " = " + msgCA[5] +
					"\n  " + Strings.Diameter + " = " + msgCA[7] + "\n  " + Strings.TotalPoints + " = " + msgCA[9] +
					"\n  " + Strings.Deviation + " = " + msgCA[11] + "\n  " + Strings.Depression + " = " + msgCA[13];
			}
			if (m_TafelFit != null)
			{
				// Each listed index holds a label, and the line after it holds the value. The
				// label loses stray newlines and a trailing ':'. The whole block is skipped when
				// the text has 10 lines or fewer.
				int[] indices = { 2, 5, 7, 10, 12, 15, 17, 19 };
				string[] msgTA = m_Msg.Text.Split('\n');
				if (msgTA.Length > 10)
				{
					ret = "\n" + Strings.TafelFitResults + ":";
					for (int i = 0; i < indices.Length; ++i)
						ret = ret + "\n  " + msgTA[indices[i]].Trim('\n').Trim(':') + " = " + msgTA[indices[i] + 1].Trim('\n');
					if (msgTA.Length > 21)
						ret = ret + "\n  " + msgTA[22] + " " + msgTA[23];
				}
			}
			if (m_RPAnalysis != null)
			{
				int[] indices = { 2, 4, 6, 8, 11, 13, 15, 17, 20, 22 };
				string[] msgRA = m_Msg.Text.Split('\n');
				if (msgRA.Length > 10)
				{
					ret = "\n" + Strings.RpFitResults + ":";
					for (int i = 0; i < indices.Length; ++i)
						ret = ret + "\n  " + msgRA[indices[i]].Trim('\n').Trim(':') + " = " + msgRA[indices[i] + 1].Trim('\n');
					if (msgRA.Length > 25)
						ret = ret + "\n  " + msgRA[25] + " " + msgRA[26];
				}
			}
			if (m_PeakAnalysis != null)
			{
				ret = "\n" + Strings.PeakAnalysisResults + ":";
				string[] msgPA = m_Msg.Text.Split('\n');
				if (msgPA.Length == 13)
				{
					ret = ret + "\n  " + msgPA[2] + " = " + msgPA[3] + "\n  " + msgPA[2] + " = " + msgPA[6] +
						"\n  FWHM = " + msgPA[9] + "\n  Range = " + msgPA[12];
				}
				else
				{
					ret = ret + "\n  " + msgPA[2] + " = " + msgPA[3] + "\n  " + msgPA[5] + " = " + msgPA[6] +
					    "\n  FWHM = " + msgPA[9] + "\n  Area = " + msgPA[12] + "\n  Range = " + msgPA[15];
				}
			}
			return ret;
		}

		// --------------------------------------------------
		public void EditProperties(EditPropertiesArguments ep) // sets user defined color and symbols for graphs.
		// --------------------------------------------------
		{
			// Finds the first series whose Title equals the index as text, which is how
			// AddOverlayData titles overlays, and restyles only that one. Every chart series is
			// cast to Line while searching.
			int iIndex = ep.Series;
			foreach (Line line in this.tChart1.Series)
			{
				if(line.Title==iIndex.ToString())
				{		
					line.Pointer.Style = ep.Symbol;
					line.Color = ep.Color;
					line.Pointer.Color = ep.Color;
					break;
				}
			}
		}

		// --------------------------------------------------
		private void OptionsChange(object sender, EventArgs e)
		// --------------------------------------------------
		{
			// CreateSubKey opens the key or creates it, so a missing value reads as the false
			// default. The handler also hides the popup and clears the plot, and the next AddData
			// reloads it from point 0.
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL\\Info");
			m_bDisableDatapointInfo = Convert.ToBoolean(key.GetValue("Disabled", false));
			key.Close();
			m_ptInfo.Hide();
			ResetData();
		}

		// --------------------------------------------------
		private void RefElectrodesChange(object sender, EventArgs e)	//update list of electrodes
		// --------------------------------------------------
		{
			try
			{
				m_lvRefElectrodeList.Items.Clear();
				RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL\\RefElectrodes");
				string[] keys = key.GetValueNames();
				ListViewItem lvi;
				foreach(string s in keys)
				{
					lvi = m_lvRefElectrodeList.Items.Add(s.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, "."));
					lvi.SubItems.Add(Convert.ToString(key.GetValue(s, 0)).Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
				}
				key.Close();
			}
			catch(Exception){}
		}

		// --------------------------------------------------
		public void RemoveData(int iOverlayToRemove)
		// --------------------------------------------------
		{
			// Only an active overlay is cleared and deactivated; an inactive slot is left as it
			// is. The index must lie inside the 20-slot pool.
			if(((Line)this.alOverlays[iOverlayToRemove]).Active==true)
			{
				((Line)this.alOverlays[iOverlayToRemove]).Clear();
				((Line)this.alOverlays[iOverlayToRemove]).Active = false;
			}
		}

		// --------------------------------------------------
		private void ChangeWorkingElectrode(object sender, EventArgs e)
		// --------------------------------------------------
		{
			// The event args must be an ElectrodeArgument. The new area affects only points loaded
			// after this call, because already plotted points are not recomputed.
			m_dWorkingElectrodeArea = ((ElectrodeArgument)e).Value;
		}

		// --------------------------------------------------
		private void LoadData()
		// --------------------------------------------------
		{
			// All three axes default to the device data; an external source then replaces only the
			// axis it is bound to.
			VersaSTATData XAxisData = m_Device.Data; 
			VersaSTATData YAxisData = m_Device.Data;
			VersaSTATData Y2AxisData = m_Device.Data;

			int iEndValue = m_Device.Data.NumPointsReady;

			if(this.m_ExternalData!=null)
			{
				// Before reading, the external data is filtered to the same segments as the
				// experiment's data view.
				if (m_Device.Experiment != null && m_Device.Experiment.DataView != null)
				{
					m_ExternalData.Data.SegmentsToView = m_Device.Experiment.DataView.Segments;
					m_ExternalData.Data.FilterChanged();
				}
				
				switch(this.m_ExternalData.GetAxis())
				{
					case eAxis.eXAxis:
						XAxisData = m_ExternalData.Data;
						break;
					case eAxis.eYAxis:
						YAxisData = m_ExternalData.Data;
						break;
					case eAxis.eY2Axis:
						Y2AxisData = m_ExternalData.Data;
						break;
				}

				// Plots only as many points as both sources have ready. Example: device 120 ready,
				// external 100 ready and 80 already plotted, so points 80 to 99 load and
				// m_iTotalNumPoints becomes 100.
				iEndValue = Math.Min(m_Device.Data.NumPointsReady, m_ExternalData.Data.NumPointsReady);			
			}

			// The inner overload treats its iCount argument as an end index and fetches iCount -
			// iStart points.
			LoadData(XAxisData, YAxisData, Y2AxisData, lineY1, lineY2, m_iTotalNumPoints, iEndValue, this.m_GraphProperties.Y2Axis, false);

			this.m_iTotalNumPoints = iEndValue;
		}

		// --------------------------------------------------
		private void LoadData(VersaSTATData Data, Line Line, Line Line2, int iStart, int iCount, bool bIsY2Enabled, bool bIsOverlay)
		// --------------------------------------------------
		{
			// Single-source overload used for overlays: the same data object supplies all three
			// axes.
			LoadData(Data, Data, Data, Line, Line2, iStart, iCount, bIsY2Enabled, bIsOverlay);
		}

		// --------------------------------------------------
		private void LoadData(VersaSTATData XData, VersaSTATData YData, VersaSTATData Y2Data, Line Line, Line Line2, int iStart, int iCount, bool bIsY2Enabled, bool bIsOverlay)
		// --------------------------------------------------
		{
			// Each point goes through area division, then mass division, then the
			// reference-electrode shift, then smoothing. Sliding averages act point by point
			// inside the loop, while moving average or Savitzky-Golay defer adding points until
			// after the loop, when whole arrays are smoothed and the series is refilled. The
			// shared min/max fields grow for every non-NaN point of the main series and the
			// overlays alike.
			double dRefX = 0.0;
			double dRefY = 0.0;
			double dRefY2 = 0.0;
			bool bUseXRefDelta = false;
			bool bUseYRefDelta = false;
			bool bUseY2RefDelta = false;

			bool bHandleXSmoothing = false;
			bool bHandleYSmoothing = false;
			bool bHandleY2Smoothing = false;

			bool bSavitzkyGolaySmoothing = false;
			bool bMovingAverageSmoothing = false;

			// A missing source or a negative end index leaves the series untouched.
			if(XData == null)
				return;
			if(YData == null)
				return;
			if(Y2Data == null)
				return;

			if(iCount < 0)
				return;
			
			//Obtain Data
			if(bIsOverlay)
			{
				// The overlay calculators are reset on every overlay load, so smoothing state
				// never carries over from one overlay to the next.
				if(this.m_SGcXOvl!=null)
					this.m_SGcXOvl.Reset();

				if(this.m_SGcYOvl!=null)
					this.m_SGcYOvl.Reset();

				if(this.m_MacXOvl!=null)
					this.m_MacXOvl.Reset();

				if(this.m_MacYOvl!=null)
					this.m_MacYOvl.Reset();
			}

			// Fetches this chunk of the X quantity and passes the axis's negate, log, math and
			// inverse settings through to the data store.
			double[] dXData = XData.GetData(m_GraphProperties.XAxisType, iStart, iCount - iStart, m_GraphProperties.XAxisNegateValues, m_GraphProperties.XAxisLog, m_GraphProperties.XAxisMath, m_GraphProperties.XAxisInverseValues);
			if (m_GraphProperties.XAxisType == "Current (A)" &&
                m_GraphProperties.XAxisNormalizeWithArea == true)
			{
				bNormalizeWithAreaXAxis = true;
			}
			else
			{
				bNormalizeWithAreaXAxis = false; 
			}
			if ((m_GraphProperties.XAxisType == "Capacity (Ah)") &&
				 m_GraphProperties.XAxisNormalizeToMass == true)
			{
				bNormalizeToMassXAxis = true;
			}
			else
			{
				bNormalizeToMassXAxis = false; 
			}

			if (m_GraphProperties.XAxisSmoothing!=0)
			{
				bHandleXSmoothing = true;
			}

			// A potential axis is shifted only when its chosen reference differs from the
			// experiment's reference string. Even then, GetRefElectrodeDelta sets the use flag
			// only when it has found the current electrode in the table.
			if(m_GraphProperties.XAxisType == "Potential (V)")
			{
               if (m_GraphProperties.XAxisReferenceElectrode != ((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).ReferenceElectrode)
					dRefX = GetRefElectrodeDelta(m_GraphProperties.XAxisReferenceElectrode, ref bUseXRefDelta);
			}
			
			double[] dYData = YData.GetData(m_GraphProperties.YAxisType, iStart, iCount - iStart, m_GraphProperties.YAxisNegateValues, m_GraphProperties.YAxisLog, m_GraphProperties.YAxisMath, m_GraphProperties.YAxisInverseValues);
			if (m_GraphProperties.YAxisType == "Current (A)" &&
				m_GraphProperties.YAxisNormalizeWithArea == true)
			{
				bNormalizeWithAreaYAxis = true;
			}
			else
			{
				bNormalizeWithAreaYAxis = false; 
			}
			if ((m_GraphProperties.YAxisType == "Capacity (Ah)") &&
			     m_GraphProperties.YAxisNormalizeToMass == true)
			{
				bNormalizeToMassYAxis = true;
			}
			else
			{
				bNormalizeToMassYAxis = false; 
			}

			if ((m_GraphProperties.YAxisSmoothing != 0))
			{
				bHandleYSmoothing = true;
			}
			
			if(m_GraphProperties.YAxisType == "Potential (V)")
			{
                if (m_GraphProperties.YAxisReferenceElectrode != ((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).ReferenceElectrode)
					dRefY = GetRefElectrodeDelta(m_GraphProperties.YAxisReferenceElectrode, ref bUseYRefDelta);
			}
			
			// dY2Data stays null while Y2 is off, and every later Y2 step is guarded by
			// bIsY2Enabled.
			double[] dY2Data = null;

			if(bIsY2Enabled)
			{
				dY2Data = Y2Data.GetData(m_GraphProperties.Y2AxisType, iStart, iCount - iStart, m_GraphProperties.Y2AxisNegateValues, m_GraphProperties.Y2AxisLog, m_GraphProperties.Y2AxisMath, m_GraphProperties.Y2AxisInverseValues);
				if (m_GraphProperties.Y2AxisType == "Current (A)" &&
					m_GraphProperties.Y2AxisNormalizeWithArea == true)
				{
					bNormalizeWithAreaY2Axis = true;
				}
				else
				{
					bNormalizeWithAreaY2Axis = false; 
				}
				if ((m_GraphProperties.Y2AxisType == "Capacity (Ah)") &&
					 m_GraphProperties.Y2AxisNormalizeToMass == true)
				{
					bNormalizeToMassY2Axis = true;
				}
				else
				{
					bNormalizeToMassY2Axis = false; 
				}

				if (m_GraphProperties.Y2AxisSmoothing!=0)
				{
					bHandleY2Smoothing = true;
				}
				
				if(m_GraphProperties.Y2AxisType == "Potential (V)")
				{
                    if (m_GraphProperties.Y2AxisReferenceElectrode != ((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).ReferenceElectrode)
						dRefY2 = GetRefElectrodeDelta(m_GraphProperties.Y2AxisReferenceElectrode, ref bUseY2RefDelta);
				}
			}

			// Paired with EndUpdate at the end of the method, so the series changes as one batch.
			Line.BeginUpdate();

			// Per-cycle capacity replaces the chunk with the full per-cycle series on every call,
			// so the series is cleared and rebuilt from index 0. X is i/2 + 1 with integer
			// division, giving two entries per cycle: indexes 0 and 1 map to cycle 1, and indexes
			// 2 and 3 to cycle 2.
			if (m_GraphProperties.YAxisType == "|Capacity| (mAh)" && m_GraphProperties.XAxisType == "Cycle Number")
			{
				dYData = YData.GetData("Capacity Per Cycle", 0, 0, m_GraphProperties.YAxisNegateValues, m_GraphProperties.YAxisLog, m_GraphProperties.YAxisMath, m_GraphProperties.YAxisInverseValues);
				dXData = new double[dYData.Length];
				for(int i = 0; i < dYData.Length; i++)
				{
					dXData[i] = (i/2) + 1;
				}
				iCount = dYData.Length;
				iStart = 0;
				Line.Clear();
			}

			// Coulombic efficiency has one entry per cycle: index 0 is cycle 1 and index 1 is
			// cycle 2. As above, the series is rebuilt in full.
			if (m_GraphProperties.YAxisType == "Coulombic Efficiency" && m_GraphProperties.XAxisType == "Cycle Number")
			{
				dYData = YData.GetData("Coulombic Efficiency Per Cycle", 0, 0, m_GraphProperties.YAxisNegateValues, m_GraphProperties.YAxisLog, m_GraphProperties.YAxisMath, m_GraphProperties.YAxisInverseValues);
				dXData = new double[dYData.Length];
				for(int i = 0; i < dYData.Length; i++)
				{
					dXData[i] = i + 1;
				}
				iCount = dYData.Length;
				iStart = 0;
				Line.Clear();
			}

			// Walks the chunk. A point whose X or Y is NaN is neither added nor counted into the
			// extremes.
			for (int i = 0; i < iCount-iStart; ++i)
			{
				if( !double.IsNaN(dXData[i]) && !double.IsNaN(dYData[i]) && !double.IsNaN(dXData[i]) && !double.IsNaN(dYData[i]))
				{
					// Example: a current of 2e-3 A with an area of 0.5 becomes 4e-3. The division
					// is skipped entirely when the area is 0 or below.
					if (m_dWorkingElectrodeArea > 0)
					{
						//Normalize current data with WE area if toggle is set
						if (bNormalizeWithAreaXAxis == true)
						{
							dXData[i] /= m_dWorkingElectrodeArea; 
						}
						if (bNormalizeWithAreaYAxis == true)
						{
							dYData[i] /= m_dWorkingElectrodeArea; 
						}
						if (bIsY2Enabled && bNormalizeWithAreaY2Axis == true)
						{
							dY2Data[i] /= m_dWorkingElectrodeArea; 
						}
					}

					m_dMass = System.Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).Mass);
					if (m_dMass > 0.0)
					{
						if (bNormalizeToMassXAxis == true)
						{
							dXData[i] /= m_dMass; 
						}
						if (bNormalizeToMassYAxis == true)
						{
							dYData[i] /= m_dMass; 
						}
						if (bIsY2Enabled && bNormalizeToMassY2Axis == true)
						{
							dY2Data[i] /= m_dMass; 
						}
					}								
					//Read in and update ref electrodes for real world version if they have changed.
					if(bUseXRefDelta)
					{
						// The delta is added after normalization. Example: a current electrode
						// value of 0.2 and a chosen value of 0.1 give a delta of 0.1, so a reading
						// of 0.5 V plots as 0.6 V.
						dXData[i] = dXData[i] + dRefX;
					}
					if(bUseYRefDelta)
					{
						dYData[i] = dYData[i] + dRefY;
					}
					if(bUseY2RefDelta)
					{
						dY2Data[i] = dY2Data[i] + dRefY2;
					}
					//handle smoothing
					if(bHandleXSmoothing)
					{
						// Codes 1 to 3 apply the sliding average here, one point at a time. Codes
						// 4 to 6 (moving average) and 7 to 9 (Savitzky-Golay) only raise flags for
						// the whole-array pass after the loop. Any other code leaves the value
						// unchanged.
						switch(m_GraphProperties.XAxisSmoothing)
						{

							case 1:
							case 2:
							case 3:
								// The value is cast to float for the calculator, so the smoothed
								// result keeps only float precision.
								dXData[i] = m_SacX.NextValue((float)dXData[i]);
								break;

							case 4:
							case 5:
							case 6:
								bMovingAverageSmoothing = true;
								break;
							case 7:
							case 8:
							case 9:
								bSavitzkyGolaySmoothing = true;
								break;
						}
					}
					if(bHandleYSmoothing)
					{
						switch(m_GraphProperties.YAxisSmoothing)
						{
							case 1:
							case 2:
							case 3:
								dYData[i] = m_SacY.NextValue((float)dYData[i]);
								break;

							case 4:
							case 5:
							case 6:
								bMovingAverageSmoothing = true;
								break;
							case 7:
							case 8:
							case 9:
								bSavitzkyGolaySmoothing = true;
								break;
						}
					}
					if(bHandleY2Smoothing)
					{
						switch(m_GraphProperties.Y2AxisSmoothing)
						{
							case 1:
							case 2:
							case 3:
								dY2Data[i] = m_SacY2.NextValue((float)dY2Data[i]);
								break;

							case 4:
							case 5:
							case 6:
								bMovingAverageSmoothing = true;
								break;
							case 7:
							case 8:
							case 9:
								bSavitzkyGolaySmoothing = true;
								break;
						}
					}

					//If there no smoothing toggled then add the points.
					if(bSavitzkyGolaySmoothing==false && bMovingAverageSmoothing==false)
					{
						// Points are added here only when no array smoother is flagged. The flags
						// are shared across the axes, so one axis choosing an array smoother
						// defers the adding for all of them.
						Line.Add(dXData[i], dYData[i]);

						if(bIsY2Enabled)
						{
							Line2.Add(dXData[i], dY2Data[i]);
						}
					}

					// These extremes are shared by the main series and the overlays and only grow
					// until a reset, so auto scaling covers every loaded data set.
					if(dXData[i] < dMinX)
					{
						dMinX = dXData[i];
					}

					if(dXData[i] > dMaxX)
					{
						dMaxX = dXData[i];
					}

					if(dYData[i] < dMinY)
					{
						dMinY = dYData[i];
					}

					if(dYData[i] > dMaxY)
					{
						dMaxY = dYData[i];
					}

					if(bIsY2Enabled)
					{
						if(dY2Data[i] < dMinY2)
						{
							dMinY2 = dY2Data[i];
						}

						if(dY2Data[i] > dMaxY2)
						{
							dMaxY2 = dY2Data[i];
						}
					}
				}
			}

			// Array smoothing passes each axis array through its own calculator, together with
			// that axis's own smoothing flag. Savitzky-Golay runs before moving average when both
			// are flagged. Overlays use their own calculators and have no Y2.
			if (bSavitzkyGolaySmoothing == true || bMovingAverageSmoothing == true)
			{
				if (bSavitzkyGolaySmoothing == true)
				{
					if(bIsOverlay==false)
					{
						dXData = m_SGcX.Add(dXData, bHandleXSmoothing);
						dYData = m_SGcY.Add(dYData, bHandleYSmoothing);
						if(bIsY2Enabled)
						{
							dY2Data = m_SGcY2.Add(dY2Data, bHandleY2Smoothing);
						}
					}
					else
					{
						dXData = m_SGcXOvl.Add(dXData, bHandleXSmoothing);
						dYData = m_SGcYOvl.Add(dYData, bHandleYSmoothing);
					}
				}

				if (bMovingAverageSmoothing == true)
				{
					if(bIsOverlay==false)
					{
						dXData = m_MacX.Add(dXData, bHandleXSmoothing);
						dYData = m_MacY.Add(dYData, bHandleYSmoothing);
						if(bIsY2Enabled)
						{
							dY2Data = m_MacY2.Add(dY2Data, bHandleY2Smoothing);
						}
					}
					else
					{
						dXData = m_MacXOvl.Add(dXData, bHandleXSmoothing);
						dYData = m_MacYOvl.Add(dYData, bHandleYSmoothing);
					}
				}
				
				// The series values are cleared and rebuilt from the returned arrays alone, so the
				// series holds exactly what the calculators returned for this call.
				Line.XValues.Clear();
				Line.YValues.Clear();

				if(bIsY2Enabled)
				{
					Line2.XValues.Clear();
					Line2.YValues.Clear();
				}

				// The X and Y results must have equal length, or the load stops with an exception.
				if(dXData.Length != dYData.Length)
				{
					throw new Exception("X and Y data not equal length");
				}

				for (int i = 0; i < dXData.Length; ++i)
				{
					Line.Add(dXData[i], dYData[i]);
					if(bIsY2Enabled)
					{
						Line2.Add(dXData[i], dY2Data[i]);
					}
				}
			}
			Line.EndUpdate();
		}

		// --------------------------------------------------
		private double GetRefElectrodeDelta(string strSelectedRefElectrode, ref bool bUseYRefDelta)
		// --------------------------------------------------
		{
			// Returns the current electrode's value minus the chosen one's. The experiment's
			// reference string is cut before its last '(' and trimmed, so "Name (x)" becomes
			// "Name" and can match the table. Without a '(', Substring throws; the catch shows the
			// message and returns 0 with the flag untouched.
			double dDelta = 0.0;
			try
			{
                string strCurrentRefElectrode = ((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).ReferenceElectrode;
				strCurrentRefElectrode = strCurrentRefElectrode.Substring(0, strCurrentRefElectrode.LastIndexOf('(')).TrimEnd(' ');

				double dCurrentRefElectrodeValue;
				double dDesiredRefElectrodeValue;

				ListViewItem lvi = null;

				foreach(ListViewItem l in m_lvRefElectrodeList.Items)
				{
					if(l.Text == strCurrentRefElectrode)
					{
						lvi = l;
						break;
					}
				}
				if(lvi!=null)
				{
					dCurrentRefElectrodeValue = Convert.ToDouble(lvi.SubItems[1].Text);
			
					foreach(ListViewItem l in m_lvRefElectrodeList.Items)
					{
						if(l.Text == strSelectedRefElectrode)
						{
							lvi = l;
							break;
						}
					}
					// If the chosen name is absent, lvi still holds the current electrode's item,
					// so the delta comes out as 0 while the flag is still set.
					if(lvi != null)
					{
						dDesiredRefElectrodeValue = Convert.ToDouble(lvi.SubItems[1].Text);

						dDelta = dCurrentRefElectrodeValue - dDesiredRefElectrodeValue;

						bUseYRefDelta = true;
					}
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}

			return dDelta;
		}

		// --------------------------------------------------
		private void SetAxisAutomatically()
		// --------------------------------------------------
		{
			// Runs on every BeforeDraw. It rescales when the view is not zoomed, or once for a
			// pending single-axis request (eBottom or eLeft). Once data exists, it resets the
			// request to eAll, so a single-axis adjustment is applied on one paint only.
			if(this.m_bZoomed==false || m_eLastOptions==eAutoOptions.eBottom || m_eLastOptions==eAutoOptions.eLeft)
			{
				if(dMinX != double.MaxValue && dMaxX != double.MinValue && dMinY != double.MaxValue && dMaxY != double.MinValue)
				{
					// Degenerate range: the minimum is divided and the maximum multiplied by 1.1,
					// so a flat Y of 5 gives 4.545 to 5.5. Both axes are set in this case,
					// whichever option was requested.
					if(dMinY == dMaxY || dMinX == dMaxX) //only one y value therefore no need for between pengs.
					{
						tChart1.Axes.Left.SetMinMax(dMinY / 1.1, dMaxY *1.1);
						tChart1.Axes.Bottom.SetMinMax(dMinX / 1.1, dMaxX *1.1);
					}
					else
					{
						switch(m_eLastOptions)
						{

							// Full auto recomputes the extremes from the current series contents
							// rather than from the accumulated fields. Active overlays widen X and
							// the left-axis Y, but not Y2.
							case eAutoOptions.eAll:
							{
								dMinX = double.MaxValue;
								dMaxX = double.MinValue;
								dMinY = double.MaxValue;
								dMaxY = double.MinValue;
								dMinY2 = double.MaxValue;
								dMaxY2 = double.MinValue;
								
								if(lineY1.MinXValue()<dMinX)
								{
									dMinX = lineY1.MinXValue();
								}

							
								if(lineY1.MaxXValue()>dMaxX)
								{
									dMaxX  = lineY1.MaxXValue();
								}

								if(lineY1.MinYValue()<dMinY)
								{
									dMinY = lineY1.MinYValue();
								}
						
								if(lineY1.MaxYValue()>dMaxY)
								{
									dMaxY  = lineY1.MaxYValue();
								}

								if(this.m_GraphProperties.Y2Axis)
								{
									if(this.lineY2.MinYValue()<dMinY2)
									{
										dMinY2 = lineY2.MinYValue();
									}
						
									if(this.lineY2.MaxYValue()>dMaxY2)
									{
										dMaxY2  = lineY2.MaxYValue();
									}
								}

								foreach(Line lOverlay in alOverlays)
								{
									if(lOverlay.Active)
									{
										if(lOverlay.MinXValue()<dMinX)
										{
											dMinX = lOverlay.MinXValue();
										}

										if(lOverlay.MaxXValue()>dMaxX)
										{
											dMaxX  = lOverlay.MaxXValue();
										}

										if(lOverlay.MinYValue()<dMinY)
										{
											dMinY = lOverlay.MinYValue();
										}
						
										if(lOverlay.MaxYValue()>dMaxY)
										{
											dMaxY  = lOverlay.MaxYValue();
										}
									}
								}
								
								tChart1.Axes.Bottom.SetMinMax(dMinX, dMaxX);

								tChart1.Axes.Left.SetMinMax(dMinY, dMaxY);
								if(this.m_GraphProperties.Y2Axis)
								{
									tChart1.Axes.Right.SetMinMax(dMinY2, dMaxY2);
								}
								break;
							}
							// The single-axis cases use the running extremes collected by
							// LoadData, overlays included.
							case eAutoOptions.eBottom:
							{
								tChart1.Axes.Bottom.SetMinMax(dMinX, dMaxX);
								break;
							}
							case eAutoOptions.eLeft:
							{
								tChart1.Axes.Left.SetMinMax(dMinY, dMaxY);
								if(this.m_GraphProperties.Y2Axis)
								{
									tChart1.Axes.Right.SetMinMax(dMinY2, dMaxY2);
								}
								break;
							}
						}
					}

					this.m_eLastOptions = eAutoOptions.eAll;

					// With the aspect ratio locked, one axis is then widened so that both axes
					// have the same physical scale.
					if (m_GraphProperties.LockAspectRatio == true)
					{
						MakeIsometric(tChart1.Axes.Left, tChart1.Axes.Bottom);
					}
				}
			}
		}

		// --------------------------------------------------
		private PointerStyles GetSymbol(string strName)
		// --------------------------------------------------
		{
			// Matches the localized symbol names from the Strings resources; an unknown name gives
			// no symbol at all.
			if (strName == Strings.Rectangle)
				return PointerStyles.Rectangle;

			if (strName == Strings.Circle)
				return PointerStyles.Circle;

			if (strName == Strings.Cross)
				return PointerStyles.Cross;

			if( strName == Strings.Star)
				return PointerStyles.Star;

			if (strName == Strings.Triangle)
				return PointerStyles.Triangle;

			if (strName == Strings.Diamond)
				return PointerStyles.Diamond;

			if (strName == Strings.DiagCross)
				return PointerStyles.DiagCross;

			if (strName == Strings.DownTriangle)
				return PointerStyles.DownTriangle;

			return PointerStyles.Nothing;
		}

		// --------------------------------------------------
		public void RemoveAllAnalysis()
		// --------------------------------------------------
		{
			// Buttons 13 to 17 are the five fit toggles in toolbar order. Tafel and peak fits also
			// remove their drawn beta lines or baseline before they are dropped.
			toolBar2.Visible = false;

			toolBar1.Buttons[13].Pushed = false;
			toolBar1.Buttons[14].Pushed = false;
			toolBar1.Buttons[15].Pushed = false;
			toolBar1.Buttons[16].Pushed = false;
			toolBar1.Buttons[17].Pushed = false;
			m_CircleFit = null;
			m_LineAnalysis = null;
			m_RPAnalysis = null;
			if(m_TafelFit != null)
			{
				m_TafelFit.ClearBetaLines();
				m_TafelFit = null;
			}
			if(m_PeakAnalysis != null)
			{
				m_PeakAnalysis.RemoveBaseline();
			}
			m_PeakAnalysis = null;
		}

		// --------------------------------------------------
		public void AddData(bool bFromAddNew)
		// --------------------------------------------------
		{
			try
			{
				// Appends newly ready points. With external data the end index is the smaller of
				// the two ready counts, and if the external source now has fewer points than are
				// plotted, the whole plot is reset and reloaded.
				int iEndValue = m_Device.Data.NumPointsReady;

				if(this.m_ExternalData!=null)
				{
					if(this.m_ExternalData.Data.NumPointsReady<m_iTotalNumPoints)
					{
						ResetData();
					}

					iEndValue = Math.Min(m_Device.Data.NumPointsReady, m_ExternalData.Data.NumPointsReady);			
				}

				// The condition reads: (no points plotted yet and some are ready) or bFromAddNew.
				// All three axes then get the experiment's own reference electrode, stripped of
				// its parenthesized part, and both spellings of "Unspecified" become
				// "(unspecified)".
				if (m_iTotalNumPoints == 0 && iEndValue > 0 || bFromAddNew)
				{
					string strCurrentRefElectrode = ((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).ReferenceElectrode;
					strCurrentRefElectrode = strCurrentRefElectrode.Substring(0, strCurrentRefElectrode.LastIndexOf('(')).TrimEnd(' ');

					if (strCurrentRefElectrode == "Unspecified" || strCurrentRefElectrode == "unspecified")
						strCurrentRefElectrode = "(unspecified)";

					m_GraphProperties.XAxisReferenceElectrode = strCurrentRefElectrode;
					m_GraphProperties.YAxisReferenceElectrode = strCurrentRefElectrode;
					m_GraphProperties.Y2AxisReferenceElectrode = strCurrentRefElectrode;

					if (bFromAddNew)
					{
						m_GraphProperties.SetControlValuesToClassValues();
					}
				}

				// LoadData runs only when new points exist. Any exception from the whole update is
				// shown in a message box.
				if (iEndValue - m_iTotalNumPoints > 0)
				{
					LoadData();
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
			}
		}

		// --------------------------------------------------
		public void AddOverlayData(int iIndex, VersaSTATData vsData, Color Color, PointerStyles Symbol)
		// --------------------------------------------------
		{
			((Line)this.alOverlays[iIndex]).Active=true;	
			((Line)this.alOverlays[iIndex]).XValues.Order = Steema.TeeChart.Styles.ValueListOrder.None;
			((Line)this.alOverlays[iIndex]).YValues.Order = Steema.TeeChart.Styles.ValueListOrder.None;

			// Loads the whole overlay from point 0 before styling it. The overlay goes on the left
			// axis, is titled with its index so EditProperties can find it, and is added to the
			// chart's series.
			LoadData(vsData, (Line)this.alOverlays[iIndex], null, 0, vsData.NumPointsReady, false, true);

			((Line)this.alOverlays[iIndex]).Color = Color;
			((Line)this.alOverlays[iIndex]).Pointer.Color = Color;
			((Line)this.alOverlays[iIndex]).Pointer.VertSize = 3;
			((Line)this.alOverlays[iIndex]).Pointer.HorizSize = 3;
			((Line)this.alOverlays[iIndex]).Pointer.Style = Symbol;
			((Line)this.alOverlays[iIndex]).Pointer.Pen.Visible = true;
			((Line)this.alOverlays[iIndex]).Visible = true;
			((Line)this.alOverlays[iIndex]).Pointer.Visible = true;
			((Line)this.alOverlays[iIndex]).VertAxis = VerticalAxis.Left;
			((Line)this.alOverlays[iIndex]).Title=iIndex.ToString();
			
			this.tChart1.Series.Add(((Line)this.alOverlays[iIndex]));
		}

		// --------------------------------------------------
		public void OverlayUpdateRealTimeData(int iIndex, VersaSTATData vsData, int iStart, int iCount)
		// --------------------------------------------------
		{
			// Appends a chunk to an existing overlay; as in LoadData, iCount is an end index, not
			// a count.
			LoadData(vsData, (Line)this.alOverlays[iIndex], null, iStart, iCount, false, true);
		}

		// --------------------------------------------------
		public void RedrawResults()
		// --------------------------------------------------
		{
			// Clears the plot and the extremes like ResetData, but leaves the smoothing
			// calculators' state alone; the next load restarts at point 0.
			dMinX = double.MaxValue;
			dMaxX = double.MinValue;
			dMinY = double.MaxValue;
			dMaxY = double.MinValue;
			dMinY2 = double.MaxValue;
			dMaxY2 = double.MinValue;
			this.m_eLastOptions = eAutoOptions.eAll;
			this.Invalidate();
			lineY1.Clear();
			lineY2.Clear();
			m_iTotalNumPoints = 0;
		}
		
		// --------------------------------------------------
		private void UpdateUI()
		// --------------------------------------------------
		{
			// Repainting is held off while the many axis and series properties change, and
			// switched back on at the end.
			tChart1.AutoRepaint = false;

			SetXProperties();
			SetY1Properties();
			SetY2Properties();

			tChart1.Walls.Back.Color = m_GraphProperties.BackgroundColor;

			// The window title is "Y vs X", with " vs Y2" appended when the right axis is on.
			this.Text = m_GraphProperties.YAxisType + " vs " + m_GraphProperties.XAxisType;
			if(m_GraphProperties.Y2Axis)
			{
				this.Text = this.Text + " vs " + m_GraphProperties.Y2AxisType;
			}

			if(m_GraphProperties.GraphTitle == "")
			{
				tChart1.Header.Text = "";
				tChart1.Header.Visible = false;
			}
			else
			{
				tChart1.Header.Font.Color = Color.Black;
				tChart1.Header.Text = m_GraphProperties.GraphTitle;
				tChart1.Header.Visible = true;
			}

			// The Tafel button (16) is shown only for current against potential or applied
			// potential where the current axis, and only the current axis, is logarithmic, in
			// either orientation.
			if (m_GraphProperties.XAxisType == "Current (A)" && m_GraphProperties.YAxisType == "Potential (V)" && 
				m_GraphProperties.XAxisLog == true && m_GraphProperties.YAxisLog == false || 
				(m_GraphProperties.XAxisType == "Potential (V)" && m_GraphProperties.YAxisType == "Current (A)" &&
				 m_GraphProperties.YAxisLog == true && m_GraphProperties.XAxisLog == false ||
				 (m_GraphProperties.XAxisType == "Current (A)" && m_GraphProperties.YAxisType == "Applied Potential (V)" &&
				  m_GraphProperties.XAxisLog == true && m_GraphProperties.YAxisLog == false ||
				  (m_GraphProperties.XAxisType == "Applied Potential (V)" && m_GraphProperties.YAxisType == "Current (A)" && 
				   m_GraphProperties.YAxisLog == true && m_GraphProperties.XAxisLog == false))))
			{
				this.toolBar1.Buttons[16].Visible = true;
			}
			else
			{
				this.toolBar1.Buttons[16].Visible = false;
			}

			// The RP button (15) is shown only for current on a linear X axis against potential or
			// applied potential on a linear Y axis.
			if (m_GraphProperties.XAxisType == "Current (A)" && m_GraphProperties.YAxisType == "Potential (V)" && 
				m_GraphProperties.XAxisLog == false && m_GraphProperties.YAxisLog == false ||
				(m_GraphProperties.XAxisType == "Current (A)" && m_GraphProperties.YAxisType == "Applied Potential (V)" && 
				 m_GraphProperties.XAxisLog == false && m_GraphProperties.YAxisLog == false))
			{
				this.toolBar1.Buttons[15].Visible = true;
			}
			else
			{
				this.toolBar1.Buttons[15].Visible = false;
			}

			// The circle button (14) is shown only for real against imaginary parts of admittance
			// or impedance, including the E2 variants.
			if (m_GraphProperties.XAxisType == "Yre (S)" && m_GraphProperties.YAxisType == "Yim (S)" ||
				m_GraphProperties.XAxisType == "Zre (ohms)" && m_GraphProperties.YAxisType == "Zim (ohms)" ||
				m_GraphProperties.XAxisType == "E2 Yre (S)" && m_GraphProperties.YAxisType == "E2 Yim (S)" ||
				m_GraphProperties.XAxisType == "E2 Zre (ohms)" && m_GraphProperties.YAxisType == "E2 Zim (ohms)")
			{
				this.toolBar1.Buttons[14].Visible = true;
			}
			else
			{
				this.toolBar1.Buttons[14].Visible = false;
			}

			// The export button (12) is shown when either axis carries one of the listed
			// impedance-related quantities or frequency.
			if (m_GraphProperties.XAxisType == "Yre (S)" ||
				m_GraphProperties.YAxisType == "Yre (S)" ||
				m_GraphProperties.XAxisType == "Yim (S)" ||
				m_GraphProperties.YAxisType == "Yim (S)" ||
				m_GraphProperties.XAxisType == "|Y| (S)" ||
				m_GraphProperties.YAxisType == "|Y| (S)" ||
				m_GraphProperties.XAxisType == "Phase of Y (deg)" ||
				m_GraphProperties.YAxisType == "Phase of Y (deg)" ||
				m_GraphProperties.XAxisType == "Zre (ohms)" ||
				m_GraphProperties.YAxisType == "Zre (ohms)" ||
				m_GraphProperties.XAxisType == "Zim (ohms)" ||
				m_GraphProperties.YAxisType == "Zim (ohms)" ||
				m_GraphProperties.XAxisType == "|Z| (ohms)" ||
				m_GraphProperties.YAxisType == "|Z| (ohms)" ||
				m_GraphProperties.XAxisType == "Phase of Z (deg)" ||
				m_GraphProperties.YAxisType == "Phase of Z (deg)" ||
				m_GraphProperties.XAxisType == "Cre (F)" ||
				m_GraphProperties.YAxisType == "Cre (F)" ||
				m_GraphProperties.XAxisType == "Cim (F)" ||
				m_GraphProperties.YAxisType == "Cim (F)" ||
				m_GraphProperties.XAxisType == "|C| (F)" ||
				m_GraphProperties.YAxisType == "|C| (F)" ||
				m_GraphProperties.XAxisType == "Phase of C (deg)" ||
				m_GraphProperties.YAxisType == "Phase of C (deg)" ||
				m_GraphProperties.XAxisType == "Vacre (V)" ||
				m_GraphProperties.YAxisType == "Vacre (V)" ||
				m_GraphProperties.XAxisType == "Vacim (V))" ||
				m_GraphProperties.YAxisType == "Vacim (V)" ||
				m_GraphProperties.XAxisType == "|Vac| (V)" ||
				m_GraphProperties.YAxisType == "|Vac| (V)" ||
				m_GraphProperties.XAxisType == "Phase of Vac (deg)" ||
				m_GraphProperties.YAxisType == "Phase of Vac (deg)" ||
				m_GraphProperties.XAxisType == "Iacre (A)" ||
				m_GraphProperties.YAxisType == "Iacre (A)" ||
				m_GraphProperties.XAxisType == "Iacim (A)" ||
				m_GraphProperties.YAxisType == "Iacim (A)" ||
				m_GraphProperties.XAxisType == "|Iac| (A)" ||
				m_GraphProperties.YAxisType == "|Iac| (A)" ||
				m_GraphProperties.XAxisType == "Phase of Iac (deg)" ||
				m_GraphProperties.YAxisType == "Phase of Iac (deg)" ||
				m_GraphProperties.XAxisType == "Frequency (Hz)" ||
				m_GraphProperties.YAxisType == "Frequency (Hz)" ||
				m_GraphProperties.XAxisType == "E2 Yre (S)" ||
				m_GraphProperties.YAxisType == "E2 Yre (S)" ||
				m_GraphProperties.XAxisType == "E2 Yim (S)" ||
				m_GraphProperties.YAxisType == "E2 Yim (S)" ||
				m_GraphProperties.XAxisType == "E2 |Y| (S)" ||
				m_GraphProperties.YAxisType == "E2 |Y| (S)" ||
				m_GraphProperties.XAxisType == "E2 Phase of Y (deg)" ||
				m_GraphProperties.YAxisType == "E2 Phase of Y (deg)" ||
				m_GraphProperties.XAxisType == "E2 Zre (ohms)" ||
				m_GraphProperties.YAxisType == "E2 Zre (ohms)" ||
				m_GraphProperties.XAxisType == "E2 Zim (ohms)" ||
				m_GraphProperties.YAxisType == "E2 Zim (ohms)" ||
				m_GraphProperties.XAxisType == "E2 |Z| (ohms)" ||
				m_GraphProperties.YAxisType == "E2 |Z| (ohms)" ||
				m_GraphProperties.XAxisType == "E2 Phase of Z (deg)" ||
				m_GraphProperties.YAxisType == "E2 Phase of Z (deg)" ||
				m_GraphProperties.XAxisType == "E2 Cre (F)" ||
				m_GraphProperties.YAxisType == "E2 Cre (F)" ||
				m_GraphProperties.XAxisType == "E2 Cim (F)" ||
				m_GraphProperties.YAxisType == "E2 Cim (F)" ||
				m_GraphProperties.XAxisType == "E2 |C| (F)" ||
				m_GraphProperties.YAxisType == "E2 |C| (F)" ||
				m_GraphProperties.XAxisType == "E2 Phase of C (deg)" ||
				m_GraphProperties.YAxisType == "E2 Phase of C (deg)" ||
				m_GraphProperties.XAxisType == "E2 Vacre (V)" ||
				m_GraphProperties.YAxisType == "E2 Vacre (V)" ||
				m_GraphProperties.XAxisType == "E2 Vacim (V))" ||
				m_GraphProperties.YAxisType == "E2 Vacim (V)" ||
				m_GraphProperties.XAxisType == "E2 |Vac| (V)" ||
				m_GraphProperties.YAxisType == "E2 |Vac| (V)" ||
				m_GraphProperties.XAxisType == "E2 Phase of Vac (deg)" ||
				m_GraphProperties.YAxisType == "E2 Phase of Vac (deg)")
			{
				this.toolBar1.Buttons[12].Visible = true;
			}
			else
			{
				this.toolBar1.Buttons[12].Visible = false;
			}

			// legend
			tChart1.Legend.Visible = m_GraphProperties.Legend;
			// The legend lists one entry per series, and its texts come from
			// tChart1_GetLegendText.
			tChart1.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
			tChart1.Legend.Transparent = false;
			tChart1.Legend.Font.Size = 7;
			tChart1.Legend.HorizMargin = 0;
			tChart1.Legend.Shadow.Visible = false;
			tChart1.Legend.Title.Visible = false;

			tChart1.AutoRepaint = true;
		}

		// --------------------------------------------------
		private void SetXProperties()
		// --------------------------------------------------
		{
			// Errors while applying the X settings are swallowed, which can leave the axis partly
			// configured.
			try
			{
				// set the X axis
				this.tChart1.Axes.Bottom.Title.Text = m_GraphProperties.XAxisName;

				// When log scaling turns on, the range is first set to 1..100 so the axis enters
				// log mode with positive bounds. Auto or manual scaling replaces this range on the
				// next paint.
				if(!tChart1.Axes.Bottom.Logarithmic && m_GraphProperties.XAxisLog)
				{
					tChart1.Axes.Bottom.SetMinMax(1, 100);
				}

				if(this.tChart1.Axes.Bottom.Logarithmic != m_GraphProperties.XAxisLog)
				{
					tChart1.Axes.Bottom.Logarithmic = m_GraphProperties.XAxisLog;
				}

				tChart1.Axes.Bottom.Logarithmic = m_GraphProperties.XAxisLog;

				tChart1.Axes.Bottom.Grid.Color = m_GraphProperties.GridColor;
				tChart1.Axes.Bottom.Grid.Visible = m_GraphProperties.Grid;
				tChart1.Axes.Bottom.Title.Text = m_GraphProperties.XAxisName;
				tChart1.Axes.Bottom.Inverted = m_GraphProperties.XAxisReverse;
              
				tChart1.Axes.Bottom.MinAxisIncrement = 0.00000000000000000001;

				if(tChart1.Axes.Bottom.Logarithmic==true)
				{
					tChart1.Axes.Bottom.MinorGrid.Color = m_GraphProperties.GridColor;
					tChart1.Axes.Bottom.MinorGrid.Visible = m_GraphProperties.Grid;
				}
				else
				{
					tChart1.Axes.Bottom.MinorGrid.Visible = false;
				}
				// Scientific labels use an exponent format with three decimals. Otherwise a plain
				// format with up to sixteen decimals is used, which tChart1_GetAxisLabel then
				// rewrites in engineering notation.
				if(m_GraphProperties.XAxisScientificLabels)
				{
					tChart1.Axes.Bottom.Labels.Exponent = true;
					tChart1.Axes.Bottom.Labels.ValueFormat = "#.000E+0";
				}
				else
				{
					tChart1.Axes.Bottom.Labels.Exponent = false;
					tChart1.Axes.Bottom.Labels.ValueFormat = "###0.################";
				}


				//Set up smoothing variables
				if(m_SacX!=null)
					m_SacX.Reset();

				if(m_SGcX!=null)
					m_SGcX.Reset();

				if(m_MacX!=null)
					m_MacX.Reset();

				if(m_SGcXOvl!=null)
					m_SGcXOvl.Reset();

				if(m_MacXOvl!=null)
					m_MacXOvl.Reset();

				// All calculators are reset first. Codes 1 to 3 then create a new sliding
				// calculator with a window of 5, 10 or 20, and codes 4 to 9 reconfigure the
				// moving-average or Savitzky-Golay pair for the main series and the overlays. Code
				// 0 keeps smoothing off in LoadData.
				switch(m_GraphProperties.XAxisSmoothing)
				{
					case 1:
						m_SacX = new SlidingAverageCalculator(5);
						break;
					case 2:
						m_SacX = new SlidingAverageCalculator(10);
						break;
					case 3:
						m_SacX = new SlidingAverageCalculator(20);
						break;
					case 4:
						m_MacX.SetCoefficients(2,2);
						m_MacXOvl.SetCoefficients(2,2);
						break;
					case 5:
						m_MacX.SetCoefficients(5,5);
						m_MacXOvl.SetCoefficients(5,5);
						break;
					case 6:
						m_MacX.SetCoefficients(10,10);
						m_MacXOvl.SetCoefficients(10,10);
						break;
					case 7:
						m_SGcX.SetCoefficients(5,5);
						m_SGcXOvl.SetCoefficients(5,5);
						break;
					case 8:
						m_SGcX.SetCoefficients(10,10);
						m_SGcXOvl.SetCoefficients(10,10);
						break;
					case 9:
						m_SGcX.SetCoefficients(20,20);
						m_SGcXOvl.SetCoefficients(20,20);
						break;
				}
			}
			catch(Exception)
			{
			}
		}

		// --------------------------------------------------
		private void SetY1Properties()
		// --------------------------------------------------
		{
			// Besides the left axis, this styles lineY1 from the data line and symbol settings.
			try
			{
				// set the Y axis
				tChart1.Axes.Left.Title.Text = m_GraphProperties.YAxisName;

				if(!tChart1.Axes.Left.Logarithmic && m_GraphProperties.YAxisLog)
				{
					tChart1.Axes.Left.SetMinMax(1, 100);
				}
				
				tChart1.Axes.Left.MinAxisIncrement = 0.00000000000000000000001;

				tChart1.Axes.Left.Logarithmic = m_GraphProperties.YAxisLog;				
				tChart1.Axes.Left.Inverted = m_GraphProperties.YAxisReverse;
				tChart1.Axes.Left.AxisPen.Color = m_GraphProperties.DataLineColor;
				tChart1.Axes.Left.Grid.Color = m_GraphProperties.GridColor;
				tChart1.Axes.Left.Grid.Visible = m_GraphProperties.Grid;

				if(m_GraphProperties.YAxisScientificLabels)
				{
					tChart1.Axes.Left.Labels.Exponent = true;
					tChart1.Axes.Left.Labels.ValueFormat = "#.000E+0";
				}
				else
				{
					tChart1.Axes.Left.Labels.Exponent = false;
					tChart1.Axes.Left.Labels.ValueFormat = "###0.################";
				}
				
				lineY1.Color = m_GraphProperties.DataLineColor;
				lineY1.Pointer.Color = m_GraphProperties.DataSymbolColor;
				lineY1.Pointer.Brush.Color = m_GraphProperties.DataSymbolColor;
				lineY1.Pointer.Pen.Color = m_GraphProperties.DataSymbolColor;
				lineY1.Pointer.VertSize = m_GraphProperties.DataSymbolSize;
				lineY1.Pointer.HorizSize = m_GraphProperties.DataSymbolSize;
				lineY1.Pointer.Style = GetSymbol(m_GraphProperties.DataSymbolType);
				lineY1.Pointer.Pen.Visible = true;
				lineY1.Visible = true;
				lineY1.Pointer.Visible = m_GraphProperties.DataSymbol;
				lineY1.LinePen.Visible = m_GraphProperties.DataLine;
				lineY1.ColorEachLine = false;
				lineY1.ColorEach = false;
				if(tChart1.Axes.Left.Logarithmic==true)
				{
					tChart1.Axes.Left.MinorGrid.Color = m_GraphProperties.GridColor;
					tChart1.Axes.Left.MinorGrid.Visible = m_GraphProperties.Grid;
				}
				else
				{
					tChart1.Axes.Left.MinorGrid.Visible = false;
				}
				// A hidden data line is also made fully transparent.
				if(m_GraphProperties.DataLine)
				{
					lineY1.LinePen.Transparency = 0;
				}
				else
				{
					lineY1.LinePen.Transparency = 100;
				}
				
				tChart1.Axes.Left.Title.Text = m_GraphProperties.YAxisName;
				
				//Set up smoothing variables
				if(m_SacY!=null)
					m_SacY.Reset();

				if(m_SGcY!=null)
					m_SGcY.Reset();

				if(m_MacY!=null)
					m_MacY.Reset();

				if(m_SGcYOvl!=null)
					m_SGcYOvl.Reset();

				if(m_MacYOvl!=null)
					m_MacYOvl.Reset();

				// Same codes and windows as on the X axis.
				switch(m_GraphProperties.YAxisSmoothing)
				{
					case 1:
						m_SacY = new SlidingAverageCalculator(5);
						break;
					case 2:
						m_SacY = new SlidingAverageCalculator(10);
						break;
					case 3:
						m_SacY = new SlidingAverageCalculator(20);
						break;
					case 4:
						m_MacY.SetCoefficients(2,2);
						m_MacYOvl.SetCoefficients(2,2);
						break;
					case 5:
						m_MacY.SetCoefficients(5,5);
						m_MacYOvl.SetCoefficients(5,5);
						break;
					case 6:
						m_MacY.SetCoefficients(10,10);
						m_MacYOvl.SetCoefficients(10,10);
						break;
					case 7:
						m_SGcY.SetCoefficients(5,5);
						m_SGcYOvl.SetCoefficients(5,5);
						break;
					case 8:
						m_SGcY.SetCoefficients(10,10);
						m_SGcYOvl.SetCoefficients(10,10);
						break;
					case 9:
						m_SGcY.SetCoefficients(20,20);
						m_SGcYOvl.SetCoefficients(20,20);
						break;
				}
			}
			catch(Exception)
			{
			}
		}

		// --------------------------------------------------
		private void SetY2Properties()
		// --------------------------------------------------
		{
			// The right axis and lineY2 are hidden while Y2 is off but still configured, so
			// enabling Y2 later needs only another UpdateUI.
			try
			{
				// set the Y axis
				this.tChart1.Axes.Right.Visible = m_GraphProperties.Y2Axis;

				this.lineY2.Visible = m_GraphProperties.Y2Axis;
				this.tChart1.Axes.Right.Title.Text = m_GraphProperties.Y2AxisName;

				this.tChart1.Axes.Right.Logarithmic = m_GraphProperties.Y2AxisLog;
				this.tChart1.Axes.Right.Inverted = m_GraphProperties.Y2AxisReverse;
				this.tChart1.Axes.Right.AxisPen.Color = m_GraphProperties.Y2DataColor;
				tChart1.Axes.Right.MinAxisIncrement = 0.00000000000000000000001;

				tChart1.Axes.Right.Grid.Color = m_GraphProperties.GridColor;
				tChart1.Axes.Right.Grid.Visible = m_GraphProperties.Grid;

				if(m_GraphProperties.Y2AxisScientificLabels)
				{
					tChart1.Axes.Right.Labels.Exponent = true;
					tChart1.Axes.Right.Labels.ValueFormat = "#.000E+0";
				}
				else
				{
					tChart1.Axes.Right.Labels.Exponent = false;
					tChart1.Axes.Right.Labels.ValueFormat = "###0.################";
				}

				this.tChart1.Axes.Right.Title.Text = m_GraphProperties.Y2AxisName;

				lineY2.VertAxis = VerticalAxis.Right;
				lineY2.Color = m_GraphProperties.Y2DataColor;
				lineY2.Pointer.Color = m_GraphProperties.Y2DataColor;
				lineY2.Pointer.VertSize = m_GraphProperties.DataSymbolSize;
				lineY2.Pointer.HorizSize = m_GraphProperties.DataSymbolSize;
				lineY2.Pointer.Style = GetSymbol(m_GraphProperties.DataSymbolType);
				lineY2.Pointer.Pen.Visible = true;
				lineY2.Pointer.Visible = m_GraphProperties.DataSymbol;
				lineY2.LinePen.Visible = m_GraphProperties.DataLine;
				if(m_GraphProperties.DataLine)
				{
					lineY2.LinePen.Transparency = 0;
				}
				else
				{
					lineY2.LinePen.Transparency = 100;
				}
				
				//Set up smoothing variables
				if(m_SacY2!=null)
					m_SacY2.Reset();
				if(m_SGcY2!=null)
					m_SGcY2.Reset();
				if(m_MacY2!=null)
					m_MacY2.Reset();

				// Same codes as on the X and Y axes; Y2 has no overlay calculators to configure.
				switch(m_GraphProperties.Y2AxisSmoothing)
				{
					case 1:
						m_SacY2 = new SlidingAverageCalculator(5);
						break;
					case 2:
						m_SacY2 = new SlidingAverageCalculator(10);
						break;
					case 3:
						m_SacY2 = new SlidingAverageCalculator(20);
						break;
					case 4:
						m_MacY2.SetCoefficients(2,2);
						break;
					case 5:
						m_MacY2.SetCoefficients(5,5);
						break;
					case 6:
						m_MacY2.SetCoefficients(10,10);
						break;
					case 7:
						m_SGcY2.SetCoefficients(5,5);
						break;
					case 8:
						m_SGcY2.SetCoefficients(10,10);
						break;
					case 9:
						m_SGcY2.SetCoefficients(20,20);
						break;
				}

				// "Y2" is not a number, so EditProperties, which matches numeric titles, never
				// restyles this series.
				this.lineY2.Title="Y2";
			}
			catch(Exception)
			{
			}
		}

		// --------------------------------------------------
		public void ApplyNewProperties()
		// --------------------------------------------------
		{
			// Rebuilds everything after the properties dialog. The external source is recreated,
			// fits are removed, both main series are emptied, and axes and smoothing are
			// reapplied. The main data is then reloaded from point 0 to refresh the extremes, and
			// finally overlays are removed and re-added through the experiment.
			m_ExternalData = null;

			if(m_GraphProperties.ExternalData_Name!="")
			{
				if(IsRRDEType)
				{
					if(m_Device.AcquisitionRunning)
					{
						m_ExternalData = new ExternalData(m_Device, m_GraphProperties.ExternalData_Name, m_GraphProperties.ExternalData_Axis);
					}
					else
					{
						m_ExternalData = new ExternalData(m_Device, m_GraphProperties.ExternalDataFilePath, m_GraphProperties.ExternalData_Axis);
					}
				}
				else
				{
					m_ExternalData = new ExternalData(m_Device, m_GraphProperties.ExternalData_Name, m_GraphProperties.ExternalData_Axis);
				}

				if(m_ExternalData.IsConfigured==false)
				{
					m_ExternalData = null;
				}
			}

			tChart1.AutoRepaint = false;

			RemoveAllAnalysis(); // Remove all analyaiss that where selected

			this.lineY1.XValues.Clear();
			this.lineY1.YValues.Clear();
			this.lineY2.XValues.Clear();
			this.lineY2.YValues.Clear();

			this.UpdateUI();
			
			m_iTotalNumPoints = 0;
			this.LoadData();		//Need global min max

			m_Device.Experiment.Overlays.RemoveData(); //Remove all overlays
			m_Device.Experiment.Overlays.AddData();
		}

		// --------------------------------------------------
		private void HandleTBButton(int iIndex)
		// --------------------------------------------------
		{
			double dStartValue;
			double dEndValue;
			double dXdash;
			// iIndex is the clicked button's Tag, not its toolbar position: Tags 9 to 13 are the
			// fits at positions 13 to 17. dataPtCount is the number of points currently selected
			// in the device data.
			int dataPtCount = m_Device.Data.DataPointsSelected();

			if(iIndex == 1)
			{
				bool bXAxisLast = m_GraphProperties.XAxisManualAdjustment;
				bool bYAxisLast = m_GraphProperties.YAxisManualAdjustment;
				bool bY2AxisLast = m_GraphProperties.Y2AxisManualAdjustment;

				// Only OK applies the changes. A change to any axis's manual-adjustment flag
				// clears the zoom, so the new manual or auto scale takes effect on the next paint.
				this.m_GraphProperties.ShowApply(this);
				if (this.m_GraphProperties.ShowDialog() == DialogResult.OK)
				{
					if	(bXAxisLast != m_GraphProperties.XAxisManualAdjustment ||
						bYAxisLast != m_GraphProperties.YAxisManualAdjustment ||
						(this.m_GraphProperties.Y2Axis==true && bY2AxisLast != m_GraphProperties.Y2AxisManualAdjustment))
					{
						this.m_bZoomed = false;
					}
					
					ApplyNewProperties();
				}
			}
			else if(iIndex == 2)
			{
				// When a manual scale is on, the user is asked whether to drop it. Yes clears all
				// the manual flags; No leaves the scaling unchanged.
				bool bContinue=false;
				bool bTurnOffManual=true;
				string strTurnOffMessage = "Manual Adjustment is on for ";

				//Check to see if we are in manual mode and ask to turn it off.
				if(m_GraphProperties.XAxisManualAdjustment==true)
				{
					strTurnOffMessage+="X Axis, ";
					bContinue=true;
				}
				else if(m_GraphProperties.YAxisManualAdjustment==true)
				{
					strTurnOffMessage+="Y Axis, ";
					bContinue=true;
				}
				else if(m_GraphProperties.Y2Axis && m_GraphProperties.Y2AxisManualAdjustment==true)
				{
					strTurnOffMessage+="Y2 Axis, ";
					bContinue=true;
				}

				if(bContinue)
				{
					strTurnOffMessage = strTurnOffMessage.TrimEnd(',', ' ') + " and it will be disabled. Do you want to proceed?";

					if(MessageBox.Show(strTurnOffMessage, "Disable Manual Scale", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						bTurnOffManual = false;
					}
					else
					{
						m_GraphProperties.XAxisManualAdjustment=false;
						m_GraphProperties.YAxisManualAdjustment=false;
						if(m_GraphProperties.Y2Axis)
						{
							m_GraphProperties.Y2AxisManualAdjustment=false;
						}
					}
				}

				if(bTurnOffManual)
				{
					// eAll with m_bZoomed false makes every later paint auto-scale again.
					this.m_eLastOptions = eAutoOptions.eAll;
					this.m_bZoomed = false;
					SetAxisAutomatically();
				}
			}
			else if(iIndex == 3)
			{
				bool bContinue=true;
				string strTurnOffMessage = "Manual Adjustment is on for ";

				//Check to see if we are in manual mode and ask to turn it off.
				if(m_GraphProperties.XAxisManualAdjustment==true)
				{
					strTurnOffMessage+="XAxis and it will be disabled. Do you want to proceed?";
					if(MessageBox.Show(strTurnOffMessage, "Disable Manual Scale", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						bContinue = false;
					}
					else
					{
						m_GraphProperties.XAxisManualAdjustment=false;
					}
				}

				if(bContinue)
				{
					// m_bZoomed keeps the view on later paints, while eBottom lets
					// SetAxisAutomatically rescale X just once.
					this.m_eLastOptions = eAutoOptions.eBottom;
					this.m_bZoomed = true;
					SetAxisAutomatically();
				}			
			}
			else if(iIndex == 4)
			{
				bool bContinue=true;
				string strTurnOffMessage = "Manual Adjustment is on for ";

				//Check to see if we are in manual mode and ask to turn it off.
				if(m_GraphProperties.YAxisManualAdjustment==true)
				{
					strTurnOffMessage+="YAxis and it will be disabled. Do you want to proceed?";
					if(MessageBox.Show(strTurnOffMessage, "Disable Manual Scale", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					{
						bContinue = false;
					}
					else
					{
						m_GraphProperties.YAxisManualAdjustment=false;
					}
				}

				if(bContinue)
				{
					this.m_eLastOptions = eAutoOptions.eLeft;
					this.m_bZoomed = true;

					SetAxisAutomatically();
				}			
			}
			else if (iIndex == 5)
			{
				// Each linear axis shrinks by 10 % of its span at each end, so 0..10 becomes 1..9.
				// A log axis moves its minimum up and its maximum down by one decade, so 1..1000
				// becomes 10..100. The compound assignments already write the new bounds before
				// SetMinMax sets the same pair.
				this.m_bZoomed = true;
				if (tChart1.Axes.Bottom.Logarithmic == false)
				{
					dXdash = Math.Abs(tChart1.Axes.Bottom.Maximum - tChart1.Axes.Bottom.Minimum) * 0.1;
					dStartValue = tChart1.Axes.Bottom.Minimum += dXdash;
					dEndValue = tChart1.Axes.Bottom.Maximum -= dXdash;
					tChart1.Axes.Bottom.SetMinMax(dStartValue, dEndValue);
				}
				else //handle log zoom
				{
					dStartValue = tChart1.Axes.Bottom.Minimum * 10.0;
					dEndValue = tChart1.Axes.Bottom.Maximum / 10.0;
					tChart1.Axes.Bottom.SetMinMax(dStartValue, dEndValue);
				}

				if (tChart1.Axes.Left.Logarithmic == false)
				{
					dXdash = Math.Abs(tChart1.Axes.Left.Maximum - tChart1.Axes.Left.Minimum) * 0.1;
					dStartValue = tChart1.Axes.Left.Minimum += dXdash;
					dEndValue = tChart1.Axes.Left.Maximum -= dXdash;
					tChart1.Axes.Left.SetMinMax(dStartValue, dEndValue);
				}
				else //handle log zoom
				{
					dStartValue = tChart1.Axes.Left.Minimum * 10.0;
					dEndValue = tChart1.Axes.Left.Maximum / 10.0;
					tChart1.Axes.Left.SetMinMax(dStartValue, dEndValue);
				}

				if (this.m_GraphProperties.Y2Axis == true)
				{
					if (tChart1.Axes.Right.Logarithmic == false)
					{
						dXdash = Math.Abs(tChart1.Axes.Right.Maximum - tChart1.Axes.Right.Minimum) * 0.1;
						dStartValue = tChart1.Axes.Right.Minimum += dXdash;
						dEndValue = tChart1.Axes.Right.Maximum -= dXdash;
						tChart1.Axes.Right.SetMinMax(dStartValue, dEndValue);
					}
					else //handle log zoom
					{
						dStartValue = tChart1.Axes.Right.Minimum * 10.0;
						dEndValue = tChart1.Axes.Right.Maximum / 10.0;
						tChart1.Axes.Right.SetMinMax(dStartValue, dEndValue);
					}
				}
			}
			else if (iIndex == 6)
			{
				// The inverse steps: a linear 0..10 widens to -1..11, and a log 10..100 widens to
				// 1..1000.
				this.m_bZoomed = true;
				if (tChart1.Axes.Bottom.Logarithmic == false)
				{
					dXdash = Math.Abs(tChart1.Axes.Bottom.Maximum - tChart1.Axes.Bottom.Minimum) * 0.1;
					dStartValue = tChart1.Axes.Bottom.Minimum -= dXdash;
					dEndValue = tChart1.Axes.Bottom.Maximum += dXdash;
					tChart1.Axes.Bottom.SetMinMax(dStartValue, dEndValue);
				}
				else //handle log zoom
				{
					dStartValue = tChart1.Axes.Bottom.Minimum / 10.0;
					dEndValue = tChart1.Axes.Bottom.Maximum * 10.0;
					tChart1.Axes.Bottom.SetMinMax(dStartValue, dEndValue);
				}

				if (tChart1.Axes.Left.Logarithmic == false)
				{
					dXdash = Math.Abs(tChart1.Axes.Left.Maximum - tChart1.Axes.Left.Minimum) * 0.1;
					dStartValue = tChart1.Axes.Left.Minimum -= dXdash;
					dEndValue = tChart1.Axes.Left.Maximum += dXdash;
					tChart1.Axes.Left.SetMinMax(dStartValue, dEndValue);
				}
				else //handle log zoom
				{
					dStartValue = tChart1.Axes.Left.Minimum / 10.0;
					dEndValue = tChart1.Axes.Left.Maximum * 10.0;
					tChart1.Axes.Left.SetMinMax(dStartValue, dEndValue);
				}

				if (this.m_GraphProperties.Y2Axis == true)
				{
					if (tChart1.Axes.Right.Logarithmic == false)
					{
						dXdash = Math.Abs(tChart1.Axes.Right.Maximum - tChart1.Axes.Right.Minimum) * 0.1;
						dStartValue = tChart1.Axes.Right.Minimum -= dXdash;
						dEndValue = tChart1.Axes.Right.Maximum += dXdash;
						tChart1.Axes.Right.SetMinMax(dStartValue, dEndValue);
					}
					else //handle log zoom
					{
						dStartValue = tChart1.Axes.Right.Minimum / 10.0;
						dEndValue = tChart1.Axes.Right.Maximum * 10.0;
						tChart1.Axes.Right.SetMinMax(dStartValue, dEndValue);
					}
				}
			}
			else if(iIndex == 7)
			{
				CopyGraphDataToClipboard();
			}
			else if(iIndex == 8)  // Open ZSimpWin and download a data file
			{
				// Copies frequency, Zre and Zim as a tab-separated table with a header row. It
				// then tries to start an external fitting program from three install locations
				// under Program Files, and shows an error if none of them starts. Values use the
				// current culture's ToString format.
				StringBuilder sb = new StringBuilder(2000);
				
				sb.Append("Frequency\tZre\tZimg\r\n");
						
				// Reads m_iTotalNumPoints values straight from the device data with negate, log
				// and inverse off and no math expression. None of this graph's area, mass,
				// reference or smoothing steps apply.
				double[] Freq = m_Device.Data.GetData("Frequency (Hz)", 0, m_iTotalNumPoints, false, false, "", false);
				double[] Zre = m_Device.Data.GetData("Zre (ohms)", 0, m_iTotalNumPoints, false, false, "", false);
				double[] Zimg = m_Device.Data.GetData("Zim (ohms)", 0, m_iTotalNumPoints, false, false, "", false);

				for(int i=0; i < Freq.Length; ++i)
				{
					sb.Append(Freq[i].ToString() + "\t"
							+ Zre[i].ToString() + "\t" 
							+ Zimg[i].ToString() + "\r\n");
				}

				Clipboard.SetDataObject(sb.ToString());

				string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);

				try
				{
					System.Diagnostics.Process.Start(path + @"//ZSimDemo//ZSimDemo.exe");
				}
				catch(Exception)
				{
					try
					{
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() { FileName = path + @"//ZSimpWin//ZSimpWin.exe", WorkingDirectory = path + @"//ZSimpWin" });
					}
					catch(Exception)
					{
						try
						{
							System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo() { FileName = path + " (x86)//ZSimpWin//ZSimpWin.exe", WorkingDirectory = path + " (x86)//ZSimpWin" });
						}
						catch(Exception)
						{
							MessageBox.Show(Strings.ZSimpWinExeCouldNotBeFound, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
			else if (iIndex == 9) // Line Fit
			{
				//********* line fit
				try
				{
					// Works only when the toggle is now pushed. Other fits are dropped, and with
					// more than 3 selected points the selected lineY1 points, in index order, fill
					// an n-by-1 X matrix and a Y vector. With 3 or fewer, the toggle pops back up;
					// un-pushing hides the panel and drops the fit.
					if (toolBar1.Buttons[13].Pushed == true)
					{
						this.m_CircleFit = null;
						this.m_RPAnalysis = null;
						if(this.m_TafelFit != null)
						{
							this.m_TafelFit.ClearBetaLines();
							this.m_TafelFit = null;
						}
						
						m_PeakAnalysis = null;

						if (dataPtCount > 3)
						{
							toolBar2.Visible = true;
							toolBar1.Buttons[14].Pushed = false;
							toolBar1.Buttons[15].Pushed = false;
							toolBar1.Buttons[16].Pushed = false;
							toolBar1.Buttons[17].Pushed = false;

							// The arrays are sized by the device's selected count, so every
							// selected device point must also exist in lineY1.
							double[,] x = new double[dataPtCount, 1];
							double[] y = new double[dataPtCount]; int j = 0;
							for (int i = 0; i < lineY1.XValues.Count; ++i)
							{
								if (m_Device.Data.IsDataPointSelected(i))
								{
									x[j, 0] = Convert.ToDouble(lineY1.XValues[i]);
									y[j] = Convert.ToDouble(lineY1.YValues[i]);
									++j;
								}
							}
							m_LineAnalysis = new LineAnalysis(x, y, m_GraphProperties.XAxisLog, m_GraphProperties.YAxisLog, GetAxisUnits(true), GetAxisUnits(false), GetIsYAxisIndependent());
							m_LineAnalysis.Perform();
							m_Msg.Text = m_LineAnalysis.Result();
							tChart1.Invalidate();
						}
						else
						{
							toolBar1.Buttons[13].Pushed = false;
						}
					}
					else
					{
						toolBar2.Visible = false;
						m_LineAnalysis = null;
						tChart1.Invalidate();
					}
				}
				catch (Exception)
				{
					MessageBox.Show(Strings.AnUnknownExceptionOccuredWhilePerformingLineFit, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else if (iIndex == 10) // Circle fit
			{	
				//********* circle fit
				try
				{
					if (toolBar1.Buttons[14].Pushed == true)
					{
						this.m_LineAnalysis = null;
						this.m_RPAnalysis = null;
						if(this.m_TafelFit != null)
						{
							this.m_TafelFit.ClearBetaLines();
							this.m_TafelFit = null;
						}
						m_PeakAnalysis = null;

						if (dataPtCount > 3)
						{
							toolBar2.Visible = true;
							toolBar1.Buttons[13].Pushed = false;
							toolBar1.Buttons[15].Pushed = false;
							toolBar1.Buttons[16].Pushed = false;
							toolBar1.Buttons[17].Pushed = false;

							double[] x = new double[dataPtCount];
							double[] y = new double[dataPtCount];
							int j = 0;
							for (int i = 0; i < lineY1.XValues.Count; ++i)
							{
								if (m_Device.Data.IsDataPointSelected(i))
								{
									x[j] = Convert.ToDouble(lineY1.XValues.Value.GetValue(i));
									y[j] = Convert.ToDouble(lineY1.YValues.Value.GetValue(i));
									++j;
								}
							}
							// The circle fit takes plain arrays and the log settings of both axes,
							// and its ToString fills the panel.
							this.m_CircleFit = new CircleFit(new PowerSTAT.Axis(m_GraphProperties.XAxisLog, true, false), new PowerSTAT.Axis(m_GraphProperties.YAxisLog, true, false), x, y);
							m_Msg.Text = m_CircleFit.ToString();
							tChart1.Invalidate();
						}
						else
						{
							toolBar1.Buttons[14].Pushed = false;
						}
					}
					else
					{
						toolBar2.Visible = false;
						m_CircleFit = null;
						tChart1.Invalidate();
					}
				}
				catch (Exception)
				{
					MessageBox.Show(Strings.AnUnknownExceptionOccuredWhilePerformingCircleFit, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else if (iIndex == 11) // RP fit
			{
				//********* Rp fit
				try
				{
					if (toolBar1.Buttons[15].Pushed == true)
					{
						this.m_CircleFit = null;
						this.m_LineAnalysis = null;
						if(this.m_TafelFit != null)
						{
							this.m_TafelFit.ClearBetaLines();
							this.m_TafelFit = null;
						}
						m_PeakAnalysis = null;

						if (dataPtCount > 3)
						{
							toolBar2.Visible = true;
							toolBar1.Buttons[13].Pushed = false;
							toolBar1.Buttons[14].Pushed = false;
							toolBar1.Buttons[16].Pushed = false;
							toolBar1.Buttons[17].Pushed = false;

							// Area, density and equivalent weight come from the first action; they
							// are passed along with whether X is normalized by area.
							double area = Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).Area);
							double density = Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).Density);
							double equivalentWeight = Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).EqWeight);
							double[,] x = new double[dataPtCount, 1];
							double[] y = new double[dataPtCount];
							int j = 0;
							for (int i = 0; i < lineY1.XValues.Count; ++i)
							{
								if (m_Device.Data.IsDataPointSelected(i))
								{
									x[j, 0] = Convert.ToDouble(lineY1.XValues[i]);
									y[j] = Convert.ToDouble(lineY1.YValues[i]);
									++j;
								}
							}
							this.m_RPAnalysis = new RPAnalysis(x, y, m_GraphProperties.XAxisLog, m_GraphProperties.YAxisLog, GetAxisUnits(true), GetAxisUnits(false), GetIsYAxisIndependent(), density, equivalentWeight, area, m_GraphProperties.XAxisNormalizeWithArea);
							this.m_RPAnalysis.Perform();
							m_Msg.Text = this.m_RPAnalysis.Result();
							tChart1.Invalidate();
						}
						else
						{
							toolBar1.Buttons[15].Pushed = false;
						}
					}
					else
					{
						toolBar2.Visible = false;
						this.m_RPAnalysis = null;
						tChart1.Invalidate();
					}
				}
				catch (Exception)
				{
					MessageBox.Show(Strings.AnUnknownExceptionOccuredWhilePerformingRPFit, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else if (iIndex == 12) // Tafel fit
			{
				//********* tafel fit
				try
				{
					if (toolBar1.Buttons[16].Pushed == true)
					{
						this.m_CircleFit = null;
						this.m_LineAnalysis = null;
						this.m_RPAnalysis = null;
						m_PeakAnalysis = null;

						if (dataPtCount > 3)
						{
							toolBar2.Visible = true;
							toolBar1.Buttons[13].Pushed = false;
							toolBar1.Buttons[14].Pushed = false;
							toolBar1.Buttons[15].Pushed = false;
							toolBar1.Buttons[17].Pushed = false;

							double area = Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).Area);
							double density = Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).Density);
							double equivalentWeight = Convert.ToDouble(((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).EqWeight);
							// Polarity, corrosion-rate units and automatic smoothing come from the
							// registry, and automatic smoothing defaults to on.
							bool bPositiveCurrentCheck = false;
							RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
							bPositiveCurrentCheck = Convert.ToBoolean(key.GetValue("PositiveCurrentPolarity", false));
							bool bUseCorrosionRateUnits = Convert.ToBoolean(key.GetValue("CorrosionRateUnits", false));
							bool bAutoSmoothingonTafelFit = Convert.ToBoolean(key.GetValue("AutoSmoothingForTafelFit", true));
							key.Close();

							double[] x = new double[dataPtCount];
							double[] y = new double[dataPtCount];
							double[] current = new double[dataPtCount];
							bool bIsXAxisPotential = false;
							// With potential on X, the arrays are swapped so that x holds the
							// Y-axis values and y the potentials. The raw device current of each
							// selected index is collected alongside.
							if (m_GraphProperties.XAxisType == "Potential (V)" || m_GraphProperties.XAxisType == "E2 Potential (V)")
								bIsXAxisPotential = true;
							int j = 0;
							for (int i = 0; i < lineY1.XValues.Count; ++i)
							{
								if (m_Device.Data.IsDataPointSelected(i))
								{
									if (bIsXAxisPotential == true)
									{
										x[j] = Convert.ToDouble(lineY1.YValues[i]);
										y[j] = Convert.ToDouble(lineY1.XValues[i]);
									}
									else
									{
										x[j] = Convert.ToDouble(lineY1.XValues[i]);
										y[j] = Convert.ToDouble(lineY1.YValues[i]);
									}
									current[j] = m_Device.Data.GetData("Current (A)", i, 1, false, false, "", false)[0];
									++j;
								}
							}
							// Automatic Savitzky-Golay smoothing (10,10) runs only when neither
							// axis already has a smoothing code.
							if(bAutoSmoothingonTafelFit==true)
							{
								if(m_GraphProperties.XAxisSmoothing==0 && m_GraphProperties.YAxisSmoothing==0)
								{
									SavitzkyGolayCalculator sgcX = new SavitzkyGolayCalculator(10, 10);
									SavitzkyGolayCalculator sgcY = new SavitzkyGolayCalculator(10, 10);
									x = sgcX.Add(x, true) ;
									y = sgcY.Add(y, true) ;
								}
							}
							m_TafelFit = new TafelFit(new PowerSTAT.Axis(false, true, m_GraphProperties.XAxisNormalizeWithArea), new PowerSTAT.Axis(m_GraphProperties.YAxisLog, true, m_GraphProperties.YAxisNormalizeWithArea), x, y, density, equivalentWeight, area, bPositiveCurrentCheck, current, bIsXAxisPotential, bUseCorrosionRateUnits);
							m_TafelFit.DoFit();
							m_Msg.Text = m_TafelFit.ToString();
							tChart1.Invalidate();
						}
						else
						{
							toolBar1.Buttons[16].Pushed = false;
						}
					}
					else
					{
						toolBar2.Visible = false;
						if(this.m_TafelFit != null)
						{
							this.m_TafelFit.ClearBetaLines();
							this.m_TafelFit = null;
						}
						tChart1.Invalidate();
					}
				}
				catch (Exception)
				{
					MessageBox.Show(Strings.AnUnknownExceptionOccuredWhilePerformingTafelFit, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else if (iIndex == 13) // Peak analysis
			{
				//********* Peak analysis
				try
				{
					if (toolBar1.Buttons[17].Pushed == true)
					{
						this.m_CircleFit = null;
						this.m_LineAnalysis = null;
						this.m_RPAnalysis = null;
						if(this.m_TafelFit != null)
						{
							this.m_TafelFit.ClearBetaLines();
							this.m_TafelFit = null;
						}

						if (dataPtCount > 3)
						{
							toolBar2.Visible = true;
							toolBar1.Buttons[13].Pushed = false;
							toolBar1.Buttons[14].Pushed = false;
							toolBar1.Buttons[15].Pushed = false;
							toolBar1.Buttons[16].Pushed = false;

							RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
							bool bPositiveCurrentCheck = Convert.ToBoolean(key.GetValue("PositiveCurrentPolarity", false));
							key.Close();

							// The elapsed time of each selected point is read from the device data
							// by its index.
							double[] x = new double[dataPtCount];
							double[] y = new double[dataPtCount];
							double[] time = new double[dataPtCount];
							int j = 0;
							for (int i = 0; i < lineY1.XValues.Count; ++i)
							{
								if (m_Device.Data.IsDataPointSelected(i))
								{
									x[j] = Convert.ToDouble(lineY1.XValues[i]);
									y[j] = Convert.ToDouble(lineY1.YValues[i]);
									time[j] = m_Device.Data.GetData("Elapsed Time (s)", i, 1, false, false, "", false)[0];
									++j;
								}
							}

							// Even positions take the value of the following odd one, so [a, b, c,
							// d] becomes [b, b, d, d].
							if (m_GraphProperties.YAxisName == "Delta I (F-R) (A)")
							{
								// Data is sequentially stored I, F, RI, R, I, F, RI, R, ... 
								// Need to update delta I on line y1 to find current FWD peak
								for (int i = 0; i < dataPtCount; ++i)
								{
									if (i % 2 == 0)
									{
										y[i] = y[i + 1];
										x[i] = x[i + 1];
									}
								}
							}
							else if (m_GraphProperties.YAxisName == "Delta I (R-F) (A)")
							{
								// update for reverse peak range
								for (int i = 0; i < dataPtCount; ++i)
								{
									// Each odd position is copied into the even one before it, so
									// [a, b, c, d] also becomes [b, b, d, d].
									if (i % 2 != 0)
									{
										y[i - 1] = y[i];
										x[i - 1] = x[i];
									}
								}
							}

							m_PeakAnalysis = new PeakAnalysis(x, y, time, GetAxisUnits(true), GetAxisUnits(false), m_baselineCords);
							// Shows the result text, or a short failure notice when Perform
							// returns false.
							bool result = m_PeakAnalysis.Perform();
							if (result)
								m_Msg.Text = m_PeakAnalysis.Result();
							else
								m_Msg.Text = "Peak Analysis:\n\nFailed";
							tChart1.Invalidate();
						}
						else
						{
							toolBar1.Buttons[17].Pushed = false;
						}
					}
					else
					{
						toolBar2.Visible = false;
						if (this.m_PeakAnalysis != null)
						{
							this.m_PeakAnalysis.RemoveBaseline();
						}
						m_PeakAnalysis = null;
						tChart1.Invalidate();
					}
				}
				catch (Exception)
				{
					MessageBox.Show(Strings.AnUnknownExceptionOccuredWhilePerformingPeakAnalysis, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		// --------------------------------------------------
		private bool GetIsYAxisIndependent()
		// --------------------------------------------------
		{
			// True when X is a current axis or Y is a time axis; the value is passed to the line
			// and RP fits.
			if (m_GraphProperties.XAxisName.Contains("Current") || m_GraphProperties.YAxisName.Contains("Time"))
				return true;
			return false;
		}

		// --------------------------------------------------
		private string GetAxisUnits(bool bXAxis)
		// --------------------------------------------------
		{
			// Returns the text between the first '(' and the first ')' of the axis name, so
			// "Potential (V)" gives "V". A name without parentheses makes Substring throw, and the
			// result is an empty string.
			string sUnits = "";
			try
			{
				if (bXAxis)
				{
					int iPos1 = m_GraphProperties.XAxisName.IndexOf('(');
					int iPos2 = m_GraphProperties.XAxisName.IndexOf(')');
					sUnits = m_GraphProperties.XAxisName.Substring(iPos1 + 1, iPos2 - iPos1 - 1).Trim();
				}
				else
				{
					int iPos1 = m_GraphProperties.YAxisName.IndexOf('(');
					int iPos2 = m_GraphProperties.YAxisName.IndexOf(')');
					sUnits = m_GraphProperties.YAxisName.Substring(iPos1 + 1, iPos2 - iPos1 - 1).Trim();
				}
			}
			catch (Exception) {}
			return sUnits;
		}

		// --------------------------------------------------
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		// --------------------------------------------------
		{
			// The Tag string set in InitializeComponent is the HandleTBButton index.
			HandleTBButton(Convert.ToInt32(e.Button.Tag));
		}

		// --------------------------------------------------
		public void LoadAnalysis(int iCount, PARFile2 PARFile)
		// --------------------------------------------------
		{
			try
			{			
				// Uses the same "Graph" + index tag that SaveToFile sets before writing. Codes: 1
				// line, 2 circle, 3 Tafel, 4 RP, 5 peak. Each button is pushed first because
				// HandleTBButton checks Pushed and would otherwise treat the call as switching the
				// fit off. Any failure, including a missing Analysis key, is ignored.
				PARFile.Tag = "Graph" + iCount;

				int analysisType = Convert.ToInt32(PARFile.GetKeyValue("Analysis"));

				try
				{
					// A missing baseline key gives null, so the next PeakAnalysis gets no saved
					// baseline.
					m_baselineCords = PARFile.GetKeyValue("BaselineCords");
				}
				catch (Exception)
				{
					m_baselineCords = null;
				}

				switch (analysisType)
				{
					case 1:
						toolBar1.Buttons[13].Pushed = true;
						HandleTBButton(9);
						break;
					case 2:
						toolBar1.Buttons[14].Pushed = true;
						HandleTBButton(10);
						break;
					case 3:
						toolBar1.Buttons[16].Pushed = true;
						HandleTBButton(12);
						break;
					case 4:
						toolBar1.Buttons[15].Pushed = true;
						HandleTBButton(11);
						break;
					case 5:
						toolBar1.Buttons[17].Pushed = true;
						HandleTBButton(13);
						break;
				}
			}
			catch(Exception)
			{
			}
		}

		// --------------------------------------------------
		public void SaveToFile(int iCount, PARFile2 PARFile)
		// --------------------------------------------------
		{
			// Writes the properties, then the active fit's code using the numbering LoadAnalysis
			// reads back, with 0 for none. Peak analysis also stores its baseline coordinates.
			this.m_GraphProperties.SaveToFile(iCount, PARFile);

			try
			{
				PARFile.Tag = "Graph" + iCount;
			}
			catch(Exception)
			{
			}

			int analysisType = 0;
			if (m_LineAnalysis != null)
				analysisType = 1;
			if (m_CircleFit != null)
				analysisType = 2;
			if (m_TafelFit != null)
				analysisType = 3;
			if (m_RPAnalysis != null)
				analysisType = 4;
			if (m_PeakAnalysis != null)
			{
				analysisType = 5;
				PARFile.SetKeyValue("BaselineCords", m_PeakAnalysis.BaselineCords);
			}
			PARFile.SetKeyValue("Analysis", analysisType.ToString());
		}

		// --------------------------------------------------
		private void Graph_Load(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
		}

		// --------------------------------------------------
		private void Graph_LocationChanged(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
			// Window position and size are written back to the settings so they are saved with the
			// graph.
			m_GraphProperties.LocX = this.Location.X;
			m_GraphProperties.LocY = this.Location.Y;
		}

		// --------------------------------------------------
		private void Graph_SizeChanged(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
			m_GraphProperties.SizeX = this.Size.Width;
			m_GraphProperties.SizeY = this.Size.Height;
		}

		// --------------------------------------------------
		private void tChart1_MouseUp(object sender, MouseEventArgs e)
		// --------------------------------------------------
		{
			// Box selection after a left drag whose corners are all set. The pixel box becomes
			// axis values through CalcPosPoint and is ordered so start is below end; pixel Y grows
			// downward, so the Y values usually arrive reversed. Every plotted point inside is
			// selected, and points outside are deselected unless Ctrl is held.
			if ((e.Button == MouseButtons.Left) && lineY1.Count > 0 && m_bSelecting == true &&
				m_iStartX >= 0 && m_iStartY >= 0 && m_iEndX >= 0 && m_iEndY >= 0)
			{
				m_bSelecting = false;

				try
				{
					// adjust in case of zero width or height box
					if (m_iStartX == m_iEndX && m_iStartY == m_iEndY)
					{
						// A click without movement becomes an 8-by-8 pixel box around the cursor,
						// so nearby points can still be picked.
						m_iStartX -= 4; m_iEndX += 4;
						m_iStartY -= 4; m_iEndY += 4;
					}

					double dStartX = tChart1.Axes.Bottom.CalcPosPoint(m_iStartX);
					double dStartY = tChart1.Axes.Left.CalcPosPoint(m_iStartY);
					double dEndX = tChart1.Axes.Bottom.CalcPosPoint(m_iEndX);
					double dEndY = tChart1.Axes.Left.CalcPosPoint(m_iEndY);

					// swap X values if start > end value
					double swapX;
					if (dEndX < dStartX)
					{
						swapX = dEndX;
						dEndX = dStartX;
						dStartX = swapX;
					}

					// swap Y values if start > end value
					double swapY;
					if (dEndY < dStartY)
					{
						swapY = dEndY;
						dEndY = dStartY;
						dStartY = swapY;
					}

					int iMinSelectionPt = int.MaxValue;
					int iMaxSelectionPt = int.MinValue;
					double[] dDataX = lineY1.XValues.Value;
					double[] dDataY = lineY1.YValues.Value;
					// Only the first m_iTotalNumPoints entries are checked, and NaN points keep
					// their selection state.
					for (int i = 0; i < m_iTotalNumPoints; ++i)
					{
						if (!double.IsNaN(dDataX[i]) && !double.IsNaN(dDataY[i]))
						{
							if (dDataX[i] >= dStartX && dDataX[i] <= dEndX && dDataY[i] >= dStartY && dDataY[i] <= dEndY)
							{
								m_Device.Data.DataPointSelection(i, true);
								if(m_GraphProperties.YAxisName.StartsWith("Delta"))
								{
									if (i < iMinSelectionPt)
									{
										iMinSelectionPt = i-1;
									}
								}
								else 
								{
									if(i < iMinSelectionPt)
									{
										iMinSelectionPt = i;
									}
								}
									
								if (i > iMaxSelectionPt)
								{
									iMaxSelectionPt = i;
								}
							}
							else
							{
								if(m_bControl==false)
								{
									m_Device.Data.DataPointSelection(i, false);
								}
							}
						}
					}
				}
				catch(Exception)
				{
				}
				m_Device.Experiment.SetSelection(this, false);
			}
			else if (m_TafelFit != null && m_TafelFit.ClickedOnLine(e.X, e.Y) == true)
			{
			}
			else if (m_PeakAnalysis != null && m_PeakAnalysis.ClickedOnLine(e.X, e.Y) == true)
			{
			}
			else if ((e.Button == MouseButtons.Left) && lineY1.Count > 0)
			{
				// Reached on a left release that did not qualify as a box selection; the two empty
				// branches above leave releases on Tafel or peak lines alone. It selects only the
				// first unbroken run of points inside the box and deselects the rest: state 0
				// means no hit yet, 1 inside the run, 2 after it. Example: points 3, 4, 5 and 8
				// inside gives 3 to 5 selected and 8 deselected.
				m_bSelecting = false;

				try
				{
					// adjust in case of zero width or height box
					if (m_iStartX == m_iEndX && m_iStartY == m_iEndY)
					{
						m_iStartX -= 4; m_iEndX += 4;
						m_iStartY -= 4; m_iEndY += 4;
					}

					double dStartX = tChart1.Axes.Bottom.CalcPosPoint(m_iStartX);
					double dStartY = tChart1.Axes.Left.CalcPosPoint(m_iStartY);
					double dEndX = tChart1.Axes.Bottom.CalcPosPoint(m_iEndX);
					double dEndY = tChart1.Axes.Left.CalcPosPoint(m_iEndY);

					// swap X values if start > end value
					double swapX;
					if (dEndX < dStartX)
					{
						swapX = dEndX;
						dEndX = dStartX;
						dStartX = swapX;
					}

					// swap Y values if start > end value
					double swapY;
					if (dEndY < dStartY)
					{
						swapY = dEndY;
						dEndY = dStartY;
						dStartY = swapY;
					}

					int iMinSelectionPt = int.MaxValue;
					int iMaxSelectionPt = int.MinValue;
					double[] dDataX = lineY1.XValues.Value;
					double[] dDataY = lineY1.YValues.Value;
					int state = 0;
					for (int i = 0; i < m_iTotalNumPoints; ++i)
					{
						if (!double.IsNaN(dDataX[i]) && !double.IsNaN(dDataY[i]))
						{
							if (state <= 1 && dDataX[i] >= dStartX && dDataX[i] <= dEndX && dDataY[i] >= dStartY && dDataY[i] <= dEndY)
							{
								if (state == 0)
									++state;
								m_Device.Data.DataPointSelection(i, true);
								if(m_GraphProperties.YAxisName.StartsWith("Delta"))
								{
									if (i < iMinSelectionPt)
									{
										iMinSelectionPt = i-1;
									}
								}
								else 
								{
									if(i < iMinSelectionPt)
									{
										iMinSelectionPt = i;
									}
								}
									
								if (i > iMaxSelectionPt)
								{
									iMaxSelectionPt = i;
								}
							}
							else
							{
								if (state == 1)
									++state;
								m_Device.Data.DataPointSelection(i, false);
							}
						}
					}
				}
				catch(Exception)
				{
				}
				m_Device.Experiment.SetSelection(this, false);
			}

			// A right release zooms to the dragged box. An axis whose two corner values are equal,
			// as after a click without movement, keeps its range. The right axis converts the same
			// pixel rows with its own scale.
			if (e.Button == MouseButtons.Right) // zoom
			{
				m_bZoomed = true;
				m_bZooming = false;

				double dStartX = tChart1.Axes.Bottom.CalcPosPoint(m_iStartX);
				double dStartY = tChart1.Axes.Left.CalcPosPoint(m_iStartY);
				double dEndX = tChart1.Axes.Bottom.CalcPosPoint(m_iEndX);
				double dEndY = tChart1.Axes.Left.CalcPosPoint(m_iEndY);
				if (dStartY != dEndY)
				{
					tChart1.Axes.Left.SetMinMax(dStartY, dEndY);
				}
				if (dStartX != dEndX)
				{
					tChart1.Axes.Bottom.SetMinMax(dStartX, dEndX);
				}

				if (this.m_GraphProperties.Y2Axis == true)
				{
					double dStartYY2 = tChart1.Axes.Right.CalcPosPoint(m_iStartY);
					double dEndYY2 = tChart1.Axes.Right.CalcPosPoint(m_iEndY);
					if (dStartYY2 != dEndYY2)
					{
						tChart1.Axes.Right.SetMinMax(dStartYY2, dEndYY2);
					}
				}
			}

			// After any release, the peak analysis receives the release point and is rerun, so its
			// panel text reflects whatever ProcessMouseup changed.
			if (m_PeakAnalysis != null)
			{
				m_PeakAnalysis.ProcessMouseup(e.X, e.Y);
				bool result = m_PeakAnalysis.Perform();
				if (result)
					m_Msg.Text = m_PeakAnalysis.Result();
				else
					m_Msg.Text = "Peak Analysis:\n\nFailed";
			}

			// Repainting is forced back on and the chart refreshed; with the drag flags now
			// cleared, AfterDraw no longer paints a box.
			tChart1.AutoRepaint = true;
			tChart1.Refresh();
		}

		// --------------------------------------------------
		public void RefreshGraph()
		// --------------------------------------------------
		{
			this.tChart1.Refresh();
		}

		// --------------------------------------------------
		public void ResetData()
		// --------------------------------------------------
		{
			// Empties both main series, resets the extremes to their sentinels with full auto
			// scaling pending, and resets every smoothing calculator. The next LoadData therefore
			// rebuilds the plot from point 0 with fresh smoothing state.
			dMinX = double.MaxValue;
			dMaxX = double.MinValue;
			dMinY = double.MaxValue;
			dMaxY = double.MinValue;
			dMinY2 = double.MaxValue;
			dMaxY2 = double.MinValue;
			this.m_eLastOptions = eAutoOptions.eAll;
			this.Invalidate();
			lineY1.Clear();
			lineY2.Clear();
			m_iTotalNumPoints = 0;

			if(this.m_SacX!=null)
				this.m_SacX.Reset();
			if(m_SacY!=null)
				this.m_SacY.Reset();
			if(m_SacY2!=null)
				this.m_SacY2.Reset();
			if(this.m_SGcX!=null)
				this.m_SGcX.Reset();
			if(this.m_SGcY!=null)
				this.m_SGcY.Reset();
			if(this.m_SGcY2!=null)
				this.m_SGcY2.Reset();
			if(this.m_SGcXOvl!=null)
				this.m_SGcXOvl.Reset();
			if(this.m_SGcYOvl!=null)
				this.m_SGcYOvl.Reset();
			if(this.m_MacX!=null)
				this.m_MacX.Reset();
			if(m_MacY!=null)
				this.m_MacY.Reset();
			if(this.m_MacY2!=null)
				this.m_MacY2.Reset();
			if(this.m_MacXOvl!=null)
				this.m_MacXOvl.Reset();
			if(this.m_MacYOvl!=null)
				this.m_MacYOvl.Reset();
		}
		
		// --------------------------------------------------
		private void Graph_Closed(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
			// Unregister from events
			this.m_Device.Experiment.Graphs.Remove(this);
			// A new delegate over the same method and target compares equal, so -= removes the
			// handler that the constructor added.
			Options.ChangeEvent -= new Options.ChangeEventHandler(OptionsChange);
			RefElectrodes.RefElectrodeEvent -= new RefElectrodes.RefElectrodeEventHandler(RefElectrodesChange);
			ActionUICommon.ChangeWorkingElectrodeEvent -= new ActionUICommon.ChangeWorkingElectrodeHandler(ChangeWorkingElectrode);
		}

		// --------------------------------------------------
		private void HoverTimer_Tick(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
			try
			{
				// One-shot: the timer stops itself and the popup hides first, and a later mouse
				// move restarts it. The probe point ends up two pixels right of and below the
				// cursor, because of the two +1 steps.
				HoverTimer.Stop();
				m_ptInfo.Hide();
				int x = Cursor.Position.X + 1; // is off by one so adjust
				int y = Cursor.Position.Y + 1; // is off by one so adjust

				if (m_bDisableDatapointInfo == false)
				{
					if (this.ClientRectangle.Contains(tChart1.PointToClient(Cursor.Position)) && lineY1.Count > 0)
					{
						Point p = new Point(x + 1, y + 1);
						p = tChart1.PointToClient(p);

						int iIndex = -1;
						try
						{
							// Takes the first point whose pixel position lies within 5 pixels of
							// the probe in both directions. The scan walks in index order, so
							// among overlapping points the lowest index wins.
							for (int i = 0; i < m_iTotalNumPoints; i++)
							{
								int X = tChart1.Axes.Bottom.CalcPosValue(lineY1.XValues.Value[i]);
								int Y = tChart1.Axes.Left.CalcPosValue(lineY1.YValues.Value[i]);

								if (X >= p.X - 5 && X <= p.X + 5
									&& Y >= p.Y - 5 && Y <= p.Y + 5)
								{
									iIndex = i;
									break;
								}
							}
						}
						catch(Exception)
						{
						}

						if (iIndex >= 0)
						{
							m_ptInfo.Location = p;
							Size s = SetInfoText(iIndex);
							// Keeps the popup inside the chart. If it would pass the right edge it
							// moves left by its width, and if it would pass the bottom it moves up
							// by its height plus 2 and left by 2.
							if(m_ptInfo.Location.X + s.Width > tChart1.ClientRectangle.Width)
							{
								m_ptInfo.Location = new Point(m_ptInfo.Location.X-s.Width, m_ptInfo.Location.Y);
							}
							if(m_ptInfo.Location.Y + s.Height > tChart1.ClientRectangle.Height)
							{
								m_ptInfo.Location = new Point(m_ptInfo.Location.X - 2, m_ptInfo.Location.Y -s.Height - 2);
							}
							m_ptInfo.Show();
							m_ptInfo.Refresh();
						}
						else
						{
							m_ptInfo.Hide();
						}
					}
					else
					{
						m_ptInfo.Hide();
					}
				}
				else
				{
					m_ptInfo.Hide();
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Maps a current range code to its label in decade steps, from 0 ("2A") to 7 ("200nA");
		/// any other code gives "Invalid Range".
		/// </summary>
		private string GetIRangeText(int iRange)
		{
			string str;
			switch (iRange)
			{
				case 0: str = "2A"; break;
				case 1: str = "200mA"; break;
				case 2: str = "20mA"; break;
				case 3: str = "2mA"; break;
				case 4: str = "200uA"; break;
				case 5: str = "20uA"; break;
				case 6: str = "2uA"; break;
				case 7: str = "200nA"; break;
				default: str = "Invalid Range"; break;
			}
			return str;
		}

		// --------------------------------------------------
		private System.Drawing.Size SetInfoText(int iIndex)
		// --------------------------------------------------
		{
			// Builds the popup text for point iIndex from registry flags. Each data type in the
			// device's comma-separated list whose flag is true adds a line, then the flags "X",
			// "Y" and "Y2" add the plotted values in g5 format. Errors are swallowed, keeping the
			// text built so far, and the popup's size is returned for placement.
			string str = "";

			try
			{
				RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL\\Info");
				
				string[] strDataTypes = this.m_Device.Data.DataTypesList.Split(',');
				SpecialFormatting special = new SpecialFormatting(Application.CurrentCulture);

				foreach (string strDataType in strDataTypes)
				{
					//checking registry setting to see if we should have that parameter displayed in point info 
					//True == display parameter, False == no display
					if(Convert.ToBoolean(key.GetValue(strDataType)))
					{
						double[] dData = this.m_Device.Data.GetData(strDataType, iIndex, 1, false, false, "", false);
						int index1, index2, length;
						// The unit is the text inside the parentheses. index1 > 1 after the
						// increment means a '(' was found past the first character. Seconds pass 6
						// instead of 3 as the formatter's second argument, and types without a
						// unit are formatted with an empty unit.
						index1 = strDataType.IndexOf("(");
						index2 = strDataType.IndexOf(")");
						length = index2 - index1 - 1;
						++index1;
						if (index1 > 1)
						{
							string s = strDataType.Substring(index1, length);
							if (s != "s")
							{
								str += strDataType + " = " + special.EngineeringNotation2(dData[0], 3, false, s) + "\n";
							}
							else
							{
								str += strDataType + " = " + special.EngineeringNotation2(dData[0], 6, false, s) + "\n";
							}
						}
						else
						{
							str += strDataType + " = " + special.EngineeringNotation2(dData[0], 3, false, "") + "\n";
						}
					}
				}

				if (Convert.ToBoolean(key.GetValue("X")) == true)
				{
					double X = Convert.ToDouble(lineY1.XValues[iIndex]);
					str += "X Axis = " + X.ToString("g5") + "\n";
				}

				if (Convert.ToBoolean(key.GetValue("Y")) == true)
				{
					double Y = Convert.ToDouble(lineY1.YValues[iIndex]);
					str += "Y Axis = " + Y.ToString("g5") + "\n";
				}

				if (Convert.ToBoolean(key.GetValue("Y2")) == true)
				{
					double Y2 = Convert.ToDouble(lineY2.YValues[iIndex]);
					str += "Y2 Axis = " + Y2.ToString("g5") + "\n";
				}
				
				key.Close();
			}
			catch(Exception)
			{
			}

			m_ptInfo.DrawText = str;
			return m_ptInfo.Size;
		}

		// --------------------------------------------------
		private void tChart1_MouseMove(object sender, MouseEventArgs e)
		// --------------------------------------------------
		{
			try
			{
				// A left drag moves the selection box end and invalidates the old box area, and a
				// right drag does the same for the zoom box. A middle drag is left to the chart's
				// panning and only hides the popup. With no button down, the hover timer is armed.
				if (e.Button == MouseButtons.Left)
				{
					HoverTimer.Stop();
					m_ptInfo.Hide();

					if(m_iEndX != e.X || m_iEndY != e.Y)
					{
						Rectangle old = new Rectangle(m_iStartX, m_iStartY, m_iEndX - m_iStartX, m_iEndY - m_iStartY);
						this.tChart1.Invalidate(old);
						m_iEndX = e.X;
						m_iEndY = e.Y;
					}
					m_bSelecting = true;
				}
				else if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Middle)
				{
					HoverTimer.Stop();
					m_ptInfo.Hide();	
					if (e.Button == MouseButtons.Right)
					{
						if(m_iEndX != e.X || m_iEndY != e.Y)
						{
							Rectangle old = new Rectangle(m_iStartX, m_iStartY, m_iEndX - m_iStartX, m_iEndY - m_iStartY);
							this.tChart1.Invalidate(old);
							m_iEndX = e.X;
							m_iEndY = e.Y;
						}
						m_bZooming = true;
					}
				}
				else
				{
					if(!HoverTimer.Enabled)
						HoverTimer.Start();
				}
			}
			catch(Exception)
			{
			}
		}

		// --------------------------------------------------
		private void tChart1_MouseDown(object sender, MouseEventArgs e)
		// --------------------------------------------------
		{
			// The corners are reset to -1 first, so a press outside the chart leaves them unset;
			// with m_bShift the start corner is kept. A left press starts a selection only when
			// the plot has points and the press is not on a Tafel or peak line.
			if (m_bShift == false)
			{
				m_iStartX = -1;
				m_iStartY = -1;
			}
			m_iEndX = -1;
			m_iEndY = -1;

			if ((e.Button == MouseButtons.Left) && !(m_TafelFit != null && m_TafelFit.ClickedOnLine(e.X, e.Y) == true) && !(m_PeakAnalysis != null && m_PeakAnalysis.ClickedOnLine(e.X, e.Y) == true))
			{
				if (lineY1.Count > 0)
				{
					HoverTimer.Stop();

					Rectangle r = this.ClientRectangle;
					if(r.Contains(tChart1.PointToClient(Cursor.Position)))
					{
						if(m_bShift==false)
						{
							m_iStartX = e.X;
							m_iStartY = e.Y;
						}
						m_iEndX = e.X;
						m_iEndY = e.Y;
					
						m_bSelecting = true;
					}
				}
			}
			if (e.Button == MouseButtons.Right || //zoom
				e.Button == MouseButtons.Middle)
			{
				HoverTimer.Stop();
				m_ptInfo.Hide();	

				if (e.Button == MouseButtons.Right)
				{
					if(this.ClientRectangle.Contains(tChart1.PointToClient(Cursor.Position)))
					{
						m_iStartX = e.X;
						m_iStartY = e.Y;
						m_iEndX = e.X;
						m_iEndY = e.Y;					
						m_bZooming = true;
					}
				}
			}
		}

		// --------------------------------------------------
		private void tChart1_AfterDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
		// --------------------------------------------------
		{
			// Drawing is clipped to the chart area until UnClip. The active fit is drawn first, in
			// the analysis colour.
			long dataPtCount = 0;

			g.ClipRectangle(tChart1.Chart.ChartBounds);

			try
			{
				if (m_LineAnalysis != null)
				{
					m_LineAnalysis.Draw(g, m_GraphProperties.AnalysisColor);
				}
				if (m_CircleFit != null)
				{
					m_CircleFit.Draw(g, m_GraphProperties.AnalysisColor);
				}
				if (m_RPAnalysis != null)
				{
					m_RPAnalysis.Draw(g, m_GraphProperties.AnalysisColor);
				}
				if (m_PeakAnalysis != null)
				{
					bool bDrawn = m_PeakAnalysis.BaselineDrawn();
					m_PeakAnalysis.Draw(g, m_GraphProperties.AnalysisColor);
					if (!bDrawn)
					{
						// baseline has been drawn the first time, refresh graph to show it
						this.RefreshGraph();
					}
				}
				if(this.m_TafelFit != null)
				{
					// Same second-refresh step as the peak baseline. The panel text is also
					// refreshed from the fit on every paint.
					bool tBetaLineBeforeDraw = this.m_TafelFit.LinesDrawn();

					this.m_TafelFit.Draw(g, this.m_GraphProperties.AnalysisColor);

					m_Msg.Text = m_TafelFit.ToString();

					if(tBetaLineBeforeDraw==false)
					{
						this.RefreshGraph();
					}
				}
			}
			catch (Exception)
			{
				MessageBox.Show(Strings.AnUnknownExceptionOccuredWhileDrawingAnalysisData, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			try
			{
				// Skipped during a zoom drag. Selected points of lineY1 are outlined with a
				// 3-pixel pen in the selection colour, and consecutive selected points are joined
				// when the data line is shown. An unselected point breaks the run, and without a
				// data line each selected point is drawn as a lone box.
				if (lineY1.Count > 0 && m_bZooming == false)
				{
					//draw selected data points.
					g.Pen = new Steema.TeeChart.Drawing.ChartPen(m_GraphProperties.SelectionColor);
					g.Pen.Width = 3;
					// handle points not at matching x value
					bool bFirstLine = true;
					for (int index = 0; index < lineY1.Count; ++index)
					{
						bool bSelected = false;
						bSelected = m_Device.Data.IsDataPointSelected(index);
						if(bSelected)
						{
							// Counted even when the point is NaN, so the status text follows the
							// device's selection rather than what is drawn.
							++dataPtCount;
							double x = 0.0, y = 0.0;
							x = Convert.ToDouble(lineY1.XValues[index]);
							y = Convert.ToDouble(lineY1.YValues[index]);
							if (!double.IsNaN(x) && !double.IsNaN(y))
							{
								int posX = 0, posY = 0;
								posX = tChart1.Axes.Bottom.CalcPosValue(x);
								posY = tChart1.Axes.Left.CalcPosValue(y);
								if (bFirstLine)
								{
									g.Rectangle(posX - 1, posY - 1, posX + 2, posY + 2);
									g.MoveTo(posX, posY);
									if (m_GraphProperties.DataLine) // no connecting line if there isn't any for data
									{
										bFirstLine = false;
									}
								}
								else
								{
									g.LineTo(posX, posY);
								}
							}
						} else
						{
							bFirstLine = true; // point not selected so no connecting line
						}
					}
				}
			}
			catch(Exception)
			{
			}

			// A translucent red box is drawn while selecting and a yellow one while zooming. The
			// pen and brush are restored afterwards so later drawing is unaffected.
			if (m_bSelecting == true)
			{
				Steema.TeeChart.Drawing.ChartPen savePen = tChart1.Graphics3D.Pen;
				Steema.TeeChart.Drawing.ChartBrush saveBrush = tChart1.Graphics3D.Brush;
				tChart1.Graphics3D.Pen = new Steema.TeeChart.Drawing.ChartPen(Color.MistyRose);
				tChart1.Graphics3D.Pen.Style = DashStyle.Solid;
				tChart1.Graphics3D.Brush = new Steema.TeeChart.Drawing.ChartBrush(this.tChart1.Chart, Color.Red);
				tChart1.Graphics3D.Brush.Transparency = 70;
				tChart1.Graphics3D.Rectangle(m_iStartX, m_iStartY, m_iEndX, m_iEndY);
				tChart1.Graphics3D.Pen = savePen;
				tChart1.Graphics3D.Brush = saveBrush;
			}

			if (m_bZooming == true)
			{
				Steema.TeeChart.Drawing.ChartPen savePen = tChart1.Graphics3D.Pen;
				Steema.TeeChart.Drawing.ChartBrush saveBrush = tChart1.Graphics3D.Brush;
				tChart1.Graphics3D.Pen = new Steema.TeeChart.Drawing.ChartPen(Color.Yellow);
				tChart1.Graphics3D.Pen.Style = DashStyle.Solid;
				tChart1.Graphics3D.Brush = new Steema.TeeChart.Drawing.ChartBrush(this.tChart1.Chart, Color.Yellow);
				tChart1.Graphics3D.Brush.Transparency = 70;
				tChart1.Graphics3D.Rectangle(m_iStartX, m_iStartY, m_iEndX, m_iEndY);
				tChart1.Graphics3D.Pen = savePen;
				tChart1.Graphics3D.Brush = saveBrush;
			}
			g.UnClip();

			// display number of datapoint selected
			if (dataPtCount > 0)
			{
				if(dataPtCount > 1)
				{
					// The count is drawn at the left, 20 pixels above the window height minus the
					// toolbar height.
					g.TextOut(4, this.Size.Height-this.toolBar1.Size.Height-20, dataPtCount + " Points Selected");
				}
				else
				{
					g.TextOut(4, this.Size.Height - this.toolBar1.Size.Height - 20, dataPtCount + " Point Selected");
				}
			}
		}

		// --------------------------------------------------
		private void tChart1_DoubleClick(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
		}

		// --------------------------------------------------
		private void MakeIsometric(Steema.TeeChart.Axis vertical, Steema.TeeChart.Axis horizontal)
		// --------------------------------------------------
		{
			// Widens one axis so that a data unit spans the same physical length on both axes.
			// Example on a square-pixel screen: X 0..10 over 500 px is 0.02 per px and Y 0..2 over
			// 400 px is 0.005. X is coarser, so dextra = 0.5 × (2 × 0.02 / 0.005 − 2) = 3, and Y
			// becomes −3..5, which is 8 units over 400 px, or 0.02 per px.
			if (vertical.Chart.Width > 0 && vertical.Chart.Height > 0)
			{
				double xRange = horizontal.Maximum - horizontal.Minimum;
				double yRange = vertical.Maximum - vertical.Minimum;
				double xPixel = xRange / (vertical.Chart.Width);
				double yPixel = yRange / (vertical.Chart.Height);

				Screen screen = Screen.FromControl(this);
				Graphics g = Graphics.FromHwnd(this.Handle);
				IntPtr dc = g.GetHdc();

				// screenMilRatio = (width mm × height px) / (height mm × width px), the horizontal
				// millimetres per pixel over the vertical ones. Scaling yPixel by it puts both
				// per-pixel values in the same physical unit. A zero per-pixel value skips the
				// change.
				double screenMilRatio = GetDeviceCaps(dc, HORZSIZE) * screen.Bounds.Height;
				screenMilRatio /= (double)GetDeviceCaps(dc, VERTSIZE) * (double)screen.Bounds.Width;

				g.ReleaseHdc(dc);
				g.Dispose();

				yPixel *= screenMilRatio;

				double dextra = 0.0;
				if (xPixel > yPixel)
				{
					// change y axis range to keep square aspect
					if (yPixel != 0)
					{
						dextra = 0.5 * (yRange * xPixel / yPixel - yRange);
						vertical.SetMinMax(vertical.Minimum - dextra, vertical.Maximum + dextra);
					}
				}
				else if (xPixel < yPixel)
				{
					// change x axis range to keep square aspect
					if (xPixel != 0)
					{
						dextra = 0.5 * (xRange * yPixel / xPixel - xRange);
						horizontal.SetMinMax(horizontal.Minimum - dextra, horizontal.Maximum + dextra);
					}
				}
			}
		}

		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		private static extern int GetDeviceCaps(IntPtr hdc, int capindex);
		/// <summary>
		/// GDI GetDeviceCaps indexes for the screen's physical width and height in millimetres.
		/// </summary>
		private static short HORZSIZE = 4;
		private static short VERTSIZE = 6;

		// --------------------------------------------------
		private void tChart1_GetAxisLabel(object sender, Steema.TeeChart.GetAxisLabelEventArgs e)
		// --------------------------------------------------
		{
			// avoid long axis labels and display 0 instead of -0
			double dTemp = 0.0;
			// Labels that don't parse as numbers show "0". A value under 1e-12 in magnitude, on an
			// axis whose range reaches beyond ±0.001, is rounding residue such as -1e-17 and also
			// shows as "0".
			try
			{
				dTemp = Convert.ToDouble(e.LabelText);
			}
			catch (Exception)
			{
				dTemp = 0.0; e.LabelText = "0"; return;
			}
			if (Math.Abs(dTemp) < 0.000000000001 && (Math.Abs(((Steema.TeeChart.Axis)sender).Minimum) > 0.001 || Math.Abs(((Steema.TeeChart.Axis)sender).Maximum) > 0.001))
			{
				dTemp = 0.0; e.LabelText = "0"; return;
			}
			// Check axis type.
			if ((Steema.TeeChart.Axis)sender == tChart1.Chart.Axes.Bottom)
			{
				// Check for engineering notation
				if (m_GraphProperties.XAxisScientificLabels == false)
				{
					// With scientific labels off, non-zero labels are rewritten in engineering
					// notation. With them on, the format set in the Set*Properties methods stays.
					SpecialFormatting special = new SpecialFormatting(Application.CurrentCulture);
					if (dTemp != 0.0)
					{
						e.LabelText = special.EngineeringNotation2(dTemp, 6, true, "");
					}
					return;
				}
			}
			else if ((Steema.TeeChart.Axis)sender == tChart1.Chart.Axes.Left)
			{
				//Check for engineering notation
				if (m_GraphProperties.YAxisScientificLabels == false)
				{
					SpecialFormatting special = new SpecialFormatting(Application.CurrentCulture);
					if (dTemp != 0.0)
					{
						e.LabelText = special.EngineeringNotation2(dTemp, 6, true, "");
					}
					return;
				}
			}
			else if ((Steema.TeeChart.Axis)sender == tChart1.Chart.Axes.Right)
			{
				//Check for engineering notation
				if (m_GraphProperties.Y2AxisScientificLabels == false)
				{
					SpecialFormatting special = new SpecialFormatting(Application.CurrentCulture);
					if (dTemp != 0.0)
					{
						e.LabelText = special.EngineeringNotation2(dTemp, 6, true, "");
					}
				}
			}
		}

		// --------------------------------------------------
		private void tChart1_BeforeDraw(object sender, Steema.TeeChart.Drawing.Graphics3D g)
		// --------------------------------------------------
		{
			// Auto scaling runs first. While the view is not zoomed, any manual min/max then
			// overrides it, so a manual scale always wins on a normal paint.
			SetAxisAutomatically();

			if (m_bZoomed == false)
			{
				if(this.m_GraphProperties.XAxisManualAdjustment==true)
				{
					tChart1.Axes.Bottom.SetMinMax(this.m_GraphProperties.XAxisManualAdjustScaleMin, this.m_GraphProperties.XAxisManualAdjustScaleMax);
				}

				if(this.m_GraphProperties.YAxisManualAdjustment==true)
				{
					tChart1.Axes.Left.SetMinMax(this.m_GraphProperties.YAxisManualAdjustScaleMin, this.m_GraphProperties.YAxisManualAdjustScaleMax);
				}
			
				if(this.m_GraphProperties.Y2Axis==true && this.m_GraphProperties.Y2AxisManualAdjustment==true)
				{
					tChart1.Axes.Right.SetMinMax(this.m_GraphProperties.Y2AxisManualAdjustScaleMin, this.m_GraphProperties.Y2AxisManualAdjustScaleMax);
				}
			}
		}

		// --------------------------------------------------
		private void CopyGraphDataToClipboard()
		// --------------------------------------------------
		{
			// Copies the plotted values, after normalization, reference shift and smoothing, under
			// a tab-separated header of axis names. The Y2 column reads lineY2 at the same index.
			StringBuilder sb = new StringBuilder();

			if(this.m_GraphProperties.Y2Axis)
			{
				sb.AppendLine(this.m_GraphProperties.XAxisName + "\t" + this.m_GraphProperties.YAxisName + "\t" + this.m_GraphProperties.Y2AxisName);
			}
			else
			{
				sb.AppendLine(this.m_GraphProperties.XAxisName + "\t" + this.m_GraphProperties.YAxisName);
			}

			for(int i = 0; i < this.lineY1.XValues.Count; ++i)
			{
				if(this.m_GraphProperties.Y2Axis)
				{
					sb.AppendLine(this.lineY1.XValues[i].ToString() + "\t" + this.lineY1.YValues[i].ToString() + "\t" + this.lineY2.YValues[i].ToString());
				}
				else
				{
					sb.AppendLine(this.lineY1.XValues[i].ToString() + "\t" + this.lineY1.YValues[i].ToString());
				}
			}

			Clipboard.SetDataObject(sb.ToString());
		}

		// --------------------------------------------------
		private void menuItem1_Click(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
			CopyGraphDataToClipboard();
		}

		// --------------------------------------------------
		private void menuItem2_Click(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
			((Steema.TeeChart.Export.ImageExportFormat)tChart1.Export.Image.Bitmap).CopyToClipboard();
		}

		// --------------------------------------------------
		private void tChart1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		// --------------------------------------------------
		{		
			// Both key events record whether Ctrl is down; MouseUp reads this to make box
			// selections additive.
			m_bControl = e.Control;
		}

		// --------------------------------------------------
		private void tChart1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		// --------------------------------------------------
		{
			m_bControl = e.Control;
		}

		// --------------------------------------------------
		private void MakeIsometric(Steema.TeeChart.Styles.Series series)
		// --------------------------------------------------
		{
			MakeIsometric(series.GetVertAxis, series.GetHorizAxis);
		}

		// --------------------------------------------------
		private void Graph_VisibleChanged(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
			this.tChart1.Size = new Size(0, 0);
		}

		// --------------------------------------------------
		private void contextMenu1_Popup(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
			// The analysis copy item appears only while a fit exists.
			if (this.m_LineAnalysis != null || this.m_CircleFit != null || this.m_TafelFit != null || this.m_RPAnalysis != null || this.m_PeakAnalysis != null)
			{
				this.menuItem3.Visible = true;
			}
			else
			{
				this.menuItem3.Visible = false;
			}
		}


		// --------------------------------------------------
		private void menuItem3_Click(object sender, System.EventArgs e)
		// --------------------------------------------------
		{
			// Copies the full result text of whichever fit is active, checked in the order line,
			// circle, Tafel, RP, peak.
			if (this.m_LineAnalysis != null)
			{
				Clipboard.SetDataObject(m_LineAnalysis.Result());
			}
			else if (this.m_CircleFit != null)
			{
				Clipboard.SetDataObject(m_CircleFit.ToString());
			}
			else if (this.m_TafelFit != null)
			{
				Clipboard.SetDataObject(m_TafelFit.ToString());
			}
			else if (this.m_RPAnalysis != null)
			{
				Clipboard.SetDataObject(m_RPAnalysis.Result());
			}
			else if (this.m_PeakAnalysis != null)
			{
				Clipboard.SetDataObject(m_PeakAnalysis.Result());
			}
		}

		// --------------------------------------------------
		private void tChart1_GetLegendText(object sender, Steema.TeeChart.GetLegendTextEventArgs e)
		// --------------------------------------------------
		{
			// With Y2 off, entry 0 is named after the experiment file and entry n after overlay n
			// − 1. With Y2 on, entry 0 is the Y2 series, added first in the constructor, entry 1
			// is the main series, and overlays start at entry 2.
			if (this.m_GraphProperties.Y2Axis == false)
			{
				if(e.Index==0)
				{
					e.Text = System.IO.Path.GetFileNameWithoutExtension(this.m_Device.ExperimentFileName);
				}
                else
                {
                    e.Text = this.m_Device.Experiment.Overlays.GetFileNameByIndex(e.Index - 1);
                }
			}
			else
			{
				if(e.Index==0)
				{
					e.Text = System.IO.Path.GetFileNameWithoutExtension(this.m_Device.ExperimentFileName) + " (Y2 Axis)";
				}
				else if(e.Index==1)
				{
					e.Text = System.IO.Path.GetFileNameWithoutExtension(this.m_Device.ExperimentFileName);
				}
                else
                {
                    e.Text = this.m_Device.Experiment.Overlays.GetFileNameByIndex(e.Index - 2);
                }
			}

		}

		/// <summary>
		/// Creates the external source only if none exists and a name is set. bRRDESpecialCase
		/// makes an RRDE graph use the name even when no acquisition runs.
		/// </summary>
		private void CreateExternalData(bool bRRDESpecialCase) 
		{
			if (this.m_ExternalData == null)
			{
				if (this.m_GraphProperties.ExternalData_Name != "")
				{
					if(IsRRDEType)
					{
						if(m_Device.AcquisitionRunning || bRRDESpecialCase)
						{
							m_ExternalData = new ExternalData(m_Device, m_GraphProperties.ExternalData_Name, m_GraphProperties.ExternalData_Axis);
						}
						else
						{
							m_ExternalData = new ExternalData(m_Device, m_GraphProperties.ExternalDataFilePath, m_GraphProperties.ExternalData_Axis);
						}
					}
					else
					{
						m_ExternalData = new ExternalData(m_Device, m_GraphProperties.ExternalData_Name, m_GraphProperties.ExternalData_Axis);
					}

					if (m_ExternalData.IsConfigured == false)
					{
						m_ExternalData = null;
					}
				}
			}
		}
		/// <summary>
		/// Tries again to create a source that is still missing, for example one dropped because
		/// its named device was not connected.
		/// </summary>
		public void NewDeviceConnected()
		{
			CreateExternalData(false);
		}
		/// <summary>
		/// Stores the new binding, drops the current source and recreates it with the RRDE special
		/// case, so the name is used.
		/// </summary>
		public void ResetExternalData(eAxis axis, string externalInstId, string extrenalDataFilePath)
		{
			m_GraphProperties.SetExternalData(axis, externalInstId, extrenalDataFilePath);
			m_ExternalData = null;
			CreateExternalData(true);
		}

		/// <summary>
		/// The axis an external source replaces; eNoAxis leaves the source unconfigured.
		/// </summary>
		public enum eAxis
		{
			eNoAxis,
			eXAxis,
			eYAxis,
			eY2Axis
		}
		/// <summary>
		/// Pending auto-scale request: both axes, only the left and right axes, or only the bottom
		/// axis.
		/// </summary>
		private enum eAutoOptions
		{
			eAll,
			eLeft,
			eBottom
		}
		/// <summary>
		/// Holds one external data set bound to an axis: either a file loaded through PARFile2 into
		/// a new data object, or the data of a device found by user id.
		/// </summary>
		public class ExternalData
		{
			private eAxis m_eAxis;

			private PARFile2 m_PARFile;
			private VersaSTATData m_VersaStatData;
			private bool m_IsConfigured =true;
			/// <summary>
			/// The string is tried as a file path first. If no such file exists, it is looked up as
			/// a device user id, and a null result marks the source unconfigured. Any axis other
			/// than X, Y or Y2 is rejected at once.
			/// </summary>
			public ExternalData(Device LocalDevice, string FilePath, eAxis Axis)
			{
				m_eAxis = Axis;

				switch(m_eAxis)
				{
					default:
						m_IsConfigured = false;
						return;
					case eAxis.eXAxis:
					case eAxis.eYAxis:
					case eAxis.eY2Axis:
						// A new data object is created even on the device path, where it is then
						// replaced by that device's own data.
						m_VersaStatData = new VersaSTATData(LocalDevice);
						if(System.IO.File.Exists(FilePath))
						{
							m_PARFile = new PARFile2();
							m_PARFile.FilePath = FilePath;
							m_VersaStatData.LoadFromFile(m_PARFile);
						}
						else
						{
							Device TempDevice = LocalDevice.MainForm.GetDeviceFromUserId(FilePath);
							if(TempDevice!=null)
							{
								m_VersaStatData = TempDevice.Data;
							}
							else
							{
								m_IsConfigured = false;
							}
						}
						break;
				}
			}
			public bool IsConfigured
			{
				get
				{
					return m_IsConfigured;
				}
			}
			public eAxis GetAxis()
			{
				return m_eAxis;
			}
			public VersaSTATData Data
			{
				get
				{
					return m_VersaStatData;
				}
			}
		}
	}
}
