/*
 * Wraps a native helper object that is created from a data path string. Through the helper, code
 * sets a database, builds transformation chains between named coordinate and height systems, and
 * transforms single points or whole Container objects. Each method forwards swigCPtr and its
 * arguments to a GTransLibWrapperPINVOKE function. Construction, setDatabase, findChain,
 * addHeightChain and makeContainer check SWIGPendingException and rethrow after the native call.
 * The remaining methods return the native result directly. makeContainer turns NativeDoubleVector
 * arguments into a Container that owns its native object, and transform(Container) passes that
 * container's handle back to native code.
 */
using System;
using System.Runtime.InteropServices;

public class GTransHelper : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Unlike Container's flag, this one is protected, so derived classes can read or change
  /// ownership.
  /// </summary>
  protected bool swigCMemOwn;

  internal GTransHelper(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(GTransHelper obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Ownership is handed to the caller. The flag is cleared before Dispose, so Dispose only zeroes
  /// this wrapper's handle and does not delete the native object, and the saved handle is returned.
  /// Calling this on an unowned wrapper throws, and a null wrapper yields a zero handle.
  /// </summary>
  internal static HandleRef swigRelease(GTransHelper obj) {
    if (obj != null) {
      if (!obj.swigCMemOwn)
        throw new ApplicationException("Cannot release ownership as memory is not owned");
      HandleRef ptr = obj.swigCPtr;
      obj.swigCMemOwn = false;
      obj.Dispose();
      return ptr;
    } else {
      return new HandleRef(null, IntPtr.Zero);
    }
  }

  ~GTransHelper() {
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Clearing the flag first keeps a second Dispose or the finalizer from deleting the
          // native object twice.
          swigCMemOwn = false;
          GTransLibWrapperPINVOKE.delete_GTransHelper(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The path string goes straight to new_GTransHelper, and the wrapper owns the object that is
  /// created.
  /// </summary>
  public GTransHelper(string gtransDataPath) : this(GTransLibWrapperPINVOKE.new_GTransHelper(gtransDataPath), true) {
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
  }

  public void setDatabase(string database) {
    GTransLibWrapperPINVOKE.GTransHelper_setDatabase(swigCPtr, database);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool hasDatabaseConnection() {
    return GTransLibWrapperPINVOKE.GTransHelper_hasDatabaseConnection(swigCPtr);
  }

  public bool findChain(string fromCoordinateSystem, string toCoordinateSystem) {
    bool ret = GTransLibWrapperPINVOKE.GTransHelper_findChain(swigCPtr, fromCoordinateSystem, toCoordinateSystem);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool addHeightChain(string fromHeightSystem, string toHeightSystem) {
    bool ret = GTransLibWrapperPINVOKE.GTransHelper_addHeightChain(swigCPtr, fromHeightSystem, toHeightSystem);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Container makeContainer(NativeDoubleVector x, NativeDoubleVector y) {
    IntPtr cPtr = GTransLibWrapperPINVOKE.GTransHelper_makeContainer__SWIG_0(swigCPtr, NativeDoubleVector.getCPtr(x), NativeDoubleVector.getCPtr(y));
    // A zero pointer from native code yields null instead of a wrapper. Otherwise the Container
    // takes ownership and frees the native object when it is disposed.
    Container ret = (cPtr == IntPtr.Zero) ? null : new Container(cPtr, true);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Container makeContainer(NativeDoubleVector x, NativeDoubleVector y, NativeDoubleVector z) {
    IntPtr cPtr = GTransLibWrapperPINVOKE.GTransHelper_makeContainer__SWIG_1(swigCPtr, NativeDoubleVector.getCPtr(x), NativeDoubleVector.getCPtr(y), NativeDoubleVector.getCPtr(z));
    // The same as the two-vector overload, with a z vector passed to the native call as well.
    Container ret = (cPtr == IntPtr.Zero) ? null : new Container(cPtr, true);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Container makeContainer(NativeDoubleVector x, NativeDoubleVector y, NativeDoubleVector z, NativeDoubleVector t) {
    IntPtr cPtr = GTransLibWrapperPINVOKE.GTransHelper_makeContainer__SWIG_2(swigCPtr, NativeDoubleVector.getCPtr(x), NativeDoubleVector.getCPtr(y), NativeDoubleVector.getCPtr(z), NativeDoubleVector.getCPtr(t));
    Container ret = (cPtr == IntPtr.Zero) ? null : new Container(cPtr, true);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool transform(double x, double y, out double _x, out double _y) {
    // Results come back only through the out parameters. The bool from the native call is returned
    // unchanged, and there is no pending-exception check.
    return GTransLibWrapperPINVOKE.GTransHelper_transform__SWIG_0(swigCPtr, x, y, out _x, out _y);
  }

  public bool transform(double x, double y, double z, out double _x, out double _y, out double _z) {
    return GTransLibWrapperPINVOKE.GTransHelper_transform__SWIG_1(swigCPtr, x, y, z, out _x, out _y, out _z);
  }

  /// <summary>
  /// Although this overload takes four inputs, it writes only three outputs, so no transformed t
  /// value is returned.
  /// </summary>
  public bool transform(double x, double y, double z, double t, out double _x, out double _y, out double _z) {
    return GTransLibWrapperPINVOKE.GTransHelper_transform__SWIG_2(swigCPtr, x, y, z, t, out _x, out _y, out _z);
  }

  public bool transform(Container container) {
    // A null container is passed as a zero handle through Container.getCPtr.
    return GTransLibWrapperPINVOKE.GTransHelper_transform__SWIG_3(swigCPtr, Container.getCPtr(container));
  }

  public NativeStringVector coordinateSystems() {
    // The returned string vector is marked as owned, unlike the coordinate arrays that Container
    // returns.
    return new NativeStringVector(GTransLibWrapperPINVOKE.GTransHelper_coordinateSystems(swigCPtr), true);
  }

  public NativeStringVector heightSystems() {
    return new NativeStringVector(GTransLibWrapperPINVOKE.GTransHelper_heightSystems(swigCPtr), true);
  }

  public string latestError() {
    // This string and those from the three methods below come back without a pending-exception
    // check.
    return GTransLibWrapperPINVOKE.GTransHelper_latestError(swigCPtr);
  }

  public string conversionMetaInfo() {
    return GTransLibWrapperPINVOKE.GTransHelper_conversionMetaInfo(swigCPtr);
  }

  public string transformationReport() {
    return GTransLibWrapperPINVOKE.GTransHelper_transformationReport(swigCPtr);
  }

  public string gtransVersion() {
    return GTransLibWrapperPINVOKE.GTransHelper_gtransVersion(swigCPtr);
  }

}
