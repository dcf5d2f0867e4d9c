/*
 * Event data that carries a segment string, an integer data-reduction state and a show-every
 * string. All three are set once by the constructor and exposed through read-only getters.
 */
using System;

namespace PowerSTAT
{
    public class SegmentChangeArguments : EventArgs
    {
        private int m_iDataReductionState;
        private string m_strSegmentsToView = "";
        private string m_strShowEvery = "";

        /// <summary>
        /// This is the only constructor, and it always overwrites the empty-string defaults, so a
        /// null argument is returned as null by its getter.
        /// </summary>
        public SegmentChangeArguments(string strSegmentsToView, int iDataReductionState,string strShowEvery)
        {
            m_strSegmentsToView = strSegmentsToView;
            m_strShowEvery = strShowEvery;
            m_iDataReductionState = iDataReductionState;
        }

        public string Segments
        {
            get { return m_strSegmentsToView; }
        }

        public int DataReductionState
        {
            get { return m_iDataReductionState; }
        }

        public string ShowEvery
        {
            get { return m_strShowEvery; }
        }
    }
}
