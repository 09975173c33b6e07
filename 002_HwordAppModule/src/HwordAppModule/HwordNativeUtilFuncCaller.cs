/*
 * IsInstalledHword returns true only when Module1.GetLastNativeError() returns 1; the rest of the
 * class is an empty dispose pattern.
 */
using System;

namespace HwordAppModule
{
    public class HwordNativeUtilFuncCaller : IDisposable
    {
        public HwordNativeUtilFuncCaller() { }
        ~HwordNativeUtilFuncCaller() { Dispose(false); }

        public static bool IsInstalledHword() { return (Module1.GetLastNativeError() == 1); }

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
