/*
 * Wraps a native ruler window. SetVisible flips one bit of an integer field inside the native
 * object, reached through fixed byte offsets. OnResized sets the ruler's bounds at origin 0,0 with
 * the given size, and Dispose releases the native object.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using HwpEngineWrapper;
using HncBaseModule;

namespace HwpAppModule
{
    public partial class HwpRulerCli : IDisposable
    {
        private void Destruct()
        {
            this.ReleaseNative();
        }

        /// <summary>
        /// The window object sits 0x38 bytes past m_Native. When visible is true, the int at offset
        /// 0x16c inside it gets bit 0x10000000 set. The false branch ANDs that int with -268435457,
        /// which equals ~0x10000000, so it clears only that bit and leaves the others unchanged.
        /// </summary>
        public unsafe void SetVisible([MarshalAs(UnmanagedType.U1)] bool visible)
        {
            if (visible)
            {
                CHwpRulerWnd* wndPtr;
                if (this.m_Native != null)
                {
                    wndPtr = (CHwpRulerWnd*)((byte*)this.m_Native + 0x38);
                }
                else
                {
                    wndPtr = null;
                }
                *((int*)((byte*)wndPtr + 0x16c)) |= 0x10000000;
            }
            else
            {
                CHwpRulerWnd* wndPtr2;
                if (this.m_Native != null)
                {
                    wndPtr2 = (CHwpRulerWnd*)((byte*)this.m_Native + 0x38);
                }
                else
                {
                    wndPtr2 = null;
                }
                *((int*)((byte*)wndPtr2 + 0x16c)) &= -268435457;
            }
        }

        public unsafe CHwpRulerWnd* GetNative()
        {
            return this.m_Native;
        }

        /// <summary>
        /// The position is always 0,0, and only width and height come from the caller.
        /// </summary>
        public unsafe void OnResized(int width, int height)
        {
            Module1.SetRulerBounds(this.m_Native, 0, 0, width, height);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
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

        private unsafe CHwpRulerWnd* m_Native;
    }
}
