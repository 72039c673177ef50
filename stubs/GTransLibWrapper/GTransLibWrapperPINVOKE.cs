// Stand-in for GTransLibWrapperPINVOKE, NativeDoubleVector and NativeStringVector of the SWIG
// wrapper of the native GTransLib library (not here). It keeps each helper's state (data path,
// database) behind a handle; with no GTransLib there is no transformation data, so a database
// opens only when its file exists, no chain is found and no transformation succeeds, each failure
// leaving latestError set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

public static class GTransLibWrapperPINVOKE
{
    private const string NotAvailable = "GTransLib is not available";

    private sealed class Helper
    {
        public string DataPath;
        public string Database;
        public string LatestError = "";
    }

    private static object Get(HandleRef handle) => handle.Handle == IntPtr.Zero ? null : GCHandle.FromIntPtr(handle.Handle).Target;

    private static IntPtr New(object state) => GCHandle.ToIntPtr(GCHandle.Alloc(state));

    private static void Free(HandleRef handle)
    {
        if (handle.Handle != IntPtr.Zero)
            GCHandle.FromIntPtr(handle.Handle).Free();
    }

    private static bool Fail(HandleRef handle, string error)
    {
        if (Get(handle) is Helper helper)
            helper.LatestError = error;
        return false;
    }

    public static class SWIGPendingException
    {
        public static bool Pending => false;

        public static Exception Retrieve() => null;
    }

    public static IntPtr new_GTransHelper(string gtransDataPath) => New(new Helper { DataPath = gtransDataPath });

    public static void delete_GTransHelper(HandleRef handle) => Free(handle);

    public static void GTransHelper_setDatabase(HandleRef handle, string database) => ((Helper)Get(handle)).Database = database;

    public static bool GTransHelper_hasDatabaseConnection(HandleRef handle)
    {
        var helper = (Helper)Get(handle);
        return File.Exists(helper.Database) || Fail(handle, "Cannot open database " + helper.Database);
    }

    public static bool GTransHelper_findChain(HandleRef handle, string fromCoordinateSystem, string toCoordinateSystem) =>
        Fail(handle, $"{NotAvailable}: no chain from {fromCoordinateSystem} to {toCoordinateSystem}");

    public static bool GTransHelper_addHeightChain(HandleRef handle, string fromHeightSystem, string toHeightSystem) =>
        Fail(handle, $"{NotAvailable}: no height chain from {fromHeightSystem} to {toHeightSystem}");

    public static IntPtr GTransHelper_makeContainer__SWIG_0(HandleRef handle, HandleRef x, HandleRef y) => MakeContainer(x, y);

    public static IntPtr GTransHelper_makeContainer__SWIG_1(HandleRef handle, HandleRef x, HandleRef y, HandleRef z) => MakeContainer(x, y, z);

    public static IntPtr GTransHelper_makeContainer__SWIG_2(HandleRef handle, HandleRef x, HandleRef y, HandleRef z, HandleRef t) => MakeContainer(x, y, z, t);

    public static bool GTransHelper_transform__SWIG_0(HandleRef handle, double x, double y, out double _x, out double _y)
    {
        _x = x;
        _y = y;
        return Fail(handle, NotAvailable);
    }

    public static bool GTransHelper_transform__SWIG_1(HandleRef handle, double x, double y, double z, out double _x, out double _y, out double _z)
    {
        _x = x;
        _y = y;
        _z = z;
        return Fail(handle, NotAvailable);
    }

    public static bool GTransHelper_transform__SWIG_2(HandleRef handle, double x, double y, double z, double t, out double _x, out double _y, out double _z)
    {
        _x = x;
        _y = y;
        _z = z;
        return Fail(handle, NotAvailable);
    }

    public static bool GTransHelper_transform__SWIG_3(HandleRef handle, HandleRef container) => Fail(handle, NotAvailable);

    public static IntPtr GTransHelper_coordinateSystems(HandleRef handle) => New(new List<string>());

    public static IntPtr GTransHelper_heightSystems(HandleRef handle) => New(new List<string>());

    public static string GTransHelper_latestError(HandleRef handle) => ((Helper)Get(handle)).LatestError;

    public static string GTransHelper_conversionMetaInfo(HandleRef handle) => "";

    public static string GTransHelper_transformationReport(HandleRef handle) => "";

    public static string GTransHelper_gtransVersion(HandleRef handle) => "";

    /// <summary>A container holds the coordinate arrays (x, y, z, epoch, epoch out).</summary>
    private static IntPtr MakeContainer(params HandleRef[] arrays)
    {
        var columns = new List<double>[5];
        for (int i = 0; i < columns.Length; i++)
            columns[i] = i < arrays.Length && Get(arrays[i]) is List<double> values ? new List<double>(values) : new List<double>();
        return New(columns);
    }

    private static List<double>[] Columns(HandleRef container) => (List<double>[])Get(container);

    public static IntPtr new_Container(HandleRef sharedContainer) => MakeContainer();

    public static void delete_Container(HandleRef handle) => Free(handle);

    public static IntPtr Container_internalContainer(HandleRef handle) => IntPtr.Zero;

    public static int Container_nrCoordinates(HandleRef handle) => Columns(handle)[0].Count;

    public static IntPtr Container_xArray(HandleRef handle) => New(Columns(handle)[0]);

    public static IntPtr Container_yArray(HandleRef handle) => New(Columns(handle)[1]);

    public static IntPtr Container_zArray(HandleRef handle) => New(Columns(handle)[2]);

    public static IntPtr Container_epochArray(HandleRef handle) => New(Columns(handle)[3]);

    public static IntPtr Container_epochOutArray(HandleRef handle) => New(Columns(handle)[4]);
}

/// <summary>std::vector&lt;double&gt; behind a handle.</summary>
public class NativeDoubleVector
{
    private readonly HandleRef _cPtr;

    public NativeDoubleVector(IntPtr cPtr, bool cMemoryOwn)
    {
        _cPtr = new HandleRef(this, cPtr);
    }

    public static HandleRef getCPtr(NativeDoubleVector obj) => obj == null ? new HandleRef(null, IntPtr.Zero) : obj._cPtr;
}

/// <summary>std::vector&lt;std::string&gt; behind a handle.</summary>
public class NativeStringVector
{
    private readonly HandleRef _cPtr;

    public NativeStringVector(IntPtr cPtr, bool cMemoryOwn)
    {
        _cPtr = new HandleRef(this, cPtr);
    }
}
