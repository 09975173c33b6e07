/*
 * Four-byte native value type whose copy and destroy operations go to Module1. CopyValue copies
 * source into destination through CopyColorPickerHandle, and DestroyValue releases through
 * FreeColorPickerHandle.
 */
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size=4)]
internal struct NativeSlotHandle
{
	[SpecialName]
	public unsafe static void CopyValue(NativeSlotHandle* destination,NativeSlotHandle* source)
	{
		Module1.CopyColorPickerHandle(destination,source);
	}
	
	[SpecialName]
	public unsafe static void DestroyValue(NativeSlotHandle* value)
	{
		Module1.FreeColorPickerHandle(value);
	}
}
