/*
 * Wraps a native draw shape handler pointer given at construction; Dispose and the finalizer reach
 * an empty Dispose(bool), so nothing is released.
 */
using System;

namespace HwordAppModule
{
    public class HwordDrawShapeHandlerProxy : IDisposable
    {
        private unsafe IHwordDrawShapeHandler* m_pDrawShapeHandler;
        public unsafe HwordDrawShapeHandlerProxy(IHwordDrawShapeHandler* pHandler) { m_pDrawShapeHandler = pHandler; }
        ~HwordDrawShapeHandlerProxy() { Dispose(false); }
        protected virtual void Dispose(bool disposing) { }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    }
}
