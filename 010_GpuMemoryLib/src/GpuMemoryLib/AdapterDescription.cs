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

        /// <summary>
        /// Reads a DXGI_ADAPTER_DESC (dxgi.h, 64-bit layout): Description is WCHAR[128], then
        /// VendorId, DeviceId, SubSysId and Revision (UINT), then the three memory sizes (SIZE_T).
        /// </summary>
        public unsafe AdapterDescription(DXGI_ADAPTER_DESC desc)
        {
            byte* p = (byte*)&desc;
            Description = new string((char*)p, 0, 128).Split('\0')[0];
            VendorId = *(int*)(p + 256);
            DeviceId = *(int*)(p + 260);
            SubsystemId = *(uint*)(p + 264);
            Revision = *(int*)(p + 268);
            DedicatedVideoMemory = (int)*(nuint*)(p + 272);
            DedicatedSystemMemory = (int)*(nuint*)(p + 280);
            SharedSystemMemory = (int)*(nuint*)(p + 288);
        }
    }
}
