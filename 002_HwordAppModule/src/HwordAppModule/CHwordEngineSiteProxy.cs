/*
 * Holds a native engine-site pointer that explicit Dispose only sets to null; the finalizer path
 * leaves the field as it is.
 */
using System;
namespace HwordAppModule
{
    public class CHwordEngineSiteProxy : IDisposable
    {
        unsafe IHwordEngineSite* impl;

        ~CHwordEngineSiteProxy()
        {
            Dispose(false);
        }

        protected unsafe virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                impl = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
