/*
 * A 4-byte native struct. Assign hands the target and source pointers to CloneHandleTo, and
 * Release hands its pointer to FreeHandleRef.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(
    LayoutKind.Sequential,
    Size = 4), NativeCppClass]
unsafe struct NativeRef
{
    [SpecialName]
    public static void Assign(NativeRef* target, NativeRef* source)
    {
        Module1.CloneHandleTo(target, source);
    }

    [SpecialName]
    public static void Release(NativeRef* handle)
    {
        Module1.FreeHandleRef(handle);
    }
}
