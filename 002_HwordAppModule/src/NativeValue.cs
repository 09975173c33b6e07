/*
 * Four-byte value whose copying and releasing go to Module1: Assign calls CopyFrameViewSiteHandle
 * from source into target, and Release calls FreeFrameViewSiteHandle on the handle.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(
    LayoutKind.Sequential,
    Size = 4), NativeCppClass]
unsafe struct NativeValue
{
    [SpecialName]
    public static void Assign(NativeValue* target, NativeValue* source)
    {
        Module1.CopyFrameViewSiteHandle(target, source);
    }

    [SpecialName]
    public static void Release(NativeValue* handle)
    {
        Module1.FreeFrameViewSiteHandle(handle);
    }
}
