/*
 * Provides the settings panel for an open-circuit energy action. Four list views hold the scan,
 * instrument, cell and limit values as sub-item text, and most members read or write that text by
 * fixed row and column index. The constructor fills the rows from a PAR file, SaveToFile writes
 * them back, ActionScript turns them into one EDCStat command string, and GetParameters turns them
 * into report text. The protected overrides validate and react to single-value edits, and numeric
 * edits recompute the derived point counts in MakeAnyCalculations. Numbers are shown in the
 * current culture, but they are stored and sent in English form, and PAR keys are resolved while
 * Strings is set to en-US.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

using VersaStatLimits;
using PowerSTAT.Languages;
using static VersaStatCommonDefinitions;

namespace PowerSTAT
{
    public partial class ActionUIEnergyOpenCircuit : ActionUI
    {

        /// <summary>
        /// Builds the panel and loads its values from PARFile. All loading sits in one try with an
        /// empty catch. If any step fails, every later row keeps its designer default and
        /// construction still completes.
        /// </summary>
        public ActionUIEnergyOpenCircuit(Device _Device, VersaStatLimits.Limits limits, string strParentNode, PARFile2 PARFile)
            : base(_Device, limits, strParentNode, PARFile)
        {

            // InitializeComponent must run first, because every later step indexes into the rows
            // it creates.
            InitializeComponent();
            // Row labels are localized before the culture switch, so they show the user's language
            // while the key lookups below use English names.
            LocalLanguageSupport();

            //temporarily switch language to english for new project 
            CultureInfo OriginalLanguage = PowerSTAT.Languages.Strings.Culture;
            // Setting Strings.Culture to en-US makes each Strings.X property below return its
            // English text, which is used as the PAR key. The original culture is restored after
            // the catch, so it is also restored when loading fails.
            PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            try
            {

                // For PMC200 devices the three filter rows and the bandwidth row start from the
                // limits' default entries. Rows 5 to 7 are skipped when the file is read below, so
                // those filters keep these defaults.
                if (m_ParentDevice.PMC200)
                {
                    InstrumentProperties.Items[5].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex] ;
                    InstrumentProperties.Items[6].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex] ;
                    InstrumentProperties.Items[7].SubItems[1].Text = limits.Filters[limits.FiltersDefaultIndex];
                    InstrumentProperties.Items[8].SubItems[1].Text = limits.BandwidthLimits[limits.BandwidthLimitsDefaultIndex];
                }

                // Limits whose Name contains BRILAVEL4000 get Single Ended in the electrometer row
                // before the file value is read.
                if (limits.Name.Contains("BRILAVEL4000"))
                {
                    InstrumentProperties.Items[3].SubItems[1].Text = "Single Ended";
                }

                // A stored bandwidth of 1MHz is rewritten in the PAR file itself as High Speed.
                // The bandwidth row filled further down therefore shows High Speed.
                if ((limits.Name.Contains("BRILAVEL4000")) && (PARFile.GetKeyValue(Strings.BandwidthLimit) == "1MHz"))
                {
                    PARFile.SetKeyValue(Strings.BandwidthLimit,  "High Speed");
                }

                // Rows are filled by position, so these indexes must follow the designer's row
                // order: time per point, duration, drift rate, resolution, delta E, then the
                // minimum and maximum point counts.
                ScanProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.TimePerPointS);
                ScanProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue(Strings.DurationS);
                ScanProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.DriftRateMVMin);
                ScanProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.DeltaResolution);
                ScanProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.DeltaE_mV);
                ScanProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.MinTotalPoints);
                ScanProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.MaxTotalPoints);

                InstrumentProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CurrentRange);
                // Voltage range uses a literal key and its own try. If this lookup throws, the row
                // keeps +/-6V and loading carries on.
                try
                {
                    InstrumentProperties.Items[1].SubItems[1].Text = PARFile.GetKeyValue("VoltageRange");
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[2].SubItems[1].Text = PARFile.GetKeyValue(Strings.AcquisitionMode);
                InstrumentProperties.Items[3].SubItems[1].Text = PARFile.GetKeyValue(Strings.ElectrometerMode);
                InstrumentProperties.Items[4].SubItems[1].Text = PARFile.GetKeyValue(Strings.EResolution);
                // Skipped on PMC200, which keeps the default filters set above. The E2 filter has
                // its own try, so a failing lookup leaves only that row unchanged.
                if (!m_ParentDevice.PMC200)
                {
                InstrumentProperties.Items[5].SubItems[1].Text = PARFile.GetKeyValue(Strings.EFilter);
                try
                {
                    InstrumentProperties.Items[6].SubItems[1].Text = PARFile.GetKeyValue(Strings.E2Filter);
                }
                catch (Exception)
                {
                }
                InstrumentProperties.Items[7].SubItems[1].Text = PARFile.GetKeyValue(Strings.IFilter);
                }
                // Runs for every device, so on PMC200 the file value replaces the default
                // bandwidth set above.
                InstrumentProperties.Items[8].SubItems[1].Text = PARFile.GetKeyValue(Strings.BandwidthLimit);
                InstrumentProperties.Items[9].SubItems[1].Text = PARFile.GetKeyValue(Strings.LCIBandwidthLimit);

                CellProperties.Items[0].SubItems[1].Text = PARFile.GetKeyValue(Strings.CellToUse);

                LoadCommonLimits(Limits, PARFile);

            }
            catch (Exception)
            {
            }
            // The decimal rows 0, 1, 2 and 4 are then reformatted for the user's culture.
            // Resolution and the point counts are whole numbers and stay as read.
            PowerSTAT.Languages.Strings.Culture = OriginalLanguage;

            //convert numeric values to selected language
            ScanProperties.Items[0].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[0].SubItems[1].Text);
            ScanProperties.Items[1].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[1].SubItems[1].Text);
            ScanProperties.Items[2].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[2].SubItems[1].Text);
            ScanProperties.Items[4].SubItems[1].Text = ConvertNDStoCurrentCulture(ScanProperties.Items[4].SubItems[1].Text);

            // Without six-wire measurement the E2 filter row is only greyed out. Its value is
            // still read, saved and sent.
            if (!m_ParentDevice.Has6WireMeasurement)
            {
                InstrumentProperties.Items[6].SubItems[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[6].SubItems[1].ForeColor = Color.DimGray;
            }

            ActionId = ACTIONID.ENERGYOPENCIRCUIT;
            //capabilities
            m_capabilities.Add(ScanProperties);
            m_capabilities.Add(CellProperties);
            m_capabilities.Add(InstrumentProperties);
            m_capabilities.Add(Limits);

        }

        /// <summary>
        /// Sets column headers and row labels from Strings in the current culture.
        /// InstrumentProperties row 1 is skipped, so its label stays the designer text Voltage
        /// Range, the literal that ListBoxSelChange tests for. The other labels come from the same
        /// resource strings that CanBeNegative, CheckLimits and CheckLimitsOnEditLeave compare
        /// against. The labels and those checks must therefore use the same culture.
        /// </summary>
        void LocalLanguageSupport()
        {
            ScanProperties.Columns[0].Text = PowerSTAT.Languages.Strings.ScanProperties;
            ScanProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;

            ScanProperties.Items[0].Text = PowerSTAT.Languages.Strings.TimePerPointS;
            ScanProperties.Items[1].Text = PowerSTAT.Languages.Strings.DurationS;
            ScanProperties.Items[2].Text = PowerSTAT.Languages.Strings.DriftRateMVMin;
            ScanProperties.Items[3].Text = PowerSTAT.Languages.Strings.DeltaResolution;
            ScanProperties.Items[4].Text = PowerSTAT.Languages.Strings.DeltaE_mV;
            ScanProperties.Items[5].Text = PowerSTAT.Languages.Strings.MinTotalPoints;
            ScanProperties.Items[6].Text = PowerSTAT.Languages.Strings.MaxTotalPoints;

            InstrumentProperties.Columns[0].Text = PowerSTAT.Languages.Strings.InstrumentProperties;
            InstrumentProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;

            InstrumentProperties.Items[0].Text = PowerSTAT.Languages.Strings.CurrentRange;
            InstrumentProperties.Items[2].Text = PowerSTAT.Languages.Strings.AcquisitionMode;
            InstrumentProperties.Items[3].Text = PowerSTAT.Languages.Strings.ElectrometerMode;
            InstrumentProperties.Items[4].Text = PowerSTAT.Languages.Strings.EResolution;
            InstrumentProperties.Items[5].Text = PowerSTAT.Languages.Strings.EFilter;
            InstrumentProperties.Items[6].Text = PowerSTAT.Languages.Strings.E2Filter;
            InstrumentProperties.Items[7].Text = PowerSTAT.Languages.Strings.IFilter;
            InstrumentProperties.Items[8].Text = PowerSTAT.Languages.Strings.BandwidthLimit;
            InstrumentProperties.Items[9].Text = PowerSTAT.Languages.Strings.LCIBandwidthLimit;

            CellProperties.Columns[0].Text = PowerSTAT.Languages.Strings.CellProperties;
            CellProperties.Columns[1].Text = PowerSTAT.Languages.Strings.Value;

            CellProperties.Items[0].Text = PowerSTAT.Languages.Strings.CellToUse;

            Limits.Columns[0].Text = PowerSTAT.Languages.Strings.Limits;
            Limits.Columns[1].Text = PowerSTAT.Languages.Strings.Direction;
            Limits.Columns[2].Text = PowerSTAT.Languages.Strings.Value;

        }
        /// <summary>
        /// The Click handlers on all four views forward to the shared HandleClick.
        /// </summary>
        private void ScanProperties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        /// <summary>
        /// MouseDown fires before Click, so the press position is stored in m_iX/m_iY before
        /// HandleClick runs. All four views write the same pair of fields.
        /// </summary>
        private void ScanProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void InstrumentProperties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void InstrumentProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void Limits_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void Limits_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        private void CellProperties_Click(object sender, EventArgs e)
        {
            HandleClick(sender, e);
        }

        private void CellProperties_MouseDown(object sender, MouseEventArgs e)
        {
            m_iX = e.X;
            m_iY = e.Y;
        }

        //this function must be called to adjust childwindows heights after language switch
        public override void AdjustChildWindowsHeight()
        {
            //Limits
            Limits.Size = new Size(Limits.Width, Limits.Items[Limits.Items.Count - 1].Bounds.Bottom + 5);

            //CellProperties
            CellProperties.Location = new Point(CellProperties.Location.X, Limits.Bottom + 5);
            // Each view's height becomes its last row's bottom edge plus 5 pixels. CellProperties
            // is placed 5 pixels below Limits, so Limits must be resized before this line.
            CellProperties.Size = new Size(CellProperties.Width, CellProperties.Items[CellProperties.Items.Count - 1].Bounds.Bottom + 5);

            //InstrumentProperties
            InstrumentProperties.Size = new Size(InstrumentProperties.Width, InstrumentProperties.Items[InstrumentProperties.Items.Count - 1].Bounds.Bottom + 5);

            //ScanProperties
            ScanProperties.Size = new Size(ScanProperties.Width, ScanProperties.Items[ScanProperties.Items.Count - 1].Bounds.Bottom + 5);
        }

        /// <summary>
        /// Always returns a one-element array holding 2.
        /// </summary>
        public override int[] DefaultGraphTypeIndex()
        {
            int[] temp = { 2 };
            return temp;
        }

        /// <summary>
        /// Setter only. The panel is enabled only when no acquisition is running and
        /// Administration.CanModifyProperties() allows edits; otherwise it is disabled.
        /// </summary>
        public override bool  AcqInProgress
        {
            set
            {
                if ((value == false) && Administration.CanModifyProperties())
                {
                    Enabled = true;
                }
                else
                {
                    Enabled = false;
                }
            }
        }
        


        /// <summary>
        /// Shows or hides the instrument, limits and cell views together. ScanProperties stays
        /// visible in both modes.
        /// </summary>
        public override void Advanced(bool bEnable)
        {
            if (bEnable)
            {
                InstrumentProperties.Visible = true;
                Limits.Visible = true;
                CellProperties.Visible = true;
            }
            else
            {
                InstrumentProperties.Visible = false;
                Limits.Visible = false;
                CellProperties.Visible = false;
            }
        }

        /// <summary>
        /// Builds one EDCStat(...) command. Its comma-separated arguments are positional, so their
        /// order must not change, and fixed literals fill the arguments this action does not use.
        /// Decimal texts are converted to English form. The last argument, voltage range, has no
        /// trailing comma before the closing parenthesis.
        /// </summary>
        public override string ActionScript
        {
            get
            {
                string strBuffer = "";

                strBuffer += ("EDCStat" + "(");
                strBuffer += ( "PSTAT") + ",";				//instrument
                strBuffer += ( "0") + ",";					//bias correction
                strBuffer += ( "NONE") + ",";					//bias correction item
                strBuffer += ( "0") + ",";					//bias correction limit (a or v)
                strBuffer += ("NONE") + ",";				//expected sample
                strBuffer += ("0") + ",";					//expected sample limit(a or v)
                strBuffer += ("0") + ",";					//autoexpected rise
                strBuffer += ("0") + ",";					//max step rise	
                strBuffer += ("0") + ",";						//quiet time
                strBuffer += ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text) + ",";//time per point
                strBuffer += ("0") + ",";						//start i
                strBuffer += ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text) + ",";//duration
                // Resolution is appended as shown, without culture conversion, because CheckLimits
                // only accepts whole numbers for it.
                strBuffer += ScanProperties.Items[3].SubItems[1].Text + ",";		//resolution
                // Delta E is shown in mV but sent in V. The current-culture text is parsed and
                // divided by 1000, so 10 becomes 0.01, and the result is then converted to English
                // form. Text that does not parse throws out of this getter.
                double dE = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text) / 1000.0f;
                strBuffer += ConvertNDStoEnglishCulture(dE.ToString()) + ",";	//delta e
                strBuffer += ("0") + ",";					//min stepwidth
                strBuffer += ("0") + ",";					//max stepwidth

                // The current range text is mapped through DetermineCurrentRange instead of being
                // sent as displayed.
                strBuffer += (DetermineCurrentRange(InstrumentProperties.Items[0].SubItems[1].Text) + ",");		//current range
                // The display choice Auto is sent as AVERAGE; any other mode is sent as its row
                // text.
                if (InstrumentProperties.Items[2].SubItems[1].Text == "Auto")
                {
                    strBuffer += ("AVERAGE,");	//acquisition mode
                }
                else
                {
                    strBuffer += (InstrumentProperties.Items[2].SubItems[1].Text + ",");	//acquisition mode
                }
                strBuffer += (InstrumentProperties.Items[3].SubItems[1].Text + ",");	//electrometer mode
                strBuffer += (InstrumentProperties.Items[4].SubItems[1].Text + ",");	//e resolution
                strBuffer += (InstrumentProperties.Items[5].SubItems[1].Text + ",");	//e filter
                strBuffer += (InstrumentProperties.Items[6].SubItems[1].Text + ",");	//e2 filter
                strBuffer += (InstrumentProperties.Items[7].SubItems[1].Text + ",");	//i filter
                strBuffer += (InstrumentProperties.Items[8].SubItems[1].Text + ",");	//bandwidth limit
                strBuffer += (InstrumentProperties.Items[9].SubItems[1].Text + ",");	//lci bandwidth limit
                strBuffer += ("DISABLED,");					//ir Comp Enable
                strBuffer += ("0" + ",");					//min resistance
                strBuffer += ("NO" + ",");					//report last overload
                // The first limit group comes from the single Limits row: limit type, direction
                // and value.
                strBuffer += FixupLimitText(Limits.Items[0].SubItems[0].Text) + ",";						//limit
                strBuffer += Limits.Items[0].SubItems[1].Text + ",";							//direction
                strBuffer += ConvertNDStoEnglishCulture(Limits.Items[0].SubItems[2].Text) + ",";							//limit value
                // Any drift-rate text other than exactly 0 adds a second limit, DRIFTRATE < rate;
                // the text 0 sends NONE < 0 instead. The test compares text, so 0.0 still takes
                // the DRIFTRATE path, with a zero value.
                if (this.ScanProperties.Items[2].SubItems[1].Text != "0")
                {
                    strBuffer += ("DRIFTRATE" + ",");						//limit
                    strBuffer += ("<" + ",");							//direction
                    strBuffer += ConvertNDStoEnglishCulture(this.ScanProperties.Items[2].SubItems[1].Text) + ",";							//limit value
                }
                else 
                {
                    strBuffer += ("NONE" + ",");						//limit
                    strBuffer += ("<" + ",");							//direction
                    strBuffer += ("0" + ",");						//limit value						
                }
                strBuffer += ("NO" + ",");							//reserved
                strBuffer += (CellProperties.Items[0].SubItems[1].Text + ",");	//cell to use
                strBuffer += ("NO" + ",");							//enableADCQueueLimit
                strBuffer += (InstrumentProperties.Items[1].SubItems[1].Text);	//voltage range
                strBuffer += (")");
                
                return strBuffer;
                
            }
        }
        /// <summary>
        /// Recomputes the derived rows from the four scan values. It first lowers resolution when
        /// each sub-step would be shorter than InstrumentLimts.MinStepWidth, then sets the minimum
        /// and maximum point counts. Values are parsed in the current culture. A parse failure, or
        /// Convert.ToUInt64 overflowing on a negative or non-finite quotient (such as time per
        /// point 0), throws to the caller.
        /// </summary>
        void MakeAnyCalculations()
        {
            double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
            double dDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
            double dResolution = Convert.ToDouble(ScanProperties.Items[3].SubItems[1].Text);
            double dDeltaE = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text);

            // Clamp example: with time per point 1 s, resolution 10 and a minimum step of 0.2 s,
            // 1/10 = 0.1 is below 0.2, so resolution becomes floor(1/0.2) = 5.
            if (dResolution > 1 && dTimePerPoint / dResolution < InstrumentLimts.MinStepWidth)
            {
                //adjust dStepResolution
                dResolution = Math.Floor(dTimePerPoint / InstrumentLimts.MinStepWidth);
                ScanProperties.Items[3].SubItems[1].Text = dResolution.ToString();
            }

            // With resolution above 1 and a positive delta E, min = duration/time per point + 1
            // and max = duration/time per point × resolution. The defaults of 10 s, 1 s and 10
            // give 11 and 100. Otherwise both counts are duration/time per point, which is 10 for
            // the defaults. Convert.ToUInt64 rounds to the nearest integer, with halves going to
            // even.
            if ((dResolution > 1) && (dDeltaE > 0))
            {
                ScanProperties.Items[5].SubItems[1].Text = (Convert.ToUInt64(dDuration / dTimePerPoint + 1)).ToString();
                ScanProperties.Items[6].SubItems[1].Text = (Convert.ToUInt64(dDuration / dTimePerPoint * dResolution)).ToString();
            }
            else
            {
                ScanProperties.Items[5].SubItems[1].Text = (Convert.ToUInt64(dDuration / dTimePerPoint)).ToString();
                ScanProperties.Items[6].SubItems[1].Text = ScanProperties.Items[5].SubItems[1].Text;
            }
        }

        /// <summary>
        /// Time per point, resolution, delta E and duration must not be negative; every other row,
        /// drift rate included, may be. Rows are matched by their label against Strings in the
        /// current culture.
        /// </summary>
        protected override bool CanBeNegative(ListViewItem lviSelectedItem, int iSelSubItemIndex)
        {
            if ((lviSelectedItem.Text ==  Strings.TimePerPointS) ||(lviSelectedItem.Text ==  Strings.DeltaResolution) || (lviSelectedItem.Text ==  Strings.DeltaE_mV) ||
                (lviSelectedItem.Text ==  Strings.DurationS))
            {
                return false;
            }
            return true;    
        }

        /// <summary>
        /// Returns false in three cases: a resolution that is not a whole number, a resolution that
        /// makes time per point / resolution fall below MinStepWidth, or a delta E whose volt value
        /// exceeds |MinAppliedPotential| + MaxAppliedPotential. Any exception, including text that
        /// does not parse, is caught, and the value is accepted.
        /// </summary>
        protected override bool CheckLimits(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            try
            {
                double newValue = Convert.ToDouble(strNewValue);
                if (lviSelectedItem.Text ==  Strings.DeltaResolution)
                {
                    if ((newValue % 1) != 0)
                    {
                        return false;
                    }
                    //adjust dStepResolution
                    double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                    // With time per point 1 and a minimum step of 0.2 s, 5 passes (0.2) and 6
                    // fails (about 0.167).
                    if ((dTimePerPoint / newValue) < InstrumentLimts.MinStepWidth)
                    {
                        return false;
                    }
                }
                else if (lviSelectedItem.Text ==  Strings.DeltaE_mV)
                {
                    // Delta E is in mV. With a span of 12 V, 12000 passes and 12001 fails.
                    if ((newValue / 1000.0) > (Math.Abs(MinAppliedPotential) + MaxAppliedPotential))
                    {
                        return false;
                    }
                }

                // MakeAnyCalculations reads the row texts, not strNewValue.
                MakeAnyCalculations();
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Corrects related rows when editing of a value ends, then recomputes the point counts.
        /// strNewValue is parsed without a catch, so text that does not parse throws to the caller.
        /// </summary>
        protected override void CheckLimitsOnEditLeave(ListViewItem lviSelectedItem, int iSelSubItemIndex, string strNewValue)
        {
            double newValue = Convert.ToDouble(strNewValue);
            if (lviSelectedItem.Text ==  Strings.TimePerPointS)
            {
                // Time per point below MinStepWidth is raised to that minimum and written with up
                // to nine decimals. Duration is then raised if it is shorter than one point.
                if (newValue < InstrumentLimts.MinStepWidth)
                {
                    newValue = InstrumentLimts.MinStepWidth;
                    //update box
                    ScanProperties.Items[0].SubItems[1].Text = InstrumentLimts.MinStepWidth.ToString("0.#########");
                }
                double dDuration = Convert.ToDouble(ScanProperties.Items[1].SubItems[1].Text);
                if (dDuration < newValue)
                {//update
                    ScanProperties.Items[1].SubItems[1].Text = newValue.ToString();
                }
            }
            else if (lviSelectedItem.Text ==  Strings.DeltaE_mV)
            {
                // A delta E strictly between 0 and 1 mV becomes 1. Exactly 0 is kept, which turns
                // sub-stepping off in MakeAnyCalculations.
                if ((newValue > 0) && (newValue < 1))
                {
                    ScanProperties.Items[4].SubItems[1].Text = "1"; 
                }
            }
            else if (lviSelectedItem.Text ==  Strings.DurationS)
            {
                // A duration shorter than time per point is raised to match it, so duration/time
                // per point is at least 1.
                double dTimePerPoint = Convert.ToDouble(ScanProperties.Items[0].SubItems[1].Text);
                if (newValue < dTimePerPoint)
                {//update
                    ScanProperties.Items[1].SubItems[1].Text = (dTimePerPoint).ToString();
                }
            }

            MakeAnyCalculations();
        }

        /// <summary>
        /// Only the Voltage Range row, matched by its literal label, needs follow-up work after a
        /// list choice.
        /// </summary>
        protected override void ListBoxSelChange(string strProperty, ListBox lb)
        {
            if (strProperty ==  "Voltage Range")
            {
                // VoltageRange is set first, so the applied-potential span tested next is read
                // after the change. A delta E above the span is cut to span × 1000 mV and written
                // in the current culture to match the display.
                VoltageRange = lb.Text;

                //adjust deltaE if needed
                double newDeltaEValue = Convert.ToDouble(ScanProperties.Items[4].SubItems[1].Text);
                if ((newDeltaEValue / 1000.0) > (Math.Abs(MinAppliedPotential) + MaxAppliedPotential))
                {
                    ScanProperties.Items[4].SubItems[1].Text = ((Math.Abs(MinAppliedPotential) + MaxAppliedPotential) * 1000.0).ToString(CultureInfo.CurrentCulture);
                }
            }
        }

        /// <summary>
        /// Fills the drop-down for the clicked cell. InstrumentProperties chooses by row index,
        /// which must match the designer row order. Limits chooses by column via
        /// m_iSelSubItemIndex: 0 is the limit type, 1 is the direction, and the value column gets
        /// no list. CellProperties has only row 0.
        /// </summary>
        protected override void LoadListBox(ListView lv, ListViewItem lvi, ListBox lb)
        {
            if (lv.Name ==  "InstrumentProperties")
            {
                switch (lvi.Index)
                {
                    case 0:
                        {
                            foreach (string str in InstrumentLimts.CurrentRanges)
                            {
                                lb.Items.Add(str);
                            }
                        }
                        break;
                    case 1:
                        {
                            foreach (string str in InstrumentLimts.VoltageRanges)
                            {
                                lb.Items.Add(str);
                            }
                        }
                        break;
                    case 2:
                        {
                            lb.Items.Add("Auto");
                            lb.Items.Add("4/4");
                            lb.Items.Add("Average");
                            lb.Items.Add("None");
                        }
                        break;
                    case 3:
                        {
                            lb.Items.Add("Single Ended");
                            lb.Items.Add("Differential");
                        }
                        break;
                    case 4:
                        {
                            lb.Items.Add("Auto");
                            // PMC200 devices get only Auto for E resolution.
                            if (!m_ParentDevice.PMC200)
                            {
                                lb.Items.Add("Normal");
                                lb.Items.Add("High");
                            }
                        }
                        break;
                    case 5:
                    case 6:
                    case 7:
                        {
                            foreach (string str in InstrumentLimts.Filters)
                            {
                                lb.Items.Add(str);
                            }
                        }
                        break;
                    case 8:
                        {
                            foreach (string str in InstrumentLimts.BandwidthLimits)
                            {
                                lb.Items.Add(str);
                            }
                        }
                        break;
                    case 9:
                        {
                            foreach (string str in InstrumentLimts.LCIBandwidthLimits)
                            {
                                lb.Items.Add(str);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (lv.Name ==  "Limits")
            {
                switch (m_iSelSubItemIndex)
                {
                    case 0:
                        {
                            lb.Items.Add("None    ");
                            lb.Items.Add("Current(A)");
                            lb.Items.Add("Potential(V)");
                            lb.Items.Add("Charge(C)");
                            lb.Items.Add("Aux Input(V)");
                            lb.Items.Add("E2 Potential(V)");
                        }
                        break;
                    case 1:
                        {
                            lb.Items.Add("<");
                            lb.Items.Add(">");
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (lv.Name ==  "CellProperties")
            {
                switch (lvi.Index)
                {
                    case 0:
                        {
                            lb.Items.Add("External");
                            // Internal is offered only when InstrumentLimts reports internal cell
                            // support.
                            if (InstrumentLimts.IsInternalCellSupported)
                            {
                                lb.Items.Add("Internal");
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Also written as the Name key in SaveToFile and used as the heading in GetParameters.
        /// </summary>
        public override string ActionName
        {
            get
            {
                return "Energy Open Circuit";
            }
        }

        /// <summary>
        /// Writes this action into section Action&lt;iIndex&gt;. It first tries to select the
        /// section by Tag; if that throws, it adds the section and then selects it. Name,
        /// ParentNode and Segments use literal keys before the culture switch. The remaining keys
        /// mirror the constructor's en-US lookups, so load and save must use the same key set.
        /// </summary>
        public override void SaveToFile(int iIndex, PARFile2 PARFile)
        {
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
            PARFile.SetKeyValue("Segments", "1");
            
            //temporarily switch language to english for new project file
            CultureInfo OriginalLanguage = PowerSTAT.Languages.Strings.Culture;
            PowerSTAT.Languages.Strings.Culture = CultureInfo.CreateSpecificCulture("en-US");
            
            // Decimal rows are stored in English form, as in ActionScript. Resolution and the
            // point counts are stored as shown.
            PARFile.SetKeyValue(Strings.TimePerPointS, ConvertNDStoEnglishCulture(ScanProperties.Items[0].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.DurationS, ConvertNDStoEnglishCulture(ScanProperties.Items[1].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.DriftRateMVMin, ConvertNDStoEnglishCulture(ScanProperties.Items[2].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.DeltaResolution, ScanProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.DeltaE_mV, ConvertNDStoEnglishCulture(ScanProperties.Items[4].SubItems[1].Text));
            PARFile.SetKeyValue(Strings.MinTotalPoints, ScanProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.MaxTotalPoints, ScanProperties.Items[6].SubItems[1].Text);

            PARFile.SetKeyValue(Strings.CurrentRange, InstrumentProperties.Items[0].SubItems[1].Text);
            // Uses the same literal key as the constructor's lookup.
            PARFile.SetKeyValue("VoltageRange", InstrumentProperties.Items[1].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.AcquisitionMode, InstrumentProperties.Items[2].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.ElectrometerMode, InstrumentProperties.Items[3].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.EResolution, InstrumentProperties.Items[4].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.EFilter, InstrumentProperties.Items[5].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.E2Filter, InstrumentProperties.Items[6].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.IFilter, InstrumentProperties.Items[7].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.BandwidthLimit, InstrumentProperties.Items[8].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.LCIBandwidthLimit, InstrumentProperties.Items[9].SubItems[1].Text);
            PARFile.SetKeyValue(Strings.CellToUse, CellProperties.Items[0].SubItems[1].Text);

            SaveCommonLimits(Limits, PARFile);
                        
            PowerSTAT.Languages.Strings.Culture = OriginalLanguage;
        }
        /// <summary>
        /// Concatenates the heading with each view's common parameter text in a fixed order: scan,
        /// instrument, cell, limits.
        /// </summary>
        public override string GetParameters()
        {
            string strTextForReport = ActionName + ":\n";
            strTextForReport += GetCommonParameters(ScanProperties);
            strTextForReport += GetCommonParameters(InstrumentProperties);
            strTextForReport += GetCommonParameters(CellProperties);
            strTextForReport += GetCommonParameters(Limits);
            return strTextForReport;
        }


        /// <summary>
        /// Resets the current-range and electrometer rows to the normal colour, then greys out and
        /// forces the values the hardware setup fixes. Order matters: a single-entry Electrometer
        /// list is applied after the booster case, so it overrides the Differential set there.
        /// </summary>
        public override void UpdateProperties()
        {
            InstrumentProperties.Items[0].ForeColor = SystemColors.WindowText;  //current range item
            InstrumentProperties.Items[3].ForeColor = SystemColors.WindowText;  //electrometer mode

            // When a booster is defined, current range is forced to the first CurrentRanges entry
            // and electrometer mode to Differential.
            if (m_ParentDevice.DefinedBoosterInfo != null)
            {
                InstrumentProperties.Items[0].SubItems[1].Text = InstrumentLimts.CurrentRanges[0];
                InstrumentProperties.Items[0].ForeColor = Color.DimGray;
                InstrumentProperties.Items[3].SubItems[1].Text = "Differential";    //electrometer mode item
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }

            if (InstrumentLimts.Electrometer.Length == 1)
            {
                InstrumentProperties.Items[3].SubItems[1].Text = InstrumentLimts.Electrometer[0];
                InstrumentProperties.Items[3].ForeColor = Color.DimGray;
            }

            // The voltage range row is greyed out when no VoltageRanges list exists. Only the
            // colour changes; the value is kept.
            if (InstrumentLimts.VoltageRanges == null)
            {
                InstrumentProperties.Items[1].ForeColor = Color.DimGray;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = Color.DimGray;
            }
            else
            {
                InstrumentProperties.Items[1].ForeColor = SystemColors.WindowText;
                InstrumentProperties.Items[1].SubItems[1].ForeColor = SystemColors.WindowText;
            }
        }

    }
}
