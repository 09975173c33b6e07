/*
 * A 4-byte native struct. Assign hands the target and source pointers to CloneHandle, and Release
 * hands its pointer to FreeHandle.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[ StructLayout (
            LayoutKind.Sequential,
            Size = 4)]
[NativeCppClass]
unsafe struct NativeHandle
{
    [SpecialName]
    public static void Assign(NativeHandle* target, NativeHandle* source)
    {
        Module1.CloneHandle(target, source);
    }

    [SpecialName]
    public static void Release(NativeHandle* handle)
    {
        Module1.FreeHandle(handle);
    }
}
