namespace UsbDevice
{
    /// <summary>
    /// Current ranges in ascending order of full-scale current, so a higher value is a higher
    /// range and a band of ranges is every value from its minimum to its maximum.
    /// </summary>
    public enum CurrentRanges
    {
        CR80fA = 0,
        CR400fA,
        CR4pA,
        CR20pA,
        CR200pA,
        CR2nA,
        CR20nA,
        CR200nA,
        CR2uA,
        CR20uA,
        CR200uA,
        CR2mA,
        CR20mA,
        CR200mA,
        CR2A,
        CR20A
    }
}
