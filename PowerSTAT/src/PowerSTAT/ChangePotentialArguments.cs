/*
 * Event data carrying one potential value, fixed in the constructor and read back through
 * NewPotential.
 */
using System;
using System.Windows.Forms;

namespace PowerSTAT
{
    class ChangePotentialArguments : System.EventArgs
    {
        private double m_dNewPotential;

        public ChangePotentialArguments(double dNewPotential)
        {
            // Stored unchecked, so any double, including NaN, passes through unchanged.
            m_dNewPotential = dNewPotential;
        }

        public double NewPotential
        {
            get { return m_dNewPotential; }
        }

    }
}
