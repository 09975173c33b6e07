/*
 * Declares the callback interfaces that a hosting frame implements so the Hword module can drive
 * its windows: opening, saving and closing documents, view splitting, rulers, scrollbars, OLE and
 * preview modes, progress text and smart tags. The interfaces link to each other: a frame site
 * hands out a frame-view site and the active app-view site, and an app-view site hands out its app
 * view, marker and view proxies plus its neighbours. Boolean parameters and results carry
 * MarshalAs U1, so each crosses the interop boundary as a single byte.
 */
using System;
using HncOfficeModule;
using System.Runtime.InteropServices;

namespace HwordAppModule
{
    /// <summary>
    /// Frame-level site; GetFrameViewSite and GetActiveAppViewSite are the way down to the
    /// view-level sites declared below.
    /// </summary>
    public interface IHwordFrameSiteProxy
    {
        void UpdateLayout();
        void OnDocumentOpened(HwordDocProxy doc);
        /// <summary>
        /// The close flag is a plain int, not a U1-marshaled bool, so callers pass an integer value
        /// here.
        /// </summary>
        void OnActiveDocumentChanged(int bClose);
        void OnDocumentModified();
        void OpenBrailleDocument();
        /// <summary>
        /// U1 makes the bool a one-byte value instead of the default wider Boolean form; removing
        /// it changes the layout the other side of the call must match.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool NewDocument();
        [return: MarshalAs(UnmanagedType.U1)]
        bool OpenDocument(string filePath, int openType, int openAttr);
        [return: MarshalAs(UnmanagedType.U1)]
        bool CloseDocument();
        [return: MarshalAs(UnmanagedType.U1)]
        bool CloseFrame();
        [return: MarshalAs(UnmanagedType.U1)]
        bool Save();
        [return: MarshalAs(UnmanagedType.U1)]
        bool SaveAs();
        IntPtr GetWindowHandle();
        void SetViewSplit([MarshalAs(UnmanagedType.U1)] bool bSplit);
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetViewSplit();
        void SetSplitVerticalPercentage(int percentage);
        double GetSplitVerticalPercentage();
        void SetCaption(string caption);
        string GetCaption();
        void SetWindowState(int nState);
        int GetWindowState();
        void SetDisplayRuler([MarshalAs(UnmanagedType.U1)] bool bHorz, [MarshalAs(UnmanagedType.U1)] bool bDisplay);
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetDisplayRuler([MarshalAs(UnmanagedType.U1)] bool bHorz);
        void SetDisplayScrollbar([MarshalAs(UnmanagedType.U1)] bool bHorz, [MarshalAs(UnmanagedType.U1)] bool bDisplay);
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetDisplayScrollbar([MarshalAs(UnmanagedType.U1)] bool bHorz);
        IHwordFrameViewSiteProxy GetFrameViewSite();
        IHwordAppViewSiteProxy GetActiveAppViewSite();
        void StartOleInplaceMode();
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsOleInplaceMode();
        void EndOleInplaceMode();
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsOleServerMode();
        void SetMainView();
        void ShowFrame([MarshalAs(UnmanagedType.U1)]bool isShow);
        void ToggleToolArea();

        void StartPreviewFrameMode();
        void EndPreviewFrameMode();
        void OnCoreEvent(int coreEvent);
        void ShowTrackChangeWS();
        string GetFrameId();
        void ProgressStatus(int value, string text);
        void BeginAgent(string message);
        void EndAgent(string message);

        [return: MarshalAs(UnmanagedType.U1)]
        bool OpenFile(string filePath);
        /// <summary>
        /// Error reporting is a get/set pair on one Int32 value, with no error returned from the
        /// calls themselves.
        /// </summary>
        Int32 GetFrameLastError();
        void SetFrameLastError(Int32 error);
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsFloatingWorkspace(int x, int y);
        /// <summary>
        /// NewWindow, GetNextFrame and GetPreFrame return HwordFrameProxy objects, so the frame
        /// site can step between sibling frames.
        /// </summary>
        HwordFrameProxy NewWindow();
		int GetFrameNumber();
		HwordFrameProxy GetNextFrame();
        HwordFrameProxy GetPreFrame();
        void OnMailMergeFileSaved(string filePath, [MarshalAs(UnmanagedType.U1)]bool isPrint);
        void ActivateFrame();
    }

    public interface IHwordFrameViewSiteProxy
    {
        HwordFrameViewProxy GetFrameViewProxy();
        int GetViewCount();
        HwordAppViewProxy SplitHorizon(int height);

    }
    /// <summary>
    /// View-level site reached through GetActiveAppViewSite; it can also step to the next and
    /// previous app views.
    /// </summary>
    public interface IHwordAppViewSiteProxy
    {
        HwordAppViewProxy GetAppViewProxy();
        HwordMarkerProxy GetMarkerProxy();
        HwordViewProxy GetViewProxy();
        /// <summary>
        /// The caller supplies both the bar type and the ScrollInfo object; IHwordViewSiteProxy
        /// repeats this same pair of signatures.
        /// </summary>
        void GetScrollInfo(int barType, ScrollInfo scrollInfo);
        void SetScrollInfo(int barType, ScrollInfo scrollInfo);
        int GetViewPos();
        HwordAppViewProxy GetNextAppViewProxy();
        HwordAppViewProxy GetPreAppViewProxy();
        void Activate();
        HwordViewType GetViewType();
        void FocusViewHost();
    }

    public interface IHwordSmartTagManagerSiteProxy
    {
        /// <summary>
        /// allClose is one-byte marshaled alongside a raw window handle.
        /// </summary>
        void CloseSmartTag(IntPtr frameHandle, [MarshalAs(UnmanagedType.U1)] bool allClose);
        [return: MarshalAs(UnmanagedType.U1)]
        bool UpdateSmartTagPos(IntPtr hwnd, [MarshalAs(UnmanagedType.U1)] bool reCalc);
    }

    public interface IHwordViewSiteProxy
    {
        void GetScrollInfo(int barType, ScrollInfo scrollInfo);
        void SetScrollInfo(int barType, ScrollInfo scrollInfo);
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsFullScreen();
        void SetFullScreen([MarshalAs(UnmanagedType.U1)]bool bSet);
    }

    /// <summary>
    /// Takes a path as a managed String.
    /// </summary>
    public interface IHwordFrameworkSiteProxy
    {
        void ChangeFileOpenDirectory(String path);
    }
}
