/*
 * Managed ends of the engine's callbacks for tests. Each recording site keeps a Calls list of
 * short strings naming every call and its arguments. It returns fixed answers or the objects a
 * test put in its public fields. EngineFiles makes temporary files, writes strings into the
 * engine's heap and has the engine open a file into a document. The site tests compare the Calls
 * lists entry by entry, so the wording of each recorded string is part of what they check.
 */
using System;
using System.Collections.Generic;
using HwpAppModule;

namespace Program.Tests.HwpAppModule
{
    // The office app's side: each call the engine makes is written down.
    internal class RecordingFrameSite : IHwpFrameSiteCli
    {
        /// <summary>
        /// Kept in call order; tests check it with Contains or with whole-list equality.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Handed back by OnGetActiveTabAppView; null unless a test sets it.
        /// </summary>
        public IHwpAppViewCli ActiveView;
        /// <summary>
        /// Handed back by OnDiffDocs; null unless a test sets it.
        /// </summary>
        public HwpFrameProxy DiffFrame;
        /// <summary>
        /// Result of every OnOpenDocument; set it to false to make opens fail.
        /// </summary>
        public bool OpenResult = true;

        /// <summary>
        /// Every callback goes through here, so each call is logged before it answers; the result
        /// defaults to true.
        /// </summary>
        private bool Record(string call, bool result = true) { Calls.Add(call); return result; }

        public bool OnOpenDocument(string path, uint openType, uint openAttr) { return Record("open " + path, OpenResult); }
        /// <summary>
        /// A fixed handle that the site tests compare against.
        /// </summary>
        public IntPtr OnGetWindowHandle() { Record("window"); return new IntPtr(0x1234); }
        public int OnGetFrameMode() { Record("frame mode"); return 2; }
        public void OnEndPreviewFrameMode() { Record("end preview"); }
        public int OnGetViewMode() { Record("view mode"); return 3; }
        public int OnGetActiveTabSplitStatus() { Record("split status"); return 1; }
        public void OnMergeColumn() { Record("merge column"); }
        public void OnMergeRow() { Record("merge row"); }
        public void OnMergeMemo() { Record("merge memo"); }
        public void OnSplitColumn() { Record("split column"); }
        public void OnSplitRow() { Record("split row"); }
        public void OnSplitMemo() { Record("split memo"); }
        public IHwpAppViewCli OnGetActiveTabAppView(int dir) { Record("active view " + dir); return ActiveView; }
        public HwpFrameProxy OnDiffDocs(string src, string target, bool splitView, bool diffDoc) { Record("diff " + src + " " + target + " " + splitView + " " + diffDoc); return DiffFrame; }
        public HwpAppDocProxy GetFrameAppDoc(int index) { Record("doc " + index); return null; }
        public void SetWaitCursor() { Record("wait cursor"); }
        public bool CloseActiveTab(bool update, bool askSave, bool closeFrame) { return Record("close tab " + update + " " + askSave + " " + closeFrame); }
        public bool OnCloseFrame(uint option, bool closeFrame) { return Record("close frame " + option + " " + closeFrame); }
        public void ShowWorkSpace(int aid, bool show) { Record("workspace " + aid + " " + show); }
        public int GetTabCount() { Record("tabs"); return 2; }
        /// <summary>
        /// Null strings are written as "null" so a missing path stays visible in the log.
        /// </summary>
        public bool SaveAsDocument(uint saveAttr, string path, string format) { return Record("save as " + saveAttr + " " + (path ?? "null") + " " + (format ?? "null")); }
        /// <summary>
        /// Records like SaveAsDocument but answers false.
        /// </summary>
        public bool SaveActiveDocument(string path, string format) { return Record("save " + (path ?? "null") + " " + (format ?? "null"), false); }
        public void SetActiveTabView(IntPtr appView) { Record("set active view"); }
        public void PopupMenu(int contextId, IntPtr addMenu) { Record("popup " + contextId); }
        public bool IsShowPopupMenu() { return Record("popup shown"); }
        public bool OnCreateNewTab() { return Record("new tab"); }
        public void OnShowWindow(bool show) { Record("show " + show); }
        public void OnUpdateLayout() { Record("layout"); }
        public void OnUpdateUI(int flags, bool sync) { Record("update ui " + sync); }
        public void OnUpdateRuler() { Record("ruler"); }
        public bool OnIsShowWorkspaceItem(int aID) { return Record("workspace item " + aID); }
        public void ProgressStatus(int value, string text) { Record("progress " + value + " [" + text + "]"); }
        public void OnSetEmbeddingStyle(bool embedding) { Record("embedding " + embedding); }
        public bool OnGetEmbeddingStyle() { return Record("embedding?"); }
        public bool OnIsDocTabArea() { return Record("tab area?"); }
        public void OnSetDocTabAres(bool visible) { Record("tab area " + visible); }
        /// <summary>
        /// Answers false, which the site test reads back.
        /// </summary>
        public bool OnIsShowLauncher() { return Record("launcher?", false); }
    }

    internal class RecordingCompMgrSite : IHwpFrameCompMgrSiteCli
    {
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Returned by the three view getters, which log nothing.
        /// </summary>
        public HwpFrameCompViewCli Left, Right, Merge;

        public HwpFrameCompViewCli OnGetLeftView() { return Left; }
        public HwpFrameCompViewCli OnGetRightView() { return Right; }
        public HwpFrameCompViewCli OnGetMergeView() { return Merge; }
        public void OnChangeSplitMode(int mode) { Calls.Add("split mode " + mode); }
        public void OnUpdateTitle(string title, int type) { Calls.Add("title " + title + " " + type); }
        public void OnDoSameAlignment() { Calls.Add("same alignment"); }
        public void OnSetSyncScroll(bool set) { Calls.Add("sync scroll " + set); }
        public void OnSetViewStyle(bool splitView) { Calls.Add("view style " + splitView); }
        public void OnSetActiveView(bool mergeView) { Calls.Add("active view " + mergeView); }
    }

    internal class RecordingFrameManagerSite : IHwpFrameManagerUISiteCli
    {
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Returned by OnCreateFrame; null unless a test sets it.
        /// </summary>
        public HwpFrameProxy Frame;

        public void OnExit() { Calls.Add("exit"); }
        public HwpFrameProxy OnCreateFrame() { Calls.Add("create"); return Frame; }
        public void OnEnableAllWindows(bool enable) { Calls.Add("enable " + enable); }
    }

    internal static unsafe class EngineFiles
    {
        // A file the engine can open, in the temporary folder.
        public static string Temp(string extension, string text = "text")
        {
            // The GUID in "N" form keeps names unique across tests, and the file gets the given
            // text, "text" by default.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "hwpapp-" + Guid.NewGuid().ToString("N") + extension);
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        // Zero-terminated strings in the engine's heap, one after another, ending with an empty one.
        public static IntPtr Native(string text)
        {
            // Two spare UTF-16 slots follow the text: for "x.hwp\0" that is 6 chars plus 2, so 16
            // bytes.
            char* chars = (char*)Module1.Allocate((uint)(text.Length + 2) * 2u);
            for (int n = 0; n < text.Length; n++)
                chars[n] = text[n];
            return new IntPtr(chars);
        }

        // The engine reads a file into a document.
        public static void Open(HwpAppDocProxy doc, string path)
        {
            // The document is passed to the engine as its native pointer.
            Module1.OpenDocFile(doc.GetNative(), path);
        }
    }
}
