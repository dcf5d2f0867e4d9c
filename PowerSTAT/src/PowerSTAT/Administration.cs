/*
 * Keeps per-user permission masks and password hashes in the current user's registry, logs a user
 * in against them, and lets an administrator edit them through this dialog. LogIn loads one user's
 * SecurityValue into a static field that the static Can… checks read, and records the name that
 * ChangeSecurityValue, ChangePassword and the OK handler later use. In the dialog, selecting a
 * user loads that user's bits into the check boxes, and every box change rebuilds the whole mask
 * through UpdateRegistry and writes it straight back, so edits are stored at once rather than on
 * OK. A DisableSecurity flag, read as true when absent, greys out the editor and makes the OK
 * handler grant every bit. The OK button then reloads the logged-in user's mask and raises
 * SecurityChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;
using System.Resources;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Security.Cryptography;


namespace PowerSTAT
{
	/// <summary>
	/// Dialog for managing security users and their permissions.
	/// </summary>
	public class Administration : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox5;
        /// <summary>
        /// The "Disable All Security Features" box; checkBox13_CheckedChanged mirrors its state to
        /// the DisableSecurity registry value on every change.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBox13;
        /// <summary>
        /// Each cb… box stands for one bit of SecurityValue; listBox1_SelectedIndexChanged and
        /// UpdateRegistry map boxes to bits in the same way.
        /// </summary>
        private System.Windows.Forms.CheckBox cbChangeInstruments;
        private System.Windows.Forms.CheckBox cbSkip;
        private System.Windows.Forms.CheckBox cbPause;
        private System.Windows.Forms.CheckBox cbAllowAdmin;
        private System.Windows.Forms.CheckBox cbModifyOptions;
        private System.Windows.Forms.CheckBox cbEditRefElecList;
        private System.Windows.Forms.CheckBox cbAddOverlays;
        private System.Windows.Forms.CheckBox cbAddGraphs;
        private System.Windows.Forms.CheckBox cbModifyPrinterSetup;
        private System.Windows.Forms.CheckBox cbDeletePoints;
        private System.Windows.Forms.CheckBox cbModifyProperties;
        private System.Windows.Forms.CheckBox cbDeleteGraphs;
        private System.Windows.Forms.CheckBox cbManualControl;
        private System.Windows.Forms.CheckBox cbDeleteOverlays;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Mask for the logged-in session, read by every Can… method. It starts with all bits set,
        /// so before any LogIn every check returns true; LogIn clears it to 0 first, so a failed
        /// attempt leaves no rights.
        /// </summary>
        private static uint m_uiSecurityValue = 0xFFFFFFFF;

        /// <summary>
        /// Name of the user last logged in successfully; it picks the registry subkey used by
        /// ChangeSecurityValue, ChangePassword and button1_Click. A failed LogIn leaves it
        /// unchanged.
        /// </summary>
        private static string m_strUserName = "";
        
#region Delegates
        public delegate void ChangedEventHandler(object sender, EventArgs e);
	    /// <summary>
	    /// Static, so subscribers hear about changes made from any instance of the dialog;
	    /// button1_Click raises it with null EventArgs after reloading m_uiSecurityValue.
	    /// </summary>
	    public static event ChangedEventHandler SecurityChanged;
#endregion

        public Administration()
        {
            this.InitializeComponent();

            // Runs after InitializeComponent because it overwrites the designer's default texts
            // with localized ones.
            LocalLanguageSupport();

            // Keep track of initial disable security setting
            RegistryKey rkResourceSubKey = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
            // A missing DisableSecurity value reads as true, so when nothing has been stored yet
            // security starts out disabled.
            bool bDisableSecurityRegistry = Convert.ToBoolean(rkResourceSubKey.GetValue("DisableSecurity", true));
            // Exposed through PreviousSecurity; later changes made by checkBox13_CheckedChanged go
            // to the registry only, not to this field.
            this.m_bPreviousDisableSecurity = bDisableSecurityRegistry;
            rkResourceSubKey.Close();

            if (bDisableSecurityRegistry == true)
            {
                // checkBox13_CheckedChanged is already wired by InitializeComponent, so this
                // assignment fires it, which writes DisableSecurity back as true and also disables
                // groupBox1; the lines below repeat the other disables.
                checkBox13.Checked = true;
                this.listBox1.Enabled = false;
                this.button3.Enabled = false;
                this.button4.Enabled = false;
            }
        }

		#region Local Language Support Expansion
		/// <summary>
		/// Applies the localized texts to the controls of this form
		/// </summary>
		private void LocalLanguageSupport()
		{
			this.button1.Text = Languages.Strings.OK;
            this.label1.Text = Languages.Strings.CurrentUsersColon;
            this.button3.Text = Languages.Strings.AddUser;
            this.button4.Text = Languages.Strings.DelUser;
            this.groupBox1.Text = Languages.Strings.Capacities;
            this.groupBox5.Text = Languages.Strings.Acquisition;
            this.cbChangeInstruments.Text = Languages.Strings.ChangeInstruments;
            this.cbSkip.Text = Languages.Strings.Skip;
            this.cbPause.Text = Languages.Strings.Pause;
            this.groupBox4.Text = Languages.Strings.General;
            this.cbManualControl.Text = Languages.Strings.ManualControl;
            this.cbAllowAdmin.Text = Languages.Strings.AllowAdministration;
            this.cbModifyOptions.Text = Languages.Strings.ModifyOptions;
            this.cbEditRefElecList.Text = Languages.Strings.EditReferenceElectrodeList;
            this.groupBox3.Text = Languages.Strings.View;
            this.cbDeleteOverlays.Text = Languages.Strings.DeleteOverlays;
            this.cbDeleteGraphs.Text = Languages.Strings.DeleteGraphs;
            this.cbAddOverlays.Text = Languages.Strings.AddOverlays;
            this.cbAddGraphs.Text = Languages.Strings.AddGraphs;
            this.cbModifyPrinterSetup.Text = Languages.Strings.ModifyPrinterSetup;
            this.cbDeletePoints.Text = Languages.Strings.DeletePoints;
            this.cbModifyProperties.Text = Languages.Strings.ModifyProperties;
            this.checkBox13.Text = Languages.Strings.DisableAllSecurityFeatures;
            this.Text = Languages.Strings.SecurityAdministration;
		}
		#endregion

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
            this.button1 = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cbChangeInstruments = new System.Windows.Forms.CheckBox();
            this.cbSkip = new System.Windows.Forms.CheckBox();
            this.cbPause = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbManualControl = new System.Windows.Forms.CheckBox();
            this.cbAllowAdmin = new System.Windows.Forms.CheckBox();
            this.cbModifyOptions = new System.Windows.Forms.CheckBox();
            this.cbEditRefElecList = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbDeleteOverlays = new System.Windows.Forms.CheckBox();
            this.cbDeleteGraphs = new System.Windows.Forms.CheckBox();
            this.cbAddOverlays = new System.Windows.Forms.CheckBox();
            this.cbAddGraphs = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbModifyPrinterSetup = new System.Windows.Forms.CheckBox();
            this.cbDeletePoints = new System.Windows.Forms.CheckBox();
            this.cbModifyProperties = new System.Windows.Forms.CheckBox();
            this.checkBox13 = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button1.Location = new System.Drawing.Point(472, 328);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(16, 32);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(136, 251);
            this.listBox1.TabIndex = 8;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Current Users:";
            // 
            // button3
            // 
            this.button3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button3.Location = new System.Drawing.Point(16, 296);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(64, 33);
            this.button3.TabIndex = 10;
            this.button3.Text = "Add User";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.Enabled = false;
            this.button4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button4.Location = new System.Drawing.Point(88, 296);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(64, 33);
            this.button4.TabIndex = 11;
            this.button4.Text = "Del User";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Location = new System.Drawing.Point(168, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(2, 344);
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox5);
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Enabled = false;
            this.groupBox1.Location = new System.Drawing.Point(184, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(368, 304);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Capacities";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.cbChangeInstruments);
            this.groupBox5.Controls.Add(this.cbSkip);
            this.groupBox5.Controls.Add(this.cbPause);
            this.groupBox5.Location = new System.Drawing.Point(16, 207);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(336, 48);
            this.groupBox5.TabIndex = 3;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Acquisition";
            this.groupBox5.Visible = false;
            // 
            // cbChangeInstruments
            // 
            this.cbChangeInstruments.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbChangeInstruments.Location = new System.Drawing.Point(16, 16);
            this.cbChangeInstruments.Name = "cbChangeInstruments";
            this.cbChangeInstruments.Size = new System.Drawing.Size(140, 24);
            this.cbChangeInstruments.TabIndex = 6;
            this.cbChangeInstruments.Text = "Change Instruments";
            this.cbChangeInstruments.CheckedChanged += new System.EventHandler(this.cbChangeInstruments_CheckedChanged);
            // 
            // cbSkip
            // 
            this.cbSkip.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbSkip.Location = new System.Drawing.Point(240, 16);
            this.cbSkip.Name = "cbSkip";
            this.cbSkip.Size = new System.Drawing.Size(80, 24);
            this.cbSkip.TabIndex = 5;
            this.cbSkip.Text = "Skip";
            this.cbSkip.Visible = false;
            this.cbSkip.CheckedChanged += new System.EventHandler(this.cbSkip_CheckedChanged);
            // 
            // cbPause
            // 
            this.cbPause.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbPause.Location = new System.Drawing.Point(163, 16);
            this.cbPause.Name = "cbPause";
            this.cbPause.Size = new System.Drawing.Size(71, 24);
            this.cbPause.TabIndex = 4;
            this.cbPause.Text = "Pause";
            this.cbPause.CheckedChanged += new System.EventHandler(this.cbPause_CheckedChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbManualControl);
            this.groupBox4.Controls.Add(this.cbAllowAdmin);
            this.groupBox4.Controls.Add(this.cbModifyOptions);
            this.groupBox4.Controls.Add(this.cbEditRefElecList);
            this.groupBox4.Location = new System.Drawing.Point(16, 96);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(336, 105);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "General";
            // 
            // cbManualControl
            // 
            this.cbManualControl.AutoSize = true;
            this.cbManualControl.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbManualControl.Location = new System.Drawing.Point(201, 68);
            this.cbManualControl.Name = "cbManualControl";
            this.cbManualControl.Size = new System.Drawing.Size(103, 18);
            this.cbManualControl.TabIndex = 7;
            this.cbManualControl.Text = "Manual Control";
            this.cbManualControl.Visible = false;
            this.cbManualControl.CheckedChanged += new System.EventHandler(this.cbManualControl_CheckedChanged);
            // 
            // cbAllowAdmin
            // 
            this.cbAllowAdmin.AutoSize = true;
            this.cbAllowAdmin.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbAllowAdmin.Location = new System.Drawing.Point(16, 44);
            this.cbAllowAdmin.Name = "cbAllowAdmin";
            this.cbAllowAdmin.Size = new System.Drawing.Size(125, 18);
            this.cbAllowAdmin.TabIndex = 6;
            this.cbAllowAdmin.Text = "Allow Administration";
            this.cbAllowAdmin.CheckedChanged += new System.EventHandler(this.cbAllowAdmin_CheckedChanged);
            // 
            // cbModifyOptions
            // 
            this.cbModifyOptions.AutoSize = true;
            this.cbModifyOptions.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbModifyOptions.Location = new System.Drawing.Point(16, 68);
            this.cbModifyOptions.Name = "cbModifyOptions";
            this.cbModifyOptions.Size = new System.Drawing.Size(102, 18);
            this.cbModifyOptions.TabIndex = 5;
            this.cbModifyOptions.Text = "Modify Options";
            this.cbModifyOptions.CheckedChanged += new System.EventHandler(this.cbModifyOptions_CheckedChanged);
            // 
            // cbEditRefElecList
            // 
            this.cbEditRefElecList.AutoSize = true;
            this.cbEditRefElecList.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbEditRefElecList.Location = new System.Drawing.Point(16, 20);
            this.cbEditRefElecList.Name = "cbEditRefElecList";
            this.cbEditRefElecList.Size = new System.Drawing.Size(170, 18);
            this.cbEditRefElecList.TabIndex = 4;
            this.cbEditRefElecList.Text = "Edit Reference Electrode List";
            this.cbEditRefElecList.CheckedChanged += new System.EventHandler(this.cbEditRefElecList_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbDeleteOverlays);
            this.groupBox3.Controls.Add(this.cbDeleteGraphs);
            this.groupBox3.Controls.Add(this.cbAddOverlays);
            this.groupBox3.Controls.Add(this.cbAddGraphs);
            this.groupBox3.Location = new System.Drawing.Point(16, 234);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(336, 64);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "View";
            this.groupBox3.Visible = false;
            // 
            // cbDeleteOverlays
            // 
            this.cbDeleteOverlays.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbDeleteOverlays.Location = new System.Drawing.Point(120, 16);
            this.cbDeleteOverlays.Name = "cbDeleteOverlays";
            this.cbDeleteOverlays.Size = new System.Drawing.Size(104, 24);
            this.cbDeleteOverlays.TabIndex = 3;
            this.cbDeleteOverlays.Text = "Delete Overlays";
            this.cbDeleteOverlays.CheckedChanged += new System.EventHandler(this.cbDeleteOverlays_CheckedChanged);
            // 
            // cbDeleteGraphs
            // 
            this.cbDeleteGraphs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbDeleteGraphs.Location = new System.Drawing.Point(16, 37);
            this.cbDeleteGraphs.Name = "cbDeleteGraphs";
            this.cbDeleteGraphs.Size = new System.Drawing.Size(96, 16);
            this.cbDeleteGraphs.TabIndex = 2;
            this.cbDeleteGraphs.Text = "Delete Graphs";
            this.cbDeleteGraphs.Visible = false;
            this.cbDeleteGraphs.CheckedChanged += new System.EventHandler(this.cbDeleteGraphs_CheckedChanged);
            // 
            // cbAddOverlays
            // 
            this.cbAddOverlays.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbAddOverlays.Location = new System.Drawing.Point(16, 16);
            this.cbAddOverlays.Name = "cbAddOverlays";
            this.cbAddOverlays.Size = new System.Drawing.Size(96, 24);
            this.cbAddOverlays.TabIndex = 1;
            this.cbAddOverlays.Text = "Add Overlays";
            this.cbAddOverlays.CheckedChanged += new System.EventHandler(this.cbAddOverlays_CheckedChanged);
            // 
            // cbAddGraphs
            // 
            this.cbAddGraphs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbAddGraphs.Location = new System.Drawing.Point(232, 16);
            this.cbAddGraphs.Name = "cbAddGraphs";
            this.cbAddGraphs.Size = new System.Drawing.Size(88, 24);
            this.cbAddGraphs.TabIndex = 0;
            this.cbAddGraphs.Text = "Add Graphs";
            this.cbAddGraphs.Visible = false;
            this.cbAddGraphs.CheckedChanged += new System.EventHandler(this.cbAddGraphs_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbModifyPrinterSetup);
            this.groupBox2.Controls.Add(this.cbDeletePoints);
            this.groupBox2.Controls.Add(this.cbModifyProperties);
            this.groupBox2.Location = new System.Drawing.Point(16, 24);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(336, 64);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Data";
            // 
            // cbModifyPrinterSetup
            // 
            this.cbModifyPrinterSetup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbModifyPrinterSetup.Location = new System.Drawing.Point(178, 16);
            this.cbModifyPrinterSetup.Name = "cbModifyPrinterSetup";
            this.cbModifyPrinterSetup.Size = new System.Drawing.Size(141, 24);
            this.cbModifyPrinterSetup.TabIndex = 3;
            this.cbModifyPrinterSetup.Text = "Modify Printer Setup";
            this.cbModifyPrinterSetup.CheckedChanged += new System.EventHandler(this.cbModifyPrinterSetup_CheckedChanged);
            // 
            // cbDeletePoints
            // 
            this.cbDeletePoints.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbDeletePoints.Location = new System.Drawing.Point(16, 35);
            this.cbDeletePoints.Name = "cbDeletePoints";
            this.cbDeletePoints.Size = new System.Drawing.Size(140, 24);
            this.cbDeletePoints.TabIndex = 1;
            this.cbDeletePoints.Text = "Delete Points";
            this.cbDeletePoints.CheckedChanged += new System.EventHandler(this.cbDeletePoints_CheckedChanged);
            // 
            // cbModifyProperties
            // 
            this.cbModifyProperties.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbModifyProperties.Location = new System.Drawing.Point(16, 16);
            this.cbModifyProperties.Name = "cbModifyProperties";
            this.cbModifyProperties.Size = new System.Drawing.Size(140, 24);
            this.cbModifyProperties.TabIndex = 0;
            this.cbModifyProperties.Text = "Modify Properties";
            this.cbModifyProperties.CheckedChanged += new System.EventHandler(this.cbModifyProperties_CheckedChanged);
            // 
            // checkBox13
            // 
            this.checkBox13.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBox13.ForeColor = System.Drawing.Color.DarkRed;
            this.checkBox13.Location = new System.Drawing.Point(184, 328);
            this.checkBox13.Name = "checkBox13";
            this.checkBox13.Size = new System.Drawing.Size(282, 24);
            this.checkBox13.TabIndex = 14;
            this.checkBox13.Text = "Disable All Security Features";
            this.checkBox13.CheckedChanged += new System.EventHandler(this.checkBox13_CheckedChanged);
            // 
            // Administration
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 360);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.checkBox13);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Administration";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Security Administration";
            this.Load += new System.EventHandler(this.Administration_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
#endregion

        /// <summary>
        /// Looks the user up as a subkey named after strUserName and returns false if that subkey
        /// is absent or the password does not match. On success a missing SecurityValue converts to
        /// 0, meaning no rights.
        /// </summary>
        public static bool LogIn(string strUserName, string strUserPassword)
        {
            // Cleared before any check, so every failure path returns with no rights granted.
            m_uiSecurityValue = 0;
            RegistryKey rkResourceSubKey = Registry.CurrentUser.OpenSubKey(@"Software\PAR\BRILAVEL\" + strUserName);
            if(rkResourceSubKey == null)
            {
                return false;
            }
            string strPassword = (string)rkResourceSubKey.GetValue( "Password" );
            if(!PasswordMatches(strPassword, strUserPassword))
            {
                return false;
            }
            // The value may arrive as an int from a DWord written by button3_Click or as a string
            // written by UpdateRegistry or ChangeSecurityValue; Convert.ToUInt32 accepts both.
            m_uiSecurityValue = Convert.ToUInt32(rkResourceSubKey.GetValue("SecurityValue"));
            m_strUserName = strUserName;
            rkResourceSubKey.Close();
            return true;
        }

        /// <summary>
        /// Updates the in-memory mask and the logged-in user's stored value together; CreateSubKey
        /// opens the key, or creates it if absent.
        /// </summary>
        public static void ChangeSecurityValue(uint uiSecurityValue)
        {
            RegistryKey rkResourceSubKey = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\" + m_strUserName);
            m_uiSecurityValue = uiSecurityValue;
            rkResourceSubKey.SetValue("SecurityValue", uiSecurityValue);
            rkResourceSubKey.Close();
        }

        /// <summary>
        /// Checks the old password against the logged-in user's stored value before replacing it
        /// with a freshly salted hash, so the new entry always carries the PBKDF2 form. On mismatch
        /// it returns false and the stored value is left as it was.
        /// </summary>
        public static bool ChangePassword(string strOldPassword, string strNewPassword)
        {
            RegistryKey rkResourceSubKey = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\" + m_strUserName);
            if(!PasswordMatches((string)rkResourceSubKey.GetValue("Password"), strOldPassword))
            {
                    return false;
            }
            rkResourceSubKey.SetValue("Password", HashPassword(strNewPassword));
            rkResourceSubKey.Close();
            return true;
        }

        /// <summary>
        /// A password is stored as "PBKDF2$salt$hash" (Base64), never as its text.
        /// </summary>
        private const int ciPasswordRounds = 10000;

        /// <summary>
        /// Each call draws a new 16-byte random salt, so hashing the same password twice gives
        /// different strings; PasswordMatches reads the salt back out of the stored string. With 16
        /// and 32 bytes, the two Base64 parts are 24 and 44 characters long. This
        /// Rfc2898DeriveBytes constructor uses HMAC-SHA1 for the given number of rounds.
        /// </summary>
        private static string HashPassword(string strPassword)
        {
            byte[] salt = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(salt);
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(strPassword, salt, ciPasswordRounds))
                return "PBKDF2$" + Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(kdf.GetBytes(32));
        }

        /// <summary>
        /// A stored value without the "PBKDF2$" mark is a password saved as text by an earlier
        /// version, and is compared as such.
        /// </summary>
        private static bool PasswordMatches(string strStored, string strPassword)
        {
            // If either side is null, plain equality decides, which is true only when both are
            // null.
            if(strStored == null || strPassword == null || !strStored.StartsWith("PBKDF2$"))
                return strStored == strPassword;
            // Base64 never contains '$', so a well-formed stored string splits into three parts:
            // the marker, the salt and the expected hash.
            string[] strParts = strStored.Split('$');
            // Derives 32 bytes from the given password with the stored salt and the same round
            // count, then compares the Base64 texts.
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(strPassword, Convert.FromBase64String(strParts[1]), ciPasswordRounds))
                return Convert.ToBase64String(kdf.GetBytes(32)) == strParts[2];
        }

        /// <summary>
        /// Each Can… method tests one bit of m_uiSecurityValue; Convert.ToBoolean is true for any
        /// nonzero result. With a mask of 0x805 this returns true (0x805 &amp; 0x1 = 1),
        /// CanDeletePoints also does (0x805 &amp; 0x4 = 4), while CanPause gives 0x805 &amp; 0x80 =
        /// 0, false.
        /// </summary>
        public static bool CanModifyProperties()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000001);
        }

        public static bool CanModifyPrinterSetup()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000002);
        }

        public static bool CanDeletePoints()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000004);
        }

        public static bool CanAddGraphs()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000008);
        }

        public static bool CanDeleteGraphs()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000010);
        }

        public static bool CanAddOverlays()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000020);
        }

        public static bool CanChangeInstruments()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000040);
        }

        public static bool CanPause()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000080);
        }

        public static bool CanSkip()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000100);
        }

        public static bool CanEditRefElectrodeList()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000200);
        }

        public static bool CanModifyOptions()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000400);
        }

        /// <summary>
        /// Bit 0x800, which the Allow Administration box sets.
        /// </summary>
        public static bool CanAdministor()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00000800);
        }

        public static bool CanManualControl()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00001000);
        }

        /// <summary>
        /// Bit 0x2000 is the highest in use; the fourteen bits 0x1 through 0x2000 are the only ones
        /// UpdateRegistry ever writes.
        /// </summary>
        public static bool CanDeleteOverlays()
        {
            return Convert.ToBoolean(m_uiSecurityValue & 0x00002000);
        }

        /// <summary>
        /// The user list is the set of value names under Security Names, not its subkeys; each
        /// user's password and mask live in a sibling subkey of the same name, as button3_Click
        /// creates them.
        /// </summary>
        private void LoadUsers()
        {
            listBox1.Items.Clear();
            RegistryKey rkResourceSubKey = Registry.CurrentUser.OpenSubKey(@"Software\PAR\BRILAVEL\Security Names");   
            if(rkResourceSubKey == null)
            {
                // no user added yet
                return;
            }
            listBox1.Items.AddRange(rkResourceSubKey.GetValueNames());
            // Sorting applies to the items already added and keeps later additions in order.
            listBox1.Sorted = true;
            rkResourceSubKey.Close();
        }

        /// <summary>
        /// Enables the editor only while a user is selected, and fills each check box from that
        /// user's stored bits.
        /// </summary>
        private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(listBox1.SelectedItems.Count > 0)
            {
                button4.Enabled = true;
                groupBox1.Enabled = true;
                RegistryKey rkResourceSubKey = Registry.CurrentUser.OpenSubKey(@"Software\PAR\BRILAVEL\" + listBox1.GetItemText(listBox1.SelectedItem));   
                uint uiSecurityValue = Convert.ToUInt32(rkResourceSubKey.GetValue("SecurityValue"));
                // Each assignment below fires that box's CheckedChanged handler whenever the state
                // actually changes, so UpdateRegistry runs and rewrites this user's SecurityValue
                // from the boxes set so far; once the last changed box is set, the stored value
                // again equals the one read here within the fourteen used bits.
                if(Convert.ToBoolean((uiSecurityValue & 0x00000001)))
                {
                    cbModifyProperties.Checked = true;
                }
                else
                {
                    cbModifyProperties.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000002))
                {
                    cbModifyPrinterSetup.Checked = true;
                }
                else
                {
                    cbModifyPrinterSetup.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000004))
                {
                    cbDeletePoints.Checked = true;
                }
                else
                {
                    cbDeletePoints.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000008))
                {
                    cbAddGraphs.Checked = true;
                }
                else
                {
                    cbAddGraphs.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000010))
                {
                    cbDeleteGraphs.Checked = true;
                }
                else
                {
                    cbDeleteGraphs.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000020))
                {
                    cbAddOverlays.Checked = true;
                }
                else
                {
                    cbAddOverlays.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000040))
                {
                    cbChangeInstruments.Checked = true;
                }
                else
                {
                    cbChangeInstruments.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000080))
                {
                    cbPause.Checked = true;
                }
                else
                {
                    cbPause.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000100))
                {
                    cbSkip.Checked = true;
                }
                else
                {
                    cbSkip.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000200))
                {
                    cbEditRefElecList.Checked = true;
                }
                else
                {
                    cbEditRefElecList.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000400))
                {
                    cbModifyOptions.Checked = true;
                }
                else
                {
                    cbModifyOptions.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00000800))
                {
                    cbAllowAdmin.Checked = true;
                }
                else
                {
                    cbAllowAdmin.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00001000))
                {
                    cbManualControl.Checked = true;
                }
                else
                {
                    cbManualControl.Checked = false;
                }
                if(Convert.ToBoolean(uiSecurityValue & 0x00002000))
                {
                    cbDeleteOverlays.Checked = true;
                }
                else
                {
                    cbDeleteOverlays.Checked = false;
                }
                rkResourceSubKey.Close();
            }
            else
            {
                // With nothing selected, deleting a user and editing permissions are both blocked.
                button4.Enabled = false;
                groupBox1.Enabled = false;
            }
        }

        /// <summary>
        /// Value of DisableSecurity when the dialog was built; it does not follow later changes to
        /// checkBox13.
        /// </summary>
        private bool m_bPreviousDisableSecurity;
        public bool PreviousSecurity
        {
            get
            {
                return m_bPreviousDisableSecurity;
            }
        }
        /// <summary>
        /// Reloads the logged-in user's mask from the registry, so edits made here to that same
        /// user take effect at once, or grants every bit when security is disabled, and then
        /// notifies SecurityChanged subscribers.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            try
            {
                RegistryKey rkResourceSubKey = Registry.CurrentUser.OpenSubKey(@"Software\PAR\BRILAVEL\" + m_strUserName);
                if(checkBox13.Checked == true)
                {
                    m_uiSecurityValue = 0xFFFFFFFF;
                }
                else
                {
                    m_uiSecurityValue = Convert.ToUInt32(rkResourceSubKey.GetValue("SecurityValue"));
                }
                rkResourceSubKey.Close();
                SecurityChanged(this, null);
            }
            catch(Exception)
            {}
            // Any exception in the block is caught, in which case the event may not be raised, but
            // the dialog closes either way.
            Close();
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Writes DisableSecurity as soon as the box changes, not when OK is pressed.
        /// </summary>
        private void checkBox13_CheckedChanged(object sender, System.EventArgs e)
        {
            RegistryKey rkResourceSubKey = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
            if(checkBox13.Checked == true)
            {
                rkResourceSubKey.SetValue("DisableSecurity", true);
                listBox1.Enabled = false;
                button3.Enabled = false;
                button4.Enabled = false;
                groupBox1.Enabled = false;
            }
            else
            {
                rkResourceSubKey.SetValue("DisableSecurity", false);
                listBox1.Enabled = true;
                button3.Enabled = true;
                // Delete and the permission editor come back only if a user is still selected.
                button4.Enabled = listBox1.SelectedItem != null;
                if(listBox1.SelectedItem != null)
                {
                    groupBox1.Enabled = true;
                }
            }
            rkResourceSubKey.Close();
        }

        private void button4_Click(object sender, System.EventArgs e)
        {
            // The Administrator and User accounts cannot be deleted; the check compares the
            // displayed text with case-sensitive equality.
            if(listBox1.GetItemText(listBox1.SelectedItem) != "Administrator" && listBox1.GetItemText(listBox1.SelectedItem) != "User")
            {
                if(MessageBox.Show(Languages.Strings.DeleteTheSelectedUser, Languages.Strings.SecurityAdministration, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The name is removed from the Security Names list first, then the user's
                    // whole subkey together with its password and mask.
                    RegistryKey rkResourceSubKey = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Security Names");   
                    rkResourceSubKey.DeleteValue(listBox1.GetItemText(listBox1.SelectedItem));
                    rkResourceSubKey.Close();
                    rkResourceSubKey = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\");   
                    rkResourceSubKey.DeleteSubKeyTree(listBox1.GetItemText(listBox1.SelectedItem));
                    rkResourceSubKey.Close();
                    listBox1.Items.Remove(listBox1.SelectedItem);
                }
            }
        }

        private void button3_Click(object sender, System.EventArgs e)
        {
            NewUser newuser = new NewUser();
            if (newuser.ShowDialog() == DialogResult.OK)
            {
                // The name is stored as an empty-string value, because LoadUsers reads only the
                // value names.
                RegistryKey rkResourceSubKey = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\Security Names");
                rkResourceSubKey.SetValue(newuser.UserName,"");
                rkResourceSubKey.Close();
                rkResourceSubKey = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\" + newuser.UserName);
                rkResourceSubKey.SetValue("Password", HashPassword(newuser.Password));
                // Written as a DWord 0, so a new user starts with no rights until boxes are
                // checked for them.
                rkResourceSubKey.SetValue("SecurityValue", 0, RegistryValueKind.DWord);
                rkResourceSubKey.Close();
                // Rebuilds the list from the registry so the new name shows up.
                LoadUsers();
            }
        }

        /// <summary>
        /// Every box handler calls UpdateRegistry, which rebuilds the whole mask from all boxes
        /// rather than toggling a single bit.
        /// </summary>
        private void cbModifyProperties_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbModifyPrinterSetup_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbDeletePoints_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbAddGraphs_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbDeleteGraphs_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbAddOverlays_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbChangeInstruments_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbPause_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbSkip_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbEditRefElecList_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbModifyOptions_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbAllowAdmin_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        /// <summary>
        /// Fills the list on Load, after the constructor has already applied the DisableSecurity
        /// state.
        /// </summary>
        private void Administration_Load(object sender, System.EventArgs e)
        {
            LoadUsers();
        }

        /// <summary>
        /// Builds the mask from scratch, using the same bit for each box that
        /// listBox1_SelectedIndexChanged reads, and writes it to the selected user's subkey,
        /// creating the subkey if absent. Example: Modify Properties, Delete Points and Allow
        /// Administration checked give 0x1 | 0x4 | 0x800 = 0x805, which is 2053.
        /// </summary>
        private void UpdateRegistry()
        {
            RegistryKey rkResourceSubKey = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL\" + listBox1.GetItemText(listBox1.SelectedItem));   
            uint uiSecurityValue = 0;
            if(cbModifyProperties.Checked)
            {
                uiSecurityValue |= 0x00000001;
            }
            if(cbModifyPrinterSetup.Checked)
            {
                uiSecurityValue |= 0x00000002;
            }
            if(cbDeletePoints.Checked)
            {
                uiSecurityValue |= 0x00000004;
            }
            if(cbAddGraphs.Checked)
            {
                uiSecurityValue |= 0x00000008;
            }
            if(cbDeleteGraphs.Checked)
            {
                uiSecurityValue |= 0x00000010;
            }
            if(cbAddOverlays.Checked)
            {
                uiSecurityValue |= 0x00000020;
            }
            if(cbChangeInstruments.Checked)
            {
                uiSecurityValue |= 0x00000040;
            }
            if(cbPause.Checked)
            {
                uiSecurityValue |= 0x00000080;
            }
            if(cbSkip.Checked)
            {
                uiSecurityValue |= 0x00000100;
            }
            if(cbEditRefElecList.Checked)
            {
                uiSecurityValue |= 0x00000200;
            }
            if(cbModifyOptions.Checked)
            {
                uiSecurityValue |= 0x00000400;
            }
            if(cbAllowAdmin.Checked)
            {
                uiSecurityValue |= 0x00000800;
            }
            if(cbManualControl.Checked == true)
            {
                uiSecurityValue |= 0x00001000;
            }
            if(cbDeleteOverlays.Checked == true)
            {
                uiSecurityValue |= 0x00002000;
            }

            // RegistryKey.SetValue stores a uint as a string value rather than a DWord;
            // Convert.ToUInt32 in the readers accepts both forms.
            rkResourceSubKey.SetValue("SecurityValue", uiSecurityValue);
            rkResourceSubKey.Close();
        }
        /// <summary>
        /// cbManualControl is hidden in the designer, yet its bit 0x1000 is still read and written
        /// like the bits of the visible boxes.
        /// </summary>
        private void cbManualControl_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }

        private void cbDeleteOverlays_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateRegistry();
        }
    }
}
