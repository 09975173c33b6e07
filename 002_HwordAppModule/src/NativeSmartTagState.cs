/*
 * Four-byte value whose copying and releasing go to Module1: Assign calls CopySmartTagHandle from
 * source into target, and Release calls FreeSmartTagHandle on the handle.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(
    LayoutKind.Sequential,
    Size = 4), NativeCppClass]
unsafe struct NativeSmartTagState
{
    [SpecialName]
    public static void Assign(NativeSmartTagState* target, NativeSmartTagState* source)
    {
        Module1.CopySmartTagHandle(target, source);
    }

    [SpecialName]
    public static void Release(NativeSmartTagState* handle)
    {
        Module1.FreeSmartTagHandle(handle);
    }
}
