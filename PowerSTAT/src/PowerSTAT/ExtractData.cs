/*
 * A dialog that takes one data file, lists its measurement actions, and writes a separate copy of
 * the file for each checked action and cycle, holding only that action and its data rows. Picking
 * a file, whether passed to the constructor or chosen by browsing, runs LoadActions. LoadActions
 * walks the file's Action sections through the shared parFile reader, expands loops into repeated
 * entries, and tags each list item with a TagData. Extract walks the list in order and keeps a
 * running segment number. For each output file, CreateNewFile copies the source, the copy's
 * Segment1 and optionally its graphs are stripped, UpdateActions keeps only the chosen action, and
 * TransferData appends the matching rows read from parFile.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using PowerSTAT;
using System.IO;
using Microsoft.Win32;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ExtractData.
	/// </summary>
	public class ExtractData : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox tbChosenFile;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ListView lvAvailableActions;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button btnRemoveAll;
		private System.Windows.Forms.Button btnSelectAll;
		private System.Windows.Forms.Button btnExtract;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.TextBox tbFolder;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbBaseName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox cbCopyGraphs;
		private System.Windows.Forms.CheckBox cbNormalize;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.ColumnHeader columnHeader3;

		/// <summary>
		/// Reader for the source file, shared by LoadActions and TransferData. Both move its Tag to
		/// select a section, so no code may assume the Tag is unchanged after either one runs.
		/// </summary>
		private PARFile2 parFile = new PARFile2();

		public ExtractData(string strFilePath)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must follow InitializeComponent, because it sets captions on the controls created
			// there.
			LocalLanguageSupport();

			// Load current file
			if (File.Exists(strFilePath))
			{
				// Setting Text raises tbChosenFile_TextChanged, which enables the groups and
				// Extract before the list is filled.
				tbChosenFile.Text = strFilePath;
				LoadActions();
			}
		}

		//------------------------------
		// In house support for multiple languages
		private void LocalLanguageSupport()
		{
			btnBrowse.Text = Languages.Strings.BrowseDotDotDot;
			groupBox1.Text = Languages.Strings.ChooseFile;
			groupBox2.Text = Languages.Strings.SetupOutputFiles;
			cbCopyGraphs.Text = " " + Languages.Strings.CopyGraphs;
			label2.Text = Languages.Strings.BaseFilenameColon;
			label1.Text = Languages.Strings.FolderColon;
			button1.Text = Languages.Strings.BrowseDotDotDot;
			groupBox3.Text = Languages.Strings.ChooseActionsToExtract;
			btnRemoveAll.Text = Languages.Strings.RemoveAll;
			btnSelectAll.Text = Languages.Strings.SelectAll;
			columnHeader1.Text = Languages.Strings.AvailableActions;
			columnHeader2.Text = "Cycles";
			btnExtract.Text = Languages.Strings.Extract;
			btnCancel.Text = Languages.Strings.Close;
			cbNormalize.Text = " " + Languages.Strings.NormalizeDataPointsSegmentAndTime;
			columnHeader3.Text = "Loop";
			this.Text = Languages.Strings.ExtractDataByAction;
		}
		//------------------------------
		//------------------------------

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
			this.btnBrowse = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbChosenFile = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbNormalize = new System.Windows.Forms.CheckBox();
			this.cbCopyGraphs = new System.Windows.Forms.CheckBox();
			this.tbBaseName = new System.Windows.Forms.TextBox();
			this.tbFolder = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.btnRemoveAll = new System.Windows.Forms.Button();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.lvAvailableActions = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.btnExtract = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnBrowse
			// 
			this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBrowse.Location = new System.Drawing.Point(291, 19);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(108, 23);
			this.btnBrowse.TabIndex = 0;
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tbChosenFile);
			this.groupBox1.Controls.Add(this.btnBrowse);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(405, 59);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Choose File";
			// 
			// tbChosenFile
			// 
			this.tbChosenFile.Location = new System.Drawing.Point(15, 22);
			this.tbChosenFile.Name = "tbChosenFile";
			this.tbChosenFile.ReadOnly = true;
			this.tbChosenFile.Size = new System.Drawing.Size(269, 20);
			this.tbChosenFile.TabIndex = 1;
			this.tbChosenFile.TextChanged += new System.EventHandler(this.tbChosenFile_TextChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cbNormalize);
			this.groupBox2.Controls.Add(this.cbCopyGraphs);
			this.groupBox2.Controls.Add(this.tbBaseName);
			this.groupBox2.Controls.Add(this.tbFolder);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.button1);
			this.groupBox2.Enabled = false;
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(12, 387);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(405, 137);
			this.groupBox2.TabIndex = 2;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Setup Output Files";
			// 
			// cbNormalize
			// 
			this.cbNormalize.AutoSize = true;
			this.cbNormalize.Checked = true;
			this.cbNormalize.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbNormalize.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbNormalize.Location = new System.Drawing.Point(148, 108);
			this.cbNormalize.Name = "cbNormalize";
			this.cbNormalize.Size = new System.Drawing.Size(234, 18);
			this.cbNormalize.TabIndex = 11;
			this.cbNormalize.Text = " Normalize Data Points, Segment and Time";
			this.cbNormalize.UseVisualStyleBackColor = true;
			// 
			// cbCopyGraphs
			// 
			this.cbCopyGraphs.AutoSize = true;
			this.cbCopyGraphs.Checked = true;
			this.cbCopyGraphs.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbCopyGraphs.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cbCopyGraphs.Location = new System.Drawing.Point(16, 108);
			this.cbCopyGraphs.Name = "cbCopyGraphs";
			this.cbCopyGraphs.Size = new System.Drawing.Size(96, 18);
			this.cbCopyGraphs.TabIndex = 10;
			this.cbCopyGraphs.Text = " Copy Graphs";
			this.cbCopyGraphs.UseVisualStyleBackColor = true;
			// 
			// tbBaseName
			// 
			this.tbBaseName.Location = new System.Drawing.Point(16, 82);
			this.tbBaseName.Name = "tbBaseName";
			this.tbBaseName.Size = new System.Drawing.Size(373, 20);
			this.tbBaseName.TabIndex = 8;
			// 
			// tbFolder
			// 
			this.tbFolder.Location = new System.Drawing.Point(15, 40);
			this.tbFolder.Name = "tbFolder";
			this.tbFolder.ReadOnly = true;
			this.tbFolder.Size = new System.Drawing.Size(269, 20);
			this.tbFolder.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(13, 66);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(79, 13);
			this.label2.TabIndex = 9;
			this.label2.Text = "Base Filename:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(12, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(39, 13);
			this.label1.TabIndex = 6;
			this.label1.Text = "Folder:";
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button1.Location = new System.Drawing.Point(291, 37);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(108, 23);
			this.button1.TabIndex = 2;
			this.button1.Text = "Browse...";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.btnRemoveAll);
			this.groupBox3.Controls.Add(this.btnSelectAll);
			this.groupBox3.Controls.Add(this.lvAvailableActions);
			this.groupBox3.Enabled = false;
			this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox3.Location = new System.Drawing.Point(12, 77);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(405, 304);
			this.groupBox3.TabIndex = 3;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Choose Actions to Extract";
			// 
			// btnRemoveAll
			// 
			this.btnRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRemoveAll.Location = new System.Drawing.Point(125, 269);
			this.btnRemoveAll.Name = "btnRemoveAll";
			this.btnRemoveAll.Size = new System.Drawing.Size(104, 23);
			this.btnRemoveAll.TabIndex = 2;
			this.btnRemoveAll.Text = "Remove All";
			this.btnRemoveAll.UseVisualStyleBackColor = true;
			this.btnRemoveAll.Click += new System.EventHandler(this.button3_Click);
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSelectAll.Location = new System.Drawing.Point(15, 269);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(104, 23);
			this.btnSelectAll.TabIndex = 1;
			this.btnSelectAll.Text = "Select All";
			this.btnSelectAll.UseVisualStyleBackColor = true;
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			// 
			// lvAvailableActions
			// 
			this.lvAvailableActions.CheckBoxes = true;
			this.lvAvailableActions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
			this.lvAvailableActions.FullRowSelect = true;
			this.lvAvailableActions.GridLines = true;
			this.lvAvailableActions.Location = new System.Drawing.Point(14, 25);
			this.lvAvailableActions.Name = "lvAvailableActions";
			this.lvAvailableActions.ShowGroups = false;
			this.lvAvailableActions.Size = new System.Drawing.Size(375, 235);
			this.lvAvailableActions.TabIndex = 0;
			this.lvAvailableActions.UseCompatibleStateImageBehavior = false;
			this.lvAvailableActions.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Available Actions";
			this.columnHeader1.Width = 264;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Cycles";
			this.columnHeader2.Width = 49;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Loop";
			this.columnHeader3.Width = 43;
			// 
			// btnExtract
			// 
			this.btnExtract.Enabled = false;
			this.btnExtract.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnExtract.Location = new System.Drawing.Point(261, 533);
			this.btnExtract.Name = "btnExtract";
			this.btnExtract.Size = new System.Drawing.Size(75, 23);
			this.btnExtract.TabIndex = 4;
			this.btnExtract.Text = "Extract";
			this.btnExtract.UseVisualStyleBackColor = true;
			this.btnExtract.Click += new System.EventHandler(this.btnExtract_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(342, 533);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Close";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(12, 533);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(243, 23);
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressBar1.TabIndex = 6;
			this.progressBar1.Visible = false;
			// 
			// ExtractData
			// 
			this.AcceptButton = this.btnExtract;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(429, 565);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnExtract);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExtractData";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Extract Data by Action";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Wired to the Remove All button: it only unchecks every item and leaves the list contents
		/// in place.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem lvi in lvAvailableActions.Items)
			{
				lvi.Checked = false;
			}
		}

		/// <summary>
		/// An empty path disables output setup, action choice and Extract. Otherwise the title gets
		/// the file name without extension, e.g. "C:\data\run1.par" gives "... - run1".
		/// </summary>
		private void tbChosenFile_TextChanged(object sender, System.EventArgs e)
		{
			if (tbChosenFile.Text == "")
			{
				groupBox2.Enabled = false;
				groupBox3.Enabled = false;
				btnExtract.Enabled = false;
				Text = Languages.Strings.ExtractDataByAction;
			}
			else
			{
				groupBox2.Enabled = true;
				groupBox3.Enabled = true;
				btnExtract.Enabled = true;
				Text = Languages.Strings.ExtractDataByAction + " - " + Path.GetFileNameWithoutExtension(tbChosenFile.Text);
			}
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ofdChooseData = new OpenFileDialog();
			ofdChooseData.DefaultExt = ".par";
			ofdChooseData.Title = Languages.Strings.ChooseFileToExtractDataFrom;
			ofdChooseData.Filter = Languages.Strings.VersaStudio + " " + Languages.Strings.DataFiles + "|*.par";
			ofdChooseData.FilterIndex = 0;

			// CreateSubKey opens the key or creates it. When the value is absent, Convert.ToString
			// of null gives an empty string and the dialog falls back to its default directory.
			RegistryKey regST = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			ofdChooseData.InitialDirectory = Convert.ToString(regST.GetValue("CurrentDataFolder"));
			regST.Close();

			if (ofdChooseData.ShowDialog() == DialogResult.OK)
			{
				if (File.Exists(ofdChooseData.FileName))
				{
					tbChosenFile.Text = ofdChooseData.FileName;
					LoadActions();
				}
			}
		}

		/// <summary>
		/// Rebuilds the list from Action1 upward. The while(true) below is left only through an
		/// exception, caught after it, so a failed lookup past the last action is what stops the
		/// walk. Example: a Loop at Action3 with 2 iterations and children Action4 and Action5
		/// gives loopIndx 4 and iLoopSize 2, so its last child is 4+2-1=5. The first pass adds 4
		/// and 5 with an empty Loop column, then jumps back to 4. The second pass adds them with
		/// Loop "1", then resets and moves on to 6.
		/// </summary>
		private void LoadActions()
		{
			lvAvailableActions.Items.Clear();
			lvAvailableActions.Columns[0].Width = 258;

			try
			{
				parFile.FilePath = tbChosenFile.Text;

				int iCnt = 1;
				bool bLoop = false;
				int loopCnt = 0;
				int loopCntInner = 0;
				int loopIndx = 0;
				int iLoopSize = 0;

				try
				{
					while (true)
					{
						parFile.Tag = "Action" + iCnt.ToString();

						string strName = parFile.GetKeyValue("Name");

						if (IsActionValid(strName))
						{
							if (strName.Contains("Loop"))
							{
								// A loop section must hold a numeric iteration count here, or the
								// conversion throws and ends the whole walk.
								loopCnt = Convert.ToInt32(parFile.GetKeyValue("Number of Iterations"));
								loopIndx = iCnt + 1;
								bLoop = true;

								iLoopSize = 0;
								// Counts the loop's children by scanning Action0 through Action499
								// for a ParentNode equal to this loop's name. An index whose
								// lookup throws is skipped.
								for (int i = 0; i < 500; i++)
								{
									try
									{
										parFile.Tag = "Action" + i.ToString();
										try
										{
											if (parFile.GetKeyValue("ParentNode") == strName)
											{
												iLoopSize++;
											}
										}
										catch (Exception)
										{
										}
									}
									catch (Exception)
									{
										break;
									}
								}

								// The scan moved the shared Tag, so it is pointed back at the loop
								// action.
								parFile.Tag = "Action" + iCnt.ToString();
							}
							else
							{
								// Add acton to list view
								string strParentNode = parFile.GetKeyValue("ParentNode");

								if (bLoop)
								{
									// While in loop mode, an action not parented to a loop ends
									// the current pass and rewinds to the first child, or after
									// the last pass leaves loop mode at this action.
									if (!strParentNode.Contains("Loop"))
									{
										// Each such exit counts as one finished pass. Before the
										// last pass ends, the walk rewinds to the first child and
										// this action is read again.
										loopCntInner++;
										if (loopCntInner >= loopCnt)
										{
											loopCntInner = loopCnt = 0;
											bLoop = false;
										}
										else
										{
											iCnt = loopIndx;
										}
										continue;
									}

									// Items found inside a loop are tagged the same way as the
									// items outside a loop below, plus the current pass number.
									ListViewItem lvi = lvAvailableActions.Items.Add(strName);
									lvi.SubItems.Add("");
									lvi.SubItems.Add("");

									TagData td = new TagData();
									td.strParentNode = strParentNode;

									try
									{
										// An action without a Segments key is treated as one
										// segment.
										td.strNumberOfSegments = parFile.GetKeyValue("Segments");
									}
									catch (Exception)
									{
										td.strNumberOfSegments = "1";
									}

									td.iOriginalActionIndex = iCnt;

									try
									{
										string strN = parFile.GetKeyValue("Cycles");
										if (strN != "")
										{
											// These two pulse actions count as one cycle even when
											// a Cycles value is present.
											if ((strName == "Fast Potential Pulses") || (strName == "Fast Galvanic Pulses"))
											{
												td.iCycles = 1;
											}
											else
											{
												td.iCycles = Convert.ToInt32(strN);
											}
										}
									}
									catch (Exception) { }

									try
									{
										// Any non-empty pulse count forces one cycle and overrides
										// the Cycles value read above.
										string strN = parFile.GetKeyValue("Number of Pulses");
										if (strN != "")
											td.iCycles = 1;
									}
									catch (Exception) { }

									try
									{
										// A flag of 1, 2 or 3 makes Extract write extra initial
										// and/or final files. A missing or empty flag means 0.
										string strN = parFile.GetKeyValue("Flag");
										if (strN != "")
										{
											td.iFlag = Convert.ToInt32(strN);
										}
										else
										{
											td.iFlag = 0;
										}
									}
									catch (Exception)
									{
										td.iFlag = 0;
									}

									if (td.iCycles > 1)
										lvi.SubItems[1].Text = td.iCycles.ToString();
									if (loopCntInner > 0)
										lvi.SubItems[2].Text = loopCntInner.ToString();

									td.iLoopCnt = loopCntInner;

									lvi.Tag = td;

									// Steps to the next child. At the last child, it ends a pass
									// and either rewinds or leaves loop mode. The continue then
									// skips the shared index step further down, since the index
									// was already moved here.
									if (iCnt != (loopIndx + iLoopSize - 1))
									{
										iCnt++;
									}
									else
									{
										loopCntInner++;
										if (loopCntInner == loopCnt)
										{
											loopCntInner = loopCnt = 0;
											bLoop = false;
											iCnt++;
										}
										else
										{
											iCnt = loopIndx;
										}
									}
									continue;
								}

								// Outside loop mode loopCntInner is 0, so these items get an empty
								// Loop column and a loop count of 0.
								ListViewItem lvi1 = lvAvailableActions.Items.Add(strName);
								lvi1.SubItems.Add("");
								lvi1.SubItems.Add("");

								TagData td1 = new TagData();
								td1.strParentNode = strParentNode;

								try
								{
									td1.strNumberOfSegments = parFile.GetKeyValue("Segments");
								}
								catch (Exception)
								{
									td1.strNumberOfSegments = "1";
								}

								td1.iOriginalActionIndex = iCnt;

								try
								{
									string strN = parFile.GetKeyValue("Cycles");
									if (strN != "")
									{
										if ((strName == "Fast Potential Pulses") || (strName == "Fast Galvanic Pulses"))
										{
											td1.iCycles = 1;
										}
										else
										{
											td1.iCycles = Convert.ToInt32(strN);
										}
									}
								}
								catch (Exception) { }

								try
								{
									string strN = parFile.GetKeyValue("Number of Pulses");

									if (strN != "")
										td1.iCycles = 1;
								}
								catch (Exception) { }

								try
								{
									string strN = parFile.GetKeyValue("Flag");
									if (strN != "")
									{
										td1.iFlag = Convert.ToInt32(strN);
									}
									else
										td1.iFlag = 0;
								}
								catch (Exception)
								{
									td1.iFlag = 0;
								}

								if (td1.iCycles > 1)
									lvi1.SubItems[1].Text = td1.iCycles.ToString();
								if (loopCntInner > 0)
									lvi1.SubItems[2].Text = loopCntInner.ToString();

								td1.iLoopCnt = loopCntInner;

								lvi1.Tag = td1;
							}
						}

						// Also reached for skipped names and for loop headers. Inside a loop, a
						// skipped child still takes its place in the pass.
						if (bLoop)
						{
							if (iCnt != (loopIndx + iLoopSize - 1))
							{
								iCnt++;
							}
							else
							{
								loopCntInner++;
								if (loopCntInner == loopCnt)
								{
									loopCntInner = loopCnt = 0;
									bLoop = false;
									iCnt++;
								}
								else
								{
									iCnt = loopIndx;
								}
							}
						}
						else
							iCnt++;
					}
				}
				catch (Exception) { }

				// check all items
				foreach (ListViewItem lvi in lvAvailableActions.Items)
				{
					// Every listed action starts checked, and the output folder and base name
					// default to the source file's own.
					lvi.Checked = true;
				}

				tbBaseName.Text = Path.GetFileNameWithoutExtension(tbChosenFile.Text);
				tbFolder.Text = Path.GetDirectoryName(tbChosenFile.Text);
			}
			catch (Exception ex)
			{
				// Errors outside the action walk, such as opening the file, are reported, and
				// whatever list was built so far is kept.
				MessageBox.Show(Languages.Strings.Error + ex.Message);
			}
		}

		/// <summary>
		/// Returns false only for the listed setup or auxiliary action names, which are then kept
		/// off the list.
		/// </summary>
		private bool IsActionValid(string str)
		{
			if (str == "Auxiliary Interface" || str == "Message Prompt" || str == "EMail" || str == "Deposition" || str == "Equilibration"
				|| str == "Measure Open Circuit" || str == "Purge" || str == "Time Delay" || str == "iR Determination" || str == "Run External Application"
				|| str == "DAC Control" || str == "Auto Current Range Setup")
				return false;
			return true;
		}

		private void btnSelectAll_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem lvi in lvAvailableActions.Items)
			{
				lvi.Checked = true;
			}
		}

		/// <summary>
		/// Chooses the output folder; the folder box itself is read-only.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fbdSaveFile = new FolderBrowserDialog();
			fbdSaveFile.Description = Languages.Strings.ChooseFolderToStoreExtractedFile;
			if (fbdSaveFile.ShowDialog() == DialogResult.OK)
			{
				tbFolder.Text = fbdSaveFile.SelectedPath;
			}
		}

		/// <summary>
		/// iCount holds the source segment number where the current item's data starts, so list
		/// order must match segment order. Flag 1 adds an _IP file for the first segment, flag 2
		/// adds an _FP file for the last, and flag 3 adds both. Example: start 10, Segments 7, flag
		/// 3 and one cycle give _IP on segment 10, the main file on 11 to 15, and _FP on 16.
		/// </summary>
		private void btnExtract_Click(object sender, System.EventArgs e)
		{
			int iCount = 0;

			StartProgressBar();

			bool bOverwrite = false;

			foreach (ListViewItem lvi in lvAvailableActions.Items)
			{
				TagData td = (TagData)lvi.Tag;

				if (lvi.Checked)
				{
					progressBar1.PerformStep();

					int iActionStart = iCount;

					// FOR CV and LSV create the extra file
					if ((td.iFlag == 1) || (td.iFlag == 3))
					{
						string strNewFilePath = "";

						// First create new file
						if (!CreateNewFile(ref strNewFilePath, lvi, td, 0, ref bOverwrite, CVParts.IP))
						{
							progressBar1.Visible = false;
							return;
						}

						PARFile2 tmpParFile = new PARFile2();
						tmpParFile.FilePath = strNewFilePath;

						try
						{
							// Drops the data section copied from the source so that TransferData
							// can append a filtered one. A missing section is ignored.
							tmpParFile.Tag = "Segment1";
							tmpParFile.Remove();
						}
						catch (Exception) { }

						if (!cbCopyGraphs.Checked)
						{
							DeleteGraphs(tmpParFile);
						}

						// The other actions are removed before data is appended, and TransferData
						// reads the source through parFile, not through the copy.
						UpdateActions(td.iOriginalActionIndex, tmpParFile);

						TransferData(td, tmpParFile, iCount, 1); // 1 because its the extra file

						// Save newly created file
						tmpParFile.Write();

						// Increment iCount
						iCount++;
					}

					int j;
					for (j = 1; j <= td.iCycles; j++)
					{
						// We need to create a new file
						string strNewFilePath = "";

						// First create new file
						if (!CreateNewFile(ref strNewFilePath, lvi, td, j, ref bOverwrite, CVParts.Normal))
						{
							progressBar1.Visible = false;
							return;
						}

						PARFile2 tmpParFile = new PARFile2();
						tmpParFile.FilePath = strNewFilePath;

						try
						{
							tmpParFile.Tag = "Segment1";
							tmpParFile.Remove();
						}
						catch (Exception) { }

						if (!cbCopyGraphs.Checked)
						{
							DeleteGraphs(tmpParFile);
						}

						UpdateActions(td.iOriginalActionIndex, tmpParFile);

						// Segments taken by the extra files are subtracted, then the rest is split
						// evenly over the cycles. Example: 6 segments, flag 0 and 3 cycles give 2
						// segments per file.
						int iSegmentNum = Convert.ToInt32(td.strNumberOfSegments);

						if ((td.iFlag == 1) || (td.iFlag == 2))
							iSegmentNum--;
						else if (td.iFlag == 3)
							iSegmentNum -= 2;

						// if cycles is greater than 1 then number of data points and segments may need to be divided
						if (td.iCycles > 1)
							iSegmentNum /= td.iCycles;

						TransferData(td, tmpParFile, iCount, iSegmentNum);

						// Save newly created file
						tmpParFile.Write();

						// Increment iCount
						iCount += iSegmentNum;
					}

					// Realigns iCount from the item's start, so a remainder left by the division
					// above cannot shift later items. For flag 2 or 3 it points at the last
					// segment, which the _FP file takes.
					iCount = iActionStart + Convert.ToInt32(td.strNumberOfSegments) - (((td.iFlag == 2) || (td.iFlag == 3)) ? 1 : 0);

					if ((td.iFlag == 2) || (td.iFlag == 3))
					{
						string strNewFilePath = "";

						// First create new file
						if (!CreateNewFile(ref strNewFilePath, lvi, td, j, ref bOverwrite, CVParts.FP))
						{
							progressBar1.Visible = false;
							return;
						}

						PARFile2 tmpParFile = new PARFile2();
						tmpParFile.FilePath = strNewFilePath;

						try
						{
							tmpParFile.Tag = "Segment1";
							tmpParFile.Remove();
						}
						catch (Exception) { }

						if (!cbCopyGraphs.Checked)
						{
							DeleteGraphs(tmpParFile);
						}

						UpdateActions(td.iOriginalActionIndex, tmpParFile);

						TransferData(td, tmpParFile, iCount, 1); // 1 because its the extra file

						// Save newly created file
						tmpParFile.Write();

						// Increment iCount
						iCount++;
					}
				}
				else
				{
					// Unchecked items still advance the segment number past their own data.
					iCount += Convert.ToInt32(td.strNumberOfSegments);
				}
			}

			EndProgressBar();
		}

		/// <summary>
		/// Builds folder\base_action[_IP|_FP]_index[_cycle][_loop].par. The cycle is added when
		/// iCycles is not 1, and the loop pass when iLoopCnt is nonzero. Example: base "run1",
		/// action "Sweep", index 4, cycle 2 of 3, pass 1 gives "run1_Sweep_4_2_1.par".
		/// </summary>
		private bool CreateNewFile(ref string strNewFilePath, ListViewItem lvi, TagData td, int iCycleCnt, ref bool bOverwrite, CVParts cvParts)
		{
			string strCVPart = "";
			// Set filename
			switch (cvParts)
			{
				case CVParts.IP:
					strCVPart = "_IP";
					break;
				case CVParts.FP:
					strCVPart = "_FP";
					break;
			}
			
			if (td.iLoopCnt == 0)
			{
				if (td.iCycles == 1)
					strNewFilePath = tbFolder.Text + @"\" + tbBaseName.Text + "_" + lvi.Text + strCVPart + "_" + td.iOriginalActionIndex + ".par";
				else
					strNewFilePath = tbFolder.Text + @"\" + tbBaseName.Text + "_" + lvi.Text + strCVPart + "_" + td.iOriginalActionIndex + "_" + iCycleCnt + ".par";
			}
			else
			{
				if (td.iCycles == 1)
					strNewFilePath = tbFolder.Text + @"\" + tbBaseName.Text + "_" + lvi.Text + strCVPart + "_" + td.iOriginalActionIndex + "_" + td.iLoopCnt + ".par";
				else
					strNewFilePath = tbFolder.Text + @"\" + tbBaseName.Text + "_" + lvi.Text + strCVPart + "_" + td.iOriginalActionIndex + "_" + iCycleCnt + "_" + td.iLoopCnt + ".par";
			}

			try
			{
				// Create new file
				File.Copy(tbChosenFile.Text, strNewFilePath, bOverwrite);
			}
			catch (Exception)
			{
				// Any copy failure brings up the overwrite prompt. Yes sets bOverwrite, which the
				// caller keeps through ref for the rest of the run, and retries the copy.
				if (DialogResult.Yes == MessageBox.Show(Languages.Strings.FileExistOverwriteTheCurrentDataFile, Languages.Strings.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
				{
					bOverwrite = true;
					return CreateNewFile(ref strNewFilePath, lvi, td, iCycleCnt, ref bOverwrite, cvParts);
				}
				else
					return false;
			}

			return true;
		}

		/// <summary>
		/// Removes Graph1, Graph2 and so on until a Remove throws.
		/// </summary>
		private void DeleteGraphs(PARFile2 tmpParFile)
		{
			try
			{
				int i = 1;
				while (true)
				{
					tmpParFile.Tag = "Graph" + i;
					tmpParFile.Remove();
					i++;
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Writes a new Segment1 block whose header is copied from the source, adding Definition
		/// only when Version is 1 or more. For each segment number in the range, it rescans every
		/// source row from GetSegment(2) on and keeps the rows whose first field equals that
		/// number. An exception anywhere ends the rows, but the closing tag is still written.
		/// </summary>
		private void TransferData(TagData td, PARFile2 tmpParFile, int iSegmentCount, int iNumSegments)
		{
			tmpParFile.RawData.Add("");
			tmpParFile.RawData.Add("<Segment1>");

			parFile.Tag = "Segment1";
			tmpParFile.RawData.Add("Type=" + parFile.GetKeyValue("Type"));
			tmpParFile.RawData.Add("Version=" + parFile.GetKeyValue("Version"));
			if (Convert.ToInt32(parFile.GetKeyValue("Version")) >= 1)
			{
				tmpParFile.RawData.Add("Definition=" + parFile.GetKeyValue("Definition"));
			}

			try
			{
				#region For Aligning Filtered Data
				bool bFirst = true;
				double dOffset = 0;
				int deltaIP = 0;
				int deltaV = 0;
				#endregion

				for (int i = iSegmentCount; i < iSegmentCount + iNumSegments; i++)
				{
					int j = 2;
					while (true)
					{
						string strSegment = "";

						// Get tag
						try
						{
							strSegment = parFile.GetSegment(j++);
						}
						catch (Exception)
						{
							break;
						}

						if (strSegment == null || strSegment == "")
							break;

						// Matching "i," rather than i keeps segment 1 from also taking rows that
						// start with "11,".
						if (strSegment.StartsWith(i + ","))
						{
							if (cbNormalize.Checked)
							{
								string[] strsSplitted = strSegment.Split(',');

								#region For Aligning Filtered Data
								// The offsets come from the first kept row only, once per call.
								// The first two fields are shifted to zero. The time offset is
								// t0-(t1-t0), so times start at one step, e.g. t0=5.0 and t1=5.1
								// give 0.1, 0.2, and so on.
								if (bFirst == true)
								{
									deltaIP = Convert.ToInt32(strsSplitted[0]);
									deltaV = Convert.ToInt32(strsSplitted[1]);
									string str = parFile.GetSegment(j);
									string[] strs = str.Split(',');
									dOffset = Convert.ToDouble(strsSplitted[4]) - (Convert.ToDouble(strs[4]) - Convert.ToDouble(strsSplitted[4]));
									bFirst = false;
								}
								#endregion

								strsSplitted[0] = Convert.ToString(Convert.ToInt32(strsSplitted[0]) - deltaIP);	// Data Pts
								strsSplitted[1] = Convert.ToString(Convert.ToInt32(strsSplitted[1]) - deltaV); // Cycles
								strsSplitted[4] = Convert.ToString(Convert.ToDouble(strsSplitted[4]) - dOffset);	// Time

								strSegment = "";
								foreach (string str in strsSplitted)
									strSegment += str + ",";

								strSegment = strSegment.TrimEnd(',');
							}
							tmpParFile.RawData.Add(strSegment);
						}
					}
				}
			}
			catch (Exception) { }

			tmpParFile.RawData.Add("</Segment1>");
		}

		/// <summary>
		/// Removes every Action section except the extracted one, which is reparented to "Common".
		/// The walk ends when a Remove or SetKeyValue throws. Then the kept section's opening and
		/// closing tags are renamed to Action1 directly in the raw lines.
		/// </summary>
		private void UpdateActions(int iOrgActionIndex, PARFile2 tmpParFile)
		{
			try
			{
				// First delete all actions the action is being extracted
				int i = 1;
				while (true)
				{
					if (i != iOrgActionIndex)
					{
						tmpParFile.Tag = "Action" + i.ToString();
						tmpParFile.Remove();
					}
					else
					{
						tmpParFile.Tag = "Action" + i.ToString();
						tmpParFile.SetKeyValue("ParentNode", "Common");
					}
					i++;
				}
			}
			catch (Exception) { }

			// Change Action in question name to Action1
			int iIndex = tmpParFile.RawData.IndexOf("<Action" + iOrgActionIndex + ">");
			tmpParFile.RawData[iIndex] = "<Action1>";

			iIndex = tmpParFile.RawData.IndexOf("</Action" + iOrgActionIndex + ">");
			tmpParFile.RawData[iIndex] = "</Action1>";
		}

		/// <summary>
		/// Per-item extraction data held in each list item's Tag. iLoopCnt is 0 outside loops and
		/// on a loop's first pass, and the segment count stays text until Extract converts it.
		/// </summary>
		private class TagData
		{
			public int iOriginalActionIndex;
			public int iFlag;
			public int iLoopCnt;
			public string strParentNode = "";
			public string strNumberOfSegments = "";
			public int iCycles = 1;
		}

		/// <summary>
		/// Selects the file-name suffix: none for Normal, _IP or _FP for the extra files.
		/// </summary>
		private enum CVParts
		{
			Normal,
			IP,
			FP
		}

		/// <summary>
		/// Splits a fixed maximum of 10000 evenly over the checked items, e.g. 3 checked gives a
		/// step of 3333. With none checked, the bar stays hidden.
		/// </summary>
		private void StartProgressBar()
		{
			progressBar1.Maximum = 10000;
			progressBar1.Value = 0;

			int iStepVal = 0;
			foreach (ListViewItem lvi in lvAvailableActions.Items)
			{
				if (lvi.Checked)
					iStepVal++;
			}

			if (iStepVal < 1)
				return;

			progressBar1.Step = progressBar1.Maximum / iStepVal;
			progressBar1.Visible = true;
		}

		private void EndProgressBar()
		{
			progressBar1.Visible = false;
		}
	}
}
