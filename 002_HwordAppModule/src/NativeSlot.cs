/*
 * A 4-byte native struct. Assign hands the target and source pointers to CloneHandleRef, and
 * Release hands its pointer to FreeHandleSlot.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(
    LayoutKind.Sequential,
    Size = 4), NativeCppClass]
unsafe struct NativeSlot
{
    [SpecialName]
    public static void Assign(NativeSlot* target, NativeSlot* source)
    {
        Module1.CloneHandleRef(target, source);
    }

    [SpecialName]
    public static void Release(NativeSlot* handle)
    {
        Module1.FreeHandleSlot(handle);
    }
}
