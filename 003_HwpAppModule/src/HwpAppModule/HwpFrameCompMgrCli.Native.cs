/*
 * Creates and releases the native compare manager together with the 16-byte native site through
 * which that manager calls back into managed code. The constructor puts a GCHandle at offset 4 of
 * the site, points it at the managed site client and then builds the manager with that site.
 * ReleaseNative tears down the manager before it frees the site's handle and memory. Each pointer
 * is nulled, so repeated calls skip the steps already done.
 */
using System.Runtime.InteropServices;

namespace HwpAppModule
{
    public partial class HwpFrameCompMgrCli
    {
        public unsafe HwpFrameCompMgrCli(IHwpFrameCompMgrSiteCli site)
        {
            CHwpFrameCompMgrSite* nativeSite = (CHwpFrameCompMgrSite*)Module1.Allocate(16);
            Module1.AllocSiteHandle((NativeLockHandle*)((byte*)nativeSite + 4));
            GCHandle handle = GCHandle.FromIntPtr(new System.IntPtr(*(int*)((byte*)nativeSite + 4)));
            // Until this assignment the handle's target is null, and the Module1 site forwarders
            // would find no client.
            handle.Target = site;
            this.m_pCompMgrSite = nativeSite;
            this.m_pCompMgrImpl = Module1.CreateCompMgr((CHwpFrameCompMgr*)Module1.Allocate((uint)sizeof(CHwpFrameCompMgr)), nativeSite);
        }

        private unsafe void ReleaseNative()
        {
            if (this.m_pCompMgrImpl != null)
            {
                Module1.DestroyCompMgr(this.m_pCompMgrImpl);
                Module1.delete(this.m_pCompMgrImpl);
                this.m_pCompMgrImpl = null;
            }
            if (this.m_pCompMgrSite != null)
            {
                Module1.FreeSiteHandle((NativeLockHandle*)((byte*)this.m_pCompMgrSite + 4));
                Module1.delete(this.m_pCompMgrSite);
                this.m_pCompMgrSite = null;
            }
        }
    }
}
