/*
 * Event data that carries one double value, set once in the constructor and exposed read-only
 * through Value.
 */
using System;

namespace PowerSTAT
{
    class ElectrodeArgument : EventArgs
    {
        private double m_dValue;

        public ElectrodeArgument(double dValue)
        {
            m_dValue = dValue;
        }

        public double Value
        {
            get
            {
                return m_dValue;
            }
        }
    }
}
