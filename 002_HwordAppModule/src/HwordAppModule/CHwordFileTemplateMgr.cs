/*
 * Builds a native file-template manager on first use and reads values from it. GetNative asks for
 * 5204 bytes, constructs the object in them and caches the result in m_Native, so
 * LoadDownloadContents and GetItemCount share one instance. Both dispose paths call ReleaseNative.
 */
using System;
namespace HwordAppModule
{
    public partial class CHwordFileTemplateMgr : IDisposable
    {
        unsafe private CFileTemplateMgr* m_Native;
        public unsafe CHwordFileTemplateMgr()
	    {
	    	m_Native = null;
	    }

        ~CHwordFileTemplateMgr()
        {
            Dispose(false);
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
            return Module1.LoadDownloadContents((CHwordCommonTemplateMgr*)GetNative()) == 1;
	    }
	    unsafe public int GetItemCount()
	    {
            // Reads the ints at byte offsets 5032 and 5036 and divides their difference by 24; for
            // example, 100 and 172 give (172 - 100) / 24 = 3.
            byte* items = (byte*)GetNative() + 5032;
            return (*(int*)(items + 4)
                - *(int*)items) / 24;
	    }
        unsafe private CFileTemplateMgr* GetNative()
        {
            if (null == m_Native)
            {
                CFileTemplateMgr* pNative = (CFileTemplateMgr*)Module1.AllocateNativeMemory(5204u);
                try
                {
                    // A null allocation leaves m_Native null, so the next call tries again.
                    if(null != pNative)
                    {
                        m_Native = Module1.ConstructFileTemplateMgr(pNative);
                    }
                    else
                    {
                        m_Native = null;
                    }
                }
                catch
                {
                    // If construction throws, the raw block is deleted before rethrowing, and
                    // m_Native stays null.
                    Module1.delete(pNative);
                    throw;
                }
            }
            return m_Native;
        }
        public void Dispose()
	    {
		    Dispose(true);
		    GC.SuppressFinalize(this);
	    }
    }
}
