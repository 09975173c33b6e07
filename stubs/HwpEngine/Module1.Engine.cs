// Stand-in for the native document engine HwpAppModule drives: frames, documents, views, rulers,
// compare manager, preview and UI helper as structs in the stand-in heap. What a proxy sets the
// engine keeps and gives back; where the engine calls the app, it goes through the native site objects.
using System;
using System.IO;
using System.Runtime.InteropServices;
using HncParameterSetModule;

internal unsafe partial class Module1
{
    /// <summary>
    /// Keeps the engine's state in structs allocated on demand and links them through addresses
    /// stored as integer fields: HwpGetAppCtx creates the shared context on first use,
    /// CreateMainFrame gives a frame its UI helper and image manager and seeds each gallery with
    /// its item count and no selection (-1), and documents and views point back at their frame.
    /// Most calls store a value or hand back what was stored, with clamping or range checks where a
    /// bound is shown. SetDocMainFrame pushes each document onto the frame's list newest first, and
    /// AttachCompMgr reads the first two entries of that list as target and source. The UI helper
    /// holds parameter sets in GCHandle slots: KeepSet frees the old handle before storing a new
    /// one, and DestroyMainFrame frees slots 0 to 5. Work handed back to the app, such as opening
    /// files, refreshing the UI or ending preview, goes out through the frame's site or the compare
    /// window's site.
    /// </summary>
    private static HwpAppCtx* s_AppCtx;

    // Gallery control ids the UI helper knows and their item counts.
    internal const int GalleryChartStyle = 0, GalleryChartLayout = 1, GalleryShapeStyle = 2, GalleryDash = 3,
        GalleryThickness = 4, GalleryArrow = 5, GalleryTextDash = 6, GalleryTextThickness = 7, GalleryHatch = 8,
        GalleryTextHatch = 9, GalleryTable = 10;
    private static readonly int[] s_GalleryItems = { 48, 11, 42, 8, 9, 12, 8, 9, 6, 6, 20 };

    // ---- application context ----
    internal static HwpAppCtx* HwpGetAppCtx()
    {
        if (s_AppCtx == null)
            s_AppCtx = (HwpAppCtx*)Allocate((uint)sizeof(HwpAppCtx));
        return s_AppCtx;
    }

    internal static HwpAppCtx* GetFrameThreadMgr(HwpAppCtx* ctx)
    {
        return ctx;
    }

    internal static CHwpMainFrame* GetActiveFrame(HwpAppCtx* threadMgr)
    {
        return (CHwpMainFrame*)threadMgr->ActiveFrame;
    }

    internal static void RegisterFrame(HwpAppCtx* threadMgr, CHwpMainFrame* frame)
    {
        if (threadMgr->ActiveFrame != (int)frame)
            threadMgr->FrameCount++;
        threadMgr->ActiveFrame = (int)frame;
    }

    // The word processor beside this engine.
    internal static int IsHwordInstalled()
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        return File.Exists(Path.Combine(folder, "Hword.exe")) ? 1 : 0;
    }

    // ---- frame ----
    internal static CHwpMainFrame* CreateMainFrame(CHwpMainFrame* frame, HwpFrameSiteProxy* site)
    {
        frame->Site = (int)site;
        frame->UIHelper = (int)Allocate((uint)sizeof(CHwpUIHelper));
        frame->ImageManager = (int)Allocate((uint)sizeof(CHwpUIImageManager));
        CHwpUIHelper* helper = (CHwpUIHelper*)frame->UIHelper;
        for (int n = 0; n < s_GalleryItems.Length; n++)
        {
            helper->ItemCount[n] = s_GalleryItems[n];
            helper->Selected[n] = -1;
        }
        helper->Frame = (int)frame;
        helper->BuiltinTemplates = 4;
        helper->Templates = 4;
        frame->DrawAll = 1;
        return frame;
    }

    internal static void DestroyMainFrame(CHwpMainFrame* frame)
    {
        HwpAppCtx* ctx = HwpGetAppCtx();
        if (ctx->ActiveFrame == (int)frame)
            ctx->ActiveFrame = 0;
        if (frame->Preview != 0)
            ((CHwpFramePreview*)frame->Preview)->Frame = 0;
        CHwpUIHelper* helper = (CHwpUIHelper*)frame->UIHelper;
        for (int n = 0; n < 6; n++)
            if (helper->Sets[n] != 0)
                GCHandle.FromIntPtr((IntPtr)helper->Sets[n]).Free();
        delete(helper->Menu);
        delete(frame->UIHelper);
        delete(frame->ImageManager);
    }

    private static HwpFrameSiteProxy* FrameSite(CHwpMainFrame* frame)
    {
        return frame == null ? null : (HwpFrameSiteProxy*)frame->Site;
    }

    internal static void SetFrameLevel(CHwpMainFrame* frame, int level) { frame->Level = level; }
    internal static void SetFrameActiveView(CHwpMainFrame* frame, CHFrameAppView* view) { frame->ActiveView = (int)view; }
    internal static void SetFrameFocusMainView(CHwpMainFrame* frame) { frame->FocusView = frame->ActiveView; }
    internal static int GetFrameSaveSameTime(CHwpMainFrame* frame) { return frame->SaveSameTime; }
    internal static int GetFrameSaveSameTimeOnline(CHwpMainFrame* frame) { return frame->SaveSameTimeOnline; }

    internal static void AddFrameDeleteView(CHwpMainFrame* frame, CHFrameAppView* view)
    {
        frame->DeletedView = (int)view;
        if (frame->ActiveView == (int)view)
            frame->ActiveView = 0;
    }

    internal static int GetFrameBlockMode(CHwpMainFrame* frame) { return frame->BlockMode; }

    // A document saved in the temporary folder (a recovered or downloaded one).
    internal static int CheckFrameTempPath(CHwpMainFrame* frame, CHFrameAppDoc* doc)
    {
        string path = new string(doc->Path);
        if (path.Length == 0)
            return 0;
        string temp = Path.GetFullPath(Path.GetTempPath());
        return Path.GetFullPath(path).StartsWith(temp, StringComparison.OrdinalIgnoreCase) ? 1 : 0;
    }

    // A document in the engine's own format.
    internal static int CheckFrameDefaultFormat(CHwpMainFrame* frame, CHFrameAppDoc* doc)
    {
        string path = new string(doc->Path);
        return path.Length == 0 || string.Equals(Path.GetExtension(path), ".hwp", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
    }

    internal static bool IsFrameChartSelected(CHwpMainFrame* frame) { return frame->ChartSelected != 0; }

    // Dropped files: a double-zero-terminated UTF-16 list of paths; each is opened through the frame site.
    internal static bool DropFilesOnFrame(CHwpMainFrame* frame, uint hDrop)
    {
        if (hDrop == 0u)
            return false;
        bool opened = false;
        ushort* path = (ushort*)hDrop;
        while (*path != 0)
        {
            int length = 0;
            while (path[length] != 0)
                length++;
            if (OpenDocumentFromSite(FrameSite(frame), path, 0u, 0u) != 0)
                opened = true;
            path += length + 1;
        }
        return opened;
    }

    // Auto-saved documents left in the auto-save folder are reopened through the frame site.
    internal static int LoadFrameAutoSaveFiles(CHwpMainFrame* frame)
    {
        string folder = Path.Combine(Path.GetTempPath(), "HwpAutoSave");
        if (!Directory.Exists(folder))
            return 0;
        int count = 0;
        foreach (string file in Directory.GetFiles(folder, "*.asv"))
        {
            int text = NewString(file);
            if (OpenDocumentFromSite(FrameSite(frame), (ushort*)text, 0u, 0u) != 0)
                count++;
            delete(text);
        }
        return count;
    }

    internal static bool IsFrameTrackChangeMode(CHwpMainFrame* frame) { return frame->TrackChange != 0; }
    internal static int GetFrameCitationCount(CHwpMainFrame* frame) { return frame->CitationCount; }
    internal static int GetFrameCurBibStyle(CHwpMainFrame* frame) { return frame->BibStyle; }

    internal static bool SetFrameTrackChangeAuthor(CHwpMainFrame* frame, int index)
    {
        if (index < 0)
            return false;
        frame->TrackChangeAuthor = index;
        return true;
    }

    internal static bool SetFramePrintPaper(CHwpMainFrame* frame, int index)
    {
        if (index < 0)
            return false;
        frame->PrintPaper = index;
        return true;
    }

    internal static bool SetFrameBlogAccount(CHwpMainFrame* frame, uint index)
    {
        if ((int)index < 0)
            return false;
        frame->BlogAccount = (int)index;
        return true;
    }

    // Idle time: one pending window update is done; 1 while more remain.
    internal static int OnFrameIdle(CHwpMainFrame* frame)
    {
        if (frame->PendingUpdates > 0)
            frame->PendingUpdates--;
        return frame->PendingUpdates > 0 ? 1 : 0;
    }

    internal static void UpdateFrameAllWindows(CHwpMainFrame* frame)
    {
        if (frame->DrawAll != 0)
            frame->PendingUpdates++;
    }

    internal static void SetFrameDrawAllWindows(CHwpMainFrame* frame, bool draw) { frame->DrawAll = draw ? 1 : 0; }

    // Actions: the track-change toggle (1) and any other known id (> 0) run; the id is kept.
    internal const uint ActionTrackChange = 1u;

    internal static bool DoFrameAction(CHwpMainFrame* frame, uint aID)
    {
        if ((int)aID <= 0)
            return false;
        frame->LastAction = (int)aID;
        if (aID == ActionTrackChange)
            frame->TrackChange = frame->TrackChange == 0 ? 1 : 0;
        UpdateSiteUI(FrameSite(frame), 0, false);
        return true;
    }

    // Preview actions run only while the preview is on.
    internal static bool DoFramePreviewAction(CHwpMainFrame* frame, uint aID)
    {
        CHwpFramePreview* preview = (CHwpFramePreview*)frame->Preview;
        if (preview == null || preview->Active == 0 || (int)aID <= 0)
            return false;
        frame->LastAction = (int)aID;
        return true;
    }

    internal static void NotifyFrameCreated(CHwpMainFrame* frame) { frame->Created = 1; }
    internal static void NotifyFrameDestroyed(CHwpMainFrame* frame) { frame->Created = 0; }
    internal static void NotifyFrameDistanceWS(CHwpMainFrame* frame, IHwpView2* view) { frame->DistanceView = (int)view; }

    // Plug-in modules register once: bit 1 actions, bit 2 workspace.
    internal static bool RegisterFramePluginActionModule(CHwpMainFrame* frame) { return RegisterPlugin(frame, 1); }
    internal static bool RegisterFramePluginWorkspaceModule(CHwpMainFrame* frame) { return RegisterPlugin(frame, 2); }

    private static bool RegisterPlugin(CHwpMainFrame* frame, int bit)
    {
        if ((frame->Plugins & bit) != 0)
            return false;
        frame->Plugins |= bit;
        return true;
    }

    internal static void OnFrameLocationChanged(CHwpMainFrame* frame) { UpdateSiteLayout(FrameSite(frame)); }
    internal static void OnFrameMenuTabChanged(CHwpMainFrame* frame) { UpdateSiteUI(FrameSite(frame), 0, true); }

    internal static void SerializeFrameViewState(CHwpMainFrame* frame, CHFrameAppView* view, int master)
    {
        frame->SavedView = (int)view;
        view->MasterPage = master;
    }

    internal static void SaveFrameState(CHwpMainFrame* frame) { frame->StateSaved++; }

    // Closes the in-place OLE item if there is one.
    internal static bool CloseFrameOleInplaceItem(CHwpMainFrame* frame)
    {
        if (frame->Ole.InplaceItem == 0)
            return false;
        frame->Ole.InplaceItem = 0;
        return true;
    }

    internal static void OnOleFrameLayoutUpdated(CHncOleFrame* ole) { ole->LayoutCount++; }
    internal static bool IsFrameWorkJoining(CHwpMainFrame* frame) { return frame->Docs != 0; }
    internal static bool OnFrameCloseProcess(CHwpMainFrame* frame, CHFrameAppDoc* doc) { return doc->MainFrame == (int)frame; }
    internal static CHwpUIHelper* GetFrameUIHelper(CHwpMainFrame* frame) { return frame == null ? null : (CHwpUIHelper*)frame->UIHelper; }
    internal static CHwpUIImageManager* GetImageManager(CHwpMainFrame* frame) { return (CHwpUIImageManager*)frame->ImageManager; }
    internal static void SetFramePreview(CHwpMainFrame* frame, CHwpFramePreview* preview) { frame->Preview = (int)preview; preview->Frame = (int)frame; }

    // ---- document ----
    internal static CHFrameAppDoc* CreateAppDoc(CHFrameAppDoc* doc)
    {
        doc->Empty = 1;
        doc->PageCount = 1;
        doc->EngineDoc = (int)Allocate((uint)sizeof(IHwpDocument));
        return doc;
    }

    internal static CHwpFrameCompDoc* CreateCompDoc(CHwpFrameCompDoc* doc)
    {
        CreateAppDoc((CHFrameAppDoc*)doc);
        ((CHFrameAppDoc*)doc)->IsCompare = 1;
        return doc;
    }

    // The document joins the frame's list (newest first).
    internal static void SetDocMainFrame(CHFrameAppDoc* doc, CHwpMainFrame* frame)
    {
        doc->MainFrame = (int)frame;
        doc->NextDoc = frame->Docs;
        frame->Docs = (int)doc;
    }

    internal static IHwpDocument* GetDocEngineDoc(CHFrameAppDoc* doc) { return (IHwpDocument*)doc->EngineDoc; }
    internal static ushort* GetDocPathName(CHFrameAppDoc* doc) { return (ushort*)doc->Path; }
    internal static int IsDocModified(CHFrameAppDoc* doc) { return doc->Modified; }

    // The engine reads a file into the document.
    internal static int OpenDocFile(CHFrameAppDoc* doc, string path)
    {
        if (path == null || path.Length >= 260 || !File.Exists(path))
            return 0;
        SetDocPath(doc, path);
        doc->Empty = new FileInfo(path).Length == 0 ? 1 : 0;
        doc->Modified = 0;
        return 1;
    }

    private static void SetDocPath(CHFrameAppDoc* doc, string path)
    {
        for (int n = 0; n < path.Length; n++)
            doc->Path[n] = path[n];
        doc->Path[path.Length] = '\0';
    }

    internal static int NewDoc(CHFrameAppDoc* doc, int notifyXObject, int loadBatang)
    {
        doc->Path[0] = '\0';
        doc->Empty = 1;
        doc->Modified = 0;
        doc->PageCount = 1;
        if (loadBatang != 0)
            LoadDocBatang(doc);
        return 1;
    }

    // Loads the default template (Batang) into the document.
    internal static int LoadDocBatang(CHFrameAppDoc* doc)
    {
        doc->Batang = 1;
        doc->PageCount = 1;
        return 1;
    }

    // Saving needs a path.
    internal static int SaveDoc(CHFrameAppDoc* doc, uint saveAttr)
    {
        if (doc->Path[0] == '\0')
            return 0;
        doc->SavedAttr = saveAttr;
        doc->Modified = 0;
        return 1;
    }

    internal static void ClearDoc(CHFrameAppDoc* doc)
    {
        if (doc->Empty == 0)
            doc->Modified = 1;
        doc->Empty = 1;
        doc->PageCount = 1;
    }

    internal static int IsDocEmpty(CHFrameAppDoc* doc) { return doc->Empty; }

    internal static int DeleteDocContents(CHFrameAppDoc* doc)
    {
        if (doc == null)
            return 0;
        doc->Empty = 1;
        doc->PageCount = 1;
        return 1;
    }

    // <temp>/HwpAutoSave/<document name>.asv, or "noname.asv" for an unsaved document.
    internal static ushort* GetDocAutoSavePath(CHFrameAppDoc* doc)
    {
        string path = new string(doc->Path);
        string name = path.Length == 0 ? "noname" : Path.GetFileNameWithoutExtension(path);
        string autoSave = Path.Combine(Path.Combine(Path.GetTempPath(), "HwpAutoSave"), name + ".asv");
        if (autoSave.Length >= 260)
            return null;
        for (int n = 0; n < autoSave.Length; n++)
            doc->AutoSavePath[n] = autoSave[n];
        doc->AutoSavePath[autoSave.Length] = '\0';
        return (ushort*)doc->AutoSavePath;
    }

    internal static void NotifyDocClosingBefore(CHFrameAppDoc* doc) { doc->Closing = 1; }
    internal static void NotifyDocClosedAfter(CHFrameAppDoc* doc) { doc->Closing = 2; }

    internal static void NotifyDocChanged(CHFrameAppDoc* doc)
    {
        doc->Empty = 0;
        doc->Modified = 1;
    }

    internal static CHncOleServerDoc* GetOleServerDoc(CHFrameAppDoc* doc) { return (CHncOleServerDoc*)doc->OleServerDoc; }
    internal static int GetOleServerState(CHncOleServerDoc* serverDoc) { return *(int*)serverDoc == 0 ? 1 : 0; }

    // ---- view ----
    internal const int LineHeight = 20, PageHeight = 400;

    internal static CHFrameAppView* CreateAppView(CHFrameAppView* view, CHwpMainFrame* frame, CHFrameAppDoc* doc)
    {
        view->Frame = (int)frame;
        view->Doc = (int)doc;
        view->IsCompare = doc != null ? doc->IsCompare : 0;
        view->DocLength = 10 * PageHeight;
        view->EngineView = (long)Allocate((uint)sizeof(IHwpView));
        return view;
    }

    internal static void DestroyAppView(CHFrameAppView* view)
    {
        CHwpMainFrame* frame = (CHwpMainFrame*)view->Frame;
        if (frame != null && frame->ActiveView == (int)view)
            frame->ActiveView = 0;
        delete((void*)view->EngineView);
    }

    internal static void SetViewRulers(CHFrameAppView* view, CHwpRulerWnd* horz, CHwpRulerWnd* vert)
    {
        view->HorzRuler = (int)horz;
        view->VertRuler = (int)vert;
        UpdateViewRulerInfo(view);
    }

    internal static int IsViewMasterPage(CHFrameAppView* view) { return view->MasterPage; }

    // Scroll bar commands: line up/down, page up/down, thumb position/track, top, bottom.
    private static int Scroll(int current, int command, int pos, int length)
    {
        switch (command)
        {
            case 0: current -= LineHeight; break;
            case 1: current += LineHeight; break;
            case 2: current -= PageHeight; break;
            case 3: current += PageHeight; break;
            case 4:
            case 5: current = pos; break;
            case 6: current = 0; break;
            case 7: current = length; break;
        }
        return Math.Max(0, Math.Min(current, length));
    }

    internal static void OnViewVScroll(CHFrameAppView* view, int command, int pos) { view->VPos = Scroll(view->VPos, command, pos, view->DocLength); }
    internal static void OnViewHScroll(CHFrameAppView* view, int command, int pos) { view->HPos = Scroll(view->HPos, command, pos, Math.Max(view->Width, 0)); }

    internal static void RefreshViewScrollBar(CHFrameAppView* view)
    {
        view->VPos = Math.Min(view->VPos, view->DocLength);
        UpdateSiteRuler(FrameSite((CHwpMainFrame*)view->Frame));
    }

    internal static void ChangeViewMemoListView(CHFrameAppView* view, CHFrameAppView* target)
    {
        target->HPos = view->HPos;
        target->VPos = view->VPos;
        target->Flags = view->Flags;
        target->MasterPage = view->MasterPage;
    }

    // The context at a point: 1 inside the page, 2 in the margin area outside it, 0 outside the view.
    internal static int GetViewContextID(CHFrameAppView* view, int x, int y)
    {
        if (x < 0 || y < 0 || x >= view->Width || y >= view->Height)
            return 0;
        int margin = view->Width / 10;
        view->ContextId = x < margin || x >= view->Width - margin ? 2 : 1;
        return view->ContextId;
    }

    // The context menu at lParam (x in the low word, y in the high word), shown through the frame site.
    internal static int OnViewContextMenu(CHFrameAppView* view, uint wParam, int lParam)
    {
        int contextId = GetViewContextID(view, (short)(lParam & 0xFFFF), (short)(lParam >> 16));
        if (contextId == 0)
            return 0;
        HwpFrameSiteProxy* site = FrameSite((CHwpMainFrame*)view->Frame);
        if (site == null)
            return 0;
        PopupSiteMenu(site, contextId, null);
        return 1;
    }

    internal static uint GetViewFlags(CHFrameAppView* view) { return view->Flags; }

    internal static void SetViewFlags(CHFrameAppView* view, uint flag, int adjust)
    {
        view->Flags = flag;
        if (adjust != 0)
            view->Relayouts++;
    }

    internal static void OnViewResized(CHFrameAppView* view, int width, int height)
    {
        view->Width = width;
        view->Height = height;
        UpdateViewRulerInfo(view);
    }

    // Window messages: WM_MOUSEWHEEL scrolls three lines a notch.
    internal static int RelayViewMessage(CHFrameAppView* view, int message, int wParam, int lParam)
    {
        view->LastMessage = message;
        if (message != 0x20A)
            return 0;
        int notches = (short)(wParam >> 16) / 120;
        view->VPos = Math.Max(0, Math.Min(view->VPos - notches * 3 * LineHeight, view->DocLength));
        return 1;
    }

    // The rulers follow the view's scroll position and size.
    internal static void UpdateViewRulerInfo(CHFrameAppView* view)
    {
        CHwpRulerWnd* horz = (CHwpRulerWnd*)view->HorzRuler;
        CHwpRulerWnd* vert = (CHwpRulerWnd*)view->VertRuler;
        if (horz != null)
            horz->Origin = -view->HPos;
        if (vert != null)
            vert->Origin = -view->VPos;
    }

    // ---- rulers ----
    internal static CHwpRulerWnd* CreateRuler(CHwpRulerWnd* ruler, int horizontal)
    {
        ruler->Horizontal = horizontal;
        ruler->Style = 0x10000000;
        return ruler;
    }

    internal static void SetRulerBounds(CHwpRulerWnd* ruler, int x, int y, int width, int height)
    {
        ruler->Width = width;
        ruler->Height = height;
    }

    // Creates the tab button's window in the parent; the window handle is returned.
    internal static WindowHandle* CreateTabButtonWnd(CHwpRulerTabButtonWnd* button, WindowHandle* parent, void* rect)
    {
        if (parent == null)
            return null;
        button->Parent = (int)parent;
        if (button->Window == 0)
            button->Window = (int)Allocate((uint)sizeof(WindowHandle));
        return (WindowHandle*)button->Window;
    }

    internal static void SetTabButtonBounds(CHwpRulerTabButtonWnd* button, int x, int y, int width, int height)
    {
        button->Width = width;
        button->Height = height;
    }

    // ---- compare manager ----
    internal static CHwpFrameCompMgr* CreateCompMgr(CHwpFrameCompMgr* mgr, CHwpFrameCompMgrSite* site)
    {
        mgr->Site = (int)site;
        return mgr;
    }

    internal static void DestroyCompMgr(CHwpFrameCompMgr* mgr)
    {
        CHwpMainFrame* frame = (CHwpMainFrame*)mgr->Frame;
        if (frame != null && frame->CompMgr == (int)mgr)
            frame->CompMgr = 0;
        DeleteCompMgrSrcTempFile(mgr);
        delete(mgr->OrgTitle);
        delete(mgr->SrcFileName);
        delete(mgr->TgtFileName);
    }

    // Compares the frame's two newest documents: the older one is the source (copied to a temporary
    // file for the comparison), the newer the target; the compare window's site gets the title and style.
    internal static void AttachCompMgr(CHwpFrameCompMgr* mgr, CHwpMainFrame* frame, int splitView)
    {
        mgr->Frame = (int)frame;
        mgr->SplitView = splitView;
        frame->CompMgr = (int)mgr;
        CHFrameAppDoc* target = (CHFrameAppDoc*)frame->Docs;
        CHFrameAppDoc* source = target != null ? (CHFrameAppDoc*)target->NextDoc : null;
        if (source == null)
            return;
        string src = new string(source->Path), tgt = new string(target->Path);
        mgr->SrcFileName = NewString(src);
        mgr->TgtFileName = NewString(tgt);
        mgr->OrgTitle = NewString(src.Length == 0 ? "" : Path.GetFileName(src));
        if (File.Exists(src))
        {
            string temp = Path.GetTempFileName();
            File.Copy(src, temp, true);
            mgr->SrcTempFile = NewString(temp);
        }
        CHwpFrameCompMgrSite* site = (CHwpFrameCompMgrSite*)mgr->Site;
        UpdateTitle(site, (ushort*)mgr->OrgTitle, 0);
        SetViewStyle(site, splitView);
        SetSplitMode(site, splitView);
    }

    internal static ushort* GetCompMgrSrcTempFile(CHwpFrameCompMgr* mgr) { return (ushort*)mgr->SrcTempFile; }

    internal static void DeleteCompMgrSrcTempFile(CHwpFrameCompMgr* mgr)
    {
        string temp = ReadString(mgr->SrcTempFile);
        if (temp != null && File.Exists(temp))
            File.Delete(temp);
        delete(mgr->SrcTempFile);
        mgr->SrcTempFile = 0;
    }

    internal static ushort* GetCompMgrOrgTitle(CHwpFrameCompMgr* mgr) { return (ushort*)EmptyIfNull(ref mgr->OrgTitle); }
    internal static ushort* GetCompMgrSrcFileName(CHwpFrameCompMgr* mgr) { return (ushort*)EmptyIfNull(ref mgr->SrcFileName); }
    internal static ushort* GetCompMgrTgtFileName(CHwpFrameCompMgr* mgr) { return (ushort*)EmptyIfNull(ref mgr->TgtFileName); }

    private static int EmptyIfNull(ref int text)
    {
        if (text == 0)
            text = NewString("");
        return text;
    }

    // ---- preview ----
    internal static void ApplyPreviewParams(CHwpFramePreview* preview, IHncParameterSet* set, IHwpView* view, int multiMode, IHwpDocument* doc)
    {
        preview->View = (int)view;
        preview->MultiMode = multiMode;
        preview->Doc = (int)doc;
        HncParameterSet parameters = set == null ? null : (HncParameterSet)GCHandle.FromIntPtr((IntPtr)set).Target;
        preview->Zoom = parameters != null && parameters.ItemExist(1) ? parameters.GetInt(1) : 100;
    }

    internal static int CreatePreview(CHwpFramePreview* preview, int width, int height, WindowHandle* parent, IHwpAppViewSite* site, CHwpMainFrame* frame)
    {
        if (parent == null || width <= 0 || height <= 0)
            return 0;
        preview->Width = width;
        preview->Height = height;
        preview->ViewSite = (int)site;
        if (preview->Window == 0)
            preview->Window = (int)Allocate((uint)sizeof(WindowHandle));
        return 1;
    }

    // The preview's destructor: its frame lets go of it.
    internal static void delete(CHwpFramePreview* preview)
    {
        CHwpMainFrame* frame = preview == null ? null : (CHwpMainFrame*)preview->Frame;
        if (frame != null && frame->Preview == (int)preview)
            frame->Preview = 0;
        delete((void*)preview);
    }

    internal static WindowHandle* GetPreviewWindow(CHwpFramePreview* preview) { return (WindowHandle*)preview->Window; }

    internal static void OnPreviewResized(CHwpFramePreview* preview, int width, int height)
    {
        preview->Width = width;
        preview->Height = height;
    }

    internal static int DoPreview(CHwpFramePreview* preview, int linkDoc)
    {
        if (preview->Window == 0)
            return 0;
        preview->Active = 1;
        preview->LinkDoc = linkDoc;
        preview->Page = 0;
        return 1;
    }

    // Ending the preview hands the frame back to the app.
    internal static void ClosePreview(CHwpFramePreview* preview)
    {
        if (preview->Active == 0)
            return;
        preview->Active = 0;
        CHwpMainFrame* frame = (CHwpMainFrame*)preview->Frame;
        if (frame != null)
            EndSitePreviewMode(FrameSite(frame));
    }

    // Vertical scrolling pages through the document, horizontal zooms.
    internal static void OnPreviewVScroll(CHwpFramePreview* preview, int command, int pos) { preview->Page = Scroll(preview->Page * PageHeight, command == 0 ? 2 : command == 1 ? 3 : command, pos * PageHeight, 9 * PageHeight) / PageHeight; }
    internal static void OnPreviewHScroll(CHwpFramePreview* preview, int command, int pos) { preview->Zoom = Math.Max(10, Math.Min(500, command == 0 ? preview->Zoom - 10 : command == 1 ? preview->Zoom + 10 : command == 4 || command == 5 ? pos : preview->Zoom)); }

    internal static HMENU__* GetPreviewMenu(CHwpFramePreview* preview)
    {
        if (preview->Menu == 0)
            preview->Menu = (int)Allocate((uint)sizeof(HMENU__));
        return (HMENU__*)preview->Menu;
    }

    internal static void SetPreviewFocus(CHwpFramePreview* preview) { preview->Focused = 1; }

    // ---- UI helper ----
    private static bool InGallery(int ctrlId) { return ctrlId >= 0 && ctrlId < s_GalleryItems.Length; }

    internal static int GetHelperItemCount(CHwpUIHelper* helper, int ctrlId, int group) { return InGallery(ctrlId) ? helper->ItemCount[ctrlId] : 0; }
    internal static int GetHelperSelectedItemIndex(CHwpUIHelper* helper, int ctrlId, int group) { return InGallery(ctrlId) ? helper->Selected[ctrlId] : -1; }

    // An item's settings: 1 control id, 2 group, 3 item.
    internal static bool GetHelperItemSet(CHwpUIHelper* helper, int ctrlId, int group, int item, IHncParameterSet* set)
    {
        if (!InGallery(ctrlId) || item < 0 || item >= helper->ItemCount[ctrlId])
            return false;
        HncParameterSet parameters = (HncParameterSet)GCHandle.FromIntPtr((IntPtr)set).Target;
        parameters.SetInt(1, ctrlId);
        parameters.SetInt(2, group);
        parameters.SetInt(3, item);
        return true;
    }

    internal static bool ApplyHelperItem(CHwpUIHelper* helper, int ctrlId, int group, int item)
    {
        if (!InGallery(ctrlId) || item < 0 || item >= helper->ItemCount[ctrlId])
            return false;
        helper->Selected[ctrlId] = item;
        return true;
    }

    // Table insert: 1 to 256 rows, 1 to 64 columns.
    internal static bool HelperTableCreateRowCol(CHwpUIHelper* helper, int rows, int cols)
    {
        if (rows < 1 || rows > 256 || cols < 1 || cols > 64)
            return false;
        helper->TableRows = rows;
        helper->TableCols = cols;
        return true;
    }

    internal static bool SetHelperPreviewViewType(CHwpUIHelper* helper, int rows, int cols)
    {
        if (rows < 1 || cols < 1)
            return false;
        helper->PreviewRows = rows;
        helper->PreviewCols = cols;
        return true;
    }

    internal static HMENU__* GetHelperOleUIAddVerbMenu(CHwpUIHelper* helper)
    {
        if (helper->Menu == 0)
            helper->Menu = (int)Allocate((uint)sizeof(HMENU__));
        return (HMENU__*)helper->Menu;
    }

    internal static int GetHelperChartStyleCount(CHwpUIHelper* helper) { return helper->ItemCount[GalleryChartStyle]; }
    internal static int GetHelperChartStyleIndex(CHwpUIHelper* helper) { return helper->Selected[GalleryChartStyle]; }
    internal static int GetHelperChartLayoutCount(CHwpUIHelper* helper) { return helper->ItemCount[GalleryChartLayout]; }
    internal static int GetHelperChartLayoutGroupIndex(CHwpUIHelper* helper) { return helper->Selected[GalleryChartLayout]; }
    internal static int GetHelperShapeStyleIndex(CHwpUIHelper* helper) { return helper->Selected[GalleryShapeStyle]; }
    internal static int GetHelperDashStyleIndex(CHwpUIHelper* helper) { return helper->Selected[GalleryDash]; }
    internal static int GetHelperThicknessIndex(CHwpUIHelper* helper) { return helper->Selected[GalleryThickness]; }
    internal static int GetHelperArrowInfoIndex(CHwpUIHelper* helper) { return helper->Selected[GalleryArrow]; }
    internal static int GetHelperTextDashStyleIndex(CHwpUIHelper* helper) { return helper->Selected[GalleryTextDash]; }
    internal static int GetHelperTextThicknessIndex(CHwpUIHelper* helper) { return helper->Selected[GalleryTextThickness]; }
    internal static int GetHelperHatchBrushIndex(CHwpUIHelper* helper) { return helper->Selected[GalleryHatch]; }
    internal static int GetHelperTextHatchBrushIndex(CHwpUIHelper* helper) { return helper->Selected[GalleryTextHatch]; }

    // The selected object: 0 none, 1 shape, 2 chart, 3 3-D chart.
    internal static int GetHelperSelectedChartForm(CHwpUIHelper* helper) { return helper->SelectedObject >= 2 ? helper->SelectedObject - 2 : -1; }
    internal static bool IsHelper3DChart(CHwpUIHelper* helper) { return helper->SelectedObject == 3; }
    internal static bool IsHelperChartElementEnabled(CHwpUIHelper* helper, int actionID) { return helper->SelectedObject >= 2 && actionID > 0; }
    internal static bool IsHelperVtChart(CHwpUIHelper* helper) { return helper->SelectedObject >= 2; }
    internal static bool GetHelperTrendlineErrData(CHwpUIHelper* helper) { return helper->SelectedObject >= 2; }
    internal static bool IsHelper3DChartPenEnable(CHwpUIHelper* helper) { return helper->SelectedObject == 3; }
    internal static bool IsHelperEnableBrush(CHwpUIHelper* helper) { return helper->SelectedObject != 0; }
    internal static bool HelperContainsInnerShadow(CHwpUIHelper* helper) { return false; }
    internal static int GetHelperChartSeriesCount(CHwpUIHelper* helper) { return helper->SelectedObject >= 2 ? 3 : 0; }
    internal static int GetHelperChartCategoryCount(CHwpUIHelper* helper) { return helper->SelectedObject >= 2 ? 4 : 0; }
    internal static int GetHelperFillOverlayCount(CHwpUIHelper* helper, int group) { return group >= 0 ? helper->ItemCount[GalleryHatch] : 0; }
    internal static int GetHelperShapeEffectUIIndex(CHwpUIHelper* helper, uint actionID) { return helper->SelectedObject != 0 ? (int)(actionID & 0xFF) : 0; }
    internal static int GetHelperTextEffectUIIndex(CHwpUIHelper* helper, uint actionID) { return helper->SelectedObject != 0 ? (int)(actionID & 0xFF) : 0; }
    internal static int GetHelperTextDirection(CHwpUIHelper* helper) { return helper->TextDirection; }
    internal static bool IsHelperCheckedAction(CHwpUIHelper* helper, int actionId) { CHwpMainFrame* frame = (CHwpMainFrame*)helper->Frame; return actionId == (int)ActionTrackChange ? frame->TrackChange != 0 : actionId > 0 && frame->LastAction == actionId; }

    // Gradient queries read the brush set: 40964 the gradient sub-set, in it 40961 style, 40963 angle.
    private static HncParameterSet HelperSet(CHwpUIHelper* helper, int slot)
    {
        return helper->Sets[slot] == 0 ? null : (HncParameterSet)GCHandle.FromIntPtr((IntPtr)helper->Sets[slot]).Target;
    }

    private static HncParameterSet Gradient(CHwpUIHelper* helper, int slot)
    {
        HncParameterSet brush = HelperSet(helper, slot);
        return brush == null ? null : brush.GetItemSet(40964);
    }

    internal static int GetHelperGradientGroupType(CHwpUIHelper* helper) { HncParameterSet g = Gradient(helper, 0); return g == null ? 0 : g.GetInt(40961); }
    internal static int GetHelperTextGradientGroupType(CHwpUIHelper* helper) { HncParameterSet g = Gradient(helper, 2); return g == null ? 0 : g.GetInt(40961); }
    internal static int GetHelperGradientBrushCount(CHwpUIHelper* helper) { HncParameterSet g = Gradient(helper, 0); return g == null ? -1 : g.GetInt(40965); }

    // Linear gradients come in eight directions, 45 degrees apart.
    internal static int GetHelperGradientLinearDirectionIndex(CHwpUIHelper* helper, float angle)
    {
        double normal = ((angle % 360.0) + 360.0) % 360.0;
        return (int)Math.Round(normal / 45.0) % 8;
    }

    // Face (radial) gradients: the centre quadrant of the set's gradient, 0-3, or 4 for the middle.
    internal static int GetHelperGradientFaceDirectionIndex(CHwpUIHelper* helper, CHncParameterSet* set)
    {
        HncParameterSet brush = HncParameterSet.FromNative((IntPtr)set);
        HncParameterSet gradient = brush == null ? null : brush.GetItemSet(40964);
        if (gradient == null)
            return -1;
        int x = gradient.GetInt(40966), y = gradient.GetInt(40967);
        if (x == 50 && y == 50)
            return 4;
        return (x < 50 ? 0 : 1) + (y < 50 ? 0 : 2);
    }

    internal static int GetHelperChartMarkerGradientStyle(CHwpUIHelper* helper, bool isPen) { HncParameterSet g = Gradient(helper, isPen ? 1 : 0); return g == null ? -1 : g.GetInt(40961); }
    internal static int GetHelperTextBrushType(CHwpUIHelper* helper, bool isPen) { HncParameterSet b = HelperSet(helper, isPen ? 3 : 2); return b == null || !b.ItemExist(40962) ? -1 : b.GetInt(40962); }
    internal static bool IsHelperChartBrushAuto(CHwpUIHelper* helper) { return helper->SelectedObject >= 2 && HelperSet(helper, 0) == null; }
    internal static bool IsHelperChartPenAuto(CHwpUIHelper* helper) { return helper->SelectedObject >= 2 && HelperSet(helper, 1) == null; }

    private static void KeepSet(CHwpUIHelper* helper, int slot, HncParameterSet set)
    {
        if (helper->Sets[slot] != 0)
            GCHandle.FromIntPtr((IntPtr)helper->Sets[slot]).Free();
        helper->Sets[slot] = set == null ? 0 : GCHandle.ToIntPtr(GCHandle.Alloc(set)).ToInt32();
    }

    internal static void SetHelperRecentBrush(CHwpUIHelper* helper, CHncParameterSet* set, bool isPen)
    {
        KeepSet(helper, isPen ? 5 : 4, HncParameterSet.FromNative((IntPtr)set));
    }

    internal static bool SetHelperGlobalParameterSet(CHwpUIHelper* helper, CHncParameterSet* set, HwpParameterType type)
    {
        if (type < HwpParameterType.Brush || type > HwpParameterType.TextPenBrush)
            return false;
        KeepSet(helper, (int)type, HncParameterSet.FromNative((IntPtr)set));
        if (type == HwpParameterType.Brush || type == HwpParameterType.PenBrush)
            helper->SelectedObject = Math.Max(helper->SelectedObject, 1);
        return true;
    }

    internal static CHncParameterSet* GetHelperBrushSet(CHwpUIHelper* helper, HwpParameterType type)
    {
        HncParameterSet set = HelperSet(helper, (int)type);
        return set == null ? null : (CHncParameterSet*)set.GetNative();
    }

    // Templates: the built-in ones and the downloaded *.hwt files in the Template folder beside the engine.
    internal static int GetHelperTemplateFilesCount(CHwpUIHelper* helper) { return helper->Templates; }
    internal static bool IsHelperDownloadedTemplateIndex(CHwpUIHelper* helper, int index) { return index >= helper->BuiltinTemplates && index < helper->Templates; }

    internal static void InitializeHelperTemplateFile(CHwpUIHelper* helper)
    {
        string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template");
        helper->Templates = helper->BuiltinTemplates + (Directory.Exists(folder) ? Directory.GetFiles(folder, "*.hwt").Length : 0);
    }

    internal static int GetHelperHeaderFooterType(CHwpUIHelper* helper, bool isHeader) { return isHeader ? helper->HeaderType : helper->FooterType; }

    internal static void SetHelperHeaderFooterType(CHwpUIHelper* helper, bool isHeader, int type)
    {
        if (isHeader)
            helper->HeaderType = type;
        else
            helper->FooterType = type;
    }

    // Theme colour mapping: the dark and light pairs (0/1 and 2/3) swap, others stay.
    internal static int HelperColorMapping(CHwpUIHelper* helper, int schemeStyle) { return schemeStyle >= 0 && schemeStyle < 4 ? schemeStyle ^ 1 : schemeStyle; }
}
