/*
 * Four-byte native value type whose copy and destroy operations go to Module1. CopyValue copies
 * source into destination through CopyFontComboHandle, and DestroyValue releases through
 * FreeFontNameComboHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct NativeBufferHandle
{
	[SpecialName]
	public unsafe static void CopyValue(NativeBufferHandle* destination,NativeBufferHandle* source)
	{
		Module1.CopyFontComboHandle(destination,source);
	}
	
	[SpecialName]
	public unsafe static void DestroyValue(NativeBufferHandle* value)
	{
		Module1.FreeFontNameComboHandle(value);
	}
}
