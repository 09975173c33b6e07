/*
 * Follows the same lifecycle as HwpAppViewProxy, for a compare view. CreateAppView builds the view
 * in memory sized for CHFrameAppView, and the result is cast to CHwpFrameCompView. The engine view
 * is read at offset 40, and ReleaseNative destroys the view through the CHFrameAppView type before
 * freeing it.
 */
namespace HwpAppModule
{
    public partial class HwpFrameCompViewCli
    {
        public unsafe HwpFrameCompViewCli(HwpFrameProxy frame, HwpFrameCompDocCli doc)
        {
            this.m_Frame = frame;
            this.m_AppDoc = doc;
            this.m_Native = (CHwpFrameCompView*)Module1.CreateAppView((CHFrameAppView*)Module1.Allocate((uint)sizeof(CHFrameAppView)), frame.GetNative(), doc.GetNative());
            this.m_View = new HwpEngineWrapper.HwpViewProxy(new System.IntPtr(*(IHwpView**)((byte*)this.m_Native + 40)));
            this.m_Marker = new HwpEngineWrapper.HwpMarker();
        }

        private unsafe void ReleaseNative()
        {
            if (this.m_Native != null)
            {
                Module1.DestroyAppView((CHFrameAppView*)this.m_Native);
                Module1.delete(this.m_Native);
                this.m_Native = null;
            }
        }
    }
}
