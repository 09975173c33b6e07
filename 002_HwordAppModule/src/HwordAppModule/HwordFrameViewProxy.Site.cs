/*
 * Attaches a managed frame-view site: the first call builds an 8-byte native site holding a handle
 * to it; later calls retarget that handle at offset 4 so the native object stays the same.
 */
namespace HwordAppModule
{
    public partial class HwordFrameViewProxy
    {
        unsafe public void SetSite(IHwordFrameViewSiteProxy site)
        {
            m_Site = site;
            if (null == m_NativeSite)
            {
                m_NativeSite = Module1.ConstructFrameViewSite((HwordFrameViewSiteProxy*)Module1.AllocateNativeMemory(8u), site);
            }
            else
            {
                Module1.SetFrameViewSiteTarget((NativeValue*)((byte*)m_NativeSite + 4), site);
            }
        }
    }
}
