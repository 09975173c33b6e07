/*
 * Wraps a native char shape handler pointer given at construction; Dispose and the finalizer reach
 * an empty Dispose(bool), so nothing is released.
 */
using System;

namespace HwordAppModule
{
    public class HwordCharShapeHandlerProxy : IDisposable
    {
        private unsafe IHwordCharShapeHandler* m_pCharShapeHandler;
        public unsafe HwordCharShapeHandlerProxy(IHwordCharShapeHandler* pHandler) { m_pCharShapeHandler = pHandler; }
        ~HwordCharShapeHandlerProxy() { Dispose(false); }
        protected virtual void Dispose(bool disposing) { }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    }
}
