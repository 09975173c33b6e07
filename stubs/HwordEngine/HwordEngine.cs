// Stand-in for the word-processor engine's own side: what the native engine does on its own (opens documents,
// lays out, scrolls, checks spelling, loads templates) and the calls it makes into the module's native site
// objects. An office app (or a test) plays the engine's part through these.
using System;
using HwordAppModule;

public static unsafe class HwordEngine
{
    public static CHwordApp* App => Module1.HwordGetApp();

    public static void SetInstalled(bool installed) => App->Installed = installed ? 1 : 0;

    public static void SetTemplateFolder(string folder)
    {
        Module1.delete((void*)App->TemplateFolder);
        App->TemplateFolder = (int)CopyString(folder);
    }

    static ushort* CopyString(string text)
    {
        if (text == null) return null;
        var copy = (ushort*)Module1.AllocateNativeMemory((uint)(text.Length + 1) * 2u);
        fixed (char* p = text) Module1.memmove(copy, p, (uint)text.Length * 2u);
        return copy;
    }

    static HwordFrameSiteProxy* Site(CHwordFrame* frame) => (HwordFrameSiteProxy*)frame->Site;

    // a document the engine opened in a frame; the frame's site hears of it
    public static IHwordDocument* OpenDocument(CHwordFrame* frame, string path)
    {
        var doc = (IHwordDocument*)Module1.AllocateNativeMemory((uint)sizeof(IHwordDocument));
        doc->Path = (int)CopyString(path);
        if (frame->Site != 0)
            Module1.OpenDocumentProxy(Site(frame), doc);
        return doc;
    }

    // an open document shown in another frame (or again)
    public static void ShowDocument(CHwordFrame* frame, IHwordDocument* doc) => Module1.OpenDocumentProxy(Site(frame), doc);

    public static string GetDocumentPath(IHwordDocument* doc) => new string((char*)doc->Path);

    public static void CloseDocument(IHwordDocument* doc)
    {
        Module1.delete((void*)doc->Path);
        Module1.delete(doc);
    }

    // frame site
    public static void UpdateLayout(CHwordFrame* frame) => Module1.RefreshLayout(Site(frame));

    public static bool OpenFile(CHwordFrame* frame, string path)
    {
        fixed (char* p = path) return Module1.OpenFile(Site(frame), (ushort*)p);
    }

    public static IHwordFrame* NextFrame(CHwordFrame* frame) => Module1.GetNextFrame(Site(frame));
    public static IHwordFrame* PreviousFrame(CHwordFrame* frame) => Module1.GetPreFrame(Site(frame));
    public static HwordAppViewSiteProxy* ActiveAppViewSite(CHwordFrame* frame) => (HwordAppViewSiteProxy*)Module1.GetActiveAppViewSite(Site(frame));
    public static HwordFrameViewSiteProxy* FrameViewSite(CHwordFrame* frame) => (HwordFrameViewSiteProxy*)Module1.GetFrameViewSite(Site(frame));
    public static int ViewCount(HwordFrameViewSiteProxy* site) => Module1.GetViewCount(site);

    // app view site
    public static tagSCROLLINFO GetScrollInfo(HwordAppViewSiteProxy* site, int bar)
    {
        var info = new tagSCROLLINFO { cbSize = sizeof(tagSCROLLINFO) };
        Module1.TryGetAppViewScrollInfo(site, bar, &info);
        return info;
    }

    public static void SetScrollInfo(HwordAppViewSiteProxy* site, int bar, tagSCROLLINFO info) => Module1.SetAppViewScrollInfo(site, bar, &info, true);
    public static HwordAppViewSiteProxy* NextAppView(HwordAppViewSiteProxy* site) => (HwordAppViewSiteProxy*)Module1.GetNextAppViewSite(site);
    public static HwordAppViewSiteProxy* PreviousAppView(HwordAppViewSiteProxy* site) => (HwordAppViewSiteProxy*)Module1.GetPreAppViewSite(site);
    public static HwordViewSiteProxy* ViewSite(HwordAppViewSiteProxy* site) => (HwordViewSiteProxy*)Module1.GetAppViewSite(site);

    // view site
    public static tagSCROLLINFO GetScrollInfo(HwordViewSiteProxy* site, int bar)
    {
        var info = new tagSCROLLINFO { cbSize = sizeof(tagSCROLLINFO) };
        Module1.TryGetViewScrollInfo(site, bar, &info);
        return info;
    }

    public static void SetScrollInfo(HwordViewSiteProxy* site, int bar, tagSCROLLINFO info) => Module1.SetViewScrollInfo(site, bar, &info, true);
    public static bool IsFullScreen(HwordViewSiteProxy* site) => Module1.IsViewFullScreen(site);
    public static IHwordView* View(HwordViewSiteProxy* site) => Module1.GetNativeView(site);

    // application site
    static HwordAppSiteProxy* AppSite => (HwordAppSiteProxy*)App->AppSite;
    public static CHwordFrame* ActiveFrame() => AppSite != null ? Module1.GetActiveFrame(AppSite) : null;
    public static int FrameCount() => AppSite != null ? Module1.GetFrameCount(AppSite) : 0;

    // smart tags
    static HwordSmartTagManagerSiteProxy* SmartTagSite => (HwordSmartTagManagerSiteProxy*)App->SmartTagSite;
    public static void CloseSmartTag(IntPtr hwnd, bool allClose) => Module1.CloseSmartTag(SmartTagSite, (HWND__*)hwnd, allClose);
    public static bool UpdateSmartTagPos(IntPtr hwnd, bool reCalc) => Module1.UpdateSmartTagPosition(SmartTagSite, (HWND__*)hwnd, reCalc);

    // the state the engine keeps per frame
    public static CHwordUIHelper* UIHelper(CHwordFrame* frame) => Module1.GetUiHelper(frame);
    public static CHwordTranslateManager* Translation(CHwordFrame* frame) => Module1.GetTranslationManager(frame);

    public static void SetSpellingErrors(CHwordFrame* frame, int errors, int suggestions)
    {
        frame->SpellingErrors = errors;
        frame->SpellingSuggestions = suggestions;
    }

    public static void AddTranslationItem(CHwordFrame* frame, int storyType, int itemId)
    {
        var t = Module1.GetTranslationManager(frame);
        if (t->ItemCount == 16) return;
        t->Items[t->ItemCount * 3] = storyType;
        t->Items[t->ItemCount * 3 + 1] = itemId;
        t->Items[t->ItemCount * 3 + 2] = 0;
        t->ItemCount++;
    }
}
