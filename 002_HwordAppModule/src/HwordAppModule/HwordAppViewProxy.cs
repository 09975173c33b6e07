/*
 * Owns a native view-site pointer and a managed site reference. ReleaseNative releases both and is
 * reached from either dispose path.
 */
using System;
namespace HwordAppModule
{
    public partial class HwordAppViewProxy : IDisposable
    {
        IHwordAppViewSiteProxy m_Site;

        unsafe HwordAppViewSiteProxy* m_NativeSite;

        unsafe public HwordAppViewProxy()
        {
            m_NativeSite = null;
        }
        ~HwordAppViewProxy()
        {
            Dispose(false);
        }
        unsafe private void ReleaseNative()
        {
            // The native site is destroyed and then deleted, and the field is cleared so a second
            // call skips it. m_Site is cleared whether or not a native site existed.
            HwordAppViewSiteProxy* x = m_NativeSite;
            if (null != x)
            {
                HwordAppViewSiteProxy* ty;
                ty = x;
                Module1.DestroyAppViewSiteProxy(ty);
                Module1.delete(ty);
                m_NativeSite = null;
            }
            m_Site = null;
        }

	    /// <summary>
	    /// Returns the stored pointer as is, which is null after release.
	    /// </summary>
	    unsafe public HwordAppViewSiteProxy* GetNativeSite()
	    {
		    return m_NativeSite;
	    }
	 
	    public IHwordAppViewSiteProxy GetSite()
	    {
		    return m_Site;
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

	    public void Dispose()
	    {
		    Dispose(true);
		    GC.SuppressFinalize(this);
	    }
    }
}
