/*
 * Carries a new potential value as event data, set once in the constructor and read through
 * NewPotential.
 */
using System;

namespace PowerSTAT
{
    class ChangePotentialArguments : EventArgs
    {
        private double m_dNewPotential;

        public ChangePotentialArguments( double dNewPotential ) {
            m_dNewPotential = dNewPotential;
        }

        public double NewPotential {
            get {
                return m_dNewPotential; 
            }
        }
    }
}
