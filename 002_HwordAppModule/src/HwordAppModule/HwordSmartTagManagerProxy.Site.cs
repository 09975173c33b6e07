/*
 * Attaches a managed smart-tag manager site, building its 8-byte native site once and otherwise
 * retargeting the existing handle, then registers the native site with the global app on every
 * call.
 */
namespace HwordAppModule
{
    public partial class HwordSmartTagManagerProxy
    {
        unsafe public void SetSite(IHwordSmartTagManagerSiteProxy site)
        {
            m_Site = site;
            if (null == m_NativeSite)
            {
                m_NativeSite = Module1.ConstructSmartTagSite((HwordSmartTagManagerSiteProxy*)Module1.AllocateNativeMemory(8u), site);
            }
            else
            {
                System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)new System.IntPtr(*(int*)((byte*)m_NativeSite + 4));
                handle.Target = site;
            }
            Module1.SetSmartTagSite(Module1.HwordGetApp(), m_NativeSite);
        }
    }
}
