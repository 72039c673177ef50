/*
 * Opaque holder for a native pointer, handed to interop calls through getCPtr or swigRelease.
 */
using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_std__vectorT_std__string_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_std__vectorT_std__string_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_std__vectorT_std__string_t() {
    // Subclasses built this way hold a zero pointer.
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_std__string_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Returns the same handle getCPtr does and leaves the instance's pointer unchanged.
  /// </summary>
  internal static HandleRef swigRelease(SWIGTYPE_p_std__vectorT_std__string_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
