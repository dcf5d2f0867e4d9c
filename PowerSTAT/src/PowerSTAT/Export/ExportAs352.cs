/*
 * Writes the measured data of an experiment to text files in the Model 352 corrosion software
 * layout, one file per exportable action. On load the dialog counts the experiment's actions that
 * IsValidAction accepts, enables the export button if there is at least one, and reports how many
 * files will be made. On click the user picks a file name; each accepted action then gets a fixed
 * header followed by one line per data point whose segment belongs to that action. Segments are
 * numbered across all actions in order, so the running segment offset also advances past rejected
 * actions.
 */
using System;
using System.Windows.Forms;

namespace PowerSTAT.Export
{
    /// <summary>
    /// ExportAs supplies the m_Device field and the lblStatus label used here.
    /// </summary>
    public class ExportAs352 : ExportAs
    {
        System.ComponentModel.IContainer components;
        private Button btnExport;

        /// <summary>
        /// The device has to be set before the dialog is shown, because the Load handler reads
        /// m_Device.Data and its experiment.
        /// </summary>
        public ExportAs352(Device d)
        {
            InitializeComponent();
            m_Device = d;
        }

        #region Dispose, InitializeComponent and Dialog box events

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnExport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatus base class
            // 
            this.lblStatus.Name = "lblStatus";
            // 
            // btnExport
            // 
            this.btnExport.Enabled = false;
            this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnExport.Location = new System.Drawing.Point(217, 75);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(105, 23);
            this.btnExport.TabIndex = 1;
            this.btnExport.Text = "Export DC Data";
            this.btnExport.Click += new System.EventHandler(this.button1_Click);
            // 
            // ExportAs352
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(416, 106);
            this.Controls.Add(this.btnExport);
            this.Name = "ExportAsCorrView";
            this.Text = "Export As CorrView file(s)";
            this.Load += new System.EventHandler(this.ExportAsZView_Load);
            this.Controls.SetChildIndex(this.lblStatus, 0);
            this.Controls.SetChildIndex(this.btnExport, 0);
            this.ResumeLayout(false);
        }

        #endregion

        #region Event Handlers

        private void button1_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            Microsoft.Win32.RegistryKey key;
            // CreateSubKey opens the per-user key, creating it if missing. If the value is absent,
            // GetValue gives null, Convert.ToString turns that into an empty string, and the
            // dialog opens in its default folder.
            key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
            saveFileDialog1.InitialDirectory = Convert.ToString(key.GetValue("CurrentDataFolder"));
            key.Close();

            saveFileDialog1.Filter = "352 Data Files (*.dat)|*.dat";
            saveFileDialog1.DefaultExt = ".dat";

            // Cancelling the save dialog leaves this export dialog open; after OK it closes
            // whether or not any file was written.
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // With no data or no points ready nothing is written, not even the chosen
                    // file, yet the dialog still closes below.
                    if (m_Device.Data != null)
                    {
                        if (m_Device.Data.NumPointsReady > 0)
                        {
                            // Starts at 1 and is raised before use, so the first exported action
                            // sees 2 and keeps the chosen name, while later ones get a numbered
                            // suffix.
                            int iSequenceNumber = 1;
                            // Segment number where the current action's points begin; it is
                            // advanced by each action's segment count at the bottom of the loop.
                            int iCurrentCaGrp = 0; // current domain

                            foreach (ActionUI actAction in m_Device.Experiment.Properties.Actions)
                            {
                                if (IsValidAction(actAction.ActionName))  // only export valid actions
                                {
                                    iSequenceNumber++;
                                    string strFileName = saveFileDialog1.FileName; // 1st file use selected name

                                    // Builds name_N.ext in the chosen folder with N =
                                    // iSequenceNumber - 1. Choosing run.dat with three exported
                                    // actions writes run.dat, run_2.dat and run_3.dat.
                                    if (iSequenceNumber > 2) // any Sequence No. greater than 1
                                        strFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(saveFileDialog1.FileName),
                                                      System.IO.Path.GetFileNameWithoutExtension(saveFileDialog1.FileName)
                                                      + "_" + (iSequenceNumber - 1).ToString()
                                                      + System.IO.Path.GetExtension(saveFileDialog1.FileName));

                                    // CreateText replaces any existing file of that name.
                                    System.IO.StreamWriter sw = System.IO.File.CreateText(strFileName);
                                    try
                                    {
                                        // Each header line is a short tag followed by a value.
                                        // Apart from the version, action name, date and time,
                                        // every value is a fixed literal and is not taken from the
                                        // experiment.
                                        sw.WriteLine("PN  Model 352 Corrosion Analysis Software");
                                        sw.WriteLine("FV  " + System.Windows.Forms.Application.ProductVersion);
                                        sw.WriteLine("EXT TA " + actAction.ActionName);
                                        sw.WriteLine("DAT ASCII");
                                        // Date and time parts are written without zero padding, so
                                        // 9 h 5 min 7 s appears as 9:5:7 on the TR line.
                                        sw.WriteLine("DR  " + System.DateTime.Now.Month.ToString() + "-" + System.DateTime.Now.Day.ToString() + "-" + System.DateTime.Now.Year.ToString());
                                        sw.WriteLine("TR  " + System.DateTime.Now.Hour + ":" + System.DateTime.Now.Minute + ":" + System.DateTime.Now.Second);
                                        sw.WriteLine("PC  I E T");
                                        sw.WriteLine("OC  -0.0100");
                                        sw.WriteLine("DE1 Working on Tafel Fit");
                                        sw.WriteLine("CP  PASS vs. R");
                                        sw.WriteLine("CT  PASS");
                                        sw.WriteLine("IP  -0.250 vs. oc");
                                        sw.WriteLine("ID  PASS");
                                        sw.WriteLine("FP   0.250 vs. oc");
                                        sw.WriteLine("SI   1.000E-03");
                                        sw.WriteLine("SR   2.000E-03");
                                        sw.WriteLine("ST   5.000E-01");
                                        sw.WriteLine("CR  AUTO");
                                        sw.WriteLine("NP  501");
                                        sw.WriteLine("IR  NONE");
                                        sw.WriteLine("FL  NONE");
                                        sw.WriteLine("RT  HIGH STABILITY");
                                        sw.WriteLine("REF 0.00000 User");
                                        sw.WriteLine("WRK SOLID");
                                        sw.WriteLine("AR   1.000E+00");
                                        sw.WriteLine("LS  NO");
                                        sw.WriteLine("EW   0.000E+00");
                                        sw.WriteLine("DEN  0.000E+00");
                                        sw.WriteLine("END");


                                        // Only points whose Segment is one of this action's internal
                                        // segments, from iCurrentCaGrp on, go into this file. Each
                                        // line holds current, potential and elapsed time in
                                        // 0.0000E+00 format.
                                        for (int iOutput = 0; iOutput < m_Device.Data.NumPointsReady; iOutput++)
                                        {
                                            string strLine = "";
                                            // GetData returns an array, and only its first element
                                            // is used here for point iOutput. The segment value is
                                            // compared as a double with the action's range.
                                            double dSegment = m_Device.Data.GetData("Segment", iOutput, 1, false, false, "", false)[0];

                                            // With iCurrentCaGrp = 3 and an action of 2 internal
                                            // segments, points of segments 3 and 4 are written and
                                            // all others are skipped. Every point is scanned once
                                            // for each exported action.
                                            if (dSegment >= iCurrentCaGrp && dSegment < iCurrentCaGrp + actAction.GetNumberOfInternalSegments())
                                            {
                                                // A current of 0.00123 A is written as 1.2300E-03;
                                                // the three values are separated by single spaces.
                                                strLine = strLine + m_Device.Data.GetData("Current (A)", iOutput, 1, false, false, "", false)[0].ToString("0.0000E+00") + " ";
                                                strLine = strLine + m_Device.Data.GetData("Potential (V)", iOutput, 1, false, false, "", false)[0].ToString("0.0000E+00") + " ";
                                                strLine += m_Device.Data.GetData("Elapsed Time (s)", iOutput, 1, false, false, "", false)[0].ToString("0.0000E+00");
                                                // Together with the "\n" added when writing, each
                                                // data line ends in CR LF, the same ending that
                                                // WriteLine gives the header lines on Windows.
                                                strLine += "\r";
                                                sw.Write(strLine + "\n");
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        // Disposing flushes and closes the file even if reading a
                                        // data point throws, so lines already written reach the
                                        // disk before the outer catch reports the error.
                                        if (sw != null)
                                            sw.Dispose();
                                    }
                                }
                                // Runs for every action, exported or not, which keeps later
                                // segment ranges aligned. For actions of 2, 3 and 1 segments where
                                // the middle one is rejected, the first file gets segments 0–1 and
                                // the second gets segment 5.
                                iCurrentCaGrp += actAction.GetNumberOfInternalSegments(); // after processing increment domain
                            }
                        }
                    }
                }
                catch (Exception oEx)
                {
                    // A failure stops the export at that action; files already written remain, and
                    // the exception's message is shown.
                    MessageBox.Show(oEx.Message);
                }

                Close();  // close the dialog
            }
        }

        /// <summary>
        /// Counts exactly the actions the click handler will export, so the status text matches the
        /// number of files written. The button starts disabled in InitializeComponent and is
        /// enabled only here.
        /// </summary>
        private void ExportAsZView_Load(object sender, EventArgs e)
        {
            int iCount = 0;  // counts the number of actions that can be exported, which translates to the number of files exported

            if (m_Device.Data != null)
            {
                if (m_Device.Data.NumPointsReady > 0)
                {
                    foreach (ActionUI actAction in m_Device.Experiment.Properties.Actions)
                    {
                        if (IsValidAction(actAction.ActionName))  // determines which action is exportable
                        {
                            btnExport.Enabled = true;  // any valid action will enable the button
                            iCount++;  //only increment if a valid action is found
                        }
                    }
                }
            }

            // A count of 0 gives the not-found message and 1 the single-file message; a count of 3
            // gives the found message, then "3 ", then the files-will-be-created text.
            if (iCount == 0)  // none of the actions were valid
                lblStatus.Text = Languages.Strings.DataToExportNotFound;
            else if (iCount == 1)  // one action
                lblStatus.Text = Languages.Strings.ValidDataToExport1File;
            else // more than one action
                lblStatus.Text = Languages.Strings.ValidDataToExportFound + iCount.ToString() + " " + Languages.Strings.FilesWillBeCreated;
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Exact, case-sensitive match against a fixed list of names. Both the load count and the
        /// export loop call it, so adding a name here changes both.
        /// </summary>
        private bool IsValidAction(string strName)
        {
            bool boolTest = false;

            // Add any new actions here as they come out
            if (strName == "Potentiostatic" || strName == "Open Circuit" ||
                strName == "Potentiodynamic" ||  strName == "Cyclic Polarization" ||
                strName == "Linear Polarization" || strName == "Galvanostatic" ||
                strName == "Galvanodynamic" ||
                strName == "Cyclic Voltammetry" || strName == "Staircase Cyclic Voltammetry" ||
                strName == "Linear Scan Voltammetry" || strName == "Staircase Linear Scan Voltammetry" ||
                strName == "Chronoamperometry" || strName == "Chronopotentiometry" ||
                strName == "Chronocoulometry" || strName == "Tafel"
                )
                boolTest = true;

            return boolTest;
        }

        #endregion
    }
}
