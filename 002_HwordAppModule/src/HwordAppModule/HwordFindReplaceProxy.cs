/*
 * Holds a marker pointer that SetCurrentMarker replaces; disposal does nothing with it.
 */
using System;
namespace HwordAppModule
{
    public class HwordFindReplaceProxy : IDisposable
    {
        unsafe IHwordMarker* m_pMarker;

        unsafe public HwordFindReplaceProxy()
        {
            m_pMarker = null;
        }
        ~HwordFindReplaceProxy()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        /// <summary>
        /// Stores the pointer as given, null included, overwriting any earlier marker.
        /// </summary>
        unsafe public void SetCurrentMarker(IHwordMarker* pMarker)
        {
            m_pMarker = pMarker;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
