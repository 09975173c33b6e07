// Stand-in for the word-processor engine's native objects (and the Windows/COM/framework native types
// the module passes through). Plain unmanaged structs at the sizes and offsets the module reads; pointers
// the engine keeps are 32-bit ints into the engine heap.
using System.Runtime.InteropServices;

// application object (starts with its ATL module part)
[StructLayout(LayoutKind.Explicit, Size = 128)]
public struct CHwordApp
{
    [FieldOffset(0)] public int ClassContext;
    [FieldOffset(4)] public int ClassFlags;
    [FieldOffset(8)] public int ClassObjectsRegistered;
    [FieldOffset(12)] public int State;
    [FieldOffset(16)] public int ServerRegistered;
    [FieldOffset(20)] public int Embedded;
    [FieldOffset(24)] public long FrameworkSite;
    [FieldOffset(32)] public long Instance;
    [FieldOffset(40)] public long ShapeResSite;
    [FieldOffset(48)] public long UIResSite;
    [FieldOffset(56)] public long EditorResSite;
    [FieldOffset(64)] public long ChartResSite;
    [FieldOffset(72)] public long DiagramResSite;
    [FieldOffset(80)] public int ResourcesReady;
    [FieldOffset(84)] public int AppSite;
    [FieldOffset(88)] public int SmartTagSite;
    [FieldOffset(92)] public int Installed;
    [FieldOffset(96)] public int SdsManagers;
    [FieldOffset(100)] public int FrameCount;
    [FieldOffset(104)] public int DocObjectRegistered;
    [FieldOffset(108)] public int TemplateFolder;
}

// frame window object; its IHwordFrame interface part is at +64
[StructLayout(LayoutKind.Explicit, Size = 160)]
public struct CHwordFrame
{
    [FieldOffset(0)] public int RefCount;
    [FieldOffset(4)] public int App;
    [FieldOffset(8)] public int Site;
    [FieldOffset(12)] public int UIHelper;
    [FieldOffset(16)] public int TranslateManager;
    [FieldOffset(20)] public int ImageManager;
    [FieldOffset(24)] public int WidgetCtrl;
    [FieldOffset(28)] public int WidgetGroup;
    [FieldOffset(32)] public int WidgetItem;
    [FieldOffset(36)] public int WidgetPreview;
    [FieldOffset(40)] public double SpinValue;
    [FieldOffset(48)] public int ListCtrl;
    [FieldOffset(52)] public int ListItem;
    [FieldOffset(56)] public int SpellingErrors;
    [FieldOffset(60)] public int SpellingSuggestions;
    [FieldOffset(64)] public int FrameInterface;
}

// gallery, shape/chart format and font state of a frame's UI
[StructLayout(LayoutKind.Explicit, Size = 256)]
public unsafe struct CHwordUIHelper
{
    [FieldOffset(0)] public int GroupCount;
    [FieldOffset(4)] public int ItemsPerGroup;
    [FieldOffset(8)] public int CheckedAction;
    [FieldOffset(12)] public int TableRows;
    [FieldOffset(16)] public int TableCols;
    [FieldOffset(20)] public int RecentBrushType;
    [FieldOffset(24)] public int RecentPenType;
    [FieldOffset(28)] public int DashStyle;
    [FieldOffset(32)] public int Thickness;
    [FieldOffset(36)] public int Arrow;
    [FieldOffset(40)] public int ChartDashStyle;
    [FieldOffset(44)] public int ChartThickness;
    [FieldOffset(48)] public int ChartArrow;
    [FieldOffset(52)] public int ShapeGlow;
    [FieldOffset(56)] public int ShapeReflection;
    [FieldOffset(60)] public int ShapeSoftEdge;
    [FieldOffset(64)] public int ShapeBevel;
    [FieldOffset(68)] public int ChartShapeGlow;
    [FieldOffset(72)] public int ChartShapeSoftEdge;
    [FieldOffset(76)] public int ShapeFillType;
    [FieldOffset(80)] public int ShapeFillAlpha;
    [FieldOffset(84)] public int ShapeLineFillType;
    [FieldOffset(88)] public int ShapeLineAlpha;
    [FieldOffset(92)] public int TextFillType;
    [FieldOffset(96)] public float FontSize;
    [FieldOffset(100)] public int Underline;
    [FieldOffset(104)] public int Language;
    [FieldOffset(108)] public int InnerShadow;
    [FieldOffset(112)] public int ChartSeriesCount;
    [FieldOffset(116)] public int ChartCategoryCount;
    [FieldOffset(120)] public int ChartBrushEnabled;
    [FieldOffset(124)] public int ChartTextDirection;
    [FieldOffset(128)] public int Chart3D;
    [FieldOffset(132)] public int ChartDataEnabled;
    [FieldOffset(136)] public int Chart3DPenEnabled;
    [FieldOffset(140)] public int TrendlineErrData;
    [FieldOffset(144)] public int ThemesLoaded;
    [FieldOffset(148)] public int ThemeIndex;
    [FieldOffset(152)] public int TableStyleIndex;
    [FieldOffset(156)] public int PrintCopies;
    [FieldOffset(160)] public int PrintCollate;
    [FieldOffset(164)] public int SelectionCount;
    [FieldOffset(168)] public fixed int Selections[21];
}

// translation: amounts at 16/20/24, apply-default-format at 192, state at 196, progress at 200, reserved action at 220
[StructLayout(LayoutKind.Explicit, Size = 416)]
public unsafe struct CHwordTranslateManager
{
    [FieldOffset(0)] public int DocumentLanguage;
    [FieldOffset(4)] public int TranslateLanguage;
    [FieldOffset(8)] public int LastCommand;
    [FieldOffset(12)] public int ServiceFlags;
    [FieldOffset(16)] public int TotalAmount;
    [FieldOffset(20)] public int RemainAmount;
    [FieldOffset(24)] public int ChargedAmount;
    [FieldOffset(28)] public int LastError;
    [FieldOffset(32)] public int ItemCount;
    [FieldOffset(36)] public int SelectedStory;
    [FieldOffset(40)] public int SelectedItem;
    [FieldOffset(44)] public int TooltipShown;
    [FieldOffset(48)] public int HistoryCount;
    [FieldOffset(52)] public int ValidStories;
    [FieldOffset(192)] public bool ApplyDefaultFormat;
    [FieldOffset(196)] public int State;
    [FieldOffset(200)] public double Progress;
    [FieldOffset(220)] public int ReservedAction;
    [FieldOffset(224)] public fixed int Items[48];
}

// spelling run over a frame's document: current state at 0x40, state at 0x44
[StructLayout(LayoutKind.Explicit, Size = 72)]
internal struct CHwordSpellingHelper
{
    [FieldOffset(0)] public int Frame;
    [FieldOffset(4)] public int ErrorCount;
    [FieldOffset(8)] public int Position;
    [FieldOffset(12)] public int SkippedAll;
    [FieldOffset(16)] public int DictionaryWords;
    [FieldOffset(20)] public int Suggestions;
    [FieldOffset(24)] public int ErrorDepth;
    [FieldOffset(0x40)] public int CurrentState;
    [FieldOffset(0x44)] public int State;
}

// owner-drawn gallery images drawn so far
[StructLayout(LayoutKind.Explicit, Size = 264)]
internal unsafe struct CHwordUIImageManager
{
    [FieldOffset(0)] public int Count;
    [FieldOffset(8)] public fixed long Keys[32];
}

// template managers share one base: a vector<wstring> of loaded template paths at 5032
[StructLayout(LayoutKind.Sequential, Size = 5204)] internal struct CHwordCommonTemplateMgr { }
[StructLayout(LayoutKind.Sequential, Size = 5204)] internal struct CFileTemplateMgr { }
[StructLayout(LayoutKind.Sequential, Size = 5204)] internal struct CDrawTemplateMgr { }
[StructLayout(LayoutKind.Sequential, Size = 5204)] internal struct CLabelTemplateMgr { }

// a view of a document in a frame; its IHwordView interface part is at +16
[StructLayout(LayoutKind.Explicit, Size = 32)]
public struct CHwordFrameAppView
{
    [FieldOffset(0)] public int Frame;
    [FieldOffset(4)] public int Document;
    [FieldOffset(8)] public int ViewSite;
    [FieldOffset(12)] public int RulerWindow;
    [FieldOffset(16)] public int ViewInterface;
}

[StructLayout(LayoutKind.Sequential, Size = 16)] public struct CHwordFramePreview { }

// document: path (zero-terminated, engine heap)
[StructLayout(LayoutKind.Sequential, Size = 8)] public struct IHwordDocument { public int Path; }

// window: alive mark, style, parent
[StructLayout(LayoutKind.Sequential, Size = 16)] public struct HWND__ { public int Alive, Style; public long Parent; }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct HINSTANCE__ { }

/// <summary>
/// Windows declares cbSize, fMask and nPage as UINT. This stub makes every field int, which keeps
/// the same 28-byte layout but reads large unsigned values as negative.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
public struct tagSCROLLINFO { public int cbSize, fMask, nMin, nMax, nPage, nPos, nTrackPos; }

/// <summary>
/// The Windows GUID has an unsigned 32-bit Data1, two unsigned 16-bit fields and Data4 as an array
/// of eight bytes. This stub keeps the same 16-byte layout but uses signed types and holds Data4 in
/// one 64-bit field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct _GUID { public int Data1; public short Data2, Data3; public long Data4; }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IUnknown { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordFrame { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordView { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordViewSite { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordAppViewSite { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordFrameViewSite { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordStatusManager { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordDocPropertiesSetHandler { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordDrawShapeHandler { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordCharShapeHandler { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordParaShapeHandler { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordTableShapeHandler { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordFlagHandler { }
[StructLayout(LayoutKind.Sequential, Size = 4)] public struct IHwordMarker { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IHwordOleUtility { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IHwordEngineSite { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IOfficeFrameworkSite { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IShapeEngineResSite { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IChartResSite { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IDiagramEngineResSite { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct _tag_VBX_MACRO_PROC_INFO { }
// parameter set as HncParameterSetModule hands it over: CHncParameterSet is its native word, IHncParameterSet the handle in it
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IHncParameterSet { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CHncParameterSet { }

namespace ATL { [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct CComModule { } }
namespace TalretecOfficeUtil { [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IClipboardSite { } }
namespace Talretec.Shape.UI { [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IUIEngineResSite { } }
namespace Talretec.Shape.Editor { [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct IEditorResSite { } }
