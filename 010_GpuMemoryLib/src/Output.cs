/*
 * Holds one display output's name, boxed desktop coordinates, attachment flag and monitor handle.
 */
using System;
using System.Runtime.InteropServices;

public sealed class Output
{
    public string DeviceName { get; set; }
    public ValueType DesktopCoordinates { get; set; }
    public bool AttachedToDesktop
    {
        // The flag marshals as one byte.
        [return: MarshalAs(UnmanagedType.U1)]
        get;
        [param: MarshalAs(UnmanagedType.U1)]
        set;
    }
    public IntPtr Monitor { get; set; }
}
