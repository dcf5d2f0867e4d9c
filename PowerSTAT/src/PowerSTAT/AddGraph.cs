/*
 * Shows a modal dialog that lists graph template files (*.par) from a fixed folder and lets the
 * user pick, create, edit, rename or delete one. Each list item's Tag holds that template's full
 * path. LoadProperties reads a file's Graph1 section into one shared GraphProperties object, which
 * is also the editing dialog, and SaveProperties writes that object back. New and Edit show the
 * object modally and save only on OK, then LoadFiles and UpdateUI refresh the list and the button
 * states. When the dialog closes through OK or a double-click, Properties holds the chosen
 * template's values for the caller.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using PowerSTAT;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	public class AddGraph : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnNew;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Large-icon list of templates; an item's Text is the file name without its extension and
		/// its Tag is the full path that every load, save, delete and rename uses.
		/// </summary>
		private System.Windows.Forms.ListView lvAvailableGraphs;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList2;

		/// <summary>
		/// Kept so LoadDefaultProperties(int) can hand it to DefaultGraphs; it is null when the
		/// dialog was built with the index-only constructor.
		/// </summary>
		Data m_Data;
		/// <summary>
		/// The single GraphProperties instance that loads fill, saves read and New/Edit show as a
		/// dialog; LoadDefaultProperties(int) can swap it for another instance.
		/// </summary>
		GraphProperties m_GraphProperties;

		#region VersaSTAT2 constructor
		/// <summary>
		/// The cast to VersaSTATData throws InvalidCastException for any other Data subtype. With
		/// null data no GraphProperties is created, so Properties returns null and the load and
		/// save paths have no object to fill.
		/// </summary>
		public AddGraph(int iIndex, Data Data)
		{
			InitializeComponent();
			m_Data = Data;
			if ( m_Data != null )
			{
				m_GraphProperties = new GraphProperties("", iIndex, ((VersaSTATData)m_Data).GetDataTypes());
			}
		}
		#endregion

		#region VersaSTAT3 constructor
		/// <summary>
		/// Builds the properties object from the static list of data types, so no Data instance is
		/// needed; m_Data stays null.
		/// </summary>
		public AddGraph(int iIndex)
		{
			InitializeComponent();
			m_GraphProperties = new GraphProperties("", iIndex, VersaSTATData.strStaticDataTypes);
		}
		#endregion

		/// <summary>
		/// Disposes the designer's container, which owns the image list, before the base form
		/// cleans up its controls.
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
			base.Dispose( disposing );;
		}

		/// <summary>
		/// Read by the caller after ShowDialog; it is the same object that LoadProperties filled
		/// for the selected template.
		/// </summary>
		public GraphProperties Properties
		{
			get
			{
				return m_GraphProperties;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout: OK, Edit and Delete start disabled until UpdateUI sees a selection.
		/// HoverSelection lets hovering change the selection and fire SelectedIndexChanged, and
		/// LabelEdit routes renames to lvAvailableGraphs_AfterLabelEdit.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddGraph));
			this.label1 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.lvAvailableGraphs = new System.Windows.Forms.ListView();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(8, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(137, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Available Graph Templates:";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Enabled = false;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(253, 343);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(334, 343);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// btnNew
			// 
			this.btnNew.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNew.Location = new System.Drawing.Point(8, 343);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(70, 23);
			this.btnNew.TabIndex = 6;
			this.btnNew.Text = "New";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = false;
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDelete.Location = new System.Drawing.Point(160, 343);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(70, 23);
			this.btnDelete.TabIndex = 7;
			this.btnDelete.Text = PowerSTAT.Languages.Strings.Delete;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Enabled = false;
			this.btnEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnEdit.Location = new System.Drawing.Point(84, 343);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(70, 23);
			this.btnEdit.TabIndex = 8;
			this.btnEdit.Text = "Edit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// lvAvailableGraphs
			// 
			this.lvAvailableGraphs.HideSelection = false;
			this.lvAvailableGraphs.HoverSelection = true;
			this.lvAvailableGraphs.LabelEdit = true;
			this.lvAvailableGraphs.LargeImageList = this.imageList2;
			this.lvAvailableGraphs.Location = new System.Drawing.Point(7, 23);
			this.lvAvailableGraphs.MultiSelect = false;
			this.lvAvailableGraphs.Name = "lvAvailableGraphs";
			this.lvAvailableGraphs.Size = new System.Drawing.Size(403, 316);
			this.lvAvailableGraphs.TabIndex = 9;
			this.lvAvailableGraphs.UseCompatibleStateImageBehavior = false;
			this.lvAvailableGraphs.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvAvailableGraphs_AfterLabelEdit);
			this.lvAvailableGraphs.SelectedIndexChanged += new System.EventHandler(this.lvAvailableGraphs_SelectedIndexChanged);
			this.lvAvailableGraphs.DoubleClick += new System.EventHandler(this.lvAvailableGraphs_DoubleClick);
			// 
			// imageList2
			// 
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList2.Images.SetKeyName(0, "");
			// 
			// AddGraph
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 372);
			this.Controls.Add(this.lvAvailableGraphs);
			this.Controls.Add(this.btnEdit);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnNew);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddGraph";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Add Graph";
			this.Load += new System.EventHandler(this.AddGraph_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// btnOK already carries DialogResult.OK, so the form closes after this handler returns.
		/// Loading here fills Properties before ShowDialog returns to the caller.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if ( lvAvailableGraphs.SelectedItems.Count > 0 )
			{
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				LoadProperties(lvAvailableGraphs.SelectedItems[0].Tag.ToString());
			}
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			if ( lvAvailableGraphs.SelectedItems.Count > 0 )
			{
				LoadProperties(lvAvailableGraphs.SelectedItems[0].Tag.ToString());
				// The title is set after loading so it names the item being edited.
				m_GraphProperties.Text = "Graph Properties for " + lvAvailableGraphs.SelectedItems[0].Text;
				// Changes reach the file only on OK. Cancel leaves the file alone, but the loaded
				// values stay in m_GraphProperties.
				if ( m_GraphProperties.ShowDialog() == System.Windows.Forms.DialogResult.OK )
				{
					SaveProperties(lvAvailableGraphs.SelectedItems[0].Tag.ToString());
					UpdateUI();
				}
			}
		}

		private void btnNew_Click(object sender, System.EventArgs e)
		{
			// A selected template seeds the new one, so New doubles as "copy from"; with nothing
			// selected the hard-coded defaults are used.
			if ( lvAvailableGraphs.SelectedItems.Count > 0 )
			{
				LoadProperties(lvAvailableGraphs.SelectedItems[0].Tag.ToString());
			}
			else
			{
				LoadDefaultProperties();
			}
			m_GraphProperties.Text = "Graph Properties for New Graph Template";
			if (m_GraphProperties.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// A second dialog supplies the target path in m_strFilePath; cancelling it
				// discards the edited settings without writing anything.
				AddGraphFileName dlg = new AddGraphFileName();
				if ( dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK )
				{
					SaveProperties(dlg.m_strFilePath);
					// Reloading clears the list and its selection, so the UpdateUI call that
					// follows disables OK, Edit and Delete.
					LoadFiles();
					UpdateUI();
				}
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// Reads SelectedItems[0] with no count check; the button is only enabled by UpdateUI
			// when an item is selected.
			string strText = lvAvailableGraphs.SelectedItems[0].Text;
			if ( MessageBox.Show("Are you sure you want to delete the " + strText + " graph template?","Delete graph template",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.Yes )
			{
				// A path that no longer exists on disk is silently ignored, and the stale item
				// stays listed.
				if ( File.Exists(lvAvailableGraphs.SelectedItems[0].Tag.ToString()) )
				{
					try
					{
						// The list is rebuilt from disk instead of removing the item, so it always
						// mirrors the folder's contents.
						File.Delete(lvAvailableGraphs.SelectedItems[0].Tag.ToString());
						LoadFiles();
						UpdateUI();
					}
					catch(Exception be )
					{
						MessageBox.Show(be.Message);
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the list from the template folder; clearing it first keeps reloads from
		/// duplicating items.
		/// </summary>
		private void LoadFiles()
		{
			lvAvailableGraphs.Items.Clear();
			// The folder is fixed; a new profile has none yet, and GetFiles throws for a missing one.
			// It is made by this system's separators, the path Mono's mapping reads it by too.
			DirectoryInfo dir = new DirectoryInfo("C:\\My Data\\VersaStudio\\Graphs");
			// CreateDirectory does nothing when the folder already exists, so calling it on every
			// load is harmless.
			Directory.CreateDirectory(dir.FullName.Replace('\\', Path.DirectorySeparatorChar));
			FileInfo[] fi = dir.GetFiles("*.par");
			foreach (FileInfo s in fi)
			{
				// Setting Tag to "Graph1" can throw, as SaveProperties expects for a file without
				// that section. The exception then skips the Add, so such files are left out of
				// the list instead of aborting the load.
				try
				{
					PARFile2 oParFile2 = new PARFile2();
					oParFile2.FilePath = s.FullName;
					oParFile2.Tag = "Graph1";
					// Drops the last four characters, the ".par" extension: "CV.par" is listed as
					// "CV".
					ListViewItem item = lvAvailableGraphs.Items.Add(s.Name.Substring(0,s.Name.Length - 4));
					item.Tag = s.FullName;
					// Index 0 is the only image the designer puts in imageList2.
					item.ImageIndex = 0;
				}
				catch(Exception)
				{
				}
			}
		}

		private void AddGraph_Load(object sender, System.EventArgs e)
		{
			LoadFiles();
		} //private void AddGraph_Load(object sender, System.EventArgs e)

		/// <summary>
		/// Enables OK, Edit and Delete only while an item is selected, so their handlers can index
		/// SelectedItems[0].
		/// </summary>
		private void UpdateUI()
		{
			if ( lvAvailableGraphs.SelectedItems.Count > 0 )
			{
				btnOK.Enabled = true;
				btnEdit.Enabled = true;
				btnDelete.Enabled = true;
			}
			else
			{
				btnOK.Enabled = false;
				btnEdit.Enabled = false;
				btnDelete.Enabled = false;
			}
		}

		private void lvAvailableGraphs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateUI();
		}

		/// <summary>
		/// Writes every GraphProperties value as text into the Graph1 section and then calls Write.
		/// Booleans are saved with ToString ("True"/"False"), which Convert.ToBoolean in
		/// LoadProperties parses back.
		/// </summary>
		private void SaveProperties(string strFilePath)
		{
			try
			{
				PARFile2 oGraphFile = new PARFile2();
				oGraphFile.FilePath = strFilePath;
				// A file that is new or lacks the section makes the Tag assignment throw; the
				// section is then added and selected again.
				try 
				{
					oGraphFile.Tag = "Graph1";
				}
				catch
				{
					oGraphFile.Add("Graph1");
					oGraphFile.Tag = "Graph1";
				}
				oGraphFile.SetKeyValue("XAxisType",m_GraphProperties.XAxisType);
				oGraphFile.SetKeyValue("XAxisName",m_GraphProperties.XAxisName);
				oGraphFile.SetKeyValue("XAxisLog",m_GraphProperties.XAxisLog.ToString());
				oGraphFile.SetKeyValue("XAxisReverse",m_GraphProperties.XAxisReverse.ToString());
				oGraphFile.SetKeyValue("XAxisScientificLabels",m_GraphProperties.XAxisScientificLabels.ToString());
				oGraphFile.SetKeyValue("XAxisNegateValues",m_GraphProperties.XAxisNegateValues.ToString());
				oGraphFile.SetKeyValue("XAxisInverseValues",m_GraphProperties.XAxisInverseValues.ToString());
				oGraphFile.SetKeyValue("XAxisReferenceElectrode",m_GraphProperties.XAxisReferenceElectrode.ToString());
				oGraphFile.SetKeyValue("YAxisType",m_GraphProperties.YAxisType);
				oGraphFile.SetKeyValue("YAxisName",m_GraphProperties.YAxisName);
				oGraphFile.SetKeyValue("YAxisLog",m_GraphProperties.YAxisLog.ToString());
				oGraphFile.SetKeyValue("YAxisReverse",m_GraphProperties.YAxisReverse.ToString());
				oGraphFile.SetKeyValue("YAxisScientificLabels",m_GraphProperties.YAxisScientificLabels.ToString());
				oGraphFile.SetKeyValue("YAxisNegateValues",m_GraphProperties.YAxisNegateValues.ToString());
				oGraphFile.SetKeyValue("YAxisInverseValues",m_GraphProperties.YAxisInverseValues.ToString());
				oGraphFile.SetKeyValue("YAxisReferenceElectrode",m_GraphProperties.YAxisReferenceElectrode.ToString());
				oGraphFile.SetKeyValue("Y2Axis",m_GraphProperties.Y2Axis.ToString());
				oGraphFile.SetKeyValue("Y2AxisType",m_GraphProperties.Y2AxisType);
				oGraphFile.SetKeyValue("Y2AxisName",m_GraphProperties.Y2AxisName);
				oGraphFile.SetKeyValue("Y2AxisLog",m_GraphProperties.Y2AxisLog.ToString());
				oGraphFile.SetKeyValue("Y2AxisReverse",m_GraphProperties.Y2AxisReverse.ToString());
				oGraphFile.SetKeyValue("Y2AxisScientificLabels",m_GraphProperties.Y2AxisScientificLabels.ToString());
				oGraphFile.SetKeyValue("Y2AxisNegateValues",m_GraphProperties.Y2AxisNegateValues.ToString());
				oGraphFile.SetKeyValue("Y2AxisInverseValues",m_GraphProperties.Y2AxisInverseValues.ToString());
				oGraphFile.SetKeyValue("Y2AxisReferenceElectrode",m_GraphProperties.Y2AxisReferenceElectrode.ToString());
				oGraphFile.SetKeyValue("DataLine",m_GraphProperties.DataLine.ToString());
				// Colors are stored as their signed ARGB integer: opaque white, 0xFFFFFFFF, is
				// saved as "-1", and LoadProperties turns it back with Color.FromArgb(-1).
				oGraphFile.SetKeyValue("DataLineColor",m_GraphProperties.DataLineColor.ToArgb().ToString());
				oGraphFile.SetKeyValue("DataSymbol",m_GraphProperties.DataSymbol.ToString());
				oGraphFile.SetKeyValue("DataSymbolType",m_GraphProperties.DataSymbolType.ToString());
				oGraphFile.SetKeyValue("DataSymbolColor",m_GraphProperties.DataSymbolColor.ToArgb().ToString());
				oGraphFile.SetKeyValue("DataSymbolSize",m_GraphProperties.DataSymbolSize.ToString());
				oGraphFile.SetKeyValue("AnalysisColor",m_GraphProperties.AnalysisColor.ToArgb().ToString());
				oGraphFile.SetKeyValue("SelectionColor",m_GraphProperties.SelectionColor.ToArgb().ToString());
				oGraphFile.SetKeyValue("BackgroundColor",m_GraphProperties.BackgroundColor.ToArgb().ToString());
				oGraphFile.SetKeyValue("GridColor",m_GraphProperties.GridColor.ToArgb().ToString());
				oGraphFile.SetKeyValue("Y2DataColor",m_GraphProperties.Y2DataColor.ToArgb().ToString());
				oGraphFile.SetKeyValue("GraphTitle",m_GraphProperties.GraphTitle);
				oGraphFile.SetKeyValue("Type",m_GraphProperties.GraphType);
				oGraphFile.SetKeyValue("XAxisMath",m_GraphProperties.XAxisMath);
				oGraphFile.SetKeyValue("YAxisMath",m_GraphProperties.YAxisMath);
				oGraphFile.SetKeyValue("Y2AxisMath",m_GraphProperties.Y2AxisMath);
				oGraphFile.SetKeyValue("Legend",m_GraphProperties.Legend.ToString());
				oGraphFile.SetKeyValue("Grid",m_GraphProperties.Grid.ToString());
				oGraphFile.SetKeyValue("LockAspectRatio",m_GraphProperties.LockAspectRatio.ToString());
				// Position and size are written as the fixed values 1, 1, 550 and 350, not taken
				// from the properties object, so every saved template carries them.
				oGraphFile.SetKeyValue("LocX","1");
				oGraphFile.SetKeyValue("LocY","1");
				oGraphFile.SetKeyValue("Width","550");
				oGraphFile.SetKeyValue("Height","350");
				// Any failure, including in Write, is shown to the user and not rethrown; callers
				// such as btnNew_Click still go on to LoadFiles and UpdateUI.
				oGraphFile.Write();
			}
			catch( Exception e )
			{
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Required keys are read straight through the outer try, so the first missing or
		/// unparsable one ends the load and later fields keep their previous values. Optional keys
		/// sit in their own try blocks so older files still load.
		/// </summary>
		public void LoadProperties(string strFilePath)
		{
			try
			{
				PARFile2 oGraphFile = new PARFile2();
				oGraphFile.FilePath = strFilePath;
				oGraphFile.Tag = "Graph1";
				try
				{
					// A missing Type key leaves GraphType as it was and the load goes on.
					m_GraphProperties.GraphType = oGraphFile.GetKeyValue("Type");
				}
				catch
				{
				}
				m_GraphProperties.XAxisType = oGraphFile.GetKeyValue("XAxisType");
				m_GraphProperties.XAxisName = oGraphFile.GetKeyValue("XAxisName");
				m_GraphProperties.XAxisLog = Convert.ToBoolean(oGraphFile.GetKeyValue("XAxisLog"));
				m_GraphProperties.XAxisReverse = Convert.ToBoolean(oGraphFile.GetKeyValue("XAxisReverse"));
				m_GraphProperties.XAxisScientificLabels = Convert.ToBoolean(oGraphFile.GetKeyValue("XAxisScientificLabels"));
				m_GraphProperties.XAxisNegateValues = Convert.ToBoolean(oGraphFile.GetKeyValue("XAxisNegateValues"));
				try
				{
					m_GraphProperties.XAxisInverseValues = Convert.ToBoolean(oGraphFile.GetKeyValue("XAxisInverseValues"));
				}
				catch
				{
					//error loading XAxisInverseValues, which will exist only in 2.40 or later
				}
				try
				{
					m_GraphProperties.XAxisReferenceElectrode = oGraphFile.GetKeyValue("XAxisReferenceElectrode");
				}
				catch
				{
					//error loading XAxisReferenceElectrode, which will exist only in 2.43 or later
				}
				m_GraphProperties.YAxisType = oGraphFile.GetKeyValue("YAxisType");
				m_GraphProperties.YAxisName = oGraphFile.GetKeyValue("YAxisName");
				m_GraphProperties.YAxisLog = Convert.ToBoolean(oGraphFile.GetKeyValue("YAxisLog"));
				m_GraphProperties.YAxisReverse = Convert.ToBoolean(oGraphFile.GetKeyValue("YAxisReverse"));
				m_GraphProperties.YAxisScientificLabels = Convert.ToBoolean(oGraphFile.GetKeyValue("YAxisScientificLabels"));
				m_GraphProperties.YAxisNegateValues = Convert.ToBoolean(oGraphFile.GetKeyValue("YAxisNegateValues"));
				try
				{
					m_GraphProperties.YAxisInverseValues = Convert.ToBoolean(oGraphFile.GetKeyValue("YAxisInverseValues"));
				}
				catch
				{
					//error loading YAxisInverseValues, which will exist only in 2.40 or later
				}
				try
				{
					m_GraphProperties.YAxisReferenceElectrode = oGraphFile.GetKeyValue("YAxisReferenceElectrode");
				}
				catch
				{
					//error loading YAxisReferenceElectrode, which will exist only in 2.43 or later
				}
				m_GraphProperties.Y2Axis = Convert.ToBoolean(oGraphFile.GetKeyValue("Y2Axis"));
				m_GraphProperties.Y2AxisType = oGraphFile.GetKeyValue("Y2AxisType");
				m_GraphProperties.Y2AxisName = oGraphFile.GetKeyValue("Y2AxisName");
				m_GraphProperties.Y2AxisLog = Convert.ToBoolean(oGraphFile.GetKeyValue("Y2AxisLog"));
				m_GraphProperties.Y2AxisReverse = Convert.ToBoolean(oGraphFile.GetKeyValue("Y2AxisReverse"));
				m_GraphProperties.Y2AxisScientificLabels = Convert.ToBoolean(oGraphFile.GetKeyValue("Y2AxisScientificLabels"));
				m_GraphProperties.Y2AxisNegateValues = Convert.ToBoolean(oGraphFile.GetKeyValue("Y2AxisNegateValues"));
				try
				{
					m_GraphProperties.Y2AxisInverseValues = Convert.ToBoolean(oGraphFile.GetKeyValue("Y2AxisInverseValues"));
				}
				catch
				{
					//error loading Y2AxisInverseValues, which will exist only in 2.40 or later
				}
				try
				{
					m_GraphProperties.Y2AxisReferenceElectrode = oGraphFile.GetKeyValue("Y2AxisReferenceElectrode");
				}
				catch
				{
					//error loading Y2AxisReferenceElectrode, which will exist only in 2.43 or later
				}
				m_GraphProperties.DataLine = Convert.ToBoolean(oGraphFile.GetKeyValue("DataLine"));
				// Convert.ToInt32 then Color.FromArgb restores the integer written by
				// SaveProperties; a non-numeric value throws and ends the load here.
				m_GraphProperties.DataLineColor = Color.FromArgb(Convert.ToInt32(oGraphFile.GetKeyValue("DataLineColor")));
				m_GraphProperties.DataSymbol = Convert.ToBoolean(oGraphFile.GetKeyValue("DataSymbol"));
				m_GraphProperties.DataSymbolType = oGraphFile.GetKeyValue("DataSymbolType");
				m_GraphProperties.DataSymbolColor = Color.FromArgb(Convert.ToInt32(oGraphFile.GetKeyValue("DataSymbolColor")));
				m_GraphProperties.DataSymbolSize = Convert.ToInt32(oGraphFile.GetKeyValue("DataSymbolSize"));
				m_GraphProperties.AnalysisColor = Color.FromArgb(Convert.ToInt32(oGraphFile.GetKeyValue("AnalysisColor")));
				m_GraphProperties.SelectionColor = Color.FromArgb(Convert.ToInt32(oGraphFile.GetKeyValue("SelectionColor")));
				m_GraphProperties.BackgroundColor = Color.FromArgb(Convert.ToInt32(oGraphFile.GetKeyValue("BackgroundColor")));
				m_GraphProperties.GridColor = Color.FromArgb(Convert.ToInt32(oGraphFile.GetKeyValue("GridColor")));
				m_GraphProperties.Y2DataColor = Color.FromArgb(Convert.ToInt32(oGraphFile.GetKeyValue("Y2DataColor")));
				m_GraphProperties.GraphTitle = oGraphFile.GetKeyValue("GraphTitle");
				m_GraphProperties.Legend = Convert.ToBoolean(oGraphFile.GetKeyValue("Legend"));
				m_GraphProperties.Grid = Convert.ToBoolean(oGraphFile.GetKeyValue("Grid"));
				m_GraphProperties.LockAspectRatio = Convert.ToBoolean(oGraphFile.GetKeyValue("LockAspectRatio"));
				// These four keys fill the position and size properties, which SaveProperties
				// writes as fixed values.
				m_GraphProperties.LocX = Convert.ToInt32(oGraphFile.GetKeyValue("LocX"));
				m_GraphProperties.LocY = Convert.ToInt32(oGraphFile.GetKeyValue("LocY"));
				m_GraphProperties.SizeX = Convert.ToInt32(oGraphFile.GetKeyValue("Width"));
				m_GraphProperties.SizeY = Convert.ToInt32(oGraphFile.GetKeyValue("Height"));
				try
				{
					m_GraphProperties.XAxisMath = oGraphFile.GetKeyValue("XAxisMath");
				}
				catch
				{
					//no X-Axis math found
				}
				try
				{
					m_GraphProperties.YAxisMath = oGraphFile.GetKeyValue("YAxisMath");
				}
				catch
				{
					//no Y-Axis math found
				}
				// Unlike the other two math keys this one is not guarded; if it is missing, the
				// outer catch swallows the error and nothing after it is lost.
				m_GraphProperties.Y2AxisMath = oGraphFile.GetKeyValue("Y2AxisMath");
			}
			catch( Exception )
			{
			}
			// Runs even after a failed or partial load, so the dialog's controls always show
			// whatever the object now holds.
			m_GraphProperties.SetControlValuesToClassValues();
		}

		/// <summary>
		/// Fills the shared object with fixed starting values for a new template. Properties not
		/// assigned here, such as the negate and inverse flags and the math expressions, keep what
		/// the object already holds.
		/// </summary>
		public void LoadDefaultProperties()
		{
			m_GraphProperties.XAxisType = "Elapsed Time (s)";
			m_GraphProperties.XAxisName = "Elapsed Time (s)";
			m_GraphProperties.XAxisLog = false;
			m_GraphProperties.XAxisReverse = false;
			m_GraphProperties.XAxisScientificLabels = false;
			m_GraphProperties.XAxisReferenceElectrode = "(unspecified)";
			m_GraphProperties.YAxisType = "Current (A)";
			m_GraphProperties.YAxisName = "Current (A)";
			m_GraphProperties.YAxisLog = false;
			m_GraphProperties.YAxisReverse = false;
			m_GraphProperties.YAxisScientificLabels = false;
			m_GraphProperties.YAxisReferenceElectrode = "(unspecified)";
			m_GraphProperties.Y2Axis = false;
			m_GraphProperties.Y2AxisType = "Potential (V)";
			m_GraphProperties.Y2AxisName = "Potential (V)";
			m_GraphProperties.Y2AxisLog = false;
			m_GraphProperties.Y2AxisReverse = false;
			m_GraphProperties.Y2AxisScientificLabels = false;
			m_GraphProperties.Y2AxisReferenceElectrode = "(unspecified)";
			m_GraphProperties.DataLine = true;
			// Color.FromName yields named colors; once saved they are stored as ARGB integers like
			// any other color.
			m_GraphProperties.DataLineColor = Color.FromName("RoyalBlue");
			m_GraphProperties.DataSymbol = false;
			m_GraphProperties.DataSymbolType = Strings.Circle;
			m_GraphProperties.DataSymbolColor = Color.FromName("RoyalBlue");
			m_GraphProperties.DataSymbolSize = 1;
			m_GraphProperties.AnalysisColor = Color.FromName("MediumOrchid"); //Default Analysis color
			m_GraphProperties.SelectionColor = Color.FromName("Red"); //Default Selection color
			m_GraphProperties.BackgroundColor = Color.FromName("White");
			m_GraphProperties.GridColor = Color.FromName("MediumAquamarine");
			m_GraphProperties.Y2DataColor = Color.FromName("Green");
			m_GraphProperties.GraphTitle = "";
			m_GraphProperties.Legend = false;
			m_GraphProperties.Grid = true;
			m_GraphProperties.LockAspectRatio = false;
			m_GraphProperties.LocX = 1;
			m_GraphProperties.LocY = 1;
			m_GraphProperties.SizeX = 550;
			m_GraphProperties.SizeY = 350;
		}

		/// <summary>
		/// A positive index replaces m_GraphProperties with the object built by DefaultGraphs, so
		/// any reference taken earlier through Properties still points at the old instance. Zero or
		/// a negative index falls back to the fixed defaults.
		/// </summary>
		public void LoadDefaultProperties(int iTypeIndex)
		{
			if ( iTypeIndex > 0 )
			{
				DefaultGraphs defaultGraphs = new DefaultGraphs(iTypeIndex,m_Data);
				// The replacement's controls are synced before the swap, so it can be shown at
				// once.
				defaultGraphs.Properties.SetControlValuesToClassValues();
				m_GraphProperties = defaultGraphs.Properties;
			}
			else
			{
				LoadDefaultProperties();
			}
		}

		private void lvAvailableGraphs_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			try
			{
				// Label is null when the user leaves the text unchanged, and then no rename
				// happens.
				if ( !e.CancelEdit && e.Label != null )
				{
					//reference the item via lvAvailableGraphs.Items since the label is stored there (e.Item is the index, so the property is correct)
					ListViewItem oItem = lvAvailableGraphs.Items[e.Item];
					string strOldPath = (string)oItem.Tag;
					// Only items whose file still exists are renamed; otherwise the new label is
					// accepted with the old Tag.
					if ( File.Exists(strOldPath) )
					{
						string strOldFilePath = System.IO.Path.GetDirectoryName(strOldPath); //extract the path
						// Builds the new path in the same folder, so "Graphs\CV.par" renamed to
						// "LSV" becomes "Graphs\LSV.PAR".
						string strNewFilePath = strOldFilePath + "\\" + e.Label + ".PAR";
						if ( File.Exists(strNewFilePath) )
						{
							//the new file exists already, so warn the user and abort the rename
							MessageBox.Show("File already exists, unable to rename");
							// Cancelling the edit restores the old label, so the item still
							// matches its Tag.
							e.CancelEdit = true;
						}
						else
						{
							//rename
							File.Copy(strOldPath,strNewFilePath,false);
							File.Delete(strOldPath);
							// Updating Tag keeps later load, save and delete calls pointed at the
							// renamed file.
							oItem.Tag = strNewFilePath;
						}
					}
				}

			}
			catch( Exception ex )
			{
				//catch and abort on an error, such as a file that is not named correctly or has other issues
				MessageBox.Show(ex.Message,"File Error");
				// The label reverts; if the copy succeeded but the delete failed, both files
				// remain on disk.
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// Works like OK, but this path has no button DialogResult, so the dialog is closed
		/// explicitly after loading the properties.
		/// </summary>
		private void lvAvailableGraphs_DoubleClick(object sender, System.EventArgs e)
		{
			if ( lvAvailableGraphs.SelectedItems.Count > 0 )
			{
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				LoadProperties(lvAvailableGraphs.SelectedItems[0].Tag.ToString());
				this.Close();
			}
		}
	} // public class AddGraph : System.Windows.Forms.Form
}
