/*
 * Wraps a native draw-template pointer kept in m_Native. Explicit Dispose and the finalizer both
 * end in ReleaseNative. LoadDownloadContents passes the pointer returned by GetNative to Module1
 * as a common template manager.
 */
using System;
namespace HwordAppModule
{
    public partial class CHwordDrawTemplateMgr : IDisposable
    {
        unsafe private CDrawTemplateMgr* m_Native;

        unsafe public CHwordDrawTemplateMgr()
        {
            m_Native = null;
        }
        ~CHwordDrawTemplateMgr()
        {
            Dispose(false);
        }
        unsafe private void ReleaseNative()
        {
            CDrawTemplateMgr* k = m_Native;
            // Destroy runs before delete. m_Native is then cleared, so a second Dispose or the
            // finalizer skips this block.
            if (null != k)
            {
                CDrawTemplateMgr* kt;
                kt = k;
                Module1.DestroyTemplateMgr((CHwordCommonTemplateMgr*)kt);
                Module1.delete(kt);
                m_Native = null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseNative();
            }
            else
            {
                ReleaseNative();
            }
        }
        unsafe public bool LoadDownloadContents()
        {
            // Only a native result of exactly 1 counts as true; 0 or any other value gives false.
            return Module1.LoadDownloadContents((CHwordCommonTemplateMgr*)GetNative()) == 1;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
