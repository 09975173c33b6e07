/*
 * Tests the app proxy against the in-process HwordEngine over the app's whole lifetime. Each check
 * reads the engine's CHwordApp fields through the static HwordEngine.App pointer to see what a
 * proxy call changed. Most tests build the Word fixture, which zeroes that shared struct, starts
 * the app and binds one frame; disposing the fixture tears the frame and the app down again. The
 * document-manager test shows that the manager gives each engine document one proxy until that
 * proxy is removed.
 */
using HwordAppModule;
using Xunit;

namespace Program.Tests.HwordAppModule
{
    public unsafe class AppTests
    {
        [Fact]
        public void AppStartsOpensAndClosesAFrameAndExits()
        {
            // Word's constructor zeroes the engine's app struct, so the counts asserted below
            // start from zero whatever an earlier test left.
            var word = new Word();
            Assert.True(word.App.IsValidNativeInstance());
            Assert.Same(word.AppSite, word.App.GetAppSite());
            Assert.Equal(1, HwordEngine.App->ResourcesReady);
            Assert.Equal(1, HwordEngine.App->FrameCount);
            // the engine reaches the app through the bound app site
            Assert.True(word.Native == HwordEngine.ActiveFrame());
            Assert.Equal(1, HwordEngine.FrameCount());

            word.App.RegisterClassObjects();
            word.App.RegisterDocObject();
            Assert.Equal(1, HwordEngine.App->ClassObjectsRegistered);
            Assert.Equal(4, HwordEngine.App->ClassContext);
            Assert.Equal(1, HwordEngine.App->State);
            Assert.Equal(1, HwordEngine.App->DocObjectRegistered);
            // Registering and unregistering the server both succeed once InitInstance has run; the
            // next test shows RegisterServer(false) failing on a proxy that never ran it.
            Assert.True(word.App.RegisterServer(true));
            Assert.True(word.App.RegisterServer(false));
            word.App.SetEmbedded(true);
            Assert.Equal(1, HwordEngine.App->Embedded);

            HwordFrameProxy frame = word.Frame;
            // The frame proxy is kept so it can be checked after disposal: it no longer has a
            // native frame, and the frame count, resources flag and app site are all back at zero.
            word.Dispose();
            Assert.True(frame.GetNativeFrame() == null);
            Assert.Equal(0, HwordEngine.App->FrameCount);
            Assert.False(word.App.IsValidNativeInstance());
            Assert.Equal(0, HwordEngine.App->ResourcesReady);
            Assert.Equal(0, HwordEngine.App->AppSite);
        }

        [Fact]
        public void AppRefusesWhatTheEngineRefuses()
        {
            *HwordEngine.App = default(CHwordApp);
            var office = new OfficeSites();
            // The fourth site argument is null; with it missing, InitInstance leaves no valid
            // native instance and no app site.
            using (var app = new HwordAppProxy(office, office, office, null, office, office))
            {
                app.InitInstance();
                Assert.False(app.IsValidNativeInstance());
                Assert.Null(app.GetAppSite());
            }

            using (var app = new HwordAppProxy(office, office, office, office, office, office))
            {
                Assert.False(app.RegisterServer(false));
                app.RegisterClassObjects();
                // State is set back to 0 by hand; after a second RegisterClassObjects it is still
                // 0, so a repeated registration does not set State again.
                HwordEngine.App->State = 0;
                app.RegisterClassObjects();
                Assert.Equal(0, HwordEngine.App->State);
            }
        }

        [Fact]
        public void DocumentManagerMapsEachEngineDocumentToOneProxy()
        {
            using (var word = new Word())
            {
                // Opening a document makes the engine report it to the frame site, which appends a
                // proxy to Opened; GetDocumentProxy then returns that same proxy for the native
                // pointer.
                IHwordDocument* first = HwordEngine.OpenDocument(word.Native, "a.hwdt");
                IHwordDocument* second = HwordEngine.OpenDocument(word.Native, "b.hwdt");
                HwordDocumentManagerProxy manager = HwordDocumentManagerProxy.GetInst();
                HwordDocProxy a = manager.GetDocumentProxy(first);
                HwordDocProxy b = manager.GetDocumentProxy(second);
                Assert.Equal(new[] { a, b }, word.FrameSite.Opened);
                Assert.True(a.GetNativeDocument() == first);
                Assert.NotSame(a, b);

                // a document the engine reports again keeps its proxy
                HwordEngine.ShowDocument(word.Native, first);
                // The third report, at index 2, is the first document shown again, and it carries
                // the existing proxy.
                Assert.Same(a, word.FrameSite.Opened[2]);

                // Removing a proxy clears its native pointer, and lookup for that document then
                // returns null, while the other document keeps its proxy.
                manager.RemoveDocument(a);
                Assert.Null(manager.GetDocumentProxy(first));
                Assert.True(a.GetNativeDocument() == null);
                Assert.Same(b, manager.GetDocumentProxy(second));
                manager.RemoveDocument(b);
                // Both proxies are removed from the manager before the engine closes their
                // documents.
                HwordEngine.CloseDocument(first);
                HwordEngine.CloseDocument(second);
            }
        }

        [Fact]
        public void InstalledIsWhatTheEngineAnswers()
        {
            // The installed flag is shared engine state; the test ends by setting it back to true,
            // the value Word also sets.
            HwordEngine.SetInstalled(true);
            Assert.True(HwordNativeUtilFuncCaller.IsInstalledHword());
            HwordEngine.SetInstalled(false);
            Assert.False(HwordNativeUtilFuncCaller.IsInstalledHword());
            HwordEngine.SetInstalled(true);
        }
    }
}
