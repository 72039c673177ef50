/*
 * Pairs an adapter's index with the description parsed from its native struct; outputs start
 * empty, not null.
 */
namespace GpuMemoryLib
{
    public class Adapter
    {
        public int Index { get; set; }
        public AdapterDescription Description { get; set; }
        public Output[] Outputs { get; set; }

        public Adapter(int index, DXGI_ADAPTER_DESC desc)
        {
            Index = index;
            Description = new AdapterDescription(desc);
            // Callers can iterate Outputs without a null check.
            Output[] t = new Output[0];
            this.Outputs = t;
        }
    }
}
