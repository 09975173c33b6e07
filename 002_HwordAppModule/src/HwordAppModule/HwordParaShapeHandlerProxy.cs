/*
 * Wraps a native paragraph shape handler pointer given at construction; Dispose and the finalizer
 * reach an empty Dispose(bool), so nothing is released.
 */
using System;

namespace HwordAppModule
{
    public class HwordParaShapeHandlerProxy : IDisposable
    {
        private unsafe IHwordParaShapeHandler* m_pParaShapeHandler;
        public unsafe HwordParaShapeHandlerProxy(IHwordParaShapeHandler* pHandler) { m_pParaShapeHandler = pHandler; }
        ~HwordParaShapeHandlerProxy() { Dispose(false); }
        protected virtual void Dispose(bool disposing) { }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    }
}
