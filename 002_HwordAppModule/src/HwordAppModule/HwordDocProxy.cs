/*
 * Wraps a native document pointer without owning it: disposal, explicit or from the finalizer,
 * only clears the pointer, after which GetNativeDocument returns null.
 */
using System;

namespace HwordAppModule
{
    public class HwordDocProxy : IDisposable
    {
        private unsafe IHwordDocument* m_Native;

        public unsafe HwordDocProxy(IHwordDocument* doc)
        {
            m_Native = doc;
        }
        ~HwordDocProxy()
        {
            Dispose(false);
        }

        public unsafe IHwordDocument* GetNativeDocument()
        {
            return m_Native;
        }

        protected unsafe virtual void Dispose(bool disposing)
        {
            m_Native = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
