/*
 * A four-byte native handle whose DestroyValue passes its own address to Module1.FreeStringHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct StringRef
{
	[SpecialName]
	public unsafe static void DestroyValue(StringRef* value)
	{
		Module1.FreeStringHandle(value);
	}
}
