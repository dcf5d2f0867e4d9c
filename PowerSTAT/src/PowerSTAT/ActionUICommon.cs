using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PowerSTAT.Languages;
using System.Globalization;

namespace PowerSTAT
{
    /// <summary>
    /// The root step of every experiment ("Common", always Actions[0]). It holds the properties
    /// the other parts read: the working electrode area, the reference electrode, the density,
    /// equivalent weight and mass used to normalize data, the RDE rotation rate conversion factor,
    /// whether open circuit is remeasured before each step, the measured open circuit and a
    /// comment. It sends no command of its own.
    /// </summary>
    public class ActionUICommon : ActionUI
    {
        #region Delegates/Events
        public delegate void ChangeWorkingElectrodeHandler(object sender, EventArgs e);
        public delegate void ForceNewDataEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised with an ElectrodeArgument holding the new area (cm2) when the area is edited.
        /// </summary>
        public static event ChangeWorkingElectrodeHandler ChangeWorkingElectrodeEvent;

        /// <summary>
        /// Raised when a value used to compute data (area, density, equivalent weight, mass,
        /// rotation rate conversion factor) is edited, so views recompute from it.
        /// </summary>
        public static event ForceNewDataEventHandler ForceNewDataEvent;
        #endregion

        #region Rows
        // Row indexes of the Properties list; load, save, checks and the properties below all
        // address the rows by these.
        private const int m_iArea = 0;
        private const int m_iReferenceElectrode = 1;
        private const int m_iDensity = 2;
        private const int m_iEqWeight = 3;
        private const int m_iMass = 4;
        private const int m_iRotationRate = 5;
        private const int m_iRemeasureOC = 6;
        private const int m_iMeasuredOC = 7;
        private const int m_iComment = 8;

        // Upper bounds of the numeric rows, by row index; every numeric row must be 0 or more.
        private static readonly double[] m_dMaxValue = { 100000, 0, 100, 10000, 100000, 10, 0, 0, 0 };

        private const string m_strRotationRateKey = "RotationRateConversionFactor";
        private const string m_strRotationRateLabel = "Rotation Rate Conversion (V/RPM)";
        private const string m_strUnspecifiedElectrode = "Unspecified (0 Volts)";
        #endregion

        private System.Windows.Forms.ListView Properties;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader7;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Reads the values saved in the current section. Keys are the row names under en-US, so
        /// the culture is switched for the reads; each key is read on its own, so a missing one
        /// keeps only its own default.
        /// </summary>
        public ActionUICommon(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
            : base(_Device, limits, strParentNode, PARFile)
        {
            InitializeComponent();
            LocalLanguageSupport();

            CultureInfo ci = Strings.Culture;
            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            string[] strKeys = GetKeys();
            Strings.Culture = ci;

            for (int i = 0; i < strKeys.Length; i++)
            {
                try
                {
                    Properties.Items[i].SubItems[1].Text = PARFile.GetKeyValue(strKeys[i]);
                }
                catch (Exception) { }
            }

            // Values are stored in English number format and shown in the current culture.
            foreach (int i in new int[] { m_iArea, m_iDensity, m_iEqWeight, m_iMass, m_iRotationRate })
            {
                Properties.Items[i].SubItems[1].Text = ConvertNDStoCurrentCulture(Properties.Items[i].SubItems[1].Text);
            }

            ActionId = VersaStatCommonDefinitions.ACTIONID.COMMON;

            m_capabilities.Add(Properties);
        }

        /// <summary>
        /// The file keys, by row; called under en-US.
        /// </summary>
        private string[] GetKeys()
        {
            return new string[] { Strings.WorkingElectrodeAreaCm2, Strings.ReferenceElectrode, Strings.DensityGMl,
                                  Strings.EquivalentWeightG, Strings.MassG, m_strRotationRateKey,
                                  Strings.RemeasureOCPerAction, Strings.MeasuredOpenCircuit, Strings.Comment };
        }

        private void LocalLanguageSupport()
        {
            Properties.Columns[0].Text = Strings.Properties;
            Properties.Columns[1].Text = Strings.Value;
            Properties.Items[m_iArea].Text = Strings.WorkingElectrodeAreaCm2;
            Properties.Items[m_iReferenceElectrode].Text = Strings.ReferenceElectrode;
            Properties.Items[m_iDensity].Text = Strings.DensityGMl;
            Properties.Items[m_iEqWeight].Text = Strings.EquivalentWeightG;
            Properties.Items[m_iMass].Text = Strings.MassG;
            Properties.Items[m_iRemeasureOC].Text = Strings.RemeasureOCPerAction;
            Properties.Items[m_iMeasuredOC].Text = Strings.MeasuredOpenCircuit;
            Properties.Items[m_iComment].Text = Strings.Comment;
        }

        ////================This Dispose function is used for cleaning memory after usage.=========================////
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private ListViewItem NewRow(string strName, string strValue, string strTag, bool bEditable)
        {
            ListViewItem lvi;
            if (bEditable)
            {
                // Free text and numbers on a light yellow cell, choices underlined, as in the
                // other steps.
                bool bList = strTag.EndsWith("2");
                lvi = new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, strName),
                new System.Windows.Forms.ListViewItem.ListViewSubItem(null, strValue, System.Drawing.SystemColors.WindowText,
                    bList ? System.Drawing.SystemColors.Window : System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192))))),
                    new System.Drawing.Font("Microsoft Sans Serif", 8.25F, bList ? System.Drawing.FontStyle.Underline : System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))))}, -1);
                lvi.UseItemStyleForSubItems = false;
            }
            else
            {
                lvi = new System.Windows.Forms.ListViewItem(new string[] { strName, strValue }, -1, System.Drawing.Color.DimGray, System.Drawing.Color.Empty, null);
            }
            lvi.Tag = strTag;
            return lvi;
        }

        private void InitializeComponent()
        {
            this.Properties = new System.Windows.Forms.ListView();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // Properties
            // 
            this.Properties.AutoArrange = false;
            this.Properties.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader6,
            this.columnHeader7});
            this.Properties.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Properties.FullRowSelect = true;
            this.Properties.GridLines = true;
            this.Properties.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Properties.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Properties.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            NewRow("Working Electrode Area (cm2)", "1", "0~1", true),
            NewRow("Reference Electrode", m_strUnspecifiedElectrode, "0~2", true),
            NewRow("Density (g/ml)", "7.87", "0~1", true),
            NewRow("Equivalent Weight (g)", "27.92", "0~1", true),
            NewRow("Mass (g)", "1", "0~1", true),
            NewRow(m_strRotationRateLabel, "0.001", "0~1", true),
            NewRow("Remeasure OC Per Action", "No", "0~2", true),
            NewRow("Measured OC (V)", "", "0~0", false),
            NewRow("Comment", "", "0~1", true)});
            this.Properties.Location = new System.Drawing.Point(0, 3);
            this.Properties.MultiSelect = false;
            this.Properties.Name = "Properties";
            this.Properties.Scrollable = false;
            this.Properties.Size = new System.Drawing.Size(560, 180);
            this.Properties.TabIndex = 13;
            this.Properties.TabStop = false;
            this.Properties.UseCompatibleStateImageBehavior = false;
            this.Properties.View = System.Windows.Forms.View.Details;
            this.Properties.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Properties_MouseDown);
            this.Properties.Click += new System.EventHandler(this.Properties_Click);
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Properties";
            this.columnHeader6.Width = 200;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Value";
            this.columnHeader7.Width = 358;
            // 
            // ActionUICommon
            // 
            this.Controls.Add(this.Properties);
            this.Name = "ActionUICommon";
            this.ResumeLayout(false);

        }

        #endregion
        private void Properties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void Properties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        public override void AdjustChildWindowsHeight()
        {
            // Fits the list height to the last row plus 5 pixels so that no scroll bar appears.
            Properties.Size = new Size(Properties.Width, Properties.Items[Properties.Items.Count - 1].Bounds.Bottom + 5);
        }

        #region Common properties
        /// <summary>
        /// Working electrode area in cm2, as shown (current culture).
        /// </summary>
        public string Area
        {
            get { return Properties.Items[m_iArea].SubItems[1].Text; }
        }

        /// <summary>
        /// Density in g/ml, as shown (current culture).
        /// </summary>
        public string Density
        {
            get { return Properties.Items[m_iDensity].SubItems[1].Text; }
        }

        /// <summary>
        /// Equivalent weight in g, as shown (current culture).
        /// </summary>
        public string EqWeight
        {
            get { return Properties.Items[m_iEqWeight].SubItems[1].Text; }
        }

        /// <summary>
        /// Mass in g, as shown (current culture).
        /// </summary>
        public string Mass
        {
            get { return Properties.Items[m_iMass].SubItems[1].Text; }
        }

        /// <summary>
        /// "Name (potential Volts)"; the name is the text before the last '('.
        /// </summary>
        public string ReferenceElectrode
        {
            get { return Properties.Items[m_iReferenceElectrode].SubItems[1].Text; }
        }

        /// <summary>
        /// "Yes" when open circuit is measured before each measuring step, otherwise "No".
        /// </summary>
        public string RemeasureOCPerAction
        {
            get { return Properties.Items[m_iRemeasureOC].SubItems[1].Text; }
        }

        /// <summary>
        /// Volts sent to the rotator per RPM, as shown (current culture).
        /// </summary>
        public string RotationRateConversionFactor
        {
            get { return Properties.Items[m_iRotationRate].SubItems[1].Text; }
        }

        /// <summary>
        /// Shows the open circuit measured at the start of the run, e.g. "125.000 mV".
        /// </summary>
        public void SetOC(string strOC)
        {
            Properties.Items[m_iMeasuredOC].SubItems[1].Text = strOC;
        }

        /// <summary>
        /// The comment is a single line; line breaks are replaced by spaces so the file keeps one
        /// line per key.
        /// </summary>
        public void SetComment(string strComment)
        {
            if (strComment == null)
                strComment = "";
            Properties.Items[m_iComment].SubItems[1].Text = strComment.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
        }
        #endregion

        public override string ActionScript
        {
            get { return ""; }
        }

        public override string ActionName
        {
            get { return "Common"; }
        }

        public override int GetNumberOfInternalSegments()
        {
            return 0;
        }

        public override int GetNumberOfInternalScriptParts()
        {
            return 0;
        }

        /// <summary>
        /// The common properties stay editable during a run (the area applies to data received
        /// afterwards); only the user's rights decide.
        /// </summary>
        public override bool AcqInProgress
        {
            set
            {
                this.Enabled = Administration.CanModifyProperties();
            }
        }

        private bool IsNumericRow(int iRow)
        {
            return (iRow == m_iArea || iRow == m_iDensity || iRow == m_iEqWeight || iRow == m_iMass || iRow == m_iRotationRate);
        }

        /// <summary>
        /// Numeric rows take values from 0 to the row's maximum; text that does not parse is
        /// refused. The comment takes any text. Other rows are chosen from lists.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            int iRow = lviSelectedItem.Index;
            if (!IsNumericRow(iRow))
                return true;
            double dValue;
            if (!double.TryParse(strNewValue, NumberStyles.Float, CultureInfo.CurrentCulture, out dValue))
                return false;
            if (dValue < 0 || dValue > m_dMaxValue[iRow])
                return false;
            return true;
        }

        /// <summary>
        /// Runs once the edited text is in the cell. A value outside the limits (e.g. pasted)
        /// goes back to the text shown before the edit; an accepted change of a value used for
        /// computing data is announced.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            int iRow = lviSelectedItem.Index;
            if (!IsNumericRow(iRow))
                return;
            if (!CheckLimits(lviSelectedItem, iSelSubItemIndex, lviSelectedItem.SubItems[1].Text))
            {
                lviSelectedItem.SubItems[1].Text = strLastText;
                return;
            }
            if (lviSelectedItem.SubItems[1].Text == strLastText)
                return;
            if (iRow == m_iArea && ChangeWorkingElectrodeEvent != null)
            {
                ChangeWorkingElectrodeEvent(this, new ElectrodeArgument(Convert.ToDouble(lviSelectedItem.SubItems[1].Text)));
            }
            if (ForceNewDataEvent != null)
            {
                ForceNewDataEvent(this, EventArgs.Empty);
            }
        }

        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            return false;
        }

        /// <summary>
        /// The comment is free text; numeric rows go through the number filter and limits check
        /// of the base class.
        /// </summary>
        protected override void KeyPress_Validating(object sender, KeyPressEventArgs e)
        {
            if (m_lviSelItem != null && m_lviSelItem.Index == m_iComment)
            {
                if (e.KeyChar == '\r')
                {
                    ((TextBox)sender).Dispose();
                    return;
                }
                e.Handled = false;
                return;
            }
            base.KeyPress_Validating(sender, e);
        }

        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            if (lv.Name == "Properties")
            {
                switch (lvi.Index)
                {
                    case m_iReferenceElectrode:
                        // The electrodes of the user's list, with their potentials vs SHE.
                        lb.Items.Add(m_strUnspecifiedElectrode);
                        foreach (string strName in RefElectrodes.Names)
                        {
                            lb.Items.Add(strName + " (" + RefElectrodes.GetPotential(strName).ToString(CultureInfo.CurrentCulture) + " Volts)");
                        }
                        break;
                    case m_iRemeasureOC:
                        lb.Items.Add("No");
                        lb.Items.Add("Yes");
                        break;
                    default:
                        break;
                }
            }
        }

        public override string GetParameters()
        {
            string retStr = ActionName + ":" + "\n";
            retStr += GetCommonParameters(Properties);
            return retStr;
        }

        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
            // Setting Tag to a section that does not exist throws, so the section is added first
            // and then selected.
            try
            {
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            catch (Exception)
            {
                PARFile.Add("Action" + iIndex.ToString());
                PARFile.Tag = "Action" + iIndex.ToString();
            }
            PARFile.SetKeyValue("Name", ActionName);
            PARFile.SetKeyValue("ParentNode", m_strParentNode);
            CultureInfo ci = Strings.Culture;
            // The keys must match the en-US form read in the constructor, so the culture is
            // switched around the write.
            Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            string[] strKeys = GetKeys();
            Strings.Culture = ci;
            for (int i = 0; i < strKeys.Length; i++)
            {
                string strValue = Properties.Items[i].SubItems[1].Text;
                if (IsNumericRow(i))
                {
                    strValue = ConvertNDStoEnglishCulture(strValue);
                }
                PARFile.SetKeyValue(strKeys[i], strValue);
            }
        }
    }
}
