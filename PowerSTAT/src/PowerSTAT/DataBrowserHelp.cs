/*
 * Shows a help picture for an experiment action inside a dockable pane. ShowImage passes an action
 * name to GetHelpPicName, which maps it to the name of an image embedded in this assembly.
 * ShowImage then loads that image from the assembly's manifest resources into the form's one
 * picture box, and clears the picture if anything in that chain fails. The pane can dock on the
 * right or as a document, and its close button is hidden once it loads.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using WeifenLuo.WinFormsUI;

namespace PowerSTAT
{
    public partial class DataBrowserHelp : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        /// <summary>
        /// Created and placed by InitializeComponent in the designer part; it is the only control
        /// on the form and the one ShowImage draws into.
        /// </summary>
        PictureBox pictureBox1;

        #region Constructor/Destructor

        /// <summary>
        /// InitializeComponent creates the picture box and attaches the Load handler, so it has to
        /// run before ShowImage is used.
        /// </summary>
        public DataBrowserHelp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Turns a displayed action name into a resource name made of the fixed prefix plus a file
        /// name, e.g. "Tafel" gives "PowerSTAT.ActionImages.Potentiodynamic.png". Tests run in
        /// order and, except for the "Loop" one, compare the whole name exactly and
        /// case-sensitively. Several actions share one image: Galvanostatic and Chronopotentiometry
        /// both give Chronopot.png.
        /// </summary>
        private string GetHelpPicName(string strActionName)
        {
            // Every image name returned below starts with this prefix.
            string strPath = "PowerSTAT.ActionImages.";
            // A null name fails every equality test and then throws at the Contains call further
            // down; ShowImage catches that and clears the picture.
            if (strActionName == "Common")
            {
                return strPath + "Cellsp.png";
            }
            else if (strActionName == "Auxiliary Interface")
            {
                return strPath + "AuxInterface.png";
            }
            else if (strActionName == "Chronoamperometry")
            {
                return strPath + "Chronoamp.png";
            }
            else if (strActionName == "Chronopotentiometry")
            {
                return strPath + "Chronopot.png";
            }
            else if (strActionName == "Galvanostatic")
            {
                return strPath + "Chronopot.png";
            }
            else if (strActionName == "Chronocoulometry")
            {
                return strPath + "Chronocul.png";
            }
            else if (strActionName == "Potentiostatic")
            {
                return strPath + "Chronoamp.png";
            }
            else if (strActionName == "Corrosion Open Circuit")
            {
                return strPath + "OpenCircuit.png";
            }
            else if (strActionName == "Open Circuit")
            {
                return strPath + "OpenCircuit.png";
            }
            else if (strActionName == "Galvanic Corrosion")
            {
                return strPath + "GalCorrosion.png";
            }
            else if (strActionName.Contains("Loop"))
            {
                // Reached for any name that contains "Loop" and was not matched above, since this
                // branch tests for a substring rather than equality; any later entry whose text
                // held "Loop" would be caught here first.
                return strPath + "Loop.png";
            }
            else if (strActionName == "Recurrent Potential Pulses")
            {
                return strPath + "Chronoamp.png";
            }
            else if (strActionName == "Recurrent Galvanic Pulses")
            {
                return strPath + "Chronopot.png";
            }
            else if (strActionName == "ZRA")
            {
                return strPath + "ZRA.png";
            }
            else if (strActionName == "Potentiodynamic")
            {
                return strPath + "Potentiodynamic.png";
            }
            else if (strActionName == "Staircase Linear Scan Voltammetry")
            {
                return strPath + "LSV.png";
            }
            else if (strActionName == "Tafel")
            {
                return strPath + "Potentiodynamic.png";
            }
            else if (strActionName == "Linear Polarization Resistance (LPR)")
            {
                return strPath + "Potentiodynamic.png";
            }
            else if (strActionName == "Staircase Cyclic Voltammetry")
            {
                return strPath + "SCV.png";
            }
            else if (strActionName == "Staircase Cyclic Voltammetry (Multiple Cycles)")
            {
                return strPath + "SMultiCV.png";
            }
            else if (strActionName == "Galvanodynamic")
            {
                return strPath + "Galvanodynamic.png";
            }
            else if (strActionName == "Linear Scan Voltammetry")
            {
                return strPath + "RampLSV.png";
            }
            else if (strActionName == "Cyclic Voltammetry")
            {
                return strPath + "RampCV.png";
            }
            else if (strActionName == "Cyclic Voltammetry (Multiple Cycles)")
            {
                return strPath + "RampMultiCV.png";
            }
            else if (strActionName == "Galvanic Control LPR")
            {
                return strPath + "Galvanodynamic.png";
            }
            else if (strActionName == "Square Wave Voltammetry")
            {
                return strPath + "Squarewave.png";
            }
            else if (strActionName == "Differential Pulse Voltammetry")
            {
                return strPath + "DiffPulse.png";
            }
            else if (strActionName == "Normal Pulse Voltammetry")
            {
                return strPath + "NormalPulse.png";
            }
            else if (strActionName == "Reverse Normal Pulse Voltammetry")
            {
                return strPath + "RevNormalPulse.png";
            }
            else if (strActionName == "Condition")
            {
                return strPath + "Condition.png";
            }
            else if (strActionName == "Deposition")
            {
                return strPath + "Deposition.png";
            }
            else if (strActionName == "Equilibration")
            {
                return strPath + "Deposition.png";
            }
            else if (strActionName == "Purge")
            {
                return strPath + "Purge.png";
            }
            else if (strActionName == "Time Delay")
            {
                return strPath + "TimeDelay.png";
            }
            else if (strActionName == "Message Prompt")
            {
                return strPath + "MessagePrompt.png";
            }
            else if (strActionName == "DAC Control")
            {
                return strPath + "DACOut.png";
            }
            else if (strActionName == "EMail")
            {
                return strPath + "EMail.png";
            }
            else if (strActionName == "Fast Potential Pulses")
            {
                return strPath + "FastPotPulses.png";
            }
            else if (strActionName == "Fast Galvanic Pulses")
            {
                return strPath + "FastGalPulses.png";
            }
            else if (strActionName == "Cyclic Polarization")
            {
                return strPath + "CP.png";
            }
            else if (strActionName == "EN")
            {
                return strPath + "EN.png";
            }
            else if (strActionName == "Split LPR")
            {
                return strPath + "SplitLPR.png";
            }
            else if (strActionName == "Potentiostatic EIS")
            {
                return strPath + "PEIS.png";
            }
            else if (strActionName == "Galvanostatic EIS")
            {
                return strPath + "GEIS.png";
            }
            else if (strActionName == "Mott-Schottky")
            {
                return strPath + "MottSchottky.png";
            }
            else if (strActionName == "Multi-Vertex Scan")
            {
                return strPath + "MultiVertexScan.png";
            }
            else if (strActionName == "Energy Open Circuit")
            {
                return strPath + "EnergyOpenCircuit.png";
            }
            else if (strActionName == "Constant Potential")
            {
                return strPath + "ConstantPotential.png";
            }
            else if (strActionName == "Constant Current")
            {
                return strPath + "ConstantCurrent.png";
            }
            else if (strActionName == "Constant Power")
            {
                return strPath + "ConstantCurrent.png";
            }
            else if (strActionName == "Constant Resistance")
            {
                return strPath + "ConstantCurrent.png";
            }
            else if (strActionName == "CC-CV")
            {
                return strPath + "CC-CV.png";
            }
            // Result for names no branch matched; ShowImage hands it to GetManifestResourceStream
            // like any other name.
            return ("No Help Pic Found");
        }

        /// <summary>
        /// Any failure while mapping the name, finding the resource or decoding it as an image
        /// leaves the picture box empty instead of letting the exception escape.
        /// </summary>
        public void ShowImage(string strName)
        {
            try
            {
                Assembly thisExe;
                thisExe = Assembly.GetExecutingAssembly();
                // GetManifestResourceStream returns null when the assembly has no resource of that
                // name; building a Bitmap from null then throws, and the catch below clears the
                // picture.
                Stream StreamObj = thisExe.GetManifestResourceStream(GetHelpPicName(strName));
                pictureBox1.Image = new Bitmap(StreamObj);
            }
            catch (Exception)
            {
                // Clearing here also removes the picture of the previously shown action, so no old
                // image stays up for a name without a picture.
                pictureBox1.Image = null;
            }
        }

        #endregion

        #region DataBrowserHelp Event Handlers

        private void DataBrowserHelp_Load(object sender, EventArgs e)
        {
            // Hides the docking close button; with ControlBox also turned off in the designer, the
            // pane offers the user no button to close it.
            this.CloseButtonVisible = false;
        }

        #endregion
    }
}
