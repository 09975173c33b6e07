/*
 * Callbacks through which native frame code reaches the managed frame that hosts it. They cover
 * opening, saving and closing documents and tabs, splitting and merging columns, rows and memos,
 * popup menus, workspace and launcher visibility, layout, ruler and UI refreshes, progress and
 * embedding style. An implementation is passed to the HwpFrameProxy constructor, which stores it
 * behind a GCHandle in the native frame site. Window and view handles are passed as IntPtr, and
 * OnGetActiveTabAppView returns an IHwpAppViewCli whose GetNative gives the native view.
 */
using System;

namespace HwpAppModule
{
    // What the office app's frame does for the engine.
    public interface IHwpFrameSiteCli
    {
        bool OnOpenDocument(string path, uint openType, uint openAttr);
        IntPtr OnGetWindowHandle();
        int OnGetFrameMode();
        void OnEndPreviewFrameMode();
        int OnGetViewMode();
        int OnGetActiveTabSplitStatus();
        void OnMergeColumn();
        void OnMergeRow();
        void OnMergeMemo();
        void OnSplitColumn();
        void OnSplitRow();
        void OnSplitMemo();
        IHwpAppViewCli OnGetActiveTabAppView(int dir);
        HwpFrameProxy OnDiffDocs(string srcFileName, string targetFileName, bool splitView, bool diffDoc);
        HwpAppDocProxy GetFrameAppDoc(int index);
        void SetWaitCursor();
        bool CloseActiveTab(bool update, bool askSave, bool closeFrame);
        bool OnCloseFrame(uint option, bool closeFrame);
        void ShowWorkSpace(int aid, bool show);
        int GetTabCount();
        bool SaveAsDocument(uint saveAttr, string path, string format);
        bool SaveActiveDocument(string path, string format);
        void SetActiveTabView(IntPtr appView);
        void PopupMenu(int contextId, IntPtr addMenu);
        bool IsShowPopupMenu();
        bool OnCreateNewTab();
        void OnShowWindow(bool show);
        void OnUpdateLayout();
        void OnUpdateUI(int flags, bool sync);
        void OnUpdateRuler();
        bool OnIsShowWorkspaceItem(int aID);
        void ProgressStatus(int value, string text);
        void OnSetEmbeddingStyle(bool embedding);
        bool OnGetEmbeddingStyle();
        bool OnIsDocTabArea();
        void OnSetDocTabAres(bool visible);
        bool OnIsShowLauncher();
    }
}
