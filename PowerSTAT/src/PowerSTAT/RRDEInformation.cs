namespace PowerSTAT
{
    public class RRDEInformation
    {
        /// <summary>
        /// A new identifier is generated once per instance, so UniqueId stays fixed for the
        /// object's lifetime but differs between instances.
        /// </summary>
        private System.Guid _uniqueId = System.Guid.NewGuid();
        public string UniqueId
        {
            get { return _uniqueId.ToString(); }
        }
        public Device RingPot { get; set; }
        public Device DiskPot { get; set; }
        public bool HardwareSynchSupported
        {
            get
            {
                bool isSupported = false;
                // True only when both devices are assigned and each reports hardware sync start
                // support; either device being null gives false.
                if (RingPot != null && DiskPot != null && RingPot.IsHardwareSyncStartSupported && DiskPot.IsHardwareSyncStartSupported)
                    isSupported = true;
                return isSupported;
            }
        }
        public ActionUI SelectedDiskTechnique;
        public ActionUI SelectedRingTechnique;

    }
}
