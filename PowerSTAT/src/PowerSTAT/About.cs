/*
 * Shows an about dialog with the program's version and, when an instrument is open, its model,
 * firmware version and installed options. The constructor builds the controls, swaps in localized
 * strings and stores the device. About_Load then fills the labels from the assembly version and
 * from the device's flags and capability bits. A null or closed device yields a no-instrument
 * message instead. A Ctrl+Alt double-click on a small area of the top banner hands control to the
 * device's own Show method, and Escape closes the dialog.
 */
using System;
using PowerSTAT.Languages;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerSTAT
{
    /// <summary>
    /// Summary description for About.
    /// </summary>
    public class About : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label lbModel;
        private System.Windows.Forms.Label lbOptions;
        /// <summary>
        /// Device passed in by the caller. It may be null, in which case About_Load shows the
        /// no-instrument text and the banner double-click does nothing.
        /// </summary>
        private Device m_OpenDevice = null;
        private PictureBox pictureBox2;
        private Label lblNameVer;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public About(Device OpenDevice)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Runs after InitializeComponent so the localized strings replace the designer's
            // default texts rather than being overwritten by them.
            LocalLanguageSupport();
            m_OpenDevice = OpenDevice;
            // Makes the first 19 characters of the link text clickable and attaches the address as
            // the link data that linkLabel1_LinkClicked opens.
            linkLabel1.Links.Add(0, 19, "https://www.instruments.example");            
        }

        private void LocalLanguageSupport()
        {
            label2.Text = Strings.Copyright;
            linkLabel1.Text = Strings.VisitUsOnTheWeb;

            Text = Strings.About;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblNameVer = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lbModel = new System.Windows.Forms.Label();
            this.lbOptions = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(328, 32);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.DoubleClick += new System.EventHandler(this.pictureBox1_DoubleClick);
            // 
            // lblNameVer
            // 
            this.lblNameVer.BackColor = System.Drawing.Color.Transparent;
            this.lblNameVer.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNameVer.Location = new System.Drawing.Point(8, 40);
            this.lblNameVer.Name = "lblNameVer";
            this.lblNameVer.Size = new System.Drawing.Size(312, 23);
            this.lblNameVer.TabIndex = 1;
            this.lblNameVer.Text = "VersaStudio v1.0";
            this.lblNameVer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(8, 66);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(312, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Copyright 2025   All Rights Reserved";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // linkLabel1
            // 
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.Location = new System.Drawing.Point(8, 356);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(312, 23);
            this.linkLabel1.TabIndex = 3;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Visit us on the Web";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // lbModel
            // 
            this.lbModel.BackColor = System.Drawing.Color.Transparent;
            this.lbModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbModel.Location = new System.Drawing.Point(8, 85);
            this.lbModel.Name = "lbModel";
            this.lbModel.Size = new System.Drawing.Size(312, 32);
            this.lbModel.TabIndex = 4;
            this.lbModel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // lbOptions
            // 
            this.lbOptions.BackColor = System.Drawing.Color.Transparent;
            this.lbOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbOptions.Location = new System.Drawing.Point(8, 123);
            this.lbOptions.Name = "lbOptions";
            this.lbOptions.Size = new System.Drawing.Size(312, 40);
            this.lbOptions.TabIndex = 5;
            this.lbOptions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(16, 164);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(296, 192);
            this.pictureBox2.TabIndex = 6;
            this.pictureBox2.TabStop = false;
            // 
            // About
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(325, 382);
            this.Controls.Add(this.lbOptions);
            this.Controls.Add(this.lbModel);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblNameVer);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pictureBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.Load += new System.EventHandler(this.About_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void linkLabel1_LinkClicked( object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e )
        {
            // Opens whatever the constructor stored as link data by handing it to Process.Start.
            System.Diagnostics.Process.Start(e.Link.LinkData.ToString());
        }

        private void About_Load( object sender, System.EventArgs e )
        {
            string[] strArray;

            // Display the program name and version
            strArray = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Split('.');

            lblNameVer.Text = "VersaStudio " + strArray[0] + "." + strArray[1] + "." + strArray[2];
            if(strArray[3] != "0")
                lblNameVer.Text += "." + strArray[3];

            // The model, options and firmware lines all depend on an open device; otherwise the
            // else branch shows a fixed message and clears the options.
            if(m_OpenDevice != null && m_OpenDevice.IsOpen())
            {
                uint iCapabilities = m_OpenDevice.Capabilities;
                bool HasLowCurrent = m_OpenDevice.LowCurrentInterfacePresent;
               
                // The branches are tested in order and only the first match sets the model, so
                // device flags win over capability bits. A device matching none of the explicit
                // families falls to the final branch, which builds its name from bits.
                if(m_OpenDevice.P3KADXCH1 || m_OpenDevice.P3KADXCH2)
                {
                    lbModel.Text = m_OpenDevice.Model;

                    if (HasLowCurrent)
                    {
                        lbOptions.Text = "Options = ";
                        lbOptions.Text +=  Strings.LowCurrent;
                    }
                }
                else if(m_OpenDevice.BRILAVEL3000 || m_OpenDevice.BRILAVEL3000A)
                {
                    if(m_OpenDevice.BRILAVEL3000)
                        lbModel.Text = "BRILAVEL 3000";
                    else if(m_OpenDevice.BRILAVEL3000A)
                        lbModel.Text = "BRILAVEL 3000A";

                    if ((HasLowCurrent || m_OpenDevice.DefinedBoosterInfo != null))
                    {
                        lbOptions.Text = "Options = ";
                        if (HasLowCurrent)
                            lbOptions.Text += Strings.LowCurrent + ", ";

                        if (m_OpenDevice.DefinedBoosterInfo != null)
                            lbOptions.Text += Strings.Booster + ", ";

                        // Each option added above ends with a comma and space, so cutting the last
                        // two characters removes the trailing separator, e.g. "Options = X, Y, "
                        // becomes "Options = X, Y". The guard ensures at least one option was
                        // appended first.
                        lbOptions.Text = lbOptions.Text.Substring(0, lbOptions.Text.Length - 2);
                    }
                }
                else if(m_OpenDevice.BRILAVEL4000Family)
                {                    
                    // Bit 2048 is tested before bit 1048576, so a device reporting both shows as
                    // BRILAVEL 4000. A device with neither shows as 4000A.
                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_P4K) != 0)
                        lbModel.Text =  "BRILAVEL 4000";
                    else if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_P4KPLUS) != 0)
                        lbModel.Text = "BRILAVEL 4000 Plus";
                    else
                        lbModel.Text = "BRILAVEL 4000A";

                    if ((HasLowCurrent || m_OpenDevice.DefinedBoosterInfo != null))
                    {
                        lbOptions.Text = "Options = ";
                        if (HasLowCurrent)
                            lbOptions.Text += Strings.LowCurrent + ", ";

                        if (m_OpenDevice.DefinedBoosterInfo != null)
                            lbOptions.Text += Strings.Booster + ", ";

                        // Same trailing-separator trim as in the branch above.
                        lbOptions.Text = lbOptions.Text.Substring(0, lbOptions.Text.Length - 2);
                    }
                }
                else if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMC500) != 0 ||
                    (iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMC500LO) != 0 || 
                    (iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMC500HI) != 0)
                {
                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMC500) != 0)
                        lbModel.Text = "BRILAVEL MC : PMC-500";
                    else if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMC500LO) != 0)
                        lbModel.Text = "BRILAVEL MC : PMC-500/LO";
                    else if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMC500HI) != 0)
                        lbModel.Text = "BRILAVEL MC : PMC-500/HI";

                    // Unlike the other families, this list puts the FRA entry before the
                    // low-current entry.
                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_FRA) != 0 || HasLowCurrent)
                    {
                        lbOptions.Text = "Options = ";
                        if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_FRA) != 0)
                               lbOptions.Text += Strings.FRA + ", ";

                        if(HasLowCurrent)
                            lbOptions.Text += Strings.LowCurrent + ", ";

                        lbOptions.Text = lbOptions.Text.Substring(0, lbOptions.Text.Length - 2);
                    }
                }
                else if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMC1000) != 0)
                {
                    lbModel.Text = "BRILAVEL MC : PMC-1000";
                    // A missing FRA bit is shown as a /DC suffix on the model rather than in the
                    // options list.
                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_FRA) == 0)
                        lbModel.Text += "/DC";

                    if(HasLowCurrent)
                    {
                          lbOptions.Text = "Options = ";
                        lbOptions.Text += Strings.LowCurrent;
                    }
                }
                else if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMC2000) != 0)
                {
                    lbModel.Text = "BRILAVEL MC : PMC-2000";

                    if (HasLowCurrent)
                    {
                        lbOptions.Text = "Options = ";
                        lbOptions.Text += Strings.LowCurrent;
                    }
                }
                else if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMC2000A) != 0)
                {
                    lbModel.Text = "BRILAVEL MC : PMC-2000A";

                    if (HasLowCurrent)
                    {
                        lbOptions.Text = "Options = ";
                        lbOptions.Text += Strings.LowCurrent;
                    }
                }
                else if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMC200) != 0)
                {
                    // This family gets no options line, so lbOptions keeps its designer value.
                    lbModel.Text = "BRILAVEL MC : PMC-200";
                }
                // Versastats
                else
                {
                    // The V4 bit picks the base name. PMCSOMDB3 is checked before FLOAT, so a
                    // device with both reports the A variant, not the F one.
                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_V4) != 0)
                    {
                        if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMCSOMDB3) != 0)
                            lbModel.Text = "VersaSTAT 4A  :  Model  ";
                        else
                            lbModel.Text = "VersaSTAT 4  :  Model  ";
                    }
                    else
                    {
                        if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_PMCSOMDB3) != 0)
                            lbModel.Text = "VersaSTAT 3A  :  Model  ";
                        else if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_FLOAT) != 0)
                            lbModel.Text = "VersaSTAT 3F  :  Model  ";
                        else
                            lbModel.Text = "VersaSTAT 3  :  Model  ";
                    }

                    // The model-number checks are independent, so every set bit appends its
                    // suffix; with both the 100 and 200 bits set the text ends in -100-200.
                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_MODEL_100) != 0)
                        lbModel.Text += "-100";

                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_MODEL_200) != 0)
                        lbModel.Text += "-200";
                        
                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_MODEL_300) != 0)
                        lbModel.Text += "-300";

                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_MODEL_400) != 0)
                        lbModel.Text += "-400";

                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_MODEL_450) != 0)
                        lbModel.Text += "-450";

                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_MODEL_500) != 0)
                        lbModel.Text += "-500";

                    // Lists the same seven tests used below, so the options text is only started
                    // when at least one item will be appended and the final trim leaves a real
                    // entry.
                    if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_FRA) != 0 || 
                        HasLowCurrent ||
                        ((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_2AMP) != 0) ||
                        (iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_AAI) != 0 ||
                        m_OpenDevice.DefinedBoosterInfo != null ||
                        (iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_FLOAT) != 0 ||
                        (iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_DAI) != 0)
                    {
                        lbOptions.Text = "Options = ";
                        if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_FRA) != 0)
                            lbOptions.Text += Strings.FRA + ", ";

                        if(HasLowCurrent)
                            lbOptions.Text += Strings.LowCurrent + ", ";

                        if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_2AMP) != 0)
                            lbOptions.Text += Strings.Amp + ", ";                        

                        if ((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_AAI) != 0)
                            lbOptions.Text += Strings.AdvancedAuxillaryInterface + ", ";

                        if(m_OpenDevice.DefinedBoosterInfo != null)
                            lbOptions.Text += Strings.Booster + ", ";

                        if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_FLOAT) != 0)
                            lbOptions.Text += Strings.Floating + ", ";

                        if((iCapabilities & VersaStatCommonDefinitions.CAPABILITIES_DAI) != 0)
                            lbOptions.Text += Strings.DifferentialAuxillaryInput + ", ";

                        
                        lbOptions.Text = lbOptions.Text.Substring(0, lbOptions.Text.Length - 2);
                    }

                }

                // FirmwareABuild supplies the build part. Its first piece always follows the
                // version, and the second is shown only when present and not "0": version 2 with
                // build 5.3 gives 2.5.3, while build 5.0 or 5 gives 2.5.
                strArray = m_OpenDevice.FirmwareABuild.Split('.');

                // Firmware version
                lbModel.Text = lbModel.Text + "\nFirmware Version  " + m_OpenDevice.FirmwareAVersion + "." + strArray[0];
                if (strArray.Length > 1 && strArray[1] != "0")
                {
                    lbModel.Text += "." + strArray[1];
                }
            }
            else
            {
                lbModel.Text = Strings.NoInstrumentAttached;
                lbOptions.Text = "";
            }
        }

        private void pictureBox1_DoubleClick(object sender, System.EventArgs e)
        {
            // Requires both Ctrl and Alt to be held; other modifiers held alongside them are not
            // excluded.
            if(((Control.ModifierKeys & Keys.Control) != 0)&&((Control.ModifierKeys & Keys.Alt) != 0))
            {
                MouseEventArgs e1 =  e as MouseEventArgs;

                // The click must land strictly inside x 8 to 35 and y 8 to 27 of the banner, and
                // the event arguments must carry mouse coordinates; otherwise nothing happens.
                if(e1 != null && m_OpenDevice != null && ((e1.X > 7)&&(e1.X < 36))&&((e1.Y > 7)&&(e1.Y < 28)))
                {
                    // Shows the device with its MainForm as the argument, then closes this dialog.
                    m_OpenDevice.Show(m_OpenDevice.MainForm);
                    Close();
                }
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Escape closes only when no modifier key is held, so Shift+Escape or Ctrl+Escape go
            // on to the base handling.
            if(Control.ModifierKeys == 0)
            {
                if (keyData == Keys.Escape)
                {
                    Close();
                    // Returning true tells WinForms the key was handled so it is not processed
                    // further.
                    return true;
                }
            }		

            // This is very important as it passes any keys that need to be handles onto a 
            // function that does handle them. (base.OnKeyPress() doesn't do this.)

            return base.ProcessDialogKey( keyData);
        }

    }
}
