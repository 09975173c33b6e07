/*
 * Wraps a native frame app view, created in the constructor from the frame's native frame and the
 * document's native document, together with a native view site that routes engine calls to a
 * managed site. Destroy tears down only the site, detaching it from the app view first; Dispose
 * runs Destroy and then closes the app view, and the finalizer does the same. Subclasses override
 * the virtual hooks, which do nothing here.
 */
using System;

namespace HwordAppModule
{
    public class HwordViewProxy : IDisposable
    {
        protected HwordFrameProxy m_FrameProxy;
        protected HwordDocProxy m_DocProxy;
        protected unsafe HwordViewSiteProxy* m_NativeSite;
        private unsafe CHwordFrameAppView* m_NativeAppView;

        public unsafe HwordViewProxy(HwordFrameProxy frame, HwordDocProxy doc)
        {
            m_FrameProxy = frame;
            m_DocProxy = doc;
            m_NativeSite = null;
            CHwordFrame* nativeFrame = frame != null ? frame.GetNativeFrame() : null;
            // With no frame or no native frame, no app view is made and every later app-view step
            // is skipped; a null doc passes a null document.
            m_NativeAppView = nativeFrame != null ? Module1.CreateFrameAppView(nativeFrame, doc != null ? doc.GetNativeDocument() : null) : null;
        }
        ~HwordViewProxy()
        {
            Dispose(false);
        }

        /// <summary>
        /// No managed reference to the site is kept in this class; the normal GCHandle inside the
        /// native site is what keeps the site alive.
        /// </summary>
        public unsafe void SetSite(IHwordViewSiteProxy site)
        {
            if (null == m_NativeSite)
            {
                m_NativeSite = Module1.ConstructViewSite((HwordViewSiteProxy*)Module1.AllocateNativeMemory(12u), site, this);
            }
            else
            {
                Module1.SetViewSiteTarget((NativeBuffer*)((byte*)m_NativeSite + 4), site);
            }
            if (null != m_NativeAppView)
            {
                // Runs on every call, so a retargeted site is registered with the app view again
                // as well.
                Module1.SetAppViewSite(m_NativeAppView, (IHwordViewSite*)m_NativeSite);
            }
        }

        public unsafe CHwordFrameAppView* GetNativeAppView()
        {
            return m_NativeAppView;
        }

        public unsafe IHwordView* GetNativeView()
        {
            if (null == m_NativeAppView)
                return null;
            // The view interface is taken from 16 bytes into the app-view object, so it lives only
            // as long as that object and this returns null once Dispose has closed it.
            return (IHwordView*)((byte*)m_NativeAppView + 16);
        }

        public unsafe IHwordViewSite* GetViewSite()
        {
            return (IHwordViewSite*)m_NativeSite;
        }

        /// <summary>
        /// Leaves the app view open; only Dispose closes it, so after Destroy a later SetSite
        /// builds a new native site and registers it again.
        /// </summary>
        public virtual unsafe void Destroy()
        {
            HwordViewSiteProxy* site = m_NativeSite;
            if (null != site)
            {
                if (null != m_NativeAppView)
                    Module1.SetAppViewSite(m_NativeAppView, null);
                Module1.HwordViewSiteProxyDtor(site);
                Module1.delete(site);
                m_NativeSite = null;
            }
        }

        public virtual void UpdateResetPage()
        {
        }

        public virtual void SetFocus()
        {
        }

        /// <summary>
        /// Every scroll bar is reported as supported unless a subclass overrides this.
        /// </summary>
        public virtual bool IsSupportScroll(int bar) { return true; }

        public virtual void Serialize(bool isSave)
        {
        }

        protected unsafe virtual void Dispose(bool disposing)
        {
            // Destroy runs first so the site is detached while the app view still exists, and only
            // then is the app view closed.
            Destroy();
            CHwordFrameAppView* view = m_NativeAppView;
            if (null != view)
            {
                Module1.CloseFrameAppView(view);
                m_NativeAppView = null;
            }
            if (disposing)
            {
                m_FrameProxy = null;
                m_DocProxy = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
