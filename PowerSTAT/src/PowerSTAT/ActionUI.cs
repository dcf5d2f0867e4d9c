/*
 * Provides a base user control for editing an action's parameters in ListView grids. A click on a
 * cell is located by FindHitBounds from the stored m_iX/m_iY, and the item's '~'-separated Tag
 * then picks an in-place TextBox, a drop-down ListBox or a file dialog for that column. The
 * editors' handlers write the result back into the selected subitem and then clear the shared
 * fields m_lviSelItem and m_iSelSubItemIndex, so each handler depends on those fields still being
 * set when it fires. Numeric keystrokes are filtered through the virtual hooks CanBeNegative,
 * CanBeFractional and CheckLimits, which derived actions override. Instrument limits set the
 * applied-potential bounds, and helpers save, load and print the Limits grids through PARFile2
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using Microsoft.Win32;
using static VersaStatCommonDefinitions;
using System.Globalization;
using System.Linq;

namespace PowerSTAT
{
    /// <summary>
    /// Base for action editors: derived controls supply the grids in m_capabilities, fill
    /// drop-downs in LoadListBox and implement the limit checks, while the base versions here do
    /// nothing, show a message or return neutral values.
    /// </summary>
    public class ActionUI : UserControl
    {
        #region DLLImports
        /// <summary>
        /// Every call in this control passes type 0, which plays the default system sound used to
        /// reject a keystroke.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "MessageBeep", CharSet = CharSet.Auto)]
        static extern bool MessageBeepNative(UInt32 type);

        // user32 is absent where the program runs without Windows (Mono): the beep is then skipped.
        static bool MessageBeep(UInt32 type)
        {
            try { return MessageBeepNative(type); }
            catch (EntryPointNotFoundException) { return false; }
            catch (DllNotFoundException) { return false; }
        }
        #endregion

        #region Delegates
        public delegate void ParametersUpdatedDel();
        #endregion

        #region Events
        /// <summary>
        /// Raised through RaisePointsAndTimePerPointUpdatedEvent; when nothing is subscribed the
        /// raise is skipped.
        /// </summary>
        public event ParametersUpdatedDel ParametersUpdated;
        #endregion

        #region Properties
        protected VersaStatLimits.Limits InstrumentLimts
        {
            get { return m_Limits; }
            // With voltage ranges, the first entry is applied through the VoltageRange setter,
            // which also sets the current Min/MaxAppliedPotential. Without ranges, both the
            // current and the highest-range bounds are copied from the limits. A null value leaves
            // all bounds as they were.
            private set
            {
                m_Limits = value;
                VoltageRange = null; // reset it to null if instrument limits are changed
                if (m_Limits != null)
                {
                    if (m_Limits.VoltageRanges != null)
                    {
                        //instrument ranges are sorted in descending order from high to low
                        VoltageRange = m_Limits.VoltageRanges[0];

                        // The highest range is the first entry; its magnitude becomes the symmetric
                        // "highest range" bounds, e.g. "+/-10V" trims to "10" giving -10..10. Trim
                        // removes only leading and trailing '+', '/', '-' and 'V', so any other
                        // text makes the conversion fail and leaves the bounds unchanged.
                        string strTmp = m_Limits.VoltageRanges[0].Trim(new char[] { '+', '/', '-', 'V' });
                        // NaN marks a failed conversion, so the bounds are written only when
                        // parsing succeeded.
                        double dConvert = Double.NaN;
                        try
                        {
                            dConvert = Convert.ToDouble(strTmp);
                        }
                        catch (Exception) { }
                        if (!double.IsNaN(dConvert))
                        {
                            this.HighestRangeMinAppliedPotential = -1 * dConvert;
                            this.HighestRangeMaxAppliedPotential = dConvert;
                        }
                    }
                    else
                    {
                        // Chained assignment: the current bounds and the highest-range bounds
                        // start out equal here.
                        this.HighestRangeMinAppliedPotential = this.MinAppliedPotential = m_Limits.MinAppliedPotential;
                        this.HighestRangeMaxAppliedPotential = this.MaxAppliedPotential = m_Limits.MaxAppliedPotential;
                    }
                }
            }
        }

        /// <summary>
        /// Accepts only a string found exactly in m_Limits.VoltageRanges that still parses after
        /// trimming. For example "+/-2V" trims to "2" and gives bounds -2..2. Any other value,
        /// including null, leaves both the stored range and the bounds unchanged.
        /// </summary>
        protected string VoltageRange
        {
            get { return m_strVoltageRange; }
            set
            {
                if (m_Limits != null && value != null && m_Limits.VoltageRanges != null)
                {
                    // The match is exact and case-sensitive, so a PAR file value that differs even
                    // in spacing is ignored.
                    if (Array.Exists(m_Limits.VoltageRanges, x => x == value))
                    {
                        string strTmp = value;
                        double vr = double.NaN;
                        if (strTmp != null)
                        {
                            strTmp = strTmp.Trim(new char[] { '+', '/', '-', 'V' });
                            try
                            {
                                vr = Convert.ToDouble(strTmp);
                            }
                            catch (System.Exception)
                            {
                            }
                            if (!double.IsNaN(vr))
                            {
                                MinAppliedPotential = -1 * vr; // min equals negative of voltage range
                                MaxAppliedPotential = vr; // max equals voltage range
                                // Stored only after a successful parse, so the getter always
                                // returns the last range that produced bounds.
                                m_strVoltageRange = value;
                            }
                        }
                    }
                }
            }
        }

        public double TimePerPoint { get; protected set; }

        public int TotalPoints { get; protected set; }

        /// <summary>
        /// Set only through VoltageRange and InstrumentLimts; derived classes can override the
        /// getter but cannot assign it.
        /// </summary>
        public virtual double MinAppliedPotential { private set; get; }

        public virtual double MaxAppliedPotential { private set; get; }

        /// <summary>
        /// The highest-range bounds come only from the first voltage range or from the limits' min
        /// and max. Later VoltageRange changes do not move them.
        /// </summary>
        public virtual double HighestRangeMinAppliedPotential { private set; get; }

        public virtual double HighestRangeMaxAppliedPotential { private set; get; }

        public ACTIONID ActionId { get; set; }
        #endregion

        #region MemberVariables
        /// <summary>
        /// Cell text captured when the TextBox opens; Edit_Leave restores it when the box is left
        /// empty or holding only a sign or a separator.
        /// </summary>
        protected string strLastText = "";
        /// <summary>
        /// -1 means no cell is selected; every editor handler resets it to -1 when it closes.
        /// </summary>
        protected int m_iSelSubItemIndex = -1;
        protected string m_strParentNode = "Common";
        /// <summary>
        /// Most recent in-place TextBox created by HandleClick, kept so EnsureTextBoxIsClosed can
        /// dispose it.
        /// </summary>
        private TextBox t;
        public TreeNode DataBrowserTreeNode; // stores the data browser node for this action
        protected Device m_ParentDevice;
        private System.ComponentModel.Container components = null;
        private VersaStatLimits.Limits m_Limits;
        private string m_strVoltageRange;
        /// <summary>
        /// Row being edited; set by FindHitBounds and cleared by each editor's closing handler.
        /// </summary>
        protected ListViewItem m_lviSelItem = null;
        /// <summary>
        /// HandleClick hit-tests with m_iX/m_iY, so they must hold the latest mouse position in the
        /// clicked ListView's client coordinates.
        /// </summary>
        protected int m_iX;
        protected int m_iY;
        protected PARFile2 m_PARFile = null;
        /// <summary>
        /// Grids that MakeItSimilarTo copies index by index from another control of the same kind.
        /// </summary>
        protected List<ListView> m_capabilities = new List<ListView>();
        #endregion

        #region ListBoxEvents

        /// <summary>
        /// Leaving the drop-down closes it without writing a selection, then lets the derived class
        /// recalculate.
        /// </summary>
        protected void List_Leave(object sender, EventArgs e)
        {
            ((ListBox)sender).Hide();
            ((ListBox)sender).Dispose();
            m_iSelSubItemIndex = -1;
            m_lviSelItem = null;
            MakeCalculations();
        }

        /// <summary>
        /// Escape closes the drop-down and clears the selection without writing anything or
        /// recalculating.
        /// </summary>
        protected void List_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                ((ListBox)sender).Hide();
                ((ListBox)sender).Dispose();
                m_iSelSubItemIndex = -1;
                m_lviSelItem = null;
            }
        }

        /// <summary>
        /// m_lviSelItem must still be set here; it is cleared only after the derived class has been
        /// notified. The list is disposed later: under Mono destroying it loses the focus again.
        /// </summary>
        protected void List_LostFocus(object sender, EventArgs e)
        {
            // The property name passed on is the first-column text of the row being edited.
            ListBoxLostFocus(m_lviSelItem.Text, ((ListBox)sender));
            ((ListBox)sender).Hide();
            BeginInvoke(new MethodInvoker(((ListBox)sender).Dispose));
            m_iSelSubItemIndex = -1;
            m_lviSelItem = null;
        }

        /// <summary>
        /// Writes the clicked entry's text into the selected cell, but only when both a cell and an
        /// entry are selected; the list closes either way.
        /// </summary>
        protected void List_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_iSelSubItemIndex > -1 && ((ListBox)sender).SelectedIndex > -1)
            {
                m_lviSelItem.SubItems[m_iSelSubItemIndex].Text = ((ListBox)sender).Items[((ListBox)sender).SelectedIndex].ToString();
            }
            ((ListBox)sender).Hide();
            ((ListBox)sender).Dispose();
            m_iSelSubItemIndex = -1;
            m_lviSelItem = null;
        }

        /// <summary>
        /// Forwards every selection change, with the row's property name, so the derived class can
        /// react before the list closes.
        /// </summary>
        private void List_SelChange(object sender, EventArgs e)
        {
            ListBoxSelChange(m_lviSelItem.Text, ((ListBox)sender));
        }
        #endregion

        #region EditBoxEvents
        protected virtual void Edit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Blank text, a lone separator, "-" or "-" followed by the separator cannot be parsed, so
        /// the text captured when editing began is restored first.
        /// </summary>
        protected virtual void Edit_Leave(object sender, EventArgs e)
        {
            if (((TextBox)sender).Text == "" || ((TextBox)sender).Text == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator || ((TextBox)sender).Text == "-" || ((TextBox)sender).Text == "-" + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
            {
                ((TextBox)sender).Text = strLastText;
            }

            try
            {
                // Numeric text is normalised in the current culture: "2.50" becomes "2.5" and
                // "007" becomes "7", keeping at most 13 decimals. Text that fails to parse is
                // stored as typed.
                m_lviSelItem.SubItems[m_iSelSubItemIndex].Text = Convert.ToDouble(((TextBox)sender).Text).ToString("0.#############");
            }
            catch (Exception)
            {
                m_lviSelItem.SubItems[m_iSelSubItemIndex].Text = ((TextBox)sender).Text;
            }
            // Both hooks receive the raw TextBox text rather than the normalised cell text. The
            // end-of-edit hook runs first, and CheckLimits' result is ignored here.
            CheckLimitsOnEditLeave(m_lviSelItem, m_iSelSubItemIndex, ((TextBox)sender).Text);
            CheckLimits(m_lviSelItem, m_iSelSubItemIndex, ((TextBox)sender).Text);

            ((TextBox)sender).Dispose();
            // Cleared last because both hooks above read the selected row and column.
            m_iSelSubItemIndex = -1;
            m_lviSelItem = null;
        }

        private void Edit_Validating(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Filters each keystroke so that only text which CheckLimits accepts can appear. A key
        /// that is let through has Handled=false; a key that is rejected beeps and has
        /// Handled=true.
        /// </summary>
        protected virtual void KeyPress_Validating(object sender, KeyPressEventArgs e)
        {
            string AllowedInput = "0123456789-\b\r" + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

            // Escape is not in AllowedInput, so it is tested first; it closes the box without
            // restoring the text.
            if (e.KeyChar == (char)Keys.Escape)
            {
                ((TextBox)sender).Dispose();
                return;
            }

            if (AllowedInput.IndexOf(e.KeyChar) > -1)
            {
                // Backspace always passes and skips the limit check, so deleting can leave a value
                // outside the limits until the edit ends.
                if (e.KeyChar == (char)Keys.Back)
                {
                    e.Handled = false;
                    return;
                }

                // Enter closes the editor instead of inserting a newline.
                if (e.KeyChar == '\r') // if enter
                {
                    ((TextBox)sender).Dispose();
                    return;
                }

                // is it the decimal separator?
                if (e.KeyChar == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0])
                {
                    // A second separator is refused unless the whole text is selected, because
                    // then the keystroke replaces it.
                    if (CanBeFractional(m_lviSelItem, m_iSelSubItemIndex))
                    {
                        if ((((TextBox)sender).Text).IndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) > -1)
                        { // if so, and that character already exists, ignore it
                            if (((TextBox)sender).SelectionLength != ((TextBox)sender).Text.Length)
                            {
                                MessageBeep(0x00000000);
                                e.Handled = true;
                                return;
                            }
                        }
                        e.Handled = false;
                        return;
                    }
                    else
                    {
                        MessageBeep(0x00000000);  // if fractional numbers aren't allowed, beep and exit
                        e.Handled = true;
                        return;
                    }
                }

                // is it a - sign
                if (e.KeyChar == '-')
                {
                    if (CanBeNegative(m_lviSelItem, m_iSelSubItemIndex))
                    {
                        // A minus sign is refused if one already exists, unless the whole text is
                        // selected and about to be replaced.
                        int text_len = ((TextBox)sender).Text.Length;
                        if (((TextBox)sender).Text.IndexOf('-') > -1)
                        { // if so, and that character already exists, ignore it
                            if (((TextBox)sender).SelectionLength != text_len)
                            {
                                MessageBeep(0x00000000);
                                e.Handled = true;
                                return;
                            }
                        }
                        // A minus sign is not inserted at the caret but prepended, so typing '-'
                        // in "12" with the caret anywhere gives "-12". This path bypasses
                        // CheckLimits.
                        if (((TextBox)sender).SelectionLength != text_len)//all text is not selected
                        {
                            ((TextBox)sender).Text = "-" + ((TextBox)sender).Text;
                            ((TextBox)sender).SelectionStart = 100;//set cursor to end
                            e.Handled = true;
                            return;
                        }
                        // With all text selected, the '-' simply replaces it, leaving "-", which
                        // Edit_Leave would restore if nothing follows.
                        e.Handled = false;
                        return;
                    }
                    else
                    {
                        MessageBeep(0x00000000);  // if negative numbers aren't allowed, beep and exit
                        e.Handled = true;
                        return;
                    }
                }

                // verify withlimits
                string strTb;
                // Builds the text the box would hold after this key. For example, with "123",
                // selection start 1 and length 1, typing '9' gives "193".
                int selectionStart, removeLength;

                strTb = ((TextBox)sender).Text; //get the current textbox text
                selectionStart = ((TextBox)sender).SelectionStart; //get the current selection start point
                removeLength = ((TextBox)sender).SelectionLength; //get the current selection selectionlength

                if (removeLength != 0)
                {
                    strTb = (((TextBox)sender).Text).Remove(selectionStart, removeLength);//remove the characters that are highlighted
                }

                strTb = strTb.Insert(selectionStart, e.KeyChar.ToString());//insert the character pressed into current text at current cursor postion (selection start)

                if (strTb == "-" || strTb == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
                {
                    e.Handled = false;
                    return;
                }

                // The base CheckLimits returns false, so without an override every digit is
                // rejected here.
                if (CheckLimits(m_lviSelItem, m_iSelSubItemIndex, strTb) == false)
                {
                    MessageBeep(0x00000000);  // if the value is outside the limits, beep and exit
                    e.Handled = true;
                    return;
                }
                e.Handled = false;
            }
            else
            {
                // Letters, spaces and any other characters are never accepted.
                MessageBeep(0x00000000);
                e.Handled = true;  // if its none of the above characters, its invalid so beep
            }
        }
        #endregion

        #region Constructor/Initialization
        /// <summary>
        /// Parameterless constructor used only by the Windows Forms designer.
        /// </summary>
        private ActionUI()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// The order matters: InstrumentLimts sets the bounds and defaults the range to the first
        /// entry, and only then can the PAR file's saved "VoltageRange" replace it. This works only
        /// if the saved value is one of the instrument's ranges.
        /// </summary>
        public ActionUI(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            m_ParentDevice = _Device;
            m_strParentNode = strParentNode;
            this.InstrumentLimts = limits;
            this.IsModifiable = true;
            this.m_PARFile = PARFile;
            if (limits != null && limits.VoltageRanges != null)
            {
                try
                {
                    // A missing key or a read error is swallowed, leaving the default first range
                    // in place.
                    VoltageRange = PARFile.GetKeyValue("VoltageRange");
                }
                catch (Exception) { }
            }
        }
        #endregion

        #region Framework
        private void ActionUI_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; base.Dispose runs in
            // both cases.
            if (disposing == true)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // ActionUI
            //
            this.Name = "ActionUI";
            this.Size = new System.Drawing.Size(568, 262);
            this.Load += new EventHandler(this.ActionUI_Load);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        #region Modification, IsModifiable
        public bool IsModifiable { get; set; }
        #endregion

        #region Selections
        /// <summary>
        /// Hooks called with the edited row's first-column text; MakeItSimilarTo also calls them
        /// with a temporary ListBox whose Text carries the new value.
        /// </summary>
        protected virtual void ListBoxSelChange(string strProperty, ListBox lb) { }

        protected virtual void ListBoxLostFocus(string strProperty, ListBox lb) { }

        #endregion

        #region Common Functions

        /// <summary>
        /// Converts a value to amperes according to an exact unit label. For example, ("Current
        /// (mA)", 5) gives 0.005. Any other label, including volts or plain "Current (A)", returns
        /// the value unchanged.
        /// </summary>
        protected double AdjustValueWithUnits(string strUnits, double dValue)
        {
            double retVal = dValue;
            if (strUnits == "Current (mA)")
            {
                retVal = retVal / 1000;
            }
            if (strUnits == "Current (uA)")
            {
                retVal = retVal / (double)1e6;
            }
            if (strUnits == "Current (nA)")
            {
                retVal = retVal / (double)1e9;
            }
            if (strUnits == "Current (pA)")
            {
                retVal = retVal / (double)1e12;
            }
            return retVal;
        }

        /// <summary>
        /// Cuts everything from the first '(' onward, so "Current (mA)" becomes "Current " with its
        /// trailing space kept; text without '(' is returned as is.
        /// </summary>
        protected string FixupLimitText(string strIn)
        {
            if (strIn.IndexOf('(') == -1)
                return strIn;
            else
                return strIn.Remove(strIn.IndexOf('('));//removed the value within ( ) and return

        }

        /// <summary>
        /// Both SaveToFile overloads in the base only show a message, so every saving action must
        /// override them.
        /// </summary>
        virtual public void SaveToFile(int iIndex, PARFile2 PARFile) { MessageBox.Show("Base has no implementation!"); }

        virtual public void SaveToFile(string Tag, PARFile2 PARFile) { MessageBox.Show("Base has no implementation!"); }

        virtual public string GetParameters() { return ""; }

        virtual public void Advanced(bool bEnable) { }

        /// <summary>
        /// The defaults allow negative and fractional input in every cell.
        /// </summary>
        protected virtual bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex) { return true; }

        protected virtual bool CanBeFractional(ListViewItem lviSelectedItem, int iSelSubItemIndex) { return true; }

        virtual public int GetNumberOfInternalSegments() { return 1; }

        virtual public int GetNumberOfInternalScriptParts() { return 1; }

        //do not change the call name or define parameters
        protected virtual void MakeCalculations() { }

        //do not change the call name or define parameters
        protected virtual void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue) { }

        /// <summary>
        /// Returns whether strNewValue is acceptable for the cell. KeyPress_Validating treats false
        /// as rejection, while Edit_Leave calls it but ignores the result.
        /// </summary>
        protected virtual bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue) { return false; }

        /// <summary>
        /// Maps '.' in stored numbers to the current separator, e.g. "1.5" becomes "1,5" where the
        /// separator is a comma; it has no effect when the separator is already '.'.
        /// </summary>
        protected string ConvertNDStoCurrentCulture(string NumberString)
        {
            return NumberString.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        }

        /// <summary>
        /// Inverse of the previous helper, used so saved values always use '.'.
        /// </summary>
        protected string ConvertNDStoEnglishCulture(string NumberString)
        {
            return NumberString.Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, ".");
        }

        public virtual string ActionScript
        {
            get { return ""; }
        }

        public virtual string ActionName
        {
            get { return ""; }
        }

        public virtual bool AcqInProgress
        {
            set { }
        }
        #endregion


        #region Common SaveLoad
        /// <summary>
        /// Keys are built from the grid name, a 1-based row number and a localised label. For
        /// example, row 2 of "Limits2" writes "Limits22,&lt;label&gt;". Because the labels are
        /// localised, saving happens only under the en-US UI culture and only for grids named
        /// Limits or Limits2.
        /// </summary>
        protected void SaveCommonLimits(ListView lv, PARFile2 PARFile)
        {
            if (Languages.Strings.Culture.Name == "en-US")
            {
                if (lv.Name == "Limits" || lv.Name == "Limits2")
                {
                    string tagname = lv.Name;
                    int num = 1;
                    foreach (ListViewItem lviShow in lv.Items)
                    {
                        PARFile.SetKeyValue(tagname + num.ToString() + "," + Languages.Strings.Limits /*"Limits"*/, lviShow.SubItems[0].Text);
                        PARFile.SetKeyValue(tagname + num.ToString() + "," + Languages.Strings.Direction /*"Direction"*/, lviShow.SubItems[1].Text);
                        // The value is stored with '.' as its separator, whatever the current
                        // culture.
                        PARFile.SetKeyValue(tagname + num.ToString() + "," + Languages.Strings.Value /*"Value"*/, ConvertNDStoEnglishCulture(lviShow.SubItems[2].Text));
                        num++;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of SaveCommonLimits with the same keys and conditions. Rows are matched by
        /// position, so the grid must have the same row order as when it was saved.
        /// </summary>
        protected void LoadCommonLimits(ListView lv, PARFile2 PARFile)
        {
            if (Languages.Strings.Culture.Name == "en-US")
            {
                string LimitsTag = "";
                if (lv.Name == "Limits" || lv.Name == "Limits2")
                {
                    LimitsTag = lv.Name;
                    int num = 1;
                    foreach (ListViewItem lviShow in lv.Items)
                    {
                        // Errors are swallowed per row. If a later key is missing, the subitems
                        // already read stay updated, and the remaining rows are still tried.
                        try
                        {
                            lviShow.SubItems[0].Text = PARFile.GetKeyValue(LimitsTag + num.ToString() + "," + Languages.Strings.Limits /*"Limits"*/);
                            lviShow.SubItems[1].Text = PARFile.GetKeyValue(LimitsTag + num.ToString() + "," + Languages.Strings.Direction /*"Direction"*/);
                            lviShow.SubItems[2].Text = ConvertNDStoCurrentCulture(PARFile.GetKeyValue(LimitsTag + num.ToString() + "," + Languages.Strings.Value /*"Value"*/));
                        }
                        catch (Exception)
                        {
                        }
                        num++;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a text summary with one line per row, each starting with two spaces and ending in
        /// "\n".
        /// </summary>
        protected string GetCommonParameters(ListView lv)
        {
            string Parameters = "";

            if (lv.Name == "Limits" || lv.Name == "Limits2")
            {
                string LimitsTag = lv.Name;
                foreach (ListViewItem lviShow in lv.Items)
                {
                    // Limit rows set to "None" are omitted; other rows print as "<first column
                    // header> = <limit> <direction> <value>".
                    if (lviShow.SubItems[0].Text != "None")
                    {
                        Parameters += "  " + lv.Columns[0].Text + " = " + lviShow.SubItems[0].Text + " " + lviShow.SubItems[1].Text + " " + lviShow.SubItems[2].Text + "\n";
                    }
                }
            }
            else
            {
                foreach (ListViewItem lviShow in lv.Items)
                {
                    // Other grids print "<name> = <value>" from their first two columns.
                    Parameters += "  " + lviShow.SubItems[0].Text + " = " + lviShow.SubItems[1].Text + "\n";
                }
            }

            return Parameters;
        }

        public string ParentNode
        {
            get { return m_strParentNode; }
            set { m_strParentNode = value; }
        }

        #endregion

        #region EventHandling

        /// <summary>
        /// Walks the columns, accumulating their widths into x offsets. For example, with widths
        /// 100 and 80, x=130 falls in column 1, spanning 100..180. Both edges are exclusive, so a
        /// click exactly on a border misses. Only rows drawn in SystemColors.WindowText can be hit,
        /// so rows shown in another colour are not editable.
        /// </summary>
        protected Rectangle FindHitBounds(ListView lv, int iMouseX, int iMouseY, ref ListViewItem lviSel, ref int iSelSubItem)
        {

            foreach (ListViewItem lvi in lv.Items)
            {
                int Count = 0;
                int iXOffset = 0;
                int iRight;

                foreach (ColumnHeader lvc in lv.Columns)
                {
                    iRight = iXOffset + lvc.Width;
                    if ((iMouseX > iXOffset) && (iMouseX < iRight))
                    {
                        if ((iMouseY > lvi.Bounds.Top) && (iMouseY < lvi.Bounds.Bottom) && (lvi.ForeColor == SystemColors.WindowText))
                        {
                            Rectangle rect = new Rectangle(iXOffset, lvi.Bounds.Top, iRight - iXOffset, lvi.Bounds.Height);

                            // On a hit, both the ref parameters and the shared selection fields
                            // are set. On a miss, an empty rectangle is returned and nothing is
                            // written.
                            m_lviSelItem = lviSel = lvi;
                            m_iSelSubItemIndex = iSelSubItem = Count;
                            return rect;
                        }
                    }
                    iXOffset = iRight;
                    Count++;
                }
            }
            return (new Rectangle(0, 0, 0, 0));
        }

        protected void EnsureTextBoxIsClosed()
        {
            if (t != null)
            {
                t.Dispose();
            }
        }

        /// <summary>
        /// Opens the editor for the clicked cell; any exception, such as a row with no Tag or a Tag
        /// with too few fields, is swallowed and no editor appears.
        /// </summary>
        protected void HandleClick(object sender, EventArgs e)
        {
            int Count;
            ListViewItem lviShow;
            try
            {
                Count = -1;
                lviShow = null;
                Rectangle Rect;

                Rect = FindHitBounds((ListView)sender, m_iX, m_iY, ref lviShow, ref Count);
                if ((lviShow == null) || (m_iSelSubItemIndex < 0) || (m_lviSelItem == null))
                {
                    return;
                }
                // The Tag holds one type code per column separated by '~', indexed by the selected
                // column; "0~2", for instance, gives code 0 for column 0 and 2 for column 1.
                string[] typearray = (lviShow.Tag.ToString()).Split(new char[] { '~' });
                switch (Convert.ToInt32(typearray[m_iSelSubItemIndex]))
                {
                    case ((int)ListType.Text):
                        {
                            // Kept in t so EnsureTextBoxIsClosed can dispose it later.
                            t = new TextBox();//create text box if list box is not used for interactive change
                            t.Parent = (ListView)sender;//textbox belongs to list view
                            t.Location = new System.Drawing.Point(Rect.Location.X + 1, Rect.Location.Y);
                            t.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
                            t.BackColor = Color.Yellow;
                            t.ForeColor = Color.Blue;
                            t.BorderStyle = System.Windows.Forms.BorderStyle.None;
                            t.Focus();
                            t.AcceptsTab = true;
                            t.AcceptsReturn = true;
                            t.Name = "EditText";
                            t.Text = lviShow.SubItems[Count].Text;
                            // Captured before any typing so that Edit_Leave can fall back to it.
                            strLastText = t.Text;
                            t.SelectAll();
                            t.Leave += new System.EventHandler(Edit_Leave);
                            t.Validating += new System.ComponentModel.CancelEventHandler(this.Edit_Validating);
                            t.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPress_Validating);
                            t.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Edit_KeyDown);
                            t.Size = new System.Drawing.Size(Rect.Width, Rect.Height);
                            t.Show();//show textbox
                            break;
                        }
                    case ((int)ListType.ListBox):
                        {
                            ListBox ListB;
                            ListB = new ListBox();
                            // Starts at zero size and is sized only after LoadListBox has filled
                            // it, so its height matches the item count.
                            ListB.Size = new System.Drawing.Size(0, 0);
                            // Parenting to this control lets the list extend beyond the ListView's
                            // area; its location must therefore be in this control's coordinates.
                            ListB.Parent = this; //making user control the parent to the listbox for better boundary issues
                            ListB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
                            ListB.BackColor = Color.LightGoldenrodYellow;
                            ListB.ForeColor = Color.Blue;
                            ListB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                            ListB.Focus();
                            ListB.BringToFront();
                            LoadListBox((ListView)sender, lviShow, ListB);
                            // The handlers are attached after LoadListBox, so filling the list
                            // raises no selection-change call.
                            ListB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.List_KeyDown);
                            ListB.Leave += new System.EventHandler(this.List_Leave);
                            ListB.MouseUp += new System.Windows.Forms.MouseEventHandler(this.List_MouseUp);
                            ListB.SelectedIndexChanged += new System.EventHandler(this.List_SelChange);
                            ListB.LostFocus += new System.EventHandler(this.List_LostFocus);
                            // Converts the cell's bottom-left corner from ListView coordinates to
                            // this control's coordinates through screen coordinates.
                            Point LBPoint = this.PointToClient(((ListView)sender).PointToScreen(new Point(Rect.Location.X, Rect.Location.Y + Rect.Height)));
                            // If the list and a 10-pixel margin would pass this control's bottom
                            // edge, it is moved up. For example, with ItemHeight 13, 8 items, Y
                            // 200 and a height of 300, 200+117+10 exceeds 300, so the list goes up
                            // by 7*13 to Y 109, or to 0 if that would be negative. Fewer than 5
                            // items shift up by their full count.
                            if ((LBPoint.Y + ((ListB.Items.Count + 1) * ListB.ItemHeight) + 10) > this.Bounds.Bottom - this.Bounds.Y)
                            {
                                if (ListB.Items.Count < 5)
                                {
                                    ListB.Location = new System.Drawing.Point(LBPoint.X, LBPoint.Y - (ListB.Items.Count) * ListB.ItemHeight);
                                }
                                else
                                {
                                    int height = (ListB.Items.Count - 1) * ListB.ItemHeight;
                                    if ((LBPoint.Y - height) < 0)
                                    {
                                        ListB.Location = new System.Drawing.Point(LBPoint.X, 0);
                                    }
                                    else
                                    {
                                        ListB.Location = new System.Drawing.Point(LBPoint.X, LBPoint.Y - height);
                                    }
                                }
                            }
                            else
                            {
                                ListB.Location = LBPoint;
                            }
                            // One pixel narrower than the cell, and tall enough for one row more
                            // than the item count.
                            ListB.Size = new System.Drawing.Size(Rect.Width - 1, ((ListB.Items.Count + 1) * ListB.ItemHeight));
                            ListB.Show();
                            break;
                        }
                    case ((int)ListType.Apps):
                        {
                            // The dialog opens in the folder stored under the current user's
                            // "ActionAppFolder" value; CreateSubKey opens the key or creates it if
                            // absent.
                            OpenFileDialog m_dlgOpenFile = new OpenFileDialog();
                            RegistryKey rkSoftware = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
                            m_dlgOpenFile.InitialDirectory = Convert.ToString(rkSoftware.GetValue("ActionAppFolder"));
                            m_dlgOpenFile.Title = "Choose Application to Run";
                            m_dlgOpenFile.Filter = "Application Files (*.*)|*.*";

                            // Only a confirmed choice updates the remembered folder and reaches
                            // SetChosenFilePath; cancelling changes nothing.
                            if (m_dlgOpenFile.ShowDialog(this) == DialogResult.OK)
                            {
                                rkSoftware.SetValue("ActionAppFolder", Path.GetDirectoryName(m_dlgOpenFile.FileName));	// save folder used for next file dialog
                                SetChosenFilePath(m_dlgOpenFile.FileName);
                            }
                            rkSoftware.Close();
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }

        }

        protected virtual void SetChosenFilePath(string strFilePath)
        {
        }

        #endregion

        public virtual string ValidateParameters()
        {
            return "";
        }

        public virtual bool CanStart(out string errorMessage)
        {
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Returns false for every range in this class.
        /// </summary>
        public bool IsCurrentRangeValid(string CurrentRange)
        {
            return false;
        }
        #region Auto-Clone
        /// <summary>
        /// Copies every cell's text from source into this control, matching grids, rows and
        /// subitems by index. Despite their names, sourceControl and sourceItem belong to this
        /// control and targetItem belongs to source. source must have at least as many grids, rows
        /// and subitems, or the indexing throws.
        /// </summary>
        public virtual void MakeItSimilarTo(ActionUI source)
        {
            if (source == null) return;
            for (int i = 0; i < m_capabilities.Count; i++)
            {
                var sourceControl = m_capabilities[i];
                for (int j = 0; j < sourceControl.Items.Count; j++)
                {
                    var sourceItem = sourceControl.Items[j];
                    var targetItem = source.m_capabilities[i].Items[j];
                    if (!string.Equals(sourceItem.SubItems[0].Text, targetItem.SubItems[0].Text))
                    {
                        // The first-column change is routed through both list hooks, with a new
                        // ListBox carrying the value as Text, so the derived class reacts as if
                        // the user had picked it.
                        ListBoxSelChange(sourceItem.SubItems[0].Text, new ListBox { Text = targetItem.SubItems[0].Text });
                        sourceItem.SubItems[0].Text = targetItem.SubItems[0].Text;
                        ListBoxLostFocus(sourceItem.SubItems[0].Text, new ListBox { Text = targetItem.SubItems[0].Text });
                    }
                    for (int k = 1; k < sourceItem.SubItems.Count; k++)
                    {
                        if (!string.Equals(sourceItem.SubItems[k].Text, targetItem.SubItems[k].Text))
                        {
                            // For other columns, only rows tagged "0~2" go through the hooks,
                            // called with the row's property name; other rows just get the text.
                            if (sourceItem.Tag != null && string.Equals(sourceItem.Tag.ToString(), "0~2"))
                            {
                                ListBoxSelChange(sourceItem.SubItems[0].Text, new ListBox { Text = targetItem.SubItems[k].Text });
                                sourceItem.SubItems[k].Text = targetItem.SubItems[k].Text;
                                ListBoxLostFocus(sourceItem.SubItems[0].Text, new ListBox { Text = targetItem.SubItems[k].Text });
                            }
                            else
                            {
                                sourceItem.SubItems[k].Text = targetItem.SubItems[k].Text;
                            }
                        }
                    }
                }
            }
            // Called once after all cells are copied, so derived classes can refresh dependent
            // values.
            this.UpdateProperties();
        }
        #region Versa3/STAT.exe Functions (AutoCloned)
        public virtual void SetParameters(double dTimePerPoint, int iTotalPoints, int iCycles)
        {
        }

        public virtual void AdjustChildWindowsHeight()
        {
        }

        public virtual void UpdateProperties()
        {
        }

        /// <summary>
        /// Derived classes must fill lb for the clicked row; the base only shows a message, which
        /// leaves the drop-down empty.
        /// </summary>
        protected virtual void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            MessageBox.Show("LoadListBox function MUST BE OVERRIDEN");
        }

        protected void RaisePointsAndTimePerPointUpdatedEvent()
        {
            // Skipped when nothing is subscribed.
            if (ParametersUpdated != null)
            {
                this.ParametersUpdated();
            }
        }
        #endregion
        #endregion

        #region Validation
        /// <summary>
        /// The base returns the requested range unchanged.
        /// </summary>
        public virtual string DetermineCurrentRange(string strRequested)
        {
            return strRequested;
        }

        /// <summary>
        /// The base suggests graph type index 0 only.
        /// </summary>
        virtual public int[] DefaultGraphTypeIndex()
        {
            int[] iTypes = { 0 };
            return iTypes;
        }
        #endregion

        public virtual int Cycles()
        {
            return 1;
        }

        /// <summary>
        /// Reassigning the limits re-runs the InstrumentLimts setter, which picks the first voltage
        /// range or the limits' min and max. UpdateProperties then lets the derived class refresh
        /// its display.
        /// </summary>
        public virtual void UpdateLimits(VersaStatLimits.Limits limits)
        {
            InstrumentLimts = limits;
            this.UpdateProperties();
        }
    }
}
