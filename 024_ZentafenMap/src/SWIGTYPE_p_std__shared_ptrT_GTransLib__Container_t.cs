/*
 * Wraps a raw native pointer as an opaque handle for interop calls; getCPtr and swigRelease turn
 * an instance, or null, into a HandleRef, and nothing here frees the pointed-to memory.
 */
using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_std__shared_ptrT_GTransLib__Container_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__shared_ptrT_GTransLib__Container_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_std__shared_ptrT_GTransLib__Container_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__shared_ptrT_GTransLib__Container_t obj) {
    // A null wrapper becomes a zero pointer, which reaches native code as null.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  internal static HandleRef swigRelease(SWIGTYPE_p_std__shared_ptrT_GTransLib__Container_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
