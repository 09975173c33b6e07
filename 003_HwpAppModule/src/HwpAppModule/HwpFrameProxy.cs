/*
 * Wraps the native main frame and forwards frame-level work to Module1 functions together with
 * m_Native. That work covers activation, active-view selection, save and format checks, actions,
 * notifications, plug-in registration and OLE layout updates. SetActive works through the
 * application context's frame thread manager to change which frame holds level 1. Some members
 * check m_Native for null and return false or do nothing, while the rest pass it straight through.
 * The UI helper, image manager and common control proxy live in fields and are handed out or
 * updated by accessors. Dispose releases the native frame.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using HncOfficeModule;
using HwpEngineWrapper;
using System.Security;

namespace HwpAppModule
{
    public partial class HwpFrameProxy : IHwpFrameProxy, IDisposable
    {
        private void Destruct()
        {
            this.ReleaseNative();
        }

        public unsafe CHwpMainFrame* GetNative()
        {
            return this.m_Native;
        }

        public HwpUIHelper GetUIHelper()
        {
            return this.m_UIHelper;
        }

        public HwpUIImageManager GetUIImageManager()
        {
            return this.m_UIImageManager;
        }

        /// <summary>
        /// With no native frame the call does nothing. Otherwise the current active frame is
        /// fetched and set to level 0 before this frame is registered and set to level 1. If this
        /// frame was already the active one, it goes to 0 and then back to 1. When no frame is
        /// active, only this frame's level is set.
        /// </summary>
        public unsafe void SetActive()
        {
            if (this.m_Native != null)
            {
                CHwpMainFrame* activeFrame = Module1.GetActiveFrame(Module1.GetFrameThreadMgr(Module1.HwpGetAppCtx()));
                if (activeFrame != null)
                {
                    Module1.SetFrameLevel(activeFrame, 0);
                }
                Module1.RegisterFrame(Module1.GetFrameThreadMgr(Module1.HwpGetAppCtx()), this.m_Native);
                Module1.SetFrameLevel(this.m_Native, 1);
            }
        }

        /// <summary>
        /// A null view still makes the native call, with a null pointer, instead of being skipped.
        /// </summary>
        public unsafe void SetActiveView(IHwpAppViewCli view)
        {
            if (view != null)
            {
                Module1.SetFrameActiveView(this.m_Native, view.GetNative());
            }
            else
            {
                Module1.SetFrameActiveView(this.m_Native, null);
            }
        }

        public unsafe void SetFocusMainView()
        {
            Module1.SetFrameFocusMainView(this.m_Native);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SaveSameTime()
        {
            return Module1.GetFrameSaveSameTime(this.m_Native) == 1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SaveSameTimeOnline()
        {
            return Module1.GetFrameSaveSameTimeOnline(this.m_Native) == 1;
        }

        public unsafe void AddDeleteView(IHwpAppViewCli view)
        {
            // view must not be null, because its native pointer is read before the call.
            Module1.AddFrameDeleteView(this.m_Native, view.GetNative());
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CheckBlockMode()
        {
            return Module1.GetFrameBlockMode(this.m_Native) == 1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CheckTempPath(HwpAppDocProxy doc)
        {
            // A null doc throws NullReferenceException before reaching native code. The same
            // applies to CheckDefaultFormat and OnCloseProcess.
            return Module1.CheckFrameTempPath(this.m_Native, doc.GetNative()) == 1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool CheckDefaultFormat(HwpAppDocProxy doc)
        {
            return Module1.CheckFrameDefaultFormat(this.m_Native, doc.GetNative()) == 1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsChartSelected()
        {
            // The native result is already a bool here, so it is returned directly instead of
            // being compared with 1.
            return Module1.IsFrameChartSelected(this.m_Native);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool OnDropFiles(IntPtr wParam)
        {
            // wParam is narrowed with ToInt32, which throws OverflowException in a 64-bit process
            // if the value exceeds 32 bits, and then reinterpreted as unsigned.
            return Module1.DropFilesOnFrame(this.m_Native, (uint)wParam.ToInt32());
        }

        public unsafe void LoadAutoSaveFiles()
        {
            Module1.LoadFrameAutoSaveFiles(this.m_Native);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsTrackChangeMode()
        {
            return Module1.IsFrameTrackChangeMode(this.m_Native);
        }

        public unsafe int GetCitationCount()
        {
            return Module1.GetFrameCitationCount(this.m_Native);
        }

        public unsafe int GetCurBibStyle()
        {
            return Module1.GetFrameCurBibStyle(this.m_Native);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool OnTrackChangeAuthor(int index)
        {
            return Module1.SetFrameTrackChangeAuthor(this.m_Native, index);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetPrintPaper(int index)
        {
            return Module1.SetFramePrintPaper(this.m_Native, index);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool SetBlogAccount(int index)
        {
            // index is reinterpreted as unsigned, so a negative value such as -1 arrives as
            // 4294967295.
            return Module1.SetFrameBlogAccount(this.m_Native, (uint)index);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool OnIdle()
        {
            return Module1.OnFrameIdle(this.m_Native) == 1;
        }

        public unsafe void UpdateAllWindows()
        {
            Module1.UpdateFrameAllWindows(this.m_Native);
        }

        public unsafe void SetDrawAllWindows([MarshalAs(UnmanagedType.U1)] bool draw)
        {
            Module1.SetFrameDrawAllWindows(this.m_Native, draw);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool DoAction(int aID)
        {
            // The action ID is cast to uint the same way. For example, -2 becomes 4294967294.
            return Module1.DoFrameAction(this.m_Native, (uint)aID);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool DoPreviewAction(int aID)
        {
            return Module1.DoFramePreviewAction(this.m_Native, (uint)aID);
        }

        public unsafe void NotifyFrameCreated()
        {
            Module1.NotifyFrameCreated(this.m_Native);
        }

        public unsafe void NotifyFrameDestroyed()
        {
            Module1.NotifyFrameDestroyed(this.m_Native);
        }

        public unsafe void NotifyDistanceWS(HwpViewProxy viewProxy)
        {
            // The view's native pointer is cast to IHwpView2* before the call, and viewProxy must
            // not be null.
            Module1.NotifyFrameDistanceWS(this.m_Native, (IHwpView2*)viewProxy.GetNative());
        }

        [SecurityCritical, HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool RegisterStartPluginActionModule()
        {
            // Returns false without calling native code when there is no frame, and also when
            // registration throws. HandleProcessCorruptedStateExceptions lets this catch receive
            // corrupted-state exceptions, such as access violations, on .NET Framework.
            if (this.m_Native == null)
            {
                return false;
            }
            try
            {
                return Module1.RegisterFramePluginActionModule(this.m_Native);
            }
            catch (Exception)
            {
                return false;
            }
        }

        [SecurityCritical, HandleProcessCorruptedStateExceptions]
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool RegisterStartPluginWorkspaceModule()
        {
            // Uses the same null guard and catch-all as the action module registration above.
            if (this.m_Native == null)
            {
                return false;
            }
            try
            {
                return Module1.RegisterFramePluginWorkspaceModule(this.m_Native);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public unsafe void OnLocationChanged()
        {
            // Reads m_Native into a local and skips the call when it is null. OnMenuTabChanged and
            // LayoutUpdated use the same guard.
            CHwpMainFrame* frame = this.m_Native;
            if (frame != null)
            {
                Module1.OnFrameLocationChanged(frame);
            }
        }

        public unsafe void OnMenuTabChanged()
        {
            CHwpMainFrame* frame = this.m_Native;
            if (frame != null)
            {
                Module1.OnFrameMenuTabChanged(frame);
            }
        }

        public unsafe void SerializeViewState(HwpAppViewProxy appViewProxy, [MarshalAs(UnmanagedType.U1)] bool bmaster)
        {
            Module1.SerializeFrameViewState(this.m_Native, appViewProxy.GetNative(), bmaster ? 1 : 0);
        }

        public unsafe void SaveState()
        {
            Module1.SaveFrameState(this.m_Native);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool OleCloseInplaceItem()
        {
            CHwpMainFrame* frame = this.m_Native;
            // Returns false when there is no native frame. Otherwise it returns the native result.
            if (frame == null)
            {
                return false;
            }
            return Module1.CloseFrameOleInplaceItem(frame);
        }

        public unsafe void LayoutUpdated()
        {
            CHwpMainFrame* frame = this.m_Native;
            if (frame != null)
            {
                // The frame address is advanced by 8 bytes before the cast, so
                // OnOleFrameLayoutUpdated receives the object at that offset rather than the frame
                // start.
                Module1.OnOleFrameLayoutUpdated((CHncOleFrame*)((byte*)frame + 8));
            }
        }

        public void SetCommCtrlSite(ICommCtrlSiteCli commCtrlSite)
        {
            // The site is stored even when no common control exists yet. If one exists it gets the
            // new site immediately. A null argument is stored and forwarded as null.
            this.m_CommCtrlSite = commCtrlSite;
            if (this.m_CommCtrl != null)
            {
                this.m_CommCtrl.SetUISite(commCtrlSite);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsWorkJoining()
        {
            return Module1.IsFrameWorkJoining(this.m_Native);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool OnCloseProcess(HwpAppDocProxy doc)
        {
            return Module1.OnFrameCloseProcess(this.m_Native, doc.GetNative());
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
        /// The native main frame. It may be null, which the guarded members check.
        /// </summary>
        private unsafe CHwpMainFrame* m_Native;
        private unsafe HwpFrameSiteProxy* m_NativeSite;
        private HwpUIHelper m_UIHelper;
        private HwpUIImageManager m_UIImageManager;
        private HncOfficeModule.CommCtrlProxy m_CommCtrl;
        /// <summary>
        /// The site most recently given to SetCommCtrlSite.
        /// </summary>
        private ICommCtrlSiteCli m_CommCtrlSite;
    }
}
