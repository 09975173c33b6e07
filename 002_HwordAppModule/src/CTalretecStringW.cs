/*
 * Gives a 4-byte native wide-string struct copy assignment, done by destroying the target and then
 * concatenating the source onto it, plus a release that destroys it.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

[
    StructLayout (
            LayoutKind.Sequential,
            Size = 4)]
[NativeCppClass]
unsafe public struct CTalretecStringW
{
    [SpecialName]
    public static void Assign(CTalretecStringW* target, CTalretecStringW* source)
    {
        Module1.DestroyStringW(target);
        Module1.ConcatStringW(target, source);
    }

    [SpecialName]
    public static void Release(CTalretecStringW* value)
    {
        Module1.DestroyStringW(value);
    }
}
