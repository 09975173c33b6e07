/*
 * Declares fixed-size opaque layouts for native site objects and helper structs, and the Module1
 * functions that build and tear down the site objects in memory the caller allocates. Each builder
 * zeroes word 0, stores a handle to the managed site at offset 4 and, for the 12-byte kinds, a
 * handle to the owning proxy at offset 8, then returns the same pointer. The destroy functions
 * free those handles; in the proxies shown, the memory itself is freed with delete afterwards.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace HwordAppModule
{
    // native site objects the engine holds: vtable, then gcroot handles to the managed site (and owner)
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct HwordAppSiteProxy { }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct HwordFrameSiteProxy { }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    public struct HwordFrameViewSiteProxy { }

    /// <summary>
    /// 12 bytes hold the zeroed first word, the site handle at 4 and the owner handle at 8; the
    /// 8-byte kinds stop after the site handle.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass]
    public struct HwordAppViewSiteProxy { }

    [StructLayout(LayoutKind.Sequential, Size = 12), NativeCppClass]
    public struct HwordViewSiteProxy { }

    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct HwordSmartTagManagerSiteProxy { }

    // command UI state: vtable, enabled, checked, text (std::wstring)
    [StructLayout(LayoutKind.Sequential, Size = 36), NativeCppClass]
    internal struct CHwordCmdUI { }

    // (first, second) handed out by the engine, deleted by the caller
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct NativeIntPair { }
}

unsafe partial class Module1
{
    /// <summary>
    /// GCHandle.Alloc gives a normal handle, which keeps the target alive until it is freed; its
    /// value is narrowed to 32 bits to fit the 4-byte slots.
    /// </summary>
    static int NewHandle(object target) => GCHandle.ToIntPtr(GCHandle.Alloc(target)).ToInt32();

    internal static HwordAppModule.HwordAppSiteProxy* ConstructAppSiteProxy(HwordAppModule.HwordAppSiteProxy* self, HwordAppModule.IHwordAppSiteProxy site)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = NewHandle(site);
        return self;
    }

    /// <summary>
    /// If the global app still has this object as its site, the app is detached first so it does
    /// not keep a site whose handle is about to be freed.
    /// </summary>
    internal static void DestroyAppSiteProxy(HwordAppModule.HwordAppSiteProxy* self)
    {
        if (HwordGetApp()->AppSite == (int)self)
            SetAppSite(HwordGetApp(), null);
        FreeHandle((NativeHandle*)((byte*)self + 4));
    }

    internal static HwordAppModule.HwordFrameSiteProxy* ConstructFrameSiteProxy(HwordAppModule.HwordFrameSiteProxy* self, HwordAppModule.IHwordFrameSiteProxy site)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = NewHandle(site);
        return self;
    }

    internal static void DestroyFrameSiteProxy(HwordAppModule.HwordFrameSiteProxy* self)
    {
        FreeHandleCs((NativeCoreStruct*)((byte*)self + 4));
    }

    internal static HwordAppModule.HwordFrameViewSiteProxy* ConstructFrameViewSite(HwordAppModule.HwordFrameViewSiteProxy* self, HwordAppModule.IHwordFrameViewSiteProxy site)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = NewHandle(site);
        return self;
    }

    internal static void ReleaseFrameViewSite(HwordAppModule.HwordFrameViewSiteProxy* self)
    {
        FreeFrameViewSiteHandle((NativeValue*)((byte*)self + 4));
    }

    internal static HwordAppModule.HwordAppViewSiteProxy* ConstructAppViewSite(HwordAppModule.HwordAppViewSiteProxy* self, HwordAppModule.IHwordAppViewSiteProxy site, HwordAppModule.HwordAppViewProxy owner)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = NewHandle(site);
        *(int*)((byte*)self + 8) = NewHandle(owner);
        return self;
    }

    /// <summary>
    /// Frees the owner handle at offset 8, then the site handle at offset 4, the reverse of
    /// ConstructAppViewSite.
    /// </summary>
    internal static void DestroyAppViewSiteProxy(HwordAppModule.HwordAppViewSiteProxy* self)
    {
        FreeHandleSlot((NativeSlot*)((byte*)self + 8));
        FreeHandleRef((NativeRef*)((byte*)self + 4));
    }

    internal static HwordAppModule.HwordViewSiteProxy* ConstructViewSite(HwordAppModule.HwordViewSiteProxy* self, HwordAppModule.IHwordViewSiteProxy site, HwordAppModule.HwordViewProxy owner)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = NewHandle(site);
        *(int*)((byte*)self + 8) = NewHandle(owner);
        return self;
    }

    /// <summary>
    /// Same teardown order as the app-view site: owner handle first, then site handle.
    /// </summary>
    internal static void HwordViewSiteProxyDtor(HwordAppModule.HwordViewSiteProxy* self)
    {
        FreeViewHandle((NativeHandle2*)((byte*)self + 8));
        FreeViewSiteHandle((NativeBuffer*)((byte*)self + 4));
    }

    internal static HwordAppModule.HwordSmartTagManagerSiteProxy* ConstructSmartTagSite(HwordAppModule.HwordSmartTagManagerSiteProxy* self, HwordAppModule.IHwordSmartTagManagerSiteProxy site)
    {
        *(int*)self = 0;
        *(int*)((byte*)self + 4) = NewHandle(site);
        return self;
    }
}
