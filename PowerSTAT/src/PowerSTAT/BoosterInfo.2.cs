/*
 * Holds a booster's input and output ratings, current and voltage limits, fixed ranges, polarity
 * and type, and renders them as two strings: a labelled comma-separated summary and a
 * tilde-separated parameter string. Both string getters enumerate FixedRange, so it must be
 * assigned before either is read, or Select throws.
 */
using System.Linq;
using System.Text;

namespace PowerSTAT
{
    public class BoosterInfo
    {
        public string Name
        {
            get;
            set;
        }

        public double Ein
        {
            get;
            set;
        }

        public double Eout
        {
            get;
            set;
        }

        public double Iin
        {
            get;
            set;
        }

        public double Iout
        {
            get;
            set;
        }

        public double[] FixedRange
        {
            get;
            set;
        }

        public double MaxPosCurrent
        {
            get;
            set;
        }

        public double MaxNegCurrent
        {
            get;
            set;
        }

        public double MaxPosVolts
        {
            get;
            set;
        }

        public double MaxNegVolts
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at 1, which the summary reports as positive polarity; CommandParams writes the
        /// number itself.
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
                if (voltagePolarityMultiplier != value)
                {
                    voltagePolarityMultiplier = value;
                }
            }
        }

        public string CharacteristicsString
        {
            get
            {
                // Numbers here, including FixedRange entries, use the current culture, unlike
                // CommandParams, and the range values are joined with the same comma that
                // separates the fields.
                StringBuilder sb = new StringBuilder();
                sb.Append("Name:").Append(Name);
                sb.Append(",");
                sb.Append("Ein:").Append(this.Ein);
                sb.Append(",");
                sb.Append("Eout:").Append(Eout);
                sb.Append(",");
                sb.Append("Iin:").Append(Iin);
                sb.Append(",");
                sb.Append("Iout:").Append(Iout);
                sb.Append(",");
                sb.Append("FixedRange:");
                string fixedRangeString = string.Join(",", FixedRange.Select(x => x.ToString()).ToArray());
                sb.Append(fixedRangeString);
                sb.Append(",");
                sb.Append("MaxPosCurrent:").Append(MaxPosCurrent);
                sb.Append(",");
                sb.Append("MaxNegCurrent:").Append(MaxNegCurrent);
                sb.Append(",");
                sb.Append("MaxPosVolts:").Append(MaxPosVolts);
                sb.Append(",");
                sb.Append("MaxNegVolts:").Append(MaxNegVolts);
                sb.Append(",");
                // Any value other than exactly 1, including 0 or 2, is reported as "-Ve".
                if (this.VoltagePolarityMultiplier == 1)
                {
                    sb.Append("VoltagePolarity:").Append("+Ve");
                }
                else
                {
                    sb.Append("VoltagePolarity:").Append("-Ve");
                }

                sb.Append(",");
                sb.Append("BoosterType:").Append(BoosterType);
                return sb.ToString();
            }
        }

        public string CommandParams
        {
            get
            {
                // Numbers use the invariant culture, so the decimal point is always a dot: Ein
                // 1.5, Eout 2, Iin 0.1, Iout 1, multiplier -1 and FixedRange {1, 0.1} give
                // "1.5~2~0.1~1~-1~", then the type's integer, then "~1,0.1~", ending with a tilde.
                StringBuilder sb = new StringBuilder();
                sb.Append(Ein.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.Append("~");
                sb.Append(Eout.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.Append("~");
                sb.Append(Iin.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.Append("~");
                sb.Append(Iout.ToString(System.Globalization.CultureInfo.InvariantCulture));
                sb.Append("~");
                sb.Append(this.VoltagePolarityMultiplier);
                sb.Append("~");
                // Casting writes the enum's numeric value rather than its name, so the output
                // depends on the enum's underlying values.
                sb.Append((int)BoosterType);
                sb.Append("~");
                
                string fixedRangeString = string.Join(",", FixedRange.Select(x => x.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
                sb.Append(fixedRangeString);
                sb.Append("~");
                return sb.ToString();

            }
        }

        public eBoosterType BoosterType
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults the type to OTHER; every other property keeps its default, with FixedRange left
        /// null.
        /// </summary>
        public BoosterInfo()
        {
            BoosterType = eBoosterType.OTHER;
        }        
    }
}
