using System.Runtime.InteropServices;

namespace MapWinGIS;

public static class ComObjectExtensions
{
    /// <summary>
    /// Releases the runtime callable wrapper of a MapWinGIS COM object; other objects are left
    /// alone.
    /// </summary>
    public static void ReleaseComObject(this object comObject)
    {
        if (comObject != null && Marshal.IsComObject(comObject))
            Marshal.ReleaseComObject(comObject);
    }
}
