/*
 * Provides test doubles for the site interfaces the Hword proxies call back into, and the Word
 * fixture that starts an app with one frame. Most members return fixed defaults. The members the
 * tests check either append to a Calls list or return a field the test sets beforehand, such as
 * OpenFileAnswer, Next or Scroll. Word's constructor zeroes the engine's shared app struct. Its
 * Dispose removes the frame from the app site, destroys it and then disposes the app, in that
 * order.
 */
using System;
using System.Collections.Generic;
using HwordAppModule;
using TalretecOfficeModule;
using Talretec.Shape;
using Talretec.Shape.Chart;
using Talretec.Shape.Diagram;

namespace Program.Tests.HwordAppModule
{
    // the office app's sites, recording what the engine asks of them
    internal class OfficeSites : IOfficeFrameworkSiteCli, IShapeEngineResSiteCli, IUIEngineResSiteCli, IEditorResSiteCli, IChartResSiteCli, IDiagramEngineResSiteCli { }

    internal class AppSite : IHwordAppSiteProxy
    {
        public readonly List<HwordFrameProxy> Frames = new List<HwordFrameProxy>();
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// The last frame added counts as the active one; with no frames the answer is null.
        /// </summary>
        public HwordFrameProxy GetActiveFrameProxy() => Frames.Count > 0 ? Frames[Frames.Count - 1] : null;
        public int GetFrameCount() => Frames.Count;
        /// <summary>
        /// An index outside the list gives null rather than throwing.
        /// </summary>
        public HwordFrameProxy GetFrameByIndex(int index) => index >= 0 && index < Frames.Count ? Frames[index] : null;
        public void Quit() => Calls.Add("Quit");
        public void BeginAgent(string message) => Calls.Add("BeginAgent " + message);
        public void EndAgent(string message) => Calls.Add("EndAgent " + message);
        public void RunActor(string actorName) => Calls.Add("RunActor " + actorName);
    }

    /// <summary>
    /// Only UpdateLayout and OpenFile are logged in Calls; opened documents go into Opened in
    /// report order, which the document-manager test reads by index.
    /// </summary>
    internal class FrameSite : IHwordFrameSiteProxy
    {
        public readonly List<string> Calls = new List<string>();
        public readonly List<HwordDocProxy> Opened = new List<HwordDocProxy>();
        /// <summary>
        /// Returned by GetNextFrame and GetPreFrame; left unset they answer null.
        /// </summary>
        public HwordFrameProxy Next, Previous;
        public IHwordFrameViewSiteProxy FrameViewSite;
        public IHwordAppViewSiteProxy ActiveAppViewSite;
        public bool OpenFileAnswer;
        public void UpdateLayout() => Calls.Add("UpdateLayout");
        public void OnDocumentOpened(HwordDocProxy doc) => Opened.Add(doc);
        public void OnActiveDocumentChanged(int bClose) { }
        public void OnDocumentModified() { }
        public void OpenBrailleDocument() { }
        public bool NewDocument() => false;
        public bool OpenDocument(string filePath, int openType, int openAttr) => false;
        public bool CloseDocument() => false;
        public bool CloseFrame() => false;
        public bool Save() => false;
        public bool SaveAs() => false;
        public IntPtr GetWindowHandle() => IntPtr.Zero;
        public void SetViewSplit(bool bSplit) { }
        public bool GetViewSplit() => false;
        public void SetSplitVerticalPercentage(int percentage) { }
        public double GetSplitVerticalPercentage() => 0;
        public void SetCaption(string caption) { }
        public string GetCaption() => "";
        public void SetWindowState(int nState) { }
        public int GetWindowState() => 0;
        public void SetDisplayRuler(bool bHorz, bool bDisplay) { }
        public bool GetDisplayRuler(bool bHorz) => false;
        public void SetDisplayScrollbar(bool bHorz, bool bDisplay) { }
        public bool GetDisplayScrollbar(bool bHorz) => false;
        public IHwordFrameViewSiteProxy GetFrameViewSite() => FrameViewSite;
        public IHwordAppViewSiteProxy GetActiveAppViewSite() => ActiveAppViewSite;
        public void StartOleInplaceMode() { }
        public bool IsOleInplaceMode() => false;
        public void EndOleInplaceMode() { }
        public bool IsOleServerMode() => false;
        public void SetMainView() { }
        public void ShowFrame(bool isShow) { }
        public void ToggleToolArea() { }
        public void StartPreviewFrameMode() { }
        public void EndPreviewFrameMode() { }
        public void OnCoreEvent(int coreEvent) { }
        public void ShowTrackChangeWS() { }
        public string GetFrameId() => "";
        public void ProgressStatus(int value, string text) { }
        public void BeginAgent(string message) { }
        public void EndAgent(string message) { }
        /// <summary>
        /// The path is logged before the preset answer is returned, so Calls records every request
        /// whether it succeeds or not.
        /// </summary>
        public bool OpenFile(string filePath) { Calls.Add("OpenFile " + filePath); return OpenFileAnswer; }
        public int GetFrameLastError() => 0;
        public void SetFrameLastError(int error) { }
        public bool IsFloatingWorkspace(int x, int y) => false;
        public HwordFrameProxy NewWindow() => null;
        public int GetFrameNumber() => 0;
        public HwordFrameProxy GetNextFrame() => Next;
        public HwordFrameProxy GetPreFrame() => Previous;
        public void OnMailMergeFileSaved(string filePath, bool isPrint) { }
        public void ActivateFrame() { }
    }

    internal class FrameViewSite : IHwordFrameViewSiteProxy
    {
        public HwordFrameViewProxy Proxy;
        public int Views;
        public HwordFrameViewProxy GetFrameViewProxy() => Proxy;
        public int GetViewCount() => Views;
        public HwordAppViewProxy SplitHorizon(int height) => null;
    }

    /// <summary>
    /// Keeps one ScrollInfo for both bars and remembers the last bar type asked about in ScrollBar,
    /// which starts at -1 until the engine calls.
    /// </summary>
    internal class AppViewSite : IHwordAppViewSiteProxy
    {
        public HwordAppViewProxy Proxy, Next, Previous;
        public HwordViewProxy View;
        public ScrollInfo Scroll = new ScrollInfo();
        public int ScrollBar = -1;
        public HwordAppViewProxy GetAppViewProxy() => Proxy;
        public HwordMarkerProxy GetMarkerProxy() => null;
        public HwordViewProxy GetViewProxy() => View;
        /// <summary>
        /// Fills the object the caller passes in, field by field, rather than replacing it.
        /// </summary>
        public void GetScrollInfo(int barType, ScrollInfo scrollInfo)
        {
            ScrollBar = barType;
            scrollInfo.nMin = Scroll.nMin; scrollInfo.nMax = Scroll.nMax; scrollInfo.nPage = Scroll.nPage;
            scrollInfo.nPos = Scroll.nPos; scrollInfo.nTrackPos = Scroll.nTrackPos;
        }
        /// <summary>
        /// Keeps the given object as Scroll, so all five fields change together; the test sees nMax
        /// still 100 only because the engine passed it back.
        /// </summary>
        public void SetScrollInfo(int barType, ScrollInfo scrollInfo) { ScrollBar = barType; Scroll = scrollInfo; }
        public int GetViewPos() => 0;
        public HwordAppViewProxy GetNextAppViewProxy() => Next;
        public HwordAppViewProxy GetPreAppViewProxy() => Previous;
        public void Activate() { }
        public HwordViewType GetViewType() => HwordViewType.EditView;
        public void FocusViewHost() { }
    }

    internal class ViewSite : IHwordViewSiteProxy
    {
        public ScrollInfo Scroll = new ScrollInfo();
        public bool FullScreen;
        /// <summary>
        /// Only nPos and nMax are copied; the caller's other fields are left as they were.
        /// </summary>
        public void GetScrollInfo(int barType, ScrollInfo scrollInfo) { scrollInfo.nPos = Scroll.nPos; scrollInfo.nMax = Scroll.nMax; }
        public void SetScrollInfo(int barType, ScrollInfo scrollInfo) => Scroll = scrollInfo;
        public bool IsFullScreen() => FullScreen;
        public void SetFullScreen(bool bSet) => FullScreen = bSet;
    }

    internal class SmartTagSite : IHwordSmartTagManagerSiteProxy
    {
        public readonly List<string> Calls = new List<string>();
        public void CloseSmartTag(IntPtr frameHandle, bool allClose) => Calls.Add("Close " + frameHandle + " " + allClose);
        /// <summary>
        /// Answers with reCalc itself, so the result follows the argument.
        /// </summary>
        public bool UpdateSmartTagPos(IntPtr hwnd, bool reCalc) { Calls.Add("Update " + hwnd + " " + reCalc); return reCalc; }
    }

    // a started word processor with one frame, as the office app sets it up
    internal sealed class Word : IDisposable
    {
        public readonly AppSite AppSite = new AppSite();
        public readonly FrameSite FrameSite = new FrameSite();
        public readonly HwordAppProxy App;
        public readonly HwordFrameProxy Frame;

        /// <summary>
        /// The app site is bound before InitInstance runs; the app test then checks that the engine
        /// holds that same site.
        /// </summary>
        public unsafe Word()
        {
            *HwordEngine.App = default(CHwordApp);
            HwordEngine.App->Installed = 1;
            var office = new OfficeSites();
            App = new HwordAppProxy(office, office, office, office, office, office);
            App.SetSite(AppSite);
            App.InitInstance();
            Frame = App.CreateNewFrame();
            // Adding the frame to AppSite makes it the active frame, which the app test matches
            // against HwordEngine.ActiveFrame().
            AppSite.Frames.Add(Frame);
            Frame.SetSite(FrameSite);
        }

        /// <summary>
        /// Reads the native frame through the proxy each time, so after Dispose it is null.
        /// </summary>
        public unsafe CHwordFrame* Native => Frame.GetNativeFrame();

        public void Dispose()
        {
            // The frame leaves the app site's list before it is destroyed, and the app is disposed
            // last.
            AppSite.Frames.Remove(Frame);
            App.DestroyFrame(Frame);
            App.Dispose();
        }
    }
}
