/*
 * Allocates raw memory for a native frame preview and a view UI site, with no creation call on
 * either in this code. ReleaseNative calls ClosePreview before freeing the preview, frees the UI
 * site directly and nulls each pointer, so a second call does nothing.
 */
namespace HwpAppModule
{
    public partial class HwpFramePreviewViewCli
    {
        public unsafe HwpFramePreviewViewCli()
        {
            this.m_pNativeFramePreview = (CHwpFramePreview*)Module1.Allocate((uint)sizeof(CHwpFramePreview));
            this.m_pFrameViewUISite = (HwpAppViewSiteProxy*)Module1.Allocate((uint)sizeof(HwpAppViewSiteProxy));
        }

        private unsafe void ReleaseNative()
        {
            if (this.m_pNativeFramePreview != null)
            {
                Module1.ClosePreview(this.m_pNativeFramePreview);
                Module1.delete(this.m_pNativeFramePreview);
                this.m_pNativeFramePreview = null;
            }
            if (this.m_pFrameViewUISite != null)
            {
                Module1.delete(this.m_pFrameViewUISite);
                this.m_pFrameViewUISite = null;
            }
        }
    }
}
