namespace PowerSTAT
{
    /// <summary>
    /// List of MPG2 Boosters supported in System Configuration, Boosters.ini File
    /// </summary>
    public enum eBoosterType
    {
        /// <summary>
        /// Zero is OTHER, so a default-initialised eBoosterType reads as OTHER.
        /// </summary>
        OTHER       = 0,
        KEPCO       = 1,
        TOYO        = 2,
        PMC         = 3,
    }
}
