/*
 * Opaque value type reserving the 304 bytes of the native adapter description.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[UnsafeValueType]
[StructLayout(LayoutKind.Sequential, Size = 304)]
[NativeCppClass]
public struct DXGI_ADAPTER_DESC
{
    private long _opaque;
}
