/*
 * Four-byte value whose copying and releasing go to Module1: Assign calls CopyViewHandle from
 * source into target, and Release calls FreeViewHandle on the handle.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(
    LayoutKind.Sequential,
    Size = 4), NativeCppClass]
unsafe struct NativeHandle2
{
    [SpecialName]
    public static void Assign(NativeHandle2* target, NativeHandle2* source)
    {
        Module1.CopyViewHandle(target, source);
    }

    [SpecialName]
    public static void Release(NativeHandle2* handle)
    {
        Module1.FreeViewHandle(handle);
    }
}
