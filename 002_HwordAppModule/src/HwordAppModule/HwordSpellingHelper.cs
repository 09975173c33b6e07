/*
 * Wraps a native spelling helper built in 72 bytes from Module1.AllocateNativeMemory and attached
 * to the frame's native object. Every public method checks m_Impl first. When it is null, the
 * method returns false or -1, or does nothing, so a failed allocation or a disposed helper yields
 * those values instead of a native call. Some fields are read or written directly at fixed byte
 * offsets inside the native object rather than through Module1. ReleaseImpl destroys and deletes
 * the object and nulls the pointer on both Dispose and finalization.
 */
using System;

namespace HwordAppModule
{
    public class HwordSpellingHelper : IDisposable
    {
        private unsafe CHwordSpellingHelper* m_Impl;
        public unsafe HwordSpellingHelper(HwordFrameProxy frameProxy)
        {
            CHwordSpellingHelper* buffer = (CHwordSpellingHelper*)Module1.AllocateNativeMemory(72u);
            // Stays false if AttachSpellingHelper throws, so the finally block deletes the buffer
            // and the half-built object is not kept.
            bool constructed = false;
            CHwordSpellingHelper* helper;
            try
            {
                if (buffer != null)
                {
                    helper = Module1.AttachSpellingHelper(buffer, frameProxy.GetNativeFrame());
                }
                else
                {
                    // A null allocation leaves m_Impl null instead of failing the constructor.
                    helper = (CHwordSpellingHelper*)0;
                }
                constructed = true;

            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete((void*)buffer);
                }
            }
            m_Impl = helper;
        }
        ~HwordSpellingHelper() { Dispose(false); }

        private unsafe void ReleaseImpl()
        {
            CHwordSpellingHelper* pHelper;
            CHwordSpellingHelper* m_Impl = this.m_Impl;
            if (m_Impl != null)
            {
                pHelper = m_Impl;
                Module1.DestroySpellingHelper(pHelper);
                Module1.delete((void*)pHelper);
                // Nulling the pointer makes a second release do nothing.
                this.m_Impl = (CHwordSpellingHelper*)0;
            }
        }

        public unsafe bool OnSkip(bool isReStart)
        {
            CHwordSpellingHelper* m_Impl = this.m_Impl;
            if (m_Impl != null)
            {
                Module1.OnSkip(m_Impl);
                return true;
            }
            return false;
        }

        public unsafe bool OnSkipAll()
        {
            if (m_Impl != null)
            {
                Module1.OnSkipAll(m_Impl);
                return true;
            }
            return false;
        }

        public unsafe int GetCurState()
        {
            if (m_Impl != null)
            {
                // Reads the int at byte offset 0x44 directly; OnInsertDic tests this same field.
                return *((int*)((byte*)m_Impl + 0x44));
            }
            return -1;
        }

        public unsafe void SetCurState(int state)
        {
            if (m_Impl != null)
            {
                Module1.SetCurState(m_Impl, state);
            }
        }

        public unsafe void SetCurrentState(int state)
        {
            // Writes offset 0x40 directly, which is a different field from the 0x44 that
            // GetCurState returns, whereas SetCurState goes through Module1.
            if (m_Impl != null)
            {
                *((int*)((byte*)m_Impl + 0x40)) = state;
            }
        }

        public unsafe bool OnInsertDic()
        {
            // Short-circuits, so the native insert runs only when the object exists and the 0x44
            // field equals 2. With any other value, 1 for example, it returns false without a
            // native call.
            if (m_Impl != null && (*((int*)((byte*)m_Impl + 0x44)) == 2) && Module1.OnInsertDic(m_Impl))
            {
                return true;
            }
            return false;
        }

        public unsafe int GetSuggestionCount()
        {
            if (m_Impl != null)
            {
                return Module1.GetSuggestionCount(m_Impl);
            }
            return -1;
        }

        public unsafe int GetErrorDepthType()
        {
            if (m_Impl != null)
            {
                return Module1.GetErrorDepthType(m_Impl);
            }
            return -1;
        }

        public unsafe void OnExit()
        {
            if (m_Impl != null)
            {
                Module1.ResetSpellingHelper(m_Impl);
            }
        }

        public unsafe bool IsErrorHelp()
        {
            // True only when Module1.GetSpellingCount returns nonzero.
            if ((m_Impl != null) && (Module1.GetSpellingCount(m_Impl) != 0))
            {
                return true;
            }
            return false;
        }

        public unsafe int GetHelpInfo()
        {
            if (m_Impl != null)
            {
                return Module1.GetHelpInfo(m_Impl);
            }
            return -1;
        }

        public unsafe void InitErrorState()
        {
            if (m_Impl != null)
            {
                Module1.InitializeSpellingHelper(m_Impl);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseImpl();
            }
            else
            {
                ReleaseImpl();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
