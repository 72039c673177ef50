/*
 * Wraps one native container object behind a HandleRef and an ownership flag, and reads its
 * coordinate count and coordinate arrays through GTransLibWrapperPINVOKE calls. Every call passes
 * swigCPtr to a native function and then checks SWIGPendingException, rethrowing any exception the
 * native side recorded during that call. The x, y, z, epoch and epoch-out arrays are wrapped with
 * ownership false, while internalContainer wraps its result with ownership true. Dispose deletes
 * the native object at most once, and only when this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

public class Container : IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper, so the wrapper stays reachable while a native call
  /// uses the pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Only when true does Dispose call delete_Container; the internal constructor receives it from
  /// the caller.
  /// </summary>
  private bool swigCMemOwnBase;

  internal Container(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so native functions receive a null pointer instead of
  /// the call throwing on obj.swigCPtr.
  /// </summary>
  internal static HandleRef getCPtr(Container obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Container() {
    // The disposing flag is never read in Dispose, so the finalizer and explicit disposal release
    // the object in the same way.
    Dispose(false);
  }

  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(bool disposing) {
    // Locking on the instance keeps an explicit Dispose and the finalizer from releasing the same
    // pointer at the same time.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          // The flag is cleared before the delete call, so a repeated Dispose cannot reach
          // delete_Container again.
          swigCMemOwnBase = false;
          GTransLibWrapperPINVOKE.delete_Container(swigCPtr);
        }
        // The handle is reset even when the object is not owned, so any later call on this wrapper
        // passes a zero pointer.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
    }
  }

  /// <summary>
  /// The handle of the shared-pointer wrapper is passed to new_Container, and the new native object
  /// is owned by this wrapper.
  /// </summary>
  public Container(SWIGTYPE_p_std__shared_ptrT_GTransLib__Container_t gtContainer) : this(GTransLibWrapperPINVOKE.new_Container(SWIGTYPE_p_std__shared_ptrT_GTransLib__Container_t.getCPtr(gtContainer)), true) {
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
  }

  public SWIGTYPE_p_std__shared_ptrT_GTransLib__Container_t internalContainer() {
    SWIGTYPE_p_std__shared_ptrT_GTransLib__Container_t ret = new SWIGTYPE_p_std__shared_ptrT_GTransLib__Container_t(GTransLibWrapperPINVOKE.Container_internalContainer(swigCPtr), true);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public int nrCoordinates() {
    int ret = GTransLibWrapperPINVOKE.Container_nrCoordinates(swigCPtr);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public NativeDoubleVector xArray() {
    // Ownership false marks the native vector as not owned by the returned wrapper.
    NativeDoubleVector ret = new NativeDoubleVector(GTransLibWrapperPINVOKE.Container_xArray(swigCPtr), false);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public NativeDoubleVector yArray() {
    NativeDoubleVector ret = new NativeDoubleVector(GTransLibWrapperPINVOKE.Container_yArray(swigCPtr), false);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public NativeDoubleVector zArray() {
    NativeDoubleVector ret = new NativeDoubleVector(GTransLibWrapperPINVOKE.Container_zArray(swigCPtr), false);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public NativeDoubleVector epochArray() {
    NativeDoubleVector ret = new NativeDoubleVector(GTransLibWrapperPINVOKE.Container_epochArray(swigCPtr), false);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public NativeDoubleVector epochOutArray() {
    NativeDoubleVector ret = new NativeDoubleVector(GTransLibWrapperPINVOKE.Container_epochOutArray(swigCPtr), false);
    if (GTransLibWrapperPINVOKE.SWIGPendingException.Pending) throw GTransLibWrapperPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
