/*
 * Edits one rotating ring-disk step: the user picks a potentiostat and a technique for the disk
 * and for the ring, and the chosen technique's own editor control is hosted in the Disk or Ring
 * tab. The constructor restores the saved state by setting the combo boxes, and their
 * SelectedIndexChanged handlers create the technique editors. While LoadFromFile is true, those
 * editors read their values from the PAR file. Picking a potentiostat stores its Device in
 * RRDEInfo, rebuilds that side's editor on the new device and raises PotSelUpdated.
 * CheckDeviceAssignment compares serial numbers to decide whether this window is the disk or the
 * ring instrument. ActionScript, CanStart, GetNumberOfInternalSegments and
 * GetOtherInstrumentAndTechnique all branch on that result, and changes to the disk editor are
 * pushed into the ring editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.Runtime.InteropServices;

namespace PowerSTAT
{
    /// <summary>
    /// RRDEInfo holds the state shared by all methods: the disk and ring Device objects and the two
    /// hosted technique editors. The combo boxes hold the user-facing ids from which that state is
    /// refreshed.
    /// </summary>
    public class ActionUIRRDE : ActionUI
    {
        #region WinFormsDesignerStuff
        private System.Windows.Forms.GroupBox grpDisk;
        private System.Windows.Forms.GroupBox grpRotationRate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Read-only. It holds the rotation rate multiplied by the conversion factor, recomputed in
        /// txtRotationRate_TextChanged, and its text is parsed again when the SETDAC_ scripts are
        /// built.
        /// </summary>
        private System.Windows.Forms.TextBox txtDACControl;
        private System.Windows.Forms.TextBox txtRotationRate;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// The item texts must match the names tested in CreateInstance and
        /// UpdateAvailableTechniques. The selected text is also what SaveToFile stores and what the
        /// constructor looks up again.
        /// </summary>
        private System.Windows.Forms.ComboBox cbDiskTechnique;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabDisk;
        private System.Windows.Forms.TabPage tabRing;
        private System.Windows.Forms.GroupBox grpRing;
        private System.Windows.Forms.ComboBox cbRingTechnique;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Items are user ids of instruments. A saved id whose instrument is not connected carries
        /// the suffix " (Disconnected)".
        /// </summary>
        private System.Windows.Forms.ComboBox cbPotDisk;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbPotRing;
        private System.ComponentModel.Container components;
        #endregion

        // used by both disk and ring techniques
        private bool bAdvanced; // if user had selected Advanced in the parent Instrument's main form
        /// <summary>
        /// Null until a tag is passed in or SaveToFile runs. Technique editors are read and saved
        /// under this tag plus "_SelectedDiskTechnique" or "_SelectedRingTechnique".
        /// </summary>
        private string strPARFileTag;
      
        /// <summary>
        /// InitializeComponent wires the SelectedIndexChanged handlers, so every selection made
        /// below already runs them. Restoring in the order disk pot, ring pot, then techniques
        /// means each technique editor is created on the restored Device.
        /// </summary>
        public ActionUIRRDE(Device _Device, VersaStatLimits.Limits limits, string strParentNode, string strFileTag, PARFile2 PARFile)
            : base(_Device, limits, strParentNode, PARFile)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // below is must for running designer
            LocalLanguageSupport();

            // Kept before loading so the technique handlers can switch m_PARFile.Tag to a
            // sub-section and back again.
            strPARFileTag = strFileTag;

            ActionId = VersaStatCommonDefinitions.ACTIONID.RRDE;
            // Must exist before any combo selection below, because every SelectedIndexChanged
            // handler dereferences RRDEInfo.
            RRDEInfo = new RRDEInformation();
            // Below code is to 'neutralise' the culture settings while Loading RRDE info from PAR.
            // This will allow the PAR file to be a common format for two different cultures
            // Optimally, this should not be required since, both the PAR save and load
            // formatting should be originating from the same culture, but for certain unknown
            // reasons 'double' is formatted differently in the Load version of the Programs...
            // until we get a clean resolution, this is being chosen.
            LoadFromFile = true;
            // The resource culture is forced to en-US while loading and restored afterwards.
            // LoadFromFile makes the technique handlers pass m_PARFile to each new editor so it
            // reads saved values instead of defaults.
            CultureInfo sCI = Languages.Strings.Culture;
            Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");

            // set state
            try
            {
                // Without a tag, values are read from whichever section the file currently points
                // at.
                if (strPARFileTag != null)
                {
                    m_PARFile.Tag = strPARFileTag;
                }

                object oSelId = m_PARFile.GetKeyValue("DiskPStatId");
                // A missing key or an empty string means no potentiostat was saved, and the combo
                // is left empty.
                if (oSelId != null && ((string)oSelId) != "")// if id is present
                {
                    // for VersaSTATs, its their unique ids.
                    // So, If Instrument is not connected, we have to handle that.
                    Device targetDevice = m_ParentDevice.MainForm.GetDeviceFromUserId((string)oSelId);
                    string strId = (string)oSelId;
                    // An unknown id is still shown so the saved choice survives. SaveToFile strips
                    // the suffix again, and NewDeviceArrived replaces the entry when a matching
                    // instrument connects.
                    if (targetDevice == null)
                    {
                        // if not connected, by default, disable experiments that use them
                        strId += " (Disconnected)";
                    }

                    cbPotDisk.Items.Add(strId);// Add the id
                    // Setting SelectedItem raises cbPotDisk_SelectedIndexChanged, which stores the
                    // Device in RRDEInfo.DiskPot only when the lookup of this text finds one.
                    cbPotDisk.SelectedItem = strId;// select the same
                }

                oSelId = m_PARFile.GetKeyValue("RingPStatId");
                if (oSelId != null && ((string)oSelId) != "")
                {
                    Device targetDevice = m_ParentDevice.MainForm.GetDeviceFromUserId((string)oSelId);
                    string strId = (string)oSelId;
                    if (targetDevice == null)
                    {
                        strId += " (Disconnected)";
                    }

                    cbPotRing.Items.Add(strId);
                    cbPotRing.SelectedItem = strId;
                }

                // Assigning the text raises TextChanged, which recomputes the DAC value from it.
                txtRotationRate.Text = m_PARFile.GetKeyValue("RotationRate");

                string strLoadedTechnique = m_PARFile.GetKeyValue("SelectedDiskTechnique");
                // An unknown or missing name gives IndexOf -1 and leaves no technique selected. A
                // known name creates the disk editor, which reads from m_PARFile because
                // LoadFromFile is still true.
                cbDiskTechnique.SelectedIndex = cbDiskTechnique.Items.IndexOf(strLoadedTechnique);

                strLoadedTechnique = m_PARFile.GetKeyValue("SelectedRingTechnique");
                // Loaded after the disk technique. Because LoadFromFile is true, the ring handler
                // skips copying the disk timing, so the ring editor keeps its saved values.
                cbRingTechnique.SelectedIndex = cbRingTechnique.Items.IndexOf(strLoadedTechnique);
            }
            catch (Exception) { }

            // Runs even when loading threw part-way, since every exception above is swallowed.
            Languages.Strings.Culture = sCI;
            LoadFromFile = false;
        }

        #region Component Designer generated code
        private void LocalLanguageSupport()
        {
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Drops all PotSelUpdated subscribers at once.
                m_PotSelUpdated = null;
                // Only the disk editor is ever subscribed to ParametersUpdated; the ring handler
                // never subscribes. So only the disk editor is detached here.
                if(RRDEInfo.SelectedDiskTechnique != null)
                {
                    RRDEInfo.SelectedDiskTechnique.ParametersUpdated -= new ParametersUpdatedDel(SelectedDiskTechnique_PointsAndTimePerPointUpdated);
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
            this.grpDisk = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbPotDisk = new System.Windows.Forms.ComboBox();
            this.cbDiskTechnique = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.grpRotationRate = new System.Windows.Forms.GroupBox();
            this.txtDACControl = new System.Windows.Forms.TextBox();
            this.txtRotationRate = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabDisk = new System.Windows.Forms.TabPage();
            this.tabRing = new System.Windows.Forms.TabPage();
            this.grpRing = new System.Windows.Forms.GroupBox();
            this.cbPotRing = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbRingTechnique = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.grpDisk.SuspendLayout();
            this.grpRotationRate.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabDisk.SuspendLayout();
            this.tabRing.SuspendLayout();
            this.grpRing.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpDisk
            // 
            this.grpDisk.Controls.Add(this.label5);
            this.grpDisk.Controls.Add(this.cbPotDisk);
            this.grpDisk.Controls.Add(this.cbDiskTechnique);
            this.grpDisk.Controls.Add(this.label3);
            this.grpDisk.Location = new System.Drawing.Point(3, 3);
            this.grpDisk.Name = "grpDisk";
            this.grpDisk.Size = new System.Drawing.Size(320, 65);
            this.grpDisk.TabIndex = 0;
            this.grpDisk.TabStop = false;
            this.grpDisk.Text = "Select Potentiostat and Technique";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 12);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 28);
            this.label5.TabIndex = 4;
            this.label5.Text = "Potentiostat (Floating):";
            // 
            // cbPotDisk
            // 
            this.cbPotDisk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPotDisk.FormattingEnabled = true;
            this.cbPotDisk.Location = new System.Drawing.Point(74, 14);
            this.cbPotDisk.Name = "cbPotDisk";
            this.cbPotDisk.Size = new System.Drawing.Size(240, 21);
            this.cbPotDisk.TabIndex = 3;
            this.cbPotDisk.SelectedIndexChanged += new System.EventHandler(this.cbPotDisk_SelectedIndexChanged);
            this.cbPotDisk.DropDown += new System.EventHandler(this.cbPotDisk_DropDown);
            // 
            // cbDiskTechnique
            // 
            this.cbDiskTechnique.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDiskTechnique.FormattingEnabled = true;
            this.cbDiskTechnique.Items.AddRange(new object[] {
            "Linear Scan Voltammetry",
            "Cyclic Voltammetry (Multiple Cycles)",
            "Staircase Linear Scan Voltammetry",
            "Staircase Cyclic Voltammetry (Multiple Cycles)",
            "Chronoamperometry",
            "Chronopotentiometry",
            "Open Circuit"});
            this.cbDiskTechnique.Location = new System.Drawing.Point(74, 39);
            this.cbDiskTechnique.Name = "cbDiskTechnique";
            this.cbDiskTechnique.Size = new System.Drawing.Size(240, 21);
            this.cbDiskTechnique.TabIndex = 2;
            this.cbDiskTechnique.SelectedIndexChanged += new System.EventHandler(this.cbDiskTechnique_SelectedIndexChanged);
            this.cbDiskTechnique.DropDown += new System.EventHandler(this.cbDiskTechnique_DropDown);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 44);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Technique:";
            // 
            // grpRotationRate
            // 
            this.grpRotationRate.Controls.Add(this.txtDACControl);
            this.grpRotationRate.Controls.Add(this.txtRotationRate);
            this.grpRotationRate.Controls.Add(this.label2);
            this.grpRotationRate.Controls.Add(this.label1);
            this.grpRotationRate.Location = new System.Drawing.Point(325, 3);
            this.grpRotationRate.Name = "grpRotationRate";
            this.grpRotationRate.Size = new System.Drawing.Size(239, 65);
            this.grpRotationRate.TabIndex = 1;
            this.grpRotationRate.TabStop = false;
            this.grpRotationRate.Text = "Rotation Rate";
            // 
            // txtDACControl
            // 
            this.txtDACControl.Location = new System.Drawing.Point(166, 37);
            this.txtDACControl.Name = "txtDACControl";
            this.txtDACControl.ReadOnly = true;
            this.txtDACControl.Size = new System.Drawing.Size(70, 20);
            this.txtDACControl.TabIndex = 3;
            // 
            // txtRotationRate
            // 
            this.txtRotationRate.Location = new System.Drawing.Point(166, 13);
            this.txtRotationRate.Name = "txtRotationRate";
            this.txtRotationRate.Size = new System.Drawing.Size(70, 20);
            this.txtRotationRate.TabIndex = 2;
            this.txtRotationRate.Text = "0";
            this.txtRotationRate.TextChanged += new System.EventHandler(this.txtRotationRate_TextChanged);
            this.txtRotationRate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRotationRate_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "DAC Control (V)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Rotation Rate (RPM)";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabDisk);
            this.tabControl1.Controls.Add(this.tabRing);
            this.tabControl1.Location = new System.Drawing.Point(3, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(580, 357);
            this.tabControl1.TabIndex = 2;
            // 
            // tabDisk
            // 
            this.tabDisk.BackColor = System.Drawing.Color.Transparent;
            this.tabDisk.Controls.Add(this.grpDisk);
            this.tabDisk.Location = new System.Drawing.Point(4, 22);
            this.tabDisk.Name = "tabDisk";
            this.tabDisk.Padding = new System.Windows.Forms.Padding(3);
            this.tabDisk.Size = new System.Drawing.Size(572, 331);
            this.tabDisk.TabIndex = 0;
            this.tabDisk.Text = "Disk (Pstat 1)";
            this.tabDisk.UseVisualStyleBackColor = true;
            // 
            // tabRing
            // 
            this.tabRing.BackColor = System.Drawing.Color.Transparent;
            this.tabRing.Controls.Add(this.grpRing);
            this.tabRing.Controls.Add(this.grpRotationRate);
            this.tabRing.Location = new System.Drawing.Point(4, 22);
            this.tabRing.Name = "tabRing";
            this.tabRing.Padding = new System.Windows.Forms.Padding(3);
            this.tabRing.Size = new System.Drawing.Size(572, 331);
            this.tabRing.TabIndex = 1;
            this.tabRing.Text = "Ring (Pstat 2)";
            this.tabRing.UseVisualStyleBackColor = true;
            // 
            // grpRing
            // 
            this.grpRing.Controls.Add(this.cbPotRing);
            this.grpRing.Controls.Add(this.label6);
            this.grpRing.Controls.Add(this.cbRingTechnique);
            this.grpRing.Controls.Add(this.label4);
            this.grpRing.Location = new System.Drawing.Point(3, 3);
            this.grpRing.Name = "grpRing";
            this.grpRing.Size = new System.Drawing.Size(320, 65);
            this.grpRing.TabIndex = 2;
            this.grpRing.TabStop = false;
            this.grpRing.Text = "Select Potentiostat and Technique";
            // 
            // cbPotRing
            // 
            this.cbPotRing.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPotRing.FormattingEnabled = true;
            this.cbPotRing.Location = new System.Drawing.Point(74, 14);
            this.cbPotRing.Name = "cbPotRing";
            this.cbPotRing.Size = new System.Drawing.Size(240, 21);
            this.cbPotRing.TabIndex = 20;
            this.cbPotRing.SelectedIndexChanged += new System.EventHandler(this.cbPotRing_SelectedIndexChanged);
            this.cbPotRing.DropDown += new System.EventHandler(this.cbPotRing_DropDown);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 18);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(66, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Potentiostat:";
            // 
            // cbRingTechnique
            // 
            this.cbRingTechnique.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRingTechnique.FormattingEnabled = true;
            this.cbRingTechnique.Items.AddRange(new object[] {
            "Linear Scan Voltammetry",
            "Cyclic Voltammetry (Multiple Cycles)",
            "Staircase Linear Scan Voltammetry",
            "Staircase Cyclic Voltammetry (Multiple Cycles)",
            "Chronoamperometry",
            "Chronopotentiometry",
            "Open Circuit"});
            this.cbRingTechnique.Location = new System.Drawing.Point(74, 39);
            this.cbRingTechnique.Name = "cbRingTechnique";
            this.cbRingTechnique.Size = new System.Drawing.Size(240, 21);
            this.cbRingTechnique.TabIndex = 2;
            this.cbRingTechnique.SelectedIndexChanged += new System.EventHandler(this.cbRingTechnique_SelectedIndexChanged);
            this.cbRingTechnique.DropDown += new System.EventHandler(this.cbRingTechnique_DropDown);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Technique:";
            // 
            // ActionUIRRDE
            // 
            this.Controls.Add(this.tabControl1);
            this.Name = "ActionUIRRDE";
            this.Size = new System.Drawing.Size(583, 360);
            this.Load += new System.EventHandler(this.ActionUIRRDE_Load);
            this.grpDisk.ResumeLayout(false);
            this.grpDisk.PerformLayout();
            this.grpRotationRate.ResumeLayout(false);
            this.grpRotationRate.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabDisk.ResumeLayout(false);
            this.tabRing.ResumeLayout(false);
            this.grpRing.ResumeLayout(false);
            this.grpRing.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        // props

        private bool LoadFromFile { get; set; }
        
        /// <summary>
        /// the PARFile2 keeps filetag on its objects, so when we move to techniques for disk and ring tabs,
        /// their filetag gets modified, so we set this flag to true when we are doing a reset on the 
        /// targeted pstat for the technique (therfore keeping the same technique, but just changing the
        /// targeted potentiostat
        /// </summary>
        private bool DoNotDisposeOldTechnique { get; set; }
        /// <summary>
        /// The private setter is used only in the constructor; the handlers change the members of
        /// the object.
        /// </summary>
        public RRDEInformation RRDEInfo { get; private set; }

        /// <summary>
        /// Receives the id text as shown in the combo, true for the disk combo and false for the
        /// ring combo, and the editor that raised it.
        /// </summary>
        public delegate void PotSelUpdatedDel(string sSelectedInstId, bool bIsDiskPot, ActionUIRRDE triggerSource);
        private PotSelUpdatedDel m_PotSelUpdated;
        /// <summary>
        /// Explicit accessors over a private field let NewDeviceArrived and UpdatePotSelection set
        /// the field to null for a moment, which mutes the event while they change a selection.
        /// </summary>
        public event PotSelUpdatedDel PotSelUpdated
        {
            add
            {
                m_PotSelUpdated = (PotSelUpdatedDel)System.Delegate.Combine(m_PotSelUpdated, value);
            }
            remove
            {
                m_PotSelUpdated = (PotSelUpdatedDel)System.Delegate.Remove(m_PotSelUpdated, value);
            }
        }

        /// <summary>
        /// Returns the raw combo item. It may carry the " (Disconnected)" suffix and is null when
        /// nothing is selected.
        /// </summary>
        public object SelectedDiskPotId
        {
            get { return cbPotDisk.SelectedItem; }
        }

        public object SelectedRingPotId
        {
            get { return cbPotRing.SelectedItem; }
        }

        // looks up the supported techniques in limits file 
        // and returns indices of corresponding controls in the graph dlg
        public override int[] DefaultGraphTypeIndex()
        {
            return new int[] { 18 };// VersaSTAT VFP600 -- volts VS amps
        }

        /// <summary>
        /// UpdateRRDEInfo first re-syncs the Device objects from the combo texts, so an instrument
        /// connected since the last selection is picked up. The checks run in order and the first
        /// failure sets the message. For example, if the same instrument is chosen for both disk
        /// and ring, CheckDeviceAssignment returns ASSIGNED_TO_RING and the start is refused.
        /// </summary>
        public override bool CanStart(out string errorMessage)
        {
            UpdateRRDEInfo();
            
            // per the PSIM.dll handling of this function, this is to check
            // if something is wrong with the underlying hardware, not
            // if something is wrong with the settings in software
            RRDE_POT_ASSIGNMENT asmnt = CheckDeviceAssignment();
            // Neither selected Device has this window's serial number.
            if (asmnt == RRDE_POT_ASSIGNMENT.ASSIGNED_TO_NONE)
            {
                errorMessage = "The Instrument to which RRDE is added is selected neither for Disk nor for Ring";
                return false;
            }
            // check for proper selection
            if (RRDEInfo.DiskPot == null)
            {
                errorMessage = "Disk Potentiostat selection is Invalid";
                return false;
            }
            if (RRDEInfo.RingPot == null)
            {
                errorMessage = "Ring Potentiostat selection is Invalid";
                return false;
            }
            if (RRDEInfo.SelectedDiskTechnique == null ||
                RRDEInfo.SelectedRingTechnique == null)
            {
                errorMessage = "No Technique is selected for either Disk or Ring";
                return false;
            }
            // check for proper access to potentiostat
            if (asmnt == RRDE_POT_ASSIGNMENT.ASSIGNED_TO_DISK)
            {
                // When this window drives the disk, the other instrument is the ring, and it must
                // not be busy.
                if (RRDEInfo.RingPot.AcquisitionRunning)
                {
                    errorMessage = "The Instrument that is assigned for ring has an acquisition in Progress. Please retry after sometime.";
                    return false;
                }
            }
            else if (asmnt == RRDE_POT_ASSIGNMENT.ASSIGNED_TO_RING)
            {
                // Only the disk instrument's window may start the step; the ring side is driven
                // through GetOtherInstrumentAndTechnique.
                errorMessage = "RRDE Action must be ran from within the Disk(Pstat 1)'s Instrument window.";
                return false;
            }
            errorMessage = null;
            return true;
        }

        protected override void DestroyHandle()
        {
            base.DestroyHandle();
            // Removes the static subscription added in ActionUIRRDE_Load. Removing with a new
            // delegate works because delegate equality compares target and method. A static event
            // would otherwise keep this control reachable.
            ActionUICommon.ForceNewDataEvent -= new ActionUICommon.ForceNewDataEventHandler(ActionUICommon_ForceNewDataEvent);
        }

        public override void Advanced(bool bEnable)
        {
            // Stored so that editors created later get the same mode.
            bAdvanced = bEnable;
            if (RRDEInfo.SelectedDiskTechnique != null)
            {
                RRDEInfo.SelectedDiskTechnique.Advanced(bEnable);
            }

            if (RRDEInfo.SelectedRingTechnique != null)
            {
                RRDEInfo.SelectedRingTechnique.Advanced(bEnable);
            }
        }

        public override void AdjustChildWindowsHeight()
        {
            if (RRDEInfo.SelectedDiskTechnique != null)
            {
                RRDEInfo.SelectedDiskTechnique.AdjustChildWindowsHeight();
            }

            if (RRDEInfo.SelectedRingTechnique != null)
            {
                RRDEInfo.SelectedRingTechnique.AdjustChildWindowsHeight();
            }
        }

        /// <summary>
        /// when the instrument window is running an experiment, we disallow changing of
        /// parameters
        /// </summary>
        public override bool AcqInProgress
        {
            set
            {
                // Controls are enabled only when no acquisition is running and
                // Administration.CanModifyProperties() allows it; every other case disables them.
                if (!value && Administration.CanModifyProperties())
                {
                    EnableDisbaleControls(true);
                }
                else
                {
                    EnableDisbaleControls(false);
                }
            }
        }

        // creates action script to control the firmware
        public override string ActionScript
        {
            get 
            {
                string str = "";
                // Refreshes txtDACControl from the rotation rate before its text is parsed below.
                txtRotationRate_TextChanged(null, null);
                RRDE_POT_ASSIGNMENT asmnt = CheckDeviceAssignment();
                // Builds the script for this window's instrument only. An assignment of none, or
                // no technique for this side, yields an empty string. This window's RRDE___ call
                // uses 1 as the first argument, while the script built for the other instrument
                // uses 0.
                if (asmnt == RRDE_POT_ASSIGNMENT.ASSIGNED_TO_DISK)
                {
                    if (RRDEInfo.SelectedDiskTechnique != null)
                    {
                        string sHardwareSynchSupported = (RRDEInfo.HardwareSynchSupported ? "1" : "0");
                        str += "RRDE___(1," + sHardwareSynchSupported + "," + RRDEInfo.UniqueId + ")";
                        str += RRDEInfo.SelectedDiskTechnique.ActionScript;
                    }
                }
                else if (asmnt == RRDE_POT_ASSIGNMENT.ASSIGNED_TO_RING)
                {
                    if (RRDEInfo.SelectedRingTechnique != null)
                    {
                        // The DAC volts are divided by AppliedVoltageScaleFactor and multiplied by
                        // VoltagePolarityMultiplier, and the text of the result goes through
                        // ConvertNDStoEnglishCulture. For example, 2.5 with a factor of 1 and a
                        // multiplier of -1 gives "SETDAC_(-2.5)".
                        string gate = "SETDAC_(" + ConvertNDStoEnglishCulture((Convert.ToDouble(txtDACControl.Text) /
                                        InstrumentLimts.AppliedVoltageScaleFactor *
                                        InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ")";
                        str += gate;
                        string sHardwareSynchSupported = (RRDEInfo.HardwareSynchSupported ? "1" : "0");
                        str += "RRDE___(1," + sHardwareSynchSupported + "," + RRDEInfo.UniqueId + ")";
                        str += RRDEInfo.SelectedRingTechnique.ActionScript;
                        // Returns the DAC output to zero after the ring technique's script.
                        str += "SETDAC_(0)";
                    }
                }
                return str; 
            }
        }

        // unique action name
        public override string ActionName
        {
            // Also written as the "Name" key by SaveToFile and used as the header in
            // GetParameters.
            get { return "RRDE"; }
        }

        private enum RRDE_POT_ASSIGNMENT
        {
            ASSIGNED_TO_RING = 0,
            ASSIGNED_TO_DISK = 1,
            ASSIGNED_TO_NONE = 2,
        }
        /// <summary>
        /// Compares serial numbers with the window's own device. The ring test runs second and
        /// overwrites the result, so when both selections are this device the answer is
        /// ASSIGNED_TO_RING.
        /// </summary>
        private RRDE_POT_ASSIGNMENT CheckDeviceAssignment()
        {
            // if we are configured for a device, check which potentiostat we are assigned
            RRDE_POT_ASSIGNMENT assignment = RRDE_POT_ASSIGNMENT.ASSIGNED_TO_NONE;
            // Assignment to Disk - by Default
            if (RRDEInfo.DiskPot != null &&
                RRDEInfo.DiskPot.SerialNumber == m_ParentDevice.SerialNumber)
            {
                assignment = RRDE_POT_ASSIGNMENT.ASSIGNED_TO_DISK;
            }

            // override for assignment to ring
            if (RRDEInfo.RingPot != null &&
                RRDEInfo.RingPot.SerialNumber == m_ParentDevice.SerialNumber)
            {
                assignment = RRDE_POT_ASSIGNMENT.ASSIGNED_TO_RING;
            }

            return assignment;
        }

        /// <summary>
        /// Counts only the segments of this window's own technique. It returns 0 when the
        /// assignment is none or that side has no technique.
        /// </summary>
        public override int GetNumberOfInternalSegments()
        {
            int intSegs = 0;
            RRDE_POT_ASSIGNMENT asmnt = CheckDeviceAssignment();
            if (asmnt == RRDE_POT_ASSIGNMENT.ASSIGNED_TO_DISK)
            {
                if (RRDEInfo.SelectedDiskTechnique != null)
                {
                    intSegs += RRDEInfo.SelectedDiskTechnique.GetNumberOfInternalSegments();
                }
            }
            else if (asmnt == RRDE_POT_ASSIGNMENT.ASSIGNED_TO_RING)
            {
                if (RRDEInfo.SelectedRingTechnique != null)
                {
                    intSegs += RRDEInfo.SelectedRingTechnique.GetNumberOfInternalSegments();
                }
            }

            return intSegs;
        }

        // saves all editable parameters into a file
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            // For example, iIndex 3 gives "Action3", and the editors are saved under
            // "Action3_SelectedDiskTechnique" and "Action3_SelectedRingTechnique". The field is
            // updated, so later technique switches use the new tag.
            strPARFileTag = "Action" + iIndex.ToString();
            if (RRDEInfo.SelectedDiskTechnique != null)
            {
                RRDEInfo.SelectedDiskTechnique.SaveToFile(strPARFileTag + "_SelectedDiskTechnique", PARFile);
            }
            if (RRDEInfo.SelectedRingTechnique != null)
            {
                RRDEInfo.SelectedRingTechnique.SaveToFile(strPARFileTag + "_SelectedRingTechnique", PARFile);
            }
            try
            {
                // The technique editors have already written their own sections, so the tag is
                // pointed back at this action's section. If setting it throws, the section is
                // added first.
                PARFile.Tag = strPARFileTag;
            }
            catch (Exception) { PARFile.Add(strPARFileTag); PARFile.Tag = strPARFileTag; }

            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            PARFile.SetKeyValue("RotationRate", txtRotationRate.Text);
            if (cbDiskTechnique.SelectedItem != null)
            {
                PARFile.SetKeyValue("SelectedDiskTechnique", cbDiskTechnique.SelectedItem.ToString());
            }
            if (cbRingTechnique.SelectedItem != null)
            {
                PARFile.SetKeyValue("SelectedRingTechnique", cbRingTechnique.SelectedItem.ToString());
            }

            // The suffix is stripped so the stored id is the plain user id. An empty string stands
            // for no selection, which the constructor treats as nothing saved.
            PARFile.SetKeyValue("DiskPStatId", cbPotDisk.SelectedItem == null ? "" : cbPotDisk.SelectedItem.ToString().Replace(" (Disconnected)", ""));
            PARFile.SetKeyValue("RingPStatId", cbPotRing.SelectedItem == null ? "" : cbPotRing.SelectedItem.ToString().Replace(" (Disconnected)", ""));

            PARFile.SetKeyValue("Name", ActionName);
        }

        // contains human readable descriptions of all parameters
        public override string GetParameters()
        {
            // Lists only the action name followed by a newline.
            string str = ActionName + ":\n";
            return str;
        }
        
        /// <summary>
        /// cbPotDisk_SelectedIndexChanged also calls this directly with DoNotDisposeOldTechnique
        /// set. In that case the old editor is removed from the tab and unsubscribed but neither
        /// disposed nor cleared, because the caller still copies settings from it.
        /// </summary>
        private void cbDiskTechnique_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RRDEInfo.SelectedDiskTechnique != null) // if something is present, remove
            {
                tabDisk.Controls.Remove(RRDEInfo.SelectedDiskTechnique);
                RRDEInfo.SelectedDiskTechnique.ParametersUpdated -= new ParametersUpdatedDel(this.SelectedDiskTechnique_PointsAndTimePerPointUpdated);
                if (!DoNotDisposeOldTechnique)
                {
                    RRDEInfo.SelectedDiskTechnique.Dispose();
                    RRDEInfo.SelectedDiskTechnique = null;
                }
            }

            if (cbDiskTechnique.SelectedIndex != -1) // if something is selected, load
            {
                if (strPARFileTag != null)
                {
                    // Points the file at the technique's own sub-section so the new editor reads
                    // from there. Failures are ignored, and the tag is restored after creation.
                    try { m_PARFile.Tag = strPARFileTag + "_SelectedDiskTechnique"; }
                    catch (Exception) { }
                }

                // Uses the chosen disk Device when known, otherwise the window's own device. The
                // editor is built with that device's Limits.
                Device deviceForInstrumentIfAny = (RRDEInfo.DiskPot != null) ? RRDEInfo.DiskPot : m_ParentDevice;
                // A PAR file is passed only while the constructor is restoring; otherwise the
                // editor starts from its own defaults.
                PARFile2 parFileForLoadingValues = LoadFromFile ? m_PARFile : null;
                RRDEInfo.SelectedDiskTechnique = CreateInstance(cbDiskTechnique.Items[cbDiskTechnique.SelectedIndex].ToString(),
                    deviceForInstrumentIfAny, parFileForLoadingValues);
                RRDEInfo.SelectedDiskTechnique.ParametersUpdated += new ParametersUpdatedDel(this.SelectedDiskTechnique_PointsAndTimePerPointUpdated);
                
                if (strPARFileTag != null)
                {
                    try { m_PARFile.Tag = strPARFileTag; }
                    catch (Exception) { }
                }

                if (RRDEInfo.SelectedDiskTechnique != null)
                {
                    // Places the editor 5 pixels below the potentiostat and technique group box.
                    RRDEInfo.SelectedDiskTechnique.Location = new Point(grpDisk.Location.X, grpDisk.Location.Y + grpDisk.Height + 5);
                    RRDEInfo.SelectedDiskTechnique.Advanced(bAdvanced);
                    RRDEInfo.SelectedDiskTechnique.Parent = tabDisk;
                    RRDEInfo.SelectedDiskTechnique.AdjustChildWindowsHeight();
                    RRDEInfo.SelectedDiskTechnique.BringToFront();

                    // Pushes the new disk timing into the ring editor straight away, as a later
                    // ParametersUpdated would.
                    SelectedDiskTechnique_PointsAndTimePerPointUpdated();
                }
            }
        }
        
        /// <summary>
        /// Keeps the ring editor in step with the disk editor and does nothing without a ring
        /// editor. With the same technique on both sides, all settings are copied. Otherwise only
        /// TimePerPoint, TotalPoints and Cycles() are passed on.
        /// </summary>
        private void SelectedDiskTechnique_PointsAndTimePerPointUpdated()
        {
            if (RRDEInfo.SelectedRingTechnique != null)
            {
                if (RRDEInfo.SelectedRingTechnique.ActionName == RRDEInfo.SelectedDiskTechnique.ActionName)
                {
                    RRDEInfo.SelectedRingTechnique.MakeItSimilarTo(RRDEInfo.SelectedDiskTechnique);
                }
                else
                {
                    RRDEInfo.SelectedRingTechnique.SetParameters(RRDEInfo.SelectedDiskTechnique.TimePerPoint, RRDEInfo.SelectedDiskTechnique.TotalPoints, RRDEInfo.SelectedDiskTechnique.Cycles());
                }
            }
        }

        /// <summary>
        /// Matches the exact names from the technique combo boxes. Any other name returns null.
        /// </summary>
        private ActionUI CreateInstance(string actionName, Device device, PARFile2 parFile)
        {
            ActionUI oEditor = null;

            if (actionName == "Linear Scan Voltammetry")
            {
                oEditor = new ActionUILinearScanVoltammetry(device, device.Limits, m_strParentNode, parFile);
            }
            else if (actionName == "Cyclic Voltammetry (Multiple Cycles)")
            {
                oEditor = new ActionUIMultiCyclicVoltammetry(device, device.Limits, m_strParentNode, parFile);
            }
            else if (actionName == "Staircase Linear Scan Voltammetry")
            {
                oEditor = new ActionUIStaircaseLinearScanVoltammetry(device, device.Limits, m_strParentNode, parFile);
            }
            else if (actionName == "Staircase Cyclic Voltammetry (Multiple Cycles)")
            {
                oEditor = new ActionUIStaircaseMultiCyclicVoltammetry(device, device.Limits, m_strParentNode, parFile);
            }
            else if (actionName == "Chronoamperometry")
            {
                oEditor = new ActionUIChronoAmp(device, device.Limits, m_strParentNode, parFile);
            }
            else if (actionName == "Chronopotentiometry")
            {
                oEditor = new ActionUIChronoPot(device, device.Limits, m_strParentNode, parFile);
            }
            else if (actionName == "Open Circuit")
            {
                oEditor = new ActionUIOpenCircuit(device, device.Limits, m_strParentNode, parFile);
            }

            return oEditor;
        }

        private void txtRotationRate_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // DAC value = RPM × RotationRateConversionFactor, where the factor comes from the
                // first action of the parent device's experiment, cast to ActionUICommon. For
                // example, 1000 with a factor of 0.001 gives "1". Any parse or cast failure leaves
                // the DAC text unchanged.
                double val = Convert.ToDouble(txtRotationRate.Text);
                double multiplier = Convert.ToDouble(((ActionUICommon)m_ParentDevice.Experiment.Properties.Actions[0]).RotationRateConversionFactor);
                txtDACControl.Text = (multiplier * val).ToString();
            }
            catch (Exception) { }
        }

        private void txtRotationRate_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Cancels the keystroke with a beep when the text it would produce is not a number.
            bool isInValid = ValidateCharForMakingDouble(txt.Text, e.KeyChar, txt.SelectionLength > 0, txt.SelectionStart, txt.SelectionLength);

            if (isInValid)
            {
                MessageBeep(0x00000000);
                e.Handled = true;
            }
        }
        /// <summary>
        /// code to validate if the addition of a char to an exisitng string will result in a valid double
        /// assumes that -0.0 is valid, in order to enter a -ve number
        /// assumes that 0.0 is valid, in order to enter a +ve dobule
        /// 
        /// usage---
        /// bool isInvalidNow = ValidateCharForMakingDouble(textBox1.Text, e.KeyChar, isCurCharReplacingOldText, textBox1.SelectionStart, textBox1.SelectionLength);
        /// </summary>
        /// <param name="oldText">Current text present in the field</param>
        /// <param name="curChar">The char to be inserted</param>
        /// <param name="isCurCharReplacingOldText">If current char will be replacing some text that was previously selected</param>
        /// <returns>true if the resulting text is not a valid double</returns>
        private bool ValidateCharForMakingDouble(string oldText, char curChar, bool isCurCharReplacingOldText, int selStart, int selLength)
        {
            // Accepts only digits, the minus sign, backspace and the current culture's decimal
            // separator.
            string allowedCharacters = "0123456789-" + '\b' + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            bool isInvalid = false;
            try
            {
                if (allowedCharacters.IndexOf(curChar) > -1)//if new char is valid char
                {
                    string tempBox1text = oldText;
                    if (isCurCharReplacingOldText)
                    {
                        // A typed key replaces the selected text, so the selection is removed
                        // before the character is inserted at selStart.
                        tempBox1text = oldText.Remove(selStart, selLength);
                    }
                    tempBox1text = tempBox1text.Insert(selStart, curChar.ToString());
                    // Backspace is accepted without parsing. For a separator of '.', typing '.'
                    // after "12" gives "12.", which parses and is accepted, while typing '-' into
                    // "1" gives "-1" or "1-" depending on the caret position, and only the first
                    // parses.
                    if(curChar != '\b')
                    {
                        // A lone "-" is let through so a negative number can be started.
                        if (tempBox1text != "-")
                        {
                            double tempDbl = Convert.ToDouble(tempBox1text, CultureInfo.CurrentCulture);
                        }
                    }
                    else
                    {
                        //delete accepted
                    }
                }
                else
                {
                    isInvalid = true;// set flag
                }
            }
            catch (Exception) { isInvalid = true; }

            return isInvalid;
        }

        private void ActionUIRRDE_Load(object sender, EventArgs e)
        {
            // Computes the DAC text once the control is shown, and subscribes to the static event
            // that DestroyHandle unsubscribes.
            txtRotationRate_TextChanged(null, null);
            ActionUICommon.ForceNewDataEvent += new ActionUICommon.ForceNewDataEventHandler(ActionUICommon_ForceNewDataEvent);
        }

        private void ActionUICommon_ForceNewDataEvent(object sender, EventArgs e)
        {
            // Recomputes the DAC text, which picks up a changed conversion factor.
            txtRotationRate_TextChanged(null, null);
        }

        /// <summary>
        /// assumes that cbTechnique will be looking at 
        /// {"Linear Scan Voltammetry",
        /// "Cyclic Voltammetry (Multiple Cycles)",
        /// "Staircase Linear Scan Voltammetry",
        /// "Staircase Cyclic Voltammetry (Multiple Cycles)",
        /// "Chronoamperometry",
        /// "Chronopotentiometry",
        /// "Open Circuit"}
        /// </summary>
        /// <param name="uiCapabilities"></param>
        /// <param name="cbTechnique"></param>
        private void UpdateAvailableTechniques(UInt32 uiCapabilities, ComboBox cbTechnique)
        {
            // A capability value of 0 leaves the list untouched. With bit 0 set,
            // Chronopotentiometry is removed; otherwise it is added back, at the end of the list,
            // if missing. Lookups elsewhere go by name, so the changed order does not matter.
            if (uiCapabilities != 0u)
            {
                if ((uiCapabilities & 1u) != 0u)
                {
                    cbTechnique.Items.Remove("Chronopotentiometry");
                }
                else if (!cbTechnique.Items.Contains("Chronopotentiometry"))
                {
                    cbTechnique.Items.Add("Chronopotentiometry");
                }
            }
        }

        /// <summary>
        /// Unlike the disk handler, it never subscribes to the new editor's ParametersUpdated.
        /// </summary>
        private void cbRingTechnique_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RRDEInfo.SelectedRingTechnique != null) // if something is present, remove
            {
                tabRing.Controls.Remove(RRDEInfo.SelectedRingTechnique);
                if (!DoNotDisposeOldTechnique)
                {
                    RRDEInfo.SelectedRingTechnique.Dispose();
                    RRDEInfo.SelectedRingTechnique = null;
                }
            }

            if (cbRingTechnique.SelectedIndex != -1) // if something is selected, load
            {
                if (strPARFileTag != null)
                {
                    try { m_PARFile.Tag = strPARFileTag + "_SelectedRingTechnique"; }
                    catch (Exception) { }
                }

                Device deviceForInstrumentIfAny = (RRDEInfo.RingPot != null) ? RRDEInfo.RingPot : m_ParentDevice;
                PARFile2 parFileForLoadingValues = LoadFromFile ? m_PARFile : null;
                RRDEInfo.SelectedRingTechnique = CreateInstance(cbRingTechnique.Items[cbRingTechnique.SelectedIndex].ToString(),
                    deviceForInstrumentIfAny, parFileForLoadingValues);

                // Skipped while loading from file, and while the disk editor has zero time per
                // point or zero points.
                if (!LoadFromFile &&
                    RRDEInfo.SelectedDiskTechnique != null &&
                    RRDEInfo.SelectedDiskTechnique.TimePerPoint != 0 &&
                    RRDEInfo.SelectedDiskTechnique.TotalPoints != 0)
                {
                    // we do this in case we are changing technique for an already running RRDE exp
                    // and so need to update the disk and ring plot arrays too on each technique change
                    this.SelectedDiskTechnique_PointsAndTimePerPointUpdated();
                }

                if (strPARFileTag != null)
                {
                    try { m_PARFile.Tag = strPARFileTag; }
                    catch (Exception) { }
                }

                if (RRDEInfo.SelectedRingTechnique != null)
                {
                    // Uses grpDisk's position; grpRing has the same location and height, so the
                    // ring editor lands in the same place.
                    RRDEInfo.SelectedRingTechnique.Location = new Point(grpDisk.Location.X, grpDisk.Location.Y + grpDisk.Height + 5);
                    RRDEInfo.SelectedRingTechnique.Advanced(bAdvanced);
                    RRDEInfo.SelectedRingTechnique.Parent = tabRing;
                    RRDEInfo.SelectedRingTechnique.AdjustChildWindowsHeight();
                    RRDEInfo.SelectedRingTechnique.BringToFront();
                }
            }
        }
        
        /// <summary>
        /// Nothing happens when there is no selection, when the text finds no connected Device, or
        /// when the Device is unchanged. Otherwise it stores the Device, refreshes the allowed
        /// techniques and rebuilds the ring editor on the new device with the old settings. Here
        /// the event is raised only when a ring technique existed; the disk handler raises it in
        /// either case.
        /// </summary>
        private void cbPotRing_SelectedIndexChanged(object sender, EventArgs e)
        {
            object oSelectedId = cbPotRing.SelectedItem;
            //for VersaSTATE, no connection key is provided.
            if (oSelectedId != null)
            {
                // get the device object pointer
                // the strings are formatted so = usrlbl(connkey)
                // connkeys are added to the strings when connecting
                Device selectedDevice = m_ParentDevice.MainForm.GetDeviceFromUserId((string)oSelectedId);
                if (selectedDevice != null)//if its a valid pointer (connected)
                {
                    if (RRDEInfo.RingPot != selectedDevice)// if the potentiostat is not already selected
                    {
                        RRDEInfo.RingPot = selectedDevice;
                        UpdateAvailableTechniques(selectedDevice.Capabilities, cbRingTechnique);// update the limitations on the techniques

                        if (RRDEInfo.SelectedRingTechnique != null)// if something was selected
                        {
                            // reinit object
                            ActionUI oldParams = RRDEInfo.SelectedRingTechnique;
                            // The flag keeps the old editor alive through the direct call and is
                            // cleared before its settings are copied into the new editor and it is
                            // disposed.
                            DoNotDisposeOldTechnique = true;//dont dispose, the old technique is disposed below
                            cbRingTechnique_SelectedIndexChanged(null, null);
                            DoNotDisposeOldTechnique = false;
                            RRDEInfo.SelectedRingTechnique.MakeItSimilarTo(oldParams);
                            oldParams.Dispose();
                            if (m_PotSelUpdated != null)
                            {
                                m_PotSelUpdated((string)oSelectedId, false, this);
                            }
                        }
                    }
                }
            }
        }

        private void cbPotRing_DropDown(object sender, EventArgs e)
        {
            // Rebuilt on every opening from the connected instruments, minus the one selected for
            // the disk.
            ArrayList allDev = m_ParentDevice.MainForm.GetConnectedInstrumentsUserIdList();
            allDev.Remove(cbPotDisk.SelectedItem);
            cbPotRing.Items.Clear();
            cbPotRing.Items.AddRange(allDev.ToArray());
        }

        private void cbPotDisk_SelectedIndexChanged(object sender, EventArgs e)
        {
            object oSelectedId = cbPotDisk.SelectedItem;
            //for VersaSTATE, no connection key is provided.
            if (oSelectedId != null)
            {
                // get the device object pointer
                // the strings are formatted so = usrlbl(connkey)
                // connkeys are added to the strings when connecting
                Device selectedDevice = m_ParentDevice.MainForm.GetDeviceFromUserId((string)oSelectedId);
                if (selectedDevice != null)//if its a valid pointer (connected)
                {
                    if (RRDEInfo.DiskPot != selectedDevice)// if the potentiostat is not already selected
                    {
                        RRDEInfo.DiskPot = selectedDevice;
                        UpdateAvailableTechniques(selectedDevice.Capabilities, cbDiskTechnique);// update the limitations on the techniques

                        if (RRDEInfo.SelectedDiskTechnique != null)// if something was selected
                        {
                            // reinit object
                            ActionUI oldParams = RRDEInfo.SelectedDiskTechnique;
                            DoNotDisposeOldTechnique = true; // dont dispose, the old technique is disposed below
                            this.cbDiskTechnique_SelectedIndexChanged(null, null);
                            DoNotDisposeOldTechnique = false;
                            RRDEInfo.SelectedDiskTechnique.MakeItSimilarTo(oldParams);
                            oldParams.Dispose();
                        }

                        if (m_PotSelUpdated != null)
                        {
                            m_PotSelUpdated((string)oSelectedId, true, this);
                        }
                    }
                }
            }
        }

        private void cbPotDisk_DropDown(object sender, EventArgs e)
        {
            // Offers only the instruments returned as floating, minus the one selected for the
            // ring.
            ArrayList allDev = m_ParentDevice.MainForm.GetConnectedFloatInstrumentsUserIdList();
            allDev.Remove(cbPotRing.SelectedItem);
            cbPotDisk.Items.Clear();
            cbPotDisk.Items.AddRange(allDev.ToArray());
        }

        // external function
        // used in MainForm to control action scripts and time, classify the 
        // errors that occur
        public Device GetOtherInstrumentAndTechnique(out ActionUI technique, out string sequence)
        {
            // Returns the Device, technique editor and script for the instrument that does not own
            // this window. When the assignment is none, all three stay null.
            Device otherDevice = null;
            technique = null;
            sequence = null;

            // set the potentiostat params
            RRDE_POT_ASSIGNMENT asmnt = CheckDeviceAssignment();
            if (asmnt == RRDE_POT_ASSIGNMENT.ASSIGNED_TO_RING)
            {
                otherDevice = RRDEInfo.DiskPot;
                technique = RRDEInfo.SelectedDiskTechnique;
                string sHardwareSynchSupported = (RRDEInfo.HardwareSynchSupported ? "1" : "0");
                sequence = "RRDE___(0," + sHardwareSynchSupported + "," + RRDEInfo.UniqueId + ")";
                sequence += technique.ActionScript;
            }
            else if (asmnt == RRDE_POT_ASSIGNMENT.ASSIGNED_TO_DISK)
            {
                otherDevice = RRDEInfo.RingPot;
                technique = RRDEInfo.SelectedRingTechnique;
                // Same DAC conversion as in ActionScript. Here the gate wraps the ring technique's
                // script because this window drives the disk.
                string gate = "SETDAC_(" + ConvertNDStoEnglishCulture((Convert.ToDouble(txtDACControl.Text) /
                                InstrumentLimts.AppliedVoltageScaleFactor *
                                InstrumentLimts.VoltagePolarityMultiplier).ToString()) + ")";
                string sHardwareSynchSupported = (RRDEInfo.HardwareSynchSupported ? "1" : "0");
                sequence = gate;
                sequence += "RRDE___(0," + sHardwareSynchSupported + "," + RRDEInfo.UniqueId + ")";
                sequence += technique.ActionScript;
                sequence += "SETDAC_(0)";
            }

            return otherDevice;//return active device pointer
        }

        public void NewDeviceArrived(Device d)
        {
            // sSelRing holds the disk combo's text and sSelProbe the ring combo's.
            string sSelRing = cbPotDisk.SelectedItem as string;
            string sSelProbe = cbPotRing.SelectedItem as string;
            string sNewUsrId = m_ParentDevice.MainForm.GetUserIdFromDevice(d);
            ComboBox selCb = null;
            // Only a "(Disconnected)" entry that contains the new device's serial number or user
            // id is replaced. The disk combo is checked first, and at most one combo is updated.
            if (sSelRing != null && sSelRing.Contains("Disconnected"))
            {
                if (sSelRing.Contains(d.SerialNumber) ||
                    sSelRing.Contains(sNewUsrId))
                {
                    selCb = cbPotDisk;
                }
            }
            if (selCb == null && sSelProbe != null && sSelProbe.Contains("Disconnected"))
            {
                if (sSelProbe.Contains(d.SerialNumber) ||
                    sSelProbe.Contains(sNewUsrId))
                {
                    selCb = cbPotRing;
                }
            }

            if (selCb != null)
            {
                selCb.Items.Add(sNewUsrId);
                // The SelectedItem setter runs the SelectedIndexChanged handler at once, which
                // still stores the Device. With the field null, that handler does not raise
                // PotSelUpdated, and the field is restored afterwards.
                PotSelUpdatedDel oldVal = m_PotSelUpdated;// save old del
                m_PotSelUpdated = null;// set to null to avoid triggering
                selCb.SelectedItem = sNewUsrId; // set new value
                m_PotSelUpdated = oldVal; // revert old del
            }
        }

        /// <summary>
        /// Applies a selection made in another editor. The id is added first if the list lacks it,
        /// and the event is muted so the change is not sent back.
        /// </summary>
        public void UpdatePotSelection(string sSelectedInstId, bool bIsDiskPot)
        {
            ComboBox selCb = cbPotRing;
            if (bIsDiskPot)
            {
                selCb = cbPotDisk;
            }
            // if list does not have this assignment currently
            if (!selCb.Items.Contains(sSelectedInstId))
            {
                selCb.Items.Add(sSelectedInstId);
            }
            PotSelUpdatedDel oldVal = m_PotSelUpdated;// save old del
            m_PotSelUpdated = null;// set to null to avoid triggering
            selCb.SelectedItem = sSelectedInstId; // set new value
            m_PotSelUpdated = oldVal; // revert old del
        }

        public void UpdateRRDEInfo()
        {
            // Re-runs both handlers on the current selections. Each one does nothing unless the
            // looked-up Device differs from the one stored.
            cbPotRing_SelectedIndexChanged(null, null);
            cbPotDisk_SelectedIndexChanged(null, null);
        }

        private void cbDiskTechnique_DropDown(object sender, EventArgs e)
        {
            // Re-syncs the disk Device first so the technique list reflects that instrument's
            // capabilities before it opens.
            cbPotDisk_SelectedIndexChanged(null, null);
        }

        private void cbRingTechnique_DropDown(object sender, EventArgs e)
        {
            // Re-syncs the ring Device first so the technique list reflects that instrument's
            // capabilities before it opens.
            cbPotRing_SelectedIndexChanged(null, null);
        }

        public string GetRotationRate()
        {
            return txtRotationRate.Text;
        }
        
        public override void MakeItSimilarTo(ActionUI source)
        {
            // A source that is not an ActionUIRRDE is ignored.
            ActionUIRRDE src = source as ActionUIRRDE;
            if (src == null)
                return;

            //copy the Ids to preserve selection
            object id = src.SelectedDiskPotId;
            if (id != null)
            {
                cbPotDisk.Items.Add(id);//add the id
                cbPotDisk.SelectedItem = id;//select the same
            }

            id = src.SelectedRingPotId;
            if (id != null)
            {
                cbPotRing.Items.Add(id);//add the id
                cbPotRing.SelectedItem = id;//select the same
            }

            txtRotationRate.Text = src.GetRotationRate();
            //select the type of technique used and trigger the changed event
            string strLoadedTechnique = src.RRDEInfo.SelectedDiskTechnique == null ? "" : src.RRDEInfo.SelectedDiskTechnique.ActionName;
            // The technique is found by the source editor's ActionName, so that name must equal
            // the combo text. A missing name gives -1, leaving no technique. Once the editors
            // exist, their detailed settings are copied below.
            cbDiskTechnique.SelectedIndex = cbDiskTechnique.Items.IndexOf(strLoadedTechnique);
            strLoadedTechnique = src.RRDEInfo.SelectedRingTechnique == null ? "" : src.RRDEInfo.SelectedRingTechnique.ActionName;
            cbRingTechnique.SelectedIndex = cbRingTechnique.Items.IndexOf(strLoadedTechnique);


            if (this.RRDEInfo.SelectedDiskTechnique != null)
            {
                this.RRDEInfo.SelectedDiskTechnique.MakeItSimilarTo(src.RRDEInfo.SelectedDiskTechnique);
            }
            if (this.RRDEInfo.SelectedRingTechnique != null)
            {
                this.RRDEInfo.SelectedRingTechnique.MakeItSimilarTo(src.RRDEInfo.SelectedRingTechnique);
            }
        }

        private void EnableDisbaleControls(bool bEnable)
        {
            // Covers the three group boxes and both hosted technique editors.
            this.grpDisk.Enabled = bEnable;
            this.grpRing.Enabled = bEnable;
            this.grpRotationRate.Enabled = bEnable;
            if (RRDEInfo.SelectedDiskTechnique != null)
                RRDEInfo.SelectedDiskTechnique.Enabled = bEnable;
            if (RRDEInfo.SelectedRingTechnique != null)
                RRDEInfo.SelectedRingTechnique.Enabled = bEnable;
        }
        
        [DllImport("user32.dll", EntryPoint = "MessageBeep", CharSet = CharSet.Auto)]
        private static extern bool MessageBeepNative(uint type);

        // user32 is absent where the program runs without Windows (Mono): the beep is then skipped.
        private static bool MessageBeep(UInt32 type)
        {
            try { return MessageBeepNative(type); }
            catch (EntryPointNotFoundException) { return false; }
            catch (DllNotFoundException) { return false; }
        }
    }
}
