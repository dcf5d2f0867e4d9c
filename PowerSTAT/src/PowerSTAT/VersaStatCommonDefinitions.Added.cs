/// <summary>
/// Definitions shared by all instrument models that the program uses besides those in
/// VersaStatCommonDefinitions.cs.
/// </summary>
public static partial class VersaStatCommonDefinitions
{
    /// <summary>
    /// Bits of a point's status word that tell how the action that measured it ran.
    /// ActionStatusGalvanostatic is the galvanostatic-mode bit (ciPStatGStatMode in
    /// VersaSTATData.cs): set, the point's AC data takes the galvanostatic calibration.
    /// </summary>
    public enum ActionStatus : uint
    {
        ActionStatusGalvanostatic   = 0x00002000,
    }

    /// <summary>
    /// Current range index of status bits 0-3, as m_RawIRange keeps it: 0 is 20 A full scale and
    /// each index down to 10 (2 nA) is a decade lower. 11 to 15 are the low-current interface's
    /// ranges: 200 pA, 20 pA, 4 pA, 400 fA and 80 fA (VersaSTATData ConvertIRange).
    /// </summary>
    public enum CurrentRanges
    {
        I20A    = 0,
        I2A     = 1,
        I200MA  = 2,
        I20MA   = 3,
        I2MA    = 4,
        I200UA  = 5,
        I20UA   = 6,
        I2UA    = 7,
        I200NA  = 8,
        I20NA   = 9,
        I2NA    = 10,
        L200UA  = 11,
        L20UA   = 12,
        L4UA    = 13,
        L400NA  = 14,
        L80NA   = 15,
    }

    /// <summary>
    /// Information about the program's files. The limits classes import the name; nothing reads
    /// a member of it.
    /// </summary>
    public static class FileInfo
    {
    }

    /// <summary>
    /// Default graph indexes by technique, as DefaultGraphs numbers them (an action's
    /// DefaultGraphTypeIndex). CA: chronoamperometry, current against elapsed time.
    /// </summary>
    public enum GRAPHINDEX
    {
        CA                          = 3,
    }

    /// <summary>
    /// Default graph indexes by what the graph plots, as DefaultGraphs numbers them.
    /// INUMBER_VS_POTENTIAL: current against potential; NYQUIST: Zim against Zre.
    /// </summary>
    public enum GRAPHTYPE
    {
        INUMBER_VS_POTENTIAL        = 1,
        NYQUIST                     = 12,
    }

    /// <summary>
    /// Default graph indexes by the graph's X axis, as DefaultGraphs numbers them. TIME: the
    /// potential against elapsed time graph.
    /// </summary>
    public enum GRAPHXAXIS
    {
        TIME                        = 2,
    }

    /// <summary>
    /// Default graph indexes as the data window's graph pages are listed, numbered as in
    /// DefaultGraphs. IvsTime: current against elapsed time.
    /// </summary>
    public enum TabPageIndex
    {
        IvsTime                     = 3,
    }
}
