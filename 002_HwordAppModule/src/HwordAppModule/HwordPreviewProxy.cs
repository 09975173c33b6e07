/*
 * A preview view built on HwordViewProxy that owns a native preview pointer along with the
 * inherited native site. Most view operations are overridden to do nothing, and IsSupportScroll
 * answers false for every bar.
 */
using TalretecOfficeModule.Interop.OfficeInterface;

namespace HwordAppModule
{
    public class HwordPreviewProxy : HwordViewProxy
    {
        private unsafe CHwordFramePreview* m_NativeAppPreview;

        public unsafe HwordPreviewProxy(HwordFrameProxy frame, HwordDocProxy doc)
            : base(frame, doc)
        {
            m_NativeAppPreview = (CHwordFramePreview*)0;
        }

        /// <summary>
        /// Closes the preview first, then runs the site destructor and deletes the site. Each
        /// pointer is nulled, so a repeated Destroy, such as one from Dispose after an explicit
        /// call, is a no-op.
        /// </summary>
        public override unsafe void Destroy()
        {
            HwordViewSiteProxy* site;
            CHwordFramePreview* preview = m_NativeAppPreview;
            if (preview != null)
            {
                Module1.ClosePreview(preview);
                m_NativeAppPreview = (CHwordFramePreview*)0;
            }
            HwordViewSiteProxy* proxy = m_NativeSite;
            if (proxy != null)
            {
                site = proxy;
                Module1.HwordViewSiteProxyDtor(site);
                Module1.delete((void*)site);
                m_NativeSite = (HwordViewSiteProxy*)0;
            }
        }

        public unsafe CHwordFramePreview* GetNativeAppPreview() { return m_NativeAppPreview; }
        public override void UpdateResetPage()
        {
        }

        public override void SetFocus()
        {
        }

        public override bool IsSupportScroll(int bar) { return false; }
        public override void Serialize(bool isSave)
        {
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    m_FrameProxy = null;
                }
                Destroy();
            }
            finally
            {
                // This runs in finally so the base class cleanup still happens if Destroy throws.
                base.Dispose(disposing);
            }
        }
    }
}
