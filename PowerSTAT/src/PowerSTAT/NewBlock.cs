/*
 * Shows a modal dialog from which the user picks one action out of seven list views (voltammetry,
 * corrosion, impedance and energy techniques, pre-experiment, sequence and interface actions), or
 * picks a .par file to take actions from. The designer creates every item DimGray and each group
 * header Maroon. The constructor then paints black those items the opened device supports, and
 * black is the only colour that counts as selectable. Click handlers clear the selection in every
 * other list, and UpdateOKButton enables OK only for a black item. After the dialog closes, the
 * caller can read the chosen action's Tag through GetSelectedAction, or the chosen file through
 * GetActionsFilePath when bUseFilePath is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Remoting;
using PowerSTAT;
using System.Data;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// An item's enabled state is held only in its ForeColor. UpdateOKButton and every double-click
	/// handler accept an item only when its colour equals Color.Black, so enabling a new item means
	/// painting it black in the constructor.
	/// </summary>
	public class NewBlock : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Index 0 is the Maroon "Voltammetry:" header, which is never painted black. Indices 1 to
		/// 19 are the techniques in designer order, and the constructor addresses them by these
		/// fixed positions.
		/// </summary>
		private System.Windows.Forms.ListView lvVoltammetry;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		/// <summary>
		/// Holds five pre-experiment items at indices 0 to 4 and has no header row, so the
		/// constructor's loops over it enable every item.
		/// </summary>
		private System.Windows.Forms.ListView listView3;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// Holds ten sequence items at indices 0 to 9. The constructor enables them by position, so
		/// inserting an item here would shift which action each index enables.
		/// </summary>
		private System.Windows.Forms.ListView listView5;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.Button btnFromFile;
		/// <summary>
		/// Supplies the Capabilities bit word, the PMC200 flag and the BRILAVEL4000Family flag.
		/// Only the constructor reads it.
		/// </summary>
		private Device m_OpenDevice;
		private System.Windows.Forms.ListView lvCorrosion;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ListView lvImpedance;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private ListView lvEnergy;
		private ColumnHeader ColumnHeaderEnergy;
		private ListView lvInterfaceActions;
		private ColumnHeader columnHeader4;
		/// <summary>
		/// Set to true only when btnFromFile_Click gets a file from the open dialog, and nothing
		/// here clears it again.
		/// </summary>
		public bool bUseFilePath;
		/// <summary>
		/// Stays empty until a file is chosen in btnFromFile_Click. GetActionsFilePath returns it
		/// unchanged.
		/// </summary>
		public string m_strLoadSetupFilePath = "";


		/// <summary>
		/// Builds the controls, localizes their captions, and then unlocks items by recolouring
		/// them. Nothing is ever made grey again, so each unlock path only adds to the selectable
		/// set.
		/// </summary>
		public NewBlock(Device OpenDevice)
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
			// Runs after InitializeComponent because it overwrites captions on controls that exist
			// only once that method has created them.
			LocalLanguageSupport();

			m_OpenDevice = OpenDevice;

			// Each bit tested below unlocks one group of items. A word of zero is treated as
			// "everything" rather than "nothing".
			uint dwInstrumentCaps = m_OpenDevice.Capabilities;

			// In this branch the capability word is ignored. Voltammetry indices 14 to 19 (fast
			// pulses and the pulse voltammetries) stay grey, and no pre-experiment item is
			// enabled. The RRDE interface action is also left grey, because its unlock sits only
			// in the else branch.
			if (m_OpenDevice.PMC200)
			{
				foreach (ListViewItem item in lvVoltammetry.Items)
				{
					if (item.Index != 0 && item.Index != 14 && item.Index != 15 && item.Index != 16 && item.Index != 17 && item.Index != 18 && item.Index != 19)
					{
						item.ForeColor = Color.Black;
					}
				}

				foreach (ListViewItem item in lvCorrosion.Items)
				{
					if (item.Index != 0)
					{
						item.ForeColor = Color.Black;
					}
				}

				foreach (ListViewItem item in lvImpedance.Items)
				{
					if (item.Index != 0)
					{
						item.ForeColor = Color.Black;
					}
				}

				foreach (ListViewItem item in lvEnergy.Items)
				{
					if (item.Index != 0)
					{
						item.ForeColor = Color.Black;
					}
				}

				// Only four sequence actions are offered here: Loop, Measure Open Circuit, Run
				// External Application and EMail.
				listView5.Items[0].ForeColor = Color.Black;
				listView5.Items[3].ForeColor = Color.Black;
				listView5.Items[5].ForeColor = Color.Black;
				listView5.Items[7].ForeColor = Color.Black;

			}
			else
			{
				// The bit tests are independent and only ever paint items black, so their order
				// does not matter and set bits combine as a union. For example, a word of 17 (bits
				// 1 and 16) enables voltammetry 1–4 and 9 plus impedance 1–4, and leaves
				// corrosion, energy, pre-experiment and sequence actions grey.
				if (dwInstrumentCaps != 0)
				{
					// Bit 1 unlocks voltammetry items 1–4 (Open Circuit, Linear Scan and both
					// Cyclic Voltammetry rows) and item 9 (Chronoamperometry), with no
					// pre-experiment or sequence actions.
					if ((dwInstrumentCaps & 1u) != 0)
					{
						lvVoltammetry.Items[1].ForeColor = Color.Black;
						lvVoltammetry.Items[2].ForeColor = Color.Black;
						lvVoltammetry.Items[3].ForeColor = Color.Black;
						lvVoltammetry.Items[4].ForeColor = Color.Black;
						lvVoltammetry.Items[9].ForeColor = Color.Black;
					}

					// Bit 2 unlocks all nineteen voltammetry techniques, together with every
					// pre-experiment action and sequence actions 0–8.
					if ((dwInstrumentCaps & 2u) != 0)
					{
						lvVoltammetry.Items[1].ForeColor = Color.Black;
						lvVoltammetry.Items[2].ForeColor = Color.Black;
						lvVoltammetry.Items[3].ForeColor = Color.Black;
						lvVoltammetry.Items[4].ForeColor = Color.Black;
						lvVoltammetry.Items[5].ForeColor = Color.Black;
						lvVoltammetry.Items[6].ForeColor = Color.Black;
						lvVoltammetry.Items[7].ForeColor = Color.Black;
						lvVoltammetry.Items[8].ForeColor = Color.Black;
						lvVoltammetry.Items[9].ForeColor = Color.Black;
						lvVoltammetry.Items[10].ForeColor = Color.Black;
						lvVoltammetry.Items[11].ForeColor = Color.Black;
						lvVoltammetry.Items[12].ForeColor = Color.Black;
						lvVoltammetry.Items[13].ForeColor = Color.Black;
						lvVoltammetry.Items[14].ForeColor = Color.Black;
						lvVoltammetry.Items[15].ForeColor = Color.Black;
						lvVoltammetry.Items[16].ForeColor = Color.Black;
						lvVoltammetry.Items[17].ForeColor = Color.Black;
						lvVoltammetry.Items[18].ForeColor = Color.Black;
						lvVoltammetry.Items[19].ForeColor = Color.Black;

                        listView3.Items[0].ForeColor = Color.Black;
                        listView3.Items[1].ForeColor = Color.Black;
                        listView3.Items[2].ForeColor = Color.Black;
                        listView3.Items[3].ForeColor = Color.Black;
                        listView3.Items[4].ForeColor = Color.Black;

                        listView5.Items[0].ForeColor = Color.Black;
						listView5.Items[1].ForeColor = Color.Black;
						listView5.Items[2].ForeColor = Color.Black;
						listView5.Items[3].ForeColor = Color.Black;
						listView5.Items[4].ForeColor = Color.Black;
						listView5.Items[5].ForeColor = Color.Black;
						listView5.Items[6].ForeColor = Color.Black;
						listView5.Items[7].ForeColor = Color.Black;
						listView5.Items[8].ForeColor = Color.Black;

						// listView5 index 9 is Display Message, the last sequence item. Every
						// branch offers it only to the BRILAVEL4000 family.
						if (m_OpenDevice.BRILAVEL4000Family)
						{
							listView5.Items[9].ForeColor = Color.Black;
						}		
					}

					// Bit 4 unlocks corrosion items 1–13, with the same pre-experiment and
					// sequence actions as bit 2, but no voltammetry.
					if ((dwInstrumentCaps & 4u) != 0)
					{
						lvCorrosion.Items[1].ForeColor = Color.Black;
						lvCorrosion.Items[2].ForeColor = Color.Black;
						lvCorrosion.Items[3].ForeColor = Color.Black;
						lvCorrosion.Items[4].ForeColor = Color.Black;
						lvCorrosion.Items[5].ForeColor = Color.Black;
						lvCorrosion.Items[6].ForeColor = Color.Black;
						lvCorrosion.Items[7].ForeColor = Color.Black;
						lvCorrosion.Items[8].ForeColor = Color.Black;
						lvCorrosion.Items[9].ForeColor = Color.Black;
						lvCorrosion.Items[10].ForeColor = Color.Black;
						lvCorrosion.Items[11].ForeColor = Color.Black;
						lvCorrosion.Items[12].ForeColor = Color.Black;
						lvCorrosion.Items[13].ForeColor = Color.Black;

                        listView3.Items[0].ForeColor = Color.Black;
                        listView3.Items[1].ForeColor = Color.Black;
                        listView3.Items[2].ForeColor = Color.Black;
                        listView3.Items[3].ForeColor = Color.Black;
                        listView3.Items[4].ForeColor = Color.Black;

                        listView5.Items[0].ForeColor = Color.Black;
						listView5.Items[1].ForeColor = Color.Black;
						listView5.Items[2].ForeColor = Color.Black;
						listView5.Items[3].ForeColor = Color.Black;
						listView5.Items[4].ForeColor = Color.Black;
						listView5.Items[5].ForeColor = Color.Black;
						listView5.Items[6].ForeColor = Color.Black;
						listView5.Items[7].ForeColor = Color.Black;
						listView5.Items[8].ForeColor = Color.Black;
						
						if (m_OpenDevice.BRILAVEL4000Family)
						{
							listView5.Items[9].ForeColor = Color.Black;
						}
					}

					// Bit 8 is the union of bits 2 and 4. Impedance and energy techniques still
					// need their own bits.
					if ((dwInstrumentCaps & 8u) != 0)
					{
						lvVoltammetry.Items[1].ForeColor = Color.Black;
						lvVoltammetry.Items[2].ForeColor = Color.Black;
						lvVoltammetry.Items[3].ForeColor = Color.Black;
						lvVoltammetry.Items[4].ForeColor = Color.Black;
						lvVoltammetry.Items[5].ForeColor = Color.Black;
						lvVoltammetry.Items[6].ForeColor = Color.Black;
						lvVoltammetry.Items[7].ForeColor = Color.Black;
						lvVoltammetry.Items[8].ForeColor = Color.Black;
						lvVoltammetry.Items[9].ForeColor = Color.Black;
						lvVoltammetry.Items[10].ForeColor = Color.Black;
						lvVoltammetry.Items[11].ForeColor = Color.Black;
						lvVoltammetry.Items[12].ForeColor = Color.Black;
						lvVoltammetry.Items[13].ForeColor = Color.Black;
						lvVoltammetry.Items[14].ForeColor = Color.Black;
						lvVoltammetry.Items[15].ForeColor = Color.Black;
						lvVoltammetry.Items[16].ForeColor = Color.Black;
						lvVoltammetry.Items[17].ForeColor = Color.Black;
						lvVoltammetry.Items[18].ForeColor = Color.Black;
						lvVoltammetry.Items[19].ForeColor = Color.Black;

						lvCorrosion.Items[1].ForeColor = Color.Black;
						lvCorrosion.Items[2].ForeColor = Color.Black;
						lvCorrosion.Items[3].ForeColor = Color.Black;
						lvCorrosion.Items[4].ForeColor = Color.Black;
						lvCorrosion.Items[5].ForeColor = Color.Black;
						lvCorrosion.Items[6].ForeColor = Color.Black;
						lvCorrosion.Items[7].ForeColor = Color.Black;
						lvCorrosion.Items[8].ForeColor = Color.Black;
						lvCorrosion.Items[9].ForeColor = Color.Black;
						lvCorrosion.Items[10].ForeColor = Color.Black;
						lvCorrosion.Items[11].ForeColor = Color.Black;
						lvCorrosion.Items[12].ForeColor = Color.Black;
						lvCorrosion.Items[13].ForeColor = Color.Black;

                        listView3.Items[0].ForeColor = Color.Black;
                        listView3.Items[1].ForeColor = Color.Black;
                        listView3.Items[2].ForeColor = Color.Black;
                        listView3.Items[3].ForeColor = Color.Black;
                        listView3.Items[4].ForeColor = Color.Black;

                        listView5.Items[0].ForeColor = Color.Black;
						listView5.Items[1].ForeColor = Color.Black;
						listView5.Items[2].ForeColor = Color.Black;
						listView5.Items[3].ForeColor = Color.Black;
						listView5.Items[4].ForeColor = Color.Black;
						listView5.Items[5].ForeColor = Color.Black;
						listView5.Items[6].ForeColor = Color.Black;
						listView5.Items[7].ForeColor = Color.Black;
						listView5.Items[8].ForeColor = Color.Black;

						if (m_OpenDevice.BRILAVEL4000Family)
						{
							listView5.Items[9].ForeColor = Color.Black;
						}
					}

					// Bit 4096 uses loops rather than explicit indices, so it also covers any item
					// added to these lists later. It enables voltammetry and energy techniques,
					// but not corrosion or impedance.
					if ((dwInstrumentCaps & 4096u) != 0)
					{
						foreach (ListViewItem item in lvVoltammetry.Items)
						{
							if (item.Index != 0)
							{
								item.ForeColor = Color.Black;
							}
						}

						foreach (ListViewItem item in lvEnergy.Items)
						{
							if (item.Index != 0)
							{
								item.ForeColor = Color.Black;
							}
						}

                        foreach (ListViewItem item in listView3.Items)
                        {
                            item.ForeColor = Color.Black;
                        }

                        foreach (ListViewItem item in listView5.Items)
						{
							// Leaves Display Message grey unless the device is in the BRILAVEL4000
							// family, matching the explicit index lists in the other branches.
							if (item.Index != 9 || m_OpenDevice.BRILAVEL4000Family)
							{
								item.ForeColor = Color.Black;
							}
						}
					}

					// Bit 8192 covers the same lists as bit 4096 and adds corrosion.
					if ((dwInstrumentCaps & 8192u) != 0)
					{
						foreach (ListViewItem item in lvVoltammetry.Items)
						{
							if (item.Index != 0)
							{
								item.ForeColor = Color.Black;
							}
						}

						foreach (ListViewItem item in lvCorrosion.Items)
						{
							if (item.Index != 0)
							{
								item.ForeColor = Color.Black;
							}
						}

						foreach (ListViewItem item in lvEnergy.Items)
						{
							if (item.Index != 0)
							{
								item.ForeColor = Color.Black;
							}
						}

                        foreach (ListViewItem item in listView3.Items)
                        {
                            item.ForeColor = Color.Black;
                        }

                        foreach (ListViewItem item in listView5.Items)
						{
							if (item.Index != 9 || m_OpenDevice.BRILAVEL4000Family)
							{
								item.ForeColor = Color.Black;
							}
						}
					}

					// Bit 16 is the only capability bit that enables impedance techniques.
					if ((dwInstrumentCaps & 16u) != 0)
					{
						lvImpedance.Items[1].ForeColor = Color.Black;
						lvImpedance.Items[2].ForeColor = Color.Black;
						lvImpedance.Items[3].ForeColor = Color.Black;
						lvImpedance.Items[4].ForeColor = Color.Black;
					}
				}
				else
				{
					// A capability word of zero enables every technique and action. The only
					// exception is Display Message, which still needs the BRILAVEL4000 family.
					lvVoltammetry.Items[1].ForeColor = Color.Black;
					lvVoltammetry.Items[2].ForeColor = Color.Black;
					lvVoltammetry.Items[3].ForeColor = Color.Black;
					lvVoltammetry.Items[4].ForeColor = Color.Black;
					lvVoltammetry.Items[5].ForeColor = Color.Black;
					lvVoltammetry.Items[6].ForeColor = Color.Black;
					lvVoltammetry.Items[7].ForeColor = Color.Black;
					lvVoltammetry.Items[8].ForeColor = Color.Black;
					lvVoltammetry.Items[9].ForeColor = Color.Black;
					lvVoltammetry.Items[10].ForeColor = Color.Black;
					lvVoltammetry.Items[11].ForeColor = Color.Black;
					lvVoltammetry.Items[12].ForeColor = Color.Black;
					lvVoltammetry.Items[13].ForeColor = Color.Black;
					lvVoltammetry.Items[14].ForeColor = Color.Black;
					lvVoltammetry.Items[15].ForeColor = Color.Black;
					lvVoltammetry.Items[16].ForeColor = Color.Black;
					lvVoltammetry.Items[17].ForeColor = Color.Black;
					lvVoltammetry.Items[18].ForeColor = Color.Black;
					lvVoltammetry.Items[19].ForeColor = Color.Black;

					lvCorrosion.Items[1].ForeColor = Color.Black;
					lvCorrosion.Items[2].ForeColor = Color.Black;
					lvCorrosion.Items[3].ForeColor = Color.Black;
					lvCorrosion.Items[4].ForeColor = Color.Black;
					lvCorrosion.Items[5].ForeColor = Color.Black;
					lvCorrosion.Items[6].ForeColor = Color.Black;
					lvCorrosion.Items[7].ForeColor = Color.Black;
					lvCorrosion.Items[8].ForeColor = Color.Black;
					lvCorrosion.Items[9].ForeColor = Color.Black;
					lvCorrosion.Items[10].ForeColor = Color.Black;
					lvCorrosion.Items[11].ForeColor = Color.Black;
					lvCorrosion.Items[12].ForeColor = Color.Black;
					lvCorrosion.Items[13].ForeColor = Color.Black;

					lvImpedance.Items[1].ForeColor = Color.Black;
					lvImpedance.Items[2].ForeColor = Color.Black;
					lvImpedance.Items[3].ForeColor = Color.Black;
					lvImpedance.Items[4].ForeColor = Color.Black;

					foreach (ListViewItem item in lvEnergy.Items)
					{
						if (item.Index != 0)
						{
							item.ForeColor = Color.Black;
						}
					}

					listView5.Items[0].ForeColor = Color.Black;
					listView5.Items[1].ForeColor = Color.Black;
					listView5.Items[2].ForeColor = Color.Black;
					listView5.Items[3].ForeColor = Color.Black;
					listView5.Items[4].ForeColor = Color.Black;
					listView5.Items[5].ForeColor = Color.Black;
					listView5.Items[6].ForeColor = Color.Black;
					listView5.Items[7].ForeColor = Color.Black;
					listView5.Items[8].ForeColor = Color.Black;

					if (m_OpenDevice.BRILAVEL4000Family)
					{
						listView5.Items[9].ForeColor = Color.Black;
					}

                    listView3.Items[0].ForeColor = Color.Black;
                    listView3.Items[1].ForeColor = Color.Black;
                    listView3.Items[2].ForeColor = Color.Black;
                    listView3.Items[3].ForeColor = Color.Black;
                    listView3.Items[4].ForeColor = Color.Black;
                }

				// RRDE is enabled for every device outside the PMC200 branch, whatever its
				// capability word.
				lvInterfaceActions.Items[0].ForeColor = Color.Black;	// RRDE
			}
        }
		/// <summary>
		/// Only the column headers, buttons and title are localized. Item texts and Tags keep their
		/// designer English, so GetSelectedAction returns the same strings in every language.
		/// </summary>
		private void LocalLanguageSupport()
		{
			this.btnOK.Text = Strings.OK;
			this.btnCancel.Text = Strings.Cancel;
			this.columnHeader2.Text = Strings.TechniqueActions;
			this.columnHeader3.Text = Strings.PreExperimentActions;
			this.columnHeader5.Text = Strings.SequenceActions;
			this.btnFromFile.Text = Strings.GetActionFromFile;
			this.columnHeader1.Text = Strings.TechniqueActions;
			this.columnHeader6.Text = Strings.TechniqueActions;
			this.ColumnHeaderEnergy.Text = Strings.TechniqueActions;
			this.Text = Strings.SelectAnAction;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which owns imageList1, before letting the base form
			// dispose its controls.
			if( disposing && components != null )
			{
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewBlock));
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "Voltammetry:"}, 5, System.Drawing.Color.Maroon, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Open Circuit"}, 5, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Linear Scan Voltammetry"}, 5, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Cyclic Voltammetry (Single)"}, 5, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Cyclic Voltammetry (Multiple Cycles)"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Staircase Linear Scan Voltammetry"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Staircase Cyclic Voltammetry (Single)"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Staircase Cyclic Voltammetry (Multiple Cycles)"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Multi-Vertex Scan"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Chronoamperometry"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Chronopotentiometry"}, -1, System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, null);
			System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Chronocoulometry"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Recurrent Potential Pulses"}, -1, System.Drawing.Color.DimGray, System.Drawing.SystemColors.Window, null);
			System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Recurrent Galvanic Pulses"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem15 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Fast Potential Pulses"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem16 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Fast Galvanic Pulses"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem17 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Square Wave Voltammetry"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem18 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Differential Pulse Voltammetry"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem19 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Normal Pulse Voltammetry"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem20 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Reverse Normal Pulse Voltammetry"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem21 = new System.Windows.Forms.ListViewItem(new string[] {
            "Condition"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem22 = new System.Windows.Forms.ListViewItem(new string[] {
            "Deposition"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem23 = new System.Windows.Forms.ListViewItem(new string[] {
            "Equilibration"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem24 = new System.Windows.Forms.ListViewItem(new string[] {
            "Purge"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem25 = new System.Windows.Forms.ListViewItem(new string[] {
            "iR Determination"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem26 = new System.Windows.Forms.ListViewItem(new string[] {
            "Loop"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem27 = new System.Windows.Forms.ListViewItem(new string[] {
            "Time Delay"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem28 = new System.Windows.Forms.ListViewItem(new string[] {
            "Message Prompt"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem29 = new System.Windows.Forms.ListViewItem(new string[] {
            "Measure Open Circuit"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem30 = new System.Windows.Forms.ListViewItem(new string[] {
            "Auxiliary Interface"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem31 = new System.Windows.Forms.ListViewItem(new string[] {
            "Run External Application"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem32 = new System.Windows.Forms.ListViewItem(new string[] {
            "DAC Output Control"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem33 = new System.Windows.Forms.ListViewItem(new string[] {
            "EMail"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem34 = new System.Windows.Forms.ListViewItem(new string[] {
            "Auto Current Range Setup"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem35 = new System.Windows.Forms.ListViewItem(new string[] {
            "Display Message"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem36 = new System.Windows.Forms.ListViewItem(new string[] {
            "Corrosion:"}, -1, System.Drawing.Color.Maroon, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem37 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Open Circuit"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem38 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Linear Polarization Resistance (LPR)"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem39 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Tafel"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem40 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Potentiodynamic"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem41 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Cyclic Polarization"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem42 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Potentiostatic"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem43 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Galvanic Corrosion"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem44 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Galvanostatic"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem45 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Galvanodynamic"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem46 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Zero Resistance Ammeter (ZRA)"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem47 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Electrochemical Noise (EN)"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem48 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Split LPR"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem49 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Galvanic Control LPR"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem50 = new System.Windows.Forms.ListViewItem(new string[] {
            "Impedance:"}, -1, System.Drawing.Color.Maroon, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem51 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Open Circuit"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem52 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Potentiostatic EIS"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem53 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Galvanostatic EIS"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem54 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Mott-Schottky"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem55 = new System.Windows.Forms.ListViewItem(new string[] {
            "Energy:"}, -1, System.Drawing.Color.Maroon, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem56 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Open Circuit"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem57 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Constant Potential"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem58 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Constant Current"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem59 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Constant Power"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem60 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Constant Resistance"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem61 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Current CCDPL"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem62 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Power CCD"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem63 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Resistance CCD"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem64 = new System.Windows.Forms.ListViewItem(new string[] {
            "  Charge-Discharge"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem65 = new System.Windows.Forms.ListViewItem(new string[] {
            "  CC-CV"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem66 = new System.Windows.Forms.ListViewItem(new string[] {
            "  GITT"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem67 = new System.Windows.Forms.ListViewItem(new string[] {
            "  PITT"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			System.Windows.Forms.ListViewItem listViewItem68 = new System.Windows.Forms.ListViewItem(new string[] {
            "RRDE"}, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.lvVoltammetry = new System.Windows.Forms.ListView();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.listView3 = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.listView5 = new System.Windows.Forms.ListView();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.btnFromFile = new System.Windows.Forms.Button();
			this.lvCorrosion = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.lvImpedance = new System.Windows.Forms.ListView();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.lvEnergy = new System.Windows.Forms.ListView();
			this.ColumnHeaderEnergy = new System.Windows.Forms.ColumnHeader();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.lvInterfaceActions = new System.Windows.Forms.ListView();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Enabled = false;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(542, 461);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(69, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(617, 461);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(69, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Yellow;
			this.imageList1.Images.SetKeyName(0, "");
			this.imageList1.Images.SetKeyName(1, "");
			this.imageList1.Images.SetKeyName(2, "");
			this.imageList1.Images.SetKeyName(3, "");
			this.imageList1.Images.SetKeyName(4, "");
			this.imageList1.Images.SetKeyName(5, "");
			// 
			// lvVoltammetry
			// 
			this.lvVoltammetry.AutoArrange = false;
			this.lvVoltammetry.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
			this.lvVoltammetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvVoltammetry.FullRowSelect = true;
			this.lvVoltammetry.GridLines = true;
			this.lvVoltammetry.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvVoltammetry.HoverSelection = true;
			listViewItem1.Tag = "Condition";
			listViewItem2.Tag = "Open Circuit";
			listViewItem3.Tag = "Linear Scan Voltammetry";
			listViewItem4.Tag = "Cyclic Voltammetry";
			listViewItem5.Tag = "Cyclic Voltammetry (Multiple Cycles)";
			listViewItem6.Tag = "Staircase Linear Scan Voltammetry";
			listViewItem7.Tag = "Staircase Cyclic Voltammetry";
			listViewItem8.Tag = "Staircase Cyclic Voltammetry (Multiple Cycles)";
			listViewItem9.Tag = "Multi-Vertex Scan";
			listViewItem10.Tag = "Chronoamperometry";
			listViewItem11.Tag = "Chronopotentiometry";
			listViewItem12.Tag = "Chronocoulometry";
			listViewItem13.Tag = "Recurrent Potential Pulses";
			listViewItem14.Tag = "Recurrent Galvanic Pulses";
			listViewItem15.Tag = "Fast Potential Pulses";
			listViewItem16.Tag = "Fast Galvanic Pulses";
			listViewItem17.Tag = "Square Wave Voltammetry";
			listViewItem18.Tag = "Differential Pulse Voltammetry";
			listViewItem19.Tag = "Normal Pulse Voltammetry";
			listViewItem20.Tag = "Reverse Normal Pulse Voltammetry";
			this.lvVoltammetry.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14,
            listViewItem15,
            listViewItem16,
            listViewItem17,
            listViewItem18,
            listViewItem19,
            listViewItem20});
			this.lvVoltammetry.LabelWrap = false;
			this.lvVoltammetry.LargeImageList = this.imageList1;
			this.lvVoltammetry.Location = new System.Drawing.Point(16, 15);
			this.lvVoltammetry.MultiSelect = false;
			this.lvVoltammetry.Name = "lvVoltammetry";
			this.lvVoltammetry.Scrollable = false;
			this.lvVoltammetry.Size = new System.Drawing.Size(236, 383);
			this.lvVoltammetry.TabIndex = 5;
			this.lvVoltammetry.UseCompatibleStateImageBehavior = false;
			this.lvVoltammetry.View = System.Windows.Forms.View.Details;
			this.lvVoltammetry.ItemMouseHover += new System.Windows.Forms.ListViewItemMouseHoverEventHandler(this.lvVoltammetry_ItemMouseHover);
			this.lvVoltammetry.SelectedIndexChanged += new System.EventHandler(this.listView2_SelectedIndexChanged);
			this.lvVoltammetry.DoubleClick += new System.EventHandler(this.listView2_DoubleClick);
			this.lvVoltammetry.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvVoltammetry_MouseMove);
			this.lvVoltammetry.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvVoltammetry_ItemSelectionChanged);
			this.lvVoltammetry.MouseHover += new System.EventHandler(this.lvVoltammetry_MouseHover);
			this.lvVoltammetry.Click += new System.EventHandler(this.listView2_Click);
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Technique Actions";
			this.columnHeader2.Width = 341;
			// 
			// listView3
			// 
			this.listView3.AutoArrange = false;
			this.listView3.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
			this.listView3.FullRowSelect = true;
			this.listView3.GridLines = true;
			this.listView3.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView3.HoverSelection = true;
			listViewItem21.Tag = "Condition";
			listViewItem22.Tag = "Deposition";
			listViewItem23.Tag = "Equilibration";
			listViewItem24.Tag = "Purge";
			listViewItem25.Tag = "iR Determination";
			this.listView3.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem21,
            listViewItem22,
            listViewItem23,
            listViewItem24,
            listViewItem25});
			this.listView3.LabelWrap = false;
			this.listView3.LargeImageList = this.imageList1;
			this.listView3.Location = new System.Drawing.Point(20, 19);
			this.listView3.MultiSelect = false;
			this.listView3.Name = "listView3";
			this.listView3.Scrollable = false;
			this.listView3.Size = new System.Drawing.Size(150, 116);
			this.listView3.TabIndex = 6;
			this.listView3.UseCompatibleStateImageBehavior = false;
			this.listView3.View = System.Windows.Forms.View.Details;
			this.listView3.SelectedIndexChanged += new System.EventHandler(this.listView3_SelectedIndexChanged);
			this.listView3.DoubleClick += new System.EventHandler(this.listView3_DoubleClick);
			this.listView3.Click += new System.EventHandler(this.listView3_Click);
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Pre Experiment Actions";
			this.columnHeader3.Width = 341;
			// 
			// listView5
			// 
			this.listView5.AutoArrange = false;
			this.listView5.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5});
			this.listView5.FullRowSelect = true;
			this.listView5.GridLines = true;
			this.listView5.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView5.HoverSelection = true;
			listViewItem26.Tag = "Loop";
			listViewItem27.Tag = "Time Delay";
			listViewItem28.Tag = "Message Prompt";
			listViewItem29.Tag = "Measure Open Circuit";
			listViewItem30.Tag = "Auxiliary Interface";
			listViewItem31.Tag = "Run External Application";
			listViewItem32.Tag = "DAC Control";
			listViewItem33.Tag = "EMail";
			listViewItem34.Tag = "Auto Current Range Setup";
			listViewItem34.ToolTipText = "Auto Current Range Setup";
			listViewItem35.Tag = "Display Message";
			listViewItem35.ToolTipText = "Display Message";
			this.listView5.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem26,
            listViewItem27,
            listViewItem28,
            listViewItem29,
            listViewItem30,
            listViewItem31,
            listViewItem32,
            listViewItem33,
            listViewItem34,
            listViewItem35});
			this.listView5.LabelWrap = false;
			this.listView5.LargeImageList = this.imageList1;
			this.listView5.Location = new System.Drawing.Point(176, 19);
			this.listView5.MultiSelect = false;
			this.listView5.Name = "listView5";
			this.listView5.Scrollable = false;
			this.listView5.Size = new System.Drawing.Size(150, 200);
			this.listView5.TabIndex = 8;
			this.listView5.UseCompatibleStateImageBehavior = false;
			this.listView5.View = System.Windows.Forms.View.Details;
			this.listView5.SelectedIndexChanged += new System.EventHandler(this.listView5_SelectedIndexChanged);
			this.listView5.DoubleClick += new System.EventHandler(this.listView5_DoubleClick);
			this.listView5.Click += new System.EventHandler(this.listView5_Click);
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Sequence Actions";
			this.columnHeader5.Width = 341;
			// 
			// btnFromFile
			// 
			this.btnFromFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnFromFile.Location = new System.Drawing.Point(332, 19);
			this.btnFromFile.Name = "btnFromFile";
			this.btnFromFile.Size = new System.Drawing.Size(150, 23);
			this.btnFromFile.TabIndex = 11;
			this.btnFromFile.Text = "Get Action(s) from File...";
			this.btnFromFile.Click += new System.EventHandler(this.btnFromFile_Click);
			// 
			// lvCorrosion
			// 
			this.lvCorrosion.AutoArrange = false;
			this.lvCorrosion.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
			this.lvCorrosion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvCorrosion.FullRowSelect = true;
			this.lvCorrosion.GridLines = true;
			this.lvCorrosion.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvCorrosion.HoverSelection = true;
			listViewItem37.Tag = "Corrosion Open Circuit";
			listViewItem38.Tag = "Linear Polarization Resistance (LPR)";
			listViewItem39.Tag = "Tafel";
			listViewItem40.Tag = "Potentiodynamic";
			listViewItem41.Tag = "Cyclic Polarization";
			listViewItem42.Tag = "Potentiostatic";
			listViewItem43.Tag = "Galvanic Corrosion";
			listViewItem44.Tag = "Galvanostatic";
			listViewItem45.Tag = "Galvanodynamic";
			listViewItem46.Tag = "ZRA";
			listViewItem47.Tag = "EN";
			listViewItem48.Tag = "Split LPR";
			listViewItem49.Tag = "Galvanic Control LPR";
			this.lvCorrosion.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem36,
            listViewItem37,
            listViewItem38,
            listViewItem39,
            listViewItem40,
            listViewItem41,
            listViewItem42,
            listViewItem43,
            listViewItem44,
            listViewItem45,
            listViewItem46,
            listViewItem47,
            listViewItem48,
            listViewItem49});
			this.lvCorrosion.LabelWrap = false;
			this.lvCorrosion.LargeImageList = this.imageList1;
			this.lvCorrosion.Location = new System.Drawing.Point(258, 15);
			this.lvCorrosion.MultiSelect = false;
			this.lvCorrosion.Name = "lvCorrosion";
			this.lvCorrosion.Scrollable = false;
			this.lvCorrosion.Size = new System.Drawing.Size(198, 383);
			this.lvCorrosion.TabIndex = 12;
			this.lvCorrosion.UseCompatibleStateImageBehavior = false;
			this.lvCorrosion.View = System.Windows.Forms.View.Details;
			this.lvCorrosion.SelectedIndexChanged += new System.EventHandler(this.lvCorrosion_SelectedIndexChanged);
			this.lvCorrosion.DoubleClick += new System.EventHandler(this.lvCorrosion_DoubleClick);
			this.lvCorrosion.Click += new System.EventHandler(this.lvCorrosion_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Technique Actions";
			this.columnHeader1.Width = 341;
			// 
			// lvImpedance
			// 
			this.lvImpedance.AutoArrange = false;
			this.lvImpedance.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6});
			this.lvImpedance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvImpedance.FullRowSelect = true;
			this.lvImpedance.GridLines = true;
			this.lvImpedance.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvImpedance.HoverSelection = true;
			listViewItem51.Tag = "Open Circuit";
			listViewItem52.Tag = "Potentiostatic EIS";
			listViewItem53.Tag = "Galvanostatic EIS";
			listViewItem54.Tag = "Mott-Schottky";
			this.lvImpedance.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem50,
            listViewItem51,
            listViewItem52,
            listViewItem53,
            listViewItem54});
			this.lvImpedance.LabelWrap = false;
			this.lvImpedance.LargeImageList = this.imageList1;
			this.lvImpedance.Location = new System.Drawing.Point(462, 15);
			this.lvImpedance.MultiSelect = false;
			this.lvImpedance.Name = "lvImpedance";
			this.lvImpedance.Scrollable = false;
			this.lvImpedance.Size = new System.Drawing.Size(198, 121);
			this.lvImpedance.TabIndex = 13;
			this.lvImpedance.UseCompatibleStateImageBehavior = false;
			this.lvImpedance.View = System.Windows.Forms.View.Details;
			this.lvImpedance.SelectedIndexChanged += new System.EventHandler(this.lvImpedance_SelectedIndexChanged);
			this.lvImpedance.DoubleClick += new System.EventHandler(this.lvImpedance_DoubleClick);
			this.lvImpedance.Click += new System.EventHandler(this.lvImpedance_Click);
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Technique Actions";
			this.columnHeader6.Width = 341;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Location = new System.Drawing.Point(12, 12);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(674, 440);
			this.tabControl1.TabIndex = 15;
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage1.Controls.Add(this.lvEnergy);
			this.tabPage1.Controls.Add(this.lvVoltammetry);
			this.tabPage1.Controls.Add(this.lvCorrosion);
			this.tabPage1.Controls.Add(this.lvImpedance);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(666, 414);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Actions";
			// 
			// lvEnergy
			// 
			this.lvEnergy.AutoArrange = false;
			this.lvEnergy.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderEnergy});
			this.lvEnergy.FullRowSelect = true;
			this.lvEnergy.GridLines = true;
			this.lvEnergy.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvEnergy.HoverSelection = true;
			listViewItem56.Tag = "Energy Open Circuit";
			listViewItem57.Tag = "Constant Potential";
			listViewItem58.Tag = "Constant Current";
			listViewItem59.Tag = "Constant Power";
			listViewItem60.Tag = "Constant Resistance";
			listViewItem61.Tag = "Current CCDPL";
			listViewItem62.Tag = "Power CCD";
			listViewItem63.Tag = "Resistance CCD";
			listViewItem64.Tag = "Charge-Discharge";
			listViewItem65.Tag = "CC-CV";
			listViewItem66.Tag = "GITT";
			listViewItem67.Tag = "PITT";
			this.lvEnergy.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem55,
            listViewItem56,
            listViewItem57,
            listViewItem58,
            listViewItem59,
            listViewItem60,
            listViewItem61,
            listViewItem62,
            listViewItem63,
            listViewItem64,
            listViewItem65,
            listViewItem66,
            listViewItem67});
			this.lvEnergy.LabelWrap = false;
			this.lvEnergy.LargeImageList = this.imageList1;
			this.lvEnergy.Location = new System.Drawing.Point(462, 142);
			this.lvEnergy.MultiSelect = false;
			this.lvEnergy.Name = "lvEnergy";
			this.lvEnergy.Scrollable = false;
			this.lvEnergy.Size = new System.Drawing.Size(198, 256);
			this.lvEnergy.TabIndex = 14;
			this.lvEnergy.UseCompatibleStateImageBehavior = false;
			this.lvEnergy.View = System.Windows.Forms.View.Details;
			this.lvEnergy.SelectedIndexChanged += new System.EventHandler(this.lvEnergy_SelectedIndexChanged);
			this.lvEnergy.DoubleClick += new System.EventHandler(this.lvEnergy_DoubleClick);
			this.lvEnergy.Click += new System.EventHandler(this.lvEnergy_Click);
			// 
			// ColumnHeaderEnergy
			// 
			this.ColumnHeaderEnergy.Text = "Technique Actions";
			this.ColumnHeaderEnergy.Width = 341;
			// 
			// tabPage2
			// 
			this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
			this.tabPage2.Controls.Add(this.lvInterfaceActions);
			this.tabPage2.Controls.Add(this.btnFromFile);
			this.tabPage2.Controls.Add(this.listView5);
			this.tabPage2.Controls.Add(this.listView3);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(666, 414);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Advanced Actions";
			// 
			// lvInterfaceActions
			// 
			this.lvInterfaceActions.AutoArrange = false;
			this.lvInterfaceActions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4});
			this.lvInterfaceActions.FullRowSelect = true;
			this.lvInterfaceActions.GridLines = true;
			this.lvInterfaceActions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvInterfaceActions.HoverSelection = true;
			listViewItem68.Tag = "RRDE";
			this.lvInterfaceActions.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem68});
			this.lvInterfaceActions.LabelWrap = false;
			this.lvInterfaceActions.LargeImageList = this.imageList1;
			this.lvInterfaceActions.Location = new System.Drawing.Point(20, 155);
			this.lvInterfaceActions.MultiSelect = false;
			this.lvInterfaceActions.Name = "lvInterfaceActions";
			this.lvInterfaceActions.Scrollable = false;
			this.lvInterfaceActions.Size = new System.Drawing.Size(150, 64);
			this.lvInterfaceActions.TabIndex = 12;
			this.lvInterfaceActions.UseCompatibleStateImageBehavior = false;
			this.lvInterfaceActions.View = System.Windows.Forms.View.Details;
			this.lvInterfaceActions.SelectedIndexChanged += new System.EventHandler(this.lvInterfaceActions_SelectedIndexChanged);
			this.lvInterfaceActions.DoubleClick += new System.EventHandler(this.lvInterfaceActions_DoubleClick);
			this.lvInterfaceActions.Click += new System.EventHandler(this.lvInterfaceActions_Click);
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Interface Actions";
			this.columnHeader4.Width = 341;
			// 
			// NewBlock
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(696, 492);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewBlock";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select an Action";
			this.Load += new System.EventHandler(this.NewBlock_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

//*****************************************************************************
//	UpdateOKButton()
//	
//	Sets state of OK button to enabled if an action is selected 
//*****************************************************************************
		private void UpdateOKButton(ListView lv)
		{
			// This check is shared by every list's click and selection-changed handlers. Header
			// rows are Maroon and grey rows are DimGray, so neither can enable OK. The comparison
			// is against Color.Black itself, so an item coloured black through another Color value
			// would not pass.
			if (lv.SelectedItems.Count > 0)
			{
				if (lv.SelectedItems[0].Text != "" && lv.SelectedItems[0].ForeColor == Color.Black)
					btnOK.Enabled = true;
				else
					btnOK.Enabled = false;
			}
			else
			{
				// With HoverSelection on, resting the pointer on a list changes its selection
				// without a click. Any time the given list ends up with no selection, OK is
				// disabled, even if another list still holds one.
				btnOK.Enabled = false;
			}
		}

		public delegate void ShowImageDelegate(bool bEnable);

//*****************************************************************************
//	btnOK_Click()
//	
//*****************************************************************************
		private void btnOK_Click(object sender, System.EventArgs e)
		{

		}
//*****************************************************************************
//	GetActionsFilePath()
//
//*****************************************************************************
		public string GetActionsFilePath()
		{
			// Returns an empty string unless a file was chosen in btnFromFile_Click.
			return m_strLoadSetupFilePath;
		}
//*****************************************************************************
//	GetSelectedAction()
//	
//*****************************************************************************
		public string GetSelectedAction()
		{
			// Returns an empty string when no list has a selection.
			string strAction = "";

			// The lists are checked in a fixed order, and a later list with a selection overwrites
			// an earlier result. Click handlers normally leave only one list selected, but a hover
			// selection can leave two, and then the last in this order wins. The returned value is
			// the item's Tag, not its text: the "  Cyclic Voltammetry (Single)" row gives "Cyclic
			// Voltammetry". The corrosion, impedance and energy header rows have no Tag, so
			// selecting one yields null. Colour is not checked here.
			if (lvVoltammetry.SelectedItems.Count > 0)
				strAction = (string)lvVoltammetry.SelectedItems[0].Tag;

			if (listView3.SelectedItems.Count > 0)
				strAction = (string)listView3.SelectedItems[0].Tag;

			if (listView5.SelectedItems.Count > 0)
				strAction = (string)listView5.SelectedItems[0].Tag;

			if (lvCorrosion.SelectedItems.Count > 0)
				strAction = (string)lvCorrosion.SelectedItems[0].Tag;
			
			if (lvImpedance.SelectedItems.Count > 0)
				strAction = (string)lvImpedance.SelectedItems[0].Tag;

			if (lvEnergy.SelectedItems.Count > 0)
				strAction = (string)lvEnergy.SelectedItems[0].Tag;

			if (lvInterfaceActions.SelectedItems.Count > 0)
				strAction = (string)lvInterfaceActions.SelectedItems[0].Tag;

			return strAction;
		}
//*****************************************************************************
//	listView2_DoubleClick()
//	
//*****************************************************************************
		private void listView2_DoubleClick(object sender, System.EventArgs e)
		{
			// Applies the same rule as UpdateOKButton to the current selection. A black item
			// closes the dialog with OK, so a double-click both selects and confirms.
			if (lvVoltammetry.SelectedItems.Count > 0)
				if (lvVoltammetry.SelectedItems[0].Text != "" && 
					lvVoltammetry.SelectedItems[0].ForeColor == Color.Black)
                    {
					btnOK.Enabled = true;
					this.DialogResult = DialogResult.OK;
					    // The dialog closes here with the selection still in place, so
					    // GetSelectedAction can read it afterwards.
					    this.Close();
				}
				else
					btnOK.Enabled = false;
		}
//*****************************************************************************
//	listView3_DoubleClick()
//	
//*****************************************************************************
		private void listView3_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on a pre-experiment action confirms it the same way as in the
			// voltammetry list.
			if (listView3.SelectedItems.Count > 0)
				if (listView3.SelectedItems[0].Text != "" && 
					listView3.SelectedItems[0].ForeColor == Color.Black)
				{
					btnOK.Enabled = true;
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				else
					btnOK.Enabled = false;
		}
//*****************************************************************************
//	listView4_DoubleClick()
//
//*****************************************************************************
		private void listView4_DoubleClick(object sender, System.EventArgs e)
		{
		}
//*****************************************************************************
//	listView5_DoubleClick()
//	
//*****************************************************************************
		private void listView5_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on a sequence action confirms it the same way. Display Message stays
			// grey on devices outside the BRILAVEL4000 family, so double-clicking it there only
			// disables OK.
			if (listView5.SelectedItems.Count > 0)
				if (listView5.SelectedItems[0].Text != "" && 
					listView5.SelectedItems[0].ForeColor == Color.Black)
				{
					btnOK.Enabled = true;
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				else
					btnOK.Enabled = false;
		}
//*****************************************************************************
//	listView5_SelectedIndexChanged()
//	
//*****************************************************************************		
		private void listView5_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Fires on hover selection as well as on clicks, so OK follows the pointer even before
			// any click.
			UpdateOKButton(listView5);
		}
//*****************************************************************************
//	listView4_SelectedIndexChanged()
//	
//*****************************************************************************
		private void listView4_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
//*****************************************************************************
//	listView3_SelectedIndexChanged()
//	
//*****************************************************************************
		private void listView3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps OK in step with the pre-experiment list when its selection changes.
			UpdateOKButton(listView3);
		}
//*****************************************************************************
//	listView2_SelectedIndexChanged()
//	
//*****************************************************************************
		private void listView2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The voltammetry list is wired to this handler under its designer name.
			UpdateOKButton(lvVoltammetry);
		}
//*****************************************************************************
//	listView3_Click()
//	
//*****************************************************************************
		private void listView3_Click(object sender, System.EventArgs e)
		{
			// Clears every other list first, so that after a click only this list holds a
			// selection and GetSelectedAction's order no longer matters.
			foreach( ListViewItem listViewItem in listView5.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvVoltammetry.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvCorrosion.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvImpedance.Items )
			   listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvEnergy.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvInterfaceActions.Items)
				listViewItem.Selected = false;

			// Recomputes OK from this list alone, now that the others are cleared.
			UpdateOKButton(listView3);
		}
//*****************************************************************************
//	listView5_Click()
//	
//*****************************************************************************
		private void listView5_Click(object sender, System.EventArgs e)
		{
			// Same exclusive-selection step as the other click handlers, keeping only the sequence
			// list selected.
			foreach( ListViewItem listViewItem in listView3.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvVoltammetry.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvCorrosion.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvImpedance.Items )
			   listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvEnergy.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvInterfaceActions.Items)
				listViewItem.Selected = false;

			UpdateOKButton(listView5);
		}
//*****************************************************************************
//	listView2_Click()
//	
//*****************************************************************************
		private void listView2_Click(object sender, System.EventArgs e)
		{
			// Same clearing for a click in the voltammetry list.
			foreach( ListViewItem listViewItem in listView5.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in listView3.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvCorrosion.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvImpedance.Items )
			   listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvEnergy.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvInterfaceActions.Items)
				listViewItem.Selected = false;				

			UpdateOKButton(lvVoltammetry);
		}
//*****************************************************************************
//	NewBlock_Load()
//	
//*****************************************************************************
		private void NewBlock_Load(object sender, System.EventArgs e)
		{
		}

//*****************************************************************************
//	btnFromFile_Click()
//	
//*****************************************************************************
		private void btnFromFile_Click(object sender, System.EventArgs e)
		{
			// The last data folder is kept under the current user's registry key. CreateSubKey
			// opens the key or creates it if missing. When the value is missing,
			// Convert.ToString(null) yields an empty string, and the dialog then opens in its
			// default folder.
			Microsoft.Win32.RegistryKey key;

			OpenFileDialog dlgOpenFile = new OpenFileDialog();

			key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
			dlgOpenFile.InitialDirectory = Convert.ToString(key.GetValue("CurrentDataFolder"));
			key.Close();
			dlgOpenFile.Title = Strings.ChooseFileToTransferActionsFrom;
			// Offers only .par data files. The label text comes from localized strings.
			dlgOpenFile.Filter = 
				Strings.VersaStudio + " " + 
				Strings.DataFiles + 
				" (*.par)|*.par";
			
			dlgOpenFile.DefaultExt = ".par";
			// On Cancel nothing changes: bUseFilePath, the stored path and the registry value all
			// stay as they were.
			if (dlgOpenFile.ShowDialog(MdiParent) == DialogResult.OK)
			{
				// These two fields are set before the form closes, so they are in place when the
				// caller reads them after the dialog returns.
				bUseFilePath = true;
				m_strLoadSetupFilePath = dlgOpenFile.FileName;
				this.DialogResult = DialogResult.OK;
				// Close does not end this method, so the chosen file's folder is still written
				// back to the registry afterwards. The next open starts in that folder.
				this.Close();
				key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
				// Path.GetDirectoryName strips the file name, so only the folder is stored. For
				// C:\Data\run.par the value saved is C:\Data.
				key.SetValue ("CurrentDataFolder", Path.GetDirectoryName(dlgOpenFile.FileName));
				key.Close();
			}
		}
//*****************************************************************************
//	lvCorrosion_Click()
//	
//*****************************************************************************
		private void lvCorrosion_Click(object sender, System.EventArgs e)
		{
			// A click in the corrosion list deselects every other list, as the other click
			// handlers do.
			foreach( ListViewItem listViewItem in listView5.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in listView3.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvVoltammetry.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvImpedance.Items )
			   listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvEnergy.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvInterfaceActions.Items)
				listViewItem.Selected = false;				

			UpdateOKButton(lvCorrosion);
		}
//*****************************************************************************
//	lvCorrosion_DoubleClick()
//	
//*****************************************************************************
		private void lvCorrosion_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click on a black corrosion technique confirms it. The Maroon header row
			// only disables OK.
			if (lvCorrosion.SelectedItems.Count > 0)
				if (lvCorrosion.SelectedItems[0].Text != "" && 
					lvCorrosion.SelectedItems[0].ForeColor == Color.Black)
				{
					btnOK.Enabled = true;
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				else
					btnOK.Enabled = false;
		}
//*****************************************************************************
//	lvCorrosion_SelectedIndexChanged()
//	
//*****************************************************************************
		private void lvCorrosion_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps OK in step with hover and keyboard selection in the corrosion list.
			UpdateOKButton(lvCorrosion);
		}
//*****************************************************************************
//	lvImpedance_Click()
//	
//*****************************************************************************
		private void lvImpedance_Click(object sender, System.EventArgs e)
		{
			// A click in the impedance list clears the other six lists so only this one holds a
			// selection.
			foreach( ListViewItem listViewItem in listView5.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in listView3.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvCorrosion.Items )
			   listViewItem.Selected = false;
			foreach( ListViewItem listViewItem in lvVoltammetry.Items )
			   listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvEnergy.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvInterfaceActions.Items)
				listViewItem.Selected = false;				
			UpdateOKButton(lvImpedance);
		}
//*****************************************************************************
//	lvImpedance_DoubleClick()
//	
//*****************************************************************************
		private void lvImpedance_DoubleClick(object sender, System.EventArgs e)
		{
			// Impedance rows are black only where bit 16, a zero capability word or the PMC200
			// branch enabled them. Otherwise a double-click just disables OK.
			if (lvImpedance.SelectedItems.Count > 0)
				if (lvImpedance.SelectedItems[0].Text != "" && 
					lvImpedance.SelectedItems[0].ForeColor == Color.Black)
				{
					btnOK.Enabled = true;
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				else
					btnOK.Enabled = false;
		}
//*****************************************************************************
//	lvImpedance_SelectedIndexChanged()
//	
//*****************************************************************************
		private void lvImpedance_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps OK in step with selection changes in the impedance list.
			UpdateOKButton(lvImpedance);
		}
//*****************************************************************************
//	lvVoltammetry_ItemMouseHover()
//	
//*****************************************************************************
		private void lvVoltammetry_ItemMouseHover(object sender, System.Windows.Forms.ListViewItemMouseHoverEventArgs e)
		{
		}
//*****************************************************************************
//	lvVoltammetry_MouseMove()
//	
//*****************************************************************************
		private void lvVoltammetry_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
//*****************************************************************************
//	lvVoltammetry_MouseHover()
//	
//*****************************************************************************
		private void lvVoltammetry_MouseHover(object sender, System.EventArgs e)
		{
		}
//*****************************************************************************
//	lvVoltammetry_ItemSelectionChanged()
//	
//*****************************************************************************
		private void lvVoltammetry_ItemSelectionChanged(object sender, System.Windows.Forms.ListViewItemSelectionChangedEventArgs e)
		{
		}
//*****************************************************************************
//	lvEnergy_Click()
//	
//*****************************************************************************
		private void lvEnergy_Click(object sender, EventArgs e)
		{
			// A click in the energy list clears the other six lists so only this one holds a
			// selection.
			foreach (ListViewItem listViewItem in lvVoltammetry.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvCorrosion.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvImpedance.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in listView3.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in listView5.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvInterfaceActions.Items)
				listViewItem.Selected = false;

			// The OK state for energy items is also updated here, on click.
			UpdateOKButton(lvEnergy);
		}
//*****************************************************************************
//	lvEnergy_SelectedIndexChanged()
//
//*****************************************************************************
		private void lvEnergy_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Keeps OK in step with selection changes in the energy list.
			UpdateOKButton(lvEnergy);
		}
//*****************************************************************************
//	lvEnergy_DoubleClick()
//
//*****************************************************************************
		private void lvEnergy_DoubleClick(object sender, EventArgs e)
		{
			// Energy techniques are black only under bit 4096, bit 8192, a zero capability word or
			// the PMC200 branch. Outside those cases a double-click leaves the dialog open.
			if (lvEnergy.SelectedItems.Count > 0)
				if (lvEnergy.SelectedItems[0].Text != "" && lvEnergy.SelectedItems[0].ForeColor == Color.Black)
				{
					btnOK.Enabled = true;
					DialogResult = DialogResult.OK;
					Close();
				}
				else
					btnOK.Enabled = false;
		}
//*****************************************************************************
//	lvInterfaceActions_DoubleClick()
//	
//*****************************************************************************
		private void lvInterfaceActions_DoubleClick(object sender, EventArgs e)
		{
			// RRDE is the only interface action, and it is black on every device outside the
			// PMC200 branch.
			if (lvInterfaceActions.SelectedItems.Count > 0)
				if (lvInterfaceActions.SelectedItems[0].Text != "" && lvInterfaceActions.SelectedItems[0].ForeColor == Color.Black)
				{
					btnOK.Enabled = true;
					DialogResult = DialogResult.OK;
					Close();
				}
				else
					btnOK.Enabled = false;
		}
//*****************************************************************************
//	lvInterfaceActions_SelectedIndexChanged()
//
//*****************************************************************************
		private void lvInterfaceActions_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Keeps OK in step with selection changes in the interface-actions list.
			UpdateOKButton(lvInterfaceActions);
		}
//*****************************************************************************
//	lvInterfaceActions_Click()
//	
//*****************************************************************************
		private void lvInterfaceActions_Click(object sender, EventArgs e)
		{
			// A click in the interface-actions list clears every other list, keeping the
			// one-selection rule that GetSelectedAction relies on.
			foreach (ListViewItem listViewItem in lvVoltammetry.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvCorrosion.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvImpedance.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in lvEnergy.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in listView3.Items)
				listViewItem.Selected = false;
			foreach (ListViewItem listViewItem in listView5.Items)
				listViewItem.Selected = false;

			// Recomputes OK from this list alone once the others are cleared.
			UpdateOKButton(lvInterfaceActions);
		}
	}
}
