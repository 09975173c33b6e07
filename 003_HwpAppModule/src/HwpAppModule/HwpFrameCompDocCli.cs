/*
 * Document proxy variant that builds its native document with CreateCompDoc instead of
 * CreateAppDoc and then attaches it to the owning frame. Its InitAppDoc override runs from the
 * base constructor, after m_Frame is assigned, so SetDocMainFrame can read the frame. Both
 * disposal paths are passed to the base class unchanged.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HwpAppModule
{
    public class HwpFrameCompDocCli : HwpAppDocProxy
    {
        public HwpFrameCompDocCli(HwpFrameProxy frame)
                           : base(frame)
        {
        }

        protected override unsafe void InitAppDoc()
        {
            bool constructed = false;
            CHwpFrameCompDoc* native;
            CHwpFrameCompDoc* allocated;

            // Uses the same fixed block size and the same pattern as the base class. The block is
            // freed only if construction throws before the flag is set.
            allocated = (CHwpFrameCompDoc*)Module1.Allocate(0x91C);
            try
            {
                if (allocated != null)
                {
                    native = Module1.CreateCompDoc(allocated);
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
            // The compound document is stored as the base document type, so every inherited member
            // operates on it. If the allocation returned null, SetDocMainFrame still runs, with a
            // null document.
            this.m_Native = (CHFrameAppDoc*)native;
            Module1.SetDocMainFrame(this.m_Native, this.m_Frame.GetNative());
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                base.Dispose(false);
                return;
            }
            base.Dispose(true);
        }
    }
}
