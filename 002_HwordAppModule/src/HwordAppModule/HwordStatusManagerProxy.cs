/*
 * Holds a native status manager pointer together with managed proxies for the document-properties,
 * draw-shape, char-shape, text-effect char-shape, paragraph-shape, table-shape and flag handlers.
 * On explicit Dispose, ReleaseHandlers disposes each non-null proxy among the first six and nulls
 * its field, so a second Dispose skips them. The finalizer path calls FinalizeHandlers, which does
 * nothing.
 */
using System;

namespace HwordAppModule
{
    public class HwordStatusManagerProxy : IDisposable
    {
        private unsafe IHwordStatusManager* m_pStatusManagerProxy;
        private HwordDocPropertiesSetHandlerProxy m_DocPropertiesSetHandlerProxy;
        private HwordDrawShapeHandlerProxy m_DrawShapeHandlerProxy;
        private HwordCharShapeHandlerProxy m_CharShapeHandlerProxy;
        /// <summary>
        /// Uses the same proxy type as m_CharShapeHandlerProxy but is held and released as a
        /// separate field.
        /// </summary>
        private HwordCharShapeHandlerProxy m_TextEffectCharShapeHandlerProxy;
        private HwordParaShapeHandlerProxy m_ParaShapeHandlerProxy;
        private HwordTableShapeHandlerProxy m_TableShapeHandlerProx;
        private HwordFlagHandlerProxy m_FlagHandlerProx;
        public unsafe HwordStatusManagerProxy(IHwordStatusManager* pProxy)
        {
            m_pStatusManagerProxy = pProxy;
            m_DocPropertiesSetHandlerProxy = null;
            m_DrawShapeHandlerProxy = null;
            m_CharShapeHandlerProxy = null;
            m_TextEffectCharShapeHandlerProxy = null;
            m_ParaShapeHandlerProxy = null;
            m_TableShapeHandlerProx = null;
        }
        ~HwordStatusManagerProxy() { Dispose(false); }

        /// <summary>
        /// Reads each field into a local, disposes it when set and then clears it. The order is
        /// document properties, draw, char, text effect, paragraph, then table.
        /// </summary>
        private void ReleaseHandlers()
        {
            HwordDocPropertiesSetHandlerProxy docPropertiesSetHandlerProxy = m_DocPropertiesSetHandlerProxy;
            if (docPropertiesSetHandlerProxy != null)
            {
                docPropertiesSetHandlerProxy.Dispose();
                m_DocPropertiesSetHandlerProxy = null;
            }
            HwordDrawShapeHandlerProxy drawShapeHandlerProxy = m_DrawShapeHandlerProxy;
            if (drawShapeHandlerProxy != null)
            {
                drawShapeHandlerProxy.Dispose();
                m_DrawShapeHandlerProxy = null;
            }
            HwordCharShapeHandlerProxy charShapeHandlerProxy = m_CharShapeHandlerProxy;
            if (charShapeHandlerProxy != null)
            {
                charShapeHandlerProxy.Dispose();
                m_CharShapeHandlerProxy = null;
            }
            HwordCharShapeHandlerProxy textEffectCharShapeHandlerProxy = m_TextEffectCharShapeHandlerProxy;
            if (textEffectCharShapeHandlerProxy != null)
            {
                textEffectCharShapeHandlerProxy.Dispose();
                m_TextEffectCharShapeHandlerProxy = null;
            }
            HwordParaShapeHandlerProxy paraShapeHandlerProxy = m_ParaShapeHandlerProxy;
            if (paraShapeHandlerProxy != null)
            {
                paraShapeHandlerProxy.Dispose();
                m_ParaShapeHandlerProxy = null;
            }
            HwordTableShapeHandlerProxy tableShapeHandlerProxy = m_TableShapeHandlerProx;
            if (tableShapeHandlerProxy != null)
            {
                tableShapeHandlerProxy.Dispose();
                m_TableShapeHandlerProx = null;
            }
        }

        /// <summary>
        /// Empty, so the finalizer path leaves the handler proxies to their own finalizers.
        /// </summary>
        private void FinalizeHandlers()
        { }

        protected virtual void Dispose(bool disposing)
        {
            // Handlers are disposed only on the explicit path, because during finalization the
            // runtime may already have finalized those managed proxies.
            if (disposing)
            {
                ReleaseHandlers();
            }
            else
            {
                FinalizeHandlers();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
