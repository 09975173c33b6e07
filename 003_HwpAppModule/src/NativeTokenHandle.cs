/*
 * Four-byte native value type whose copy and destroy operations go to Module1. CopyValue copies
 * source into destination through CopyColorButtonHandle, and DestroyValue releases through
 * FreeColorButtonHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct NativeTokenHandle
{
	[SpecialName]
	public unsafe static void CopyValue(NativeTokenHandle* destination,NativeTokenHandle* source)
	{
		Module1.CopyColorButtonHandle(destination,source);
	}
	
	[SpecialName]
	public unsafe static void DestroyValue(NativeTokenHandle* value)
	{
		Module1.FreeColorButtonHandle(value);
	}
}
