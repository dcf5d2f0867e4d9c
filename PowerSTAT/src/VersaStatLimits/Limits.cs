/*
 * Holds the operating limits, selectable option lists and display unit labels for one instrument
 * model. Derived classes set the name and overwrite the settable defaults in their constructors,
 * which run after this one, and they override the virtual getters that differ. Fixed limits come
 * back as constants, and the list properties build a new array on every read. Two results are
 * derived from other state: MaxACRMSAmps comes from the applied-current limits, and
 * MaxPIFRCompensation comes from the paired range arrays.
 */
using System;
using System.Windows.Forms;

namespace VersaStatLimits
{
    public abstract class Limits
    {
        protected String m_strName;

        /// <summary>
        /// Sets defaults that a derived constructor may replace. CurrentRanges starts with "Auto"
        /// and CurrentRangeValues holds one element fewer, so values[i-1] is the amps figure for
        /// ranges[i].
        /// </summary>
        public Limits()
        {
            MinAppliedCurrent = -0.65;
            MaxAppliedCurrent = 0.65;
            
            MinAppliedPotential = -10.0;
            MaxAppliedPotential = +10.0;

            AppliedCurrentScaleFactor = 1.0;
            AppliedVoltageScaleFactor = 1.0;

            MeasuredCurrentMultiplier = 1.0;
            MeasuredVoltageMultiplier = 1.0;

            CurrentRanges = new string[] {"Auto", "2A", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA"};
            CurrentRangeValues = new double[] { 2.0, 0.2, 0.02, 0.002, 0.0002, 0.00002, 0.000002, 0.0000002 };
            VoltagePolarityMultiplier = 1;
        }

        public int VoltagePolarityMultiplier
        {
            get;
            set;
        }

        /// <summary>
        /// Backed by m_strName, which derived constructors assign directly.
        /// </summary>
        public String Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public virtual double MinAppliedPotential
        {
            get;
            set;
        }
        public virtual double MaxAppliedPotential
        {
            get;
            set;
        }

        public double AppliedCurrentScaleFactor
        {
            get;
            set;
        }

        public double AppliedVoltageScaleFactor
        {
            get;
            set;
        }

        public double MeasuredCurrentMultiplier
        {
            get;
            set;
        }

        public double MeasuredVoltageMultiplier
        {
            get;
            set;
        }


        public double MaxAppliedCurrent
        {
            get;
            set;
        }

        public double MinAppliedCurrent
        {
            get;
            set;
        }

        public virtual double MinStepWidth
        {
            get { return 0.00001; }      // 10us
        }

        public double MaxStepWidth
        {
            get { return 1000; }        // 1000 seconds
        }

        public virtual double MinCurrentStepHeight
        {
            get { return 1e-9; } // 1nA
        }

        public double MinStepHeight
        {
            get { return 1e-6; } // 1uV
        }

        public virtual double MaxStepHeight
        {
            get { return 10; } // 10V
        }

        public double MinScanRate
        {
            get { return 0.0001; } // 0.1mV/s
        }

        public double MaxScanRate
        {
            get { return 10; } // 10V/s
        }

        public double MinRDEVoltage
        {
            get { return 0; } // 0V
        }

        public double MaxRDEVoltage
        {
            get { return 10; } // 10V
        }

        public virtual double MinFrequency
        {
            get { return 10e-6; } // 10uHz
        }

        public virtual double MaxFrequency
        {
            get { return 1000000; } // 1000kHz
        }

        public virtual double MaxACRMSVolts
        {
            get { return 1000; } // 1000V
        }

        public virtual double MinACRMSVolts
        {
            get { return 0.1; } // 100mV
        }
        
        public virtual double MaxACRMSAmps
        {
            // Takes the smaller of the two applied-current magnitudes, scales it by 0.707 and
            // rounds the result to three decimals. With the base ±0.65 A, this is 0.65 × 0.707 =
            // 0.45955, which rounds to 0.46.
            get { return Math.Round(Math.Min(Math.Abs(MaxAppliedCurrent), Math.Abs(MinAppliedCurrent)) * 0.707, 3); }
        }

        public double MaxNumACFreqPoints
        {
            get { return 1024; }
        }

        public double MaxFastPulseWidth
        {
            get { return 100; }
        }

        public double MaxDACVoltage
        {
            get { return 10; }
        }

        /// <summary>
        /// Each range one decade lower allows ten times the value. "200mA" gives 50 and "20mA"
        /// gives 500. Any other range in CurrentRanges below 2A gets 10 divided by its value in
        /// amps; any other string, including "Auto", "2A" and "20A", keeps 5.0. Matching is
        /// exact and case-sensitive.
        /// </summary>
        public double MaxPIFRCompensation(String strRange)
        {
            double dMax = 5.0; // default

            // IndexOf returns -1 for an unknown string and 0 for "Auto". The iRange > 0 test keeps
            // both of these out of the lookup.
            int iRange = Array.IndexOf(CurrentRanges, strRange);
            // The iRange - 1 index skips the "Auto" slot. The upper bound guards against a
            // CurrentRanges array that is longer than its values, and the < 2.0 test leaves 2A and
            // larger at the default. For the base "2uA", iRange is 7 and the value is 2e-6, so
            // dMax becomes 10 / 2e-6 = 5e6.
            if (iRange > 0 && iRange <= CurrentRangeValues.Length && CurrentRangeValues[iRange - 1] < 2.0)
                dMax = 10.0 / CurrentRangeValues[iRange - 1];

            // These fixed assignments run after the computed value and overwrite it for the listed
            // names. Their results therefore depend neither on the floating-point division nor on
            // CurrentRangeValues.
            if (strRange == "200mA") dMax = 50.0;
            if (strRange == "20mA") dMax = 500.0;
            if (strRange == "2mA") dMax = 5000.0;
            if (strRange == "200uA") dMax = 50000.0;
            if (strRange == "20uA") dMax = 500000.0;
            if (strRange == "2uA") dMax = 5000000.0;
            if (strRange == "200nA") dMax = 50000000.0;

            return dMax;
        }

        /// <summary>
        /// This list is kept apart from CurrentRanges, so a derived class can offer different EIS
        /// ranges. A new array is returned on each read, so callers may change it without affecting
        /// later reads.
        /// </summary>
        public virtual String[] EISCurrentRanges
        {
            get
            {
                return new String[] { "Auto", "2A", "200mA", "20mA", "2mA", "200uA", "20uA", "2uA", "200nA" };
            }
        }

        /// <summary>
        /// This is settable so derived constructors can replace the list. Keep CurrentRangeValues
        /// in step and one element shorter, or MaxPIFRCompensation pairs names with the wrong
        /// values.
        /// </summary>
        public virtual String[] CurrentRanges
        {
            get;
            set;
        }

        public virtual double[] CurrentRangeValues
        {
            get;
            set;
        }

        public virtual String[] Electrometer
        {
            get
            {
                return new String[] { "Auto", "Single Ended", "Differential" };
            }
        }

        /// <summary>
        /// Index 0 of both Filters and BandwidthLimits is "Auto", which these default-index
        /// properties select unless a derived class overrides them.
        /// </summary>
        public virtual int FiltersDefaultIndex
        {
            get { return 0; }
        }

        public virtual String[] Filters
        {
            get { return new String[] {"Auto", "None", "200kHz", "1kHz"}; }
        }

        public virtual int BandwidthLimitsDefaultIndex
        {
            get { return 0; }
        }

        public virtual String[] BandwidthLimits
        {
            get { return new String[] { "Auto" }; }
        }

        public virtual bool IsLCIAttached
        {
            get { return false; }
        }

        public virtual String[] CurrentUnits
        {
            get { return new String[] { "Current (A)", "Current (mA)", "Current (uA)", "Current (nA)" }; }
        }

        public virtual String[] CurrentLimitUnits
        {
            get { return new String[] { "Limit |I| (A)", "Limit |I| (mA)", "Limit |I| (uA)", "Limit |I| (nA)" }; }
        }

        public virtual String[] PowerUnits
        {
            get { return new String[] { "Power (W)", "Power (mW)", "Power (uW)" }; }
        }

        public virtual String[] DurationUnits
        {
            get { return new String[] { "Duration (s)", "Duration (min)", "Duration (hr)" }; }
        }

        public virtual String[] ResistanceUnits
        {
            get { return new String[] { "Resistance (mohms)", "Resistance (ohms)", "Resistance (kohms)", "Resistance (Mohms)" }; }
        }

        public virtual String[] LCIBandwidthLimits { 
            get { return new String[] { "Auto" }; } 
        }

        // Flag to indicate whether selecting a cell is available
        public virtual bool IsInternalCellSupported
        {
            get { return true; }
        }

        /// <summary>
        /// The constructor does not set this property, so it stays null until a caller or a derived
        /// class assigns it.
        /// </summary>
        public String[] VoltageRanges { get; set; }
    }
}
