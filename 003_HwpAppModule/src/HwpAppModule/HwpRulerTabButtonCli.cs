/*
 * Wraps a native ruler tab button window. Create builds it under a parent window handle, OnResized
 * moves it to the origin with the new size, and GetNative exposes the raw pointer. Dispose and the
 * finalizer both end in ReleaseNative.
 */
using System;
using System.Windows;

using global::System.Runtime.InteropServices;
using global::System.Runtime.ExceptionServices;
namespace HwpAppModule {
public partial class HwpRulerTabButtonCli : IDisposable {
    private unsafe CHwpRulerTabButtonWnd * m_Native;
    
    private void DestroyNative() {
        ReleaseNative();
    }
    
    public unsafe IntPtr Create(IntPtr hParent) {
        // Passes null as the third native argument and returns the native result as a window
        // handle.
        return (IntPtr)(void *) Module1.CreateTabButtonWnd(m_Native, (WindowHandle *) hParent.ToPointer(), null);
    }
    
    public unsafe CHwpRulerTabButtonWnd * GetNative() {
        return m_Native;
    }
    
    /// <summary>
    /// The position is always 0,0; only width and height change.
    /// </summary>
    public unsafe void OnResized(int width, int height) {
        Module1.SetTabButtonBounds(m_Native, 0, 0, width, height);
    }
    
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
            DestroyNative();
        }
        else {
            ReleaseNative();
        }
    }
    
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    
    ~HwpRulerTabButtonCli() {
        Dispose(false);
    }
}
}
