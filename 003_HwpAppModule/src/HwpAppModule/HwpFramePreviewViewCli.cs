/*
 * Wraps a native frame preview in a disposable managed class. Create builds the preview window
 * under a parent handle and, if that succeeds, attaches the preview to the frame. Init passes a
 * parameter set, the view's inner view interface and a document to it. The other methods forward
 * resize, scroll, focus, preview and menu calls to the same native pointer.
 */
using System;
using System.Windows;

using global::System.Runtime.InteropServices;
using global::System.Runtime.ExceptionServices;
namespace HwpAppModule {
public partial class HwpFramePreviewViewCli : IDisposable {
    /// <summary>
    /// Native preview used by every call below; only OnResized checks it for null before calling
    /// native code.
    /// </summary>
    private unsafe CHwpFramePreview * m_pNativeFramePreview;
    private unsafe HwpAppViewSiteProxy * m_pFrameViewUISite;
    
    private void DestroyNative() {
        ReleaseNative();
    }
    
    public unsafe void Init(HncParameterSetModule.HncParameterSet set, HwpAppViewProxy view, [MarshalAs(UnmanagedType.U1)] bool bMMMode, HwpEngineWrapper.HwpDocProxy doc) {
        CHncParameterSet * pSet = null;
        IHwpDocument * pDoc = null;
        if ((object) set != null) {
            pSet = (CHncParameterSet *) set.GetNative();
        }
        if ((object) doc != null) {
            pDoc = (IHwpDocument *) doc.GetNative();
        }
        CHFrameAppView * pView = view.GetNative();
        // The native parameter set's first pointer-sized field is read as its IHncParameterSet
        // interface; a null set or document passes null, but view must not be null.
        IHncParameterSet * pParamSet = pSet != null ? *(IHncParameterSet **) pSet : null;
        // The IHwpView interface is read from byte offset 40 of the native view object; bMMMode is
        // sent as 1 or 0.
        Module1.ApplyPreviewParams(m_pNativeFramePreview, pParamSet, *(IHwpView **) ((byte *) pView + 40), bMMMode ? 1 : 0, pDoc);
    }
    
    /// <summary>
    /// Returns IntPtr.Zero when CreatePreview reports 0; the window handle is read and the preview
    /// attached to the frame only on a nonzero result.
    /// </summary>
    public unsafe IntPtr Create(int width, int height, HwpFrameProxy frame, IntPtr hParent) {
        IntPtr hWnd = IntPtr.Zero;
        if (Module1.CreatePreview(m_pNativeFramePreview, width, height, (WindowHandle *) hParent.ToPointer(), (IHwpAppViewSite *) m_pFrameViewUISite, frame.GetNative()) != 0) {
            hWnd = (IntPtr)(void *) Module1.GetPreviewWindow(m_pNativeFramePreview);
            Module1.SetFramePreview(frame.GetNative(), m_pNativeFramePreview);
        }
        return hWnd;
    }
    
    public unsafe void OnResized(int width, int height) {
        CHwpFramePreview * preview = m_pNativeFramePreview;
        if (preview != null) {
            Module1.OnPreviewResized(preview, width, height);
        }
    }
    
    /// <summary>
    /// True only when native DoPreview returns exactly 1; any other value gives false.
    /// </summary>
    public unsafe bool DoPreview([MarshalAs(UnmanagedType.U1)] bool bLinkDoc) {
        return Module1.DoPreview(m_pNativeFramePreview, bLinkDoc ? 1 : 0) == 1;
    }
    
    public unsafe void EndPreview() {
        Module1.ClosePreview(m_pNativeFramePreview);
    }
    
    public unsafe void OnVScroll(int command, int pos) {
        Module1.OnPreviewVScroll(m_pNativeFramePreview, command, pos);
    }
    
    public unsafe void OnHScroll(int command, int pos) {
        Module1.OnPreviewHScroll(m_pNativeFramePreview, command, pos);
    }
    
    public unsafe IntPtr GetAdditionalContextMenu() {
        return (IntPtr)(void *) Module1.GetPreviewMenu(m_pNativeFramePreview);
    }
    
    public unsafe void SetFocus() {
        Module1.SetPreviewFocus(m_pNativeFramePreview);
    }
    
    /// <summary>
    /// Both branches end in ReleaseNative, because DestroyNative only calls it, so Dispose and the
    /// finalizer release the same way.
    /// </summary>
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
    
    ~HwpFramePreviewViewCli() {
        Dispose(false);
    }
}
}
