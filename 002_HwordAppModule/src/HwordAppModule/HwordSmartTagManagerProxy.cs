/*
 * Owns a heap-allocated native smart tag site and releases it on Dispose or finalization. Both
 * Dispose paths call ReleaseNativeSite, which nulls the pointer so repeated calls do nothing.
 */
using System;
namespace HwordAppModule
{
    public partial class HwordSmartTagManagerProxy : IDisposable
    {
        private IHwordSmartTagManagerSiteProxy m_Site;
        private unsafe HwordSmartTagManagerSiteProxy* m_NativeSite;

        public unsafe HwordSmartTagManagerProxy()
        {
            m_NativeSite = (HwordSmartTagManagerSiteProxy*)0;
        }
        ~HwordSmartTagManagerProxy() { Dispose(false); }

        private unsafe void ReleaseNativeSite()
        {
            HwordSmartTagManagerSiteProxy* site;
            HwordSmartTagManagerSiteProxy* current = this.m_NativeSite;
            if (current != null)
            {
                site = current;
                // The state handed to FreeSmartTagHandle lies 4 bytes into the site block, so it
                // has to be freed before Module1.delete releases the block that contains it.
                Module1.FreeSmartTagHandle((NativeSmartTagState*)((byte*)site + 4));
                Module1.delete((void*)site);
                this.m_NativeSite = (HwordSmartTagManagerSiteProxy*)0;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseNativeSite();
            }
            else
            {
                ReleaseNativeSite();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
