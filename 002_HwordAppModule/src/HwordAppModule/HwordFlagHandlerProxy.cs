/*
 * Wraps a native flag handler pointer passed to the constructor. Dispose and the finalizer both
 * reach an empty Dispose(bool), so the pointer is stored but nothing is released.
 */
using System;

namespace HwordAppModule
{
    public class HwordFlagHandlerProxy : IDisposable
    {
        private unsafe IHwordFlagHandler* m_FlagHandlerProx;
        public unsafe HwordFlagHandlerProxy(IHwordFlagHandler* pHandler)
        {
            m_FlagHandlerProx = pHandler;

        }
        ~HwordFlagHandlerProxy()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
