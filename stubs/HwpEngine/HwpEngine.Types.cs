// Stand-in for the native document engine HwpAppModule is linked against, and for the C runtime,
// STL and COM types it uses: the engine's objects as plain structs in the stand-in heap, keeping
// the state the proxies set and read. Offsets the part's code reads directly are kept where it reads them;
// pointers are held in 32-bit ints (the heap hands out addresses below 2 GB).
using System.Runtime.InteropServices;

// ---- COM, Win32 and C runtime ----
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct _GUID { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IUnknown { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct HMENU__ { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct WindowHandle { }
// A COM object's reference count.
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct CHncComObject { [FieldOffset(0)] public int RefCount; }
// A string object: its first word points at its zero-terminated UTF-16 text.
[StructLayout(LayoutKind.Explicit, Size = 8)] public struct CHncStringW { [FieldOffset(0)] public int Text; }
// A colour as 0x00BBGGRR.
[StructLayout(LayoutKind.Explicit, Size = 4)] public struct CHncColor { [FieldOffset(0)] public uint Value; }
[StructLayout(LayoutKind.Explicit, Size = 16)] public struct tagHNCPARAM { [FieldOffset(0)] public int Type; [FieldOffset(4)] public int Value; }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CHncParam { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IHncParameterSet { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct CHncParameterSet { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IHncFrameUIObject { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IFrameAutomationSite { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IClipboardSite { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct ClipboardSiteVector { }
[StructLayout(LayoutKind.Sequential, Size = 1)] public struct ClipboardSiteAllocator { }
[StructLayout(LayoutKind.Sequential, Size = 1)] public struct _Scalar_ptr_iterator_tag { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct VectorBase { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct EaNode { }
[StructLayout(LayoutKind.Sequential, Size = 12)] public struct BindingEntry { }
[StructLayout(LayoutKind.Sequential, Size = 24)] public struct TreeNode { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct TreeList { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ListIterator { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct ForeignIterator { }

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 1)] public struct _Container_base0 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TreeNodeRef { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct TreeHolder { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct StringEntry { }
}

namespace msclr.interop
{
    internal class context_node_base
    {
    }

    namespace details
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct HandleStorage { }
    }
}

namespace Hnc.Shape
{
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ColorScheme { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ColorMap { }
}

// The maker's office utility library; HwpAppModule uses none of its members.
namespace HncOfficeUtil
{
}

// ---- the engine's objects ----
public enum HwpParameterType
{
    Brush,
    PenBrush,
    TextBrush,
    TextPenBrush,
    RecentBrush,
    RecentPenBrush
}

// The application context and its frame thread manager.
[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct HwpAppCtx { [FieldOffset(0)] public int ActiveFrame; [FieldOffset(4)] public int FrameCount; }

// The native half of a frame site: a handle to the app's IHwpFrameSiteCli at +4, the automation site at +8.
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct HwpFrameSiteProxy { }
// The native half of a view site.
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct HwpAppViewSiteProxy { }
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IHwpAppViewSite { }
// The native half of a compare-manager site: a handle to the app's IHwpFrameCompMgrSiteCli at +4.
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CHwpFrameCompMgrSite { }

namespace HwpAppModule
{
    // The native half of a frame-manager UI site: a handle to the app's IHwpFrameManagerUISiteCli at +4.
    [StructLayout(LayoutKind.Sequential, Size = 16)] public struct CHwpFrameManagerUISite { }
}

// The OLE part of a frame (at +8 of the frame).
[StructLayout(LayoutKind.Explicit, Size = 16)]
public struct CHncOleFrame { [FieldOffset(0)] public int InplaceItem; [FieldOffset(4)] public int LayoutCount; }

[StructLayout(LayoutKind.Explicit, Size = 136)]
public struct CHwpMainFrame
{
    [FieldOffset(0)] public int Site;
    [FieldOffset(8)] public CHncOleFrame Ole;
    [FieldOffset(24)] public int Level;
    [FieldOffset(28)] public int ActiveView;
    [FieldOffset(32)] public int FocusView;
    [FieldOffset(36)] public int SaveSameTime;
    [FieldOffset(40)] public int SaveSameTimeOnline;
    [FieldOffset(44)] public int BlockMode;
    [FieldOffset(48)] public int DeletedView;
    [FieldOffset(52)] public int ChartSelected;
    [FieldOffset(56)] public int TrackChange;
    [FieldOffset(60)] public int CitationCount;
    [FieldOffset(64)] public int BibStyle;
    [FieldOffset(68)] public int TrackChangeAuthor;
    [FieldOffset(72)] public int PrintPaper;
    [FieldOffset(76)] public int BlogAccount;
    [FieldOffset(80)] public int PendingUpdates;
    [FieldOffset(84)] public int DrawAll;
    [FieldOffset(88)] public int LastAction;
    [FieldOffset(92)] public int Created;
    [FieldOffset(96)] public int DistanceView;
    [FieldOffset(100)] public int Plugins;
    [FieldOffset(104)] public int SavedView;
    [FieldOffset(108)] public int StateSaved;
    [FieldOffset(112)] public int UIHelper;
    [FieldOffset(116)] public int ImageManager;
    [FieldOffset(120)] public int Preview;
    [FieldOffset(124)] public int Docs;
    [FieldOffset(128)] public int CompMgr;
}

// Document (0x91C bytes, allocated by the proxy). Paths are inline UTF-16, 260 characters.
[StructLayout(LayoutKind.Explicit, Size = 0x91C)]
public unsafe struct CHFrameAppDoc
{
    [FieldOffset(0)] public int MainFrame;
    [FieldOffset(4)] public int Empty;
    [FieldOffset(8)] public int Modified;
    [FieldOffset(12)] public int PageCount;
    [FieldOffset(16)] public int Closing;
    [FieldOffset(20)] public int OleServerDoc;
    [FieldOffset(24)] public int IsCompare;
    [FieldOffset(28)] public uint SavedAttr;
    [FieldOffset(32)] public int NextDoc;
    [FieldOffset(36)] public int Batang;
    [FieldOffset(40)] public int EngineDoc;
    [FieldOffset(0x100)] public fixed char Path[260];
    [FieldOffset(0x400)] public fixed char AutoSavePath[260];
}

[StructLayout(LayoutKind.Sequential, Size = 0x91C)] public struct CHwpFrameCompDoc { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CHncOleServerDoc { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct IHwpDocument { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct IHwpView { }
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct IHwpView2 { }

// A view; the engine's IHwpView is read at +40.
[StructLayout(LayoutKind.Explicit, Size = 128)]
public struct CHFrameAppView
{
    [FieldOffset(0)] public int Frame;
    [FieldOffset(4)] public int Doc;
    [FieldOffset(8)] public int HorzRuler;
    [FieldOffset(12)] public int VertRuler;
    [FieldOffset(16)] public int HPos;
    [FieldOffset(20)] public int VPos;
    [FieldOffset(24)] public int Width;
    [FieldOffset(28)] public int Height;
    [FieldOffset(32)] public uint Flags;
    [FieldOffset(36)] public int MasterPage;
    [FieldOffset(40)] public long EngineView;
    [FieldOffset(48)] public int LastMessage;
    [FieldOffset(52)] public int Relayouts;
    [FieldOffset(56)] public int ContextId;
    [FieldOffset(60)] public int IsCompare;
    [FieldOffset(64)] public int DocLength;
}

[StructLayout(LayoutKind.Sequential, Size = 128)] public struct CHwpFrameCompView { }

// A ruler; its window part is at +0x38, whose style bits are at +0x16C of the window.
[StructLayout(LayoutKind.Explicit, Size = 0x1B0)]
public struct CHwpRulerWnd
{
    [FieldOffset(0)] public int Horizontal;
    [FieldOffset(4)] public int Origin;
    [FieldOffset(8)] public int Width;
    [FieldOffset(12)] public int Height;
    [FieldOffset(0x38 + 0x16C)] public int Style;
}

[StructLayout(LayoutKind.Explicit, Size = 32)]
public struct CHwpRulerTabButtonWnd
{
    [FieldOffset(0)] public int Parent;
    [FieldOffset(4)] public int Window;
    [FieldOffset(8)] public int Width;
    [FieldOffset(12)] public int Height;
}

[StructLayout(LayoutKind.Explicit, Size = 48)]
public struct CHwpFrameCompMgr
{
    [FieldOffset(0)] public int Site;
    [FieldOffset(4)] public int Frame;
    [FieldOffset(8)] public int SplitView;
    [FieldOffset(12)] public int OrgTitle;
    [FieldOffset(16)] public int SrcFileName;
    [FieldOffset(20)] public int TgtFileName;
    [FieldOffset(24)] public int SrcTempFile;
}

[StructLayout(LayoutKind.Explicit, Size = 64)]
public struct CHwpFramePreview
{
    [FieldOffset(0)] public int Frame;
    [FieldOffset(4)] public int Window;
    [FieldOffset(8)] public int Width;
    [FieldOffset(12)] public int Height;
    [FieldOffset(16)] public int Active;
    [FieldOffset(20)] public int Page;
    [FieldOffset(24)] public int Zoom;
    [FieldOffset(28)] public int MultiMode;
    [FieldOffset(32)] public int Focused;
    [FieldOffset(36)] public int Menu;
    [FieldOffset(40)] public int ViewSite;
    [FieldOffset(44)] public int Doc;
    [FieldOffset(48)] public int View;
    [FieldOffset(52)] public int LinkDoc;
}

// The frame's UI helper: galleries (item count and selection per control id), the selection's
// brush parameter sets (handles), the insert/header/footer state and its frame.
[StructLayout(LayoutKind.Explicit, Size = 256)]
public unsafe struct CHwpUIHelper
{
    [FieldOffset(0)] public fixed int ItemCount[16];
    [FieldOffset(64)] public fixed int Selected[16];
    [FieldOffset(128)] public fixed int Sets[6];
    [FieldOffset(152)] public int TableRows;
    [FieldOffset(156)] public int TableCols;
    [FieldOffset(160)] public int PreviewRows;
    [FieldOffset(164)] public int PreviewCols;
    [FieldOffset(168)] public int HeaderType;
    [FieldOffset(172)] public int FooterType;
    [FieldOffset(176)] public int Templates;
    [FieldOffset(180)] public int BuiltinTemplates;
    [FieldOffset(184)] public int Menu;
    [FieldOffset(188)] public int SelectedObject;
    [FieldOffset(192)] public int TextDirection;
    [FieldOffset(196)] public int Frame;
}

[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CHwpUIImageManager { }

// Widget bridges: the widget handle at +36 (the font combo's at +48), the colour at +44, the text pane's
// label handle at +40 and enabled state at +48; the interface part at +64 points back at its owner from +4.

[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct CHwpFrameEmbdColorPicker { [StructLayout(LayoutKind.Sequential, Size = 16)] public struct XFrameEmbdColorPicker { } }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct CHwpFrameColorPicker { [StructLayout(LayoutKind.Sequential, Size = 16)] public struct XFrameColorPicker { } }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct CHwpFrameEmbdColorPickerSlider { [StructLayout(LayoutKind.Sequential, Size = 16)] public struct XFrameEmbdColorPickerSlider { } }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct CHwpFrameComboBox { [StructLayout(LayoutKind.Sequential, Size = 16)] public struct XFrameComboBox { } }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct CHwpFrameComboSpin { [StructLayout(LayoutKind.Sequential, Size = 16)] public struct XFrameComboSpin { } }
[StructLayout(LayoutKind.Sequential, Size = 80)] public struct CHwpFrameFontComboBox { }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct CHwpFrameImageListPicker { [StructLayout(LayoutKind.Sequential, Size = 16)] public struct XFrameImageListPicker { } }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct CHwpFrameTextPaneCtrl { [StructLayout(LayoutKind.Sequential, Size = 16)] public struct XFrameSBTextCtrl { } }
[StructLayout(LayoutKind.Sequential, Size = 80)] internal struct CHwpFrameSpin { [StructLayout(LayoutKind.Sequential, Size = 16)] public struct XFrameSpin { } }
[StructLayout(LayoutKind.Sequential, Size = 32)] public struct CHwpFrameUIObject { }
