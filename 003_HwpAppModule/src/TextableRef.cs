/*
 * A four-byte native handle whose DestroyValue passes its own address to
 * Module1.FreeTextableHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct TextableRef
{
	[SpecialName]
	public unsafe static void DestroyValue(TextableRef* value)
	{
		Module1.FreeTextableHandle(value);
	}
}
