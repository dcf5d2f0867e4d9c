/*
 * Builds one GraphProperties object that holds the default look of a graph for a numbered
 * experiment type. The constructor creates the properties with the data's type list.
 * CreateProperties then writes a shared set of axis, color, symbol and size defaults, and
 * overrides the axis types and names, plus a few style flags, for the chosen type index. Callers
 * read the finished object through Properties, and nothing is recomputed after construction.
 */
using System;
using System.Drawing;
using PowerSTAT.Languages;			// for local language support

namespace PowerSTAT
{
	// defines the properties of each of the default graph types
	public class DefaultGraphs
	{
		/// <summary>
		/// Used only by the constructor, to hand its data type list to GraphProperties.
		/// </summary>
		private Data						m_Data;
	    private GraphProperties				m_GraphProperties;

		/// <summary>
		/// iTypeIndex selects the per-experiment overrides. data must be a VersaSTATData: the cast
		/// throws InvalidCastException for any other Data subtype, and a null data fails when
		/// DataTypesList is read.
		/// </summary>
		public DefaultGraphs( int iTypeIndex, Data data )
		{
			m_Data = data;
			// The properties object must exist before CreateProperties runs, because that method
			// writes into it rather than replacing it.
			m_GraphProperties = new GraphProperties("Default Graph", 0, ((VersaSTATData)m_Data).DataTypesList);
			CreateProperties(iTypeIndex);
		}

		/// <summary>
		/// Returns the same instance on every call, so a change made by one caller is seen by every
		/// other holder.
		/// </summary>
		public GraphProperties Properties
		{
			get{ return m_GraphProperties; }
		}

		#region Private Subroutines
		/// <summary>
		/// Works in two stages: common defaults first, then a switch that overwrites only what
		/// differs for the type. The shared values must stay above the switch, or they would wipe
		/// out the overrides. An index outside 1 to 18 gets only the common defaults, and its X and
		/// Y axis types and names keep whatever GraphProperties started with.
		/// </summary>
		private void CreateProperties(int iTypeIndex)
		{
			/*
			 *  Standard Defaults
			 */
			m_GraphProperties.YAxisLog						= false;
			m_GraphProperties.YAxisReverse					= false;
			m_GraphProperties.YAxisScientificLabels			= false;
			m_GraphProperties.YAxisReferenceElectrode		= "(unspecified) (0 Volts)";
			m_GraphProperties.XAxisLog						= false;
			m_GraphProperties.XAxisReverse					= false;
			m_GraphProperties.XAxisScientificLabels			= false;
			m_GraphProperties.XAxisReferenceElectrode		= "(unspecified) (0 Volts)";
			// The second Y axis is off by default, and among the cases below only type 18 turns it
			// on. Until then, the type, name and color set here have no visible effect.
			m_GraphProperties.Y2Axis						= false;
			m_GraphProperties.Y2AxisType					= "Potential (V)";
			m_GraphProperties.Y2AxisName					= "Potential (V)";
			m_GraphProperties.Y2AxisLog						= false;
			m_GraphProperties.Y2AxisReverse					= false;
			m_GraphProperties.Y2AxisScientificLabels		= false;
			m_GraphProperties.Y2AxisReferenceElectrode		= "(unspecified) (0 Volts)";
			// A line is drawn and symbols are hidden by default. Several cases flip these flags:
			// type 15 ends with DataLine false and DataSymbol true, while type 8 keeps the line
			// and adds symbols.
			m_GraphProperties.DataLine						= true;
			m_GraphProperties.DataLineColor					= Color.FromName( "RoyalBlue" );
			m_GraphProperties.DataSymbol					= false;
			m_GraphProperties.DataSymbolType				= Strings.Circle;
			m_GraphProperties.DataSymbolColor				= Color.FromName( "RoyalBlue" );
			m_GraphProperties.DataSymbolSize				= 2;
			m_GraphProperties.AnalysisColor					= Color.FromName( "MediumOrchid" );
			m_GraphProperties.SelectionColor				= Color.FromName( "Red" );
			m_GraphProperties.BackgroundColor				= Color.FromName( "White" );
			m_GraphProperties.GridColor						= Color.FromName( "MediumAquamarine" );
			m_GraphProperties.Y2DataColor					= Color.FromName( "Green" );
			m_GraphProperties.GraphTitle					= "";
			m_GraphProperties.Legend						= false;
			m_GraphProperties.Grid							= true;
			m_GraphProperties.LockAspectRatio				= false;
			// No case changes this placement and the 550 by 350 size, so every type starts at the
			// same spot and size.
			m_GraphProperties.LocX							= 1;
			m_GraphProperties.LocY							= 1;
			m_GraphProperties.SizeX							= 550;
			m_GraphProperties.SizeY							= 350;

			/*
			 *  Type-Specific Settings
			 */
			switch ( iTypeIndex )
			{
				// Each case sets Type and Name to the same text, except type 18, where Name
				// carries the disk or ring label and Type stays the plain quantity.
				case 1:			// Potential Scan (LSV, CV, SCV)
					m_GraphProperties.YAxisType				= "Current (A)";
					m_GraphProperties.YAxisName				= "Current (A)";
					m_GraphProperties.XAxisType				= "Potential (V)";
					m_GraphProperties.XAxisName				= "Potential (V)";
					break;
				case 2:			// Time Scan (OCV)
					m_GraphProperties.YAxisType				= "Potential (V)";
					m_GraphProperties.YAxisName				= "Potential (V)";
					m_GraphProperties.XAxisType				= "Elapsed Time (s)";
					m_GraphProperties.XAxisName				= "Elapsed Time (s)";
					break;
				case 3:			// Chronoamperometry (CA)
					m_GraphProperties.YAxisType				= "Current (A)";
					m_GraphProperties.YAxisName				= "Current (A)";
					m_GraphProperties.XAxisType				= "Elapsed Time (s)";
					m_GraphProperties.XAxisName				= "Elapsed Time (s)";
					break;
				case 4:			// Chronocoulometry (CC)
					m_GraphProperties.YAxisType				= "Charge (c)";
					m_GraphProperties.YAxisName				= "Charge (c)";
					m_GraphProperties.XAxisType				= "Elapsed Time (s)";
					m_GraphProperties.XAxisName				= "Elapsed Time (s)";
					break;
				case 5:			// Differential Pulse Voltammetry (DPV)
					m_GraphProperties.YAxisType				= "Delta I (F-R) (A)";
					m_GraphProperties.YAxisName				= "Delta I (F-R) (A)";
					m_GraphProperties.XAxisType				= "Potential (V)";
					m_GraphProperties.XAxisName				= "Potential (V)";
					break;
				case 6:			// Galvanostatic Potential Sequence (GPS)
					m_GraphProperties.YAxisType				= "Potential (V)";
					m_GraphProperties.YAxisName				= "Potential (V)";
					m_GraphProperties.XAxisType				= "Current (A)";
					m_GraphProperties.XAxisName				= "Current (A)";
					break;
				case 7:			// Galvanostatic Sweep (GS)
					m_GraphProperties.YAxisType				= "Potential (V)";
					m_GraphProperties.YAxisName				= "Potential (V)";
					m_GraphProperties.XAxisType				= "Current (A)";
					m_GraphProperties.XAxisName				= "Current (A)";
					// DataLine is already true from the defaults, so this case shows the line and
					// symbols together on a logarithmic current axis.
					m_GraphProperties.XAxisLog				= true;
					m_GraphProperties.DataLine				= true;
					m_GraphProperties.DataSymbol			= true;
					break;
				case 8:			// Impedance Spectroscopy Frequency Scan (PEIS)
					m_GraphProperties.YAxisType				= "|Z| (ohms)";
					m_GraphProperties.YAxisName				= "|Z| (ohms)";
					m_GraphProperties.XAxisType				= "Frequency (Hz)";
					m_GraphProperties.XAxisName				= "Frequency (Hz)";
					m_GraphProperties.DataSymbol			= true;
					// Both axes are logarithmic, and the line stays on from the defaults, so
					// points and line are drawn together.
					m_GraphProperties.XAxisLog				= true;
					m_GraphProperties.YAxisLog				= true;
					break;
				case 9:			// Normal Pulse Voltammetry (NPV)
					m_GraphProperties.YAxisType				= "Delta I (R-F) (A)";
					m_GraphProperties.YAxisName				= "Delta I (R-F) (A)";
					m_GraphProperties.XAxisType				= "Potential (V)";
					m_GraphProperties.XAxisName				= "Potential (V)";
					break;
				case 10:		// Impedance Spectroscopy Time Scan (GEIS)
					m_GraphProperties.DataSymbol			= true;
					m_GraphProperties.YAxisType				= "I RMS (A)";
					m_GraphProperties.YAxisName				= "I RMS (A)";
					m_GraphProperties.XAxisType				= "Elapsed Time (s)";
					m_GraphProperties.XAxisName				= "Elapsed Time (s)";
					break;
				case 11:         // Staircase Cyclic Voltammetry (SCCV)
					m_GraphProperties.DataLine               = false;
					m_GraphProperties.DataSymbol             = true;
					m_GraphProperties.YAxisType              = "Potential (V)";
					m_GraphProperties.YAxisName              = "Potential (V)";
					m_GraphProperties.XAxisType              = "Current (A)";
					m_GraphProperties.XAxisName              = "Current (A)";
					break;
				// Locking the aspect ratio gives Zre and Zim the same scale. YAxisNegateValues is
				// set only in this case; the other types leave it as GraphProperties started.
				case 12:        // Nyquist Plot (GEIS and PEIS)
					m_GraphProperties.YAxisType              = "Zim (ohms)";
					m_GraphProperties.YAxisName              = "Zim (ohms)";
					m_GraphProperties.XAxisType              = "Zre (ohms)";
					m_GraphProperties.XAxisName              = "Zre (ohms)";
					m_GraphProperties.DataSymbol             = true;
					m_GraphProperties.LockAspectRatio        = true;
					m_GraphProperties.YAxisNegateValues      = true;
					break;
				case 13:		// Potential Energy Plot (Energy Test)
					m_GraphProperties.YAxisType				= "Potential (V)";
					m_GraphProperties.YAxisName				= "Potential (V)";
					m_GraphProperties.XAxisType				= "Energy (Wh)";
					m_GraphProperties.XAxisName				= "Energy (Wh)";
					break;
				case 14:		// Mott-Schottky Plot
					m_GraphProperties.YAxisType				= "1/C² (F)";
					m_GraphProperties.YAxisName				= "1/C² (F)";
					m_GraphProperties.XAxisType				= "Potential (V)";
					m_GraphProperties.XAxisName				= "Potential (V)";
					break;
				case 15:		// Potential Capacity Plot (BATTERY)
					m_GraphProperties.YAxisType				= "Potential (V)";
					m_GraphProperties.YAxisName				= "Potential (V)";
					m_GraphProperties.XAxisType				= "|Capacity| (Ah)";
					m_GraphProperties.XAxisName				= "|Capacity| (Ah)";
					m_GraphProperties.DataLine				= false;
					m_GraphProperties.DataSymbol			= true;
					break;
				case 16:		// Capacity Plot (BATTERY)
					m_GraphProperties.YAxisType				= "|Capacity| (mAh)";
					m_GraphProperties.YAxisName				= "|Capacity| (mAh)";
					m_GraphProperties.XAxisType				= "Cycle Number";
					m_GraphProperties.XAxisName				= "Cycle Number";
					break;
				case 17:		// Coulombic Efficiency Plot (BATTERY)
					m_GraphProperties.YAxisType				= "Coulombic Efficiency";
					m_GraphProperties.YAxisName				= "Coulombic Efficiency";
					m_GraphProperties.XAxisType				= "Cycle Number";
					m_GraphProperties.XAxisName				= "Cycle Number";
					break;

				case 18:
					// GraphType is assigned only here; every other type leaves it at its initial
					// value.
					m_GraphProperties.GraphType = "RRDE";	// Rotating Ring Disk Electrode (RRDE)
					m_GraphProperties.YAxisType = "Current (A)";
					m_GraphProperties.YAxisName = "Disk Current (A)";
					m_GraphProperties.XAxisType = "Potential (V)";
					m_GraphProperties.XAxisName = "Potential (V)";
					m_GraphProperties.Y2AxisType = "Current (A)";
					m_GraphProperties.Y2AxisName = "Ring Current (A)";
					// Black sets the ring-current trace apart from the RoyalBlue disk data plotted
					// against the same potential axis.
					m_GraphProperties.Y2DataColor = Color.FromName("Black");
					m_GraphProperties.Y2Axis = true;
					break;
			}
		}
		#endregion Private Subroutines
	}
}
