/*
 * Creates and releases the native main frame and its 16-byte native site, which calls back into
 * the managed IHwpFrameSiteCli. The constructor puts a GCHandle at offset 4 of the site, sets its
 * target to the site client and builds the main frame with that site. Only after that does it
 * create the UI helper, the image manager and the common-control proxy, which receive this proxy.
 * ReleaseNative destroys and frees the main frame before it frees the site's handle and memory,
 * and nulls each pointer so repeated calls skip the steps already done.
 */
using System.Runtime.InteropServices;

namespace HwpAppModule
{
    public partial class HwpFrameProxy
    {
        public unsafe HwpFrameProxy(IHwpFrameSiteCli site)
        {
            HwpFrameSiteProxy* nativeSite = (HwpFrameSiteProxy*)Module1.Allocate(16);
            Module1.AllocFrameSiteHandle((NativeRelocationOps*)((byte*)nativeSite + 4));
            GCHandle handle = GCHandle.FromIntPtr(new System.IntPtr(*(int*)((byte*)nativeSite + 4)));
            handle.Target = site;
            this.m_NativeSite = nativeSite;
            this.m_Native = Module1.CreateMainFrame((CHwpMainFrame*)Module1.Allocate((uint)sizeof(CHwpMainFrame)), nativeSite);
            this.m_UIHelper = new HwpUIHelper(this);
            this.m_UIImageManager = new HwpUIImageManager(this);
            this.m_CommCtrl = new HncOfficeModule.CommCtrlProxy();
        }

        private unsafe void ReleaseNative()
        {
            if (this.m_Native != null)
            {
                Module1.DestroyMainFrame(this.m_Native);
                Module1.delete(this.m_Native);
                this.m_Native = null;
            }
            if (this.m_NativeSite != null)
            {
                Module1.FreeFrameSiteHandle((NativeRelocationOps*)((byte*)this.m_NativeSite + 4));
                Module1.delete(this.m_NativeSite);
                this.m_NativeSite = null;
            }
        }
    }
}
