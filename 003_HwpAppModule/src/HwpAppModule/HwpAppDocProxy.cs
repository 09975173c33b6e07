/*
 * Wraps a native frame application document in a managed, disposable object. The constructor
 * stores the frame, clears the engine document reference and calls the virtual InitAppDoc, which
 * allocates the native document and stores the pointer in m_Native. Most members pass m_Native to
 * a Module1 function and treat a native result of exactly 1 as true. After loading or clearing,
 * the bookmark manager is refreshed so its data follows the changed contents. Dispose clears the
 * native contents and disposes the engine document if one is held.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using HwpEngineWrapper;
using HncBaseModule;

namespace HwpAppModule
{
    public partial class HwpAppDocProxy : IDisposable
    {
        public HwpAppDocProxy(HwpFrameProxy frame)
        {
            this.m_Frame = frame;
            this.m_EngineDoc = null;
            // This call must stay after the m_Frame assignment, because the HwpFrameCompDocCli
            // override reads m_Frame.GetNative(). Since it is a virtual call made from a
            // constructor, an override runs before the derived constructor body.
            this.InitAppDoc();
        }

        private void Destruct()
        {
            this.ReleaseNative();
        }

        /// <summary>
        /// Clears the native contents first, then disposes the engine document. Setting m_EngineDoc
        /// to null means a second call skips the Dispose.
        /// </summary>
        private unsafe void ReleaseNative()
        {
            Module1.DeleteDocContents(this.m_Native);
            if (this.m_EngineDoc != null)
            {
                this.m_EngineDoc.Dispose();
                this.m_EngineDoc = null;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool NewDocument([MarshalAs(UnmanagedType.U1)] bool bNotifyXObject, [MarshalAs(UnmanagedType.U1)] bool bLoadBatang)
        {
            // Both flags reach native code as 1 or 0. Only a result of exactly 1 counts as
            // success, so any other non-zero code gives false.
            return Module1.NewDoc(this.m_Native, bNotifyXObject ? 1 : 0, bLoadBatang ? 1 : 0) == 1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool LoadBatangDoc()
        {
            bool loaded;
            loaded = Module1.LoadDocBatang(this.m_Native) == 1;
            // The bookmark manager is updated only when the document has one. The load result is
            // captured before the update and returned unchanged.
            if (GetHwpDocument().GetBookmarkManager() != null)
            {
                GetHwpDocument().GetBookmarkManager().UpdateData();
            }
            return loaded;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SaveDocument(uint saveAttr)
        {
            return Module1.SaveDoc(this.m_Native, saveAttr) == 1;
        }

        public unsafe void Clear()
        {
            Module1.ClearDoc(this.m_Native);
            if (GetHwpDocument().GetBookmarkManager() != null)
            {
                GetHwpDocument().GetBookmarkManager().UpdateData();
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsEmpty()
        {
            return Module1.IsDocEmpty(this.m_Native) == 1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool DeleteContents()
        {
            return Module1.DeleteDocContents(this.m_Native) == 1;
        }

        public unsafe string GetAutoSaveFilePath()
        {
            return MarshalUtil.ToNetString(Module1.GetDocAutoSavePath(this.m_Native));
        }

        public unsafe void NotifyDocClosingBefore()
        {
            Module1.NotifyDocClosingBefore(this.m_Native);
        }

        public unsafe void NotifyDocClosedAfter()
        {
            Module1.NotifyDocClosedAfter(this.m_Native);
        }

        public unsafe void NotifyDocChanged()
        {
            Module1.NotifyDocChanged(this.m_Native);
        }

        /// <summary>
        /// Returns true only when three conditions hold. The document must be empty or unmodified.
        /// It must have no path name. It must either have no OLE server document or have an OLE
        /// server state of 1. Example: an unmodified, never-saved document with no OLE server
        /// document gives true. The same document after it gets a path gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsDocumentEmpty()
        {
            CHncOleServerDoc* c;
            string pathName = GetPathName();
            if ((Module1.IsDocEmpty(this.m_Native) == 1) || (IsModified() == 0))
            {
                if (pathName.Length == 0)
                {
                    c = Module1.GetOleServerDoc(this.m_Native);
                    if (c == null)
                    {
                        return true;
                    }
                    if (Module1.GetOleServerState(c) == 1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public unsafe CHFrameAppDoc* GetNative()
        {
            return this.m_Native;
        }

        /// <summary>
        /// Allocates a fixed-size block and constructs the native document in it. If the allocation
        /// returns null, m_Native stays null. The constructed flag lets the finally block free the
        /// block only when CreateAppDoc throws before the flag is set.
        /// </summary>
        protected virtual unsafe void InitAppDoc()
        {
            bool constructed = false;
            CHFrameAppDoc* native;
            CHFrameAppDoc* allocated;

            allocated = (CHFrameAppDoc*)Module1.Allocate(0x91C);
            try
            {
                if (allocated != null)
                {
                    native = Module1.CreateAppDoc(allocated);
                    constructed = true;
                }
                else
                {
                    native = null;
                    constructed = true;
                }
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete(allocated);
                }
            }
            this.m_Native = native;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in ReleaseNative. The explicit path goes through Destruct, and the
            // finalizer path calls ReleaseNative directly.
            if (!disposing)
            {
                this.ReleaseNative();
            }
            else
            {
                this.Destruct();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected HwpFrameProxy m_Frame;
        protected HwpEngineWrapper.HwpDocProxy m_EngineDoc;
        /// <summary>
        /// The native document that every forwarding member operates on. It may be null if
        /// allocation failed.
        /// </summary>
        protected unsafe CHFrameAppDoc* m_Native;
    }
}
