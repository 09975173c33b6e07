/*
 * Attaches a managed app-view site: the first call builds a 12-byte native site holding handles to
 * the site and to this proxy, while later calls only retarget the site handle at offset 4, keeping
 * the same native object.
 */
namespace HwordAppModule
{
    public partial class HwordAppViewProxy
    {
        unsafe public void SetSite(IHwordAppViewSiteProxy site)
        {
            m_Site = site;
            if (null == m_NativeSite)
            {
                m_NativeSite = Module1.ConstructAppViewSite((HwordAppViewSiteProxy*)Module1.AllocateNativeMemory(12u), site, this);
            }
            else
            {
                Module1.SetAppViewSiteTarget((NativeRef*)((byte*)m_NativeSite + 4), site);
            }
        }
    }
}
