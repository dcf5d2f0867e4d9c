namespace VersaStatComm
{
    /// <summary>
    /// Row and column indexes of the lists of the staircase multi-cycle voltammetry panel, in the
    /// order its designer adds the items and columns. Column 0 of every list is the header name.
    /// </summary>
    public static class StaircaseMultiCyclicVoltammetryLocalLanaguageStrings
    {
        // Column 0 (the header name) of each list
        public const int EndpointProperties = 0;
        public const int ScanProperties = 0;
        public const int InstrumentProperties = 0;
        public const int CellProperties = 0;
        public const int Compensation = 0;
        public const int Limits = 0;

        // Columns
        public const int Value = 1;
        public const int Versus = 2;
        public const int VertexHold = 3;
        public const int VertexDelaySubitemIndex = 3;
        public const int AcquireAtHold = 4;
        public const int Direction = 1;

        // Endpoint rows
        public const int InitialPotentialV = 0;
        public const int Vertex1PotentialV = 1;
        public const int Vertex2PotentialV = 2;
        public const int FinalPotentialV = 3;

        // Scan rows
        public const int StepHeightMV = 0;
        public const int StepTimeS = 1;
        public const int Cycles = 2;
        public const int ScanRateMVS = 3;
        public const int PointsPerCycle = 4;
        public const int TotalPoints = 5;
        public const int DurationS = 6;

        // Instrument rows
        public const int CurrentRange = 0;
        public const int VoltageRange = 1;
        public const int AcquisitionMode = 2;
        public const int ElectrometerMode = 3;
        public const int EFilter = 4;
        public const int E2Filter = 5;
        public const int IFilter = 6;
        public const int BandwidthLimit = 7;
        public const int LCIBandwidthLimit = 8;
        public const int IRCompensation = 9;

        // Cell rows
        public const int LeaveCellON = 0;
        public const int CellToUse = 1;

        // Positive feedback iR rows
        public const int UserDefinedOhms = 0;
        public const int UsePrevious = 1;

        // Limits rows
        public const int LimitsIndex1 = 0;
        public const int LimitsIndex2 = 1;
    }
}
