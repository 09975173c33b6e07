/*
 * Exposes a native frame application view to managed code through IHwpAppViewCli. Each method
 * passes m_Native to a Module1 function that handles rulers, scrolling, resizing, context menus,
 * view flags or message relay. Integer results of exactly 1 are turned into true. GetMarker and
 * GetHwpView return managed companions held in fields. IsEqual lets callers match a raw native
 * view pointer to this wrapper. Dispose releases the native view on both the explicit and
 * finalizer paths.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using HwpEngineWrapper;

namespace HwpAppModule
{
    public partial class HwpAppViewProxy : IHwpAppViewCli, IDisposable
    {
        private void Destruct()
        {
            this.ReleaseNative();
        }

        /// <summary>
        /// Rulers are set only as a pair. If either argument is null the call does nothing, so a
        /// single ruler cannot be attached or cleared on its own.
        /// </summary>
        public unsafe void SetRuler(HwpRulerCli horzRulerCli, HwpRulerCli vertRulerCli)
        {
            if ((horzRulerCli != null) && (vertRulerCli != null))
            {
                Module1.SetViewRulers(this.m_Native, horzRulerCli.GetNative(), vertRulerCli.GetNative());
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsMasterPageView()
        {
            return Module1.IsViewMasterPage(this.m_Native) == 1;
        }

        public unsafe void OnVScroll(int command, int pos)
        {
            Module1.OnViewVScroll(this.m_Native, command, pos);
        }

        public unsafe void OnHScroll(int command, int pos)
        {
            Module1.OnViewHScroll(this.m_Native, command, pos);
        }

        public unsafe void RefreshScrollBar()
        {
            Module1.RefreshViewScrollBar(this.m_Native);
        }

        /// <summary>
        /// Takes the other view's native pointer, so a null newAppViewProxy throws
        /// NullReferenceException before the native call.
        /// </summary>
        public unsafe void ChangeMemoListView(HwpAppViewProxy newAppViewProxy)
        {
            Module1.ChangeViewMemoListView(this.m_Native, newAppViewProxy.GetNative());
        }

        public virtual unsafe CHFrameAppView* GetNative()
        {
            return this.m_Native;
        }

        public virtual HwpMarker GetMarker()
        {
            return this.m_Marker;
        }

        public virtual HwpViewProxy GetHwpView()
        {
            return this.m_View;
        }

        public virtual unsafe int GetContextID(int x, int y)
        {
            return Module1.GetViewContextID(this.m_Native, x, y);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool OnContextMenu(IntPtr wParam, IntPtr lParam)
        {
            // Both IntPtr values are narrowed with ToInt32, which throws OverflowException in a
            // 64-bit process when a value does not fit in 32 bits. wParam is then reinterpreted as
            // unsigned.
            return Module1.OnViewContextMenu(this.m_Native, (uint)wParam.ToInt32(), lParam.ToInt32()) == 1;
        }

        public virtual unsafe uint GetViewFlag()
        {
            return Module1.GetViewFlags(this.m_Native);
        }

        public virtual unsafe void SetViewFlagEx(uint flag, [MarshalAs(UnmanagedType.U1)] bool adjust)
        {
            // The flag is forwarded unchanged, and adjust becomes 1 or 0.
            Module1.SetViewFlags(this.m_Native, flag, adjust ? 1 : 0);
        }

        public unsafe void OnResized(int width, int height)
        {
            Module1.OnViewResized(this.m_Native, width, height);
        }

        public unsafe int RelayMessage(int message, int wParam, int lParam)
        {
            return Module1.RelayViewMessage(this.m_Native, message, wParam, lParam);
        }

        public unsafe void UpdateRulerInfo()
        {
            Module1.UpdateViewRulerInfo(this.m_Native);
        }

        /// <summary>
        /// Compares pointer identity only, so any wrapper around the same native view gives true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsEqual(IntPtr pNativeAppView)
        {
            return this.m_Native == pNativeAppView.ToPointer();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches end in ReleaseNative, either directly or through Destruct.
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

        /// <summary>
        /// The native view that every forwarding method uses.
        /// </summary>
        private unsafe CHFrameAppView* m_Native;
        private unsafe HwpAppViewSiteProxy* m_NativeSite;
        private HwpAppDocProxy m_AppDoc;
        private HwpFrameProxy m_Frame;
        private HwpMarker m_Marker;
        private HwpViewProxy m_View;
    }
}
