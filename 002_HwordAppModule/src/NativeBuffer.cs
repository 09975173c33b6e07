/*
 * Four-byte value whose copying and releasing go to Module1: Assign calls CopyViewSiteHandle from
 * source into target, and Release calls FreeViewSiteHandle on the handle.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(
    LayoutKind.Sequential,
    Size = 4), NativeCppClass]
unsafe struct NativeBuffer
{
    [SpecialName]
    public static void Assign(NativeBuffer* target, NativeBuffer* source)
    {
        Module1.CopyViewSiteHandle(target, source);
    }

    [SpecialName]
    public static void Release(NativeBuffer* handle)
    {
        Module1.FreeViewSiteHandle(handle);
    }
}
