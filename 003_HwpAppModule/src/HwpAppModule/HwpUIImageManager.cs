/*
 * Holds a frame and looks up its native image manager through a private GetNative. Disposal and
 * finalization only clear the frame reference, after which GetNative would throw on the null
 * frame.
 */
using System;
using System.Windows;

using global::System.Runtime.InteropServices;
using global::System.Runtime.ExceptionServices;
namespace HwpAppModule {
public class HwpUIImageManager : IDisposable {
    private HwpFrameProxy m_Frame;
    
    public HwpUIImageManager(HwpFrameProxy frame) {
        m_Frame = frame;
    }
    
    private void ReleaseFrame() {
        m_Frame = null;
    }
    
    private void FinalizeFrame() {
        m_Frame = null;
    }
    
    /// <summary>
    /// The manager is fetched from the frame on every call rather than stored.
    /// </summary>
    private unsafe CHwpUIImageManager * GetNative() {
        return Module1.GetImageManager(m_Frame.GetNative());
    }
    
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
        if (disposing) {
            ReleaseFrame();
        }
        else {
            FinalizeFrame();
        }
    }
    
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    
    ~HwpUIImageManager() {
        Dispose(false);
    }
}
}
