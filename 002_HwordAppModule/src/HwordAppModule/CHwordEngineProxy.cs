/*
 * Declares a plain record with ClipboardFormat, Tymed and Desc fields, and an engine proxy that
 * holds no resources, so its Dispose only suppresses finalization.
 */
using System;
namespace HwordAppModule
{
    public class ClipboardData
    {
        public uint ClipboardFormat;
        public uint Tymed;
        public string Desc;
	    public ClipboardData()
	    {
	    }
    }

    public class CHwordEngineProxy : IDisposable
    {
        ~CHwordEngineProxy()
        {
            Dispose(false);
        }
        public CHwordEngineProxy()
	    {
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
