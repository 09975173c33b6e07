/*
 * Links a managed app site to the native engine and releases app-level native state. SetSite
 * builds an 8-byte native site holding a handle to the managed site the first time, later only
 * retargets that handle, and hands the native site to the native app once m_Native exists.
 * ReleaseNative calls ExitInstance first, then frees the clipboard-site list and drops the managed
 * site.
 */
namespace HwordAppModule
{
    public partial class HwordAppProxy
    {
        unsafe public void SetSite(IHwordAppSiteProxy site)
        {
            m_Site = site;
            if (null == m_NativeSite)
            {
                m_NativeSite = Module1.ConstructAppSiteProxy((HwordAppSiteProxy*)Module1.AllocateNativeMemory(8u), site);
            }
            else
            {
                Module1.SetHandleTarget((NativeHandle*)((byte*)m_NativeSite + 4), site);
            }
            if (null != m_Native)
            {
                Module1.SetAppSite(m_Native, m_NativeSite);
            }
        }

        unsafe private void ReleaseNative()
        {
            ExitInstance();
            std.ClipboardDataList* sites = m_ClipboardSites;
            if (null != sites)
            {
                Module1.ReleaseBuffer((std.ClipboardSiteVector*)sites);
                Module1.delete(sites);
                m_ClipboardSites = null;
            }
            m_Site = null;
        }
    }
}
