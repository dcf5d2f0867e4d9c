namespace PowerSTAT
{
    /// <summary>
    /// Default graph kinds a technique asks for (ActionUI.DefaultGraphTypeIndex). The values are
    /// the plot indexes DefaultGraphs builds, 1 to 18; 0 means no default graph.
    /// </summary>
    public enum GraphDisplayType
    {
        None = 0,
        PotentialScan = 1,          // I vs E (LSV, CV, staircase)
        Time = 2,                   // E vs elapsed time (OCP, chronopotentiometry)
        CurrentVsTime = 3,          // I vs elapsed time (chronoamperometry)
        ChargeVsTime = 4,           // Q vs elapsed time (chronocoulometry)
        DeltaIForward = 5,          // delta I (F-R) vs E (DPV)
        PotentialVsCurrent = 6,     // E vs I (galvanostatic sequences)
        PotentialVsLogCurrent = 7,  // E vs log I (galvanic sweeps, polarization)
        Bode = 8,                   // |Z| vs frequency
        DeltaIReverse = 9,          // delta I (R-F) vs E (NPV)
        IrmsVsTime = 10,            // I rms vs elapsed time
        Staircase = 11,             // E vs I, points only
        Nyquist = 12,               // -Zim vs Zre
        PotentialVsEnergy = 13,     // E vs energy
        MottSchottky = 14,          // 1/C^2 vs E
        PotentialVsCapacity = 15,   // E vs |capacity|, points only
        CapacityVsCycle = 16,       // |capacity| vs cycle number
        CoulombicEfficiency = 17,   // coulombic efficiency vs cycle number
        RRDE = 18                   // disk and ring current vs E
    }

    /// <summary>
    /// The same default graph indexes named by the quantity the energy techniques plot.
    /// </summary>
    public enum ActionGraphID
    {
        None = 0,
        IvsE = 1,
        EvsTime = 2,
        Iapp = 3,                   // current (applied or measured) vs elapsed time
        QvsTime = 4,
        DeltaIForwardvsE = 5,
        EvsI = 6,
        EvsLogI = 7,
        ZvsFrequency = 8,
        DeltaIReversevsE = 9,
        IrmsvsTime = 10,
        StaircaseEvsI = 11,
        Nyquist = 12,
        EvsEnergy = 13,
        MottSchottky = 14,
        QvsVFirstCycleOnly = 15,    // potential vs capacity
        CapacityvsCycle = 16,
        CoulombicEfficiency = 17,
        RRDE = 18
    }
}
