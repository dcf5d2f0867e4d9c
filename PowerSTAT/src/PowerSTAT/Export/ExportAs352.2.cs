/*
 * Exports the device's recorded DC data as text files, one file per supported action, each with a
 * fixed header followed by data columns. When the form loads, it counts the actions whose names
 * pass IsValidAction, enables the export button if any exist and data points are ready, and
 * reports the expected file count. Clicking the button asks for a target file, then walks the
 * experiment's actions in order. A running segment offset lets each action's rows be picked out of
 * the shared data by their Segment value. The same name filter and data check are used in both
 * places, so the count shown matches the number of files written.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using PowerSTAT.Languages;
using Microsoft.Win32;

namespace PowerSTAT.Export
{
    /// <summary>
    /// Export form for the 352 layout; m_Device is set in the constructor and read by both the Load
    /// handler and the export click.
    /// </summary>
    public class ExportAs352 : ExportAs
    {
        private System.Windows.Forms.Button btnExport;
        /// <summary>
        /// Designer container; it stays null unless components are added to it, so Dispose checks
        /// it first.
        /// </summary>
        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose call, not from a
            // finalizer; the base form is disposed in either case.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: the export button starts disabled and is enabled by the Load
        /// handler only when there is something to export.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnExport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatus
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
        /// <summary>
        /// m_Device is assigned after InitializeComponent, which is still in time because the Load
        /// handler that reads it runs only when the form is shown.
        /// </summary>
        public ExportAs352(Device d)
        {
            InitializeComponent();
            m_Device = d;
        }

        /// <summary>
        /// Writes the files and then closes the form; if the save dialog is cancelled, nothing is
        /// written and the form stays open.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            RegistryKey reg = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
            // Starts the dialog in the folder stored under the CurrentDataFolder value of the
            // current user's key.
            sfd.InitialDirectory = Convert.ToString(reg.GetValue("CurrentDataFolder"));
            reg.Close();
            sfd.Filter = "352 Data Files (*.dat)|*.dat";
            sfd.DefaultExt = ".dat";
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    if (m_Device.Data != null && m_Device.Data.NumPointsReady > 0)
                    {
                        // n counts valid actions plus one; it is incremented before use, so the
                        // first file gets n = 2 and keeps the chosen name unchanged.
                        int n = 1;
                        int nStepNumber = 0;

                        foreach (ActionUI act in m_Device.Experiment.Properties.Actions)
                        {
                            if (IsValidAction(act.ActionName))
                            {
                                n++;
                                string file = sfd.FileName;
                                // Naming example: choosing run.dat writes the first valid action
                                // to run.dat, the second to run_2.dat and the third to run_3.dat,
                                // all in the chosen folder.
                                if (n > 2)
                                {
                                    file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sfd.FileName), System.IO.Path.GetFileNameWithoutExtension(sfd.FileName) + "_" + (n - 1).ToString() + System.IO.Path.GetExtension(sfd.FileName));
                                }
                                // CreateText overwrites any existing file of the same name.
                                StreamWriter sw = System.IO.File.CreateText(file);
                                try
                                {
                                    // The header lines below are fixed text, apart from the
                                    // program version, action name, date and time; none of them is
                                    // read from the experiment's settings.
                                    sw.WriteLine("PN  Model 352 Corrosion Analysis Software");
                                    sw.WriteLine("FV  " + Application.ProductVersion);
                                    sw.WriteLine("EXT TA " + act.ActionName);
                                    sw.WriteLine("DAT ASCII");
                                    // Date and time parts are written without zero padding, joined
                                    // by hyphens and by colons.
                                    sw.WriteLine("DR  " + DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Year);
                                    sw.WriteLine("TR  " + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second);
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
                                    // Scans every recorded point once for each valid action and
                                    // keeps only the points whose Segment falls in this action's
                                    // range.
                                    for (int j = 0; j < m_Device.Data.NumPointsReady; j++)
                                    {
                                        string row = "";
                                        // Takes rows from every internal segment of the action,
                                        // from its first segment up to the next action's offset.
                                        double seg = (double)m_Device.Data.GetData("Segment", j, 1, false, false, "", false)[0];
                                        // Example: if the first action has 3 segments and is
                                        // valid, it takes segments 0 to 2; if the next has 2
                                        // segments and is not valid, the offset still moves to 5,
                                        // so a third valid action starts at segment 5.
                                        if (seg >= nStepNumber && seg < nStepNumber + act.GetNumberOfInternalSegments())
                                        {
                                            // The columns are current, potential and elapsed time
                                            // in the format 0.0000E+00, separated by single
                                            // spaces; for example, 0.00123 becomes 1.2300E-03.
                                            row += ((double)m_Device.Data.GetData("Current (A)", j, 1, false, false, "", false)[0]).ToString("0.0000E+00") + " ";
                                            row += ((double)m_Device.Data.GetData("Potential (V)", j, 1, false, false, "", false)[0]).ToString("0.0000E+00") + " ";
                                            row += ((double)m_Device.Data.GetData("Elapsed Time (s)", j, 1, false, false, "", false)[0]).ToString("0.0000E+00");
                                            // Each row ends with one carriage return and a line
                                            // feed.
                                            row += "\r";
                                            sw.Write(row + "\n");
                                        }
                                    }
                                }
                                finally
                                {
                                    if (sw != null)
                                        ((IDisposable)sw).Dispose();
                                }
                            }
                            // The offset grows for every action, valid or not; skipping this step
                            // for invalid actions would shift the ranges of all later actions.
                            nStepNumber += act.GetNumberOfInternalSegments();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure stops the export at that point and is shown as a message; files
                    // already written are kept, and the form still closes below.
                    MessageBox.Show(ex.Message);
                }
                Close();
            }
        }
        /// <summary>
        /// Runs as the form loads: the button is enabled and a file is counted for each valid
        /// action, but only when data points are ready.
        /// </summary>
        private void ExportAsZView_Load(object sender, System.EventArgs e)
        {
            int nFiles = 0;
            if (m_Device.Data != null && m_Device.Data.NumPointsReady > 0)
            {
                foreach (ActionUI act in m_Device.Experiment.Properties.Actions)
                {
                    if (IsValidAction(act.ActionName))
                    {
                        btnExport.Enabled = true;
                        nFiles++;
                    }
                }
            }
            // The status text reports no files, one file, or the count; for example, 3 valid
            // actions gives the found message followed by 3 and the files-will-be-created text.
            if (nFiles == 0)
                lblStatus.Text = Strings.DataToExportNotFound;
            else if (nFiles == 1)
                lblStatus.Text = Strings.ValidDataToExport1File;
            else
                lblStatus.Text = Strings.ValidDataToExportFound + nFiles + " " + Strings.FilesWillBeCreated;
        }

        /// <summary>
        /// Exact, case-sensitive match against a fixed list of fifteen action names; any other
        /// name, or null, yields false.
        /// </summary>
        bool IsValidAction(string strName)
        {
            bool bRes = false;
            if (strName == "Potentiostatic"
                || strName == "Open Circuit"
                || strName == "Potentiodynamic"
                || strName == "Cyclic Polarization"
                || strName == "Linear Polarization"
                || strName == "Galvanostatic"
                || strName == "Galvanodynamic"
                || strName == "Cyclic Voltammetry"
                || strName == "Staircase Cyclic Voltammetry"
                || strName == "Linear Scan Voltammetry"
                || strName == "Staircase Linear Scan Voltammetry"
                || strName == "Chronoamperometry"
                || strName == "Chronopotentiometry"
                || strName == "Chronocoulometry"
                || strName == "Tafel")
            {
                bRes = true;
            }
            return bRes;
        }
    }
}
