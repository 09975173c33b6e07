/*
 * A 4-byte value type whose copying and destruction are handed to the native handle routines
 * CloneHandleCs and FreeHandleCs.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4), NativeCppClass]
internal struct NativeCoreStruct
{
    [SpecialName]
    public static unsafe void CopyFrom(NativeCoreStruct* target, NativeCoreStruct* source)
    {
        Module1.CloneHandleCs(target, source);
    }

    [SpecialName]
    public static unsafe void DestroyValue(NativeCoreStruct* target)
    {
        Module1.FreeHandleCs(target);
    }
}
