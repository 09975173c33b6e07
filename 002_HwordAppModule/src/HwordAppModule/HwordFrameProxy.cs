/*
 * Pairs a managed frame with its native frame and a native frame-site object through which the
 * engine calls back into the managed site. InitNative supplies the frame but links no site, so
 * SetSite hands the native site to the frame only if InitNative ran first. Destroy, reached from
 * both disposal paths, releases the frame and then the site, nulling each pointer so a second call
 * does nothing.
 */
using System;

namespace HwordAppModule
{
    public class HwordFrameProxy : IDisposable
    {
        private HwordAppProxy m_App;
        private unsafe CHwordFrame* m_Native;
        private IHwordFrameSiteProxy m_Site;
        private unsafe HwordFrameSiteProxy* m_NativeSite;

        public unsafe HwordFrameProxy(HwordAppProxy app)
        {
            m_App = app;
            m_Native = null;
            m_NativeSite = null;
        }
        ~HwordFrameProxy()
        {
            Dispose(false);
        }

        public unsafe void InitNative(CHwordFrame* frame)
        {
            m_Native = frame;
        }

        public unsafe CHwordFrame* GetNativeFrame()
        {
            return m_Native;
        }

        /// <summary>
        /// After the first call the native site is reused by retargeting its handle at offset 4, so
        /// the pointer the frame already holds stays valid.
        /// </summary>
        public unsafe void SetSite(IHwordFrameSiteProxy site)
        {
            m_Site = site;
            if (null == m_NativeSite)
            {
                m_NativeSite = Module1.ConstructFrameSiteProxy((HwordFrameSiteProxy*)Module1.AllocateNativeMemory(8u), site);
            }
            else
            {
                Module1.SetFrameSiteTarget((NativeCoreStruct*)((byte*)m_NativeSite + 4), site);
            }
            if (null != m_Native)
            {
                Module1.SetFrameSite(m_Native, m_NativeSite);
            }
        }

        public unsafe void Destroy()
        {
            CHwordFrame* frame = m_Native;
            if (null != frame)
            {
                // The frame's site pointer is cleared before the frame is released, so the frame
                // no longer refers to the site that is destroyed and freed a few lines below.
                Module1.SetFrameSite(frame, null);
                Module1.ReleaseFrame(frame);
                m_Native = null;
            }
            HwordFrameSiteProxy* site = m_NativeSite;
            if (null != site)
            {
                Module1.DestroyFrameSiteProxy(site);
                Module1.delete(site);
                m_NativeSite = null;
            }
        }

        /// <summary>
        /// Only explicit disposal drops the app reference; the native teardown runs on both paths.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_App = null;
            }
            Destroy();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
