// Stand-in for the word-processor engine's UI services the module calls: the UI helper (galleries, shape and
// chart formats, table insert, recent brush, themes, fonts, print settings), owner-drawn gallery images,
// translation, spelling, template managers and frame widget events. State lives in the engine's structs.
using System;
using System.IO;
using System.Runtime.InteropServices;
using HncParameterSetModule;

unsafe partial class Module1
{
    // parameter ids the UI helper reads and writes
    internal const int ParamCtrl = 1, ParamGroup = 2, ParamItem = 3, ParamValue = 4, ParamBrushType = 5, ParamCopies = 6, ParamCollate = 7;

    static bool InGallery(CHwordUIHelper* h, int group, int item)
        => group >= 0 && group < h->GroupCount && item >= 0 && item < h->ItemsPerGroup;

    static int GalleryValue(CHwordUIHelper* h, int group, int item) => group * h->ItemsPerGroup + item + 1;

    static int FindSelection(CHwordUIHelper* h, int ctrl)
    {
        for (int i = 0; i < h->SelectionCount; i++)
            if (h->Selections[i * 3] == ctrl) return i;
        return -1;
    }

    static bool SelectGalleryItem(CHwordUIHelper* h, int ctrl, int group, int item)
    {
        if (!InGallery(h, group, item)) return false;
        int i = FindSelection(h, ctrl);
        if (i < 0) { if (h->SelectionCount == 7) return false; i = h->SelectionCount++; }
        h->Selections[i * 3] = ctrl;
        h->Selections[i * 3 + 1] = group;
        h->Selections[i * 3 + 2] = item;
        return true;
    }

    internal static bool IsCheckedAction(CHwordUIHelper* h, int actionId) => h->CheckedAction != 0 && h->CheckedAction == actionId;
    internal static int GetGeometryShapeType(CHwordUIHelper* h, int group, int item) => InGallery(h, group, item) ? GalleryValue(h, group, item) : -1;
    internal static void RunInsertShapeAction(CHwordUIHelper* h, int group, int item) { if (InGallery(h, group, item)) h->CheckedAction = GalleryValue(h, group, item); }
    internal static int GetItemCount(CHwordUIHelper* h, int ctrl, int group) => group >= 0 && group < h->GroupCount ? h->ItemsPerGroup : 0;
    internal static int GetSelectedItemIndex(CHwordUIHelper* h, int ctrl, int group)
    {
        int i = FindSelection(h, ctrl);
        return i >= 0 && h->Selections[i * 3 + 1] == group ? h->Selections[i * 3 + 2] : -1;
    }

    internal static bool GetItemSet(CHwordUIHelper* h, int ctrl, int group, int item, IHncParameterSet* set)
    {
        if (set == null || !InGallery(h, group, item)) return false;
        var items = (HncParameterSet)GCHandle.FromIntPtr((IntPtr)set).Target;
        items.SetInt(ParamCtrl, ctrl);
        items.SetInt(ParamGroup, group);
        items.SetInt(ParamItem, item);
        items.SetInt(ParamValue, GalleryValue(h, group, item));
        return true;
    }

    internal static bool ApplyItem(CHwordUIHelper* h, int ctrl, int group, int item) => SelectGalleryItem(h, ctrl, group, item);

    // inserts a table of rows x cols (at most 500 x 63)
    internal static bool TableCreateRowCol(CHwordUIHelper* h, int rows, int cols)
    {
        if (rows < 1 || cols < 1 || rows > 500 || cols > 63) return false;
        h->TableRows = rows;
        h->TableCols = cols;
        return true;
    }

    internal static void SetRecentBrush(CHwordUIHelper* h, CHncParameterSet* set, bool isPen)
    {
        int type = HncParameterSet.FromNative((IntPtr)set).GetInt(ParamBrushType);
        if (isPen) h->RecentPenType = type; else h->RecentBrushType = type;
    }

    internal static int GetDashStyleIndex(CHwordUIHelper* h) => h->DashStyle;
    internal static int GetThicknessIndex(CHwordUIHelper* h) => h->Thickness;
    internal static int GetArrowInfoIndex(CHwordUIHelper* h) => h->Arrow;
    internal static int GetChartDashStyleIndex(CHwordUIHelper* h) => h->ChartDashStyle;
    internal static int GetChartThicknessIndex(CHwordUIHelper* h) => h->ChartThickness;
    internal static int GetChartArrowInfoIndex(CHwordUIHelper* h) => h->ChartArrow;
    internal static int GetShapeGlowIndex(CHwordUIHelper* h) => h->ShapeGlow;
    internal static int GetShapeReflectionIndex(CHwordUIHelper* h) => h->ShapeReflection;
    internal static int GetShapeSoftEdgeIndex(CHwordUIHelper* h) => h->ShapeSoftEdge;
    internal static int GetShapeBevelIndex(CHwordUIHelper* h) => h->ShapeBevel;
    internal static int GetChartShapeGlowIndex(CHwordUIHelper* h) => h->ChartShapeGlow;
    internal static int GetChartShapeSoftEdgeIndex(CHwordUIHelper* h) => h->ChartShapeSoftEdge;
    internal static int GetChartBrushType(CHwordUIHelper* h, bool isPen) => isPen ? h->RecentPenType : h->RecentBrushType;
    internal static int GetChartPenBrushType(CHwordUIHelper* h) => h->RecentPenType;
    internal static int GetShapeFillTypeIndex(CHwordUIHelper* h) => h->ShapeFillType;
    internal static int GetShapeFillAlphaValue(CHwordUIHelper* h) => h->ShapeFillAlpha;
    internal static int GetShapeLineFillTypeIndex(CHwordUIHelper* h) => h->ShapeLineFillType;
    internal static int GetShapeLineAlphaValue(CHwordUIHelper* h) => h->ShapeLineAlpha;
    internal static int GetTextFillTypeIndex(CHwordUIHelper* h) => h->TextFillType;
    internal static float GetCurrentFontSize(CHwordUIHelper* h) => h->FontSize;
    internal static int GetCurrentUnderlineIndex(CHwordUIHelper* h) => h->Underline;
    internal static int GetCurrentLanguageCode(CHwordUIHelper* h) => h->Language;
    internal static bool ContainsInnerShadow(CHwordUIHelper* h) => h->InnerShadow != 0;
    internal static int GetChartSeriesCount(CHwordUIHelper* h) => h->ChartSeriesCount;
    internal static int GetChartCategoryCount(CHwordUIHelper* h) => h->ChartCategoryCount;
    internal static bool IsEnableChartBrush(CHwordUIHelper* h) => h->ChartBrushEnabled != 0;
    internal static int GetChartTextDirection(CHwordUIHelper* h) => h->ChartTextDirection;
    internal static bool Is3DChart(CHwordUIHelper* h) => h->Chart3D != 0;
    internal static bool IsChartDataEnable(CHwordUIHelper* h) => h->ChartDataEnabled != 0;
    internal static bool Is3DChartPenEnable(CHwordUIHelper* h) => h->Chart3DPenEnabled != 0;
    internal static bool GetTrendlineErrData(CHwordUIHelper* h) => h->TrendlineErrData != 0;
    internal static int GetCurTableStyleIndex(CHwordUIHelper* h, int type) => type == 0 ? h->TableStyleIndex : -1;

    // selection of a gallery as (group, item), allocated for the caller to delete
    internal static HwordAppModule.NativeIntPair* GetSelectionIndex(CHwordUIHelper* h, int ctrl)
    {
        int i = FindSelection(h, ctrl);
        if (i < 0) return null;
        var pair = (int*)AllocateNativeMemory(8u);
        pair[0] = h->Selections[i * 3 + 1];
        pair[1] = h->Selections[i * 3 + 2];
        return (HwordAppModule.NativeIntPair*)pair;
    }

    // math presets: value and count of a gallery group
    internal static int GetMathPresetValue(CHwordUIHelper* h, int ctrl, int group, int item) => InGallery(h, group, item) ? GalleryValue(h, group, item) : 0;
    internal static int GetMathPresetItemCount(CHwordUIHelper* h, int ctrl, int group) => GetItemCount(h, ctrl, group);

    // theme libraries 0..3: load, preset count of a loaded library, current index
    internal static bool LoadThemeLibrary(CHwordUIHelper* h, int type)
    {
        if (type < 0 || type > 3) return false;
        h->ThemesLoaded |= 1 << type;
        return true;
    }

    internal static int GetThemePresetItemCount(CHwordUIHelper* h, int ctrl, int group) => (h->ThemesLoaded & (1 << (group & 3))) != 0 && group >= 0 && group < 4 ? h->ItemsPerGroup : 0;
    internal static int GetCurThemeLibraryIndex(CHwordUIHelper* h, int type) => (h->ThemesLoaded & (1 << (type & 3))) != 0 ? h->ThemeIndex : -1;

    // print settings to (save != 0) or from the set
    internal static void SerializePrintSettingData(CHwordUIHelper* h, CHncParameterSet* set, int save)
    {
        var items = HncParameterSet.FromNative((IntPtr)set);
        if (save != 0)
        {
            items.SetInt(ParamCopies, h->PrintCopies);
            items.SetInt(ParamCollate, h->PrintCollate);
        }
        else
        {
            if (items.ItemExist(ParamCopies)) h->PrintCopies = items.GetInt(ParamCopies);
            if (items.ItemExist(ParamCollate)) h->PrintCollate = items.GetInt(ParamCollate);
        }
    }

    // owner-drawn images: true when the item has to be drawn (first time since Clean)
    internal static bool IsResetOwnerDraw(CHwordUIImageManager* m, uint action, int group, int item, uint ctrl)
    {
        long key = ((long)action << 48) | ((long)(ctrl & 0xFFFF) << 32) | ((long)(group & 0xFFFF) << 16) | (long)(item & 0xFFFF);
        for (int i = 0; i < m->Count; i++)
            if (m->Keys[i] == key) return false;
        if (m->Count < 32) m->Keys[m->Count++] = key;
        return true;
    }

    internal static int GetUiImageCount(CHwordUIImageManager* m, int presetType)
    {
        int count = 0;
        for (int i = 0; i < m->Count; i++)
            if ((int)(m->Keys[i] >> 48) == presetType) count++;
        return count;
    }

    internal static void InitializeUiImages(CHwordUIImageManager* m) => m->Count = 0;

    // translation items: (story, id, applied mode)
    static int* FindTranslationItem(CHwordTranslateManager* t, int story, int id)
    {
        for (int i = 0; i < t->ItemCount; i++)
            if (t->Items[i * 3] == story && t->Items[i * 3 + 1] == id) return &t->Items[i * 3];
        return null;
    }

    static void ApplyTranslation(CHwordTranslateManager* t, int story, int id, int mode)
    {
        int* item = FindTranslationItem(t, story, id);
        if (item == null) { t->LastError = 3; return; }
        item[2] = mode;
        t->HistoryCount++;
    }

    static void ApplyAllTranslation(CHwordTranslateManager* t, int mode)
    {
        for (int i = 0; i < t->ItemCount; i++) t->Items[i * 3 + 2] = mode;
        t->HistoryCount++;
    }

    internal static void OnTranslateLanguageStart(CHwordTranslateManager* t) { t->State = 1; t->Progress = 0; }
    internal static void SetDocumentLanguageCode(CHwordTranslateManager* t, int language) => t->DocumentLanguage = language;
    internal static void SetTranslateLanguageCode(CHwordTranslateManager* t, int language) => t->TranslateLanguage = language;
    internal static void ResetTranslationState(CHwordTranslateManager* t) => t->RemainAmount = t->TotalAmount - t->ChargedAmount;
    internal static int GetLastError(CHwordTranslateManager* t) => t->LastError;
    internal static void OnTranslateAction(CHwordTranslateManager* t) { t->LastCommand = t->ReservedAction; t->ReservedAction = 0; }

    // translates every item when the remaining amount covers them
    internal static void ReloadTranslationOptions(CHwordTranslateManager* t)
    {
        if (t->DocumentLanguage == t->TranslateLanguage) { t->LastError = 4; return; }
        if (t->RemainAmount < t->ItemCount) { t->LastError = 1; return; }
        t->ChargedAmount += t->ItemCount;
        t->RemainAmount -= t->ItemCount;
        t->Progress = 100.0;
        t->State = 3;
        t->LastError = 0;
    }

    internal static void OnTranslateReset(CHwordTranslateManager* t)
    {
        for (int i = 0; i < t->ItemCount; i++) t->Items[i * 3 + 2] = 0;
        t->State = 0;
        t->Progress = 0;
        t->LastError = 0;
        t->HistoryCount = 0;
    }

    internal static int IsServiceInfoFlags(CHwordTranslateManager* t, int service, bool showErrorMessage)
    {
        if ((t->ServiceFlags & (1 << service)) != 0) return 1;
        if (showErrorMessage) t->LastError = 2;
        return 0;
    }

    // account, capacity, expert, pay and help pages
    internal static void OnAccountSetting(CHwordTranslateManager* t) => t->LastCommand = 1;
    internal static void ResumeTranslation(CHwordTranslateManager* t) { t->LastCommand = 2; ResetTranslationState(t); }
    internal static void OnExpertTranslation(CHwordTranslateManager* t) => t->LastCommand = 3;
    internal static void OnPayNowTranslation(CHwordTranslateManager* t) => t->LastCommand = 4;
    internal static void OnTranslateHelp(CHwordTranslateManager* t) => t->LastCommand = 5;
    internal static void OnTranslateShowTooltip(CHwordTranslateManager* t, bool show) => t->TooltipShown = show ? 1 : 0;
    internal static void SelectTranslationItem(CHwordTranslateManager* t, int story, int id) { t->SelectedStory = story; t->SelectedItem = id; }
    internal static void SetTranslationValidData(CHwordTranslateManager* t, int story, bool valid)
        => t->ValidStories = valid ? t->ValidStories | (1 << story) : t->ValidStories & ~(1 << story);

    internal static void OnApplyOverwrite(CHwordTranslateManager* t, int story, int id) => ApplyTranslation(t, story, id, 1);
    internal static void OnApplyPreText(CHwordTranslateManager* t, int story, int id) => ApplyTranslation(t, story, id, 2);
    internal static void OnApplyPostText(CHwordTranslateManager* t, int story, int id) => ApplyTranslation(t, story, id, 3);
    internal static void OnApplyPreParagraph(CHwordTranslateManager* t, int story, int id) => ApplyTranslation(t, story, id, 4);
    internal static void OnApplyPostParagraph(CHwordTranslateManager* t, int story, int id) => ApplyTranslation(t, story, id, 5);
    internal static void OnApplyCopy(CHwordTranslateManager* t, int story, int id) => ApplyTranslation(t, story, id, 6);
    internal static void OnApplyAsComment(CHwordTranslateManager* t, int story, int id) => ApplyTranslation(t, story, id, 7);
    internal static void OnAllApplyOverwrite(CHwordTranslateManager* t) => ApplyAllTranslation(t, 1);
    internal static void OnAllApplyPreParagraph(CHwordTranslateManager* t) => ApplyAllTranslation(t, 4);
    internal static void OnAllApplyPostParagraph(CHwordTranslateManager* t) => ApplyAllTranslation(t, 5);
    internal static void OnAllApplyAsComment(CHwordTranslateManager* t) => ApplyAllTranslation(t, 7);

    internal static bool IsOnlyHaveMainTextTranslationItems(CHwordTranslateManager* t)
    {
        for (int i = 0; i < t->ItemCount; i++)
            if (t->Items[i * 3] != 0) return false;
        return t->ItemCount > 0;
    }

    internal static bool CanTranslation(CHwordTranslateManager* t, int storyType)
    {
        for (int i = 0; i < t->ItemCount; i++)
            if (t->Items[i * 3] == storyType && (t->ValidStories & (1 << storyType)) != 0) return true;
        return false;
    }

    internal static bool IsPreviousHistory(CHwordTranslateManager* t) => t->HistoryCount > 0;
    internal static void OnPreviousHistory(CHwordTranslateManager* t) { if (t->HistoryCount > 0) t->HistoryCount--; }

    // spelling: a run over the frame's misspelled words
    internal static CHwordSpellingHelper* AttachSpellingHelper(CHwordSpellingHelper* s, CHwordFrame* frame)
    {
        s->Frame = (int)frame;
        InitializeSpellingHelper(s);
        return s;
    }

    static void NextSpellingError(CHwordSpellingHelper* s)
    {
        if (s->ErrorCount > 0) { s->ErrorCount--; s->Position++; }
        s->State = s->ErrorCount > 0 ? 1 : 0;
        s->Suggestions = s->ErrorCount > 0 ? ((CHwordFrame*)s->Frame)->SpellingSuggestions : 0;
    }

    // destructor: what is left unchecked stays with the document
    internal static void DestroySpellingHelper(CHwordSpellingHelper* s) { if (s->Frame != 0) ((CHwordFrame*)s->Frame)->SpellingErrors = s->ErrorCount; }
    internal static void OnSkip(CHwordSpellingHelper* s) => NextSpellingError(s);
    internal static void OnSkipAll(CHwordSpellingHelper* s) { if (s->ErrorCount > 0) s->SkippedAll++; NextSpellingError(s); }
    internal static void SetCurState(CHwordSpellingHelper* s, int state) => s->State = state;

    internal static bool OnInsertDic(CHwordSpellingHelper* s)
    {
        if (s->ErrorCount == 0) return false;
        s->DictionaryWords++;
        NextSpellingError(s);
        return true;
    }

    internal static int GetSuggestionCount(CHwordSpellingHelper* s) => s->Suggestions;
    internal static int GetErrorDepthType(CHwordSpellingHelper* s) => s->ErrorDepth;
    internal static void ResetSpellingHelper(CHwordSpellingHelper* s) { s->State = 0; s->CurrentState = 0; }
    internal static int GetSpellingCount(CHwordSpellingHelper* s) => s->ErrorCount;
    internal static int GetHelpInfo(CHwordSpellingHelper* s) => s->Position;

    internal static void InitializeSpellingHelper(CHwordSpellingHelper* s)
    {
        var frame = (CHwordFrame*)s->Frame;
        s->ErrorCount = frame != null ? frame->SpellingErrors : 0;
        s->Position = 0;
        s->ErrorDepth = s->ErrorCount > 0 ? 1 : 0;
        s->State = s->ErrorCount > 0 ? 1 : 0;
        s->Suggestions = s->ErrorCount > 0 ? frame->SpellingSuggestions : 0;
    }

    // template managers: constructors, loading the download folder into the path vector at 5032, destructor
    internal static CFileTemplateMgr* ConstructFileTemplateMgr(CFileTemplateMgr* self) => self;
    internal static CDrawTemplateMgr* ConstructDrawTemplateMgr(CDrawTemplateMgr* self) => self;

    internal static int LoadDownloadContents(CHwordCommonTemplateMgr* self)
    {
        var paths = (std.WideBufferVector*)((byte*)self + 5032);
        ClearWideBuffer(paths);
        var folder = (ushort*)HwordGetApp()->TemplateFolder;
        if (folder == null || !Directory.Exists(new string((char*)folder))) return 0;
        var files = Directory.GetFiles(new string((char*)folder));
        Array.Sort(files, StringComparer.Ordinal);
        if (files.Length == 0) return 0;
        var entries = (byte*)AllocateNativeMemory((uint)files.Length * 24u);
        for (int i = 0; i < files.Length; i++)
            fixed (char* path = files[i])
                AssignWideEntry((std.WideStringEntry*)(entries + i * 24), (ushort*)path, (uint)files[i].Length);
        *(int*)paths = (int)entries;
        *(int*)((byte*)paths + 4) = (int)(entries + files.Length * 24);
        *(int*)((byte*)paths + 8) = (int)(entries + files.Length * 24);
        return 1;
    }

    internal static void DestroyTemplateMgr(CHwordCommonTemplateMgr* self) => ClearWideBuffer((std.WideBufferVector*)((byte*)self + 5032));

    // frame widget events: gallery select (applied unless previewed), list change, spin change
    internal static int OnGroupItemSelected(CHwordFrame* frame, uint ctrl, int group, int item, int preview)
    {
        var h = GetUiHelper(frame);
        if (!InGallery(h, group, item)) return 0;
        frame->WidgetCtrl = (int)ctrl;
        frame->WidgetGroup = group;
        frame->WidgetItem = item;
        frame->WidgetPreview = preview;
        if (preview == 0) SelectGalleryItem(h, (int)ctrl, group, item);
        return 1;
    }

    internal static int OnListChange(CHwordFrame* frame, int ctrl, int item)
    {
        if (item < 0) return 0;
        frame->ListCtrl = ctrl;
        frame->ListItem = item;
        return 1;
    }

    internal static bool OnSpinChange(CHwordFrame* frame, int ctrl, double value)
    {
        if (double.IsNaN(value) || double.IsInfinity(value)) return false;
        frame->WidgetCtrl = ctrl;
        frame->SpinValue = value;
        return true;
    }
}
