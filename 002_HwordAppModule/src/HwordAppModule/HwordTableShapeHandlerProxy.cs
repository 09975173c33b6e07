/*
 * Wraps a native table shape handler pointer from the constructor; Dispose and the finalizer reach
 * an empty Dispose(bool), so nothing is released.
 */
using System;

namespace HwordAppModule
{
    public class HwordTableShapeHandlerProxy : IDisposable
    {
        private unsafe IHwordTableShapeHandler* m_pTableShapeHandler;
        public unsafe HwordTableShapeHandlerProxy(IHwordTableShapeHandler* pHandler) { m_pTableShapeHandler = pHandler; }
        ~HwordTableShapeHandlerProxy() { Dispose(false); }
        protected virtual void Dispose(bool disposing) { }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    }
}
