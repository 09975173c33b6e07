/*
 * Calls the native site entry points directly, as the engine would. Each call must reach the
 * managed recording site with its arguments turned into managed values, and its answer must come
 * back as a native value. The frame, compare manager and frame manager sites are covered, and the
 * frame manager site is built by hand in engine memory. Each test ends by comparing the whole
 * recorded call list, so the order of the calls matters.
 */
using System;
using System.Runtime.InteropServices;
using HwpAppModule;
using Xunit;

namespace Program.Tests.HwpAppModule
{
    // The engine calls the app through the native site objects the proxies made.
    public unsafe class SiteTests
    {
        [Fact]
        public void FrameSiteCallsReachTheAppsFrameSite()
        {
            var site = new RecordingFrameSite();
            using (var frame = new HwpFrameProxy(site))
            using (var doc = new HwpAppDocProxy(frame))
            using (var view = new HwpAppViewProxy(frame, doc))
            using (var diff = new HwpFrameProxy(new RecordingFrameSite()))
            {
                site.ActiveView = view;
                site.DiffFrame = diff;
                // The frame's native record holds the pointer to the site object the proxy made
                // for it.
                HwpFrameSiteProxy* native = (HwpFrameSiteProxy*)frame.GetNative()->Site;
                Assert.Equal(1, Module1.OpenDocumentFromSite(native, (ushort*)EngineFiles.Native("a.hwp"), 1u, 2u));
                // The window handle is whatever the recording site returns.
                Assert.Equal(new IntPtr(0x1234), new IntPtr(Module1.GetSiteWindowHandle(native)));
                Assert.Equal(3, Module1.GetSiteViewMode(native));
                // A managed view from the site comes back as that view's native pointer, and the
                // diff frame comes back the same way.
                Assert.True(Module1.GetSiteActiveTabView(native, 1) == view.GetNative());
                Assert.True(Module1.DiffSiteDocuments(native, (ushort*)EngineFiles.Native("s"), (ushort*)EngineFiles.Native("t"), 1, 0) == diff.GetNative());
                // Integer flags become bools on the way in: 1, 0 and 5 are recorded as True, False
                // and True.
                Assert.Equal(1, Module1.CloseSiteActiveTab(native, 1, 0, 5));
                Assert.Equal(1, Module1.SaveSiteDocumentAs(native, 4u, null, (ushort*)EngineFiles.Native("HWP")));
                // The recording site answers false here, which arrives as 0.
                Assert.Equal(0, Module1.SaveSiteActiveDocument(native, null, null));
                // A null text is recorded as empty brackets.
                Module1.SetSiteProgressStatus(native, 40, null);
                Module1.SetSiteProgressStatus(native, 50, (ushort*)EngineFiles.Native("saving"));
                Module1.ShowSiteWorkspace(native, 7, 1);
                Assert.False(Module1.IsSiteLauncherShown(native));
                Assert.Equal(new[] { "open a.hwp", "window", "view mode", "active view 1", "diff s t True False", "close tab True False True",
                    "save as 4 null HWP", "save null null", "progress 40 []", "progress 50 [saving]", "workspace 7 True", "launcher?" }, site.Calls);
            }
        }

        [Fact]
        public void CompareManagerSiteCallsReachTheAppsCompareWindow()
        {
            var site = new RecordingCompMgrSite();
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            using (var doc = new HwpFrameCompDocCli(frame))
            using (var left = new HwpFrameCompViewCli(frame, doc))
            using (var mgr = new HwpFrameCompMgrCli(site))
            {
                site.Left = left;
                mgr.Create(frame, false);
                // The native compare site is reached through the compare manager that Create
                // attached to the frame.
                CHwpFrameCompMgrSite* native = (CHwpFrameCompMgrSite*)((CHwpFrameCompMgr*)frame.GetNative()->CompMgr)->Site;
                Assert.True(Module1.GetLeftView(native) == (CHwpFrameCompView*)left.GetNative());
                Module1.UpdateTitle(native, (ushort*)EngineFiles.Native("a : b"), 2);
                // 1 and 0 arrive as True and False, as the recorded list shows.
                Module1.SetSyncScroll(native, 1);
                Module1.SetActiveView(native, 0);
                Module1.DoSameAlignment(native);
                Assert.Equal(new[] { "title a : b 2", "sync scroll True", "active view False", "same alignment" }, site.Calls);
            }
        }

        [Fact]
        public void FrameManagerSiteCallsReachTheAppsFrameManagerAndAnEmptySiteAnswersNothing()
        {
            var site = new RecordingFrameManagerSite();
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            {
                site.Frame = frame;
                // A 16-byte engine block plays the native site; the GCHandle of the managed site
                // is written at byte offset 4, which is where the site entry points find it.
                CHwpFrameManagerUISite* native = (CHwpFrameManagerUISite*)Module1.Allocate(16);
                *(int*)((byte*)native + 4) = GCHandle.ToIntPtr(GCHandle.Alloc(site)).ToInt32();
                Assert.True(Module1.CreateFrame(native) == frame.GetNative());
                Module1.EnableAllWindows(native, false);
                Module1.ExitFrameManager(native);
                Assert.Equal(new[] { "create", "enable False", "exit" }, site.Calls);
                // The handle is freed before the slot is reused. The next write puts a handle to
                // null there, for which CreateFrame answers null.
                Module1.FreeGcHandle((FrameManagerRef*)((byte*)native + 4));

                *(int*)((byte*)native + 4) = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt32();
                Assert.True(Module1.CreateFrame(native) == null);
                Module1.ExitFrameManager(native);
                Module1.FreeGcHandle((FrameManagerRef*)((byte*)native + 4));
                // The block is released through the engine's delete, since it came from Allocate.
                Module1.delete(native);
            }
        }
    }
}
