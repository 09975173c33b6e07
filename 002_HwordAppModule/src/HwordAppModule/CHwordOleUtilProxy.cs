/*
 * Holds a native OLE utility pointer; its finalizer and Dispose(bool) are empty, so disposing
 * releases nothing.
 */
using System;

namespace HwordAppModule
{
    public class CHwordOleUtilProxy : IDisposable
    {
        private unsafe IHwordOleUtility* m_pNative;
        ~CHwordOleUtilProxy()
        { }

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
