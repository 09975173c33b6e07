/*
 * Gives managed code access to a document frame's native UI image manager. Each method looks the
 * manager up through the frame's native frame. The native routine is called only when the manager
 * is non-null; otherwise the method returns false or 0, or does nothing. The native frame pointer
 * goes to GetUiImageManager without a null check of its own.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using Hnc.Foundation;
using HwordAppModule;

namespace HwordAppModule
{
    public class HwordUIImageManager : IDisposable
    {
        private HwordFrameProxy m_Frame;

        public HwordUIImageManager(HwordFrameProxy frame)
        {
            this.m_Frame = frame;
        }

        ~HwordUIImageManager()
        {
            this.Dispose(false);
        }

        private void ReleaseManaged()
        {
        }

        /// <summary>
        /// Both release methods are empty; the object holds only the frame reference.
        /// </summary>
        private void ReleaseUnmanaged()
        {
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
                this.ReleaseUnmanaged();
            }
            return;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsResetOwnerDraw(int ActionID, int groupIndex, int itemIndex, int ctrlID)
        {
            CHwordUIImageManager* nativeImageManager = Module1.GetUiImageManager(this.m_Frame.GetNativeFrame());
            // ActionID and ctrlID are cast to uint, so a negative value wraps: -1 reaches the
            // native side as 4294967295.
            return nativeImageManager != null && Module1.IsResetOwnerDraw(nativeImageManager, (uint)ActionID, groupIndex, itemIndex, (uint)ctrlID);
        }

        unsafe public int GetPresetItemCount(int presetType)
        {
            CHwordUIImageManager* nativeImageManager = Module1.GetUiImageManager(this.m_Frame.GetNativeFrame());
            return (nativeImageManager != null) ? Module1.GetUiImageCount(nativeImageManager, presetType) : 0;
        }

        /// <summary>
        /// Calls the native image initialization routine; nothing happens when no manager exists.
        /// </summary>
        unsafe public void Clean()
        {
            CHwordUIImageManager* nativeImageManager = Module1.GetUiImageManager(this.m_Frame.GetNativeFrame());
            if (nativeImageManager != null)
            {
                Module1.InitializeUiImages(nativeImageManager);
            }
            return;
        }

        unsafe private CHwordUIImageManager* GetNative()
        {
            return Module1.GetUiImageManager(this.m_Frame.GetNativeFrame());
        }
    }
}
