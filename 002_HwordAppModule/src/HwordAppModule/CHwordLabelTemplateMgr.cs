/*
 * Owns a native label template manager pointer and releases it on Dispose or finalization.
 * ReleaseNative casts the pointer to the common template manager type for
 * Module1.DestroyTemplateMgr, then passes it to Module1.delete and zeroes the field, so later
 * calls do nothing.
 */
using System;
using TalretecFileFormat;
using TalretecOfficeModule.Interop.OfficeInterface;
namespace HwordAppModule
{
    public class CHwordLabelTemplateMgr : IDisposable
    {
        private unsafe CLabelTemplateMgr* m_Native;
        public unsafe CHwordLabelTemplateMgr() { m_Native = (CLabelTemplateMgr*)0; }
        ~CHwordLabelTemplateMgr() { Dispose(false); }
        private unsafe void ReleaseNative() { CLabelTemplateMgr* pMgr; CLabelTemplateMgr* native = m_Native; if (native != null) { pMgr = native; Module1.DestroyTemplateMgr((CHwordCommonTemplateMgr*)pMgr); Module1.delete((void*)pMgr); m_Native = (CLabelTemplateMgr*)0; } }

        /// <summary>
        /// Both branches run the same release, so the native object is handled whether it is
        /// disposed explicitly or finalized.
        /// </summary>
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
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
