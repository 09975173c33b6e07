/*
 * Creates a ruler window for a view through Module1.SetAppViewWindow and destroys it on Dispose or
 * finalization. InitNativeRuler stores the returned window handle, and DestroyRulerWindow checks
 * that handle with IsWindow before destroying it.
 */
using System;

namespace HwordAppModule
{
    public class CHwordRulerProxy : IDisposable
    {
        private HwordFrameProxy m_Frame;
        private unsafe HWND__* m_hWnd;
        public unsafe CHwordRulerProxy(HwordFrameProxy frame)
        {
            m_Frame = frame;
            m_hWnd = (HWND__*)0;

        }
        ~CHwordRulerProxy()
        {
            Dispose(false);
        }

        private unsafe void DestroyRulerWindow()
        {
            if (Module1.IsWindow(m_hWnd) != 0)
            {
                Module1.DestroyWindow(m_hWnd);
            }
        }

        public unsafe IntPtr InitNativeRuler(HwordViewProxy view, int rulerStyle, IntPtr parent, int width, int height)
        {
            // Returns IntPtr.Zero without creating anything when the frame or the view has no
            // native object.
            if (m_Frame.GetNativeFrame() == null)
            {
                return IntPtr.Zero;
            }
            HWND__* hWnd;
            CHwordFrameAppView* nativeAppView = view.GetNativeAppView();
            if (nativeAppView == null)
            {
                return IntPtr.Zero;
            }
            hWnd = Module1.SetAppViewWindow(nativeAppView, (HWND__*)parent.ToPointer(), rulerStyle);
            m_hWnd = hWnd;
            IntPtr pointer = new IntPtr((void*)hWnd);
            return pointer;
        }

        /// <summary>
        /// Only explicit disposal drops the frame reference. Both paths destroy the window, and the
        /// IsWindow check skips a zero or already destroyed handle.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Frame = null;
                DestroyRulerWindow();
            }
            else
            {
                DestroyRulerWindow();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
