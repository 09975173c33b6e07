/*
 * Follows the standard dispose pattern with a finalizer and GC.SuppressFinalize, but holds no
 * state, so every dispose path does nothing.
 */
using System;
using System.Runtime.ExceptionServices;

namespace HwpAppModule {
public class HwpFrameWidgetEventHandleHelper : IDisposable {
    public HwpFrameWidgetEventHandleHelper() {
    }
    
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing) {
    }
    
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    
    ~HwpFrameWidgetEventHandleHelper() {
        Dispose(false);
    }
}
}
