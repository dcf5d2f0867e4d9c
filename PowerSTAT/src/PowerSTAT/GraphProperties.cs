/*
 * Keeps every display setting of one graph: three axes, line and symbol styles, colours, title,
 * grid flags, position, size and an optional external data source. It edits them in a tabbed modal
 * dialog built in code rather than by the designer. LoadFromFile and SaveToFile exchange the
 * values with a PARFile2 section, one key per value. Each time the dialog becomes visible the
 * controls are refilled, and OK or Apply first validates the scale limits before taking values
 * back. A key that is missing or does not parse keeps the field default, and smoothing is clamped
 * to the ten s_strSmoothing entries wherever it comes in.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// The settings of one graph and the dialog that edits them. The values live in the class
	/// fields; SetControlValuesToClassValues copies them into the controls, and OK or Apply copies
	/// the controls back. A Graph&lt;n&gt; section of a data file or template holds the same values.
	/// </summary>
	public class GraphProperties : System.Windows.Forms.Form
	{
		/// <summary>
		/// The controls of one axis (X, Y or Y2), built alike on each axis tab.
		/// </summary>
		private class AxisControls
		{
			public ComboBox cbType = new ComboBox();
			public TextBox tbName = new TextBox();
			public CheckBox chkLog = new CheckBox();
			public CheckBox chkReverse = new CheckBox();
			public CheckBox chkScientificLabels = new CheckBox();
			public CheckBox chkNegateValues = new CheckBox();
			public CheckBox chkInverseValues = new CheckBox();
			public CheckBox chkNormalizeWithArea = new CheckBox();
			public CheckBox chkNormalizeToMass = new CheckBox();
			public TextBox tbMath = new TextBox();
			public ComboBox cbSmoothing = new ComboBox();
			public ComboBox cbReferenceElectrode = new ComboBox();
			public CheckBox chkManual = new CheckBox();
			public TextBox tbMin = new TextBox();
			public TextBox tbMax = new TextBox();
			/// <summary>
			/// The type cbType last showed. cbType_SelectedIndexChanged compares the name box with
			/// it to tell a name that followed the type from one the user typed.
			/// </summary>
			public string strLastType = "";
		}

		/// <summary>
		/// The settings of one axis as the class holds them.
		/// </summary>
		private class AxisValues
		{
			/// <summary>
			/// The axis quantity, one of the comma-separated data types given to the constructor;
			/// SelectOrAdd still shows a value that is not in that list.
			/// </summary>
			public string Type = "";
			public string Name = "";
			public bool Log;
			public bool Reverse;
			public bool ScientificLabels;
			public bool NegateValues;
			public bool InverseValues;
			public bool NormalizeWithArea;
			public bool NormalizeToMass;
			public string Math = "";
			/// <summary>
			/// An index into s_strSmoothing; 0 selects "None".
			/// </summary>
			public int Smoothing;
			/// <summary>
			/// Matches the first entry FillReferenceElectrodes always adds, so a new axis selects
			/// that entry.
			/// </summary>
			public string ReferenceElectrode = "(unspecified)";
			public bool ManualAdjustment;
			/// <summary>
			/// Min 0 with Max 1.0 gives a range that passes ValidateControls' dMin &lt; dMax check
			/// when Manual is ticked without edits.
			/// </summary>
			public double ManualAdjustScaleMin;
			public double ManualAdjustScaleMax = 1.0;
		}

		// Index = the smoothing value Graph reads (0-9): 1-3 sliding average of 5/10/20 points,
		// 4-6 moving average, 7-9 Savitzky-Golay with 5/10/20 points each side.
		private static readonly string[] s_strSmoothing = new string[]
		{
			"None",
			"Sliding Average (5)",
			"Sliding Average (10)",
			"Sliding Average (20)",
			"Moving Average (2,2)",
			"Moving Average (5,5)",
			"Moving Average (10,10)",
			"Savitzky-Golay (5,5)",
			"Savitzky-Golay (10,10)",
			"Savitzky-Golay (20,20)"
		};

		/// <summary>
		/// Set only by the loading constructor; it stays null after the plain constructor.
		/// </summary>
		public Device m_Device;

		/// <summary>
		/// Shown in the window title after Strings.GraphPropertiesFor; null or "" gives the plain
		/// Strings.GraphProperties title.
		/// </summary>
		private string m_strName;
		private int m_iIndex;
		/// <summary>
		/// Fills the type combo on every axis tab, so it must be set before InitializeComponent
		/// runs.
		/// </summary>
		private string[] m_strDataTypes;
		/// <summary>
		/// The graph Apply notifies; null keeps the Apply button hidden.
		/// </summary>
		private Graph m_ApplyGraph;

		private AxisValues m_X = new AxisValues();
		private AxisValues m_Y = new AxisValues();
		private AxisValues m_Y2 = new AxisValues();
		private string m_strGraphType = "";
		/// <summary>
		/// Whether the second Y axis is shown; the m_Y2 values are kept and saved even while this
		/// is false.
		/// </summary>
		private bool m_bY2Axis;
		private bool m_bDataLine = true;
		private Color m_crDataLineColor = Color.FromName("RoyalBlue");
		private bool m_bDataSymbol;
		private string m_strDataSymbolType = "";
		private Color m_crDataSymbolColor = Color.FromName("RoyalBlue");
		/// <summary>
		/// 1 is also the minimum of nudDataSymbolSize, so the default needs no clamping.
		/// </summary>
		private int m_iDataSymbolSize = 1;
		private Color m_crAnalysisColor = Color.FromName("MediumOrchid");
		private Color m_crSelectionColor = Color.FromName("Red");
		private Color m_crBackgroundColor = Color.FromName("White");
		private Color m_crGridColor = Color.FromName("MediumAquamarine");
		private Color m_crY2DataColor = Color.FromName("Green");
		private string m_strGraphTitle = "";
		private bool m_bLegend;
		private bool m_bGrid = true;
		private bool m_bLockAspectRatio;
		/// <summary>
		/// Position and size are not on any tab; only the properties and the file change them, and
		/// SaveToFile writes the size as Width and Height.
		/// </summary>
		private int m_iLocX = 1;
		private int m_iLocY = 1;
		private int m_iSizeX = 550;
		private int m_iSizeY = 350;
		private string m_strExternalDataName = "";
		private string m_strExternalDataFilePath = "";
		/// <summary>
		/// eNoAxis, with an empty name, means the graph plots no other instrument's data.
		/// </summary>
		private Graph.eAxis m_eExternalDataAxis = Graph.eAxis.eNoAxis;

		private TabControl tabControl1;
		/// <summary>
		/// One set of axis controls per tab; BuildAxisTab creates them in the order X, Y, Y2.
		/// </summary>
		private AxisControls m_ctlX;
		private AxisControls m_ctlY;
		private AxisControls m_ctlY2;
		private CheckBox chkY2Axis;
		private Button btnY2DataColor;
		private CheckBox chkDataLine;
		private Button btnDataLineColor;
		private CheckBox chkDataSymbol;
		private ComboBox cbDataSymbolType;
		private Button btnDataSymbolColor;
		private NumericUpDown nudDataSymbolSize;
		private TextBox tbGraphTitle;
		private CheckBox chkLegend;
		private CheckBox chkGrid;
		private CheckBox chkLockAspectRatio;
		private Button btnAnalysisColor;
		private Button btnSelectionColor;
		private Button btnBackgroundColor;
		private Button btnGridColor;
		private Button btnOK;
		private Button btnCancel;
		private Button btnApply;

		public GraphProperties(string strName, int iIndex, string strDataTypes)
		{
			m_strName = strName;
			m_iIndex = iIndex;
			// For example "E,I,,E" splits into four strings; BuildAxisTab later skips the blank
			// one and the repeated "E". Null gives no types, so each type combo starts empty.
			m_strDataTypes = (strDataTypes == null) ? new string[0] : strDataTypes.Split(',');
			// Set before InitializeComponent so the first control fill selects the Circle entry of
			// the symbol list.
			m_strDataSymbolType = Strings.Circle;
			InitializeComponent();
			// Fills the controls from the field defaults. The loading constructor calls this again
			// after reading the file.
			SetControlValuesToClassValues();
		}

		/// <summary>
		/// Loads the Graph&lt;iIndex&gt; section of PARFile. A key the file lacks keeps its default.
		/// </summary>
		public GraphProperties(int iIndex, string strDataTypes, PARFile2 PARFile, Device d)
			: this("Graph" + iIndex, iIndex, strDataTypes)
		{
			// The chained constructor has already built and filled the controls with defaults at
			// this point.
			m_Device = d;
			LoadFromFile(iIndex, PARFile);
			// Needed because the chained constructor filled the controls before the file values
			// existed; without it the dialog would open showing defaults.
			SetControlValuesToClassValues();
		}

		#region Properties
		/// <summary>
		/// String setters turn null into "", so SaveToFile and SelectOrAdd never get a null.
		/// </summary>
		public string GraphType { get { return m_strGraphType; } set { m_strGraphType = value ?? ""; } }

		public string XAxisType { get { return m_X.Type; } set { m_X.Type = value ?? ""; } }
		public string XAxisName { get { return m_X.Name; } set { m_X.Name = value ?? ""; } }
		public bool XAxisLog { get { return m_X.Log; } set { m_X.Log = value; } }
		public bool XAxisReverse { get { return m_X.Reverse; } set { m_X.Reverse = value; } }
		public bool XAxisScientificLabels { get { return m_X.ScientificLabels; } set { m_X.ScientificLabels = value; } }
		public bool XAxisNegateValues { get { return m_X.NegateValues; } set { m_X.NegateValues = value; } }
		public bool XAxisInverseValues { get { return m_X.InverseValues; } set { m_X.InverseValues = value; } }
		public bool XAxisNormalizeWithArea { get { return m_X.NormalizeWithArea; } set { m_X.NormalizeWithArea = value; } }
		public bool XAxisNormalizeToMass { get { return m_X.NormalizeToMass; } set { m_X.NormalizeToMass = value; } }
		public string XAxisMath { get { return m_X.Math; } set { m_X.Math = value ?? ""; } }
		/// <summary>
		/// Smoothing setters clamp: 12 becomes 9, and -1 becomes 0.
		/// </summary>
		public int XAxisSmoothing { get { return m_X.Smoothing; } set { m_X.Smoothing = ClampSmoothing(value); } }
		public string XAxisReferenceElectrode { get { return m_X.ReferenceElectrode; } set { m_X.ReferenceElectrode = value ?? ""; } }
		public bool XAxisManualAdjustment { get { return m_X.ManualAdjustment; } set { m_X.ManualAdjustment = value; } }
		public double XAxisManualAdjustScaleMin { get { return m_X.ManualAdjustScaleMin; } set { m_X.ManualAdjustScaleMin = value; } }
		public double XAxisManualAdjustScaleMax { get { return m_X.ManualAdjustScaleMax; } set { m_X.ManualAdjustScaleMax = value; } }

		public string YAxisType { get { return m_Y.Type; } set { m_Y.Type = value ?? ""; } }
		public string YAxisName { get { return m_Y.Name; } set { m_Y.Name = value ?? ""; } }
		public bool YAxisLog { get { return m_Y.Log; } set { m_Y.Log = value; } }
		public bool YAxisReverse { get { return m_Y.Reverse; } set { m_Y.Reverse = value; } }
		public bool YAxisScientificLabels { get { return m_Y.ScientificLabels; } set { m_Y.ScientificLabels = value; } }
		public bool YAxisNegateValues { get { return m_Y.NegateValues; } set { m_Y.NegateValues = value; } }
		public bool YAxisInverseValues { get { return m_Y.InverseValues; } set { m_Y.InverseValues = value; } }
		public bool YAxisNormalizeWithArea { get { return m_Y.NormalizeWithArea; } set { m_Y.NormalizeWithArea = value; } }
		public bool YAxisNormalizeToMass { get { return m_Y.NormalizeToMass; } set { m_Y.NormalizeToMass = value; } }
		public string YAxisMath { get { return m_Y.Math; } set { m_Y.Math = value ?? ""; } }
		public int YAxisSmoothing { get { return m_Y.Smoothing; } set { m_Y.Smoothing = ClampSmoothing(value); } }
		public string YAxisReferenceElectrode { get { return m_Y.ReferenceElectrode; } set { m_Y.ReferenceElectrode = value ?? ""; } }
		public bool YAxisManualAdjustment { get { return m_Y.ManualAdjustment; } set { m_Y.ManualAdjustment = value; } }
		public double YAxisManualAdjustScaleMin { get { return m_Y.ManualAdjustScaleMin; } set { m_Y.ManualAdjustScaleMin = value; } }
		public double YAxisManualAdjustScaleMax { get { return m_Y.ManualAdjustScaleMax; } set { m_Y.ManualAdjustScaleMax = value; } }

		public bool Y2Axis { get { return m_bY2Axis; } set { m_bY2Axis = value; } }
		public string Y2AxisType { get { return m_Y2.Type; } set { m_Y2.Type = value ?? ""; } }
		public string Y2AxisName { get { return m_Y2.Name; } set { m_Y2.Name = value ?? ""; } }
		public bool Y2AxisLog { get { return m_Y2.Log; } set { m_Y2.Log = value; } }
		public bool Y2AxisReverse { get { return m_Y2.Reverse; } set { m_Y2.Reverse = value; } }
		public bool Y2AxisScientificLabels { get { return m_Y2.ScientificLabels; } set { m_Y2.ScientificLabels = value; } }
		public bool Y2AxisNegateValues { get { return m_Y2.NegateValues; } set { m_Y2.NegateValues = value; } }
		public bool Y2AxisInverseValues { get { return m_Y2.InverseValues; } set { m_Y2.InverseValues = value; } }
		public bool Y2AxisNormalizeWithArea { get { return m_Y2.NormalizeWithArea; } set { m_Y2.NormalizeWithArea = value; } }
		public bool Y2AxisNormalizeToMass { get { return m_Y2.NormalizeToMass; } set { m_Y2.NormalizeToMass = value; } }
		public string Y2AxisMath { get { return m_Y2.Math; } set { m_Y2.Math = value ?? ""; } }
		public int Y2AxisSmoothing { get { return m_Y2.Smoothing; } set { m_Y2.Smoothing = ClampSmoothing(value); } }
		public string Y2AxisReferenceElectrode { get { return m_Y2.ReferenceElectrode; } set { m_Y2.ReferenceElectrode = value ?? ""; } }
		public bool Y2AxisManualAdjustment { get { return m_Y2.ManualAdjustment; } set { m_Y2.ManualAdjustment = value; } }
		public double Y2AxisManualAdjustScaleMin { get { return m_Y2.ManualAdjustScaleMin; } set { m_Y2.ManualAdjustScaleMin = value; } }
		public double Y2AxisManualAdjustScaleMax { get { return m_Y2.ManualAdjustScaleMax; } set { m_Y2.ManualAdjustScaleMax = value; } }

		public bool DataLine { get { return m_bDataLine; } set { m_bDataLine = value; } }
		public Color DataLineColor { get { return m_crDataLineColor; } set { m_crDataLineColor = value; } }
		public bool DataSymbol { get { return m_bDataSymbol; } set { m_bDataSymbol = value; } }
		/// <summary>
		/// The symbol's name as Strings gives it (Strings.Circle ...), which Graph maps to a pointer style.
		/// </summary>
		public string DataSymbolType { get { return m_strDataSymbolType; } set { m_strDataSymbolType = value ?? ""; } }
		public Color DataSymbolColor { get { return m_crDataSymbolColor; } set { m_crDataSymbolColor = value; } }
		public int DataSymbolSize { get { return m_iDataSymbolSize; } set { m_iDataSymbolSize = value; } }
		public Color AnalysisColor { get { return m_crAnalysisColor; } set { m_crAnalysisColor = value; } }
		public Color SelectionColor { get { return m_crSelectionColor; } set { m_crSelectionColor = value; } }
		public Color BackgroundColor { get { return m_crBackgroundColor; } set { m_crBackgroundColor = value; } }
		public Color GridColor { get { return m_crGridColor; } set { m_crGridColor = value; } }
		public Color Y2DataColor { get { return m_crY2DataColor; } set { m_crY2DataColor = value; } }
		public string GraphTitle { get { return m_strGraphTitle; } set { m_strGraphTitle = value ?? ""; } }
		public bool Legend { get { return m_bLegend; } set { m_bLegend = value; } }
		public bool Grid { get { return m_bGrid; } set { m_bGrid = value; } }
		public bool LockAspectRatio { get { return m_bLockAspectRatio; } set { m_bLockAspectRatio = value; } }
		public int LocX { get { return m_iLocX; } set { m_iLocX = value; } }
		public int LocY { get { return m_iLocY; } set { m_iLocY = value; } }
		public int SizeX { get { return m_iSizeX; } set { m_iSizeX = value; } }
		public int SizeY { get { return m_iSizeY; } set { m_iSizeY = value; } }

		/// <summary>
		/// The user id of the instrument whose data the graph also plots; "" for none.
		/// </summary>
		public string ExternalData_Name { get { return m_strExternalDataName; } }
		/// <summary>
		/// The data file of that instrument's experiment, used when it is not acquiring.
		/// </summary>
		public string ExternalDataFilePath { get { return m_strExternalDataFilePath; } }
		public Graph.eAxis ExternalData_Axis { get { return m_eExternalDataAxis; } }
		#endregion

		/// <summary>
		/// The only way to set the three external-data values; null strings are stored as "".
		/// </summary>
		public void SetExternalData(Graph.eAxis Axis, string strName, string strFilePath)
		{
			m_eExternalDataAxis = Axis;
			m_strExternalDataName = strName ?? "";
			m_strExternalDataFilePath = strFilePath ?? "";
		}

		/// <summary>
		/// Shows the Apply button, which hands the dialog's values to the graph without closing.
		/// </summary>
		public void ShowApply(Graph oGraph)
		{
			// Keeping the graph here lets btnApply_Click reach it without closing the dialog.
			m_ApplyGraph = oGraph;
			btnApply.Visible = (oGraph != null);
		}

		#region Load and save
		/// <summary>
		/// Writes every value to the Graph&lt;iCount&gt; section, adding it when missing. Key names
		/// and formats are those AddGraph reads: booleans True/False, colours signed ARGB ints,
		/// Width/Height for the size; scale limits in invariant culture.
		/// </summary>
		public void SaveToFile(int iCount, PARFile2 PARFile)
		{
			// For iCount 3 the section is "Graph3"; the loading constructor reads the same name
			// for index 3.
			string strTag = "Graph" + iCount.ToString();
			// When selecting the section throws, the catch adds it and selects it again, so a new
			// file gains the section.
			try
			{
				PARFile.Tag = strTag;
			}
			catch (Exception)
			{
				PARFile.Add(strTag);
				PARFile.Tag = strTag;
			}

			PARFile.SetKeyValue("Type", m_strGraphType);
			SaveAxis(PARFile, "XAxis", m_X);
			SaveAxis(PARFile, "YAxis", m_Y);
			// The plain "Y2Axis" key holds the show flag. SaveAxis writes "Y2AxisType" and the
			// other prefixed keys, so the names do not clash.
			PARFile.SetKeyValue("Y2Axis", m_bY2Axis.ToString());
			SaveAxis(PARFile, "Y2Axis", m_Y2);
			PARFile.SetKeyValue("DataLine", m_bDataLine.ToString());
			// ToArgb packs alpha into the high byte; opaque white (0xFFFFFFFF) is written as -1,
			// and ReadColor turns it back with Color.FromArgb.
			PARFile.SetKeyValue("DataLineColor", m_crDataLineColor.ToArgb().ToString());
			PARFile.SetKeyValue("DataSymbol", m_bDataSymbol.ToString());
			PARFile.SetKeyValue("DataSymbolType", m_strDataSymbolType);
			PARFile.SetKeyValue("DataSymbolColor", m_crDataSymbolColor.ToArgb().ToString());
			PARFile.SetKeyValue("DataSymbolSize", m_iDataSymbolSize.ToString());
			PARFile.SetKeyValue("AnalysisColor", m_crAnalysisColor.ToArgb().ToString());
			PARFile.SetKeyValue("SelectionColor", m_crSelectionColor.ToArgb().ToString());
			PARFile.SetKeyValue("BackgroundColor", m_crBackgroundColor.ToArgb().ToString());
			PARFile.SetKeyValue("GridColor", m_crGridColor.ToArgb().ToString());
			PARFile.SetKeyValue("Y2DataColor", m_crY2DataColor.ToArgb().ToString());
			PARFile.SetKeyValue("GraphTitle", m_strGraphTitle);
			PARFile.SetKeyValue("Legend", m_bLegend.ToString());
			PARFile.SetKeyValue("Grid", m_bGrid.ToString());
			PARFile.SetKeyValue("LockAspectRatio", m_bLockAspectRatio.ToString());
			PARFile.SetKeyValue("LocX", m_iLocX.ToString());
			PARFile.SetKeyValue("LocY", m_iLocY.ToString());
			PARFile.SetKeyValue("Width", m_iSizeX.ToString());
			PARFile.SetKeyValue("Height", m_iSizeY.ToString());
			PARFile.SetKeyValue("ExternalDataName", m_strExternalDataName);
			PARFile.SetKeyValue("ExternalDataFilePath", m_strExternalDataFilePath);
			// Written as the enum member name, which LoadFromFile turns back with Enum.Parse.
			PARFile.SetKeyValue("ExternalDataAxis", m_eExternalDataAxis.ToString());
		}

		/// <summary>
		/// Writes fifteen keys, each named by the axis prefix plus the setting, such as "XAxisLog",
		/// in the same order LoadAxis reads them.
		/// </summary>
		private static void SaveAxis(PARFile2 PARFile, string strAxis, AxisValues a)
		{
			PARFile.SetKeyValue(strAxis + "Type", a.Type);
			PARFile.SetKeyValue(strAxis + "Name", a.Name);
			PARFile.SetKeyValue(strAxis + "Log", a.Log.ToString());
			PARFile.SetKeyValue(strAxis + "Reverse", a.Reverse.ToString());
			PARFile.SetKeyValue(strAxis + "ScientificLabels", a.ScientificLabels.ToString());
			PARFile.SetKeyValue(strAxis + "NegateValues", a.NegateValues.ToString());
			PARFile.SetKeyValue(strAxis + "InverseValues", a.InverseValues.ToString());
			PARFile.SetKeyValue(strAxis + "ReferenceElectrode", a.ReferenceElectrode);
			PARFile.SetKeyValue(strAxis + "Math", a.Math);
			PARFile.SetKeyValue(strAxis + "Smoothing", a.Smoothing.ToString());
			PARFile.SetKeyValue(strAxis + "NormalizeWithArea", a.NormalizeWithArea.ToString());
			PARFile.SetKeyValue(strAxis + "NormalizeToMass", a.NormalizeToMass.ToString());
			PARFile.SetKeyValue(strAxis + "ManualAdjustment", a.ManualAdjustment.ToString());
			// "R" round-trips the double exactly. Invariant culture writes 0.5 as "0.5" even under
			// a comma-decimal culture, which is what ReadDouble expects.
			PARFile.SetKeyValue(strAxis + "ManualAdjustScaleMin", a.ManualAdjustScaleMin.ToString("R", CultureInfo.InvariantCulture));
			PARFile.SetKeyValue(strAxis + "ManualAdjustScaleMax", a.ManualAdjustScaleMax.ToString("R", CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Reads the Graph&lt;iIndex&gt; section. Each key is read on its own, so a file written by an
		/// older version (no Math, Smoothing, ... keys) loads what it has.
		/// </summary>
		private void LoadFromFile(int iIndex, PARFile2 PARFile)
		{
			// If selecting the section throws, the exception leaves LoadFromFile and the loading
			// constructor; no catch here adds the section.
			PARFile.Tag = "Graph" + iIndex.ToString();

			string s;
			// Read gives null for a missing key, so the field keeps the value it had before the
			// call.
			if ((s = Read(PARFile, "Type")) != null) m_strGraphType = s;
			LoadAxis(PARFile, "XAxis", m_X);
			LoadAxis(PARFile, "YAxis", m_Y);
			LoadAxis(PARFile, "Y2Axis", m_Y2);
			// Read after the three axes, under the unprefixed key; LoadAxis never reads this key.
			ReadBool(PARFile, "Y2Axis", ref m_bY2Axis);
			ReadBool(PARFile, "DataLine", ref m_bDataLine);
			ReadColor(PARFile, "DataLineColor", ref m_crDataLineColor);
			ReadBool(PARFile, "DataSymbol", ref m_bDataSymbol);
			if ((s = Read(PARFile, "DataSymbolType")) != null) m_strDataSymbolType = s;
			ReadColor(PARFile, "DataSymbolColor", ref m_crDataSymbolColor);
			ReadInt(PARFile, "DataSymbolSize", ref m_iDataSymbolSize);
			ReadColor(PARFile, "AnalysisColor", ref m_crAnalysisColor);
			ReadColor(PARFile, "SelectionColor", ref m_crSelectionColor);
			ReadColor(PARFile, "BackgroundColor", ref m_crBackgroundColor);
			ReadColor(PARFile, "GridColor", ref m_crGridColor);
			ReadColor(PARFile, "Y2DataColor", ref m_crY2DataColor);
			if ((s = Read(PARFile, "GraphTitle")) != null) m_strGraphTitle = s;
			ReadBool(PARFile, "Legend", ref m_bLegend);
			ReadBool(PARFile, "Grid", ref m_bGrid);
			ReadBool(PARFile, "LockAspectRatio", ref m_bLockAspectRatio);
			ReadInt(PARFile, "LocX", ref m_iLocX);
			ReadInt(PARFile, "LocY", ref m_iLocY);
			ReadInt(PARFile, "Width", ref m_iSizeX);
			ReadInt(PARFile, "Height", ref m_iSizeY);
			if ((s = Read(PARFile, "ExternalDataName")) != null) m_strExternalDataName = s;
			if ((s = Read(PARFile, "ExternalDataFilePath")) != null) m_strExternalDataFilePath = s;
			// Enum.Parse throws on a name that is not in Graph.eAxis. The empty catch then leaves
			// the axis at eNoAxis, while the name and path read above stay loaded.
			if ((s = Read(PARFile, "ExternalDataAxis")) != null)
			{
				try
				{
					m_eExternalDataAxis = (Graph.eAxis)Enum.Parse(typeof(Graph.eAxis), s);
				}
				catch (Exception)
				{
				}
			}
		}

		private static void LoadAxis(PARFile2 PARFile, string strAxis, AxisValues a)
		{
			string s;
			if ((s = Read(PARFile, strAxis + "Type")) != null) a.Type = s;
			if ((s = Read(PARFile, strAxis + "Name")) != null) a.Name = s;
			ReadBool(PARFile, strAxis + "Log", ref a.Log);
			ReadBool(PARFile, strAxis + "Reverse", ref a.Reverse);
			ReadBool(PARFile, strAxis + "ScientificLabels", ref a.ScientificLabels);
			ReadBool(PARFile, strAxis + "NegateValues", ref a.NegateValues);
			ReadBool(PARFile, strAxis + "InverseValues", ref a.InverseValues);
			if ((s = Read(PARFile, strAxis + "ReferenceElectrode")) != null) a.ReferenceElectrode = s;
			if ((s = Read(PARFile, strAxis + "Math")) != null) a.Math = s;
			// Goes through a local so the value can be clamped after reading: a stored 15 becomes
			// 9, and a missing key keeps the current value.
			int iSmoothing = a.Smoothing;
			ReadInt(PARFile, strAxis + "Smoothing", ref iSmoothing);
			a.Smoothing = ClampSmoothing(iSmoothing);
			ReadBool(PARFile, strAxis + "NormalizeWithArea", ref a.NormalizeWithArea);
			ReadBool(PARFile, strAxis + "NormalizeToMass", ref a.NormalizeToMass);
			ReadBool(PARFile, strAxis + "ManualAdjustment", ref a.ManualAdjustment);
			// Parsed with invariant culture to match SaveAxis; a bad text leaves the default 0 or
			// 1.0.
			ReadDouble(PARFile, strAxis + "ManualAdjustScaleMin", ref a.ManualAdjustScaleMin);
			ReadDouble(PARFile, strAxis + "ManualAdjustScaleMax", ref a.ManualAdjustScaleMax);
		}

		/// <summary>
		/// The key's value, or null when the section lacks it.
		/// </summary>
		private static string Read(PARFile2 PARFile, string strKey)
		{
			// Any exception from GetKeyValue, such as a missing key, becomes null, and each caller
			// treats null as "keep the default".
			try
			{
				return PARFile.GetKeyValue(strKey);
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static void ReadBool(PARFile2 PARFile, string strKey, ref bool bValue)
		{
			bool b;
			string s = Read(PARFile, strKey);
			// bool.TryParse ignores case, so "True" and "true" both load; "1" or "yes" fail and
			// keep the old value.
			if (s != null && bool.TryParse(s.Trim(), out b))
				bValue = b;
		}

		private static void ReadInt(PARFile2 PARFile, string strKey, ref int iValue)
		{
			int i;
			string s = Read(PARFile, strKey);
			if (s != null && int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				iValue = i;
		}

		private static void ReadDouble(PARFile2 PARFile, string strKey, ref double dValue)
		{
			double d;
			string s = Read(PARFile, strKey);
			if (s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				dValue = d;
		}

		private static void ReadColor(PARFile2 PARFile, string strKey, ref Color crValue)
		{
			// A text that does not parse keeps the old colour. The alpha byte comes from the
			// stored int, so -16777216 (0xFF000000) loads as opaque black.
			int i = 0;
			string s = Read(PARFile, strKey);
			if (s != null && int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				crValue = Color.FromArgb(i);
		}

		/// <summary>
		/// Keeps an index inside the ten smoothing entries: -3 gives 0, 10 gives 9, and 4 stays 4.
		/// </summary>
		private static int ClampSmoothing(int iValue)
		{
			if (iValue < 0)
				return 0;
			if (iValue >= s_strSmoothing.Length)
				return s_strSmoothing.Length - 1;
			return iValue;
		}
		#endregion

		#region Controls <-> class values
		/// <summary>
		/// Puts the class values into the dialog's controls.
		/// </summary>
		public void SetControlValuesToClassValues()
		{
			// Runs first because it clears the electrode combos; SetAxisControls then selects, or
			// adds back, each axis's own value.
			FillReferenceElectrodes();

			SetAxisControls(m_ctlX, m_X);
			SetAxisControls(m_ctlY, m_Y);
			SetAxisControls(m_ctlY2, m_Y2);

			chkY2Axis.Checked = m_bY2Axis;
			SetColorButton(btnY2DataColor, m_crY2DataColor);
			chkDataLine.Checked = m_bDataLine;
			SetColorButton(btnDataLineColor, m_crDataLineColor);
			chkDataSymbol.Checked = m_bDataSymbol;
			SelectOrAdd(cbDataSymbolType, m_strDataSymbolType);
			SetColorButton(btnDataSymbolColor, m_crDataSymbolColor);
			// NumericUpDown throws when Value is outside 1 to 20, so the stored size is clamped
			// first: 0 shows as 1, and 35 as 20.
			nudDataSymbolSize.Value = Math.Max(nudDataSymbolSize.Minimum, Math.Min(nudDataSymbolSize.Maximum, m_iDataSymbolSize));
			tbGraphTitle.Text = m_strGraphTitle;
			chkLegend.Checked = m_bLegend;
			chkGrid.Checked = m_bGrid;
			chkLockAspectRatio.Checked = m_bLockAspectRatio;
			SetColorButton(btnAnalysisColor, m_crAnalysisColor);
			SetColorButton(btnSelectionColor, m_crSelectionColor);
			SetColorButton(btnBackgroundColor, m_crBackgroundColor);
			SetColorButton(btnGridColor, m_crGridColor);
			// Setting Checked raises CheckedChanged only when the state changes, so this call
			// covers controls whose state stayed the same.
			UpdateEnabled();
		}

		private void SetAxisControls(AxisControls c, AxisValues a)
		{
			// Changing the selection fires cbType_SelectedIndexChanged, which can overwrite the
			// name box. The stored name is written after it, so the file's name wins.
			SelectOrAdd(c.cbType, a.Type);
			c.strLastType = a.Type;
			c.tbName.Text = a.Name;
			c.chkLog.Checked = a.Log;
			c.chkReverse.Checked = a.Reverse;
			c.chkScientificLabels.Checked = a.ScientificLabels;
			c.chkNegateValues.Checked = a.NegateValues;
			c.chkInverseValues.Checked = a.InverseValues;
			c.chkNormalizeWithArea.Checked = a.NormalizeWithArea;
			c.chkNormalizeToMass.Checked = a.NormalizeToMass;
			c.tbMath.Text = a.Math;
			// The clamp keeps SelectedIndex inside the combo's ten items; a value outside them
			// would throw.
			c.cbSmoothing.SelectedIndex = ClampSmoothing(a.Smoothing);
			// An electrode that is not in the registry list is appended, so a value loaded from a
			// file still shows and is saved back unchanged.
			SelectOrAdd(c.cbReferenceElectrode, a.ReferenceElectrode);
			c.chkManual.Checked = a.ManualAdjustment;
			// Shown in the user's culture; ParseDouble tries that culture first when the value is
			// read back.
			c.tbMin.Text = a.ManualAdjustScaleMin.ToString("G", CultureInfo.CurrentCulture);
			c.tbMax.Text = a.ManualAdjustScaleMax.ToString("G", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Checks the controls; shows a message and returns false when a scale limit is not a number.
		/// </summary>
		private bool ValidateControls()
		{
			// An axis's position in this array equals its tab index, because InitializeComponent
			// adds the X, Y and Y2 tabs first.
			AxisControls[] all = new AxisControls[] { m_ctlX, m_ctlY, m_ctlY2 };
			foreach (AxisControls c in all)
			{
				double dMin, dMax;
				// Both limits are checked even when Manual is off, because GetAxisControls stores
				// them either way.
				if (!ParseDouble(c.tbMin.Text, out dMin) || !ParseDouble(c.tbMax.Text, out dMax))
				{
					tabControl1.SelectedIndex = Array.IndexOf(all, c);
					MessageBox.Show(this, "The scale limits must be numbers.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
				// Only a manual scale needs an ordered range. Equal limits, such as 1 and 1, are
				// rejected, since dMin < dMax is false.
				if (c.chkManual.Checked && !(dMin < dMax))
				{
					tabControl1.SelectedIndex = Array.IndexOf(all, c);
					MessageBox.Show(this, "The scale minimum must be less than the maximum.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Copies the controls into the class values; call ValidateControls first.
		/// </summary>
		private void SetClassValuesToControlValues()
		{
			// Every scale text must parse by now; ValidateControls ensures it in both button
			// handlers.
			GetAxisControls(m_ctlX, m_X);
			GetAxisControls(m_ctlY, m_Y);
			GetAxisControls(m_ctlY2, m_Y2);
			m_bY2Axis = chkY2Axis.Checked;
			// Tag holds the picked colour with its own alpha, while BackColor holds an opaque
			// copy, so reading Tag keeps the alpha that is saved.
			m_crY2DataColor = (Color)btnY2DataColor.Tag;
			m_bDataLine = chkDataLine.Checked;
			m_crDataLineColor = (Color)btnDataLineColor.Tag;
			m_bDataSymbol = chkDataSymbol.Checked;
			// The combo is a drop-down list, so Text is the selected symbol name.
			m_strDataSymbolType = cbDataSymbolType.Text;
			m_crDataSymbolColor = (Color)btnDataSymbolColor.Tag;
			m_iDataSymbolSize = (int)nudDataSymbolSize.Value;
			m_strGraphTitle = tbGraphTitle.Text;
			m_bLegend = chkLegend.Checked;
			m_bGrid = chkGrid.Checked;
			m_bLockAspectRatio = chkLockAspectRatio.Checked;
			m_crAnalysisColor = (Color)btnAnalysisColor.Tag;
			m_crSelectionColor = (Color)btnSelectionColor.Tag;
			m_crBackgroundColor = (Color)btnBackgroundColor.Tag;
			m_crGridColor = (Color)btnGridColor.Tag;
		}

		private void GetAxisControls(AxisControls c, AxisValues a)
		{
			a.Type = c.cbType.Text;
			a.Name = c.tbName.Text;
			a.Log = c.chkLog.Checked;
			a.Reverse = c.chkReverse.Checked;
			a.ScientificLabels = c.chkScientificLabels.Checked;
			a.NegateValues = c.chkNegateValues.Checked;
			a.InverseValues = c.chkInverseValues.Checked;
			a.NormalizeWithArea = c.chkNormalizeWithArea.Checked;
			a.NormalizeToMass = c.chkNormalizeToMass.Checked;
			a.Math = c.tbMath.Text.Trim();
			// SelectedIndex is -1 when nothing is selected; the clamp turns that into 0, "None".
			a.Smoothing = ClampSmoothing(c.cbSmoothing.SelectedIndex);
			a.ReferenceElectrode = c.cbReferenceElectrode.Text;
			a.ManualAdjustment = c.chkManual.Checked;
			// The return value is not checked, because validation has already shown both texts
			// parse.
			ParseDouble(c.tbMin.Text, out a.ManualAdjustScaleMin);
			ParseDouble(c.tbMax.Text, out a.ManualAdjustScaleMax);
		}

		/// <summary>
		/// Under a German culture "1,5" parses on the first try. "1.5" fails there, since Float
		/// allows no group separators, and then parses with the invariant culture. A text neither
		/// culture accepts returns false.
		/// </summary>
		private static bool ParseDouble(string s, out double d)
		{
			return double.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out d)
				|| double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
		}

		/// <summary>
		/// The combos are drop-down lists and can only show their own items, so a value that is not
		/// in the list is appended and then selected; null counts as "".
		/// </summary>
		private static void SelectOrAdd(ComboBox cb, string strValue)
		{
			if (strValue == null)
				strValue = "";
			int i = cb.Items.IndexOf(strValue);
			if (i < 0)
				i = cb.Items.Add(strValue);
			cb.SelectedIndex = i;
		}

		private static void SetColorButton(Button btn, Color cr)
		{
			// The colour lives in Tag, which SetClassValuesToControlValues and ColorButton_Click
			// read back.
			btn.Tag = cr;
			// A control's background must be opaque; the stored colour keeps its own alpha.
			btn.BackColor = Color.FromArgb(255, cr);
		}

		/// <summary>
		/// The reference electrodes of the registry list (the names Graph looks up), plus
		/// "(unspecified)"; each axis keeps its own value even when the list lacks it.
		/// </summary>
		private void FillReferenceElectrodes()
		{
			// Names are collected before the combos are touched, so a registry failure still
			// leaves "(unspecified)" in every list.
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			names.Add("(unspecified)");
			try
			{
				// CreateSubKey creates the key when it is missing. Any registry exception is
				// swallowed, and the list keeps only "(unspecified)" and any names already read.
				RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL\\RefElectrodes");
				foreach (string s in key.GetValueNames())
				{
					// A value name holding the culture's decimal separator, such as a comma, gets
					// a point instead; names that are equal after that are added once.
					string strName = s.Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
					if (!names.Contains(strName))
						names.Add(strName);
				}
				key.Close();
			}
			catch (Exception)
			{
			}
			foreach (AxisControls c in new AxisControls[] { m_ctlX, m_ctlY, m_ctlY2 })
			{
				// Rebuilt on every fill, so electrodes added by SelectOrAdd on an earlier showing
				// are dropped until SetAxisControls adds the current value back.
				c.cbReferenceElectrode.Items.Clear();
				foreach (string s in names)
					c.cbReferenceElectrode.Items.Add(s);
			}
		}

		/// <summary>
		/// The scale limits are editable only with Manual ticked, and the colour and symbol
		/// controls only with their line or symbol box ticked.
		/// </summary>
		private void UpdateEnabled()
		{
			foreach (AxisControls c in new AxisControls[] { m_ctlX, m_ctlY, m_ctlY2 })
			{
				c.tbMin.Enabled = c.chkManual.Checked;
				c.tbMax.Enabled = c.chkManual.Checked;
			}
			btnDataLineColor.Enabled = chkDataLine.Checked;
			cbDataSymbolType.Enabled = chkDataSymbol.Checked;
			btnDataSymbolColor.Enabled = chkDataSymbol.Checked;
			nudDataSymbolSize.Enabled = chkDataSymbol.Checked;
		}
		#endregion

		#region Dialog
		/// <summary>
		/// Builds the five tabs in code. The three axis tabs must come first, in X, Y, Y2 order,
		/// because ValidateControls uses an axis's array position as its tab index. chkY2Axis is
		/// created before the Y2 tab, which places it on that tab.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			tabControl1 = new TabControl();
			tabControl1.Location = new Point(8, 8);
			tabControl1.Size = new Size(424, 368);

			m_ctlX = BuildAxisTab(Strings.XAxis, null);
			chkY2Axis = new CheckBox();
			m_ctlY = BuildAxisTab(Strings.YAxis, null);
			m_ctlY2 = BuildAxisTab(Strings.Y2Axis, chkY2Axis);

			// Data tab: line and symbols.
			TabPage tpData = new TabPage(Strings.Line + " / " + Strings.Symbol);
			chkDataLine = AddCheck(tpData, Strings.Line, 12, 16);
			btnDataLineColor = AddColorButton(tpData, Strings.ColorColon, 200, 12);
			chkDataSymbol = AddCheck(tpData, Strings.Symbols, 12, 56);
			btnDataSymbolColor = AddColorButton(tpData, Strings.ColorColon, 200, 52);
			AddLabel(tpData, Strings.SymbolColon, 28, 90);
			cbDataSymbolType = new ComboBox();
			cbDataSymbolType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbDataSymbolType.Location = new Point(120, 86);
			cbDataSymbolType.Size = new Size(150, 21);
			cbDataSymbolType.Items.AddRange(new object[] { Strings.Rectangle, Strings.Circle, Strings.Cross, Strings.Star,
				Strings.Triangle, Strings.Diamond, Strings.DiagCross, Strings.DownTriangle });
			tpData.Controls.Add(cbDataSymbolType);
			AddLabel(tpData, Strings.Size + ":", 28, 122);
			nudDataSymbolSize = new NumericUpDown();
			nudDataSymbolSize.Location = new Point(120, 118);
			nudDataSymbolSize.Size = new Size(60, 20);
			nudDataSymbolSize.Minimum = 1;
			nudDataSymbolSize.Maximum = 20;
			tpData.Controls.Add(nudDataSymbolSize);
			chkDataLine.CheckedChanged += new EventHandler(this.Control_CheckedChanged);
			chkDataSymbol.CheckedChanged += new EventHandler(this.Control_CheckedChanged);
			tabControl1.TabPages.Add(tpData);

			// Graph tab: title, legend, grid and the other colours.
			TabPage tpGraph = new TabPage(Strings.Title + " / " + Strings.MiscellaneousColors);
			AddLabel(tpGraph, Strings.Title + ":", 12, 16);
			tbGraphTitle = new TextBox();
			tbGraphTitle.Location = new Point(120, 12);
			tbGraphTitle.Size = new Size(280, 20);
			tpGraph.Controls.Add(tbGraphTitle);
			chkLegend = AddCheck(tpGraph, Strings.Legend, 12, 48);
			chkGrid = AddCheck(tpGraph, Strings.Grid, 12, 76);
			chkLockAspectRatio = AddCheck(tpGraph, "Lock " + Strings.AspectRatio, 12, 104);
			AddLabel(tpGraph, Strings.Analysis + ":", 12, 148);
			btnAnalysisColor = AddColorButton(tpGraph, null, 120, 144);
			AddLabel(tpGraph, Strings.Selection + ":", 12, 180);
			btnSelectionColor = AddColorButton(tpGraph, null, 120, 176);
			AddLabel(tpGraph, Strings.Background + ":", 12, 212);
			btnBackgroundColor = AddColorButton(tpGraph, null, 120, 208);
			AddLabel(tpGraph, Strings.Grid + ":", 12, 244);
			btnGridColor = AddColorButton(tpGraph, null, 120, 240);
			tabControl1.TabPages.Add(tpGraph);

			btnOK = new Button();
			btnOK.Text = Strings.OK;
			btnOK.Location = new Point(194, 384);
			btnOK.Size = new Size(75, 23);
			btnOK.Click += new EventHandler(this.btnOK_Click);
			btnCancel = new Button();
			btnCancel.Text = Strings.Cancel;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(275, 384);
			btnCancel.Size = new Size(75, 23);
			btnApply = new Button();
			btnApply.Text = "Apply";
			btnApply.Location = new Point(356, 384);
			btnApply.Size = new Size(75, 23);
			btnApply.Visible = false;
			btnApply.Click += new EventHandler(this.btnApply_Click);

			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new Size(440, 416);
			this.Controls.Add(tabControl1);
			this.Controls.Add(btnOK);
			this.Controls.Add(btnCancel);
			this.Controls.Add(btnApply);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = (m_strName == null || m_strName == "") ? Strings.GraphProperties : Strings.GraphPropertiesFor + " " + m_strName;
			this.VisibleChanged += new EventHandler(this.GraphProperties_VisibleChanged);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Lays out one axis tab from the top down, moving y row by row. A non-null chkShow, passed
		/// only for Y2, adds the show box and the Y2 colour button and moves every row down by 28.
		/// </summary>
		private AxisControls BuildAxisTab(string strTitle, CheckBox chkShow)
		{
			AxisControls c = new AxisControls();
			TabPage tp = new TabPage(strTitle);
			int y = 10;
			if (chkShow != null)
			{
				chkShow.Text = strTitle;
				chkShow.Location = new Point(12, y);
				chkShow.Size = new Size(120, 20);
				tp.Controls.Add(chkShow);
				// Assigns the btnY2DataColor field, so only one axis tab may get a show box.
				btnY2DataColor = AddColorButton(tp, Strings.ColorColon, 200, y - 2);
				y += 28;
			}
			AddLabel(tp, Strings.Type + ":", 12, y + 3);
			c.cbType.DropDownStyle = ComboBoxStyle.DropDownList;
			c.cbType.Location = new Point(140, y);
			c.cbType.Size = new Size(264, 21);
			c.cbType.MaxDropDownItems = 20;
			// Skips blank and repeated data types, so "E,,E" gives one entry.
			foreach (string s in m_strDataTypes)
			{
				if (s.Trim() != "" && !c.cbType.Items.Contains(s))
					c.cbType.Items.Add(s);
			}
			// Attached before the first fill, so SetControlValuesToClassValues also fires it.
			c.cbType.SelectedIndexChanged += new EventHandler(this.cbType_SelectedIndexChanged);
			// Lets the shared type handler find the axis a combo belongs to.
			c.cbType.Tag = c;
			tp.Controls.Add(c.cbType);
			y += 28;
			AddLabel(tp, Strings.Name + ":", 12, y + 3);
			c.tbName.Location = new Point(140, y);
			c.tbName.Size = new Size(264, 20);
			tp.Controls.Add(c.tbName);
			y += 30;

			PlaceCheck(tp, c.chkLog, Strings.Log, 12, y);
			PlaceCheck(tp, c.chkReverse, Strings.ReverseAxis, 200, y);
			y += 24;
			PlaceCheck(tp, c.chkScientificLabels, "Scientific Labels", 12, y);
			PlaceCheck(tp, c.chkNegateValues, Strings.NegateValues, 200, y);
			y += 24;
			PlaceCheck(tp, c.chkInverseValues, "Inverse Values", 12, y);
			PlaceCheck(tp, c.chkNormalizeWithArea, Strings.NormalizeWithArea, 200, y);
			y += 24;
			PlaceCheck(tp, c.chkNormalizeToMass, Strings.NormalizeToMass, 12, y);
			y += 30;

			AddLabel(tp, Strings.Math + ":", 12, y + 3);
			c.tbMath.Location = new Point(140, y);
			c.tbMath.Size = new Size(264, 20);
			tp.Controls.Add(c.tbMath);
			y += 28;
			AddLabel(tp, Strings.Smoothing + ":", 12, y + 3);
			c.cbSmoothing.DropDownStyle = ComboBoxStyle.DropDownList;
			c.cbSmoothing.Location = new Point(140, y);
			c.cbSmoothing.Size = new Size(264, 21);
			c.cbSmoothing.Items.AddRange(s_strSmoothing);
			tp.Controls.Add(c.cbSmoothing);
			y += 28;
			AddLabel(tp, Strings.ReferenceElectrode + ":", 12, y + 3);
			c.cbReferenceElectrode.DropDownStyle = ComboBoxStyle.DropDownList;
			c.cbReferenceElectrode.Location = new Point(140, y);
			c.cbReferenceElectrode.Size = new Size(264, 21);
			tp.Controls.Add(c.cbReferenceElectrode);
			y += 32;

			PlaceCheck(tp, c.chkManual, Strings.Manual, 12, y);
			// Narrows the box from PlaceCheck's 180 pixels so it ends before the Min label at x
			// 140.
			c.chkManual.Width = 110;
			c.chkManual.CheckedChanged += new EventHandler(this.Control_CheckedChanged);
			AddLabel(tp, "Min:", 140, y + 3);
			c.tbMin.Location = new Point(176, y);
			c.tbMin.Size = new Size(84, 20);
			tp.Controls.Add(c.tbMin);
			AddLabel(tp, "Max:", 282, y + 3);
			c.tbMax.Location = new Point(320, y);
			c.tbMax.Size = new Size(84, 20);
			tp.Controls.Add(c.tbMax);

			tabControl1.TabPages.Add(tp);
			return c;
		}

		private static void PlaceCheck(Control parent, CheckBox chk, string strText, int x, int y)
		{
			chk.Text = strText;
			chk.Location = new Point(x, y);
			chk.Size = new Size(180, 20);
			parent.Controls.Add(chk);
		}

		private static CheckBox AddCheck(Control parent, string strText, int x, int y)
		{
			CheckBox chk = new CheckBox();
			PlaceCheck(parent, chk, strText, x, y);
			return chk;
		}

		private static void AddLabel(Control parent, string strText, int x, int y)
		{
			Label lbl = new Label();
			lbl.Text = strText;
			lbl.Location = new Point(x, y);
			lbl.AutoSize = true;
			parent.Controls.Add(lbl);
		}

		/// <summary>
		/// With a label, the button moves 50 pixels right. Tag starts as Black so the Color casts
		/// work even before SetColorButton runs.
		/// </summary>
		private Button AddColorButton(Control parent, string strLabel, int x, int y)
		{
			if (strLabel != null)
			{
				AddLabel(parent, strLabel, x, y + 5);
				x += 50;
			}
			Button btn = new Button();
			btn.Location = new Point(x, y);
			btn.Size = new Size(60, 23);
			btn.FlatStyle = FlatStyle.Flat;
			btn.Tag = Color.Black;
			btn.Click += new EventHandler(this.ColorButton_Click);
			parent.Controls.Add(btn);
			return btn;
		}

		private void ColorButton_Click(object sender, EventArgs e)
		{
			Button btn = (Button)sender;
			using (ColorDialog dlg = new ColorDialog())
			{
				// The picker opens on the stored colour; Cancel leaves the button and its Tag
				// unchanged.
				dlg.Color = (Color)btn.Tag;
				dlg.FullOpen = true;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					SetColorButton(btn, dlg.Color);
				}
			}
		}

		/// <summary>
		/// A new axis type renames the axis too, unless the user gave it a name of their own.
		/// </summary>
		private void cbType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// For example, type "I" with name "I" switched to "E" renames the axis "E". A typed
			// name such as "Anode" stays; an empty name always follows the type.
			ComboBox cb = (ComboBox)sender;
			AxisControls c = cb.Tag as AxisControls;
			if (c == null)
				return;
			if (c.tbName.Text == "" || c.tbName.Text == c.strLastType)
			{
				c.tbName.Text = cb.Text;
			}
			c.strLastType = cb.Text;
		}

		private void Control_CheckedChanged(object sender, EventArgs e)
		{
			// One handler serves the line, symbol and every Manual box, since UpdateEnabled
			// recomputes all enabled states.
			UpdateEnabled();
		}

		private void GraphProperties_VisibleChanged(object sender, EventArgs e)
		{
			// Each showing starts from the class values, so a cancelled edit leaves no trace.
			if (this.Visible)
			{
				// Runs on every show, including the first ShowDialog, after the values were
				// already filled by the constructor.
				SetControlValuesToClassValues();
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// btnOK has no DialogResult of its own, so failed validation keeps the dialog open;
			// setting DialogResult below closes it.
			if (ValidateControls())
			{
				SetClassValuesToControlValues();
				this.DialogResult = DialogResult.OK;
			}
		}

		private void btnApply_Click(object sender, EventArgs e)
		{
			if (ValidateControls())
			{
				// Apply commits to the fields just like OK but leaves the dialog open; Cancel
				// afterwards does not undo what was applied.
				SetClassValuesToControlValues();
				if (m_ApplyGraph != null)
				{
					// Called only after the fields hold the new values, so the graph reads the
					// values just applied.
					m_ApplyGraph.ApplyNewProperties();
				}
			}
		}
		#endregion
	}
}
