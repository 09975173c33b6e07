/*
 * Four-byte value with a release operation only, which passes the pointer to
 * Module1.FreeStringHandle; no copy operation is defined.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[StructLayout(
    LayoutKind.Sequential,
    Size = 4), NativeCppClass]
unsafe struct StringHandle
{
    [SpecialName]
    public static void Release(StringHandle* handle)
    {
        Module1.FreeStringHandle(handle);
    }
}
