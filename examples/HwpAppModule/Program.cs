// The office app's part over HwpAppModule: it opens a frame with its site, activates it, creates a
// document and its view, runs the frame's checks, state queries and commands, and closes it again.
using System;
using HwpAppModule;

namespace HwpAppModuleExample
{
    /// <summary>
    /// Callbacks the frame raises; most return fixed values, and only opening, the end of preview,
    /// context menus and UI updates are printed.
    /// </summary>
    internal class FrameSite : IHwpFrameSiteCli
    {
        public bool OnOpenDocument(string path, uint openType, uint openAttr) { Console.WriteLine("site: open " + path); return true; }
        public IntPtr OnGetWindowHandle() { return IntPtr.Zero; }
        public int OnGetFrameMode() { return 0; }
        public void OnEndPreviewFrameMode() { Console.WriteLine("site: preview ended"); }
        public int OnGetViewMode() { return 0; }
        public int OnGetActiveTabSplitStatus() { return 0; }
        public void OnMergeColumn() { }
        public void OnMergeRow() { }
        public void OnMergeMemo() { }
        public void OnSplitColumn() { }
        public void OnSplitRow() { }
        public void OnSplitMemo() { }
        public IHwpAppViewCli OnGetActiveTabAppView(int dir) { return null; }
        public HwpFrameProxy OnDiffDocs(string srcFileName, string targetFileName, bool splitView, bool diffDoc) { return null; }
        public HwpAppDocProxy GetFrameAppDoc(int index) { return null; }
        public void SetWaitCursor() { }
        /// <summary>
        /// Closing the active tab and closing the frame both report success.
        /// </summary>
        public bool CloseActiveTab(bool update, bool askSave, bool closeFrame) { return true; }
        public bool OnCloseFrame(uint option, bool closeFrame) { return true; }
        public void ShowWorkSpace(int aid, bool show) { }
        /// <summary>
        /// Reports a single tab, and OnIsDocTabArea answers true.
        /// </summary>
        public int GetTabCount() { return 1; }
        public bool SaveAsDocument(uint saveAttr, string path, string format) { return false; }
        public bool SaveActiveDocument(string path, string format) { return false; }
        public void SetActiveTabView(IntPtr appView) { }
        public void PopupMenu(int contextId, IntPtr addMenu) { Console.WriteLine("site: context menu " + contextId); }
        public bool IsShowPopupMenu() { return false; }
        public bool OnCreateNewTab() { return false; }
        public void OnShowWindow(bool show) { }
        public void OnUpdateLayout() { }
        public void OnUpdateUI(int flags, bool sync) { Console.WriteLine("site: update UI"); }
        public void OnUpdateRuler() { }
        public bool OnIsShowWorkspaceItem(int aID) { return false; }
        public void ProgressStatus(int value, string text) { }
        public void OnSetEmbeddingStyle(bool embedding) { }
        public bool OnGetEmbeddingStyle() { return false; }
        public bool OnIsDocTabArea() { return true; }
        public void OnSetDocTabAres(bool visible) { }
        public bool OnIsShowLauncher() { return false; }
    }

    internal static class Program
    {
        private static int Main()
        {
            // The three usings dispose in reverse order: view first, then document, then frame,
            // the reverse of how they were built from one another.
            using (HwpFrameProxy frame = new HwpFrameProxy(new FrameSite()))
            using (HwpAppDocProxy doc = new HwpAppDocProxy(frame))
            using (HwpAppViewProxy view = new HwpAppViewProxy(frame, doc))
            {
                // The frame is activated and announced as created before any document exists.
                frame.SetActive();
                frame.NotifyFrameCreated();
                // String concatenation evaluates left to right, so NewDocument runs before IsEmpty
                // is asked.
                Console.WriteLine("new document: " + doc.NewDocument(false, true) + ", empty: " + doc.IsEmpty());
                // The view is made active only after the document has been created.
                frame.SetActiveView(view);
                frame.SetFocusMainView();
                Console.WriteLine("save same time: " + frame.SaveSameTime() + ", default format: " + frame.CheckDefaultFormat(doc));
                Console.WriteLine("track changes: " + frame.IsTrackChangeMode());
                // DoAction(1) runs before the second IsTrackChangeMode, so "now" shows the state
                // after the action, to compare with the line above.
                Console.WriteLine("toggle track changes: " + frame.DoAction(1) + ", now: " + frame.IsTrackChangeMode());
                // Called twice in one line, to print both the first and the repeated registration
                // result.
                Console.WriteLine("plug-in actions registered: " + frame.RegisterStartPluginActionModule() + ", again: " + frame.RegisterStartPluginActionModule());
                view.OnResized(800, 600);
                // The lParam is 300 × 65536 + 400 = 19661200; by the Windows convention the low
                // word is x and the high word is y, so it is the point (400, 300).
                Console.WriteLine("context menu shown: " + view.OnContextMenu(IntPtr.Zero, new IntPtr((300 << 16) | 400)));
                frame.UpdateAllWindows();
                Console.WriteLine("idle work left: " + frame.OnIdle());
                Console.WriteLine("table 3x4 inserted: " + frame.GetUIHelper().TableCreateRowCol(3, 4));
                Console.WriteLine("auto-save file: " + doc.GetAutoSaveFilePath());
                // The document is told it is closing and then that it is closed, and only then is
                // the frame destroyed, all before the usings dispose the proxies.
                doc.NotifyDocClosingBefore();
                doc.NotifyDocClosedAfter();
                frame.NotifyFrameDestroyed();
            }
            // Runs after all three proxies are disposed; it is a static call that needs no frame.
            Console.WriteLine("word processor installed: " + HwpNativeUtilFuncCaller.IsInstalledHword());
            return 0;
        }
    }
}
