/*
 * Imports three-column text data into the current experiment. Import first asks for a file, then
 * shows this form modally to choose delimiter, lines to skip, the quantity in each column and a
 * comment. On OK it parses the rows into CoreVersaSTATData points, optionally deletes existing
 * points, creates default windows, passes the points to Device.Data and saves the experiment. The
 * delimiter list is rebuilt with localized names in the order Comma, Tab, Space, Custom, which the
 * index switch in Import and the Custom check rely on.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for ImportEIT.
	/// </summary>
	public class ImportEIT : System.Windows.Forms.Form
	{
        private System.Windows.Forms.ComboBox cbCol2AxisType;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbDelimiter;
        private System.Windows.Forms.TextBox tbCustomDelimiter;
        private System.Windows.Forms.ComboBox cbCol1AxisType;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TextBox tbComment;
		private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbCol3AxisType;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Device whose experiment receives the points; Import checks it and its Experiment before
		/// doing anything.
		/// </summary>
		private Device Device;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown nudLinesToSkip;
		private System.Windows.Forms.GroupBox groupBox2;

		/// <summary>
		/// Path picked in the file dialog, set before the setup form is shown.
		/// </summary>
		public String m_strFileToImport = "";

        public ImportEIT(Device d)
		{
			InitializeComponent();
			LocalLanguageSupport();

			Device = d;
		}
		private void LocalLanguageSupport()
		{
			btnOK.Text = PowerSTAT.Languages.Strings.OK;
			btnCancel.Text = PowerSTAT.Languages.Strings.Cancel;
            label5.Text = PowerSTAT.Languages.Strings.DelimiterColon;
            cbDelimiter.Items.Clear();
            cbDelimiter.Items.AddRange(new object[] {
            PowerSTAT.Languages.Strings.Comma,
            PowerSTAT.Languages.Strings.Tab,
            PowerSTAT.Languages.Strings.Space,
            PowerSTAT.Languages.Strings.Custom});
            cbDelimiter.Text = PowerSTAT.Languages.Strings.Comma;            
			label6.Text = PowerSTAT.Languages.Strings.CustomColon;			
			label7.Text = PowerSTAT.Languages.Strings.CommentColon;
			groupBox1.Text = PowerSTAT.Languages.Strings.InputFileProperties;
			label4.Text = PowerSTAT.Languages.Strings.Column1Colon;
			label8.Text = PowerSTAT.Languages.Strings.Column3Colon;
			label9.Text = PowerSTAT.Languages.Strings.Column2Colon;
			label1.Text = PowerSTAT.Languages.Strings.LinesToSkip;
			groupBox2.Text = PowerSTAT.Languages.Strings.OutputFileProperties;
			this.Text = PowerSTAT.Languages.Strings.EITDataImportSetup;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void ImportXY_Load(object sender, System.EventArgs e)
		{		
            // Defaults: comma, and columns read as potential, current and elapsed time, which are
            // indexes 0, 1 and 2 of each column list.
            cbDelimiter.SelectedIndex = 0;
            cbCol1AxisType.SelectedIndex = 0;
            cbCol2AxisType.SelectedIndex = 1;
            cbCol3AxisType.SelectedIndex = 2;
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.cbCol1AxisType = new System.Windows.Forms.ComboBox();
            this.cbCol2AxisType = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.cbDelimiter = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbCustomDelimiter = new System.Windows.Forms.TextBox();
            this.tbComment = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbCol3AxisType = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nudLinesToSkip = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLinesToSkip)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbCol1AxisType
            // 
            this.cbCol1AxisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCol1AxisType.Items.AddRange(new object[] {
            "Potential (V)",
            "Current (A)",
            "Elapsed Time (s)"});
            this.cbCol1AxisType.Location = new System.Drawing.Point(70, 77);
            this.cbCol1AxisType.Name = "cbCol1AxisType";
            this.cbCol1AxisType.Size = new System.Drawing.Size(185, 21);
            this.cbCol1AxisType.TabIndex = 0;
            // 
            // cbCol2AxisType
            // 
            this.cbCol2AxisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCol2AxisType.Items.AddRange(new object[] {
            "Potential (V)",
            "Current (A)",
            "Elapsed Time (s)"});
            this.cbCol2AxisType.Location = new System.Drawing.Point(70, 104);
            this.cbCol2AxisType.Name = "cbCol2AxisType";
            this.cbCol2AxisType.Size = new System.Drawing.Size(185, 21);
            this.cbCol2AxisType.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOK.Location = new System.Drawing.Point(122, 246);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(207, 246);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(14, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 16);
            this.label5.TabIndex = 8;
            this.label5.Text = "Delimiter: ";
            // 
            // cbDelimiter
            // 
            this.cbDelimiter.Items.AddRange(new object[] {
            "Comma",
            "Tab",
            "Space",
            "Custom"});
            this.cbDelimiter.Location = new System.Drawing.Point(66, 20);
            this.cbDelimiter.Name = "cbDelimiter";
            this.cbDelimiter.Size = new System.Drawing.Size(95, 21);
            this.cbDelimiter.TabIndex = 9;
            this.cbDelimiter.Text = "Comma";
            this.cbDelimiter.SelectedIndexChanged += new System.EventHandler(this.cbDelimiter_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(168, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 16);
            this.label6.TabIndex = 10;
            this.label6.Text = "Custom: ";
            // 
            // tbCustomDelimiter
            // 
            this.tbCustomDelimiter.Enabled = false;
            this.tbCustomDelimiter.Location = new System.Drawing.Point(213, 21);
            this.tbCustomDelimiter.Name = "tbCustomDelimiter";
            this.tbCustomDelimiter.Size = new System.Drawing.Size(42, 20);
            this.tbCustomDelimiter.TabIndex = 11;
            this.tbCustomDelimiter.TextChanged += new System.EventHandler(this.tbCustomDelimiter_TextChanged);
            // 
            // tbComment
            // 
            this.tbComment.Location = new System.Drawing.Point(66, 19);
            this.tbComment.Name = "tbComment";
            this.tbComment.Size = new System.Drawing.Size(189, 20);
            this.tbComment.TabIndex = 14;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(12, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(56, 16);
            this.label7.TabIndex = 15;
            this.label7.Text = "Comment: ";
            // 
            // cbCol3AxisType
            // 
            this.cbCol3AxisType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCol3AxisType.Items.AddRange(new object[] {
            "Potential (V)",
            "Current (A)",
            "Elapsed Time (s)"});
            this.cbCol3AxisType.Location = new System.Drawing.Point(70, 133);
            this.cbCol3AxisType.Name = "cbCol3AxisType";
            this.cbCol3AxisType.Size = new System.Drawing.Size(185, 21);
            this.cbCol3AxisType.TabIndex = 16;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudLinesToSkip);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbCol3AxisType);
            this.groupBox1.Controls.Add(this.cbCol1AxisType);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbCol2AxisType);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.cbDelimiter);
            this.groupBox1.Controls.Add(this.tbCustomDelimiter);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(270, 170);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Input File Properties";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(14, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 16);
            this.label4.TabIndex = 19;
            this.label4.Text = "Column 1: ";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(14, 136);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(56, 16);
            this.label8.TabIndex = 23;
            this.label8.Text = "Column 3: ";
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(14, 107);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 16);
            this.label9.TabIndex = 21;
            this.label9.Text = "Column 2: ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 53);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 24;
            this.label1.Text = "Lines to Skip:";
            // 
            // nudLinesToSkip
            // 
            this.nudLinesToSkip.Location = new System.Drawing.Point(91, 51);
            this.nudLinesToSkip.Name = "nudLinesToSkip";
            this.nudLinesToSkip.Size = new System.Drawing.Size(70, 20);
            this.nudLinesToSkip.TabIndex = 25;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbComment);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Location = new System.Drawing.Point(12, 188);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(270, 52);
            this.groupBox2.TabIndex = 19;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Output File Properties";
            // 
            // ImportEIT
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(298, 281);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportXY";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EIT Data Import Setup";
            this.Load += new System.EventHandler(this.ImportXY_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLinesToSkip)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
		public void Import()
		{
			// Without a device and experiment there is nothing to add points to, so only an error
			// box is shown.
			if(Device != null && Device.Experiment != null)
			{
				OpenFileDialog OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
				OpenFileDialog1.DefaultExt = ".txt";
				OpenFileDialog1.Filter = PowerSTAT.Languages.Strings.Text + " " + PowerSTAT.Languages.Strings.DataFiles + "|*.txt|All Files|*.*";
				OpenFileDialog1.Title = PowerSTAT.Languages.Strings.ChooseFileToImport;
				if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
				{
					m_strFileToImport = OpenFileDialog1.FileName;
				}
				else
				{
					// Cancelling the file picker ends the import before the setup form is shown.
					this.Close();
					return;
				}
				if (ShowDialog() == DialogResult.OK)
				{
					// A file that no longer exists is skipped without any message.
					if (File.Exists(m_strFileToImport))
					{
						try
						{
							ArrayList lstrRows = new ArrayList();
							// The whole file is read first, so parsing happens after the reader is
							// closed.
							using(StreamReader sr = File.OpenText(m_strFileToImport))
							{
								String strLine;
								while ((strLine=sr.ReadLine())!=null)
									lstrRows.Add(strLine);
							}
							
							ArrayList m_lstCoreData = new ArrayList();
							// Index 0, or no selection, keeps the comma; Custom uses only the
							// first character of the text box, and an empty box throws into the
							// catch below as a generic import error.
							char cDelimiter = ',';
                            switch (cbDelimiter.SelectedIndex)
							{
								case 1:
                                    cDelimiter = '\t';
									break;
								case 2:
                                    cDelimiter = ' ';
									break;
								case 3:
									cDelimiter = tbCustomDelimiter.Text[0];
									break;
							}

							uint iArrayIndex = 0;
							uint iRowIndex = 0;
							foreach (String strRow in lstrRows)
							{
								if (iRowIndex >= nudLinesToSkip.Value)
								{
									String[] strElements = strRow.Split(cDelimiter);
									double VoltValue = 0;
									double CurrVal = 0;
									double TimeVal = 0;
									if (strElements.Length >2)
									{
										// Each column writes the quantity its list selects; if two
										// columns pick the same one the later column wins, and an
										// unpicked quantity stays 0. With defaults, "0.5,1e-3,2"
										// gives 0.5 V, 0.001 A and 2 s.
										switch (cbCol1AxisType.SelectedIndex)
										{
											case 0:
												VoltValue = Convert.ToDouble(strElements[0]);
												break;
											case 1:
												CurrVal = Convert.ToDouble(strElements[0]);
												break;
											case 2:
												TimeVal = Convert.ToDouble(strElements[0]);
												break;
										}
										switch (cbCol2AxisType.SelectedIndex)
										{
											case 0:
												VoltValue = Convert.ToDouble(strElements[1]);
												break;
											case 1:
												CurrVal = Convert.ToDouble(strElements[1]);
												break;
											case 2:
												TimeVal = Convert.ToDouble(strElements[1]);
												break;
										}
                                        switch (cbCol3AxisType.SelectedIndex)
                                        {
                                            case 0:
                                                VoltValue = Convert.ToDouble(strElements[2]);
                                                break;
                                            case 1:
                                                CurrVal = Convert.ToDouble(strElements[2]);
                                                break;
                                            case 2:
                                                TimeVal = Convert.ToDouble(strElements[2]);
                                                break;
                                        }

                                        // Potential and current are narrowed to float while time
                                        // stays double; iArrayIndex numbers accepted rows from 0.
                                        m_lstCoreData.Add(new CoreVersaSTATData(0, iArrayIndex,
                                            (float)VoltValue, (float)CurrVal, TimeVal, 0, 0, 0, 0));

										iArrayIndex++;
									}
								}
								iRowIndex++;
							}
							if (m_lstCoreData.Count> 0)
							{
                                // Existing points are deleted only if the user answers Yes;
                                // otherwise they are kept.
                                if (Device.Data.NumPointsTransferredToPc2() > 0)
							    {
                                    if(MessageBox.Show("Delete current data points?","Delete Points",MessageBoxButtons.YesNo,MessageBoxIcon.Question) ==  DialogResult.Yes)
								    {
									    Device.DeletePoints();
								    }
							    }
							    Device.Experiment.CreateDefaultWindows();
                                Device.Data.ProcessNewData(m_lstCoreData);
							    Device.Experiment.SaveToFile(true);
							}
							else
							{
								// Even with no usable rows, the statement after this block still
								// sets the first action's comment to the localized imported-from
								// text, file name and user comment.
								MessageBox.Show(PowerSTAT.Languages.Strings.ErrorImportingDataFileNoDataFound,PowerSTAT.Languages.Strings.Error,MessageBoxButtons.OK,MessageBoxIcon.Error);
							}
							((ActionUICommon)Device.Experiment.Properties.Actions[0]).SetComment(PowerSTAT.Languages.Strings.DataImportedFrom + " " + Path.GetFileName(OpenFileDialog1.FileName) + ".  " +tbComment.Text);
						}
						catch(System.Exception)
						{
							MessageBox.Show(PowerSTAT.Languages.Strings.ErrorImportingDataFile,PowerSTAT.Languages.Strings.Error,MessageBoxButtons.OK,MessageBoxIcon.Error);
						}
					}
				}
				else
				{
					// Cancelling the setup form imports nothing.
					this.Close();
					return;
				}
			}
			else
			{
				MessageBox.Show(PowerSTAT.Languages.Strings.NoExperimentExistToImportDataTo,PowerSTAT.Languages.Strings.Error,MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
		}

		private void cbWhichAxis_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void cbDelimiter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Compares with the localized Custom text, which matches because LocalLanguageSupport
			// filled the list with the same strings.
			if (cbDelimiter.Text ==  PowerSTAT.Languages.Strings.Custom)
				tbCustomDelimiter.Enabled = true;
			else
				tbCustomDelimiter.Enabled = false;
		}

		private void tbCustomDelimiter_TextChanged(object sender, System.EventArgs e)
		{
			// Keeps one character by dropping the last; pasting "abc" gives "ab", and that
			// assignment raises TextChanged again, leaving "a".
			if (tbCustomDelimiter.Text.Length>1)
				tbCustomDelimiter.Text = tbCustomDelimiter.Text.Remove(tbCustomDelimiter.Text.Length-1,1);
		}
	}
}
