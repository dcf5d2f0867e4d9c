using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace PowerSTAT
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]

    public class BoosterInfo
    {
        public string Name { get; set; }
        public double Ein { get; set; }
        public double Eout { get; set; }
        public double Iin { get; set; }
        public double Iout { get; set; }
        public double[] FixedRange { get; set; }
        public double MaxPosCurrent { get; set; }
        public double MaxNegCurrent { get; set; }
        public double MaxPosVolts { get; set; }
        public double MaxNegVolts { get; set; }
        /// <summary>
        /// 1 stands for positive polarity and -1 for negative; new instances start positive.
        /// </summary>
        private int voltagePolarityMultiplier = 1;

        public int VoltagePolarityMultiplier
        {
            get
            {
                return voltagePolarityMultiplier;
            }
            set
            {
                if(voltagePolarityMultiplier != value)
                {
                    voltagePolarityMultiplier = value;
                }
            }
        }
        public eBoosterType BoosterType { get; set; }

        /// <summary>
        /// Instances stay typed OTHER until a caller sets BoosterType.
        /// </summary>
        public BoosterInfo()
        {
            //  default to other type
            BoosterType = eBoosterType.OTHER;
        }

        public string CharacteristicsString
        {
            get
            {
                StringBuilder chrctStr = new StringBuilder();

                chrctStr.Append("Name:").Append(Name);
                chrctStr.Append(",");
                chrctStr.Append("Ein:").Append(Ein);
                chrctStr.Append(",");
                chrctStr.Append("Eout:").Append(Eout);
                chrctStr.Append(",");
                chrctStr.Append("Iin:").Append(Iin);
                chrctStr.Append(",");
                chrctStr.Append("Iout:").Append(Iout);
                chrctStr.Append(",");
                
                // Numbers here use the current culture, unlike CommandParams.
                string rangeString = string.Join(",", FixedRange.Select(x => x.ToString()).ToArray());
                chrctStr.Append("FixedRange:");
                chrctStr.Append(rangeString);
                chrctStr.Append(",");

                chrctStr.Append("MaxPosCurrent:").Append(MaxPosCurrent);
                chrctStr.Append(",");
                chrctStr.Append("MaxNegCurrent:").Append(MaxNegCurrent);
                chrctStr.Append(",");
                chrctStr.Append("MaxPosVolts:").Append(MaxPosVolts);
                chrctStr.Append(",");
                chrctStr.Append("MaxNegVolts:").Append(MaxNegVolts);
                chrctStr.Append(",");
                chrctStr.Append("VoltagePolarity:");

                //  1 represents Positive polarity
                if (VoltagePolarityMultiplier == 1)
                    chrctStr.Append("+Ve");
                else //  -1 represents Negative polarity
                    chrctStr.Append("-Ve");

                chrctStr.Append(",");
                chrctStr.Append("BoosterType:").Append(BoosterType);

                return chrctStr.ToString();
            }
        }

        /// <summary>
        ///  returns Ein~Eout~Iin~Iout~VoltagePolarity~BoosterType~FixedRange~
        /// </summary>
        public string CommandParams
        {
            get
            {
                StringBuilder cmdParams = new StringBuilder();

                // Invariant culture keeps a dot as the decimal mark whatever the UI locale;
                // polarity is written as its number and the type as its enum integer.
                cmdParams.Append(Ein.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cmdParams.Append("~");
                cmdParams.Append(Eout.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cmdParams.Append("~");
                cmdParams.Append(Iin.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cmdParams.Append("~");
                cmdParams.Append(Iout.ToString(System.Globalization.CultureInfo.InvariantCulture));
                cmdParams.Append("~");
                cmdParams.Append(VoltagePolarityMultiplier);
                cmdParams.Append("~");
                cmdParams.Append((int)BoosterType);
                cmdParams.Append("~");

                // Example: Ein 1.5, Eout -2, Iin 0.1, Iout 1, polarity -1 and FixedRange {1, 0.1}
                // give "1.5~-2~0.1~1~-1~T~1,0.1~", where T is BoosterType's integer; the ranges
                // share one comma-joined field and the string ends with a tilde.
                string rangeString = string.Join(",", FixedRange.Select(x => x.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
                cmdParams.Append(rangeString);
                cmdParams.Append("~");

                return cmdParams.ToString();
            }
        }

    }
}
