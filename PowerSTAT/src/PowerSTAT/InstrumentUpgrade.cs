/*
 * Shows a dialog that reports the attached instrument's model, firmware, serial number and
 * options, and accepts an activation code to upgrade that instrument. The constructor builds the
 * model and options labels once, from the device passed in and its capability bitmask; without an
 * open device it disables the code box and the upgrade button. On upgrade, the pasted text is
 * reduced to a single token, parsed into licence data and checked by CheckActivationCode against
 * the licensing object and the device serial number. After the user confirms, the feature value is
 * wrapped in an UPGR command, encoded with the serial number and sent to the device, and a reply
 * of "1" leads to a hardware reset. The text-changed handler resets the status labels whenever the
 * code box changes, including when the click handler rewrites it.
 */
namespace PowerSTAT
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Reflection;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// Allows a user to update the equipment capability
    /// </summary>
    public class InstrumentUpgrade : Form
    {
        /// <summary>
        /// Device to upgrade
        /// </summary>
        private Device m_CurrentDevice;

        /// <summary>
        /// Licensing object that CheckActivationCode uses to validate parsed licence data; the
        /// constructor creates it as its last step, whether or not a device is open.
        /// </summary>
        private CyrivikAMT.Activation.Licensing m_Licensing;
        /// <summary>
        /// Initialized a new of the Instrument_Upgrade class
        /// </summary>
        /// <param name="m_OpenDevice">Device to upgrade</param>
        public InstrumentUpgrade(Device m_OpenDevice)
        {
            // Controls must exist before the labels below are written, so InitializeComponent has
            // to run first.
            this.InitializeComponent();
            string[] ver;
            // Version.ToString() gives four dot-separated parts here (major.minor.build.revision),
            // which is why ver[3] can be indexed without a length check.
            ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Split('.');
            this.lb_Software_Info.Text = "VersaStudio " + ver[0] + "." + ver[1] + "." + ver[2];
            if (ver[3] != "0")
                this.lb_Software_Info.Text += "." + ver[3];
            // With a null or closed device the else branch disables the code box and upgrade
            // button, and m_CurrentDevice stays null.
            if ((m_OpenDevice != null) && (m_OpenDevice.IsOpen()))
            {
                // The capability bitmask is read once and every model and option test below works
                // on this copy.
                uint Capability = m_OpenDevice.Capabilities;
                this.m_CurrentDevice = m_OpenDevice;
                // Low-current interface presence is a separate device flag, not a capability bit,
                // but it is listed as an option alongside the bit-based ones.
                bool iR = m_OpenDevice.LowCurrentInterfacePresent;

                #region show upgradable options in juncture with m_CurrentDevice options

                // The family flag is checked before any capability bits, so it decides the branch
                // even when model bits for other families are also set.
                if (m_OpenDevice.BRILAVEL4000Family == true)
                {
                    // Bits are tested in order, so 0x800 takes priority over 0x100000; with
                    // neither set the third model text is used.
                    if ((Capability & 0x800) != 0)
                        this.lb_Model.Text = "BRILAVEL 4000";
                    else if ((Capability & 0x100000) != 0)
                        this.lb_Model.Text = "BRILAVEL 4000 Plus";
                    else
                        this.lb_Model.Text = "BRILAVEL 4000A";
                    // The guard ensures at least one item is appended, so the two-character trim
                    // below never cuts into the "Options = " prefix.
                    if (iR == true || m_OpenDevice.DefinedBoosterInfo != null)
                    {
                        this.lb_Options.Text = "Options = ";
                        if (iR == true)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.LowCurrent + ", ";
                        if (m_OpenDevice.DefinedBoosterInfo != null)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.Booster + ", ";
                        // Each item ends with ", " and the last two characters are removed; for
                        // example "Options = X, " becomes "Options = X".
                        this.lb_Options.Text = this.lb_Options.Text.Substring(0, this.lb_Options.Text.Length - 2);
                    }
                }
                else if ((Capability & (0x20000 | 0x40000 | 0x80000)) != 0)

                {
                    // Only the first set bit in the order 0x20000, 0x40000, 0x80000 names the
                    // model; if several are set the later ones are ignored.
                    if ((Capability & 0x20000) != 0)
                    {
                        this.lb_Model.Text = "BRILAVEL MC : PMC-500";
                    }
                    else if ((Capability & 0x40000) != 0)
                    {
                        this.lb_Model.Text = "BRILAVEL MC : PMC-500/LO";
                    }
                    else if ((Capability & 0x80000) != 0)
                    {
                        this.lb_Model.Text = "BRILAVEL MC : PMC-500/HI";
                    }
                    // Bit 0x10 is listed as an option here, and the same bit is tested again in
                    // the later branches.
                    if (((Capability & 0x10) != 0) || (iR))
                    {
                        this.lb_Options.Text = "Options = ";
                        if ((Capability & 0x10) != 0)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.FRA + ", ";
                        if (iR)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.LowCurrent + ", ";
                        this.lb_Options.Text = this.lb_Options.Text.Substring(0, this.lb_Options.Text.Length - 2);
                    }
                }

                // Show PMC-1000 information
                else if ((Capability & 0x8000) != 0)
                {
                    // This branch is reached only when the family flag is false and none of the
                    // three bits in the branch above are set.
                    lb_Model.Text = "BRILAVEL MC : PMC-1000";

                    // A clear 0x10 bit appends "/DC" to the model text instead of adding an
                    // option.
                    if ((Capability & 0x10) == 0)
                    {
                        lb_Model.Text += "/DC";
                    }

                    // A single option is written without a trailing separator, so no trim is
                    // needed here.
                    if (iR)
                    {
                        lb_Options.Text = "Options = ";
                        lb_Options.Text += PowerSTAT.Languages.Strings.LowCurrent;
                    }
                }
                // Show PMC-2000 information
                else if ((Capability & 0x10000) != 0)
                {
                    // As in the branch above, low current is the only option this branch can show.
                    lb_Model.Text = "BRILAVEL MC : PMC-2000";

                    if (iR)
                    {
                        lb_Options.Text = "Options = ";
                        lb_Options.Text += PowerSTAT.Languages.Strings.LowCurrent;
                    }
                }
                else if ((Capability & 0x08000000) != 0) // PMC-200
                {
                    // No options line is written in this branch, so lb_Options keeps whatever text
                    // the designer gave it.
                    this.lb_Model.Text = "BRILAVEL MC : PMC-200";
                }
                else// Show Versa Series Unit information
                {
                    // Fallback for every bitmask not matched above; the base text is chosen by
                    // 0x400, then 0x200, else a default.
                    if ((Capability & 0x400) != 0)
                        this.lb_Model.Text = "VersaSTAT 4  :  Model  ";
                    else if ((Capability & 0x200) != 0)
                        this.lb_Model.Text = "VersaSTAT 3F  :  Model  ";
                    else
                        this.lb_Model.Text = "VersaSTAT 3  :  Model  ";

                    // Suffix bits are tested independently and appended in order, so a mask with
                    // 0x1 and 0x2 both set gives "-100-200".
                    if ((Capability & 0x1) != 0)
                        this.lb_Model.Text += "-100";
                    if ((Capability & 0x2) != 0)
                        this.lb_Model.Text += "-200";
                    if ((Capability & 0x4) != 0)
                        this.lb_Model.Text += "-300";
                    if ((Capability & 0x8) != 0)
                        this.lb_Model.Text += "-400";
                    if ((Capability & 0x1000) != 0)
                        this.lb_Model.Text += "-450";
                    if ((Capability & 0x2000) != 0)
                        this.lb_Model.Text += "-500";
                    // This condition lists exactly the seven items appended below, which keeps the
                    // two-character trim from cutting into the prefix.
                    if (((Capability & 0x10) != 0) ||
                        (iR) ||
                        ((Capability & 0x40) != 0) ||
                        ((Capability & 0x80) != 0) ||
                        (m_OpenDevice.DefinedBoosterInfo != null) ||
                        ((Capability & 0x200) != 0) ||
                        ((Capability & 0x4000) != 0))
                    {
                        this.lb_Options.Text = "Options = ";
                        if ((Capability & 0x10) != 0)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.FRA + ", ";
                        if (iR)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.LowCurrent + ", ";
                        if ((Capability & 0x40) != 0)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.Amp + ", ";
                        if ((Capability & 0x80) != 0)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.AdvancedAuxillaryInterface + ", ";
                        if (m_OpenDevice.DefinedBoosterInfo != null)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.Booster + ", ";
                        // Bit 0x200 both selects the base model text above and adds an option
                        // here.
                        if ((Capability & 0x200) != 0)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.Floating + ", ";
                        if ((Capability & 0x4000) != 0)
                            this.lb_Options.Text += PowerSTAT.Languages.Strings.DifferentialAuxillaryInput + ", ";
                        this.lb_Options.Text = this.lb_Options.Text.Substring(0, this.lb_Options.Text.Length - 2);
                    }
                }
                // Firmware versions are appended after whichever branch set the model text, so
                // every open-device path shows them.
                this.lb_Model.Text += "   (" + m_OpenDevice.FirmwareAVersion + "," + m_OpenDevice.FirmwareBVersion + "," + m_OpenDevice.FirmwareCVersion + ")";
                // The serial number is left-padded with zeros to eight characters, so "1234" shows
                // as "00001234"; longer values are left unchanged.
                this.lb_Model.Text += "\nSerial Number: " + m_CurrentDevice.SerialNumber.PadLeft(8, '0');

                #endregion
            }
            else
            {
                // Without a device both inputs are disabled; the Load handler then shows the
                // prompt to attach an instrument.
                this.lb_Model.Text = PowerSTAT.Languages.Strings.NoInstrumentAttached;
                this.lb_Options.Text = "";
                this.bt_Upgrade.Enabled = false;
                this.tb_ActivationCode.Enabled = false;
            }
            // Created after the branch above, so it exists even when no device is open.
            m_Licensing = new CyrivikAMT.Activation.Licensing();
        }

        /// <summary>
        /// Container of the components used by this form
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Releases the unmanaged resources used by this form
        /// and optionally releases the managed resources
        /// </summary>
        /// <param name="disposing">True to
        /// release both managed and
        /// unmanaged resources; false
        /// to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose and only if the
            // container was created; the base class is then always disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support  do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstrumentUpgrade));
            this.tb_ActivationCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.bt_Upgrade = new System.Windows.Forms.Button();
            this.bt_Cancel = new System.Windows.Forms.Button();
            this.lb_Instrument_Upgrade_Output = new System.Windows.Forms.Label();
            this.lb_Software_Info = new System.Windows.Forms.Label();
            this.lb_Model = new System.Windows.Forms.Label();
            this.lb_Options = new System.Windows.Forms.Label();
            this.lb_Output_Status2 = new System.Windows.Forms.Label();
            this.lb_Info = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tb_ActivationCode
            // 
            this.tb_ActivationCode.BackColor = System.Drawing.SystemColors.Info;
            this.tb_ActivationCode.Location = new System.Drawing.Point(31, 51);
            this.tb_ActivationCode.Name = "tb_ActivationCode";
            this.tb_ActivationCode.Size = new System.Drawing.Size(618, 20);
            this.tb_ActivationCode.TabIndex = 0;
            this.tb_ActivationCode.TextChanged += new System.EventHandler(this.tb_SerialNumber_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.DarkBlue;
            this.label1.Location = new System.Drawing.Point(27, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(151, 19);
            this.label1.TabIndex = 1;
            this.label1.Text = "Enter Upgrade Code:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(27, 90);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 19);
            this.label2.TabIndex = 2;
            this.label2.Text = "Status:";
            // 
            // bt_Upgrade
            // 
            this.bt_Upgrade.Location = new System.Drawing.Point(496, 264);
            this.bt_Upgrade.Name = "bt_Upgrade";
            this.bt_Upgrade.Size = new System.Drawing.Size(75, 23);
            this.bt_Upgrade.TabIndex = 4;
            this.bt_Upgrade.Text = "Upgrade";
            this.bt_Upgrade.UseVisualStyleBackColor = true;
            this.bt_Upgrade.Click += new System.EventHandler(this.bt_Upgrade_Click);
            // 
            // bt_Cancel
            // 
            this.bt_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bt_Cancel.Location = new System.Drawing.Point(577, 264);
            this.bt_Cancel.Name = "bt_Cancel";
            this.bt_Cancel.Size = new System.Drawing.Size(75, 23);
            this.bt_Cancel.TabIndex = 5;
            this.bt_Cancel.Text = "Cancel";
            this.bt_Cancel.UseVisualStyleBackColor = true;
            this.bt_Cancel.Click += new System.EventHandler(this.bt_Cancel_Click);
            // 
            // lb_Instrument_Upgrade_Output
            // 
            this.lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.White;
            this.lb_Instrument_Upgrade_Output.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lb_Instrument_Upgrade_Output.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_Instrument_Upgrade_Output.ForeColor = System.Drawing.Color.Black;
            this.lb_Instrument_Upgrade_Output.Location = new System.Drawing.Point(28, 158);
            this.lb_Instrument_Upgrade_Output.Name = "lb_Instrument_Upgrade_Output";
            this.lb_Instrument_Upgrade_Output.Size = new System.Drawing.Size(621, 42);
            this.lb_Instrument_Upgrade_Output.TabIndex = 6;
            this.lb_Instrument_Upgrade_Output.Click += new System.EventHandler(this.lb_Instrument_Upgrade_Output_Click);
            // 
            // lb_Software_Info
            // 
            this.lb_Software_Info.BackColor = System.Drawing.SystemColors.Window;
            this.lb_Software_Info.Location = new System.Drawing.Point(553, 0);
            this.lb_Software_Info.Name = "lb_Software_Info";
            this.lb_Software_Info.Size = new System.Drawing.Size(133, 19);
            this.lb_Software_Info.TabIndex = 9;
            this.lb_Software_Info.Click += new System.EventHandler(this.lb_Software_Info_Click);
            // 
            // lb_Model
            // 
            this.lb_Model.BackColor = System.Drawing.Color.White;
            this.lb_Model.Location = new System.Drawing.Point(25, 216);
            this.lb_Model.Name = "lb_Model";
            this.lb_Model.Size = new System.Drawing.Size(263, 32);
            this.lb_Model.TabIndex = 8;
            this.lb_Model.Click += new System.EventHandler(this.lb_Model_Click);
            // 
            // lb_Options
            // 
            this.lb_Options.Location = new System.Drawing.Point(28, 248);
            this.lb_Options.Name = "lb_Options";
            this.lb_Options.Size = new System.Drawing.Size(235, 39);
            this.lb_Options.TabIndex = 10;
            this.lb_Options.Click += new System.EventHandler(this.lb_Options_Click);
            // 
            // lb_Output_Status2
            // 
            this.lb_Output_Status2.BackColor = System.Drawing.Color.White;
            this.lb_Output_Status2.Location = new System.Drawing.Point(31, 109);
            this.lb_Output_Status2.Name = "lb_Output_Status2";
            this.lb_Output_Status2.Size = new System.Drawing.Size(621, 23);
            this.lb_Output_Status2.TabIndex = 11;
            // 
            // lb_Info
            // 
            this.lb_Info.AutoSize = true;
            this.lb_Info.Font = new System.Drawing.Font("Times New Roman", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_Info.Location = new System.Drawing.Point(28, 132);
            this.lb_Info.Name = "lb_Info";
            this.lb_Info.Size = new System.Drawing.Size(39, 17);
            this.lb_Info.TabIndex = 12;
            this.lb_Info.Text = "Info:";
            // 
            // Instrument_Upgrade
            // 
            this.AcceptButton = this.bt_Upgrade;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.bt_Cancel;
            this.ClientSize = new System.Drawing.Size(677, 299);
            this.Controls.Add(this.lb_Info);
            this.Controls.Add(this.lb_Output_Status2);
            this.Controls.Add(this.lb_Options);
            this.Controls.Add(this.lb_Software_Info);
            this.Controls.Add(this.lb_Model);
            this.Controls.Add(this.lb_Instrument_Upgrade_Output);
            this.Controls.Add(this.bt_Cancel);
            this.Controls.Add(this.bt_Upgrade);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tb_ActivationCode);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstrumentUpgrade";
            this.RightToLeftLayout = true;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Instrument Upgrade";
            this.Load += new System.EventHandler(this.Instrument_Upgrade_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// An enhanced Textbox control
        /// </summary>
        private TextBox tb_ActivationCode;

        /// <summary>
        /// An enhanced, simple label control
        /// </summary>
        private Label label1;

        /// <summary>
        /// An enhanced, simple label control
        /// </summary>
        private Label label2;

        /// <summary>
        /// An enhanced instance of the System.Windows.Forms.Button class
        /// </summary>
        private Button bt_Upgrade;

        /// <summary>
        /// An enhanced instance of the System.Windows.Forms.Button class
        /// </summary>
        private Button bt_Cancel;

        /// <summary>
        /// An enhanced label display for the output of the upgrade
        /// </summary>
        private Label lb_Instrument_Upgrade_Output;

        /// <summary>
        /// An enhanced label display for the software version
        /// </summary>
        private Label lb_Software_Info;

        /// <summary>
        /// An enhanced label display for the model of instruments
        /// after looking for instruments
        /// </summary>
        private Label lb_Model;

        /// <summary>
        /// An enhanced label display for the options on the instruments
        /// after looking for instruments
        /// </summary>
        private Label lb_Options;

        /// <summary>
        /// An enhanced label display for the status of the
        /// activation code
        /// </summary>
        private Label lb_Output_Status2;

        /// <summary>
        /// An enhanced label display for the info caption
        /// </summary>
        private Label lb_Info;

        /// <summary>
        /// Allows the user
        /// to Update capabilities when an Upgrade
        /// code has been applied
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event arguments</param>
        private void bt_Upgrade_Click(object sender, EventArgs e)
        {
            // The raw box text may contain quotes or surrounding words from a paste, which the
            // split below removes.
            string ltcUpgradeCode = (string)this.tb_ActivationCode.Text;
            this.lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.NowAttemptingtoUpgradeyourEquipment;
            {
                // Splitting on quote and space characters with empty entries removed leaves only
                // the bare tokens; for example "key  ABC..." yields two tokens.
                string[] components = ltcUpgradeCode.Split(new[] { '"', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                string UpgradeCode = "";

                // The last token of at least 70 characters wins; if none qualifies, UpgradeCode
                // stays empty and parsing that text fails.
                foreach (string s in components)
                {   //takes a component of at least 70 characters as the activation code
                    if (s.Length >= 70)
                        UpgradeCode = s;
                }
                // Assigning Text raises the TextChanged handler, which resets the status labels;
                // this happens before validation so the messages set later are not overwritten.
                tb_ActivationCode.Text = UpgradeCode;
                {


                    if ((this.tb_ActivationCode != null) &&
                        (this.lb_Model != null))
                    {
                        // m_CurrentDevice is dereferenced without a null check; the constructor
                        // disables this button when no device is open, so a click normally means a
                        // device was set.
                        if (m_CurrentDevice.HardwareAttached)
                        {
                            InstrumentUpgradeCalculations m_UpgradeCalculations = new InstrumentUpgradeCalculations();
                            // Any exception thrown before the inner try, including a failed
                            // licence parse, serial conversion or command encoding, lands in the
                            // catch below and is reported as an invalid code.
                            try
                            {
                                // The licence data is built from the cleaned token that was just
                                // written back into the box.
                                CyrivikAMT.Activation.LicenceData l_LicenceData = new CyrivikAMT.Activation.LicenceData(this.tb_ActivationCode.Text);
                                string m_InputTextBoxString = this.tb_ActivationCode.Text;
                                string m_OptionsString = this.lb_Options.Text;
                                string m_ModelString = this.lb_Model.Text;
                                string m_SerialTextBoxString = this.m_CurrentDevice.SerialNumber;
                                uint m_Capability = this.m_CurrentDevice.Capabilities;
                                // Convert.ToUInt32 throws on a serial number that is not numeric
                                // or exceeds the uint range, which sends control to the outer
                                // catch.
                                uint m_SerialNumber = Convert.ToUInt32(m_CurrentDevice.SerialNumber);
                                // The 64-bit feature value from the licence is the payload that is
                                // sent to the device.
                                UInt64 m_IntegerOutputValue = l_LicenceData.Features;
                                // CheckActivationCode also sets the status labels and button state
                                // as a side effect, for the valid case as well as the invalid
                                // ones.
                                if (CheckActivationCode(l_LicenceData, m_SerialNumber))
                                {
                                    // The device is not contacted until the user answers Yes to
                                    // the warning; any other answer takes the else branch.
                                    if (MessageBox.Show(PowerSTAT.Languages.Strings.YouMustEnsurethatyourDevicePowerforthisUpgrade + "\n\n" + PowerSTAT.Languages.Strings.AreyouSureyouWanttoProceed, PowerSTAT.Languages.Strings.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
                                    {

                                        // Disabled before sending so the command cannot be sent
                                        // twice; nothing in this handler enables it again
                                        // afterwards.
                                        bt_Upgrade.Enabled = false;

                                        // Command text is "UPGR ~" plus the decimal feature value
                                        // plus "~"; for example a value of 5 gives "UPGR ~5~".
                                        string comstring = "UPGR ~" + m_IntegerOutputValue.ToString() + "~";

                                        // The command characters are encoded with the device
                                        // serial number, and the result is then formatted into the
                                        // string the device receives.
                                        uint[] UpgradeArray = m_UpgradeCalculations.EncryptCapability(comstring.ToCharArray(), m_SerialNumber);
                                        string UpgradeString = m_UpgradeCalculations.ConstructOutuputCommand(UpgradeArray, m_CurrentDevice);

                                        try
                                        {
                                            // A false return from the send is reported the same
                                            // way as a reply other than "1".
                                            if (m_CurrentDevice.SendIOCommand(UpgradeString, true))
                                            {
                                                string resp = m_CurrentDevice.GetResponse();
                                                // Only an exact reply of "1" counts as success.
                                                if (string.Compare(resp, "1") == 0)
                                                {
                                                    this.lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.YouhaveBeenSuccessfullyUpgradedyourInstrumentwillnowbeReset;
                                                    this.lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.LightGreen;
                                                    this.tb_ActivationCode.Enabled = false;
                                                    this.bt_Cancel.Text = PowerSTAT.Languages.Strings.Done;
                                                    // Sleeps on the UI thread for two seconds, then
                                                    // resets the instrument; the dialog stays open with
                                                    // Cancel relabelled as done.
                                                    System.Threading.Thread.Sleep(2000);
                                                    this.m_CurrentDevice.ResetHardware();
                                                }
                                                else
                                                {
                                                    this.lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.RequestforUpgradeFailedPleaseTryActivationAgain + "\n" + PowerSTAT.Languages.Strings.IfThisIssuePresistsCallCustomerService;
                                                    this.lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                                                }
                                            }
                                            else
                                            {
                                                this.lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.RequestforUpgradeFailedPleaseTryActivationAgain + "\n" + PowerSTAT.Languages.Strings.IfThisIssuePresistsCallCustomerService;
                                                this.lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.LightGoldenrodYellow;
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            // Errors from the send, the reply or the reset are
                                            // shown in a message box with the exception message,
                                            // and the status labels are left as they were.
                                            System.Windows.Forms.MessageBox.Show(PowerSTAT.Languages.Strings.ErrorUpgradingCapabilities + ex.Message);
                                        }
                                    }
                                    else
                                    {
                                        // Declining locks both the code box and the upgrade
                                        // button, so the dialog has to be reopened before another
                                        // attempt.
                                        lb_Output_Status2.Text = PowerSTAT.Languages.Strings.PleaseEnteranActivationCode;
                                        lb_Output_Status2.ForeColor = System.Drawing.Color.Black;
                                        lb_Output_Status2.BackColor = System.Drawing.Color.White;

                                        tb_ActivationCode.Enabled = false;
                                        lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.YouMustNotAllowyourInstrumenttoTurnOffDuringthisProcedure + "\n" + PowerSTAT.Languages.Strings.RestartthisDialogBoxWhenitisSsafetoUpgrade;
                                        lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.White;
                                        bt_Upgrade.Enabled = false;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // Shown for any failure outside the inner try, most often a code
                                // that the licence parser rejects.
                                lb_Output_Status2.Text = PowerSTAT.Languages.Strings.TheActivationCodeProvidedisNotValid;
                                lb_Output_Status2.ForeColor = System.Drawing.Color.Red;
                                lb_Output_Status2.BackColor = System.Drawing.Color.White;
                                this.lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.TheCodeEnteredMayHaveToFewOrToManyCharactersCheckYourInputIfThisIssuePersistsPleaseContactCustomerSupport;
                                this.lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.White;
                            }
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Event handler for when user has clicked the Cancel button
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event arguments</param>
        private void bt_Cancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event handler for when the user has input a serial number
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Event arguments</param>
        private void tb_SerialNumber_TextChanged(object sender, EventArgs e)
        {
            // Runs on every change to the code box, including the programmatic writes at the start
            // of the upgrade handler and the Clear call below.
            if ((this.m_CurrentDevice != null) &&
                (this.m_CurrentDevice.IsOpen()))
            {
                // With a device open this only resets the output and status labels to their
                // neutral prompt state.
                this.lb_Instrument_Upgrade_Output.Text = "";
                lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.White;
                lb_Output_Status2.BackColor = System.Drawing.Color.White;
                lb_Output_Status2.Text = PowerSTAT.Languages.Strings.PleaseEnteranActivationCode;
                lb_Output_Status2.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                this.lb_Model.Text = PowerSTAT.Languages.Strings.NoInstrumentAttached;
                // Clear raises this handler again; the second pass takes the same branch and sets
                // the same values.
                this.tb_ActivationCode.Clear();
                this.tb_ActivationCode.Enabled = false;
                this.lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.PleaseAttachAnInstrument;
                lb_Output_Status2.Text = PowerSTAT.Languages.Strings.PleaseEnteranActivationCode;
                this.lb_Options.Text = "";
                this.bt_Upgrade.Enabled = false;
            }
        }

        /// <summary>
        /// Perform actions related to opening of dialog box
        /// </summary>
        /// <param name="sender">Source of event</param>
        /// <param name="e">Event arguments</param>
        private void Instrument_Upgrade_Load(object sender, EventArgs e)
        {
            // Load runs after the constructor has filled the model labels, so only the output and
            // status text are set here.
            if ((this.m_CurrentDevice != null) &&
                (this.m_CurrentDevice.IsOpen()))
            {
                this.lb_Instrument_Upgrade_Output.Text = "";
            }
            else
            {
                // Centred so the attach prompt stands out when no device was given.
                this.lb_Instrument_Upgrade_Output.TextAlign = ContentAlignment.MiddleCenter;
                this.lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.PleaseAttachAnInstrument;
            }
            // The status prompt is set on both paths.
            lb_Output_Status2.Text = PowerSTAT.Languages.Strings.PleaseEnteranActivationCode;
        }
        /// <summary>
        /// Event handler which performs actions
        /// when the user has clicked on the Software_Info label
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Event arguments</param>
        private void lb_Software_Info_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event handler which performs actions when the user
        /// has clicked on the Options label.
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Event arguments</param>
        private void lb_Options_Click(object sender, EventArgs e)
        {
            // ignore
        }

        /// <summary>
        /// Event handler which performs actions when the user
        /// has clickced on the Model label.
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Event arguments</param>
        private void lb_Model_Click(object sender, EventArgs e)
        {
            // ignore
        }

        /// <summary>
        /// Event handler which performs actions
        /// when the user has clicked on the Instrument_Upgrade_Output
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Event arguments</param>
        private void lb_Instrument_Upgrade_Output_Click(object sender, EventArgs e)
        {
            // ignore
        }
        /// <summary>
        /// Check if activation code is valid
        /// </summary>
        private bool CheckActivationCode(CyrivikAMT.Activation.LicenceData license, uint m_SerialNumber)
        {
            // The button is enabled before any test, so every return path except the
            // detached-hardware branch leaves it enabled.
            bt_Upgrade.Enabled = true;
            // Succeeds only when the licence validates, its unit ID equals the device serial
            // number and the hardware is still attached.
            if (m_Licensing.IsLicenceDataValid(license) && license.UnitID == m_SerialNumber && m_CurrentDevice.HardwareAttached == true)
            {
                lb_Output_Status2.Text = PowerSTAT.Languages.Strings.ActivationCodeisValid;
                lb_Output_Status2.ForeColor = System.Drawing.Color.Green;
                return true;
            }
            else if (!m_Licensing.IsLicenceDataValid(license) && license.UnitID != m_SerialNumber && m_CurrentDevice.HardwareAttached == true)
            {
                lb_Output_Status2.Text = PowerSTAT.Languages.Strings.TheActivationCodeProvidedisNotValid;
                lb_Output_Status2.ForeColor = System.Drawing.Color.Red;
                lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.TryEnteringTheActivatonCodeAgainIfThisIsssuePersistsPleaseContactCustomerSupport;
                lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.White;
                return false;
            }
            else if (!m_Licensing.IsLicenceDataValid(license) && license.UnitID == m_SerialNumber && m_CurrentDevice.HardwareAttached == true)
            {
                lb_Output_Status2.Text = PowerSTAT.Languages.Strings.TheActivationCodeProvidedisNotValid;
                lb_Output_Status2.ForeColor = System.Drawing.Color.Red;
                lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.TryEnteringTheActivatonCodeAgainIfThisIsssuePersistsPleaseContactCustomerSupport;
                lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.White;
                return false;
            }
            else if (m_Licensing.IsLicenceDataValid(license) && license.UnitID != m_SerialNumber && m_CurrentDevice.HardwareAttached == true)
            {
                lb_Output_Status2.Text = PowerSTAT.Languages.Strings.TheActivationCodeProvidedisNotValid;
                lb_Output_Status2.ForeColor = System.Drawing.Color.Red;
                lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.TheCodeYouHaveEnteredIsInvalidForTheAttachedInstrumentPleaseConnectTheInstrumentWithTheSerialNumber + m_SerialNumber;
                lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.White;
                return false;
            }
            else if (m_CurrentDevice.HardwareAttached == false)
            {
                this.lb_Model.Text = PowerSTAT.Languages.Strings.NoInstrumentAttached;

                this.lb_Options.Text = "";
                this.bt_Upgrade.Enabled = false;
                this.tb_ActivationCode.Enabled = false;
                return false;
            }
            else
            {
                lb_Output_Status2.Text = PowerSTAT.Languages.Strings.TheActivationCodeProvidedisNotValid;
                lb_Output_Status2.ForeColor = System.Drawing.Color.Red;
                lb_Instrument_Upgrade_Output.Text = PowerSTAT.Languages.Strings.TryEnteringTheActivatonCodeAgainIfThisIsssuePersistsPleaseContactCustomerSupport;
                lb_Instrument_Upgrade_Output.BackColor = System.Drawing.Color.White;
                return false;
            }
        }
    }
}
