/*
 * Four-byte native value type whose copy and destroy operations go to Module1. CopyValue copies
 * source into destination through CopyComboHandle, and DestroyValue releases through
 * FreeComboHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct NativeTextHandle
{
	[SpecialName]
	public unsafe static void CopyValue(NativeTextHandle* destination,NativeTextHandle* source)
	{
		Module1.CopyComboHandle(destination,source);
	}
	
	[SpecialName]
	public unsafe static void DestroyValue(NativeTextHandle* value)
	{
		Module1.FreeComboHandle(value);
	}
}
