/*
 * Exports the device's recorded data as CorrView ASCII text files, one file for each experiment
 * action whose name IsValidAction accepts. On load the form counts those actions, enables the
 * export button only if points have been transferred and at least one such action exists, and
 * reports how many files will be written. Clicking the button asks for a file name and remembers
 * it in the current user's registry. It then walks the action list in order, tracking the first
 * segment index of each action, so each file gets only the points whose segment falls in that
 * action's range. Any exception during writing is shown in a message box, and the form closes
 * after a confirmed save.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Microsoft.Win32;
using System.IO;
using System.Globalization;

namespace PowerSTAT.Export
{
    /// <summary>
    /// lblStatus and m_Device are inherited from ExportAs; this class adds the export button and
    /// the CorrView writing logic.
    /// </summary>
    public class ExportAsCorrView : ExportAs
    {
        private System.Windows.Forms.Button btnExport;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The device is stored after InitializeComponent; the Load handler, which runs later when
        /// the form is shown, reads it to decide whether export is possible.
        /// </summary>
        public ExportAsCorrView(Device d)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates btnExport, because it replaces the
            // designer's fixed texts with localized strings.
            LocalLanguageSupport();
            this.m_Device = d;
        }
        private void LocalLanguageSupport()
        {
            this.btnExport.Text = PowerSTAT.Languages.Strings.ExportDCData;
            this.Text = PowerSTAT.Languages.Strings.ExportAsCorrViewFile;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The button starts disabled, and ExportAsZView_Load enables it only if something can be
        /// exported. SetChildIndex with 0 moves each control to the front of the z-order.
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
            // ExportAsCorrView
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

        private void button1_Click(object sender, EventArgs e)
        {
            // Refuses to export when a data reduction filter is active on a data set of 10000 or
            // more points; smaller sets export even with reduction on.
            if (m_Device.Experiment.DataView.DataReductionState != 0 && m_Device.Data.NumPointsTransferredToPc2() >= 10000)
            {
                MessageBox.Show("Data Reduction is enabled, this feature must be disabled to export data.  Navigate to the Data View, click the Data Filter button, then click the \"None\" option from the Visual Data Reduction area.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            // CreateSubKey opens the key or creates it if absent, so the read does not fail on a
            // missing key. A missing value converts to an empty string, which leaves the dialog's
            // default folder.
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
            saveFileDialog1.InitialDirectory = Convert.ToString(rk.GetValue("CurrentDataFolder"));
            rk.Close();
            saveFileDialog1.Filter = "CorrView" + PowerSTAT.Languages.Strings.DataFiles + " (*.cor)|*.cor";
            saveFileDialog1.DefaultExt = ".cor";
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // The full chosen file path is saved under the same value that seeds
                    // InitialDirectory on the next export.
                    rk = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
                    rk.SetValue("CurrentDataFolder", saveFileDialog1.FileName);
                    rk.Close();

                    int cSegments = m_Device.Data.NumPointsReady;
                    int cNumPointsTransferredToPC = m_Device.Data.NumPointsTransferredToPc2();
                    // A fixed en-US culture makes numbers always use a period as decimal
                    // separator, whatever the machine's locale.
                    System.Globalization.CultureInfo ci = new CultureInfo("en-US", false); 
                    if(m_Device.Data != null && m_Device.Data.NumPointsTransferredToPc2() > 0)
                    {
                        // cValidActions counts every action in the list, valid or not (see the
                        // else branch), and drives file numbering. cValidSegments is the running
                        // index of the first segment belonging to the current action.
                        int cValidActions = 0;
                        int cValidSegments = 0;
                        foreach (ActionUI act in m_Device.Experiment.Properties.Actions)
                        {
                            if (IsValidAction(act.ActionName))
                            {
                                cValidActions++;
                                string strNewFileName = saveFileDialog1.FileName;
                                // Example: with chosen file run.cor and actions valid, invalid,
                                // valid, the first writes run.cor and the third writes run_2.cor,
                                // because the counter also rose for the invalid one.
                                if (cValidActions >= 2)
                                {
                                    //cValidActions >= 2, first file has no number
                                    strNewFileName = Path.GetFileNameWithoutExtension(saveFileDialog1.FileName) + "_" + ((object)(cValidActions - 1)) + Path.GetExtension(saveFileDialog1.FileName);
                                    // Rebuilds the full path in the same folder as the chosen
                                    // file.
                                    strNewFileName = Path.GetDirectoryName(saveFileDialog1.FileName) + "\\" + strNewFileName;
                                }
                                // File.CreateText overwrites any existing file of the same name.
                                using (StreamWriter sw1 = File.CreateText(strNewFileName))
                                {
                                    sw1.WriteLine("CORRW ASCII");
                                    sw1.WriteLine("VersaStudio:   " + Application.ProductVersion);
                                    sw1.WriteLine(act.ActionName);
                                    // Each part is written without zero padding, in month-day-year
                                    // and hour:minute:second order.
                                    sw1.WriteLine("Date: " + DateTime.Now.Month + "-" + DateTime.Now.Day + "-" + DateTime.Now.Year + "\tTime: " + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second);
                                    sw1.WriteLine("  Begin Information:          Cell Information");
                                    sw1.WriteLine("  End Information:            Cell Information");
                                    sw1.WriteLine("  Begin Pstat:\t\t\t VersaSTAT3");
                                    sw1.WriteLine("  End Pstat:\t\t\t VersaSTAT3");
                                    sw1.WriteLine("  Begin Experiment:           0");
                                    sw1.WriteLine("  End Experiment:             0");
                                    // This is the total number of points transferred for the whole
                                    // run, not the number of rows written below for this action.
                                    sw1.WriteLine("  Data Points:                " + (object)m_Device.Data.NumPointsTransferredToPc2());
                                    sw1.WriteLine("  E(Volts)\tI(Amps)\tT(Seconds)");
                                    sw1.WriteLine("End Comments");
                                    int actionCycles = act.Cycles();
                                    // For multi-cycle voltammetry the range spans every internal
                                    // segment of the action: with 5 internal segments starting at
                                    // segment 3, actionCycles is 4 and segments 3 through 7 are
                                    // taken.
                                    if (act.ActionName == ("Staircase Cyclic Voltammetry (Multiple Cycles)") || act.ActionName == ("Cyclic Voltammetry (Multiple Cycles)"))
                                    {
                                        actionCycles = act.GetNumberOfInternalSegments() - 1;
                                    }
                                    // Scans every transferred point for each valid action, reading
                                    // the segment number of point p to decide whether the point
                                    // belongs to this action.
                                    for (int p = 0; p < m_Device.Data.NumPointsTransferredToPc2(); p++)
                                    {
                                        string sTab1 = "";
                                        // Cyclic actions take points whose segment lies in the
                                        // inclusive range from cValidSegments to cValidSegments +
                                        // actionCycles.
                                        if (act.ActionName == ("Cyclic Polarization") || act.ActionName == ("Cyclic Voltammetry") || act.ActionName == ("Staircase Cyclic Voltammetry") || act.ActionName == ("Staircase Cyclic Voltammetry (Multiple Cycles)") || act.ActionName == ("Cyclic Voltammetry (Multiple Cycles)"))
                                        {
                                            //The next internal segment (cValidSegments + act.GetNumberOfInternalSegments()) always starts 
                                            //the sequence over or restarts a cycle for the above tests	
                                            if (m_Device.Data.GetData("Segment", p, 1, false, false, "", false)[0] >= cValidSegments &&
                                                m_Device.Data.GetData("Segment", p, 1, false, false, "", false)[0] <= cValidSegments + actionCycles)
                                            {
                                                // Each value is written in scientific notation with
                                                // four decimals and a signed four-digit exponent, so
                                                // 0.0123 becomes 1.2300E-0002.
                                                sTab1 += (m_Device.Data.GetData("Potential (V)", p, 1, false, false, "", false)[0]).ToString("0.0000E+0000", ci) + "\t";
                                                sTab1 += (m_Device.Data.GetData("Current (A)", p, 1, false, false, "", false)[0]).ToString("0.0000E+0000", ci) + "\t";
                                                sTab1 += (m_Device.Data.GetData("Elapsed Time (s)", p, 1, false, false, "", false)[0]).ToString("0.0000E+0000", ci) + "\t";
                                                // Each row ends with a trailing tab, then carriage
                                                // return and line feed, giving Windows line endings.
                                                sTab1 += "\r";
                                                sw1.Write(sTab1 + "\n");
                                            }
                                        }
                                        else  //Let's assume the Segments start at 0, this assumption will need to be updated if this assumption is wrong
                                        {
                                            // Non-cyclic actions take only the points from the
                                            // action's first segment.
                                            if (m_Device.Data.GetData("Segment", p, 1, false, false, "", false)[0] == cValidSegments)
                                            {
                                                sTab1 += (m_Device.Data.GetData("Potential (V)", p, 1, false, false, "", false)[0]).ToString("0.0000E+0000", ci) + "\t";
                                                sTab1 += (m_Device.Data.GetData("Current (A)", p, 1, false, false, "", false)[0]).ToString("0.0000E+0000", ci) + "\t";
                                                sTab1 += (m_Device.Data.GetData("Elapsed Time (s)", p, 1, false, false, "", false)[0]).ToString("0.0000E+0000", ci) + "\t";
                                                sTab1 += "\r";
                                                sw1.Write(sTab1 + "\n");
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Counted even though no file is written, so the numbers of later
                                // files keep each action's position in the list.
                                cValidActions++;
                            }
                            // Runs for every action, valid or not, so cValidSegments always points
                            // at the first segment of the next action.
                            cValidSegments += act.GetNumberOfInternalSegments();
                        }
                    }
                }
                catch(Exception ex)
                {
                    // The error is shown and the form still closes; files already written stay on
                    // disk.
                    MessageBox.Show(ex.Message);
                }
                //Close the Export Form
                Close();
            }
        }

        private void ExportAsZView_Load(object sender, EventArgs e)
        {
            int cValidActions = 0;
            if(m_Device.Data != null && m_Device.Data.NumPointsTransferredToPc2() > 0)
            {
                // Counts the same actions the Click handler writes files for, but only when at
                // least one point has been transferred.
                foreach (ActionUI act in m_Device.Experiment.Properties.Actions)
                {
                    if (IsValidAction(act.ActionName))
                    {
                        btnExport.Enabled = true;
                        cValidActions++;
                    }
                }
            }
            // Three status texts: none found, exactly one file, or the count followed by a
            // files-will-be-created message.
            if (cValidActions == 0)
            {
                lblStatus.Text = PowerSTAT.Languages.Strings.DataToExportNotFound;
            }
            else if (cValidActions == 1)
            {
                lblStatus.Text = PowerSTAT.Languages.Strings.ValidDataToExport1File;
            }
            else
            {
                lblStatus.Text = PowerSTAT.Languages.Strings.ValidDataToExportFound + cValidActions + " " + PowerSTAT.Languages.Strings.FilesWillBeCreated;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against 18 action names; any other name, including one that
        /// differs only in spacing or case, is left out of both the count and the export.
        /// </summary>
        private bool IsValidAction(string strName)
        {
            bool bReturn = false;
            if (strName == "Potentiostatic" || strName == "Open Circuit" || strName == "Potentiodynamic" || strName == "Cyclic Polarization" ||
                strName == "Linear Polarization" || strName == "Galvanostatic" || strName == "Galvanodynamic" || strName == "Cyclic Voltammetry" ||
                strName == "Staircase Cyclic Voltammetry" || strName == "Linear Scan Voltammetry" || strName == "Staircase Linear Scan Voltammetry" ||
                strName == "Chronoamperometry" || strName == "Chronopotentiometry" || strName == "Chronocoulometry" || strName == "Tafel" ||
                strName == "Staircase Cyclic Voltammetry (Multiple Cycles)" || strName == "Cyclic Voltammetry (Multiple Cycles)" || strName == "Linear Polarization Resistance (LPR)")
            {
                bReturn = true;
            }
            return bReturn;
        }
    }
}
