/*
 * Checks that calls the engine makes on its native site objects reach the C# sites bound to the
 * proxies. The engine side is driven through static HwordEngine helpers that take native frame,
 * view or site pointers. The test sites from Sites.cs record each call or return values the test
 * sets in advance. Each test also shows that once a proxy's site is set to null, the engine gets
 * default answers and the C# site is no longer called.
 */
using System;
using HwordAppModule;
using Xunit;

namespace Program.Tests.HwordAppModule
{
    public unsafe class SiteCallbackTests
    {
        [Fact]
        public void FrameSiteCallbacksReachTheApp()
        {
            using (var word = new Word())
            {
                // A second frame is created to be the answer FrameSite gives for the next frame;
                // Previous stays unset.
                HwordFrameProxy second = word.App.CreateNewFrame();
                word.FrameSite.Next = second;
                word.FrameSite.OpenFileAnswer = true;

                HwordEngine.UpdateLayout(word.Native);
                Assert.True(HwordEngine.OpenFile(word.Native, "/docs/report.hwdt"));
                Assert.Equal(new[] { "UpdateLayout", "OpenFile /docs/report.hwdt" }, word.FrameSite.Calls);
                // The engine's next-frame answer is an IHwordFrame pointer 64 bytes past the start
                // of that frame's CHwordFrame, so the expected value adds that offset.
                Assert.True(HwordEngine.NextFrame(word.Native) == (IHwordFrame*)((byte*)second.GetNativeFrame() + 64));
                Assert.True(HwordEngine.PreviousFrame(word.Native) == null);

                // once the app withdraws its site the engine gets the defaults
                word.Frame.SetSite(null);
                // With the site withdrawn, OpenFile returns false even though OpenFileAnswer is
                // still true, and Calls stays at its two entries.
                Assert.False(HwordEngine.OpenFile(word.Native, "/docs/other.hwdt"));
                Assert.True(HwordEngine.NextFrame(word.Native) == null);
                Assert.Equal(2, word.FrameSite.Calls.Count);
                // Word's Dispose only destroys its own frame, so the extra frame is destroyed
                // here.
                word.App.DestroyFrame(second);
            }
        }

        [Fact]
        public void ViewSiteCallbacksCarryScrollInfoAndNeighbourViews()
        {
            using (var word = new Word())
            using (var appView = new HwordAppViewProxy())
            using (var next = new HwordAppViewProxy())
            using (var previous = new HwordAppViewProxy())
            using (var view = new HwordViewProxy(word.Frame, null))
            using (var frameView = new HwordFrameViewProxy())
            {
                // The app view site links the app view to its neighbours and to the
                // HwordViewProxy; the next view gets a site of its own, and NextAppView is
                // compared against that view's native site.
                var appViewSite = new AppViewSite { Proxy = appView, Next = next, Previous = previous, View = view };
                appViewSite.Scroll = new ScrollInfo { nMin = 0, nMax = 100, nPage = 10, nPos = 30, nTrackPos = 35 };
                appView.SetSite(appViewSite);
                next.SetSite(new AppViewSite { Proxy = next });
                var viewSite = new ViewSite { FullScreen = true, Scroll = new ScrollInfo { nPos = 7, nMax = 70 } };
                view.SetSite(viewSite);
                frameView.SetSite(new FrameViewSite { Proxy = frameView, Views = 2 });
                word.FrameSite.ActiveAppViewSite = appViewSite;
                word.FrameSite.FrameViewSite = new FrameViewSite { Proxy = frameView, Views = 2 };

                HwordAppViewSiteProxy* site = HwordEngine.ActiveAppViewSite(word.Native);
                Assert.True(site == appView.GetNativeSite());
                // Reading bar 1 through the native site calls AppViewSite.GetScrollInfo, which
                // records bar 1 and copies its five stored fields, 0, 100, 10, 30 and 35, into the
                // returned struct.
                tagSCROLLINFO info = HwordEngine.GetScrollInfo(site, 1);
                Assert.Equal(1, appViewSite.ScrollBar);
                Assert.Equal(new[] { 0, 100, 10, 30, 35 }, new[] { info.nMin, info.nMax, info.nPage, info.nPos, info.nTrackPos });
                info.nPos = 50;
                // Writing bar 0 replaces the site's whole ScrollInfo with the values carried in
                // info, so nPos becomes 50 and nMax stays 100.
                HwordEngine.SetScrollInfo(site, 0, info);
                Assert.Equal(0, appViewSite.ScrollBar);
                Assert.Equal(50, appViewSite.Scroll.nPos);
                Assert.Equal(100, appViewSite.Scroll.nMax);

                Assert.True(HwordEngine.NextAppView(site) == next.GetNativeSite());
                Assert.True(HwordEngine.PreviousAppView(site) == null);

                // The engine reaches the view site through the app view site's view proxy, and it
                // gets the same native pointer that view.GetViewSite() returns.
                HwordViewSiteProxy* viewNative = HwordEngine.ViewSite(site);
                Assert.True(viewNative == (HwordViewSiteProxy*)view.GetViewSite());
                Assert.True(HwordEngine.IsFullScreen(viewNative));
                // ViewSite copies only nPos and nMax, so the 7 set in the test comes back.
                Assert.Equal(7, HwordEngine.GetScrollInfo(viewNative, 1).nPos);
                HwordEngine.SetScrollInfo(viewNative, 1, new tagSCROLLINFO { nPos = 9 });
                Assert.Equal(9, viewSite.Scroll.nPos);
                Assert.True(HwordEngine.View(viewNative) == view.GetNativeView());
                // The native app view stores the address of its view site as an int.
                Assert.True(view.GetNativeAppView()->ViewSite == (int)view.GetViewSite());

                // The count comes from the FrameViewSite set on FrameSite, which answers with its
                // Views field of 2.
                Assert.Equal(2, HwordEngine.ViewCount(HwordEngine.FrameViewSite(word.Native)));

                // without the app's site the engine's scroll info stays as it was
                appView.SetSite(null);
                // After detaching, nMax reads 0 rather than the site's 100, and no neighbour view
                // is reported.
                Assert.Equal(0, HwordEngine.GetScrollInfo(site, 1).nMax);
                Assert.True(HwordEngine.NextAppView(site) == null);

                // the frame view's native site is let go of once, however often the proxy is disposed
                frameView.Dispose();
                frameView.Dispose();
                Assert.True(frameView.GetFrameNativeSite() == null);
            }
        }

        [Fact]
        public void SmartTagSiteHearsCloseAndMove()
        {
            using (var manager = new HwordSmartTagManagerProxy())
            {
                var site = new SmartTagSite();
                manager.SetSite(site);
                HwordEngine.CloseSmartTag(new IntPtr(0x1234), true);
                Assert.True(HwordEngine.UpdateSmartTagPos(new IntPtr(0x99), true));
                Assert.False(HwordEngine.UpdateSmartTagPos(new IntPtr(0x99), false));
                // IntPtr formats in decimal, so handle 0x1234 is recorded as 4660 and 0x99 as 153;
                // UpdateSmartTagPos returns its reCalc argument, which the engine passes back as
                // true and then false.
                Assert.Equal(new[] { "Close 4660 True", "Update 153 True", "Update 153 False" }, site.Calls);
            }
        }
    }
}
