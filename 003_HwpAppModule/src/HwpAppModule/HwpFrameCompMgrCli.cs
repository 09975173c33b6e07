/*
 * Wraps a native manager that Create attaches to a frame. The manager is then queried for its
 * original title and its source and target file names. Each name comes back as a managed copy of a
 * zero-terminated UTF-16 string. DeleteTempFile removes the source temporary file only when one is
 * named, and Dispose releases the native manager on either path.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using HncBaseModule;

namespace HwpAppModule
{
    public partial class HwpFrameCompMgrCli : IDisposable
    {
        private void Destruct()
        {
            this.ReleaseNative();
        }

        public unsafe void Create(HwpFrameProxy frame, [MarshalAs(UnmanagedType.U1)] bool splitview)
        {
            // splitview reaches native code as 1 or 0, and the frame's native pointer is read
            // here. A null frame throws before the call.
            Module1.AttachCompMgr(this.m_pCompMgrImpl, frame.GetNative(), splitview ? 1 : 0);
        }

        public unsafe void DeleteTempFile()
        {
            ushort* hwpSrcFileName = Module1.GetCompMgrSrcTempFile(this.m_pCompMgrImpl);
            // Deletion is skipped when the name pointer is null or the name is empty, meaning its
            // first character is zero.
            if ((hwpSrcFileName != null) && (hwpSrcFileName[0] != 0))
            {
                Module1.DeleteCompMgrSrcTempFile(this.m_pCompMgrImpl);
            }
        }

        public unsafe string GetOrgTitle()
        {
            // new string(char*) copies characters up to the first zero and gives an empty string
            // for a null pointer. The same holds for the two file name getters below.
            return new string((char*)Module1.GetCompMgrOrgTitle(this.m_pCompMgrImpl));
        }

        public unsafe string GetSrcFileName()
        {
            return new string((char*)Module1.GetCompMgrSrcFileName(this.m_pCompMgrImpl));
        }

        public unsafe string GetTgtFileName()
        {
            return new string((char*)Module1.GetCompMgrTgtFileName(this.m_pCompMgrImpl));
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.Destruct();
            }
            else
            {
                this.ReleaseNative();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private unsafe CHwpFrameCompMgr* m_pCompMgrImpl;
        private unsafe CHwpFrameCompMgrSite* m_pCompMgrSite;
    }
}
