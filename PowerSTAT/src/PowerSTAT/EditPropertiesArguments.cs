/*
 * Carries the display settings of one chart series as event data. The file path and series index
 * are fixed when the object is built. The colour, TeeChart pointer style and both instrument
 * values can be changed after construction.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace PowerSTAT
{
    public class EditPropertiesArguments : EventArgs
    {
        string m_strFilePath;
        int m_iSeries;
        System.Drawing.Color m_crColor;
        Steema.TeeChart.Styles.PointerStyles m_ptrStyle;

        int m_Instrument_LastNumPoints;
        bool m_Instrument_Enabled;

        /// <summary>
        /// The instrument values always start at zero points and disabled. Callers set them
        /// afterwards through their properties.
        /// </summary>
        public EditPropertiesArguments(string strFilePath, int iSeries, System.Drawing.Color crColor, Steema.TeeChart.Styles.PointerStyles ptrStyle)
        {
            m_strFilePath = strFilePath;
            m_iSeries = iSeries;
            m_crColor = crColor;
            m_ptrStyle = ptrStyle;

            m_Instrument_LastNumPoints = 0;
            m_Instrument_Enabled = false;
        }

        public String FilePath
        {
            get { return m_strFilePath; }
        }

        public int Series
        {
            get { return m_iSeries; }
        }

        /// <summary>
        /// Unlike FilePath and Series, this has a setter, so the value read back after the event
        /// may differ from the one passed in.
        /// </summary>
        public System.Drawing.Color Color
        {
            get { return m_crColor; }
            set { m_crColor = value; }
        }

        public Steema.TeeChart.Styles.PointerStyles Symbol
        {
            get { return m_ptrStyle; }
            set { m_ptrStyle = value; }
        }

        public int Instrument_LastNumPoints
        {
            get { return m_Instrument_LastNumPoints; }
            set { m_Instrument_LastNumPoints = value; }
        }

        public bool Instrument_Enabled
        {
            get { return m_Instrument_Enabled; }
            set { m_Instrument_Enabled = value; }
        }
    }
}
