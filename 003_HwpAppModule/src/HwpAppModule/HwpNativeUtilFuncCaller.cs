/*
 * Exposes one static native check through Module1, plus a dispose pattern whose methods hold no
 * state and do nothing.
 */
using System;
using System.Windows;

using global::System.Runtime.InteropServices;
using global::System.Runtime.ExceptionServices;
namespace HwpAppModule {
public class HwpNativeUtilFuncCaller : IDisposable {
    public HwpNativeUtilFuncCaller() {
    }
    
    /// <summary>
    /// True only when the native check returns exactly 1; any other value gives false, and the
    /// result is marshalled as a one-byte bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool IsInstalledHword() {
        return Module1.IsHwordInstalled() == 1;
    }
    
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
    }
    
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    
    ~HwpNativeUtilFuncCaller() {
        Dispose(false);
    }
}
}
