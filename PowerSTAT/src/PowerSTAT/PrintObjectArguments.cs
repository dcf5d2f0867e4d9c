using System;

namespace PowerSTAT
{
    /// <summary>
    /// Event data of PrintObject.RemoveItem: the box being removed.
    /// </summary>
    public class PrintObjectArguments : EventArgs
    {
        private PrintObject m_PrintObject;

        public PrintObjectArguments(PrintObject printObject)
        {
            m_PrintObject = printObject;
        }

        public PrintObject Item
        {
            get { return m_PrintObject; }
        }
    }
}
