// The office app's part around HwordAppModule: it implements the app and frame sites, starts the word
// processor, opens a frame, lets the engine open a document and lay out, then closes down.
using System;
using System.Collections.Generic;
using HwordAppModule;
using TalretecOfficeModule;
using Talretec.Shape;
using Talretec.Shape.Chart;
using Talretec.Shape.Diagram;

/// <summary>
/// Has an empty body, so one instance can be passed for all six site arguments of HwordAppProxy.
/// </summary>
class OfficeSites : IOfficeFrameworkSiteCli, IShapeEngineResSiteCli, IUIEngineResSiteCli, IEditorResSiteCli, IChartResSiteCli, IDiagramEngineResSiteCli { }

/// <summary>
/// Its only state is the list of frames Main adds and removes; the last one added counts as active.
/// </summary>
class AppSite : IHwordAppSiteProxy
{
    public readonly List<HwordFrameProxy> Frames = new List<HwordFrameProxy>();
    /// <summary>
    /// With frames [A, B] this returns B; with none it returns null.
    /// </summary>
    public HwordFrameProxy GetActiveFrameProxy() => Frames.Count > 0 ? Frames[Frames.Count - 1] : null;
    public int GetFrameCount() => Frames.Count;
    /// <summary>
    /// An out-of-range index gives null instead of throwing.
    /// </summary>
    public HwordFrameProxy GetFrameByIndex(int index) => index >= 0 && index < Frames.Count ? Frames[index] : null;
    public void Quit() => Console.WriteLine("app: quit");
    public void BeginAgent(string message) { }
    public void EndAgent(string message) { }
    public void RunActor(string actorName) { }
}

/// <summary>
/// Nearly every member is a no-op or returns false, null or 0; only the caption is kept, and only
/// layout updates and opened documents are printed.
/// </summary>
class FrameSite : IHwordFrameSiteProxy
{
    public string Caption = "";
    public void UpdateLayout() => Console.WriteLine("frame: layout updated");
    /// <summary>
    /// Prints the engine's path for the document this frame is told about.
    /// </summary>
    public void OnDocumentOpened(HwordDocProxy doc) { unsafe { Console.WriteLine("frame: document opened: " + HwordEngine.GetDocumentPath(doc.GetNativeDocument())); } }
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
    /// <summary>
    /// GetCaption returns the last caption set, or "" before any.
    /// </summary>
    public void SetCaption(string caption) => Caption = caption;
    public string GetCaption() => Caption;
    public void SetWindowState(int nState) { }
    public int GetWindowState() => 0;
    public void SetDisplayRuler(bool bHorz, bool bDisplay) { }
    public bool GetDisplayRuler(bool bHorz) => false;
    public void SetDisplayScrollbar(bool bHorz, bool bDisplay) { }
    public bool GetDisplayScrollbar(bool bHorz) => false;
    public IHwordFrameViewSiteProxy GetFrameViewSite() => null;
    public IHwordAppViewSiteProxy GetActiveAppViewSite() => null;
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
    /// <summary>
    /// Fixed values: the id "frame1" and frame number 1 (GetFrameNumber), whatever frame this site
    /// serves.
    /// </summary>
    public string GetFrameId() => "frame1";
    public void ProgressStatus(int value, string text) { }
    public void BeginAgent(string message) { }
    public void EndAgent(string message) { }
    public bool OpenFile(string filePath) => false;
    public int GetFrameLastError() => 0;
    public void SetFrameLastError(int error) { }
    public bool IsFloatingWorkspace(int x, int y) => false;
    public HwordFrameProxy NewWindow() => null;
    public int GetFrameNumber() => 1;
    public HwordFrameProxy GetNextFrame() => null;
    public HwordFrameProxy GetPreFrame() => null;
    public void OnMailMergeFileSaved(string filePath, bool isPrint) { }
    public void ActivateFrame() { }
}

static class Program
{
    /// <summary>
    /// Declared unsafe because the engine's document and app are handled through pointers
    /// (IHwordDocument*, App-&gt;).
    /// </summary>
    static unsafe int Main()
    {
        var office = new OfficeSites();
        var appSite = new AppSite();
        // The proxy is disposed only when this block ends, after ExitInstance.
        using (var app = new HwordAppProxy(office, office, office, office, office, office))
        {
            // The app site is attached before InitInstance, so it is in place for everything that
            // follows.
            app.SetSite(appSite);
            app.InitInstance();
            Console.WriteLine("app: initialized: " + app.IsValidNativeInstance());
            app.RegisterClassObjects();
            Console.WriteLine("app: server registered: " + app.RegisterServer(true));

            // The frame is added to the app site's list right away, so GetActiveFrameProxy and
            // GetFrameCount report it; its own site is attached next.
            HwordFrameProxy frame = app.CreateNewFrame();
            appSite.Frames.Add(frame);
            frame.SetSite(new FrameSite());
            Console.WriteLine("frame: native frame: " + (frame.GetNativeFrame() != null));
            Console.WriteLine("engine: active frame is ours: " + (HwordEngine.ActiveFrame() == frame.GetNativeFrame()));

            // The engine opens the file directly through the native frame, not through
            // FrameSite.OpenDocument, which only returns false.
            IHwordDocument* doc = HwordEngine.OpenDocument(frame.GetNativeFrame(), "letter.hwdt");
            HwordEngine.UpdateLayout(frame.GetNativeFrame());
            // The manager's proxy for the native document is looked up and removed before the
            // native document is closed, so no proxy is left referring to a closed document.
            HwordDocProxy docProxy = HwordDocumentManagerProxy.GetInst().GetDocumentProxy(doc);
            HwordDocumentManagerProxy.GetInst().RemoveDocument(docProxy);
            HwordEngine.CloseDocument(doc);

            // Taken off the app site's list before DestroyFrame, so the site no longer reports a
            // frame that is being destroyed.
            appSite.Frames.Remove(frame);
            app.DestroyFrame(frame);
            // Reads the count straight from the engine's app, to show what is left after the frame
            // is destroyed.
            Console.WriteLine("engine: frames left: " + HwordEngine.App->FrameCount);
            app.ExitInstance();
            // Printed again after ExitInstance, to compare with the value printed right after
            // InitInstance.
            Console.WriteLine("app: initialized after exit: " + app.IsValidNativeInstance());
        }
        return 0;
    }
}
