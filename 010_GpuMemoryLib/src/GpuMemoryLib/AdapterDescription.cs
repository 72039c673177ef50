namespace GpuMemoryLib
{
    /// <summary>
    /// Settable holder; Description stays null until assigned, and the numeric properties start at
    /// zero.
    /// </summary>
    public class AdapterDescription
    {
        public int DeviceId { get; set; }
        public string Description { get; set; }
        public int Revision { get; set; }
        public uint SubsystemId { get; set; }
        public int VendorId { get; set; }
        public int DedicatedSystemMemory { get; set; }
        public int DedicatedVideoMemory { get; set; }
        public int SharedSystemMemory { get; set; }
    }
}
