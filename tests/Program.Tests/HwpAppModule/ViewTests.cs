/*
 * Tests the view, ruler, compare and preview proxies against the engine. A view given two rulers
 * passes its scroll positions to them as origins and maps points to context menu ids within the
 * size it was given. It also shares view flags with a memo list view and exposes its inner engine
 * view. The compare manager takes titles and file names from two opened documents and keeps a temp
 * copy of the source until DeleteTempFile. A preview view must be created in a parent window
 * before it can preview, and a frame takes preview actions only while its preview is on.
 */
using System;
using System.IO;
using HwpAppModule;
using Xunit;

namespace Program.Tests.HwpAppModule
{
    public unsafe class ViewTests
    {
        [Fact]
        public void ViewScrollsResizesAndShowsItsContextMenuWithTheRulersFollowing()
        {
            var site = new RecordingFrameSite();
            using (var frame = new HwpFrameProxy(site))
            using (var doc = new HwpAppDocProxy(frame))
            using (var view = new HwpAppViewProxy(frame, doc))
            using (var other = new HwpAppViewProxy(frame, doc))
            using (var horz = new HwpRulerCli(true))
            using (var vert = new HwpRulerCli(false))
            {
                // Rulers are attached before scrolling, since the scroll handlers and
                // UpdateRulerInfo write their origins.
                view.SetRuler(horz, vert);
                view.OnResized(800, 600);
                view.OnVScroll(3, 0);
                view.OnVScroll(1, 0);
                view.OnHScroll(4, 30);
                view.UpdateRulerInfo();
                // The two vertical scroll codes leave the vertical origin at -420, and a
                // horizontal scroll to 30 gives an origin of -30.
                Assert.Equal(-420, vert.GetNative()->Origin);
                Assert.Equal(-30, horz.GetNative()->Origin);
                // A message carrying 120 in the high word of its first argument is handled,
                // answering 1, and it moves the vertical origin by 60, from -420 to -360.
                Assert.Equal(1, view.RelayMessage(0x20A, 120 << 16, 0));
                view.UpdateRulerInfo();
                Assert.Equal(-360, vert.GetNative()->Origin);

                // Ids depend on where the point falls in the 800 by 600 view: (400, 300) gives 1,
                // (10, 300) gives 2, and (900, 300), past the width, gives 0.
                Assert.Equal(1, view.GetContextID(400, 300));
                Assert.Equal(2, view.GetContextID(10, 300));
                Assert.Equal(0, view.GetContextID(900, 300));
                // The point is packed with y in the high 16 bits and x in the low 16, so this is
                // (400, 300), whose id 1 reaches the site as "popup 1"; (400, 700) lies below the
                // height and is refused.
                Assert.True(view.OnContextMenu(IntPtr.Zero, new IntPtr((300 << 16) | 400)));
                Assert.Contains("popup 1", site.Calls);
                Assert.False(view.OnContextMenu(IntPtr.Zero, new IntPtr((700 << 16) | 400)));

                view.SetViewFlagEx(0x24, true);
                Assert.Equal(0x24u, view.GetViewFlag());
                // Refreshing the scroll bar also asks the app to redraw its ruler.
                view.RefreshScrollBar();
                Assert.Contains("ruler", site.Calls);
                // The memo list view takes over the flags set on this view.
                view.ChangeMemoListView(other);
                Assert.Equal(0x24u, other.GetViewFlag());
                Assert.True(view.IsEqual(new IntPtr(view.GetNative())));
                // The native view record keeps its engine view pointer at byte offset 40, the same
                // pointer GetHwpView wraps.
                Assert.Equal(new IntPtr(*(IHwpView**)((byte*)view.GetNative() + 40)), view.GetHwpView().GetNative());

                // Visibility is held in the 0x10000000 bit of the ruler's native Style.
                horz.SetVisible(false);
                Assert.Equal(0, horz.GetNative()->Style & 0x10000000);
                horz.SetVisible(true);
                Assert.NotEqual(0, horz.GetNative()->Style & 0x10000000);
                horz.OnResized(800, 20);
                Assert.Equal(800, horz.GetNative()->Width);
            }
        }

        [Fact]
        public void CompareManagerAndItsViewsGiveTitlesFileNamesAndScrollTogetherWithTheirRulers()
        {
            string src = EngineFiles.Temp(".hwp"), tgt = EngineFiles.Temp(".hwp");
            var site = new RecordingCompMgrSite();
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            using (var left = new HwpFrameCompDocCli(frame))
            using (var right = new HwpFrameCompDocCli(frame))
            using (var leftView = new HwpFrameCompViewCli(frame, left))
            using (var vert = new HwpRulerCli(false))
            using (var mgr = new HwpFrameCompMgrCli(site))
            {
                EngineFiles.Open(left, src);
                EngineFiles.Open(right, tgt);
                mgr.Create(frame, true);
                Assert.Equal(Path.GetFileName(src), mgr.GetOrgTitle());
                Assert.Equal(src, mgr.GetSrcFileName());
                Assert.Equal(tgt, mgr.GetTgtFileName());
                // Create with two opened documents sends the source title with type 0, then the
                // view style, then the split mode, in that order.
                Assert.Equal(new[] { "title " + Path.GetFileName(src) + " 0", "view style True", "split mode 1" }, site.Calls);

                CHwpFrameCompMgr* native = (CHwpFrameCompMgr*)frame.GetNative()->CompMgr;
                // The source temp file name is read from the engine as a zero-terminated string;
                // DeleteTempFile removes the file and nulls the pointer.
                string temp = new string((char*)Module1.GetCompMgrSrcTempFile(native));
                Assert.True(File.Exists(temp));
                mgr.DeleteTempFile();
                Assert.False(File.Exists(temp));
                Assert.True(Module1.GetCompMgrSrcTempFile(native) == null);

                // The same ruler serves as both rulers, so only its vertical origin is checked.
                leftView.SetRuler(vert, vert);
                leftView.OnResized(500, 400);
                // Scroll code 7 puts the origin at -4000, and code 6 brings it back to 0.
                leftView.OnVScroll(7, 0);
                Assert.Equal(-4000, vert.GetNative()->Origin);
                leftView.OnVScroll(6, 0);
                Assert.Equal(0, vert.GetNative()->Origin);
            }
            File.Delete(src);
            File.Delete(tgt);
        }

        [Fact]
        public void CompareManagerWithoutTwoDocumentsHasEmptyNames()
        {
            var site = new RecordingCompMgrSite();
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            using (var mgr = new HwpFrameCompMgrCli(site))
            {
                mgr.Create(frame, false);
                mgr.DeleteTempFile();
                // Without opened documents the names are empty, and DeleteTempFile makes no call
                // the site sees.
                Assert.Equal("", mgr.GetOrgTitle());
                Assert.Equal("", mgr.GetSrcFileName());
                Assert.Empty(site.Calls);
            }
        }

        [Fact]
        public void PreviewGoesOnAndOffAndHandsTheFrameBackToTheApp()
        {
            var site = new RecordingFrameSite();
            using (var frame = new HwpFrameProxy(site))
            using (var doc = new HwpAppDocProxy(frame))
            using (var view = new HwpAppViewProxy(frame, doc))
            using (var preview = new HwpFramePreviewViewCli())
            {
                var set = new HncParameterSetModule.HncParameterSet();
                set.SetInt(1, 75);
                // The set holds 75 under key 1; GC.KeepAlive at the end keeps it reachable while
                // the preview may still use it.
                preview.Init(set, view, false, null);
                // Preview is refused before Create.
                Assert.False(preview.DoPreview(false));
                // A zero parent window gives no window, while a real parent gives a nonzero one.
                Assert.Equal(IntPtr.Zero, preview.Create(400, 300, frame, IntPtr.Zero));
                IntPtr window = preview.Create(400, 300, frame, new IntPtr(0x10));
                Assert.NotEqual(IntPtr.Zero, window);
                Assert.True(preview.DoPreview(true));
                // The frame accepts preview action 5 only while this preview is on.
                Assert.True(frame.DoPreviewAction(5));
                preview.OnHScroll(1, 0);
                preview.OnVScroll(3, 0);
                Assert.NotEqual(IntPtr.Zero, preview.GetAdditionalContextMenu());
                // Ending the preview calls the site's OnEndPreviewFrameMode, and the frame refuses
                // preview actions again.
                preview.EndPreview();
                Assert.Contains("end preview", site.Calls);
                Assert.False(frame.DoPreviewAction(5));
                GC.KeepAlive(set);
            }
        }

        [Fact]
        public void FreedPreviewAndClosedFrameLetGoOfEachOther()
        {
            // closed is disposed by hand before its preview, to check that neither one keeps using
            // the other.
            var closed = new HwpFrameProxy(new RecordingFrameSite());
            using (var frame = new HwpFrameProxy(new RecordingFrameSite()))
            {
                var preview = new HwpFramePreviewViewCli();
                preview.Create(400, 300, frame, new IntPtr(0x10));
                // Disposing the first preview leaves frame with no preview, so only closed accepts
                // the action.
                preview.Dispose();
                preview = new HwpFramePreviewViewCli();
                preview.Create(400, 300, closed, new IntPtr(0x10));
                Assert.True(preview.DoPreview(false));
                Assert.True(closed.DoPreviewAction(5));
                Assert.False(frame.DoPreviewAction(5));
                closed.Dispose();
                preview.Dispose();
                // After closed and its preview are gone, frame still refuses.
                Assert.False(frame.DoPreviewAction(5));
            }
        }

        [Fact]
        public void RulerTabButtonIsCreatedInItsParent()
        {
            using (var button = new HwpRulerTabButtonCli())
            {
                // Create needs a parent, and a second Create with the same parent returns the same
                // window.
                Assert.Equal(IntPtr.Zero, button.Create(IntPtr.Zero));
                IntPtr window = button.Create(new IntPtr(0x20));
                Assert.NotEqual(IntPtr.Zero, window);
                Assert.Equal(window, button.Create(new IntPtr(0x20)));
                // Resizing stores the width in the native record.
                button.OnResized(24, 24);
                Assert.Equal(24, button.GetNative()->Width);
            }
        }
    }
}
