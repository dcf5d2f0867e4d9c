/*
 * Event data holding a start and end integer, set once by the constructor and read-only
 * afterwards; any pair is stored unchanged, even with start above end.
 */
using System;

namespace PowerSTAT
{
    public class SelectDataArguments : EventArgs
    {
        private int m_iStart;
        private int m_iEnd;

        public SelectDataArguments(int iStart, int iEnd)
        {
            m_iStart = iStart;
            m_iEnd = iEnd;
        }

        public int Start
        {
            get { return m_iStart; }
        }

        public int End
        {
            get { return m_iEnd; }
        }
    }
}
