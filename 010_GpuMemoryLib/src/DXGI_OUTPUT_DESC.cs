/*
 * Opaque value type reserving the 96 bytes of the native output description.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 96)]
[NativeCppClass]
public struct DXGI_OUTPUT_DESC
{
    private long _opaque;
}
