/*
 * Keeps a dockable list of overlays, which are data sets from other PAR files or from other
 * connected instruments drawn on top of the current device's experiment graphs, each with its own
 * series number, color and pointer symbol. Each row's Tag holds an EditPropertiesArguments that
 * serves as that overlay's record; add, edit, delete, save, load and refresh all read or change it
 * and push the result to every graph in m_Device.Experiment.Graphs. Adding goes through a hidden
 * list box offering "Browse..." plus connected instrument user ids; files are parsed from text
 * segments or a ".psbd" binary companion through a VersaSTATData, instruments by reading another
 * Device's Data. SaveToFile and LoadFromFile persist the list as numbered Path/Color/Symbol keys
 * in an "Overlays" section, and UpdateRealTimeData appends instrument points as they arrive.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for Overlay.
	/// 
	/// This class overlays the datafrom another par file.
	/// </summary>
	public class Overlay : WeifenLuo.WinFormsUI.Docking.DockContent
	{
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Buttons are added to toolBar1 in the order 6, 1, 2, 3, 4, 5, so toolBar1.Buttons[1] is
		/// Add, Buttons[3] is Edit and Buttons[5] is Delete; the hidden separators 6, 2 and 4 fill
		/// the other slots, and the index-based code below depends on this order.
		/// </summary>
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		/// <summary>
		/// Each row's Tag is the overlay's EditPropertiesArguments; the second column only shows a
		/// placeholder, and the real color is the row's ForeColor.
		/// </summary>
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ToolBarButton toolBarButton6;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Replaced on every LoadDataFromFile call, so it holds the parser of the most recently
		/// loaded file.
		/// </summary>
		private VersaSTATData VSData;

		/// <summary>
		/// Hidden picker shown over the list when Add is clicked; a double-click or Return takes
		/// the selected entry, and Escape hides it.
		/// </summary>
		private System.Windows.Forms.ListBox lbAddFileInstrumentList;
		/// <summary>
		/// Device whose graphs receive the overlays; its MainForm maps instrument user ids to other
		/// Devices and back.
		/// </summary>
		private Device m_Device;

		public Overlay(Device d)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must follow InitializeComponent, because it overwrites the designer's literal texts
			// on controls that only exist after that call.
			LocalLanguageSupport();

			m_Device = d;
		}

		#region LocalLanguageSupport

		/// <summary>
		/// Replaces the designer's fixed English texts with localized strings and resets the symbol
		/// column width to 80.
		/// </summary>
		void LocalLanguageSupport()
		{
			toolBarButton1.Text = Languages.Strings.AddDotDotDot;
			toolBarButton1.ToolTipText = Languages.Strings.AddNewOverlay;
			toolBarButton3.Text = Languages.Strings.EditDotDotDot;
			toolBarButton3.ToolTipText = Languages.Strings.EditOverlayProperties;
			toolBarButton5.Text = Languages.Strings.Delete;
			toolBarButton5.ToolTipText = Languages.Strings.DeleteOverlay;
			columnHeader1.Text = Languages.Strings.FileInstrumentName;
			columnHeader2.Text = Languages.Strings.Color;
			columnHeader3.Text = Languages.Strings.Symbol;
			columnHeader3.Width = 80;
			Text = Languages.Strings.OverlayManager;
		}
		#endregion LocalLanguageSupport

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void Overlay_Closing(object sender, CancelEventArgs e)
		{
		}



		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Overlay));
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.lbAddFileInstrumentList = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// toolBar1
			// 
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButton6,
																						this.toolBarButton1,
																						this.toolBarButton2,
																						this.toolBarButton3,
																						this.toolBarButton4,
																						this.toolBarButton5});
			this.toolBar1.ButtonSize = new System.Drawing.Size(60, 16);
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(286, 28);
			this.toolBar1.TabIndex = 0;
			this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar1.Wrappable = false;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButton6
			// 
			this.toolBarButton6.Name = "toolBarButton6";
			this.toolBarButton6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton6.Visible = false;
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.ImageIndex = 0;
			this.toolBarButton1.Name = "toolBarButton1";
			this.toolBarButton1.Text = "Add...";
			this.toolBarButton1.ToolTipText = "Add New Overlay";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Name = "toolBarButton2";
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton2.Visible = false;
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Enabled = false;
			this.toolBarButton3.ImageIndex = 1;
			this.toolBarButton3.Name = "toolBarButton3";
			this.toolBarButton3.Text = "Edit...";
			this.toolBarButton3.ToolTipText = "Edit Overlay\'s Properties";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Name = "toolBarButton4";
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.toolBarButton4.Visible = false;
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Enabled = false;
			this.toolBarButton5.ImageIndex = 2;
			this.toolBarButton5.Name = "toolBarButton5";
			this.toolBarButton5.Text = Languages.Strings.Delete;
			this.toolBarButton5.ToolTipText = "Delete Overlay";
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.White;
			this.imageList1.Images.SetKeyName(0, "V3_OverlayAdd.png");
			this.imageList1.Images.SetKeyName(1, "V3_OverlayEdit.png");
			this.imageList1.Images.SetKeyName(2, "V3_OverlayDelete.png");
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnHeader1,
																						this.columnHeader2,
																						this.columnHeader3});
			this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listView1.FullRowSelect = true;
			this.listView1.GridLines = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.Location = new System.Drawing.Point(0, 28);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.ShowGroups = false;
			this.listView1.Size = new System.Drawing.Size(286, 376);
			this.listView1.TabIndex = 1;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "File \\ Instrument Name";
			this.columnHeader1.Width = 128;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Color";
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Symbol";
			this.columnHeader3.Width = 80;
			// 
			// lbAddFileInstrumentList
			// 
			this.lbAddFileInstrumentList.FormattingEnabled = true;
			this.lbAddFileInstrumentList.Items.AddRange(new object[] {
																		 "Browse..."});
			this.lbAddFileInstrumentList.Location = new System.Drawing.Point(220, 5);
			this.lbAddFileInstrumentList.Name = "lbAddFileInstrumentList";
			this.lbAddFileInstrumentList.Size = new System.Drawing.Size(54, 17);
			this.lbAddFileInstrumentList.TabIndex = 3;
			this.lbAddFileInstrumentList.Visible = false;
			this.lbAddFileInstrumentList.DoubleClick += new System.EventHandler(this.lbAddFileInstrumentList_DoubleClick);
			this.lbAddFileInstrumentList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbAddFileInstrumentList_KeyDown);
			// 
			// Overlay
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(286, 404);
			this.ControlBox = false;
			this.Controls.Add(this.lbAddFileInstrumentList);
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.toolBar1);
			this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((((WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight) 
				| WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop) 
				| WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom) 
				| WeifenLuo.WinFormsUI.Docking.DockAreas.Document)));
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "Overlay";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Overlay Manager";
			this.Load += new System.EventHandler(this.Overlay_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Overlay_Closing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Dispatches on the clicked button's ImageIndex (0 Add, 1 Edit, 2 Delete), so changing a
		/// button's image index changes which action it runs; the separators match no case.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch(e.Button.ImageIndex)
			{
				case 0: // Add
					// The picker is refilled on each Add with the localized Browse entry first,
					// followed by the user ids of connected instruments.
					lbAddFileInstrumentList.Items.Clear();
					lbAddFileInstrumentList.Items.Add(Languages.Strings.BrowseDotDotDot);
					lbAddFileInstrumentList.Location = listView1.Location;
					lbAddFileInstrumentList.ClientSize = listView1.ClientSize;
					// Placed over the list view and made 100 pixels taller than it.
					lbAddFileInstrumentList.Height = listView1.Height + 100;
					lbAddFileInstrumentList.Visible = true;
					lbAddFileInstrumentList.Focus();
					ArrayList alUserIds = m_Device.MainForm.GetConnectedInstrumentsUserIdList();
					foreach(string s in alUserIds)
					{
						lbAddFileInstrumentList.Items.Add(s);
					}
					break;
				case 1: // Edit
					this.EditOverlayProperties();
					break;
				case 2: // Delete
					if(listView1.SelectedItems.Count>0)
					{
						// Remove data & series
						foreach(Graph g in m_Device.Experiment.Graphs)
						{
							// Every graph drops the overlay's series before the row is removed,
							// because the Tag can only be read while the row still exists; the
							// freed series number becomes available again to GetNextSeries.
							g.RemoveData(((EditPropertiesArguments)listView1.SelectedItems[0].Tag).Series);
						}
						listView1.SelectedItems[0].Remove();
					}
					break;
			}
		}

		/// <summary>
		/// A path naming an existing file is loaded as a file and shown by its name without
		/// extension; any other string is taken as an instrument user id and shown as given.
		/// </summary>
		private void AddOverlayItem(string strFilePath, Color crColor, Steema.TeeChart.Styles.PointerStyles ptrStyle)
		{
			if(System.IO.File.Exists(strFilePath))
			{	// Add - File
				// The row is added with a null Tag before GetNextSeries runs; that method skips
				// rows without an EditPropertiesArguments, so the new row does not block a number.
				ListViewItem lvi = listView1.Items.Add(System.IO.Path.GetFileNameWithoutExtension(strFilePath));
				// The series number is the lowest one that no overlay in the list uses, so it
				// never repeats one in use and stays within the graphs' prebuilt series; later
				// deletions do not renumber existing items.
				EditPropertiesArguments epa = new EditPropertiesArguments(strFilePath, GetNextSeries(), crColor, ptrStyle);
				// The color column only shows a placeholder; the color itself is shown through
				// ForeColor below.
				lvi.SubItems.Add("########");
				lvi.SubItems.Add(epa.Symbol.ToString());
				// The Tag is set before loading so that the row already carries its series when
				// the graphs receive the data.
				lvi.Tag = epa;
				lvi.ForeColor = epa.Color;
				this.LoadDataFromFile(strFilePath, epa);
			}
			else
			{	// Add - Instrument
				ListViewItem lvi = listView1.Items.Add(strFilePath);
				EditPropertiesArguments epa = new EditPropertiesArguments(strFilePath, GetNextSeries(), crColor, ptrStyle);
				lvi.SubItems.Add("########");
				lvi.SubItems.Add(epa.Symbol.ToString());
				lvi.Tag = epa;
				lvi.ForeColor = epa.Color;
				LoadDataFromInstrument(strFilePath, epa);
			}
		}

		/// <summary>
		/// Returns the smallest series number from 1 upward that no row uses; each time a match is
		/// found, the number is raised and the scan restarts from the first row. Example: rows
		/// using 1, 2 and 4 give 1 taken, 2 taken, 3 free, so 3 is returned; an empty list gives 1.
		/// </summary>
		private int GetNextSeries()
		{
			int iSeries = 1;
			bool bUsed = true;
			while(bUsed)
			{
				bUsed = false;
				foreach(ListViewItem item in listView1.Items)
				{
					EditPropertiesArguments a = item.Tag as EditPropertiesArguments;
					if(a != null && a.Series == iSeries)
					{
						bUsed = true;
						iSeries++;
						break;
					}
				}
			}
			return iSeries;
		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(listView1.SelectedItems.Count > 0)
			{
				// Edit needs only a selection; Delete also needs the CanDeleteOverlays permission,
				// and both are disabled when nothing is selected.
				toolBar1.Buttons[3].Enabled = true;
				toolBar1.Buttons[5].Enabled = Administration.CanDeleteOverlays();
			}
			else
			{
				toolBar1.Buttons[3].Enabled = false;
				toolBar1.Buttons[5].Enabled = false;
			}
		}

		private void listView1_DoubleClick(object sender, System.EventArgs e)
		{
			EditOverlayProperties();
		}

		/// <summary>
		/// Maps 0 to 10 to fixed colors and anything else to Black. The shown callers pass
		/// Items.Count + 1, so the first overlay gets Red (1), the tenth gets GreenYellow (10), and
		/// from the eleventh on every overlay is Black.
		/// </summary>
		private Color GetColor(int iStart)
		{
			Color cr = Color.Black;
			switch(iStart)
			{
				case 0:
					cr = Color.Green;
					break;
				case 1:
					cr = Color.Red;
					break;
				case 2:
					cr = Color.Purple;
					break;
				case 3:
					cr = Color.Brown;
					break;
				case 4:
					cr = Color.Maroon;
					break;
				case 5:
					cr = Color.Magenta;
					break;
				case 6:
					cr = Color.Navy;
					break;
				case 7:
					cr = Color.Orange;
					break;
				case 8:
					cr = Color.Silver;
					break;
				case 9:
					cr = Color.Indigo;
					break;
				case 10:
					cr = Color.GreenYellow;
					break;
				default:
					cr = Color.Black;
					break;
			}
			return cr;
		}

		/// <summary>
		/// Maps 0 to 10 to pointer styles, with 8, 9 and 10 repeating Cross, Star and Triangle; any
		/// other value gives Nothing.
		/// </summary>
		private Steema.TeeChart.Styles.PointerStyles GetSymbol(int iStart)
		{
			Steema.TeeChart.Styles.PointerStyles ptrStyle = Steema.TeeChart.Styles.PointerStyles.Nothing;
			switch(iStart)
			{
				case 0:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.Circle;
					break;
				case 1:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.Cross;
					break;
				case 2:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.Star;
					break;
				case 3:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.Triangle;
					break;
				case 4:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.Diamond;
					break;
				case 5:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.DiagCross;
					break;
				case 6:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.DownTriangle;
					break;
				case 7:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.Rectangle;
					break;
				case 8:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.Cross;
					break;
				case 9:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.Star;
					break;
				case 10:
					ptrStyle = Steema.TeeChart.Styles.PointerStyles.Triangle;
					break;
			}
			return ptrStyle;
		}

		/// <summary>
		/// Matches the name by exact equality against the localized symbol names and returns
		/// Nothing when none match; LoadFromFile passes the saved Symbol text here.
		/// </summary>
		private Steema.TeeChart.Styles.PointerStyles GetSymbol(string strName)
		{
			if(strName == Languages.Strings.Rectangle) return Steema.TeeChart.Styles.PointerStyles.Rectangle;
			if(strName == Languages.Strings.Circle) return Steema.TeeChart.Styles.PointerStyles.Circle;
			if(strName == Languages.Strings.Cross) return Steema.TeeChart.Styles.PointerStyles.Cross;
			if(strName == Languages.Strings.Star) return Steema.TeeChart.Styles.PointerStyles.Star;
			if(strName == Languages.Strings.Triangle) return Steema.TeeChart.Styles.PointerStyles.Triangle;
			if(strName == Languages.Strings.Diamond) return Steema.TeeChart.Styles.PointerStyles.Diamond;
			if(strName == Languages.Strings.DiagCross) return Steema.TeeChart.Styles.PointerStyles.DiagCross;
			if(strName == Languages.Strings.DownTriangle) return Steema.TeeChart.Styles.PointerStyles.DownTriangle;
			else return Steema.TeeChart.Styles.PointerStyles.Nothing;
		}

		/// <summary>
		/// Opens the properties dialog on the selected row's record. On OK the row's color and
		/// symbol text are taken from o.epArgs, while each graph is given the row's Tag object.
		/// </summary>
		private void EditOverlayProperties()
		{
			if(listView1.SelectedItems.Count > 0)
			{
				OverlayProperties o = new OverlayProperties((EditPropertiesArguments)listView1.SelectedItems[0].Tag);
				if(o.ShowDialog()==DialogResult.OK)
				{
					listView1.SelectedItems[0].ForeColor = o.epArgs.Color;
					listView1.SelectedItems[0].SubItems[1].Text = "########";
					listView1.SelectedItems[0].SubItems[2].Text = o.epArgs.Symbol.ToString();
					foreach(Graph g in m_Device.Experiment.Graphs)
					{
						g.EditProperties((EditPropertiesArguments)listView1.SelectedItems[0].Tag);
					}
				}
			}
		}

		/// <summary>
		/// Writes the Show flag and the overlay list into the "Overlays" section, first creating
		/// the section if it is missing; any exception along the way is swallowed, which can leave
		/// the section partly written.
		/// </summary>
		public void SaveToFile(PARFile2 PARFile)
		{
			try
			{
				try
				{
					// Try to set section tag - If unsuccessful it means section does not exist
					// and therefore create the section
					PARFile.Tag = "Overlays";
				}
				catch(Exception)
				{
					// Section doesn't exist, therefore create it
					PARFile.Add("Overlays");
					// Setting Tag is retried once the section exists, because the first attempt
					// threw.
					PARFile.Tag = "Overlays";
				}

				// Make all overlayed data visible or invisible
				PARFile.SetKeyValue("Show", m_Device.OverlayWindowState.ToString());

				// Clear all existing overlay entries
				try
				{
					// This loop has no exit condition and ends only when one of the RemoveKey
					// calls throws; keys already removed stay removed, and the empty catch lets
					// the save go on.
					int iCount = 1;
					while(true)
					{
						PARFile.RemoveKey("Path"+iCount);
						PARFile.RemoveKey("Color"+iCount);
						PARFile.RemoveKey("Symbol"+iCount);
						iCount++;
					}
				}
				catch(Exception){}
				// Save new changes
				int iFileCount=1;
				foreach(ListViewItem lvi in listView1.Items)
				{
					// Entries are numbered from 1 in list order. The color is stored as a signed
					// ARGB integer, so Color.Red, which is 0xFFFF0000, is written as -65536.
					PARFile.SetKeyValue("Path"+iFileCount, ((EditPropertiesArguments)lvi.Tag).FilePath);
					PARFile.SetKeyValue("Color"+iFileCount, ((EditPropertiesArguments)lvi.Tag).Color.ToArgb().ToString());
					PARFile.SetKeyValue("Symbol"+iFileCount, ((EditPropertiesArguments)lvi.Tag).Symbol.ToString());
					iFileCount++;
				}
			}
			catch(Exception){}
		}

		public void LoadFromFile(PARFile2 PARFile)
		{
			// The list is cleared before the section is read, so a failed read leaves it empty or
			// partly filled.
			listView1.Items.Clear();
			try
			{
				PARFile.Tag = "Overlays";

				// Make all overlayed data visible or invisible
				m_Device.OverlayWindowState = Convert.ToBoolean(PARFile.GetKeyValue("Show"));

				// Reads numbered entries 1 to 99; the first exception anywhere in the body ends
				// the whole loop through the outer catch, so entries after a bad or missing one
				// are not loaded.
				for(int i=1;i<100;i++) // We'll go upto 100...
				{
					string strPath = PARFile.GetKeyValue("Path"+i);
					string strColor = PARFile.GetKeyValue("Color"+i);
					string strSymbol = PARFile.GetKeyValue("Symbol"+i);
					// Color.FromArgb restores the stored ARGB integer, for example -65536 back to
					// opaque red, and the symbol text is mapped back through GetSymbol.
					this.AddOverlayItem(strPath, Color.FromArgb(Convert.ToInt32(strColor)), GetSymbol(strSymbol));
				}
			}
			catch(Exception)
			{
				// Just idle
			}			
		}

		/// <summary>
		/// Uses the same rule as AddOverlayItem: an existing file path is read from disk, and
		/// anything else is treated as an instrument user id.
		/// </summary>
		public void LoadData(string strFilePath, EditPropertiesArguments epa)
		{
			if(System.IO.File.Exists(strFilePath))
			{
				LoadDataFromFile(strFilePath, epa);
			}
			else
			{
				LoadDataFromInstrument(strFilePath, epa);
			}
		}

		/// <summary>
		/// Reads one PAR file into VSData and hands the points to the graphs under the overlay's
		/// series, color and symbol; every failure ends in a message box rather than an exception
		/// to the caller.
		/// </summary>
		public void LoadDataFromFile(string strFilePath, EditPropertiesArguments epa)
		{
			try
			{
				PARFile2 PARFile = new PARFile2();

				PARFile.FilePath = strFilePath;
				PARFile.Tag="Segment1";

				ArrayList alData = new ArrayList();
						VSData = null;
						// A fixed en-US culture makes decimal points parse the same way whatever
						// the machine's locale is.
						System.Globalization.CultureInfo MyCultureInfo = new System.Globalization.CultureInfo("en-US", false);
						VSData = new VersaSTATData(m_Device);
						VSData.SetCalType((VersaStatCommonDefinitions.ACCalType)(Convert.ToInt32(PARFile.GetKeyValue("Type"))));
			
						if(VSData!=null)
						{
							// The overlay takes the current experiment view's data reduction and
							// ShowEvery settings.
							VSData.DataReduction = m_Device.Experiment.DataView.DataReductionState;
							VSData.ShowEvery = m_Device.Experiment.DataView.ShowEvery;
						}

						bool bBinary = false;

						// A companion file named by appending ".psbd" to the full path, for
						// example run.par.psbd, selects the binary load and skips text parsing.
						if(System.IO.File.Exists(PARFile.FilePath+".psbd"))
						{
							bBinary = true;
						}

						if(!bBinary)
						{
							// Text rows start at segment 3 and run until GetSegment returns null;
							// each row is split on commas.
							for(int i=3;PARFile.GetSegment(i)!=null;i++)
							{
								string[] astrItems = PARFile.GetSegment(i).Split(',');     // Get segment as array of items

								// The field count picks the constructor: up to 9 fields gives the
								// basic 9 values, up to 16 adds seven magnitude and phase values,
								// and up to 24 adds eight more; rows with more than 24 fields are
								// skipped. Fields 8 and 7 are passed in that order. A row shorter
								// than its branch reads, for example 12 fields, which reach index
								// 15, throws, so the outer catch shows the message and nothing
								// from the file is plotted.
								if( astrItems.Length <= 9 )
								{
									alData.Add (new CoreVersaSTATData(Convert.ToUInt32(astrItems[0]),
										Convert.ToUInt32(astrItems[1]),
										Convert.ToSingle(astrItems[2],MyCultureInfo),
										Convert.ToSingle(astrItems[3],MyCultureInfo),
										Convert.ToDouble(astrItems[4],MyCultureInfo),
										Convert.ToSingle(astrItems[5],MyCultureInfo),
										Convert.ToInt16(astrItems[6]),
										Convert.ToSingle(astrItems[8],MyCultureInfo),
										Convert.ToUInt32(astrItems[7])) );
								}
								else if( astrItems.Length <= 16 )
								{
									alData.Add (new CoreVersaSTATData(Convert.ToUInt32(astrItems[0]),
										Convert.ToUInt32(astrItems[1]),
										Convert.ToSingle(astrItems[2],MyCultureInfo),
										Convert.ToSingle(astrItems[3],MyCultureInfo),
										Convert.ToDouble(astrItems[4],MyCultureInfo),
										Convert.ToSingle(astrItems[5],MyCultureInfo),
										Convert.ToInt16(astrItems[6]),
										Convert.ToSingle(astrItems[8],MyCultureInfo),
										Convert.ToUInt32(astrItems[7]),
										(float)Convert.ToDouble(astrItems[9],MyCultureInfo),//X - Magnitude
										(float)Convert.ToDouble(astrItems[10],MyCultureInfo),//X - Phase
										(float)Convert.ToDouble(astrItems[11],MyCultureInfo),//X - Magnitude2
										(float)Convert.ToDouble(astrItems[12],MyCultureInfo),//X - Phase2
										(float)Convert.ToDouble(astrItems[13],MyCultureInfo),//Y - Magnitude
										(float)Convert.ToDouble(astrItems[14],MyCultureInfo),//Y - Phase
										(float)Convert.ToDouble(astrItems[15],MyCultureInfo)//Y - Magnitude2
										));
								}
								else if( astrItems.Length <= 24 )
								{
									alData.Add (new CoreVersaSTATData(
									Convert.ToUInt32(astrItems[0]),
									Convert.ToUInt32(astrItems[1]),
									Convert.ToSingle(astrItems[2],MyCultureInfo),
									Convert.ToSingle(astrItems[3],MyCultureInfo),
									Convert.ToDouble(astrItems[4],MyCultureInfo),
									Convert.ToSingle(astrItems[5],MyCultureInfo),
									Convert.ToInt16(astrItems[6]),
									Convert.ToSingle(astrItems[8],MyCultureInfo),
									Convert.ToUInt32(astrItems[7]),
									(float)Convert.ToDouble(astrItems[9],MyCultureInfo),//X - Magnitude
									(float)Convert.ToDouble(astrItems[10],MyCultureInfo),//X - Phase
									(float)Convert.ToDouble(astrItems[11],MyCultureInfo),//X - Magnitude2
									(float)Convert.ToDouble(astrItems[12],MyCultureInfo),//X - Phase2
									(float)Convert.ToDouble(astrItems[13],MyCultureInfo),//Y - Magnitude
									(float)Convert.ToDouble(astrItems[14],MyCultureInfo),//Y - Phase
									(float)Convert.ToDouble(astrItems[15],MyCultureInfo),//Y - Magnitude2
									Convert.ToUInt16(astrItems[16],MyCultureInfo),
									Convert.ToSingle(astrItems[17],MyCultureInfo),
									(float)Convert.ToDouble( astrItems[18],MyCultureInfo),    // X_prime [k] (float)
									(float)Convert.ToDouble( astrItems[19],MyCultureInfo),    // Y_prime [k] (float)
									(float)Convert.ToDouble( astrItems[20],MyCultureInfo),	// X_2prime[k] (float)
									(float)Convert.ToDouble( astrItems[21],MyCultureInfo),	// Y_2prime[k] (float)
									Convert.ToUInt32(astrItems[22],MyCultureInfo),	      // True_Sample_Period (u32)
									(float)Convert.ToDouble(astrItems[23],MyCultureInfo)));
														               // Hz (float) 
								}
							}
						}

				// Load Calibration Data
				// PStat E1
				try
				{
					// Each of the four calibration sections is read from segment 0 on its own, so
					// a missing or failing section is skipped without stopping the others; all
					// four run before the data is handed on below.
					PARFile.Tag = "PStatACCalibrationE1";
				
					string data = PARFile.GetSegment(0);
					VSData.ConfigureFilePStatACCalibrationDataE1(ref data);
				} 
				catch(Exception){}

				// PStat E2
				try
				{
					PARFile.Tag = "PStatACCalibrationE2";                          
				
					string data = PARFile.GetSegment(0);
					VSData.ConfigureFilePStatACCalibrationDataE2(ref data);
				} 
				catch(Exception){}

				// GStat E1
				try
				{
					PARFile.Tag = "GStatACCalibrationE1";
				
					string data = PARFile.GetSegment(0);
					VSData.ConfigureFileGStatACCalibrationDataE1(ref data);
				} 
				catch(Exception){}

				// GStat E2
				try
				{
					PARFile.Tag = "GStatACCalibrationE2";                          
				
					string data = PARFile.GetSegment(0);
					VSData.ConfigureFileGStatACCalibrationDataE2(ref data);
				} 
				catch(Exception){}
				// Load Calibration Data

				if(bBinary)
				{
					// The binary path receives the open PARFile, and the text path receives the
					// rows parsed above.
					VSData.LoadOverlayFromBinaryData(PARFile, epa.Series, epa.Color, epa.Symbol);
				}
				else
				{
					VSData.ProcessNewData(alData, epa.Series, epa.Color, epa.Symbol);
				}
			}
			catch(Exception ee)
			{
				MessageBox.Show(ee.Message);
			}
		}

		public void LoadDataFromInstrument(string strUserId, EditPropertiesArguments epa)
		{
			// When the user id matches no device, nothing is added and Instrument_Enabled is left
			// unchanged, so UpdateRealTimeData tries again on its next call.
			Device d = m_Device.MainForm.GetDeviceFromUserId(strUserId);
			if(d != null)
			{
				foreach(Graph g in m_Device.Experiment.Graphs)
				{
					g.AddOverlayData(epa.Series, d.Data, epa.Color, epa.Symbol);
				}
				// The current point count becomes the baseline from which UpdateRealTimeData
				// appends later points.
				epa.Instrument_LastNumPoints = d.Data.NumPointsReady;
				epa.Instrument_Enabled = true;
			}
		}

		/// <summary>
		/// Builds a text block with one name, color and symbol group per row, headed only when at
		/// least one row exists; the color line always shows the placeholder text.
		/// </summary>
		public string GetProperties()
		{
			string strData = "";
			if(listView1.Items.Count>0)
			{
				strData = "\n"+Languages.Strings.OverlaidData+":\n";
			}
			foreach(ListViewItem lvi in listView1.Items)
			{
				strData += Languages.Strings.FileNameEquals+lvi.SubItems[0].Text+"\n" + Languages.Strings.ColorEqual + lvi.SubItems[1].Text + "\n" + Languages.Strings.SymbolEqual + lvi.SubItems[2].Text+"\n";
			}
			return strData;
		}

		/// <summary>
		/// Reloads every overlay from its source, a file or an instrument, into the graphs.
		/// </summary>
		public void AddData()
		{
			foreach(ListViewItem lvi in listView1.Items)
			{
				LoadData(((EditPropertiesArguments)(lvi.Tag)).FilePath, (EditPropertiesArguments)(lvi.Tag));
			}
		}

		public void AddData(Graph g)
		{
			// Removing first keeps every series from being added twice.
			this.RemoveData();
			this.AddData();
		}

		/// <summary>
		/// Removes every overlay series from all graphs and resets each point baseline to 0;
		/// Instrument_Enabled is left as it is.
		/// </summary>
		public void RemoveData()
		{
			foreach(ListViewItem lvi in listView1.Items)
			{
				EditPropertiesArguments epa = ((EditPropertiesArguments)lvi.Tag);
				foreach(Graph g in m_Device.Experiment.Graphs)
				{
					g.RemoveData(Convert.ToInt32(epa.Series));
				}
				epa.Instrument_LastNumPoints = 0;
			}
		}

		/// <summary>
		/// For each other open device, finds the overlay whose FilePath equals that device's user
		/// id. A not-yet-enabled overlay gets a full load. Otherwise a falling point count rebuilds
		/// the series, and a rising one appends only the new points. Example: a baseline of 100
		/// with 130 points ready appends points 100 to 130 and sets the baseline to 130; 20 points
		/// ready rebuilds the series with a baseline of 20; an equal count does nothing.
		/// </summary>
		public void UpdateRealTimeData(ArrayList alInstruments)
		{
			foreach(Device d in alInstruments)
			{
				if(d != m_Device && d.IsOpen())
				{
					EditPropertiesArguments epa = null;
					foreach(ListViewItem lvi in listView1.Items)
					{
						if(((EditPropertiesArguments)(lvi.Tag)).FilePath == m_Device.MainForm.GetUserIdFromDevice(d))
						{
							epa = (EditPropertiesArguments)(lvi.Tag);
							break;
						}
					}
					if(epa != null)
					{
						// lookup UserId;
						if(!epa.Instrument_Enabled)
						{
							LoadDataFromInstrument( epa.FilePath, epa );
						}
						else
						{
							int iCurrentCount = d.Data.NumPointsReady;
							if(iCurrentCount-epa.Instrument_LastNumPoints != 0)
							{
								if(iCurrentCount < epa.Instrument_LastNumPoints)
								{
									// Experiment reset
									foreach(Graph g in m_Device.Experiment.Graphs)
									{
										g.RemoveData(Convert.ToInt32(epa.Series));
										g.AddOverlayData(epa.Series, d.Data, epa.Color, epa.Symbol);
									}
								}
								else
								{
									foreach(Graph g in m_Device.Experiment.Graphs)
									{
										g.OverlayUpdateRealTimeData(epa.Series, d.Data, epa.Instrument_LastNumPoints, iCurrentCount);
									}
								}
								epa.Instrument_LastNumPoints = iCurrentCount;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the row text (a file name without extension or a user id), or an empty string
		/// when the index is out of range.
		/// </summary>
		public string GetFileNameByIndex(int iIndex)
		{
			string strFile = "";
			if(iIndex >= 0 && iIndex < listView1.Items.Count)
			{
				strFile = listView1.Items[iIndex].Text;
			}
			return strFile;
		}

		private void Overlay_Load(object sender, System.EventArgs e)
		{
			// Add is set from CanAddOverlays and Delete from CanDeleteOverlays when the window
			// loads; listView1_SelectedIndexChanged sets Delete again once the selection changes.
			if(!Administration.CanAddOverlays())
			{
				toolBar1.Buttons[1].Enabled = false;
			}
			else
			{
				toolBar1.Buttons[1].Enabled = true;
			}

			if(!Administration.CanDeleteOverlays())
			{
				toolBar1.Buttons[5].Enabled = false;
			}
			else
			{
				toolBar1.Buttons[5].Enabled = true;
			}
			// With ControlBox already off, this also hides the docking close button.
			this.CloseButtonVisible = false;
		}

		private void lbAddFileInstrumentList_DoubleClick(object sender, System.EventArgs e)
		{
			// The picker is hidden before the choice is read, so it closes even when nothing is
			// selected.
			lbAddFileInstrumentList.Visible = false;
			if(lbAddFileInstrumentList.SelectedIndex != -1)
			{
				// The Browse entry is recognized by its localized text, so an instrument id equal
				// to that text would open the file dialog instead.
				if(lbAddFileInstrumentList.SelectedItem.ToString() == Languages.Strings.BrowseDotDotDot)
				{
					OpenFileDialog oFile = new OpenFileDialog();
					oFile.DefaultExt = ".par";
					oFile.Title = Languages.Strings.ChooseDataToOverlay;
					oFile.Multiselect = true;
					// The starting folder comes from the per-user registry value
					// CurrentDataFolder.
					Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
					oFile.InitialDirectory = Convert.ToString(key.GetValue("CurrentDataFolder"));
					key.Close();

					if(oFile.ShowDialog() == DialogResult.OK)
					{
						foreach(string strFreq in oFile.FileNames)
						{
							// Each added file adds a row, so consecutive files get consecutive
							// colors from GetColor; all of them start with no pointer symbol.
							this.AddOverlayItem(strFreq, this.GetColor(listView1.Items.Count+1), Steema.TeeChart.Styles.PointerStyles.Nothing);
						}
						key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
						// The value stored is oFile.FileName, the full path of the first selected
						// file.
						key.SetValue("CurrentDataFolder",oFile.FileName);
						key.Close();
					}
				}
				else
				{
					this.AddOverlayItem(lbAddFileInstrumentList.SelectedItem.ToString(), this.GetColor(listView1.Items.Count+1), Steema.TeeChart.Styles.PointerStyles.Nothing);
				}
			}
		}

		private void lbAddFileInstrumentList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Escape)
			{
				lbAddFileInstrumentList.Visible = false;
			}
			else if(e.KeyCode == Keys.Return)
			{
				// Return reuses the double-click handler; it reads neither argument, so passing
				// null is harmless.
				lbAddFileInstrumentList_DoubleClick(null,null);
			}
		}
	}
}
