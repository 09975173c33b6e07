/*
 * Owns a pointer to a native frame-view site and frees it through the standard dispose pattern.
 * Both explicit Dispose and the finalizer end in ReleaseNativeObject, which returns the site
 * through ReleaseFrameViewSite, deletes it and then clears the field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using Hnc.Application;
using HwordAppModule;

namespace HwordAppModule
{
    public partial class HwordFrameViewProxy : IDisposable
    {
        private unsafe HwordFrameViewSiteProxy* m_NativeSite;

        private IHwordFrameViewSiteProxy m_Site;

        private void ReleaseManaged()
        {
            this.ReleaseNativeObject();
        }

        private unsafe void ReleaseNativeObject()
        {
            HwordFrameViewSiteProxy* nativeSite = this.m_NativeSite;
            if (nativeSite != null)
            {
                Module1.ReleaseFrameViewSite(nativeSite);
                Module1.delete((void*)nativeSite);
                // Clearing the pointer turns any repeated release into a no-op, so the site is
                // never freed twice.
                this.m_NativeSite = null;
            }
            return;
        }

        public HwordFrameViewProxy()
        {
        }

        ~HwordFrameViewProxy()
        {
            this.Dispose(false);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.ReleaseManaged();
            }
            else
            {
                this.ReleaseNativeObject();
            }
            return;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }

        /// <summary>
        /// Returns the raw pointer without passing ownership; it reads null once the object has
        /// been released.
        /// </summary>
        unsafe public HwordFrameViewSiteProxy* GetFrameNativeSite()
        {
            return this.m_NativeSite;
        }
    }
}
