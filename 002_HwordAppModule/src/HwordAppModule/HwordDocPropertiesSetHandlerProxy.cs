/*
 * Wraps a native document-properties-set handler pointer from the constructor; Dispose and the
 * finalizer call an empty Dispose(bool), so nothing is released here.
 */
using System;

namespace HwordAppModule
{
    public class HwordDocPropertiesSetHandlerProxy : IDisposable
    {
        private unsafe IHwordDocPropertiesSetHandler* m_pDocPropertiesSetHandlerProxy;
        public unsafe HwordDocPropertiesSetHandlerProxy(IHwordDocPropertiesSetHandler* pHandler) { m_pDocPropertiesSetHandlerProxy = pHandler; }
        ~HwordDocPropertiesSetHandlerProxy() { Dispose(false); }
        protected virtual void Dispose(bool disposing) { }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    }
}
